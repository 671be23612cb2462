using System;
using System.Collections;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

/// <summary>
/// Compares rectangles, item groups and nodes by the centers of their bounds, row by row.
/// </summary>
internal class RectOrderComparer : IComparer
{
    /// <summary>
    /// Specifies the order in which the rows are sorted.
    /// </summary>
    public enum RowSortDirection
    {
        /// <summary>
        /// Orders rows from bottom to top and the items in a row from left to right.
        /// </summary>
        Ascending,

        /// <summary>
        /// Orders rows from top to bottom and the items in a row from left to right.
        /// </summary>
        Descending,
    }

    RowSortDirection ComparisonOption;

    /// <summary>
    /// Constructs a new instance of the RectOrderComparer and sets the sort direction to Ascending.
    /// </summary>
    public RectOrderComparer()
    {
        this.ComparisonOption = RowSortDirection.Ascending;
    }

    /// <summary>
    /// Constructs a new instance of the RectOrderComparer and sets a custom sort direction.
    /// </summary>
    public RectOrderComparer(RowSortDirection option)
    {
        this.ComparisonOption = option;
    }

    /// <summary>
    /// Compares two items based on the centers of their bounds.
    /// </summary>
    public int Compare(object? a, object? b)
    {
        // if reference points to the same object return 0
        if (a == b)
            return 0;

        // null is less than anything
        if (a == null)
            return -1;

        // everything is greater than null, so is b
        if (b == null)
            return 1;

        // An item that is not a rectangle, group or node makes the result -1, whichever argument
        // it is.
        if (!(b is Microsoft.Maui.Graphics.Rect) && !(b is ItemGroup) && !(b is Microsoft.Maui.Graphics.Rect) && !(b is ITreeMapNode))
            return -1;

        if (!(a is Microsoft.Maui.Graphics.Rect) && !(a is ItemGroup) && !(a is Microsoft.Maui.Graphics.Rect) && !(a is ITreeMapNode))
            return -1;

        Microsoft.Maui.Graphics.Rect xb;
        if (b is ITreeMapNode)
            xb = (b as ITreeMapNode).Bounds;
        else if (b is ItemGroup)
            xb = (b as ItemGroup).Bounds;
        else if (b is Microsoft.Maui.Graphics.Rect)
            xb = (Microsoft.Maui.Graphics.Rect)b;
        else if (b is Microsoft.Maui.Graphics.Rect)
            xb = (Microsoft.Maui.Graphics.Rect)b;
        else
            xb = IxvoTran.Empty.Rect;

        Microsoft.Maui.Graphics.Rect xa;
        if (a is ITreeMapNode)
            xa = (a as ITreeMapNode).Bounds;
        else if (a is ItemGroup)
            xa = (a as ItemGroup).Bounds;
        else if (a is Microsoft.Maui.Graphics.Rect)
            xa = (Microsoft.Maui.Graphics.Rect)a;
        else if (a is Microsoft.Maui.Graphics.Rect)
            xa = (Microsoft.Maui.Graphics.Rect)a;
        else
            xa = IxvoTran.Empty.Rect;

        // Centres are rounded to two decimals so that items whose centres differ only in later
        // digits, such as 50.001 and 50.004, count as sharing a row.
        double x1 = Math.Round(RectGeometry.Center(xa).X, 2);
        double x2 = Math.Round(RectGeometry.Center(xb).X, 2);
        double y1 = Math.Round(RectGeometry.Center(xa).Y, 2);
        double y2 = Math.Round(RectGeometry.Center(xb).Y, 2);

        // do some math calculations on the locations and return the result
        if (this.ComparisonOption == RowSortDirection.Descending)
        {
            if (y1 == y2)
                return Comparer.Default.Compare(x1, x2);

            // The smaller Y sorts first, which puts the top row first.
            return Comparer.Default.Compare(y1, y2);
        }
        else // Ascending
        {
            if (y1 == y2)
                return Comparer.Default.Compare(x1, x2);

            // Y is compared in reverse here, so the larger Y sorts first. With Y growing
            // downwards, that puts the bottom row first.
            return Comparer.Default.Compare(y2, y1);
        }
    }
}

/// <summary>
/// Compares rectangles, item groups and nodes by the centers of their bounds, column by column.
/// </summary>
internal class RectColumnComparer : IComparer
{
    /// <summary>
    /// Specifies the order in which the columns are sorted.
    /// </summary>
    public enum ColumnSortDirection
    {
        /// <summary>
        /// Orders columns from left to right and the items in a column from top to bottom.
        /// </summary>
        Ascending,

