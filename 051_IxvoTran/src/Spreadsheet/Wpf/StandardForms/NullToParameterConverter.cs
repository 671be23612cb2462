using System;
using System.Linq;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class NullToParameterConverter : System.Windows.Data.IValueConverter
    {

        #region IValueConverter Members

        /// <summary>
        /// Initializes a new instance of the <see cref="NullToParameterConverter"/> class.
        /// </summary>
        public NullToParameterConverter()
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
            // Null and the empty string both show the parameter, for example a placeholder label.
            // Whitespace-only strings do not count as empty.
            if (value == null || ((value is String) && (String)value == ""))
                return parameter;
            return value;
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. 
        /// If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // Passes back unchanged, so a placeholder that was shown is never written back as
            // null.
            return value;
        }
        #endregion
    }
}
