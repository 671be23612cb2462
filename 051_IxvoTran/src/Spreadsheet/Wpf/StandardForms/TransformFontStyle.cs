/*
 * Passes a bound font style through unchanged but replaces null with FontStyles.Normal, so the
 * target never receives null. ConvertBack throws, so only one-way bindings can use this converter.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform font style values.
	/// </summary>
	internal class TransformFontStyle : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
			{
				return FontStyles.Normal;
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
