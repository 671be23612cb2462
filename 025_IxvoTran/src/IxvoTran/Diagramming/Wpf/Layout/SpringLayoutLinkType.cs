namespace IxvoTran.Diagramming.Wpf.Layout
{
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
