namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// Values to show for ChartLabel.
    /// </summary>
    public enum LabelType
    {
        /// <summary>
        /// Use the same values as XAxis or YAxis.
        /// </summary>
        AutoScale,

        /// <summary>
        /// Use data of the chart.
        /// </summary>
        ChartData,

        /// <summary>
        /// Use a custom string as text.
        /// </summary>
        CustomText,

        /// <summary>
        /// Use empty string.
        /// </summary>
        Empty,

        /// <summary>
        /// Use the sum of all data points.
        /// </summary>
        Percents,

        Values,

        None
    }
}
