namespace IxvoTran.Charting
{
    /// <summary>
    /// Pre-defined scatter types.
    /// </summary>
    public enum ScatterType
    {
        /// <summary>
        /// Scatter markers are not rendered.
        /// </summary>
        None,
        /// <summary>
        /// Scatter markers are rendered as circles.
        /// </summary>
        Circle,
        /// <summary>
        /// Scatter markers are rendered as diamonds.
        /// </summary>
        Diamond,
        /// <summary>
        /// Scatter markers are rendered as squares.
        /// </summary>
        Square,
        /// <summary>
        /// Scatter markers are rendered as triangles.
        /// </summary>
        Triangle
    }
}
