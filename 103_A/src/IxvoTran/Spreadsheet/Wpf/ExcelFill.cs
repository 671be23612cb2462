/*
 * Wraps a cell style's background brush so a fill can be copied from an IStyle, written back onto
 * one, and compared by value; solid brushes count as equal when their ARGB colors match, even if
 * they are different brush objects.
 */
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    class ExcelFill
    {
        /// <summary>
        /// A null Background leaves the target's background unchanged.
        /// </summary>
        public void ApplyTo(IStyle style)
        {
            if (Background != null)
                style.Background = Background;
        }

        public static ExcelFill CopyFrom(IStyle style)
        {
            return new ExcelFill
                       {
                            Background = style.Background
                       };
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ExcelFill))
                return false;
            return Equals((ExcelFill)obj);
        }

        public bool Equals(ExcelFill fill)
        {
            // Two SolidColorBrush instances with the same A, R, G and B are equal; any other pair
            // falls back to reference comparison, so two separate non-solid brushes differ even
            // when they look the same.
            if (fill.Background is SolidColorBrush && Background is SolidColorBrush)
            {
                var colorOne = ((SolidColorBrush) fill.Background).Color;
                var colorTwo = ((SolidColorBrush) Background).Color;

                return colorOne.A == colorTwo.A &&
                       colorOne.R == colorTwo.R &&
                       colorOne.G == colorTwo.G &&
                       colorOne.B == colorTwo.B;
            }
            if (fill.Background != Background)
            {
                return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            // Hashes a solid brush by its Color to match Equals, so two distinct brushes of one
            // color get the same hash.
            if (Background is SolidColorBrush)
                return ((SolidColorBrush) Background).Color.GetHashCode();
            return Background != null ? Background.GetHashCode() : 0;
        }

        public Brush Background { get; set; }
    }
}
