namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Defines a chart line display type.
    /// </summary>
    public enum LineType
    {
        /// <summary>
        /// Filled area.
        /// </summary>
        Area2D,

        /// <summary>
        /// Filled area one for each chart set.
        /// </summary>
        Area2DStack,

        /// <summary>
        /// Line.
        /// </summary>
        Line,

        /// <summary>
        /// No display.
        /// </summary>
        None
    };
}
