/*
 * A one-way binding converter that turns a ResizeMode into the visibility of the maximize button.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Implements a converter for visibility of the maximize button.
/// </summary>
[EditorBrowsable(EditorBrowsableState.Never)]
public class MaximizeVisibilityConverter : IValueConverter
{
    /// <inheritdoc/>	
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Unboxing requires a ResizeMode value, and any other type throws InvalidCastException.
        // Only NoResize gives Visible; every other mode collapses the button.
        var resizeMode = (ResizeMode)value;
        if (resizeMode == ResizeMode.NoResize)
            return Visibility.Visible;
        else
            return Visibility.Collapsed;
    }

    /// <inheritdoc/>	
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Only one-way bindings are supported, and converting back throws.
        throw new NotImplementedException();
    }
}
