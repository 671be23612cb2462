namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies the direction in which elements are sorted by calling AddSortCondition method.
	/// </summary>
	public enum SortDirection
	{
		/// <summary>
		/// A column is sorted.
		/// </summary>
		TopToBottom, 

		/// <summary>
		/// A row is sorted.
		/// </summary>
		LeftToRight
	}
}
