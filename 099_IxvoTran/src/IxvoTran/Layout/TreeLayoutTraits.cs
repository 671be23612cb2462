namespace IxvoTran.Layout
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	/// <summary>
	/// Keys of the layout traits (DiagramItem.LayoutTraits) read by the tree layouts.
	/// </summary>
	public enum TreeLayoutTraits
	{
		/// <summary>Marks a node as an assistant (a bool, an int or an AssistantType).</summary>
		Assistant,
		/// <summary>The shape of the links from a node to its children, for the web views' client layout.</summary>
		LinkStyle
	}
}
