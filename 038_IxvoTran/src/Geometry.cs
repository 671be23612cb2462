using System;
#if MAUI
using Microsoft.Maui.Graphics;
#else
using Xamarin.Forms;
#endif

namespace IxvoTran;

/// <summary>
/// Provides static methods for coordinates transformation.
/// </summary>
public static class Geometry
{
    /// <summary>
    /// Transform polar coordinates to cartesian.
    /// </summary>
    public static void PolarToCartesian(Point coordCenter, double a, double r, ref Point point)
    {
        double absRadius = Math.Abs(r);
        // double.Epsilon is the smallest positive double, so only a radius of exactly zero (or
        // subnormal) returns the center.
        double epsilon = double.Epsilon;
        if (absRadius < epsilon)
        {
            point = coordCenter;
            return;
        }

        // Angles are in degrees, counterclockwise, and Y is subtracted because screen Y grows
        // downward. a=90, r=10 puts the point 10 units above the center.
        point.X = coordCenter.X + (Math.Cos((a * Math.PI) / 180.0) * r);
        point.Y = coordCenter.Y - (Math.Sin((a * Math.PI) / 180.0) * r);
    }

    /// <summary>
    /// Transform cartesian coordinates to polar.
    /// </summary>
    /// <param name="coordCenter">The coord center.</param>
    /// <param name="point">The point.</param>
    /// <param name="a">A.</param>
    /// <param name="r">The r.</param>
    public static void CartesianToPolar(Point coordCenter, Point point, ref double a, ref double r)
    {
        if (coordCenter == point)
        {
            a = 0.0;
            r = 0.0;
            return;
        }

        double dx = point.X - coordCenter.X;
        double dy = point.Y - coordCenter.Y;
        r = Math.Sqrt(Math.Pow(dx, 2.0) + Math.Pow(dy, 2.0));
        // Atan covers only -90..90, so points left of the center get +180 added. The result ranges
        // from -90 to 270, not 0..360.
        a = Math.Atan(-dy / dx) * 180.0 / Math.PI;
        if (dx < 0.0)
        {
            a += 180;
        }
    }

    /// <summary>
    /// Calculates the distance between two points.
    /// </summary>
    /// <param name="p1">The first point.</param>
    /// <param name="p2">The second point.</param>
    public static double Distance(Point p1, Point p2)
    {
        double dx = p1.X - p2.X;
        double dy = p1.Y - p2.Y;
        return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// Calculates the angle of the vertex in given triangle.
    /// </summary>
    public static double AngleFromPoints(Point p1, Point p2, Point p3)
    {
        // When p2 and p3 coincide the vertex angle is 0, which avoids acos on a degenerate
        // triangle. If p1 coincides with p2 or p3, a*b is zero and π/2 is returned.
        if (DoubleUtils.AreClose(p2.X, p3.X) && DoubleUtils.AreClose(p2.Y, p3.Y))
        {
            return 0;
        }

        double a = Distance(p1, p2);
        double b = Distance(p1, p3);
        double c = Distance(p2, p3);
        if (a == 0 || b == 0)
            return Math.PI / 2;
        // This is the law of cosines, and the result is in radians at vertex p1. Sides 3, 4, 5
        // with c=5 give π/2.
        return Math.Acos((a * a + b * b - c * c) / (2 * a * b));
    }

    /// <summary>
    /// Transforms cartesian coordinates to polar.
    /// </summary>
    public static Point CartesianToPolar(Point center, Point point)
    {
        // This is an exact comparison, so a point within rounding of the center still goes through
        // Atan.
        if (center.Equals(point))
        {
            return new Point(0.0, 0.0);
        }

        double dx = point.X - center.X;
        double dy = point.Y - center.Y;
        double radius = Distance(center, point);
        // With dx=0 the division gives ±infinity and Atan gives ±π/2, so straight up and down
        // still resolve.
        double angle = Math.Atan(-dy / dx);
        if (dx < 0.0)
        {
            angle += Math.PI;
        }

        // The result packs the angle in degrees into X and the radius into Y.
        return new Point(Degrees(angle), radius);
    }

    /// <summary>
    /// Transforms polar coordinates to cartesian.
    /// </summary>
    public static Point PolarToCartesian(Point center, Point polar)
    {
        // The radius lives in Y, and a near-zero radius returns the center exactly.
        if (DoubleUtils.IsZero(polar.Y))
        {
            return center;
        }

        return new Point(center.X + (Math.Cos(Radians(polar.X)) * polar.Y),
            center.Y - (Math.Sin(Radians(polar.X)) * polar.Y));
    }

    /// <summary>
    /// Transform cartesian coordinates to polar (radians).
    /// </summary>
    /// <param name="center">The coord center.</param>
    /// <param name="point">The point.</param>
    public static Point CartesianToPolarRad(Point center, Point point)
    {
        if (center.Equals(point))
        {
            return new Point(0.0, 0.0);
        }

        double dx = point.X - center.X;
        double dy = point.Y - center.Y;
        double radius = Distance(center, point);
        double angle = Math.Atan(-dy / dx);
        if (dx < 0.0)
        {
            angle += Math.PI;
        }

        return new Point(angle, radius);
    }

    /// <summary>
    /// Transforms polar coordinates (radians) to cartesian.
    /// </summary>
    public static Point PolarToCartesianRad(Point center, Point polar)
    {
        if (DoubleUtils.IsZero(polar.Y))
        {
            return center;
        }

        return new Point(center.X + (Math.Cos(polar.X) * polar.Y),
            center.Y - (Math.Sin(polar.X) * polar.Y));
    }

    /// <summary>
    /// Rotates a point by given angle around a pivot point (radians).
    /// </summary>
    /// <param name="point">The point to rotate.</param>
    /// <param name="pivot">The pivot point.</param>
    /// <param name="angle">The angle (radians).</param>
    public static Point RotatePointRad(Point point, Point pivot, double angle)
    {
        var polar = CartesianToPolarRad(pivot, point);
        // Positive angles rotate counterclockwise on screen, because Y is negated during
        // conversion.
        polar.X += angle;
        return PolarToCartesianRad(pivot, polar);
    }

    /// <summary>
    /// Rotates a point by given angle around a pivot point.
    /// </summary>
    /// <param name="point">The point to rotate.</param>
    /// <param name="pivot">The pivot point.</param>
    /// <param name="angle">The angle.</param>
    public static Point RotatePoint(Point point, Point pivot, double angle)
    {
        var polar = CartesianToPolar(pivot, point);
        // The angle is in degrees and is added to the degree angle stored in polar.X.
        polar.X += angle;
        return PolarToCartesian(pivot, polar);
    }

    /// <summary>
    /// Converts degrees to radians.
    /// </summary>
    /// <param name="degrees">The degrees as number.</param>
    /// <returns>The radians that correspond to degrees as number.</returns>
    public static double Radians(double degrees)
    {
        return (degrees * Math.PI) / 180.0;
    }

    /// <summary>
    /// Converts radians to degrees.
    /// </summary>
    /// <param name="radians">The radians as number.</param>
    /// <returns>The degrees that correspond to radians as number.</returns>
    public static double Degrees(double radians)
    {
        return (radians * 180.0) / Math.PI;
    }
}
