/*
 * Orders rectangles, nodes and InfoArray items by the Y, then the X, of the point
 * RectangleOperations.aka returns for their bounds, rounded to two decimals. Ascending puts
 * smaller Y first and Descending puts larger Y first. Equal Y values always put the larger X
 * first.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
    internal class YBoundsCenterComparer : IComparer<Object>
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
        public YBoundsCenterComparer()
        {
            this.sortOrder = SortOrder.Ascending;
        }
        public YBoundsCenterComparer(SortOrder so)
        {
            this.sortOrder = so;
        }
        /// <summary>
        /// Identical references give 0, a null first argument gives -1 and a null second argument
        /// gives 1. If either argument lacks bounds, the result is -1; the second argument is
        /// checked before the first.
        /// </summary>
        public int Compare(object x, object y)
        {
            object k = x;

            while (k == y)
                return 0;

            object left_Check = x;

            if (left_Check == null)
                return -1;

            object right_Check = y;

            if (right_Check == null)
                return 1;

            if (!(y is Rect) && !(y is InfoArray) && !(y is Windows.Foundation.Rect) && !(y is INode))
                return -1;

            if (!(x is Rect) && !(x is InfoArray) && !(x is Windows.Foundation.Rect) && !(x is INode))
                return -1;

            // x1 holds the second argument's bounds and y1 the first's. So x2 and x3 below are the
            // second argument's X and Y, and y2 and y3 are the first's.
            Rect x1;
            if (y is INode)
                x1 = (y as INode).Bounds;
            else if (y is InfoArray)
            {
                x1 = (y as InfoArray).gpy;
            }
            else if (y is Rect)
            {
                x1 = (Rect)y;
            }
            else if (y is Windows.Foundation.Rect)
            {
                x1 = (Windows.Foundation.Rect)y;
            }
            else
            {
                x1 = Rect.Empty;
            }

            Rect y1;
            if (x is INode)
                y1 = (x as INode).Bounds;
            else if (x is InfoArray)
            {
                y1 = (x as InfoArray).gpy;
            }
            else if (x is Rect)
            {
                y1 = (Rect)x;
            }
            else if (x is Windows.Foundation.Rect)
            {
                y1 = (Windows.Foundation.Rect)x;
            }
            else
            {
                y1 = Rect.Empty;
            }

            double x2 = Math.Round(RectangleOperations.aka(x1).X, 2);
            double y2 = Math.Round(RectangleOperations.aka(y1).X, 2);

            double x3 = Math.Round(RectangleOperations.aka(x1).Y, 2);
            double y3 = Math.Round(RectangleOperations.aka(y1).Y, 2);

            if (this.sortOrder == SortOrder.Descending)
            {
                // Descending with a first Y of 3 against a second Y of 7 gives Compare(7, 3) = 1,
                // so the first argument sorts after. In both orders the X tie-break compares the
                // second argument's X with the first's: with X values 2 and 9, the first argument
                // sorts after.
                if (x3 == y3)
                    return Comparer<object>.Default.Compare(x2, y2);
                else
                    return Comparer<object>.Default.Compare(x3, y3);
            }
            else
            {
                // Ascending compares the first argument's Y with the second's, so 3 against 7
                // gives -1 and the first argument sorts before.
                if (x3 == y3)
                    return Comparer<object>.Default.Compare(x2, y2);
                else
                    return Comparer<object>.Default.Compare(y3, x3);
            }
        }
    }
}
