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
            // The EncodingName shown by Convert is matched first; any other string is resolved as
            // an encoding name.
            foreach (EncodingInfo info in Encoding.GetEncodings())
            {
                if (info.GetEncoding().EncodingName == (string)value)
                    return info.GetEncoding();
            }
            return Encoding.GetEncoding((string)value);
        }
    }
}
