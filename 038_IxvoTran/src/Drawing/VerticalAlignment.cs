namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how text is aligned when drawn vertically.
	/// </summary>
	public enum VerticalAlignment
	{
		/// <summary>The text is top-aligned.</summary>
		Top,
		/// <summary>The text is centered.</summary>
		Center,
		/// <summary>The text is bottom-aligned.</summary>
		Bottom,
	}
}
