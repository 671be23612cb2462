namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates a data item for a node.
	/// </summary>
	public delegate object InstantiateNodeData(DiagramNode node);
}
