/*
 * Turns a line style name into a dash pattern for drawing. Utilities.GetDashStyle resolves the
 * name, and only the Dashes collection of the resulting DashStyle is returned; converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
    {
    /// <summary>
    /// Converts line style names to dashes.
    /// </summary>
    internal class LineToDashesConverter : IValueConverter
        {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
            string styleName = (string)value;
            DashStyle dashStyle = Utilities.GetDashStyle(styleName);
            return dashStyle.Dashes;
            }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
            throw new NotSupportedException();
            }
        }
    }
