namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Specifies the direction in which a search is being conducted.
	/// </summary>
	public enum SearchDirection
	{
		/// <summary>
		/// Indicates search towards the end of the current sheet.
		/// </summary>
		Forward, 

		/// <summary>
		/// Indicates search towards the beginning of the current sheet.
		/// </summary>
		Backward
	}
}
