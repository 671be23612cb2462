/*
 * Holds the font part of a cell style: name, size, text brush and four nullable flags for bold,
 * italic, strikeout and underline. CopyFrom takes a snapshot of these from an IStyle, ApplyTo
 * merges them onto another IStyle, and Equals and GetHashCode compare and hash them by value.
 * CharSet is carried, but it is never copied, applied, compared or hashed.
 */
using System;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    class ExcelFont : IEquatable<ExcelFont>
    {
        public ExcelFont()
        {
            TextBrush = null;
        }

        public void ApplyTo(IStyle style)
        {
            // Every member is optional on apply: a null or empty name, a null or zero size or a null brush
            // leaves the target style's value untouched.
            if (!string.IsNullOrEmpty(FontName))
                style.FontName = FontName;
            // FontSize != 0 is a lifted comparison on double?, and together with HasValue it skips
            // both null and 0, so a size of 0 never overwrites the target's size.
            if (FontSize.HasValue && FontSize != 0)
                style.FontSize = FontSize;
            if (TextBrush != null)
                style.TextBrush = TextBrush;

            // The four flags can only turn a feature on, because false and null both leave the
            // target as it was; applying a font with FontBold = false over a bold style keeps it
            // bold.
            if (FontBold == true)
                style.FontBold = true;
            if (FontItalic == true)
                style.FontItalic = true;
            if (FontUnderline == true)
                style.FontUnderline = true;
            if (FontStrikeout == true)
                style.FontStrikeout = true;
        }

        /// <summary>
        /// Copies every member except CharSet; the nullable flags keep whatever value or null the
        /// style reports.
        /// </summary>
        public static ExcelFont CopyFrom(IStyle style)
        {
            return new ExcelFont
                       {
                           FontName = style.FontName,
                           FontSize = style.FontSize,
                           TextBrush = style.TextBrush,
                           FontBold = style.FontBold,
                           FontItalic = style.FontItalic,
                           FontStrikeout = style.FontStrikeout,
                           FontUnderline = style.FontUnderline
                       };
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ExcelFont))
                return false;
            return Equals((ExcelFont)obj);
        }

        /// <summary>
        /// Compares the seven members other than CharSet. The name is compared as a string value,
        /// and size and flags use lifted nullable equality, where null equals only null. The brush
        /// is compared by reference, so two distinct brushes of the same color make the fonts
        /// differ.
        /// </summary>
        public bool Equals(ExcelFont font)
        {
            if (font.FontName == FontName && font.FontSize == FontSize &&
                font.TextBrush == TextBrush && font.FontBold == FontBold &&
                font.FontItalic == FontItalic && font.FontStrikeout == FontStrikeout &&
                font.FontUnderline == FontUnderline)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Mixes the same seven members as Equals, using multiplier 397 and counting null as 0;
            // a font whose seven compared members are all null hashes to 0.
            int hashCode = (FontName != null ? FontName.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (FontSize.HasValue ? FontSize.Value.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (TextBrush != null ? TextBrush.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (FontBold.HasValue ? FontBold.Value.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (FontItalic.HasValue ? FontItalic.Value.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (FontStrikeout.HasValue ? FontStrikeout.Value.GetHashCode() : 0);
            hashCode = (hashCode*397) ^ (FontUnderline.HasValue ? FontUnderline.Value.GetHashCode() : 0);
            return hashCode;
        }

        public string FontName { get; set; }

        public double? FontSize { get; set; }

        public Brush TextBrush { get; set; }

        public int CharSet { get; set; }

        public bool? FontBold { get; set; }

        public bool? FontItalic { get; set; }

        public bool? FontStrikeout { get; set; }

        public bool? FontUnderline { get; set; }
    }
}
