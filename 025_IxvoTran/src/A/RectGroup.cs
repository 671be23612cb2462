/*
 * Groups Rects in an ArrayList and works out their combined bounds on every read of Bounds, so
 * changes to the list show up at once. RectanglePacker hands it its own placedRects list through
 * InfoArrayList, which stores the reference rather than a copy.
 */
using System.Collections;
using System.Windows;

using IxvoTran.Diagramming.Wpf;

namespace A
{
    internal class RectGroup
    {
        private ArrayList rects;

        public RectGroup()
        {
            this.rects = new ArrayList();
        }

        /// <summary>
        /// Scans for the smallest left and top and the largest right and bottom, seeded from the
        /// first element. An empty list yields a zero-size Rect at (0, 0), not Rect.Empty, and any
        /// non-Rect element makes the result Rect.Empty. Example: (0, 0, 10, 10) and (20, 5, 5, 10)
        /// give (0, 0, 25, 15).
        /// </summary>
        public Rect ComputeBounds()
        {
            double right = 0.0;
            double bottom = 0.0;
            double left = 0.0;
            double top = 0.0;
            Rect rect;
            if (this.rects.Count > 0)
            {
                if (this.rects[0] is Rect)
                {
                    rect = (Rect)this.rects[0];
                }
                else
                {
                    return Rect.Empty;
                }
                right = rect.Right;
                bottom = rect.Bottom;
                left = rect.Left;
                top = rect.Top;
            }
            for (int i = 0; i < this.rects.Count; i++)
            {
                if (this.rects[i] is Rect)
                {
                    rect = (Rect)this.rects[i];
                }
                else
                {
                    return Rect.Empty;
                }
                if (right < rect.Right)
                {
                    right = rect.Right;
                }
                if (bottom < rect.Bottom)
                {
                    bottom = rect.Bottom;
                }
                if (left > rect.Left)
                {
                    left = rect.Left;
                }
                if (top > rect.Top)
                {
                    top = rect.Top;
                }
            }
            return new Rect(left, top, System.Math.Abs(right - left), System.Math.Abs(bottom - top));
        }

        public ArrayList InfoArrayList
        {
            get
            {
                return this.rects;
            }
            set
            {
                this.rects = value;
            }
        }

        public Rect Bounds
        {
            get
            {
                return ComputeBounds();
            }
        }
    
        /// <summary>
        /// Recomputes Bounds on each read before passing it to InternalUtils.JQ.
        /// </summary>
        public Point Center
        {
            get
            {
                return InternalUtils.JQ(Bounds);
            }
        }
    }
}
