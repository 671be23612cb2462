namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// The type of scatter points.
    /// </summary>
    public enum ScatterType
    {
        /// <summary>
        /// Circle scatter point.
        /// </summary>
        Circle = 1,

        /// <summary>
        /// Cross scatter point.
        /// </summary>
        Cross = 2,

        /// <summary>
        /// Diamond scatter point.
        /// </summary>
        Diamond = 3,

        /// <summary>
        /// Inverted triangle scatter point.
        /// </summary>
        InvertedTriangle = 4,

        /// <summary>
        /// No scatter point.
        /// </summary>
        None = 5,

        /// <summary>
        /// Square point.
        /// </summary>
        Square = 6,

        /// <summary>
        /// Star scatter point.
        /// </summary>
        Star = 7,

        /// <summary>
        /// Horizontal stick.
        /// </summary>
        HorStick = 8,

        /// <summary>
        /// Triangle scatter point.
        /// </summary>
        Triangle = 9,

        /// <summary>
        /// Plus scatter point.
        /// </summary>
        Plus = 10,

        /// <summary>
        /// Vertical stick.
        /// </summary>
        VertStick = 11,
    }
}
