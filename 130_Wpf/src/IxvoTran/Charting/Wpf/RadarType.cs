namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// A radar combining more data entries with a different number.
    /// </summary>
    public enum RadarType
    {
        /// <summary>
        /// The outer rim is in the corners of the chart.
        /// </summary>
        Radar,

        /// <summary>
        /// The outer rim is in proportion of the data.
        /// </summary>
        Polar
    }
}
