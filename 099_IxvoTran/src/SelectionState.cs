/// <summary>
/// Holds a selection as three separate collections (all items, nodes only and links only) plus one
/// active item. Each setter stores what it is given, with no null check and no syncing between the
/// collections.
/// </summary>
internal class SelectionState
{
	private IxvoTran.Diagramming.DiagramItemCollection items;
	private IxvoTran.Diagramming.DiagramNodeCollection nodes;
	private IxvoTran.Diagramming.DiagramLinkCollection links;
	private IxvoTran.Diagramming.DiagramItem activeItem;

	public IxvoTran.Diagramming.DiagramItemCollection SelectedItems
	{
		get { return items; }
		set { items = value; }
	}

	public IxvoTran.Diagramming.DiagramNodeCollection SelectedNodes
	{
		get { return nodes; }
		set { nodes = value; }
	}

	public IxvoTran.Diagramming.DiagramLinkCollection SelectedLinks
	{
		get { return links; }
		set { links = value; }
	}

	public IxvoTran.Diagramming.DiagramItem ActiveItem
	{
		get { return activeItem; }
		set { activeItem = value; }
	}

}
