using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    /// <summary>
    /// Represents a range, defined by its start and end coordinates.
    /// </summary>
    internal class Range
    {
        /// <summary>
        /// The start coordinate.
        /// </summary>
        public int Top;

        /// <summary>
        /// The end coordinate.
        /// </summary>
        public int Bottom;

        /// <summary>
        /// Determines whether this range shares a boundary coordinate with another.
        /// </summary>
        /// <param name="range">The range to check with.</param>
        /// <returns>true if the ranges share a boundary; otherwise, false.</returns>
        public bool Touches(Range range)
        {
            // This checks only that an edge value is shared, so two equal or nested ranges with a
            // common edge also count as touching.
            return
                this.Top == range.Top ||
                this.Top == range.Bottom ||
                this.Bottom == range.Top ||
                this.Bottom == range.Bottom;
        }

        /// <summary>
        /// Determines whether this range intersects another.
        /// </summary>
        /// <param name="range">The range to check with.</param>
        /// <returns>true if the ranges intersect; otherwise, false.</returns>
        public bool VerticallyIntersects(Range range)
        {
            // Ranges are half-open, so ranges that only meet at an edge, such as 0..5 and 5..8, do
            // not intersect.
            if (this.Bottom <= range.Top)
                return false;

            if (this.Top >= range.Bottom)
                return false;

            return true;
        }

        /// <summary>
        /// Determines whether this range visually includes another.
        /// </summary>
        /// <param name="range">The range to check with.</param>
        /// <returns>true if this range includes the other one; otherwise, false.</returns>
        public bool Includes(Range range)
        {
            // Equal edges count as included.
            return !(this.Top > range.Top || range.Bottom > this.Bottom);
        }

        /// <summary>
        /// Gets the range of intersection of two ranges.
        /// </summary>
        /// <param name="range1">The first range.</param>
        /// <param name="range2">The second range.</param>
        /// <returns>range intersection</returns>
        public static Range Intersect(Range range1, Range range2)
        {
            // A null range stands for an empty region, so the result is also null.
            if (range1 == null || range2 == null)
                return null;

            if (!range1.VerticallyIntersects(range2))
                return null;

            return new Range
            {
                Top = Math.Max(range1.Top, range2.Top),
                Bottom = Math.Min(range1.Bottom, range2.Bottom)
            };
        }

        /// <summary>
        /// Creates a copy of the range.
        /// </summary>
        public Range Clone()
        {
            return new Range { Top = this.Top, Bottom = this.Bottom };
        }

        /// <summary>
        /// Determines whether this range has the same coordinates as another.
        /// </summary>
        public bool IsEqual(Range range)
        {
            return range.Top == this.Top && range.Bottom == this.Bottom;
        }

        /// <summary>
        /// Cuts the specified range with this range.
        /// </summary>
        public List<Range> Cut(Range range)
        {
            // get unique positions within this range
            var positions = new List<int>()
            {
                this.Top,
                this.Bottom,
                range.Top,
                range.Bottom
            };
            // Only cut positions within this range are kept. For example 0..10 cut by 4..20 gives
            // 0..4 and 4..10.
            positions.Sort();
            positions = positions.Distinct().Where(IsBetweenOrInclusive).ToList();

            List<Range> ranges = new List<Range>();
            // Consecutive positions form the pieces; if the ranges only meet at an edge, this
            // range comes back whole.
            for (int i = 0; i < positions.Count - 1; i++)
                ranges.Add(new Range { Top = positions[i], Bottom = positions[i + 1] });

            return ranges;
        }

        private bool IsBetweenOrInclusive(int compareValue)
        {
            return compareValue >= this.Top && compareValue <= this.Bottom;
        }
    }
}
