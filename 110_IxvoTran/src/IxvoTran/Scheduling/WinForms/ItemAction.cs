namespace IxvoTran.Scheduling.WinForms
{
    /// <summary>
    /// Specifies what action can be performed when an item is dragged by the mouse.
    /// </summary>
    [Flags]
    public enum ItemAction
    {
        /// <summary>
        /// Use the actions allowed by the item description.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// The item cannot be modified.
        /// </summary>
        None = 0,

        /// <summary>
        /// The item can be resized form its start.
        /// </summary>
        ResizeStart = 1,

        /// <summary>
        /// The item can be resized from its end.
        /// </summary>
        ResizeEnd = 2,

        /// <summary>
        /// The item can be moved.
        /// </summary>
        Move = 4
    }
}
