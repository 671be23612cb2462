namespace IxvoTran.Reporting
{
    /// <summary>
    /// Defines the types of polar axes of a radar and polar report items.
    /// </summary>
	public enum RadarType
    {
        /// <summary>
        /// The item renders a radar chart.
        /// </summary>
        Radar,

        /// <summary>
        /// The item renders a polar chart.
        /// </summary>
        Polar
    };
}
