/*
 * Static angle, intersection, distance and ellipse helpers for chart layout code, none of which
 * keep state. NormalizeAngle folds an angle into one turn, and the projected-ellipse lookup uses
 * it to decide whether to add the ellipse's projection to a point's Y. The two segment tests find
 * where the infinite lines through two LeaderLines meet. They then keep that point only if it lies
 * on both segments, using the double-precision distance. The Distinct methods return copies in
 * input order with repeated entries dropped.
 */
using System;
using System.Collections.Generic;
using System.Windows;

internal class GeometryHelper
{
    /// <summary>
    /// Whole turns are removed by truncating angle / 360 toward zero, and a negative remainder is
    /// then lifted by one turn. Examples: 725 gives 2 turns and 5; -30 gives 0 turns and 330; -400
    /// gives -1 turn, -40, then 320; -360 gives 0.
    /// </summary>
    internal static double NormalizeAngle(double angle)
    {
        double remainder;
        int turns = ((int)angle) / 360;
        remainder = angle - (turns * 360);
        if (remainder < 0.0)
        {
            return (360.0 + remainder);
        }
        return remainder;
    }

    /// <summary>
    /// Folding happens once, after the sum, so 300 + 100 gives 40.
    /// </summary>
    internal static double NormalizedAngleSum(double first, double second)
    {
        return NormalizeAngle(first + second);
    }

