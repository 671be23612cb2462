namespace IxvoTran.Layout
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	/// <summary>
	/// Keys of the layout traits (DiagramItem.LayoutTraits) read by the swimlane layout.
	/// </summary>
	public enum SwimlaneLayoutTraits
	{
		/// <summary>The lane a node is placed in (an int).</summary>
		Lane,
		/// <summary>The order of a node within its lane (an int).</summary>
		SortOrder,
		/// <summary>The phase of a node, for the web views' client layout.</summary>
		PhaseType,
		/// <summary>Whether the node keeps its bounds, for the web views' client layout.</summary>
		RetainBounds
	}
}
