namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies the search order.
	/// </summary>
	public enum SearchOrder
	{
		/// <summary>
		/// Cells are searched for by columns down.
		/// </summary>
		ByColumns,

		/// <summary>
		/// Cells are searched for by rows to the right.
		/// </summary>
		ByRows
	}
}
