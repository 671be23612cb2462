namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the bounds that will be occupied by the chart's drawing area.
	/// </summary>
	public enum Border
	{
		/// <summary>
		/// The drawing area will be circle.
		/// </summary>
		Circle,

		/// <summary>
		/// The element won't have visible borders.
		/// </summary>
		None,
		
		/// <summary>
		/// The chart will have rectangle drawing area.
		/// </summary>
		Rectangle,
		
		/// <summary>
		/// The chart will have rounded-rectangle drawing area.
		/// </summary>
		RoundedRect
	}
}
