/*
 * Collects results from a layered layout's working graph. It records per-node layer indices and
 * grid positions and per-link layer counts, keyed by the original diagram nodes and links, along
 * with a total layer count.
 */
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	/// <summary>
	/// This class is intended mostly for testing/animation. 
	/// </summary>
	[Access(AccessType.Public)]
	internal class LayeredLayoutStatistics
	{
		private Dictionary<INode, int> nodeLayerIndices;
		private Dictionary<INode, double> nodeGridPositions;
		private Dictionary<ILink, int> linkLayerCount;
		private int layerCount;
		internal LayeredLayoutStatistics()
		{
			nodeLayerIndices = new Dictionary<INode, int>();
			nodeGridPositions = new Dictionary<INode, double>();
			linkLayerCount = new Dictionary<ILink, int>();
		}

		internal void AddNode(GraphNode node)
		{
			LayeredLayoutNodeData data = node.Data as LayeredLayoutNodeData;
			// Skips nodes without layered data, dummy nodes and graph nodes with no diagram node
			// behind them.
			if (data == null) return;
			if (data._Dummy) return;
			if (node.Node == null) return;
			
			// Adding the same node again overwrites its earlier entries.
			nodeLayerIndices[node.Node] = data._Layer;
			nodeGridPositions[node.Node] = data._GridPosition;
		}

		internal void AddLink(GraphLink link)
		{
			// Links whose data slot 1 holds no int, or which have no diagram link, are left out.
			object d = link.GetData(1);
			if (d is int == false)
				return;
			if (link.Link == null)
				return;

			// Stores the slot value plus one, so a stored 2 records 3.
			linkLayerCount[link.Link] = (int)d + 1;
		}

		public Dictionary<INode, int> NodeLayerIndices
		{
			get { return nodeLayerIndices; }
		}
		public Dictionary<INode, double> NodeGridPositions
		{
			get { return nodeGridPositions; }
		}
		public Dictionary<ILink, int> LinkLayerCount
		{
			get { return linkLayerCount; }
		}
		public int LayerCount
		{
			get { return layerCount; }
			internal set { layerCount = value; }
		}
	}
}
