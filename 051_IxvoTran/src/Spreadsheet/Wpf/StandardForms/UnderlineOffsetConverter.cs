/*
 * Returns a numeric offset, 20 or 0, chosen from the underline text in the value and from the
 * parameter. Underline with parameter Baseline gives 20, and Underline with parameter Underline
 * gives 0. Any other value with Baseline gives 0, and every remaining pair gives 20. Conversion
 * back is not supported.
 */
using System;
using IxvoTran.Spreadsheet.Wpf;
using System.Windows.Controls;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class UnderlineOffsetConverter : System.Windows.Data.IValueConverter
    {


        #region IValueConverter Members



        public UnderlineOffsetConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both casts throw when the value or the parameter is not a string. A null value is
            // allowed and counts as not Underline.
            string underline = (string)value;
            string param = (string)parameter;

            if (underline == "Underline")
            {
                if (param == "Baseline")
                {
                    return 20;
                }
            }
            if (underline == "Underline")
            {
                if (param == "Underline")
                {
                    return 0;
                }
            }
            if (underline != "Underline")
            {
                if (param == "Baseline")
                {
                    return 0;
                }
            }
            return 20;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion    
    }
}
