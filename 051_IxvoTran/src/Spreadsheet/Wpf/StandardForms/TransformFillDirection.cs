/*
 * Binds one radio button per FillDirection, passed as the converter parameter. Convert is true
 * when the bound direction matches it, and a true value writes it back; any other value returns
 * Binding.DoNothing.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform fill directions.
	/// </summary>
	internal class TransformFillDirection : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (FillDirection)value == (FillDirection)parameter;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (value is bool && (bool)value) ? (object)(FillDirection)parameter : Binding.DoNothing;
		}
	}
}
