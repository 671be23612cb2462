namespace IxvoTran.Layout
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	/// <summary>
	/// Keys of the layout traits (DiagramItem.LayoutTraits) read by the layered layout.
	/// </summary>
	public enum LayeredLayoutTraits
	{
		/// <summary>The layer a node is placed in (an int) when custom layers are enabled.</summary>
		Layer,
		/// <summary>The shape of a node's links, for the web views' client layout.</summary>
		LinkStyle,
		/// <summary>The number of layers a node spans (an int), read by the WPF layered layout.</summary>
		LayerSpan
	}
}
