/*
 * Event data carrying one ScrollDirection, set by the constructor and readable or replaceable
 * through the Direction property.
 */
using System;

namespace IxvoTran.UI.Wpf
{
    class ScrollEventArgs : EventArgs
    {
        ScrollDirection direction; 

        public ScrollEventArgs(ScrollDirection direction)
        {
            this.direction = direction;
        }

        public ScrollDirection Direction
        {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }
    }
}
