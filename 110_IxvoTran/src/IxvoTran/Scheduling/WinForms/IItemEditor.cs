namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Interface for a class that can edit schedule items.
    /// </summary>
    public interface IItemEditor
    {
        /// <summary>
        /// Starts in-place editing of the item specified in the specified context.
        /// </summary>
        void StartEdit(ItemEditContext context);

        /// <summary>
        /// Completes in-place editing of the item associated with the specified context.
        /// </summary>
        /// <param name="context">Contains information about the edited item.</param>
        /// <param name="accept">
        /// True to save the changes, false to cancel editing.
        /// </param>
        void EndEdit(ItemEditContext context, bool accept);

        /// <summary>
        /// Gets the edited text.
        /// </summary>
        string Text { get; }
    }
}
