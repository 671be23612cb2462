/*
 * Maps layout geometry onto a single RouteMode switch so the same layout code can serve both
 * orientations. Each helper checks for RouteMode.Vertical and treats every other mode as the
 * swapped case. An edge's route is kept as a PointList in the edge's Tag and is built lazily from
 * the link's points on first request. Bounds are read and written back as whole RectangleF values.
 */
using System.Drawing;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
internal static class NodeAnchors
{
    /// <summary>
    /// For bounds at (0,0) sized 40 by 20, Vertical gives the bottom-edge midpoint (20,20) and any
    /// other mode gives the right-edge midpoint (40,10).
    /// </summary>
    public static PointF BottomOrRightAnchor(LayoutVertex node, RouteMode mode)
    {
        RectangleF bounds = node.Bounds;
        if (mode == RouteMode.Vertical)
            return new PointF(bounds.X + bounds.Width / 2.0F, bounds.Bottom);
        else
            return new PointF(bounds.Right, bounds.Y + bounds.Height / 2.0F);
    }

    public static PointF TopOrLeftAnchor(LayoutVertex node, RouteMode mode)
    {
        RectangleF bounds = node.Bounds;
        if (mode == RouteMode.Vertical)
            return new PointF(bounds.X + bounds.Width / 2.0F, bounds.Top);
        else
            return new PointF(bounds.Left, bounds.Y + bounds.Height / 2.0F);
    }

    /// <summary>
    /// The side pairing is the reverse of TopOrLeftAnchor: this returns the left-edge midpoint in
    /// Vertical mode and the top-edge midpoint otherwise.
    /// </summary>
    public static PointF LeftOrTopAnchor(LayoutVertex node, RouteMode mode)
    {
        RectangleF bounds = node.Bounds;
        if (mode == RouteMode.Vertical)
            return new PointF(bounds.Left, bounds.Y + bounds.Height / 2.0F);
        else
            return new PointF(bounds.X + bounds.Width / 2.0F, bounds.Top);
    }

    public static PointF RightOrBottomAnchor(LayoutVertex node, RouteMode mode)
    {
        RectangleF bounds = node.Bounds;
        if (mode == RouteMode.Vertical)
            return new PointF(bounds.Right, bounds.Y + bounds.Height / 2.0F);
        else
            return new PointF(bounds.X + bounds.Width / 2.0F, bounds.Bottom);
    }

    /// <summary>
    /// RectangleF is a struct, so the changed copy must be assigned back to Bounds; assigning
    /// node.Bounds.X directly would not compile.
    /// </summary>
    public static void SetLocation(LayoutVertex node, float x, float y)
    {
        RectangleF bounds = node.Bounds;
        bounds.X = x;
        bounds.Y = y;
        node.Bounds = bounds;
    }

    public static void SetPoints(LayoutEdge edge, params PointF[] points)
    {
        // Replaces any route already cached in Tag, and GetPoints then returns this list as it is.
        edge.Tag = new PointList((System.Collections.ICollection) points);
    }

    public static PointList GetPoints(LayoutEdge edge)
    {
        // A Tag holding something other than a PointList yields null here rather than a new list.
        if (edge.Tag != null)
            return edge.Tag as PointList;
        // On the first call, this builds a PointList from the link's points and caches it in Tag,
        // so later calls return the same object.
        PointList points = new PointList((System.Collections.ICollection) edge.Link.Points);
        edge.Tag = points;
        return points;
    }

    /// <summary>
    /// Swaps the X and Y offsets from origin, which mirrors the point across the 45-degree line
    /// through origin; with origin (10,10), the point (15,12) becomes (12,15).
    /// </summary>
    public static PointF ReflectAcrossDiagonal(PointF point, PointF origin)
    {
        return new PointF(origin.X + point.Y - origin.Y, origin.Y + point.X - origin.X);
    }

    /// <summary>
    /// Returns width in Vertical mode and height otherwise, which is the axis that
    /// NodeCenterCoordinate, RectLeftOrTop and PointAlongAxis also use. GetOppositeExtent returns
    /// the other dimension.
    /// </summary>
    public static float GetSideExtent(LayoutVertex node, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return node.Bounds.Width;
        else
            return node.Bounds.Height;
    }

    public static float NodeCenterCoordinate(LayoutVertex node, RouteMode mode)
    {
        return RectCenterCoordinate(node.Bounds, mode);
    }

    public static float RectCenterCoordinate(RectangleF rect, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return rect.X + rect.Width / 2.0F;
        else
            return rect.Y + rect.Height / 2.0F;
    }

    public static float GetOppositeExtent(LayoutVertex node, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return node.Bounds.Height;
        else
            return node.Bounds.Width;
    }

    /// <summary>
    /// Uses Y in Vertical mode, the same axis as GetOppositeExtent, RectTopOrLeft and
    /// PointAcrossAxis.
    /// </summary>
    public static float NodeCenterOrthogonal(LayoutVertex node, RouteMode mode)
    {
        return RectCenterOrthogonal(node.Bounds, mode);
    }

    public static float RectCenterOrthogonal(RectangleF rect, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return rect.Y + rect.Height / 2.0F;
        else
            return rect.X + rect.Width / 2.0F;
    }

    public static float NodeLeftOrTop(LayoutVertex node, RouteMode mode)
    {
        return RectLeftOrTop(node.Bounds, mode);
    }

    public static float NodeRightOrBottom(LayoutVertex node, RouteMode mode)
    {
        return RectRightOrBottom(node.Bounds, mode);
    }

    public static float NodeTopOrLeft(LayoutVertex node, RouteMode mode)
    {
        return RectTopOrLeft(node.Bounds, mode);
    }

    public static float NodeBottomOrRight(LayoutVertex node, RouteMode mode)
    {
        return RectBottomOrRight(node.Bounds, mode);
    }

    public static float RectLeftOrTop(RectangleF rect, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return rect.Left;
        else
            return rect.Top;
    }

    public static float RectRightOrBottom(RectangleF rect, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return rect.Right;
        else
            return rect.Bottom;
    }

    public static float RectTopOrLeft(RectangleF rect, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return rect.Top;
        else
            return rect.Left;
    }

    public static float RectBottomOrRight(RectangleF rect, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return rect.Bottom;
        else
            return rect.Right;
    }

    public static float PointAlongAxis(PointF point, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return point.X;
        else
            return point.Y;
    }

    public static float PointAcrossAxis(PointF point, RouteMode mode)
    {
        if (mode == RouteMode.Vertical)
            return point.Y;
        else
            return point.X;
    }
}
