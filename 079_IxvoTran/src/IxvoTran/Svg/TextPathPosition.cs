namespace IxvoTran.Svg
{
	/// <summary>
	/// Specifies on which side of its path a text that follows a path is drawn.
	/// </summary>
	public enum TextPathPosition
	{
		/// <summary>The text stands on the path.</summary>
		OverPath,
		/// <summary>The path runs through the middle of the text.</summary>
		CenterPath,
		/// <summary>The text hangs below the path.</summary>
		UnderPath
	}
}
