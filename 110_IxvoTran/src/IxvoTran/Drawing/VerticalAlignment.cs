namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how a text is aligned vertically.
	/// </summary>
	public enum VerticalAlignment
	{
		/// <summary>
		/// Top is the default used by StringFormat.Default.
		/// </summary>
		Top = 0,
		Center = 1,
		Bottom = 2
	}
}
