namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/TreeLayoutLinkType.cs (other platform's copy).
	/// <summary>
	/// Specifies link types of tree layout.
	/// </summary>
	public enum TreeLayoutLinkType
	{
		/// <summary>
		/// Straight is 0, so default(TreeLayoutLinkType) equals Straight.
		/// </summary>
		Straight = 0,
		Cascading2 = 1,
		Cascading3 = 2,
		Rounded = 3
	}
}
