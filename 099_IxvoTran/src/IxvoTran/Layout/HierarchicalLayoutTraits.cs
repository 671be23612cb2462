namespace IxvoTran.Layout
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	/// <summary>
	/// Keys of the layout traits (DiagramItem.LayoutTraits) read by the hierarchical layout.
	/// </summary>
	public enum HierarchicalLayoutTraits
	{
		/// <summary>The level a node is placed on (an int).</summary>
		Level,
		/// <summary>The shape of a node's links, for the web views' client layout.</summary>
		LinkStyle
	}
}
