/*
 * Converts between Color values and CSS-style color text, and between DateTime and milliseconds
 * since the Unix epoch. ParseColor accepts hex, rgb(), rgba() or a color name, and
 * FormatColorAsRgba writes the rgba() form that ParseColor can read back.
 */
using System;
using System.Web;
using System.Drawing;
using System.Globalization;

namespace BrushSerialization
{
internal static class ConversionHelper
{
    public static Color ParseColor(string color)
    {
        if (color.IndexOf("#") == 0)
        {
            return System.Drawing.ColorTranslator.FromHtml(color);
        }

        if (color.ToLower().StartsWith("rgba("))
        {
            String[] tColor = color.ToLower().Replace("rgba(", "").Replace(")", "").Split(',');

            // Each component is parsed as a float and truncated, so "12.7" gives 12.
            int Red = (int)(float.Parse(tColor[0], CultureInfo.InvariantCulture));
            int Green = (int)(float.Parse(tColor[1], CultureInfo.InvariantCulture));
            int Blue = (int)(float.Parse(tColor[2], CultureInfo.InvariantCulture));
            // Alpha arrives as a 0 to 1 fraction, is scaled to 0 to 255 and floored, so "0.5"
            // gives 127. FormatColorAsRgba writes 127 as 0.4981, which scales to 127.0155 and
            // floors back to 127.
            int Alpha = int.Parse(Math.Floor((255 * float.Parse(tColor[3], CultureInfo.InvariantCulture))).ToString());

            return Color.FromArgb(Alpha, (int)Red, (int)Green, (int)Blue);
        }

        if (color.ToLower().StartsWith("rgb("))
        {
            String[] tColor = color.ToLower().Replace("rgb(", "").Replace(")", "").Split(',');

            int Red = (int)(float.Parse(tColor[0], CultureInfo.InvariantCulture));
            int Green = (int)(float.Parse(tColor[1], CultureInfo.InvariantCulture));
            int Blue = (int)(float.Parse(tColor[2], CultureInfo.InvariantCulture));

            return Color.FromArgb(255, (int)Red, (int)Green, (int)Blue);
        }

        // Any other text is looked up as a known color name such as "red".
        return Color.FromName(color);
    }

    public static string FormatColorAsRgba(Color color)
    {
        string result = "rgba({0}, {1}, {2}, {3})";
        // Alpha is rounded up to four decimals, so it parses back to the same value.
        return string.Format(result, color.R, color.G, color.B, (Math.Ceiling(color.A * 10000 / 255.0) / 10000).ToString(CultureInfo.InvariantCulture));
    }

    internal static long ToUnixMilliseconds(DateTime time)
    {
        var start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // Integer division drops any sub-millisecond ticks, and a DateTime of Unspecified kind is
        // treated as local time by ToUniversalTime.
        return (time.ToUniversalTime().Ticks - start.Ticks) / TimeSpan.TicksPerMillisecond;
    }

    internal static DateTime FromUnixMilliseconds(long stamp)
    {
        var start = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // The returned DateTime has Utc kind.
        return start.AddMilliseconds(stamp);
    }
}
}
