namespace IxvoTran.Spreadsheet
{
	public partial class CellIndex
	{
		/// <summary>
		/// The column part of an A1 address: an optional '$' (group c_abs) and one to three
		/// letters (group col).
		/// </summary>
		internal const string regexColumn = @"(?<c_abs>\$?)(?<col>[A-Za-z]{1,3})";

		/// <summary>
		/// The row part of an A1 address: an optional '$' (group r_abs) and the row number (group row).
		/// </summary>
		internal const string regexRow = @"(?<r_abs>\$?)(?<row>[0-9]{1,7})";
	}
}
