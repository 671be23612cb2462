namespace IxvoTran.Diagramming.Layout
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/Layout/TreeLayoutType.cs (other platform's copy).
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
