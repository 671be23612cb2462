using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Returns the thickness of a preview line - 20 or 0 - depending on whether the line style is the no-border one and on the side given as parameter.
    /// </summary>
    internal class LineThicknessConverter : IValueConverter
    {
        /// <summary>
        /// This gives the preview line a thickness of 20 or 0. With "dsesNoBorder", right is 20 and
        /// bottom is 0. With any other style, right is 0 and everything else is 20.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = (string)value;
            string paramString = (string)parameter;

            if (stringValue == "dsesNoBorder" && paramString == "right")
            {
                return 20;
            }
            
            if (stringValue == "dsesNoBorder" && paramString == "bottom")
            {
                return 0;
            }
            
            if (stringValue != "dsesNoBorder" && paramString == "right")
            {
                return 0;
            }
            
                // This fallback also covers "dsesNoBorder" with a parameter other than "right" or
                // "bottom".
                return 20;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
