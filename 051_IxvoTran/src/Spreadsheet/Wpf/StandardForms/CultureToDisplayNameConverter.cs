using System;
using System.Windows.Data;
using System.Windows;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class CultureToDisplayNameConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-culture values such as placeholder strings pass through unchanged, so the list
            // can mix cultures and other entries.
            if (value is System.Globalization.CultureInfo)
            {
                return ((System.Globalization.CultureInfo)value).DisplayName;
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
                // A null selection stays null. Any other value is matched against the display
                // names shown by Convert, else looked up as a culture name, and GetCultureInfo
                // throws on a name it does not know.
                if (value == null)
                {
                    return null;
                }
                else
                {
                    foreach (System.Globalization.CultureInfo info in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.AllCultures))
                    {
                        if (info.DisplayName == value.ToString())
                            return info;
                    }
                    return System.Globalization.CultureInfo.GetCultureInfo(value.ToString());
                }
            
        }
    }
}
