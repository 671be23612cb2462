/*
 * Converts between WPF's four predefined text decoration collections and fixed names, so a
 * decoration can be stored as a string and read back. The names round-trip: "Overline" maps to
 * TextDecorations.OverLine and back. Anything unrecognized becomes "None" in one direction and
 * null in the other, and null in turn converts to "None".
 */
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout.Tree
{
    /// <summary>
    /// Provides methods to convert text decorations to and from their string descriptions.
    /// </summary>
    internal class ColorTranslator
    {
        public ColorTranslator()
        {
        }

        /// <summary>
        /// Converts TextDecorationCollection value to string.
        /// </summary>
        public static string TextDecorationsToString(TextDecorationCollection textDecorations)
        {
            // The checks run in order against the four predefined collections; a value matching
            // none of them, including null, falls through to "None".
            if (textDecorations == TextDecorations.Underline)
            {
                return "Underline";
            }
            else if (textDecorations == TextDecorations.Baseline)
            {
                return "Baseline";
            }
            else if (textDecorations == TextDecorations.Strikethrough)
            {
                return "Strikethrough";
            }
            else if (textDecorations == TextDecorations.OverLine)
            {
                return "Overline";
            }
            return "None";
        }

        /// <summary>
        /// Converts string value to TextDecorationCollection.
        /// </summary>
        public static TextDecorationCollection StringToTextDecorations(string value)
        {
            // Matching is exact and case-sensitive, so "underline" or "None" both return null.
            if (value == "Underline")
            {
                return TextDecorations.Underline;
            }
            else if (value == "Baseline")
            {
                return TextDecorations.Baseline;
            }
            else if (value == "Strikethrough")
            {
                return TextDecorations.Strikethrough;
            }
            else if (value == "Overline")
            {
                return TextDecorations.OverLine;
            }
            return null;
        }
    }
}
