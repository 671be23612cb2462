using System;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Carries the direction of a scroll arrow press.
    /// </summary>
    class ScrollEventArgs : EventArgs
    {
        ArrowDirection direction; 

        public ScrollEventArgs(ArrowDirection direction)
        {
            this.direction = direction;
        }

        public ArrowDirection Direction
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
