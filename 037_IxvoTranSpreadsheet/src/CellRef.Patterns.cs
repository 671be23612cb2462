namespace IxvoTran.Spreadsheet
{
	public partial class CellRef
	{
		/// <summary>
		/// A sheet name that needs no quotes: characters other than blanks, quotes, the reference
		/// separators and the formula operators. "#REF" is one, so the static constructor's
		/// Invalid ("#REF!") parses as a sheet prefix with no address.
		/// </summary>
		private const string regexSheet = @"[^\s'""!:\[\]\*\?/\\\(\)\+\-,;=<>&\^%{}]+";

		private const string regexColumn = CellIndex.regexColumn;
		private const string regexRow = CellIndex.regexRow;
	}
}
