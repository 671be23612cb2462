namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines possible layout options for HeatmapElement.
    /// </summary>
    public enum HeatmapLayout
    {
        /// <summary>
        /// Applies interpolation across the whole plot area.
        /// </summary>
        Smooth,

        /// <summary>
        /// Splits plot area into rectangles with fixed size, which are used as
        /// milestones for the interpolation.
        /// </summary>
        Grid
    }
}
