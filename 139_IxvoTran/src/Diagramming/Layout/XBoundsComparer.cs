/*
 * Orders diagram items by the top-left corner of their bounds for layout. Items are ordered by X
 * rounded to two decimals, ascending or descending, and ties are broken by Y in ascending order
 * either way. Bounds are read from a Rect directly or from the Bounds of a ShapeNode, InfoArray or
 * CoupleObjectBounds, and null sorts before everything.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Diagramming.Layout
{
    internal class XBoundsComparer : IComparer<object>
    {
        private SortOrder _sortOrder;

        public enum SortOrder
        {
            Ascending,
            Descending
        }

        public XBoundsComparer()
        {
            _sortOrder = SortOrder.Ascending;
        }

        public XBoundsComparer(SortOrder sortOrder)
        {
            _sortOrder = sortOrder;
        }

        /// <summary>
        /// The first argument is named y and the second x; the result describes the first relative
        /// to the second.
        /// </summary>
        public int Compare(object y, object x)
        {
            if (object.ReferenceEquals(y, x))
                return 0;
            if (y == null)
                return -1;
            if (x == null)
                return 1;
            // An item of any other type sorts before every item of a known type; two items of other
            // types compare as equal.
            bool xHasBounds = x is Rect || x is InfoArray || x is ShapeNode || x is Layout.CoupleObjectBounds;
            if (!(y is Rect) && !(y is InfoArray) && !(y is ShapeNode) && !(y is Layout.CoupleObjectBounds))
                return xHasBounds ? -1 : 0;
            if (!xHasBounds)
                return 1;

            //bounds from object1

            Rect bounds1;
            if (y is ShapeNode)
                bounds1 = (y as ShapeNode).Bounds;
            else if (y is InfoArray)
                bounds1 = (y as InfoArray).Bounds;
            else if (y is Rect)
                bounds1 = (Rect)y;
            else
            {
                bounds1 = ((CoupleObjectBounds)y).Bounds;
            }

            //bounds from object2

            Rect bounds2;
            if (x is ShapeNode)
                bounds2 = (x as ShapeNode).Bounds;
            else if (x is InfoArray)
                bounds2 = (x as InfoArray).Bounds;
            else if (x is Rect)
                bounds2 = (Rect)x;
            else
            {
                bounds2 = ((CoupleObjectBounds)x).Bounds;
            }

            // Rounding makes near-equal coordinates tie: X values 10.004 and 10.001 both become
            // 10.0, so Y then decides, and Y values 5 versus 3 return a positive result.
            double _y1 = System.Math.Round(bounds1.Y, 2);
            double _y2 = System.Math.Round(bounds2.Y, 2);

            double _x1 = System.Math.Round(bounds1.X, 2);
            double _x2 = System.Math.Round(bounds2.X, 2);

            if( _sortOrder == SortOrder.Ascending)
            {
                // Comparer<object>.Default compares the boxed doubles through double's own
                // ordering.
                if (_x1 == _x2)
                    return Comparer<object>.Default.Compare(_y1, _y2);
                else
                    return Comparer<object>.Default.Compare(_x1, _x2);
            }
            else
            {
                // Descending reverses only the X comparison; Y ties still sort ascending.
                if (_x1 == _x2)
                    return Comparer<object>.Default.Compare(_y1, _y2);
                else
                    return Comparer<object>.Default.Compare(_x2, _x1);
            }
            
        }
    }
}
