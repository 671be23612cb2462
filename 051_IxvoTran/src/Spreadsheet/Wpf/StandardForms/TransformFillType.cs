/*
 * Makes a radio button stand for the FillType in its converter parameter. It shows as checked when
 * the bound type equals it, and only a checked state writes that FillType back to the source.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform fill types.
	/// </summary>
	internal class TransformFillType : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (FillType)parameter == (FillType)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (value is bool && (bool)value) ? (object)(FillType)parameter : Binding.DoNothing;
		}
	}
}
