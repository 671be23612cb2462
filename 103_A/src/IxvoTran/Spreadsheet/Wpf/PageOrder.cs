namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies how a worksheet is printed across multiple pages.
	/// </summary>
	public enum PageOrder
	{
		/// <summary>
		/// The worksheet is printed across columns, from left to right. Continue printing in the next row.
		/// </summary>
		OverThenDown,

		/// <summary>
		/// The worksheet is printed across rows, from top to bottom. Continue printing in the next column.
		/// </summary>
		DownThenOver
	}
}
