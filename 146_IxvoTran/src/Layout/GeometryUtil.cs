using System;
using IxvoTran.Graphs;

namespace Layout
{
    internal static class GeometryUtil
    {
        internal static double Distance(PointD p1, PointD p2)
        {
            double l = p1.X - p2.X;
            double h = p1.Y - p2.Y;

            return Math.Sqrt(l * l + h * h);
        }

        /// <summary>
        /// Returns the angle at pA in radians, between 0 and π, from the law of cosines; coincident
        /// pB and pC give 0, and pA on pB or pC gives π/2 (the angle to a point straight above
        /// or below pA when pC is its foot on the horizontal through pA).
        /// </summary>
        internal static double AngleAt(PointD pA, PointD pB, PointD pC)
        {
            if (((pB.X == pC.X) && (pB.Y == pC.Y)))
                return 0;

            double b = Distance(pA, pB);
            double c = Distance(pA, pC);
            double a = Distance(pB, pC);

            if (b == 0 || c == 0)
                return Math.PI / 2;

            double res = (b * b + c * c - a * a) / (2 * b * c);
            return Math.Acos(res);
        }

        internal static PointD ToPolar(PointD origin, PointD destination)
        {
            if (origin.Equals(destination))
                return new PointD(0, 0);

            double dx = destination.X - origin.X;
            double dy = destination.Y - origin.Y;
            double dist = Distance(origin, destination);
            // The Y difference is negated, so angles count counter-clockwise with Y growing
            // downward; a negative dx adds π to reach the left half-plane.
            double angle = Math.Atan(-dy / dx);

            if (dx < 0)
                angle += Math.PI;

            // The result packs the angle into X and the distance into Y.
            return new PointD(angle, dist);
        }

        internal static PointD FromPolar(PointD origin, PointD destination)
        {
            // Zero distance maps back to the origin itself.
            if (destination.Y == 0)
                return origin;

            return new PointD(
                origin.X + Math.Cos(destination.X) * destination.Y,
                origin.Y - Math.Sin(destination.X) * destination.Y);
        }

        /// <summary>
        /// Rotates origin about destination by angle, in the same Y-down sense as ToPolar.
        /// </summary>
        internal static PointD Rotate(PointD origin, PointD destination, double angle)
        {
            PointD d = ToPolar(destination, origin);
            d.X = d.X + angle;

            return FromPolar(destination, d);
        }
    }
}
