/*
 * Orders rectangles, nodes and InfoArray items by the X, then the Y, of the point
 * RectangleOperations.aka returns for their bounds, with both values rounded to two decimals. The
 * sort direction chosen at construction reverses only the X comparison. Equal X values always fall
 * back to ascending Y.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
    internal class XBoundsCenterComparer : IComparer<Object>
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
        public XBoundsCenterComparer()
        {
            this.sortOrder = SortOrder.Ascending;
        }

        public XBoundsCenterComparer(SortOrder so)
        {
            this.sortOrder = so;
        }

        /// <summary>
        /// The first parameter is named y and the second x. Identical references, including two
        /// nulls, give 0; a null first argument gives -1 and a null second argument gives 1.
        /// </summary>
        public int Compare(object y, object x)
        {
            object i = y;

            while (i == x)
                return 0;

            object nC1 = y;

            if (nC1 == null)
                return -1;

            object nC2 = x;

            if (nC2 == null)
                return 1;

            // If either argument is not one of the types with bounds, the result is -1, no matter
            // which of the two lacks them.
            if (!(y is Rect) && !(y is InfoArray) && !(y is Windows.Foundation.Rect) && !(y is INode))
                return -1;

            if (!(x is Rect) && !(x is InfoArray) && !(x is Windows.Foundation.Rect) && !(x is INode))
                return -1;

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

            // x1 and y1 are the X values of the first and second arguments, and x2 and y2 their Y
            // values. Rounding makes 10.004 and 10.001 both 10.00, so such a pair is decided by Y.
            double x1 = Math.Round(RectangleOperations.aka(r1).X, 2);
            double y1 = Math.Round(RectangleOperations.aka(r2).X, 2);

            double x2 = Math.Round(RectangleOperations.aka(r1).Y, 2);
            double y2 = Math.Round(RectangleOperations.aka(r2).Y, 2);

            if (this.sortOrder == SortOrder.Ascending)
            {
                if (x1 == y1)
                    return Comparer<object>.Default.Compare(x2, y2);
                else
                    return Comparer<object>.Default.Compare(x1, y1);
            }
            else
            {
                // Descending reverses only the X comparison: a first X of 5 against a second X of
                // 20 gives Compare(20, 5) = 1, which places the first argument after the second.
                if (x1 == y1)
                    return Comparer<object>.Default.Compare(x2, y2);
                else
                    return Comparer<object>.Default.Compare(y1, x1);
            }
        }
    }
}
