namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Returns the container of a data item.
	/// </summary>
	public delegate object ResolveContainer(object dataItem);
}
