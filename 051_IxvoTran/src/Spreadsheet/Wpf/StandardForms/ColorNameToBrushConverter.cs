/*
 * Turns a color name into a SolidColorBrush by searching the public properties of Colors, then
 * SystemColors, then AutomaticColor for one whose name matches exactly, case included. ConvertBack
 * returns the Colors PropertyInfo whose color text equals the bound value's text, or null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using System.Windows.Media;
using System.Reflection;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class ColorNameToBrushConverter : System.Windows.Data.IValueConverter

    {

        #region IValueConverter Members



        public ColorNameToBrushConverter()
        {

        }

        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // The search order decides ties: a name on Colors wins over the same name elsewhere. A
            // name found on none of the three types yields null.
            Brush result = getBrush(typeof(Colors), (string)value);
            if (result != null)
            {
                return result;
            }
            result = getBrush(typeof(System.Windows.SystemColors), (string)value);
            if (result != null)
            {
                return result;
            }
            result = getBrush(typeof(AutomaticColor), (string)value);
            return result;
        }

        /// <summary>
        /// Only the first property with the given name is used; its value is cast to Color before
        /// it is wrapped in a new brush.
        /// </summary>
        private Brush getBrush(Type type, string propertyName)
        {
            foreach (PropertyInfo prop in type.GetProperties())
            {
                if (prop.Name == propertyName)
                {
                    return new SolidColorBrush((Color)(prop.GetValue(propertyName, null)));
                }

            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            foreach (PropertyInfo prop in typeof(Colors).GetProperties())
            {
                object colorValue = prop.GetValue(prop, null);

                if (value.ToString() == colorValue.ToString())
                {

                    return prop;
                }
            }
            return null;
        }

        #endregion
    }
}
