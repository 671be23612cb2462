namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/LayeredLayoutLinkType.cs (other platform's copy).
	/// <summary>
	/// Specifies link types of layered layout.
	/// </summary>
	public enum LayeredLayoutLinkType
	{
		/// <summary>
		/// Straight is 0, so default(LayeredLayoutLinkType) equals Straight.
		/// </summary>
		Straight = 0,
		Cascading = 1
	}
}
