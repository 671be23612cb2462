/*
 * Computes a layered drawing of a graph: it builds a LayoutModel, gives each node a layer, orders
 * the nodes inside each layer, turns those orders into coordinates and writes node bounds and link
 * point lists back to the graph. RunLayout runs the steps in a fixed sequence. Each later step
 * reads what earlier ones left in the shared Layers lists and in the LayoutData stored in every
 * node's Tag (Layer, GridPosition, the barycenter fields and the dummy flag). Links that skip
 * layers are split by dummy nodes, one per crossed layer, and _BuildRoutes folds those chains back
 * into bend points. Final placement goes either through the class-and-block alignment in
 * _EliminateCrossingNodeSlots or through the column grid in _PlaceNodes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Graphs;
using PointF = System.Drawing.PointF;
using IxvoTran.Layout;
using LayoutDirection = LinkStyle;

/// <summary>
/// Implements a layered layout according to Sugiyama et.al.
/// </summary>
internal class LayeredLayoutSolver 
{
	/// <summary>
	/// Nodes of each layer in their current order, indexed by the Layer value in each node's
	/// LayoutData. _AssignLayers rebuilds it on every run and dummy insertion grows it in place, so
	/// list order and GridPosition have to be kept in step by the steps that reorder nodes.
	/// </summary>
	private List<GridNodeList> Layers;

	/// <summary>
	/// Advisory text about SwapPairsIterations; each unit of that setting costs one full pair-swap
	/// sweep over all layers in _SwapPairs.
	/// </summary>
	internal const string PairSwapWarning = "WARNING: 3 or 4 pair-swap sweeps are usually enough for LayeredLayout to find a good enough layout according to the evaluation function. The function reaches a (local) minima at that point, and setting larger SwapPairIterations values does not help finding better configurations, but just wastes processing time.";

	/// <summary>
	/// Layers stays null until RunLayout assigns layers, so the private helpers only work during a
	/// run.
	/// </summary>
	public LayeredLayoutSolver() 
	{
		Layers = null;
	}

	/// <summary>
	/// Same as RunLayout without a progress callback; false only when layer assignment fails.
	/// </summary>
	public bool Layout(IGraph graph, HierarchicalLayoutSettings options)
	{
		return RunLayout(graph, options, null);
	}

	/// <summary>
	/// Mirrors the model into a plain Graph so its cycle removal can be used: each LayoutVertex
	/// gets a Vertex and each LayoutEdge an Edge with the same weight, and the two maps lead from
	/// the copies back to the model. All vertices are created before any edge because each edge
	/// finds its end vertices through the RuntimeData entry written on the nodes in the first loop.
	/// </summary>
	static Graph CreateMappedGraph(LayoutModel graph, Dictionary<Vertex, LayoutVertex> nodeMap, Dictionary<Edge, LayoutEdge> linkMap)
	{
		var g = new Graph();
		foreach (LayoutVertex node in graph.Nodes)
		{
			var v = new Vertex();
			g.Vertices.Add(v);
			nodeMap[v] = node;
			node.Node.RuntimeData[StringDecoder.Lookup(33324)] = v;
		}

		foreach (LayoutEdge link in graph.Links)
		{
			var e = g.AddEdge(
				link.Origin.Node.RuntimeData[StringDecoder.Lookup(33324)] as Vertex,
				link.Destination.Node.RuntimeData[StringDecoder.Lookup(33324)] as Vertex);
			linkMap[e] = link;
			link.Link.RuntimeData[StringDecoder.Lookup(33324)] = e;
			e.Weight = link.Link.Weight;
		}

		return g;
	}

	/// <summary>
	/// Returns false only when _AssignLayers fails; a model without nodes returns true before
	/// anything is placed. When a callback is given it receives (value, 17) after the main stages
	/// and (17, 17) before the results are written back.
	/// </summary>
	public bool RunLayout(IGraph graph, HierarchicalLayoutSettings options, ProgressCallback progress) 
	{
		context = new LayoutModel(graph);

		// With EnforceLinkFlow, every edge that MakeAcyclic reports as a back edge has its model
		// link reversed before layering; the point lists of links marked reversed are flipped
		// again at the end.
		if (options.EnforceLinkFlow)
		{
			var nodeMap = new Dictionary<Vertex, LayoutVertex>();
			var linkMap = new Dictionary<Edge, LayoutEdge>();
			var underlyingGraph = CreateMappedGraph(context, nodeMap, linkMap);
			var backEdges = underlyingGraph.MakeAcyclic();

			foreach (var edge in backEdges)
			{
				linkMap[edge].Reverse();
			}
		}

		if (context.Nodes.Count == 0)
			return true;

		this.options = options;
		this.progress = progress;
		// progressMax is fixed at 17; each stage call below advances progressValue by one, and
		// _ReduceCrossings and _SwapPairs advance it further once or twice per sweep.
		progressValue = 0;
		progressMax = 17;
		if (this.progress != null)
			this.progress(progressValue, progressMax);

		// Fresh LayoutData for every node: Layer -1 marks it unassigned for _PropagateLayers,
		// Weight/Slot and Depth/Lane later hold the barycenter and neighbor count toward the
		// previous and next layer, Span/Offset snapshot those counts for _BalanceLayers, and
		// IsLocked is reserved for dummies.
		foreach (var node in context.Nodes)
		{
			var ad = new LayoutData();

			ad.Layer = -1;
			ad.Weight = 0d;
			ad.Depth = 0d;

			ad.Slot = 0;
			ad.Lane = 0;

			ad.Span = 0d;
			ad.Offset = 0d;
			ad.GridPosition = 0d;
			ad.IsLocked = false;

			node.Tag = ad;
		}

		// Tag slot 1 of a link holds how many dummy nodes precede it in its chain; it starts at 0
		// and _InsertDummyNodes raises it for split links.
		foreach (var link in context.Links)
		{
			link.SetTag(1, 0);
		}

		if (!_AssignLayers(graph))
			return false;

		// A node's first grid position is its index in its layer; later steps may move it to
		// fractional values.
		foreach (var layer in Layers)
		{
			for (int n = 0; n < layer.Count; n++)
				(layer[n].Tag as LayoutData).GridPosition = n;
		}

		if (this.progress != null)
			this.progress(progressValue++, progressMax);

		// Order matters: dummies must exist before crossings are counted, sorting renumbers
		// positions as integers, pair swapping refines that order, and balancing then spreads
		// positions into fractional values that the placement steps read.
		_InsertDummyNodes();
		_ReduceCrossings();
		_SwapPairs();
		_BalanceLayers();

		if (this.progress != null)
			this.progress(progressValue++, progressMax);

		// With a factor of exactly 1 compaction would leave every gap unchanged, so it is skipped.
		if (options.LinksCompactFactor != 1)
			_CompactLinks();

		if (this.progress != null)
			this.progress(progressValue++, progressMax);

		// The alignment placement keeps every node of a dummy chain at the same cross coordinate;
		// the grid placement derives coordinates from GridPosition columns.
		if (options.StraightenLongLinks)
			_EliminateCrossingNodeSlots();
		else
			_PlaceNodes();

		if (this.progress != null)
			this.progress(progressValue++, progressMax);

		// The statistics also see dummy nodes and links, since they are in the model at this
		// point.
		foreach (var node in context.Nodes)
		{
			options.Statistics.RecordNode(node);
		}

		foreach (var link in context.Links)
		{
			options.Statistics.RecordLink(link);
		}

		options.Statistics.LayerCount = this.Layers.Count;

		// Routes are built after the final bounds so bend points use the dummies' placed centers;
		// this step also restores each split link's real origin.
		_BuildRoutes();

		if (this.progress != null)
			this.progress(progressMax, progressMax);

		// Only model nodes backed by a graph node receive bounds; the rest are skipped.
		foreach (var currNode in context.Nodes)
		{
			if (currNode.Node != null)
				currNode.Node.Bounds = currNode.Bounds;
		}

		foreach (var currLink in context.Links)
		{
			if (currLink.Link != null)
			{
				// Tag slot 2 holds the point list built by _BuildRoutes, from the origin's center
				// through any dummy centers to the destination's center.
				var curr = currLink.GetTag(2);
				if (curr != null)
				{
					var list = curr as ArrayList;
					// A link marked reversed gets its points in reverse order before they are
					// handed to it.
					if (currLink.IsReversed)
						list.Reverse();
					currLink.Link.SetPoints(list);
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Neighbors in both directions, origins of incoming links first; a node linked several times
	/// appears several times, and a self-loop yields the node itself.
	/// </summary>
	private List<LayoutVertex> _GetLinkedNodes(LayoutVertex node) 
	{
		List<LayoutVertex> linked = new List<LayoutVertex>();

		foreach (LayoutEdge link in node.InLinks) 
		{
			linked.Add(link.Origin);
		}
		foreach (LayoutEdge link in node.OutLinks) 
		{
			linked.Add(link.Destination);
		}
		return linked;
	}

	/// <summary>
	/// Fills Layers and each node's Layer with one of three strategies, tried in this order:
	/// breadth-first depths from StartNode, longest-path layering when EnforceLinkFlow is set, or a
	/// GraphCycles solution followed by propagation, splitting, custom layers and same-layer
	/// repair. Returns false only when that solution is null.
	/// </summary>
	private bool _AssignLayers(IGraph graph) 
	{
		LayoutVertex startNode = options.StartNode != null? context.NodeMap[options.StartNode] : null;
		LayoutVertex endNode = options.EndNode != null? context.NodeMap[options.EndNode] : null;

		if (startNode != null)
		{
			// Generate an undirected search and assign layer to each node.

			var depths = new Dictionary<LayoutVertex, int>();

			var searchQueue = new Queue<LayoutVertex>();

			depths[startNode] = 0;
			searchQueue.Enqueue(startNode);

			int maxDepth = 0;

			// A node's depth is set once, when first reached: one more than the deepest neighbor
			// that already has a depth, or that depth itself for EndNode. Example: links A-B, B-C
			// and A-C from start A give B depth 1 and then C depth 2, because B is known when C is
			// reached.
			while (searchQueue.Count > 0)
			{
				var current = searchQueue.Dequeue();

				foreach (var next in _GetLinkedNodes(current))
				{
					if (!depths.ContainsKey(next))
					{
						int depth = 0;
						foreach (var predecessor in _GetLinkedNodes(next))
						{
							if (depths.ContainsKey(predecessor))
								depth = Math.Max(depth, depths[predecessor]);
						}
						if (next != endNode)
							++depth;
						depths[next] = depth;
						searchQueue.Enqueue(next);
						maxDepth = Math.Max(depth, maxDepth);
					}
				}
			}
			// EndNode then gets a new last layer of its own. Nodes never reached from StartNode
			// get no depth and stay out of Layers.
			if (endNode != null)
			{
				depths[endNode] = maxDepth = maxDepth + 1;
			}
			Layers = new List<GridNodeList>();
			for (int n = 0; n <= maxDepth; n++)
				Layers.Add(new GridNodeList());
			foreach (var node in depths.Keys)
			{
				int depth = depths[node];
				((LayoutData)node.Tag).Layer = depth;
				Layers[depth].Add(node);
			}
		}
		else if (options.EnforceLinkFlow)
		{
			var depths = new Dictionary<LayoutVertex, int>();
			// Longest-path layering: nodes without incoming links start at depth 0, and each
			// successor is raised to one more than its deepest predecessor seen so far, re-queued
			// unless already waiting. Only nodes reachable from such a start node receive a depth.
			var comparer = new RankComparer();
			comparer.ranks = depths;
			var startNodes = new List<LayoutVertex>();
			var searchQueue = new Queue<LayoutVertex>();

			foreach (var node in context.Nodes)
			{
				if (node.InLinks.Count == 0)
				{
					startNodes.Add(node);
					depths[node] = 0;
					searchQueue.Enqueue(node);
				}
			}

			while (searchQueue.Count > 0)
			{
				var current = searchQueue.Dequeue();

				foreach (var link in current.OutLinks)
				{
					var next = link.Destination;

					if (!depths.ContainsKey(next))
						depths.Add(next, depths[current] + 1);
					else
						depths[next] = Math.Max(depths[next], depths[current] + 1);

					if (!searchQueue.Contains(next))
						searchQueue.Enqueue(next);
				}
			}

			// maxDepth is taken before the pull step below, which only moves a node to one less
			// than a successor's depth, so the layer count stays large enough.
			int maxDepth = 0;
			foreach (LayoutVertex node in depths.Keys)
				maxDepth = Math.Max(maxDepth, depths[node]);

			// Nodes are visited deepest first, so each successor's depth is settled when a node is
			// pulled down to one layer above its nearest successor. Example: A at 0 linking only
			// to D at 2 moves to 1; a node whose nearest successor is at 1 stays at 0.
			var orderedNodes = new List<LayoutVertex>();
			orderedNodes.AddRange(depths.Keys);
			orderedNodes.Sort(comparer.CompareRanks);

			foreach (var node in orderedNodes)
			{
				var target = int.MaxValue;
				if (node.OutLinks.Count != 0)
				{
					foreach (var link in node.OutLinks)
						target = Math.Min(target, depths[link.Destination]);

					if (target > 1)
						depths[node] = target - 1;
				}
			}

			Layers = new List<GridNodeList>();
			for (int n = 0; n < maxDepth + 1; n++)
				Layers.Add(new GridNodeList());
			foreach (LayoutVertex node in depths.Keys)
			{
				int layer = depths[node];
				((LayoutData)node.Tag).Layer = layer;
				Layers[layer].Add(node);
			}
		}
		else
		{
			// The solution's nodes seed one layer each, in solution order; every other node gets
			// its layer by propagation from them.
			var sol = GraphCycles.FindCycleWithin(graph, options.TimeLimit);
			if (sol == null)
				return false;

			if (this.progress != null)
				this.progress(progressValue++, progressMax);

			Layers = new List<GridNodeList>();
			for (int n = 0; n < sol.Nodes.Count; n++)
				Layers.Add(new GridNodeList());
			for (int n = 0; n < sol.Nodes.Count; n++)
			{
				LayoutVertex vertex = null;
				foreach (var currNode in context.Nodes)
				{
					if (currNode.Node == sol.Nodes[n])
					{
						vertex = currNode;
						break;
					}
				}
				(vertex.Tag as LayoutData).Layer = n;
				Layers[n].Add(vertex);
			}
			// Propagation puts unassigned successors one layer further and unassigned predecessors
			// one layer earlier, recursively, appending layers as needed.
			foreach (ILayoutNode solutionNode in sol.Nodes)
			{
				LayoutVertex vertex = null;
				foreach (var currNode in context.Nodes)
				{
					if (currNode.Node == solutionNode)
					{
						vertex = currNode;
						break;
					}
				}
				_PropagateLayers(vertex);
			}
			// Splitting applies only above 50 nodes and caps a layer at a tenth of the total,
			// rounded down. Example: 60 nodes allow 6 per layer.
			var countNodesInLayers = 0;
			foreach (GridNodeList layer in Layers)
				countNodesInLayers += layer.Count;

			var maxNodesInLayer = countNodesInLayers / 10;
			if (countNodesInLayers > 50 && options.SplitLayers)
			{
				var mustRepeat = true;
				while (mustRepeat)
				{
					mustRepeat = false;
					foreach (var currLayer in Layers)
					{
						if (currLayer.Count > maxNodesInLayer)
						{
							var outsiders = new SortedList();

							foreach (var currNode in currLayer)
							{
								var layout = currNode.Tag as LayoutData;

								// The score adds one for each neighbor in the same or an earlier
								// layer and subtracts one for each neighbor in a later layer; only
								// positive scores qualify. The SortedList is keyed by score, so
								// among nodes with equal scores only the last one seen is kept.
								var isCandidate = 0;
								var layer = layout.Layer;
								foreach (var outLink in currNode.OutLinks)
								{
									if ((outLink.Destination.Tag as LayoutData).Layer <= layer)
										isCandidate++;
									else
										isCandidate--;
								}
								foreach (var inLink in currNode.InLinks)
								{
									if ((inLink.Origin.Tag as LayoutData).Layer <= layer)
										isCandidate++;
									else
										isCandidate--;
								}
								if (isCandidate > 0)
									outsiders[isCandidate] = currNode;
							}

							if (outsiders.Keys.Count == 0)
								continue;

							mustRepeat = true;

							GridNodeList nextLayer = null;
							var idx = Layers.IndexOf(currLayer);
							if (idx == Layers.Count - 1)
							{
								nextLayer = new GridNodeList();
								Layers.Add(nextLayer);
							}
							else
								nextLayer = Layers[idx + 1];

							LayoutVertex node;
							// Highest scores move first into the next layer, created when the
							// current one is last, until the layer fits the cap or candidates run
							// out; the scan then restarts from the first layer because Layers may
							// have changed.
							while (outsiders.Keys.Count > 0 && currLayer.Count > maxNodesInLayer)
							{
								node = outsiders.GetByIndex(outsiders.Count - 1) as LayoutVertex;
								outsiders.RemoveAt(outsiders.Count - 1);
								nextLayer.Add(node);
								currLayer.Remove(node);
								(node.Tag as LayoutData).Layer++;
							}
							break;
						}
						if (mustRepeat)
							break;
					}
				}
			}
			// A Layer trait holding an Int32 overrides the computed layer. Negative values count
			// from the end, so -1 means the last layer; values out of range are clamped to the
			// first or last layer.
			if (options.EnableCustomLayers)
			{
				foreach (var currNode in context.Nodes)
				{
					var hasCustomLayer = false;
					var customLayer = 0;
					if (currNode.Node.Traits.Contains(LayeredLayoutTraits.Layer))
					{
						if (currNode.Node.Traits[LayeredLayoutTraits.Layer] is Int32)
						{
							hasCustomLayer = true;
							customLayer = (int)currNode.Node.Traits[LayeredLayoutTraits.Layer];
						}
					}
					if (hasCustomLayer)
					{
						var currLayout = currNode.Tag as LayoutData;
						var currLayer = Layers[currLayout.Layer];
						if (currLayer != null)
							currLayer.Remove(currNode);

						if (customLayer < 0)
						{
							customLayer = Layers.Count + customLayer;
							if (customLayer < 0)
								customLayer = 0;
						}
						else if (customLayer > Layers.Count - 1)
							customLayer = Layers.Count - 1;

						Layers[customLayer].Add(currNode);
						currLayout.Layer = customLayer;
					}
				}
			}

			// While any link between two distinct nodes ends in the same layer it starts in, its
			// destination is pushed one layer down, adding a layer when needed. The layer is left
			// alone when it would become empty.
			var needsIteration = true;
			while (needsIteration)
			{
				needsIteration = false;

				// iCounter is the index of the layer being scanned; at the first layer with such a
				// link the scan stops after moving the targets and starts again from layer 0.
				var iCounter = 0;
				var emptyNodes = new List<LayoutVertex>();

				foreach (var currLayer in Layers)
				{
					emptyNodes.Clear();
					foreach (var currNode in currLayer)
					{
						foreach (var outLink in currNode.OutLinks)
						{
							if (outLink.Destination != currNode && (outLink.Destination.Tag as LayoutData).Layer == iCounter)
							{
								if (!emptyNodes.Contains(outLink.Destination))
									emptyNodes.Add(outLink.Destination);
								needsIteration = true;
							}
						}
					}
					if (needsIteration)
					{
						var nextEmptyLayer = Layers[iCounter];
						GridNodeList layer = null;
						if (iCounter == Layers.Count - 1)
						{
							layer = new GridNodeList();
							Layers.Add(layer);
						}
						else
							layer = Layers[iCounter + 1];

						foreach (var targetNode in emptyNodes)
						{
							if (nextEmptyLayer.Count > 1)
							{
								layer.Add(targetNode);
								nextEmptyLayer.Remove(targetNode);
								(targetNode.Tag as LayoutData).Layer++;
							}
						}
						break;
					}
					iCounter++;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Ascending by GridPosition; used to bring list order in line with positions and to sort
	/// neighbor lists.
	/// </summary>
	private static int _CompareNodesByPermutation(LayoutVertex x, LayoutVertex y) 
	{
		LayoutData Xld = x.Tag as LayoutData;
		LayoutData Yld = y.Tag as LayoutData;
		if (Xld.GridPosition < Yld.GridPosition)
			return -1;
		if (Xld.GridPosition > Yld.GridPosition)
			return 1;
		return 0;
	}

	/// <summary>
	/// separations[layer][rank] is the gap between the node at that rank and the next one in the
	/// layer, so the value is stored at node's own rank; callers pass the left node of the pair
	/// first.
	/// </summary>
	private void _SetSeparation(LayoutVertex node, LayoutVertex next, float value)
	{
		int layer = Layout(node).Layer;
		int rank = Layout(node).Rank;
		separations[layer][rank] = value;
	}

	/// <summary>
	/// Distance between two nodes of node's layer as the sum of the gaps between their ranks, in
	/// either order. Example: ranks 3 and 1 give separations[layer][1] + separations[layer][2]; a
	/// node with itself gives 0.
	/// </summary>
	private float _GetSeparation(LayoutVertex node, LayoutVertex other)
	{
		int layer = Layout(node).Layer;
		int rank1 = Layout(node).Rank;
		int rank2 = Layout(other).Rank;
		float distance = 0f;
		for (int n = Math.Min(rank1, rank2); n < Math.Max(rank1, rank2); n++)
			distance += separations[layer][n];
		return distance;
	}

	/// <summary>
	/// Left classes come from scanning each layer left to right, right classes from scanning right
	/// to left; the maps are kept in fields that the placement steps read.
	/// </summary>
	private List<List<LayoutVertex>> _ComputeLeftClasses()
	{
		return _ComputeClasses(ref leftClasses, 1);
	}

	private List<List<LayoutVertex>> _ComputeRightClasses()
	{
		return _ComputeClasses(ref rightClasses, -1);
	}

	/// <summary>
	/// A scan of layer l starts in class l and switches to the class of the first node it meets
	/// that already has one, which can only be a dummy labeled through its chain from an earlier
	/// layer. Labeling a dummy labels its whole chain, so a chain never spans two classes. The
	/// result lists each class's members by class number, null where no node has that number.
	/// </summary>
	private List<List<LayoutVertex>> _ComputeClasses(ref Dictionary<LayoutVertex, int> classes, int direction)
	{
		classes = new Dictionary<LayoutVertex, int>();
		for (int l = 0; l < Layers.Count; l++)
		{
			int current = l;
			var layer = Layers[l];
			for (int n = direction == 1 ? 0 : layer.Count - 1; 0 <= n && n < layer.Count; n += direction)
			{
				var node = layer[n];
				if (!classes.ContainsKey(node))
				{
					classes[node] = current;
					if (_IsDummy(node))
					{
						foreach (var chainNode in _GetDummyNodes(node))
							classes[chainNode] = current;
					}
				}
				else
				{
					current = classes[node];
				}
			}
		}

		var result = new List<List<LayoutVertex>>();
		for (int l = 0; l < Layers.Count; l++)
			result.Add(null);
		foreach (var pair in classes)
		{
			if (result[pair.Value] == null)
				result[pair.Value] = new List<LayoutVertex>();
			result[pair.Value].Add(pair.Key);
		}
		return result;
	}

	/// <summary>
	/// Classes are placed in increasing number, so a class can lean on classes numbered lower.
	/// Inside a class each block is packed as far left as its left neighbors allow; the class is
	/// then shifted so its closest right neighbor of another class sits exactly one separation
	/// away.
	/// </summary>
	private Dictionary<LayoutVertex, float> _PlaceLeftClasses(List<List<LayoutVertex>> classes)
	{
		var metaX = new Dictionary<LayoutVertex, float>();
		for (int l = 0; l < Layers.Count; l++)
		{
			var nodes = classes[l];
			if (nodes == null)
				continue;

			for (int n = 0; n < nodes.Count; n++)
			{
				var node = nodes[n];
				if (!metaX.ContainsKey(node))
					_PlaceLeftBlock(node, metaX, l);
			}

			var shift = float.PositiveInfinity;
			foreach (var node in nodes)
			{
				var right = _GetRightNeighbor(node);
				if (right != null && leftClasses[right] != l)
					shift = Math.Min(shift, metaX[right] - metaX[node] - _GetSeparation(node, right));
			}

			if (float.IsPositiveInfinity(shift))
			{
				var offsets = new List<float>();
				foreach (var node in nodes)
				{
					var neighbors = new List<LayoutVertex>();
					neighbors.AddRange(prevLayerNeighbors[node]);
					neighbors.AddRange(nextLayerNeighbors[node]);
					foreach (var neighbor in neighbors)
					{
						if (leftClasses[neighbor] < l)
							offsets.Add(metaX[neighbor] - metaX[node]);
					}
				}
				// Without such a right neighbor, the shift is the median offset to adjacent-layer
				// neighbors of lower classes. Example: offsets -2, 1 and 4 give 1; offsets -2 and
				// 4 give 1; no offsets give 0.
				offsets.Sort();
				if (offsets.Count == 0)
					shift = 0f;
				else if (offsets.Count % 2 == 1)
					shift = offsets[offsets.Count / 2];
				else
					shift = (offsets[offsets.Count / 2 - 1] + offsets[offsets.Count / 2]) / 2f;
			}

			foreach (var node in nodes)
				metaX[node] += shift;
		}
		return metaX;
	}

	/// <summary>
	/// Mirror of _PlaceLeftClasses: blocks are packed toward their right neighbors, and each class
	/// is shifted so its closest left neighbor of another class sits exactly one separation away,
	/// or by the median neighbor offset when there is none.
	/// </summary>
	private Dictionary<LayoutVertex, float> _PlaceRightClasses(List<List<LayoutVertex>> classes)
	{
		var metaX = new Dictionary<LayoutVertex, float>();
		for (int l = 0; l < Layers.Count; l++)
		{
			var nodes = classes[l];
			if (nodes == null)
				continue;

			for (int n = 0; n < nodes.Count; n++)
			{
				var node = nodes[n];
				if (!metaX.ContainsKey(node))
					_PlaceRightBlock(node, metaX, l);
			}

			var shift = float.NegativeInfinity;
			foreach (var node in nodes)
			{
				var left = _GetLeftNeighbor(node);
				if (left != null && rightClasses[left] != l)
					shift = Math.Max(shift, metaX[left] - metaX[node] + _GetSeparation(left, node));
			}

			if (float.IsNegativeInfinity(shift))
			{
				var offsets = new List<float>();
				foreach (var node in nodes)
				{
					var neighbors = new List<LayoutVertex>();
					neighbors.AddRange(prevLayerNeighbors[node]);
					neighbors.AddRange(nextLayerNeighbors[node]);
					foreach (var neighbor in neighbors)
					{
						if (rightClasses[neighbor] < l)
							offsets.Add(metaX[neighbor] - metaX[node]);
					}
				}
				offsets.Sort();
				if (offsets.Count == 0)
					shift = 0f;
				else if (offsets.Count % 2 == 1)
					shift = offsets[offsets.Count / 2];
				else
					shift = (offsets[offsets.Count / 2 - 1] + offsets[offsets.Count / 2]) / 2f;
			}

			foreach (var node in nodes)
				metaX[node] += shift;
		}
		return metaX;
	}

	/// <summary>
	/// Class number of every node from the left-to-right and right-to-left scans.
	/// </summary>
	private Dictionary<LayoutVertex, int> leftClasses;
	private Dictionary<LayoutVertex, int> rightClasses;
	/// <summary>
	/// Gap after each node, per layer and rank; see _SetSeparation.
	/// </summary>
	private float[][] separations;
	/// <summary>
	/// Each node's neighbors in the following and preceding layer, sorted by GridPosition; filled
	/// by _EliminateCrossingNodeSlots.
	/// </summary>
	private Dictionary<LayoutVertex, List<LayoutVertex>> nextLayerNeighbors;
	private Dictionary<LayoutVertex, List<LayoutVertex>> prevLayerNeighbors;
	/// <summary>
	/// Each long link to its dummies in creation order, and each dummy back to its long link.
	/// </summary>
	private Dictionary<LayoutEdge, List<LayoutVertex>> dummyChains;
	private Dictionary<LayoutVertex, LayoutEdge> dummyLinks;


	public const int ProgressStepOne = 1;
	public const int ProgressStepTwo = 2;

	private int progressValue;
	private int progressMax;

	private LayoutModel context;
	private HierarchicalLayoutSettings options;

	private ProgressCallback progress;

	/// <summary>
	/// Appends the dummy to its long link's chain, so a chain lists dummies in creation order
	/// starting next to the link's origin.
	/// </summary>
	private void _SetData(LayoutVertex node, LayoutEdge link) 
	{
		dummyLinks[node] = link;

		if (!dummyChains.ContainsKey(link))
			dummyChains[link] = new List<LayoutVertex>();

		dummyChains[link].Add(node);
	}

	private LayoutData Layout(LayoutVertex node) 
	{
		return node.Tag as LayoutData;
	}

	/// <summary>
	/// IsLocked is set only on nodes created by _InsertDummyNodes, so it serves as the dummy
	/// marker.
	/// </summary>
	private bool _IsDummy(LayoutVertex node) 
	{
		return Layout(node).IsLocked;
	}

	/// <summary>
	/// All dummies created for the same long link as node; node must be a dummy.
	/// </summary>
	private List<LayoutVertex> _GetDummyNodes(LayoutVertex node) 
	{
		return dummyChains[dummyLinks[node]];
	}

	/// <summary>
	/// Ranks and gaps come from the sorted layers, crossing dummy segments are untangled, then a
	/// left-packed and a right-packed placement are averaged. The regular nodes between dummies are
	/// rebalanced in a downward and an upward sweep, and finally layers are stacked along the other
	/// axis. Dummies keep the averaged coordinate, so every chain stays straight.
	/// </summary>
	private void _EliminateCrossingNodeSlots()
	{
		foreach (var currLayer in Layers)
			currLayer.Sort(_CompareNodesByPermutation);

		// The initial gap after a node is NodeDistance plus half of both node extents across the
		// layer; the last node's entry is only NodeDistance and is never summed. Example: widths
		// 40 and 60 with NodeDistance 20 give 70.
		separations = new float[Layers.Count][];
		for (int r = 0; r < Layers.Count; r++)
		{
			var layer = Layers[r];
			separations[r] = new float[layer.Count];
			for (int t = 0; t < layer.Count; t++)
			{
				var node = layer[t];
				Layout(node).Rank = t;
				separations[r][t] = options.NodeDistance;
				if (t < layer.Count - 1)
				{
					if (options.Orientation == RouteMode.Vertical)
						separations[r][t] += (node.Bounds.Width + layer[t + 1].Bounds.Width) / 2f;
					else
						separations[r][t] += (node.Bounds.Height + layer[t + 1].Bounds.Height) / 2f;
				}
			}
		}

		nextLayerNeighbors = new Dictionary<LayoutVertex, List<LayoutVertex>>();
		prevLayerNeighbors = new Dictionary<LayoutVertex, List<LayoutVertex>>();
		foreach (var node in context.Nodes)
		{
			nextLayerNeighbors[node] = new List<LayoutVertex>();
			prevLayerNeighbors[node] = new List<LayoutVertex>();
		}

		// Each link is entered from its earlier-layer end to its later-layer end whatever its
		// direction, so the maps describe adjacency between layers.
		foreach (var link in context.Links)
		{
			var originLayout = link.Origin.Tag as LayoutData;
			var destinationLayout = link.Destination.Tag as LayoutData;
			LayoutVertex later, earlier;
			if (originLayout.Layer > destinationLayout.Layer)
			{
				later = link.Origin;
				earlier = link.Destination;
			}
			else
			{
				earlier = link.Origin;
				later = link.Destination;
			}
			nextLayerNeighbors[earlier].Add(later);
			prevLayerNeighbors[later].Add(earlier);
		}

		foreach (var neighbors in nextLayerNeighbors.Values)
			neighbors.Sort(_CompareNodesByPermutation);

		foreach (var neighbors in prevLayerNeighbors.Values)
			neighbors.Sort(_CompareNodesByPermutation);

		// For two dummies in a layer whose next-layer neighbors are both dummies in reversed
		// order, those neighbors trade GridPosition, rank and list slot, so the two long links do
		// not cross between these layers.
		for (int l = 0; l < Layers.Count - 1; l++)
		{
			var layer = Layers[l];
			for (int n = 0; n < layer.Count - 1; n++)
			{
				var node = layer[n];
				if (Layout(node).IsLocked)
				{
					var next = nextLayerNeighbors[node][0];
					var nextLayout = Layout(next);
					if (nextLayout.IsLocked)
					{
						for (int k = n + 1; k < layer.Count; k++)
						{
							var other = layer[k];
							if (Layout(other).IsLocked)
							{
								var otherNext = nextLayerNeighbors[other][0];
								var otherNextLayout = Layout(otherNext);
								if (otherNextLayout.IsLocked && nextLayout.GridPosition > otherNextLayout.GridPosition)
								{
									double position = nextLayout.GridPosition;
									nextLayout.GridPosition = otherNextLayout.GridPosition;
									otherNextLayout.GridPosition = position;

									int rank = Layout(next).Rank;
									int otherRank = Layout(otherNext).Rank;
									Layers[l + 1][rank] = otherNext;
									Layers[l + 1][otherRank] = next;
									Layout(next).Rank = otherRank;
									Layout(otherNext).Rank = rank;
								}
							}
						}
					}
				}
			}
		}

		var metaL1 = _ComputeLeftClasses();
		var metaL2 = _ComputeRightClasses();
		var metaX1 = _PlaceLeftClasses(metaL1);
		var metaX2 = _PlaceRightClasses(metaL2);

		// Example: a node at 10 in the left placement and 30 in the right one gets 20.
		var metaX = new Dictionary<LayoutVertex, float>();
		foreach (var node in context.Nodes)
		{
			metaX[node] = (metaX1[node] + metaX2[node]) / 2f;
		}

		// isFixed marks a dummy whose next dummy, past a run of regular nodes, sits exactly at the
		// summed separation, leaving that run no room. isCenter holds for a dummy the sweep
		// direction in which the gap after it is rebalanced, 0 meaning none.
		var isCenter = new Dictionary<LayoutVertex, int>();
		var isFixed = new Dictionary<LayoutVertex, bool>();

		foreach (var layer in Layers)
		{
			int start = -1;

			for (int i = 0; i < layer.Count; i++)
			{
				var node = layer[i];
				isCenter[node] = 0;
				isFixed[node] = false;

				if (_IsDummy(node))
				{
					if (start == -1)
					{
						start = i;
					}
					else if (start == i - 1)
					{
						start = i;
					}
					else
					{
						isCenter[layer[start]] = 0;
						if (metaX[node] - metaX[layer[start]] == _GetSeparation(layer[start], node))
							isFixed[layer[start]] = true;
						else
							isFixed[layer[start]] = false;
						start = i;
					}
				}
			}
		}

		// Sweep 1 runs downward and -1 upward. In each layer the regular nodes before the first
		// dummy, after the last dummy and, when marked for this sweep, between two dummies are
		// balanced toward the layer just left, bounded by the dummies around them.
		foreach (var sweepDirection in new int[] { 1, -1 })
		{
			var i = (sweepDirection == 1)? 0 : Layers.Count - 1;
			var step = sweepDirection;

			while (0 <= i && i < Layers.Count)
			{
				var layer = Layers[i];
				var start = _FindFirstDummy(layer);

				LayoutVertex left;
				List<LayoutVertex> middle;
				if (start != -1)
				{
					left = layer[start];
					middle = new List<LayoutVertex>();
					for (int n = 0; n < start; n++)
						middle.Add(layer[n]);
				}
				else
				{
					left = null;
					middle = layer;
				}
				if (middle.Count > 0)
				{
					_BalanceGroup(metaX, null, left, sweepDirection, middle);

					// Gaps are reset to the positions just chosen, so later separation sums in
					// this layer measure the actual spacing rather than the initial minimum.
					for (int n = 0; n < middle.Count - 1; n++)
					{
						_SetSeparation(middle[n], middle[n + 1], metaX[middle[n + 1]] - metaX[middle[n]]);
					}

					if (left != null)
					{
						_SetSeparation(middle[middle.Count - 1], left, metaX[left] - metaX[middle[middle.Count - 1]]);
					}
				}

				while (left != null)
				{
					var right = _GetNextDummy(layer, left);

					if (right == null)
					{
						start = Layout(left).Rank;
						middle = new List<LayoutVertex>();
						for (int n = start + 1; n < layer.Count; n++)
							middle.Add(layer[n]);

						if (middle.Count > 0)
						{
							_BalanceGroup(metaX, left, null, sweepDirection, middle);

							for (int n = 0; n < middle.Count - 1; n++)
							{
								_SetSeparation(middle[n], middle[n + 1], metaX[middle[n + 1]] - metaX[middle[n]]);
							}

							_SetSeparation(left, middle[0], metaX[middle[0]] - metaX[left]);
						}
					}
					else if (isCenter[left] == sweepDirection)
					{
						start = Layout(left).Rank;
						var end2 = Layout(right).Rank;
						middle = new List<LayoutVertex>();
						for (int n = start + 1; n < end2; n++)
							middle.Add(layer[n]);

						if (middle.Count > 0)
						{
							_BalanceGroup(metaX, left, right, sweepDirection, middle);
						}

						// Once its following gap is handled the left dummy counts as isFixed for
						// _MarkBalancedNodes.
						isFixed[left] = true;
					}

					left = right;
				}

				_MarkBalancedNodes(i, sweepDirection, isCenter, isFixed);
				i += step;
			}
		}

		// Layers are stacked across: y starts at the margin and grows by each layer's largest
		// extent plus LayerDistance; any direction other than TopToBottom walks the layers from
		// last to first.
		float y;
		if (options.Orientation == RouteMode.Vertical)
			y = options.Margins.Height;
		else
			y = options.Margins.Width;

		var start1 = (options.Direction == LayoutDirection.TopToBottom) ? 0 : Layers.Count - 1;
		var end1 = (options.Direction == LayoutDirection.TopToBottom) ? Layers.Count : -1;
		var step1 = (options.Direction == LayoutDirection.TopToBottom) ? 1 : -1;

		for (int l = start1; l != end1; l += step1)
		{
			var layer = Layers[l];
			var height = float.MinValue;
			foreach (var node in layer)
			{
				if (options.Orientation == RouteMode.Vertical)
					height = Math.Max(height, node.Bounds.Height);
				else
					height = Math.Max(height, node.Bounds.Width);
			}

			foreach (var node in layer)
			{
				var bounds = node.Bounds;

				// Each node is centered on its computed coordinate and within its layer's band.
				// Example: a band of 80 and a node of 40 put the node 20 past y.
				if (options.Orientation == RouteMode.Vertical)
				{
					bounds.Location = new PointF(
						metaX[node] - bounds.Width / 2,
						y + (height / 2 - node.Bounds.Height / 2));
				}
				else
				{
					bounds.Location = new PointF(
						y + (height / 2 - node.Bounds.Width / 2),
						metaX[node] - bounds.Height / 2);
				}

				node.Bounds = bounds;
			}

			y += options.LayerDistance + height;
		}
	}

	/// <summary>
	/// Works on the next layer of the sweep. For two successive dummies there whose aligned nodes
	/// in layer start are dummies, if the left aligned dummy and every dummy strictly between the
	/// two aligned ones is isFixed, the left dummy and the dummies between them are marked with
	/// step, so their gaps are balanced when the sweep reaches that layer.
	/// </summary>
	private void _MarkBalancedNodes(int start, int step, Dictionary<LayoutVertex, int> isVerticallyBalanced, Dictionary<LayoutVertex, bool> isFixed)
	{
		// Handle alignment to the last reached fixed (aligned) node.

		if (start + step < 0 || start + step >= Layers.Count)
			return;

		LayoutVertex prevFixed = null;
		LayoutVertex crossing = null;

		var adjacentLayer = Layers[start + step];

		foreach (var node in adjacentLayer)
		{
			if (_IsDummy(node))
			{
				var fixedNode = _GetAlignedNode(node, start);
				if (_IsDummy(fixedNode))
				{
					if (prevFixed != null)
					{
						var fixable = isFixed[crossing];
						var layer = Layers[start];

						var start1 = Layout(crossing).Rank;
						var end = Layout(fixedNode).Rank;
						for (int n = start1 + 1; n < end; n++)
						{
							if (_IsDummy(layer[n]))
								fixable = fixable && isFixed[layer[n]];
						}

						if (fixable)
						{
							isVerticallyBalanced[prevFixed] = step;

							start1 = Layout(prevFixed).Rank;
							end = Layout(node).Rank;
							for (int n = start1 + 1; n < end; n++)
							{
								if (_IsDummy(adjacentLayer[n]))
									isVerticallyBalanced[adjacentLayer[n]] = step;
							}
						}
					}

					prevFixed = node;
					crossing = fixedNode;
				}
			}
		}
	}

	/// <summary>
	/// First previous-layer neighbor if it lies in layerIdx, else first next-layer neighbor if it
	/// does, else null.
	/// </summary>
	private LayoutVertex _GetAlignedNode(LayoutVertex node, int layerIdx)
	{
		var crossing = prevLayerNeighbors[node][0];
		if (Layout(crossing).Layer == layerIdx)
			return crossing;

		crossing = nextLayerNeighbors[node][0];
		if (Layout(crossing).Layer == layerIdx)
			return crossing;

		return null;
	}

	/// <summary>
	/// Scans from the slot after node's rank, so Rank must match node's index in nodesInLayer.
	/// </summary>
	private LayoutVertex _GetNextDummy(List<LayoutVertex> nodesInLayer, LayoutVertex node) 
	{
		int iAncesterIndex = Layout(node).Rank + 1;
		
		while (iAncesterIndex < nodesInLayer.Count) 
		{
			if (this._IsDummy(nodesInLayer[iAncesterIndex]))
				return nodesInLayer[iAncesterIndex];
			iAncesterIndex++;
		}

		return null;
	}

	/// <summary>
	/// A single node is placed alone; a larger group is split at the middle, each half balanced
	/// recursively, and _MergeGroups resolves the overlap at the split. Direction 1 uses
	/// previous-layer neighbors and -1 next-layer ones; left and right, when given, bound the
	/// group. An empty group is left untouched.
	/// </summary>
	private void _BalanceGroup(Dictionary<LayoutVertex, float> vertices, LayoutVertex left, LayoutVertex right, int direction, List<LayoutVertex> nodes) 
	{
		if (nodes.Count == 1)
			_PlaceSingle(vertices, left, right, direction, nodes[0]);
		
		if (nodes.Count > 1)
		{
			int iMidPoint = nodes.Count / 2;
			_BalanceGroup(vertices, left, right, direction, nodes.GetRange(0, iMidPoint));
			_BalanceGroup(vertices, left, right, direction, nodes.GetRange(iMidPoint, nodes.Count - iMidPoint));
			_MergeGroups(vertices, left, right, direction, nodes);
		}
	}

	/// <summary>
	/// Moves node to the median of its neighbors on the sweep side, then clamps it between left
	/// plus separation and right minus separation, right winning a conflict. Example: neighbors at
	/// 10, 20 and 50 give 20; neighbors at 10 and 20 give 15. A node with no such neighbors keeps
	/// its coordinate.
	/// </summary>
	private void _PlaceSingle(Dictionary<LayoutVertex, float> metaX, LayoutVertex left, LayoutVertex right, int step, LayoutVertex node)
	{
		var neigh = step == -1? nextLayerNeighbors[node] : prevLayerNeighbors[node];
		var array = neigh.Count;

		if (array != 0)
		{
			if (array % 2 == 1)
			{
				metaX[node] = metaX[neigh[array / 2]];
			}
			else
			{
				metaX[node] = (metaX[neigh[array / 2 - 1]] + metaX[neigh[array / 2]]) / 2f;
			}
			if (left != null)
				metaX[node] = (float)Math.Max(metaX[node], metaX[left] + _GetSeparation(left, node));
			if (right != null)
				metaX[node] = (float)Math.Min(metaX[node], metaX[right] - _GetSeparation(node, right));
		}
	}

	/// <summary>
	/// The halves meet at nodes[mid-1] and nodes[mid]. Each side gathers candidate positions for
	/// its boundary node with weights: every member's position shifted by its distance to the
	/// boundary node, weighted by neighbors on the inner side minus those on the outer side, each
	/// outer neighbor with weight 2, and the bound with int.MaxValue. Left candidates are tried
	/// from the largest, right ones from the smallest.
	/// </summary>
	private void _MergeGroups(Dictionary<LayoutVertex, float> metaX, LayoutVertex left, LayoutVertex right, int step, List<LayoutVertex> nodes)
	{
		var n = nodes.Count;
		var mid = n / 2;

		var maxPoints =
			new List<KeyValuePair<float, int>>();

		for (int i = 0; i < mid; i++)
		{
			int votes = 0;

			var neigh = step == -1? nextLayerNeighbors[nodes[i]] : prevLayerNeighbors[nodes[i]];
			foreach (var node in neigh)
			{
				if (metaX[node] >= metaX[nodes[i]])
					votes++;
				else
				{
					votes--;
					maxPoints.Add(new KeyValuePair<float, int>(metaX[node] + _GetSeparation(nodes[i], nodes[mid - 1]), 2));
				}
			}

			maxPoints.Add(new KeyValuePair<float, int>(metaX[nodes[i]] + _GetSeparation(nodes[i], nodes[mid - 1]), votes));
		}

		if (left != null)
			maxPoints.Add(new KeyValuePair<float, int>(metaX[left] + _GetSeparation(left, nodes[mid - 1]), int.MaxValue));

		maxPoints.Sort(_CompareDescending);

		var minPoints = new List<KeyValuePair<float, int>>();
		for (int i = mid; i < n; i++)
		{
			int votes = 0;

			var neigh = step == -1? nextLayerNeighbors[nodes[i]] : prevLayerNeighbors[nodes[i]];
			foreach (var node in neigh)
			{
				if (metaX[node] <= metaX[nodes[i]])
					votes++;
				else
				{
					votes--;
					minPoints.Add(new KeyValuePair<float, int>(metaX[node] - _GetSeparation(nodes[i], nodes[mid]), 2));
				}
			}

			minPoints.Add(new KeyValuePair<float, int>(metaX[nodes[i]] - _GetSeparation(nodes[i], nodes[mid]), votes));
		}

		if (right != null)
			minPoints.Add(new KeyValuePair<float, int>(metaX[right] - _GetSeparation(right, nodes[mid]), int.MaxValue));

		minPoints.Sort(_CompareAscending);

		// While the boundary pair is closer than its separation, the side with the smaller total
		// weight gives way, the right side on a tie: its boundary node takes the next candidate,
		// never past the point that restores full spacing, and adds that weight. A side with no
		// candidates left is pushed the full spacing and the loop ends.
		int leftVotes = 0;
		int rightVotes = 0;

		// Make sure the spacing value will be the kept one.
		float spacing = _GetSeparation(nodes[mid - 1], nodes[mid]);

		// It might happen that the medium pair is pushed on the same coordinates.
		// In this case we have to keep them one spacing apart no matter what votes
		// say.
		while (metaX[nodes[mid]] - metaX[nodes[mid - 1]] < spacing)
		{
			if (leftVotes < rightVotes)
			{
				if (maxPoints.Count == 0)
				{
					metaX[nodes[mid - 1]] = metaX[nodes[mid]] - spacing;
					break;
				}

				var point = maxPoints[0];
				maxPoints.RemoveAt(0);
				leftVotes += point.Value;

				metaX[nodes[mid - 1]] = point.Key;
				metaX[nodes[mid - 1]] = Math.Max(metaX[nodes[mid - 1]], metaX[nodes[mid]] - spacing);
			}
			else
			{
				if (minPoints.Count == 0)
				{
					metaX[nodes[mid]] = metaX[nodes[mid - 1]] + spacing;
					break;
				}

				var point = minPoints[0];
				minPoints.RemoveAt(0);
				rightVotes += point.Value;

				metaX[nodes[mid]] = point.Key;
				metaX[nodes[mid]] = Math.Min(metaX[nodes[mid]], metaX[nodes[mid - 1]] + spacing);
			}
		}

		// Each half is then pushed outward only as far as needed to keep its separations from the
		// moved boundary node.
		for (int i = mid - 2; i >= 0; i--)
			metaX[nodes[i]] = Math.Min(metaX[nodes[i]], metaX[nodes[mid - 1]] - _GetSeparation(nodes[i], nodes[mid - 1]));

		for (int i = mid + 1; i < n; i++)
			metaX[nodes[i]] = Math.Max(metaX[nodes[i]], metaX[nodes[mid]] + _GetSeparation(nodes[i], nodes[mid]));
	}

	/// <summary>
	/// Orders candidates by coordinate only; weights do not break ties.
	/// </summary>
	int _CompareAscending(KeyValuePair<float, int> att0, KeyValuePair<float, int> att1) 
	{
		if (att0.Key < att1.Key)
			return -1;
		if (att0.Key > att1.Key)
			return 1;
		return 0;
	}

	int _CompareDescending(KeyValuePair<float, int> att0, KeyValuePair<float, int> att1) 
	{
		if (att0.Key < att1.Key)
			return 1;
		if (att0.Key > att1.Key)
			return -1;
		return 0;
	}

	/// <summary>
	/// Index of the first dummy in nodes, or -1 when there is none.
	/// </summary>
	private int _FindFirstDummy(List<LayoutVertex> nodes)
	{
		int idx = 0;
		foreach (LayoutVertex node in nodes)
		{
			if (Layout(node).IsLocked)
				return idx;
			idx++;
		}
		return -1;
	}

	/// <summary>
	/// Packs a block at the smallest coordinate its left neighbors in the same class allow: each
	/// member's left neighbor of that class is placed first, recursively, and the block takes the
	/// largest neighbor-plus-separation, or 0 with no such neighbor. Every member of the block gets
	/// that value.
	/// </summary>
	private void _PlaceLeftBlock(LayoutVertex node, Dictionary<LayoutVertex, float> metaX, int layerIndex)
	{
		var x = float.NegativeInfinity;
		foreach (var layoutNode in _GetDummyLinks(node))
		{
			var neigh = _GetLeftNeighbor(layoutNode);
			if (neigh != null && leftClasses[neigh] == leftClasses[layoutNode])
			{
				if (!metaX.ContainsKey(neigh))
					_PlaceLeftBlock(neigh, metaX, layerIndex);

				x = Math.Max(x, metaX[neigh] + _GetSeparation(neigh, layoutNode));
			}
		}
		if (float.IsNegativeInfinity(x))
			x = 0f;
		foreach (var layoutNode in _GetDummyLinks(node))
			metaX[layoutNode] = x;
	}

	/// <summary>
	/// Mirror of _PlaceLeftBlock: the block takes the smallest right-neighbor-minus-separation, or
	/// 0.
	/// </summary>
	private void _PlaceRightBlock(LayoutVertex node, Dictionary<LayoutVertex, float> metaX, int layerIndex)
	{
		var x = float.PositiveInfinity;
		foreach (var layoutNode in _GetDummyLinks(node))
		{
			var neigh = _GetRightNeighbor(layoutNode);
			if (neigh != null && rightClasses[neigh] == rightClasses[layoutNode])
			{
				if (!metaX.ContainsKey(neigh))
					_PlaceRightBlock(neigh, metaX, layerIndex);

				x = Math.Min(x, metaX[neigh] - _GetSeparation(layoutNode, neigh));
			}
		}
		if (float.IsPositiveInfinity(x))
			x = 0f;
		foreach (var layoutNode in _GetDummyLinks(node))
			metaX[layoutNode] = x;
	}

	/// <summary>
	/// Relies on Rank, so it is valid only after _EliminateCrossingNodeSlots numbered the layers
	/// and kept ranks in step with swaps.
	/// </summary>
	private LayoutVertex _GetLeftNeighbor(LayoutVertex node)
	{
		var nodesInLayer = Layers[Layout(node).Layer];
		int index = Layout(node).Rank;
		if (index == 0)
			return null;

		return nodesInLayer[index - 1];
	}

	private LayoutVertex _GetRightNeighbor(LayoutVertex node)
	{
		var nodesInLayer = Layers[Layout(node).Layer];
		int index = Layout(node).Rank;
		if (index == nodesInLayer.Count - 1)
			return null;

		return nodesInLayer[index + 1];
	}

	/// <summary>
	/// A block is a dummy's whole chain, or a regular node alone.
	/// </summary>
	private List<LayoutVertex> _GetDummyLinks(LayoutVertex node)
	{
		if (_IsDummy(node))
			return _GetDummyNodes(node);
		return new List<LayoutVertex>() { node };
	}

	/// <summary>
	/// With IgnoreNodeSize each node's leading edge sits NodeDistance per grid unit from the
	/// margin. Otherwise integer columns, the floor of GridPosition, get widths large enough for
	/// the nodes straddling them, column starts are running sums of those widths, and a node is
	/// centered at its column start plus its fractional part times the column width, pushed past
	/// the previous node if they would overlap.
	/// </summary>
	private void _PlaceNodes()
	{
		float y;
		if (options.Orientation == RouteMode.Vertical)
			y = options.Margins.Height;
		else
			y = options.Margins.Width;
		var maxVertices = new Hashtable();
		var layerWidths = new Hashtable();

		int startLayer = int.MaxValue;
		int finalLayer = int.MinValue;

		if (!options.IgnoreNodeSize)
		{
			foreach (var nodesInLayer in Layers)
			{
				var leftshifts = new Hashtable();
				var rightshifts = new Hashtable();
				var maxshifts = new Hashtable();

				foreach (var node in nodesInLayer)
				{
					var pos = node.Tag as LayoutData;

					var nodeWidth = (options.Orientation == RouteMode.Vertical)?
						node.Bounds.Width : node.Bounds.Height;

					var inorder = pos.GridPosition;
					var l = (int)Math.Floor(inorder);

					if (l < startLayer)
						startLayer = l;
					if (l > finalLayer)
						finalLayer = l;

					// By how much half the node's extent exceeds its distance to its column's
					// start and to the next column's start. Example: width 60, NodeDistance 40 and
					// GridPosition 2.5 give 10 and 10; width 20 gives -10 and -10, shrinking
					// layerLength from 40 to 20. The last node seen in a column sets that column's
					// values.
					var nodeLength = nodeWidth / 2 - options.NodeDistance * ((float)inorder - l);
					var nodeLength1 = nodeWidth / 2 - options.NodeDistance * (1.0f - (float)inorder + l);

					var layerLength = options.NodeDistance;
					if (nodeLength < 0)
						layerLength += nodeLength;
					if (nodeLength1 < 0)
						layerLength += nodeLength1;

					leftshifts[l] = nodeLength;
					rightshifts[l] = nodeLength1;
					maxshifts[l] = layerLength;
				}

				// A column's width is its own length plus the overhang from the columns on either
				// side plus half a NodeDistance; only widths above NodeDistance are recorded,
				// keeping the largest over all layers. startLayer and finalLayer are the lowest
				// and highest column numbers seen so far across layers.
				for (int i = startLayer; i <= finalLayer; i++)
				{
					float l1 = 0.0f;
					if (rightshifts.ContainsKey(i - 1))
						l1 = (float)rightshifts[i - 1];

					float l2 = 0.0f;
					if (leftshifts.ContainsKey(i + 1))
						l2 = (float)leftshifts[i + 1];

					float curr = 0.0f;
					if (maxshifts.ContainsKey(i))
						curr = (float)maxshifts[i];

					curr += l1 + l2 + options.NodeDistance / 2;
					if (curr > options.NodeDistance)
					{
						if (!layerWidths.ContainsKey(i))
							layerWidths[i] = curr;
						else
						{
							var prev = (float)layerWidths[i];
							if (curr > prev)
								layerWidths[i] = curr;
						}
					}
				}
			}

			// Example: columns 0 to 2, NodeDistance 40 and a recorded width of 80 for column 1
			// give starts 0, 40 and 120.
			maxVertices = new Hashtable();
			var maxpos = 0.0f;
			for (int i = startLayer; i <= finalLayer; i++)
			{
				maxVertices[i] = maxpos;
				if (!layerWidths.ContainsKey(i))
					maxpos += options.NodeDistance;
				else
					maxpos += (float)layerWidths[i];
			}
		}

		var start = (options.Direction == LayoutDirection.TopToBottom) ? 0 : Layers.Count - 1;
		var end = (options.Direction == LayoutDirection.TopToBottom) ? Layers.Count : -1;
		var step = (options.Direction == LayoutDirection.TopToBottom) ? 1 : -1;

		for (int i = start; i != end; i += step)
		{
			var nodesInLayer = Layers[i];

			float height = float.MinValue;
			foreach (var node in nodesInLayer)
			{
				if (options.Orientation == RouteMode.Vertical)
					height = Math.Max(height, node.Bounds.Height);
				else
					height = Math.Max(height, node.Bounds.Width);
			}

			double vpos = 0d;

			float x;
			if (options.Orientation == RouteMode.Vertical)
				x = options.Margins.Width;
			else
				x = options.Margins.Height;

			float hpos = x;

			foreach (var node in nodesInLayer)
			{
				var pos = node.Tag as LayoutData;
				var rect = node.Bounds;

				if (options.IgnoreNodeSize)
				{
					double order = pos.GridPosition;

					// Example: grid positions 0, 1.5 and 3 put leading edges at the margin, 1.5
					// NodeDistance after it and 3 NodeDistance after it.
					x += (float)(order - vpos) * options.NodeDistance;

					if (options.Orientation == RouteMode.Vertical)
						rect.Offset(-rect.Left + x, -rect.Top + y + (height / 2 - node.Bounds.Height / 2));
					else
						rect.Offset(-rect.Left + y + (height / 2 - node.Bounds.Width / 2), -rect.Top + x);

					vpos = order;
				}
				else
				{
					var trueOrder = pos.GridPosition;
					int floorOrder = (int)Math.Floor(trueOrder);

					float trueDistance = options.NodeDistance;
					if (layerWidths.ContainsKey(floorOrder))
						trueDistance = (float)layerWidths[floorOrder];

					x = (float)maxVertices[floorOrder];

					if (options.Orientation == RouteMode.Vertical)
					{
						rect.X = x - node.Bounds.Width / 2 + trueDistance * ((float)trueOrder - floorOrder);
						rect.Y = y + height / 2 - node.Bounds.Height / 2;

						// A node starting within a quarter NodeDistance of the previous node's end
						// is moved to start half a NodeDistance after it. Example: previous end
						// 100 and NodeDistance 40 move a node starting below 110 to 120.
						if (rect.X < (hpos + options.NodeDistance / 4))
							rect.X = hpos + options.NodeDistance / 2;
						hpos = rect.Right;
					}
					else
					{
						rect.X = y + height / 2 - node.Bounds.Width / 2;
						rect.Y = x - node.Bounds.Height / 2 + trueDistance * ((float)trueOrder - floorOrder);

						if (rect.Y < (hpos + options.NodeDistance / 4))
							rect.Y = hpos + options.NodeDistance / 2;
						hpos = rect.Bottom;
					}
				}

				node.Bounds = rect;
			}

			y += options.LayerDistance + height;
		}
	}

	/// <summary>
	/// Span and Offset snapshot the neighbor counts once as each node's priority; later barycenter
	/// updates change Slot and Lane but not these. Two rounds then balance layers from the last to
	/// the first and back, and all positions are shifted so the smallest is 0. Example: a smallest
	/// position of -1.5 adds 1.5 everywhere.
	/// </summary>
	private void _BalanceLayers() 
	{
		foreach (var layer in Layers)
		{
			foreach (var node in layer)
			{
				var layout = node.Tag as LayoutData;
				layout.Span = layout.Slot;
				layout.Offset = layout.Lane;
			}
		}

		for (int i = 0; i < 2; i++)
		{
			for (int j = Layers.Count - 1; j >= 1; j--)
				_BalanceLayer(false, j);
			for (int j = 0; j < Layers.Count - 1; j++)
				_BalanceLayer(true, j);
		}

		var smallest = double.MaxValue;
		foreach (var layer in Layers)
		{
			foreach (var node in layer)
			{
				var layout = node.Tag as LayoutData;
				smallest = Math.Min(smallest, layout.GridPosition);
			}
		}

		if (smallest < 0)
		{
			foreach (var layer in Layers)
			{
				foreach (var node in layer)
				{
					var layout = node.Tag as LayoutData;
					layout.GridPosition -= smallest;
				}
			}
		}
	}

	/// <summary>
	/// isUp works on layer layerIndex + 1, otherwise layerIndex - 1. Each node moves in half steps
	/// toward its barycenter unless already within 0.25 of it, stopping when a shift is blocked;
	/// the barycenters of the layers on both sides are then recomputed. Example: a node at 2 with
	/// barycenter 3.2 moves to 2.5, 3.0 and 3.5.
	/// </summary>
	private void _BalanceLayer(bool isUp, int layerIndex)
	{
		int currLayerIndex;
		GridNodeList currentLayer;
		if (isUp)
		{
			currLayerIndex = layerIndex + 1;
			currentLayer = Layers[layerIndex + 1];
		}
		else
		{
			currLayerIndex = layerIndex - 1;
			currentLayer = Layers[layerIndex - 1];
		}

		var sorted = new List<LayoutVertex>(currentLayer);
		sorted.Sort(new LayerPositionComparer(options.StableSort));

		foreach (var node in sorted)
		{
			var layout = node.Tag as LayoutData;
			double position = layout.GridPosition;
			double barycenter = GetBarycenter(node);
			// Priority is the mean neighbor count over both sides; a node can only push neighbors
			// whose priority is strictly smaller.
			double priority = (layout.Span + layout.Offset) / 2d;

			if (Math.Abs(position - barycenter) < 0.25)
				continue;

			if (position < barycenter)
			{
				while (position < barycenter)
				{
					if (!_ShiftRight(node, currentLayer, priority))
						break;
					position = layout.GridPosition;
				}
			}
			else
			{
				while (position > barycenter)
				{
					if (!_ShiftLeft(node, currentLayer, priority))
						break;
					position = layout.GridPosition;
				}
			}
		}

		if (currLayerIndex > 0)
			_ComputeNextBarycenters(currLayerIndex - 1);
		if (currLayerIndex < Layers.Count - 1)
			_ComputePreviousBarycenters(currLayerIndex + 1);
	}

	/// <summary>
	/// Moves node 0.5 right if it is last or its right neighbor is more than 1 away; otherwise it
	/// first pushes that neighbor, recursively with the same priority, and moves only if the push
	/// worked. List order never changes, only GridPosition. Example: at 2 with a neighbor at 3.5 it
	/// moves to 2.5; with a neighbor at 3 of equal or higher priority it stays.
	/// </summary>
	private bool _ShiftRight(LayoutVertex node, GridNodeList layer, double priority)
	{
		var layout = node.Tag as LayoutData;
		int index = layer.IndexOf(node);
		if (index == layer.Count - 1)
		{
			layout.GridPosition = layout.GridPosition + 0.5;
			return true;
		}

		var neighbor = layer[index + 1];
		var neighborLayout = neighbor.Tag as LayoutData;
		double neighborPriority = (neighborLayout.Span + neighborLayout.Offset) / 2d;
		if (neighborLayout.GridPosition > layout.GridPosition + 1d)
		{
			layout.GridPosition = layout.GridPosition + 0.5;
			return true;
		}

		if (neighborPriority > priority || Math.Abs(neighborPriority - priority) < double.Epsilon)
			return false;

		if (_ShiftRight(neighbor, layer, priority))
		{
			layout.GridPosition = layout.GridPosition + 0.5;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Mirror of _ShiftRight toward smaller positions.
	/// </summary>
	private bool _ShiftLeft(LayoutVertex node, GridNodeList layer, double priority)
	{
		var layout = node.Tag as LayoutData;
		int index = layer.IndexOf(node);
		if (index == 0)
		{
			layout.GridPosition = layout.GridPosition - 0.5;
			return true;
		}

		var neighbor = layer[index - 1];
		var neighborLayout = neighbor.Tag as LayoutData;
		double neighborPriority = (neighborLayout.Span + neighborLayout.Offset) / 2d;
		if (neighborLayout.GridPosition < layout.GridPosition - 1d)
		{
			layout.GridPosition = layout.GridPosition - 0.5;
			return true;
		}

		if (neighborPriority > priority || Math.Abs(neighborPriority - priority) < double.Epsilon)
			return false;

		if (_ShiftLeft(neighbor, layer, priority))
		{
			layout.GridPosition = layout.GridPosition - 0.5;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Recursion follows only newly assigned nodes, so each node is assigned at most once. A
	/// predecessor of a layer-0 node goes into layer 0 beside it.
	/// </summary>
	private void _PropagateLayers(LayoutVertex node)
	{
		var layout = node.Tag as LayoutData;
		var assigned = new List<LayoutVertex>();

		foreach (var outLink in node.OutLinks)
		{
			var target = outLink.Destination;
			var targetLayout = target.Tag as LayoutData;
			int layer = layout.Layer;
			int targetLayer = targetLayout.Layer;
			if (targetLayer == -1 && layer < Layers.Count - 1)
			{
				targetLayout.Layer = layer + 1;
				Layers[layer + 1].Add(target);
				assigned.Add(target);
			}
			else if (targetLayer == -1)
			{
				Layers.Add(new GridNodeList());
				targetLayout.Layer = layer + 1;
				Layers[layer + 1].Add(target);
				assigned.Add(target);
			}
		}

		foreach (var inLink in node.InLinks)
		{
			var source = inLink.Origin;
			var sourceLayout = source.Tag as LayoutData;
			int layer = layout.Layer;
			int sourceLayer = sourceLayout.Layer;
			if (sourceLayer == -1 && layer > 0)
			{
				sourceLayout.Layer = layer - 1;
				Layers[layer - 1].Add(source);
				assigned.Add(source);
			}
			else if (sourceLayer == -1)
			{
				sourceLayout.Layer = 0;
				Layers[0].Add(source);
				assigned.Add(source);
			}
		}

		foreach (var assignedNode in assigned)
			_PropagateLayers(assignedNode);
	}

	/// <summary>
	/// Each link spanning more than one layer becomes a chain through one new dummy per
	/// intermediate layer; the link keeps its destination, takes the last dummy as origin and
	/// stores the dummy count in tag slot 1. Example: layer 0 to layer 3 gets dummies in layers 1
	/// and 2 and a count of 2. A copy of the link list is iterated because links are added.
	/// </summary>
	private void _InsertDummyNodes() 
	{
		dummyChains = new Dictionary<LayoutEdge, List<LayoutVertex>>();
		dummyLinks = new Dictionary<LayoutVertex, LayoutEdge>();

		foreach (LayoutEdge currLink in new ArrayList(context.Links))
		{
			var origin = currLink.Origin;
			var destination = currLink.Destination;
			var originLayout = origin.Tag as LayoutData;
			var destinationLayout = destination.Tag as LayoutData;
			int originLayer = originLayout.Layer;
			int destinationLayer = destinationLayout.Layer;
			double originPosition = originLayout.GridPosition;
			double destinationPosition = destinationLayout.GridPosition;
			double slope = (destinationPosition - originPosition) / Math.Abs(destinationLayer - originLayer);
			var previous = origin;

			if (originLayer - destinationLayer > 1)
			{
				for (int l = originLayer - 1; l > destinationLayer; l--)
				{
					// A dummy's size is the origin's bounds cut to 1 percent: both sides when node
					// sizes count, otherwise only the width in horizontal and only the height in
					// vertical orientation.
					RectangleF bounds = origin.Bounds;
					if (!options.IgnoreNodeSize || options.Orientation == RouteMode.Horizontal)
						bounds.Width /= 100f;
					if (!options.IgnoreNodeSize || options.Orientation == RouteMode.Vertical)
						bounds.Height /= 100f;

					var dummy = new LayoutVertex(bounds);
					var layer = Layers[l];
					// The slot is interpolated between the end nodes' grid positions. Example:
					// from position 1 in layer 0 to position 4 in layer 3 the slope is 1, giving 2
					// and 3. It is capped at the layer's count, set to the end when both ends are
					// last in their layers and to 0 when both are first.
					double position = (originLayer - l) * slope + originPosition;
					if (position > layer.Count)
						position = layer.Count;
					if (originPosition >= Layers[originLayer].Count - 1 && destinationPosition >= Layers[destinationLayer].Count - 1)
						position = layer.Count;
					else if (originPosition == 0d && destinationPosition == 0d)
						position = 0d;

					var dummyLayout = new LayoutData();
					dummyLayout.Layer = l;
					dummyLayout.Weight = 0d;
					dummyLayout.Depth = 0d;
					dummyLayout.Slot = 0;
					dummyLayout.Lane = 0;
					dummyLayout.GridPosition = position;
					dummyLayout.IsLocked = true;
					dummy.Tag = dummyLayout;
					// The insertion index truncates position, and every node after it has its
					// GridPosition raised by one.
					layer.Insert((int)position, dummy);

					for (int n = (int)position + 1; n < layer.Count; n++)
						(layer[n].Tag as LayoutData).GridPosition++;

					var dummyLink = new LayoutEdge(previous, dummy);
					dummyLink.SetTag(1, 0);
					previous = dummy;
					context.Nodes.Add(dummy);
					context.Links.Add(dummyLink);
					dummy.Index = context.Nodes.Count - 1;
					_SetData(dummy, currLink);
				}
				currLink.Origin = previous;
				currLink.SetTag(1, originLayer - destinationLayer - 1);
			}

			// Same steps for a link whose destination lies at least two layers after its origin.
			if (originLayer - destinationLayer < -1)
			{
				for (int l = originLayer + 1; l < destinationLayer; l++)
				{
					RectangleF bounds = origin.Bounds;
					if (!options.IgnoreNodeSize || options.Orientation == RouteMode.Horizontal)
						bounds.Width /= 100f;
					if (!options.IgnoreNodeSize || options.Orientation == RouteMode.Vertical)
						bounds.Height /= 100f;

					var dummy = new LayoutVertex(bounds);
					var layer = Layers[l];
					double position = (l - originLayer) * slope + originPosition;
					if (position > layer.Count)
						position = layer.Count;
					if (originPosition >= Layers[originLayer].Count - 1 && destinationPosition >= Layers[destinationLayer].Count - 1)
						position = layer.Count;
					else if (originPosition == 0d && destinationPosition == 0d)
						position = 0d;

					var dummyLayout = new LayoutData();
					dummyLayout.Layer = l;
					dummyLayout.Weight = 0d;
					dummyLayout.Depth = 0d;
					dummyLayout.Slot = 0;
					dummyLayout.Lane = 0;
					dummyLayout.GridPosition = position;
					dummyLayout.IsLocked = true;
					dummy.Tag = dummyLayout;
					layer.Insert((int)position, dummy);

					for (int n = (int)position + 1; n < layer.Count; n++)
						(layer[n].Tag as LayoutData).GridPosition++;

					var dummyLink = new LayoutEdge(previous, dummy);
					dummyLink.SetTag(1, 0);
					previous = dummy;
					context.Nodes.Add(dummy);
					context.Links.Add(dummyLink);
					dummy.Index = context.Nodes.Count - 1;
					_SetData(dummy, currLink);
				}
				currLink.Origin = previous;
				currLink.SetTag(1, destinationLayer - originLayer - 1);
			}
		}
	}

	/// <summary>
	/// Scales the gaps between the dummies that lead or trail each layer by LinksCompactFactor,
	/// keeping the dummy next to the first or last regular node in place. Example: leading dummies
	/// at 0, 1 and 2 before a regular node at 3 with factor 0.5 move to 1, 1.5 and 2.
	/// </summary>
	private void _CompactLinks() 
	{
		foreach (var currLayer in Layers)
		{
			int i = -1;
			do { i++; }
			while ((currLayer[i].Tag as LayoutData).IsLocked);

			var value = 0d;
			if (i - 1 >= 0)
				value = (currLayer[i - 1].Tag as LayoutData).GridPosition;
			i--;
			for (int j = i - 1; j >= 0; j--)
			{
				var currlayout = currLayer[j].Tag as LayoutData;
				var f2 = currlayout.GridPosition;

				var f3 = f2;
				f2 = (currLayer[j + 1].Tag as LayoutData).GridPosition - options.LinksCompactFactor * (value - f2);
				currlayout.GridPosition = f2;

				value = f3;
			}

			i = currLayer.Count;
			do { i--; } while ((currLayer[i].Tag as LayoutData).IsLocked);

			value = 0.0;
			if (i + 1 < currLayer.Count)
				value = (currLayer[i + 1].Tag as LayoutData).GridPosition;
			i++;

			for (int j = i + 1; j < currLayer.Count; j++)
			{
				var currlayout = currLayer[j].Tag as LayoutData;
				var f2 = currlayout.GridPosition;

				var f3 = f2;
				f2 = (currLayer[j - 1].Tag as LayoutData).GridPosition + options.LinksCompactFactor * (f2 - value) ;
				currlayout.GridPosition = f2;

				value = f3;
			}
		}
	}

	/// <summary>
	/// For a link ending a dummy chain, the chain's centers are prepended by following each node's
	/// first incoming link back to the real origin, which becomes Origin again while tag slot 1
	/// returns to 0. Example: two dummies give origin, first dummy, second dummy, destination. The
	/// chain's own links get two-point lists.
	/// </summary>
	private void _BuildRoutes() 
	{
		foreach (LayoutEdge currLink in context.Links)
		{
			var coordinates = new ArrayList();
			coordinates.Insert(0, currLink.Destination.Center);
			coordinates.Insert(0, currLink.Origin.Center);
			var dummyNodes = (int)currLink.GetTag(1);
			if (dummyNodes == 0)
			{
				currLink.SetTag(2, coordinates);
			}
			else
			{
				var currentLink = currLink;
				for (int i = (int)currLink.GetTag(1), j = 0; j < i; j++) 
				{
					var inLink = currentLink.Origin.InLinks[0];
					coordinates.Insert(0, inLink.Origin.Center);
					currentLink = inLink;
				}
				currLink.Origin = currentLink.Origin;
				currLink.SetTag(1, 0);
				currLink.SetTag(2, coordinates);
			}
		}
	}

	/// <summary>
	/// At most four sweeps, each from the last layer to the first and back; it stops early once a
	/// sweep changes no layer's order. crossings counts changed positions, not link crossings.
	/// </summary>
	private void _ReduceCrossings() 
	{
		int crossings = -1;
		int maxIters = 3;
		int iters = 0;

		while (crossings != 0) 
		{
			if (iters++ > maxIters)
				break;

			crossings = 0;
			
			if (this.progress != null)
				this.progress(progressValue++, progressMax);

			for (int i = Layers.Count - 1; i >= 1; i--)
				crossings += _SortLayer(false, i);

			if (this.progress != null)
				this.progress(progressValue++, progressMax);

			for (int i = 0; i < Layers.Count - 1; i++)
				crossings += _SortLayer(true, i);
		}
	}

	/// <summary>
	/// Weight becomes the mean grid position of the node's neighbors in the preceding layer, in
	/// either link direction, and Slot their count; a node without such neighbors gets its own
	/// index and Slot 0. Example: neighbors at 1 and 4 give Weight 2.5, Slot 2. Layer 0 is left
	/// unchanged.
	/// </summary>
	private void _ComputePreviousBarycenters(int layerIndex) 
	{
		if (layerIndex == 0)
			return;

		var layer = Layers[layerIndex];
		var empty = new Hashtable();
		foreach (LayoutVertex node in Layers[layerIndex - 1]) 
			empty[node] = null;

		for (int i = 0; i < layer.Count; i++) 
		{
			var node = layer[i];
			
			var nd = node.Tag as LayoutData;
			double d = 0;
			int neighbours = 0;

			foreach (var inLink in node.InLinks)
			{
				if (empty.Contains(inLink.Origin))
				{
					neighbours++;
					var nb = inLink.Origin.Tag as LayoutData;
					d += nb.GridPosition;
				}
			}

			foreach (var outLink in node.OutLinks) 
			{
				if (empty.Contains(outLink.Destination)) 
				{
					neighbours++;
					var nb = outLink.Destination.Tag as LayoutData;
					d += nb.GridPosition;
				}
			}
			
			if (neighbours > 0)
			{
				nd.Weight = d / neighbours;
				nd.Slot = neighbours;
			}
			else
			{
				nd.Weight = i;
				nd.Slot = 0;
			}
		}
	}

	/// <summary>
	/// Same as _ComputePreviousBarycenters toward the following layer, filling Depth and Lane; the
	/// last layer is left unchanged.
	/// </summary>
	private void _ComputeNextBarycenters(int layerIndex) 
	{
		if (layerIndex == Layers.Count - 1)
			return;

		var layer = Layers[layerIndex];
		var empty = new Hashtable();
		foreach (LayoutVertex node in Layers[layerIndex + 1])
			empty[node] = null;

		for (int i = 0; i < layer.Count; i++) 
		{
			var node = layer[i];
			
			var nd = node.Tag as LayoutData;
			double d = 0;
			int neighbours = 0;

			foreach (var inLink in node.InLinks) 
			{
				if (empty.Contains(inLink.Origin)) 
				{
					neighbours++;
					var nb = inLink.Origin.Tag as LayoutData;
					d += nb.GridPosition;
				}
			}

			foreach (var outLink in node.OutLinks) 
			{
				if (empty.Contains(outLink.Destination)) 
				{
					neighbours++;
					var nb = outLink.Destination.Tag as LayoutData;
					d += nb.GridPosition;
				}
			}

			if (neighbours > 0) 
			{
				nd.Depth = d  / neighbours;
				nd.Lane = neighbours;
			} 
			else 
			{
				nd.Depth = i;
				nd.Lane = 0;
			}
		}
	}

	/// <summary>
	/// isUp reorders layer layerIndex + 1 after refreshing its barycenters toward the layer before
	/// it, otherwise layer layerIndex - 1 toward the layer after it. Returns how many slots now
	/// hold a different node, renumbering GridPosition 0, 1, 2 only when that count is nonzero.
	/// </summary>
	private int _SortLayer(bool isUp, int layerIndex) 
	{
		int currLayerIndex;
		GridNodeList currentLayer;
		if (isUp) 
		{
			currLayerIndex = layerIndex + 1;
			currentLayer = Layers[layerIndex + 1];
		} 
		else 
		{
			currLayerIndex = layerIndex - 1;
			currentLayer = Layers[layerIndex - 1];
		}
		
		var layerList = new List<LayoutVertex>(currentLayer);

		if (isUp)
			_ComputePreviousBarycenters(currLayerIndex);
		else
			_ComputeNextBarycenters(currLayerIndex);
		
		IComparer<LayoutVertex> comparer = new LinkCountComparer(currentLayer, options.StableSort);

		currentLayer.Sort(comparer);

		int swaps = 0;
		for (int m = 0; m < currentLayer.Count; m++) 
		{
			if (currentLayer[m] != layerList[m])
				swaps++;
		}

		if (swaps > 0)
		{
			int n = 0;
			foreach (LayoutVertex currNodes in currentLayer) 
				((LayoutData)currNodes.Tag).GridPosition = n++;
		}

		return swaps;
	}

	/// <summary>
	/// Sweeps follow the pattern forward, backward, backward, forward; the first sweep of each four
	/// keeps a swap only when it strictly lowers crossings, the others also keep swaps that leave
	/// them equal. Each adjacent pair is swapped, crossings with both adjacent layers recounted
	/// with the side the sweep came from counted double, and the swap undone when it does not pay
	/// off.
	/// </summary>
	private void _SwapPairs()
	{
		int pairsIterations = options.SwapPairsIterations;

		int iters = 0;
		while (true)
		{
			if (iters++ >= pairsIterations)
				break;

			if (this.progress != null)
				this.progress(progressValue++, progressMax);

			var sweepDirection = iters % 4 <= 1;
			var improveOnly = iters % 4 == 1;

			var i = sweepDirection ? 0 : Layers.Count - 1;

			while (sweepDirection ? i <= Layers.Count - 1 : i >= 0)
			{
				var layer = Layers[i];
				var changed = false;
				var calculateFromStart = true;
				var crossingsOldValue = 0;

				for (int j = 0; j < layer.Count - 1; j++)
				{
					int crossingsLeft = 0;
					int crossingsRight = 0;
					int crossingsBefore = 0;

					// After an undone swap the layer is as before, so the previous count is
					// reused; a count of 0 ends the layer since no swap can help.
					if (calculateFromStart)
					{
						if (i != 0)
							crossingsLeft = _CountCrossings(i - 1, i);

						if (i != Layers.Count - 1)
							crossingsRight = _CountCrossings(i, i + 1);

						if (sweepDirection)
							crossingsLeft *= 2;
						else
							crossingsRight *= 2;

						crossingsBefore = crossingsLeft + crossingsRight;
					}
					else
					{
						crossingsBefore = crossingsOldValue;
					}

					if (crossingsBefore == 0)
						break;

					var node = layer[j];
					var node2 = layer[j + 1];

					var layout1 = node.Tag as LayoutData;
					var layout2 = node2.Tag as LayoutData;

					var _currentLayerNumber = layout1.GridPosition;
					var f2_ = layout2.GridPosition;

					layer[j] = node2;
					layer[j + 1] = node;

					layout1.GridPosition = f2_;
					layout2.GridPosition = _currentLayerNumber;

					crossingsLeft = 0;
					if (i != 0)
						crossingsLeft = _CountCrossings(i - 1, i);

					crossingsRight = 0;
					if (i != Layers.Count - 1)
						crossingsRight = _CountCrossings(i, i + 1);

					if (sweepDirection)
						crossingsLeft *= 2;
					else
						crossingsRight *= 2;

					var crossingsAfter = crossingsLeft + crossingsRight;
					var swapNodes = false;

					if (improveOnly)
						swapNodes = crossingsAfter >= crossingsBefore;
					else
						swapNodes = crossingsAfter > crossingsBefore;

					if (swapNodes)
					{
						node = layer[j];
						node2 = layer[j + 1];

						layout1 = node.Tag as LayoutData;
						layout2 = node2.Tag as LayoutData;

						_currentLayerNumber = layout1.GridPosition;
						f2_ = layout2.GridPosition;

						layer[j] = node2;
						layer[j + 1] = node;

						layout1.GridPosition = f2_;
						layout2.GridPosition = _currentLayerNumber;

						crossingsOldValue = crossingsBefore;
						calculateFromStart = false;
					}
					else
					{
						changed = true;
						calculateFromStart = true;
					}
				}

				// A kept swap moves positions that the barycenters of both adjacent layers depend
				// on.
				if (changed)
				{
					if (i != Layers.Count - 1)
						_ComputePreviousBarycenters(i + 1);

					if (i != 0)
						_ComputeNextBarycenters(i - 1);
				}

				i += sweepDirection ? 1 : -1;
			}
		}
	}

	/// <summary>
	/// Links touching layer i are filtered to those joining i and j, with Tag true when the origin
	/// lies in i, so every link reads as (end in i, end in j); each visited link's Tag is
	/// overwritten. Two links cross when their ends are in opposite order on the two layers; shared
	/// ends do not count. Each pair is seen twice, hence the halving.
	/// </summary>
	private int _CountCrossings(int i, int j) 
	{
		int solution = 0;

		var ht1 = new Hashtable();
		var ht2 = new Hashtable();
		foreach (LayoutVertex nodes in Layers[i])
			ht1[nodes] = null;
		foreach (LayoutVertex nodes in Layers[j])
			ht2[nodes] = null;

		var ar1 = new ArrayList();
		var ar2 = new ArrayList();
		foreach (LayoutVertex node in ht1.Keys)
		{
			ar2.AddRange(node.InLinks);
			ar2.AddRange(node.OutLinks);
		}

		foreach (LayoutEdge link in ar2)
		{
			link.Tag = null;
			if (ht1.Contains(link.Origin) && ht2.Contains(link.Destination))
			{
				link.Tag = true;
				ar1.Add(link);
			}
			else if (ht2.Contains(link.Origin) && ht1.Contains(link.Destination))
				ar1.Add(link);
		}

		foreach (LayoutEdge link1 in ar1)
		{
			foreach (LayoutEdge link2 in ar1)
			{
				if (link1 != link2)
				{
					LayoutVertex node1, node2;
					if ((link1.Tag == null) || ((bool)link1.Tag == false))
					{
						node1 = link1.Destination;
						node2 = link1.Origin;
					}
					else
					{
						node1 = link1.Origin;
						node2 = link1.Destination;
					}

					LayoutVertex node3, node4;
					if ((link2.Tag == null) || ((bool)link2.Tag == false))
					{
						node3 = link2.Destination;
						node4 = link2.Origin;
					}
					else
					{
						node3 = link2.Origin;
						node4 = link2.Destination;
					}

					var l1 = node1.Tag as LayoutData;
					var l2 = node2.Tag as LayoutData;
					var l3 = node3.Tag as LayoutData;
					var l4 = node4.Tag as LayoutData;

					var f1 = l1.GridPosition;
					var f2 = l2.GridPosition;
					var f3 = l3.GridPosition;
					var f4 = l4.GridPosition;

					if ((f1 - f3) * (f2 - f4) < 0.0f)
						solution++;
				}
			}
		}
		return solution / 2;
	}

	/// <summary>
	/// The mean of Weight and Depth when both neighbor counts are positive, otherwise the side that
	/// has neighbors, otherwise 0. Example: Weight 2 and Depth 4 with neighbors on both sides give
	/// 3.
	/// </summary>
	internal static double GetBarycenter(LayoutVertex node) 
	{
		var layout = node.Tag as LayoutData;
		var count = layout.Slot;
		var count2 = layout.Lane;
		var weigt = layout.Weight;
		var tegew = layout.Depth;

		if (count > 0)
		{
			if (count2 > 0)
				return (weigt + tegew) / 2d;
		}

		if (count > 0)
			return weigt;

		if (count2 > 0)
			return tegew;

		return 0.0d;
	}

	/// <summary>
	/// Sorts nodes by descending rank from the shared depth map; example: ranks 3 and 1 put the
	/// rank-3 node first.
	/// </summary>
	private sealed class RankComparer
	{
		public Dictionary<LayoutVertex, int> ranks;

		internal int CompareRanks(LayoutVertex x, LayoutVertex y)
		{
			var xRank = ranks[x];
			var yRank = ranks[y];
			return -xRank.CompareTo(yRank);
		}
	}
}
