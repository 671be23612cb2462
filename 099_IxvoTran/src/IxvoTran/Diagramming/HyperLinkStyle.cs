namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/HyperLinkStyle.cs (other platform's copy).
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
