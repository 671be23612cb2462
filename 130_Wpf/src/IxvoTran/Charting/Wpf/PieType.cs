namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// A Pie chart type combining a one data pie with a two data doughnut.
    /// </summary>
    public enum PieType
    {
        /// <summary>
        /// Outer rim.
        /// </summary>
        Doughnut2D = 3,

        /// <summary>
        /// Full view of the pie.
        /// </summary>
        Pie2D = 4,
    };
}
