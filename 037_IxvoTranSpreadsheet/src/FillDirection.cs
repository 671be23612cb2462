namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies the direction in which CellRange.FillData continues a series.
	/// </summary>
	public enum FillDirection
	{
		/// <summary>Along each row, across the columns.</summary>
		Across,
		/// <summary>Along each column, down the rows.</summary>
		Down,
		/// <summary>Names used by the fill series dialog (080): a series in rows fills across.</summary>
		Rows = Across,
		Columns = Down
	}
}
