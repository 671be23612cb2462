using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Returns the bound font weight, or <see cref="FontWeights.Normal"/> when none is set.
    /// </summary>
    internal class FontWeightConverter : IValueConverter
    {
        /// <summary>
        /// A null font weight falls back to Normal so the preview text still renders. Any other
        /// value is passed through as it is.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return FontWeights.Normal;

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
