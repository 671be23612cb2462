using IxvoTran.Diagramming.Layout;
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Provides information about the results of a layered layout.
	/// </summary>
	public sealed class LayeredLayoutStatistics
	{
		private Dictionary<DiagramNode, int> nodeLayerIndices;
		private Dictionary<DiagramNode, double> nodeGridPositions;
		private Dictionary<DiagramLink, int> linkLayerCount;
		private int layerCount;

		internal LayeredLayoutStatistics()
		{
			nodeLayerIndices = new Dictionary<DiagramNode, int>();
			nodeGridPositions = new Dictionary<DiagramNode, double>();
			linkLayerCount = new Dictionary<DiagramLink, int>();
		}

		/// <summary>
		/// Only nodes and links that appear in the layout result are copied, so the dictionaries
		/// can hold fewer entries than the graph. A repeated call overwrites entries by key and
		/// replaces the layer count.
		/// </summary>
		internal void CollectFrom(LayoutResult hgc, DiagramGraph t)
		{
			foreach (INodeOwner v in t.Nodes)
			{
				// Each graph node is used both as an ILayoutNode key into the result and, through
				// Owner, as the DiagramNode key stored here.
				if (hgc.NodeLayerIndices.ContainsKey((ILayoutNode)v))
					nodeLayerIndices[v.Owner as DiagramNode] = hgc.NodeLayerIndices[(ILayoutNode)v];
				if (hgc.NodeGridPositions.ContainsKey((ILayoutNode)v))
					nodeGridPositions[v.Owner as DiagramNode] = hgc.NodeGridPositions[(ILayoutNode)v];
			}

			foreach (ILinkOwner e in t.Links)
				if (hgc.LinkLayerCount.ContainsKey((ILayoutLink)e))
					linkLayerCount[e.Owner as DiagramLink] = hgc.LinkLayerCount[(ILayoutLink)e];

			layerCount = hgc.LayerCount;
		}

		/// <summary>
		/// Gets a dictionary containing the index of the layer in which each node is placed.
		/// </summary>
		public Dictionary<DiagramNode, int> NodeLayerIndices
		{
			get { return nodeLayerIndices; }
		}

		/// <summary>
		/// Gets a dictionary containing the layer position of each node.
		/// </summary>
		public Dictionary<DiagramNode, double> NodeGridPositions
		{
			get { return nodeGridPositions; }
		}

		/// <summary>
		/// Gets a dictionary containing the number of virtual nodes that were used to span each link.
		/// </summary>
		public Dictionary<DiagramLink, int> LinkLayerCount
		{
			get { return linkLayerCount; }
		}

		/// <summary>
		/// Gets total layer count.
		/// </summary>
		public int LayerCount
		{
			get { return layerCount; }
		}
	}
}
