namespace IxvoTran.Layout
{
	// Written from its caller TreeMapLayout2 (root of 099); stands in no other part.
	/// <summary>
	/// Keys of the layout traits (DiagramItem.LayoutTraits) read by the tree-map layout.
	/// </summary>
	public enum TreeMapLayoutTraits
	{
		/// <summary>The height of the header kept free at the top of a container (a float).</summary>
		HeaderSize
	}
}
