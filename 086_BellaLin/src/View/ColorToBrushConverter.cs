/*
 * Turns a WPF or System.Drawing color into a SolidColorBrush for bindings, and reads the color
 * back out of a SolidColorBrush; any other input gives null.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Drawing;
using System.Globalization;

namespace BellaLin.View
{
    public class ColorToBrushConverter : IValueConverter
    {

        public ColorToBrushConverter() : base()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            object returnValue = null;
            if ((value is System.Windows.Media.Color) == true)
            {
                returnValue = new SolidColorBrush((System.Windows.Media.Color)value);
            }
            else if ((value is System.Drawing.Color) == true)
            {
                var winColor = (System.Drawing.Color)value;
                // The System.Drawing color is copied channel by channel, alpha included, so ARGB
                // (128, 255, 0, 0) becomes a half-transparent red brush.
                returnValue = new SolidColorBrush(System.Windows.Media.Color.FromArgb(winColor.A, winColor.R, winColor.G, winColor.B));
            }
            else
                returnValue = null;
            return returnValue;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // Only solid brushes convert back; null and other brush types give null.
            return value is SolidColorBrush ? ((SolidColorBrush)value).Color : null;
        }
    }
}
