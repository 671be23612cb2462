/*
 * Turns a WPF dash style into a string and back. The five predefined DashStyles members map to
 * their names, and any other style is written as its offset, a semicolon, then its dash list, all
 * in invariant culture.
 */
using System.Globalization;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
    internal class DashStyleConverter
    {
        public static string ConvertToString(DashStyle dashStyle)
        {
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

            return dashStyle.Offset.ToString(CultureInfo.InvariantCulture) +
                ";" +
                new DoubleCollectionConverter().ConvertToInvariantString(dashStyle.Dashes);
        }

        public static DashStyle ConvertFromString(string stringVal)
        {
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

            // Only the first two parts are read, the offset from the first and the dashes from the
            // second; a string with no semicolon falls back to Solid.
            string[] eparts = stringVal.Split(';');
            if (eparts.Length > 1)
            {
                return new DashStyle(
                    (DoubleCollection)new DoubleCollectionConverter().ConvertFromInvariantString(eparts[1]),
                    double.Parse(eparts[0], CultureInfo.InvariantCulture));
            }

            return DashStyles.Solid;
        }
    }
}
