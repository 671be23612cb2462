namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The kind of area a cell reference spans.
	/// </summary>
	public enum CellRefType
	{
		/// <summary>A cell or a rectangular range, such as A1 or A1:B2.</summary>
		Standard,
		/// <summary>Whole columns, such as A:C.</summary>
		WholeColumn,
		/// <summary>Whole rows, such as 1:3.</summary>
		WholeRow
	}
}
