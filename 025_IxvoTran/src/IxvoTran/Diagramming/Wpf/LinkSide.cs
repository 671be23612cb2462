namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy; ConnectionPoint.GetAnchorDiagramPoint takes it and hands it to the
	// node, which returns the middle of that side (or the anchor point nearest to it).
	/// <summary>
	/// Specifies a side of a node where a link ends.
	/// </summary>
	public enum LinkSide
	{
		Left,
		Top,
		Right,
		Bottom
	}
}
