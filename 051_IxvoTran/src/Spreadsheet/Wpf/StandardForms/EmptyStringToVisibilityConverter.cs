/*
 * Shows an element when the bound value is null or its text is empty, and hides it otherwise while
 * keeping its layout space. Converting back always throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
	internal class EmptyStringToVisibilityConverter : IValueConverter
	{
		public EmptyStringToVisibilityConverter() { }

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value == null)
				return Visibility.Visible;

			return (string.IsNullOrEmpty(value.ToString())) ? Visibility.Visible : Visibility.Hidden;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
