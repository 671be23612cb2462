namespace IxvoTran.Diagramming.Wpf.Layout
{
	/// <summary>
	/// Specifies tree layout types.
	/// </summary>
	public enum TreeLayoutType
	{
		/// <summary>
		/// Cascading is 0, so default(TreeLayoutType) equals Cascading.
		/// </summary>
		Cascading = 0,
		Centered = 1,
		Radial = 2,
		HorizontalVertical = 3
	}
}
