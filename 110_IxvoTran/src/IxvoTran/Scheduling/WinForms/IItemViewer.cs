namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Interface for a class that can draw schedule items.
    /// </summary>
    public interface IItemViewer
    {
        /// <summary>
        /// Draws the item specified in the specified context.
        /// </summary>
        /// <param name="context">Contains information about the drawn item.</param>
        void Draw(ItemDrawContext context);
    }
}
