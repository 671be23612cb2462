/*
 * Finds where the line through two points crosses a horizontal or vertical line through a given
 * point, and checks whether values fall within a segment's extent. Lines parallel to an axis are
 * handled separately so that no division by a near-zero difference takes place.
 */
using System;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout
{
    internal class LineIntersection
    {
        /// <summary>
        /// With solveForX it returns the x where the line crosses y = point.Y; otherwise the y
        /// where it crosses x = point.X. Example: start (0,0), end (4,2), point.Y 1 gives dx/dy = 2
        /// and coordinate 2. Apart from the axis-parallel cases, the result lies on the unbounded
        /// line and is not checked against the segment.
        /// </summary>
        public static bool TryGetIntersectionCoordinate(bool solveForX, Point start, Point end, Point point, out double coordinate)
        {
            double epsilon = Math.Pow(Math.E, -12);
            coordinate = 0;
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;
            if (solveForX)
            {
                // A vertical line has x = start.X at every y, but a hit is reported only inside
                // the segment's y-span.
                if (Math.Abs(dx) < epsilon)
                {
                    if (IsWithinRange(start, end, point.Y, false))
                    {
                        coordinate = start.X;
                        return true;
                    }
                    return false;
                }
                // A horizontal line never meets a horizontal crossing line at a single x.
                if (Math.Abs(dy) < epsilon)
                {
                    return false;
                }
                coordinate = dx / dy * (point.Y - start.Y) + start.X;
            }
            else
            {
                if (Math.Abs(dy) < epsilon)
                {
                    if (IsWithinRange(start, end, point.X, true))
                    {
                        coordinate = start.Y;
                        return true;
                    }
                    return false;
                }
                if (Math.Abs(dx) < epsilon)
                {
                    return false;
                }
                coordinate = dy / dx * (point.X - start.X) + start.Y;
            }
            return true;
        }

        /// <summary>
        /// Inclusive at both ends and independent of the order of start and end.
        /// </summary>
        public static bool IsWithinRange(Point start, Point end, double value, bool horizontal)
        {
            if (horizontal)
            {
                return value - Math.Min(start.X, end.X) >= 0 && value - Math.Max(start.X, end.X) <= 0;
            }
            return value - Math.Min(start.Y, end.Y) >= 0 && value - Math.Max(start.Y, end.Y) <= 0;
        }

        /// <summary>
        /// Tests the segment's bounding box, not the line itself: for (0,0)-(4,4), the point (3,1)
        /// passes.
        /// </summary>
        public static bool IsPointWithinSegment(Point start, Point end, Point point)
        {
            return IsWithinRange(start, end, point.X, true) && IsWithinRange(start, end, point.Y, false);
        }
    }
}
