namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies how CellRange.FillData fills a range from its first cells.
	/// </summary>
	public enum FillType
	{
		/// <summary>Each line's first block of values is auto-filled to the line's end (a series is continued).</summary>
		Copy,
		/// <summary>Values are continued as a linear series (step added).</summary>
		Linear,
		/// <summary>Values are continued as a growth series (multiplied by step).</summary>
		Growth,
		/// <summary>Dates are continued by the <see cref="FillDate"/> unit.</summary>
		Date,
		/// <summary>Name used by the fill series dialog (080): the same auto-fill as Copy.</summary>
		Autofill = Copy
	}
}
