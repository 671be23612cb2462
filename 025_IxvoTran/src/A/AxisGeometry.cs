/*
 * Maps tree-layout geometry onto item bounds for either link orientation, so layout code can work
 * in abstract sibling and level axes instead of X and Y. Under YV.I the level axis is vertical and
 * siblings spread along X; any other orientation swaps the two axes. Link routes are written as a
 * GH point chain held in the link's W slot, which GetPointChain builds from the link's own points
 * on first use and then reuses.
 */
using IxvoTran.Diagramming.Wpf;
using System.Windows;

namespace A
{
	internal static class AxisGeometry
	{
		/// <summary>
		/// Under YV.I the exit is the bottom-center of the bounds, otherwise the right-middle;
		/// bounds at (10,20) sized 40x30 give (30,50) under YV.I and (50,35) otherwise.
		/// </summary>
		public static Point GetExitPoint(IL source, YV orientation)
		{
			Rect rc = source.Bounds;

			if (orientation == YV.I)
				return new Point(rc.X + rc.Width / 2, rc.Bottom);
			else
				return new Point(rc.Right, rc.Y + rc.Height / 2);
		}

		/// <summary>
		/// Mirrors GetExitPoint: top-center under YV.I, left-middle otherwise, so a link runs from
		/// a parent's exit to a child's entry.
		/// </summary>
		public static Point GetEntryPoint(IL item, YV orientation)
		{
			Rect rc = item.Bounds;

			if (orientation == YV.I)
				return new Point(rc.X + rc.Width / 2, rc.Top);
			else
				return new Point(rc.Left, rc.Y + rc.Height / 2);
		}

		/// <summary>
		/// The edge facing the preceding sibling: left-middle under YV.I, top-center otherwise;
		/// GetSiblingFarPoint gives the opposite edge.
		/// </summary>
		public static Point GetSiblingNearPoint(IL item, YV orientation)
		{
			Rect rc = item.Bounds;

			if (orientation == YV.I)
				return new Point(rc.Left, rc.Y + rc.Height / 2);
			else
				return new Point(rc.X + rc.Width / 2, rc.Top);
		}

		public static Point GetSiblingFarPoint(IL item, YV orientation)
		{
			Rect rc = item.Bounds;

			if (orientation == YV.I)
				return new Point(rc.Right, rc.Y + rc.Height / 2);
			else
				return new Point(rc.X + rc.Width / 2, rc.Bottom);
		}

		/// <summary>
		/// Rect is a struct, so the edited copy must be written back to Bounds or the move is lost;
		/// the size is kept.
		/// </summary>
		public static void SetLocation(IL item, double x, double y)
		{
			Rect rc = item.Bounds;
			rc.X = x; rc.Y = y;
			item.Bounds = rc;
		}

		public static void SetPoints(RL link, params Point[] points)
		{
			link.W = new GH(points);
		}

		/// <summary>
		/// Returns the chain already stored in W when there is one; otherwise it builds one from
		/// the link's current points and stores it, so later calls edit that same chain.
		/// </summary>
		public static GH GetPointChain(RL link)
		{
			if (link.W != null)
				return link.W as GH;

			GH chain = new GH(link.Link.Points);
			link.W = chain;
			return chain;
		}

		/// <summary>
		/// Swaps the X and Y offsets from relativeTo; point (5,2) relative to (1,1) becomes (2,5).
		/// </summary>
		public static Point MirrorAcrossDiagonal(Point point, Point relativeTo)
		{
			return new Point(relativeTo.X + point.Y - relativeTo.Y,
				relativeTo.Y + point.X - relativeTo.X);
		}

		/// <summary>
		/// Breadth is the extent along the sibling axis: width under YV.I, height otherwise.
		/// GetDepth returns the other extent.
		/// </summary>
		public static double GetBreadth(IL source, YV linkOrientation)
		{
			return linkOrientation != YV.I ? source.Bounds.Height :
				source.Bounds.Width;
		}

		public static double GetSiblingCenter(IL item, YV orientation)
		{
			return GetSiblingCenter(item.Bounds, orientation);
		}

		public static double GetSiblingCenter(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.X + bounds.Width / 2 :
				bounds.Y + bounds.Height / 2;
		}

		public static double GetDepth(IL source, YV linkOrientation)
		{
			return linkOrientation != YV.I ? source.Bounds.Width :
				source.Bounds.Height;
		}

		public static double GetLevelCenter(IL item, YV orientation)
		{
			return GetLevelCenter(item.Bounds, orientation);
		}

		public static double GetLevelCenter(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Y + bounds.Height / 2 :
				bounds.X + bounds.Width / 2;
		}

		public static double GetSiblingNear(IL item, YV orientation)
		{
			return GetSiblingNear(item.Bounds, orientation);
		}

		public static double GetSiblingFar(IL item, YV orientation)
		{
			return GetSiblingFar(item.Bounds, orientation);
		}

		public static double GetLevelNear(IL item, YV orientation)
		{
			return GetLevelNear(item.Bounds, orientation);
		}

		public static double GetLevelFar(IL item, YV orientation)
		{
			return GetLevelFar(item.Bounds, orientation);
		}

		/// <summary>
		/// GetSiblingNear/GetSiblingFar give the near and far edges along the sibling axis;
		/// GetLevelNear/GetLevelFar give them along the level axis.
		/// </summary>
		public static double GetSiblingNear(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Left : bounds.Top;
		}

		public static double GetSiblingFar(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Right : bounds.Bottom;
		}

		public static double GetLevelNear(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Top : bounds.Left;
		}

		public static double GetLevelFar(Rect bounds, YV orientation)
		{
			return orientation == YV.I ? bounds.Bottom : bounds.Right;
		}

		/// <summary>
		/// Picks X as the sibling coordinate under YV.I and Y otherwise; GetLevelCoordinate takes
		/// the remaining one.
		/// </summary>
		public static double GetSiblingCoordinate(Point point, YV orientation)
		{
			return orientation == YV.I ? point.X : point.Y;
		}

		public static double GetLevelCoordinate(Point point, YV orientation)
		{
			return orientation == YV.I ? point.Y : point.X;
		}
	}
}
