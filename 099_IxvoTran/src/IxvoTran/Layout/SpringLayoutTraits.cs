namespace IxvoTran.Layout
{
	// Joined from 139_IxvoTran/src/IxvoTran.Diagramming.Silverlight.cs (other platform's copy).
	/// <summary>
	/// Keys of the layout traits (DiagramItem.LayoutTraits) read by the spring layout.
	/// </summary>
	public enum SpringLayoutTraits
	{
		/// <summary>Keeps a node at its position (a bool).</summary>
		Frozen,
		/// <summary>The kind of a link (its spring), for the web views' client layout.</summary>
		LinkType
	}
}
