/*
 * Orders layout items by the area, width or height of their bounds, for non-generic sorting. Items
 * may be ShapeNode, InfoArray or CoupleObjectBounds objects, or boxed Rect values. Compare
 * extracts a bounding rectangle from each and compares the chosen measure, swapping the operands
 * for the descending orders. The order is fixed at construction and defaults to ascending area.
 */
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

        public int Compare(object x, object y)
        {
            // The same reference, including the same boxed Rect, compares equal. Two separate
            // boxes holding equal rectangles fall through to the size comparison.
            if (x == y)
                return 0;

            // Null sorts before any item.
            if (x == null)
                return -1;

            if (y == null)
                return 1;

            // An object of any other type makes the result -1, whichever side it is on.
            if (!(x is ShapeNode) && !(x is Rect) && !(x is InfoArray) && !(x is CoupleObjectBounds))
                return -1;

            if (!(y is ShapeNode) && !(y is Rect) && !(y is InfoArray) && !(y is CoupleObjectBounds))
                return -1;

            Rect firstBounds;
            Rect secondBounds;

            if (x is ShapeNode || x is ShapeNode)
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

            // 10x20 (area 200) against 15x15 (area 225) is negative in AscendingSurface and
            // positive in DescendingSurface.
            double Square_oneElement = firstBounds.Width * firstBounds.Height;
            double Square_otherElement = secondBounds.Width * secondBounds.Height;

            // Any value not matched by the earlier branches, DescendingHeight included, falls to
            // the final descending height comparison.
            if (_sortOrder == SortOrder.AscendingSurface)
                return Comparer.Default.Compare(Square_oneElement, Square_otherElement);
            else if (_sortOrder == SortOrder.DescendingSurface)
                return Comparer.Default.Compare(Square_otherElement, Square_oneElement);
            else if (_sortOrder == SortOrder.AscendingWidth)
                return Comparer.Default.Compare(firstBounds.Width, secondBounds.Width);
            else if (_sortOrder == SortOrder.DescendingWidth)
                return Comparer.Default.Compare(secondBounds.Width, firstBounds.Width);
            else if (_sortOrder == SortOrder.AscendingHeight)
                return Comparer.Default.Compare(firstBounds.Height, secondBounds.Height);
            else
                return Comparer.Default.Compare(secondBounds.Height, firstBounds.Height);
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
