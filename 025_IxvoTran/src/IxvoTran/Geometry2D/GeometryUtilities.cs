/*
 * Simplifies a polyline by dropping repeated points and any middle point that lies within a
 * distance of the segment joining its neighbours. Each point keeps its original index, so callers
 * can map the points that remain back to the input. FilterCollinearPointsWithIdx marks points with
 * Ignore and returns the unmarked ones. FilterCollinearPoints applies it only when the development
 * flag is set, and otherwise returns the input as a new array.
 */
using System.Linq;
using System.Windows;
using System.Collections.Generic;

namespace IxvoTran.Geometry2D
{
    static class GeometryUtilities 
    {
        public static bool AreClose(double a, double b) 
        {
            return (System.Math.Abs(a - b) < Epsilon);
        }

        internal static List<IndexedPoint> FilterCollinearPointsWithIdx(IList<Point> points, double maxDist)
        {
            // idxPoints[1] is read below, so the input must hold at least two points.
            var idxPoints = points.Select((point, index) => new IndexedPoint(point, index)).ToList();

            // removes consecutive equal points:
            for (int i = idxPoints.Count - 1 - 1; i > 0; --i)
            {
                // Marks the earlier of two equal neighbours, so for a run of equal points only the
                // last one remains.
                if (idxPoints[i].Point == idxPoints[i+1].Point)
                    idxPoints[i].Ignore = true;
            }
            // comparing idxPoints[1] and idxPoints[0] here, because idxPoints[0] shouldn't be ignored
            // and, potentially idxPoints[0] is equal to idxPoints[1]:
            if (idxPoints[1].Point == idxPoints[0].Point)
                idxPoints[1].Ignore = true;

            // Walks backwards, testing each middle point against the segment between its original
            // neighbours; the marks are not consulted. For example, (0,0), (5,0.1), (10,0) with
            // maxDist 0.5 drops the middle point, which is 0.1 away.
            for (int i = idxPoints.Count - 1; i > 1; --i) 
            {
                // use vars to make code more readable:
                Point p1 = idxPoints[i].Point;
                Point p2 = idxPoints[i-1].Point;
                Point p3 = idxPoints[i-2].Point;

                // Duplicates were already handled above.
                if (p2 == p3 || p2 == p1)
                    continue;
                var l1 = new Line(p1, p3);

                if (Utilities.DistToLineSegment(p2, p1, p3) < maxDist)
                    idxPoints[i-1].Ignore = true;
            }
            
            // The first and last points are never marked, so both always remain.
            return idxPoints.FindAll(ip => !ip.Ignore);
        }

        internal static IList<Point> FilterCollinearPoints(IList<Point> points, double maxDist)
        {
            if (Diagramming.Wpf.DevFlags.LinkCrossingsFilterCollinearPoints)
                return FilterCollinearPointsWithIdx(points, maxDist)
                    .Where(ip => !ip.Ignore)
                    .Select(ip => ip.Point)
                    .ToList();
            return points.ToArray();
        }

        private static double Epsilon = 0.000001;
    }

    /// <summary>
    /// Pairs a point with its position in the input list and a removal mark.
    /// </summary>
    class IndexedPoint
    {
        internal IndexedPoint(Point point, int index)
        {
            Point = point;
            Index = index;
            Ignore = false;
        }

        internal Point Point;
        internal int Index;
        internal bool Ignore;
    }
}
