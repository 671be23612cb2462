/*
 * Converts between a color value and the matching static property of Colors; null maps to the
 * first property of Black, which converts back to null.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

internal class PropertyToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object par, CultureInfo culture)
    {
        if (value == null)
            return typeof(Black).GetProperties()[0];

        foreach (var property in typeof(Colors).GetProperties())
        {
            // Static property, so the instance argument is ignored; Colors.Red reads as #FFFF0000.
            var col = property.GetValue(property, null);
            // Matching is by text, so where two names share a color the one the loop reaches first
            // wins.
            if (value.ToString() == col.ToString())
                return property;
        }
        return null;
    }

    public object ConvertBack(object value, Type targetType, object par, CultureInfo culture)
    {
        if (value == null || ((PropertyInfo)value).DeclaringType == typeof(Black))
            return null;
        return new SolidColorBrush(((Color)((PropertyInfo)value).GetValue(value, null)));
    }
}
