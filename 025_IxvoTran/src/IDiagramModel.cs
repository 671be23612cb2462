/*
 * Contract for a model that finds the node or link for an item, with flags choosing which
 * candidates count, exposes node, link and item collections, keeps ignored links with a per-link
 * map, and sets a dirty flag.
 */
#region Using Directives

using System.Collections;
using System.Collections.Generic;

#endregion

internal interface IDiagramModel
{
	LayoutNode FindNodeAt(
		object item, bool includeAll, bool includeInvisible,
		bool includeVirtual, bool nestNodes,
		bool useCurrentLinkPoints);

	IDiagramLink FindLinkAt(
		object item, bool includeAll, bool includeInvisible,
		bool includeVirtual, bool nestNodes,
		bool useCurrentLinkPoints);

	void MarkDirty(bool value);

	NodeList Nodes { get; }

	GroupList Links { get; }

	IDictionary Items { get; }

	List<IDiagramLink> IgnoredLinks { get; }

	Dictionary<IDiagramLink, List<IDiagramLink>> IgnoredLinksMap { get; }
}
