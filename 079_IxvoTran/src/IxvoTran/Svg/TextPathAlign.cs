namespace IxvoTran.Svg
{
	/// <summary>
	/// Specifies where along its path a text that follows a path is placed.
	/// </summary>
	public enum TextPathAlign
	{
		/// <summary>The text starts at the beginning of the path.</summary>
		Left,
		/// <summary>The text is centered on the path's length.</summary>
		Center,
		/// <summary>The text ends at the end of the path.</summary>
		Right
	}
}
