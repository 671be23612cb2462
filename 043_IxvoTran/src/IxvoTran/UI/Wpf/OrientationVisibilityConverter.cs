/*
 * A one-way converter that shows or collapses a tab glyph, based on either an Orientation or a
 * TabRotation value together with a string parameter that selects which case counts as visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace IxvoTran.UI.Wpf;

/// <summary>
/// Implement a converter for the visibility in glyphs.
/// </summary>
public class OrientationVisibilityConverter : IValueConverter
{
    /// <inheritdoc/>	
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is Orientation)
        {
            Orientation or = (Orientation)value;
            // One parameter key shows the glyph for horizontal orientation, and any other
            // parameter inverts that, showing it only for vertical. A non-string parameter throws
            // on this cast.
            if ((string)parameter == StringTable.vu(33109))
                return or == Orientation.Horizontal ? Visibility.Visible : Visibility.Collapsed;
            else
                return or == Orientation.Horizontal ? Visibility.Collapsed : Visibility.Visible;
        }
        else if (value is TabRotation)
        {
            TabRotation rot = (TabRotation)value;
            // The same key selects no rotation here, and two further keys select clockwise and
            // counterclockwise. Any other parameter falls through.
            if ((string)parameter == StringTable.vu(33109))
                return rot == TabRotation.None ? Visibility.Visible : Visibility.Collapsed;
            else if ((string)parameter == StringTable.vu(33127))
                return rot == TabRotation.Clockwise ? Visibility.Visible : Visibility.Collapsed;
            else if ((string)parameter == StringTable.vu(33121))
                return rot == TabRotation.Counterclockwise ? Visibility.Visible : Visibility.Collapsed;
        }
        // Null is returned for unrecognised value types and for unmatched TabRotation parameters.
        return null;
    }

    /// <inheritdoc/>	
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}
