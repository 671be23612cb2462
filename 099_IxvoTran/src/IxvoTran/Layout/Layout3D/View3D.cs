namespace IxvoTran.Layout.Layout3D
{
	// Written from its caller SpringLayout3D (root of 099); stands in no other part.
	/// <summary>
	/// Keys of the layout traits (DiagramItem.LayoutTraits) read and written by the 3D spring layout.
	/// </summary>
	public enum View3D
	{
		/// <summary>The position of a node in 3D space (a Point3D).</summary>
		Position
	}
}
