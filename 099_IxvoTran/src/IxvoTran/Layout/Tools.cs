namespace IxvoTran.Layout
{
	using System.Collections.Generic;
	using Windows.Foundation;

	/// <summary>
	/// Contains various utility methods.
	/// </summary>
	internal static class Tools
	{
		/// <summary>
		/// Returns the exit point of a node for the specified layout orientation.
		/// </summary>
		public static Point GetExitPoint(GraphNode node, Orientation orient)
		{
			// Vertical flow exits from the bottom-centre of the node; horizontal flow exits from
			// the right-centre.
			Rect bounds = node.Bounds;
			if (orient == Orientation.Vertical)
				return new Point(bounds.X + bounds.Width / 2, bounds.Bottom);
			else
				return new Point(bounds.Right, bounds.Y + bounds.Height / 2);
		}

		/// <summary>
		/// Returns the relative entry point of a node for the specified layout orientation.
		/// </summary>
		public static Point GetTopEntryPoint(GraphNode node, Orientation orient)
		{
			Rect bounds = node.Bounds;
			if (orient == Orientation.Vertical)
				return new Point(bounds.X + bounds.Width / 2, bounds.Top);
			else
				return new Point(bounds.Left, bounds.Y + bounds.Height / 2);
		}

		/// <summary>
		/// Returns the relative entry point of a node for the specified layout orientation.
		/// </summary>
		public static Point GetBottomEntryPoint(GraphNode node, Orientation orient)
		{
			// This swaps the pattern of the other entry helpers: vertical flow gives the
			// left-centre point and horizontal flow the top-centre point.
			Rect bounds = node.Bounds;
			if (orient == Orientation.Vertical)
				return new Point(bounds.Left, bounds.Y + bounds.Height / 2);
			else
				return new Point(bounds.X + bounds.Width / 2, bounds.Top);
		}

		/// <summary>
		/// Returns the relative entry point of a node for the specified layout orientation.
		/// </summary>
		public static Point GetRightEntryPoint(GraphNode node, Orientation orient)
		{
			// Vertical flow gives the right-centre point; horizontal flow gives the bottom-centre
			// point.
			Rect bounds = node.Bounds;
			if (orient == Orientation.Vertical)
				return new Point(bounds.Right, bounds.Y + bounds.Height / 2);
			else
				return new Point(bounds.X + bounds.Width / 2, bounds.Bottom);
		}

		/// <summary>
		/// Sets the position of a node.
		/// </summary>
		public static void SetPosition(GraphNode node, double x, double y)
		{
			// Rect is a struct, so the copy is changed and then written back; setting X on
			// node.Bounds directly would change only a temporary copy.
			Rect b = node.Bounds;
			b.X = x;
			b.Y = y;
			node.Bounds = b;
		}

		/// <summary>
		/// Converts an array of points into a list of points.
		/// </summary>
		public static void ConvertPointArray(GraphLink link, params Point[] points)
		{
			link.Points = new List<Point>(points);
		}

		/// <summary>
		/// Creates or returns the existing list of points of a link.
		/// </summary>
		public static List<Point> ConvertPointList(GraphLink link)
		{
			// Reuses the list when Points already holds a List<Point>, so edits made by the caller
			// persist on the link; otherwise the list is seeded once from the underlying link's
			// points.
			List<Point> list = link.Points as List<Point>;

			if (list == null)
			{
				list = new List<Point>(link.Link.Points);
				link.Points = list;
			}

			return list;
		}

		/// <summary>
		/// Reflects points with respect to the diagonal.
		/// </summary>
		public static Point ReflectPoint(Point point, Point origin)
		{
			// Swaps the offsets from origin. For example, point (5,2) about origin (1,1) becomes
			// (2,5).
			return new Point(origin.X + point.Y - origin.Y, origin.Y + point.X - origin.X);
		}

		/// <summary>
		/// Gets the size of the node along the specified layout dimension.
		/// </summary>
		public static double GetHorSize(GraphNode node, Orientation orient)
		{
			// "Hor" is the axis across the flow: width for vertical flow, height for horizontal
			// flow.
			if (orient == Orientation.Vertical)
				return node.Bounds.Width;
			else
				return node.Bounds.Height;
		}

		/// <summary>
		/// Gets the center of the node along the specified layout dimension.
		/// </summary>
		public static double GetHorCenter(GraphNode node, Orientation orient)
		{
			return GetHorCenter(node.Bounds, orient);
		}

		/// <summary>
		/// Gets the center of the rectangle along the specified layout dimension.
		/// </summary>
		public static double GetHorCenter(Rect r, Orientation orient)
		{
			if (orient == Orientation.Vertical)
				return r.X + r.Width / 2;
			else
				return r.Y + r.Height / 2;
		}

		/// <summary>
		/// Gets the size of the node along the orthogonal layout dimension.
		/// </summary>
		public static double GetDepthSize(GraphNode node, Orientation orient)
		{
			// Depth is the axis along the flow, the opposite of GetHorSize.
			if (orient == Orientation.Vertical)
				return node.Bounds.Height;
			else
				return node.Bounds.Width;
		}

		/// <summary>
		/// Gets the center of the node along the orthogonal layout dimension.
		/// </summary>
		public static double GetDepthCenter(GraphNode node, Orientation orient)
		{
			return GetDepthCenter(node.Bounds, orient);
		}

		/// <summary>
		/// Gets the center of the rectangle along the orthogonal layout dimension.
		/// </summary>
		public static double GetDepthCenter(Rect r, Orientation orient)
		{
			if (orient == Orientation.Vertical)
				return r.Y + r.Height / 2;
			else
				return r.X + r.Width / 2;
		}

		/// <summary>
		/// Returns the left boundary of a node.
		/// </summary>
		public static double GetNodeLeft(GraphNode node, Orientation orient)
		{
			return GetNodeLeft(node.Bounds, orient);
		}

		/// <summary>
		/// Gets the right boundary of a node.
		/// </summary>
		public static double GetNodeRight(GraphNode node, Orientation orient)
		{
			return GetNodeRight(node.Bounds, orient);
		}

		/// <summary>
		/// Gets the top boundary of a node.
		/// </summary>
		public static double GetNodeTop(GraphNode node, Orientation orient)
		{
			return GetNodeTop(node.Bounds, orient);
		}

		/// <summary>
		/// Gets the bottom boundary of a node.
		/// </summary>
		public static double GetNodeBottom(GraphNode node, Orientation orient)
		{
			return GetNodeBottom(node.Bounds, orient);
		}

		/// <summary>
		/// Retrieves the left boundary of a rectangle.
		/// </summary>
		public static double GetNodeLeft(Rect rect, Orientation orient)
		{
			// In horizontal flow the left and right of the layout map onto the top and bottom of
			// the rectangle, and its top and bottom map onto left and right.
			if (orient == Orientation.Vertical)
				return rect.Left;
			else
				return rect.Top;
		}

		/// <summary>
		/// Retrieves the right boundary of a rectangle.
		/// </summary>
		public static double GetNodeRight(Rect rect, Orientation orient)
		{
			if (orient == Orientation.Vertical)
				return rect.Right;
			else
				return rect.Bottom;
		}

		/// <summary>
		/// Retrieves the top boundary of a rectangle.
		/// </summary>
		public static double GetNodeTop(Rect rect, Orientation orient)
		{
			if (orient == Orientation.Vertical)
				return rect.Top;
			else
				return rect.Left;
		}

		/// <summary>
		/// Retrieves the bottom boundary of a rectangle.
		/// </summary>
		public static double GetNodeBottom(Rect rect, Orientation orient)
		{
			if (orient == Orientation.Vertical)
				return rect.Bottom;
			else
				return rect.Right;
		}

		/// <summary>
		/// Returns horizontal coordinate of a point that depends on layout orientation.
		/// </summary>
		public static double GetHorCoord(Point p, Orientation orient)
		{
			if (orient == Orientation.Vertical)
				return p.X;
			else
				return p.Y;
		}

		/// <summary>
		/// Returns depth coordinate of a point that depends on layout orientation.
		/// </summary>
		public static double GetDepthCoord(Point p, Orientation orient)
		{
			if (orient == Orientation.Vertical)
				return p.Y;
			else
				return p.X;
		}
	}
}
