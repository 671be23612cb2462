/*
 * Holds a list of rects and derives their union on demand. UnionRect recomputes it on every read,
 * so it reflects the list's current contents, including a list shared by reference as MinimalArea
 * does with its placements.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Layout
{
    internal class InfoArray
    {
        private List<object> _bounds;

        public InfoArray()
        {
            _bounds = new List<object>();
        }

        /// <summary>
        ///   the union rect of all list items
        /// </summary>
        public Windows.Foundation.Rect CalculateMyUnionRect()
        {
            // With an empty list these zeros survive, so the result is Rect(0,0,0,0) rather than
            // Rect.Empty.
            double myRight = 0;
            double myBottom = 0;
            double myLeft = 0;
            double myTop = 0;

            if (_bounds.Count > 0)
            {
                Windows.Foundation.Rect myRect;
                // Any item that is not a Rect makes the whole result Rect.Empty.
                if (_bounds[0] is Windows.Foundation.Rect)
                    myRect = (Windows.Foundation.Rect)_bounds[0];
                else
                    return Windows.Foundation.Rect.Empty;

                myRight = myRect.Right;
                myBottom = myRect.Bottom;
                myLeft = myRect.Left;
                myTop = myRect.Top;
            }

            // Item 0 is visited again, which leaves the seeded extremes unchanged. Example:
            // (0,0,10,10) and (5,-2,10,4) give left 0, top -2, right 15 and bottom 10, so
            // Rect(0,-2,15,12).
            for (int r = 0; r < _bounds.Count; r++)
            {
                Windows.Foundation.Rect myRect;
                if (_bounds[r] is Windows.Foundation.Rect)
                    myRect = (Windows.Foundation.Rect)_bounds[r];
                else
                    return Windows.Foundation.Rect.Empty;

                if (myRight < myRect.Right)
                    myRight = myRect.Right;
                if (myBottom < myRect.Bottom)
                    myBottom = myRect.Bottom;
                if (myLeft > myRect.Left)
                    myLeft = myRect.Left;
                if (myTop > myRect.Top)
                    myTop = myRect.Top;
            }

            return new Windows.Foundation.Rect(myLeft, myTop, Math.Abs(myRight - myLeft), Math.Abs(myBottom - myTop));
        }

        #region Properties

        public List<object> bounds
        {
            set { _bounds = value; }
            get { return _bounds; }
        }

        public Windows.Foundation.Rect UnionRect
        {
            get { return CalculateMyUnionRect(); }
        }

        public Windows.Foundation.Point Center
        {
            // Passes the freshly computed UnionRect to RectangleOperations.aka.
            get { return IxvoTran.Layout.RectangleOperations.aka(UnionRect); }
        }

        #endregion
    }
}
