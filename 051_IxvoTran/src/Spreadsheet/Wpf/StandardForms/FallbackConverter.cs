/*
 * Substitutes the converter parameter when the bound value is null or an empty string and passes
 * anything else through; ConvertBack returns its input unchanged, so a substituted parameter goes
 * back as is.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class FallbackConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if (value == null || (value is string && (string)value == ""))
            {
                return parameter;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
