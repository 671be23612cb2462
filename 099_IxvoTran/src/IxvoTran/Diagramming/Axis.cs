namespace IxvoTran.Diagramming
{
	// Joined from 037_IxvoTranSpreadsheet/src/Axis.cs (the spreadsheet's copy of the same
	// MeasureUnit design).
	/// <summary>
	/// Identifies the coordinate axis a unit conversion applies to.
	/// </summary>
	public enum Axis
	{
		X,
		Y
	}
}
