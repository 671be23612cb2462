using System.Collections;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

/// <summary>
/// Provides auxillary methods performing repetive mathematical calculations on
/// <see cref="Rect"/> and <see cref="Point"/> structures.
/// </summary>
/// <remarks>
/// You can use this class when you need to perform calculations on <see cref="Rect"/>
/// and <see cref="Point"/> structures that can be applied to layering layouts working both
/// in horizontal and vertical orientation.
/// </remarks>
static class RectAnchors
{
	/// <summary>
	/// Calculates outlet point for a node placed on a specific layer.
	/// </summary>
	/// <param name="location">Node to compute the outlet for.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The outlet point of the node.
	/// </returns>
	public static Point BottomOrRightAnchor(NodeBox location, FlowDirection layering)
	{
		// With Forward layering the outlet is the bottom-center of the bounds, otherwise the
		// right-middle; for bounds (10, 20, 40, 30) that gives (30, 50) or (50, 35).
		Rect bounds = location.Bounds;
		if (layering == FlowDirection.Forward)
			return new Point(
				bounds.X + bounds.Width / 2, bounds.Bottom);
		else
			return new Point(
				bounds.Right, bounds.Y + bounds.Height / 2);
	}

	/// <summary>
	/// Calculates inlet point for a node placed on a specific layer.
	/// </summary>
	/// <param name="location">Node to compute the inlet for.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The inlet point of the node.
	/// </returns>
	public static Point TopOrLeftAnchor(NodeBox location, FlowDirection layering)
	{
		// Mirror of the outlet: top-center for Forward, left-middle otherwise, so a link leaving
		// one layer meets the next layer on the facing side.
		Rect bounds = location.Bounds;
		if (layering == FlowDirection.Forward)
			return new Point(
				bounds.X + bounds.Width / 2, bounds.Top);
		else
			return new Point(
				bounds.Left, bounds.Y + bounds.Height / 2);
	}

	/// <summary>
	/// Side anchor across the layering: left-middle for Forward, top-center otherwise, the reverse
	/// pairing of the inlet.
	/// </summary>
	public static Point LeftOrTopAnchor(NodeBox location, FlowDirection layering)
	{
		Rect bounds = location.Bounds;
		if (layering == FlowDirection.Forward)
			return new Point(
				bounds.Left, bounds.Y + bounds.Height / 2);
		else
			return new Point(
				bounds.X + bounds.Width / 2, bounds.Top);
	}

	/// <summary>
	/// Side anchor across the layering: right-middle for Forward, bottom-center otherwise.
	/// </summary>
	public static Point RightOrBottomAnchor(NodeBox location, FlowDirection layering)
	{
		Rect bounds = location.Bounds;
		if (layering == FlowDirection.Forward)
			return new Point(
				bounds.Right, bounds.Y + bounds.Height / 2);
		else
			return new Point(
				bounds.X + bounds.Width / 2, bounds.Bottom);
	}

	public static void SetRectPosition(NodeBox location, double x, double y)
	{
		// Rect is a struct, so the copy is edited and written back; assigning X or Y on
		// location.Bounds directly would change only a temporary.
		Rect rc = location.Bounds;
		rc.X = x;
		rc.Y = y;
		location.Bounds = rc;
	}

	public static void SetPoints(BoxEdge edge, params Point[] points)
	{
		// The route is kept in the edge's Tag, so any other use of Tag on the same edge would
		// overwrite it.
		edge.Tag = new IxvoTran.Layout.PointList((ICollection)points);
	}

	public static IxvoTran.Layout.PointList GetOrCreatePoints(BoxEdge edge)
	{
		// A Tag that is set but is not a PointList yields null here rather than a new list.
		if (edge.Tag != null)
			return edge.Tag as IxvoTran.Layout.PointList;

		// The first call copies the edge's own points into the Tag; later calls return that same
		// list, so edits accumulate on it.
		IxvoTran.Layout.PointList points = new IxvoTran.Layout.PointList((ICollection)edge.Edge.Points);
		edge.Tag = points;
		return points;
	}

