namespace IxvoTran.Charting
{
	/// <summary>
	/// Determines how to handle empty data values.
	/// </summary>
	public enum HandleEmptyValue
	/// <exclude/>
	{
		/// <summary>
		/// Calculates the mid value of that stored in the preceding and
		/// following data points.
		/// </summary>
		Average,
		
		/// <summary>
		/// Excludes empty data values from the chart.
		/// </summary>
		Ignore,
		
		/// <summary>
		/// Use the zero value for empty data points.
		/// </summary>
		Zero
	}
}
