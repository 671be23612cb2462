/*
 * Maps a color name to a new SolidColorBrush, and maps a color back to its property. Convert
 * searches the properties of Colors, then SystemColors, then DefaultBorderDSeColors, and the first
 * type with a property of exactly that name (case-sensitive) wins. ConvertBack searches Colors
 * only and returns the PropertyInfo itself, not its name.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Converts color names to brushes and colors back to the matching <see cref="Colors"/> property.
    /// </summary>
    internal class HighlightTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a string. A null name, or a name found in none of the three types,
            // yields null.
            Brush brush = GetBrushFromType(typeof(Colors), (string)value);
            if (brush != null) return brush;

            brush = GetBrushFromType(typeof(System.Windows.SystemColors), (string)value);
            if (brush != null) return brush;

            brush = GetBrushFromType(typeof(DefaultBorderDSeColors), (string)value);
            return brush;
        }

        private Brush GetBrushFromType(Type type, string property)
        {
            System.Reflection.PropertyInfo[] pInfo = type.GetProperties();

            foreach (System.Reflection.PropertyInfo p in pInfo)
                if (p.Name == property)
                {
                    Color color = (Color)p.GetValue(property, null);
                    Brush brush = new SolidColorBrush(color);
                    return brush;
                }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            System.Reflection.PropertyInfo[] pInfo = typeof(Colors).GetProperties();

            foreach (System.Reflection.PropertyInfo p in pInfo)
            {
                object color = p.GetValue(p, null);
                // Colors are compared by their ToString text. Several Colors properties can hold
                // the same value, so the first property GetProperties returns is the result. The
                // value must not be null.
                if (value.ToString() == color.ToString())
                    return p;
            }

            return null;
        }
    }
}
