/*
 * Arranges a diagram in layers. It copies the diagram into a LayoutGraph2 and can reverse links to
 * break cycles. It then gives every node a layer and inserts chain nodes so that each link joins
 * adjacent layers. Each layer is reordered to reduce crossings, the order is turned into
 * coordinates, and links are routed through their chain nodes. The resulting bounds and route
 * points are copied back to the diagram. All passes share the NodeLayerData kept in each
 * NodeLayout's tag, the layers list and the subdivision maps, so ArrangeWithProgress must run them
 * in its fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Layout;
using IxvoTran.Graphs;
using Point = System.Windows.Point;

/// <summary>
/// Implements the layered diagram layout algorithm
/// </summary>
internal class LayeredLayoutEngine
{
	/// <summary>
	/// Block index of each node, filled by getForwardBlocks. BarycenterTraverse reads it so that it
	/// only measures room against nodes of other blocks.
	/// </summary>
	private Dictionary<NodeLayout, int> layerMap;
	/// <summary>
	/// Block index of each node, filled by getBackwardBlocks and read by BarycenterTraverseReverse.
	/// </summary>
	private Dictionary<NodeLayout, int> reverseLayerMap;
	/// <summary>
	/// Indexed by layer, then by _IndexInLayer. Entry j is the gap from node j to node j + 1.
	/// getDistance never sums the last entry of a layer.
	/// </summary>
	private double[][] layerSizes; // spacing between adjacent nodes in each layer
	/// <summary>
	/// For each node, the neighbours one step further along the layers. For a link, the endpoint
	/// with the larger _Layer is the lower one. straightenLongLinks sorts each list by
	/// _GridPosition.
	/// </summary>
	private Dictionary<NodeLayout, List<NodeLayout>> nextLayerNeighbours;
	/// <summary>
	/// Mirror of nextLayerNeighbours: for each node, the endpoints of its links that sit in the
	/// smaller-numbered layer.
	/// </summary>
	private Dictionary<NodeLayout, List<NodeLayout>> previousLayerNeighbours;
	/// <summary>
	/// Chain nodes inserted for each long link, in the order subdivideLongEdges created them.
	/// Filled by NewSubdivide.
	/// </summary>
	private Dictionary<AnnealingLink, List<NodeLayout>> linkNodesMap;
	/// <summary>
	/// Reverse lookup from a chain node to the long link it belongs to. getLinkRelatives uses it to
	/// find the node's whole chain.
	/// </summary>
	private Dictionary<NodeLayout, AnnealingLink> nodeLinkMap;

	/// <summary>
	/// Link data key for the number of chain nodes between a link's current origin and the node it
	/// started from. createRoutes walks back that many steps.
	/// </summary>
	public const int ChainLengthKey = 1;
	/// <summary>
	/// Link data key for the ArrayList of Points that createRoutes builds. The lateral compaction
	/// passes edit this list, and ArrangeWithProgress hands it to the diagram link.
	/// </summary>
	public const int RoutePointsKey = 2;

	private LayoutGraph2 layoutGraph;
	private LayoutSettings settings;
	private List<Layer> layers;
	/// <summary>
	/// Optional callback that receives the current step and the total step count.
	/// </summary>
	private ProgressCallback progressChanged;
	private int currentStep, stepCount;

	/// <summary>
	/// For each large node split over several layers: a list holding the node itself first, then
	/// one piece per extra layer, in layer order.
	/// </summary>
	private Dictionary<NodeLayout, List<NodeLayout>> subdivisions;
	/// <summary>
	/// Maps each piece of a split large node back to the node it was cut from.
	/// </summary>
	private Dictionary<NodeLayout, NodeLayout> originalNode;
	/// <summary>
	/// getLayerSpan fills this lazily and answers from it on later calls, so a span stays fixed
	/// once it has been asked for.
	/// </summary>
	private Dictionary<NodeLayout, int> layerSpans; // the number of layers each node should span

	/// <summary>
	/// Bounds of each split large node before it was shrunk. They are used after placement to give
	/// the node its full extent again.
	/// </summary>
	private Dictionary<NodeLayout, Rect> originalSizes;

	/// <summary>
	/// Mean extent of real nodes along the layer axis, computed by getLayerSpan the first time it
	/// needs it. It stays 0 until then.
	/// </summary>
	private double averageNodeHeight;

	/// <summary>
	/// Initializes a new instance of the LayeredLayoutEngine class.
	/// </summary>
	public LayeredLayoutEngine()
	{
		this.layers = null;
	}

	/// <summary>
	/// Runs the full layout without progress reports.
	/// </summary>
	public bool Arrange(IDiagramDocument graph, LayoutSettings args)
	{
		return this.ArrangeWithProgress(graph, args, null);
	}

	/// <summary>
	/// Builds a Graphs.Graph that mirrors the layout graph: one vertex per node and one edge of
	/// weight 1 per link. NodeMap and LinkMap let results on that graph be mapped back. Each vertex
	/// is also stored in its diagram node's RuntimeData under a ResourceStrings key, and the link
	/// loop reads it from there to find its endpoints, so every node must be added before any link.
	/// </summary>
	static IxvoTran.Graphs.Graph MakeGraph(LayoutGraph2 graph, Dictionary<IxvoTran.Graphs.Vertex, NodeLayout> NodeMap,
		Dictionary<IxvoTran.Graphs.Edge, AnnealingLink> LinkMap)
	{
		IxvoTran.Graphs.Graph g = new IxvoTran.Graphs.Graph();

		foreach (var node in graph.Nodes)
		{
			var v = new Vertex();
			g.Vertices.Add(v);

			NodeMap[v] = node;
			node.Node.RuntimeData[ResourceStrings.GetString(10475)] = v;
		}
		foreach (var link in graph.Links)
		{
			var e = g.AddEdge(
				link.Origin.Node.RuntimeData[ResourceStrings.GetString(10475)] as Vertex,
				link.Destination.Node.RuntimeData[ResourceStrings.GetString(10475)] as Vertex);
			LinkMap[e] = link;

			// The edge is kept in the diagram link's RuntimeData under the same key as the
			// vertices.
			link.Link.RuntimeData[ResourceStrings.GetString(10475)] = e;

			e.Weight = 1;
		}

		return g;
	}

	/// <summary>
	/// Layouts a specified diagram.
	/// </summary>
	/// <param name="graph">The Diagram to lay out.</param>
	/// <param name="args">Specifes the layout options.</param>
	/// <param name="progressChanged">An event handler that is executed as the layout progresses.</param>
	/// <returns>True, if the diagram was layed out successfully.</returns>
	public bool ArrangeWithProgress(IDiagramDocument graph, LayoutSettings args, ProgressCallback progressChanged)
	{
		// All per-run state is rebuilt here, so a second call does not see maps from the first.
		this.layoutGraph = new LayoutGraph2(graph);
		this.subdivisions = new Dictionary<NodeLayout, List<NodeLayout>>();
		this.originalNode = new Dictionary<NodeLayout, NodeLayout>();
		this.layerSpans = new Dictionary<NodeLayout, int>();
		this.averageNodeHeight = 0;

		// SpanLargeNodes turns EnforceLinkFlow on in the caller's settings object. MakeAcyclic
		// returns the edges it reversed, and the matching layout links are reversed too, so the
		// link-flow ranking later works on a graph without cycles. IsReversed is checked at the
		// end to flip those routes back.
		if (args.EnforceLinkFlow || args.SpanLargeNodes)
		{
			// enforce link flow
			args.EnforceLinkFlow = true;

			var NodeMap = new Dictionary<Vertex, NodeLayout>();
			var LinkMap = new Dictionary<Edge, AnnealingLink>();

			var g = MakeGraph(layoutGraph, NodeMap, LinkMap);

			var reversedEdges = g.MakeAcyclic();

			foreach (Edge e in reversedEdges)
			{
				var link = LinkMap[e];
				link.Reverse(); // reverse the link
			}
		}

		// An empty graph counts as laid out. Nothing is stored and no layer is built.
		if (layoutGraph.Nodes.Count == 0)
			return true;

		settings = args;
		this.progressChanged = progressChanged;

		currentStep = 0;
		// The total passed to the callback. The passes below advance currentStep as they go, and
		// the final report passes stepCount for both values.
		stepCount = 17;

		if (progressChanged != null)
			progressChanged(currentStep, stepCount);

		// _Layer -1 marks a node without a layer. propagateLayers and the span pass test for it,
		// and the rebuild in layerise leaves such nodes out.
		foreach (var item in layoutGraph.Nodes)
		{
			var info = new NodeLayerData
			{
				_Layer = -1, // will be calculated later
				_UBaryCenter = 0,
				_DBaryCenter = 0,
				_ULinkCount = 0,
				_DLinkCount = 0,
				_UPriority = 0,
				_DPriority = 0,
				_GridPosition = 0,
				_Dummy = false
			};
			item.tag = info;
		}

		// A chain length of 0 means the link joins its endpoints directly. subdivideLongEdges
		// raises it for links it splits.
		foreach (var item in layoutGraph.Links)
		{
			item.SetData(ChainLengthKey, 0);
		}

		// layerise returns false only when no longest path can be found, and then the diagram is
		// left untouched.
		if (!layerise(graph)) return false;

		// order in layers
		foreach (var layer in this.layers)
		{
			// _GridPosition starts as the list index, and subdivideLongEdges reads it as an order position.
			for (int i = 0; i < layer.Count; i++)
				(layer[i].tag as NodeLayerData)._GridPosition = i;
		}

		if (progressChanged != null)
			progressChanged(currentStep++, stepCount);

		// Subdivision must follow the numbering above, because each inserted chain node takes its
		// slot from its endpoints' _GridPosition. The ordering passes after it then treat chain
		// nodes like any other node.
		subdivideLongEdges();

		// Three ordering passes in turn: a barycenter sort of whole layers, pairwise swaps judged
		// by counted crossings, and half-step moves towards each node's alignment target. The last
		// pass leaves fractional _GridPosition values.
		swappingheuristic();

		permutationheuristic();

		medianheuristic();

		if (progressChanged != null)
			progressChanged(currentStep++, stepCount);

		// compact layout horizontally
		if (settings.LinksCompactFactor != 1)
			CompactionStep();

		if (progressChanged != null)
			progressChanged(currentStep++, stepCount);

		// straightenLongLinks computes its own coordinates and uses _GridPosition only for ordering and
		// fallbacks; layout turns _GridPosition directly into coordinates.
		if (settings.StraightenLongLinks)
			straightenLongLinks();
		else
			layout();

		// Each split large node was shrunk to one layer's share and followed by pieces in the next
		// layers. Here it gets its original extent back, centred between its own top (or left)
		// edge and the far edge of its last piece. For example, top 100, last piece bottom 300 and
		// original height 150 give middle 200, Y 125 and height 150.
		if (settings.SpanLargeNodes)
		{
			foreach (var item in originalSizes)
			{
				var newNode = item.Key;
				var originalSize = item.Value;

				if (getLayerSpan(newNode) > 1)
				{
					if (subdivisions.ContainsKey(newNode))
					{
						var subdivision = subdivisions[newNode];

						if (subdivision.Count > 1)
						{
							var right = subdivision[subdivision.Count - 1];
							var rect = newNode.Bounds;

							if (settings.Orientation == Orientation2.Vertical)
							{
								// set new height and y

								var top = newNode.Bounds.Top;
								var bottom = right.Bounds.Bottom;

								var middle = (top + bottom) / 2;

								rect.Y = middle - originalSize.Height / 2;
								rect.Height = originalSize.Height;
							}
							else
							{
								// set new width and x
								var left = newNode.Bounds.Left;
								var right2 = right.Bounds.Right;

								var middle = (left + right2) / 2;

								rect.X = middle - originalSize.Width / 2;
								rect.Width = originalSize.Width;
							}

							newNode.Bounds = rect;
						}
					}
				}
			}
		}

		if (progressChanged != null)
			progressChanged(currentStep++, stepCount);

		// set statistics for original nodes
		foreach (var node in layoutGraph.Nodes)
			args.Statistics.AddNode(node);
		foreach (var link in layoutGraph.Links)
			args.Statistics.AddLink(link);

		// Counts the layers as they stand after layering, including any left empty.
		args.Statistics.LayerCount = this.layers.Count;

		// Routes are built from the final node centres, so this must follow placement. Lateral
		// compaction then shifts nodes and route points together, so it needs the routes first.
		createRoutes();

		if (settings.CompactLaterally)
		{
			compactLaterally();
		}

		if (progressChanged != null)
			progressChanged(stepCount, stepCount);

		// copy positions to user graph
		foreach (var node in layoutGraph.Nodes)
		{
			// Only layout nodes tied to a diagram node are copied back.
			if (node.Node != null)
			{
				node.Node.Bounds = node.Bounds;
			}
		}
		// copy links' coords to user graph
		foreach (var link in layoutGraph.Links)
		{
			if (link.Link != null)
			{
				var array = link.GetData(RoutePointsKey);
				if (array != null)
				{
					// A link reversed for cycle breaking was routed from its new origin. The list
					// is reversed in place so that the diagram gets the points in the link's own
					// direction.
					var arrayList = array as ArrayList;

					// if the link is reversed, revert the route list
					if (link.IsReversed)
						arrayList.Reverse();

					link.Link.SetPoints(arrayList);
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Neighbours through in-links and out-links alike. A node joined by two links appears twice.
	/// </summary>
	private List<NodeLayout> connected(NodeLayout n)
	{
		List<NodeLayout> nodes = new List<NodeLayout>();

		foreach (var ilink in n.InLinks)
		{
			nodes.Add(ilink.Origin);
		}

		foreach (var olink in n.OutLinks)
		{
			nodes.Add(olink.Destination);
		}

		return nodes;
	}

	/// <summary>
	/// Gives every node a _Layer and fills this.layers. The strategy depends on the settings: a
	/// search outwards from StartNode, ranking along link direction, or a longest path with
	/// neighbours spread around it. An optional pass then pushes the children of multi-layer nodes
	/// down.
	/// </summary>
	private bool layerise(IDiagramDocument graph)
	{
		var startNode = settings.StartNode != null ? layoutGraph.NodeMap[settings.StartNode] : null;
		var endNode = settings.EndNode != null ? layoutGraph.NodeMap[settings.EndNode] : null;

		// A node's distance is one more than the largest distance among its already reached
		// neighbours, not just its parent's. For example, with S–A, S–B and A–B, A gets 1 and then
		// B gets 2 because A is already at 1. Nodes not reachable from the start node never get a
		// distance and stay at _Layer -1, outside every layer.
		if (startNode != null)
		{
			// step 1. starting from the source node, find the distance of each node from it

			var distance = new Dictionary<NodeLayout, int>();
			var queue = new Queue<NodeLayout>();
			distance[startNode] = 0;
			queue.Enqueue(startNode);

			var maxDistance = 0;

			while (queue.Count > 0)
			{
				var node = queue.Dequeue();

				var connectedNodes = connected(node);
				foreach (var neighbour in connectedNodes)
				{
					if (!distance.ContainsKey(neighbour))
					{
						// determine the maximal distance of the node's neighbours

						int neighbourhoodDistance = 0;

						var connected2 = connected(neighbour);

						foreach (var neighbour2 in connected2)
						{
							if (distance.ContainsKey(neighbour2))
							{
								neighbourhoodDistance = Math.Max(neighbourhoodDistance, distance[neighbour2]);
							}
						}

						// The end node does not get the extra step here; step 1.5 moves it to a
						// layer of its own.
						if (neighbour != endNode)
							neighbourhoodDistance++;

						distance[neighbour] = neighbourhoodDistance;
						queue.Enqueue(neighbour);

						maxDistance = Math.Max(neighbourhoodDistance, maxDistance);
					}
				}
			}

			// step 1.5 put the sink node in its own last layer
			if (endNode != null)
			{
				// The end node goes one past the deepest distance. A maximum of 3 puts it in layer
				// 4, and five layers are made.
				distance[endNode] = maxDistance += 1;
			}

			// step 2. create a layer for each distance value

			this.layers = new List<Layer>();
			for (int i = 0; i <= maxDistance; i++)
				this.layers.Add(new Layer());

			// step 3. put each node to its layer

			foreach (var node in distance.Keys)
			{
				var dist = distance[node];

				(node.tag as NodeLayerData)._Layer = dist;

				this.layers[dist].Add(node);
			}
		}
		else if (settings.EnforceLinkFlow)
		{
			// assign layer based on link flow
			{
				Dictionary<NodeLayout, int> nodeRanks = new Dictionary<NodeLayout, int>();
				int maxLayer = 0;

				// queue of nodes
				Queue<NodeLayout> nodesToVisit = new Queue<NodeLayout>();

				// Sinks get rank 0 and each origin gets the smaller of its current rank and its
				// target's rank minus 1, so ranks grow more negative upstream. A node is queued
				// again whenever its rank may change and it is not already waiting. This ends only
				// because the cycle removal at the start of ArrangeWithProgress has run.
				if (settings.LayerTowardsStart)
				{
					// mark sinks with rank 0
					foreach (var node in layoutGraph.Nodes)
					{
						if (node.OutLinks.Count == 0)
						{
							nodeRanks[node] = 0;
							nodesToVisit.Enqueue(node);
						}
					}

					// process nodes
					while (nodesToVisit.Count > 0)
					{
						var node = nodesToVisit.Dequeue();

						// process inLinks
						foreach (var inLink in node.InLinks)
						{
							var origin = inLink.Origin;
							if (!nodeRanks.ContainsKey(origin))
							{
								nodeRanks.Add(origin, nodeRanks[node] - 1);
							}
							else
								nodeRanks[origin] = Math.Min(nodeRanks[origin], nodeRanks[node] - 1);

							if (!nodesToVisit.Contains(origin))
								nodesToVisit.Enqueue(origin);
						}
					}

					// maxLayer ends as the most negative rank and is then made positive. Ranks 0,
					// -1 and -3 give 3.
					foreach (var node in nodeRanks.Keys)
						maxLayer = Math.Min(maxLayer, nodeRanks[node]);

					// normalize ranks
					maxLayer = Math.Abs(maxLayer);

					{
						// tighten long link paths, placing each node right after its latest origin

						var sinkCandidateNodes = new List<NodeLayout>();
						sinkCandidateNodes.AddRange(nodeRanks.Keys);
						// Sorted from the most upstream node down, so each node's origins are
						// handled before it.
						sinkCandidateNodes.Sort((a, b) => nodeRanks[a].CompareTo(nodeRanks[b]));

						foreach (var node in sinkCandidateNodes)
						{
							var end = int.MinValue;

							if (node.InLinks.Count == 0)
								continue;

							foreach (var olink in node.InLinks)
							{
								end = Math.Max(end, nodeRanks[olink.Origin]);
							}

							// The node moves to one past its latest origin. Origins at -4 and -3
							// put it at -2. Since that value never exceeds the node's current
							// rank, the step only pulls nodes towards their origins. Nodes whose
							// latest origin is at -1 are left where they are.
							if (end < -1)
							{
								// move the node below its origin
								nodeRanks[node] = end + 1;
							}
						}

						// normalize node ranks
						foreach (var node in sinkCandidateNodes)
						{
							// Shifts every rank by maxLayer so ranks run from 0. With maxLayer 3,
							// rank -3 becomes 0 and rank 0 becomes 3.
							nodeRanks[node] = maxLayer + nodeRanks[node];
						}
					}
				}
				else
				{
					// mark sources with rank 0
					foreach (var node in layoutGraph.Nodes)
					{
						// Sources get rank 0 and each destination takes the largest of its current
						// rank and its origin's rank plus 1, which is its longest distance from
						// any source. For S→A→B plus S→B, B ends at 2.
						if (node.InLinks.Count == 0)
						{
							nodeRanks[node] = 0;
							nodesToVisit.Enqueue(node);
						}
					}

					// process nodes
					while (nodesToVisit.Count > 0)
					{
						var node = nodesToVisit.Dequeue();

						// process outLinks
						foreach (var outlink in node.OutLinks)
						{
							var destination = outlink.Destination;
							if (!nodeRanks.ContainsKey(destination))
							{
								nodeRanks.Add(destination, nodeRanks[node] + 1);
							}
							else
								nodeRanks[destination] = Math.Max(nodeRanks[destination], nodeRanks[node] + 1);

							if (!nodesToVisit.Contains(destination))
								nodesToVisit.Enqueue(destination);
						}
					}

					foreach (var node in nodeRanks.Keys)
						maxLayer = Math.Max(maxLayer, nodeRanks[node]);

					// tighten long link paths starting from sources
					// place each node as low as possible, right above its nearest target

					var sourceCandidates = new List<NodeLayout>();
					sourceCandidates.AddRange(nodeRanks.Keys);
					// Sorted from the deepest node up, so each node's targets are settled before
					// it.
					sourceCandidates.Sort((a, b) => -nodeRanks[a].CompareTo(nodeRanks[b]));

					foreach (var node in sourceCandidates)
					{
						var source = int.MaxValue;

						if (node.OutLinks.Count == 0)
							continue;

						foreach (var olink in node.OutLinks)
						{
							source = Math.Min(source, nodeRanks[olink.Destination]);
						}

						// The node moves to just above its nearest target. A node at 0 with
						// targets at 3 and 5 moves to 2. Nodes whose nearest target is in layer 1
						// stay put.
						if (source > 1)
						{
							// move the node above its target
							nodeRanks[node] = source - 1;
						}
					}
				}

				// One layer for each rank from 0 to maxLayer. Every ranked node is filed into its
				// layer.
				layers = new List<Layer>();
				// create layers
				for (int i = 0; i < maxLayer + 1; i++)
					layers.Add(new Layer());

				foreach (var node in nodeRanks.Keys)
				{
					var layer = nodeRanks[node];

					(node.tag as NodeLayerData)._Layer = layer;
					this.layers[layer].Add(node);
				}
			}
		}
		else
		{
			// assign a layer to each node of the longest path
			var longestPath = IxvoTran.Layout.PathFinder.FindLongestPath(graph, settings.TimeLimit);
			// The search is bounded by TimeLimit. A null result makes the whole arrange call
			// report failure.
			if (longestPath == null)
				return false;

			if (progressChanged != null)
				progressChanged(currentStep++, stepCount);

			layers = new List<Layer>();

			for (int i = 0; i < longestPath.Nodes.Count; i++)
				layers.Add(new Layer());

			// The i-th node on the path goes to layer i. Its layout node is found by a linear
			// search for the matching diagram node.
			for (int i = 0; i < longestPath.Nodes.Count; i++)
			{
				NodeLayout node = null;

				foreach (var v in layoutGraph.Nodes)
				{
					if (v.Node == longestPath.Nodes[i])
					{
						node = v;
						break;
					}
				}

				(node.tag as NodeLayerData)._Layer = i;
				layers[i].Add(node);
			}

			// assign layers to the nodes connected to the path

			foreach (LayoutNode pathNode in longestPath.Nodes)
			{
				NodeLayout v = null;

				foreach (var k in layoutGraph.Nodes)
				{
					if (k.Node == pathNode)
					{
						v = k;
						break;
					}
				}

				// Spreads layers from each path node to every neighbour still at -1, recursively.
				propagateLayers(v);
			}

			var count = 0;
			foreach (var layer in layers)
				count += layer.Count;

			// Integer division, so 57 nodes give a cap of 5 nodes per layer.
			var avgNodesPerLayer = count / 10;

			// Layer splitting applies only to graphs of more than 50 nodes and only when
			// SplitLayers is set.
			if (count > 50 && settings.SplitLayers)
			{
				bool stable = true;
				while (stable)
				{
					stable = false;

					foreach (var layer in layers)
					{
						if (layer.Count > avgNodesPerLayer)
						{
							var scores = new SortedList();

							foreach (var node in layer)
							{
								var info = node.tag as NodeLayerData;

								// A node scores +1 for each neighbour in its own or an earlier
								// layer and -1 for each one further down. Only positive scores
								// make a node a candidate to move down.
								var score = 0;
								var centerLayer = info._Layer;

								foreach (var link in node.OutLinks)
									if ((link.Destination.tag as NodeLayerData)._Layer <= centerLayer)
										score++;
									else
										score--;

								foreach (var link in node.InLinks)
									if ((link.Origin.tag as NodeLayerData)._Layer <= centerLayer)
										score++;
									else
										score--;

								// The SortedList is keyed by score, so of several nodes with the
								// same score only the last one examined is kept.
								if (score > 0)
									scores[score] = node;
							}

							// no suitable node found
							if (scores.Keys.Count == 0)
								continue;

							// Changing the layers list during the foreach would break the
							// enumeration. After one layer is split the loop breaks, and the outer
							// loop rescans from the first layer. It stops after a full scan that
							// moves nothing.
							stable = true;

							Layer currentLayer = null;
							var layerIndex = layers.IndexOf(layer);
							if (layerIndex == layers.Count - 1)
							{
								currentLayer = new Layer();
								layers.Add(currentLayer);
							}
							else
								currentLayer = layers[layerIndex + 1];

							while (layer.Count > avgNodesPerLayer)
							{
								if (scores.Keys.Count == 0)
									break;

								// Takes the highest-scoring candidate first. Nodes move to the
								// next layer until this layer is within the cap or the candidates
								// run out.
								var node = scores.GetByIndex(scores.Count - 1) as NodeLayout;
								scores.RemoveAt(scores.Count - 1);

								currentLayer.Add(node);
								layer.Remove(node);

								(node.tag as NodeLayerData)._Layer++;
							}
						}

						if (stable)
							break;
					}
				}
			}

			// A node with an int Layer trait is moved to that layer. Negative values count from
			// the end: with 6 layers, -1 means 5 and -2 means 4. Values below 0 or past the last
			// layer are clamped.
			if (settings.EnableCustomLayers)
			{
				// find nodes with Layer trait
				foreach (var node in layoutGraph.Nodes)
				{
					var hasLayer = false;
					var layerValue = 0;
					if (node.Node.Traits.Contains(LayeredLayoutTraits.Layer) &&
						node.Node.Traits[LayeredLayoutTraits.Layer] is int)
					{
						hasLayer = true;
						layerValue = (int)node.Node.Traits[LayeredLayoutTraits.Layer];
					}

					if (hasLayer)
					{
						var info = node.tag as NodeLayerData;
						var oldLayer = layers[info._Layer];
						if (oldLayer != null)
						{
							oldLayer.Remove(node);
						}

						if (layerValue < 0)
						{
							layerValue = layers.Count + layerValue;
							if (layerValue < 0)
								layerValue = 0;
						}
						else if (layerValue > layers.Count - 1)
							layerValue = layers.Count - 1;

						layers[layerValue].Add(node);
						info._Layer = layerValue;
					}
				}
			}

			// While any layer holds a link between two of its own nodes, the link targets in that
			// layer are moved to the next layer, which is created if needed. The scan then
			// restarts from the first layer. A target moves only while its layer still has more
			// than one node.
			bool layerHasMultiParents = true;
			while (layerHasMultiParents)
			{
				layerHasMultiParents = false;

				int layerId = 0;

				var targetNodes = new List<NodeLayout>();

				foreach (var layer in layers)
				{
					targetNodes.Clear();

					// find links between nodes of the same layer
					foreach (var node in layer)
					{
						foreach (var link in node.OutLinks)
						{
							if ((link.Destination.tag as NodeLayerData)._Layer == layerId)
							{
								if (!targetNodes.Contains(link.Destination))
									targetNodes.Add(link.Destination);

								layerHasMultiParents = true;
							}
						}
					}

					if (layerHasMultiParents)
					{
						var sourceLayer = layers[layerId];
						Layer targetLayer = null;

						// add a layer below
						if (layerId == layers.Count - 1)
						{
							targetLayer = new Layer();
							layers.Add(targetLayer);
						}
						else
						{
							targetLayer = layers[layerId + 1];
						}

						foreach (var targetNode in targetNodes)
						{
							if (sourceLayer.Count > 1)
							{
								targetLayer.Add(targetNode);
								sourceLayer.Remove(targetNode);
								(targetNode.tag as NodeLayerData)._Layer++;
							}
						}

						break;
					}

					layerId++;
				}
			}
		}

		// arrange the layers so that nodes spanning several layers push their successors down
		if (settings.SpanLargeNodes)
		{
			var iterationCount = 0;
			var unstable = true;

			// Each child is pushed to at least its parent's layer plus the parent's span. A node
			// in layer 2 spanning 3 layers pushes its children to layer 5 or later. Passes repeat
			// until nothing changes or one pass per node has run.
			while (unstable && iterationCount < layoutGraph.Nodes.Count)
			{
				iterationCount++;

				unstable = false;
				foreach (var node in layoutGraph.Nodes)
				{
					var info = node.tag as NodeLayerData;
					var layerSpan = getLayerSpan(node);

					if (info._Layer != -1)
					{
						foreach (var link in node.OutLinks)
						{
							var childInfo = link.Destination.tag as NodeLayerData;

							if (childInfo._Layer != -1 && childInfo._Layer < info._Layer + layerSpan)
							{
								childInfo._Layer = info._Layer + layerSpan;
								unstable = true;
							}
						}
					}
				}
			}

			// Layers between a spanning node and its children may end up empty after the push.
			var maxLayer = 0;
			foreach (var node in layoutGraph.Nodes)
			{
				var info = node.tag as NodeLayerData;
				if (info._Layer > maxLayer)
					maxLayer = info._Layer;
			}

			// Layers are rebuilt from _Layer in layoutGraph.Nodes order, dropping the earlier
			// in-layer order. Nodes with layer −1 are left out. ArrangeWithProgress renumbers _GridPosition
			// afterwards.
			this.layers = new List<Layer>();

			for (int i = 0; i <= maxLayer; i++)
				this.layers.Add(new Layer());

			foreach (var node in layoutGraph.Nodes)
			{
				var info = node.tag as NodeLayerData;
				if (info._Layer != -1)
					this.layers[info._Layer].Add(node);
			}
		}

		return true;
	}

	/// <summary>
	/// Ascending _GridPosition. List.Sort is not stable, so nodes with equal _GridPosition may come out in either
	/// order.
	/// </summary>
	private static int offsetSort(NodeLayout a, NodeLayout b)
	{
		var aInfo = a.tag as NodeLayerData;
		var bInfo = b.tag as NodeLayerData;

		if (aInfo._GridPosition < bInfo._GridPosition)
			return -1;
		else if (aInfo._GridPosition > bInfo._GridPosition)
			return 1;

		return 0;
	}

	/// <summary>
	/// Stores the gap that follows node in its layer. Later getDistance calls across that slot use
	/// the stored value.
	/// </summary>
	private void setLayerPosition(NodeLayout node, NodeLayout neighbour, double distance)
	{
		var row = LayerInfo(node)._Layer;
		var pos = LayerInfo(node)._IndexInLayer;

		layerSizes[row][pos] = distance;
	}

	/// <summary>
	/// Minimal distance between two nodes of the same layer, in either order, as the sum of the
	/// gaps between their indexes. Gaps 50, 60 and 70 give 110 between indexes 0 and 2. Only node's
	/// layer row is read.
	/// </summary>
	private double getDistance(NodeLayout node, NodeLayout other)
	{
		var row = LayerInfo(node)._Layer;
		var pos1 = LayerInfo(node)._IndexInLayer;
		var pos2 = LayerInfo(other)._IndexInLayer;

		double result = 0;
		for (int i = Math.Min(pos1, pos2); i < Math.Max(pos1, pos2); i++)
			result += layerSizes[row][i];

		return result;
	}

	private List<List<NodeLayout>> getForwardBlocks()
	{
		return buildBlocks(ref layerMap, 1);
	}

	private List<List<NodeLayout>> getBackwardBlocks()
	{
		return buildBlocks(ref reverseLayerMap, -1);
	}

	/// <summary>
	/// Gives each node a block index. Layers are scanned from first to last, each one left to right
	/// for direction 1 or right to left for -1. A new node takes the current index, which starts as
	/// the layer's own index. A chain node or piece puts its related nodes into the same block.
	/// When the scan meets a node that already has an index, later nodes in that layer join that
	/// block. The result is indexed by block number and is null where a block is empty.
	/// </summary>
	private List<List<NodeLayout>> buildBlocks(ref Dictionary<NodeLayout, int> blockLayers, int direction)
	{
		blockLayers = new Dictionary<NodeLayout, int>();

		for (int i = 0; i < layers.Count; i++)
		{
			var current = i;
			var layer = layers[i];

			for (int j = direction == 1 ? 0 : layer.Count - 1; 0 <= j && j < layer.Count; j += direction)
			{
				var node = layer[j];
				if (!blockLayers.ContainsKey(node))
				{
					blockLayers[node] = current;

					// the nodes of a subdivided link belong to the same block
					if (isSubdivision(node))
					{
						foreach (var related in getRelatedNodes2(node))
							blockLayers[related] = current;
					}
				}
				else
				{
					current = blockLayers[node];
				}
			}
		}

		var blocks = new List<List<NodeLayout>>();
		for (int i = 0; i < layers.Count; i++)
			blocks.Add(null);

		foreach (var item in blockLayers)
		{
			if (blocks[item.Value] == null)
				blocks[item.Value] = new List<NodeLayout>();

			blocks[item.Value].Add(item.Key);
		}

		return blocks;
	}

	/// <summary>
	/// Visits the blocks in index order. Unplaced nodes are placed by BarycenterDfs, and then the
	/// whole block is shifted.
	/// </summary>
	private Dictionary<NodeLayout, double> BarycenterTraverse(List<List<NodeLayout>> BarycenterNodes)
	{
		var nodesPosition = new Dictionary<NodeLayout, double>();

		// traverse the blocks in order and place each one after the nodes preceding it
		for (int pivotLayer = 0; pivotLayer < BarycenterNodes.Count; pivotLayer++)
		{
			var layer = BarycenterNodes[pivotLayer];
			if (layer == null)
				continue;

			for (int i = 0; i < layer.Count; i++)
			{
				var node = layer[i];
				if (!nodesPosition.ContainsKey(node))
				{
					BarycenterDfs(node, nodesPosition, pivotLayer);
				}
			}

			// find the largest shift that keeps the block apart from the nodes following it
			var maxRight = double.PositiveInfinity;

			// The shift is the least room, over the block, between a node and its right neighbour
			// from another block. A negative value moves the block left.
			foreach (var node in layer)
			{
				var next = getNextInLayer(node);
				if (next != null && this.layerMap.ContainsKey(next) && this.layerMap[next] != pivotLayer &&
					nodesPosition.ContainsKey(next) && nodesPosition.ContainsKey(node))
				{
					maxRight = Math.Min(maxRight, nodesPosition[next] - nodesPosition[node] - getDistance(node, next));
				}
			}

			// With no such neighbour, the block moves by the median of its offsets to linked nodes
			// in earlier blocks. Offsets -10, 4 and 20 give 4, offsets -10 and 4 give -3, and no
			// offsets give 0.
			if (double.IsPositiveInfinity(maxRight))
			{
				// use the median offset to the neighbours in the preceding blocks
				var diffs = new List<double>();

				foreach (var node in layer)
				{
					var toproccess = new List<NodeLayout>();

					if (previousLayerNeighbours.ContainsKey(node))
					{
						toproccess.AddRange(previousLayerNeighbours[node]);
					}

					if (nextLayerNeighbours.ContainsKey(node))
					{
						toproccess.AddRange(nextLayerNeighbours[node]);
					}

					foreach (var c in toproccess)
					{
						if (this.layerMap.ContainsKey(c) && this.layerMap[c] < pivotLayer &&
							nodesPosition.ContainsKey(c) && nodesPosition.ContainsKey(node))
							diffs.Add(nodesPosition[c] - nodesPosition[node]);
					}
				}

				diffs.Sort();

				if (diffs.Count == 0)
				{
					maxRight = 0;
				}
				else if (diffs.Count % 2 == 1)
				{
					maxRight = diffs[diffs.Count / 2];
				}
				else
				{
					maxRight = (diffs[diffs.Count / 2 - 1] + diffs[diffs.Count / 2]) / 2;
				}
			}

			foreach (var node in layer)
			{
				if (nodesPosition.ContainsKey(node))
					nodesPosition[node] += maxRight;
			}
		}

		return nodesPosition;
	}

	/// <summary>
	/// Mirror of BarycenterTraverse. Nodes are placed from the right by BarycenterDfs2, and each
	/// block is shifted by the largest amount it needs to clear its left neighbours from other
	/// blocks, or by the same median fallback.
	/// </summary>
	private Dictionary<NodeLayout, double> BarycenterTraverseReverse(List<List<NodeLayout>> BarycenterNodes)
	{
		var nodesPosition = new Dictionary<NodeLayout, double>();

		// traverse the blocks in reverse node order and place each one before the nodes following it
		for (int pivotLayer = 0; pivotLayer < BarycenterNodes.Count; pivotLayer++)
		{
			var layer = BarycenterNodes[pivotLayer];
			if (layer == null)
				continue;

			for (int i = 0; i < layer.Count; i++)
			{
				var node = layer[i];
				if (!nodesPosition.ContainsKey(node))
				{
					BarycenterDfs2(node, nodesPosition, pivotLayer);
				}
			}

			// find the smallest shift that keeps the block apart from the nodes preceding it
			var maxMax = double.NegativeInfinity;

			foreach (var node in layer)
			{
				var previous = getPreviousInLayer(node);
				if (previous != null && this.reverseLayerMap.ContainsKey(previous) && this.reverseLayerMap[previous] != pivotLayer &&
					nodesPosition.ContainsKey(previous) && nodesPosition.ContainsKey(node))
				{
					maxMax = Math.Max(maxMax, nodesPosition[previous] - nodesPosition[node] + getDistance(previous, node));
				}
			}

			if (double.IsNegativeInfinity(maxMax))
			{
				var diffs = new List<double>();

				foreach (var node in layer)
				{
					var toproccess = new List<NodeLayout>();

					if (previousLayerNeighbours.ContainsKey(node))
					{
						toproccess.AddRange(previousLayerNeighbours[node]);
					}

					if (nextLayerNeighbours.ContainsKey(node))
					{
						toproccess.AddRange(nextLayerNeighbours[node]);
					}

					foreach (var c in toproccess)
					{
						if (this.reverseLayerMap.ContainsKey(c) && this.reverseLayerMap[c] < pivotLayer &&
							nodesPosition.ContainsKey(node) && nodesPosition.ContainsKey(c))
							diffs.Add(nodesPosition[c] - nodesPosition[node]);
					}
				}

				diffs.Sort();

				if (diffs.Count == 0)
				{
					maxMax = 0;
				}
				else if (diffs.Count % 2 == 1)
				{
					maxMax = diffs[diffs.Count / 2];
				}
				else
				{
					maxMax = (diffs[diffs.Count / 2 - 1] + diffs[diffs.Count / 2]) / 2;
				}
			}

			foreach (var node in layer)
			{
				if (nodesPosition.ContainsKey(node))
					nodesPosition[node] += maxMax;
			}
		}

		return nodesPosition;
	}

	/// <summary>
	/// Places the nodes so that long links run as straight as possible.
	/// </summary>
	private void straightenLongLinks()
	{
		// order nodes in layers according to their x order
		foreach (var layer in layers)
			layer.Sort(offsetSort);

		// compute the minimal spacing between adjacent nodes
		layerSizes = new double[layers.Count][];
		// Minimal gap between neighbours: NodeDistance plus half of each node's size across the
		// layer. NodeDistance 40 with widths 60 and 100 gives 120. _IndexInLayer is set here to
		// the list index, which every index-based lookup below depends on.
		for (int i = 0; i < layers.Count; i++)
		{
			var layer = layers[i];
			layerSizes[i] = new double[layer.Count];

			for (int j = 0; j < layer.Count; j++)
			{
				var node = layer[j];
				LayerInfo(node)._IndexInLayer = j;
				layerSizes[i][j] = settings.NodeDistance;

				if (j < layer.Count - 1)
				{
					if (settings.Orientation == Orientation2.Vertical)
						layerSizes[i][j] += (node.Bounds.Width + layer[j + 1].Bounds.Width) / 2;
					else
						layerSizes[i][j] += (node.Bounds.Height + layer[j + 1].Bounds.Height) / 2;
				}
			}
		}

		nextLayerNeighbours = new Dictionary<NodeLayout, List<NodeLayout>>();
		previousLayerNeighbours = new Dictionary<NodeLayout, List<NodeLayout>>();

		foreach (var node in layoutGraph.Nodes)
		{
			nextLayerNeighbours[node] = new List<NodeLayout>();
			previousLayerNeighbours[node] = new List<NodeLayout>();
		}

		// Links between nodes of the same layer make the origin the upper end.
		foreach (var link in layoutGraph.Links)
		{
			var originInfo = link.Origin.tag as NodeLayerData;
			var destinationInfo = link.Destination.tag as NodeLayerData;

			NodeLayout lower, upper;
			if (originInfo._Layer > destinationInfo._Layer)
			{
				lower = link.Origin;
				upper = link.Destination;
			}
			else
			{
				upper = link.Origin;
				lower = link.Destination;
			}

			nextLayerNeighbours[upper].Add(lower);
			previousLayerNeighbours[lower].Add(upper);
		}

		// Sorted by _GridPosition, so index 0 is the leftmost neighbour, which neighbourOnLayer and the
		// swap below use.
		foreach (var list in nextLayerNeighbours.Values)
			list.Sort(offsetSort);

		foreach (var list in previousLayerNeighbours.Values)
			list.Sort(offsetSort);

		// swap subdivision nodes whose long links cross each other
		for (int i = 0; i < layers.Count - 1; i++)
		{
			var layer = layers[i];
			for (int j = 0; j < layer.Count - 1; j++)
			{
				var node = layer[j];
				// Two bends whose first lower neighbours are bends in reversed order mean two long
				// links cross. Swapping the lower bends' _GridPosition and list positions uncrosses them.
				if (LayerInfo(node)._Dummy && nextLayerNeighbours.ContainsKey(node) && nextLayerNeighbours[node].Count != 0)
				{
					var below = nextLayerNeighbours[node][0];
					var belowInfo = LayerInfo(below);
					if (belowInfo._Dummy)
					{
						// Each later bend in the layer is checked in turn, so one bend may take
						// part in several swaps.
						for (int k = j + 1; k < layer.Count; k++)
						{
							var other = layer[k];
							if (LayerInfo(other)._Dummy && nextLayerNeighbours.ContainsKey(other) && nextLayerNeighbours[other].Count != 0)
							{
								var otherBelow = nextLayerNeighbours[other][0];
								var otherInfo = LayerInfo(otherBelow);
								if (otherInfo._Dummy && belowInfo._GridPosition > otherInfo._GridPosition)
								{
									var x = belowInfo._GridPosition;
									belowInfo._GridPosition = otherInfo._GridPosition;
									otherInfo._GridPosition = x;

									var index1 = LayerInfo(below)._IndexInLayer;
									var index2 = LayerInfo(otherBelow)._IndexInLayer;
									layers[i + 1][index1] = otherBelow;
									layers[i + 1][index2] = below;
									LayerInfo(below)._IndexInLayer = index2;
									LayerInfo(otherBelow)._IndexInLayer = index1;
								}
							}
						}
					}
				}
			}
		}

		// place the blocks in both directions and average the results
		var forwardBlocks = getForwardBlocks();
		var backwardBlocks = getBackwardBlocks();

		var traversed1 = BarycenterTraverse(forwardBlocks);
		var traversed2 = BarycenterTraverseReverse(backwardBlocks);

		var aux = new Dictionary<NodeLayout, double>();
		foreach (var node in layoutGraph.Nodes)
		{
			aux[node] = (traversed1[node] + traversed2[node]) / 2;
		}

		// Chain nodes that are not adjacent in a layer are checked in pairs. The left one is
		// marked true when the two sit exactly at their minimal distance. Every entry in
		// diffConflictMap starts at 0, so no segment matches a sweep direction until markSegments
		// sets it.
		var diffConflictMap = new Dictionary<NodeLayout, int>();
		var diffConflictsBlocked = new Dictionary<NodeLayout, bool>();

		// detect conflicts
		foreach (var layer in layers)
		{
			var start = -1;

			for (int i = 0; i < layer.Count; i++)
			{
				var node = layer[i];
				diffConflictMap[node] = 0;
				diffConflictsBlocked[node] = false;

				if (isSubdivision(node))
				{
					if (start == -1)
					{
						start = i;
					}
					else if (start == i - 1)
					{
						// immediately to the right of another node
						start = i;
					}
					else
					{
						var startNode = layer[start];
						diffConflictMap[startNode] = 0;
						if (aux[node] - aux[startNode] == getDistance(startNode, node))
						{
							diffConflictsBlocked[startNode] = true;
						}
						else
						{
							diffConflictsBlocked[startNode] = false;
						}

						start = i;
					}
				}
			}
		}

		// Sweep layers in two directions: 1 - from first to last layer ; -1 - from last to first layer.
		var directions = new[] { 1, -1 };
		// Each layer is rebuilt from segments split at its chain nodes. The part before the first
		// chain node and the part after the last one are always recomputed. A part between two
		// chain nodes is recomputed only when markSegments has tagged its left chain node with the
		// current direction.
		foreach (var direction in directions)
		{
			var row = direction == 1 ? 0 : layers.Count - 1;

			for (int layerIndex = row; layerIndex >= 0 && layerIndex < layers.Count; layerIndex += direction)
			{
				var layer = layers[layerIndex];

				// the nodes before the first subdivision form the first segment
				var firstIndex = FindSegment(layer);
				NodeLayout first = null;
				List<NodeLayout> firstSegment = null;
				if (firstIndex != -1)
				{
					first = layer[firstIndex];
					firstSegment = new List<NodeLayout>();
					for (int i = 0; i < firstIndex; i++)
						firstSegment.Add(layer[i]);
				}
				else
				{
					// A layer without chain nodes forms one segment and is placed with no bounds
					// on either side.
					firstSegment = layer;
				}

				if (firstSegment.Count > 0)
				{
					computePositionAt(aux, null, first, direction, firstSegment);

					// The resulting gaps are written back into layerSizes, so later getDistance
					// calls measure the actual spacing, not the minimal one.
					for (int i = 0; i < firstSegment.Count - 1; i++)
						setLayerPosition(firstSegment[i], firstSegment[i + 1], aux[firstSegment[i + 1]] - aux[firstSegment[i]]);

					if (first != null)
						setLayerPosition(firstSegment[firstSegment.Count - 1], first, aux[first] - aux[firstSegment[firstSegment.Count - 1]]);
				}

				while (first != null)
				{
					// No more chain nodes: the tail of the layer is placed with first as its left
					// bound.
					var second = nextSubdivision(layer, first);
					if (second == null)
					{
						// set the rest of the nodes in the row
						var startIndex = LayerInfo(first)._IndexInLayer;
						firstSegment = new List<NodeLayout>();

						for (int i = startIndex + 1; i < layer.Count; i++)
							firstSegment.Add(layer[i]);

						if (firstSegment.Count > 0)
						{
							computePositionAt(aux, first, null, direction, firstSegment);

							for (int i = 0; i < firstSegment.Count - 1; i++)
								setLayerPosition(firstSegment[i], firstSegment[i + 1], aux[firstSegment[i + 1]] - aux[firstSegment[i]]);

							setLayerPosition(first, firstSegment[0], aux[firstSegment[0]] - aux[first]);
						}
					}
					else if (diffConflictMap[first] == direction)
					{
						// the following segment is free from conflicts

						// update the layer positions
						var startIndex = LayerInfo(first)._IndexInLayer;
						var stopIndex = LayerInfo(second)._IndexInLayer;
						firstSegment = new List<NodeLayout>();

						for (int i = startIndex + 1; i < stopIndex; i++)
							firstSegment.Add(layer[i]);

						if (firstSegment.Count > 0)
						{
							computePositionAt(aux, first, second, direction, firstSegment);
						}

						// The left chain node is set true, which markSegments reads when it
						// decides whether the segment across from it may move.
						diffConflictsBlocked[first] = true;
					}

					// move to next
					first = second;
				}

				// Tags the segments of the next layer in this sweep direction for the next step.
				markSegments(layerIndex, direction, diffConflictMap, diffConflictsBlocked);
			}
		}

		{
			// compute the distances between the layers
			double distance;
			// The layer coordinate starts at the margin. Each layer is centred in a band as deep
			// as its deepest node, and the next band starts LayerDistance further on. For example,
			// margin 20, LayerDistance 50 and band depths 40 and 80 put the second band at 110. A
			// node 30 deep in the first band sits at 25.
			if (settings.Orientation == Orientation2.Vertical)
				distance = settings.Margins.Height;
			else
				distance = settings.Margins.Width;

			// Direction.Straight fills from the first layer. Otherwise the last layer gets the
			// first band.
			var i = settings.Direction == Direction.Straight ? 0 : (layers.Count - 1);
			while (settings.Direction == Direction.Straight ? (i < layers.Count) : (i >= 0))
			{
				var layer = layers[i];

				// find the maximal node height in the layer
				var maximalHeight = double.MinValue;

				for (int j = 0; j < layer.Count; j++)
				{
					var node = layer[j];
					if (settings.Orientation == Orientation2.Vertical)
						maximalHeight = Math.Max(maximalHeight, node.Bounds.Height);
					else
						maximalHeight = Math.Max(maximalHeight, node.Bounds.Width);
				}

				for (int j = 0; j < layer.Count; j++)
				{
					var node = layer[j];
					var y = aux[node];
					var bounds = node.Bounds;

					// aux holds the centre across the layer, so half the node's size is
					// subtracted.
					bounds.Location = settings.Orientation == Orientation2.Vertical ?
						new Point(y - bounds.Width / 2, distance + (maximalHeight / 2 - bounds.Height / 2)) :
						new Point(distance + (maximalHeight / 2 - bounds.Width / 2), y - bounds.Height / 2);

					node.Bounds = bounds;
				}

				distance += settings.LayerDistance + maximalHeight;

				i += settings.Direction == Direction.Straight ? 1 : (-1);
			}
		}
	}

	/// <summary>
	/// Looks at the layer after layerIndex in the sweep direction. It takes successive chain nodes
	/// there whose first neighbour in layerIndex is also a chain node. The span between two of them
	/// is tagged with the direction when the earlier aligned node, and every chain node between the
	/// two aligned nodes, is marked true in conflictsBlocked. The tag goes to the earlier chain
	/// node and to every chain node strictly between the two.
	/// </summary>
	private void markSegments(int layerIndex, int direction, Dictionary<NodeLayout, int> conflictMap, Dictionary<NodeLayout, bool> conflictsBlocked)
	{
		if (layerIndex + direction < 0 || layerIndex + direction >= layers.Count)
			return;

		NodeLayout previous = null;
		NodeLayout previousAligned = null;
		var nextLayer = layers[layerIndex + direction];

		foreach (var node in nextLayer)
		{
			if (isSubdivision(node))
			{
				var aligned = neighbourOnLayer(node, layerIndex);
				if (isSubdivision(aligned))
				{
					if (previous != null)
					{
						// the segment is free if all subdivisions between the aligned nodes are free
						var free = conflictsBlocked[previousAligned];
						var layer = layers[layerIndex];
						var from = LayerInfo(previousAligned)._IndexInLayer;
						var to = LayerInfo(aligned)._IndexInLayer;

						for (int k = from + 1; k < to; k++)
						{
							if (isSubdivision(layer[k]))
								free = free && conflictsBlocked[layer[k]];
						}

						if (free)
						{
							conflictMap[previous] = direction;

							var start = LayerInfo(previous)._IndexInLayer;
							var end = LayerInfo(node)._IndexInLayer;
							for (int k = start + 1; k < end; k++)
							{
								if (isSubdivision(nextLayer[k]))
									conflictMap[nextLayer[k]] = direction;
							}
						}
					}

					previous = node;
					previousAligned = aligned;
				}
			}
		}
	}

	/// <summary>
	/// The leftmost neighbour, first among previous-layer neighbours and then among next-layer
	/// ones, and only if it lies in layerIndex. Otherwise the result is null, which isSubdivision
	/// treats as false.
	/// </summary>
	private NodeLayout neighbourOnLayer(NodeLayout node, int layerIndex)
	{
		var neighbour = previousLayerNeighbours.ContainsKey(node) && previousLayerNeighbours[node].Count > 0 ?
			previousLayerNeighbours[node][0] : null;
		if (neighbour != null && LayerInfo(neighbour)._Layer == layerIndex)
			return neighbour;

		neighbour = nextLayerNeighbours.ContainsKey(node) && nextLayerNeighbours[node].Count > 0 ?
			nextLayerNeighbours[node][0] : null;
		if (neighbour != null && LayerInfo(neighbour)._Layer == layerIndex)
			return neighbour;

		return null;
	}

	/// <summary>
	/// The next chain node to the right of node, found by _IndexInLayer, or null.
	/// </summary>
	private NodeLayout nextSubdivision(List<NodeLayout> layer, NodeLayout node)
	{
		for (int i = LayerInfo(node)._IndexInLayer + 1; i < layer.Count; i++)
		{
			if (isSubdivision(layer[i]))
				return layer[i];
		}

		return null;
	}

	/// <summary>
	/// Divide and conquer. A lone node is placed by N1. A longer run is split in halves, each half
	/// is placed recursively with the same outer bounds, and N2 then settles the overlap where the
	/// halves meet. Five nodes split into 2 and 3. An empty run is left alone.
	/// </summary>
	private void computePositionAt(Dictionary<NodeLayout, double> aux, NodeLayout node, NodeLayout neighbour, int direction, List<NodeLayout> layer)
	{
		// segment - a set of consecutive nodes in the pivot layer having no conflicts with the outgoing links

		if (layer.Count == 1)
		{
			// for segment made of one node, place it in a position as close as possible to its neighbours
			N1(aux, node, neighbour, direction, layer[0]);
		}

		if (layer.Count > 1)
		{
			var length = layer.Count;
			var middle = length / 2;

			// first half
			computePositionAt(aux, node, neighbour, direction, layer.GetRange(0, middle));

			// second half
			computePositionAt(aux, node, neighbour, direction, layer.GetRange(middle, length - middle));

			// conflicts are corrected
			N2(aux, node, neighbour, direction, layer);
		}
	}

	/// <summary>
	/// Uses the neighbours on the side the sweep comes from: the previous layer for direction 1 and
	/// the next layer for -1. The lists are sorted by _GridPosition, so the median is taken by
	/// order. Neighbours at 10, 50 and 90 give 50, and neighbours at 10 and 50 give 30. The result
	/// is then kept at least one gap right of left and one gap left of right. The right bound is
	/// applied last, so it wins when both bounds apply. A node without neighbours keeps its
	/// position.
	/// </summary>
	private void N1(Dictionary<NodeLayout, double> aux, NodeLayout left, NodeLayout right, int direction, NodeLayout pivot)
	{
		// compute a node's position as the median of its neighbours,
		// kept within the bounds set by the left and right nodes
		List<NodeLayout> neighbours = direction == -1 ? nextLayerNeighbours[pivot] : previousLayerNeighbours[pivot];

		int count = neighbours.Count;
		if (count > 0)
		{
			if (count % 2 == 1)
			{
				var newX = count / 2;
				aux[pivot] = aux[neighbours[newX]];
			}
			else
			{
				aux[pivot] = (aux[neighbours[count / 2 - 1]] + aux[neighbours[count / 2]]) / 2;
			}

			if (left != null)
				aux[pivot] = (double)Math.Max(aux[pivot], aux[left] + getDistance(left, pivot));

			if (right != null)
				aux[pivot] = (double)Math.Min(aux[pivot], aux[right] - getDistance(pivot, right));
		}
	}

	/// <summary>
	/// Fixes an overlap between segment[middle - 1] and segment[middle] by moving one of them, and
	/// then the rest of its half with it. Candidate targets are collected for each side, and the
	/// side with the smaller weight so far gives way, ties going right.
	/// </summary>
	private void N2(Dictionary<NodeLayout, double> aux, NodeLayout left, NodeLayout right, int direction, List<NodeLayout> segment)
	{
		// modify the position of the segment in order to correct conflicts,
		// assuming that there are no conflicts within the segment

		var length = segment.Count;
		var middle = length / 2;

		// candidate positions for the left half
		var w1sim = new List<KeyValuePair<double, int>>();

		// Each node of the left half offers its own position, shifted by its distance to
		// segment[middle - 1]. Its weight counts neighbours at or right of it minus those left of
		// it. Each neighbour to its left adds a candidate of weight 2 at that neighbour's
		// position, shifted the same way.
		for (int i = 0; i < middle; i++)
		{
			var count = 0;
			var neighbours = direction == -1 ? nextLayerNeighbours[segment[i]] : previousLayerNeighbours[segment[i]];

			foreach (var neighbour in neighbours)
			{
				if (aux[neighbour] >= aux[segment[i]])
					count++;
				else
				{
					count--;
					w1sim.Add(new KeyValuePair<double, int>(aux[neighbour] + getDistance(segment[i], segment[middle - 1]), 2));
				}
			}

			w1sim.Add(new KeyValuePair<double, int>(
				aux[segment[i]] + getDistance(segment[i], segment[middle - 1]),
				count));
		}

		// The left bound becomes a candidate with the largest possible weight.
		if (left != null)
			w1sim.Add(new KeyValuePair<double, int>(aux[left] + getDistance(left, segment[middle - 1]), int.MaxValue));

		// Sorted from largest coordinate down, so the nearest moves to the left are tried first.
		w1sim.Sort(CompLeft);

		// candidate positions for the right half
		var wr1 = new List<KeyValuePair<double, int>>();

		// Mirror for the right half, measured against segment[middle]. Candidates are sorted
		// ascending, so the nearest moves to the right come first.
		for (int i = middle; i < length; i++)
		{
			var count = 0;
			var neighbours = direction == -1 ? nextLayerNeighbours[segment[i]] : previousLayerNeighbours[segment[i]];

			foreach (var neighbour in neighbours)
			{
				if (aux[neighbour] <= aux[segment[i]])
					count++;
				else
				{
					count--;
					wr1.Add(new KeyValuePair<double, int>(aux[neighbour] - getDistance(segment[i], segment[middle]), 2));
				}
			}

			wr1.Add(new KeyValuePair<double, int>(aux[segment[i]] - getDistance(segment[i], segment[middle]), count));
		}

		if (right != null)
			wr1.Add(new KeyValuePair<double, int>(aux[right] - getDistance(right, segment[middle]), int.MaxValue));

		wr1.Sort(CompRight);

		var delta_left = 0;
		var delta_right = 0;

		// The minimal gap the two middle nodes must keep.
		var last_left = getDistance(segment[middle - 1], segment[middle]);

		// adjust the layout
		while (aux[segment[middle]] - aux[segment[middle - 1]] < last_left)
		{
			// Both weights start at 0, so the right side gives way first. A node is moved to a
			// candidate but never beyond the point where the gap is just restored. When a side
			// runs out of candidates, its node is placed exactly one gap away and the loop ends.
			if (delta_left < delta_right)
			{
				if (w1sim.Count == 0)
				{
					// no position within constraints has been found
					// place the node immediately next to its neighbour
					aux[segment[middle - 1]] = aux[segment[middle]] - last_left;
					break;
				}

				var pair = w1sim[0];
				w1sim.RemoveAt(0);
				delta_left += pair.Value;

				aux[segment[middle - 1]] = pair.Key;

				// enforce distance
				aux[segment[middle - 1]] = Math.Max(aux[segment[middle - 1]], aux[segment[middle]] - last_left);
			}
			else
			{
				if (wr1.Count == 0)
				{
					// no position within constraints has been found
					// place the node immediately next to its neighbour
					aux[segment[middle]] = aux[segment[middle - 1]] + last_left;
					break;
				}

				var pair = wr1[0];
				wr1.RemoveAt(0);

				delta_right += pair.Value;

				aux[segment[middle]] = pair.Key;

				// enforce distance
				aux[segment[middle]] = Math.Min(aux[segment[middle]], aux[segment[middle - 1]] + last_left);
			}
		}

		// if there are more nodes in the left and right, set their positions too
		for (int i = middle - 2; i >= 0; i--)
			aux[segment[i]] = Math.Min(aux[segment[i]], aux[segment[middle - 1]] - getDistance(segment[i], segment[middle - 1]));

		// Right-half nodes are pushed right only as far as their gap to segment[middle] requires.
		// The loop above does the same leftwards for the left half.
		for (int i = middle + 1; i < length; i++)
			aux[segment[i]] = Math.Max(aux[segment[i]], aux[segment[middle]] + getDistance(segment[i], segment[middle]));
	}

	/// <summary>
	/// Compares the elements of two right-side candidate lists by the assigned coordinate
	/// in increasing order.
	/// </summary>
	private int CompRight(KeyValuePair<double, int> x, KeyValuePair<double, int> y)
	{
		if (x.Key < y.Key)
			return -1;
		else if (x.Key > y.Key)
			return 1;

		return 0;
	}

	/// <summary>
	/// Compares the elements of two left-side candidate lists by the assigned coordinate
	/// in decreasing order.
	/// </summary>
	private int CompLeft(KeyValuePair<double, int> x, KeyValuePair<double, int> y)
	{
		if (x.Key < y.Key)
			return 1;
		else if (x.Key > y.Key)
			return -1;

		return 0;
	}

	/// <summary>
	/// Index of the first chain node in the layer, or -1 if it has none.
	/// </summary>
	private int FindSegment(List<NodeLayout> layer)
	{
		var i = 0;
		foreach (var node in layer)
		{
			if (LayerInfo(node)._Dummy)
				return i;
			i++;
		}

		return -1;
	}

	/// <summary>
	/// Places a node together with every node related to it, so a whole chain, or a large node and
	/// its pieces, share one coordinate. This is an iterative depth-first search: before a node is
	/// placed, each unplaced left neighbour of a related node is pushed and handled first, unless
	/// that neighbour is already waiting on the stack. The node then goes to the largest of each
	/// placed left neighbour's position plus the gap.
	/// </summary>
	private void BarycenterDfs(NodeLayout a, Dictionary<NodeLayout, double> nodesPosition, int c)
	{
		var stack = new Stack<NodeLayout>();
		var visited = new HashSet<NodeLayout>();

		stack.Push(a);
		visited.Add(a);

		while (stack.Count > 0)
		{
			var node = stack.Peek();
			var pushed = true;

			foreach (var neighbour in getRelatedNodes(node))
			{
				var previous = getPreviousInLayer(neighbour);
				if (previous != null && !nodesPosition.ContainsKey(previous) && !visited.Contains(previous))
				{
					stack.Push(previous);
					visited.Add(previous);
					pushed = false;
					break;
				}
			}

			if (pushed)
			{
				// set the coordinates of the nodes in the block
				stack.Pop();
				visited.Remove(node);

				if (!nodesPosition.ContainsKey(node))
				{
					var neighbourMaxRight = double.NegativeInfinity;

					foreach (var item in getRelatedNodes(node))
					{
						var previous = getPreviousInLayer(item);
						if (previous != null && nodesPosition.ContainsKey(previous))
						{
							neighbourMaxRight = Math.Max(neighbourMaxRight, nodesPosition[previous] + getDistance(previous, item));
						}
					}

					if (double.IsNegativeInfinity(neighbourMaxRight))
					{
						// With no placed left neighbour, the block starts at its order index times
						// one spacing unit. averageNodeHeight is only measured when large nodes
						// are spanned. Otherwise it is still 0 here and the unit is NodeDistance
						// alone, so _GridPosition 3 with NodeDistance 40 gives 120.
						neighbourMaxRight = (node.tag as NodeLayerData)._GridPosition * (settings.NodeDistance + averageNodeHeight);
					}

					foreach (var item in getRelatedNodes(node))
					{
						nodesPosition[item] = neighbourMaxRight;
					}
				}
			}
		}
	}

	/// <summary>
	/// Mirror of BarycenterDfs. Right neighbours are handled first, and the node goes to the
	/// smallest of each placed right neighbour's position minus the gap. It has the same
	/// order-based fallback.
	/// </summary>
	private void BarycenterDfs2(NodeLayout a, Dictionary<NodeLayout, double> nodesPosition, int c)
	{
		var stack = new Stack<NodeLayout>();
		var visited = new HashSet<NodeLayout>();

		stack.Push(a);
		visited.Add(a);

		while (stack.Count > 0)
		{
			var node = stack.Peek();
			var pushed = true;

			foreach (var neighbour in getRelatedNodes(node))
			{
				var next = getNextInLayer(neighbour);
				if (next != null && !nodesPosition.ContainsKey(next) && !visited.Contains(next))
				{
					stack.Push(next);
					visited.Add(next);
					pushed = false;
					break;
				}
			}

			if (pushed)
			{
				// set the coordinates of the nodes in the block
				stack.Pop();
				visited.Remove(node);

				if (!nodesPosition.ContainsKey(node))
				{
					var neighbourMinLeft = double.PositiveInfinity;

					foreach (var item in getRelatedNodes(node))
					{
						var next = getNextInLayer(item);
						if (next != null && nodesPosition.ContainsKey(next))
						{
							neighbourMinLeft = Math.Min(neighbourMinLeft, nodesPosition[next] - getDistance(item, next));
						}
					}

					if (double.IsPositiveInfinity(neighbourMinLeft))
					{
						neighbourMinLeft = (node.tag as NodeLayerData)._GridPosition * (settings.NodeDistance + averageNodeHeight);
					}

					foreach (var item in getRelatedNodes(node))
					{
						nodesPosition[item] = neighbourMinLeft;
					}
				}
			}
		}
	}

	/// <summary>
	/// Relies on _IndexInLayer matching the list index, which straightenLongLinks sets and keeps
	/// in step when it swaps bends.
	/// </summary>
	private NodeLayout getPreviousInLayer(NodeLayout node)
	{
		var layer = this.layers[LayerInfo(node)._Layer];

		var id = LayerInfo(node)._IndexInLayer;
		if (id == 0)
			return null;

		return layer[id - 1];
	}

	/// <summary>
	/// The node after this one in its layer list, or null for the last one.
	/// </summary>
	private NodeLayout getNextInLayer(NodeLayout node)
	{
		var layer = this.layers[LayerInfo(node)._Layer];

		var id = LayerInfo(node)._IndexInLayer;
		if (id == layer.Count - 1)
			return null;

		return layer[id + 1];
	}

	/// <summary>
	/// The chain nodes of the same long link, or a large node with its pieces, or just the node
	/// itself.
	/// </summary>
	private List<NodeLayout> getRelatedNodes(NodeLayout node)
	{
		var retval = getLinkRelatives(node);
		if (retval != null)
			return retval;

		return new List<NodeLayout>() { node };
	}

	/// <summary>
	/// Turns order positions into coordinates without straightening. With IgnoreNodeSize, each unit
	/// of _GridPosition is one NodeDistance: _GridPosition 0, 1.5 and 3 with NodeDistance 40 sit 0, 60 and 120 past
	/// the margin. Otherwise each whole position gets a slot width shared by all layers, so slots
	/// line up across layers.
	/// </summary>
	private void layout()
	{
		double distance;

		if (settings.Orientation == Orientation2.Vertical)
			distance = settings.Margins.Height;
		else
			distance = settings.Margins.Width;

		Hashtable layerWidths = null;
		Hashtable positionSizes = null;

		var minLayer = int.MaxValue;
		var maxLayer = int.MinValue;

		// With node sizes counted, each whole position becomes a slot. A node's overhang beyond
		// its fraction of the slot is recorded as up (into the previous slot) and down (into the
		// next one). Nodes of one layer in the same slot overwrite each other's entries.
		if (!settings.IgnoreNodeSize)
		{
			layerWidths = new Hashtable();

			// calculate layer width and position sizes
			foreach (var layer in layers)
			{
				var upSize = new Hashtable();
				var downSize = new Hashtable();
				var positionSize = new Hashtable();

				foreach (var item in layer)
				{
					var info = item.tag as NodeLayerData;

					var width = settings.Orientation == Orientation2.Vertical ?
						item.Bounds.Width :
						item.Bounds.Height;

					var layer2 = info._GridPosition;
					var position = (int)Math.Floor(layer2);

					if (position < minLayer)
						minLayer = position;

					if (position > maxLayer)
						maxLayer = position;

					// Width 60, NodeDistance 40 and _GridPosition 2.25 give slot 2, up = 30 − 10 = 20 and
					// down = 30 − 30 = 0. Negative values shrink the slot's own share.
					var up = width / 2 - settings.NodeDistance * (layer2 - position);
					var down = width / 2 - settings.NodeDistance * (1 - layer2 + position);

					var slotWidth = settings.NodeDistance;

					if (up < 0)
						slotWidth += up;

					if (down < 0)
						slotWidth += down;

					upSize[position] = up;
					downSize[position] = down;
					positionSize[position] = slotWidth;
				}

				// calculate layer width
				for (int i = minLayer; i <= maxLayer; i++)
				{
					// Slot width is the slot's own share plus what its neighbours overhang into
					// it, plus half a NodeDistance. It is recorded only when it exceeds
					// NodeDistance, keeping the widest value over all layers. minLayer and
					// maxLayer grow as layers are read, so each layer checks every slot seen so
					// far.
					double current = 0;

					if (downSize.ContainsKey(i - 1))
						current = (double)downSize[i - 1];

					double target = 0;

					if (upSize.ContainsKey(i + 1))
						target = (double)upSize[i + 1];

					double width = 0;
					if (positionSize.ContainsKey(i))
						width = (double)positionSize[i];

					width += current + target + settings.NodeDistance / 2;

					if (width > settings.NodeDistance)
					{
						if (!layerWidths.ContainsKey(i))
						{
							layerWidths[i] = width;
						}
						else
						{
							var w = (double)layerWidths[i];
							if (width > w)
								layerWidths[i] = width;
						}
					}
				}
			}

			// Start of each slot as a running sum of widths, with NodeDistance for slots without a
			// recorded width. Widths 40, 70 and 40 give starts 0, 40 and 110.
			positionSizes = new Hashtable();

			// calculate layer positions
			var pos = 0.0;
			for (int i = minLayer; i <= maxLayer; i++)
			{
				positionSizes[i] = pos;

				if (!layerWidths.ContainsKey(i))
				{
					pos += settings.NodeDistance;
				}
				else
				{
					pos += (double)layerWidths[i];
				}
			}
		}

		var direction = settings.Direction == Direction.Straight ? 0 : (layers.Count - 1);
		while (settings.Direction == Direction.Straight ? (direction < layers.Count) : (direction >= 0))
		{
			var layer = layers[direction];

			// find the largest node width in the layer
			var maximalWidth = double.MinValue;

			for (int j = 0; j < layer.Count; j++)
			{
				var node = layer[j];
				if (settings.Orientation == Orientation2.Vertical)
					maximalWidth = Math.Max(maximalWidth, node.Bounds.Height);
				else
					maximalWidth = Math.Max(maximalWidth, node.Bounds.Width);
			}

			// currentStart begins at the margin across the layers, and extent tracks the far edge
			// of the last node placed in this layer.
			var lastPosition = 0.0;
			double currentStart;
			if (settings.Orientation == Orientation2.Vertical)
				currentStart = settings.Margins.Width;
			else
				currentStart = settings.Margins.Height;
			var extent = currentStart;

			for (int j = 0; j < layer.Count; j++)
			{
				var node = layer[j];
				var info = node.tag as NodeLayerData;

				var bounds = node.Bounds;

				if (settings.IgnoreNodeSize)
				{
					var position = info._GridPosition;
					// Position differences are turned into distance: going from _GridPosition 1 to
					// 2.5 advances by 1.5 times NodeDistance.
					currentStart += (position - lastPosition) * settings.NodeDistance;

					if (settings.Orientation == Orientation2.Vertical)
						bounds.Offset(-bounds.Left + currentStart, -bounds.Top + distance + (maximalWidth / 2 - bounds.Height / 2));
					else
						bounds.Offset(-bounds.Left + distance + (maximalWidth / 2 - bounds.Width / 2), -bounds.Top + currentStart);

					lastPosition = position;
				}
				else
				{
					var layerPos = info._GridPosition;
					var floorLayer = (int)Math.Floor(layerPos);
					double width = settings.NodeDistance;

					if (layerWidths.ContainsKey(floorLayer))
						width = (double)layerWidths[floorLayer];

					currentStart = (double)positionSizes[floorLayer];

					if (settings.Orientation == Orientation2.Vertical)
					{
						// The fractional part of _GridPosition places the node inside its slot.
						bounds.X = currentStart - bounds.Width / 2 + width * (layerPos - floorLayer);
						bounds.Y = distance + maximalWidth / 2 - bounds.Height / 2;

						// A node starting within a quarter NodeDistance of the previous node's far
						// edge is moved to half a NodeDistance past it. Extent 200 with
						// NodeDistance 40 turns X 205 into 220. extent starts at the margin, so
						// the first node is checked too.
						if (bounds.X < extent + settings.NodeDistance / 4)
							bounds.X = extent + settings.NodeDistance / 2;

						extent = bounds.Right;
					}
					else
					{
						bounds.X = distance + maximalWidth / 2 - bounds.Width / 2;
						bounds.Y = currentStart - bounds.Height / 2 + width * (layerPos - floorLayer);

						if (bounds.Y < extent + settings.NodeDistance / 4)
							bounds.Y = extent + settings.NodeDistance / 2;

						extent = bounds.Bottom;
					}
				}

				node.Bounds = bounds;
			}

			distance += settings.LayerDistance + maximalWidth;

			direction += settings.Direction == Direction.Straight ? 1 : (-1);
		}
	}

	/// <summary>
	/// Moves nodes towards their alignment targets in half steps over two rounds of upward and
	/// downward sweeps. All positions are then shifted so the smallest _GridPosition is 0; a minimum of −1.5
	/// moves every node right by 1.5.
	/// </summary>
	private void medianheuristic()
	{
		// initialize node weights

		foreach (var layer in layers)
		{
			foreach (var node in layer)
			{
				// Priorities are taken from the link counts left by the last barycenter update.
				var info = node.tag as NodeLayerData;

				info._UPriority = info._ULinkCount;
				info._DPriority = info._DLinkCount;
			}
		}

		// move the nodes towards the median of their neighbours, sweeping the layers in both directions
		for (int i = 0; i < 2; i++)
		{
			// Two rounds, each moving layers from the bottom up and then from the top down.
			for (int n = layers.Count - 1; n >= 1; n--)
			{
				UpdateBarycenters(false, n);
			}

			for (int n = 0; n < layers.Count - 1; n++)
			{
				UpdateBarycenters(true, n);
			}
		}

		var min = double.MaxValue;
		foreach (var layer in layers)
		{
			foreach (var node in layer)
			{
				var info = node.tag as NodeLayerData;
				min = Math.Min(min, info._GridPosition);
			}
		}

		// MoveLeft can push a layer's first node below 0. The shift brings the smallest position
		// back to 0.
		if (min < 0)
		{
			foreach (var layer in layers)
			{
				foreach (var node in layer)
				{
					(node.tag as NodeLayerData)._GridPosition -= min;
				}
			}
		}
	}

	/// <summary>
	/// Works on layer n + 1 when direction is true and on layer n - 1 otherwise. Nodes are visited
	/// in StableNodeComparer order. Each node more than 0.25 away from its alignment target moves
	/// half a step at a time towards it, until it reaches or passes the target or a move is
	/// refused.
	/// </summary>
	private void UpdateBarycenters(bool direction, int n)
	{
		int z;
		Layer layer;

		if (direction == true)
		{
			layer = layers[z = n + 1];
		}
		else
		{
			layer = layers[z = n - 1];
		}

		var sortedLayer = new List<NodeLayout>(layer);

		sortedLayer.Sort(new StableNodeComparer(settings.StableSort));

		foreach (var node in sortedLayer)
		{
			var info = node.tag as NodeLayerData;

			var ux = info._GridPosition;
			// find median
			var medianLayer = GetAlignmentTarget(node);
			// The node's weight, half the sum of its priorities (3 and 1 give 2), decides which
			// neighbours it may push aside.
			var die_ux = (info._UPriority + info._DPriority) / 2;

			if (Math.Abs(ux - medianLayer) < double.Epsilon || Math.Abs(ux - medianLayer) < .25)
			{
			}
			else if (ux < medianLayer)
			{
				while (ux < medianLayer)
				{
					if (!MoveRight(node, layer, die_ux))
						break;

					ux = info._GridPosition;
				}
			}
			else
			{
				while (ux > medianLayer)
				{
					if (!MoveLeft(node, layer, die_ux))
						break;

					ux = info._GridPosition;
				}
			}
		}

		// The neighbouring layers' barycenters are refreshed so the next layer in the sweep sees
		// the moves made here.
		if (z > 0)
			UpdateLowerBarycenters(z - 1);

		if (z < layers.Count - 1)
			UpdateUpperBarycenters(z + 1);
	}

	/// <summary>
	/// Moves the node half a position right, which the last node always can. A node moves alone
	/// only when the gap to its right neighbour exceeds 1, leaving more than 0.5, so list order and
	/// _GridPosition order stay the same. Otherwise it pushes the neighbour first, but only when the
	/// neighbour's weight is lower.
	/// </summary>
	private bool MoveRight(NodeLayout node, Layer layer, double value)
	{
		var nl = node.tag as NodeLayerData;

		var nodeIndex = layer.IndexOf(node);

		if (nodeIndex == layer.Count - 1)
		{
			nl._GridPosition += 0.5;
			return true;
		}

		var rightNode = layer[nodeIndex + 1];
		var rightInfo = rightNode.tag as NodeLayerData;
		var fuzx = (rightInfo._UPriority + rightInfo._DPriority) / 2;

		if (rightInfo._GridPosition > nl._GridPosition + 1)
		{
			// there is room between the node and its right neighbour
			nl._GridPosition += 0.5;

			return true;
		}
		else if (fuzx > value || Math.Abs(fuzx - value) < double.Epsilon)
			return false;
		else
		{
			// The pushed neighbour is tested against the same weight value, so a whole run of
			// lighter neighbours can be pushed along.
			if (MoveRight(rightNode, layer, value))
			{
				nl._GridPosition += 0.5;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Mirror of MoveRight towards smaller positions. The first node in the list can always move,
	/// even below 0.
	/// </summary>
	private bool MoveLeft(NodeLayout node, Layer layer, double value)
	{
		var nl = node.tag as NodeLayerData;

		var nodeIndex = layer.IndexOf(node);

		if (nodeIndex == 0)
		{
			nl._GridPosition -= 0.5;
			return true;
		}

		var leftNode = layer[nodeIndex - 1];
		var leftInfo = leftNode.tag as NodeLayerData;
		var fuzx = (leftInfo._UPriority + leftInfo._DPriority) / 2;

		if (leftInfo._GridPosition < nl._GridPosition - 1)
		{
			// there is room between the node and its left neighbour
			nl._GridPosition -= 0.5;

			return true;
		}
		else if (fuzx > value || Math.Abs(fuzx - value) < double.Epsilon)
			return false;
		else
		{
			if (MoveLeft(leftNode, layer, value))
			{
				nl._GridPosition -= 0.5;
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Destinations go one layer after the node and origins one layer before it. An origin of a
	/// node in layer 0 is put in layer 0 too. Newly placed neighbours are processed depth first, so
	/// the result depends on the order of the path nodes and links.
	/// </summary>
	private void propagateLayers(NodeLayout node)
	{
		// assigns layers to the neighbours of the node that have none yet

		var info = node.tag as NodeLayerData;

		var properSubdivisions = new List<NodeLayout>();

		foreach (var link in node.OutLinks)
		{
			var destination = link.Destination;
			var destinationInfo = destination.tag as NodeLayerData;

			var layerIndex = info._Layer;
			var destIndex = destinationInfo._Layer;
			if (destIndex == -1 && layerIndex < layers.Count - 1)
			{
				destinationInfo._Layer = layerIndex + 1;
				layers[layerIndex + 1].Add(destination);
				properSubdivisions.Add(destination);
			}
			else if (destIndex == -1)
			{
				// add a layer
				layers.Add(new Layer());

				// The new last layer receives a destination of a node in the previous last layer.
				destinationInfo._Layer = layerIndex + 1;
				layers[layerIndex + 1].Add(destination);
				properSubdivisions.Add(destination);
			}
		}

		foreach (var link in node.InLinks)
		{
			var origin = link.Origin;
			var originInfo = origin.tag as NodeLayerData;

			var layerIndex = info._Layer;
			var originIndex = originInfo._Layer;
			if (originIndex == -1 && layerIndex > 0)
			{
				originInfo._Layer = layerIndex - 1;
				layers[layerIndex - 1].Add(origin);
				properSubdivisions.Add(origin);
			}
			else if (originIndex == -1)
			{
				// insert in first layer
				originInfo._Layer = 0;
				layers[0].Add(origin);
				properSubdivisions.Add(origin);
			}
		}

		foreach (var item in properSubdivisions)
			propagateLayers(item);
	}

	/// <summary>
	/// The chain list keeps creation order, starting next to the link's origin.
	/// </summary>
	private void NewSubdivide(NodeLayout subdivision, AnnealingLink link)
	{
		nodeLinkMap[subdivision] = link;

		if (!linkNodesMap.ContainsKey(link))
			linkNodesMap[link] = new List<NodeLayout>();

		linkNodesMap[link].Add(subdivision);
	}

	private NodeLayerData LayerInfo(NodeLayout node)
	{
		if (node == null)
			return null;
		return node.tag as NodeLayerData;
	}

	/// <summary>
	/// True for chain nodes and for the pieces of split large nodes, false for null.
	/// </summary>
	private bool isSubdivision(NodeLayout node)
	{
		if (node == null)
			return false;
		return LayerInfo(node)._Dummy;
	}

	/// <summary>
	/// Chain node: every chain node of its link, without the link's end nodes. Piece or split large
	/// node: the large node followed by its pieces. Otherwise null.
	/// </summary>
	private List<NodeLayout> getLinkRelatives(NodeLayout node)
	{
		if (nodeLinkMap.ContainsKey(node))
			return linkNodesMap[nodeLinkMap[node]];

		if (originalNode.ContainsKey(node))
			return subdivisions[originalNode[node]];

		if (subdivisions.ContainsKey(node))
			return subdivisions[node];

		return null;
	}

	/// <summary>
	/// Gives the same result as getRelatedNodes; buildBlocks calls this one.
	/// </summary>
	private List<NodeLayout> getRelatedNodes2(NodeLayout node)
	{
		var retval = getLinkRelatives(node);
		if (retval != null)
			return retval;

		return new List<NodeLayout>() { node };
	}

	/// <summary>
	/// First, each node spanning several layers is cut into a piece per layer. Then every link that
	/// crosses more than one layer gets a chain node in each layer it passes, and the original link
	/// keeps only the last step. Both steps insert into the layers and raise the _GridPosition of
	/// the nodes after each insert.
	/// </summary>
	private void subdivideLongEdges()
	{
		linkNodesMap = new Dictionary<AnnealingLink, List<NodeLayout>>();
		nodeLinkMap = new Dictionary<NodeLayout, AnnealingLink>();
		originalSizes = new Dictionary<NodeLayout, Rect>();

		if (settings.SpanLargeNodes)
		{
			// split large nodes into pieces, one in each spanned layer
			foreach (var node in new List<NodeLayout>(layoutGraph.Nodes))
			{
				var span = getLayerSpan(node);
				if (span > 1)
				{
					var info = node.tag as NodeLayerData;
					var layerIndex = info._Layer;
					if (layerIndex != -1)
					{
						originalSizes[node] = node.Bounds;

						if (settings.Orientation == Orientation2.Vertical)
						{
							// The node keeps 1/span of its extent along the layer axis: height 300
							// over 3 layers leaves 100.
							var rect = node.Bounds;
							rect.Height = node.Bounds.Height / span;
							node.Bounds = rect;
						}
						else
						{
							var rect = node.Bounds;
							rect.Width = node.Bounds.Width / span;
							node.Bounds = rect;
						}

						subdivisions[node] = new List<NodeLayout>() { node };
						var lastNode = node;

						for (int j = 1; j < span; j++)
						{
							var targetLayer = layerIndex + j;
							// If the graph runs out of layers, the node gets fewer pieces than its
							// span.
							if (targetLayer >= layers.Count)
								break;

							var piece = new NodeLayout(node.Bounds);
							var currentLayer = layers[targetLayer];

							// A piece takes its large node's position in the lower layer, or the
							// end of that layer if it is shorter.
							var spot = info._GridPosition;
							if (spot > currentLayer.Count)
								spot = currentLayer.Count;

							var pieceInfo = new NodeLayerData();
							pieceInfo._Layer = targetLayer;
							pieceInfo._GridPosition = spot;
							pieceInfo._Dummy = true;
							piece.tag = pieceInfo;

							currentLayer.Insert((int)spot, piece);

							for (int k = (int)spot + 1; k < currentLayer.Count; k++)
								(currentLayer[k].tag as NodeLayerData)._GridPosition++;

							layoutGraph.Nodes.Add(piece);
							piece.Index = layoutGraph.Nodes.Count - 1;

							subdivisions[node].Add(piece);
							originalNode[piece] = node;

							// The pieces are chained by new links, so they stay linked in order.
							var pieceLink = new AnnealingLink(lastNode, piece);
							pieceLink.SetData(ChainLengthKey, 0);
							layoutGraph.Links.Add(pieceLink);

							lastNode = piece;
						}
					}
				}
			}
		}

		// add subdivision nodes to links spanning more than one layer
		foreach (AnnealingLink link in new ArrayList(this.layoutGraph.Links))
		{
			var origin = link.Origin;
			var destination = link.Destination;

			var originInfo = origin.tag as NodeLayerData;
			var destInfo = destination.tag as NodeLayerData;

			var oLayer = originInfo._Layer;
			var dLayer = destInfo._Layer;

			var oPos = originInfo._GridPosition;
			var dPos = destInfo._GridPosition;

			// For a large node, the link leaves from the last layer the node spans when it points
			// down, or enters at the destination's last layer when it points up.
			var span1 = getLayerSpan(origin);
			var span2 = getLayerSpan(destination);

			var originLayer = oLayer;
			var destLayer = dLayer;

			if (oLayer < dLayer)
			{
				if (span1 > 1)
					originLayer = oLayer + span1 - 1;
			}
			else if (oLayer > dLayer)
			{
				if (span2 > 1)
					destLayer = dLayer + span2 - 1;
			}

			// Links between adjacent layers also pass this test, but neither loop below runs for
			// them.
			if (Math.Abs(destLayer - originLayer) == 0)
			{
				// belong to same layer, no subdivisions needed
				continue;
			}

			var pos1 = oPos;
			var pos2 = dPos;

			// Chain nodes are spread evenly between the endpoint positions. Positions 0 and 6
			// three layers apart give a unit of 2, so the chain nodes sit at 2 and 4.
			var unit = ((pos2 - pos1) / Math.Abs(destLayer - originLayer));

			var lastNode = origin;

			if (originLayer - destLayer > 1)
			{
				for (int i = originLayer - 1; i > destLayer; i--)
				{
					var size = origin.Bounds;
					// A chain node is a tiny copy of the origin's bounds. Normally both sizes are
					// cut to a hundredth, for example 200 by 80 to 2 by 0.8. With IgnoreNodeSize
					// only the extent along the layer axis is cut.
					if (!settings.IgnoreNodeSize || settings.Orientation == Orientation2.Horizontal)
						size.Width /= 100;

					if (!settings.IgnoreNodeSize || settings.Orientation == Orientation2.Vertical)
						size.Height /= 100;

					var subdivisionInner2 = new NodeLayout(size);
					var currentLayer = layers[i];

					var spot2 = (originLayer - i) * unit + pos1;
					if (spot2 > currentLayer.Count)
						spot2 = currentLayer.Count;

					// When both endpoints sit at or past the end of their layers, the chain nodes
					// go to the end of theirs. When both are first, they go to the front.
					if (pos1 >= layers[originLayer].Count - 1 && pos2 >= layers[destLayer].Count - 1)
						spot2 = currentLayer.Count;
					else if (pos1 == 0 && pos2 == 0)
						spot2 = 0;

					var subdivision2 = new NodeLayerData();
					subdivision2._Layer = i;
					subdivision2._UBaryCenter = 0;
					subdivision2._DBaryCenter = 0;
					subdivision2._ULinkCount = 0;
					subdivision2._DLinkCount = 0;
					subdivision2._GridPosition = spot2;
					subdivision2._Dummy = true;
					subdivisionInner2.tag = subdivision2;

					// The insert shifts later nodes by one index, so their _GridPosition is raised to keep
					// _GridPosition equal to the list index. Later links read _GridPosition as an order position.
					currentLayer.Insert((int)spot2, subdivisionInner2);

					for (int j = (int)spot2 + 1; j < currentLayer.Count; j++)
						(currentLayer[j].tag as NodeLayerData)._GridPosition++;

					var referenceLink2 = new AnnealingLink(lastNode, subdivisionInner2);
					referenceLink2.SetData(ChainLengthKey, 0);

					lastNode = subdivisionInner2;

					layoutGraph.Nodes.Add(subdivisionInner2);
					layoutGraph.Links.Add(referenceLink2);

					subdivisionInner2.Index = layoutGraph.Nodes.Count - 1;

					NewSubdivide(subdivisionInner2, link);
				}

				// The original link now starts from the last chain node. Its chain length records
				// how many chain nodes precede it: a link from layer 4 up to layer 1 passes layers
				// 3 and 2 and stores 2.
				link.Origin = lastNode;
				link.SetData(ChainLengthKey, originLayer - destLayer - 1);
			}

			// Same as above for links pointing towards later layers, walking from originLayer + 1
			// down the layers.
			if (originLayer - destLayer < -1)
			{
				for (int i = originLayer + 1; i < destLayer; i++)
				{
					var size = origin.Bounds;
					if (!settings.IgnoreNodeSize || settings.Orientation == Orientation2.Horizontal)
						size.Width /= 100;

					if (!settings.IgnoreNodeSize || settings.Orientation == Orientation2.Vertical)
						size.Height /= 100;

					var subdivisionOuter = new NodeLayout(size);
					var currentLayer = layers[i];

					var spot = (i - originLayer) * unit + pos1;
					if (spot > currentLayer.Count)
						spot = currentLayer.Count;

					if (pos1 >= layers[originLayer].Count - 1 && pos2 >= layers[destLayer].Count - 1)
						spot = currentLayer.Count;
					else if (pos1 == 0 && pos2 == 0)
						spot = 0;

					var subdivision = new NodeLayerData();
					subdivision._Layer = i;
					subdivision._UBaryCenter = 0;
					subdivision._DBaryCenter = 0;
					subdivision._ULinkCount = 0;
					subdivision._DLinkCount = 0;
					subdivision._GridPosition = spot;
					subdivision._Dummy = true;
					subdivisionOuter.tag = subdivision;

					currentLayer.Insert((int)spot, subdivisionOuter);

					for (int j = (int)spot + 1; j < currentLayer.Count; j++)
						(currentLayer[j].tag as NodeLayerData)._GridPosition++;

					var referenceLink = new AnnealingLink(lastNode, subdivisionOuter);
					referenceLink.SetData(ChainLengthKey, 0);

					lastNode = subdivisionOuter;

					layoutGraph.Nodes.Add(subdivisionOuter);
					layoutGraph.Links.Add(referenceLink);

					subdivisionOuter.Index = layoutGraph.Nodes.Count - 1;

					NewSubdivide(subdivisionOuter, link);
				}

				link.Origin = lastNode;
				link.SetData(ChainLengthKey, destLayer - originLayer - 1);
			}
		}
	}

	/// <summary>
	/// In layers with at least one real node, the chain nodes before the first real node and after
	/// the last one are drawn inwards. The chain node next to the real node stays put, and each gap
	/// further out is scaled by LinksCompactFactor. With factor 0.5, chain nodes at 0, 1 and 2
	/// before a real node at 3 end at 1, 1.5 and 2. A factor of 1 keeps every gap, which is why
	/// ArrangeWithProgress skips this step then.
	/// </summary>
	private void CompactionStep()
	{
		foreach (var layer in layers)
		{
			// a layer without real nodes has nothing to compact around
			if (!layer.Exists(item => !isSubdivision(item)))
				continue;

			// find the first real node
			var i = -1;
			do
			{
				i++;
			}
			while ((layer[i].tag as NodeLayerData)._Dummy);

			// move the preceding subdivisions closer together
			double lastCoord = 0;
			if (i - 1 >= 0)
				lastCoord = (layer[i - 1].tag as NodeLayerData)._GridPosition;
			i--;

			for (int j = i - 1; j >= 0; j--)
			{
				var node2 = layer[j].tag as NodeLayerData;
				var newX = node2._GridPosition;
				var oldCoord = newX;

				// The new position is measured from the already moved neighbour, using the gap
				// between the old positions.
				newX = (layer[j + 1].tag as NodeLayerData)._GridPosition -
					settings.LinksCompactFactor * (lastCoord - newX);

				node2._GridPosition = newX;

				lastCoord = oldCoord;
			}

			// find the last real node
			i = layer.Count;
			do
			{
				i--;
			}
			while ((layer[i].tag as NodeLayerData)._Dummy);

			// move the following subdivisions closer together
			lastCoord = 0;
			if (i + 1 < layer.Count)
				lastCoord = (layer[i + 1].tag as NodeLayerData)._GridPosition;
			i++;

			for (int j = i + 1; j < layer.Count; j++)
			{
				var node2 = layer[j].tag as NodeLayerData;
				var newX = node2._GridPosition;
				var oldCoord = newX;

				newX = (layer[j - 1].tag as NodeLayerData)._GridPosition +
					settings.LinksCompactFactor * (newX - lastCoord);

				node2._GridPosition = newX;

				lastCoord = oldCoord;
			}
		}
	}

	/// <summary>
	/// Each link first gets a two-point route through its end node centres. A chained link walks
	/// back through its chain by the first in-link of each origin, putting each centre in front,
	/// and is then reattached to the node it started from. A chain length of 2 gives a four-point
	/// route. The short links between chain nodes also stay in the graph and get two-point routes
	/// of their own.
	/// </summary>
	private void createRoutes()
	{
		// build the route of each link through the centers of its subdivision nodes
		foreach (var link in layoutGraph.Links)
		{
			var route = new ArrayList();
			route.Insert(0, link.Destination.Center);
			route.Insert(0, link.Origin.Center);

			var data = link.GetData(ChainLengthKey);
			var chainLength = data is int ? (int)data : 0;

			if (chainLength == 0)
			{
				link.SetData(RoutePointsKey, route);
			}
			else
			{
				var current = link;
				for (int i = 0; i < chainLength; i++)
				{
					if (current == null)
						break;

					var origin = current.Origin;
					if (origin == null || origin.InLinks == null || origin.InLinks.Count == 0)
						break;

					var previous = origin.InLinks[0];
					if (previous == null)
						break;

					route.Insert(0, previous.Origin.Center);
					current = previous;
				}

				if (current != null)
					link.Origin = current.Origin;

				// The chain length is cleared so the link counts as direct from here on.
				link.SetData(ChainLengthKey, 0);
				link.SetData(RoutePointsKey, route);
			}
		}
	}

	/// <summary>
	/// Compacts across the layers: along x when layers run top to bottom, along y when they run
	/// left to right. LinkPadding is the gap kept around link segments.
	/// </summary>
	private void compactLaterally()
	{
		if (settings.Orientation == Orientation2.Vertical)
			compactHorizontally(settings.LinkPadding);
		else
			compactVertically(settings.LinkPadding);
	}

	/// <summary>
	/// Collects the y of each horizontal route segment, on routes of at least four points, that no
	/// real node's vertical span covers. These levels are handled in ascending order, and for each
	/// one the space above and below the segment is shrunk to LinkPadding. lastDistance adds up
	/// earlier shifts, since the keys were read before anything moved.
	/// </summary>
	private void compactVertically(double LinkPadding)
	{
		var distanceMap = new SortedDictionary<double, List<AnnealingLink>>();

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			if (route.Count >= 4)
			{
				for (int i = 1; i < route.Count - 1; i++)
				{
					var p1 = (System.Windows.Point)route[i];
					var p2 = (System.Windows.Point)route[i + 1];

					if (p1.Y == p2.Y)
					{
						// check if the segment is overlapped by a node
						var y = p1.Y;

						var isOverlapped = false;
						foreach (var node in layoutGraph.Nodes)
						{
							if (isSubdivision(node))
								continue;

							if (node.Bounds.Top <= y && y <= node.Bounds.Bottom)
							{
								isOverlapped = true;
								break;
							}
						}

						if (!isOverlapped)
						{
							if (!distanceMap.ContainsKey(y))
								distanceMap[y] = new List<AnnealingLink>();

							if (!distanceMap[y].Contains(link))
								distanceMap[y].Add(link);
						}
					}
				}
			}
		}

		double? minY = null;
		var lastDistance = 0d;
		foreach (var item in distanceMap.Keys)
		{
			var y = item;
			var distance = y - lastDistance;
			var upperY = getMaxY(distance);
			if (minY != null && minY > upperY)
				upperY = minY.Value;

			// Space above: with the segment at 300, the nearest thing above at 200 and padding 20,
			// everything at or below 300 moves up 80, bringing the segment to 220. minY then keeps
			// later levels from measuring above this point.
			if (upperY > double.NegativeInfinity && upperY + LinkPadding < distance)
			{
				// enough space to enforce the link padding
				var overlap = distance - upperY - LinkPadding;
				MoveStuffVertically(distance, overlap);
				distance -= overlap;

				minY = distance;
				lastDistance += overlap;
			}

			// Space below: if the next node top or segment under 220 is at 400, everything from
			// 240 moves up 160 so that it starts at 240.
			upperY = getMinY(distance);
			if (upperY < double.PositiveInfinity && upperY > distance + LinkPadding)
			{
				// enough space to enforce the link padding
				var overlap = upperY - LinkPadding - distance;
				MoveStuffVertically(distance + LinkPadding, overlap);

				lastDistance += overlap;
			}
		}
	}

	/// <summary>
	/// Shifts node tops and inner route points at or past the target. The first and last points of
	/// each route are not moved.
	/// </summary>
	private void MoveStuffVertically(double targetDistance, double value)
	{
		foreach (var node in layoutGraph.Nodes)
		{
			var bounds = node.Bounds;
			if (bounds.Y >= targetDistance)
			{
				bounds.Y -= value;
				node.Bounds = bounds;
			}
		}

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			for (int i = 1; i < route.Count - 1; i++)
			{
				var point = (System.Windows.Point)route[i];
				if (point.Y >= targetDistance)
				{
					point.Y -= value;
					route[i] = point;
				}
			}
		}
	}

	/// <summary>
	/// Largest real node bottom or horizontal segment y that lies strictly before the distance, or
	/// negative infinity if there is none.
	/// </summary>
	private double getMaxY(double distance)
	{
		var retval = double.NegativeInfinity;

		foreach (var node in layoutGraph.Nodes)
		{
			if (isSubdivision(node))
				continue;

			var rect = node.Bounds;
			if (retval < rect.Bottom && rect.Bottom < distance)
			{
				retval = rect.Bottom;
			}
		}

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			for (int i = 1; i < route.Count - 1; i++)
			{
				var p1 = (System.Windows.Point)route[i];
				var p2 = (System.Windows.Point)route[i + 1];
				if (p1.Y == p2.Y && retval < p1.Y && p1.Y < distance)
				{
					retval = p1.Y;
				}
			}
		}

		return retval;
	}

	/// <summary>
	/// Smallest real node top or horizontal segment y that lies strictly after the distance, or
	/// positive infinity if there is none.
	/// </summary>
	private double getMinY(double distance)
	{
		var retval = double.PositiveInfinity;

		foreach (var node in layoutGraph.Nodes)
		{
			if (isSubdivision(node))
				continue;

			var rect = node.Bounds;
			if (retval > rect.Top && rect.Top > distance)
			{
				retval = rect.Top;
			}
		}

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			for (int i = 1; i < route.Count - 1; i++)
			{
				var p1 = (System.Windows.Point)route[i];
				var p2 = (System.Windows.Point)route[i + 1];
				if (p1.Y == p2.Y && retval > p1.Y && p1.Y > distance)
				{
					retval = p1.Y;
				}
			}
		}

		return retval;
	}

	/// <summary>
	/// Same as compactVertically, using vertical segments and x coordinates.
	/// </summary>
	private void compactHorizontally(double LinkPadding)
	{
		var distanceMap = new SortedDictionary<double, List<AnnealingLink>>();

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			if (route.Count >= 4)
			{
				for (int i = 1; i < route.Count - 1; i++)
				{
					var p1 = (System.Windows.Point)route[i];
					var p2 = (System.Windows.Point)route[i + 1];

					if (p1.X == p2.X)
					{
						// check if the segment is overlapped by a node
						var x = p1.X;

						var isOverlapped = false;
						foreach (var node in layoutGraph.Nodes)
						{
							if (isSubdivision(node))
								continue;

							if (node.Bounds.Left <= x && x <= node.Bounds.Right)
							{
								isOverlapped = true;
								break;
							}
						}

						if (!isOverlapped)
						{
							if (!distanceMap.ContainsKey(x))
								distanceMap[x] = new List<AnnealingLink>();

							if (!distanceMap[x].Contains(link))
								distanceMap[x].Add(link);
						}
					}
				}
			}
		}

		double? minY = null;
		var lastDistance = 0d;
		foreach (var item in distanceMap.Keys)
		{
			var x = item;
			var distance = x - lastDistance;
			var upperX = getMaxX(distance);
			if (minY != null && minY > upperX)
				upperX = minY.Value;

			if (upperX > double.NegativeInfinity && upperX + LinkPadding < distance)
			{
				// enough space to enforce the link padding
				var overlap = distance - upperX - LinkPadding;
				MoveStuffHorizontally(distance, overlap);
				distance -= overlap;

				minY = distance;
				lastDistance += overlap;
			}

			upperX = getMinX(distance);
			if (upperX < double.PositiveInfinity && upperX > distance + LinkPadding)
			{
				// enough space to enforce the link padding
				var overlap = upperX - LinkPadding - distance;
				MoveStuffHorizontally(distance + LinkPadding, overlap);
				lastDistance += overlap;
			}
		}
	}

	/// <summary>
	/// Same as MoveStuffVertically, along x.
	/// </summary>
	private void MoveStuffHorizontally(double targetDistance, double value)
	{
		foreach (var node in layoutGraph.Nodes)
		{
			var bounds = node.Bounds;
			if (bounds.X >= targetDistance)
			{
				bounds.X -= value;
				node.Bounds = bounds;
			}
		}

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			for (int i = 1; i < route.Count - 1; i++)
			{
				var point = (System.Windows.Point)route[i];
				if (point.X >= targetDistance)
				{
					point.X -= value;
					route[i] = point;
				}
			}
		}
	}

	/// <summary>
	/// Same as getMaxY, using right edges and vertical segments.
	/// </summary>
	private double getMaxX(double distance)
	{
		var retval = double.NegativeInfinity;
		foreach (var node in layoutGraph.Nodes)
		{
			if (isSubdivision(node))
				continue;

			var rect = node.Bounds;
			if (retval < rect.Right && rect.Right < distance)
			{
				retval = rect.Right;
			}
		}

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			for (int i = 1; i < route.Count - 1; i++)
			{
				var p1 = (System.Windows.Point)route[i];
				var p2 = (System.Windows.Point)route[i + 1];
				if (p1.X == p2.X && retval < p1.X && p1.X < distance)
				{
					retval = p1.X;
				}
			}
		}

		return retval;
	}

	/// <summary>
	/// Same as getMinY, using left edges and vertical segments.
	/// </summary>
	private double getMinX(double distance)
	{
		var retval = double.PositiveInfinity;

		foreach (var node in layoutGraph.Nodes)
		{
			if (isSubdivision(node))
				continue;

			var rect = node.Bounds;
			if (retval > rect.Left && rect.Left > distance)
			{
				retval = rect.Left;
			}
		}

		foreach (var link in layoutGraph.Links)
		{
			var route = (ArrayList)link.GetData(RoutePointsKey);
			for (int i = 1; i < route.Count - 1; i++)
			{
				var p1 = (System.Windows.Point)route[i];
				var p2 = (System.Windows.Point)route[i + 1];
				if (p1.X == p2.X && retval > p1.X && p1.X > distance)
				{
					retval = p1.X;
				}
			}
		}

		return retval;
	}

	/// <summary>
	/// At most four rounds, each sorting layers from the bottom up and then from the top down. It
	/// ends early when a whole round changes no position.
	/// </summary>
	private void swappingheuristic()
	{
		var lastSolution = -1;

		var maxIterations = 3;
		var iteration = 0;

		while (lastSolution != 0)
		{
			if (iteration++ > maxIterations)
				break;

			lastSolution = 0;

			if (progressChanged != null)
				progressChanged(currentStep++, stepCount);

			for (int i = layers.Count - 1; i >= 1; i--)
			{
				lastSolution += sweepLayer(false, i);
			}

			if (progressChanged != null)
				progressChanged(currentStep++, stepCount);

			for (int i = 0; i < layers.Count - 1; i++)
			{
				lastSolution += sweepLayer(true, i);
			}
		}
	}

	/// <summary>
	/// Barycenter of each node in layer n towards layer n − 1: the mean _GridPosition of its neighbours
	/// there, whatever the link direction. Neighbours at 1 and 4 give 2.5. A node with none gets
	/// its own index.
	/// </summary>
	private void UpdateUpperBarycenters(int n)
	{
		if (n == 0)
			return;

		var layer = layers[n];
		var previousLayer = new Hashtable();

		foreach (var node in layers[n - 1])
			previousLayer[node] = null;

		for (int i = 0; i < layer.Count; i++)
		{
			var node = layer[i];
			var info = node.tag as NodeLayerData;
			var barycenter = 0.0;
			var connectedNeighbours = 0;

			// compute the barycenter of the neighbours in the previous layer
			foreach (var link in node.InLinks)
			{
				if (previousLayer.Contains(link.Origin))
				{
					connectedNeighbours++;
					var linkInfo = link.Origin.tag as NodeLayerData;
					barycenter += linkInfo._GridPosition;
				}
			}

			foreach (var link in node.OutLinks)
			{
				if (previousLayer.Contains(link.Destination))
				{
					connectedNeighbours++;
					var linkInfo = link.Destination.tag as NodeLayerData;
					barycenter += linkInfo._GridPosition;
				}
			}

			if (connectedNeighbours > 0)
			{
				info._UBaryCenter = barycenter / connectedNeighbours;
				info._ULinkCount = connectedNeighbours;
			}
			else
			{
				info._UBaryCenter = i;
				info._ULinkCount = 0;
			}
		}
	}

	/// <summary>
	/// Mirror of UpdateUpperBarycenters towards layer n + 1. It fills _DBaryCenter and _DLinkCount
	/// and leaves the last layer alone.
	/// </summary>
	private void UpdateLowerBarycenters(int n)
	{
		if (n == layers.Count - 1)
			return;

		var layer = layers[n];
		var nextLayer = new Hashtable();

		foreach (var node in layers[n + 1])
			nextLayer[node] = null;

		for (int i = 0; i < layer.Count; i++)
		{
			var node = layer[i];
			var info = node.tag as NodeLayerData;
			var barycenter = 0.0;
			var connectedNeighbours = 0;

			// compute the barycenter of the neighbours in the next layer
			foreach (var link in node.InLinks)
			{
				if (nextLayer.Contains(link.Origin))
				{
					connectedNeighbours++;
					var linkInfo = link.Origin.tag as NodeLayerData;
					barycenter += linkInfo._GridPosition;
				}
			}

			foreach (var link in node.OutLinks)
			{
				if (nextLayer.Contains(link.Destination))
				{
					connectedNeighbours++;
					var linkInfo = link.Destination.tag as NodeLayerData;
					barycenter += linkInfo._GridPosition;
				}
			}

			if (connectedNeighbours > 0)
			{
				info._DBaryCenter = barycenter / connectedNeighbours;
				info._DLinkCount = connectedNeighbours;
			}
			else
			{
				info._DBaryCenter = i;
				info._DLinkCount = 0;
			}
		}
	}

	/// <summary>
	/// Reorders layer n + 1 towards layer n when dir is true, and layer n − 1 otherwise. The result
	/// counts positions whose node changed, not swaps: A B C becoming B A C counts 2. _GridPosition is
	/// renumbered 0, 1, 2… only when the order changed.
	/// </summary>
	private int sweepLayer(bool dir, int n)
	{
		int posid;
		Layer lower;

		if (dir)
		{
			lower = layers[posid = n + 1];
		}
		else
		{
			lower = layers[posid = n - 1];
		}

		var previousSorted = new List<NodeLayout>(lower);

		if (dir)
		{
			UpdateUpperBarycenters(posid);
		}
		else
		{
			UpdateLowerBarycenters(posid);
		}

		lower.Sort(new LayerNodeComparer(lower, settings.StableSort));

		int swaps = 0;
		for (int i = 0; i < lower.Count; i++)
		{
			if (lower[i] != previousSorted[i])
				swaps++;
		}

		if (swaps > 0)
		{
			var linh = 0;
			foreach (var node in lower)
			{
				(node.tag as NodeLayerData)._GridPosition = linh++;
			}
		}

		return swaps;
	}

	/// <summary>
	/// Runs SwapPairsIterations passes of pairwise swaps in a cycle of four. The first pass goes
	/// top down and keeps a swap only if it strictly lowers crossings. The next two go bottom up
	/// and also keep swaps that tie. The fourth goes top down and keeps ties.
	/// </summary>
	private void permutationheuristic()
	{
		var permutationMaxIterations = settings.SwapPairsIterations;
		var permIterations = 0;

		while (true)
		{
			if (permIterations++ >= permutationMaxIterations)
				break;

			if (progressChanged != null)
				progressChanged(currentStep++, stepCount);

			var LR = permIterations % 4 <= 1;
			var downward = permIterations % 4 == 1;

			var lay = LR ? 0 : (layers.Count - 1);

			while (LR ? (lay <= layers.Count - 1) : (lay >= 0))
			{
				var layer = layers[lay];
				var change = false;

				var first = true;
				var minFirst = 0;

				// swap each pair in the layer, layer order is changed immediately
				for (int i = 0; i < layer.Count - 1; i++)
				{
					var upperCrossings = 0;
					var lowerCrossings = 0;
					var oldcrossings = 0;

					// Crossings with the layer the sweep came from count double. A refused swap
					// leaves the count unchanged, so it is reused from minFirst instead of being
					// counted again.
					if (first)
					{
						if (lay != 0)
							upperCrossings = countCrossings(lay - 1, lay);

						if (lay != layers.Count - 1)
							lowerCrossings = countCrossings(lay, lay + 1);

						if (LR)
							upperCrossings *= 2;
						else
							lowerCrossings *= 2;

						oldcrossings = upperCrossings + lowerCrossings;
					}
					else
					{
						oldcrossings = minFirst;
					}

					// A layer with no crossings left stops being swapped.
					if (oldcrossings == 0)
						break;

					var oldNode1 = layer[i];
					var oldNode2 = layer[i + 1];

					var oldx = oldNode1.tag as NodeLayerData;
					var oldy = oldNode2.tag as NodeLayerData;

					var x1 = oldx._GridPosition;
					var x2 = oldy._GridPosition;

					// get crossings induced by swapping the two nodes
					layer[i] = oldNode2;
					// _GridPosition values are swapped along with the list entries, because
					// countCrossings reads positions, not list order.
					layer[i + 1] = oldNode1;
					oldx._GridPosition = x2;
					oldy._GridPosition = x1;

					upperCrossings = 0;
					if (lay != 0)
						upperCrossings = countCrossings(lay - 1, lay);

					lowerCrossings = 0;
					if (lay != layers.Count - 1)
						lowerCrossings = countCrossings(lay, lay + 1);

					if (LR)
						upperCrossings *= 2;
					else
						lowerCrossings *= 2;

					var newcrossings = upperCrossings + lowerCrossings;

					if (downward ? newcrossings >= oldcrossings : newcrossings > oldcrossings)
					{
						// swap again
						oldNode1 = layer[i];
						oldNode2 = layer[i + 1];

						oldx = oldNode1.tag as NodeLayerData;
						oldy = oldNode2.tag as NodeLayerData;

						x1 = oldx._GridPosition;
						x2 = oldy._GridPosition;

						layer[i] = oldNode2;
						layer[i + 1] = oldNode1;
						oldx._GridPosition = x2;
						oldy._GridPosition = x1;

						minFirst = oldcrossings;
						first = false;
					}
					else
					{
						change = true;
						first = true;
					}
				}

				// Neighbouring layers' barycenters are refreshed after any kept swap.
				if (change)
				{
					if (lay != layers.Count - 1)
						UpdateUpperBarycenters(lay + 1);

					if (lay != 0)
						UpdateLowerBarycenters(lay - 1);
				}

				lay += LR ? 1 : (-1);
			}
		}
	}

	/// <summary>
	/// Takes every link between the two layers, in either direction, and orients it from l1 to l2
	/// using Forward, which is overwritten on every link touching l1. Two links cross when their
	/// ends are in opposite order: a at 0 to b at 1 and c at 1 to d at 0 give (0 - 1) × (1 - 0)
	/// &lt; 0. Links sharing a node give 0 and do not count. Each pair is seen twice, hence the
	/// halving.
	/// </summary>
	int countCrossings(int l1, int l2)
	{
		var crossings = 0;
		var l1sorted = new Hashtable();
		var l2sorted = new Hashtable();

		foreach (var node in layers[l1])
		{
			l1sorted[node] = null;
		}

		foreach (var node in layers[l2])
		{
			l2sorted[node] = null;
		}

		var connectionsl1 = new ArrayList();
		var connections = new ArrayList();

		foreach (NodeLayout node in l1sorted.Keys)
		{
			connections.AddRange(node.InLinks);
			connections.AddRange(node.OutLinks);
		}

		// compute connections between nodes in l1 and l2
		foreach (AnnealingLink link in connections)
		{
			link.Forward = null;
			if (l1sorted.Contains(link.Origin) && l2sorted.Contains(link.Destination))
			{
				link.Forward = true;
				connectionsl1.Add(link);
			}
			else if (l2sorted.Contains(link.Origin) && l1sorted.Contains(link.Destination))
			{
				connectionsl1.Add(link);
			}
		}

		// compute crossings
		foreach (AnnealingLink link1 in connectionsl1)
		{
			foreach (AnnealingLink link2 in connectionsl1)
			{
				if (link1 != link2)
				{
					NodeLayout u1, v1;
					if (link1.Forward != null && (bool)link1.Forward)
					{
						u1 = link1.Origin;
						v1 = link1.Destination;
					}
					else
					{
						u1 = link1.Destination;
						v1 = link1.Origin;
					}

					NodeLayout u2, v2;
					if (link2.Forward != null && (bool)link2.Forward)
					{
						u2 = link2.Origin;
						v2 = link2.Destination;
					}
					else
					{
						u2 = link2.Destination;
						v2 = link2.Origin;
					}

					var node11 = u1.tag as NodeLayerData;
					var node12 = v1.tag as NodeLayerData;

					var node21 = u2.tag as NodeLayerData;
					var node22 = v2.tag as NodeLayerData;

					var x11 = node11._GridPosition;
					var y1 = node12._GridPosition;

					var x21 = node21._GridPosition;
					var y2 = node22._GridPosition;

					if ((x11 - x21) * (y1 - y2) < 0)
						crossings++;
				}
			}
		}

		return crossings / 2;
	}

	/// <summary>
	/// Computes the position a node should be aligned to, as the average
	/// of the barycenters of its neighbours in the adjacent layers.
	/// </summary>
	internal static double GetAlignmentTarget(NodeLayout node)
	{
		var info = node.tag as NodeLayerData;
		int uc = info._ULinkCount;
		int dc = info._DLinkCount;
		double uOrder = info._UBaryCenter;
		double dOrder = info._DBaryCenter;

		// Both sides linked: barycenters 2 and 4 give 3. Only one side linked: that side's
		// barycenter. No links: 0.
		if (uc > 0)
		{
			if (dc > 0)
			{
				return (uOrder + dOrder) / 2;
			}
		}
		if (uc > 0)
		{
			return uOrder;
		}
		if (dc > 0)
		{
			return dOrder;
		}
		return 0;
	}

	/// <summary>
	/// Number of layers a node should cover, cached per node. It is 1 when SpanLargeNodes is off.
	/// An int LayerSpan trait gives at least 1, with no upper cap.
	/// </summary>
	private int getLayerSpan(NodeLayout node)
	{
		if (layerSpans.ContainsKey(node))
			return layerSpans[node];

		if (!settings.SpanLargeNodes)
		{
			layerSpans[node] = 1;
			return 1;
		}

		if (node.Node != null && node.Node.Traits.Contains(LayeredLayoutTraits.LayerSpan))
		{
			var value = node.Node.Traits[LayeredLayoutTraits.LayerSpan];
			if (value is int)
			{
				var span = Math.Max(1, (int)value);
				layerSpans[node] = span;
				return span;
			}
		}

		// The average covers nodes tied to a diagram node, measured the first time any span is
		// computed. It falls back to 1 when there are none.
		if (averageNodeHeight == 0)
		{
			double total = 0;
			int count = 0;
			foreach (var item in layoutGraph.Nodes)
			{
				if (item.Node != null)
				{
					total += settings.Orientation == Orientation2.Vertical ? item.Bounds.Height : item.Bounds.Width;
					count++;
				}
			}

			averageNodeHeight = count > 0 ? total / count : 1;
		}

		var size = settings.Orientation == Orientation2.Vertical ? node.Bounds.Height : node.Bounds.Width;
		var unit = averageNodeHeight + settings.LayerDistance;
		// Size plus one LayerDistance, in units of average node plus LayerDistance, rounded and
		// clamped to 1 to 5. An average of 50 with LayerDistance 30 turns a node of 210 into (210
		// + 30) / 80 = 3 layers.
		var layerCount = (int)Math.Round((size + settings.LayerDistance) / unit);
		var result = Math.Min(5, Math.Max(1, layerCount));

		layerSpans[node] = result;
		return result;
	}
}
