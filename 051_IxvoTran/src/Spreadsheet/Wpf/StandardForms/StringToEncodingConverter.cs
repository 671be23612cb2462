using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class StringToEncodingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The value must be an Encoding, because null or any other type fails the cast.
            return ((Encoding)value).EncodingName;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The string is resolved as an encoding name. EncodingName output from Convert is not
            // guaranteed to round-trip.
            return Encoding.GetEncoding((string)value);
        }
    }
}
