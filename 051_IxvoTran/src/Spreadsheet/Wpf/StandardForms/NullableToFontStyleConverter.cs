/*
 * Resolves a null font style to FontStyles.Normal and returns any other value as given; bindings
 * using it must be one way because ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Resolves the specified font style if empty.
    /// </summary>
    internal class NullableToFontStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Only null is replaced; a value of some other type is returned without a check.
            if (value == null)
            {
                return FontStyles.Normal;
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
