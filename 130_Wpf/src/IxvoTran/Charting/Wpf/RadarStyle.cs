namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// The style of the lines of a radar chart.
    /// </summary>
    public enum RadarStyle
    {
        /// <summary>
        /// The chart is lines.
        /// </summary>
        Line,

        /// <summary>
        /// The chart is arc lines.
        /// </summary>
        Arc,

        /// <summary>
        /// The chart is Bezier lines.
        /// </summary>
        Bezier
    }
}
