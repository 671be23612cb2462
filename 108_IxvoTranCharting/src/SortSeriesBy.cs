namespace IxvoTran.Charting
{
	/// <summary>
	/// Defines the rank calculation method for explode Pie series.
	/// </summary>
	public enum SortSeriesBy
		/// <exclude/>
	{
		/// <summary>
		/// Defines that the rank should be calculated based on maximum value in the series.
		/// </summary>
		MaxValue,
		
		/// <summary>
		/// Defines that series should be displayed in the order they are added to the chart.
		/// </summary>
		Nothing,
		
		/// <summary>
		/// Defines that the rank should be calculated based on sum of values in the series.
		/// </summary>
		Sum,

		/// <summary>
		/// Defines that series should be displayed in reversed order from they are added to the chart.
		/// </summary>
		Reversed
	}
}
