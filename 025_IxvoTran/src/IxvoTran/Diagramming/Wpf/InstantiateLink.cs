namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Creates a link for a data item.
	/// </summary>
	public delegate DiagramLink InstantiateLink(object dataItem);
}
