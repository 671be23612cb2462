namespace IxvoTran.Diagramming
{
	// Joined from 037_IxvoTranSpreadsheet/src/MeasureUnitType.cs (the spreadsheet's copy of the
	// same MeasureUnit design); public here, since MeasureUnit's public constructors take it.
	/// <summary>
	/// Specifies how a unit of measure relates to physical length.
	/// </summary>
	public enum MeasureUnitType
	{
		/// <summary>
		/// A fixed number of units per inch.
		/// </summary>
		Logical = 0,
		/// <summary>
		/// Device pixels; converted through the resolution of the device.
		/// </summary>
		Device = 1,
		/// <summary>
		/// Converted by a unit converter (for example percent of a reference size).
		/// </summary>
		Special = 2
	}
}
