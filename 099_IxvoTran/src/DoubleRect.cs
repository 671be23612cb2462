using System;
using System.Linq;
using System.Drawing;

/// <summary>
/// Represents rectangle.
/// </summary>
struct DoubleRect
{
	/// <summary>
	/// Get the x coordinate for the left side of the rectangle.
	/// </summary>
	public double Left;

	/// <summary>
	/// Get the y coordinate for the top side of the rectangle.
	/// </summary>
	public double Top;

	/// <summary>
	/// Get the x coordinate for the right side of the rectangle.
	/// </summary>
	public double Right;

	/// <summary>
	/// Get the y coordinate for the bottom side of the rectangle.
	/// </summary>
	public double Bottom;

	/// <summary>
	/// An empty rectangle.
	/// </summary>
	public static DoubleRect Empty;

	public override bool Equals(object obj)
	{
		// Casting a non-DoubleRect, or null, throws instead of returning false.
		return this == (DoubleRect)obj;
	}

	public override int GetHashCode()
	{
		// The weighted sum is truncated to int; sums outside the int range give an undefined
		// value.
		return (int)(17 * Left + 41 * Right + 29 * Top + 37 * Bottom);
	}

	public override string ToString()
	{
		return Left.ToString() + StringDecoder.Lookup(52997) + Top.ToString()
			+ StringDecoder.Lookup(52997) + Right.ToString() + StringDecoder.Lookup(52997) + Bottom.ToString();
	}

	/// <summary>
	/// Initializes the left, top, right and bottom properties.
	/// </summary>
	/// <param name="left"></param>
	/// <param name="top"></param>
	/// <param name="right"></param>
	/// <param name="bottom"></param>
	public DoubleRect(double left, double top, double right, double bottom)
	{
		Left = left;
		Top = top;
		Right = right;
		Bottom = bottom;
	}

	/// <summary>
	/// Converts GDI rectangle into DoubleRect.
	/// </summary>
	/// <param name="r"></param>
	public DoubleRect(RectangleF r)
	{
		Left = r.Left;
		Top = r.Top;
		Right = r.Right;
		Bottom = r.Bottom;
	}

	/// <summary>
	/// True when the rectangle covers no area.
	/// </summary>
	public bool IsEmpty
	{
		// Exact comparison; a rectangle with inverted sides (Right < Left) is not counted as
		// empty.
		get { return Left == Right || Top == Bottom; }
	}

	/// <summary>
	/// Determines if the specified objects have same bounds.
	/// </summary>
	public static bool operator ==(DoubleRect r1, DoubleRect r2)
	{
		return r1.Left == r2.Left && r1.Top == r2.Top
			&& r1.Right == r2.Right && r1.Bottom == r2.Bottom;
	}

	/// <summary>
	/// Determines if the specified objects have different bounds.
	/// </summary>
	public static bool operator !=(DoubleRect r1, DoubleRect r2)
	{
		return !(r1 == r2);
	}

	/// <summary>
	/// Touching edges do not count: rectangles sharing only a border are disjoint.
	/// </summary>
	public bool Intersects(DoubleRect rect)
	{
		return !IsDisjoint(rect) && !rect.IsDisjoint(this);
	}

	/// <summary>
	/// Determines whether this rectangle lies entirely outside the specified rectangle.
	/// </summary>
	/// <param name="rect"></param>
	/// <returns></returns>
	private bool IsDisjoint(DoubleRect rect)
	{
		return this.Left >= rect.Right || this.Right <= rect.Left
			|| this.Top >= rect.Bottom || this.Bottom <= rect.Top;
	}

	/// <summary>
	/// Return rectangle of intersection.
	/// </summary>
	/// <param name="first"></param>
	/// <param name="second"></param>
	/// <returns></returns>
	public static DoubleRect Intersect(DoubleRect first, DoubleRect second)
	{
		// With no overlap the result is inverted (Left > Right), not Empty; check Intersects
		// first.
		return new DoubleRect(Math.Max(first.Left, second.Left), Math.Max(first.Top, second.Top),
			Math.Min(first.Right, second.Right), Math.Min(first.Bottom, second.Bottom));
	}