    /// <summary>
    /// Returns false straight away in three cases: both segments are vertical, both are horizontal,
    /// or the first begin X equals the second begin X while the end Ys match. Otherwise it solves
    /// for the crossing of the two lines.
    /// </summary>
    internal static bool SegmentsIntersect(LeaderLine first, LeaderLine second, Point intersection)
    {
        bool parallel = false;
        double slope1;
        double slope2;
        double x;
        double y;
        Point beginPnt = first.beginPnt;
        Point endPnt = first.endPnt;
        Point otherBegin = second.beginPnt;
        Point otherEnd = second.endPnt;
        if (((beginPnt.X == endPnt.X) && (otherBegin.X == otherEnd.X)) || (((beginPnt.Y == endPnt.Y) && (otherBegin.Y == otherEnd.Y)) || ((beginPnt.X == otherBegin.X) && (endPnt.Y == otherEnd.Y))))
        {
            return false;
        }
        // A vertical first segment has no slope, so x is its X and y is read off the second
        // segment's line. Example: first at x = 5 and second from (0,0) to (10,10) give slope2 = 1
        // and y = 0 - 1 * (0 - 5) = 5.
        if (beginPnt.X == endPnt.X)
        {
            x = endPnt.X;
            slope2 = (otherBegin.Y - otherEnd.Y) / (otherBegin.X - otherEnd.X);
            y = otherBegin.Y - (slope2 * (otherBegin.X - x));
        }
        else if (otherBegin.X == otherEnd.X)
        {
            x = otherBegin.X;
            slope1 = (beginPnt.Y - endPnt.Y) / (beginPnt.X - endPnt.X);
            y = beginPnt.Y - (slope1 * (beginPnt.X - x));
        }
        else
        {
            slope1 = (beginPnt.Y - endPnt.Y) / (beginPnt.X - endPnt.X);
            slope2 = (otherBegin.Y - otherEnd.Y) / (otherBegin.X - otherEnd.X);
            // Equal slopes mark the pair parallel, and the method then returns false whatever x
            // and y came out as.
            if (slope1 == slope2)
            {
                parallel = true;
            }
            // x solves y1 + m1(x - x1) = y2 + m2(x - x2), and y is taken on the second line.
            // Example: (0,0)-(10,10) and (0,10)-(10,0) give m1 = 1, m2 = -1, x = 10 / 2 = 5 and y
            // = 1 * (0 - 5) + 10 = 5.
            x = (((otherBegin.Y + (slope1 * beginPnt.X)) - beginPnt.Y) - (slope2 * otherBegin.X)) / (slope1 - slope2);
            y = ((-slope2 * (otherBegin.X - x)) + otherBegin.Y);
        }
        if (!parallel)
        {
            intersection = new Point(x, y);
            // A point lies on a segment when its distances to both ends sum to the segment length.
            // The 0.00001 tolerance allows for rounding; the distances and lengths here are kept
            // in double, because a float loses more than that on long segments.
            if ((Math.Abs((double)(DistanceDouble(beginPnt, endPnt) - (DistanceDouble(intersection, beginPnt) + DistanceDouble(intersection, endPnt)))) <= 0.00001) && (Math.Abs((double)(DistanceDouble(otherBegin, otherEnd) - (DistanceDouble(intersection, otherBegin) + DistanceDouble(intersection, otherEnd)))) <= 0.00001))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Runs the same test as SegmentsIntersect, keeping the candidate point in a local, so only the
    /// bool leaves the method.
    /// </summary>
    internal static bool SegmentsCross(LeaderLine first, LeaderLine second)
    {
        bool parallel = false;
        double slope1;
        double slope2;
        double x;
        double y;
        Point point;
        Point beginPnt = first.beginPnt;
        Point endPnt = first.endPnt;
        Point otherBegin = second.beginPnt;
        Point otherEnd = second.endPnt;
        if (((beginPnt.X == endPnt.X) && (otherBegin.X == otherEnd.X)) || (((beginPnt.Y == endPnt.Y) && (otherBegin.Y == otherEnd.Y)) || ((beginPnt.X == otherBegin.X) && (endPnt.Y == otherEnd.Y))))
        {
            return false;
        }
        if (beginPnt.X == endPnt.X)
        {
            x = endPnt.X;
            slope2 = (otherBegin.Y - otherEnd.Y) / (otherBegin.X - otherEnd.X);
            y = otherBegin.Y - (slope2 * (otherBegin.X - x));
        }
        else if (otherBegin.X == otherEnd.X)
        {
            x = otherBegin.X;
            slope1 = (beginPnt.Y - endPnt.Y) / (beginPnt.X - endPnt.X);
            y = beginPnt.Y - (slope1 * (beginPnt.X - x));
        }
        else
        {
            slope1 = (beginPnt.Y - endPnt.Y) / (beginPnt.X - endPnt.X);
            slope2 = (otherBegin.Y - otherEnd.Y) / (otherBegin.X - otherEnd.X);
            if (slope1 == slope2)
            {
                parallel = true;
            }
            x = (((otherBegin.Y + (slope1 * beginPnt.X)) - beginPnt.Y) - (slope2 * otherBegin.X)) / (slope1 - slope2);
            y = ((-slope2 * (otherBegin.X - x)) + otherBegin.Y);
        }
        if (!parallel)
        {
            point = new Point(x, y);
            // Example: for (5,5) on (0,0)-(10,10), each end distance is 7.071, and together they
            // match the 14.142 length within 0.00001.
            if ((Math.Abs((double)(DistanceDouble(beginPnt, endPnt) - (DistanceDouble(point, beginPnt) + DistanceDouble(point, endPnt)))) <= 0.00001) && (Math.Abs((double)(DistanceDouble(otherBegin, otherEnd) - (DistanceDouble(point, otherBegin) + DistanceDouble(point, otherEnd)))) <= 0.00001))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Euclidean distance narrowed to float.
    /// </summary>
    internal static float Distance(Point first, Point second)
    {
        return (float)Math.Sqrt((double)(((first.X - second.X) * (first.X - second.X)) + ((first.Y - second.Y) * (first.Y - second.Y))));
    }

    /// <summary>
    /// Uses the same formula as Distance but returns the double unrounded; both segment tests call
    /// it.
    /// </summary>
    private static double DistanceDouble(Point first, Point second)
    {
        return Math.Sqrt(((first.X - second.X) * (first.X - second.X)) + ((first.Y - second.Y) * (first.Y - second.Y)));
    }

    /// <summary>
    /// Asks GetEllipsePoint for angle plus Rotation minus 90, then adds Projection to Y when angle
    /// plus Rotation, folded into one turn, is from 90 to 270 inclusive. Example: angle 100 with
    /// rotation 0 gives 100, so Projection is added; angle 300 with rotation 100 folds to 40, so Y
    /// is unchanged.
    /// </summary>
    internal static Point PointOnProjectedEllipse(double angle, ProjectedEllipse ellipse)
    {
        Rect rect = new Rect(ellipse.Center.X - ellipse.RadiusA, ellipse.Center.Y - ellipse.RadiusB, 2.0 * ellipse.RadiusA, 2.0 * ellipse.RadiusB);
        double projectedY;
        Point center = ellipse.Center;
        Point result = new Point(0.0, 0.0);
        BarChartLayouts.GetEllipsePoint(center, angle + ellipse.Rotation - 90.0, ellipse.RadiusA, ellipse.RadiusB, ref result);
        double x = result.X;
        double y = result.Y;
        double normalizedAngle = NormalizedAngleSum(angle, ellipse.Rotation);
        if ((normalizedAngle >= 90.0) && (normalizedAngle <= 270.0))
        {
            projectedY = y + ellipse.Projection;
        }
        else
        {
            projectedY = y;
        }
        return new Point(x, projectedY);
    }

    /// <summary>
    /// Returns the GetEllipsePoint result for angle minus 90 about center, with no rotation or
    /// projection step.
    /// </summary>
    public static Point PointOnEllipse(double angle, double radiusA, double radiusB, Point center, double projection, float offset)
    {
        Rect rect = new Rect(center.X - radiusA, center.Y - radiusB, 2.0 * radiusA, 2.0 * radiusB);
        Point result = new Point(0.0, 0.0);
        BarChartLayouts.GetEllipsePoint(center, angle - 90.0, radiusA, radiusB, ref result);
        double x = result.X;
        double y = result.Y;
        return new Point(x, y);
    }

    /// <summary>
    /// Looks the angle up on a new ellipse with the same center, rotation and projection and both
    /// radii grown by offset; the passed ellipse is not written. Example: radii 50 and 30 with
    /// offset 10 become 60 and 40, and a negative offset shrinks them.
    /// </summary>
    public static Point PointOnOffsetEllipse(double angle, ProjectedEllipse ellipse, float offset)
    {
        ProjectedEllipse offsetEllipse = new ProjectedEllipse();
        offsetEllipse.Center = ellipse.Center;
        offsetEllipse.RadiusA = ellipse.RadiusA + offset;
        offsetEllipse.RadiusB = ellipse.RadiusB + offset;
        offsetEllipse.Projection = ellipse.Projection;
        offsetEllipse.Rotation = ellipse.Rotation;
        return PointOnProjectedEllipse(angle, offsetEllipse);
    }

    /// <summary>
    /// Keeps the first occurrence of each item in input order. List.IndexOf compares with
    /// LabelPlacement's default equality and scans the result so far, so the time grows with the
    /// square of the count. An empty list gives an empty list.
    /// </summary>
    public static List<LabelPlacement> DistinctItems(List<LabelPlacement> items)
    {
        List<LabelPlacement> list = new List<LabelPlacement>();
        for (int i = 0; i < items.Count; i++)
        {
            if (list.IndexOf(items[i]) < 0)
            {
                list.Add(items[i]);
            }
        }
        return list;
    }

    /// <summary>
    /// Applies the same first-occurrence filter to Rects, whose equality compares position and
    /// size. Example: [(0,0,5,5), (1,1,2,2), (0,0,5,5)] keeps the first two.
    /// </summary>
    public static List<Rect> DistinctRects(List<Rect> items)
    {
        List<Rect> list = new List<Rect>();
        for (int i = 0; i < items.Count; i++)
        {
            if (list.IndexOf(items[i]) < 0)
            {
                list.Add(items[i]);
            }
        }
        return list;
    }
}
