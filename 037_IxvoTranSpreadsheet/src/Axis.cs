namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The direction of a unit conversion; it picks the horizontal or the vertical resolution.
	/// </summary>
	public enum Axis
	{
		/// <summary>The horizontal direction.</summary>
		X,
		/// <summary>The vertical direction.</summary>
		Y
	}
}
