namespace IxvoTran.Diagramming.Silverlight.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using IxvoTran.Diagramming.Silverlight;
    using System.Collections;

    /// <summary>
    /// This class defines a method for comparison of bounds of a shapes.
    /// </summary>
    internal class XBoundsComparer : IComparer<Object>
    {
        /// <summary>
        /// The enumeration type wich values define how to sort.
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Sort by X in ascending order.
            /// </summary>
            Ascending,
            /// <summary>
            /// Sort by X in descending order.
            /// </summary>
            Descending
        }

        private SortOrder _sortOrder;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="XBoundsComparer"/> class.
        /// </summary>
        public XBoundsComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="XBoundsComparer"/> class.
        /// </summary>
        public XBoundsComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        // Method comparing two instances of IComparable shapes.
        // Returns:
        //  < 0 - this instance precedes value in the sort order
        //    0 - y is in the same position in the sort order as this
        //  > 0 - this instance follows value in the sort order
        public int Compare(object y, object x)
        {
            if (y == x)
                return 0;
            if (y == null)
                return -1;
            if (x == null)
                return 1;

            if (!(y is ShapeNode || y is InfoArray || y is Rect || y is CoupleObjectBounds))
                return -1;

            if (!(x is ShapeNode || x is InfoArray || x is Rect || x is CoupleObjectBounds))
                return -1;

            Rect rectY;
            if (y is ShapeNode)
                rectY = (y as ShapeNode).Bounds;
            else if (y is InfoArray)
                rectY = (y as InfoArray).Bounds;
            else if (y is Rect)
                rectY = (Rect)y;
            else
            {
                rectY = ((CoupleObjectBounds)y).Bounds;
            }

            Rect rectX;
            if (x is ShapeNode)
                rectX = (x as ShapeNode).Bounds;
            else if (x is InfoArray)
                rectX = (x as InfoArray).Bounds;
            else if (x is Rect)
                rectX = (Rect)x;
            else
            {
                rectX = ((CoupleObjectBounds)x).Bounds;
            }
         
            // Get X and Y for each shape in list
            double yY = Math.Round(rectY.Y, 2);
            // The same two-decimal rounding as in YBoundsComparer applies, so coordinates that
            // differ below 0.005 can tie.
            double xY = Math.Round(rectX.Y, 2);
            double yX = Math.Round(rectY.X, 2);
            double xX = Math.Round(rectX.X, 2);


            //// if ascending then...
            if (_sortOrder == SortOrder.Ascending)
            {
                // Given a tie on the X, break it by sorting on the Y
                // from small to large.
                if (yX == xX)
                    return Comparer<double>.Default.Compare(yY, xY);
                return Comparer<double>.Default.Compare(yX, xX);
            }
            // else descending then... Sort from largest to smallest.
            else
            {
                // Given a tie on the X, break it by sorting on the Y
                // from small to large.
                if (yX == xX)
                    return Comparer<double>.Default.Compare(yY, xY);
                // The operands are swapped to reverse the X order, while the Y tie-break above
                // stays ascending.
                return Comparer<double>.Default.Compare(xX, yX);
            }
        }
    }
}
