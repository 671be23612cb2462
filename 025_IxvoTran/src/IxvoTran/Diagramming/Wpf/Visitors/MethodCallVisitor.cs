namespace IxvoTran.Diagramming.Wpf.Visitors
{
	/// <summary>
	/// Represents a method to be called on each item of a diagram.
	/// </summary>
	/// <param name="item">Item being processed.</param>
	internal delegate void VisitOperation(DiagramItem item);

	/// <summary>
	/// Represents a method to be called on each item of a routing-enabled diagram.
	/// </summary>
	/// <param name="item">Item being processed.</param>
	/// <param name="ist">The interaction state of the diagram.</param>
	internal delegate void VisitOperationIntr(DiagramItem item, InteractionState ist);
}
