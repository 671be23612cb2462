namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/SpringLayoutLinkType.cs (other platform's copy).
	/// <summary>
	/// Specifies link types of spring layout.
	/// </summary>
	public enum SpringLayoutLinkType
	{
		/// <summary>
		/// Straight is 0, so default(SpringLayoutLinkType) equals Straight.
		/// </summary>
		Straight = 0,
		Rounded = 1
	}
}
