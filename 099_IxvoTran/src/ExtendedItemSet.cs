using IxvoTran.Diagramming;

/// <summary>
/// Builds the layout graph with the directions of the links reversed (ReversedNode, ReversedLink);
/// ExtendedDiagramGraph creates it.
/// </summary>
/// <remarks>Ported from 047's ExtendedLayoutGraphBuilder (the MAUI copy).</remarks>
internal class ExtendedItemSet : DefaultItemSet
{
	public ExtendedItemSet(DiagramItemCollection subset)
		: base(subset)
	{
	}

	protected override GraphNode CreateNode()
	{
		return new ReversedNode();
	}

	protected override GraphLink CreateLink()
	{
		return new ReversedLink();
	}
}
