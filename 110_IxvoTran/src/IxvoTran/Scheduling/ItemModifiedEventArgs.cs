using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Raised after an item is moved or resized; the Old values hold its state before the change,
    /// and the item holds the new state.
    /// </summary>
    public class ItemModifiedEventArgs : ItemEventArgs
    {
        private DateTime oldStartTime;
        private DateTime oldEndTime;
        private ResourceCollection<Resource> oldResources;
        private bool resizeStart;
        private bool resizeEnd;

        internal ItemModifiedEventArgs(
            Item item,
            DateTime oldStartTime,
            DateTime oldEndTime,
            ResourceCollection<Resource> oldResources,
            bool resizeStart,
            bool resizeEnd)
            : base(item)
        {
            OldStartTime = oldStartTime;
            OldEndTime = oldEndTime;
            // The collection reference is stored as given, so the events can compare it with the
            // item's current resources.
            OldResources = oldResources;
            // ResizeStart and ResizeEnd are both false for a move; only one is expected to be true
            // for a resize from that edge.
            ResizeStart = resizeStart;
            ResizeEnd = resizeEnd;
        }

        /// <summary>
        /// Gets the original start time of the modified item.
        /// </summary>
        public DateTime OldStartTime
        {
            get { return oldStartTime; }

            private set { oldStartTime = value; }
        }

        /// <summary>
        /// Gets the original end time of the modified item.
        /// </summary>
        public DateTime OldEndTime
        {
            get { return oldEndTime; }

            private set { oldEndTime = value; }
        }

        /// <summary>
        /// Gets the collection of resources the modified item was assigned to
        /// before the modification.
        /// </summary>
        public ResourceCollection<Resource> OldResources
        {
            get { return oldResources; }

            private set { oldResources = value; }
        }

        /// <summary>
        /// Indicates that the start time was changed.
        /// </summary>
        public bool ResizeStart
        {
            get { return resizeStart; }

            private set { resizeStart = value; }
        }

        /// <summary>
        /// Indicates that the end time was changed.
        /// </summary>
        public bool ResizeEnd
        {
            get { return resizeEnd; }

            private set { resizeEnd = value; }
        }
    }
}
