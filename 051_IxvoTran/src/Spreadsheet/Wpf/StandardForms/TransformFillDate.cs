/*
 * Ties a radio button to the FillDate named in the converter parameter. The button reads as
 * checked when the bound value equals it, checking it writes that FillDate back, and unchecking
 * changes nothing.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform fill dates.
	/// </summary>
	internal class TransformFillDate : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (FillDate)parameter == (FillDate)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (value is bool && (bool)value) ? (object)(FillDate)parameter : Binding.DoNothing;
		}
	}
}
