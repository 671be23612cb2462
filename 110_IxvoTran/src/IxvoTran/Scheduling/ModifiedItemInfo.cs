using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Describes a modification of an item's settings.
    /// </summary>
    public class ModifiedItemInfo
    {
        /// <summary>
        /// Each flag is set only by the matching Old* setter. It tells whether that old value was
        /// recorded, since a DateTime or lane index carries no "unset" state of its own.
        /// </summary>
        private bool startTimeChanged;
        private bool endTimeChanged;
        private bool listLaneChanged;

        private Item item;
        private ResourceCollection<Resource> oldResources;

        private bool resizeStart;
        private bool resizeEnd;

        private DateTime oldStartTime;
        private DateTime oldEndTime;

        private int oldListLane;

        internal ModifiedItemInfo(Item item)
        {
            Item = item;
            // The constructor sets the lane field directly, so ListLaneChanged stays false until
            // the setter is used. -1 stands for no recorded lane.
            oldListLane = -1;
        }

        /// <summary>
        /// Gets the item that was modified.
        /// </summary>
        public Item Item
        {
            get { return item; }
            private set { item = value; }
        }

        /// <summary>
        /// Gets the old start time of the item's.
        /// </summary>
        public DateTime OldStartTime
        {
            get { return oldStartTime; }
            internal set
            {
                oldStartTime = value;
                // Recording an old start time marks it as changed, even if the value equals the
                // item's current start.
                StartTimeChanged = true;
            }
        }

        internal bool StartTimeChanged
        {
            get { return startTimeChanged; }
            private set { startTimeChanged = value; }
        }

        /// <summary>
        /// Gets the old end time of the item's.
        /// </summary>
        public DateTime OldEndTime
        {
            get { return oldEndTime; }
            internal set
            {
                oldEndTime = value;
                EndTimeChanged = true;
            }
        }

        internal bool EndTimeChanged
        {
            get { return endTimeChanged; }
            private set { endTimeChanged = value; }
        }

        /// <summary>
        /// Gets the old resource list of the item's.
        /// </summary>
        public ResourceCollection<Resource> OldResources
        {
            // This can be null when no old resource list was recorded. Unlike the times, there is
            // no flag for it.
            get { return oldResources; }
            internal set { oldResources = value; }
        }

        /// <summary>
        /// Returns true if the item is currently being resized from its start boundary.
        /// </summary>
        public bool ResizeStart
        {
            get { return resizeStart; }
            internal set { resizeStart = value; }
        }

        /// <summary>
        /// Returns true if the item is currently being resized from its end boundary.
        /// </summary>
        public bool ResizeEnd
        {
            get { return resizeEnd; }
            internal set { resizeEnd = value; }
        }

        /// <summary>
        /// Gets the old list lane index for the modified item.
        /// </summary>
        public int OldListLane
        {
            get { return oldListLane; }
            internal set
            {
                oldListLane = value;
                ListLaneChanged = true;
            }
        }

        internal bool ListLaneChanged
        {
            get { return listLaneChanged; }
            private set { listLaneChanged = value; }
        }
    }
}
