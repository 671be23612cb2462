namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// The corners of the chart rectangle can be rounded.
    /// </summary>
    public enum RoundCornerType
    {
        /// <summary>
        /// The top corners of the chart will be round.
        /// </summary>
        Top,

        /// <summary>
        /// The bottom corners of the chart will be round.
        /// </summary>
        Bottom,

        /// <summary>
        /// All of the corners will be round.
        /// </summary>
        All,

        /// <summary>
        /// None of the corners will be round.
        /// </summary>
        None
    }
}
