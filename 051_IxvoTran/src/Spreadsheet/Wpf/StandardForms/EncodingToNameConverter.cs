/*
 * Shows an Encoding as its EncodingName, the readable name, and maps that text back to an Encoding
 * object so the selection survives a two-way binding.
 */
using System;
using System.Text;
using IxvoTran.Spreadsheet.Wpf;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class EncodingToNameConverter : System.Windows.Data.IValueConverter
    {


        #region IValueConverter Members



        public EncodingToNameConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not an Encoding makes this cast throw, and a null value makes the
            // next line throw.
            System.Text.Encoding encoding = (System.Text.Encoding)value;
            return encoding.EncodingName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The EncodingName produced by Convert is matched first; any other string must be an
            // encoding name that GetEncoding accepts.
            foreach (System.Text.EncodingInfo info in System.Text.Encoding.GetEncodings())
            {
                // The comparison is exact and case-sensitive, and the first encoding whose name
                // matches is the one returned.
                if (info.GetEncoding().EncodingName == (string)value)
                    return info.GetEncoding();
            }
            return System.Text.Encoding.GetEncoding((string)value);
        }

        #endregion
    }
}
