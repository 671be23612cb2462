namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies horizontal alignment of a cell.
	/// </summary>
	public enum HorizontalAlignment
	{
		/// <summary>
		/// Cell content is aligned according to its type - text to the left, numbers to the right (default).
		/// </summary>
		Default,

		/// <summary>
		/// Cell content is aligned to the left of the cell.
		/// </summary>
		Left,

		/// <summary>
		/// Cell content is centered in the cell.
		/// </summary>
		Center,

		/// <summary>
		/// Cell content is aligned to the right of the cell.
		/// </summary>
		Right
	}
}
