namespace IxvoTran.Spreadsheet.WinForms
{
	/// <summary>
	/// Where the insert worksheet dialog places the new worksheets.
	/// </summary>
	public enum InsertWorksheetPosition
	{
		BeforeActiveSheet,
		AfterActiveSheet,
		Other
	}
}
