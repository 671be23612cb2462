using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Returns the bound font style, or <see cref="FontStyles.Normal"/> when none is set.
    /// </summary>
    internal class FontStyleConverter : IValueConverter
    {
        /// <summary>
        /// A null font style falls back to Normal so the preview text still renders. Any other
        /// value is passed through as it is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return FontStyles.Normal;

            return value;
        }

        /// <summary>
        /// This converter is for display only. Two-way bindings through it throw
        /// NotSupportedException.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
