/*
 * Provides orientation-aware geometry helpers for layouts, so one algorithm can run in either
 * direction. For Vertical, the L helpers read the Y axis and the B helpers read X; Horizontal
 * swaps them. Near means the smaller coordinate and Far the larger. The class also moves nodes by
 * their top-left corner and keeps each link's working point list in link.Data.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	internal static class Tools
	{
		/// <summary>
		/// Vertical gives the bottom-middle point; Horizontal gives the right-middle one.
		/// </summary>
		public static Point GetLFarCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Vertical)
				return new Point(rect.X + rect.Width / 2,
					rect.Bottom);
			else return new Point(rect.Right,
				rect.Y + rect.Height / 2);
		}

		public static Point GetLNearCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Vertical)
				return new Point(rect.X + rect.Width / 2,
					rect.Top);
			else return new Point(rect.Left,
				rect.Y + rect.Height / 2);
		}

		/// <summary>
		/// Vertical gives the left-middle point; Horizontal gives the top-middle one.
		/// </summary>
		public static Point GetBNearCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Vertical)
				return new Point(rect.Left,
					rect.Y + rect.Height / 2);
			else return new Point(rect.X + rect.Width / 2,
				rect.Top);
		}

		public static Point GetBFarCenter(GraphNode node, Orientation o)
		{
			Rect rect = node.Bounds;
			if (o == Orientation.Vertical)
				return new Point(rect.Right,
					rect.Y + rect.Height / 2);
			else return new Point(rect.X + rect.Width / 2,
				rect.Bottom);
		}

		public static void MoveNode(GraphNode node, double x, double y)
		{
			// Rect is a value type, so the changed copy must be assigned back; the width and
			// height stay as they were.
			Rect rect = node.Bounds;
			rect.X = x;
			rect.Y = y;
			node.Bounds = rect;
		}

		public static void SetLinkPoints(GraphLink link, params Point[] points)
		{
			link.Data = new List<Point>(points);
		}

		public static List<Point> GetLinkPoints(GraphLink link)
		{
			// The first call copies link.Link.Points into link.Data, and later calls return that
			// same cached list, so edits to it persist; SetLinkPoints replaces the cache.
			if (link.Data != null)
				return link.Data as List<Point>;

			List<Point> result = new List<Point>(link.Link.Points);
			link.Data = result;
			return result;
		}

		public static Point Mirror(Point point, Point origin)
		{
			// Swaps the point's offsets from origin, reflecting it across the diagonal through
			// origin: point (5,2) with origin (1,1) has offsets (4,1) and maps to (2,5).
			return new Point(origin.X + point.Y - origin.Y,
 				origin.Y + point.X - origin.X);
		}

		/// <summary>
		/// Horizontal returns the width and Vertical the height; GetLength below returns the other
		/// dimension.
		/// </summary>
		public static double GetBreadth(GraphNode node, Orientation o)
		{
			return o == Orientation.Horizontal ?
				node.Bounds.Width :
				node.Bounds.Height;
		}

		public static double GetBCenter(GraphNode node, Orientation o)
		{
			return GetBCenter(node.Bounds, o);
		}

		public static double GetBCenter(Rect rect, Orientation o)
		{
			if (o == Orientation.Vertical)
				return rect.X + rect.Width / 2;
			else return rect.Y + rect.Height / 2;
		}

		public static double GetLength(GraphNode node, Orientation o)
		{
			return o == Orientation.Horizontal ?
				node.Bounds.Height :
				node.Bounds.Width;
		}

		public static double GetLCenter(GraphNode node, Orientation o)
		{
			return GetLCenter(node.Bounds, o);
		}

		public static double GetLCenter(Rect rect, Orientation o)
		{
			if (o == Orientation.Vertical)
				return rect.Y + rect.Height / 2;
			else return rect.X + rect.Width / 2;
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

		/// <summary>
		/// The Rect overloads hold the axis choice; the GraphNode overloads above pass node.Bounds
		/// to them.
		/// </summary>
		public static double GetBNear(Rect rect, Orientation o)
		{
			if (o == Orientation.Vertical)
				return rect.Left;
			return rect.Top;
		}

		public static double GetBFar(Rect rect, Orientation o)
		{
			if (o == Orientation.Vertical)
				return rect.Right;
			return rect.Bottom;
		}

		public static double GetLNear(Rect rect, Orientation o)
		{
			if (o == Orientation.Vertical)
				return rect.Top;
			return rect.Left;
		}

		public static double GetLFar(Rect rect, Orientation o)
		{
			if (o == Orientation.Vertical)
				return rect.Bottom;
			return rect.Right;
		}

		public static double GetB(Point point, Orientation o)
		{
			if (o == Orientation.Vertical)
				return point.X;
			return point.Y;
		}

		public static double GetL(Point point, Orientation o)
		{
			if (o == Orientation.Vertical)
				return point.Y;
			return point.X;
		}

	}

}
