/*
 * Builds the same layout graph as FCGraph, but its node and link factory is a ReversedFactory.
 * Each constructor passes its flags unchanged to the matching base constructor. That base
 * constructor's Build step calls the overridden CreateFactory before it creates any node or link.
 */
using System.Windows;
using IxvoTran.Diagramming.Silverlight;
using IxvoTran.Diagramming.Silverlight.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	internal class ReversedFCGraph : FCGraph
	{
		/// <summary>
		/// Only this constructor skips Build. The graph starts with empty node and link
		/// collections, and CreateFactory is never called.
		/// </summary>
		public ReversedFCGraph(Diagram diagram) : base(diagram) 
		{
		}

		public ReversedFCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups) 
			: base(diagram, items, keepGroups)
		{
		}
		
		public ReversedFCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection) 
			: base(diagram, items, keepGroups, ignoreLinkDirection)
		{
		}

		public ReversedFCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks) 
			: base(diagram, items, keepGroups, ignoreLinkDirection, ignoreReflexiveLinks)
		{
		}

		public ReversedFCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes) 
			: base(diagram, items, keepGroups, ignoreLinkDirection, 
			ignoreReflexiveLinks, containersAsSingleNodes)
		{
		}

		public ReversedFCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks)
			: base(diagram, items, keepGroups, ignoreLinkDirection, 
			ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks)
		{
		}

		public ReversedFCGraph(Diagram diagram, DiagramItemCollection items, bool keepGroups, 
			bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes,
			bool ignoreRepeatingLinks, bool replaceRoundedLinks) 
			: base(diagram, items, keepGroups, ignoreLinkDirection, 
			ignoreReflexiveLinks, containersAsSingleNodes, ignoreRepeatingLinks, replaceRoundedLinks)
		{
		}

		/// <summary>
		/// The base Build calls this first, before it stores its flags or creates any node, so the
		/// returned factory decides how every node and link is made.
		/// </summary>
		protected override IFactory CreateFactory(DiagramItemCollection items) 
		{
			return new ReversedFactory(items);
		}
	}
}
