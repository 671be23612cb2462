/*
 * Computes a layered drawing of a graph: it can reverse edges to break cycles, assigns nodes to
 * layers, threads dummy nodes through links that skip layers, reorders each layer to cut link
 * crossings, and then turns layer order into node rectangles and link polylines. Arrange runs
 * these steps in a fixed order over a private Graph wrapper. The steps share state through fields:
 * phases holds the layers, each node's Tag holds a LayeredLayoutNodeData with its layer, position
 * and neighbour averages, and two maps tie dummy chains to their links. Results are copied back to
 * the diagram items only at the very end, after RemoveDummyNodes has turned each dummy chain into
 * a point list on its link.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Each Arrange call overwrites every working field (graph, options, phases, gaps, neighbour
	/// and dummy maps), so one instance can run only one arrangement at a time.
	/// </summary>
	internal class LayeredLayout
	{
		/// <summary>
		/// Group index per node from the left-to-right sweep (DownSweepGraph); UpPass compares
		/// these numbers to decide which neighbours belong to the same group.
		/// </summary>
		private Dictionary<GraphNode, int> upper;
		/// <summary>
		/// Group index per node from the right-to-left sweep (UpSweepGraph), used the same way by
		/// DownPass and CalculateYDown.
		/// </summary>
		private Dictionary<GraphNode, int> lower;
		/// <summary>
		/// gaps[layer][pos] is the minimum distance between the centre of the node at pos and the
		/// centre of the node at pos + 1 in that layer; GetNodeGap adds up runs of these entries,
		/// and the placement passes later overwrite them with actual distances.
		/// </summary>
		private double[][] gaps;
		/// <summary>
		/// For each node, the linked nodes in a higher-numbered layer, sorted by
		/// PassAveragePosition; built in OrderNodes.
		/// </summary>
		private Dictionary<GraphNode, List<GraphNode>> outerNeighbours;
		/// <summary>
		/// For each node, the linked nodes in a lower-numbered layer, sorted the same way.
		/// </summary>
		private Dictionary<GraphNode, List<GraphNode>> innerNeighbours;
		/// <summary>
		/// Original link to the dummy nodes created for it, in the order they were created along
		/// the link.
		/// </summary>
		private Dictionary<GraphLink, List<GraphNode>> graphLinks;
		/// <summary>
		/// Dummy node back to the original link whose chain it belongs to; together with graphLinks
		/// this lets GetAllDummies return the whole chain from any member.
		/// </summary>
		private Dictionary<GraphNode, GraphLink> dummies;

		/// <summary>
		/// Info slot on a link that holds how many dummy nodes sit between its original source and
		/// its current Node1.
		/// </summary>
		public const int PhantomNodes = 1;
		/// <summary>
		/// Info slot on a link that holds its List&lt;Point&gt; polyline after RemoveDummyNodes.
		/// </summary>
		public const int PathPoints = 2;

		private Graph graph;
		private LayeredLayoutInfo options;
		/// <summary>
		/// The layers in order; a node's LayeredLayoutNodeData.Layer is kept equal to the index of
		/// the layer that holds it.
		/// </summary>
		private List<Layer> phases;
		/// <summary>
		/// Optional callback that receives (current value, range) as the steps advance.
		/// </summary>
		private LayoutProgress progress;
		private int progressValue;
		private int progressRange;

		internal const string SwapPairIterationsWarning = "WARNING: 3 or 4 pair-swap sweeps are usually enough for LayeredLayout to find a good enough layout according to the evaluation function. The function reaches a (local) minima at that point, and setting larger SwapPairIterations values does not help finding better configurations, but just wastes processing time.";

		public LayeredLayout()
		{
			// phases stays null until RankNodes builds it.
			phases = null;
		}

		public bool Arrange(IGraph graph, LayeredLayoutInfo options) 
		{
			// Same as the three-argument overload with no progress reporting.
			return Arrange(graph, options, null);
		}

		/// <summary>
		/// Builds a parallel IxvoTran.Graphs.Graph with one vertex per node and one edge per link,
		/// filling the two maps so results can be mapped back. The vertex and edge are also stored
		/// in the items' Tag dictionaries, which is how the link loop finds its endpoints.
		/// </summary>
		private static IxvoTran.Graphs.Graph BuildGraph(Graph original, Dictionary<IxvoTran.Graphs.Vertex, GraphNode> nodes, Dictionary<IxvoTran.Graphs.Edge, GraphLink> edges)
		{
			IxvoTran.Graphs.Graph g = new IxvoTran.Graphs.Graph();

			foreach (GraphNode node in original.Nodes)
			{
				IxvoTran.Graphs.Vertex v;
				g.Vertices.Add(v = new IxvoTran.Graphs.Vertex());
				nodes[v] = node;
				// Stored here so the link loop below can look up both endpoint vertices; every
				// link endpoint must therefore be one of original.Nodes.
				node.Node.Tag["vertex"] = v;
			}
			foreach (GraphLink link in original.Links)
			{
				IxvoTran.Graphs.Edge edge = g.AddEdge(
					link.Node1.Node.Tag["vertex"] as IxvoTran.Graphs.Vertex,
					link.Node2.Node.Tag["vertex"] as IxvoTran.Graphs.Vertex);

				edges[edge] = link;
				link.Object.Tag["edge"] = edge;
				// Link weight carries over to the edge so cycle removal can take it into account.
				edge.Weight = (float)link.Object.Weight;
			}

			return g;
		}

		/// <summary>
		/// Returns false only when RankNodes cannot build layers; an empty graph returns true
		/// without touching options.Scores or progress.
		/// </summary>
		public bool Arrange(IGraph graph, LayeredLayoutInfo options, LayoutProgress progress) 
		{
			// The layout works on a wrapper; the caller's nodes and links change only through the
			// Bounds and SetPoints calls at the end.
			this.graph = new Graph(graph);

			// Cycle removal runs before the empty check and before options is stored, which is why
			// this block reads the parameter directly.
			if (options.RemoveCycles)
			{
				// translate Graph to IxvoTran.Graph
				var nodes = new Dictionary<IxvoTran.Graphs.Vertex, GraphNode>();
				var edges = new Dictionary<IxvoTran.Graphs.Edge, GraphLink>();
				IxvoTran.Graphs.Graph dGraph = BuildGraph(this.graph, nodes, edges);

				// remove cycles
				var reversed = dGraph.MakeAcyclic();

				// translate back
				foreach (IxvoTran.Graphs.Edge e in reversed)
				{
					// Each edge chosen by MakeAcyclic is reversed on the wrapper link, so the
					// ranking below can follow OutgoingLinks without looping; the Reversed flag is
					// used at the end to restore point order.
					edges[e].Reverse();
				}
			}

			int graphSize = this.graph.Nodes.Count;
			if (graphSize == 0)
				return true;

			this.options = options;
			this.progress = progress;

			progressValue = 0;
			// Progress is reported against a fixed range regardless of how many sweeps actually
			// run.
			progressRange = 17;
			if (this.progress != null)
				this.progress(progressValue, progressRange);

			foreach (GraphNode node in this.graph.Nodes)
			{
				LayeredLayoutNodeData data = new LayeredLayoutNodeData();
				// Layer -1 marks a node as not yet ranked; AddForestNodes relies on this value to
				// find unplaced neighbours.
				data.Layer = -1;
				data.InnerAveragePosition = 0;
				data.OuterAveragePosition = 0;
				data.InnerCount = 0;
				data.OuterCount = 0;
				data.InnerPriority = 0;
				data.OuterPriority = 0;
				data.PassAveragePosition = 0;
				data.IsDummy = false;
				node.Tag = data;
			}

			// Every original link starts with zero dummy nodes; RemoveDummyNodes casts this slot
			// to int, so it must be set on every link.
			foreach (GraphLink link in this.graph.Links)
				link.SetInfo(PhantomNodes, 0);

			// RankNodes receives the caller's IGraph because PathFinder works on the original
			// graph.
			if (!RankNodes(graph))
				return false;

			// The initial horizontal order is simply each node's index within its layer;
			// IntroduceDummyNodes interpolates dummy positions from these numbers.
			foreach (Layer layer in phases)
				for (int nIndex = 0; nIndex < layer.Count; nIndex++)
					(layer[nIndex].Tag as LayeredLayoutNodeData).PassAveragePosition = nIndex;

			if (this.progress != null)
				this.progress(progressValue++, progressRange);

			// The order matters: dummies must exist before crossing reduction so that long links
			// are counted, and SwapPairs and CalculateAverages refine the PassAveragePosition
			// values left by ReduceCrossings.
			IntroduceDummyNodes();
			ReduceCrossings();
			SwapPairs();
			CalculateAverages();

			if (this.progress != null)
				this.progress(progressValue++, progressRange);

			// SpreadDummyNodes scales distances by DummyNodeSpacing, so a value of 1 would leave
			// positions unchanged and the step is skipped.
			if (this.options.DummyNodeSpacing != 1)
				SpreadDummyNodes();

			if (this.progress != null)
				this.progress(progressValue++, progressRange);

			if (this.options.EnablePairSwap)
				OrderNodes();
			else
				OrderNodesWithoutSwap();

			if (this.progress != null)
				this.progress(progressValue++, progressRange);

			// store scores
			foreach (GraphNode node in this.graph.Nodes)
				options.Scores.AddNode(node);
			foreach (GraphLink link in this.graph.Links)
				options.Scores.AddLink(link);
			
			options.Scores.NumberOfLayers = phases.Count;

			// Must run after placement, because the polylines are built from the dummies' final
			// centres.
			RemoveDummyNodes();

			if (this.progress != null)
				this.progress(progressRange, progressRange);

			// Dummy nodes have no underlying diagram node and are skipped; real nodes get their
			// computed rectangle.
			foreach (GraphNode node in this.graph.Nodes)
				if (node.Node != null)
					node.Node.Bounds = node.Rectangle;

			foreach (GraphLink link in this.graph.Links)
				if (link.Object != null)
				{
					var points = link.GetInfoObject(PathPoints);
					if (points != null)
					{
						var list = points as List<Point>;
						// Points are built from the wrapper link's current Node1 to Node2; a link
						// reversed for cycle removal gets its list flipped so the diagram link
						// runs in its own direction.
						if (link.Reversed)
							list.Reverse();
						link.Object.SetPoints(list);
					}
				}

			return true;
		}

		/// <summary>
		/// Returns sources of incoming links, then targets of outgoing links; a node linked twice
		/// appears twice.
		/// </summary>
		private List<GraphNode> Neighbours(GraphNode node)
		{
			List<GraphNode> ret_list = new List<GraphNode>();
			foreach (GraphLink incoming in node.IncomingLinks)
				ret_list.Add(incoming.Node1);
			foreach (GraphLink outgoing in node.OutgoingLinks)
				ret_list.Add(outgoing.Node2);

			return ret_list;
		}

		/// <summary>
		/// Uses one of three layering strategies: a search from options.StartNode if set, otherwise
		/// longest-path layering when cycles were removed, otherwise a path from FrameRootNode
		/// extended by AddForestNodes and then post-processed. Only the last branch can return
		/// false.
		/// </summary>
		private bool RankNodes(IGraph graph)
		{
			GraphNode startNode = null;
			if (options.StartNode != null)
				startNode = this.graph.NodeMap[options.StartNode];

			GraphNode endNode = null;
			if (options.EndNode != null)
				endNode = this.graph.NodeMap[options.EndNode];

			// Breadth-first search that ignores link direction. A newly reached node goes one
			// layer past its deepest already-ranked neighbour; for example, with links A-B, A-C
			// and B-C and start A, if B is reached first it gets 1 and C then gets max(0, 1) + 1 =
			// 2. Nodes not reachable from the start node get no layer here.
			if (startNode != null)
			{
				var layer = new Dictionary<GraphNode, int>();
				var queue = new Queue<GraphNode>();
				layer[startNode] = 0;
				queue.Enqueue(startNode);
				int max = 0;

				while (queue.Count > 0)
				{
					GraphNode current = queue.Dequeue();
					foreach (var node in Neighbours(current))
					{
						if (!layer.ContainsKey(node))
						{
							int pos = 0;
							foreach (var n in Neighbours(node))
								if (layer.ContainsKey(n))
									pos = Math.Max(pos, layer[n]);

							// The end node is not advanced during the search because it is moved
							// past every other layer afterwards.
							if (node != endNode)
								pos++;

							layer[node] = pos;
							queue.Enqueue(node);
							max = Math.Max(pos, max);
						}
					}
				}

				if (endNode != null)
					layer[endNode] = ++max;

				phases = new List<Layer>();
				for (int layerIndex = 0; layerIndex <= max; layerIndex++)
					phases.Add(new Layer());

				foreach (var node in layer.Keys)
				{
					var p = layer[node];
					var nodeData = node.Tag as LayeredLayoutNodeData;
					nodeData.Layer = p;
					phases[p].Add(node);
				}

				return true;
			}

			// Longest-path layering over the now acyclic graph: sources start at 0 and every link
			// pushes its target to at least source + 1. A node is queued again when its rank can
			// still grow, so with A→B, A→C and B→C, C first gets 1 and then 2.
			if (this.options.RemoveCycles)
			{
				var layer = new Dictionary<GraphNode, int>();
				var queue = new Queue<GraphNode>();
				foreach (GraphNode node in this.graph.Nodes)
				{
					if (node.IncomingLinks.Count == 0)
					{
						layer[node] = 0;
						queue.Enqueue(node);
					}
				}

				while (queue.Count > 0)
				{
					GraphNode current = queue.Dequeue();
					foreach (GraphLink link in current.OutgoingLinks)
					{
						GraphNode next = link.Node2;
						if (!layer.ContainsKey(next))
							layer.Add(next, layer[current] + 1);
						else
							layer[next] = Math.Max(layer[next], layer[current] + 1);

						// Re-queuing a node whose rank was raised lets the increase propagate to
						// its successors.
						if (!queue.Contains(next))
							queue.Enqueue(next);
					}
				}

				int max = 0;
				foreach (var node in layer.Keys)
					max = Math.Max(max, layer[node]);

				var sorted = new List<GraphNode>();
				sorted.AddRange(layer.Keys);
				// Nodes are handled from the deepest layer upward, so each node sees its
				// successors' final layers.
				sorted.Sort((node1, node2) => -layer[node1].CompareTo(layer[node2]));
				foreach (var node in sorted)
				{
					int minLayer = int.MaxValue;
					if (node.OutgoingLinks.Count != 0)
					{
						foreach (GraphLink link in node.OutgoingLinks)
							minLayer = Math.Min(minLayer, layer[link.Node2]);

						// Pulls a node down to just above its nearest successor; for example, a
						// source at layer 0 whose only child is at layer 3 moves to layer 2. A
						// node whose nearest successor is at layer 1 stays where it is.
						if (minLayer > 1)
							layer[node] = minLayer - 1;
					}
				}

				phases = new List<Layer>();
				// max is taken before the adjustment above, which can only move nodes to layers
				// below a successor, so it still bounds every layer.
				for (int layerIndex = 0; layerIndex < max + 1; layerIndex++)
					phases.Add(new Layer());

				foreach (var node in layer.Keys)
				{
					var p = layer[node];
					var nodeData = node.Tag as LayeredLayoutNodeData;
					nodeData.Layer = p;
					phases[p].Add(node);
				}

				return true;
			}

			// Without cycle removal or a start node, layers follow the path from the root, and
			// nodes hanging off the path are added around it. A null path fails the ranking.
			Path path = PathFinder.GetPath(graph, options.FrameRootNode);
			if (path == null) 
				return false;

			if (this.progress != null)
				this.progress(progressValue++, progressRange);

			// create phases
			phases = new List<Layer>();
			// One layer per path node, the path node being the first member of its layer.
			for (int phaseIndex = 0; phaseIndex < path.Nodes.Count; phaseIndex++)
				phases.Add(new Layer());

			// add nodes
			for (int phaseIndex = 0; phaseIndex < path.Nodes.Count; phaseIndex++)
			{
				GraphNode graphNode = null;
				// Linear search for the wrapper node of this path node; the path is expected to
				// contain only nodes of this graph.
				foreach (GraphNode node in this.graph.Nodes)
				{
					if (node.Node == path.Nodes[phaseIndex])
					{
						graphNode = node;
						break;
					}
				}

				(graphNode.Tag as LayeredLayoutNodeData).Layer = phaseIndex;
				phases[phaseIndex].Add(graphNode);
			}

			// add forest nodes
			foreach (INode rootNode in path.Nodes)
			{
				GraphNode rootGraphNode = null;
				foreach (GraphNode node in this.graph.Nodes)
				{
					if (node.Node == rootNode)
					{
						rootGraphNode = node;
						break;
					}
				}

				AddForestNodes(rootGraphNode);
			}

			int nCount = 0;
			foreach (Layer phase in phases)
				nCount += phase.Count;

			// Target maximum layer size for balancing: a tenth of all nodes, for example 12 for
			// 120 nodes.
			int nAvgCount = nCount / 10;

			// Balancing runs only for graphs of more than 50 nodes when BalanceLayers is set.
			if (nCount > 50 && options.BalanceLayers)
			{
				bool bSuccess = true;
				while (bSuccess)
				{
					bSuccess = false;
					foreach (Layer layer in phases)
					{
						if (layer.Count > nAvgCount)
						{
							Hashtable weights = new Hashtable();
							List<int> keys = new List<int>();
							foreach (GraphNode node in layer)
							{
								LayeredLayoutNodeData data = node.Tag as LayeredLayoutNodeData;

								// The weight counts links to nodes in the same or an earlier layer
								// as +1 and links to later layers as -1; a positive weight marks a
								// node that can move one layer down without stretching more links
								// than it shortens.
								int nWeight = 0;
								int nLayer = data.Layer;
								foreach (GraphLink link in node.OutgoingLinks)
								{
									if ((link.Node2.Tag as LayeredLayoutNodeData).Layer <= nLayer)
										nWeight++;
									else
										nWeight--;
								}
								foreach (GraphLink link in node.IncomingLinks)
								{
									if ((link.Node1.Tag as LayeredLayoutNodeData).Layer <= nLayer)
										nWeight++;
									else
										nWeight--;
								}

								if (nWeight > 0)
								{
									// Keyed by weight, so for each distinct weight only the last
									// node seen is kept as a candidate.
									weights[nWeight] = node;
									if (!keys.Contains(nWeight))
										keys.Add(nWeight);
								}
							}

							// A crowded layer with no candidates is left as it is and the scan
							// goes on to the next layer.
							if (keys.Count == 0)
								continue;

							bSuccess = true;

							Layer nextLayer = null;
							int curLayer = phases.IndexOf(layer);
							// Moving out of the last layer creates a new last layer.
							if (curLayer == phases.Count - 1)
							{
								nextLayer = new Layer();
								phases.Add(nextLayer);
							}
							else
							{
								nextLayer = phases[curLayer + 1];
							}

							keys.Sort();

							while (layer.Count > nAvgCount)
							{
								if (keys.Count == 0)
									break;

								// The highest-weight candidate moves first, until the layer is
								// small enough or no candidates remain.
								var node = weights[keys[keys.Count-1]] as GraphNode;
								keys.RemoveAt(keys.Count - 1);
								nextLayer.Add(node);
								layer.Remove(node);
								(node.Tag as LayeredLayoutNodeData).Layer++;
							}
						}

						// After moving nodes out of one layer the scan restarts from the first
						// layer; balancing ends when a full scan finds no oversized layer with
						// candidates.
						if (bSuccess)
							break;
					}
				}
			}

			// An integer Layer trait overrides the computed layer. Negative hints count from the
			// end and every hint is clamped to existing layers: with 5 layers, -2 gives 3, -9
			// gives 0 and 7 gives 4.
			if (options.RespectLayerHints)
			{
				foreach (var node in this.graph.Nodes)
				{
					bool ok = false;
					var lh = 0;
					if (node.Node.LayoutTraits.ContainsKey(LayeredLayoutTraits.Layer) &&
						node.Node.LayoutTraits[LayeredLayoutTraits.Layer] is int)
					{
						ok = true;
						lh = (int)node.Node.LayoutTraits[LayeredLayoutTraits.Layer];
					}
					if (ok)
					{
						var nd = node.Tag as LayeredLayoutNodeData;
						var curLayer = phases[nd.Layer];
						if (curLayer != null)
							curLayer.Remove(node);

						if (lh < 0)
						{
							lh = phases.Count + lh;
							if (lh < 0)
								lh = 0;
						}
						else if (lh > phases.Count - 1)
							lh = phases.Count - 1;

						phases[lh].Add(node);
						nd.Layer = lh;
					}
				}
			}

			// Repeats until no link joins two nodes of the same layer. Each round handles only the
			// first such layer, moving the link targets to the next layer (created if needed), and
			// then restarts the scan.
			bool changed = true;

			while (changed)
			{
				changed = false;

				int nLayer = 0;
				var nodesToRelocate = new List<GraphNode>();
				foreach (Layer layer in phases)
				{
					nodesToRelocate.Clear();
					foreach (GraphNode node in layer)
					{
						foreach (GraphLink link in node.OutgoingLinks)
						{
							GraphNode linkedNode = link.Node2;
							if ((linkedNode.Tag as LayeredLayoutNodeData).Layer == nLayer)
							{
								if (!nodesToRelocate.Contains(link.Node2))
									nodesToRelocate.Add(link.Node2);
								changed = true;
							}
						}
					}

					if (changed)
					{
						Layer curLayer = phases[nLayer];
						Layer nextLayer = null;
						if (nLayer == phases.Count - 1)
						{
							nextLayer = new Layer();
							phases.Add(nextLayer);
						}
						else
							nextLayer = phases[nLayer + 1];

						foreach (GraphNode node in nodesToRelocate)
						{
							// A node is moved only while its layer keeps more than one node, so a
							// layer is never emptied here.
							if (curLayer.Count > 1)
							{
								nextLayer.Add(node);
								curLayer.Remove(node);
								(node.Tag as LayeredLayoutNodeData).Layer++;
							}
						}

						break;
					}

					nLayer++;
				}
			}

			return true;
		}

		/// <summary>
		/// Ascending order of PassAveragePosition; used to sort layers and neighbour lists.
		/// </summary>
		private static int CompareNodesByPosition(GraphNode node1, GraphNode node2)
		{
			LayeredLayoutNodeData data1 = node1.Tag as LayeredLayoutNodeData;
			LayeredLayoutNodeData data2 = node2.Tag as LayeredLayoutNodeData;

			if (data1.PassAveragePosition < data2.PassAveragePosition)
				return -1;

			if (data1.PassAveragePosition > data2.PassAveragePosition)
				return 1;

			return 0;
		}

		/// <summary>
		/// Only node1's layer and position select the slot, so callers pass node1 together with the
		/// node directly after it in the same layer.
		/// </summary>
		private void SetNodeGap(GraphNode node1, GraphNode node2, double gap)
		{
			int layer1 = GetData(node1).Layer;
			int position1 = GetData(node1).Position;
			gaps[layer1][position1] = gap;
		}

		/// <summary>
		/// Sums the gap entries between the two positions in node1's layer, in either order;
		/// positions 1 and 3 give gaps[l][1] + gaps[l][2]. Both nodes must be in the same layer,
		/// and equal positions give 0.
		/// </summary>
		private double GetNodeGap(GraphNode node1, GraphNode node2)
		{
			int layer = GetData(node1).Layer;
			int position1 = GetData(node1).Position;
			int position2 = GetData(node2).Position;

			double gap = 0;
			int pos = Math.Min(position1, position2);
			while (pos < Math.Max(position1, position2))
			{
				gap += gaps[layer][pos];
				pos++;
			}
			 
			return gap;
		}

		private List<GraphNode>[] DownSweepGraph()
		{
			// The left-to-right grouping is stored in upper, which UpPass and CalculateYUp read.
			return SweepGraph(ref upper, 1);
		}

		private List<GraphNode>[] UpSweepGraph()
		{
			// The right-to-left grouping is stored in lower, which DownPass and CalculateYDown
			// read.
			return SweepGraph(ref lower, -1);
		}

		/// <summary>
		/// Scans layers top to bottom, each one left to right (dir 1) or right to left (dir -1). A
		/// node seen for the first time gets the current group number, which starts as the layer
		/// index, and a dummy pulls its whole chain into that group. Meeting a node that already
		/// has a group makes the rest of that layer inherit its number; for example, a chain
		/// started in layer 1 keeps group 1, and nodes after it in layer 2 join group 1. Groups are
		/// returned indexed by number, with null for unused numbers.
		/// </summary>
		private List<GraphNode>[] SweepGraph(ref Dictionary<GraphNode, int> _upper, int dir)
		{
			_upper = new Dictionary<GraphNode, int>();
			for (int layer_counter = 0; layer_counter < phases.Count; ++layer_counter)
			{
				var layer = phases[layer_counter];
				int segment_number = layer_counter;

				// The loop bound checks both ends so that the same loop can run in either
				// direction.
				for (int i = dir == 1 ? 0 : layer.Count - 1; 0 <= i && i < layer.Count; i += dir)
				{
					var node = layer[i];
					if (!_upper.ContainsKey(node))
					{
						_upper[node] = segment_number;
						if (IsDummy(node))
						{
							foreach (var temp in GetAllDummies(node))
								_upper[temp] = segment_number;
						}
					}
					else
						segment_number = _upper[node];
				}
			}

			List<GraphNode>[] ret = new List<GraphNode>[phases.Count];
			foreach (var kv in _upper)
			{
				if (ret[kv.Value] == null)
					ret[kv.Value] = new List<GraphNode>();
				ret[kv.Value].Add(kv.Key);
			}
			return ret;
		}

		/// <summary>
		/// Handles groups in index order: CalculateYUp packs a group's nodes as far left as their
		/// gaps allow, and the whole group is then shifted. The shift is the smallest free space to
		/// a right-hand neighbour in another group; if there is none, it is the median offset to
		/// linked nodes in earlier groups, so offsets -2, 4 and 6 give 4 and offsets 1 and 3 give
		/// 2. Without any such neighbour the shift is 0.
		/// </summary>
		private Dictionary<GraphNode, double> UpPass(List<GraphNode>[] groups)
		{
			var yvalue = new Dictionary<GraphNode, double>();
			for (int group_counter = 0; group_counter < phases.Count; ++group_counter)
			{
				var group = groups[group_counter];
				if (group == null)
					continue;

				foreach (var node in group)
				{
					if (!yvalue.ContainsKey(node))
						CalculateYUp(node, yvalue, group_counter);
				}
				var mydelta = Double.PositiveInfinity;
				foreach (var node in group)
				{
					var nbr = NextNode(node);
					if (nbr != null && upper[nbr] != group_counter)
						mydelta = Math.Min(mydelta, yvalue[nbr] - yvalue[node] - GetNodeGap(node, nbr));
				}
				if (Double.IsPositiveInfinity(mydelta))
				{
					List<double> l = new List<double>();
					foreach (var node in group)
					{
						var temp_list = new List<GraphNode>();
						temp_list.AddRange(innerNeighbours[node]);
						temp_list.AddRange(outerNeighbours[node]);
						foreach (var linked in temp_list)
						{
							if (upper[linked] < group_counter)
								l.Add(yvalue[linked] - yvalue[node]);
						}
					}
					l.Sort();
					if (l.Count == 0)
						mydelta = 0;
					else if (l.Count % 2 == 1)
						mydelta = l[l.Count / 2];
					else
						mydelta = (l[l.Count / 2 - 1] + l[l.Count / 2]) / 2;
				}
				foreach (var node in group)
				{
					yvalue[node] += mydelta;
				}
			}
			return yvalue;
		}

		/// <summary>
		/// Mirror of UpPass: CalculateYDown packs each group to the right, and the shift is the
		/// largest one needed to clear left-hand neighbours in other groups, falling back to the
		/// same median rule.
		/// </summary>
		private Dictionary<GraphNode, double> DownPass(List<GraphNode>[] groups)
		{
			var yvalue = new Dictionary<GraphNode, double>();
			for (int group_counter = 0; group_counter < phases.Count; ++group_counter)
			{
				var group = groups[group_counter];
				if (group == null)
					continue;

				foreach (var node in group)
				{
					if (!yvalue.ContainsKey(node))
						CalculateYDown(node, yvalue, group_counter);
				}
				var mydelta = Double.NegativeInfinity;
				foreach (var node in group)
				{
					var nbr = PreviousNode(node);
					if (nbr != null && lower[nbr] != group_counter)
						mydelta = Math.Max(mydelta, yvalue[nbr] - yvalue[node] + GetNodeGap(nbr, node));
				}
				if (Double.IsNegativeInfinity(mydelta))
				{
					List<double> l = new List<double>();
					foreach (var node in group)
					{
						var temp_list = new List<GraphNode>();
						temp_list.AddRange(innerNeighbours[node]);
						temp_list.AddRange(outerNeighbours[node]);
						foreach (var linked in temp_list)
						{
							if (lower[linked] < group_counter)
								l.Add(yvalue[linked] - yvalue[node]);
						}
					}
					l.Sort();
					if (l.Count == 0)
						mydelta = 0;
					else if (l.Count % 2 == 1)
						mydelta = l[l.Count / 2];
					else
						mydelta = (l[l.Count / 2 - 1] + l[l.Count / 2]) / 2;
				}
				foreach (var node in group)
				{
					yvalue[node] += mydelta;
				}
			}
			return yvalue;
		}

		/// <summary>
		/// Turns layer order into coordinates across the layers. It sorts layers, sets Position and
		/// initial gaps, builds neighbour lists, untangles dummy chains, averages two compaction
		/// results, refines them per layer and stacks the layers.
		/// </summary>
		private void OrderNodes()
		{
			for (int i = 0; i < phases.Count; ++i)
				phases[i].Sort(CompareNodesByPosition);

			gaps = new double[phases.Count][];
			for (int layerIndex = 0; layerIndex < phases.Count; layerIndex++)
			{
				var layer = phases[layerIndex];
				gaps[layerIndex] = new double[layer.Count];
				for (int pos = 0; pos < layer.Count; pos++)
				{
					var node = layer[pos];
					GetData(node).Position = pos;
					// The initial gap is NodeDistance plus half of each neighbour's extent across
					// the layers; NodeDistance 20 with widths 40 and 60 gives 70. The last node in
					// a layer keeps only NodeDistance.
					gaps[layerIndex][pos] = options.NodeDistance;
					if (pos < layer.Count - 1)
					{
						if (options.Orientation == Orientation.Vertical)
							gaps[layerIndex][pos] += (node.Rectangle.Width + layer[pos + 1].Rectangle.Width) / 2;
						else
							gaps[layerIndex][pos] += (node.Rectangle.Height + layer[pos + 1].Rectangle.Height) / 2;
					}
				}
			}

			outerNeighbours = new Dictionary<GraphNode, List<GraphNode>>();
			innerNeighbours = new Dictionary<GraphNode, List<GraphNode>>();
			foreach (var node in graph.Nodes)
			{
				outerNeighbours[node] = new List<GraphNode>();
				innerNeighbours[node] = new List<GraphNode>();
			}

			foreach (GraphLink link in graph.Links)
			{
				var data1 = GetData(link.Node1);
				var data2 = GetData(link.Node2);
				GraphNode outerNode, innerNode;
				// The endpoint in the higher-numbered layer becomes the outer node; a link within
				// one layer treats Node2 as outer.
				if (data1.Layer > data2.Layer)
				{
					outerNode = link.Node1;
					innerNode = link.Node2;
				}
				else
				{
					innerNode = link.Node1;
					outerNode = link.Node2;
				}
				outerNeighbours[innerNode].Add(outerNode);
				innerNeighbours[outerNode].Add(innerNode);
			}

			foreach (var list in outerNeighbours.Values)
				list.Sort(CompareNodesByPosition);
			foreach (var list in innerNeighbours.Values)
				list.Sort(CompareNodesByPosition);

			// Where two dummies in a layer continue into dummies that are in the opposite order in
			// the next layer, the two continuations are swapped, positions and PassAveragePosition
			// included. This keeps long links parallel. Every dummy has a link to the next node of
			// its chain, so outerNeighbours[dummy][0] exists.
			for (int i = 0; i < phases.Count - 1; i++)
			{
				var layer = phases[i];
				for (int j = 0; j < layer.Count - 1; j++)
				{
					var node1 = layer[j];
					if (!GetData(node1).IsDummy)
						continue;

					var j1 = outerNeighbours[node1][0];
					var d1 = GetData(j1);
					if (!d1.IsDummy)
						continue;

					for (int k = j + 1; k < layer.Count; k++)
					{
						var node2 = layer[k];
						if (!GetData(node2).IsDummy)
							continue;

						var j2 = outerNeighbours[node2][0];
						var d2 = GetData(j2);
						if (!d2.IsDummy || d1.PassAveragePosition <= d2.PassAveragePosition)
							continue;

						var now = d1.PassAveragePosition;
						d1.PassAveragePosition = d2.PassAveragePosition;
						d2.PassAveragePosition = now;

						var p1 = GetData(j1).Position;
						var p2 = GetData(j2).Position;

						phases[i + 1][p1] = j2;
						phases[i + 1][p2] = j1;

						GetData(j1).Position = p2;
						GetData(j2).Position = p1;
					}
				}
			}

			var groups_down = DownSweepGraph();
			var groups_up = UpSweepGraph();

			var tyalues_down = UpPass(groups_down);
			var tyalues_up = DownPass(groups_up);

			var yvalues = new Dictionary<GraphNode, double>();

			// The final coordinate is the mean of the left-packed and right-packed results; 10 and
			// 30 give 20.
			foreach (var node in graph.Nodes)
				yvalues[node] = (tyalues_down[node] + tyalues_up[node]) / 2;

			// associated marks dummies whose following stretch is repositioned in a given pass
			// direction; rightBlocked marks dummies packed tight against the next dummy in their
			// layer.
			var associated = new Dictionary<GraphNode, int>();
			var rightBlocked = new Dictionary<GraphNode, bool>();

			// align connected nodes
			foreach (var layer in phases)
			{
				int firstPosition = -1;
				for (int pos = 0; pos < layer.Count; pos++)
				{
					var node = layer[pos];
					associated[node] = 0;
					rightBlocked[node] = false;
					if (!IsDummy(node))
						continue;

					if (firstPosition == -1)
						firstPosition = pos;
					else
					{
						if (firstPosition == pos - 1)
							firstPosition = pos;
						else
						{
							associated[layer[firstPosition]] = 0;

							//check the deltas - are they correct
							if (yvalues[node] - yvalues[layer[firstPosition]]
								== GetNodeGap(layer[firstPosition], node))
							{
								rightBlocked[layer[firstPosition]] = true;
							}
							else
								rightBlocked[layer[firstPosition]] = false;

							firstPosition = pos;
						}
					}
				}
			}

			// Two refinement passes: top to bottom with direction 1, placing nodes by their inner
			// neighbours, then bottom to top with -1, placing them by their outer neighbours. In
			// each layer the dummies act as fixed anchors, and the runs of real nodes before,
			// between and after them are placed by PassLowerNodes.
			foreach (int pass_number in new int[] { 1, -1 })
			{
				int layer_counter = pass_number == 1 ? 0 : phases.Count - 1;

				while (0 <= layer_counter && layer_counter < phases.Count)
				{
					var layer = phases[layer_counter];
					var current_block_start = FirstLinkedNode(layer);

					GraphNode curNode;
					List<GraphNode> list;
					if (current_block_start != -1)
					{
						curNode = layer[current_block_start];
						list = new List<GraphNode>();
						for (int i = 0; i < current_block_start; i++)
							list.Add(layer[i]);
					}
					else
					{
						curNode = null;
						list = layer;
					}

					if (list.Count > 0)
					{
						// The run before the first dummy has no left bound; a layer without
						// dummies is placed as one run with no bounds.
						PassLowerNodes(yvalues, null, curNode, pass_number, list);

						for (int i = 0; i < list.Count - 1; i++)
						{
							// Gaps are rewritten to the distances just produced, so later
							// GetNodeGap calls keep this spacing as the new minimum.
							SetNodeGap(list[i], list[i + 1], yvalues[list[i + 1]] - yvalues[list[i]]);
						}

						if (curNode != null)
							SetNodeGap(list[list.Count - 1], curNode, yvalues[curNode] - yvalues[list[list.Count - 1]]);
					}

					while (curNode != null)
					{
						GraphNode nextNode = NextLinkedNode(layer, curNode);
						if (nextNode == null)
						{
							var endBlock = GetData(curNode).Position;
							var lowerBlock = new List<GraphNode>();
							for (int i = endBlock + 1; i < layer.Count; i++)
								lowerBlock.Add(layer[i]);

							if (lowerBlock.Count > 0)
							{
								PassLowerNodes(yvalues, curNode, null, pass_number, lowerBlock);
								for (int i = 0; i < lowerBlock.Count - 1; i++)
								{
									SetNodeGap(lowerBlock[i], lowerBlock[i + 1], yvalues[lowerBlock[i + 1]] - yvalues[lowerBlock[i]]);
								}

								SetNodeGap(curNode, lowerBlock[0], yvalues[lowerBlock[0]] - yvalues[curNode]);
							}
						}
						else if (associated[curNode] == pass_number)
						{
							var curStart = GetData(curNode).Position;
							var curEnd = GetData(nextNode).Position;
							var lowerBlock = new List<GraphNode>();
							for (int i = curStart + 1; i < curEnd; i++)
								lowerBlock.Add(layer[i]);

							if (lowerBlock.Count > 0)
							{
								PassLowerNodes(yvalues, curNode, nextNode, pass_number, lowerBlock);
							}

							rightBlocked[curNode] = true;
						}

						curNode = nextNode;
					}

					// Marks the next layer's dummy pairs before the loop moves on to that layer.
					MarkAlignedBlocks(layer_counter, pass_number, associated, rightBlocked);

					layer_counter += pass_number;
				}
			}

			// Layers are stacked along the other axis: each layer gets a band as deep as its
			// deepest node, nodes are centred in the band, and bands are separated by
			// LayerDistance. For example, with a start of 0, heights 30 and 50 and LayerDistance
			// 40, the 30-high node gets Y = 10 and the next band starts at 90.
			double max_side_length;
			if (this.options.Orientation == Orientation.Vertical)
			{
				max_side_length = options.Arrangement.Height;
			}
			else
			{
				max_side_length = options.Arrangement.Width;
			}

			// Upward order stacks from layer 0; any other NodeOrder stacks from the last layer.
			int phase_counter = this.options.NodeOrder == NodeOrder.Upward ? 0 : phases.Count - 1;
			while (this.options.NodeOrder == NodeOrder.Upward ? phase_counter < phases.Count : phase_counter >= 0)
			{
				Layer current_layer = phases[phase_counter];
				double max_height = double.MinValue;

				foreach (GraphNode node in current_layer)
				{
					if (this.options.Orientation == Orientation.Vertical)
					{
						max_height = Math.Max(max_height, node.Rectangle.Height);
					}
					else
					{
						max_height = Math.Max(max_height, node.Rectangle.Width);
					}
				}
				foreach (GraphNode node in current_layer)
				{
					Rect rect = node.Rectangle;
					if (this.options.Orientation == Orientation.Vertical)
					{
						// The computed coordinate is the node's centre, so half its size is
						// subtracted.
						rect.X = yvalues[node] - rect.Width / 2;
						rect.Y = max_side_length + (max_height / 2 - rect.Height / 2);
					}
					else
					{
						rect.X = max_side_length + (max_height / 2 - rect.Width / 2);
						rect.Y = yvalues[node] - rect.Height / 2;
					}
					node.Rectangle = rect;
				}
				max_side_length += this.options.LayerDistance + max_height;

				phase_counter += this.options.NodeOrder == NodeOrder.Upward ? 1 : -1;
			}
		}

		/// <summary>
		/// For each pair of consecutive dummies in the next layer whose neighbours in this layer
		/// are also dummies, checks whether the left neighbour and every dummy between the two
		/// neighbours are rightBlocked. If so, the left dummy and the dummies between the pair are
		/// marked with this direction, so the following layer's pass will reposition the nodes
		/// between them.
		/// </summary>
		private void MarkAlignedBlocks(int layer_counter, int direction,
			Dictionary<GraphNode, int> associated, Dictionary<GraphNode, bool> rightBlocked)
		{
			int next_counter = layer_counter + direction;
			if (next_counter < 0 || next_counter >= phases.Count)
				return;

			GraphNode lastNode = null;
			GraphNode lastNeighbour = null;
			Layer nextLayer = phases[next_counter];

			foreach (GraphNode node in nextLayer)
			{
				if (!IsDummy(node))
					continue;

				GraphNode neighbour = NeighbourInLayer(node, layer_counter);
				if (!IsDummy(neighbour))
					continue;

				if (lastNode != null)
				{
					bool blocked = rightBlocked[lastNeighbour];
					Layer layer = phases[layer_counter];
					int from = GetData(lastNeighbour).Position;
					int to = GetData(neighbour).Position;
					for (int i = from + 1; i < to; i++)
					{
						if (IsDummy(layer[i]))
							blocked = blocked && rightBlocked[layer[i]];
					}

					if (blocked)
					{
						associated[lastNode] = direction;
						int start = GetData(lastNode).Position;
						int end = GetData(node).Position;
						for (int i = start + 1; i < end; i++)
						{
							if (IsDummy(nextLayer[i]))
								associated[nextLayer[i]] = direction;
						}
					}
				}

				lastNode = node;
				lastNeighbour = neighbour;
			}
		}

		/// <summary>
		/// A dummy has exactly one link on each side of its chain, so only the first entry of each
		/// list is examined.
		/// </summary>
		private GraphNode NeighbourInLayer(GraphNode node, int layer)
		{
			GraphNode neighbour = innerNeighbours[node][0];
			if (GetData(neighbour).Layer == layer)
				return neighbour;

			neighbour = outerNeighbours[node][0];
			if (GetData(neighbour).Layer == layer)
				return neighbour;

			return null;
		}

		/// <summary>
		/// Returns the next dummy to the right of node in its layer, or null when there is none.
		/// </summary>
		private GraphNode NextLinkedNode(List<GraphNode> layer, GraphNode node)
		{
			for (int position = GetData(node).Position + 1; position < layer.Count; position++)
			{
				if (IsDummy(layer[position]))
					return layer[position];
			}
			return null;
		}

		/// <summary>
		/// Places nodes directly from PassAveragePosition. With IgnoreNodeSize, a position unit is
		/// NodeDistance; otherwise integer columns are widened to fit node sizes and each node sits
		/// inside its column at its fractional position. Layers are stacked as in OrderNodes.
		/// </summary>
		private void OrderNodesWithoutSwap()
		{
			double max_side_length;
			if (options.Orientation == Orientation.Vertical)
			{
				max_side_length = options.Arrangement.Height;
			}
			else
			{
				max_side_length = options.Arrangement.Width;
			}

			Hashtable columnWidths = null;
			Hashtable columnOffsets = null;
			// The column range grows across all layers, so later layers also scan columns first
			// seen in earlier layers.
			int minColumn = int.MaxValue;
			int maxColumn = int.MinValue;

			if (!options.IgnoreNodeSize)
			{
				columnWidths = new Hashtable();
				foreach (Layer layer in phases)
				{
					var leftOverlaps = new Hashtable();
					var rightOverlaps = new Hashtable();
					var spaces = new Hashtable();

					foreach (GraphNode node in layer)
					{
						LayeredLayoutNodeData node_data = node.Tag as LayeredLayoutNodeData;
						double size;
						if (options.Orientation != Orientation.Vertical)
							size = node.Rectangle.Height;
						else
							size = node.Rectangle.Width;

						double position = node_data.PassAveragePosition;
						int column = (int)Math.Floor(position);
						if (column < minColumn)
							minColumn = column;
						if (column > maxColumn)
							maxColumn = column;

						// Overlap is how far half the node extends past its column boundary. With
						// NodeDistance 50, a node of size 80 at position 2.4 has left overlap 40 -
						// 20 = 20 and right overlap 40 - 30 = 10.
						double leftOverlap = size / 2 - options.NodeDistance * (position - column);
						double rightOverlap = size / 2 - options.NodeDistance * (1 - position + column);
						double space = options.NodeDistance;
						// A negative overlap means free room, which reduces the space the node
						// needs.
						if (leftOverlap < 0)
							space += leftOverlap;
						if (rightOverlap < 0)
							space += rightOverlap;

						// One entry per column; a later node of the same layer in the same column
						// replaces the earlier one.
						leftOverlaps[column] = leftOverlap;
						rightOverlaps[column] = rightOverlap;
						spaces[column] = space;
					}

					for (int column = minColumn; column <= maxColumn; column++)
					{
						double before = 0;
						if (rightOverlaps.ContainsKey(column - 1))
							before = (double)rightOverlaps[column - 1];

						double after = 0;
						if (leftOverlaps.ContainsKey(column + 1))
							after = (double)leftOverlaps[column + 1];

						double width = 0;
						if (spaces.ContainsKey(column))
							width = (double)spaces[column];

						// A column must hold its own space, the overflow from both neighbouring
						// columns and half a NodeDistance. In the example above, a column with no
						// overflowing neighbours gets 50 + 25 = 75, which exceeds 50 and is
						// recorded.
						width += before + after + options.NodeDistance / 2;
						if (width > options.NodeDistance)
						{
							if (!columnWidths.ContainsKey(column))
								columnWidths[column] = width;
							else if (width > (double)columnWidths[column])
								columnWidths[column] = width;
						}
					}
				}

				columnOffsets = new Hashtable();
				double offset = 0;
				// Offsets are cumulative and columns without a recorded width use NodeDistance:
				// widths {1: 75} over columns 0 to 2 with NodeDistance 50 give offsets 0, 50 and
				// 125.
				for (int column = minColumn; column <= maxColumn; column++)
				{
					columnOffsets[column] = offset;
					if (!columnWidths.ContainsKey(column))
						offset += options.NodeDistance;
					else
						offset += (double)columnWidths[column];
				}
			}

			int phase_counter = options.NodeOrder == NodeOrder.Upward ? 0 : phases.Count - 1;
			while (options.NodeOrder == NodeOrder.Upward ? phase_counter < phases.Count : phase_counter >= 0)
			{
				Layer current_layer = phases[phase_counter];
				double max_height = double.MinValue;

				foreach (GraphNode node in current_layer)
				{
					if (options.Orientation == Orientation.Vertical)
					{
						max_height = Math.Max(max_height, node.Rectangle.Height);
					}
					else
					{
						max_height = Math.Max(max_height, node.Rectangle.Width);
					}
				}

				double curpos = 0;
				double curOffset;
				if (options.Orientation == Orientation.Vertical)
					curOffset = options.Arrangement.Width;
				else
					curOffset = options.Arrangement.Height;
				// lastEdge starts at the same value as curOffset, so the first node of a layer is
				// also checked against it.
				double lastEdge = curOffset;

				foreach (GraphNode node in current_layer)
				{
					LayeredLayoutNodeData node_data = node.Tag as LayeredLayoutNodeData;
					Rect rect = node.Rectangle;
					if (options.IgnoreNodeSize)
					{
						double new_position = node_data.PassAveragePosition;
						// Advances by the distance in positions since the previous node; the
						// node's left edge, not its centre, goes at curOffset.
						curOffset += (new_position - curpos) * options.NodeDistance;
						if (options.Orientation == Orientation.Vertical)
						{
							rect = Utilities.OffsetRect(rect, -rect.Left + curOffset, -rect.Top + max_side_length + (max_height / 2 - rect.Height / 2));
						}
						else
						{
							rect = Utilities.OffsetRect(rect, -rect.Left + max_side_length + (max_height / 2 - rect.Width / 2), -rect.Top + curOffset);
						}
						curpos = new_position;
					}
					else
					{
						double position = node_data.PassAveragePosition;
						int column = (int)Math.Floor(position);
						double width = options.NodeDistance;
						if (columnWidths.ContainsKey(column))
							width = (double)columnWidths[column];

						curOffset = (double)columnOffsets[column];
						if (options.Orientation == Orientation.Vertical)
						{
							rect.X = curOffset - rect.Width / 2 + width * (position - column);
							rect.Y = max_side_length + max_height / 2 - rect.Height / 2;
							// A node starting less than a quarter NodeDistance past the previous
							// node's far edge is pushed to half a NodeDistance past it: with
							// NodeDistance 40 and lastEdge 100, X = 105 becomes 120, while X = 112
							// is kept.
							if (rect.X < lastEdge + options.NodeDistance / 4)
								rect.X = lastEdge + options.NodeDistance / 2;
							lastEdge = rect.Right;
						}
						else
						{
							rect.X = max_side_length + max_height / 2 - rect.Width / 2;
							rect.Y = curOffset - rect.Height / 2 + width * (position - column);
							if (rect.Y < lastEdge + options.NodeDistance / 4)
								rect.Y = lastEdge + options.NodeDistance / 2;
							lastEdge = rect.Bottom;
						}
					}
					node.Rectangle = rect;
				}
				max_side_length += options.LayerDistance + max_height;

				phase_counter += options.NodeOrder == NodeOrder.Upward ? 1 : -1;
			}
		}

		/// <summary>
		/// Divide and conquer: a single node is placed by PlaceNode; a longer block is split into
		/// halves of size n/2 and the rest (5 gives 2 and 3), each half is placed recursively, and
		/// CombineBlocks then resolves the overlap at the seam.
		/// </summary>
		private void PassLowerNodes(Dictionary<GraphNode, double> yvalues, 
			GraphNode left_node, GraphNode right_node,
			int direction, List<GraphNode> block)
		{
			if (block.Count == 1)
				PlaceNode(yvalues, left_node, right_node, direction, block[0]);

			if (block.Count > 1)
			{
				int blockSize = block.Count;
				int half = blockSize / 2;
				PassLowerNodes(yvalues, left_node, right_node, direction, block.GetRange(0, half));
				PassLowerNodes(yvalues, left_node, right_node, direction, block.GetRange(half, blockSize - half));
				CombineBlocks(yvalues, left_node, right_node, direction, block);
			}
		}

		/// <summary>
		/// Places the node at the median of its neighbours on the side given by direction (inner
		/// for 1, outer for -1), taking the mean of the middle two when their number is even.
		/// Neighbours at 10, 30 and 70 give 30; at 10 and 30 they give 20, raised to 25 by a left
		/// anchor at 0 with gap 25. A node with no such neighbours keeps its coordinate and is not
		/// clamped.
		/// </summary>
		private void PlaceNode(Dictionary<GraphNode, double> yvalues,
			GraphNode left_node, GraphNode right_node,
			int direction, GraphNode node)
		{
			var neighbours = direction == -1 ? outerNeighbours[node] : innerNeighbours[node];
			int count = neighbours.Count;
			if (count == 0)
				return;

			if (count % 2 == 1)
				yvalues[node] = yvalues[neighbours[count / 2]];
			else
				yvalues[node] = (yvalues[neighbours[count / 2 - 1]] + yvalues[neighbours[count / 2]]) / 2;

			if (left_node != null)
				yvalues[node] = Math.Max(yvalues[node], yvalues[left_node] + GetNodeGap(left_node, node));

			if (right_node != null)
				yvalues[node] = Math.Min(yvalues[node], yvalues[right_node] - GetNodeGap(node, right_node));
		}

		/// <summary>
		/// Separates two already placed halves that are closer than the gap at their seam. The seam
		/// node of each half gets candidate stop coordinates: every node of that half translated to
		/// the seam, weighted by its balance, where neighbours lying in the direction of the move
		/// count +1 and neighbours behind it count -1. Each neighbour behind a node adds a stop of
		/// weight 2, and an anchor adds a stop of weight Int32.MaxValue. The side with less
		/// accumulated weight moves to its next stop, and the right half moves first when the
		/// weights are equal.
		/// </summary>
		private void CombineBlocks(Dictionary<GraphNode, double> yvalues,
			GraphNode left_node, GraphNode right_node,
			int direction, List<GraphNode> block)
		{
			int blockSize = block.Count;
			int half = blockSize / 2;

			var leftCoords = new List<KeyValuePair<double, int>>();
			for (int i = 0; i < half; i++)
			{
				int balance = 0;
				var neighbours = direction == -1 ? outerNeighbours[block[i]] : innerNeighbours[block[i]];
				foreach (GraphNode neighbour in neighbours)
				{
					if (yvalues[neighbour] >= yvalues[block[i]])
						balance++;
					else
					{
						balance--;
						leftCoords.Add(new KeyValuePair<double, int>(
							yvalues[neighbour] + GetNodeGap(block[i], block[half - 1]), 2));
					}
				}
				leftCoords.Add(new KeyValuePair<double, int>(
					yvalues[block[i]] + GetNodeGap(block[i], block[half - 1]), balance));
			}

			if (left_node != null)
				leftCoords.Add(new KeyValuePair<double, int>(
					yvalues[left_node] + GetNodeGap(left_node, block[half - 1]), Int32.MaxValue));

			// Descending order, so the left seam node meets the nearest stops first as it moves
			// left.
			leftCoords.Sort(ReverseCompareCoords);

			var rightCoords = new List<KeyValuePair<double, int>>();
			for (int i = half; i < blockSize; i++)
			{
				int balance = 0;
				var neighbours = direction == -1 ? outerNeighbours[block[i]] : innerNeighbours[block[i]];
				foreach (GraphNode neighbour in neighbours)
				{
					if (yvalues[neighbour] <= yvalues[block[i]])
						balance++;
					else
					{
						balance--;
						rightCoords.Add(new KeyValuePair<double, int>(
							yvalues[neighbour] - GetNodeGap(block[i], block[half]), 2));
					}
				}
				rightCoords.Add(new KeyValuePair<double, int>(
					yvalues[block[i]] - GetNodeGap(block[i], block[half]), balance));
			}

			if (right_node != null)
				rightCoords.Add(new KeyValuePair<double, int>(
					yvalues[right_node] - GetNodeGap(right_node, block[half]), Int32.MaxValue));

			// Ascending order, so the right seam node meets the nearest stops first as it moves
			// right.
			rightCoords.Sort(CompareCoords);

			int inf = 0, sup = 0;
			double gap = GetNodeGap(block[half - 1], block[half]);

			while ((yvalues[block[half]] - yvalues[block[half - 1]]) < gap)
			{
				if (inf < sup)
				{
					if (leftCoords.Count == 0)
					{
						// With no stops left, the left seam node moves exactly far enough to open
						// the gap.
						yvalues[block[half - 1]] = yvalues[block[half]] - gap;
						break;
					}

					KeyValuePair<double, int> temp;
					temp = leftCoords[0];
					leftCoords.RemoveAt(0);
					inf += temp.Value;
					yvalues[block[half - 1]] = temp.Key;
					// The move is capped so the seam node does not pass the point where the gap is
					// exactly met.
					yvalues[block[half - 1]] = Math.Max(
							yvalues[block[half - 1]],
							yvalues[block[half]] - gap);
				}
				else
				{
					if (rightCoords.Count == 0)
					{
						yvalues[block[half]] = yvalues[block[half - 1]] + gap;
						break;
					}

					KeyValuePair<double, int> temp;
					temp = rightCoords[0];
					rightCoords.RemoveAt(0);
					sup += temp.Value;
					yvalues[block[half]] = temp.Key;
					yvalues[block[half]] = Math.Min(
						yvalues[block[half]], yvalues[block[half - 1]] + gap);
				}
			}

			// Only the two seam nodes moved, so the rest of each half is pushed outward as far as
			// needed to keep its gaps from the seam node.
			for (int position = half - 2; position >= 0; --position)
				yvalues[block[position]] = Math.Min(yvalues[block[position]],
					yvalues[block[half - 1]] - GetNodeGap(block[position], block[half - 1]));

			for (int position = half + 1; position < blockSize; ++position)
			{
				yvalues[block[position]] = Math.Max(
					yvalues[block[position]],
					yvalues[block[half]] + GetNodeGap(block[position], block[half]));
			}
		}

		/// <summary>
		/// Orders stop coordinates ascending; the weight takes no part in the ordering.
		/// </summary>
		private int CompareCoords(KeyValuePair<double, int> obj1, KeyValuePair<double, int> obj2)
		{
			if (obj1.Key < obj2.Key)
				return -1;
			else if (obj1.Key > obj2.Key)
				return 1;

			return 0;
		}

		/// <summary>
		/// Orders stop coordinates descending.
		/// </summary>
		private int ReverseCompareCoords(KeyValuePair<double, int> obj1, KeyValuePair<double, int> obj2)
		{
			if (obj1.Key < obj2.Key)
				return 1;
			else if (obj1.Key > obj2.Key)
				return -1;

			return 0;
		}
		
		/// <summary>
		/// Index of the first dummy in the list, or -1 when the list has none.
		/// </summary>
		private int FirstLinkedNode(List<GraphNode> list)
		{
			int position = 0;
			foreach (GraphNode node in list)
			{
				if (GetData(node).IsDummy)
					return position;

				position++;
			}
			return -1;
		}

		/// <summary>
		/// Packs a block to the left: the block is a whole dummy chain or a single node, and all
		/// its members share one coordinate. That coordinate is the largest left-neighbour
		/// coordinate plus gap over the members, counting only left neighbours in the same upper
		/// group and computing them recursively first. With none it is 0; a left neighbour at 30
		/// with gap 70 gives 100.
		/// </summary>
		private void CalculateYUp(GraphNode root, Dictionary<GraphNode, double> gammap, int flag)
		{
			double y = double.NegativeInfinity;
			foreach (GraphNode node in GetBlock(root))
			{
				GraphNode previous = PreviousNode(node);
				if (previous == null || upper[previous] != upper[node])
					continue;

				if (!gammap.ContainsKey(previous))
					CalculateYUp(previous, gammap, flag);
				y = Math.Max(y, gammap[previous] + GetNodeGap(previous, node));
			}
			if (Double.IsNegativeInfinity(y))
				y = 0;

			foreach (GraphNode node in GetBlock(root))
				gammap[node] = y;
		}

		/// <summary>
		/// Mirror of CalculateYUp: the smallest right-neighbour coordinate minus gap within the
		/// same lower group, or 0, so these groups pack towards 0 from the right.
		/// </summary>
		private void CalculateYDown(GraphNode root, Dictionary<GraphNode, double> gammap, int flag)
		{
			double y = double.PositiveInfinity;
			foreach (GraphNode node in GetBlock(root))
			{
				GraphNode next = NextNode(node);
				if (next == null || lower[next] != lower[node])
					continue;

				if (!gammap.ContainsKey(next))
					CalculateYDown(next, gammap, flag);
				y = Math.Min(y, gammap[next] - GetNodeGap(node, next));
			}
			if (Double.IsPositiveInfinity(y))
				y = 0;

			foreach (GraphNode node in GetBlock(root))
				gammap[node] = y;
		}

		/// <summary>
		/// Relies on Position set in OrderNodes; the dummy untangling there keeps Position and
		/// layer order in step.
		/// </summary>
		private GraphNode PreviousNode(GraphNode node)
		{
			Layer layer = phases[GetData(node).Layer];
			int position = GetData(node).Position;
			if (position == 0)
				return null;

			return layer[position - 1];
		}

		private GraphNode NextNode(GraphNode node)
		{
			Layer layer = phases[GetData(node).Layer];
			int position = GetData(node).Position;
			if (position == layer.Count - 1)
				return null;

			return layer[position + 1];
		}

		/// <summary>
		/// A dummy stands for its whole chain, so all its dummies move together; a real node is a
		/// block of one.
		/// </summary>
		private List<GraphNode> GetBlock(GraphNode node)
		{
			if (IsDummy(node))
				return GetAllDummies(node);

			return new List<GraphNode>() { node };
		}

		/// <summary>
		/// Places unranked neighbours next to node: link targets go one layer further, with a new
		/// layer appended when node is in the last layer, and link sources go one layer back. A
		/// source of a node in layer 0 lands in layer 0 as well; the same-layer relocation at the
		/// end of RankNodes later moves such link targets down. The nodes placed here are then
		/// expanded recursively.
		/// </summary>
		private void AddForestNodes(GraphNode node)
		{
			LayeredLayoutNodeData node_data = node.Tag as LayeredLayoutNodeData;

			List<GraphNode> new_nodes = new List<GraphNode>();

			foreach (GraphLink link in node.OutgoingLinks)
			{
				GraphNode next_node = link.Node2;
				LayeredLayoutNodeData next_data = next_node.Tag as LayeredLayoutNodeData;

				int curPhase = node_data.Layer;
				int nextPhase = next_data.Layer;

				if ((nextPhase == -1) && (curPhase < phases.Count - 1))
				{
					next_data.Layer = curPhase + 1;
					phases[curPhase + 1].Add(next_node);
					new_nodes.Add(next_node);
				}
				else if (nextPhase == -1)
				{
					// Only reached when node is in the last layer, so curPhase + 1 indexes the
					// layer just added.
					phases.Add(new Layer());
					next_data.Layer = curPhase + 1;
					phases[curPhase + 1].Add(next_node);
					new_nodes.Add(next_node);
				}
			}

			foreach (GraphLink link in node.IncomingLinks)
			{
				GraphNode next_node = link.Node1;
				LayeredLayoutNodeData next_data = next_node.Tag as LayeredLayoutNodeData;

				int curPhase = node_data.Layer;
				int nextPhase = next_data.Layer;

				if ((nextPhase == -1) && (curPhase > 0))
				{
					next_data.Layer = curPhase - 1;
					phases[curPhase - 1].Add(next_node);
					new_nodes.Add(next_node);
				}
				else if (nextPhase == -1)
				{
					next_data.Layer = 0;
					phases[0].Add(next_node);
					new_nodes.Add(next_node);
				}
			}

			foreach (GraphNode new_node in new_nodes)
				AddForestNodes(new_node);
		}

		private void MarkDummyNode(GraphNode node, GraphLink link)
		{
			dummies[node] = link;
			if (!graphLinks.ContainsKey(link))
				graphLinks[link] = new List<GraphNode>();
			graphLinks[link].Add(node);
		}

		private LayeredLayoutNodeData GetData(GraphNode node)
		{
			return node.Tag as LayeredLayoutNodeData;
		}

		private bool IsDummy(GraphNode node)
		{
			return GetData(node).IsDummy;
		}

		/// <summary>
		/// The dummy's chain in creation order, looked up through the link it belongs to.
		/// </summary>
		private List<GraphNode> GetAllDummies(GraphNode node)
		{
			return graphLinks[dummies[node]];
		}

		/// <summary>
		/// Replaces each link spanning more than one layer by a chain of dummy nodes, one per
		/// intermediate layer, each inserted at a position interpolated between the endpoints. For
		/// a link from layer 1 position 0 to layer 4 position 6, delta is 6 / 3 = 2 and the dummies
		/// go to position 2 in layer 2 and position 4 in layer 3. The loop runs over a copy because
		/// new chain links are added to graph.Links.
		/// </summary>
		private void IntroduceDummyNodes()
		{
			graphLinks = new Dictionary<GraphLink,List<GraphNode>>();
			dummies = new Dictionary<GraphNode,GraphLink>();

			foreach (GraphLink _link in new List<GraphLink>(graph.Links))
			{
				GraphLink link = _link;

				GraphNode node1 = link.Node1;
				GraphNode node2 = link.Node2;

				LayeredLayoutNodeData data1 = node1.Tag as LayeredLayoutNodeData;
				LayeredLayoutNodeData data2 = node2.Tag as LayeredLayoutNodeData;

				int layer1 = data1.Layer;
				int layer2 = data2.Layer;

				double start = data1.PassAveragePosition;
				double end = data2.PassAveragePosition;
				double delta = (end - start) / Math.Abs(layer2 - layer1);

				GraphNode lastDummy = node1;
				if (layer1 - layer2 > 1)
				{
					for (int curLayer = layer1 - 1; curLayer > layer2; --curLayer)
					{
						GraphNode dummy = new GraphNode(node1.Rectangle);
						// When node sizes count, dummies on this branch take node1's rectangle
						// scaled to a hundredth in each dimension.
						if (!this.options.IgnoreNodeSize)
						{
							Rect dummyRectangle = node1.Rectangle;
							dummyRectangle.Width /= 100;
							dummyRectangle.Height /= 100;
							dummy.Rectangle = dummyRectangle;
						}

						Layer phase = phases[curLayer];
						double pos = (layer1 - curLayer) * delta + start;

						// A position past the end of the layer is clamped to append the dummy.
						if (pos > phase.Count)
							pos = phase.Count;

						// A link between the last nodes of both end layers keeps its dummies at
						// the end, and one between the first nodes keeps them at the front.
						if (start >= phases[layer1].Count - 1 && end >= phases[layer2].Count - 1)
							pos = phase.Count;
						else if (start == 0 && end == 0)
							pos = 0;

						LayeredLayoutNodeData data = new LayeredLayoutNodeData();
						data.Layer = curLayer;
						data.InnerAveragePosition = 0;
						data.OuterAveragePosition = 0;
						data.InnerCount = 0;
						data.OuterCount = 0;
						data.PassAveragePosition = pos;
						data.IsDummy = true;
						dummy.Tag = data;

						// Insertion uses the truncated position; every node after it is shifted by
						// one so that positions stay distinct, while the dummy keeps its
						// fractional value.
						phase.Insert((int)pos, dummy);
						for (int i = (int)pos + 1; i < phase.Count; ++i)
							(phase[i].Tag as LayeredLayoutNodeData).PassAveragePosition += 1;

						GraphLink next_link = new GraphLink(lastDummy, dummy);
						next_link.SetInfo(PhantomNodes, 0);

						lastDummy = dummy;
						graph.Nodes.Add(dummy);
						graph.Links.Add(next_link);

						// Rid is the node's index in graph.Nodes.
						dummy.Rid = graph.Nodes.Count - 1;

						MarkDummyNode(dummy, _link);
					}

					// The original link becomes the last segment of its chain, keeping its diagram
					// object; PhantomNodes records how many dummies RemoveDummyNodes must walk
					// back through.
					link.Node1 = lastDummy;
					link.SetInfo(PhantomNodes, layer1 - layer2 - 1);
				}
				else if (layer1 - layer2 < -1)
				{
					for (int curLayer = layer1 + 1; curLayer < layer2; ++curLayer)
					{
						GraphNode dummy = new GraphNode(node1.Rectangle);

						Layer phase = phases[curLayer];
						double pos = (curLayer - layer1) * delta + start;

						if (pos > phase.Count)
							pos = phase.Count;

						if (start >= phases[layer1].Count - 1 && end >= phases[layer2].Count - 1)
							pos = phase.Count;
						else if (start == 0 && end == 0)
							pos = 0;

						LayeredLayoutNodeData data = new LayeredLayoutNodeData();
						data.Layer = curLayer;
						data.InnerAveragePosition = 0;
						data.OuterAveragePosition = 0;
						data.InnerCount = 0;
						data.OuterCount = 0;
						data.PassAveragePosition = pos;
						data.IsDummy = true;
						dummy.Tag = data;

						phase.Insert((int)pos, dummy);
						for (int i = (int)pos + 1; i < phase.Count;++i)
							(phase[i].Tag as LayeredLayoutNodeData).PassAveragePosition += 1;

						GraphLink next_link = new GraphLink(lastDummy, dummy);
						next_link.SetInfo(PhantomNodes, 0);

						lastDummy = dummy;
						graph.Nodes.Add(dummy);
						graph.Links.Add(next_link);
						dummy.Rid = graph.Nodes.Count - 1;

						MarkDummyNode(dummy, _link);
					}

					link.Node1 = lastDummy;
					link.SetInfo(PhantomNodes, layer2 - layer1 - 1);
				}
			}
		}

		/// <summary>
		/// Changes only the runs of dummies at the two ends of each layer: the dummy next to the
		/// first or last real node stays put, and each further dummy keeps its old distance from
		/// its inward neighbour multiplied by DummyNodeSpacing. Leading dummies at 0, 1 and 2
		/// before a node at 3, with spacing 0.5, become 1.0, 1.5 and 2.
		/// </summary>
		private void SpreadDummyNodes()
		{
			foreach (Layer layer in phases)
			{
				int index = -1;
				do
					index++;
				while (GetData(layer[index]).IsDummy);

				double previous = 0;
				if (index - 1 >= 0)
					previous = GetData(layer[index - 1]).PassAveragePosition;

				index--;
				for (int pos = index - 1; pos >= 0; pos--)
				{
					var pData = GetData(layer[pos]);
					double oldPosition = pData.PassAveragePosition;
					pData.PassAveragePosition = GetData(layer[pos + 1]).PassAveragePosition -
						this.options.DummyNodeSpacing * (previous - oldPosition);
					previous = oldPosition;
				}

				index = layer.Count;
				do
					index--;
				while (GetData(layer[index]).IsDummy);

				previous = 0;
				if (index + 1 < layer.Count)
					previous = GetData(layer[index + 1]).PassAveragePosition;

				index++;
				for (int pos = index + 1; pos < layer.Count; pos++)
				{
					var pData = GetData(layer[pos]);
					double oldPosition = pData.PassAveragePosition;
					pData.PassAveragePosition = GetData(layer[pos - 1]).PassAveragePosition +
						this.options.DummyNodeSpacing * (oldPosition - previous);
					previous = oldPosition;
				}
			}
		}

		/// <summary>
		/// Builds every link's polyline from its current endpoints' centres. A link with dummies is
		/// walked back through the single incoming link of each dummy, prepending centres, and is
		/// then reattached to its original source; with two dummies the points become source, d1,
		/// d2, target. The chain links keep two-point paths of their own.
		/// </summary>
		private void RemoveDummyNodes()
		{
			foreach (GraphLink link in graph.Links)
			{
				var points = new List<Point>();
				points.Insert(0, link.Node2.Center);
				points.Insert(0, link.Node1.Center);

				if ((int)link.GetInfoObject(PhantomNodes) != 0)
				{
					GraphLink current = link;
					int count = (int)link.GetInfoObject(PhantomNodes);
					for (int i = 0; i < count; i++)
					{
						GraphLink previous = current.Node1.IncomingLinks[0];
						points.Insert(0, previous.Node1.Center);
						current = previous;
					}

					link.Node1 = current.Node1;
					link.SetInfo(PhantomNodes, 0);
				}

				link.SetInfo(PathPoints, points);
			}
		}

		/// <summary>
		/// Spreads nodes towards their neighbours' average positions without changing their order
		/// in the layer. Priorities are taken from the neighbour counts left by the last barycentre
		/// passes, two rounds of upward then downward passes run, and finally all positions are
		/// shifted so the smallest is 0 when any went negative.
		/// </summary>
		private void CalculateAverages()
		{
			foreach (var layer in phases)
				foreach(var node in layer)
				{
					var nodeData = node.Tag as LayeredLayoutNodeData;
					nodeData.InnerPriority = nodeData.InnerCount;
					nodeData.OuterPriority = nodeData.OuterCount;
				}

			for (int sweep_number = 0; sweep_number < 2; ++sweep_number)
			{
				for (int layer_number = phases.Count-1; layer_number >= 1; --layer_number)
					DoAveragesPass(false, layer_number);
				for (int layer_number = 0; layer_number < phases.Count-1; ++layer_number)
					DoAveragesPass(true, layer_number);
			}

			double minValue = double.MaxValue;

			foreach(var phase in phases)
				foreach(var node in phase)
				{
					minValue = Math.Min(minValue, GetData(node).PassAveragePosition);
				}

			if (minValue < 0)
			{
				foreach (var layer in phases)
					foreach (var node in layer)
					{
						GetData(node).PassAveragePosition -= minValue;
					}
			}
		}

		/// <summary>
		/// Handles the layer next to from in the sweep direction, in the order set by
		/// NodePriorityComparer. Each node moves in half-unit steps towards GetFinalPosition until
		/// it arrives or is blocked, nodes already within 0.25 of their target stay, and the
		/// neighbouring layers' averages are then refreshed for the next pass.
		/// </summary>
		private void DoAveragesPass(bool direction, int from)
		{
			int to = direction ? from + 1 : from - 1;

			var curLayer = phases[to];
			var list = new List<GraphNode>(curLayer);
			list.Sort(new NodePriorityComparer(options.Priority));

			foreach (var node in list)
			{
				LayeredLayoutNodeData node_data = node.Tag as LayeredLayoutNodeData;

				double position = node_data.PassAveragePosition;
				double target = GetFinalPosition(node);
				double priority = (node_data.InnerPriority + node_data.OuterPriority) / 2;

				if (Math.Abs(position - target) < double.Epsilon || Math.Abs(position - target) < 0.25)
					continue;

				if (position < target)
				{
					while (position < target)
					{
						if (!MoveRight(node, curLayer, priority))
							break;
						position = node_data.PassAveragePosition;
					}
				}
				else
				{
					while (position > target)
					{
						if (!MoveLeft(node, curLayer, priority))
							break;
						position = node_data.PassAveragePosition;
					}
				}
			}

			if (to > 0)
				PassUpperNeighbours(to - 1);
			if (to < phases.Count - 1)
				PassLowerNeighbours(to + 1);
		}

		/// <summary>
		/// Moves node half a unit right. The move is free when node is last in its layer or its
		/// right neighbour is more than one unit away, for example 2 with a neighbour at 3.5
		/// becomes 2.5. Otherwise the neighbour must be pushed first, which is allowed only if its
		/// priority is strictly lower than the mover's; the same priority is passed down the chain.
		/// </summary>
		private bool MoveRight(GraphNode node, Layer layer, double priority)
		{
			LayeredLayoutNodeData data = node.Tag as LayeredLayoutNodeData;
			int index = layer.IndexOf(node);
			if (index == layer.Count - 1)
			{
				data.PassAveragePosition = data.PassAveragePosition + 0.5;
				return true;
			}

			GraphNode next = layer[index + 1];
			LayeredLayoutNodeData nextData = next.Tag as LayeredLayoutNodeData;
			double nextPriority = (nextData.InnerPriority + nextData.OuterPriority) / 2;
			if (nextData.PassAveragePosition > data.PassAveragePosition + 1)
			{
				data.PassAveragePosition = data.PassAveragePosition + 0.5;
				return true;
			}

			if (nextPriority > priority || Math.Abs(nextPriority - priority) < double.Epsilon)
				return false;

			if (MoveRight(next, layer, priority))
			{
				data.PassAveragePosition = data.PassAveragePosition + 0.5;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Mirror of MoveRight, moving half a unit left and pushing lower-priority left neighbours.
		/// </summary>
		private bool MoveLeft(GraphNode node, Layer layer, double priority)
		{
			LayeredLayoutNodeData data = node.Tag as LayeredLayoutNodeData;
			int index = layer.IndexOf(node);
			if (index == 0)
			{
				data.PassAveragePosition = data.PassAveragePosition - 0.5;
				return true;
			}

			GraphNode previous = layer[index - 1];
			LayeredLayoutNodeData previousData = previous.Tag as LayeredLayoutNodeData;
			double previousPriority = (previousData.InnerPriority + previousData.OuterPriority) / 2;
			if (previousData.PassAveragePosition < data.PassAveragePosition - 1)
			{
				data.PassAveragePosition = data.PassAveragePosition - 0.5;
				return true;
			}

			if (previousPriority > priority || Math.Abs(previousPriority - priority) < double.Epsilon)
				return false;

			if (MoveLeft(previous, layer, priority))
			{
				data.PassAveragePosition = data.PassAveragePosition - 0.5;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Barycentre sweeps, bottom-up then top-down, repeated until a round changes no layer
		/// order or four rounds have run; each round reports progress twice.
		/// </summary>
		private void ReduceCrossings()
		{
			int changes = -1;
			int maxIterations = 3;
			int iteration = 0;

			while (changes != 0)
			{
				if (iteration++ > maxIterations)
					break;

				changes = 0;

				if (this.progress != null)
					this.progress(this.progressValue++, this.progressRange);

				for (int layer_number = phases.Count - 1; layer_number >= 1; --layer_number)
					changes += ReorderLayer(false, layer_number);

				if (this.progress != null)
					this.progress(this.progressValue++, this.progressRange);

				for (int layer_number = 0; layer_number < phases.Count - 1; ++layer_number)
					changes += ReorderLayer(true, layer_number);
			}
		}

		/// <summary>
		/// Sorts the layer after from in the sweep direction by its averages towards from, using
		/// NodeComparer. Returns how many slots now hold a different node ([A, B, C] becoming [B,
		/// A, C] counts 2) and renumbers positions 0 to n-1 when anything moved.
		/// </summary>
		private int ReorderLayer(bool direction, int from)
		{
			int to = direction ? from + 1 : from - 1;

			Layer layer = phases[to];
			var original = new List<GraphNode>(layer);

			if (direction)
				PassLowerNeighbours(to);
			else
				PassUpperNeighbours(to);

			layer.Sort(new NodeComparer(layer, options.Priority));

			int changes = 0;
			for (int index = 0; index < layer.Count; index++)
			{
				if (layer[index] != original[index])
					++changes;
			}

			if (changes > 0)
			{
				int position = 0;
				foreach (var node in layer)
					(node.Tag as LayeredLayoutNodeData).PassAveragePosition = position++;
			}

			return changes;
		}

		/// <summary>
		/// Tries swapping each adjacent pair and keeps a swap unless the weighted crossing count
		/// gets worse. Sweep direction and strictness follow the iteration number modulo 4:
		/// iteration 1 goes top-down and strict, 2 and 3 go bottom-up, 4 goes top-down, and 5
		/// starts the cycle again. In strict iterations a swap must strictly reduce crossings;
		/// otherwise ties are kept.
		/// </summary>
		private void SwapPairs()
		{
			int iterations = options.SwapPairIterations;
			for (int iteration = 1; iteration <= iterations; iteration++)
			{
				if (this.progress != null)
					this.progress(this.progressValue++, this.progressRange);

				bool increasing = iteration % 4 <= 1;
				bool strict = iteration % 4 == 1;

				int start = increasing ? 0 : phases.Count - 1;
				while (increasing ? start <= phases.Count - 1 : start >= 0)
				{
					var phase = phases[start];
					bool swapped = false;
					bool recount = true;
					int knownCrossings = 0;

					for (int index = 0; index < phase.Count - 1; index++)
					{
						int upperCrossings = 0;
						int lowerCrossings = 0;
						int crossings = 0;
						if (recount)
						{
							if (start != 0)
								upperCrossings = CrossingCount(start - 1, start);

							if (start != phases.Count - 1)
								lowerCrossings = CrossingCount(start, start + 1);

							// Crossings with the layer the sweep came from count double.
							if (increasing)
								upperCrossings *= 2;
							else
								lowerCrossings *= 2;

							crossings = upperCrossings + lowerCrossings;
						}
						else
							crossings = knownCrossings;

						// A layer with no crossings left needs no further swaps.
						if (crossings == 0)
							break;

						var node = phase[index];
						var node2 = phase[index + 1];

						var nodeData = node.Tag as LayeredLayoutNodeData;
						var node2Data = node2.Tag as LayeredLayoutNodeData;
						
						double position = nodeData.PassAveragePosition;
						double position2 = node2Data.PassAveragePosition;

						phase[index] = node2;
						phase[index + 1] = node;

						nodeData.PassAveragePosition = position2;
						node2Data.PassAveragePosition = position;

						upperCrossings = 0;
						if (start != 0)
							upperCrossings = CrossingCount(start - 1, start);
						
						lowerCrossings = 0;
						if (start != phases.Count - 1)
							lowerCrossings = CrossingCount(start, start + 1);
						
						if (increasing)
							upperCrossings *= 2;
						else
							lowerCrossings *= 2;
						
						int newCrossings = upperCrossings + lowerCrossings;
						bool revert = false;

						if (strict)
							revert = newCrossings >= crossings;
						else 
							revert = newCrossings > crossings;

						if (revert)
						{
							node = phase[index];
							node2 = phase[index + 1];
							nodeData = node.Tag as LayeredLayoutNodeData;
							node2Data = node2.Tag as LayeredLayoutNodeData;
							position = nodeData.PassAveragePosition;
							position2 = node2Data.PassAveragePosition;
							phase[index] = node2;
							phase[index + 1] = node;
							nodeData.PassAveragePosition = position2;
							node2Data.PassAveragePosition = position;
							// After reverting, the count is the same as before, so the next pair
							// reuses it instead of recounting.
							knownCrossings = crossings;
							recount = false;
						}
						else
						{
							swapped = true;
							recount = true;
						}
					}
					// A kept swap changes this layer's positions, so the averages of both adjacent
					// layers are refreshed.
					if (swapped)
					{
						if (start != phases.Count - 1)
							PassLowerNeighbours(start + 1);
						if (start != 0)
							PassUpperNeighbours(start - 1);
					}

					start += increasing ? 1 : -1;
				}
			}
		}

		/// <summary>
		/// Counts crossings between two layers. It gathers the links joining them, orients each
		/// from its node in first to its node in second, and counts pairs whose order disagrees
		/// between the layers. Links a→x and b→y with a = 0, b = 1, x = 1, y = 0 give (0 - 1) × (1
		/// - 0) &lt; 0, one crossing. Equal positions never count, and each pair is seen twice,
		/// hence the halving. link.Tag is overwritten as scratch space.
		/// </summary>
		private int CrossingCount(int first, int second)
		{
			int ret = 0;

			var fHash = new Hashtable();
			var sHash = new Hashtable();

			foreach (GraphNode node in phases[first])
				fHash[node] = null;

			foreach (GraphNode node in phases[second])
				sHash[node] = null;

			var l1 = new List<GraphLink>();
			var l2 = new List<GraphLink>();

			foreach (GraphNode current in fHash.Keys)
			{
				l2.AddRange(current.IncomingLinks);
				l2.AddRange(current.OutgoingLinks);
			}

			foreach (GraphLink link in l2)
			{
				link.Tag = null;
				if (fHash.ContainsKey(link.Node1) && sHash.ContainsKey(link.Node2))
				{
					// true marks links whose Node1 is in the first layer; the other direction
					// leaves Tag null.
					link.Tag = true;
					l1.Add(link);
				}
				else if (sHash.ContainsKey(link.Node1) && fHash.ContainsKey(link.Node2))
				{
					l1.Add(link);
				}
			}

			foreach (var link_1 in l1)
				foreach (var link_2 in l1)
					if (link_1 != link_2)
					{
						GraphNode node1, node2;
						if (link_1.Tag != null && (bool)link_1.Tag == true)
						{
							node1 = link_1.Node1;
							node2 = link_1.Node2;
						}
						else
						{
							node1 = link_1.Node2;
							node2 = link_1.Node1;
						}

						GraphNode node3, node4;
						if (link_2.Tag != null && (bool)link_2.Tag == true)
						{
							node3 = link_2.Node1;
							node4 = link_2.Node2;
						}
						else
						{
							node3 = link_2.Node2;
							node4 = link_2.Node1;
						}

						LayeredLayoutNodeData left_1 = node1.Tag as LayeredLayoutNodeData;
						LayeredLayoutNodeData right_1 = node2.Tag as LayeredLayoutNodeData;
						LayeredLayoutNodeData left_2 = node3.Tag as LayeredLayoutNodeData;
						LayeredLayoutNodeData right_2 = node4.Tag as LayeredLayoutNodeData;

						var left_1_position = left_1.PassAveragePosition;
						var right_1_position = right_1.PassAveragePosition;
						var left_2_position = left_2.PassAveragePosition;
						var right_2_position = right_2.PassAveragePosition;

						if ((left_1_position - left_2_position) * (right_1_position - right_2_position) < 0)
							++ret;
					}

			return ret / 2;
		}

		/// <summary>
		/// Sets each node's inner average to the mean position of its linked nodes in the layer
		/// before, in either link direction, along with their number. A node without such links
		/// uses its own index and a count of 0. Layer 0 is left unchanged.
		/// </summary>
		private void PassLowerNeighbours(int layer_number)
		{
			if (layer_number == 0)
				return;

			var layer = phases[layer_number];
			var upperLayer = phases[layer_number - 1];
			var connectedNodes = new Hashtable();

			foreach (GraphNode node in upperLayer)
				connectedNodes[node] = null;

			for (int index = 0; index < layer.Count; ++index)
			{
				var node = layer[index];
				var nodeData = node.Tag as LayeredLayoutNodeData;
				double sum = 0;
				int nbrs = 0;

				foreach (GraphLink link in node.IncomingLinks)
					if (connectedNodes.ContainsKey(link.Node1))
					{
						++nbrs;
						var linkData = link.Node1.Tag as LayeredLayoutNodeData;
						sum += linkData.PassAveragePosition;
					}

				foreach (GraphLink link in node.OutgoingLinks)
					if (connectedNodes.ContainsKey(link.Node2))
					{
						++nbrs;
						var linkData = link.Node2.Tag as LayeredLayoutNodeData;
						sum += linkData.PassAveragePosition;
					}

				if (nbrs > 0)
				{
					nodeData.InnerAveragePosition = sum / nbrs;
					nodeData.InnerCount = nbrs;
				}
				else
				{
					nodeData.InnerAveragePosition = index;
					nodeData.InnerCount = 0;
				}
			}
		}

		/// <summary>
		/// Mirror of PassLowerNeighbours for the outer side, using the layer after; the last layer
		/// is left unchanged.
		/// </summary>
		private void PassUpperNeighbours(int layer_number)
		{
			if (layer_number == phases.Count - 1)
				return;

			var layer = phases[layer_number];
			var nextLayer = phases[layer_number + 1];
			var connectedNodes = new Hashtable();

			foreach (var node in nextLayer)
				connectedNodes[node] = null;

			for (int node_counter = 0; node_counter < layer.Count; ++node_counter)
			{
				var node = layer[node_counter];
				var nodeData = node.Tag as LayeredLayoutNodeData;
				double sum = 0;
				int nbrs = 0;

				foreach (GraphLink link in node.IncomingLinks)
					if (connectedNodes.ContainsKey(link.Node1))
					{
						++nbrs;
						var linkData = link.Node1.Tag as LayeredLayoutNodeData;
						sum += linkData.PassAveragePosition;
					}

				foreach (GraphLink link in node.OutgoingLinks)
					if (connectedNodes.ContainsKey(link.Node2))
					{
						++nbrs;
						var linkData = link.Node2.Tag as LayeredLayoutNodeData;
						sum += linkData.PassAveragePosition;
					}

				if (nbrs > 0)
				{
					nodeData.OuterAveragePosition = sum / nbrs;
					nodeData.OuterCount = nbrs;
				}
				else
				{
					nodeData.OuterAveragePosition = node_counter;
					nodeData.OuterCount = 0;
				}
			}
		}

		/// <summary>
		/// The mean of the inner and outer averages when the node has neighbours on both sides (2
		/// and 4 give 3), the one available average otherwise, and 0 for a node with neither.
		/// </summary>
		internal static double GetFinalPosition(GraphNode node)
		{
			var data = node.Tag as LayeredLayoutNodeData;
			int nInner = data.InnerCount;
			int nOuter = data.OuterCount;
			double avIn = data.InnerAveragePosition;
			double avOut = data.OuterAveragePosition;

			if (nInner > 0 && nOuter > 0)
				return (avIn + avOut) / 2;

			if (nInner > 0)
				return avIn;

			if (nOuter > 0)
				return avOut;

			return 0;
		}
	}
}
