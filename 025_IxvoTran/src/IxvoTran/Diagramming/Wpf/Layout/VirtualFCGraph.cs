/*
 * Builds the layout graph from a VirtualizingDiagram's VirtualNodes and VirtualLinks rather than
 * its Nodes, wrapping them through VirtualFactory. Helper nodes and links made during a layout are
 * plain NodeItem and LinkItem objects added to and removed from those collections.
 * ReversedVirtualFCGraph keeps all of this and only swaps in ReversedVirtualFactory.
 */
using System.Collections;
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal class VirtualFCGraph : FCGraph
	{
		/// <summary>
		/// Like the matching FCGraph constructor, this builds nothing, so both collections start
		/// empty.
		/// </summary>
		public VirtualFCGraph(VirtualizingDiagram diagram)
			: base(diagram)
		{
		}

		public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups)
			: base(diagram, items, keepGroups)
		{
		}

		public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
			: base(diagram, items, keepGroups, ignoreLinkDirection)
		{
		}

		public VirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
		{
		}

		public VirtualFCGraph(
			VirtualizingDiagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
		{
		}

		public VirtualFCGraph(
			VirtualizingDiagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
		{
		}

		public VirtualFCGraph(
			VirtualizingDiagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			bool replaceRoundedLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks)
		{
		}

		protected override IFactory CreateFactory(IEnumerable items)
		{
			return new VirtualFactory(items);
		}

		/// <summary>
		/// Falls back to the diagram's Nodes when Diagram is not a VirtualizingDiagram.
		/// </summary>
		protected override IEnumerable GetNodes()
		{
			VirtualizingDiagram diagram = Diagram as VirtualizingDiagram;
			if (diagram == null)
				return base.GetNodes();

			return diagram.VirtualNodes;
		}

		/// <summary>
		/// Supplies links, so Build wraps VirtualLinks after the nodes; the fallback is the base
		/// null, which skips links.
		/// </summary>
		protected override IEnumerable GetLinks()
		{
			VirtualizingDiagram diagram = Diagram as VirtualizingDiagram;
			if (diagram == null)
				return base.GetLinks();

			return diagram.VirtualLinks;
		}

		/// <summary>
		/// Starts from Rect.Empty and unions each wrapper's own GetBounds; unlike the base, every
		/// link counts when includeLinks is true.
		/// </summary>
		public override Rect GetBounds(bool includeLinks)
		{
			Rect bounds = Rect.Empty;
			foreach (AbstractFCNode node in Nodes)
			{
				bounds = InternalUtils.UnionNonEmptyRects(bounds, node.GetBounds());
			}
			if (includeLinks)
			{
				foreach (AbstractFCLink link in Links)
				{
					bounds = InternalUtils.UnionNonEmptyRects(bounds, link.GetBounds());
				}
			}

			return bounds;
		}

		/// <summary>
		/// Diagram must be a VirtualizingDiagram; the item joins VirtualNodes until RemoveNode
		/// takes it out.
		/// </summary>
		protected override object CreateNode(Rect bounds)
		{
			NodeItem node = new NodeItem();
			node.Bounds = bounds;
			if (Factory.Items != null)
				Factory.Items.Add(node, node);

			(Diagram as VirtualizingDiagram).VirtualNodes.Add(node);

			return node;
		}

		/// <summary>
		/// Like the base, this also takes the node out of the graph's own Nodes collection.
		/// </summary>
		protected override void RemoveNode(INode virtualNode)
		{
			(Diagram as VirtualizingDiagram).VirtualNodes.Remove((virtualNode as VirtualFCNode).Owner as NodeItem);
			Nodes.Remove(virtualNode);
		}

		/// <summary>
		/// Both ends must be VirtualFCNode wrapping NodeItem owners; otherwise the ends are
		/// null.
		/// </summary>
		protected override object CreateLink(INode origin, INode destination)
		{
			LinkItem link = new LinkItem();
			link.Origin = (origin as VirtualFCNode).Owner as NodeItem;
			link.Destination = (destination as VirtualFCNode).Owner as NodeItem;
			if (Factory.Items != null)
				Factory.Items.Add(link, link);

			(Diagram as VirtualizingDiagram).VirtualLinks.Add(link);

			return link;
		}

		/// <summary>
		/// virtualLink must be a VirtualFCLink whose Owner is the LinkItem from CreateLink; that
		/// item leaves VirtualLinks.
		/// </summary>
		protected override void RemoveLink(ILink virtualLink)
		{
			(Diagram as VirtualizingDiagram).VirtualLinks.Remove((virtualLink as VirtualFCLink).Owner as LinkItem);
		}
	}

	/// <summary>
	/// Differs from VirtualFCGraph only in its factory, ReversedVirtualFactory.
	/// </summary>
	internal class ReversedVirtualFCGraph : VirtualFCGraph
	{
		public ReversedVirtualFCGraph(VirtualizingDiagram diagram)
			: base(diagram)
		{
		}

		public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups)
			: base(diagram, items, keepGroups)
		{
		}

		public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
			: base(diagram, items, keepGroups, ignoreLinkDirection)
		{
		}

		public ReversedVirtualFCGraph(VirtualizingDiagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
		{
		}

		public ReversedVirtualFCGraph(
			VirtualizingDiagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
		{
		}

		public ReversedVirtualFCGraph(
			VirtualizingDiagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
		{
		}

		public ReversedVirtualFCGraph(
			VirtualizingDiagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks,
			bool replaceRoundedLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks)
		{
		}

		protected override IFactory CreateFactory(IEnumerable items)
		{
			return new ReversedVirtualFactory(items);
		}
	}
}
