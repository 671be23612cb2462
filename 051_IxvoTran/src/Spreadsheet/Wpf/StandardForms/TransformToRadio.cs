/*
 * Lets each radio button stand for the CellsFormResult in its converter parameter. The button is
 * checked when the bound result equals it, checking it writes that result back, and unchecking
 * returns Binding.DoNothing.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transform results from cells dialogs.
	/// </summary>
	internal class TransformToRadio : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (CellsFormResult)parameter == (CellsFormResult)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (value is bool && (bool)value) ? (object)(CellsFormResult)parameter : Binding.DoNothing;
		}
	}
}
