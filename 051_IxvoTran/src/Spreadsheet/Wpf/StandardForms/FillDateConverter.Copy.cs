using System;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Option-button converter: it returns true when the bound FillDate equals the parameter, and
	/// ConvertBack returns the parameter when the button is checked.
	/// </summary>
	internal class FillDateConverter : IValueConverter
	{
		public FillDateConverter() { }

		public object Convert(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			return (FillDate)parameter == (FillDate)value;				
		}

		public object ConvertBack(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)		
		{
			return (value is bool && (bool)value) ? (object)(FillDate)parameter : Binding.DoNothing;
		}
	}
}
