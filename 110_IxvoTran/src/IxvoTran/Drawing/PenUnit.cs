namespace IxvoTran.Drawing
{
	/// <summary>
	/// Defines units of measure in pens.
	/// </summary>
	public enum PenUnit
	{
		/// <summary>
		/// Pixel is the default for pens that do not set Unit.
		/// </summary>
		Pixel = 0,
		Dip = 1
	}
}
