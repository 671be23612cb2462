/*
 * Option-button converter for FillType: Convert tests the bound value against the
 * ConverterParameter with ==.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class FillTypeConverter : IValueConverter
	{
		public FillTypeConverter() { }

		public Object Convert(Object value, Type targetType, 
			Object parameter, System.Globalization.CultureInfo culture)
		{
			return (FillType)parameter == (FillType)value;
		}

		public Object ConvertBack(Object value, Type targetType, 
			Object parameter, System.Globalization.CultureInfo culture)
		{
			// Only a checked button (true) writes its parameter back; anything else yields
			// Binding.DoNothing.
			return (value is bool && (bool)value) ? (object)(FillType)parameter : Binding.DoNothing;
		}
	}
}
