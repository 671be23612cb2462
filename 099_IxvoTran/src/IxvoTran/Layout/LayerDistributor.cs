/*
 * Gives each graph node an integer position for the swimlane layout, using the map that gives each
 * node's lane. LongestPathLayerDistribution copies the graph through ToGraph and reverses the
 * input links that MakeAcyclic reports. It then walks outward from the source nodes, so each node
 * sits after its predecessors and after the earlier nodes of its own lane.
 * LongestPathLayerDistributionCompressed instead orders the nodes of each lane by their SortOrder
 * trait. It then moves rows down with FindBests, FindClimb and PushRow, so each node sits above
 * its successors in later lanes and close to the nearest of them.
 */
using System;
using IxvoTran.Graphs;
using System.Collections.Generic;
namespace IxvoTran.Layout
{
	internal static class LayerDistributor
	{
		public static Dictionary<GraphNode, int> LongestPathLayerDistribution(Graph graph, Dictionary<GraphNode, int> laneIndexes, out int maxLayer)
		{
			Dictionary<GraphNode, int> result = new Dictionary<GraphNode, int>();
			// Holds the highest layer given so far to any node of a lane; the value only grows,
			// because every assignment below is at least one past the previous value.
			Dictionary<int, int> laneIndexToLastLayerMap = new Dictionary<int, int>();
			maxLayer = 0;
			if (graph.Nodes.Count == 0)
				return result;
			// ToGraph also writes each vertex and edge into the Tag of the underlying objects
			// under MapTags.GraphVertex, so the input objects change as a side effect.
			var newGraph = ToGraph(graph, out Dictionary<Vertex, GraphNode> vertexToNodeMap, out Dictionary<Edge, GraphLink> edgeToLinkMap);
			// Reversing the input links that match the feedback edges changes InLinks and OutLinks
			// of the input graph itself, and that decides which nodes count as sources below.
			foreach (Edge edge in newGraph.MakeAcyclic())
			{
				edgeToLinkMap[edge].Reverse();
			}
			Dictionary<GraphNode, int> nodeLayerMap = new Dictionary<GraphNode, int>();
			Queue<GraphNode> queue = new Queue<GraphNode>();
			foreach (GraphNode node in graph.Nodes)
			{
				// Sources in the same lane are stacked one layer apart: two sources in lane 0 get
				// layers 0 and 1.
				if (node.InLinks.Count == 0)
				{
					if (!laneIndexToLastLayerMap.ContainsKey(laneIndexes[node]))
					{
						nodeLayerMap[node] = 0;
						laneIndexToLastLayerMap[laneIndexes[node]] = 0;
					}
					else
					{
						int layer = laneIndexToLastLayerMap[laneIndexes[node]] + 1;
						nodeLayerMap[node] = layer;
						laneIndexToLastLayerMap[laneIndexes[node]] = layer;
					}
					queue.Enqueue(node);
				}
			}
			while (queue.Count > 0)
			{
				GraphNode current = queue.Dequeue();
				foreach (GraphLink outLink in current.OutLinks)
				{
					GraphNode other = outLink.Destin;
					int laneIndex = laneIndexes[other];
					if (!nodeLayerMap.ContainsKey(other))
					{
						// A new node goes one past its predecessor and one past its lane's last
						// used layer; a predecessor at 2 and a lane last at 4 give 5.
						int val = Math.Max(nodeLayerMap[current] + 1, LastLayerMap(laneIndex, laneIndexToLastLayerMap));
						nodeLayerMap.Add(other, val);
						laneIndexToLastLayerMap[laneIndex] = nodeLayerMap[other];
					}
					else
					{
						// An already placed node only moves when a longer path reaches it; it is
						// then also pushed past its lane's last layer and requeued, so its
						// successors are updated in turn.
						int val = Math.Max(nodeLayerMap[other], nodeLayerMap[current] + 1);
						if (nodeLayerMap[other] != val)
						{
							val = Math.Max(val, LastLayerMap(laneIndex, laneIndexToLastLayerMap));
							nodeLayerMap[other] = val;
							laneIndexToLastLayerMap[laneIndex] = nodeLayerMap[other];
						}
					}
					// Queue.Contains is a linear scan; it keeps a node from being queued twice at
					// once, but a node can be processed again after it leaves the queue.
					if (!queue.Contains(other))
						queue.Enqueue(other);
				}
			}
			// maxLayer ends as one more than the highest layer, which is the number of layers.
			foreach (GraphNode node in nodeLayerMap.Keys)
				maxLayer = Math.Max(maxLayer, nodeLayerMap[node] + 1);
			foreach (GraphNode node in nodeLayerMap.Keys)
			{
				int newLayer = nodeLayerMap[node];
				result.Add(node, newLayer);
			}
			return result;
		}
		static int LastLayerMap(int laneIndex, Dictionary<int, int> laneIndexToLastLayerMap)
		{
			if (laneIndexToLastLayerMap.ContainsKey(laneIndex))
				return laneIndexToLastLayerMap[laneIndex] + 1;
			return 0;
		}
		/// <summary>
		/// Here laneIndexes is grouped by its values, and the returned number is a row within the
		/// node's lane, starting at 0.
		/// </summary>
		public static Dictionary<GraphNode, int> LongestPathLayerDistributionCompressed(Graph graph, Dictionary<GraphNode, int> laneIndexes)
		{
			int maxLayer = -1;
			Dictionary<int, List<GraphNode>> layerToNodeMap = new Dictionary<int, List<GraphNode>>();
			foreach (KeyValuePair<GraphNode, int> pair in laneIndexes)
			{
				GraphNode node = pair.Key;
				int layer = pair.Value;
				maxLayer = Math.Max(layer, maxLayer);
				if (!layerToNodeMap.ContainsKey(layer))
					layerToNodeMap[layer] = new List<GraphNode>();
				layerToNodeMap[layer].Add(node);
			}
			Dictionary<GraphNode, int> result = new Dictionary<GraphNode, int>();
			foreach (List<GraphNode> layer in layerToNodeMap.Values)
			{
				// Nodes without a SortOrder trait compare as int.MaxValue and go last; List.Sort
				// is not stable, so ties can come out in any order.
				layer.Sort(ComparisonSortOrder);
				for (int i = 0; i < layer.Count; i++)
				{
					result[layer[i]] = i;
				}
			}
			// The lane grouping runs first, so an empty graph still returns rows for any nodes in
			// laneIndexes.
			if (graph.Nodes.Count == 0)
				return result;
			// Lanes are visited in ascending order, so a node's row is settled against earlier
			// lanes before later lanes are adjusted. Rows only ever grow, because both PushRow
			// calls target a row past the current one.
			for (int i = 0; i <= maxLayer; i++)
			{
				if (layerToNodeMap.ContainsKey(i))
				{
					List<GraphNode> layer = layerToNodeMap[i];
					foreach (GraphNode node in layer)
					{
						int nodeRow = result[node];
						Dictionary<int, GraphNode> bests = FindBests(node, laneIndexes, result);
						foreach (int layer2 in bests.Keys)
						{
							GraphNode node2 = bests[layer2];
							// A successor in a later lane at or above the node's row is pushed to
							// nodeRow + 1, together with everything after it in its lane.
							if (result[node2] <= nodeRow)
							{
								PushRow(node2, nodeRow + 1, layerToNodeMap[layer2], result);
							}
						}
						GraphNode climb = FindClimb(node, laneIndexes, result);
						// If the nearest successor in a later lane is more than one row below, the
						// node and the rest of its lane move down to sit right above it: node row
						// 1 and climb row 4 move the node to 3.
						if (climb != null && nodeRow < result[climb] - 1)
						{
							PushRow(node, result[climb] - 1, layer, result);
						}
					}
				}
			}
			return result;
		}
		private static int ComparisonSortOrder(GraphNode node1, GraphNode node2)
		{
			int i = node1.UnderlyingObject.LayoutTraits.ContainsKey(SwimlaneLayoutTraits.SortOrder) ? (int)node1.UnderlyingObject.LayoutTraits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
			int j = node2.UnderlyingObject.LayoutTraits.ContainsKey(SwimlaneLayoutTraits.SortOrder) ? (int)node2.UnderlyingObject.LayoutTraits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;
			return i.CompareTo(j);
		}
		/// <summary>
		/// Returns the out-neighbor in a later lane with the smallest row, or null when there is
		/// none; on ties the first link seen wins.
		/// </summary>
		static GraphNode FindClimb(GraphNode node, Dictionary<GraphNode, int> layerIndexes, Dictionary<GraphNode, int> nodeIndexesInLayers)
		{
			int nodeLayer = layerIndexes[node];
			GraphNode best = null;
			int bestIndex = Int32.MaxValue;
			foreach (GraphLink link in node.OutLinks)
			{
				GraphNode other = link.Destin;
				if (layerIndexes[other] > nodeLayer)
				{
					int otherIndex = nodeIndexesInLayers[other];
					if (otherIndex < bestIndex)
					{
						bestIndex = otherIndex;
						best = other;
					}
				}
			}
			return best;
		}
		/// <summary>
		/// Does the same search as FindClimb but keeps the smallest-row out-neighbor for each later
		/// lane, keyed by that lane.
		/// </summary>
		static Dictionary<int, GraphNode> FindBests(GraphNode node, Dictionary<GraphNode, int> layerIndexes, Dictionary<GraphNode, int> nodeRows)
		{
			int nodeLayer = layerIndexes[node];
			Dictionary<int, GraphNode> bestsPerLayer = new Dictionary<int, GraphNode>();
			foreach (GraphLink link in node.OutLinks)
			{
				GraphNode destin = link.Destin;
				int layer = layerIndexes[destin];
				if (layer > nodeLayer)
				{
					if (!bestsPerLayer.ContainsKey(layer))
					{
						bestsPerLayer[layer] = destin;
					}
					else if (nodeRows[destin] < nodeRows[bestsPerLayer[layer]])
					{
						bestsPerLayer[layer] = destin;
					}
				}
			}
			return bestsPerLayer;
		}
		/// <summary>
		/// delta is a target row, not an offset: the node moves to it and every node after it in
		/// the list shifts by the same amount, so rows 2, 3, 5 with target 4 for the first become
		/// 4, 5, 7. The list stays in row order because only a suffix is shifted.
		/// </summary>
		static void PushRow(GraphNode node, int delta, List<GraphNode> layer, Dictionary<GraphNode, int> rows)
		{
			int row = rows[node];
			int delta1 = delta - row;
			int index = layer.IndexOf(node);
			while (index < layer.Count)
			{
				GraphNode other = layer[index];
				rows[other] = rows[other] + delta1;
				index++;
			}
		}
		/// <summary>
		/// Builds one vertex per node and one edge per link, copies the link weight, and returns
		/// maps back to the input nodes and links.
		/// </summary>
		static IxvoTran.Graphs.Graph ToGraph(Graph graph, out Dictionary<Vertex, GraphNode> vertexToNodeMap, out Dictionary<Edge, GraphLink> edgeToLinkMap)
		{
			IxvoTran.Graphs.Graph result = new IxvoTran.Graphs.Graph();
			vertexToNodeMap = new Dictionary<Vertex, GraphNode>();
			edgeToLinkMap = new Dictionary<Edge, GraphLink>();
			foreach (GraphNode node in graph.Nodes)
			{
				Vertex vertex = new Vertex();
				result.Vertices.Add(vertex);
				vertexToNodeMap[vertex] = node;
				node.UnderlyingObject.Tag[MapTags.GraphVertex] = vertex;
			}
			foreach (GraphLink link in graph.Links)
			{
				Edge edge = result.AddEdge(
					link.Origin.UnderlyingObject.Tag[MapTags.GraphVertex] as Vertex,
					link.Destin.UnderlyingObject.Tag[MapTags.GraphVertex] as Vertex
				);
				edgeToLinkMap[edge] = link;
				link.UnderlyingObject.Tag[MapTags.GraphVertex] = edge;
				edge.Weight = (float)link.UnderlyingObject.Weight;
			}
			return result;
		}
	}
}
