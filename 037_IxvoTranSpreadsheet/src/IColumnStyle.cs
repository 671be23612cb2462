namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The style of a column or a range of columns: a cell style with width, visibility and outline level.
	/// </summary>
	public interface IColumnStyle : IStyle
	{
		/// <summary>
		/// Raises the outline level of the columns by one; false when it cannot.
		/// </summary>
		bool Group();

		/// <summary>
		/// Lowers the outline level of the columns by one; false when it cannot.
		/// </summary>
		bool Ungroup();

		/// <summary>
		/// Gets or sets the width of the columns; null when not set.
		/// </summary>
		Measure Width { get; set; }

		/// <summary>
		/// Gets or sets whether the columns are hidden; null when not set.
		/// </summary>
		bool? IsHidden { get; set; }

		/// <summary>
		/// Gets or sets the outline (grouping) level of the columns; null when not set.
		/// </summary>
		int? OutlineLevel { get; set; }
	}
}
