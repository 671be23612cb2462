using System;
using System.Linq;
using System.Windows;

namespace A
{
    /// <summary>
    /// Represents a rectangle whose boundaries are specified in float-point format.
    /// </summary>
    internal struct DoubleRect
    {
        /// <summary>
        /// Creates an instance initialized with specific boundaries.
        /// </summary>
        public DoubleRect(double left, double top, double right, double bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Creates an instance that has the same boundaries as another rectangle.
        /// </summary>
        public DoubleRect(Rect rect)
        {
            Left = rect.Left;
            Top = rect.Top;
            Right = rect.Right;
            Bottom = rect.Bottom;
        }

        /// <summary>
        /// Determines whether two rectangles are identical.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is DoubleRect && this == (DoubleRect)obj;
        }

        /// <summary>
        /// Gets the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // The weighted sum is cast to int, so rectangles that differ only in fractions can
            // share a hash code. This is consistent with ==, which compares exactly.
            return (int)(17 * Left + 41 * Right + 29 * Top + 37 * Bottom);
        }

        /// <summary>
        /// Returns a string that lists the values of left, top, right, bottom 
        /// elements separated with a comma.
        /// </summary>
        public override string ToString()
        {
            return Left.ToString() + EZQ.K(28443) + Top.ToString() + EZQ.K(28443) + Right.ToString() +
                EZQ.K(28443) + Bottom.ToString();
        }

        // ---------- Properties ----------

        /// <summary>
        /// Determines whether the rectangle has zero area.
        /// </summary>
        public bool IsEmpty
        {
            // rect is empty if left == right or bottom == top
            get { return Left == Right || Top == Bottom; }
        }

        // ---------- Operators ----------

        #region Operators

