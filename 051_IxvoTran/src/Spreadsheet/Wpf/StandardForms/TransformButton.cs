/*
 * Converts between an int and a bool for a two-way binding. Convert gives true only when the value
 * is 1, and ConvertBack turns false into 1 and true into 2.
 */
using System;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	/// <summary>
	/// Transfors next and previous buttons.
	/// </summary>
	internal class TransformButton : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return (int)value == 1;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ((bool)value == false)
			{
				return 1;
			}
			else
			{
				return 2;
			}
		}
	}
}