        /// <summary>
        /// Orders columns from right to left and the items in a column from top to bottom.
        /// </summary>
        Descending,
    }

    ColumnSortDirection ComparisonOption;

    /// <summary>
    /// Constructs a new instance of the RectColumnComparer and sets the sort direction to Ascending.
    /// </summary>
    public RectColumnComparer()
    {
        this.ComparisonOption = ColumnSortDirection.Ascending;
    }

    /// <summary>
    /// Constructs a new instance of the RectColumnComparer and sets a custom sort direction.
    /// </summary>
    public RectColumnComparer(ColumnSortDirection option)
    {
        this.ComparisonOption = option;
    }

    /// <summary>
    /// Compares two items based on the centers of their bounds.
    /// </summary>
    public int Compare(object? a, object? b)
    {
        // if reference points to the same object return 0
        if (a == b)
            return 0;

        // null is less than anything
        if (a == null)
            return -1;

        // everything is greater than null, so is b
        if (b == null)
            return 1;

        // An item that is not a rectangle, group or node makes the result -1, whichever argument
        // it is.
        if (!(a is Microsoft.Maui.Graphics.Rect) && !(a is ItemGroup) && !(a is Microsoft.Maui.Graphics.Rect) && !(a is ITreeMapNode))
            return -1;

        if (!(b is Microsoft.Maui.Graphics.Rect) && !(b is ItemGroup) && !(b is Microsoft.Maui.Graphics.Rect) && !(b is ITreeMapNode))
            return -1;

        Microsoft.Maui.Graphics.Rect xa;
        if (a is ITreeMapNode)
            xa = (a as ITreeMapNode).Bounds;
        else if (a is ItemGroup)
            xa = (a as ItemGroup).Bounds;
        else if (a is Microsoft.Maui.Graphics.Rect)
            xa = (Microsoft.Maui.Graphics.Rect)a;
        else if (a is Microsoft.Maui.Graphics.Rect)
            xa = (Microsoft.Maui.Graphics.Rect)a;
        else
            xa = IxvoTran.Empty.Rect;

        Microsoft.Maui.Graphics.Rect xb;
        if (b is ITreeMapNode)
            xb = (b as ITreeMapNode).Bounds;
        else if (b is ItemGroup)
            xb = (b as ItemGroup).Bounds;
        else if (b is Microsoft.Maui.Graphics.Rect)
            xb = (Microsoft.Maui.Graphics.Rect)b;
        else if (b is Microsoft.Maui.Graphics.Rect)
            xb = (Microsoft.Maui.Graphics.Rect)b;
        else
            xb = IxvoTran.Empty.Rect;

        double x1 = Math.Round(RectGeometry.Center(xa).X, 2);
        double x2 = Math.Round(RectGeometry.Center(xb).X, 2);
        double y1 = Math.Round(RectGeometry.Center(xa).Y, 2);
        double y2 = Math.Round(RectGeometry.Center(xb).Y, 2);

        // do some math calculations on the locations and return the result
        if (this.ComparisonOption == ColumnSortDirection.Ascending)
        {
            if (x1 == x2)
                return Comparer.Default.Compare(y1, y2);

            return Comparer.Default.Compare(x1, x2);
        }
        else // Descending
        {
            // In the descending direction, columns match on X centres truncated to whole numbers.
            // Centres of 10.2 and 10.9 therefore share a column and are ordered by Y. The
            // ascending branch compares the rounded values exactly.
            if ((int)x1 == (int)x2)
                return Comparer.Default.Compare(y1, y2);

            return Comparer.Default.Compare(x2, x1);
        }
    }
}

/// <summary>
/// Provides a set of utility functions for routing connections between nodes.
/// </summary>
internal class ConnectionRouting
{
    /// <summary>
    /// Returns the position of a node relative to another one.
    /// </summary>
    public static Microsoft.Maui.Graphics.Point EdgeMidpoint(string quadrant, Microsoft.Maui.Graphics.Rect second, Microsoft.Maui.Graphics.Rect first)
    {
        // The point lies on a side of second and lines up with the centre of first. Any quadrant
        // other than Right, Left or Down is treated as Top.
        if (quadrant == "Right")
            return new Microsoft.Maui.Graphics.Point(second.Right, first.Y + first.Height / 2);
        if (quadrant == "Left")
            return new Microsoft.Maui.Graphics.Point(second.Left, first.Y + first.Height / 2);
        if (quadrant == "Down")
            return new Microsoft.Maui.Graphics.Point(first.X + first.Width / 2, second.Bottom);
        return new Microsoft.Maui.Graphics.Point(first.X + first.Width / 2, second.Top);
    }