        /// <summary>
        /// Determines whether two rectangles are identical.
        /// </summary>
        public static bool operator ==(DoubleRect rect1, DoubleRect rect2)
        {
            // cant use the generic Equals method (boxing)
            if (rect1.Left == rect2.Left && rect1.Top == rect2.Top &&
                rect1.Right == rect2.Right && rect1.Bottom == rect2.Bottom)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether two rectangles are different.
        /// </summary>
        public static bool operator !=(DoubleRect rect1, DoubleRect rect2)
        {
            return !(rect1 == rect2);
        }
        #endregion

        /// <summary>
        /// Returns true if two rectangles interect each other.
        /// </summary>
        public bool IntersectsWith(DoubleRect rect)
        {
            // Touching edges count as disjoint. For example, 0..10 and 10..20 do not intersect.
            return !IsDisjoint(rect) && !rect.IsDisjoint(this);
        }

        bool IsDisjoint(DoubleRect other)
        {
            if (!(Left >= other.Right) &&
                !(Right <= other.Left) &&
                !(Top >= other.Bottom) &&
                !(Bottom <= other.Top))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the rectangle formed by intersecting two other rectangles.
        /// </summary>
        public static DoubleRect Intersect(DoubleRect a, DoubleRect b)
        {
            // Disjoint inputs give an inverted rectangle with Left > Right or Top > Bottom;
            // IsEmpty does not detect that.
            return new DoubleRect(
                Math.Max(a.Left, b.Left),
                Math.Max(a.Top, b.Top),
                Math.Min(a.Right, b.Right),
                Math.Min(a.Bottom, b.Bottom));
        }

        /// <summary>
        /// Returns the rectangle formed by merging two other rectangles.
        /// </summary>
        public static DoubleRect Union(DoubleRect a, DoubleRect b)
        {
            return new DoubleRect(
                Math.Min(a.Left, b.Left),
                Math.Min(a.Top, b.Top),
                Math.Max(a.Right, b.Right),
                Math.Max(a.Bottom, b.Bottom));
        }

        internal bool Contains(DoublePoint point)
        {
            // The edges are inclusive, unlike IntersectsWith.
            return point.X >= Left && point.X <= Right
                && point.Y >= Top && point.Y <= Bottom;
        }

        /// <summary>
        /// Converts double rectangle to a standard rectangle
        /// </summary>
        public Rect ToRect()
        {
            return new Rect(
                Left,
                Top,
                Right - Left,
                Bottom - Top);
        }

        /// <summary>
        /// Gets the width of the current rectangle
        /// </summary>
        public double GetWidth()
        {
            return Right - Left;
        }

        public double GetHeight()
        {
            return Bottom - Top;
        }

        /// <summary>
        /// Checks whether two rectangles have the same top and bottom coordinates
        /// </summary>
        public static bool VerticalFit(DoubleRect a, DoubleRect b)
        {
            return a.Top == b.Top && a.Bottom == b.Bottom;
        }

        /// <summary>
        /// Checks whether two rectangles have the same left and right coordinates
        /// </summary>
        public static bool HorizontalFit(DoubleRect a, DoubleRect b)
        {
            return a.Left == b.Left && a.Right == b.Right;
        }

        /// <summary>
        /// Projects the point onto the nearest side of the rectangle
        /// </summary>
        internal DoublePoint HitTest(DoublePoint point, out int xIndex, out int yIndex)
        {
            // If no side is closer than double.MaxValue (for example with NaN coordinates), the
            // point comes back unchanged and both indices stay 0.
            DoublePoint bestPoint = point;
            double dist;
            double nearestDist = double.MaxValue;
            xIndex = yIndex = 0;

            // Left side
            dist = Math.Abs(Left - point.X);
            // The strict < keeps the earlier side on a tie, in the order left, right, top, bottom.
            // A point at equal distance from the left and top sides gets xIndex -1.
            if (dist < nearestDist)
            {
                nearestDist = dist;
                xIndex = -1;
                yIndex = 0;
                bestPoint = new DoublePoint(Left, point.Y);
            }

            // Right side
            dist = Math.Abs(Right - point.X);
            if (dist < nearestDist)
            {
                nearestDist = dist;
                xIndex = 1;
                yIndex = 0;
                bestPoint = new DoublePoint(Right, point.Y);
            }

            // Top side
            dist = Math.Abs(Top - point.Y);
            if (dist < nearestDist)
            {
                nearestDist = dist;
                xIndex = 0;
                yIndex = -1;
                bestPoint = new DoublePoint(point.X, Top);
            }

            // Bottom side
            dist = Math.Abs(Bottom - point.Y);
            if (dist < nearestDist)
            {
                nearestDist = dist;
                xIndex = 0;
                yIndex = 1;
                bestPoint = new DoublePoint(point.X, Bottom);
            }

            return bestPoint;
        }


        /// <summary>
        /// Returns the shortest distance from the rectangle to a point.
        /// </summary>
        public double ShortestDistance(DoublePoint p2)
        {
            // If the p2 is inside the rect, the shortest distance is 0
            if (Contains(p2))
            {
                return 0;
            }

            // Inside the horizontal span, the nearer of the top and bottom distances is used. The
            // corner checks below apply only when the point is outside both spans.
            if (this.Left <= p2.X && p2.X <= Right)
            {
                return Math.Min(Math.Abs(p2.Y - Top), Math.Abs(p2.Y - Bottom));
            }

            if (Top <= p2.Y && p2.Y <= Bottom)
            {
                return Math.Min(Math.Abs(p2.X - Left), Math.Abs(p2.X - Right));
            }

            if (p2.X <= Left && p2.Y <= Top)
            {
                return p2.Distance(Left, Top);
            }

            if (p2.X >= Right && p2.Y <= Top)
            {
                return p2.Distance(Right, Top);
            }

            if (p2.X <= Left && p2.Y >= Bottom)
            {
                return p2.Distance(Left, Bottom);
            }

            if (p2.X >= Right && p2.Y >= Bottom)
            {
                return p2.Distance(Right, Bottom);
            }

            return 0;
        }

        public double Left;
        public double Top;
        public double Right;
        public double Bottom;

        /// <summary>
        /// Default value: all four edges are 0, so IsEmpty is true.
        /// </summary>
        public static DoubleRect Empty;
    }
}
