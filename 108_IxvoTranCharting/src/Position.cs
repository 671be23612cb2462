namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the position of an element.
	/// </summary>
	public enum Position
	/// <exclude/>
	{
		/// <summary>
		/// Displays the legend under all charts with corresponding color of the chart type.
		/// </summary>
		Bottom,
		
		/// <summary>
		/// Displays the legend on the left side of the chart.
		/// </summary>
		Left,
		
		/// <summary>
		/// Displays the legend on the right side of the chart.
		/// </summary>
		Right,
		
		/// <summary>
		/// Displays the legend at the top of the chart.
		/// </summary>
		Top
	}
}
