/*
 * Translates between a DashStyle and the DashStyles property that holds it: Convert searches the
 * properties by value and returns the matching PropertyInfo, and ConvertBack reads the chosen
 * property back.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Converts a property to a dash style.
    /// </summary>
    internal class PropertyToDashConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            foreach (PropertyInfo pi in typeof(DashStyles).GetProperties())
            {
                // DashStyles properties are static, so no target is needed; object.Equals decides
                // the match, and a value equal to none of them yields null.
                object dashstyle = pi.GetValue(null, null);
                if (object.Equals(value, dashstyle))
                {
                    return pi;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // A null selection or a property declared on SpecialDashStyles maps back to null
            // rather than to a DashStyle.
            if (value == null || ((PropertyInfo)value).DeclaringType == typeof(SpecialDashStyles))
            {
                return null;
            }

            return (DashStyle)((PropertyInfo)value).GetValue(value, null);
        }
    }
}
