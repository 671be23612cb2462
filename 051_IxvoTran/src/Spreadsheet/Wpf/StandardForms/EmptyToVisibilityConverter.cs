/*
 * Shows an element only while the bound value is null or its text is empty; ConvertBack throws, so
 * it serves one-way bindings.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class EmptyToVisibilityConverter : IValueConverter
	{
		public EmptyToVisibilityConverter() { }

		public object Convert(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return Visibility.Visible;
			else
			{
				// Any value goes through ToString, so 0 gives "0" and Hidden; Hidden keeps the
				// layout space, unlike Collapsed.
				if (string.IsNullOrEmpty(value.ToString()))
					return Visibility.Visible;
				else
					return Visibility.Hidden;
			}
		}
		public Object ConvertBack(Object value, Type targetType,
			Object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
