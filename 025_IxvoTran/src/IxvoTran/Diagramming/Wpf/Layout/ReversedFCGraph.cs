/*
 * Presents diagram links backwards to layout code: reversed wrappers swap a node's in and out
 * links and a link's origin and destination, leaving the diagram unchanged. ReversedFCGraph
 * differs from FCGraph only by using ReversedFactory.
 */
using System.Collections;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	internal class ReversedFCNode : FCNode
	{
		public ReversedFCNode()
		{
		}

		/// <summary>
		/// With InLinks and OutLinks swapped, FCGraph.Root on a reversed graph finds a node without
		/// outgoing diagram links.
		/// </summary>
		public override LinkCollection OutLinks
		{
			get { return base.InLinks; }
		}

		public override LinkCollection InLinks
		{
			get { return base.OutLinks; }
		}
	}

	internal class ReversedVirtualFCNode : VirtualFCNode
	{
		public ReversedVirtualFCNode()
		{
		}

		public override LinkCollection OutLinks
		{
			get { return base.InLinks; }
		}

		public override LinkCollection InLinks
		{
			get { return base.OutLinks; }
		}
	}

	internal class ReversedFCLink : FCLink
	{
		public ReversedFCLink()
		{
		}

		/// <summary>
		/// The anchor flags below swap to match, so the reported origin's anchor is the diagram
		/// link's destination anchor.
		/// </summary>
		public override INode Origin
		{
			get { return base.Destination; }
		}

		public override INode Destination
		{
			get { return base.Origin; }
		}

		/// <summary>
		/// An anchor index of -1 counts as not anchored.
		/// </summary>
		public override bool OriginAnchored
		{
			get { return Link.DestinationAnchor != -1; }
		}

		public override bool DestinationAnchored
		{
			get { return Link.OriginAnchor != -1; }
		}
	}

	/// <summary>
	/// Swaps only the end nodes; the anchor flags stay as VirtualFCLink reports them.
	/// </summary>
	internal class ReversedVirtualFCLink : VirtualFCLink
	{
		public ReversedVirtualFCLink()
		{
		}

		public override INode Origin
		{
			get { return base.Destination; }
		}

		public override INode Destination
		{
			get { return base.Origin; }
		}
	}

	/// <summary>
	/// Each constructor passes straight through; only the factory differs.
	/// </summary>
	internal class ReversedFCGraph : FCGraph
	{
		public ReversedFCGraph(Diagram diagram)
			: base(diagram)
		{
		}

		public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups)
			: base(diagram, items, keepGroups)
		{
		}

		public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection)
			: base(diagram, items, keepGroups, ignoreLinkDirection)
		{
		}

		public ReversedFCGraph(Diagram diagram, IEnumerable items, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
		{
		}

		public ReversedFCGraph(
			Diagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes)
		{
		}

		public ReversedFCGraph(
			Diagram diagram,
			IEnumerable items,
			bool keepGroups,
			bool ignoreLinkDirection,
			bool ignoreReflexiveLinks,
			bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
		{
		}

		public ReversedFCGraph(
			Diagram diagram,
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
			return new ReversedFactory(items);
		}
	}
}
