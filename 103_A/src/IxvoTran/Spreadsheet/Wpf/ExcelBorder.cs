/*
 * Carries the border part of a cell style between an IStyle and a value object: a brush, a Measure
 * size and a DashStyle for each of the four sides and both diagonals. CopyFrom takes a snapshot of
 * every brush, size and dash style from an IStyle. ApplyTo writes the side settings back onto
 * another IStyle. Equals and GetHashCode make equal borders compare and hash alike over the four
 * sides. The Left/Top/Right/Bottom flags gate only the brushes on apply, and CopyFrom leaves them
 * false, so they must be set before ApplyTo for any side brush to be written.
 */
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    class ExcelBorder
    {
        /// <summary>
        /// Gates only the left brush in ApplyTo, while the left size and dash style are applied
        /// whenever they are non-null; Equals and GetHashCode do not read this flag.
        /// </summary>
        public bool Left { get; set; }

        public bool Top { get; set; }

        public bool Right { get; set; }

        public bool Bottom { get; set; }

        public Brush BorderLeftBrush { get; set; }

        public Brush BorderTopBrush { get; set; }

        public Brush BorderRightBrush { get; set; }

        public Brush BorderBottomBrush { get; set; }

        /// <summary>
        /// CopyFrom fills the diagonal brushes, sizes and dash styles, but ApplyTo, Equals and
        /// GetHashCode do not read them.
        /// </summary>
        public Brush PrimaryDiagonalBrush { get; set; }

        public Brush SecondaryDiagonalBrush { get; set; }

        /// <summary>
        /// Null means unset: ApplyTo skips a null size and leaves the target's size in place.
        /// </summary>
        public Measure BorderLeftSize { get; set; }

        public Measure BorderTopSize { get; set; }

        public Measure BorderRightSize { get; set; }

        public Measure BorderBottomSize { get; set; }

        public Measure PrimaryDiagonalSize { get; set; }

        public Measure SecondaryDiagonalSize { get; set; }

        public DashStyle BorderLeftStyle { get; set; }

        public DashStyle BorderTopStyle { get; set; }

        public DashStyle BorderRightStyle { get; set; }

        public DashStyle BorderBottomStyle { get; set; }

        public DashStyle PrimaryDiagonalStyle { get; set; }

        public DashStyle SecondaryDiagonalStyle { get; set; }

        /// <summary>
        /// The IStyle this border was copied from, set by CopyFrom; Equals and GetHashCode ignore
        /// it.
        /// </summary>
        public IStyle Style;

        /// <summary>
        /// A brush is written only when its side flag is true, even when that brush is null; a size
        /// or dash style is written only when it is non-null. Example: Left = true with
        /// BorderLeftBrush = null clears the target's left brush, while BorderLeftSize = null keeps
        /// the target's left size.
        /// </summary>
        public void ApplyTo(IStyle style)
        {
            if (Left)
                style.BorderLeftBrush = BorderLeftBrush;
            if (Top)
                style.BorderTopBrush = BorderTopBrush;
            if (Right)
                style.BorderRightBrush = BorderRightBrush;
            if (Bottom)
                style.BorderBottomBrush = BorderBottomBrush;

            if (BorderLeftSize != null)
                style.BorderLeftSize = BorderLeftSize;
            if (BorderTopSize != null)
                style.BorderTopSize = BorderTopSize;
            if (BorderRightSize != null)
                style.BorderRightSize = BorderRightSize;
            if (BorderBottomSize != null)
                style.BorderBottomSize = BorderBottomSize;

            if (BorderLeftStyle != null)
                style.BorderLeftStyle = BorderLeftStyle;
            if (BorderTopStyle != null)
                style.BorderTopStyle = BorderTopStyle;
            if (BorderRightStyle != null)
                style.BorderRightStyle = BorderRightStyle;
            if (BorderBottomStyle != null)
                style.BorderBottomStyle = BorderBottomStyle;
        }

        /// <summary>
        /// Builds a border that holds the same brush, size and dash-style references as style for
        /// all six edges and records style itself; the four side flags stay at their default false.
        /// </summary>
        public static ExcelBorder CopyFrom(IStyle style)
        {
            return new ExcelBorder
                       {
                            BorderLeftBrush = style.BorderLeftBrush,
                            BorderTopBrush = style.BorderTopBrush,
                            BorderRightBrush = style.BorderRightBrush,
                            BorderBottomBrush = style.BorderBottomBrush,
                            PrimaryDiagonalBrush = style.PrimaryDiagonalBrush,
                            SecondaryDiagonalBrush = style.SecondaryDiagonalBrush,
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
                            Style = style
                       };
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ExcelBorder))
                return false;
            return Equals((ExcelBorder)obj);
        }

        /// <summary>
        /// Brushes and dash styles are compared with !=, which for these WPF classes is reference
        /// identity, so two separate brushes of the same color differ. Sizes go through the static
        /// object.Equals, which counts two nulls as equal and otherwise calls Measure's Equals. The
        /// side flags, the diagonals and Style take no part.
        /// </summary>
        public bool Equals(ExcelBorder border)
        {
            if (border.BorderLeftBrush != BorderLeftBrush ||
                border.BorderTopBrush != BorderTopBrush ||
                border.BorderRightBrush != BorderRightBrush ||
                border.BorderBottomBrush != BorderBottomBrush ||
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
        /// Folds the same twelve members as Equals, in the same order, by multiplying the running
        /// value by 391 and XOR-ing in each member's hash, with null adding 0; in an unchecked
        /// context the multiplication wraps around. Example: a border whose twelve members are all
        /// null hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode = (hashCode*391) ^ (BorderLeftBrush != null ? BorderLeftBrush.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (BorderTopBrush != null ? BorderTopBrush.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (BorderRightBrush != null ? BorderRightBrush.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (BorderBottomBrush != null ? BorderBottomBrush.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (BorderLeftSize != null ? BorderLeftSize.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (BorderTopSize != null ? BorderTopSize.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (BorderRightSize != null ? BorderRightSize.GetHashCode() : 0);
            hashCode = (hashCode*391) ^ (BorderBottomSize != null ? BorderBottomSize.GetHashCode() : 0);
            hashCode = (hashCode * 391) ^ (BorderLeftStyle != null ? BorderLeftStyle.GetHashCode() : 0);
            hashCode = (hashCode * 391) ^ (BorderTopStyle != null ? BorderTopStyle.GetHashCode() : 0);
            hashCode = (hashCode * 391) ^ (BorderRightStyle != null ? BorderRightStyle.GetHashCode() : 0);
            hashCode = (hashCode * 391) ^ (BorderBottomStyle != null ? BorderBottomStyle.GetHashCode() : 0);
            return hashCode;
        }
    }
}
