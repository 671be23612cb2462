namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Values to show for ToolTip.
    /// </summary>
    public enum ToolTipType
    {
        /// <summary>
        /// Empty string.
        /// </summary>
        Empty,

        /// <summary>
        /// Data in the chart.
        /// </summary>
        ChartData,

        /// <summary>
        /// Custom text set by the user.
        /// </summary>
        CustomText,
    }
}
