/*
 * Two comparers sort layout items by position. They accept ShapeNode, InfoArray or
 * CoupleObjectBounds objects, or boxed Rect values, and read the bounds of each. YBoundsComparer
 * orders rows, by top edge and then left edge; XBoundsComparer orders columns, by left edge and
 * then top edge. Coordinates are rounded to two decimals first, so positions that round to the
 * same value count as aligned. The descending order reverses only the primary coordinate, and ties
 * are always broken in ascending order of the other one.
 */
namespace IxvoTran.Diagramming.Wpf.Layout
{
    using System;
    using System.Collections;
    using System.Windows;

    /// <summary>
    /// Make comparison of the coordinates X,Y of the BoundsRectangle.
    /// 
    /// Sorting by the coordinate Y.
    /// </summary>
    internal class YBoundsComparer : IComparer
    {

        private SortOrder _sortOrder;

        public YBoundsComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public YBoundsComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        public int Compare(object x, object y)
        {
            // The same reference compares equal, null sorts first, and an object of any other type
            // on either side gives -1.
            if (x == y)
                return 0;

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            if (!(x is ShapeNode) && !(x is InfoArray) && !(x is Rect) && !(x is CoupleObjectBounds))
                return -1;

            if (!(y is ShapeNode) && !(y is InfoArray) && !(y is Rect) && !(y is CoupleObjectBounds))
                return -1;

            Rect firstBounds;
            Rect secondBounds;

            if (x is ShapeNode)
                firstBounds = ((x as ShapeNode).Bounds);
            else if (x is InfoArray)
                firstBounds = ((x as InfoArray).Bounds);
            else if (x is Rect)
                firstBounds = ((Rect)x);
            else
                firstBounds = ((CoupleObjectBounds)x).Bounds;

            if (y is ShapeNode)
                secondBounds = ((y as ShapeNode).Bounds);
            else if (y is InfoArray)
                secondBounds = ((y as InfoArray).Bounds);
            else if (y is Rect)
                secondBounds = ((Rect)y);
            else
                secondBounds = ((CoupleObjectBounds)y).Bounds;

            // (5, 10.001) against (3, 10.004) ties on Y at 10.00, so X decides and the result is
            // positive.
            double XCoord1 = Math.Round(firstBounds.X, 2);
            double XCoord2 = Math.Round(secondBounds.X, 2);
            double YCoord1 = Math.Round(firstBounds.Y, 2);
            double YCoord2 = Math.Round(secondBounds.Y, 2);

            if (_sortOrder == SortOrder.Ascending)
            {
                if (YCoord1 == YCoord2)
                    return Comparer.Default.Compare(XCoord1, XCoord2);
                else
                    return Comparer.Default.Compare(YCoord1, YCoord2);
            }
            else
            {
                // Descending reverses the Y comparison only; items in the same row still run left
                // to right.
                if (YCoord1 == YCoord2)
                    return Comparer.Default.Compare(XCoord1, XCoord2);
                else
                    return Comparer.Default.Compare(YCoord2, YCoord1);
            }
        }
        public enum SortOrder
        {
            Ascending,
            Descending
        }
    }

    /// <summary>
    /// Mke comparison of the coordinates X,Y of the BoundsRectangle.
    /// 
    /// Sorting by the coordinate X.
    /// </summary>
    internal class XBoundsComparer : IComparer
    {

        private SortOrder _sortOrder;

        public XBoundsComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public XBoundsComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        /// <summary>
        /// The parameters are named in swapped order, but x here is still the first argument: firstBounds
        /// is built from y, the first argument.
        /// </summary>
        public int Compare(object y, object x)
        {
            // Same rules as YBoundsComparer: equal references compare equal, nulls sort first, and
            // any unsupported type gives -1.
            if (y == x)
                return 0;

            if (y == null)
                return -1;

            if (x == null)
                return 1;

            if (!(y is ShapeNode) && !(y is InfoArray) && !(y is Rect) && !(y is CoupleObjectBounds))
                return -1;

            if (!(x is ShapeNode) && !(x is InfoArray) && !(x is Rect) && !(x is CoupleObjectBounds))
                return -1;

            Rect firstBounds;
            Rect secondBounds;

            if (y is ShapeNode)
                firstBounds = ((y as ShapeNode).Bounds);
            else if (y is InfoArray)
                firstBounds = ((y as InfoArray).Bounds);
            else if (y is Rect)
                firstBounds = ((Rect)y);
            else
                firstBounds = ((CoupleObjectBounds)y).Bounds;

            if (x is ShapeNode)
                secondBounds = ((x as ShapeNode).Bounds);
            else if (x is InfoArray)
                secondBounds = ((x as InfoArray).Bounds);
            else if (x is Rect)
                secondBounds = ((Rect)x);
            else
                secondBounds = ((CoupleObjectBounds)x).Bounds;

            double YCoord1 = Math.Round(firstBounds.Y, 2);
            double YCoord2 = Math.Round(secondBounds.Y, 2);
            double XCoord1 = Math.Round(firstBounds.X, 2);
            double XCoord2 = Math.Round(secondBounds.X, 2);

            if (_sortOrder == SortOrder.Ascending)
            {

                // Items in the same column after rounding are ordered top to bottom, whatever the
                // sort order.
                if (XCoord1 == XCoord2)
                    return Comparer.Default.Compare(YCoord1, YCoord2);
                else
                    return Comparer.Default.Compare(XCoord1, XCoord2);
            }
            else
            {
                // Descending reverses only the X comparison.
                if (XCoord1 == XCoord2)
                    return Comparer.Default.Compare(YCoord1, YCoord2);
                else
                    return Comparer.Default.Compare(XCoord2, XCoord1);
            }
        }
        public enum SortOrder
        {
            Ascending,
            Descending
        }
    }

}
