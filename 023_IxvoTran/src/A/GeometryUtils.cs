/*
 * Plane geometry helpers used by the layout code: Euclidean distance, the angle of a triangle by
 * the law of cosines, and conversions between cartesian points and polar points stored as (angle,
 * radius) with Y growing downward.
 */
using System;
using IxvoTran.Graphs;

namespace A
{
    static class GeometryUtils
    {
        internal static double Distance(PointD a, PointD b)
        {
            double dx = a.X - b.X;
            double dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Calculates the angle (rad) at p that lies opposite the side p0-p1.
        /// </summary>
        internal static double AngleOpposite(PointD p, PointD p0, PointD p1)
        {
            // When p0 and p1 coincide, the opposite side has length zero and the angle is 0.
            if (p0.X == p1.X)
            {
                if (p0.Y == p1.Y)
                    return 0.0;
            }

            double a = Distance(p, p0);
            double b = Distance(p, p1);
            double c = Distance(p0, p1);

            // p on p0 or p1 gives π/2, the angle to a point straight above or below p.
            if (a == 0.0 || b == 0.0)
                return Math.PI / 2.0;

            // Law of cosines. For example, p=(0,0), p0=(1,0) and p1=(0,1) give a=b=1 and c=√2, so
            // acos(0)=π/2.
            return Math.Acos((a * a + b * b - c * c) / (2.0 * a * b));
        }

        internal static PointD CartesianToPolar(PointD origin, PointD point)
        {
            if (origin.Equals(point))
                return new PointD();

            double dx = point.X - origin.X;
            double dy = point.Y - origin.Y;

            double result = Distance(origin, point);
            // dy is negated so angles run counterclockwise on a Y-down plane. For example, (0,-1)
            // from (0,0) gives atan(+∞)=π/2, and points to the left gain π.
            double angle = Math.Atan(-dy / dx);
            if (dx < 0.0)
                angle += Math.PI;

            // The result packs the angle in X and the radius in Y.
            return new PointD(angle, result);
        }

        internal static PointD PolarToCartesian(PointD origin, PointD point)
        {
            // A zero radius maps back onto the origin itself.
            if (point.Y == 0.0)
                return origin;

            return new PointD(origin.X + Math.Cos(point.X) * point.Y, origin.Y - Math.Sin(point.X) * point.Y);
        }

        /// <summary>
        /// Rotates p about origin by angle radians while keeping its distance.
        /// </summary>
        internal static PointD PolarOffset(PointD p, PointD origin, double angle)
        {
            var q = GeometryUtils.CartesianToPolar(origin, p);
            q.X += angle;
            return PolarToCartesian(origin, q);

        }
    }
}
