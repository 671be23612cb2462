/*
 * Resolves a null font weight to FontWeights.Normal and returns any other value as given; bindings
 * using it must be one way because ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Resolves the specified font weight if empty.
    /// </summary>
    internal class NullableToFontWeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Only null is replaced; a value of some other type is returned without a check.
            if (value == null)
            {
                return FontWeights.Normal;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
