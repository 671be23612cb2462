/*
 * Orders rectangle-like objects by row for IComparer sorts, mirroring ColumnOrderComparer with the
 * axes swapped. It reads a Rect from a ShapeNode, RectGroup, Rect or PackItem, rounds X and Y to
 * two decimals, and compares Y first, falling back to X when the rounded Y values match.
 * RectanglePacker.SplitFreeSpaces sorts free spaces TopToBottom with it.
 */
using System.Collections;
using System.Windows;

using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class RowOrderComparer : IComparer
    {
        public enum RowOrder
        {
            TopToBottom,

            BottomToTop
        }

        private RowOrder order;

        public RowOrderComparer()
        {
            this.order = RowOrder.TopToBottom;
        }

        public RowOrderComparer(RowOrder order)
        {
            this.order = order;
        }

        /// <summary>
        /// A null argument sorts before any non-null one. An object of any other type makes the
        /// method return -1 whichever side it is on.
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
            if (!(x is ShapeNode) && !(x is RectGroup) && !(x is Rect) && !(x is PackItem))
            {
                return -1;
            }
            if (!(y is ShapeNode) && !(y is RectGroup) && !(y is Rect) && !(y is PackItem))
            {
                return -1;
            }
            Rect rect;
            if (x is ShapeNode)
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
            // Rounding makes Y values such as 5.001 and 5.004 one row, since both round to 5.00,
            // so X decides.
            double x1 = System.Math.Round(rect.X, 2);
            double x2 = System.Math.Round(rect2.X, 2);
            double y1 = System.Math.Round(rect.Y, 2);
            double y2 = System.Math.Round(rect2.Y, 2);
            if (this.order == RowOrder.TopToBottom)
            {
                if (y1 == y2)
                {
                    return System.Collections.Comparer.Default.Compare(x1, x2);
                }

                return System.Collections.Comparer.Default.Compare(y1, y2);
            }
            // BottomToTop reverses only the Y comparison; within a row the smaller X still comes
            // first.
            if (y1 == y2)
            {
                return System.Collections.Comparer.Default.Compare(x1, x2);
            }

            return System.Collections.Comparer.Default.Compare(y2, y1);
        }
    }
}
