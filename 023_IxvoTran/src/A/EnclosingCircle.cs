/*
 * Computes the smallest circle around a set of points. Two points give the circle on their segment
 * as diameter, and three are tried as diameters before falling back to the circumcircle. Other
 * sets walk an edge-and-third-point triangle until its circumcircle or a diameter circle is found,
 * using GeometryUtils for distances and angles.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace A
{
    class EnclosingCircle
    {
        /// <summary>
        /// Center coordinates and radius.
        /// </summary>
        internal double x, y, radius;
        internal EnclosingCircle(double x, double y, double radius)
        {
            this.x = x;
            this.y = y;
            this.radius = radius;
        }

        /// <summary>
        /// Two points give the circle on their segment as diameter, and exactly three give the
        /// circle on a side that holds the third point, or else their circumcircle. Larger sets
        /// start from an edge on the lower hull and walk toward the
        /// enclosing triangle.
        /// </summary>
        internal static EnclosingCircle MinimumEnclosing(List<PointD> vertexPoints)
        {
            // Any count other than two or three, including zero or one, goes to the walking branch
            // below.
            if (vertexPoints.Count == 2)
                return FromDiameter(vertexPoints[0], vertexPoints[1]);
            else
                if (vertexPoints.Count == 3)
                return DiameterContaining(vertexPoints[0], vertexPoints[1], vertexPoints[2])
                    ?? DiameterContaining(vertexPoints[1], vertexPoints[2], vertexPoints[0])
                    ?? DiameterContaining(vertexPoints[0], vertexPoints[2], vertexPoints[1])
                    ?? Circumscribed(vertexPoints[0], vertexPoints[1], vertexPoints[2]);
            else
            {
                // Find the bottom point.
                PointD p0 = new PointD(0.0, double.MaxValue);
                // Ties on the lowest Y keep the first point found.
                foreach (var p in vertexPoints)
                    if (p.Y < p0.Y)
                        p0 = p;

                // Find a point on the bottom border of the available area.
                double tmp = double.MaxValue;
                PointD p1 = new PointD();
                foreach (var p in vertexPoints)
                {
                    if (p0.Equals(p))
                        continue;

                    // pp lies level with p0 below or above p, so the angle at p0 measures how far
                    // p rises from the horizontal. A point at p0's height makes pp equal p, and
                    // the angle is 0, so that point is chosen.
                    PointD pp = new PointD(p.X, p0.Y);
                    double angle = GeometryUtils.AngleOpposite(p0, p, pp);
                    if (angle < tmp)
                    {
                        tmp = angle;
                        p1 = p;
                    }
                }

                // Determine the next point.
                var processed = new IxvoTran.Graphs.Set<PointD>();

                while (true)
                {
                    
                    tmp = double.MaxValue;
                    PointD p2 = new PointD();
                    foreach (var p in vertexPoints)
                    {
                        if (p0.Equals(p) || p1.Equals(p))
                            continue;

                        if (processed.Contains(p))
                            continue;
                        // The third point is the one that sees segment p0-p1 under the smallest
                        // angle.
                        double angle = GeometryUtils.AngleOpposite(p, p0, p1);
                        if (angle < tmp)
                        {
                            tmp = angle;
                            p2 = p;
                        }
                    }

                    // a0 is the angle at p2, b0 the angle at p0, and c0 the angle at p1, taken
                    // from the angle sum.
                    double a0 = tmp;
                    double b0 = GeometryUtils.AngleOpposite(p0, p1, p2);
                    double c0 = Math.PI - a0 - b0;
                    // An acute triangle takes its circumcircle. An angle of at least π/2 at p2
                    // makes p0-p1 the diameter. An obtuse angle at p0 or p1 swaps that end for p2
                    // and walks on.
                    if (a0 < Math.PI / 2.0 && b0 < Math.PI / 2.0 && c0 < Math.PI / 2.0)
                        return Circumscribed(p0, p1, p2);
                    else
                        if (a0 >= Math.PI / 2.0)
                        return FromDiameter(p0, p1);
                    else
                        if (b0 >= Math.PI / 2.0)
                    {
                        // p0 is retired and p2 becomes the new end.
                        processed.Add(p0);
                        p0 = p2;
                    }
                    else
                        if (c0 >= Math.PI / 2.0)
                    {
                        // p1 is retired and p2 becomes the new end.
                        processed.Add(p1);
                        p1 = p2;
                    }
                    else
                        break;
                }
            }

            // Reached only when the loop breaks, which happens when an angle is NaN and every
            // comparison fails.
            return null;

        }

        /// <summary>
        /// Intersects the perpendicular bisectors of two chords. For example, (0,0), (2,0) and
        /// (0,2) give k=0 and l=-1, so Rx=1, Ry=1 and the radius is √2.
        /// </summary>
        internal static EnclosingCircle Circumscribed(PointD p0, PointD p1, PointD p2)
        {
            // Swapping points keeps chords p0-p1 and p1-p2 from being vertical, because their
            // slopes divide by the x difference.
            if (p0.X == p1.X)
            {
                var t = p2;
                p2 = p1;
                p1 = t;
            }
            else
                if (p2.X == p1.X)
            {
                var t = p0;
                p0 = p1;
                p1 = t;
            }

            double p0x = p0.X, p0y = p0.Y;
            double p1x = p1.X, p1y = p1.Y;
            double p2x = p2.X, p2y = p2.Y;

            double k = (p1y - p0y) / (p1x - p0x);
            double l = (p2y - p1y) / (p2x - p1x);
            // Equal slopes mean collinear points, which have no circumcircle.
            if (l == k)
                return null;

            double Rx = (k * l * (p0y - p2y) + l * (p0x + p1x) - k * (p1x + p2x)) / (2.0 * (l - k));
            // When k is 0 the bisector of p0-p1 is vertical and gives no y, so the bisector of
            // p1-p2 is used instead.
            double Ry = k != 0.0 ?
                -(Rx - (p0x + p1x) / 2.0) / k + (p0y + p1y) / 2.0 :
                -(Rx - (p1x + p2x) / 2.0) / l + (p1y + p2y) / 2.0;
            double dx = Rx - p0x;
            double dy = Ry - p0y;
            double Ri = Math.Sqrt(dx * dx + dy * dy);

            return new EnclosingCircle(Rx, Ry, Ri);
        }

        private static EnclosingCircle DiameterContaining(PointD a, PointD b, PointD c)
        {
            var e = FromDiameter(a, b);
            // The test uses <=, so a third point exactly on the circle counts as inside.
            return GeometryUtils.Distance(c, new PointD(e.x, e.y)) <= e.radius ? e : null;
        }

        internal static EnclosingCircle FromDiameter(PointD p0, PointD p1)
        {
            // The center is the midpoint, and the radius is half the distance between the points.
            double Rx = (p0.X + p1.X) / 2.0;
            double Ry = (p0.Y + p1.Y) / 2.0;
            double dx = Rx - p0.X;
            double dy = Ry - p0.Y;
            double Ri = Math.Sqrt(dx * dx + dy * dy);

            return new EnclosingCircle(Rx, Ry, Ri);
        }
    }
}
