namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates a node for a data item.
	/// </summary>
	public delegate DiagramNode InstantiateNode(object dataItem);
}
