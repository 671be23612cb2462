/*
 * Passes a bound font weight through unchanged and replaces null with FontWeights.Normal, so the
 * target always has a weight to show. Converting back throws, so the binding has to be one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transfors font weight values.
	/// </summary>
	internal class TransformFontWeight : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return FontWeights.Normal;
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
