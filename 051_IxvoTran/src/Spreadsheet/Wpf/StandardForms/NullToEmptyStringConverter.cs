using System;
using System.Globalization;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

/// <summary>
/// Represents a converter that converts a null value into an empty string.
/// </summary>
/// <remarks>
///   <para>This converter takes an input value and converts it into an empty string if it is
///   null. It is often used in data binding to ensure that displayed values are not null,
///   providing a more user-friendly output when a value is absent.</para>
/// <para>A converter that takes a value and converts it to an empty
/// string if the value is <c>null</c>.</para>
/// </remarks>
internal class NullToEmptyStringConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value ?? "";

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}
