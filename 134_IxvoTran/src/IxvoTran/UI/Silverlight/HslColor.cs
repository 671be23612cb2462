using System;
using System.Windows.Media;

namespace IxvoTran.UI.Silverlight
{
    /// <summary>
    /// A colour by alpha (0..255), hue (degrees, 0..360), saturation and luminance (0..1), as the
    /// <see cref="ColorEditor"/> edits it.
    /// </summary>
    internal struct HslColor
    {
        public double A;
        public double H;
        public double S;
        public double L;

        public static HslColor FromColor(Color color)
        {
            double r = color.R / 255.0, g = color.G / 255.0, b = color.B / 255.0;
            double max = Math.Max(r, Math.Max(g, b));
            double min = Math.Min(r, Math.Min(g, b));
            double delta = max - min;
            HslColor hsl = new HslColor() { A = color.A, L = (max + min) / 2 };
            if (delta == 0)
                return hsl;

            hsl.S = hsl.L <= 0.5 ? delta / (max + min) : delta / (2 - max - min);
            double h;
            if (max == r)
                h = (g - b) / delta;
            else if (max == g)
                h = 2 + (b - r) / delta;
            else
                h = 4 + (r - g) / delta;
            h *= 60;
            hsl.H = h < 0 ? h + 360 : h;
            return hsl;
        }

        public Color ToColor()
        {
            double q = L < 0.5 ? L * (1 + S) : L + S - L * S;
            double p = 2 * L - q;
            double h = (H % 360) / 360.0;
            if (h < 0)
                h += 1;
            return Color.FromArgb(ToByte(A / 255.0), ToByte(Channel(p, q, h + 1 / 3.0)),
                ToByte(Channel(p, q, h)), ToByte(Channel(p, q, h - 1 / 3.0)));
        }

        private static double Channel(double p, double q, double t)
        {
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1 / 6.0) return p + (q - p) * 6 * t;
            if (t < 0.5) return q;
            if (t < 2 / 3.0) return p + (q - p) * (2 / 3.0 - t) * 6;
            return p;
        }

        private static byte ToByte(double value)
        {
            return (byte)Math.Round(Math.Min(Math.Max(value, 0), 1) * 255);
        }
    }
}
