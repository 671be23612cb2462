/*
 * Links a radio button to the HyperlinkType given as converter parameter. Only a boxed true writes
 * that type back; false, null or a non-bool value returns Binding.DoNothing and leaves the source
 * alone.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transforms between radio buttons.
	/// </summary>
	internal class TransformHyperlinkType : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (HyperlinkType)parameter == (HyperlinkType)value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return true.Equals(value) ? (object)(HyperlinkType)parameter : Binding.DoNothing;
		}
	}
}
