namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The placeholder a numbered series fill formats its numbers into: {0:} with the zero padding inside.
	/// </summary>
	internal static class HardcodedStrings
	{
		internal const string VariablePlaceholder = "{0:";
		internal const string VariablePlaceholderEnd = "}";
	}
}
