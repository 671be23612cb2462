namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies order in which cells are sorted.
	/// </summary>
	public enum SortOrder
	{
		/// <summary>
		/// Cells are sorted in alphabetical or numerical order.
		/// </summary>
		Ascending,

		/// <summary>
		/// Cells are sorted in the reverse of alphabetical or numerical order.
		/// </summary>
		Descending
	}
}
