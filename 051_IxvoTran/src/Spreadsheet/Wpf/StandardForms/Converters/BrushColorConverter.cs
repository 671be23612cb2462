using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Returns the bound brush, or a black <see cref="SolidColorBrush"/> when none is set.
    /// </summary>
    internal class BrushColorConverter : IValueConverter
    {
        /// <summary>
        /// A null binding value becomes a new black brush on every call, so the preview always has
        /// something to paint with. Any non-null value is passed through unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value ?? new SolidColorBrush(Colors.Black);
        }

        /// <summary>
        /// This converter is for display only. Two-way bindings through it fail with
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
