namespace IxvoTran.Drawing
{
	/// <summary>
	/// Specifies how text is aligned when drawn horizontally.
	/// </summary>
	public enum HorizontalAlignment
	{
		/// <summary>The text is left-aligned.</summary>
		Left,
		/// <summary>The text is centered.</summary>
		Center,
		/// <summary>The text is right-aligned.</summary>
		Right,
	}
}
