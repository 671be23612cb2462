namespace IxvoTran.Diagramming.Wpf.Layout
{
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
