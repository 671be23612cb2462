/*
 * Double-precision rectangle and point value types that store edges (Left, Top, Right, Bottom)
 * rather than an origin and a size, with conversions to and from the framework Rect and Point.
 * Rectangles combine edge by edge for intersection and union, and answer overlap, containment,
 * distance and nearest-border queries against a DPoint. The router builds DRects from node bounds
 * and passes DRect.Empty for a link end that has no node.
 */
using System;
using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
    internal struct DRect
	{
		/// <summary>
		/// The default struct has all four edges at zero, so IsEmpty is true for it.
		/// </summary>
		public static DRect Empty = new DRect();

		public DRect(double l, double t, double r, double b)
		{
			Left = l;
			Top = t;
			Right = r;
			Bottom = b;
		}

		public DRect(Rect r)
		{
			Left = r.Left;
			Top = r.Top;
			Right = r.Right;
			Bottom = r.Bottom;
		}

		public double Left;
		public double Top;
		public double Right;
		public double Bottom;

		/// <summary>
		/// Only zero width or zero height counts as empty; an inverted rectangle with Right less
		/// than Left is not reported empty.
		/// </summary>
		public bool IsEmpty { get { return Left == Right || Top == Bottom; } }

		public override bool Equals(Object obj)
		{
			// Unboxes obj, so obj must be a DRect; equality is an exact comparison of all four
			// edges.
			return this == (DRect)obj;
		}

		public override int GetHashCode()
		{
			// The weighted edge sum is truncated to int; rectangles that are equal under == always
			// get the same hash.
			return (int)(17 * Left + 41 * Right + 29 * Top + 37 * Bottom);
		}

		public override String ToString()
		{
			return Left.ToString() + " " + Top.ToString() + " " + Right.ToString() + " " + Bottom.ToString();
		}

		public static bool operator ==(DRect r1, DRect r2)
		{
			return r1.Left == r2.Left && r1.Top == r2.Top && r1.Right == r2.Right && r1.Bottom == r2.Bottom;
		}

		public static bool operator !=(DRect r1, DRect r2)
		{
			return !(r1 == r2);
		}

		public bool IntersectsWith(DRect r)
		{
			// Touching edges do not count as overlap because OutsideOf uses >= and <=; for example
			// (0,0,10,10) and (10,0,20,10) do not intersect.
			return !OutsideOf(r) && !r.OutsideOf(this);
		}

		private bool OutsideOf(DRect r)
		{
			return (Left >= r.Right || Right <= r.Left || Top >= r.Bottom || Bottom <= r.Top);
		}

		public static DRect Intersect(DRect r1, DRect r2)
		{
			// Inputs that do not overlap give an inverted result; (0,0,5,5) with (10,10,20,20)
			// yields (10,10,5,5).
			return new DRect(
				Math.Max(r1.Left, r2.Left), Math.Max(r1.Top, r2.Top),
				Math.Min(r1.Right, r2.Right), Math.Min(r1.Bottom, r2.Bottom));
		}

		public static DRect Union(DRect r1, DRect r2)
		{
			// Union with DRect.Empty still takes in the origin: Union(Empty, (5,5,10,10)) gives
			// (0,0,10,10).
			return new DRect(
				Math.Min(r1.Left, r2.Left), Math.Min(r1.Top, r2.Top),
				Math.Max(r1.Right, r2.Right), Math.Max(r1.Bottom, r2.Bottom));
		}

		internal bool Contains(DPoint point)
		{
			// Edges are inclusive, so points on the border are contained.
			return (point.X >= Left && point.X <= Right &&
					point.Y >= Top && point.Y <= Bottom);
		}

		public Rect ToRectangleF()
		{
			// Values are narrowed to float before the Rect is built, so very large or fine
			// coordinates can lose precision.
			return new Rect((float)Left, (float)Top, (float)(Right - Left), (float)(Bottom - Top));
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
		/// Compares the top and bottom edges of rectangles.
		/// </summary>
		public static bool EqualV(DRect r1, DRect r2)
		{
			return r1.Top == r2.Top && r1.Bottom == r2.Bottom;
		}

		public static bool EqualH(DRect r1, DRect r2)
		{
			return r1.Left == r2.Left && r1.Right == r2.Right;
		}

		internal DPoint
		GetNearbyBorderPoint(DPoint point, out int dx, out int dy)
		{
			DPoint bp = point;
			double represent, min = double.MaxValue;
			dx = dy = 0;

			// Picks the edge nearest by single-axis distance and projects the point onto that
			// edge's line without clamping along it; a tie keeps the earlier edge because of the
			// strict <. For rect (0,0,100,50) and point (90,10), Right and Top both give 10, so
			// Right wins: (100,10) with dx=1, dy=0.
			represent = Math.Abs(Left - point.X);
			if (represent < min)
			{
				min = represent;
				dx = -1; dy = 0;
				bp = new DPoint(Left, point.Y);
			}

			represent = Math.Abs(Right - point.X);
			if (represent < min)
			{
				min = represent;
				dx = 1; dy = 0;
				bp = new DPoint(Right, point.Y);
			}

			represent = Math.Abs(Top - point.Y);
			if (represent < min)
			{
				min = represent;
				dx = 0; dy = -1;
				bp = new DPoint(point.X, Top);
			}

			represent = Math.Abs(Bottom - point.Y);
			if (represent < min)
			{
				min = represent;
				dx = 0; dy = 1;
				bp = new DPoint(point.X, Bottom);
			}

			return bp;
		}

		public double Distance(DPoint point)
		{
			// Returns zero inside, the distance to the nearer horizontal edge when the point lies
			// within the horizontal span, the distance to the nearer vertical edge when it lies
			// within the vertical span, and otherwise the straight-line distance to the nearest
			// corner; for (0,0,10,10) and (13,14) that is 5, measured to corner (10,10).
			if (Contains(point)) return 0;
			else if (Left <= point.X && point.X <= Right)
				return Math.Min(Math.Abs(point.Y - Top), Math.Abs(point.Y - Bottom));
			else if (Top <= point.Y && point.Y <= Bottom)
				return Math.Min(Math.Abs(point.X - Left), Math.Abs(point.X - Right));
			else if (point.X <= Left && point.Y <= Top) return point.Distance(Left, Top);
			else if (point.X >= Right && point.Y <= Top) return point.Distance(Right, Top);
			else if (point.X <= Left && point.Y >= Bottom) return point.Distance(Left, Bottom);
			else if (point.X >= Right && point.Y >= Bottom) return point.Distance(Right, Bottom);
			else return 0;
		}
	}

	internal struct DPoint
	{
		internal double X;
		internal double Y;

		public DPoint(double x, double y)
		{
			X = x;
			Y = y;
		}

		public DPoint(Point p)
		{
			X = p.X;
			Y = p.Y;
		}

		public Point ToPointF()
		{
			return new Point((float)X, (float)Y);
		}

		public override String ToString()
		{
			return X.ToString() + "," + Y.ToString();
		}

		internal double Distance(double x, double y)
		{
			double dx = X - x;
			double dy = Y - y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
	}
}
