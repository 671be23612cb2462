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
		LeftToRight
	}
}
