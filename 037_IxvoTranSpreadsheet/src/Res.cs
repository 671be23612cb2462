namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Messages and defaults of the commands, row styles and printer (looked up by name).
	/// </summary>
	internal static class Res
	{
		internal const string ArgumentNull_UndoableCollection = "The collection must not be null.";
		internal const string PrintDocumentName = "Workbook";
		internal const string PrintHeader = "$(WorksheetName) - $(PageNumber)";
		internal const string Value = "value";
		internal const string HeightError = "The height cannot be negative.";
	}
}
