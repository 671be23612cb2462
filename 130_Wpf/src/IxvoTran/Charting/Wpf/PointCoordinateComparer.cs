/*
 * Orders WPF Point values by a single coordinate, X or Y, ascending or descending, chosen at
 * construction. The default is ascending X.
 */
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Charting.Wpf
{
    internal class PointCoordinateComparer : IComparer<Point>
    {
        #region Types
        public enum SortOrder
        {
            AscendingX,
            DescendingX,
            AscendingY,
            DescendingY,
        }
        #endregion

        #region Fields
        private SortOrder _sortOrder;
        #endregion

        #region Constructors
        public PointCoordinateComparer()
        {
            _sortOrder = SortOrder.AscendingX;
        }

        public PointCoordinateComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }
        #endregion

        #region Overridden methods
        public int Compare(Point x, Point y)
        {
            // Equal points return 0 at once. Otherwise only the chosen coordinate is compared, so
            // points that share it also compare as 0, and List.Sort, being unstable, may reorder
            // them. Example: with AscendingX, (1,5) against (3,0) returns -1.
            if (x == y)
                return 0;

            Point xParts;
            Point yParts;
            xParts = x;
            yParts = y;

            // DescendingY is reached through the final else, which also handles any undefined enum
            // value.
            if (_sortOrder == SortOrder.AscendingX)

                return Comparer<double>.Default.Compare(xParts.X, yParts.X);

            else if (_sortOrder == SortOrder.AscendingY)

                return Comparer<double>.Default.Compare(xParts.Y, yParts.Y);
            else if (_sortOrder == SortOrder.DescendingX)
                return Comparer<double>.Default.Compare(yParts.X, xParts.X);
            else
                return Comparer<double>.Default.Compare(yParts.Y, xParts.Y);
        }
        #endregion
    }
}
