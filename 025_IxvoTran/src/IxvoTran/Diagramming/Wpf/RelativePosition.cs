namespace IxvoTran.Diagramming.Wpf
{
	// Stands in no WPF copy; the type of DiagramNode.GridAlignPoint, which the fluent extensions
	// set: the point of a node's bounds that is aligned to the grid.
	/// <summary>
	/// Specifies a point of a rectangle.
	/// </summary>
	public enum RelativePosition
	{
		TopLeft,
		TopCenter,
		TopRight,
		MiddleLeft,
		Center,
		MiddleRight,
		BottomLeft,
		BottomCenter,
		BottomRight
	}
}
