/*
 * Holds a mixed list of rectangles, layout nodes and nested groups, and reports the smallest
 * axis-aligned rectangle that covers all of them. The result is recomputed on every read of Bounds
 * or Center. A nested group contributes through its own Bounds, so a tree of groups collapses into
 * one enclosing rectangle. An item of any other type makes the whole result Rect.Empty.
 */
using System;
using System.Collections;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.Layout
{

    internal class BoundsGroup
    {
        /// <summary>
        /// Untyped list; ComputeBounds accepts only Rect, BoundsGroup and IxvoTran.Layout.INode
        /// entries.
        /// </summary>
        ArrayList infoArrayList;

        public BoundsGroup() 
        {
            infoArrayList = new ArrayList();

        }

        /// <summary>
        /// Seeds the four edges from the first item, then widens them over every item, the first
        /// included again, which changes nothing. Example: (0,0,10,10) and (20,5,5,20) give left 0,
        /// top 0, right 25, bottom 25, so the result is (0,0,25,25).
        /// </summary>
        public Rect ComputeBounds()
        {
            double right = 0;
            double bottom = 0;
            double left = 0;
            double top = 0;
            Rect bounds;

            // Seeding from a real item instead of keeping 0 stops the origin from being pulled
            // into the result when every item lies away from it.
            if(InfoArrayList.Count > 0)
            {
                object item = InfoArrayList[0];
                if (!(item is Rect) && !(item is BoundsGroup) && !(item is IxvoTran.Layout.INode))
                {
                    return Rect.Empty;
                }
                if (item is IxvoTran.Layout.INode)
                    bounds = (item as IxvoTran.Layout.INode).Bounds;
                else if (item is BoundsGroup)
                    bounds = (item as BoundsGroup).Bounds;
                else if (item is Rect)
                    bounds = (Rect)item;
                else
                    return Rect.Empty;
                right = bounds.Right;
                bottom = bounds.Bottom;
                left = bounds.Left;
                top = bounds.Top;
            }

            for (int index = 0; index < InfoArrayList.Count; index++)
            {
                object item = InfoArrayList[index];
                if (!(item is Rect) && !(item is BoundsGroup) && !(item is IxvoTran.Layout.INode))
                {
                    return Rect.Empty;
                }
                if (item is IxvoTran.Layout.INode)
                    bounds = (item as IxvoTran.Layout.INode).Bounds;
                else if (item is BoundsGroup)
                    bounds = (item as BoundsGroup).Bounds;
                else if (item is Rect)
                    bounds = (Rect)item;
                else
                    return Rect.Empty;

                if (right < bounds.Right)
                {
                    right = bounds.Right;
                }
                if (bottom < bounds.Bottom)
                {
                    bottom = bounds.Bottom;
                }
                if (left > bounds.Left)
                {
                    left = bounds.Left;
                }
                if (top > bounds.Top)
                {
                    top = bounds.Top;
                }
            }
            // An empty list reaches here with all edges at 0 and yields a zero-size rect at the
            // origin, not Rect.Empty.
            return new Rect(left, top, Math.Abs(right - left), Math.Abs(bottom - top));
        }

        /// <summary>
        /// The setter stores the caller's list by reference, so later changes to that list change
        /// Bounds.
        /// </summary>
        public ArrayList InfoArrayList
        {

            get { return infoArrayList; }
            set { infoArrayList = value; }
        }

        public Rect Bounds
        {
            get
            {
                return ComputeBounds();
            }
        }

        public Point Center
        {
            get
            {
                // Bounds is read once so the whole list is walked only once per Center call.
                Rect bounds = Bounds;
                return new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            }
        }

    }
}
