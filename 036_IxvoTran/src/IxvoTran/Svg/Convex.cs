/*
 * Computes the convex hull of a set of points with a monotone-chain scan. The constructor drops
 * duplicate points, and GenerateConvexHull sorts the rest in place by X, then Y. It then builds
 * one chain walking forward and a second walking backward, and joins them so each corner appears
 * once, starting at the lowest-X, lowest-Y point. Collinear middle points are dropped.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace IxvoTran.Svg
{
    public class Convex
    {
        /// <summary>
        /// Distinct input points, reordered in place by each GenerateConvexHull call.
        /// </summary>
        List<Point> _points;
        public Convex(Point[] points)
        {
            // List.Contains makes deduplication quadratic in the input length, but it keeps
            // first-seen order.
            List<Point> list = new();
            for(int i = 0; i < points.Length; i++)
            {
                if(!list.Contains(points[i]))
                {
                    list.Add(points[i]);
                }
            }
            _points = list;
        }
        public List<Point> GenerateConvexHull()
        {
            // Sorting by X, then Y, is what lets each pass keep only turns in one direction.
            _points.Sort(CompareDist);
            List<Point> hull = new();
            if(_points.Count == 0) 
            {
                return hull;
            }
            hull.Add(_points[0]);
            if (_points.Count < 2)
            {
                return hull;
            }
            else
            {
                hull.Add(_points[1]);
            }
            if (_points.Count < 3)
            {
                return hull;
            }
            // Each added point removes earlier middle points until the last three turn the kept
            // way.
            int i = 2;
            while(i < _points.Count)
            {
                hull.Add(_points[i]);
                while(hull.Count > 2 && isRightLeft(ref hull))
                {
                    hull.RemoveAt(hull.Count - 2);
                }
                i++;
            }
            // The second chain runs from the last sorted point back to the first.
            List<Point> reversed = new();
            reversed.Add(_points[_points.Count - 1]);
            reversed.Add(_points[_points.Count - 2]);
            for (i = _points.Count -3; i >= 0; i--)
            {
                reversed.Add(_points[i]);
                while(reversed.Count > 2 && isRightLeft(ref reversed))
                {
                    reversed.RemoveAt(reversed.Count - 2);
                }
            }
            // Its ends are the last and first sorted points, which are already in hull. For
            // (0,0),(1,0),(2,0), reversed shrinks to [(2,0),(0,0)] and then to empty, leaving hull
            // [(0,0),(2,0)].
            reversed.RemoveAt(0);
            reversed.RemoveAt(reversed.Count - 1);
            for(i = 0; i < reversed.Count;  i++)
            {
                hull.Add(reversed[i]);
            }
            return hull;
        }
        /// <summary>
        /// Orders by X, then by Y when X is equal, and returns 0 for equal points.
        /// </summary>
        int CompareDist(Point p, Point p1)
        {
            if (p.X == p1.X)
            {
                if (p.Y > p1.Y)
                {
                    return 1;
                }
                else if (p.Y < p1.Y)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            }
            else if (p.X > p1.X)
            {
                return 1;
            }
            else if (p.X < p1.X)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
        bool isRightLeft(ref List<Point> hull)
        {
            Point p1 = hull[hull.Count - 3];
            Point p2 = hull[hull.Count - 2];
            Point p3 = hull[hull.Count- 1];
            // Cross product of p3-p2 and p1-p2. A negative or zero (collinear) result drops the
            // middle point. For example, (0,0),(1,1),(2,0) gives 1*(-1) - (-1)*(-1) =
            // -2, so (1,1) is removed.
            return ((p3.X - p2.X) * (p1.Y - p2.Y) - (p3.Y - p2.Y) * (p1.X - p2.X)) <= 0;
        }
    }
}
