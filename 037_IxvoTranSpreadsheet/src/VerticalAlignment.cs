namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies vertical alignment of a cell.
	/// </summary>
	public enum VerticalAlignment
	{
		/// <summary>
		/// Cell content is aligned according to its type - number, string, etc. (default).
		/// </summary>
		Default,

		/// <summary>
		/// Cell content is aligned to the top of the cell.
		/// </summary>
		Top,

		/// <summary>
		/// Cell content is aligned to the middle of the cell.
		/// </summary>
		Middle,

		/// <summary>
		/// Cell content is aligned to the bottom of the cell.
		/// </summary>
		Bottom
	}
}
