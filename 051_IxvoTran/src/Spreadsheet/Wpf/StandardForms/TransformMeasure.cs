/*
 * Shows a null Measure as an empty string and hands any other value to the binding as it is,
 * leaving its text form to the target. Converting back throws.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transforms null Measures to empty string.
	/// </summary>
	internal class TransformMeasure : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return "";
			}
			else
			{
				return value;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
