namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies the orientation of sorting of a range.
	/// </summary>
	public enum SortDirection
	{
		/// <summary>
		/// Range elements are sorted vertically. Changing it to another value results in sorting data elements horizontally.
		/// </summary>
		TopToBottom,

		/// <summary>
		/// Range elements are sorted horizontally. Changing it to another value results in sorting data elements vertically.
		/// </summary>
		LeftToRight,

		/// <summary>Name used by the WinForms dialogs (080): rows are sorted, top to bottom.</summary>
		Rows = TopToBottom,

		/// <summary>Name used by the WinForms dialogs (080): columns are sorted, left to right.</summary>
		Columns = LeftToRight
	}
}
