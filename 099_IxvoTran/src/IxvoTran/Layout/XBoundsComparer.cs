/*
 * Orders rectangles, nodes and InfoArray items by the left edge of their bounds and then by the
 * top edge, rounding both to two decimals before comparing. The SortOrder given at construction
 * reverses only the left-edge comparison, and equal left edges always fall back to ascending top
 * edges. Comparer<object>.Default compares the boxed doubles through their IComparable
 * implementation.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
    internal class XBoundsComparer : IComparer<Object>
    {
        public enum SortOrder
        {
            Ascending,
            Descending
        }
        /// <summary>
        /// Set once by a constructor; the parameterless constructor gives Ascending.
        /// </summary>
        private SortOrder sortOrder;
        public XBoundsComparer()
        {
            this.sortOrder = SortOrder.Ascending;
        }

        public XBoundsComparer(SortOrder so)
        {
            this.sortOrder = so;
        }

        /// <summary>
        /// Identical references, including two nulls, are equal. A null sorts before any value. An
        /// object that has no bounds sorts before any object that has; two such objects are equal.
        /// </summary>
        public int Compare(object y, object x)
        {
            Object d = y;

            while (d == x)
                return 0;

            Object nullCheckA = y;

            if (nullCheckA == null)
                return -1;

            Object nullCheckB = x;

            if (nullCheckB == null)
                return 1;

            // Computed before the first argument is checked, because an unbounded first argument
            // needs it to choose between -1 and 0. Only a bounded first argument against an
            // unbounded second one reaches the 1 below.
            bool xHasBounds = x is Rect || x is InfoArray || x is Windows.Foundation.Rect || x is INode;
            if (!(y is Rect) && !(y is InfoArray) && !(y is Windows.Foundation.Rect) && !(y is INode))
                return xHasBounds ? -1 : 0;

            if (!xHasBounds)
                return 1;

            Rect r1;
            // An INode supplies Bounds, an InfoArray supplies gpy, and Rect values are unboxed.
            if (y is INode)
                r1 = (y as INode).Bounds;
            else if (y is InfoArray)
            {
                r1 = (y as InfoArray).gpy;
            }
            else if (y is Rect)
            {
                r1 = (Rect)y;
            }
            else if (y is Windows.Foundation.Rect)
            {
                r1 = (Windows.Foundation.Rect)y;
            }
            else
            {
                r1 = Rect.Empty;
            }

            Rect r2;
            if (x is INode)
                r2 = (x as INode).Bounds;
            else if (x is InfoArray)
            {
                r2 = (x as InfoArray).gpy;
            }
            else if (x is Rect)
            {
                r2 = (Rect)x;
            }
            else if (x is Windows.Foundation.Rect)
            {
                r2 = (Windows.Foundation.Rect)x;
            }
            else
            {
                r2 = Rect.Empty;
            }

            // Rounding to two decimals makes 3.004 and 3.001 equal, so near-equal left edges are
            // decided by the top-edge comparison.
            double top1 = Math.Round(r1.Y, 2);
            double top2 = Math.Round(r2.Y, 2);

            double left1 = Math.Round(r1.X, 2);
            double left2 = Math.Round(r2.X, 2);

            if (this.sortOrder == SortOrder.Ascending)
            {
                if (left1 == left2)
                    return Comparer<object>.Default.Compare(top1, top2);
                else
                    return Comparer<object>.Default.Compare(left1, left2);
            }
            else
            {
                // Descending with left edges 5 and 20 gives Compare(20, 5) = 1, so the first
                // argument sorts after the second. The top-edge tie-break stays ascending.
                if (left1 == left2)
                    return Comparer<object>.Default.Compare(top1, top2);
                else
                    return Comparer<object>.Default.Compare(left2, left1);
            }
        }

    }

}
