/*
 * Small helpers for the layout code: a rectangle offset, a test that one rectangle holds all four
 * corners of another, a dictionary key check, and first and last point accessors.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Diagramming;
using Windows.Foundation;

namespace IxvoTran.Layout
{
    internal static partial class Interop
    {
        /// <summary>
        /// Rect is a struct, so this shifts a copy and returns it while the caller's rectangle
        /// stays as it was; e.g. (10,10) offset by (5,-3) gives (15,7).
        /// </summary>
        public static Rect OffsetRect(Rect r, double dx, double dy)
        {
            r.X = r.X + dx;
            r.Y += dy;
            return r;
        }

        public static bool IntersectsCompletely(this Rect r, Rect other)
        {
            return 
                r.Contains(IxvoTran.Utilities.BottomLeft(other)) && r.Contains(IxvoTran.Utilities.BottomRight(other)) &&
                r.Contains(IxvoTran.Utilities.TopLeft(other)) && r.Contains(IxvoTran.Utilities.TopRight(other));
        }

        /// <summary>
        /// The inner call binds to the dictionary's own instance ContainsKey, since C# prefers
        /// instance methods over extensions, so this does not call itself.
        /// </summary>
        public static bool ContainsKey<T0, T1>(this IDictionary<T0, T1> dict, T0 key)
        {
            return dict.ContainsKey(key);
        }

        internal static Point getFirst(this IList<Point> points)
        {
            return points[0];
        }

        internal static Point getLast(this IList<Point> points)
        {
            return points[points.Count - 1];
        }
    }
}
