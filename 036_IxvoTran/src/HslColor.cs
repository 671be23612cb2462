/*
 * Holds a colour as hue, saturation and luminosity, each read and written on a 0–240 scale but
 * stored as a clamped fraction from 0 to 1. An implicit operator turns it into an opaque WPF Color
 * by deriving two levels from luminosity and saturation, then reading each channel off a piecewise
 * ramp at the hue shifted by a third of a turn.
 */
using System.Windows.Media;

internal class HslColor
{
    /// <summary>
    /// Stored fractions in [0,1]; because each starts at 1.0, a default instance reads 240/240/240
    /// and converts to white.
    /// </summary>
    double hueValue = 1.0;
    double saturationValue = 1.0;
    double luminosityValue = 1.0;
    public HslColor()
    {
    }

    public HslColor(double hue, double saturation, double luminosity)
    {
        // The hue argument is divided by 1.5 before the setter divides by 240, so 360 becomes 1.0
        // and anything larger clamps there.
        Hue = hue / 1.5;
        Saturation = saturation;
        Luminosity = luminosity;

    }
    public static implicit operator Color(HslColor hslColor)
    {
        double r = 0;
        double g = 0;
        double b = 0;
        // Zero luminosity leaves all three channels at 0, giving opaque black; zero saturation
        // gives a grey equal to the luminosity.
        if (hslColor.luminosityValue != 0)
        {
            if (hslColor.saturationValue == 0)
            {
                r = g = b = hslColor.luminosityValue;
            }
            else
            {
                // Example: hue 0, saturation 1 and luminosity 0.5 give temp2 1 and temp1 0. Red
                // reads at 1/3, on the flat part, so 1; green reads at 0, so 0; blue reads at
                // -1/3, shifted to 2/3, so 0. The result is 255,0,0.
                double temp2 = HuetoRGB(hslColor);

                double temp1 = 2 * hslColor.luminosityValue - temp2;

                r = Comp(temp1, temp2, hslColor.hueValue + (1.0 / 3.0));
                g = Comp(temp1, temp2, hslColor.hueValue);
                b = Comp(temp1, temp2, hslColor.hueValue - (1.0 / 3.0));
            }
        }

        return Color.FromArgb(255,
                 (byte)(255 * r),
                 (byte)(255 * g),
                 (byte)(255 * b));
    }

    double Normalize(double value)
    {
        if (value < 0)
            value = 0;
        else if (value > 1)
            value = 1;
        return value;
    }

    /// <summary>
    /// The ramp rises from temp1 to temp2 over the first sixth, stays at temp2 up to one half,
    /// falls back by two thirds and is temp1 after that.
    /// </summary>
    static double Comp(double temp1, double temp2, double rgb)
    {
        rgb = Shift(rgb);

        if (rgb < 1.0 / 6.0)
            return temp1 + (temp2 - temp1) * 6.0 * rgb;
        else if (rgb < 1.0 / 2.0)
            return temp2;
        else if (rgb < 2.0 / 3.0)
            return temp1 + ((temp2 - temp1) * ((2.0 / 3.0) - rgb) * 6.0);
        else
            return temp1;
    }

    static double Shift(double value)
    {
        if (value < 0)
            value++;
        else if (value > 1)
            value--;

        return value;
    }

    static double HuetoRGB(HslColor c)
    {
        double temp2;
        if (c.luminosityValue < 0.5)
            temp2 = c.luminosityValue * (1 + c.saturationValue);
        else
            temp2 = (c.luminosityValue + c.saturationValue) - (c.luminosityValue * c.saturationValue);
        return temp2;
    }

    public double Hue
    {
        get
        {
            return hueValue * 240;
        }
        set
        {
            hueValue = Normalize(value / 240);
        }
    }

    public double Saturation
    {
        get
        {
            return saturationValue * 240;
        }
        set
        {
            saturationValue = Normalize(value / 240);
        }
    }

    public double Luminosity
    {
        get
        {
            return luminosityValue * 240;
        }
        set
        {
            luminosityValue = Normalize(value / 240);
        }
    }

}
