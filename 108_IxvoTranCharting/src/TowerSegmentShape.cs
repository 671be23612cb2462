namespace IxvoTran.Charting
{
    /// <summary>
    /// Defines possible shapes that will be used to draw data points in the towers.
    /// </summary>
    public enum TowerSegmentShape
    {
        /// <summary>
        /// Triangle is the first member and therefore the default shape.
        /// </summary>
        Triangle,
        Rectangle
    }
}
