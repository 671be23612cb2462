/*
 * Turns a dash-style string into a double collection by passing it to
 * DashStyleConverter.ConvertFromString and returning the Dashes of the result; conversion runs one
 * way.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Converts a property to a double collection.
    /// </summary>
    internal class PropertyToDoubleCollectionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A non-string value throws InvalidCastException on the cast.
            return DashStyleConverter.ConvertFromString((string)value).Dashes;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
