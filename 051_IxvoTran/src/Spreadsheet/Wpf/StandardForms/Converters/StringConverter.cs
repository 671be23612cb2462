/*
 * Shows the ConverterParameter in place of a null or "" value, and passes every other value
 * through, whitespace-only text included. ConvertBack returns the value unchanged, so the default
 * text is not mapped back to empty.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Return default value in case string is null or ""
    /// </summary>
    internal class StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || (value is String && (String)value == ""))
                return parameter;
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
