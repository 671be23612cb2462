namespace IxvoTran.Charting
{
/// <summary>
/// Use this enuma to set the layout of bars in bar series.
/// </summary>
	public enum BarSeriesLayout
	/// <exclude/>
	{
		/// <summary>
		/// Data values are stacked next to each other.
		/// </summary>
		InColumn = 3,
		
		/// <summary>
		/// Data values are stacked one on top of the other.
		/// </summary>
		InRow = 4,
		
		/// <summary>
		/// Data values are stacked on top of each other.
		/// </summary>
		Stacked = 5
	}
}
