/*
 * Rectangle tests and builders that allow a small tolerance. The containment checks accept a point
 * if it, or any of eight neighbours shifted by the tolerance, lies in the rectangle. Segment and
 * rectangle containment reduce to checking two points. The builders make normalized rectangles
 * from points, grow them, and compute area and center.
 */
using System;
using Microsoft.Maui.Graphics;

internal class RectGeometry
{
    public static bool ContainsPoint(Rect rect, Point point)
    {
        Point topLeft = new Point(point.X - GeometryConstants.Epsilon, point.Y - GeometryConstants.Epsilon);
        Point bottomRight = new Point(point.X + GeometryConstants.Epsilon, point.Y + GeometryConstants.Epsilon);
        Point left = new Point(point.X - GeometryConstants.Epsilon, point.Y);
        Point top = new Point(point.X, point.Y - GeometryConstants.Epsilon);
        Point right = new Point(point.X + GeometryConstants.Epsilon, point.Y);
        Point bottom = new Point(point.X, point.Y + GeometryConstants.Epsilon);
        Point topRight = new Point(point.X + GeometryConstants.Epsilon, point.Y - GeometryConstants.Epsilon);
        Point bottomLeft = new Point(point.X - GeometryConstants.Epsilon, point.Y + GeometryConstants.Epsilon);
        // A point up to Epsilon outside an edge or corner still counts, because one of its shifted
        // copies falls inside.
        if (rect.Contains(point) || rect.Contains(topLeft) || rect.Contains(bottomRight) || rect.Contains(left) || rect.Contains(top) || rect.Contains(right) || rect.Contains(bottom) || rect.Contains(topRight) || rect.Contains(bottomLeft))
        {
            return true;
        }
        return false;
    }

    public static bool ContainsPointWithin(Rect rect, Point point, double tolerance)
    {
        Point topLeft = new Point(point.X - tolerance, point.Y - tolerance);
        Point bottomRight = new Point(point.X + tolerance, point.Y + tolerance);
        Point left = new Point(point.X - tolerance, point.Y);
        Point top = new Point(point.X, point.Y - tolerance);
        Point right = new Point(point.X + tolerance, point.Y);
        Point bottom = new Point(point.X, point.Y + tolerance);
        Point topRight = new Point(point.X + tolerance, point.Y - tolerance);
        Point bottomLeft = new Point(point.X - tolerance, point.Y + tolerance);
        if (rect.Contains(point) || rect.Contains(topLeft) || rect.Contains(bottomRight) || rect.Contains(left) || rect.Contains(top) || rect.Contains(right) || rect.Contains(bottom) || rect.Contains(topRight) || rect.Contains(bottomLeft))
        {
            return true;
        }
        return false;
    }

    public static bool ContainsSegment(Rect rect, Point start, Point end)
    {
        // The rectangle is convex, so if both ends are inside, the whole segment is inside within
        // the tolerance.
        return RectGeometry.ContainsPoint(rect, start) && RectGeometry.ContainsPoint(rect, end);
    }

    public static bool ContainsRect(Rect outer, Rect inner)
    {
        // Only the top-left and bottom-right corners are tested, which is enough for an
        // axis-aligned inner rectangle.
        Point topLeft = new Point(inner.X, inner.Y);
        Point bottomRight = new Point(inner.Right, inner.Bottom);
        return RectGeometry.ContainsSegment(outer, topLeft, bottomRight);
    }

    public static Rect RectFromPoints(Point start, Point end)
    {
        // Width and height are at least Epsilon, so points sharing an X or a Y still give a
        // rectangle with area: (5,5) and (5,8) give width Epsilon and height 3.
        return new Rect(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Max(GeometryConstants.Epsilon, Math.Abs(start.X - end.X)), Math.Max(GeometryConstants.Epsilon, Math.Abs(start.Y - end.Y)));
    }

    public static Rect Inflate(Rect rect, double amount)
    {
        // Each side moves out by amount; a negative amount shrinks the rectangle.
        return new Rect(rect.X - amount, rect.Y - amount, rect.Width + 2 * amount, rect.Height + 2 * amount);
    }

    public static Rect RectAroundSegment(Point start, Point end, double margin)
    {
        // The margin comes off the left and top and is added to the size only once: (0,0) to
        // (10,0) with margin 2 gives X −2, Y −2, width 12 and height 2.
        return new Rect(Math.Min(end.X, start.X) - margin, Math.Min(end.Y, start.Y) - margin, Math.Abs(end.X - start.X) + margin, Math.Abs(end.Y - start.Y) + margin);
    }

    public static double Area(Rect rect)
    {
        return rect.Width * rect.Height;
    }

    public static Point Center(Rect rect)
    {
        // Uses the center of the rectangle that NormalizeRect returns, not of the raw input.
        Rect normalized = IxvoTran.Utilities.NormalizeRect(rect);
        return new Point(normalized.Left + normalized.Width / (double)2, normalized.Top + normalized.Height / (double)2);
    }
}
