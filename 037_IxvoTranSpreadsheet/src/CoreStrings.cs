namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Messages of the collection commands (looked up by name).
	/// </summary>
	internal static class CoreStrings
	{
		internal const string ArgumentNull_collection = "The collection must not be null.";
	}
}
