/*
 * Holds a group of layout items, each either an INode or a boxed Rect, and derives the group's
 * bounding box and center from them afresh on every read of Bounds or Center.
 */
namespace IxvoTran.Layout
{
    using System;
    using System.Collections;
    using System.Windows;

    class INodeInfoArray
    {
        public System.Windows.Size NoCrossing = new System.Windows.Size(0, 0);
        public Lane Lane;
        private ArrayList list;
        public int IndexToMoveFrom;

        public INodeInfoArray()
        {
            list = new ArrayList();
        }

        /// <summary>
        /// Takes the first item's edges and widens them with each later item. An INode contributes
        /// its layout bounds and anything else is cast to Rect, so any other item type throws. An
        /// empty group yields Rect(0,0,0,0).
        /// </summary>
        public Rect GetBounds()
        {
            double right = 0;
            double bottom = 0;
            double left = 0;
            double top = 0;
            Rect bounds;

            if (NodeArray.Count > 0)
            {
                if (NodeArray[0] is INode)
                    bounds = (NodeArray[0] as INode).GetLayoutBounds();
                else
                    bounds = (Rect)NodeArray[0];

                right = bounds.Right;
                bottom = bounds.Bottom;
                left = bounds.Left;
                top = bounds.Top;
            }

            for (int iNdx = 1; iNdx < NodeArray.Count; iNdx++)
            {
                if (NodeArray[iNdx] is INode)
                    bounds = (NodeArray[iNdx] as INode).GetLayoutBounds();
                else
                    bounds = (Rect)NodeArray[iNdx];

                if (right < bounds.Right)
                    right = bounds.Right;

                if (bottom < bounds.Bottom)
                    bottom = bounds.Bottom;

                if (left > bounds.Left)
                    left = bounds.Left;

                if (top > bounds.Top)
                    top = bounds.Top;
            }
            return (new Rect(left, top, Math.Abs(right - left), Math.Abs(bottom - top)));
        }

        /// <summary>
        /// The setter stores the given reference, so the group then shares that ArrayList with the
        /// caller.
        /// </summary>
        public ArrayList NodeArray { get { return this.list; } set { list = value; } }
        public Rect Bounds
        {
            get
            {
                return (this.GetBounds());
            }
        }

        /// <summary>
        /// Midpoint of Bounds, recomputed on each read; an empty group gives (0,0).
        /// </summary>
        public Point Center
        {
            get
            {
                Rect bounds = this.Bounds;
                return (new Point(bounds.Left + bounds.Width / 2.0, bounds.Top + bounds.Height / 2.0));
            }
        }
    }
}
