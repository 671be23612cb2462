/*
 * Orientation-aware geometry helpers for NodeLayout rectangles, points and link point lists. With
 * Orientation2.Horizontal the "side" axis is X and the "perpendicular" axis is Y; any other value
 * swaps them, so one call site serves both layout directions. The node helpers delegate to the
 * matching Rect helpers on node.Bounds, and link point lists are cached on the AnnealingLink.
 */
using System.Windows;
using IxvoTran.Layout;

internal static class NodeGeometry
{
	/// <summary>
	/// Horizontal returns the bottom edge's midpoint, otherwise the right edge's: bounds
	/// (0,0,40,20) give (20,20) or (40,10).
	/// </summary>
	public static Point GetBottomRightAnchor(NodeLayout node, Orientation2 direction)
	{
		Rect bounds = node.Bounds;
		if (direction == Orientation2.Horizontal)
		{
			return new Point(bounds.X + bounds.Width / 2.0, bounds.Bottom);
		}
		return new Point(bounds.Right, bounds.Y + bounds.Height / 2.0);
	}

	/// <summary>
	/// Horizontal gives the top edge's midpoint, otherwise the left edge's.
	/// </summary>
	public static Point GetTopLeftAnchor(NodeLayout node, Orientation2 direction)
	{
		Rect bounds = node.Bounds;
		if (direction == Orientation2.Horizontal)
		{
			return new Point(bounds.X + bounds.Width / 2.0, bounds.Top);
		}
		return new Point(bounds.Left, bounds.Y + bounds.Height / 2.0);
	}

	/// <summary>
	/// Axes are swapped relative to GetTopLeftAnchor: Horizontal yields the left edge's midpoint,
	/// otherwise the top edge's.
	/// </summary>
	public static Point GetLeftTopAnchor(NodeLayout node, Orientation2 direction)
	{
		Rect bounds = node.Bounds;
		if (direction == Orientation2.Horizontal)
		{
			return new Point(bounds.Left, bounds.Y + bounds.Height / 2.0);
		}
		return new Point(bounds.X + bounds.Width / 2.0, bounds.Top);
	}

	public static Point GetRightBottomAnchor(NodeLayout node, Orientation2 direction)
	{
		Rect bounds = node.Bounds;
		if (direction == Orientation2.Horizontal)
		{
			return new Point(bounds.Right, bounds.Y + bounds.Height / 2.0);
		}
		return new Point(bounds.X + bounds.Width / 2.0, bounds.Bottom);
	}

	/// <summary>
	/// Keeps width and height; Rect is a value type, so the changed copy is written back.
	/// </summary>
	public static void SetNodePosition(NodeLayout node, double x, double y)
	{
		Rect bounds = node.Bounds;
		bounds.X = x;
		bounds.Y = y;
		node.Bounds = bounds;
	}

	public static void SetLinkPoints(AnnealingLink link, params Point[] points)
	{
		link.CachedPoints = new PointList(points);
	}

	/// <summary>
	/// Builds the list from link.Link.Points on first call and caches it; later calls return the
	/// cached list even if the link's points change, until SetLinkPoints replaces it.
	/// </summary>
	public static PointList GetLinkPoints(AnnealingLink link)
	{
		if (link.CachedPoints != null)
		{
			return link.CachedPoints as PointList;
		}
		PointList pointList = new PointList(link.Link.Points);
		link.CachedPoints = pointList;
		return pointList;
	}

	/// <summary>
	/// Mirrors the point across the 45-degree diagonal through offset by swapping its distances
	/// from it: offset (10,10), point (15,30) gives (30,15). Applying it twice restores the point.
	/// </summary>
	public static Point ReflectPoint(Point point, Point offset)
	{
		return new Point(offset.X + point.Y - offset.Y, offset.Y + point.X - offset.X);
	}

