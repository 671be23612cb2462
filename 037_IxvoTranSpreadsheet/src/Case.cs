namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The letter case of a text, as found by StringUtilities.FindCase.
	/// </summary>
	internal enum Case
	{
		/// <summary>No letters.</summary>
		None,
		/// <summary>All letters are lower case.</summary>
		Lower,
		/// <summary>All letters are upper case.</summary>
		Upper,
		/// <summary>Each word starts with an upper-case letter.</summary>
		Title,
		/// <summary>Any other mix.</summary>
		Mixed
	}
}
