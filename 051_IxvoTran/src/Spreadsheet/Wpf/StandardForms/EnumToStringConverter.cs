/*
 * Turns any enum value into display text through Utilities.ToProperString for one-way bindings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

/// <summary>
/// Represents a converter that converts enumerations to strings
/// </summary>
internal class EnumToStringConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Boxed values of any enum type match here, so one converter serves every enum-valued
        // property; null or non-enum input returns null.
        if (value is Enum enu)
        {
            return Utilities.ToProperString(enu);
        }
        return null;
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
