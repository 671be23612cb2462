/*
 * One-way WPF binding converter: a double becomes a Thickness with that value on all four sides,
 * any other value passes through unchanged, and converting back always throws
 * NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Globalization;

namespace IxvoTran.DataViews.Wpf
{
    public class ThicknessValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            if (value is double)
                return new Thickness((double)value);

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

}
