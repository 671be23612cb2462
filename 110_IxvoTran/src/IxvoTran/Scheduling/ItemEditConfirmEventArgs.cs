namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides data for events that confirm a change of an item's text.
    /// </summary>
    public class ItemEditConfirmEventArgs : ItemConfirmEventArgs
    {
        /// <summary>
        /// NewText holds the proposed text, which is separate from the item's current text while
        /// the change awaits confirmation.
        /// </summary>
        internal ItemEditConfirmEventArgs(Item item, string newText) : base(item)
        {
            NewText = newText;
        }

        /// <summary>
        /// Gets the new text of the edited item.
        /// </summary>
        public string NewText { get; private set; }
    }
}
