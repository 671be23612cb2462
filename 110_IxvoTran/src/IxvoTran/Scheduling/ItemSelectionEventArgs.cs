namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Both flags are passed in separately, so a handler should test each one rather than assume
    /// one is the opposite of the other.
    /// </summary>
    public class ItemSelectionEventArgs : ItemEventArgs
    {
        private bool isSelected;
        private bool isDeselected;

        internal ItemSelectionEventArgs(Item item, bool isSelected, bool isDeselected)
            : base(item)
        {
            IsSelected = isSelected;
            IsDeselected = isDeselected;
        }

        /// <summary>
        /// Indicates that the item has just been selected.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }

            private set { isSelected = value; }
        }

        /// <summary>
        /// Indicates that the item has just been deselected.
        /// </summary>
        public bool IsDeselected
        {
            get { return isDeselected; }

            private set { isDeselected = value; }
        }
    }
}
