/*
 * Orders layout items by the area, width or height of their bounds, ascending or descending.
 * Compare first turns each argument, whether a ShapeNode, a Rect, an InfoArray or a
 * CoupleObjectBounds, into a Rect and then compares the chosen measure; MinimalArea uses it to
 * sort lists of Rects and couples.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Layout
{
    internal class MaxBoundsComparer : IComparer<object>
    {
        #region SortOrder enum

        /// <summary>
        /// Selects the measure and direction; the descending orders are produced by swapping the
        /// operands.
        /// </summary>
        public enum SortOrder
        {
            AreaAscending,
            AreaDescending,
            WidthAscending,
            WidthDescending,
            HeightAscending,
            HeightDescending
        }

        #endregion

        private readonly SortOrder _currentSortOrder;

        /// <summary>
        ///   Standard comparer. Sorts by ascending width*height.
        /// </summary>
        public MaxBoundsComparer()
        {
            _currentSortOrder = SortOrder.AreaAscending;
        }

        /// <summary>
        ///   Construct a mew instance.
        /// </summary>
        public MaxBoundsComparer(SortOrder order)
        {
            _currentSortOrder = order;
        }

        /// <summary>
        /// Equal references compare as 0 and null sorts before any item. Separately boxed Rects or
        /// couples are distinct objects even when their values match, so they fall through to the
        /// measure comparison.
        /// </summary>
        public int Compare(object x, object y)
        {
            Windows.Foundation.Rect ValueForX, ValueForY;
            if (x == y)
                return 0;

            if (x == null)
                return -1;

            if (y == null)
                return 1;

            // An argument of any other type makes Compare return -1, whichever side it is on.
            if (((x is ShapeNode) || (x is Windows.Foundation.Rect) || (x is InfoArray) || (x is CoupleObjectBounds)) == false)
                return -1;

            if (((y is ShapeNode) || (y is Windows.Foundation.Rect) || (y is InfoArray) || (y is CoupleObjectBounds)) == false)
                return -1;

            //Get the Rect value for both Rect
            if ((x is ShapeNode) || (x as ShapeNode != null))
                ValueForX = ToRect((x as ShapeNode).Bounds);
            else if (x is InfoArray)
                ValueForX = (x as InfoArray).UnionRect;
            else if (x is Windows.Foundation.Rect)
                ValueForX = (Windows.Foundation.Rect)x;
            else
                ValueForX = ((CoupleObjectBounds)x).bounds;

            if ((y is ShapeNode) || (y as ShapeNode != null))
                ValueForY = ToRect((y as ShapeNode).Bounds);
            else if (y is InfoArray)
                ValueForY = (y as InfoArray).UnionRect;
            else if (y is Windows.Foundation.Rect)
                ValueForY = (Windows.Foundation.Rect)y;
            else
                ValueForY = ((CoupleObjectBounds)y).bounds;

            // Example: x of 10x5 and y of 4x20 give areas 50 and 80; AreaAscending returns a
            // negative value and puts x first, while AreaDescending compares 80 with 50 and puts y
            // first.
            double myHbiMay = ValueForX.Width * ValueForX.Height;
            double dummyHbiMay = ValueForY.Width * ValueForY.Height;

            // The doubles are boxed and compared through Comparer<object>.Default, which uses
            // their IComparable implementation.
            if (_currentSortOrder == SortOrder.AreaAscending)
                return Comparer<object>.Default.Compare(myHbiMay, dummyHbiMay);

            if (_currentSortOrder == SortOrder.AreaDescending)
                return Comparer<object>.Default.Compare(dummyHbiMay, myHbiMay);

            if (_currentSortOrder == SortOrder.WidthAscending)
                return Comparer<object>.Default.Compare(ValueForX.Width, ValueForY.Width);

            if (_currentSortOrder == SortOrder.WidthDescending)
                return Comparer<object>.Default.Compare(ValueForY.Width, ValueForX.Width);

            if (_currentSortOrder == SortOrder.HeightAscending)
                return Comparer<object>.Default.Compare(ValueForX.Height, ValueForY.Height);

            // HeightDescending, and any order not matched above, ends here.
            return Comparer<double>.Default.Compare(ValueForY.Height, ValueForX.Height);
        }

        // The model's node bounds are float (MAUI.Graphics); the comparer measures in XAML's Rect.
        private static Windows.Foundation.Rect ToRect(RectangleF r)
        {
            return new Windows.Foundation.Rect(r.X, r.Y, r.Width, r.Height);
        }
    }
}
