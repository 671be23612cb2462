/*
 * Converts between a FamilyTypeface and display text using only its Style and Weight. Convert
 * gives normal, bold and italic their own zi.afb strings and every other typeface a fourth;
 * ConvertBack lowercases the text and compares it with four other zi.afb strings to build a new
 * FamilyTypeface.
 */
using IxvoTran.Spreadsheet;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    /// <summary>
    /// Converts a family typeface to string for inserting in the combo.
    /// </summary>
    internal class StringToFamilyTypefaceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            FamilyTypeface typeface = value as FamilyTypeface;
            // Values that are not a FamilyTypeface, null included, pass through unchanged.
            if (typeface == null) return value;

            if (typeface.Style == FontStyles.Normal &&
                typeface.Weight == FontWeights.Normal)
            {
                return zi.afb(30819);
            }
            else if (typeface.Style == FontStyles.Normal &&
                typeface.Weight == FontWeights.Bold)
            {
                return zi.afb(31944);
            }
            else if (typeface.Style == FontStyles.Italic &&
                typeface.Weight == FontWeights.Normal)
            {
                return zi.afb(31777);
            }
            else
            {
                // Reached by italic bold and by any style other than Normal or Italic or any
                // weight other than Normal or Bold; for example, Oblique with Normal weight yields
                // the same string as Italic with Bold.
                return zi.afb(32637);
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            string name = value as string;
            // Null or empty text yields null.
            if (string.IsNullOrEmpty(name)) return null;
            // Lowercasing with the invariant culture makes the match ignore the case of the input;
            // the strings compared against must themselves equal lowercase text to match.
            name = name.ToLower(CultureInfo.InvariantCulture);

            // These strings come from different zi.afb calls than those Convert returns, so a
            // round trip depends on the two sets agreeing once lowercased.
            if (name == zi.afb(32600))
            {
                return new FamilyTypeface() { Style = FontStyles.Normal, Weight = FontWeights.Normal };
            }
            else if (name == zi.afb(32447))
            {
                return new FamilyTypeface() { Style = FontStyles.Italic, Weight = FontWeights.Normal };
            }
            else if (name == zi.afb(29518))
            {
                return new FamilyTypeface() { Style = FontStyles.Normal, Weight = FontWeights.Bold };
            }
            else if (name == zi.afb(30315))
            {
                return new FamilyTypeface() { Style = FontStyles.Italic, Weight = FontWeights.Bold };
            }
            // Unrecognized text yields null, and each typeface built above sets only Style and
            // Weight.
            return null;
        }
    }
}