	/// <summary>
	/// Reflects the specified point about the diagonal passing through
	/// the specified center.
	/// </summary>
	/// <param name="p">Point to reflect.</param>
	/// <param name="rotationCenter">Center of the reflection.</param>
	public static Point ReflectPoint(Point p, Point rotationCenter)
	{
		// Swaps the offsets from the center, mirroring about the line y - cy = x - cx; with center
		// (10, 10), point (15, 12) becomes (12, 15).
		return new Point(
			rotationCenter.X + p.Y - rotationCenter.Y,
			rotationCenter.Y + p.X - rotationCenter.X);
	}

	/// <summary>
	/// Returns the width or the hieght of the specified node according to
	/// the orientation of the layout.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The width or the height of the specified node according to
	/// the orientation of the layout.
	/// </returns>
	public static double GetExtentAlong(NodeBox location, FlowDirection layering)
	{
		// Forward layers run horizontally, so the extent along a layer is the width; any other
		// direction uses the height.
		if (layering == FlowDirection.Forward)
			return location.Bounds.Width;
		else
			return location.Bounds.Height;
	}

	/// <summary>
	/// Returns the coordinate of the specified node that represents the
	/// center of the node in the layer to which it belongs.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified node that represents the
	/// center of the node in the layer to which it belongs.
	/// </returns>
	public static double GetCenterAlong(NodeBox location, FlowDirection layering)
	{
		// The center along the layer is an X for Forward and a Y otherwise.
		return GetRectCenterAlong(location.Bounds, layering);
	}

	/// <summary>
	/// Returns the coordinate of the specified rectangle that represents the
	/// center of the rectangle.
	/// </summary>
	/// <param name="r">Rectangle whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified rectangle that represents the
	/// center of the rectangle in the layer to which it belongs.
	/// </returns>
	public static double GetRectCenterAlong(Rect r, FlowDirection layering)
	{
		// For r = (10, 20, 40, 30) this is 30 with Forward and 35 otherwise.
		if (layering == FlowDirection.Forward)
			return r.X + r.Width / 2;
		else
			return r.Y + r.Height / 2;
	}

	/// <summary>
	/// Returns the extent of the specified node across the layer.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The extent of the specified node across the layer.
	/// </returns>
	public static double GetExtentAcross(NodeBox location, FlowDirection layering)
	{
		// Across the layer is the opposite axis of GetExtentAlong: height for Forward, width
		// otherwise.
		if (layering == FlowDirection.Forward)
			return location.Bounds.Height;
		else
			return location.Bounds.Width;
	}

	/// <summary>
	/// Returns the coordinate of the specified node that represents the
	/// start position of the node in the layer to which it belongs.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified node that represents the
	/// start position of the node in the layer to which it belongs.
	/// </returns>
	public static double GetStartEdge(NodeBox location, FlowDirection layering)
	{
		return GetRectStartEdge(location.Bounds, layering);
	}

	/// <summary>
	/// Returns the coordinate of the specified rectangle that represents the start
	/// position of the rectangle.
	/// </summary>
	/// <param name="r">Rectangle whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified rectangle that represents its
	/// start position in the layer to which it belongs.
	/// </returns>
	public static double GetRectStartEdge(Rect r, FlowDirection layering)
	{
		// Every non-Forward value takes the vertical branch, not only one particular direction.
		if (layering == FlowDirection.Forward)
			return r.Left;
		else
			return r.Top;
	}

	/// <summary>
	/// Returns the coordinate of the specified node that represents the
	/// end position of the node in the layer to which it belongs.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified node that represents the
	/// end position of the node in the layer to which it belongs.
	/// </returns>
	public static double GetEndEdge(NodeBox location, FlowDirection layering)
	{
		return GetRectEndEdge(location.Bounds, layering);
	}

