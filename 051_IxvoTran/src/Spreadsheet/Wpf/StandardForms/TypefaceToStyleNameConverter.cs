/*
 * Translates between a FamilyTypeface and one of four style names for a font style picker:
 * Regular, Bold, Italic and Bold Italic. Convert looks only at Style and Weight, and ConvertBack
 * builds a new FamilyTypeface with just those two set.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using IxvoTran.Spreadsheet.Wpf.StandardForms;
using IxvoTran.Spreadsheet;

namespace IxvoTran.Spreadsheet.Wpf.StandardForms
{
    internal class TypefaceToStyleNameConverter : System.Windows.Data.IValueConverter
    {


        #region IValueConverter Members



        public TypefaceToStyleNameConverter()
        {

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            FamilyTypeface target = value as FamilyTypeface;
            // A value that is not a FamilyTypeface, including null, passes through unchanged.
            if (target == null)
                return value;

            if (target.Style == System.Windows.FontStyles.Normal && target.Weight == System.Windows.FontWeights.Normal)
                return "Regular";

            if (target.Style == System.Windows.FontStyles.Normal && target.Weight == System.Windows.FontWeights.Bold)
                return "Bold";

            if (target.Style == System.Windows.FontStyles.Italic && target.Weight == System.Windows.FontWeights.Normal)
                return "Italic";

            // Every other Style and Weight pair falls through to this name, so Oblique or SemiBold
            // typefaces also show as Bold Italic.
            return "Bold Italic";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            String type = value as String;

            if (String.IsNullOrEmpty(type))
                return null;

            // Lowering the text with the invariant culture makes the match case-insensitive, so
            // "BOLD Italic" gives an italic bold typeface. Unknown names, null and empty text give
            // null.
            type = type.ToLower(System.Globalization.CultureInfo.InvariantCulture);

            if (type == "regular")
                return new FamilyTypeface() { Style = System.Windows.FontStyles.Normal, Weight = System.Windows.FontWeights.Normal };

            if (type == "italic")
                return new FamilyTypeface() { Style = System.Windows.FontStyles.Italic, Weight = System.Windows.FontWeights.Normal };

            if (type == "bold")
                return new FamilyTypeface() { Style = System.Windows.FontStyles.Normal, Weight = System.Windows.FontWeights.Bold };

            if (type == "bold italic")
                return new FamilyTypeface() { Style = System.Windows.FontStyles.Italic, Weight = System.Windows.FontWeights.Bold };

            return null;
        }

        #endregion
    }
}
