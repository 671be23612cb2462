namespace IxvoTran.Diagramming.Wpf.Layout
{
    using System.Collections;
    using System.Windows;

    /// <summary>
    /// MaxBoundSizeComparer class. ShapeNode Bounds size Comparer. 
    /// </summary>
    internal class MaxBoundsComparer : IComparer
    {
        private SortOrder _sortOrder;

        public MaxBoundsComparer()
        {
            _sortOrder = SortOrder.AscendingSurface;
        }

        public MaxBoundsComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        /// <summary>
        /// Supports ShapeNode, InfoArray, Rect and CoupleObjectBounds. Nulls sort first.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == y)
                return 0;

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            // Any other type compares as "less" whichever side it is on, so the order is not
            // consistent for such values.
            if (!(x is ShapeNode) && !(x is Rect) && !(x is InfoArray) && !(x is CoupleObjectBounds))
                return -1;

            if (!(y is ShapeNode) && !(y is Rect) && !(y is InfoArray) && !(y is CoupleObjectBounds))
                return -1;

            Rect rect1;
            Rect rect2;

            if (x is ShapeNode || x is ShapeNode)
                rect1 = ((x as ShapeNode).Bounds);
            else if (x is InfoArray)
                rect1 = ((x as InfoArray).Bounds);
            else if (x is Rect)
                rect1 = ((Rect)x);
            else
                rect1 = ((CoupleObjectBounds)x).Bounds;

            if (y is ShapeNode)
                rect2 = ((y as ShapeNode).Bounds);
            else if (y is InfoArray)
                rect2 = ((y as InfoArray).Bounds);
            else if (y is Rect)
                rect2 = ((Rect)y);
            else
                rect2 = ((CoupleObjectBounds)y).Bounds;

            // Area is width times height. Equal areas compare as 0, so their relative order
            // depends on the sort algorithm.
            double Square_oneElement = rect1.Width * rect1.Height;
            double Square_otherElement = rect2.Width * rect2.Height;

            // Any SortOrder value not listed before the final branch falls through to descending
            // height.
            if (_sortOrder == SortOrder.AscendingSurface)
                return Comparer.Default.Compare(Square_oneElement, Square_otherElement);
            else if (_sortOrder == SortOrder.DescendingSurface)
                return Comparer.Default.Compare(Square_otherElement, Square_oneElement);
            else if (_sortOrder == SortOrder.AscendingWidth)
                return Comparer.Default.Compare(rect1.Width, rect2.Width);
            else if (_sortOrder == SortOrder.DescendingWidth)
                return Comparer.Default.Compare(rect2.Width, rect1.Width);
            else if (_sortOrder == SortOrder.AscendingHeight)
                return Comparer.Default.Compare(rect1.Height, rect2.Height);
            else
                return Comparer.Default.Compare(rect2.Height, rect1.Height);
        }

        public enum SortOrder
        {
            AscendingSurface,
            DescendingSurface,
            AscendingWidth,
            DescendingWidth,
            AscendingHeight,
            DescendingHeight
        }
    }
}
