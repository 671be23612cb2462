namespace IxvoTran.Spreadsheet
{
	public partial class BinaryContext
	{
		/// <summary>
		/// The first string of a binary workbook of the first format, which has no version number.
		/// Its length (11) is the first byte of the file.
		/// </summary>
		internal const string FileHeader = "Spreadsheet";

		/// <summary>
		/// The first string of a versioned binary workbook; an Int32 version follows it. Its length
		/// (12) is the first byte of the file.
		/// </summary>
		internal const string FileHeader2 = "Spreadsheet2";
	}
}
