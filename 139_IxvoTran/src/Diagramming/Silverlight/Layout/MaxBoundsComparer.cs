namespace IxvoTran.Diagramming.Silverlight.Layout
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using IxvoTran.Diagramming.Silverlight;

    /// <summary>
    /// This class defines a method for comparison of bounds of a shapes.
    /// </summary>
    internal class MaxBoundsComparer : IComparer<Object>
    {
        /// <summary>
        /// The enumeration type wich values define how to sort.
        /// </summary>
        public enum SortOrder
        {
            /// <summary>
            /// Sort in ascending order by surface of shape
            /// </summary>
            AscendingSurface,
            
            /// <summary>
            /// Sort in descending order by surface of shape
            /// </summary>
            DescendingSurface,
            
            /// <summary>
            /// Sort in ascending order by width of shape
            /// </summary>
            AscendingWidth,
            
            /// <summary>
            /// Sort in descending order by width of shape
            /// </summary>
            DescendingWidth,
                        
            /// <summary>
            /// Sort in ascending order by height of shape
            /// </summary>
            AscendingHeight,
            
            /// <summary>
            /// Sort in descending order by height of shape
            /// </summary>
            DescendingHeight
        }
                
        /// <summary>
        /// Defaults to ascending by area when the parameterless constructor is used.
        /// </summary>
        private SortOrder _sortOrder;
        
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MaxBoundsComparer"/> class.
        /// </summary>
        public MaxBoundsComparer()
        {
            _sortOrder = SortOrder.AscendingSurface;
        }
        
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="MaxBoundsComparer"/> class.
        /// </summary>
        public MaxBoundsComparer(SortOrder sortOrder)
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
            // The same reference, or two nulls, compares equal. A null sorts before any non-null
            // value.
            if (x == y)
            return 0;
            if (x == null)
            return -1;
            if (y == null)
            return 1;
                        
            // An argument of any type other than the four listed makes Compare return -1,
            // whichever side it is on.
            if (!(x is ShapeNode || x is Rect || x is InfoArray || x is CoupleObjectBounds))
                return -1;

            if (!(y is ShapeNode || y is Rect || y is InfoArray || y is CoupleObjectBounds))
                return -1;
            
            Rect rectX;
            if (x is ShapeNode || x is ShapeNode)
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
            
            // Surface is plain area. For example, a 10 by 20 rectangle gives 200.
            double xSurface = rectX.Width * rectX.Height;           
            double ySurface = rectY.Width * rectY.Height;          
                     
            // Comparer<object>.Default compares the boxed doubles through IComparable, so the
            // result follows double ordering.
            if (_sortOrder == SortOrder.AscendingSurface)
                return Comparer<object>.Default.Compare(xSurface, ySurface);
            else if (_sortOrder == SortOrder.DescendingSurface)
                return Comparer<object>.Default.Compare(ySurface, xSurface);
            else if (_sortOrder == SortOrder.AscendingWidth)
                return Comparer<object>.Default.Compare(rectX.Width,rectY.Width);
            else if (_sortOrder == SortOrder.DescendingWidth)
                return Comparer<object>.Default.Compare(rectY.Width, rectX.Width);
            else if (_sortOrder == SortOrder.AscendingHeight)
                return Comparer<object>.Default.Compare(rectX.Height, rectY.Height);
            else
                return Comparer<object>.Default.Compare(rectY.Height, rectX.Height);            
        }
    }
}
