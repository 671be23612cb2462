using System;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Converts a property to a color.
    /// </summary>
    internal class PropertyToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The name is looked up in Colors, then in SystemColors, then in SpecialColors. The
            // first type with a matching property name wins. The result is null if none has that
            // name.
            Brush brush = GetBrushFromType(typeof(Colors), (string)value);
            if (brush != null)
            {
                return brush;
            }

            brush = GetBrushFromType(typeof(SystemColors), (string)value);
            if (brush != null)
            {
                return brush;
            }

            brush = GetBrushFromType(typeof(SpecialColors), (string)value);
            return brush;
        }

        /// <summary>
        /// Gets a SolidColorBrush from the provided class.
        /// System.Windows.Media.Colors and System.Windows.SystemColors
        /// should be provided as classes.
        /// </summary>
        private Brush GetBrushFromType(Type type, string value)
        {
            // The name match is exact and case-sensitive. Only properties of type Color are used;
            // any other property with a matching name is skipped.
            foreach (PropertyInfo pi in type.GetProperties())
            {
                if (pi.Name == value && pi.PropertyType == typeof(Color))
                {
                    return new SolidColorBrush((Color)pi.GetValue(value, null));
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The color is matched by its string form against each Colors property. The
            // PropertyInfo is returned, not the Color, and the result is null when no named color
            // matches.
            foreach (PropertyInfo pi in typeof(Colors).GetProperties())
            {
                object color = pi.GetValue(pi, null);
                if ((value.ToString() == color.ToString()))
                {
                    return pi;
                }
            }
            return null;
        }
    }
}
