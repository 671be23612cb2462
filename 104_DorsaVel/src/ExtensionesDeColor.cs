using System.Linq;
using System.Windows;
using System.Windows.Media;
using Sydadex.Sql;

namespace DorsaVel
{
    public static class ExtensionesDeColor
    {
        /// <summary>
        /// The colour of a hex code (#RRGGBB or #AARRGGBB) or of a WPF colour name.
        /// </summary>
        public static Color ToMediaColor(this NamedColor color) => (Color)ColorConverter.ConvertFromString(color.Name);

        /// <summary>
        /// Component by component difference, each at least 0.
        /// </summary>
        public static Color Subtract(this Color a, Color b) =>
            Color.FromArgb((byte)System.Math.Max(a.A - b.A, 0), (byte)System.Math.Max(a.R - b.R, 0), (byte)System.Math.Max(a.G - b.G, 0), (byte)System.Math.Max(a.B - b.B, 0));

        /// <summary>
        /// An opaque colour made from the text's hash code: the same text, the same colour.
        /// </summary>
        public static Color ToColorFromHashCode(this string text)
        {
            int hash = text.GetHashCode();
            return Color.FromRgb((byte)(hash >> 16), (byte)(hash >> 8), (byte)hash);
        }

        public static bool Contains(this WindowCollection windows, Window window) => windows.Cast<Window>().Contains(window);
    }
}
