using System;
using System.Windows;

namespace IxvoTran.Diagramming.Lanes
{
    /// <summary>
    /// Passed as parameter to Header events HeaderAdding, HeaderAdded, HeaderRemoved, and HeaderClicked.
    /// </summary>
    public class HeaderEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the header the event is about; set once by the constructor and replaceable through
        /// the public setter.
        /// </summary>
        private Header header;

        /// <summary>
        /// Internal, so only the component itself raises these events; handlers only receive the
        /// arguments.
        /// </summary>
        internal HeaderEventArgs(Header header)
        {
            this.header = header;
        }

        /// <summary>
        /// Gets a reference to the added or deleted header in the LaneList.
        /// </summary>
        public Header Header
        {
            get
            {
                return header;
            }
            // The setter is public, so a handler can swap the header the rest of the event
            // pipeline sees.
            set { header = value; }
        }
    }

    /// <summary>
    /// Passed as parameter to Header event HeaderResizing.
    /// </summary>
    public class HeaderResizeEventArgs : HeaderEventArgs
    {
        private bool horizontal;
        private bool vertical;

        /// <summary>
        /// Both flags are fixed at construction and have no setters, so handlers can read them but
        /// not change them.
        /// </summary>
        internal HeaderResizeEventArgs(Header header, bool horizontal, bool vertical) : base(header)
        {
            this.horizontal = horizontal;
            this.vertical = vertical;
        }

        /// <summary>
        /// Gets a value indicating whether horizontal resizing is allowed.
        /// </summary>
        public bool IsHorizontal
        {
            get
            {
                return horizontal;
            }
        }

        /// <summary>
        /// Gets a value indicating whether vertical resizing is allowed.
        /// </summary>
        public bool IsVertical
        {
            get
            {
                return vertical;
            }
        }
    }
}
