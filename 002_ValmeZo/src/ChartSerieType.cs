namespace ValmeZo
{
    /// <summary>
    /// Chart types
    /// </summary>
    public enum ChartSerieType
    {
        /// <summary>
        /// Bar type chart.
        /// </summary>
        [NonTranslatableDescription("bar")]
        Bar,

        /// <summary>
        /// Line type chart.
        /// </summary>
        [NonTranslatableDescription("line")]
        Line,

        /// <summary>
        /// Pie type chart.
        /// </summary>
        [NonTranslatableDescription("pie")]
        Pie,

        /// <summary>
        /// Points XY type chart.
        /// </summary>
        [NonTranslatableDescription("xy")]
        PointsXY
    }
}
