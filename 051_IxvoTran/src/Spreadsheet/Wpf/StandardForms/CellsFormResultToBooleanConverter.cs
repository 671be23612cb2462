using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// The binding parameter holds the CellsFormResult of a single option, and Convert is true when
	/// the bound value equals it.
	/// </summary>
	internal class CellsFormResultToBooleanConverter : IValueConverter
	{
		public CellsFormResultToBooleanConverter() { }
		
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return ((CellsFormResult) parameter == (CellsFormResult) value);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The parameter is returned only when the option is checked, so only the chosen option
			// writes its own result back.
			if (!(value is bool) || !(bool) value)
				return Binding.DoNothing;
			return (CellsFormResult) parameter;
		}
	}
}
