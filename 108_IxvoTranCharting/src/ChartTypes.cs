namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the type of the chart.
	/// </summary>
	public enum ChartTypes
	/// <exclude/>
	{
		/// <summary>
		/// Specifies a bar chart.
		/// </summary>
		Bar,
		
		/// <summary>
		/// Specifies a line chart.
		/// </summary>
		Line,
		
		/// <summary>
		/// Specifies a pie chart.
		/// </summary>
		Pie,
		
		/// <summary>
		/// Specifies a radar chart.
		/// </summary>
		Radar
	}
}
