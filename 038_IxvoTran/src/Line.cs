#pragma warning disable

using System;
#if MAUI
using Microsoft.Maui.Graphics;
using Rectangle = Microsoft.Maui.Graphics.Rect;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran;

/// <summary>
/// Represents a line given by two points in 2D space.
/// </summary>
public class Line
{
    private Point a;

    private Point b;

    /// <summary>
    /// Initializes a new instance of the <see cref="Line"/> class.
    /// </summary>
    /// <param name="a">A.</param>
    /// <param name="b">The b.</param>
    public Line(Point a, Point b)
    {
        A = a;
        B = b;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Line"/> class.
    /// </summary>
    /// <param name="line">The line.</param>
    public Line(Line line)
    {
        A = line.A;
        B = line.B;
    }

    /// <summary>
    /// Calculates the intersection point of the line with the given
    /// arbitrary line.
    /// </summary>
    /// <param name="a">The first point of the given arbitrary line.</param>
    /// <param name="b">The second point of the given arbitrary line.</param>
    /// <returns>Intersection point or (Double.PositiveInfinity, Double.PositiveInfinity) if the lines doesn't intersect.</returns>
    public Point IntersectLine(Point a, Point b)
    {
        // (+∞, +∞) is the shared "no intersection" result.
        Point result = new(double.PositiveInfinity, double.PositiveInfinity);

        // parallel with Y axis;
        if (DoubleUtils.AreClose(A.X, B.X))
        {
            // Both lines are vertical and so parallel, and no point is returned even when they
            // coincide.
            if (DoubleUtils.AreClose(a.X, b.X))
            {
                return result;
            }
        }

        if (DoubleUtils.AreClose(A.X, B.X))
        {
            // Only this line is vertical: the other line's y = kx + m is evaluated at x = A.X.
            double slope = (a.Y - b.Y) / (a.X - b.X);
            double intercept = ((a.X * b.Y) - (b.X * a.Y)) / (a.X - b.X);
            result.X = A.X;
            result.Y = (slope * result.X) + intercept;
            return result;
        }

        if (DoubleUtils.AreClose(a.X, b.X))
        {
            double slope = (A.Y - B.Y) / (A.X - B.X);
            double intercept = ((A.X * B.Y) - (B.X * A.Y)) / (A.X - B.X);
            result.X = a.X;
            result.Y = (slope * result.X) + intercept;
            return result;
        }

        // Slope k and intercept m from the two-point form. Through (0,1) and (2,5): k=2 and
        // m=(0*5-2*1)/(0-2)=1.
        double k1 = (A.Y - B.Y) / (A.X - B.X);
        double m1 = ((A.X * B.Y) - (B.X * A.Y)) / (A.X - B.X);
        double k2 = (a.Y - b.Y) / (a.X - b.X);
        double m2 = ((a.X * b.Y) - (b.X * a.Y)) / (a.X - b.X);
        // Equal slopes mean parallel or coincident lines, and the result stays at infinity.
        if (!DoubleUtils.AreClose(k1, k2))
        {
            // Solving k1*x+m1 = k2*x+m2 gives x = (m2-m1)/(k1-k2).
            result.X = (m2 - m1) / (k1 - k2);
            result.Y = (k1 * (m2 - m1) / (k1 - k2)) + m1;
        }

        return result;
    }

    /// <summary>
    /// Calculates the intersection point of the line and the given arbitrary line.
    /// </summary>
    /// <param name="line">The line.</param>
    public Point IntersectLine(Line line)
    {
        return IntersectLine(line.A, line.B);
    }

    /// <summary>
    /// Calculates the intersection point of the line with a line segment
    /// given by the specified points.
    /// </summary>
    /// <param name="a">The first point of the line segment.</param>
    /// <param name="b">The second point of the line segment.</param>
    /// <returns>Intersection point or (Double.PositiveInfinity, Double.PositiveInfinity) if the line doesn't intersect with the segment.</returns>
    public Point IntersectSegment(Point a, Point b)
    {
        Point result = IntersectLine(a, b);
        // These flags are true when the X (or Y) coordinates match, and they widen the range check
        // on that axis. Rounding in the computed point could otherwise fall just outside a
        // zero-width range.
        bool fullyHorizontal = DoubleUtils.AreClose(A.X, B.X);
        bool fullyVertical = DoubleUtils.AreClose(A.Y, B.Y);
        bool horizontalSegment = DoubleUtils.AreClose(a.X, b.X);
        bool verticalSegment = DoubleUtils.AreClose(a.Y, b.Y);
        // The point must lie within the extent of this line's points and the segment's points, so
        // this line is treated as a segment too. An infinite result fails every check.
        if (RangeCheck(result.X, A.X, B.X, fullyHorizontal) && RangeCheck(result.Y, A.Y, B.Y, fullyVertical)
             && RangeCheck(result.X, a.X, b.X, horizontalSegment) && RangeCheck(result.Y, a.Y, b.Y, verticalSegment))
        {
            return result;
        }

        result.X = double.PositiveInfinity;
        result.Y = double.PositiveInfinity;
        return result;
    }

    /// <summary>
    /// Calculates the intersection point of the line with a line segment
    /// given by the specified points.
    /// </summary>
    /// <param name="line">The line segment.</param>
    /// <returns>Intersection point or (Double.PositiveInfinity, Double.PositiveInfinity) if the line doesn't intersect with the segment.</returns>
    public Point IntersectSegment(Line line)
    {
        return IntersectSegment(line.A, line.B);
    }

    /// <summary>
    /// Determines whether the point belongs to the line segment.
    /// </summary>
    /// <param name="point">The point.</param>
    /// <returns>True if the point belongs to the line segment; otherwise false.</returns>
    public bool ContainsInSegment(Point point)
    {
        if (!point.Equals(A) && !point.Equals(B))
        {
            var bounds = Bounds;
            if (!bounds.Contains(point))
            {
                return false;
            }

            // A vertical or horizontal segment needs its own test, since the cross-product test
            // below would compare near-zero products.
            if (DoubleUtils.AreClose(A.X, B.X))
            {
                return DoubleUtils.AreClose(point.X, A.X);
            }

            if (DoubleUtils.AreClose(A.Y, B.Y))
            {
                return DoubleUtils.AreClose(point.Y, A.Y);
            }

            // The cross product of (point-A) and (B-A) is zero when the point is collinear.
            // AreClose scales its tolerance with the size of the products.
            return DoubleUtils.AreClose((point.X - A.X) * (B.Y - A.Y), (point.Y - A.Y) * (B.X - A.X));
        }

        return true;
    }

    private static bool RangeCheck(double coord, double m, double n, bool flag)
    {
        double min = Math.Min(m, n);
        double max = Math.Max(m, n);
        if (flag)
        {
            // The 0.0001 slack is absolute and is applied only on the axis the flag marks.
            min -= 0.0001;
            max += 0.0001;
        }

        if (min <= coord)
        {
            return coord <= max;
        }

        return false;
    }

    /// <summary>
    /// The first point of the line.
    /// </summary>
    public Point A
    {
        get { return a; }
        set { a = value; }
    }

    /// <summary>
    /// The second point in the line.
    /// </summary>
    public Point B
    {
        get { return b; }
        set { b = value; }
    }

    /// <summary>
    /// Gets the bounds of the <see cref="Line"/> object.
    /// </summary>
    /// <value>A <see cref="Rectangle"/> that represents the bounds of the line.</value>
    public Rectangle Bounds
    {
        get
        {
            // The bounds always have non-negative size, whatever the order of A and B.
            return Rectangle.FromLTRB(Math.Min(A.X, B.X), Math.Min(A.Y, B.Y), Math.Max(A.X, B.X), Math.Max(A.Y, B.Y));
        }
    }
}
