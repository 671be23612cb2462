namespace IxvoTran.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using IxvoTran.Diagramming;

    /// <summary>
    /// Orders objects by the vertical centre of their bounds. Rounding to two decimals makes
    /// centres that differ only by floating point noise count as equal, so the tie-break on X takes
    /// over.
    /// </summary>
    internal class YBoundsCenterComparer : IComparer<object>
    {
        public enum SortOrder
        {
            Ascending,
            Descending
        }

        private SortOrder _sortOrder;

        public YBoundsCenterComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public YBoundsCenterComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        /// <summary>
        /// Compares Node, InfoArray or Rect objects by the Y coordinate of their
        /// bounds center, rounded to two decimals. Equal Y values are ordered by the
        /// X coordinate of the center.
        /// Equal references return 0, a null x returns -1 and a null y returns 1.
        /// If either argument is not a Node, InfoArray or Rect, -1 is returned.
        /// </summary>
        /// <param name="x">Rect, InfoArray, or Node object.</param>
        /// <param name="y">Rect, InfoArray, or Node object.</param>
        /// <returns>The comparison result based on the centers of the bounds.</returns>
        public int Compare(object x, object y)
        {
            // A non-shape argument yields -1 whichever side it is on, so Compare(a, b) and
            // Compare(b, a) can both be -1 when a shape is mixed with anything else.
            if (x == y)
                return 0;
            else if (x == null)
            {
                return -1;
            }
            else if (y == null)
            {
                return 1;
            }
            else if (!(y is Rect) && !(y is InfoArray) && !(y is INode)) // 'y' is not a Rect, InfoArray or Node
                return -1;
            else if (!(x is Rect) && !(x is InfoArray) && !(x is INode)) // 'x' is not a Rect, InfoArray or Node
                return -1;

            Rect yBounds;

            if (y is INode) // 'y' is a Node
                yBounds = (y as INode).Bounds;
            else if (y is InfoArray) // 'y' is an InfoArray
                yBounds = (y as InfoArray).Bounds;
            else if (y is Rect) // 'y' is a Rect
                yBounds = (Rect)y;
            else
                yBounds = Rect.Empty;

            Rect xBounds;

            if (x is INode) // 'x' is a Node
                xBounds = (x as INode).Bounds;
            else if (x is InfoArray) // 'x' is an InfoArray
                xBounds = (x as InfoArray).Bounds;
            else if (x is Rect) // 'x' is a Rect
                xBounds = (Rect)x;
            else
                xBounds = Rect.Empty;

            var xBoundsX = Math.Round(RectangleOperations.Center(xBounds).X, 2);
            var yBoundsX = Math.Round(RectangleOperations.Center(yBounds).X, 2);
            var xBoundsY = Math.Round(RectangleOperations.Center(xBounds).Y, 2);
            var yBoundsY = Math.Round(RectangleOperations.Center(yBounds).Y, 2);

            // Only the Y comparison flips with the sort order. Ties on Y are always broken by
            // descending X in both branches.
            if (_sortOrder == SortOrder.Descending)
            {
                if (xBoundsY == yBoundsY)
                    return Comparer<object>.Default.Compare(yBoundsX, xBoundsX);
                else
                    return Comparer<object>.Default.Compare(yBoundsY, xBoundsY);
            }
            else
            {
                // Ascending by Y. For example, centres at Y 10.004 and 10.001 both round to 10.00,
                // so they are ordered by X descending instead.
                if (xBoundsY == yBoundsY)
                    return Comparer<object>.Default.Compare(yBoundsX, xBoundsX);
                else
                    return Comparer<object>.Default.Compare(xBoundsY, yBoundsY);
            }
        }
    }

    /// <summary>
    /// Orders objects by the horizontal centre of their bounds. Because the parameters are swapped,
    /// "Ascending" compares yBoundsX against xBoundsX where yBounds comes from the first argument.
    /// </summary>
    internal class XBoundsCenterComparer : IComparer<object>
    {
        public enum SortOrder
        {
            Ascending,
            Descending
        }

        private SortOrder _sortOrder;

        public XBoundsCenterComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public XBoundsCenterComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        /// <summary>
        /// Compares Node, InfoArray or Rect objects by the X coordinate of their
        /// bounds center, rounded to two decimals. Equal X values are ordered by the
        /// Y coordinate of the center.
        /// Equal references return 0, a null first argument returns -1 and a null
        /// second argument returns 1.
        /// If either argument is not a Node, InfoArray or Rect, -1 is returned.
        /// </summary>
        /// <param name="y">Rect, InfoArray, or Node object.</param>
        /// <param name="x">Rect, InfoArray, or Node object.</param>
        /// <returns>The comparison result based on the centers of the bounds.</returns>
        public int Compare(object y, object x) // The parameter names are deliberately swapped.
        {
            if (y == x)
                return 0;
            else if (y == null)
            {
                return -1;
            }
            else if (x == null)
            {
                return 1;
            }
            else if (!(y is Rect) && !(y is InfoArray) && !(y is INode)) // 'y' is not a Rect, InfoArray or Node
                return -1;
            else if (!(x is Rect) && !(x is InfoArray) && !(x is INode)) // 'x' is not a Rect, InfoArray or Node
                return -1;

            Rect yBounds;

            if (y is INode) // 'y' is a Node
                yBounds = (y as INode).Bounds;
            else if (y is InfoArray) // 'y' is an InfoArray
                yBounds = (y as InfoArray).Bounds;
            else if (y is Rect) // 'y' is a Rect
                yBounds = (Rect)y;
            else
                yBounds = Rect.Empty;

            Rect xBounds;

            if (x is INode) // 'x' is a Node
                xBounds = (x as INode).Bounds;
            else if (x is InfoArray) // 'x' is an InfoArray
                xBounds = (x as InfoArray).Bounds;
            else if (x is Rect) // 'x' is a Rect
                xBounds = (Rect)x;
            else
                xBounds = Rect.Empty;

            var xBoundsX = Math.Round(RectangleOperations.Center(xBounds).X, 2);
            var yBoundsX = Math.Round(RectangleOperations.Center(yBounds).X, 2);
            var xBoundsY = Math.Round(RectangleOperations.Center(xBounds).Y, 2);
            var yBoundsY = Math.Round(RectangleOperations.Center(yBounds).Y, 2);

            // With the swapped names, Ascending returns Compare(first.X, second.X), so the first
            // argument sorts earlier when its centre is further left.
            if (_sortOrder == SortOrder.Ascending)
            {
                // Ties on X are broken by Y ascending in both orders, because the first argument
                // is still the one held in y.
                if (xBoundsX == yBoundsX)
                    return Comparer<object>.Default.Compare(yBoundsY, xBoundsY);
                else
                    return Comparer<object>.Default.Compare(yBoundsX, xBoundsX);
            }
            else
            {
                // Descending compares second.X against first.X, which reverses the X order only.
                if (xBoundsX == yBoundsX)
                    return Comparer<object>.Default.Compare(yBoundsY, xBoundsY);
                else
                    return Comparer<object>.Default.Compare(xBoundsX, yBoundsX);
            }
        }
    }
}
