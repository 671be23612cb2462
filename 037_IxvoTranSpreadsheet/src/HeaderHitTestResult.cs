namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Where a point lies on a column or row header.
	/// </summary>
	internal enum HeaderHitTestResult
	{
		None,
		Inside,
		Resize
	}
}
