using System;

namespace IxvoTran.UI.Silverlight {

    /// <summary>
    /// Provides data for the ArrowClick event of the ScrollBarEx control.
    /// </summary>
    public class ScrollArrowEventArgs : EventArgs {

        /// <summary>
        /// Constructs a new instance of the class.
        /// </summary>
        public ScrollArrowEventArgs(ScrollDirection p) {
            direction = p;
        }

        /// <summary>
        /// Holds the direction passed to the constructor; the Direction setter lets handlers
        /// replace it after construction.
        /// </summary>
        ScrollDirection direction;
        /// <summary>
        /// Gets or sets the direction of the scroll.
        /// </summary>
        public ScrollDirection Direction {
            get { return direction; }
            set { direction = value; }
        }
    }
}
