/*
 * Lets each option button of a group stand for one FillDirection, checked when the bound value
 * equals its ConverterParameter.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class FillDirectionConverter : IValueConverter
	{
		public FillDirectionConverter() { }
		
		public object Convert(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			return (FillDirection)value == (FillDirection)parameter;
		}

		public object ConvertBack(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			// A false value yields Binding.DoNothing, so the unchecked button leaves the source
			// untouched.
			return (value is bool && (bool)value) ? (object)(FillDirection)parameter : Binding.DoNothing;
		}
	}
}
