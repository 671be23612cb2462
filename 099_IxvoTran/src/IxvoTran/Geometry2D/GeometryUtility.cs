using System;
using Windows.Foundation;
using System.Collections;
using System.Collections.Generic;
using System.Linq;



namespace IxvoTran.Geometry2D
{
    /// <summary>
    /// Converts coordinates between formats.
    /// </summary>
    public static class Convert
    {
        /// <summary>
        /// Converts polar coordinates to Cartesian.
        /// </summary>
        /// <param name="coordCenter">The coordinates of the polar coordinate system's center in a Cartesian system.</param>
        /// <param name="angle">Polar angle for the point measured in degrees.</param>
        /// <param name="radius">Polar distance from the center for the point.</param>
        /// <returns>The Cartesian coordinates of the point.</returns>
        public static Point PolarToCartesian(Point coordCenter, double angle, double radius)
        {
            // Y is subtracted because screen Y grows downward, so positive angles turn
            // counter-clockwise on screen.
            double ar = Utilities.Radians(angle);
            return new Point(coordCenter.X + Math.Cos(ar) * radius, coordCenter.Y - Math.Sin(ar) * radius);
        }

        /// <summary>
        /// Converts Cartesian coordinates to polar.
        /// </summary>
        /// <param name="coordCenter">The coordinates of the polar coordinate system's center in a Cartesian system.</param>
        /// <param name="point">The point in Cartesian coordinates.</param>
        /// <param name="angle">Output parameter. Measured in degrees.</param>
        /// <param name="radius">Output parameter.</param>
        public static void CartesianToPolar(Point coordCenter, Point point, ref double angle, ref double radius)
        {
            // A coincident point would give 0/0 in the Atan step, so it is caught here and returns
            // angle 0, radius 0.
            if (coordCenter == point)
            {
                radius = 0;
                angle = 0;
                return;
            }

            double x = point.X - coordCenter.X;
            double y = point.Y - coordCenter.Y;
            radius = Layout.Utilities.aix(coordCenter, point);

            // Atan only covers -90..90, so points to the left get 180 added, for a range of
            // -90..270. When x is 0, -y/0 gives ±infinity and Atan gives ±90. For example, center
            // (0,0) and point (-1,-1) give Atan(-1) = -45, then +180 = 135.
            angle = Math.Atan(-y / x) * 180 / Math.PI;
            if (x < 0)
                angle += 180;
        }
    }
}


namespace IxvoTran.Geometry2D
{
    /// <summary>
    /// Represents an ordered, read-only collection of points.
    /// </summary>
    public class ReadOnlyPointList : List<Point>
    {
        /// <summary>
        /// Initializes a new instance of read-only point collection.
        /// </summary>
        public ReadOnlyPointList(ICollection points)
        {
        }
    }
}

namespace IxvoTran.Geometry2D
{
    /// <summary>
    /// Represents a line.
    /// </summary>
    public class Line
    {
        Point pa, pb;

        /// <summary>
        /// Creates a new Line object.
        /// </summary>
        /// <param name="a">The starting point of the line.</param>
        /// <param name="b">The ending point of the line.</param>
        public Line(Point a, Point b)
        {
            pa = a;
            pb = b;
        }

        /// <summary>
        /// Creates a new Line object.
        /// </summary>
        /// <param name="line">The line to copy from.</param>
        public Line(Line line)
        {
            pa = line.A;
            pb = line.B;
        }

        /// <summary>
        /// Gets or sets the starting point of the line.
        /// </summary>
        public Point A
        {
            get { return pa; }
            set { pa = value; }
        }

        /// <summary>
        /// Gets or sets the ending point of the line.
        /// </summary>
        public Point B
        {
            get { return pb; }
            set { pb = value; }
        }

        /// <summary>
        /// Gets the rectangle confined by the line segment.
        /// </summary>
        public Rect Bounds
        {
            get
            {
                return new Rect(pa, pb);
            }
        }

