/*
 * Translates a FamilyTypeface into one of four header strings (Regular, Bold, Italic, BoldItalic).
 * It translates a header string back into a new FamilyTypeface with the matching style and weight.
 * Convert returns values that are not a FamilyTypeface unchanged.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms.Converters
{
    /// <summary>
    /// Converts <see cref="FamilyTypeface"/>s to header strings and back.
    /// </summary>
    internal class StyleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            FamilyTypeface fTypeface = value as FamilyTypeface;

            if (fTypeface == null)
                return value;

            if (fTypeface.Style == FontStyles.Normal && fTypeface.Weight == FontWeights.Normal)
            {
                return Strings.Regular;
            }

            if (fTypeface.Style == FontStyles.Normal && fTypeface.Weight == FontWeights.Bold)
            {
                return Strings.Bold;
            }
            
            if (fTypeface.Style == FontStyles.Italic && fTypeface.Weight == FontWeights.Normal)
            {
                return Strings.Italic;
            }
            
            // Every other combination, such as an Oblique style or a SemiBold weight, falls
            // through to BoldItalic. Converting that text back gives Italic plus Bold, so such a
            // typeface does not round-trip.
            return Strings.BoldItalic;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string stringValue = value as string;

            if (string.IsNullOrEmpty(stringValue))
                return null;

            // Lowercasing with the invariant culture makes "BOLD" and "Bold" compare the same way,
            // whatever the user's culture is.
            stringValue = stringValue.ToLower(CultureInfo.InvariantCulture);
            
            if (stringValue == Strings.Regular)
            {
                return new FamilyTypeface() { Style = FontStyles.Normal, Weight = FontWeights.Normal };
            }

            if (stringValue == Strings.Italic)
            {
                return new FamilyTypeface() { Style = FontStyles.Italic, Weight = FontWeights.Normal };
            }

            if (stringValue == Strings.Bold)
            {
                return new FamilyTypeface() { Style = FontStyles.Normal, Weight = FontWeights.Bold };
            }

            if (stringValue == Strings.BoldItalic)
            {
                return new FamilyTypeface() { Style = FontStyles.Italic, Weight = FontWeights.Bold };
            }

            // Text that matches none of the four strings gives null, as null or empty input does
            // above.
            return null;
        }
    }
}
