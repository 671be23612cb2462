using System;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Defines an axis aligned rectangle in two-dimensional space.
	/// </summary>
	internal struct DRect
	{
        /// <summary>
		/// Left edge of the rectangle.
		/// </summary>
		public double x;

		/// <summary>
		/// Top edge of the rectangle.
		/// </summary>
		public double y;

		/// <summary>
		/// Right edge of the rectangle.
		/// </summary>
		public double right;

		/// <summary>
		/// Bottom edge of the rectangle.
		/// </summary>
		public double bottom;

		/// <summary>
		/// A rectangle whose edges are all zero.
		/// </summary>
		public static DRect Empty;

		/// <summary>
		/// Compares two DRect objects. The result specifies whether
		/// the values of the X, Y, Width and Height properties of the
		/// two DRect objects are equal.
		/// </summary>
		/// <param name="obj">Right hand side object.</param>
		public override bool Equals(object obj)
		{
			DRect r = (DRect)obj;
			return this == r;
		}

		/// <summary>
		/// Calculates the hash code of the structure.
		/// </summary>
		public override int GetHashCode()
		{
			// Rectangles that are equal under == give equal sums, so the hash agrees with
			// equality.
			return (int)(
				17 * this.x +
				41 * this.right +
				29 * this.y +
				37 * this.bottom);
		}

		/// <summary>
		/// Returns a string representation of this object.
		/// </summary>
		public override string ToString()
		{
			return x.ToString() + "," + y.ToString() + "," +
				right.ToString() + "," + bottom.ToString();
		}

		/// <summary>
		/// Initializes a new instance of the DRect structure with the specified edges.
		/// </summary>
		/// <param name="x">Left edge of the rectangle.</param>
		/// <param name="y">Top edge of the rectangle.</param>
		/// <param name="rght">Right edge of the rectangle.</param>
		/// <param name="btm">Bottom edge of the rectangle.</param>
		public DRect(double x, double y, double rght, double btm)
		{
			this.x = x;
			this.y = y;
			this.right = rght;
			this.bottom = btm;
		}

		/// <summary>
		/// Initializes a new instance of the DRect structure by copying a UWP rectangle.
		/// </summary>
		/// <param name="rc">Rectangle to copy.</param>
		public DRect(Windows.Foundation.Rect rc)
		{
			this.x = rc.Left;
			this.y = rc.Top;
			this.right = rc.Right;
			this.bottom = rc.Bottom;
		}

		/// <summary>
		/// Determines whether the rectangle has zero height or width.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				// Only exact equality counts. A rectangle with right < x is not reported as empty.
				return
					this.x == this.right ||
					this.y == this.bottom;
			}
		}

		/// <summary>
		/// Tests whether two DRect objects are equivalent.
		/// </summary>
		/// <param name="r1">Left hand size DRect</param>
		/// <param name="r2">Right hand size DRect</param>
		/// <returns>This method returns true if the X, Y, width and
		/// height values of the two DRect structures are equal; otherwise
		/// false.</returns>
		public static bool operator == (DRect r1, DRect r2)
		{
			return
				r1.x == r2.x &&
				r1.y == r2.y &&
				r1.right == r2.right &&
				r1.bottom == r2.bottom;
		}

		/// <summary>
		/// Tests whether two DRect objects are different.
		/// </summary>
		/// <param name="r1">Left hand size DRect</param>
		/// <param name="r2">Right hand size DRect</param>
		/// <returns>This method returns true if any of the X, Y, width and
		/// height values of the two DRect structures are not equal; otherwise
		/// false.</returns>
		public static bool operator != (DRect r1, DRect r2)
		{
			return !( r1 == r2 );
		}

		/// <summary>
		/// Tests if this and another rectangle have common points.
		/// </summary>
		/// <param name="other">Other rectangle.</param>
		/// <returns>true if the rectangles have at least one common point; false otherwise.</returns>
        public bool IntersectsWith(DRect other)
        {
			// Disjoint compares with >= and <=, so rectangles that only touch, such as (0,0,10,10)
			// and (10,0,20,10), do not intersect.
			return !Disjoint(other) && !other.Disjoint(this);
		}

		/// <summary>
		/// Tests whether this rectangle lies entirely on one side of another rectangle.
		/// </summary>
		/// <param name="other">Other rectangle.</param>
		/// <returns>true if the rectangles are separated; false otherwise.</returns>
		private bool Disjoint(DRect other)
		{
			return
				x >= other.right ||
				right <= other.x ||
				y >= other.bottom ||
				bottom <= other.y;
		}
        
		/// <summary>
		/// Calculates the intersection of two rectangles.
		/// </summary>
		/// <param name="r1">Left hand side rectangle.</param>
		/// <param name="r2">Right hand side rectangle.</param>
		/// <returns>Rectangle, which is the intersection of r1 and r2.</returns>
		public static DRect Intersect(DRect r1, DRect r2)
		{
			// Rectangles that do not overlap give right < x or bottom < y. For example, (0,0,5,5)
			// and (10,10,20,20) give (10,10,5,5).
			return new DRect(
				Math.Max(r1.x, r2.x),
                Math.Max(r1.y, r2.y),
				Math.Min(r1.right, r2.right),
                Math.Min(r1.bottom, r2.bottom));
		}

		/// <summary>
		/// Calculates the union of two rectangles.
		/// </summary>
		/// <param name="r1">Left hand side rectangle.</param>
		/// <param name="r2">Right hand side rectangle.</param>
		/// <returns>Rectangle, which is the union of r1 and r2.</returns>
		public static DRect Union(DRect r1, DRect r2)
		{
			// A union with Empty stretches to the origin, because Empty has all edges at zero.
			return new DRect(
                Math.Min(r1.x, r2.x),
                Math.Min(r1.y, r2.y),
				Math.Max(r1.right, r2.right),
				Math.Max(r1.bottom, r2.bottom));
		}

		/// <summary>
		/// Tests whether a specified point lies inside this rectangle.
		/// </summary>
		/// <param name="pt">Point to test.</param>
		/// <returns>true if the point lies inside the rectangle; false otherwise.</returns>
		internal bool Contains(DPoint pt)
		{
			// Edges are inclusive here, so a point on the outline is contained. This differs from
			// IntersectsWith.
			return
				pt.x >= x && pt.x <= right &&
				pt.y >= y && pt.y <= bottom;
		}

		/// <summary>
		/// Returns Windows style rectangle structure.
		/// </summary>
        public Windows.Foundation.Rect RawRect()
		{
			// Stores edges, while Rect takes a size. For example, (2,3,10,7) becomes width 8 and
			// height 4.
			return new Windows.Foundation.Rect(
				x,
				y,
				right - x,
				bottom - y);
		}

        /// <summary>
        /// Returns the width of the rectangle.
        /// </summary>
        public double Width()
        {
            return right - x;
        }

        /// <summary>
        /// Returns the height of the rectangle.
        /// </summary>
        public double Height()
        {
            return bottom - y;
        }

        /// <summary>
        /// Tests if rectangles a and b have the same top and bottom edges.
        /// </summary>
        public static bool Higher(DRect a, DRect b)
        {
            // Only the vertical extent is compared. x and right are ignored.
            return
                a.y == b.y &&
                a.bottom == b.bottom;
        }

        /// <summary>
        /// Tests if rectangles a and b have the same left and right edges.
        /// </summary>
        public static bool Lefter(DRect a, DRect b)
        {
            // Only the horizontal extent is compared. y and bottom are ignored.
            return
                a.x == b.x &&
                a.right == b.right;
        }


        /// <summary>
        /// Returns the projection of a point onto the nearest side of the rectangle.
        /// </summary>
        internal DPoint ProjectFromInside(DPoint pt, out int hside, out int vside)
        {
            // Edges are tested in the order left, right, top, bottom, and only a strictly smaller
            // distance replaces the current one. On a tie the earlier edge wins, e.g. the centre
            // of a square projects onto the left edge.
            DPoint target = pt;
            double distance;
            // hside is -1 for left and 1 for right. vside is -1 for top and 1 for bottom. The
            // unused one stays 0.
            hside = vside = 0;

            distance = double.MaxValue;

            // For (0,0,10,10) and point (2,5), this gives distance 2, target (0,5) and hside -1.
            double d = Math.Abs(x - pt.x);
            if (d < distance)
            {
                distance = d;
                hside = -1;
                vside = 0;
                target = new DPoint(x, pt.y);
            }

            d = Math.Abs(right - pt.x);
            if (d < distance)
            {
                distance = d;
                hside = 1;
                vside = 0;
                target = new DPoint(right, pt.y);
            }

            d = Math.Abs(y - pt.y);
            if (d < distance)
            {
                distance = d;
                hside = 0;
                vside = -1;
                target = new DPoint(pt.x, y);
            }

            d = Math.Abs(bottom - pt.y);
            if (d < distance)
            {
                distance = d;
                hside = 0;
                vside = 1;
                target = new DPoint(pt.x, bottom);
            }

            return target;
        }

        /// <summary>
		/// Calculates the distance from a specified point to the rectangle's contour.
		/// </summary>
		/// <param name="pt">Point.</param>
		/// <returns>Distance to contour.</returns>
        public double DistanceToContour(DPoint pt)
        {
            // Points inside the rectangle report 0, not the distance to the nearest edge, so this
            // is a distance to the filled area and not to the outline alone.
            if (Contains(pt))
                return 0;

            // Reached only for points outside, so this point lies straight above or below the
            // rectangle. For (0,0,10,10) and point (5,-3) the result is 3.
            if (x <= pt.x && pt.x <= right)
                return Math.Min(Math.Abs(pt.y - y), Math.Abs(pt.y - bottom));

            if (y <= pt.y && pt.y <= bottom)
                return Math.Min(Math.Abs(pt.x - x), Math.Abs(pt.x - right));

            // Outside both spans, the nearest point is a corner. Point (-3,-4) gives 5, measured
            // to corner (0,0).
            if (pt.x <= x && pt.y <= y)
                return pt.DistanceTo(x, y);

            if (pt.x >= right && pt.y <= y)
                return pt.DistanceTo(right, y);

            if (pt.x <= x && pt.y >= bottom)
                return pt.DistanceTo(x, bottom);

            if (pt.x >= right && pt.y >= bottom)
                return pt.DistanceTo(right, bottom);

            // Returned when none of the regions above matches the point.
            return 0;
        }
    }
}
