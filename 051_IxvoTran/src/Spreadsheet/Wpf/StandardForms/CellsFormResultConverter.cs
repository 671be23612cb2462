/*
 * Binds a group of option buttons to one CellsFormResult value: each button's ConverterParameter
 * names its result, and Convert checks it against the bound value with ==.
 */
using System;
using System.Windows.Data;
using System.Windows;
using IxvoTran.Spreadsheet.Wpf.StandardForms;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class CellsFormResultConverter : IValueConverter
	{
		public CellsFormResultConverter() { }

		public object Convert(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			return (CellsFormResult)parameter == (CellsFormResult)value;
		}

		public object ConvertBack(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			// Unchecking yields Binding.DoNothing, so only the newly checked button writes its
			// parameter back.
			return (value is bool && (bool)value) ? (object)(CellsFormResult)parameter : Binding.DoNothing;
		}
	}
}
