namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies the order in which cells are searched.
	/// </summary>
	public enum SearchOrder
	{
		/// <summary>
		/// Cells are searched column by column.
		/// </summary>
		ByColumns,

		/// <summary>
		/// Cells are searched row by row.
		/// </summary>
		ByRows
	}
}