    /// <summary>
    /// Returns the projection of a node on another one.
    /// </summary>
    public static Microsoft.Maui.Graphics.Point IntersectedEdgeMidpoint(string quadrant, Microsoft.Maui.Graphics.Rect second, Microsoft.Maui.Graphics.Rect first)
    {
        Microsoft.Maui.Graphics.Rect common = first;
        // Only the part of first that overlaps second is used, so the point stays on the shared
        // span. With no overlap, second is used instead. For example, first (0,0,10,10) and second
        // (5,20,10,10) going Down gives (10,30).
        common = common.Intersect(second);
        // The fallback applies only when both sizes are zero. Rectangles that just touch along an
        // edge keep the zero-height or zero-width strip.
        if (common.Height == 0 && common.Width == 0)
            common = second;

        if (quadrant == "Right")
            return new Microsoft.Maui.Graphics.Point(second.Right, common.Y + common.Height / 2);
        if (quadrant == "Left")
            return new Microsoft.Maui.Graphics.Point(second.Left, common.Y + common.Height / 2);
        if (quadrant == "Down")
            return new Microsoft.Maui.Graphics.Point(common.X + common.Width / 2, second.Bottom);
        return new Microsoft.Maui.Graphics.Point(common.X + common.Width / 2, second.Top);
    }

    /// <summary>
    /// Returns the projection of a node on another one by taking into account several links
    /// that start from the same side.
    /// </summary>
    public static Microsoft.Maui.Graphics.Point DistributedEdgePoint(string quadrant, Microsoft.Maui.Graphics.Rect second, Microsoft.Maui.Graphics.Rect first, int index, int linkCount)
    {
        Microsoft.Maui.Graphics.Rect common;
        // The spread is laid along whichever rectangle has the shorter span on the axis parallel
        // to the side.
        if ((quadrant == "Right") || (quadrant == "Left"))
        {
            if (first.Height < second.Height)
            {
                common = first;
            }
            else
            {
                common = second;
            }
        }
        else
        {
            if (first.Width < second.Width)
            {
                common = first;
            }
            else
            {
                common = second;
            }
        }

        // Points split the span into linkCount + 1 equal gaps. For Y 100, height 40 and linkCount
        // 3, indexes 0, 1 and 2 give Y 110, 120 and 130. An index from 0 to linkCount - 1 keeps
        // the point strictly inside the span.
        if (quadrant == "Right")
            return new Microsoft.Maui.Graphics.Point(second.Right, common.Y + (index + 1) * common.Height / (linkCount + 1));
        if (quadrant == "Left")
            return new Microsoft.Maui.Graphics.Point(second.Left, common.Y + (index + 1) * common.Height / (linkCount + 1));
        if (quadrant == "Down")
            return new Microsoft.Maui.Graphics.Point(common.X + (index + 1) * common.Width / (linkCount + 1), second.Bottom);
        return new Microsoft.Maui.Graphics.Point(common.X + (index + 1) * common.Width / (linkCount + 1), second.Top);
    }

    /// <summary>
    /// Returns the key of the node's area list that contains a rectangle.
    /// </summary>
    public static object? FindOwnerKey(ITreeMapNode node, Microsoft.Maui.Graphics.Rect rect, object? initial)
    {
        // A key given by the caller is returned unchanged unless it is null or AllSpaces. Only
        // those two cases trigger the search.
        if (initial != null && initial.ToString() != "AllSpaces")
            return initial;

        object? name = null;

        foreach (DictionaryEntry de in node.data)
        {
            if (de.Value is ArrayList)
            {
                ArrayList list = (ArrayList)de.Value!;
                // Bookkeeping lists are skipped, so a rectangle is only reported under another
                // key. The first match in hashtable enumeration order wins. The result is null
                // when no list holds the rectangle.
                if (de.Key.ToString() != "AllSpaces" &&
                    de.Key.ToString() != "InitialAllSpaces" &&
                    de.Key.ToString() != "InitialDown" &&
                    de.Key.ToString() != "InitialLeft" &&
                    de.Key.ToString() != "InitialRight" &&
                    de.Key.ToString() != "InitialTop")
                {
                    if (list.Contains(rect))
                    {
                        name = de.Key;
                        break;
                    }
                }
            }
        }

