namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies where a find or replace operation searches.
	/// </summary>
	public enum FindWithin
	{
		/// <summary>The worksheet of the current cell.</summary>
		Worksheet,
		/// <summary>All worksheets of the workbook.</summary>
		Workbook
	}
}
