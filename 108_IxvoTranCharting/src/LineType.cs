namespace IxvoTran.Charting
{
    /// <summary>
    /// Pre-defined line types.
    /// </summary>
    public enum LineType
    {
        /// <summary>
        /// Connects data_points with straight lines.
        /// </summary>
        Polyline,
        /// <summary>
        /// Connects data_points with step lines.
        /// </summary>
        Step,
        /// <summary>
        /// Connects data_points with curves.
        /// </summary>
        Curve
    }
}
