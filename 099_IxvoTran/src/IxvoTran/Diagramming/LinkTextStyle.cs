namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/LinkTextStyle.cs (other platform's copy).
	/// <summary>
	/// Specifies how link text is positioned.
	/// </summary>
	public enum LinkTextStyle
	{
		/// <summary>
		/// Center is 0, so default(LinkTextStyle) equals Center.
		/// </summary>
		Center = 0,
		Rotate = 1,
		OverLongestSegment = 2,
		Follow = 3
	}
}
