namespace IxvoTran.Diagramming.Silverlight.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using IxvoTran.Diagramming.Silverlight;
    using System.Collections;

    /// <summary>
    /// This class defines a method for comparison of bounds of a shapes.
    /// </summary>
    internal class YBoundsComparer : IComparer<Object>
    {
        /// <summary>
        /// The enumeration type wich values define how to sort.
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Sort by Y in ascending order.
            /// </summary>
            Ascending,
            /// <summary>
            /// Sort by Y in descending order.
            /// </summary>
            Descending
        }

        private SortOrder _sortOrder;

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="YBoundsComparer"/> class.
        /// </summary>
        public YBoundsComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="YBoundsComparer"/> class.
        /// </summary>
        public YBoundsComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        // Method comparing two instances of IComparable shapes.
        // Returns:
        //  < 0 - this instance precedes value in the sort order
        //    0 - y is in the same position in the sort order as this
        //  > 0 - this instance follows value in the sort order
        public int Compare(object x, object y)
        {
            if (x == y)
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;

            if (!(x is ShapeNode || x is InfoArray || x is Rect || x is CoupleObjectBounds))
                return -1;

            if (!(y is ShapeNode || y is InfoArray || y is Rect || y is CoupleObjectBounds))
                return -1;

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
           
            // Rounding to two decimals makes near-equal coordinates tie. For example, 10.004 and
            // 10.001 both become 10.0, so the X tie-break decides their order.
            double xX =Math.Round(rectX.X, 2);
            double yY = Math.Round(rectY.X,2);
            double xY=Math.Round(rectX.Y,2);
            double yY2=Math.Round(rectY.Y,2);

            // Sorts by Y first and breaks ties on Y by X.
            if (_sortOrder == SortOrder.Ascending)
            {
                if (xY == yY2)
                    return Comparer<double>.Default.Compare(xX, yY);

                return Comparer<double>.Default.Compare(xY, yY2);
            }
            else
            { 
                // Only Y is reversed for Descending. Items in the same row are still ordered by X
                // from small to large.
                if (xY == yY2)
                    return Comparer<double>.Default.Compare(xX, yY);
                return Comparer<double>.Default.Compare(yY2, xY); 
            }
        }
    }
}
