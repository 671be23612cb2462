namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines the way heatmap interpolation is performed.
    /// </summary>
    public enum HeatmapInterpolation
    {
        /// <summary>
        /// Performs interpolation part-by-part, so the resulting image would have
        /// an obvious grid structure, e.g. seams between the areas dominated by a
        /// given data_point. This is the fastest interpolation method.
        /// </summary>
        InverseDistance = 1,
        /// <summary>
        /// pixels are colored according to the nearest neighbor algorithm.
        /// </summary>
        NearestNeighbor = 2,
        /// <summary>
        /// Defines that bubbles with the same radius will be rendered with 
        /// the same color, which wlll illustrate the total weight of all 
        /// neghbor bubbles.
        /// </summary>
        Accumulative = 0
    }
}
