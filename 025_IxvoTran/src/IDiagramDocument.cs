/*
 * Contract for a document that adds and removes nodes and links, reports its bounds, optionally
 * including links, and whether it is directed.
 */
#region Using Directives

using System.Windows;

#endregion

[Marker(ItemKind.Standard)]
internal interface IDiagramDocument
{
	Rect ComputeDocRect(bool includeLinks);

	LayoutNode AddNodeAt(Rect bounds);

	void RemoveNode(LayoutNode node);

	IDiagramLink ConnectNodes(LayoutNode origin, LayoutNode destination);

	void RemoveLink(IDiagramLink link);

	NodeList Nodes { get; }
	GroupList Links { get; }

	Rect DocRect { get; }

	bool Directed { get; }
}
