/*
 * Binding converter that negates a double, treating any non-double value as zero; converting back
 * is not supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

class NegateValueConverter : IValueConverter
{
    public object Convert(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
	{
		double r = 0;
		if(value is double)
			r = (double)value;

		return -r;
	}

	public object ConvertBack(object value, Type type, object parameter, System.Globalization.CultureInfo culture)
	{
		throw new NotImplementedException();
	}
}
