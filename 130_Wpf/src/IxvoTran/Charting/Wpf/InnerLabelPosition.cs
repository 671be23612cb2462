namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Position for the inner labels.
    /// </summary>
    public enum InnerLabelPosition
    {
        /// <summary>
        /// The inner labels are located down-left.
        /// </summary>
        Left,

        /// <summary>
        /// The inner labels are located at the middle.
        /// </summary>
        Center,

        /// <summary>
        /// The inner labels are located up-right.
        /// </summary>
        Right
    };
}
