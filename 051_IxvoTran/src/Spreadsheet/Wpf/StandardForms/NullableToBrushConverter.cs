/*
 * Supplies a black SolidColorBrush when the bound brush is null and returns any other value
 * untouched; conversion runs one way, as ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Resolves the specified brush if empty.
    /// </summary>
    internal class NullableToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Each null conversion creates a new brush, so no instance is shared between calls.
            return value ?? new SolidColorBrush(System.Windows.Media.Colors.Black);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
