/*
 * Holds static helpers for axis-aligned WPF Rects: containment tests that accept points just
 * outside an edge, rectangles built from two corner points, inflation, area, center and
 * approximate equality. The small tolerance comes from Tolerance.Epsilon (0.01).
 */
using System;
using System.Windows;


internal class RectGeometry {
    #region IntersectsWith

    // True if the rectangle contains the point or any of the eight points around it
    public static bool RectContainsPoint(Rect container, Point center) {
        // Because Rect.Contains includes the edges, a point up to 0.01 outside on each axis still
        // counts; for example, in (0,0,10,10) the point (10.005,5) passes through point3 at
        // (9.995,5).
        Point point1 = new Point(center.X - Tolerance.Epsilon, center.Y - Tolerance.Epsilon);
        Point point2 = new Point(center.X + Tolerance.Epsilon, center.Y + Tolerance.Epsilon);
        Point point3 = new Point(center.X - Tolerance.Epsilon, center.Y);
        Point point4 = new Point(center.X, center.Y - Tolerance.Epsilon);
        Point point5 = new Point(center.X + Tolerance.Epsilon, center.Y);
        Point point6 = new Point(center.X, center.Y + Tolerance.Epsilon);
        Point point7 = new Point(center.X + Tolerance.Epsilon, center.Y - Tolerance.Epsilon);
        Point point8 = new Point(center.X - Tolerance.Epsilon, center.Y + Tolerance.Epsilon);

        if (container.Contains(center) || container.Contains(point1) ||
            container.Contains(point2) || container.Contains(point3) ||
            container.Contains(point4) || container.Contains(point5) ||
            container.Contains(point6) || container.Contains(point7) ||
            container.Contains(point8))
            return true;

        return false;
    }

    public static bool RectContainsPointWithMargin(Rect container, Point center, double Distance) {
        // Same test as RectContainsPoint, but with a margin set by the caller; a Distance of 0
        // reduces it to plain Contains.
        Point Point1 = new Point(center.X - Distance, center.Y - Distance);
        Point Point2 = new Point(center.X + Distance, center.Y + Distance);
        Point Point3 = new Point(center.X - Distance, center.Y);
        Point Point4 = new Point(center.X, center.Y - Distance);
        Point Point5 = new Point(center.X + Distance, center.Y);
        Point Point6 = new Point(center.X, center.Y + Distance);
        Point Point7 = new Point(center.X + Distance, center.Y - Distance);
        Point Point8 = new Point(center.X - Distance, center.Y + Distance);

        if (container.Contains(center) || container.Contains(Point1) ||
            container.Contains(Point2) || container.Contains(Point3) ||
            container.Contains(Point4) || container.Contains(Point5) ||
            container.Contains(Point6) || container.Contains(Point7) ||
            container.Contains(Point8))
            return true;

        return false;
    }

    public static bool RectContainsBothPoints(Rect container, Point start, Point end) {
        return RectContainsPoint(container, start) && RectContainsPoint(container, end);
    }

    public static bool RectContainsRect(Rect container, Rect rect) {
        // Only the top-left and bottom-right corners are tested; for axis-aligned rectangles, that
        // covers the whole rect, with the same 0.01 slack.
        Point topLeft = new Point(rect.X, rect.Y);
        Point bottomRight = new Point(rect.Right, rect.Bottom);
        return RectContainsBothPoints(container, topLeft, bottomRight);
    }
    #endregion


    #region Dimensions

    public static Rect RectFromPoints(Point start, Point end) {
        // Each side is at least Epsilon, so two equal points give a 0.01×0.01 rect rather than an
        // empty one; for example, (5,5) and (5,8) give (5,5,0.01,3).
        return new Rect(
            Math.Min(start.X, end.X),
            Math.Min(start.Y, end.Y),
            Math.Max(Tolerance.Epsilon, Math.Abs(start.X - end.X)),
            Math.Max(Tolerance.Epsilon, Math.Abs(start.Y - end.Y))
            );
    }

    public static Rect InflateRect(Rect r, double amount) {
        // Each side moves out by amount; a negative amount larger than half a side makes width or
        // height negative, and the Rect constructor throws.
        return new Rect(r.X - amount, r.Y - amount, r.Width + 2 * amount, r.Height + 2 * amount);
    }

    public static Rect RectFromPointsWithMargin(Point start, Point end, double Inicutiendo) {
        return new Rect(
            Math.Min(end.X, start.X) - Inicutiendo,
            Math.Min(end.Y, start.Y) - Inicutiendo,
            Math.Abs(end.X - start.X) + Inicutiendo,
            Math.Abs(end.Y - start.Y) + Inicutiendo);
    }

    public static double Area(Rect rect) {
        return rect.Width * rect.Height;
    }

    public static Point GetCenter(Rect rect) {
        Rect r = IxvoTran.Utilities.CloneRect(rect);
        return new Point(
            r.Left + r.Width / 2,
            r.Top + r.Height / 2);
    }

    public static bool RectsEqual(Rect r1, Rect r2) {
        // range is π to the power -6, about 0.00104; all four of width, height, X and Y must
        // differ by less than it.
        double range = Math.Pow(Math.PI, -6);
        if (Math.Abs(r1.Width - r2.Width) < range) {
            if (Math.Abs(r1.Height - r2.Height) < range)
                if (Math.Abs(r1.X - r2.X) < range) {
                    if (Math.Abs(r1.Y - r2.Y) < range)
                        return true;
                }
        }
        return false;
    }
    #endregion
}
