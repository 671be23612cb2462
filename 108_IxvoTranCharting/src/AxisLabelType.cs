namespace IxvoTran.Charting
{
	/// <summary>
	/// Determines the labels type of an axis.
	/// </summary>
	public enum AxisLabelType
	/// <exclude/>
	{
		/// <summary>
		/// The axis labels are numeric.
		/// </summary>
		AutoScale,

		/// <summary>
		/// The axis labels are data from the chart series.
		/// </summary>
		ChartData,
		
		/// <summary>
		/// The axis labels are strings specified by the user.
		/// </summary>
		CustomText,
		
		/// <summary>
		/// No text labels are displayed with this axis.
		/// </summary>
		Empty
	}
}
