/*
 * Holds a color as hue, saturation and luminosity, each kept internally in 0 to 1 and exposed
 * through properties on a 0 to 240 scale, and converts it to an opaque WPF Color. ToColor takes
 * the upper helper value from Upper and derives the lower one from it. HueToChannel then samples
 * both at the hue shifted by +1/3, 0 and -1/3 for red, green and blue.
 */
using System.Windows.Media;

namespace A
{
    internal class HslColor
    {
        /// <summary>
        /// Setters divide by this and getters multiply by it, so a property value of 240 is 1
        /// internally.
        /// </summary>
        private const double Scale = 240;
        private double hue = 1;
        private double saturation = 1;
        private double luminosity = 1;

        public HslColor()
        {
        }

        public HslColor(double hue, double saturation, double luminosity)
        {
            // The hue is divided by 1.5, so a 0–360 input becomes 0–240 before the setter scales
            // it; 360 ends as internal 1.
            Hue = hue / 1.5;
            Saturation = saturation;
            Luminosity = luminosity;
        }
        public static Color ToColor(HslColor color)
        {
            double red = 0, green = 0, blue = 0;
            // Zero luminosity leaves every channel at 0, which is black. Zero saturation gives a
            // gray with every channel equal to the luminosity.
            if (color.luminosity != 0)
            {
                if (color.saturation == 0)
                {
                    red = green = blue = color.luminosity;
                }
                else
                {
                    // Saturation and luminosity are clamped to 0..1, so lower and upper both stay
                    // in 0..1 and the byte casts below can't overflow. Example: luminosity 120 and
                    // saturation 240 give internal 0.5 and 1, upper 1 and lower 0. Hue 0 then
                    // yields red 1, green 0 and blue 0.
                    double upper = HslColor.Upper(color);
                    double lower = 2 * color.luminosity - upper;
                    red = HslColor.HueToChannel(lower, upper, color.hue + (1.0 / 3.0));
                    green = HslColor.HueToChannel(lower, upper, color.hue);
                    blue = HslColor.HueToChannel(lower, upper, color.hue - (1.0 / 3.0));
                }
            }
            return Color.FromArgb(
                (byte)255,
                (byte)(255 * red), (byte)(255 * green), (byte)(255 * blue));
        }

        private double Clamp(double value)
        {
            if (value < 0)
                value = 0;
            else if (value > 1)
                value = 1;
            return value;
        }

        private static double HueToChannel(double lower, double upper, double hue)
        {
            // One wrap is enough: the hue is within 0..1, so the shifted values lie in -1/3..4/3.
            hue = Wrap(hue);
            // Piecewise ramp: it rises over 0..1/6, stays at upper until 1/2, falls until 2/3,
            // then stays at lower.
            if (hue < (1.0 / 6.0))
            {
                return lower + ((upper - lower) * 6 * hue);
            }
            if (hue < 0.5)
            {
                return upper;
            }
            if (hue < (2.0 / 3.0))
            {
                return lower + ((upper - lower) * ((2.0 / 3.0) - hue) * 6);
            }
            return lower;
        }

        private static double Wrap(double value)
        {
            if (value < 0)
            {
                value += 1;
            }
            else if (value > 1)
            {
                value -= 1;
            }
            return value;
        }

        private static double Upper(HslColor color)
        {
            double result;
            // Below half luminosity, upper is l(1+s). From half up it is l+s-ls, which reaches 1
            // when either value is 1.
            if (color.luminosity < 0.5)
            {
                result = color.luminosity * (1 + color.saturation);
            }
            else
            {
                result = color.luminosity + color.saturation - color.luminosity * color.saturation;
            }
            return result;
        }

        /// <summary>
        /// Getters return the 0..240 form. Setters clamp after scaling, so 300 stores 1 and -5
        /// stores 0.
        /// </summary>
        public double Hue
        {
            get { return hue * Scale; }
            set { hue = Clamp(value / Scale); }
        }

        public double Saturation
        {
            get { return saturation * Scale; }
            set { saturation = Clamp(value / Scale); }
        }

        public double Luminosity
        {
            get { return luminosity * Scale; }
            set { luminosity = Clamp(value / Scale); }
        }
    }
}