        /// <summary>
        /// Calculates two-dimensional intersection point of line.
        /// </summary>
        /// <param name="a">First point of a segment of the second line.</param>
        /// <param name="b">Second point of a segment of the second line.</param>
        /// <returns>The point of intersection between the lines, or double.PositiveInfinity if no intersection occurs.</returns>
        public Point IntersectLine(Point a, Point b)
        {
            Point result = new Point(double.PositiveInfinity, double.PositiveInfinity);

            // Two vertical lines are parallel or identical, so there is no single point.
            if (pa.X == pb.X && a.X == b.X)
				return result;

            if (pa.X == pb.X)
            {
                // Slope m and intercept e of the other line in y = m*x + e, evaluated at this
                // vertical line's X.
                double m = (a.Y - b.Y) / (a.X - b.X);
                double e = (a.X * b.Y - b.X * a.Y) / (a.X - b.X);

                result.X = pa.X;
                result.Y = m * result.X + e;
                return result;
            }
            else if (a.X == b.X)
            {
                double m = (pa.Y - pb.Y) / (pa.X - pb.X);
                double e = (pa.X * pb.Y - pb.X * pa.Y) / (pa.X - pb.X);

                result.X = a.X;
                result.Y = m * result.X + e;
                return result;
            }

            double ms = (pa.Y - pb.Y) / (pa.X - pb.X);
            double es = (pa.X * pb.Y - pb.X * pa.Y) / (pa.X - pb.X);

            double mo = (a.Y - b.Y) / (a.X - b.X);
            double eo = (a.X * b.Y - b.X * a.Y) / (a.X - b.X);

            // Equal slopes mean parallel or coincident lines, and the result stays at infinity.
            // The check uses exact float comparison.
            if (ms != mo)
            {
                result.X = (eo - es) / (ms - mo);
                result.Y = ms * (eo - es) / (ms - mo) + es;
            }

            return result;
        }

        /// <summary>
        /// Calculates two-dimensional intersection point of line.
        /// </summary>
        /// <param name="line">The other line of the intersection.</param>
        /// <returns>The point of intersection between the lines, or double.PositiveInfinity if no intersection occurs.</returns>
        public Point IntersectLine(Line line)
        {
            return IntersectLine(line.A, line.B);
        }

        /// <summary>
        /// Calculates two-dimensional intersection point of the line segment.
        /// </summary>
        /// <param name="a">First point of the second line segment.</param>
        /// <param name="b">Second point of the second line segment.</param>
        /// <returns>The point of intersection between the line segments, or double.PositiveInfinity if no intersection
        /// occurs.</returns>
        public Point IntersectSegment(Point a, Point b)
        {
            // The line intersection is then checked against both segments' extents. Infinity never
            // falls within a range, so no intersection stays infinity.
            Point result = IntersectLine(a, b);

            bool v = pa.X == pb.X;
            bool h = pa.Y == pb.Y;
            bool ov = a.X == b.X;
            bool oh = a.Y == b.Y;

            if (!EqualsInRange(result.X, pa.X, pb.X, v) ||
                !EqualsInRange(result.Y, pa.Y, pb.Y, h) ||
                !EqualsInRange(result.X, a.X, b.X, ov) ||
                !EqualsInRange(result.Y, a.Y, b.Y, oh))
                result.X = result.Y = double.PositiveInfinity;

            return result;
        }

        /// <summary>
        /// Calculates two-dimensional intersection point of the line segment.
        /// </summary>
        /// <param name="line">The other line of the intersection.</param>
        /// <returns>The point of intersection between the line segments, or double.PositiveInfinity if no intersection
        /// occurs.</returns>
        public Point IntersectSegment(Line line)
        {
            return IntersectSegment(line.A, line.B);
        }

        /// <summary>
        /// Checks whether a lies between b and c. When d is set (the segment is axis-aligned along
        /// that coordinate), 0.0001 of slack is allowed, because the computed intersection may
        /// differ slightly from the segment's exact coordinate.
        /// </summary>
        bool EqualsInRange(double a, double b, double c, bool d)
        {
            double min = Math.Min(b, c);
            double max = Math.Max(b, c);

            if (d)
            {
                min -= 0.0001;
                max += 0.0001;
            }

            return min <= a && a <= max;
        }

        /// <summary>
        /// Determines whether a point lies in a segment of the line.
        /// </summary>
        /// <param name="point">The point of interest.</param>
        /// <returns>True if the point is part of the segment.</returns>
        public bool ContainsInSegment(Point point)
        {
            // Endpoints are accepted before the Bounds check.
            if (point.Equals(pa) || point.Equals(pb)) return true;
            if (!Bounds.Contains(point)) return false;

            if (pa.X == pb.X) return point.X == pa.X;
            if (pa.Y == pb.Y) return point.Y == pa.Y;

            // A cross-product collinearity test with exact equality, so points that are off by a
            // rounding error are rejected.
            return (point.X - pa.X) * (pb.Y - pa.Y) == (point.Y - pa.Y) * (pb.X - pa.X);                       
        }
    }
}
