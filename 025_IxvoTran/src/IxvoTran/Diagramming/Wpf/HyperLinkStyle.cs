namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Specifies which part of an item activates its hyperlink.
	/// </summary>
	public enum HyperLinkStyle
	{
		None = 0,
		/// <summary>
		/// Text and Shape are exclusive values, not flags; 3 names no member.
		/// </summary>
		Text = 1,
		Shape = 2
	}
}
