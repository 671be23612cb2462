namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Identifies the modification style used when an item is dragged in a calendar view.
    /// </summary>
    public enum ItemModificationStyle
    {
        /// <summary>
        /// The item itself is moved or resized.
        /// </summary>
        InPlace,

        /// <summary>
        /// The item is drawn transparent.
        /// </summary>
        Transparent,

        /// <summary>
        /// The outline of the item is drawn at its new position.
        /// </summary>
        SolidOutline,

        /// <summary>
        /// The outline of the item is drawn at its new position with dashes.
        /// </summary>
        DashOutline,

        /// <summary>
        /// The item is drawn black.
        /// </summary>
        Black
    }

}
