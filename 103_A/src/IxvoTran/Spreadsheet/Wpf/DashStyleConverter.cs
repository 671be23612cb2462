using System.Globalization;
using System.Windows.Media;
using System.ComponentModel;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Creates <see cref="DashStyle"/>s from strings and vice versa.
    /// </summary>
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class DashStyleConverter
    {
        /// <summary>
        /// Converts the specifed dash style to its invariant string representation.
        /// </summary>
        /// <param name="dashStyle">The <see cref="DashStyle"/> to convert.</param>
        /// <returns>Invariant string representation of <paramref name="dashStyle"/></returns>
        public static string ConvertToString
            (DashStyle dashStyle)
        {
            // These checks compare references, so only the shared DashStyles instances get a name;
            // a separately built style with the same dashes falls through to the offset and dashes
            // form.
            if (dashStyle == DashStyles.Solid)
                return "Solid";
            if (dashStyle == DashStyles.Dash)
                return "Dash";
            if (dashStyle == DashStyles.Dot)
                return "Dot";
            if (dashStyle == DashStyles.DashDot)
                return "DashDot";
            if (dashStyle == DashStyles.DashDotDot)
                return "DashDotDot";

            // The invariant culture keeps the decimal separator a period whatever the user's
            // locale, so an offset of 1.5 is written "1.5" and the text reads back the same
            // anywhere.
            string offset = dashStyle.Offset.ToString(CultureInfo.InvariantCulture);
            var doubleColConv = new DoubleCollectionConverter();
            string dashes = doubleColConv.ConvertToInvariantString(dashStyle.Dashes);

            return offset + ";" + dashes;
        }

        /// <summary>
        /// Converts from the invariant string representation to a <see cref="DashStyle"/>.
        /// </summary>
        /// <param name="stringVal">The string represenattion to convert from.</param>
        /// <returns>A <see cref="DashStyle"/> corresponding to the specified string.</returns>
        public static DashStyle ConvertFromString
            (string stringVal)
        {
            // Names must match exactly, including case; "solid" goes on to the split below.
            if (stringVal == "Solid")
                return DashStyles.Solid;
            if (stringVal == "Dash")
                return DashStyles.Dash;
            if (stringVal == "Dot")
                return DashStyles.Dot;
            if (stringVal == "DashDot")
                return DashStyles.DashDot;
            if (stringVal == "DashDotDot")
                return DashStyles.DashDotDot;

            // The offset comes before the first ';' and the dash list after it; any further parts
            // are ignored.
            string[] parts = stringVal.Split(';');

            if (parts.Length > 1)
            {
                var doubleColConv = new DoubleCollectionConverter();
                DoubleCollection dashes =
                    doubleColConv.ConvertFromInvariantString(parts[1]) as DoubleCollection;
                // A malformed offset makes double.Parse throw rather than fall back.
                double offset = double.Parse(parts[0], CultureInfo.InvariantCulture);
                return new DashStyle(dashes, offset);
            }

            // Text with no ';' that matches no name falls back to Solid.
            return DashStyles.Solid;
        }
    }
}