        return name;
    }

    /// <summary>
    /// Adds a value to the list stored under a key in a hashtable.
    /// </summary>
    public static Hashtable AddToMultiMap(Hashtable ht, object key, object val)
    {
        ArrayList al = new ArrayList();

        // An existing list is appended in place, and duplicate values are kept. A value already
        // stored under the key must be an ArrayList, or the cast throws.
        if (ht.Contains(key))
        {
            al = (ArrayList)ht[key]!;
            al.Add(val);
            ht[key] = al;
        }
        else
        {
            al.Add(val);
            ht.Add(key, al);
        }

        return ht;
    }

    /// <summary>
    /// Builds the route of a link from the sides given by a path.
    /// </summary>
    public static bool TryBuildRoute(bool external, Pair path, IConnectorLink space, Microsoft.Maui.Graphics.Rect srcRect, Microsoft.Maui.Graphics.Rect dstRect)
    {
        // calculate start of the path
        string src = path.FirstObject.ToString()!;
        string dst = path.SecondObject.ToString()!;
        Microsoft.Maui.Graphics.Point t;
        // External links keep their current end points. Only internal links get new end points
        // computed on the node sides.
        if (external)
            t = space.Points[0];
        else
            t = IntersectedEdgeMidpoint(src, space.Origin.Bounds, srcRect);
        Microsoft.Maui.Graphics.Point s;
        // calculate the end of the path
        if (external)
            s = space.Points[space.Points.Count - 1];
        else
            s = IntersectedEdgeMidpoint(dst, space.Destination.Bounds, dstRect);

        // For a loop whose two ends coincide, the ends are pushed apart by a quarter of the node
        // size. For example, a width of 80 moves t 20 left and s 20 right, then each is clamped to
        // its bound.
        if (space.Origin == space.Destination && t == s)
        {
            // Shortest path found has first and last points in the same node - arcs.
            if (src == "Top" || src == "Down")
            {
                double horArc = space.Origin.Bounds.Width / 4;
                double leftBound = Math.Max(space.Origin.Bounds.Left, srcRect.Left);
                double rightBound = Math.Max(space.Origin.Bounds.Right, dstRect.Right);
                t.X -= horArc;
                if (t.X < leftBound)
                    t.X = leftBound;
                s.X += horArc;
                if (s.X > rightBound)
                    s.X = rightBound;
            }
            else
            {
                double vertArc = space.Origin.Bounds.Height / 4;
                double topBound = Math.Max(space.Origin.Bounds.Top, srcRect.Top);
                double bottomBound = Math.Max(space.Origin.Bounds.Bottom, dstRect.Bottom);
                t.Y -= vertArc;
                if (t.Y < topBound)
                    t.Y = topBound;
                s.Y += vertArc;
                if (s.Y > bottomBound)
                    s.Y = bottomBound;
            }
        }

        // Create the empty rectangle from the source and destination points of the path.
        Microsoft.Maui.Graphics.Rect spaceBounds = srcRect;
        // spaceBounds is the overlap of the source and destination rectangles. It supplies the
        // inner points and decides which corner r is used.
        spaceBounds = spaceBounds.Intersect(dstRect);
        Microsoft.Maui.Graphics.Rect emptyRect = IxvoTran.Empty.Rect;
        if (srcRect == dstRect)
        {
            // emptyRect exists only when the source and destination rectangles are equal.
            emptyRect = RectGeometry.RectAroundSegment(t, s, GeometryConstants.Epsilon);

            // If the rectangle around t and s is only Epsilon thick, it is dropped. The inner
            // points then fall back to the centre of spaceBounds.
            if (emptyRect.Width == GeometryConstants.Epsilon || emptyRect.Height == GeometryConstants.Epsilon)
            {
                emptyRect = IxvoTran.Empty.Rect;
            }
        }

        Microsoft.Maui.Graphics.Point srcSideCenter, srcInnerPoint, dstSideCenter, dstInnerPoint;

        // Find the center of the source side
        if (src == "Top" || src == "Down")
        {
            srcSideCenter = new Microsoft.Maui.Graphics.Point(t.X, srcRect.Y + srcRect.Height / 2);
            if (emptyRect.IsEmpty)
                srcInnerPoint = new Microsoft.Maui.Graphics.Point(t.X, spaceBounds.Y + spaceBounds.Height / 2);
            else
                srcInnerPoint = new Microsoft.Maui.Graphics.Point(t.X, emptyRect.Y + emptyRect.Height / 2);
        }
        else if (src == "Left" || src == "Right")
        {
            srcSideCenter = new Microsoft.Maui.Graphics.Point(srcRect.X + srcRect.Width / 2, t.Y);
            if (emptyRect.IsEmpty)
                srcInnerPoint = new Microsoft.Maui.Graphics.Point(spaceBounds.X + spaceBounds.Width / 2, t.Y);
            else
                srcInnerPoint = new Microsoft.Maui.Graphics.Point(emptyRect.X + emptyRect.Width / 2, t.Y);
        }
        else
        {
            // An unrecognised side name returns false before the route is touched.
            return false;
        }

        // Find the center of the destination side
        if (dst == "Top" || dst == "Down")
        {
            dstSideCenter = new Microsoft.Maui.Graphics.Point(s.X, dstRect.Y + dstRect.Height / 2);
            if (emptyRect.IsEmpty)
                dstInnerPoint = new Microsoft.Maui.Graphics.Point(s.X, spaceBounds.Y + spaceBounds.Height / 2);
            else
                dstInnerPoint = new Microsoft.Maui.Graphics.Point(s.X, emptyRect.Y + emptyRect.Height / 2);
        }
        else if (dst == "Left" || dst == "Right")
        {
            dstSideCenter = new Microsoft.Maui.Graphics.Point(dstRect.X + dstRect.Width / 2, s.Y);
            if (emptyRect.IsEmpty)
                dstInnerPoint = new Microsoft.Maui.Graphics.Point(spaceBounds.X + spaceBounds.Width / 2, s.Y);
            else
                dstInnerPoint = new Microsoft.Maui.Graphics.Point(emptyRect.X + emptyRect.Width / 2, s.Y);
        }
        else
        {
            // An unrecognised side name returns false before the route is touched.
            return false;
        }

        Microsoft.Maui.Graphics.Point q;
        // For a loop, the candidate that differs from t is taken, so the first segment never has
        // zero length.
        if (space.Origin == space.Destination)
        {
            if (srcSideCenter == t)
                q = srcInnerPoint;
            else
                q = srcSideCenter;
        }
        else
        {
            Microsoft.Maui.Graphics.Rect tRect = RectGeometry.RectFromPoints(t, srcSideCenter);
            Microsoft.Maui.Graphics.Rect sRect = RectGeometry.RectFromPoints(t, srcInnerPoint);

            // Otherwise the candidate whose box with t has the smaller area is chosen. On a tie,
            // the inner point wins.
            if (RectGeometry.Area(tRect) < RectGeometry.Area(sRect))
                q = srcSideCenter;
            else
                q = srcInnerPoint;
        }

        Microsoft.Maui.Graphics.Point p;
        if (space.Origin == space.Destination)
        {
            if (dstSideCenter == s)
                p = dstInnerPoint;
            else
                p = dstSideCenter;
        }
        else
        {
            Microsoft.Maui.Graphics.Rect srcRect2 = RectGeometry.RectFromPoints(dstSideCenter, s);
            Microsoft.Maui.Graphics.Rect dstRect2 = RectGeometry.RectFromPoints(dstInnerPoint, s);
            // This uses the same area rule as the source end, measured against s. On a tie, the
            // inner point wins.
            if (RectGeometry.Area(srcRect2) < RectGeometry.Area(dstRect2))
                p = dstSideCenter;
            else
                p = dstInnerPoint;
        }

        // Corner r joins q and p with X from q and Y from p. If that corner lies outside
        // spaceBounds, the opposite corner is taken without a further check.
        Microsoft.Maui.Graphics.Point r = new Microsoft.Maui.Graphics.Point((q).X, (p).Y);
        if (!spaceBounds.Contains(r))
            r = new Microsoft.Maui.Graphics.Point((p).X, (q).Y);

        // The route always has five points in this order: start, source bend, corner, destination
        // bend, end.
        ArrayList skeletonPath =
        [
            t,
            q,
            r,
            p,
            s,
        ];

        // The route is set only on this path, so a true result always means the link was updated.
        space.SetRoute(skeletonPath);
        return true;
    }
}