	/// <summary>
	/// Length along the side axis, Width for Horizontal and Height otherwise;
	/// GetPerpendicularLength is the reverse.
	/// </summary>
	public static double GetSideLength(NodeLayout node, Orientation2 typeOfLevels)
	{
		if (typeOfLevels != Orientation2.Horizontal)
		{
			return node.Bounds.Height;
		}
		return node.Bounds.Width;
	}

	public static double GetSideCenter(NodeLayout node, Orientation2 layoutType)
	{
		return GetRectSideCenter(node.Bounds, layoutType);
	}

	public static double GetRectSideCenter(Rect rectangle, Orientation2 layoutType)
	{
		if (layoutType == Orientation2.Horizontal)
		{
			return rectangle.X + rectangle.Width / 2.0;
		}
		return rectangle.Y + rectangle.Height / 2.0;
	}

	public static double GetPerpendicularLength(NodeLayout node, Orientation2 typeOfLevels)
	{
		if (typeOfLevels != Orientation2.Horizontal)
		{
			return node.Bounds.Width;
		}
		return node.Bounds.Height;
	}

	/// <summary>
	/// For Horizontal this is the vertical centre, so it pairs with GetSideCenter on the other
	/// axis.
	/// </summary>
	public static double GetPerpendicularCenter(NodeLayout node, Orientation2 typeOfSublevels)
	{
		return GetRectPerpendicularCenter(node.Bounds, typeOfSublevels);
	}

	public static double GetRectPerpendicularCenter(Rect rectangle, Orientation2 typeOfSublevels)
	{
		if (typeOfSublevels == Orientation2.Horizontal)
		{
			return rectangle.Y + rectangle.Height / 2.0;
		}
		return rectangle.X + rectangle.Width / 2.0;
	}

	public static double GetSideStart(NodeLayout node, Orientation2 typeOfLayout)
	{
		return GetRectSideStart(node.Bounds, typeOfLayout);
	}

	public static double GetSideEnd(NodeLayout node, Orientation2 typeOfLayout)
	{
		return GetRectSideEnd(node.Bounds, typeOfLayout);
	}

	public static double GetPerpendicularStart(NodeLayout node, Orientation2 typeOfLayout)
	{
		return GetRectPerpendicularStart(node.Bounds, typeOfLayout);
	}

	public static double GetPerpendicularEnd(NodeLayout node, Orientation2 typeOfLayout)
	{
		return GetRectPerpendicularEnd(node.Bounds, typeOfLayout);
	}

	/// <summary>
	/// Side start and end are Left/Right for Horizontal and Top/Bottom otherwise; the perpendicular
	/// versions below swap these.
	/// </summary>
	public static double GetRectSideStart(Rect rectangle, Orientation2 layoutType)
	{
		if (layoutType == Orientation2.Horizontal)
		{
			return rectangle.Left;
		}
		return rectangle.Top;
	}

	public static double GetRectSideEnd(Rect rectangle, Orientation2 layoutType)
	{
		if (layoutType == Orientation2.Horizontal)
		{
			return rectangle.Right;
		}
		return rectangle.Bottom;
	}

	public static double GetRectPerpendicularStart(Rect rectangle, Orientation2 layoutType)
	{
		if (layoutType == Orientation2.Horizontal)
		{
			return rectangle.Top;
		}
		return rectangle.Left;
	}

	public static double GetRectPerpendicularEnd(Rect rectangle, Orientation2 layoutType)
	{
		if (layoutType == Orientation2.Horizontal)
		{
			return rectangle.Bottom;
		}
		return rectangle.Right;
	}

	/// <summary>
	/// Picks X for Horizontal and Y otherwise; GetPointPerpendicularCoordinate returns the other
	/// one.
	/// </summary>
	public static double GetPointSideCoordinate(Point point, Orientation2 typeOfLayout)
	{
		if (typeOfLayout == Orientation2.Horizontal)
		{
			return point.X;
		}
		return point.Y;
	}

	public static double GetPointPerpendicularCoordinate(Point point, Orientation2 typeOfLayout)
	{
		if (typeOfLayout == Orientation2.Horizontal)
		{
			return point.Y;
		}
		return point.X;
	}
}
