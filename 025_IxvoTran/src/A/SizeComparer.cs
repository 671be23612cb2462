/*
 * Compares rectangle-like objects by size for IComparer sorts. It reads a Rect from a ShapeNode,
 * RectGroup, Rect or PackItem and compares area, width or height, ascending or descending as the
 * SizeOrder picks. RectanglePacker sorts with WidthDescending and then HeightDescending.
 */
using System.Collections;
using System.Windows;

using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class SizeComparer : IComparer
    {
        public enum SizeOrder
        {
            AreaAscending,

            AreaDescending,

            WidthAscending,

            WidthDescending,

            HeightAscending,

            HeightDescending
        }

        private SizeOrder order;

        public SizeComparer()
        {
            this.order = SizeOrder.AreaAscending;
        }

        public SizeComparer(SizeOrder order)
        {
            this.order = order;
        }

        /// <summary>
        /// Nulls sort first, and an object of any other type makes the result -1 on either side.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (x == y)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            if (!(x is ShapeNode) && !(x is Rect) && !(x is RectGroup) && !(x is PackItem))
            {
                return -1;
            }
            if (!(y is ShapeNode) && !(y is Rect) && !(y is RectGroup) && !(y is PackItem))
            {
                return -1;
            }
            Rect rect;
            if (x is ShapeNode || x is ShapeNode)
            {
                rect = (x as ShapeNode).Bounds;
            }
            else if (x is RectGroup)
            {
                rect = (x as RectGroup).Bounds;
            }
            else if (x is Rect)
            {
                rect = (Rect)x;
            }
            else
            {
                rect = ((PackItem)x).Bounds;
            }
            Rect rect2;
            if (y is ShapeNode)
            {
                rect2 = (y as ShapeNode).Bounds;
            }
            else if (y is RectGroup)
            {
                rect2 = (y as RectGroup).Bounds;
            }
            else if (y is Rect)
            {
                rect2 = (Rect)y;
            }
            else
            {
                rect2 = ((PackItem)y).Bounds;
            }
            double area = rect.Width * rect.Height;
            double area2 = rect2.Width * rect2.Height;
            if (this.order == SizeOrder.AreaAscending)
            {
                return System.Collections.Comparer.Default.Compare(area, area2);
            }

            // Descending orders swap the operands instead of negating the result. Example: 10 x 30
            // against 20 x 10 under AreaDescending compares 200 with 300, giving -1, so the larger
            // first rect sorts first.
            if (this.order == SizeOrder.AreaDescending)
            {
                return System.Collections.Comparer.Default.Compare(area2, area);
            }

            // Width and height orders ignore the other dimension, so equal widths compare as 0
            // whatever the heights.
            if (this.order == SizeOrder.WidthAscending)
            {
                return System.Collections.Comparer.Default.Compare(rect.Width, rect2.Width);
            }

            if (this.order == SizeOrder.WidthDescending)
            {
                return System.Collections.Comparer.Default.Compare(rect2.Width, rect.Width);
            }

            if (this.order == SizeOrder.HeightAscending)
            {
                return System.Collections.Comparer.Default.Compare(rect.Height, rect2.Height);
            }

            // The final return covers HeightDescending and any value not matched above, including
            // a number outside the enum cast to SizeOrder.
            return System.Collections.Comparer.Default.Compare(rect2.Height, rect.Height);
        }
    }
}
