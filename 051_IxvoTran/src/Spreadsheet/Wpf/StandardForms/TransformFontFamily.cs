/*
 * Supplies a Segoe UI FontFamily when the bound value is null, so the target always gets a family,
 * and passes any other value through unchanged. ConvertBack throws, so bindings must be one-way.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform font family values.
	/// </summary>
	internal class TransformFontFamily : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return new FontFamily("Segoe UI");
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
