/*
 * Defines the event-argument classes the spreadsheet view raises, and three formatting snapshots
 * for font, background and border that are read from an IStyle and written back to one. FromStyle
 * copies the style's current values into a new snapshot. ApplyTo writes back only the values that
 * are set, so it layers onto the target style rather than replacing it. Each snapshot overrides
 * Equals and GetHashCode over the same fields, so two snapshots that compare equal also hash alike
 * and can be used as dictionary or set keys.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Runtime.CompilerServices;

namespace A
{
    /// <summary>
    /// Carries two sequences of cells: the cells an event concerns and the cells taken out by it.
    /// The properties have private setters, so the values are fixed once the constructor runs.
    /// </summary>
    internal class CellsEventArgs : EventArgs
    {
        public CellsEventArgs(IEnumerable<QQV> cells, IEnumerable<QQV> removedCells)
        {
            Cells = cells;
            RemovedCells = removedCells;
        }

        public IEnumerable<QQV> Cells { get; private set; }

        public IEnumerable<QQV> RemovedCells { get; private set; }
    }

    /// <summary>
    /// Tells listeners whether cell content, embedded objects or both changed, so a handler can
    /// skip work that does not apply.
    /// </summary>
    internal class ContentChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The parameterless form means cells changed and objects did not; it is the same as
        /// calling the two-flag constructor with (true, false).
        /// </summary>
        public ContentChangedEventArgs()
            : this(true, false)
        {
        }

        public ContentChangedEventArgs(bool cellsChanged, bool objectsChanged)
        {
            CellsChanged = cellsChanged;
            ObjectsChanged = objectsChanged;
        }

        public bool CellsChanged { get; private set; }

        public bool ObjectsChanged { get; private set; }
    }

    /// <summary>
    /// Reports a completed sort: each affected cell maps to a pair of integers, together with the
    /// direction used.
    /// </summary>
    internal class SortEventArgs : EventArgs
    {
        public SortEventArgs(Dictionary<QQV, IxvoTran.Spreadsheet.Wpf.Pair<int, int>> changedCells, IxvoTran.Spreadsheet.Wpf.SortDirection sortDirection)
        {
            ChangedCells = changedCells;
            SortDirection = sortDirection;
        }

        public Dictionary<QQV, IxvoTran.Spreadsheet.Wpf.Pair<int, int>> ChangedCells { get; private set; }

        public IxvoTran.Spreadsheet.Wpf.SortDirection SortDirection { get; private set; }
    }

    /// <summary>
    /// Old and new states are typed as object, so handlers must cast them to whatever type the
    /// raiser passes.
    /// </summary>
    internal class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(object oldState, object newState)
        {
            OldState = oldState;
            NewState = newState;
        }

        public object OldState { get; private set; }

        public object NewState { get; private set; }
    }

    /// <summary>
    /// Font formatting snapshot. CharSet is stored but never filled by FromStyle, never written by
    /// ApplyTo, and not part of equality or hashing.
    /// </summary>
    internal class FontInfo : IEquatable<FontInfo>
    {
        public FontInfo()
        {
            TextBrush = null;
        }

        public string FontName { get; set; }

        public double? FontSize { get; set; }

        public Brush TextBrush { get; set; }

        public int CharSet { get; set; }

        public bool? FontBold { get; set; }

        public bool? FontItalic { get; set; }

        public bool? FontStrikeout { get; set; }

        public bool? FontUnderline { get; set; }

        /// <summary>
        /// Overlays only the properties that carry a value. An empty name, a null or zero size and
        /// a null brush are skipped. Bold, italic, underline and strikeout are written only when
        /// true, so this method can turn those flags on but never off; a snapshot with FontBold ==
        /// false leaves a bold target bold.
        /// </summary>
        public void ApplyTo(IxvoTran.Spreadsheet.Wpf.IStyle style)
        {
            if (!String.IsNullOrEmpty(FontName))
            {
                style.FontName = FontName;
            }

            // A size of 0 counts as unset, so a snapshot whose size is 0 keeps the target's
            // existing size.
            if (FontSize.HasValue && FontSize.Value != 0d)
            {
                style.FontSize = FontSize;
            }

            if (TextBrush != null)
            {
                style.TextBrush = TextBrush;
            }

            if (FontBold == true)
            {
                style.FontBold = true;
            }

            if (FontItalic == true)
            {
                style.FontItalic = true;
            }

            if (FontUnderline == true)
            {
                style.FontUnderline = true;
            }

            if (FontStrikeout == true)
            {
                style.FontStrikeout = true;
            }
        }

        /// <summary>
        /// Copies every font property except CharSet, which stays at 0. Nullable values come across
        /// as they are, so null in the style stays null here.
        /// </summary>
        public static FontInfo FromStyle(IxvoTran.Spreadsheet.Wpf.IStyle style)
        {
            FontInfo font = new FontInfo();
            font.FontName = style.FontName;
            font.FontSize = style.FontSize;
            font.TextBrush = style.TextBrush;
            font.FontBold = style.FontBold;
            font.FontItalic = style.FontItalic;
            font.FontStrikeout = style.FontStrikeout;
            font.FontUnderline = style.FontUnderline;
            return font;
        }

        public override bool Equals(object obj)
        {
            return obj is FontInfo && Equals((FontInfo)obj);
        }

        /// <summary>
        /// Compares names by string value and nullable sizes and flags by value; null equals only
        /// null. TextBrush is compared by reference, so two separate brushes of the same colour are
        /// not equal.
        /// </summary>
        public bool Equals(FontInfo font)
        {
            if (font.FontName == FontName && font.FontSize == FontSize && font.TextBrush == TextBrush && font.FontBold == FontBold && font.FontItalic == FontItalic && font.FontStrikeout == FontStrikeout && font.FontUnderline == FontUnderline)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Combines the same seven fields Equals compares, each shifted by multiplying by 397
        /// before the XOR, so the order of fields affects the result. Null fields add 0, matching
        /// Equals, which treats null as equal only to null.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = ((FontName != null ? FontName.GetHashCode() : 0) * 397) ^ (FontSize.HasValue ? FontSize.Value.GetHashCode() : 0);
            hash = (hash * 397) ^ (TextBrush != null ? TextBrush.GetHashCode() : 0);
            hash = (hash * 397) ^ (FontBold.HasValue ? FontBold.Value.GetHashCode() : 0);
            hash = (hash * 397) ^ (FontItalic.HasValue ? FontItalic.Value.GetHashCode() : 0);
            hash = (hash * 397) ^ (FontStrikeout.HasValue ? FontStrikeout.Value.GetHashCode() : 0);
            hash = (hash * 397) ^ (FontUnderline.HasValue ? FontUnderline.Value.GetHashCode() : 0);
            return hash;
        }
    }

    /// <summary>
    /// Background snapshot holding one brush, with equality that looks at colour for solid brushes.
    /// </summary>
    internal class BackgroundInfo
    {
        public BackgroundInfo()
        {
        }

        public Brush Background { get; set; }

        /// <summary>
        /// A null Background leaves the target's background unchanged, so this snapshot cannot
        /// clear a background.
        /// </summary>
        public void ApplyTo(IxvoTran.Spreadsheet.Wpf.IStyle style)
        {
            if (Background != null)
            {
                style.Background = Background;
            }
        }

        public static BackgroundInfo FromStyle(IxvoTran.Spreadsheet.Wpf.IStyle style)
        {
            BackgroundInfo background = new BackgroundInfo();
            background.Background = style.Background;
            return background;
        }

        public override bool Equals(object obj)
        {
            if (obj is BackgroundInfo)
            {
                return Equals((BackgroundInfo)obj);
            }

            return false;
        }

        /// <summary>
        /// When both brushes are SolidColorBrush, they are equal if all four ARGB channels match,
        /// even when they are different instances. For example, two new brushes of opaque red are
        /// equal. Any other pairing, including one solid and one gradient brush, falls back to
        /// reference equality.
        /// </summary>
        public bool Equals(BackgroundInfo other)
        {
            if (other.Background is SolidColorBrush && Background is SolidColorBrush)
            {
                Color otherColor = ((SolidColorBrush)other.Background).Color;
                Color color = ((SolidColorBrush)Background).Color;
                if (otherColor.A == color.A && otherColor.R == color.R && otherColor.G == color.G && otherColor.B == color.B)
                {
                    return true;
                }

                return false;
            }

            if (other.Background != Background)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Solid brushes hash by Color, so two distinct brushes of the same colour get the same
        /// hash, as Equals requires. Other brushes hash by the brush's own GetHashCode, and null
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (Background is SolidColorBrush)
            {
                return ((SolidColorBrush)Background).Color.GetHashCode();
            }

            return Background != null ? Background.GetHashCode() : 0;
        }
    }

    /// <summary>
    /// Border snapshot for four sides and two diagonals. Left, Top, Right and Bottom act as
    /// switches for which side brushes ApplyTo writes.
    /// </summary>
    internal class BorderInfo
    {
        public bool Left { get; set; }

        public bool Top { get; set; }

        public bool Right { get; set; }

        public bool Bottom { get; set; }

        public Brush BorderLeftBrush { get; set; }

        public Brush BorderTopBrush { get; set; }

        public Brush BorderRightBrush { get; set; }

        public Brush BorderBottomBrush { get; set; }

        public Brush PrimaryDiagonalBrush { get; set; }

        public Brush SecondaryDiagonalBrush { get; set; }

        public IxvoTran.Spreadsheet.Wpf.Measure BorderLeftSize { get; set; }

        public IxvoTran.Spreadsheet.Wpf.Measure BorderTopSize { get; set; }

        public IxvoTran.Spreadsheet.Wpf.Measure BorderRightSize { get; set; }

        public IxvoTran.Spreadsheet.Wpf.Measure BorderBottomSize { get; set; }

        public IxvoTran.Spreadsheet.Wpf.Measure PrimaryDiagonalSize { get; set; }

        public IxvoTran.Spreadsheet.Wpf.Measure SecondaryDiagonalSize { get; set; }

        public DashStyle BorderLeftStyle { get; set; }

        public DashStyle BorderTopStyle { get; set; }

        public DashStyle BorderRightStyle { get; set; }

        public DashStyle BorderBottomStyle { get; set; }

        public DashStyle PrimaryDiagonalStyle { get; set; }

        public DashStyle SecondaryDiagonalStyle { get; set; }

        /// <summary>
        /// Keeps the style this snapshot was read from. Neither ApplyTo nor equality reads it.
        /// </summary>
        public IxvoTran.Spreadsheet.Wpf.IStyle SourceStyle;

        public BorderInfo()
        {
        }

        /// <summary>
        /// Side brushes are written only for the sides whose flag is true, and then even a null
        /// brush is written, which clears that side. Sizes and dash styles are written whenever
        /// they are non-null, whatever the flags say. Diagonal values are never written.
        /// </summary>
        public void ApplyTo(IxvoTran.Spreadsheet.Wpf.IStyle style)
        {
            if (Left)
            {
                style.BorderLeftBrush = BorderLeftBrush;
            }

            if (Top)
            {
                style.BorderTopBrush = BorderTopBrush;
            }

            if (Right)
            {
                style.BorderRightBrush = BorderRightBrush;
            }

            if (Bottom)
            {
                style.BorderBottomBrush = BorderBottomBrush;
            }

            if (BorderLeftSize != null)
            {
                style.BorderLeftSize = BorderLeftSize;
            }

            if (BorderTopSize != null)
            {
                style.BorderTopSize = BorderTopSize;
            }

            if (BorderRightSize != null)
            {
                style.BorderRightSize = BorderRightSize;
            }

            if (BorderBottomSize != null)
            {
                style.BorderBottomSize = BorderBottomSize;
            }

            if (BorderLeftStyle != null)
            {
                style.BorderLeftStyle = BorderLeftStyle;
            }

            if (BorderTopStyle != null)
            {
                style.BorderTopStyle = BorderTopStyle;
            }

            if (BorderRightStyle != null)
            {
                style.BorderRightStyle = BorderRightStyle;
            }

            if (BorderBottomStyle != null)
            {
                style.BorderBottomStyle = BorderBottomStyle;
            }
        }

        /// <summary>
        /// The side flags are left false, so applying a fresh snapshot copies no side brushes until
        /// a caller sets the flags. It does copy every non-null size and dash style.
        /// </summary>
        public static BorderInfo FromStyle(IxvoTran.Spreadsheet.Wpf.IStyle style)
        {
            BorderInfo border = new BorderInfo();
            border.BorderLeftBrush = style.BorderLeftBrush;
            border.BorderTopBrush = style.BorderTopBrush;
            border.BorderRightBrush = style.BorderRightBrush;
            border.BorderBottomBrush = style.BorderBottomBrush;
            border.PrimaryDiagonalBrush = style.PrimaryDiagonalBrush;
            border.SecondaryDiagonalBrush = style.SecondaryDiagonalBrush;
            border.BorderLeftSize = style.BorderLeftSize;
            border.BorderTopSize = style.BorderTopSize;
            border.BorderRightSize = style.BorderRightSize;
            border.BorderBottomSize = style.BorderBottomSize;
            border.PrimaryDiagonalSize = style.PrimaryDiagonalSize;
            border.SecondaryDiagonalSize = style.SecondaryDiagonalSize;
            border.BorderLeftStyle = style.BorderLeftStyle;
            border.BorderTopStyle = style.BorderTopStyle;
            border.BorderRightStyle = style.BorderRightStyle;
            border.BorderBottomStyle = style.BorderBottomStyle;
            border.PrimaryDiagonalStyle = style.PrimaryDiagonalStyle;
            border.SecondaryDiagonalStyle = style.SecondaryDiagonalStyle;
            border.SourceStyle = style;
            return border;
        }

        public override bool Equals(object obj)
        {
            if (obj is BorderInfo)
            {
                return Equals((BorderInfo)obj);
            }

            return false;
        }

        /// <summary>
        /// Brushes and dash styles are compared by reference. Sizes use Object.Equals, so they
        /// follow the Measure type's own equality and two nulls count as equal. Side flags,
        /// diagonals and SourceStyle are ignored, so snapshots that differ only in those compare
        /// equal.
        /// </summary>
        public bool Equals(BorderInfo other)
        {
            if (other.BorderLeftBrush != BorderLeftBrush || other.BorderTopBrush != BorderTopBrush || other.BorderRightBrush != BorderRightBrush || other.BorderBottomBrush != BorderBottomBrush || !Object.Equals(other.BorderLeftSize, BorderLeftSize) || !Object.Equals(other.BorderTopSize, BorderTopSize) || !Object.Equals(other.BorderRightSize, BorderRightSize) || !Object.Equals(other.BorderBottomSize, BorderBottomSize) || other.BorderLeftStyle != BorderLeftStyle || other.BorderTopStyle != BorderTopStyle || other.BorderRightStyle != BorderRightStyle || other.BorderBottomStyle != BorderBottomStyle)
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Inside unchecked, the repeated multiply by 391 wraps around on overflow instead of
            // throwing.
            unchecked
            {
                // Starting at 0 means the first step reduces to the left brush's hash alone,
                // because 0 * 391 is 0.
                int hash = 0;
                hash = (hash * 391) ^ (BorderLeftBrush != null ? BorderLeftBrush.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderTopBrush != null ? BorderTopBrush.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderRightBrush != null ? BorderRightBrush.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderBottomBrush != null ? BorderBottomBrush.GetHashCode() : 0);
                // Hashes the same twelve fields that Equals compares. Fields left out of Equals
                // must stay out of the hash, or snapshots that compare equal could land in
                // different buckets.
                hash = (hash * 391) ^ (BorderLeftSize != null ? BorderLeftSize.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderTopSize != null ? BorderTopSize.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderRightSize != null ? BorderRightSize.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderBottomSize != null ? BorderBottomSize.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderLeftStyle != null ? BorderLeftStyle.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderTopStyle != null ? BorderTopStyle.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderRightStyle != null ? BorderRightStyle.GetHashCode() : 0);
                hash = (hash * 391) ^ (BorderBottomStyle != null ? BorderBottomStyle.GetHashCode() : 0);
                return hash;
            }
        }
    }
}
