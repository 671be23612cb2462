namespace IxvoTran.Charting
{
	/// <summary>
	/// Specifies the plot direction.
	/// </summary>
	[System.Flags]
	public enum SortOrder
	/// <exclude/>
	{
		/// <summary>
		/// Values from left to right.
		/// </summary>
		Ascending = 1,

		/// <summary>
		/// Values from right to left.
		/// </summary>
		Descending = 2,
		
		/// <summary>
		/// The data values will be displayed left to right without changing the order.
		/// </summary>
		None = 4
	}
}
