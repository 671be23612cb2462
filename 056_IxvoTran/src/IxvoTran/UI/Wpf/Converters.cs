/*
 * WPF binding converters that turn view-model values into visibility, brushes and label text for
 * gradient editing. BoolValueConverter maps a bool to Visibility and back, and a matching
 * converter parameter inverts the mapping. GradientStopToTextConverter uses the string converter
 * parameter as a key: it tests the keys in a fixed order and runs the first branch that matches.
 * Unknown keys give an empty string. Neither class holds state, so each call depends only on its
 * arguments.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Unboxes value straight to bool, so a null or non-bool value throws instead of falling back
    /// to a default visibility.
    /// </summary>
    public class BoolValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var visible = (bool)value;

            // The parameter is cast to string, so a non-string parameter throws. When it matches
            // the resource string, the result flips: true gives Collapsed and false gives Visible.
            if (parameter != null && (string)parameter == ResourceStrings.GetString(25908))
            {
                return visible ? Visibility.Collapsed : Visibility.Visible;
            }

            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Visible counts as true, so Hidden converts back as false, or as true when the
            // inverting parameter is given.
            var visible = (Visibility)value == Visibility.Visible;
            if (parameter != null && (string)parameter == ResourceStrings.GetString(25908))
                return !visible;

            return visible;
        }
    }

    /// <summary>
    /// The string parameter picks the output: formatted number text, a brush, a Visibility, a Type
    /// or the raw double. The value must have the type that branch expects, or the cast throws.
    /// </summary>
    public class GradientStopToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            
            // Keys are compared with ordinal, case-sensitive string equality. If two branches
            // match the same text, the earlier one wins.
            var p = (string)parameter;

            if (p ==  "START_OFFSET")
            {
                // "n2" uses the current thread culture, not the culture argument, so the decimal
                // separator depends on the thread. For example, 0.5 gives "Start: 0.50". The value
                // must be a boxed double; a boxed int throws.
                return "Start: " + ((double)value).ToString("n2");
            }

            if (p == "END_OFFSET")
            {
                return "End: " + ((double)value).ToString("n2");
            }

            if (p == "CENTER_X")
            {
                return "Center X: " + ((double)value).ToString("n2");
            }

            if (p == "CENTER_Y")
            {
                return "Center Y: " + ((double)value).ToString("n2");
            }

            if (p == "RADIUS_X")
            {
                return "Radius X: " + ((double)value).ToString("n2");
            }

            if (p == "RADIUS_Y")
            {
                return "Radius Y: " + ((double)value).ToString("n2");
            }

            // Here both the key and the label prefix come from resource strings, so matching
            // depends on what those lookups return.
            if (p == ResourceStrings.GetString(26482))
            {
                return ResourceStrings.GetString(26470) + ((double)value).ToString("n2");
            }

            if (p == ResourceStrings.GetString(26475))
            {
                return ResourceStrings.GetString(26587) + ((double)value).ToString("n2");
            }

            if (p == ResourceStrings.GetString(26572))
            {
                return ResourceStrings.GetString(26616) + ((double)value).ToString("n2");
            }

            if (p == ResourceStrings.GetString(26605))
            {
                return ResourceStrings.GetString(26513) + ((double)value).ToString("n2");
            }

            if (p == ResourceStrings.GetString(26522))
            {
                return ResourceStrings.GetString(26702) + ((double)value).ToString("n2");
            }
            
            // Linear and radial brushes give their stop count. Any other brush, and null, gives
            // "RadialColor".
            if (p == "NODE_CODE_GRADIENT")
            {
                var brush = value as System.Windows.Media.Brush;
                if (brush is System.Windows.Media.LinearGradientBrush)
                {
                    return "GradientStops(" + (brush as System.Windows.Media.LinearGradientBrush).GradientStops.Count.ToString();
                }
                else if (brush is System.Windows.Media.RadialGradientBrush)
                {
                    return "GradientStops(" + (brush as System.Windows.Media.RadialGradientBrush).GradientStops.Count.ToString();
                }
                else
                {
                    return "RadialColor";
                }
            }

            if (p == "TO_BRUSH")
            {
                if (value == null)
                    return null;
                // The as-cast yields null for any brush that is not a SolidColorBrush, so gradient
                // brushes bind as no brush.
                var brush = value as SolidColorBrush;

                return brush;
            }

            if (p == "TO_BRUSH_VISIBILITY")
            {
                if (value == null)
                    return null;
                // Value must be a BrushType. Only Solid is shown, which is the reverse of the
                // TO_COLOR_VISIBILITY branch below.
                var type = (BrushType)value;


                return type == BrushType.Solid ? Visibility.Visible : Visibility.Collapsed;
            }

            if (p == "TO_COLOR")
            {
                if (value == null)
                    return null;

                // A non-null value that is not a GradientStop becomes null through the as-cast,
                // and reading its Color then throws.
                return new SolidColorBrush((value as GradientStop).Color);
            }

            if (p == "TO_COLOR_VISIBILITY")
            {
                if (value == null)
                    return null;
                var type = (BrushType)value;

                return type == BrushType.Radial || type == BrushType.Linear ? Visibility.Visible : Visibility.Collapsed;
            }

            if (p == "NODE_CODE_TYPE")
            {
                // Returns the runtime Type object; a null value throws here.
                return value.GetType();
            }

            if (p == "NODE_CODE_TO_SHADER")
            {
                return value.GetType();
            }

            if (p == "node_code_string")
            {
                return value != null ? value.ToString() : "";
            }

            
            if (p == "NODE_STRING_FORMAT1")
            {
                if (value is System.Windows.Media.LinearGradientBrush)
                {
                    var brush = value as System.Windows.Media.LinearGradientBrush;
                    return "GradientStops(" + brush.GradientStops.Count.ToString();
                }
                else if (value is System.Windows.Media.RadialGradientBrush)
                {
                    var brush = value as System.Windows.Media.RadialGradientBrush;
                    return "GradientStops(" + brush.GradientStops.Count.ToString();
                }
                else
                    return "";
                
            }

            if (p == "NODE_SOLID_COLOR")
            {
                // Value must be a boxed Color; null throws during unboxing.
                return new SolidColorBrush((Color)value);
            }

            if (p == "NODE_STRING_FORMAT_STOP1")
            {
                var stop = value as System.Windows.Media.GradientStop;
                // Color.ToString gives the #AARRGGBB form. For example, an opaque red stop at 0.25
                // gives "#FFFF0000 offset: 0.25".
                if (stop != null)
                    return stop.Color.ToString() + " offset: " + stop.Offset.ToString("n2");

                return "";
            }

            if (p == "NODE_STRING_FORMAT_OFFSET")
            {
                return "x: " + ((double)value).ToString("n2");
            }

            if (p == "NODE_STRING_FORMAT_OFFSET_Y")
            {
                return "y: " + ((double)value).ToString("n2");
            }

            if (p == "NODE_STRING_FORMAT_RADIUSX")
            {
                return "rx: " + ((double)value).ToString("n2");
            }

            if (p == "NODE_STRING_FORMAT_RADIUSY")
            {
                return "ry: " + ((double)value).ToString("n2");
            }

            if (p == "NODE_STRING_FORMAT_STOP_OFFSET")
            {
                var stop = value as GradientStop;
                if (stop != null)
                {
                    // One decimal place only, so an offset of 0.46 shows as "offset: 0.5".
                    return "offset: " + stop.Offset.ToString("n1");
                }

                return "Stop offset";
            }

            if (p == "NODE_STRING_FORMAT_DEGREE")
            {
                // Passes the double through unchanged so the degree stays numeric for the binding;
                // ConvertBack mirrors this.
                return (double)value;
            }

            return "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
           
            var p = (string)parameter;
            // Only the degree key converts back. Every other key returns null to the binding
            // source.
            if (p == "NODE_STRING_FORMAT_DEGREE")
            {
                return (double)value;
            }
            return null;
        }
    }
}