	/// <summary>
	/// Returns the coordinate of the specified rectangle that represents the end
	/// position of the rectangle.
	/// </summary>
	/// <param name="r">Rectangle whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified rectangle that represents its
	/// end position in the layer to which it belongs.
	/// </returns>
	public static double GetRectEndEdge(Rect r, FlowDirection layering)
	{
		// Paired with GetRectStartEdge, so the end minus the start equals GetExtentAlong.
		if (layering == FlowDirection.Forward)
			return r.Right;
		else
			return r.Bottom;
	}

	/// <summary>
	/// Returns the coordinate of the specified node that represents the
	/// center of the node according to the layering.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified node that represents the
	/// center of the node according to the layering.
	/// </returns>
	public static double GetCenterAcross(NodeBox location, FlowDirection layering)
	{
		return GetRectCenterAcross(location.Bounds, layering);
	}

	/// <summary>
	/// Returns the coordinate of the specified rectangle that represents the center
	/// of the rectangle according to the layering.
	/// </summary>
	/// <param name="r">Rectangle whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified rectangle that represents its
	/// center according to the layering.
	/// </returns>
	public static double GetRectCenterAcross(Rect r, FlowDirection layering)
	{
		// Opposite axis of GetRectCenterAlong; for r = (10, 20, 40, 30) this is 35 with Forward
		// and 30 otherwise.
		if (layering == FlowDirection.Forward)
			return r.Y + r.Height / 2;
		else
			return r.X + r.Width / 2;
	}

	/// <summary>
	/// Returns the coordinate of the specified node that represents the
	/// start position of the node according to the layering.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified node that represents the
	/// start position of the node according to the layering.
	/// </returns>
	public static double GetAcrossStartEdge(NodeBox location, FlowDirection layering)
	{
		return GetRectAcrossStartEdge(location.Bounds, layering);
	}

	/// <summary>
	/// Returns the coordinate of the specified rectangle that represents the
	/// start position of the rectangle according to the layering.
	/// </summary>
	/// <param name="r">Rectangle whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified rectangle that represents its
	/// start position according to the layering.
	/// </returns>
	public static double GetRectAcrossStartEdge(Rect r, FlowDirection layering)
	{
		// Paired with GetRectAcrossEndEdge, so the difference equals GetExtentAcross.
		if (layering == FlowDirection.Forward)
			return r.Top;
		else
			return r.Left;
	}

	/// <summary>
	/// Returns the coordinate of the specified node that represents the
	/// end position of the node according to the layering.
	/// </summary>
	/// <param name="location">Node whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified node that represents the
	/// end position of the node according to the layering.
	/// </returns>
	public static double GetAcrossEndEdge(NodeBox location, FlowDirection layering)
	{
		return GetRectAcrossEndEdge(location.Bounds, layering);
	}

	/// <summary>
	/// Returns the coordinate of the specified rectangle that represents the
	/// end position of the rectangle according to the layering.
	/// </summary>
	/// <param name="r">Rectangle whoose properties are to be obtained.</param>
	/// <param name="layering">Value indicating the orientation of the layout.</param>
	/// <returns>
	/// The coordinate of the specified rectangle that represents its
	/// end position according to the layering.
	/// </returns>
	public static double GetRectAcrossEndEdge(Rect r, FlowDirection layering)
	{
		if (layering == FlowDirection.Forward)
			return r.Bottom;
		else
			return r.Right;
	}

	/// <summary>
	/// Point counterpart of GetRectCenterAlong: X for Forward, Y otherwise.
	/// </summary>
	public static double GetPointAlong(Point p, FlowDirection layering) {
		if (layering == FlowDirection.Forward)
			return p.X;
		else
			return p.Y;
	}

	/// <summary>
	/// Point counterpart of GetRectCenterAcross: Y for Forward, X otherwise.
	/// </summary>
	public static double GetPointAcross(Point p, FlowDirection layering) {
		if (layering == FlowDirection.Forward)
			return p.Y;
		else
			return p.X;
	}
}
