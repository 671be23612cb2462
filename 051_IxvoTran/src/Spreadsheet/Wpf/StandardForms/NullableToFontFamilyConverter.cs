/*
 * Replaces a null font family with one built from the zi.afb(30751) name and passes any non-null
 * value through; ConvertBack throws, so bindings using it must be one way.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Resolves the specified font family if empty.
    /// </summary>
    internal class NullableToFontFamilyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            
            if (value == null)
            {
                // A new FontFamily is constructed on each null value.
                return new FontFamily(zi.afb(30751));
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
