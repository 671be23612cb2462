/*
 * Holds one cell border as a color, width and dash style for each side, plus two diagonals, so a
 * style's border can be captured, compared and written back. CopyFrom reads every border value
 * from an IStyle and keeps that style in the Style field. ApplyTo writes the four side values onto
 * another style. Equals and GetHashCode look only at the sides' colors, sizes and dash styles, so
 * two borders that differ only in diagonals or in the Left/Top/Right/Bottom flags count as equal
 * and hash alike.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
namespace IxvoTran.Spreadsheet
{
    class ExcelBorder
    {
        /// <summary>
        /// Set by CopyFrom to the style the values were read from; nothing in this class reads it
        /// back.
        /// </summary>
        public IStyle Style;

        /// <summary>
        /// Each side's color is copied only when that side's flag is set. Sizes and dash styles are
        /// copied whenever they are non-null, whatever the flags say. Diagonal values are never
        /// written. Any value that is not copied leaves the target style's existing value in place.
        /// </summary>
        public void ApplyTo(IStyle style)
        {
            if (Left)
                style.BorderLeftColor = BorderLeftColor;
            if (Top)
                style.BorderTopColor = BorderTopColor;
            if (Right)
                style.BorderRightColor = BorderRightColor;
            if (Bottom)
                style.BorderBottomColor = BorderBottomColor;

            // A null Measure means the width is unset, so the target keeps the width it already
            // has.
            if (BorderLeftSize != null)
                style.BorderLeftSize = BorderLeftSize;
            if (BorderTopSize != null)
                style.BorderTopSize = BorderTopSize;
            if (BorderRightSize != null)
                style.BorderRightSize = BorderRightSize;
            if (BorderBottomSize != null)
                style.BorderBottomSize = BorderBottomSize;

            // Value is read only after the null check, so an unset dash style never throws
            // InvalidOperationException.
            if (BorderLeftStyle != null)
                style.BorderLeftStyle = BorderLeftStyle.Value;
            if (BorderTopStyle != null)
                style.BorderTopStyle = BorderTopStyle.Value;
            if (BorderRightStyle != null)
                style.BorderRightStyle = BorderRightStyle.Value;
            if (BorderBottomStyle != null)
                style.BorderBottomStyle = BorderBottomStyle.Value;
        }

        /// <summary>
        /// Left, Top, Right and Bottom keep their default false here. Passing the result straight
        /// to ApplyTo therefore writes no colors, only the non-null sizes and dash styles.
        /// </summary>
        public static ExcelBorder CopyFrom(IStyle style)
        {
            return new ExcelBorder
            {
                BorderLeftColor = style.BorderLeftColor,
                BorderTopColor = style.BorderTopColor,
                BorderRightColor = style.BorderRightColor,
                BorderBottomColor = style.BorderBottomColor,
                PrimaryDiagonalColor = style.PrimaryDiagonalColor,
                SecondaryDiagonalColor = style.SecondaryDiagonalColor,
                BorderLeftSize = style.BorderLeftSize,
                BorderTopSize = style.BorderTopSize,
                BorderRightSize = style.BorderRightSize,
                BorderBottomSize = style.BorderBottomSize,
                PrimaryDiagonalSize = style.PrimaryDiagonalSize,
                SecondaryDiagonalSize = style.SecondaryDiagonalSize,
                BorderLeftStyle = style.BorderLeftStyle,
                BorderTopStyle = style.BorderTopStyle,
                BorderRightStyle = style.BorderRightStyle,
                BorderBottomStyle = style.BorderBottomStyle,
                PrimaryDiagonalStyle = style.PrimaryDiagonalStyle,
                SecondaryDiagonalStyle = style.SecondaryDiagonalStyle,
                Style = style,
            };
        }

        public override bool Equals(object obj)
        {
            return obj is ExcelBorder && Equals((ExcelBorder)obj);
        }

        /// <summary>
        /// Colors and dash styles are nullable structs compared with lifted ==, where null equals
        /// only null. Sizes go through static object.Equals, which counts two nulls as equal,
        /// returns false when only one is null, and otherwise calls Measure's own Equals.
        /// </summary>
        public bool Equals(ExcelBorder border)
        {
            if (border.BorderLeftColor != BorderLeftColor ||
                border.BorderTopColor != BorderTopColor ||
                border.BorderRightColor != BorderRightColor ||
                border.BorderBottomColor != BorderBottomColor ||

                !Equals(border.BorderLeftSize, BorderLeftSize) ||
                !Equals(border.BorderTopSize, BorderTopSize) ||
                !Equals(border.BorderRightSize, BorderRightSize) ||
                !Equals(border.BorderBottomSize, BorderBottomSize) ||

                border.BorderLeftStyle != BorderLeftStyle ||
                border.BorderTopStyle != BorderTopStyle ||
                border.BorderRightStyle != BorderRightStyle ||
                border.BorderBottomStyle != BorderBottomStyle)
                return false;

            return true;
        }

        /// <summary>
        /// Folds the same twelve values that Equals checks (four colors, four sizes, four styles)
        /// by multiplying by 391 and XOR-ing in each hash. Unset values contribute 0, so equal
        /// borders give equal hashes. unchecked lets the multiplication wrap instead of throwing on
        /// overflow, and the leading 0 * 391 is just a zero seed.
        /// </summary>
        public override int GetHashCode()
        {
            return unchecked
                (
                    (((((((((((0 * 391 ^
                    (BorderLeftColor.HasValue ? BorderLeftColor.Value.GetHashCode() : 0)) * 391 ^
                    (BorderTopColor.HasValue ? BorderTopColor.Value.GetHashCode() : 0)) * 391 ^
                    (BorderRightColor.HasValue ? BorderRightColor.Value.GetHashCode() : 0)) * 391 ^
                    (BorderBottomColor.HasValue ? BorderBottomColor.Value.GetHashCode() : 0)) * 391 ^

                    (BorderLeftSize != null ? BorderLeftSize.GetHashCode() : 0)) * 391 ^
                    (BorderTopSize != null ? BorderTopSize.GetHashCode() : 0)) * 391 ^
                    (BorderRightSize != null ? BorderRightSize.GetHashCode() : 0)) * 391 ^
                    (BorderBottomSize != null ? BorderBottomSize.GetHashCode() : 0)) * 391 ^

                    (BorderLeftStyle.HasValue ? BorderLeftStyle.GetHashCode() : 0)) * 391 ^
                    (BorderTopStyle.HasValue ? BorderTopStyle.GetHashCode() : 0)) * 391 ^
                    (BorderRightStyle.HasValue ? BorderRightStyle.GetHashCode() : 0)) * 391 ^
                    (BorderBottomStyle.HasValue ? BorderBottomStyle.GetHashCode() : 0)
                );
        }

        /// <summary>
        /// The side flags gate only the color copies in ApplyTo; they play no part in equality or
        /// the hash.
        /// </summary>
        public bool Left { get; set; }

        public bool Top { get; set; }

        public bool Right { get; set; }

        public bool Bottom { get; set; }

        public Color? BorderLeftColor { get; set; }

        public Color? BorderTopColor { get; set; }

        public Color? BorderRightColor { get; set; }

        public Color? BorderBottomColor { get; set; }

        /// <summary>
        /// Diagonal values are filled by CopyFrom but are not applied, compared or hashed.
        /// </summary>
        public Color? PrimaryDiagonalColor { get; set; }

        public Color? SecondaryDiagonalColor { get; set; }

        /// <summary>
        /// Null means the width is unset, both in ApplyTo and in the hash.
        /// </summary>
        public Measure BorderLeftSize { get; set; }

        public Measure BorderTopSize { get; set; }

        public Measure BorderRightSize { get; set; }

        public Measure BorderBottomSize { get; set; }

        public Measure PrimaryDiagonalSize { get; set; }

        public Measure SecondaryDiagonalSize { get; set; }

        public DashStyle? BorderLeftStyle { get; set; }

        public DashStyle? BorderTopStyle { get; set; }

        public DashStyle? BorderRightStyle { get; set; }

        public DashStyle? BorderBottomStyle { get; set; }

        public DashStyle? PrimaryDiagonalStyle { get; set; }

        public DashStyle? SecondaryDiagonalStyle { get; set; }
    }
}
