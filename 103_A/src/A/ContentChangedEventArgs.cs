/*
 * Event data carrying two flags, set once at construction, that tell handlers whether cell
 * content, object content or both changed.
 */
using System;

namespace A
{
    internal class ContentChangedEventArgs : EventArgs
    {
        bool cellsChanged, objectsChanged;

        /// <summary>
        /// With no arguments, the event reports changed cells and unchanged objects.
        /// </summary>
        public ContentChangedEventArgs():this(true, false) { }

        public ContentChangedEventArgs(bool cellsChanged, bool objectsChanged)
        {
            CellsChanged = cellsChanged;
            ObjectsChanged = objectsChanged;
        }

        public bool CellsChanged
        {
            get
            {
                return this.cellsChanged;
            }
            // Private setters stop handlers from changing the flags after the event is raised.
            private set
            {
                this.cellsChanged = value;
            }
        }

        public bool ObjectsChanged
        {
            get
            {
                return this.objectsChanged;
            }
            private set
            {
                this.objectsChanged = value;
            }
        }
    }
}
