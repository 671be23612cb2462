/*
 * Maps a DashStyle to the DashStyles property that holds it, so a list of those properties can
 * show the current choice. ConvertBack maps a chosen property back to its DashStyle.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Reflection;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class DashStyleToPropertyConverter : System.Windows.Data.IValueConverter
    {

        #region IValueConverter Members



        public DashStyleToPropertyConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            foreach (PropertyInfo prop in typeof(DashStyles).GetProperties())
            {
                object propertyValue = prop.GetValue(null, null);
                // Object.Equals compares the value with each static DashStyles value. When nothing
                // matches, including a null value, the result is null.
                if (Object.Equals(value, propertyValue))
                {

                    return prop;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null selection, or a property declared on AutomaticDashStyle, yields null; any
            // other PropertyInfo is read as a static DashStyle.
            if(value == null || ((PropertyInfo)value).DeclaringType == typeof(AutomaticDashStyle))
            {
                return null;
            }
            else
            {
                return (DashStyle)((PropertyInfo)value).GetValue(value, null);
            }

        }

        #endregion
    }
}
