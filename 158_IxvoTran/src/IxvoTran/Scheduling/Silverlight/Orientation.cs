namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Specifies the orientation of an item.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// The item is arranged horizontally.
        /// </summary>
        Horizontal,

        /// <summary>
        /// The item is arranged vertically.
        /// </summary>
        Vertical
    }
}
