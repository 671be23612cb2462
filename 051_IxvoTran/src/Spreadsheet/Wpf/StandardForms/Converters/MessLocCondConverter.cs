using System;
using System.Globalization;
using System.Text;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Converts the <see cref="Encoding"/> class to string and back.
    /// </summary>
    internal class MessLocCondConverter : IValueConverter
    {
        /// <summary>
        /// The value must be a non-null Encoding. It is shown by its EncodingName.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Encoding encoding = (Encoding)value;
            return encoding.EncodingName;
        }

        /// <summary>
        /// The string is matched against the EncodingName of the available encodings; otherwise it is
        /// passed to Encoding.GetEncoding, which throws ArgumentException for names it does not recognise.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            String name = (String)value;
            foreach (EncodingInfo info in Encoding.GetEncodings())
            {
                Encoding candidate = info.GetEncoding();
                if (candidate.EncodingName == name)
                    return candidate;
            }
            Encoding encoding = Encoding.GetEncoding(name);
            return encoding;
        }
    }
}
