using System;
using System.Linq;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class StringToDashesConverter : System.Windows.Data.IValueConverter
    {

        #region IValueConverter Members

        public StringToDashesConverter()
        {

        }

        /// <summary>
        /// The binding engine uses this method to convert values from his source to expected by the target object.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. 
        /// If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Parses a dash style name into its dash array for drawing a preview. A null or
            // unknown string depends on DashStyleConverter's handling.
            return IxvoTran.Spreadsheet.Wpf.DashStyleConverter.ConvertFromString((string)value).Dashes;
        }

        /// <summary>
        /// The dash array is not mapped back to a name, so this binding must stay one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
