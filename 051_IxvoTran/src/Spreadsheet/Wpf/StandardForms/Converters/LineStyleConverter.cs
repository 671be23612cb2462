/*
 * Maps a DashStyle to the DashStyles property that holds it, for a selection list. It maps such a
 * property back to its DashStyle; the property from DefaultBorderDSeColors2 stands for no explicit
 * style.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Converts <see cref="DashStyle"/>s to the matching <see cref="DashStyles"/> property and back.
    /// </summary>
    internal class LineStyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Reflection.PropertyInfo[] pInfo = typeof(DashStyles).GetProperties();

            foreach (System.Reflection.PropertyInfo p in pInfo)
            {
                object dashStyle = p.GetValue(null, null);
                // Object.Equals decides the match. When nothing matches, Convert returns null.
                if (Object.Equals(value, dashStyle))
                    return p;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null selection and the Automatic entry of DefaultBorderDSeColors2 both give null,
            // not that entry's Solid value.
            if (value == null || ((System.Reflection.PropertyInfo)value).DeclaringType == typeof(DefaultBorderDSeColors2))
                return null;
            else
                return (DashStyle)((System.Reflection.PropertyInfo)value).GetValue(value, null);
        }
    }
}
