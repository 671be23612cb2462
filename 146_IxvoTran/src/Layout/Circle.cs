/*
 * Finds a circle around a set of points: two points give their diameter circle, three try each
 * pair as diameter before the circumcircle, and larger sets run an angle-driven search that swaps
 * one end of a candidate pair until a triangle is acute or obtuse at its third point.
 * FromTwoPoints and FromThreePoints build the final circle.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace Layout
{
    internal class Circle
    {
        internal double CenterX, CenterY;
        internal double Radius;

        internal Circle(double centerX, double centerY, double radius)
        {
            CenterX = centerX;
            CenterY = centerY;
            Radius = radius;
        }

        internal static Circle FromPoints(List<PointD> input)
        {
            if (input.Count == 2)
                return FromTwoPoints(input[0], input[1]);
            else if (input.Count == 3)
                return DiameterContaining(input[0], input[1], input[2])
                    ?? DiameterContaining(input[1], input[2], input[0])
                    ?? DiameterContaining(input[0], input[2], input[1])
                    ?? FromThreePoints(input[0], input[1], input[2]);

            // leftMost becomes the point with the smallest Y; the double.MaxValue seed loses to
            // any real point and ties keep the first.
            PointD leftMost = new PointD(0, double.MaxValue);
            foreach (PointD p in input)
            {
                if (p.Y < leftMost.Y)
                    leftMost = p;
            }

            // opposite is the other point whose direction from leftMost makes the smallest angle
            // with the horizontal; a point straight above or below gets π/2 from AngleAt.
            double oppositeDist = double.MaxValue;
            PointD opposite = default(PointD);
            foreach (PointD p in input)
            {
                if (!leftMost.Equals(p))
                {
                    PointD t = new PointD(p.X, leftMost.Y);
                    double angle = GeometryUtil.AngleAt(leftMost, p, t);
                    if (angle < oppositeDist)
                    {
                        oppositeDist = angle;
                        opposite = p;
                    }
                }
            }

            // Points swapped out of the pair go here so they are never picked as nextSide again.
            Set<PointD> used = new Set<PointD>();

            while (true)
            {
                double maxAngle = double.MaxValue;
                PointD nextSide = default(PointD);
                // nextSide is the unused point from which leftMost and opposite subtend the
                // smallest angle, held in maxAngle.
                foreach (PointD p in input)
                {
                    if (!leftMost.Equals(p) && !opposite.Equals(p))
                    {
                        if (!used.Contains(p))
                        {
                            double c = GeometryUtil.AngleAt(p, leftMost, opposite);
                            if (c < maxAngle)
                            {
                                maxAngle = c;
                                nextSide = p;
                            }
                        }
                    }
                }

                // The triangle's angles: leftAngle at nextSide, oppositeDistance at leftMost,
                // rightAngle at opposite by the angle sum.
                double leftAngle = maxAngle;
                double oppositeDistance = GeometryUtil.AngleAt(leftMost, opposite, nextSide);
                double rightAngle = Math.PI - leftAngle - oppositeDistance;

                // All acute gives the circumcircle; right or obtuse at nextSide means it lies
                // inside the circle on leftMost–opposite; obtuse at either end swaps that end for
                // nextSide and repeats.
                if ((leftAngle < Math.PI / 2) &&
                    (oppositeDistance < Math.PI / 2) &&
                    (rightAngle < Math.PI / 2))
                    return FromThreePoints(leftMost, opposite, nextSide);
                else if (leftAngle >= (Math.PI / 2))
                    return FromTwoPoints(leftMost, opposite);
                else if (oppositeDistance >= (Math.PI / 2))
                {
                    used.Add(leftMost);
                    leftMost = nextSide;
                }
                else if (rightAngle >= (Math.PI / 2))
                {
                    used.Add(opposite);
                    opposite = nextSide;
                }
                else
                    break;
            }

            // Reached only through break, when no comparison holds, as with NaN angles.
            return null;
        }

        /// <summary>
        /// Circumcircle from the perpendicular bisectors of chords p1p2 and p2p3, using their
        /// slopes; the swaps change the shared point to avoid a chord with equal X values where
        /// possible.
        /// </summary>
        internal static Circle FromThreePoints(PointD p1, PointD p2, PointD p3)
        {
            if (p1.X == p2.X)
            {
                PointD t = p3;
                p3 = p2;
                p2 = t;
            }
            else if (p3.X == p2.X)
            {
                PointD t = p1;
                p1 = p2;
                p2 = t;
            }

            double x1, y1, x2, y2, x3, y3;
            x1 = p1.X;
            y1 = p1.Y;
            x2 = p2.X;
            y2 = p2.Y;
            x3 = p3.X;
            y3 = p3.Y;

            // Example: (0,0), (2,0), (2,2) has p3.X == p2.X, so p1 and p2 swap; m1 = 0, m2 = 1, cx
            // = 2/2 = 1, cy = 1 from the second bisector, radius √2.
            double m1 = (y2 - y1) / (x2 - x1);
            double m2 = (y3 - y2) / (x3 - x2);

            // Equal slopes mean collinear points, which have no circumcircle.
            if (m2 == m1)
                return null;

            double cx = (m1 * m2 * (y1 - y3) + m2 * (x1 + x2) - m1 * (x2 + x3)) / (2 * (m2 - m1));

            // A horizontal first chord has a vertical bisector that cannot give cy, so the second
            // chord's bisector is used.
            double cy = m1 != 0 ? -(cx - (x1 + x2) / 2) / m1 + (y1 + y2) / 2 :
                                  -(cx - (x2 + x3) / 2) / m2 + (y2 + y3) / 2;

            double sx = cx - x1;
            double sy = cy - y1;
            double radius = Math.Sqrt(sx * sx + sy * sy);

            return new Circle(cx, cy, radius);
        }

        /// <summary>
        /// Returns the circle on a–b as diameter when c lies inside or on it, otherwise null, so
        /// FromPoints can chain candidates with ??.
        /// </summary>
        private static Circle DiameterContaining(PointD a, PointD b, PointD c)
        {
            Circle e = FromTwoPoints(a, b);
            return GeometryUtil.Distance(c, new PointD(e.CenterX, e.CenterY)) <= e.Radius ? e : null;
        }

        /// <summary>
        /// Midpoint centre with half the distance as radius: (0,0) and (6,8) give centre (3,4),
        /// radius 5.
        /// </summary>
        internal static Circle FromTwoPoints(PointD p1, PointD p2)
        {
            double cx = (p1.X + p2.X) / 2;
            double cy = (p1.Y + p2.Y) / 2;

            double sx = cx - p1.X;
            double sy = cy - p1.Y;
            double radius = Math.Sqrt(sx * sx + sy * sy);

            return new Circle(cx, cy, radius);
        }
    }
}
