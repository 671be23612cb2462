/*
 * Geometry helpers that let layout code be written once for both orientations by naming axes
 * instead of X and Y: when Horizontal, breadth (B) is X and length (L) is Y, otherwise they swap.
 * Near is the smaller coordinate of a side, far the larger. Link routes are kept as a PointList in
 * each link's Data, written by SetLinkPoints and read back by GetLinkPoints.
 */
using System.Windows;

namespace IxvoTran.Layout
{
	static class Tools
	{
		#region centers

		/// <summary>
		/// Midpoint of the far length edge: bottom-middle when Horizontal, right-middle otherwise.
		/// </summary>
		public static Point GetLFarCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Horizontal)
				return new Point(rect.X + rect.Width / 2, rect.Bottom);
			else
				return new Point(rect.Right, rect.Y + rect.Height / 2);
		}

		/// <summary>
		/// Midpoint of the near length edge: top-middle when Horizontal, left-middle otherwise.
		/// </summary>
		public static Point GetLNearCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Horizontal)
				return new Point(rect.X + rect.Width / 2, rect.Top);
			else
				return new Point(rect.Left, rect.Y + rect.Height / 2);
		}

		/// <summary>
		/// Midpoint of the near breadth edge: left-middle when Horizontal, top-middle otherwise.
		/// </summary>
		public static Point GetBNearCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Horizontal)
				return new Point(rect.Left, rect.Y + rect.Height / 2);
			else
				return new Point(rect.X + rect.Width / 2, rect.Top);
		}

		/// <summary>
		/// Midpoint of the far breadth edge: right-middle when Horizontal, bottom-middle otherwise.
		/// </summary>
		public static Point GetBFarCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Horizontal)
				return new Point(rect.Right, rect.Y + rect.Height / 2);
			else
				return new Point(rect.X + rect.Width / 2, rect.Bottom);
		}

		#endregion

		/// <summary>
		/// Rect is a value type, so the moved copy must be written back to Bounds; width and height
		/// stay as they were.
		/// </summary>
		public static void MoveNode(GraphNode node, double x, double y)
		{
			Rect rect = node.Bounds;
			rect.X = x;
			rect.Y = y;
			node.Bounds = rect;
		}

		public static void SetLinkPoints(GraphLink link, params Point[] points)
		{
			link.Data = new PointList(points);
		}

		/// <summary>
		/// When Data is unset, the route is seeded from the link's own points and cached, so edits
		/// to the returned list alter the stored route.
		/// </summary>
		public static PointList GetLinkPoints(GraphLink link)
		{
			if (link.Data != null)
				return link.Data as PointList;
			PointList pl = new PointList(link.Link.Points);
			link.Data = pl;
			return pl;
		}

		/// <summary>
		/// Swaps the X and Y offsets from origin, a reflection across the diagonal through it:
		/// point (5,2) about origin (1,1) gives (2,5).
		/// </summary>
		public static Point Mirror(Point point, Point origin)
		{
			return new Point(origin.X + point.Y - origin.Y, origin.Y + point.X - origin.X);
		}

		public static double GetBreadth(GraphNode node, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return node.Bounds.Width;
			return node.Bounds.Height;
		}

		public static double GetBCenter(GraphNode node, Orientation o)
		{
			return GetBCenter(node.Bounds, o);
		}

		/// <summary>
		/// Example: Horizontal, X=10, Width=40 gives 30.
		/// </summary>
		public static double GetBCenter(Rect rect, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return rect.X + rect.Width / 2;
			else
				return rect.Y + rect.Height / 2;
		}

		public static double GetLength(GraphNode node, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return node.Bounds.Height;
			return node.Bounds.Width;
		}

		public static double GetLCenter(GraphNode node, Orientation o)
		{
			return GetLCenter(node.Bounds, o);
		}

		public static double GetLCenter(Rect rect, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return rect.Y + rect.Height / 2;
			return rect.X + rect.Width / 2;
		}

		public static double GetBNear(GraphNode node, Orientation o)
		{
			return GetBNear(node.Bounds, o);
		}

		public static double GetBFar(GraphNode node, Orientation o)
		{
			return GetBFar(node.Bounds, o);
		}

		public static double GetLNear(GraphNode node, Orientation o)
		{
			return GetLNear(node.Bounds, o);
		}

		public static double GetLFar(GraphNode node, Orientation o)
		{
			return GetLFar(node.Bounds, o);
		}

		public static double GetBNear(Rect rect, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return rect.Left;
			return rect.Top;
		}

		public static double GetBFar(Rect rect, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return rect.Right;
			return rect.Bottom;
		}

		public static double GetLNear(Rect rect, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return rect.Top;
			return rect.Left;
		}

		public static double GetLFar(Rect rect, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return rect.Bottom;
			return rect.Right;
		}

		public static double GetB(Point point, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return point.X;
			return point.Y;
		}

		public static double GetL(Point point, Orientation o)
		{
			if (o == Orientation.Horizontal)
				return point.Y;
			return point.X;
		}
	}
}
