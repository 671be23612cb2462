namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Specifies how CellRange.FillData fills a range from its first cells.
	/// </summary>
	public enum FillType
	{
		/// <summary>The source values are repeated.</summary>
		Copy,
		/// <summary>Values are continued as a linear series (step added).</summary>
		Linear,
		/// <summary>Values are continued as a growth series (multiplied by step).</summary>
		Growth,
		/// <summary>Dates are continued by the <see cref="FillDate"/> unit.</summary>
		Date,
		/// <summary>The series is inferred from the source values.</summary>
		Autofill
	}
}
