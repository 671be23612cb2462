/*
 * Captures a style's font settings so they can be compared by value and later written onto another
 * style. CopyFrom snapshots the IStyle's font values. Equals and GetHashCode use the name, size,
 * color and the four style flags. ApplyTo copies only the values that add something to the target.
 */
using System;
using System.Drawing;
namespace IxvoTran.Spreadsheet
{
    class ExcelFont : IEquatable<ExcelFont>
    {
        /// <summary>
        /// TextColor starts as Color.Empty rather than null. A font built with this constructor
        /// therefore has HasValue true, and ApplyTo writes Color.Empty unless the caller changes
        /// it.
        /// </summary>
        public ExcelFont() => TextColor = Color.Empty;

        /// <summary>
        /// Only ever adds settings. An empty name, a null or zero size, and false or null flags are
        /// skipped, so ApplyTo can turn bold on but never off.
        /// </summary>
        public void ApplyTo(IStyle style)
        {
            if (!string.IsNullOrEmpty(FontName)) style.FontName = FontName;
            if (FontSize.HasValue && FontSize != 0) style.FontSize = FontSize;
            if (TextColor.HasValue) style.TextColor = TextColor;
            if (FontBold == true) style.FontBold = true;
            if (FontItalic == true) style.FontItalic = true;
            if (FontUnderline == true) style.FontUnderline = true;
            if (FontStrikeout == true) style.FontStrikeout = true;
        }

        /// <summary>
        /// The initializer overwrites the constructor's Color.Empty with the style's TextColor,
        /// which may be null. CharSet is not read, so it stays 0.
        /// </summary>
        public static ExcelFont CopyFrom(IStyle style)
        {
            return new ExcelFont
            {
                FontName = style.FontName,
                FontSize = style.FontSize,
                TextColor = style.TextColor,
                FontBold = style.FontBold,
                FontItalic = style.FontItalic,
                FontStrikeout = style.FontStrikeout,
                FontUnderline = style.FontUnderline,
            };
        }

        public override bool Equals(object obj)
        {
            return obj is ExcelFont && Equals((ExcelFont)obj);
        }

        /// <summary>
        /// Names compare ordinally and case-sensitively with ==. Nullable values are equal only
        /// when both are null or both hold the same value.
        /// </summary>
        public bool Equals(ExcelFont font)
        {
            if (font.FontName != FontName ||
                font.FontSize != FontSize ||
                font.TextColor != TextColor ||
                font.FontBold != FontBold ||
                font.FontItalic != FontItalic ||
                font.FontStrikeout != FontStrikeout ||
                font.FontUnderline != FontUnderline)
                return false;

            return true;
        }

        /// <summary>
        /// Mixes the seven compared values by multiplying by 397 and XOR-ing in each hash; null
        /// values contribute 0.
        /// </summary>
        public override int GetHashCode()
        {
            return
                (((((
                (FontName != null ? FontName.GetHashCode() : 0) * 397 ^
                (FontSize.HasValue ? FontSize.Value.GetHashCode() : 0)) * 397 ^
                (TextColor.HasValue ? TextColor.Value.GetHashCode() : 0)) * 397 ^
                (FontBold.HasValue ? FontBold.Value.GetHashCode() : 0)) * 397 ^
                (FontItalic.HasValue ? FontItalic.Value.GetHashCode() : 0)) * 397 ^
                (FontStrikeout.HasValue ? FontStrikeout.Value.GetHashCode() : 0)) * 397 ^
                (FontUnderline.HasValue ? FontUnderline.Value.GetHashCode() : 0);
        }

        public string FontName { get; set; }

        public double? FontSize { get; set; }

        public Color? TextColor { get; set; }

        public int CharSet { get; set; }

        public bool? FontBold { get; set; }

        public bool? FontItalic { get; set; }

        public bool? FontStrikeout { get; set; }

        public bool? FontUnderline { get; set; }
    }
}
