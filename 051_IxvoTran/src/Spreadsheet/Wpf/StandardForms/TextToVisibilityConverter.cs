/*
 * Shows an element while the bound value is null or its text is empty, and hides it once there is
 * text.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms;

/// <summary>
/// Represents a converter that converts text to visibility
/// </summary>
internal class TextToVisibilityConverter : IValueConverter
{
    /// <inheritdoc />
    public object Convert(object value, Type targetType, object param, CultureInfo culture)
    {
        if (value == null)
            return Visibility.Visible;

        // Hidden rather than Collapsed keeps the element's layout space, so nearby controls don't
        // shift when text appears.
        return string.IsNullOrEmpty(value.ToString()) ? Visibility.Visible : Visibility.Hidden;
    }

    /// <inheritdoc />
    public object ConvertBack(object value, Type targetType, object param, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
