using System.Windows;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// Defines a floating point rectangle.
    /// </summary>
    internal struct DRect
    {
        /// <summary>
        /// X-coordinate of the left edge.
        /// </summary>
        public double Left;

        /// <summary>
        /// Y-coordinate of the top edge.
        /// </summary>
        public double Top;

        /// <summary>
        /// X-coordinate of the right edge.
        /// </summary>
        public double Right;

        /// <summary>
        /// Y-coordinate of the bottom edge.
        /// </summary>
        public double Bottom;

        /// <summary>
        /// Empty rectangle that lies at the origin.
        /// </summary>
        public static DRect Empty;

        /// <summary>
        /// Tests whether another object is equivalent to this one.
        /// </summary>
        /// <param name="obj">Object to compare to.</param>
        /// <returns>True if obj is equivalent to this rect and false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // The unboxing cast means obj must be a boxed DRect. Equality is the exact four-edge
            // comparison of the == operator.
            return this == (DRect)obj;
        }

        /// <summary>
        /// Returns a hash code suitable for fast object comparison.
        /// </summary>
        public override int GetHashCode()
        {
            // Each edge has its own weight, so swapping edges usually changes the hash. The
            // weighted sum is truncated to int. Example: (0, 0, 10, 10) gives 41*10 + 37*10 = 780.
            return (int)(17 * Left + 41 * Right + 29 * Top + 37 * Bottom);
        }

        /// <summary>
        /// Gets a string representation of this rectangle.
        /// </summary>
        /// <returns>A string representation.</returns>
        public override string ToString()
        {
            // Prints "Left Top Right Bottom" separated by spaces, with numbers in the current
            // culture's format.
            return Left + " " + Top + " " + Right + " " + Bottom;
        }

        /// <summary>
        /// Creates a rectangle with specified coordinates.
        /// </summary>
        /// <param name="l">X-coordinate of the left edge.</param>
        /// <param name="t">Y-coordinate of the top edge.</param>
        /// <param name="r">X-coordinate of the right edge.</param>
        /// <param name="b">Y-coordinate of the bottom edge.</param>
        public DRect(double l, double t, double r, double b)
        {
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
        }

        /// <summary>
        /// Creates a copy of a rectangle.
        /// </summary>
        /// <param name="r">Object to be copied.</param>
        public DRect(Rect r)
        {
            Left = r.Left;
            Top = r.Top;
            Right = r.Right;
            Bottom = r.Bottom;
        }

        /// <summary>
        /// Gets a value indicating whether this rectangle is empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // Zero width or zero height makes a rectangle empty. Only exact equality of the
                // edges is tested.
                return (Left == Right) || (Top == Bottom);
            }
        }

        /// <summary>
        /// Tests whether two rectangle objects are equivalent.
        /// </summary>
        /// <param name="r1">A rectangle.</param>
        /// <param name="r2">A rectangle.</param>
        /// <returns>True if r1 is equivalent to r2 and false otherwise.</returns>
        public static bool operator ==(DRect r1, DRect r2)
        {
            // Floating-point edges are compared exactly, with no tolerance.
            return (r1.Left == r2.Left) && (r1.Top == r2.Top) && (r1.Right == r2.Right) && (r1.Bottom == r2.Bottom);
        }

        /// <summary>
        /// Tests whether two rectangle objects are different.
        /// </summary>
        /// <param name="r1">A rectangle.</param>
        /// <param name="r2">A rectangle.</param>
        /// <returns>True if r1 is not equivalent to r2 and false otherwise.</returns>
        public static bool operator !=(DRect r1, DRect r2)
        {
            return !(r1 == r2);
        }

        /// <summary>
        /// Tests whether the intersection of this rectangle and another
        /// rectangle is not empty.
        /// </summary>
        public bool IntersectsWith(DRect r)
        {
            // The test runs from both sides. Rectangles that only share an edge do not intersect:
            // (0, 0, 10, 10) and (10, 0, 20, 10) give false.
            return !OutsideOf(r) && !r.OutsideOf(this);
        }

        /// <summary>
        /// True when this rectangle lies entirely on one side of r, including when the two only
        /// touch.
        /// </summary>
        private bool OutsideOf(DRect r)
        {
            return
                Left >= r.Right ||
                Right <= r.Left ||
                Top >= r.Bottom ||
                Bottom <= r.Top;
        }

        /// <summary>
        /// Gets the intersection of two rectangles.
        /// </summary>
        /// <param name="r1">A rectangle.</param>
        /// <param name="r2">A rectangle.</param>
        /// <returns>The intersection of r1 and r2.</returns>
        public static DRect Intersect(DRect r1, DRect r2)
        {
            // Overlapping inputs give the common area: (0, 0, 10, 10) and (5, 5, 20, 20) give (5,
            // 5, 10, 10). Disjoint inputs give an inverted rectangle: (0, 0, 1, 1) and (5, 5, 6,
            // 6) give (5, 5, 1, 1).
            return new DRect(
                System.Math.Max(r1.Left, r2.Left),
                System.Math.Max(r1.Top, r2.Top),
                System.Math.Min(r1.Right, r2.Right),
                System.Math.Min(r1.Bottom, r2.Bottom));
        }

        /// <summary>
        /// Gets the union of two rectangles.
        /// </summary>
        /// <param name="r1">A rectangle.</param>
        /// <param name="r2">A rectangle.</param>
        /// <returns>The union of r1 and r2.</returns>
        public static DRect Union(DRect r1, DRect r2)
        {
            // This is the bounding box of both rectangles, gaps included. An empty rectangle still
            // extends it. Empty at the origin pulls the result out to (0, 0).
            return new DRect(
                System.Math.Min(r1.Left, r2.Left),
                System.Math.Min(r1.Top, r2.Top),
                System.Math.Max(r1.Right, r2.Right),
                System.Math.Max(r1.Bottom, r2.Bottom));
        }

        /// <summary>
        /// Tests whether the specified point lies within this rectangle.
        /// </summary>
        internal bool Contains(DPoint point)
        {
            // All four edges are inclusive, so a point on the border is contained. IntersectsWith
            // treats touching edges as apart.
            return
                (point.X >= Left) && (point.X <= Right) &&
                (point.Y >= Top) && (point.Y <= Bottom);
        }

        /// <summary>
        /// Converts this object to System.Windows.Rect.
        /// </summary>
        /// <returns>An instance of System.Windows.Rect.</returns>
        public Rect ToRectangleF()
        {
            // WPF's Rect rejects a negative width or height. An inverted rectangle cannot be
            // converted.
            return new Rect(Left, Top, Right - Left, Bottom - Top);
        }

        /// <summary>
        /// Gets the width of this rectangle.
        /// </summary>
        /// <returns>The width of the rectangle.</returns>
        public double GetWidth()
        {
            return Right - Left;
        }

        /// <summary>
        /// Gets the height of this rectangle.
        /// </summary>
        /// <returns>The height of the rectangle.</returns>
        public double GetHeight()
        {
            return Bottom - Top;
        }

        /// <summary>
        /// Tests whether two rectangles have equal top and bottom edges.
        /// </summary>
        /// <param name="r1">A rectangle.</param>
        /// <param name="r2">A rectangle.</param>
        /// <returns>True if r1 has the same vertical span as r2 and false otherwise.</returns>
        public static bool EqualV(DRect r1, DRect r2)
        {
            return r1.Top == r2.Top && r1.Bottom == r2.Bottom;
        }

        /// <summary>
        /// Tests whether two rectangles have equal left and right edges.
        /// </summary>
        /// <param name="r1">A rectangle.</param>
        /// <param name="r2">A rectangle.</param>
        /// <returns>True if r1 has the same horzontal span as r2 and false otherwise.</returns>
        public static bool EqualH(DRect r1, DRect r2)
        {
            return r1.Left == r2.Left && r1.Right == r2.Right;
        }

        /// <summary>
        /// Finds the point on the nearest edge of the rectangle and the
        /// direction from the specified point towards that edge.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <param name="dx">Horizontal direction: -1, 0 or 1.</param>
        /// <param name="dy">Vertical direction: -1, 0 or 1.</param>
        /// <returns>The closest border point.</returns>
        internal DPoint GetNearbyBorderPoint(DPoint point, out int dx, out int dy)
        {
            // Edges are tried in the order Left, Right, Top, Bottom. Because of the strict
            // comparison, the earlier edge wins a tie. The point is projected onto the line of the
            // nearest edge but not clamped to its ends. Example: rect (0, 0, 10, 10) and point
            // (20, 20) give (10, 20) with dx = 1.
            DPoint result = point;
            double delta, minDelta = double.MaxValue;
            // dx and dy name the chosen edge rather than the direction of travel: -1 means left or
            // top, 1 means right or bottom.
            dx = dy = 0;

            delta = System.Math.Abs(Left - point.X);
            if (delta < minDelta)
            {
                minDelta = delta;
                dx = -1;
                dy = 0;
                result = new DPoint(Left, point.Y);
            }

            delta = System.Math.Abs(Right - point.X);
            if (delta < minDelta)
            {
                minDelta = delta;
                dx = 1;
                dy = 0;
                result = new DPoint(Right, point.Y);
            }

            delta = System.Math.Abs(Top - point.Y);
            if (delta < minDelta)
            {
                minDelta = delta;
                dx = 0;
                dy = -1;
                result = new DPoint(point.X, Top);
            }

            delta = System.Math.Abs(Bottom - point.Y);
            if (delta < minDelta)
            {
                minDelta = delta;
                dx = 0;
                dy = 1;
                result = new DPoint(point.X, Bottom);
            }

            return result;
        }

        /// <summary>
        /// Calculates the distance between a rectangle and a point.
        /// </summary>
        /// <param name="point">A point.</param>
        /// <returns>
        /// The distance between rectangle boundaries and the point or 0 if point lies
        /// inside the rectangle.
        /// </returns>
        public double Distance(DPoint point)
        {
            // Points on the border also count as inside and return 0.
            if (Contains(point))
                return 0;

            // The point lies in the rectangle's column, so only the distance to the nearer
            // horizontal edge matters. Example: rect (0, 0, 10, 10) and point (5, 13) give 3.
            if (Left <= point.X && point.X <= Right)
                return System.Math.Min(
                    System.Math.Abs(point.Y - Top), System.Math.Abs(point.Y - Bottom));
            else
            if (Top <= point.Y && point.Y <= Bottom)
                return System.Math.Min(
                    System.Math.Abs(point.X - Left), System.Math.Abs(point.X - Right));
            else
            if (point.X <= Left && point.Y <= Top)
                return point.Distance(Left, Top);
            else
            if (point.X >= Right && point.Y <= Top)
                return point.Distance(Right, Top);
            else
            if (point.X <= Left && point.Y >= Bottom)
                return point.Distance(Left, Bottom);
            else
            if (point.X >= Right && point.Y >= Bottom)
                return point.Distance(Right, Bottom);

            // Reached when no case above applies, for instance with NaN coordinates.
            return 0;
        }
    }
}
