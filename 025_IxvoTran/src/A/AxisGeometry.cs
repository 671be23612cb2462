using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace A
{
	/// <summary>
	/// Converts bounds, points and sizes between screen axes and layout axes. When orientation is
	/// YV.I, X is the sibling axis and Y the level axis; otherwise they swap.
	/// </summary>
	internal static class AxisGeometry
	{
		/// <summary>
		/// Returns the midpoint of the side where links leave toward the next level: the bottom for
		/// YV.I, otherwise the right.
		/// </summary>
		public static Point O(IL source, YV orientation)
		{
			Rect rc = source.Bounds;

			if (orientation == YV.I)
				return new Point(rc.X + rc.Width / 2, rc.Bottom);
			else
				return new Point(rc.Right, rc.Y + rc.Height / 2);
		}

		/// <summary>
		/// Returns the midpoint of the side where links enter from the previous level: the top for
		/// YV.I, otherwise the left.
		/// </summary>
		public static Point I(IL item, YV orientation)
		{
			Rect rc = item.Bounds;

			if (orientation == YV.I)
				return new Point(rc.X + rc.Width / 2, rc.Top);
			else
				return new Point(rc.Left, rc.Y + rc.Height / 2);
		}

		public static Point V(IL item, YV orientation)
		{
			Rect rc = item.Bounds;

			if (orientation == YV.I)
				return new Point(rc.Left, rc.Y + rc.Height / 2);
			else
				return new Point(rc.X + rc.Width / 2, rc.Top);
		}

		public static Point J(IL item, YV orientation)
		{
			Rect rc = item.Bounds;

			if (orientation == YV.I)
				return new Point(rc.Right, rc.Y + rc.Height / 2);
			else
				return new Point(rc.X + rc.Width / 2, rc.Bottom);
		}

		public static void K(IL item, double x, double y)
		{
			Rect rc = item.Bounds;
			// Rect is a struct, so the changed copy must be written back to Bounds.
			rc.X = x; rc.Y = y;
			item.Bounds = rc;
		}

		public static void P(RL link, params Point[] points)
		{
			link.W = new GH(points);
		}

		/// <summary>
		/// Builds the chain from the link's current points only once and caches it in W; later
		/// calls return the cached chain.
		/// </summary>
		public static GH W(RL link)
		{
			if (link.W != null)
				return link.W as GH;

			GH chain = new GH(link.Link.Points);
			link.W = chain;
			return chain;
		}

		/// <summary>
		/// Mirrors point across the diagonal through relativeTo. For example (5,2) about (1,1)
		/// becomes (2,5).
		/// </summary>
		public static Point U(Point point, Point relativeTo)
		{
			return new Point(relativeTo.X + point.Y - relativeTo.Y,
				relativeTo.Y + point.X - relativeTo.X);
		}

		/// <summary>
		/// Extent across the level for YV.I; the pairing flips for the other orientation.
		/// </summary>
		public static double BO(IL source, YV linkOrientation)
		{
			return linkOrientation != YV.I ? source.Bounds.Height :
				source.Bounds.Width;
		}

		public static double OO(IL item, YV orientation)
		{
			return OO(item.Bounds, orientation);
		}

		public static double OO(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.X + bounds.Width / 2 :
				bounds.Y + bounds.Height / 2;
		}

		public static double XO(IL source, YV linkOrientation)
		{
			return linkOrientation != YV.I ? source.Bounds.Width :
				source.Bounds.Height;
		}

		public static double IO(IL item, YV orientation)
		{
			return IO(item.Bounds, orientation);
		}

		public static double IO(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Y + bounds.Height / 2 :
				bounds.X + bounds.Width / 2;
		}

		public static double RO(IL item, YV orientation)
		{
			return RO(item.Bounds, orientation);
		}

		public static double FO(IL item, YV orientation)
		{
			return FO(item.Bounds, orientation);
		}

		public static double AO(IL item, YV orientation)
		{
			return AO(item.Bounds, orientation);
		}

		public static double VO(IL item, YV orientation)
		{
			return VO(item.Bounds, orientation);
		}

		/// <summary>
		/// RO/FO give the near and far edges along the sibling axis; AO/VO give them along the
		/// level axis.
		/// </summary>
		public static double RO(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Left : bounds.Top;
		}

		public static double FO(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Right : bounds.Bottom;
		}

		public static double AO(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Top : bounds.Left;
		}

		public static double VO(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Bottom : bounds.Right;
		}

		public static double QO(Point point, YV orientation)
		{
			return orientation == YV.I ? point.X : point.Y;
		}

		public static double EO(Point point, YV orientation)
		{
			return orientation == YV.I ? point.Y : point.X;
		}
	}
}
