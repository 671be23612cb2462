namespace IxvoTran.Spreadsheet.Charts
{
    /// <summary>
    /// Specifies the loction of the chart legend.
    /// </summary>
    public enum LegendPosition
    {
        /// <summary>
        /// Legend on the left of the chart diagram.
        /// </summary>
        Left,

        /// <summary>
        /// Legend at the top.
        /// </summary>
        Top,

        /// <summary>
        /// Legend above the right of the chart digram.
        /// </summary>
        RightUp,

        /// <summary>
        /// Legend in the middle of the right of the chart digram.
        /// </summary>
        RightMiddle,

        /// <summary>
        /// Legend below the right of the chart digram.
        /// </summary>
        RightDown,

        /// <summary>
        /// Legend at the bottom.
        /// </summary>
        Bottom,

        /// <summary>
        /// Legend above the left of the chart digram.
        /// </summary>
        LeftUp,

        /// <summary>
        /// Legend in the middle of the left of the chart digram.
        /// </summary>
        LeftMiddle,

        /// <summary>
        /// Legend below the left of the chart digram.
        /// </summary>
        LeftDown,

        /// <summary>
        /// Manual position.
        /// </summary>
        Float
    }
}
