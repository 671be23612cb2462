using System.Collections.Generic;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Utility class that provides two ways to distribute a graph into layers.
	/// </summary>
	[Access(AccessType.Public)]
	internal static class LayerDistributor
	{
		/// <summary>
		/// Distributes a graph into layers, taking into account different lane assignments.
		/// </summary>
		/// <param name="graph">The graph to distribute.</param>
		/// <param name="laneMap">A dictionary that defines the lane assignments.</param>
		/// <param name="layerCount">Receives the total number of layers in the graph.</param>
		/// <returns>The optimal arrangement based on the lane assignments.</returns>
		public static Dictionary<GraphNode, int> Distribute(Graph graph,
			Dictionary<GraphNode, int> laneMap, out int layerCount)
		{
			Dictionary<GraphNode, int> layers = new Dictionary<GraphNode, int>();
			// Maps a lane number to the last position handed out in that lane, so two nodes in one
			// lane never share a position.
			Dictionary<int, int> lastPosInLane = new Dictionary<int, int>();
			layerCount = 0;

			// An empty graph gives an empty map and a layer count of 0.
			if (graph.Nodes.Count == 0)
				return layers;

			// Existing graph layouting methods in IxvoTran.Graphs work with
			// IxvoTran.Graphs.Graph but graph used in this class is of type
			// IxvoTran.Layout.Graph thus a temporary conversion is performed.
			Dictionary<Vertex, GraphNode> nodeMap = new Dictionary<Vertex, GraphNode>();
			Dictionary<Edge, GraphLink> edgeMap = new Dictionary<Edge, GraphLink>();
			// BuildGraph overwrites RuntimeData["Tag"] on every node and link of the input graph.
			Graphs.Graph temp = BuildGraph(graph, nodeMap, edgeMap);

			// This is needed only if the input graphs are cyclic.
			List<Edge> reversed = temp.MakeAcyclic();
			// The matching links of the input graph are reversed too and stay reversed after
			// return, so the walk below follows the acyclic direction.
			foreach (Edge e in reversed)
				edgeMap[e].Reverse();

			// The first queue contains all the nodes at the previous depth that have edges to the node
			// we're currently exploring. Nodes at depth of the node being currently explored are added to a queue.
			Dictionary<GraphNode, int> lastPosInDepth = new Dictionary<GraphNode, int>();
			Queue<GraphNode> q1 = new Queue<GraphNode>();

			// Compute sources and put them into the first layer
			foreach (GraphNode n in graph.Nodes)
				if (n.InLinks.Count == 0)
				{
					// Every node needs an entry in laneMap or the lookup throws. Sources that
					// share a lane get consecutive positions: three sources in lane 2 get 0, 1 and
					// 2.
					if (lastPosInLane.ContainsKey(laneMap[n]))
					{
						int pos = lastPosInLane[laneMap[n]] + 1;
						lastPosInDepth[n] = pos;
						lastPosInLane[laneMap[n]] = pos;
					}
					else
					{
						lastPosInDepth[n] = 0;
						lastPosInLane[laneMap[n]] = 0;
					}

					q1.Enqueue(n);
				}

			// iterate through the sources and put the target nodes of their
			// outgoing links to the next layer because there is no edge between
			// any of them (they don't depend on each other)
			while (q1.Count > 0)
			{
				GraphNode u = q1.Dequeue();

				foreach (GraphLink link in u.OutLinks)
				{
					GraphNode dest = link.Destination;
					int destLane = laneMap[dest];

					if (!lastPosInDepth.ContainsKey(dest))
					{
						// A newly reached node goes after its parent and after everything already
						// placed in its lane: parent at 2 and lane last at 4 give 5.
						int pos = System.Math.Max(lastPosInDepth[u] + 1, NextPos(destLane, lastPosInLane));
						lastPosInDepth.Add(dest, pos);
						lastPosInLane[destLane] = lastPosInDepth[dest];
					}
					else
					{
						int pos = System.Math.Max(lastPosInDepth[dest], lastPosInDepth[u] + 1);
						// The node moves only when this predecessor needs it further along, and
						// then it also goes past the lane's last position.
						if (lastPosInDepth[dest] != pos)
						{
							pos = System.Math.Max(pos, NextPos(destLane, lastPosInLane));
							lastPosInDepth[dest] = pos;
							lastPosInLane[destLane] = lastPosInDepth[dest];
						}
					}

					// A node can be queued again after it was dequeued, so a later increase
					// reaches its descendants. This ends only because the links are acyclic.
					if (!q1.Contains(dest))
						q1.Enqueue(dest);
				}
			}

			// Compute the number of layers in the graph
			foreach (GraphNode n in lastPosInDepth.Keys)
				layerCount = System.Math.Max(layerCount, lastPosInDepth[n] + 1);

			// Translate the resulting arrangement
			foreach (GraphNode node in lastPosInDepth.Keys)
			{
				int lap = lastPosInDepth[node];
				layers.Add(node, lap);
			}

			return layers;
		}


		/// <summary>
		/// Adjusts positions of nodes based on customly specified ordering within lanes.
		/// If two nodes within a lane have the same ordering set, the one added first has
		/// a forward ordering index and the other has a reverse ordering index.
		/// </summary>
		/// <param name="graph">The graph whose nodes need adjustment.</param>
		/// <param name="laneMap">A dictionary that associates nodes with lane numbers.</param>
		/// <returns>A dictionary that indicates the adjusted positions of the nodes.</returns>
		public static Dictionary<GraphNode, int> ApplyCustomOrder(Graph graph,
			Dictionary<GraphNode, int> laneMap)
		{
			// Holds the highest lane number, not a count. It stays -1 for an empty laneMap, so the
			// lane loop below does not run.
			int laneCount = -1;
			Dictionary<int, List<GraphNode>> lanes = new Dictionary<int, List<GraphNode>>();
			foreach (KeyValuePair<GraphNode, int> entry in laneMap)
			{
				GraphNode node = entry.Key;
				int laneNo = entry.Value;

				if (laneNo > laneCount) laneCount = laneNo;

				if (!lanes.ContainsKey(laneNo))
					lanes[laneNo] = new List<GraphNode>();

				lanes[laneNo].Add(node);
			}


			Dictionary<GraphNode, int> layers = new Dictionary<GraphNode, int>();
			foreach (List<GraphNode> lane in lanes.Values)
			{
				// List.Sort is not stable, so nodes with equal SortOrder, or with none, can come
				// out in either order. Nodes without the trait sort last.
				lane.Sort(CompareCustomOrder);
				for (int i = 0; i < lane.Count; ++i)
				{
					// Each lane starts at position 0 and follows the sorted order.
					layers[lane[i]] = i;
				}
			}

			if (graph.Nodes.Count == 0)
				return layers;

			// Adjust relative ordering between nodes, based on lane backlinks
			for (int lane = 0; lane <= laneCount; ++lane)
			{
				if (!lanes.ContainsKey(lane))
					continue;

				List<GraphNode> lnode = lanes[lane];
				foreach (GraphNode node in lnode)
				{
					int layer = layers[node];

					// The leftmost node in lower lanes which has to be repositioned
					// is a binding requirement, - must be at the least one "position more to the
					// right, compared to the node being repositioned right now.
					Dictionary<int, GraphNode> leftmostPerLane = LeftmostChildrenLowerLanes(node, laneMap, layers);
					foreach (int lowerLane in leftmostPerLane.Keys)
					{
						GraphNode lowerNode = leftmostPerLane[lowerLane];
						// A child at or before its parent moves to the parent's position + 1, and
						// the rest of its lane shifts by the same amount: parent 3, child 2, shift
						// 2.
						if (layers[lowerNode] <= layer)
						{
							// Reposition all nodes, start from the
							// leftmost node in each lower lane
							OffsetToLaneEnd(lowerNode, layer + 1, lanes[lowerLane], layers);
						}
					}

					// If there are child nodes in lower lanes, the node being
					// repositioned must be at least one position more to the left of them.
					// Determine the leftmost node among all of them in order to outline the
					// allowed position span for the node being repositioned.
					GraphNode leftChild = LeftmostChildLowerLanes(node, laneMap, layers);
					// The node moves to just before its earliest lower-lane child and takes the
					// rest of its lane along: node 1, child 5, shift 3.
					if (leftChild != null && layer < layers[leftChild] - 1)
					{
						OffsetToLaneEnd(node, layers[leftChild] - 1, lnode, layers);
					}
				}
			}

			return layers;
		}


		#region Helpers


		private static int NextPos(int lane, Dictionary<int, int> maxPosInLane)
		{
			// A lane with no position yet starts at 0.
			if (maxPosInLane.ContainsKey(lane))
				return maxPosInLane[lane] + 1;

			return 0;
		}


		private static int CompareCustomOrder(GraphNode node1, GraphNode node2)
		{
			// The trait value must be a boxed int or the cast throws. A missing trait counts as
			// int.MaxValue.
			int order1 = node1.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ?
				(int)node1.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;

			int order2 = node2.Node.Traits.Contains(SwimlaneLayoutTraits.SortOrder) ?
				(int)node2.Node.Traits[SwimlaneLayoutTraits.SortOrder] : int.MaxValue;

			return order1.CompareTo(order2);
		}


		/// <summary>
		/// Only children in higher-numbered lanes count, and on equal positions the first link
		/// wins. Returns null when there is none.
		/// </summary>
		private static GraphNode LeftmostChildLowerLanes(GraphNode node, Dictionary<GraphNode, int> laneMap,
			Dictionary<GraphNode, int> layers)
		{
			int lane = laneMap[node];
			GraphNode leftmost = null;
			int minLayer = int.MaxValue;

			foreach (GraphLink link in node.OutLinks)
			{
				GraphNode child = link.Destination;
				int childLane = laneMap[child];

				// Find a node whose lane number is greater and which has the
				// least distance to the node being repositioned.
				if (childLane > lane)
				{
					int childLayer = layers[child];
					if (childLayer < minLayer)
					{
						minLayer = childLayer;
						leftmost = child;
					}
				}
			}

			// Could be null
			return leftmost;
		}


		/// <summary>
		/// Keeps one child per higher-numbered lane, the one with the lowest position. Earlier
		/// links win ties.
		/// </summary>
		private static Dictionary<int, GraphNode> LeftmostChildrenLowerLanes(GraphNode node,
			Dictionary<GraphNode, int> laneMap, Dictionary<GraphNode, int> layers)
		{
			int lane = laneMap[node];
			Dictionary<int, GraphNode> leftmostInLane = new Dictionary<int, GraphNode>();

			foreach (GraphLink link in node.OutLinks)
			{
				GraphNode child = link.Destination;
				int childLane = laneMap[child];

				if (childLane > lane)
				{
					if (leftmostInLane.ContainsKey(childLane))
					{
						if (layers[child] < layers[leftmostInLane[childLane]])
							leftmostInLane[childLane] = child;
					}
					else
						leftmostInLane[childLane] = child;
				}
			}

			return leftmostInLane;
		}


		private static void OffsetToLaneEnd(GraphNode rangeStart, int startPos, List<GraphNode> lane,
			Dictionary<GraphNode, int> layers)
		{
			// rangeStart must be in lane, or IndexOf returns -1 and the indexer throws. Every
			// later node in the list shifts by the same diff, so gaps inside the lane are kept.
			int min = layers[rangeStart];
			int diff = startPos - min;

			for (int i = lane.IndexOf(rangeStart); i < lane.Count; ++i)
			{
				GraphNode tmp = lane[i];
				layers[tmp] += diff;
			}
		}


		private static Graphs.Graph BuildGraph(Graph graph, Dictionary<Vertex, GraphNode> nodeMap,
			Dictionary<Edge, GraphLink> linkMap)
		{
			Graphs.Graph temp = new Graphs.Graph();
			foreach (GraphNode n in graph.Nodes)
			{
				Vertex v = new Vertex();
				temp.Vertices.Add(v);
				nodeMap[v] = n;
				n.Node.RuntimeData["Tag"] = v;
			}

			foreach (GraphLink l in graph.Links)
			{
				Edge e = temp.AddEdge(
					l.Origin.Node.RuntimeData["Tag"] as Vertex,
					l.Destination.Node.RuntimeData["Tag"] as Vertex);
				linkMap[e] = l;
				l.Link.RuntimeData["Tag"] = e;
				// The link weight is narrowed to float for the graph library.
				e.Weight = (float)l.Link.Weight;
			}

			return temp;
		}


		#endregion
	}
}
