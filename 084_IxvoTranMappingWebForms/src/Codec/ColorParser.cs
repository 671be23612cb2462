/*
 * Converts between color strings and System.Drawing colors. ParseColor accepts a hex form starting
 * with "#", an rgba(...) or rgb(...) list, or else a color name. FormatColor always writes an
 * rgba(...) string whose alpha is a fraction of 255.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace Codec
{
  internal static class ColorParser
  {
    public static Color ParseColor(string value)
    {
      if (value.IndexOf("#") == 0)
        return System.Drawing.ColorTranslator.FromHtml(value);

      // rgba(0, 0, 255, 0.3)
      if (value.ToLower().StartsWith("rgba"))
      {
        string[] parts = value.ToLower().Replace("rgba(", "").Replace(")", "").Split(',');
        int red = (int)float.Parse(parts[0], CultureInfo.InvariantCulture);
        int green = (int)float.Parse(parts[1], CultureInfo.InvariantCulture);
        int blue = (int)float.Parse(parts[2], CultureInfo.InvariantCulture);
        // Alpha arrives as a fraction. For 0.3, 255 * 0.3 = 76.5, which floors to 76. That result
        // is turned into text and then parsed back as an int.
        return System.Drawing.Color.FromArgb(
          int.Parse(Math.Floor(255 * float.Parse(parts[3], CultureInfo.InvariantCulture)).ToString()),
          red, green, blue
        );
      }
      else if (value.ToLower().StartsWith("rgb"))
      {
        // This branch is reached only for an rgb prefix without the a, because rgba is tested
        // first. The resulting color is fully opaque.
        string[] parts = value.ToLower().Replace("rgb(", "").Replace(")", "").Split(',');
        int red = (int)float.Parse(parts[0], CultureInfo.InvariantCulture);
        int green = (int)float.Parse(parts[1], CultureInfo.InvariantCulture);
        int blue = (int)float.Parse(parts[2], CultureInfo.InvariantCulture);
        return System.Drawing.Color.FromArgb(255, red, green, blue);
      }

      return System.Drawing.Color.FromName(value);
    }

    public static string FormatColor(Color color)
    {
      // Alpha is rounded to one decimal, so A=76 gives 0.3 and A=128 gives 0.5.
      return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", color.R, color.G, color.B, Math.Round(color.A / 255f, 1));
    }
  }
}
