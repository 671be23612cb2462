/*
 * Holds a colour as hue, saturation and luminosity, stored internally from 0 to 1 and exposed on a
 * 0 to 240 scale, and converts it to a System.Drawing.Color with the usual HSL formulas. The
 * setters divide by 240 and clamp, while ToColor reads the internal fields and combines
 * ComputeTemp2 and HueToComponent for each channel.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

namespace A
{
    internal class HslColor
    {
        public HslColor()
        {
        }

        /// <summary>
        /// Hue passes through 1.5 and then the 240 scale, so it is taken in degrees: 180 is stored
        /// as 0.5, and anything past 360 clamps to 1. Reading Hue back returns the 240-scale value,
        /// 120 here.
        /// </summary>
        public HslColor(double hue, double saturation, double luminosity)
        {
            this.Hue = hue / 1.5;
            this.Saturation = saturation;
            this.Luminosity = luminosity;
        }

        [SpecialName]
        public static Color ToColor(HslColor color)
        {
            double red = 0.0;
            double green = 0.0;
            double blue = 0.0;
            // Zero luminosity gives black and zero saturation gives a grey; otherwise each channel
            // samples the hue a third apart. Example: hue 0, saturation 1 and luminosity 0.5 give
            // temp2 1 and temp1 0, hence (255,0,0); channels are truncated by the int cast.
            if (color.luminosity != 0.0)
            {
                if (color.saturation == 0.0)
                {
                    double gray = color.luminosity;
                    blue = gray;
                    green = gray;
                    red = gray;
                }
                else
                {
                    double temp2 = HslColor.ComputeTemp2(color);
                    double temp1 = 2.0 * color.luminosity - temp2;
                    red = HslColor.HueToComponent(temp1, temp2, color.hue + 0.3333333333333333);
                    green = HslColor.HueToComponent(temp1, temp2, color.hue);
                    blue = HslColor.HueToComponent(temp1, temp2, color.hue - 0.3333333333333333);
                }
            }
            return Color.FromArgb((int)(255.0 * red), (int)(255.0 * green), (int)(255.0 * blue));
        }

        private double Clamp(double value)
        {
            if (value < 0.0)
            {
                value = 0.0;
            }
            else if (value > 1.0)
            {
                value = 1.0;
            }
            return value;
        }

        /// <summary>
        /// Piecewise ramp over one hue cycle: rising from temp1 to temp2 up to 1/6, flat at temp2
        /// up to 1/2, falling back to temp1 by 2/3, then staying at temp1.
        /// </summary>
        private static double HueToComponent(double temp1, double temp2, double hue)
        {
            hue = HslColor.WrapHue(hue);
            if (hue < 0.16666666666666666)
            {
                return temp1 + (temp2 - temp1) * 6.0 * hue;
            }
            if (hue < 0.5)
            {
                return temp2;
            }
            if (hue < 0.6666666666666666)
            {
                return temp1 + (temp2 - temp1) * (0.6666666666666666 - hue) * 6.0;
            }
            return temp1;
        }

        /// <summary>
        /// A single wrapping step is enough for the plus or minus 1/3 offsets applied to a hue
        /// already clamped to 0..1.
        /// </summary>
        private static double WrapHue(double hue)
        {
            if (hue < 0.0)
            {
                hue += 1.0;
            }
            else if (hue > 1.0)
            {
                hue -= 1.0;
            }
            return hue;
        }

        /// <summary>
        /// Upper value of the ramp: l*(1+s) below half luminosity and l+s-l*s otherwise; temp1 is
        /// 2l minus this value.
        /// </summary>
        private static double ComputeTemp2(HslColor color)
        {
            double result;
            if (color.luminosity < 0.5)
            {
                result = color.luminosity * (1.0 + color.saturation);
            }
            else
            {
                result = color.luminosity + color.saturation - color.luminosity * color.saturation;
            }
            return result;
        }

        public double Hue
        {
            get
            {
                return hue * Scale;
            }
            set
            {
                hue = Clamp(value / Scale);
            }
        }

        public double Saturation
        {
            get
            {
                return saturation * Scale;
            }
            set
            {
                saturation = Clamp(value / Scale);
            }
        }

        public double Luminosity
        {
            get
            {
                return luminosity * Scale;
            }
            set
            {
                luminosity = Clamp(value / Scale);
            }
        }

        private const double Scale = 240.0;

        /// <summary>
        /// Defaults of 1 for all three fields make a default-constructed instance convert to white.
        /// </summary>
        private double hue = 1.0;

        private double saturation = 1.0;
        private double luminosity = 1.0;
    }
}
