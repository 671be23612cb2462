/*
 * Supplies plane geometry: point distance, the angle at a triangle corner, polar conversion,
 * rotation and circles fitted to points. Circle.FromPoints uses the diameter circle for two
 * points. For three points it takes the first pair whose diameter circle holds the third, else the
 * circle through all three. For more points it swaps candidate points, by angles from
 * Geometry.AngleFromPoints, until one triangle decides the circle. Polar values are PointD with
 * the angle in X and the radius in Y, and RotatePoint round-trips through them.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    internal class BranchCircle
    {
        internal Vertex node;
        internal List<BranchCircle> childCircles;

        internal double centerX;
        internal double centerY;

        internal double radius;

        internal double centerDelta;

        internal double angle;
        internal double sweepAngle;
    }

    internal class Circle
    {
        internal double x;
        internal double y;
        internal double r;

        internal Circle(double x, double y, double r)
        {
            this.x = x; this.y = y; this.r = r;
        }

        internal static Circle FromPoints(List<PointD> points)
        {
            if (points.Count == 2)
                return FromTwoPoints(points[0], points[1]);

            if (points.Count == 3)
                return DiameterContaining(points[0], points[1], points[2])
                    ?? DiameterContaining(points[1], points[2], points[0])
                    ?? DiameterContaining(points[0], points[2], points[1])
                    ?? FromThreePoints(points[0], points[1], points[2]);

            // Seeded with Y of Double.MaxValue so any real point replaces it; on ties the first
            // point found is kept.
            PointD lowest = new PointD(0, Double.MaxValue);
            foreach (PointD p in points)
                if (p.Y < lowest.Y)
                    lowest = p;

            double angle = Double.MaxValue;
            PointD r = new PointD();
            // r is the point with the smallest angle at lowest against the horizontal through
            // lowest, on whichever side it lies. A point level with lowest gives 0; one straight
            // above or below gives π/2.
            foreach (PointD p in points)
            {
                if (lowest.Equals(p))
                    continue;

                PointD xx = new PointD(p.X, lowest.Y);
                double alpha = Geometry.AngleFromPoints(lowest, p, xx);
                if (alpha < angle)
                {
                    angle = alpha;
                    r = p;
                }
            }

            Set<PointD> removed = new Set<PointD>();
            // Each pass takes q, the unremoved point that sees lowest and r under the smallest
            // angle. If all three angles are acute, the result is the circumcircle. If the angle
            // at q is at least π/2, the result is the lowest–r diameter circle. If the angle at
            // lowest or at r is at least π/2, that point goes into removed and q takes its place.
            while (true)
            {
                angle = Double.MaxValue;
                PointD q = new PointD();
                foreach(PointD p in points)
                {
                    if (lowest.Equals(p) || r.Equals(p) || removed.Contains(p))
                        continue;

                    double alpha = Geometry.AngleFromPoints(p, lowest, r);
                    if (alpha < angle)
                    {
                        angle = alpha;
                        q = p;
                    }
                }

                double a = angle;
                double b = Geometry.AngleFromPoints(lowest, r, q);
                double c = Math.PI - a - b;

                if (a < (Math.PI / 2) && b < (Math.PI / 2) && c < (Math.PI / 2))
                    return FromThreePoints(lowest, r, q);

                if (a >= (Math.PI / 2))
                    return FromTwoPoints(lowest, r);

                if (b >= (Math.PI / 2))
                {
                    removed.Add(lowest);
                    lowest = q;
                } else if (c >= (Math.PI / 2))
                {
                    removed.Add(r);
                    r = q;
                } else
                    break;
            }

            return null;
        }

        internal static Circle FromThreePoints(PointD p1, PointD p2, PointD p3)
        {
            // A shared X would make a slope infinite, so the points are reordered to keep that
            // pair out of both chords. Equal slopes mean the points are collinear and give null.
            if (p1.X == p2.X)
            {
                PointD tmp = p3;
                p3 = p2;
                p2 = tmp;
            }
            else if (p3.X == p2.X)
            {
                PointD tmp = p1;
                p1 = p2;
                p2 = tmp;
            }

            double x1 = p1.X, y1 = p1.Y, x2 = p2.X, y2 = p2.Y, x3 = p3.X, y3 = p3.Y;
            double sl = (y2 - y1) / (x2 - x1);
            double sr = (y3 - y2) / (x3 - x2);

            if (sr == sl)
                return null;

            // Cx is where the chords' perpendicular bisectors meet; Cy uses the first chord unless
            // its slope is 0. Example: (0,0),(2,0),(2,2) is reordered to (2,0),(0,0),(2,2), giving
            // sl 0, sr 1, Cx 1, Cy 1 and r √2.
            double Cx = (sl * sr * (y1 - y3) + sr * (x1 + x2) - sl * (x2 + x3)) / (2 * (sr - sl));
            double Cy = (sl != 0 ? -(Cx - (x1 + x2) / 2) / sl + (y1 + y2) / 2 : -(Cx - (x2 + x3) / 2) / sr + (y2 + y3) / 2);

            double delta_x = Cx - x1;
            double delta_y = Cy - y1;
            double r = Math.Sqrt(delta_x * delta_x + delta_y * delta_y);

            return new Circle(Cx, Cy, r);
        }

        /// <summary>
        /// Returning null when c lies outside lets FromPoints chain the three pairings with ??.
        /// </summary>
        private static Circle DiameterContaining(PointD a, PointD b, PointD c)
        {
            Circle e = FromTwoPoints(a, b);
            return Geometry.Distance(c, new PointD(e.x, e.y)) <= e.r ? e : null;
        }

        internal static Circle FromTwoPoints(PointD p1, PointD p2)
        {
            double Cx = (p1.X + p2.X) / 2;
            double Cy = (p1.Y + p2.Y) / 2;

            double delta_x = Cx - p1.X;
            double delta_y = Cy - p1.Y;
            double r = Math.Sqrt(delta_x * delta_x + delta_y * delta_y);

            return new Circle(Cx, Cy, r);
        }
    }

    internal static class Geometry
    {
        internal static double Distance(PointD p1, PointD p2)
        {
            double _x = p1.X - p2.X;
            double _y = p1.Y - p2.Y;

            return System.Math.Sqrt(_x * _x + _y * _y);
        }

        // https://math.stackexchange.com/questions/974178/how-to-find-the-angle-of-a-triangles-vertex-when-i-have-cartesian-coordinates-of
        internal static double AngleFromPoints(PointD p1, PointD p2, PointD p3)
        {
            if (p2.X == p3.X && p2.Y == p3.Y)
                return 0;

            double a = Distance(p1, p2);
            double b = Distance(p1, p3);
            double c = Distance(p2, p3);

            // p1 on p2 or p3 gives π/2, the angle to a point straight above or below p1.
            if (a == 0 || b == 0)
                return System.Math.PI / 2;

            // Law of cosines for the angle at p1, in [0, π]. Example: p1 (0,0), p2 (1,0), p3 (0,1)
            // gives acos(0) = π/2.
            return System.Math.Acos((a * a + b * b - c * c) / (2 * a * b));
        }

        /// <summary>
        /// Y is negated, so angles grow toward smaller Y. Adding π for negative deltaX extends
        /// Atan's (−π/2, π/2) to (−π/2, 3π/2). A deltaX of 0 divides to an infinity, which Atan
        /// turns into ±π/2. Example: center (0,0), point (0,−1) gives angle π/2, distance 1.
        /// </summary>
        internal static PointD CartesianToPolar(PointD center, PointD point)
        {
            if (center.Equals(point))
                return new PointD(0, 0);

            double deltaX = point.X - center.X;
            double deltaY = point.Y - center.Y;

            double distance = Distance(center, point);

            double angle = Math.Atan(-deltaY / deltaX);

            // Quadrant flip
            if (deltaX < 0)
                angle += Math.PI;

            return new PointD(angle, distance);
        }

        /// <summary>
        /// Inverse of CartesianToPolar, subtracting the sine term to match its negated Y.
        /// </summary>
        internal static PointD PolarToCartesian(PointD center, PointD polar)
        {
            if (polar.Y == 0)
                return center;
            return new PointD(
                center.X + Math.Cos(polar.X) * polar.Y,
                center.Y - Math.Sin(polar.X) * polar.Y);
        }

        /// <summary>
        /// A point on the pivot becomes polar (0,0) and comes back as the pivot.
        /// </summary>
        internal static PointD RotatePoint(PointD point, PointD pivot, double angle)
        {
            PointD polar = CartesianToPolar(pivot, point);
            polar.X += angle;
            return PolarToCartesian(pivot, polar);
        }
    }
}
