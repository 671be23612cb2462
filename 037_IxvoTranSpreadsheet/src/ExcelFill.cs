/*
 * Wraps a cell background brush so a fill read from one style can be compared by value and written
 * onto another style.
 */
using IxvoTran.Drawing;
namespace IxvoTran.Spreadsheet
{
    class ExcelFill
    {
        /// <summary>
        /// A null background leaves the target's background untouched.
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
                Background = style.Background,
            };
        }

        public override bool Equals(object obj)
        {
            return obj is ExcelFill && Equals((ExcelFill)obj);
        }

        /// <summary>
        /// Two solid brushes are equal when their ARGB values match, even if they are different
        /// brush objects. Any other pairing falls back to Brush's != operator.
        /// </summary>
        public bool Equals(ExcelFill fill)
        {
            if (fill.Background is IxvoTran.Drawing.SolidBrush &&
                Background is IxvoTran.Drawing.SolidBrush)
            {
                var c1 = ((IxvoTran.Drawing.SolidBrush)fill.Background).Color;
                var c2 = ((IxvoTran.Drawing.SolidBrush)Background).Color;
                return c1.ToArgb() == c2.ToArgb();
            }
            else if (fill.Background != Background)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            // A solid brush is hashed by its color rather than by the brush object, in line with
            // the color comparison in Equals; null hashes to 0.
            if (Background is IxvoTran.Drawing.SolidBrush)
                return ((IxvoTran.Drawing.SolidBrush)Background).Color.GetHashCode();

            return Background == null ? 0 : Background.GetHashCode();
        }

        public Brush Background { get; set; }
    }
}
