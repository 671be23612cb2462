/*
 * Point helpers for layout paths: midpoints, distances, a point a set distance along a line from
 * either end, and inserting a midpoint into a two-point path. Both InsertMidpoint overloads change
 * the list they are given and return that same list.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
    internal class PointGeometry
    {
        public static Point Midpoint(Point first, Point second)
        {
            // Min plus half the absolute difference equals the plain average of the two
            // coordinates.
            return new Point(Math.Min(first.X, second.X) + Math.Abs(first.X - second.X) / 2, Math.Min(first.Y, second.Y) + Math.Abs(first.Y - second.Y) / 2);
        }

        /// <summary>
        /// Moves distance along the direction from start to end, forward from start or backward
        /// from end. Example: (0,0) to (3,4), distance 5: slope 4/3, dx = sqrt(25/(16/9+1)) = 3, dy
        /// = 4, giving (3,4).
        /// </summary>
        public static Point PointAlongSlope(Point start, Point end, double distance, bool fromStart)
        {
            double epsilon = Math.Pow(Math.E, -12);
            double x, y, slope;
            // Vertical case: only y moves, in the direction of the sign of the y difference; if
            // the points coincide, that sign is 0 and the y value stays where it was.
            if (Math.Abs(end.X - start.X) < epsilon)
            {
                x = end.X;
                slope = end.Y - start.Y;
                if (fromStart)
                {
                    y = start.Y + Math.Sign(slope) * distance;
                }
                else
                {
                    y = end.Y - Math.Sign(slope) * distance;
                }
                return new Point(x, y);
            }
            slope = (end.Y - start.Y) / (end.X - start.X);
            double dx, dy;
            // A slope of -1 is handled directly.
            if (Math.Abs(slope + 1) < epsilon)
            {
                dx = Math.Sqrt(distance * distance / 2);
                dy = -dx;
            }
            else
            {
                dx = Math.Sqrt(distance * distance / (slope * slope + 1));
                dy = slope * dx;
            }
            // dx is a non-negative magnitude and dy follows the slope, so multiplying both by the
            // sign of the x difference points the step toward end.
            if (fromStart)
            {
                x = start.X + Math.Sign(end.X - start.X) * dx;
                y = start.Y + Math.Sign(end.X - start.X) * dy;
            }
            else
            {
                x = end.X - Math.Sign(end.X - start.X) * dx;
                y = end.Y - Math.Sign(end.X - start.X) * dy;
            }
            return new Point(x, y);
        }

        public static double Distance(Point first, Point second)
        {
            return Math.Sqrt((second.X - first.X) * (second.X - first.X) + (second.Y - first.Y) * (second.Y - first.Y));
        }

        /// <summary>
        /// offset is added under the root to the squared distance: points 5 apart with offset 11
        /// give sqrt(36) = 6.
        /// </summary>
        public static double AdjustedDistance(Point first, Point second, double offset)
        {
            return Math.Sqrt((second.X - first.X) * (second.X - first.X) + (second.Y - first.Y) * (second.Y - first.Y) + offset);
        }

        /// <summary>
        /// Only a list of exactly two Points gets a midpoint inserted at index 1; any other list
        /// comes back unchanged.
        /// </summary>
        internal static ArrayList InsertMidpoint(ArrayList points)
        {
            if (points.Count != 2)
            {
                return points;
            }
            if (!(points[0] is Point) || !(points[1] is Point))
            {
                return points;
            }
            Point first = (Point)points[0];
            Point second = (Point)points[1];
            Point middle = Midpoint(first, second);
            points.Insert(1, middle);
            return points;
        }

        internal static PointList InsertMidpoint(PointList points)
        {
            if (points.Count != 2)
            {
                return points;
            }
            Point first = points[0];
            Point second = points[1];
            Point middle = Midpoint(first, second);
            points.Insert(1, middle);
            return points;
        }
    }
}