	/// <summary>
	/// Unite specified rectangles.
	/// </summary>
	/// <param name="a1"></param>
	/// <param name="a2"></param>
	/// <returns></returns>
	public static DoubleRect Union(DoubleRect a1, DoubleRect a2)
	{
		return new DoubleRect(Math.Min(a1.Left, a2.Left), Math.Min(a1.Top, a2.Top),
			Math.Max(a1.Right, a2.Right), Math.Max(a1.Bottom, a2.Bottom));
	}

	/// <summary>
	/// Determines whether the specified point is within the rectangle.
	/// </summary>
	/// <param name="y"></param>
	/// <returns></returns>
	internal bool Contains(DoublePoint y)
	{
		// Inclusive on every edge, unlike Intersects, so a point on the border is contained.
		return y.X >= Left && y.X <= Right && y.Y >= Top && y.Y <= Bottom;
	}

	public RectangleF ToRectangleF()
	{
		// Converts to origin plus size and narrows to float, which can lose precision for large
		// coordinates.
		return new RectangleF((float)Left, (float)Top, (float)(Right - Left), (float)(Bottom - Top));
	}

	public double GetWidth()
	{
		return Right - Left;
	}

	public double GetHeight()
	{
		return Bottom - Top;
	}
	
	/// <summary>
	/// Checks whether two rectangles have the same top and bottom.
	/// </summary>
	/// <param name="r1">The first rectangle.</param>
	/// <param name="r2">The second rectangle.</param>
	/// <returns></returns>
	public static bool SameVerticalExtent(DoubleRect r1, DoubleRect r2)
	{
		return r1.Top == r2.Top && r1.Bottom == r2.Bottom;
	}

	/// <summary>
	/// Checks whether two rectangles have the same left and right.
	/// </summary>
	/// <param name="r1">The first rectangle.</param>
	/// <param name="r2">The second rectangle.</param>
	/// <returns></returns>
	public static bool SameHorizontalExtent(DoubleRect r1, DoubleRect r2)
	{
		return r1.Left == r2.Left && r1.Right == r2.Right;
	}

	/// <summary>
	/// Returns the projection of ptInner onto the closest side, with the outward direction in dx
	/// and dy. Ties go to the side checked first: left, right, top, bottom. E.g. (1,5) in
	/// (0,0,10,10) gives (0,5), dx = -1.
	/// </summary>
	internal DoublePoint NearestEdgePoint(DoublePoint ptInner, out int dx, out int dy)
	{
		DoublePoint closestPt = ptInner;

		double distance;
		double min = double.MaxValue;
		dx = dy = 0;

		distance = Math.Abs(Left - ptInner.X);
		if (distance < min)
		{
			min = distance;
			dx = -1;
			dy = 0;
			closestPt = new DoublePoint(Left, ptInner.Y);
		}

		distance = Math.Abs(Right - ptInner.X);
		if (distance < min)
		{
			min = distance;
			dx = 1;
			dy = 0;
			closestPt = new DoublePoint(Right, ptInner.Y);
		}

		distance = Math.Abs(Top - ptInner.Y);
		if (distance < min)
		{
			min = distance;
			dx = 0;
			dy = -1;
			closestPt = new DoublePoint(ptInner.X, Top);
		}

		distance = Math.Abs(Bottom - ptInner.Y);
		if (distance < min)
		{
			min = distance;
			dx = 0;
			dy = 1;
			closestPt = new DoublePoint(ptInner.X, Bottom);
		}
		return closestPt;
	}

	public double DistanceTo(DoublePoint pt)
	{
		// inside
		if (Contains(pt))
			return 0.0;

		// directly horizontal or vertical offset
		if (Left <= pt.X && pt.X <= Right)
			return Math.Min(Math.Abs(pt.Y - Top), Math.Abs(pt.Y - Bottom));

		// Within the vertical band the nearest side is horizontally offset.
		if (Top <= pt.Y && pt.Y <= Bottom)
			return Math.Min(Math.Abs(pt.X - Left), Math.Abs(pt.X - Right));

		// corner cases
		if (pt.X <= Left && pt.Y <= Top)
			return pt.DistanceTo(Left, Top);

		if (pt.X >= Right && pt.Y <= Top)
			return pt.DistanceTo(Right, Top);

		if (pt.X <= Left && pt.Y >= Bottom)
			return pt.DistanceTo(Left, Bottom);

		if (pt.X >= Right && pt.Y >= Bottom)
			return pt.DistanceTo(Right, Bottom);

		// Reached only when a coordinate is NaN, or for inverted rectangles.
		return 0.0;
	}
}
