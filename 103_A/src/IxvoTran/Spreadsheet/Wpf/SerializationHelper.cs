/*
 * Turns a WPF DashStyle into a string and back. The five predefined DashStyles map to their names.
 * Any other style is written as its offset, a semicolon, then its dash list, with both parts in
 * invariant culture. Reading back does the reverse, and anything unrecognised becomes Solid.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    using System.Windows.Media;

    internal class SerializationHelper
    {
        public static string DashStyleToString(DashStyle style)
        {
            // This compares object references, so only the shared DashStyles instances match. A
            // new style with equal values is written in the offset;dashes form instead.
            if (style == DashStyles.Solid) return "Solid";
            if (style == DashStyles.Dash) return "Dash";
            if (style == DashStyles.Dot) return "Dot";
            if (style == DashStyles.DashDot) return "DashDot";
            if (style == DashStyles.DashDotDot) return "DashDotDot";
            return style.Offset.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + new DoubleCollectionConverter().ConvertToInvariantString(style.Dashes);
        }

        public static DashStyle DashStyleFromString(string value)
        {
            if (value == "Solid") return DashStyles.Solid;
            if (value == "Dash") return DashStyles.Dash;
            if (value == "Dot") return DashStyles.Dot;
            if (value == "DashDot") return DashStyles.DashDot;
            if (value == "DashDotDot") return DashStyles.DashDotDot;

            // The offset is parts[0] and the dashes are parts[1]. Any further parts are ignored,
            // and an unparsable offset makes double.Parse throw.
            var parts = value.Split(';');
            if (parts.Length > 1)
                return new DashStyle((DoubleCollection)new DoubleCollectionConverter().ConvertFromInvariantString(parts[1]), double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture));

            // An unknown name without a semicolon falls back to Solid.
            return DashStyles.Solid;
        }
    }
}
