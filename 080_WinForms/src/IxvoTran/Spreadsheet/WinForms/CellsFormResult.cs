namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// The choice made in the insert and delete cells dialogs: shift the cells, or insert or
	/// delete whole rows or columns.
	/// </summary>
	public enum CellsFormResult
	{
		ShiftHorizontal,
		ShiftVertical,
		EntireRow,
		EntireColumn
	}
}
