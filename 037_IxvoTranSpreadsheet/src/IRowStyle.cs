namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The style of a row or a range of rows: a cell style with height, visibility and outline level.
	/// </summary>
	public interface IRowStyle : IStyle
	{
		/// <summary>
		/// Raises the outline level of the rows by one; false when it cannot.
		/// </summary>
		bool Group();

		/// <summary>
		/// Lowers the outline level of the rows by one; false when it cannot.
		/// </summary>
		bool Ungroup();

		/// <summary>
		/// Gets or sets the height of the rows; null when not set.
		/// </summary>
		Measure Height { get; set; }

		/// <summary>
		/// Gets or sets whether the rows are hidden; null when not set.
		/// </summary>
		bool? IsHidden { get; set; }

		/// <summary>
		/// Gets or sets the outline (grouping) level of the rows; null when not set.
		/// </summary>
		int? OutlineLevel { get; set; }
	}
}
