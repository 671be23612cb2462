namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Specifies the orientation of a Component.
    /// </summary>
    public enum Orientation
    {
        /// <summary>
        /// Indicates the horizontal orientation.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Indicates the vertical orientation.
        /// </summary>
        Vertical
    }
}
