/*
 * Orders rectangle-like objects by column for IComparer sorts. It reads a Rect from a ShapeNode,
 * RectGroup, Rect or PackItem, rounds X and Y to two decimals, and compares X first, falling back
 * to Y when the rounded X values match. RectanglePacker.ChooseSpace sorts candidate free spaces
 * with it in both directions.
 */
using System.Collections;
using System.Windows;

using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class ColumnOrderComparer : IComparer
    {
        public enum ColumnOrder
        {
            LeftToRight,

            RightToLeft
        }

        private ColumnOrder order;

        public ColumnOrderComparer()
        {
            this.order = ColumnOrder.LeftToRight;
        }

        public ColumnOrderComparer(ColumnOrder order)
        {
            this.order = order;
        }

        /// <summary>
        /// The first argument is named y and the second x. rect always comes from the first
        /// argument and rect2 from the second, so these names say nothing about axes. A null
        /// argument sorts before any non-null one.
        /// </summary>
        public int Compare(object y, object x)
        {
            if (y == x)
            {
                return 0;
            }

            if (y == null)
            {
                return -1;
            }

            if (x == null)
            {
                return 1;
            }

            if (!(y is ShapeNode) && !(y is RectGroup) && !(y is Rect) && !(y is PackItem))
            {
                return -1;
            }

            if (!(x is ShapeNode) && !(x is RectGroup) && !(x is Rect) && !(x is PackItem))
            {
                return -1;
            }

            Rect rect;
            if (y is ShapeNode)
            {
                rect = (y as ShapeNode).Bounds;
            }
            else if (y is RectGroup)
            {
                rect = (y as RectGroup).Bounds;
            }
            else if (y is Rect)
            {
                rect = (Rect)y;
            }
            else
            {
                rect = ((PackItem)y).Bounds;
            }
            Rect rect2;
            if (x is ShapeNode)
            {
                rect2 = (x as ShapeNode).Bounds;
            }
            else if (x is RectGroup)
            {
                rect2 = (x as RectGroup).Bounds;
            }
            else if (x is Rect)
            {
                rect2 = (Rect)x;
            }
            else
            {
                rect2 = ((PackItem)x).Bounds;
            }
            // Rounding treats X values such as 10.001 and 10.004 as one column, since both round
            // to 10.00, so their Y decides the order.
            double y1 = System.Math.Round(rect.Y, 2);
            double y2 = System.Math.Round(rect2.Y, 2);
            double x1 = System.Math.Round(rect.X, 2);
            double x2 = System.Math.Round(rect2.X, 2);
            if (this.order == ColumnOrder.LeftToRight)
            {
                if (x1 == x2)
                {
                    return System.Collections.Comparer.Default.Compare(y1, y2);
                }

                return System.Collections.Comparer.Default.Compare(x1, x2);
            }

            // RightToLeft reverses only the X comparison; within one column the smaller Y still
            // comes first.
            if (x1 == x2)
            {
                return System.Collections.Comparer.Default.Compare(y1, y2);
            }

            return System.Collections.Comparer.Default.Compare(x2, x1);
        }
    }
}
