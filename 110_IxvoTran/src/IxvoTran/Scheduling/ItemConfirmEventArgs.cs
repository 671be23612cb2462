namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides data for events that confirm an operation on an item.
    /// </summary>
    public class ItemConfirmEventArgs : ItemEventArgs
    {
        internal ItemConfirmEventArgs(Item item)
            : base(item)
        {
            // Operations proceed by default; a handler vetoes one by setting Confirm to false.
            Confirm = true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the operation that initiated the event
        /// is allowed to proceed.
        /// </summary>
        public bool Confirm
        {
            get;
            set;
        }
    }
}
