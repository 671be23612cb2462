namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Raised after an item moves to another list lane; the item itself already carries the new
    /// lane.
    /// </summary>
    public class ItemListLaneChangedEventArgs : ItemEventArgs
    {
        private int oldListLane;

        internal ItemListLaneChangedEventArgs(Item item, int oldListLane)
            : base(item)
        {
            OldListLane = oldListLane;
        }

        /// <summary>
        /// Gets the original lane of the modified item.
        /// </summary>
        public int OldListLane
        {
            get { return oldListLane; }

            private set { oldListLane = value; }
        }
    }
}
