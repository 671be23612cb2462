namespace IxvoTran.Diagramming.Wpf.Controllers
{
	/// <summary>
	/// Creates a new node.
	/// </summary>
	public delegate DiagramNode NodeConstructor();
}
