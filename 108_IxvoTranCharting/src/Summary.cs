namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents the calculation method in conditional statistics results.
	/// </summary>
	public enum Summary
	/// <exclude/>
	{
		/// <summary>
		/// Calculates the average of data values in MinTreshold-MaxTreshold range.
		/// </summary>
		Average,
		
		/// <summary>
		/// Calculates the maximal value of data values in MinTreshold-MaxTreshold range.
		/// </summary>
		Max,
		
		/// <summary>
		/// Calculates the minimal value of data values in MinTreshold-MaxTreshold range.
		/// </summary>
		Min,
		
		/// <summary>
		/// No statistics (<b>GetConditionalStatistic</b> method, Chart class) is calculated (all
		/// other fields in struct <b>ConditionalStatisticResult</b>, except <b>Total</b> will be zero).
		/// </summary>
		None,
		
		/// <summary>
		/// Calculates the sum of data values in MinTreshold-MaxTreshold range.
		/// </summary>
		Sum
	}
}
