using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using IxvoTran.Graphs;
#if UWP
using Graph = IxvoTran.Graphs.Graph; // beside the UWP engine's IxvoTran.Layout.Graph
#endif
using IxvoTran.Layout;
using Point = Microsoft.Maui.Graphics.Point;

internal class LayeredLayoutSolver
{
	private Dictionary<NodeBox, int> leftBlocks;

	private Dictionary<NodeBox, int> rightBlocks;

	private double[][] gaps;

	private Dictionary<NodeBox, List<NodeBox>> nextNeighbors;

	private Dictionary<NodeBox, List<NodeBox>> previousNeighbors;

	private Dictionary<BoxEdge, List<NodeBox>> dummyChains;

	private Dictionary<NodeBox, BoxEdge> dummyEdges;

	public const int ForwardSweep = 1;

	public const int BackwardSweep = 2;

	private GraphLayoutBuilder builder;

	private EdgeRoutingSettings settings;

	private List<NodeList> layers;

	private ProgressCallback progress;

	private int progressStep;

	private int progressTotal;

	internal const string SweepWarning = "WARNING: 3 or 4 pair-swap sweeps are usually enough for LayeredLayout to find a good enough layout according to the evaluation function. The function reaches a (local) minima at that point, and setting larger SwapPairIterations values does not help finding better configurations, but just wastes processing time.";

	public LayeredLayoutSolver()
	{
		layers = null;
	}

	/// <summary>
	/// Performs automatic arrangement process.
	/// </summary>
	/// <param name="data">An object that contains the layout data.
	/// </param>
	/// <param name="parameters">An object that specifies layout traits and behavior.
	/// </param>
	/// <returns>
	/// true if the layout was completed successfully; false otherwise.
	/// </returns>
	public bool Arrange(IDiagramModel data, EdgeRoutingSettings parameters)
	{
		return ArrangeWithProgress(data, parameters, null);
	}

	private static Graph BuildGraph(GraphLayoutBuilder layoutBuilder, Dictionary<Vertex, NodeBox> vertices, Dictionary<Edge, BoxEdge> edges)
	{
		Graph graph = new Graph();
		foreach (NodeBox box in layoutBuilder.Boxes)
		{
			Vertex vertex = new Vertex();
			graph.Vertices.Add(vertex);
			vertices[vertex] = box;
			// Each box's node is tagged with its vertex so edges can be mapped to vertices below.
			box.Node.data["Tag"] = vertex;
		}
		foreach (BoxEdge boxEdge in layoutBuilder.EdgeBoxes)
		{
			Edge edge = graph.AddEdge(boxEdge.Source.Node.data["Tag"] as Vertex, boxEdge.Target.Node.data["Tag"] as Vertex);
			edges[edge] = boxEdge;
			((IAnnotatedElement)boxEdge.Edge).data["Tag"] = edge;
			edge.Weight = (float)((IAnnotatedElement)boxEdge.Edge).weight;
		}
		return graph;
	}

	/// <summary>
	/// Performs automatic arrangement process for the specified graph and provides callback routine
	/// for displaying the progress.
	/// </summary>
	/// <param name="data">An object that contains the layout data.
	/// </param>
	/// <param name="parameters">An object that specifies layout traits and behavior.
	/// </param>
	/// <param name="progressCallback">A method called when progress changes.
	/// </param>
	/// <returns>
	/// true if the layout completed successfully; otherwise, false.
	/// </returns>
	public bool ArrangeWithProgress(IDiagramModel data, EdgeRoutingSettings parameters, ProgressCallback progressCallback)
	{
		builder = new GraphLayoutBuilder(data);
		if (parameters.Compact)
		{
			Dictionary<Vertex, NodeBox> vertices = new Dictionary<Vertex, NodeBox>();
			Dictionary<Edge, BoxEdge> edges = new Dictionary<Edge, BoxEdge>();
			Graph graph = BuildGraph(builder, vertices, edges);
			// Edges returned by MakeAcyclic are reversed so layering sees no cycles. Their routes
			// are turned back before they are written out.
			foreach (Edge edge in graph.MakeAcyclic())
			{
				edges[edge].Reverse();
			}
		}
		if (builder.Boxes.Count == 0)
		{
			return true;
		}
		settings = parameters;
		progress = progressCallback;
		progressStep = 0;
		// Progress total is a fixed estimate. The final report always sends the total, so a
		// consumer still sees completion.
		progressTotal = 17;
		if (progress != null)
		{
			progress(progressStep, progressTotal);
		}
		foreach (NodeBox box in builder.Boxes)
		{
			NodeMetrics metrics = new NodeMetrics();
			metrics.Rank = -1;
			metrics.MinX = 0.0;
			metrics.MinY = 0.0;
			metrics.Depth = 0;
			metrics.Span = 0;
			metrics.MaxX = 0.0;
			metrics.MaxY = 0.0;
			metrics.Weight = 0.0;
			metrics.Skip = false;
			box.Tag = metrics;
		}
		foreach (BoxEdge boxEdge in builder.EdgeBoxes)
		{
			boxEdge.SetData(1, 0);
		}
		if (!AssignLayers(data))
		{
			return false;
		}
		foreach (NodeList layer in layers)
		{
			for (int i = 0; i < layer.Count; i++)
			{
				(layer[i].Tag as NodeMetrics).Weight = i;
			}
		}
		if (progress != null)
		{
			progress(progressStep++, progressTotal);
		}
		InsertDummyNodes();
		ReduceCrossings();
		SwapPairs();
		Balance();
		if (progress != null)
		{
			progress(progressStep++, progressTotal);
		}
		if (settings.Weight != 1.0)
		{
			ApplyWeight();
		}
		if (progress != null)
		{
			progress(progressStep++, progressTotal);
		}
		if (settings.PreferStraight)
		{
			PlaceStraight();
		}
		else
		{
			PlaceNodes();
		}
		if (progress != null)
		{
			progress(progressStep++, progressTotal);
		}
		foreach (NodeBox box in builder.Boxes)
		{
			parameters.Obstacles.RecordNode(box);
		}
		foreach (BoxEdge boxEdge in builder.EdgeBoxes)
		{
			parameters.Obstacles.RecordEdge(boxEdge);
		}
		parameters.Obstacles.Depth = layers.Count;
		CollectRoutes();
		if (progress != null)
		{
			progress(progressTotal, progressTotal);
		}
		foreach (NodeBox box in builder.Boxes)
		{
			if (box.Node != null)
			{
				box.Node.Bounds = box.Bounds;
			}
		}
		foreach (BoxEdge boxEdge in builder.EdgeBoxes)
		{
			if (boxEdge.Edge != null)
			{
				object route = boxEdge.GetData(2);
				if (route != null)
				{
					ArrayList points = route as ArrayList;
					if (boxEdge.IsReversed)
					{
						// Routes of reversed edges were built from the reversed direction, so
						// their points are turned back to run from the original source.
						points.Reverse();
					}
					boxEdge.Edge.SetRoute(points);
				}
			}
		}
		return true;
	}

	private List<NodeBox> GetNeighbors(NodeBox box)
	{
		List<NodeBox> list = new List<NodeBox>();
		foreach (BoxEdge edge in box.Incoming)
		{
			list.Add(edge.Source);
		}
		foreach (BoxEdge edge in box.Outgoing)
		{
			list.Add(edge.Target);
		}
		return list;
	}

	private bool AssignLayers(IDiagramModel data)
	{
		NodeBox source = (settings.SourceNode == null) ? null : builder.NodeBoxes[settings.SourceNode];
		NodeBox target = (settings.TargetNode == null) ? null : builder.NodeBoxes[settings.TargetNode];
		if (source != null)
		{
			Dictionary<NodeBox, int> ranks = new Dictionary<NodeBox, int>();
			Queue<NodeBox> queue = new Queue<NodeBox>();
			ranks[source] = 0;
			queue.Enqueue(source);
			int maxRank = 0;
			while (queue.Count > 0)
			{
				NodeBox current = queue.Dequeue();
				foreach (NodeBox neighbor in GetNeighbors(current))
				{
					if (ranks.ContainsKey(neighbor))
					{
						continue;
					}
					// A box reached from the source goes one layer below its deepest ranked
					// neighbor. The target gets no step here and is later put in its own last
					// layer.
					int rank = 0;
					foreach (NodeBox other in GetNeighbors(neighbor))
					{
						if (ranks.ContainsKey(other))
						{
							rank = Math.Max(rank, ranks[other]);
						}
					}
					if (neighbor != target)
					{
						rank++;
					}
					ranks[neighbor] = rank;
					queue.Enqueue(neighbor);
					maxRank = Math.Max(rank, maxRank);
				}
			}
			if (target != null)
			{
				ranks[target] = ++maxRank;
			}
			layers = new List<NodeList>();
			for (int i = 0; i <= maxRank; i++)
			{
				layers.Add(new NodeList());
			}
			foreach (NodeBox key in ranks.Keys)
			{
				int layerIndex = ranks[key];
				(key.Tag as NodeMetrics).Rank = layerIndex;
				layers[layerIndex].Add(key);
			}
		}
		else if (settings.Compact)
		{
			Dictionary<NodeBox, int> depths = new Dictionary<NodeBox, int>();
			Queue<NodeBox> queue = new Queue<NodeBox>();
			foreach (NodeBox box in builder.Boxes)
			{
				if (box.Incoming.Count == 0)
				{
					depths[box] = 0;
					queue.Enqueue(box);
				}
			}
			while (queue.Count > 0)
			{
				NodeBox current = queue.Dequeue();
				foreach (BoxEdge edge in current.Outgoing)
				{
					NodeBox next = edge.Target;
					if (!depths.ContainsKey(next))
					{
						// Depth is the longest path from a box with no incoming links. A box is
						// queued again whenever its depth may have grown.
						depths.Add(next, depths[current] + 1);
					}
					else
					{
						depths[next] = Math.Max(depths[next], depths[current] + 1);
					}
					if (!queue.Contains(next))
					{
						queue.Enqueue(next);
					}
				}
			}
			int maxDepth = 0;
			foreach (NodeBox box in depths.Keys)
			{
				maxDepth = Math.Max(maxDepth, depths[box]);
			}
			List<NodeBox> sorted = new List<NodeBox>();
			sorted.AddRange(depths.Keys);
			// Going from deepest to shallowest, each box is pulled down to just above its nearest
			// successor. This shortens links from boxes whose successors are deep.
			sorted.Sort((node1, node2) => -depths[node1].CompareTo(depths[node2]));
			foreach (NodeBox box in sorted)
			{
				int minDepth = int.MaxValue;
				if (box.Outgoing.Count == 0)
				{
					continue;
				}
				foreach (BoxEdge edge in box.Outgoing)
				{
					minDepth = Math.Min(minDepth, depths[edge.Target]);
				}
				if (minDepth > 1)
				{
					depths[box] = minDepth - 1;
				}
			}
			layers = new List<NodeList>();
			for (int j = 0; j < maxDepth + 1; j++)
			{
				layers.Add(new NodeList());
			}
			foreach (NodeBox box in depths.Keys)
			{
				int depth = depths[box];
				(box.Tag as NodeMetrics).Rank = depth;
				layers[depth].Add(box);
			}
		}
		else
		{
			Cycle path = PathFinder.FindCycleWithinTime(data, settings.TimeLimit);
			if (path == null)
			{
				return false;
			}
			if (progress != null)
			{
				progress(progressStep++, progressTotal);
			}
			layers = new List<NodeList>();
			for (int k = 0; k < path.Nodes.Count; k++)
			{
				layers.Add(new NodeList());
			}
			for (int l = 0; l < path.Nodes.Count; l++)
			{
				NodeBox pathBox = null;
				foreach (NodeBox box in builder.Boxes)
				{
					if (box.Node == path.Nodes[l])
					{
						pathBox = box;
						break;
					}
				}
				(pathBox.Tag as NodeMetrics).Rank = l;
				layers[l].Add(pathBox);
			}
			foreach (ITreeMapNode node in path.Nodes)
			{
				NodeBox nodeBox = null;
				foreach (NodeBox box in builder.Boxes)
				{
					if (box.Node == node)
					{
						nodeBox = box;
						break;
					}
				}
				AssignAdjacentLayers(nodeBox);
			}
			int nodeCount = 0;
			foreach (NodeList layer in layers)
			{
				nodeCount += layer.Count;
			}
			// Layers larger than a tenth of all boxes are thinned, but only for graphs of more
			// than 50 boxes and only when overlap is allowed.
			int maxLayerSize = nodeCount / 10;
			if (nodeCount > 50 && settings.AllowOverlap)
			{
				bool changed = true;
				while (changed)
				{
					changed = false;
					foreach (NodeList layer in layers)
					{
						if (layer.Count <= maxLayerSize)
						{
							continue;
						}
						SortedList candidates = new SortedList();
						foreach (NodeBox box in layer)
						{
							NodeMetrics metrics = box.Tag as NodeMetrics;
							int balance = 0;
							int boxRank = metrics.Rank;
							foreach (BoxEdge edge in box.Outgoing)
							{
								if ((edge.Target.Tag as NodeMetrics).Rank <= boxRank)
								{
									balance++;
								}
								else
								{
									balance--;
								}
							}
							foreach (BoxEdge edge in box.Incoming)
							{
								if ((edge.Source.Tag as NodeMetrics).Rank <= boxRank)
								{
									balance++;
								}
								else
								{
									balance--;
								}
							}
							if (balance > 0)
							{
								// Only boxes with more links to the same or earlier layers than to
								// later ones qualify. A SortedList keeps one box per balance
								// value, the last one seen.
								candidates[balance] = box;
							}
						}
						if (candidates.Keys.Count == 0)
						{
							continue;
						}
						changed = true;
						NodeList nextLayer = null;
						int index = layers.IndexOf(layer);
						if (index == layers.Count - 1)
						{
							nextLayer = new NodeList();
							layers.Add(nextLayer);
						}
						else
						{
							nextLayer = layers[index + 1];
						}
						while (layer.Count > maxLayerSize && candidates.Keys.Count > 0)
						{
							// The box with the highest balance moves first, one layer down.
							NodeBox moved = candidates.GetByIndex(candidates.Count - 1) as NodeBox;
							candidates.RemoveAt(candidates.Count - 1);
							nextLayer.Add(moved);
							layer.Remove(moved);
							(moved.Tag as NodeMetrics).Rank++;
						}
						if (changed)
						{
							// The layer list may have grown, so enumeration restarts from the
							// first layer after any change.
							break;
						}
					}
				}
			}
			if (settings.AllowBackEdges)
			{
				foreach (NodeBox box in builder.Boxes)
				{
					bool hasLayer = false;
					int requestedLayer = 0;
					if (box.Node.tags.Contains(default(LayeredLayoutTraits)) && box.Node.tags[default(LayeredLayoutTraits)] is int)
					{
						hasLayer = true;
						requestedLayer = (int)box.Node.tags[default(LayeredLayoutTraits)];
					}
					if (!hasLayer)
					{
						continue;
					}
					NodeMetrics metrics = box.Tag as NodeMetrics;
					NodeList oldLayer = layers[metrics.Rank];
					if (oldLayer != null)
					{
						oldLayer.Remove(box);
					}
					if (requestedLayer < 0)
					{
						// A negative requested layer counts from the end, so -1 means the last
						// layer. Values out of range are clamped to the first or last layer.
						requestedLayer += layers.Count;
						if (requestedLayer < 0)
						{
							requestedLayer = 0;
						}
					}
					else if (requestedLayer > layers.Count - 1)
					{
						requestedLayer = layers.Count - 1;
					}
					layers[requestedLayer].Add(box);
					metrics.Rank = requestedLayer;
				}
			}
			bool pushed = true;
			while (pushed)
			{
				pushed = false;
				int layerIndex = 0;
				List<NodeBox> toMove = new List<NodeBox>();
				foreach (NodeList layer in layers)
				{
					toMove.Clear();
					foreach (NodeBox box in layer)
					{
						foreach (BoxEdge edge in box.Outgoing)
						{
							// A link between boxes in one layer is resolved by moving its target
							// one layer down. Each change restarts the scan, since the layer list
							// may grow.
							if (edge.Target != box && (edge.Target.Tag as NodeMetrics).Rank == layerIndex)
							{
								if (!toMove.Contains(edge.Target))
								{
									toMove.Add(edge.Target);
								}
								pushed = true;
							}
						}
					}
					if (pushed)
					{
						NodeList sameLayer = layers[layerIndex];
						NodeList followingLayer = null;
						if (layerIndex == layers.Count - 1)
						{
							followingLayer = new NodeList();
							layers.Add(followingLayer);
						}
						else
						{
							followingLayer = layers[layerIndex + 1];
						}
						foreach (NodeBox box in toMove)
						{
							// The last remaining box of a layer is never moved, so no layer is
							// left empty.
							if (sameLayer.Count > 1)
							{
								followingLayer.Add(box);
								sameLayer.Remove(box);
								(box.Tag as NodeMetrics).Rank++;
							}
						}
						break;
					}
					layerIndex++;
				}
			}
		}
		return true;
	}

	private static int CompareByWeight(NodeBox first, NodeBox second)
	{
		NodeMetrics firstMetrics = first.Tag as NodeMetrics;
		NodeMetrics secondMetrics = second.Tag as NodeMetrics;
		if (firstMetrics.Weight < secondMetrics.Weight)
		{
			return -1;
		}
		if (firstMetrics.Weight > secondMetrics.Weight)
		{
			return 1;
		}
		return 0;
	}

	private void SetGap(NodeBox first, NodeBox second, double gap)
	{
		int rank = Metrics(first).Rank;
		int order = Metrics(first).Order;
		// Only the first box's rank and order select the slot, so callers must pass boxes that sit
		// next to each other with first on the left.
		gaps[rank][order] = gap;
	}

	private double GetDistance(NodeBox first, NodeBox second)
	{
		int rank = Metrics(first).Rank;
		int firstOrder = Metrics(first).Order;
		int secondOrder = Metrics(second).Order;
		double distance = 0.0;
		// The distance between two boxes in one layer is the sum of the gaps between their orders.
		// For example, orders 1 and 4 sum gaps[rank][1..3].
		for (int i = Math.Min(firstOrder, secondOrder); i < Math.Max(firstOrder, secondOrder); i++)
		{
			distance += gaps[rank][i];
		}
		return distance;
	}

	private List<List<NodeBox>> GroupLeftToRight()
	{
		return GroupBlocks(ref leftBlocks, 1);
	}

	private List<List<NodeBox>> GroupRightToLeft()
	{
		return GroupBlocks(ref rightBlocks, -1);
	}

	private List<List<NodeBox>> GroupBlocks(ref Dictionary<NodeBox, int> blocks, int step)
	{
		blocks = new Dictionary<NodeBox, int>();
		for (int i = 0; i < layers.Count; i++)
		{
			int blockLayer = i;
			NodeList layer = layers[i];
			// A step of 1 walks each layer left to right, and -1 walks right to left. Blocks grow
			// in the matching direction.
			for (int j = ((step != 1) ? (layer.Count - 1) : 0); 0 <= j && j < layer.Count; j += step)
			{
				NodeBox box = layer[j];
				if (!blocks.ContainsKey(box))
				{
					// A box not yet grouped opens a group at this layer. A dummy pulls its whole
					// chain into the group, so a long link is aligned as one vertical block.
					blocks[box] = blockLayer;
					if (IsDummy(box))
					{
						foreach (NodeBox chained in GetDummyChain(box))
						{
							blocks[chained] = blockLayer;
						}
					}
				}
				else
				{
					// A box already grouped through a chain passes its group to the boxes that
					// follow it in this layer.
					blockLayer = blocks[box];
				}
			}
		}
		List<List<NodeBox>> groups = new List<List<NodeBox>>();
		for (int k = 0; k < layers.Count; k++)
		{
			groups.Add(null);
		}
		foreach (KeyValuePair<NodeBox, int> pair in blocks)
		{
			if (groups[pair.Value] == null)
			{
				groups[pair.Value] = new List<NodeBox>();
			}
			groups[pair.Value].Add(pair.Key);
		}
		return groups;
	}

	private Dictionary<NodeBox, double> AlignLeft(List<List<NodeBox>> groups)
	{
		Dictionary<NodeBox, double> positions = new Dictionary<NodeBox, double>();
		for (int i = 0; i < layers.Count; i++)
		{
			List<NodeBox> group = groups[i];
			if (group == null)
			{
				continue;
			}
			for (int j = 0; j < group.Count; j++)
			{
				NodeBox box = group[j];
				if (!positions.ContainsKey(box))
				{
					PlaceLeftBlock(box, positions, i);
				}
			}
			// The group is moved right as far as the nearest box of an earlier-placed group
			// allows.
			double shift = double.PositiveInfinity;
			foreach (NodeBox box in group)
			{
				NodeBox right = RightNeighbor(box);
				if (right != null && leftBlocks[right] != i)
				{
					shift = Math.Min(shift, positions[right] - positions[box] - GetDistance(box, right));
				}
			}
			// When no other group limits the shift, the group moves to the median offset of its
			// neighbors in earlier groups. Offsets -2, 1, 4, 6 give (1+4)/2 = 2.5. With no such
			// neighbors it stays put.
			if (double.IsPositiveInfinity(shift))
			{
				List<double> offsets = new List<double>();
				foreach (NodeBox box in group)
				{
					List<NodeBox> neighbors = new List<NodeBox>();
					neighbors.AddRange(previousNeighbors[box]);
					neighbors.AddRange(nextNeighbors[box]);
					foreach (NodeBox neighbor in neighbors)
					{
						if (leftBlocks[neighbor] < i)
						{
							offsets.Add(positions[neighbor] - positions[box]);
						}
					}
				}
				offsets.Sort();
				shift = ((offsets.Count == 0) ? 0.0 : ((offsets.Count % 2 != 1) ? ((offsets[offsets.Count / 2 - 1] + offsets[offsets.Count / 2]) / 2.0) : offsets[offsets.Count / 2]));
			}
			foreach (NodeBox box in group)
			{
				positions[box] += shift;
			}
		}
		return positions;
	}

	private Dictionary<NodeBox, double> AlignRight(List<List<NodeBox>> groups)
	{
		Dictionary<NodeBox, double> positions = new Dictionary<NodeBox, double>();
		for (int i = 0; i < layers.Count; i++)
		{
			List<NodeBox> group = groups[i];
			if (group == null)
			{
				continue;
			}
			for (int j = 0; j < group.Count; j++)
			{
				NodeBox box = group[j];
				if (!positions.ContainsKey(box))
				{
					PlaceRightBlock(box, positions, i);
				}
			}
			// This mirrors AlignLeft. The group is moved left, bounded by boxes of other groups on
			// its left.
			double shift = double.NegativeInfinity;
			foreach (NodeBox box in group)
			{
				NodeBox left = LeftNeighbor(box);
				if (left != null && rightBlocks[left] != i)
				{
					shift = Math.Max(shift, positions[left] - positions[box] + GetDistance(left, box));
				}
			}
			if (double.IsNegativeInfinity(shift))
			{
				List<double> offsets = new List<double>();
				foreach (NodeBox box in group)
				{
					List<NodeBox> neighbors = new List<NodeBox>();
					neighbors.AddRange(previousNeighbors[box]);
					neighbors.AddRange(nextNeighbors[box]);
					foreach (NodeBox neighbor in neighbors)
					{
						if (rightBlocks[neighbor] < i)
						{
							offsets.Add(positions[neighbor] - positions[box]);
						}
					}
				}
				offsets.Sort();
				shift = ((offsets.Count == 0) ? 0.0 : ((offsets.Count % 2 != 1) ? ((offsets[offsets.Count / 2 - 1] + offsets[offsets.Count / 2]) / 2.0) : offsets[offsets.Count / 2]));
			}
			foreach (NodeBox box in group)
			{
				positions[box] += shift;
			}
		}
		return positions;
	}

	private void PlaceStraight()
	{
		foreach (NodeList layer in layers)
		{
			layer.Sort(CompareByWeight);
		}
		gaps = new double[layers.Count][];
		for (int i = 0; i < layers.Count; i++)
		{
			NodeList layer = layers[i];
			gaps[i] = new double[layer.Count];
			for (int j = 0; j < layer.Count; j++)
			{
				NodeBox box = layer[j];
				Metrics(box).Order = j;
				gaps[i][j] = settings.LevelSpacing;
				if (j >= layer.Count - 1)
				{
					continue;
				}
				if (settings.Direction == FlowDirection.Forward)
				{
					// The gap between neighbors is LevelSpacing plus half of each box's size
					// across the flow. Widths 40 and 60 with spacing 10 give 10 + 50 = 60.
					gaps[i][j] += (box.Bounds.Width + layer[j + 1].Bounds.Width) / 2.0;
				}
				else
				{
					gaps[i][j] += (box.Bounds.Height + layer[j + 1].Bounds.Height) / 2.0;
				}
			}
		}
		nextNeighbors = new Dictionary<NodeBox, List<NodeBox>>();
		previousNeighbors = new Dictionary<NodeBox, List<NodeBox>>();
		foreach (NodeBox box in builder.Boxes)
		{
			nextNeighbors[box] = new List<NodeBox>();
			previousNeighbors[box] = new List<NodeBox>();
		}
		foreach (BoxEdge edge in builder.EdgeBoxes)
		{
			NodeMetrics sourceMetrics = edge.Source.Tag as NodeMetrics;
			NodeMetrics targetMetrics = edge.Target.Tag as NodeMetrics;
			NodeBox deeper;
			NodeBox shallower;
			if (sourceMetrics.Rank > targetMetrics.Rank)
			{
				deeper = edge.Source;
				shallower = edge.Target;
			}
			else
			{
				shallower = edge.Source;
				deeper = edge.Target;
			}
			nextNeighbors[shallower].Add(deeper);
			previousNeighbors[deeper].Add(shallower);
		}
		foreach (List<NodeBox> successors in nextNeighbors.Values)
		{
			successors.Sort(CompareByWeight);
		}
		foreach (List<NodeBox> predecessors in previousNeighbors.Values)
		{
			predecessors.Sort(CompareByWeight);
		}
		for (int k = 0; k < layers.Count - 1; k++)
		{
			NodeList layer = layers[k];
			for (int l = 0; l < layer.Count - 1; l++)
			{
				NodeBox first = layer[l];
				if (!Metrics(first).Skip)
				{
					continue;
				}
				// A pair of dummies whose successors are both dummies is put back into the same
				// order in the next layer, so parallel long links do not cross.
				NodeBox firstNext = nextNeighbors[first][0];
				NodeMetrics firstMetrics = Metrics(firstNext);
				if (!firstMetrics.Skip)
				{
					continue;
				}
				for (int m = l + 1; m < layer.Count; m++)
				{
					NodeBox second = layer[m];
					if (!Metrics(second).Skip)
					{
						continue;
					}
					NodeBox secondNext = nextNeighbors[second][0];
					NodeMetrics secondMetrics = Metrics(secondNext);
					if (secondMetrics.Skip && firstMetrics.Weight > secondMetrics.Weight)
					{
						double weight = firstMetrics.Weight;
						firstMetrics.Weight = secondMetrics.Weight;
						secondMetrics.Weight = weight;
						int firstOrder = Metrics(firstNext).Order;
						int secondOrder = Metrics(secondNext).Order;
						layers[k + 1][firstOrder] = secondNext;
						layers[k + 1][secondOrder] = firstNext;
						Metrics(firstNext).Order = secondOrder;
						Metrics(secondNext).Order = firstOrder;
					}
				}
			}
		}
		List<List<NodeBox>> leftGroups = GroupLeftToRight();
		List<List<NodeBox>> rightGroups = GroupRightToLeft();
		Dictionary<NodeBox, double> leftPositions = AlignLeft(leftGroups);
		Dictionary<NodeBox, double> rightPositions = AlignRight(rightGroups);
		Dictionary<NodeBox, double> positions = new Dictionary<NodeBox, double>();
		foreach (NodeBox box in builder.Boxes)
		{
			// The final coordinate is the mean of the left-packed and right-packed results. This
			// balances the bias of each packing.
			positions[box] = (leftPositions[box] + rightPositions[box]) / 2.0;
		}
		Dictionary<NodeBox, int> directions = new Dictionary<NodeBox, int>();
		Dictionary<NodeBox, bool> aligned = new Dictionary<NodeBox, bool>();
		foreach (NodeList layer in layers)
		{
			int lastDummy = -1;
			for (int n = 0; n < layer.Count; n++)
			{
				NodeBox box = layer[n];
				directions[box] = 0;
				aligned[box] = false;
				if (!IsDummy(box))
				{
					continue;
				}
				if (lastDummy == -1)
				{
					lastDummy = n;
					continue;
				}
				if (lastDummy == n - 1)
				{
					lastDummy = n;
					continue;
				}
				directions[layer[lastDummy]] = 0;
				// Two non-adjacent dummies count as aligned when their spacing is exactly the
				// minimum required distance.
				aligned[layer[lastDummy]] = positions[box] - positions[layer[lastDummy]] == GetDistance(layer[lastDummy], box);
				lastDummy = n;
			}
		}
		// Two sweeps are made: downward (step 1) from layer 0, then upward (step -1) from the last
		// layer. Each layer is placed against the one just fixed.
		for (int step = 1; step >= -1; step -= 2)
		{
			int layerIndex = ((step == 1) ? 0 : (layers.Count - 1));
			for (int end = ((step == 1) ? layers.Count : (-1)); layerIndex != end; layerIndex += step)
			{
				NodeList layer = layers[layerIndex];
				int dummyIndex = FirstDummyIndex(layer);
				NodeBox dummy;
				List<NodeBox> segment;
				if (dummyIndex != -1)
				{
					dummy = layer[dummyIndex];
					segment = new List<NodeBox>();
					for (int p = 0; p < dummyIndex; p++)
					{
						segment.Add(layer[p]);
					}
				}
				else
				{
					dummy = null;
					segment = layer;
				}
				if (segment.Count > 0)
				{
					// Boxes before the first dummy are bounded only on the right, by that dummy.
					// The resulting spacing is stored back as the new gaps.
					PlaceBlocks(positions, null, dummy, step, segment);
					for (int p = 0; p < segment.Count - 1; p++)
					{
						SetGap(segment[p], segment[p + 1], positions[segment[p + 1]] - positions[segment[p]]);
					}
					if (dummy != null)
					{
						SetGap(segment[segment.Count - 1], dummy, positions[dummy] - positions[segment[segment.Count - 1]]);
					}
				}
				while (dummy != null)
				{
					NodeBox nextDummy = NextDummy(layer, dummy);
					if (nextDummy == null)
					{
						dummyIndex = Metrics(dummy).Order;
						segment = new List<NodeBox>();
						for (int p = dummyIndex + 1; p < layer.Count; p++)
						{
							segment.Add(layer[p]);
						}
						if (segment.Count > 0)
						{
							PlaceBlocks(positions, dummy, null, step, segment);
							for (int p = 0; p < segment.Count - 1; p++)
							{
								SetGap(segment[p], segment[p + 1], positions[segment[p + 1]] - positions[segment[p]]);
							}
							SetGap(dummy, segment[0], positions[segment[0]] - positions[dummy]);
						}
					}
					else if (directions[dummy] == step)
					{
						dummyIndex = Metrics(dummy).Order;
						int nextIndex = Metrics(nextDummy).Order;
						segment = new List<NodeBox>();
						for (int p = dummyIndex + 1; p < nextIndex; p++)
						{
							segment.Add(layer[p]);
						}
						if (segment.Count > 0)
						{
							PlaceBlocks(positions, dummy, nextDummy, step, segment);
						}
						aligned[dummy] = true;
					}
					dummy = nextDummy;
				}
				// The dummies of the next layer in sweep direction are marked, based on whether
				// their partners in this layer were aligned.
				MarkSegments(layerIndex, step, directions, aligned);
			}
		}
		double offset = ((settings.Direction != FlowDirection.Forward) ? settings.Margin.Width : settings.Margin.Height);
		int current = ((settings.Style != OnOffState.Off) ? (layers.Count - 1) : 0);
		while ((settings.Style == OnOffState.Off) ? (current < layers.Count) : (current >= 0))
		{
			NodeList layer = layers[current];
			double thickness = double.MinValue;
			foreach (NodeBox box in layer)
			{
				if (settings.Direction == FlowDirection.Forward)
				{
					thickness = Math.Max(thickness, box.Bounds.Height);
				}
				else
				{
					thickness = Math.Max(thickness, box.Bounds.Width);
				}
			}
			foreach (NodeBox box in layer)
			{
				Rect bounds = box.Bounds;
				if (settings.Direction == FlowDirection.Forward)
				{
					// Each box is centered within the layer's thickness across the flow and
					// centered on its computed coordinate along the layer.
					bounds.Location = new Point(positions[box] - bounds.Width / 2.0, offset + (thickness / 2.0 - box.Bounds.Height / 2.0));
				}
				else
				{
					bounds.Location = new Point(offset + (thickness / 2.0 - box.Bounds.Width / 2.0), positions[box] - bounds.Height / 2.0);
				}
				box.Bounds = bounds;
			}
			// The next layer starts after the thickest box of this one plus NodeSpacing.
			offset += settings.NodeSpacing + thickness;
			current += ((settings.Style == OnOffState.Off) ? 1 : (-1));
		}
	}

	private void MarkSegments(int layerIndex, int step, Dictionary<NodeBox, int> directions, Dictionary<NodeBox, bool> aligned)
	{
		if (layerIndex + step < 0 || layerIndex + step >= layers.Count)
		{
			return;
		}
		NodeBox previous = null;
		NodeBox previousNeighbor = null;
		NodeList layer = layers[layerIndex + step];
		foreach (NodeBox box in layer)
		{
			if (!IsDummy(box))
			{
				continue;
			}
			NodeBox neighbor = GetNeighborInLayer(box, layerIndex);
			if (!IsDummy(neighbor))
			{
				continue;
			}
			if (previous != null)
			{
				bool allAligned = aligned[previousNeighbor];
				NodeList neighborLayer = layers[layerIndex];
				int neighborStart = Metrics(previousNeighbor).Order;
				int neighborStop = Metrics(neighbor).Order;
				for (int i = neighborStart + 1; i < neighborStop; i++)
				{
					if (IsDummy(neighborLayer[i]))
					{
						allAligned = allAligned && aligned[neighborLayer[i]];
					}
				}
				// When every dummy between two partner dummies was aligned, the dummies between
				// the two matching dummies in the next layer take this sweep direction.
				if (allAligned)
				{
					directions[previous] = step;
					int start = Metrics(previous).Order;
					int stop = Metrics(box).Order;
					for (int j = start + 1; j < stop; j++)
					{
						if (IsDummy(layer[j]))
						{
							directions[layer[j]] = step;
						}
					}
				}
			}
			previous = box;
			previousNeighbor = neighbor;
		}
	}

	/// <summary>
	/// Returns the first predecessor or successor that lies in the given layer, or null when
	/// neither does.
	/// </summary>
	private NodeBox GetNeighborInLayer(NodeBox box, int layerIndex)
	{
		NodeBox neighbor = previousNeighbors[box][0];
		if (Metrics(neighbor).Rank == layerIndex)
		{
			return neighbor;
		}
		neighbor = nextNeighbors[box][0];
		if (Metrics(neighbor).Rank == layerIndex)
		{
			return neighbor;
		}
		return null;
	}

	private NodeBox NextDummy(List<NodeBox> layer, NodeBox box)
	{
		for (int i = Metrics(box).Order + 1; i < layer.Count; i++)
		{
			if (IsDummy(layer[i]))
			{
				return layer[i];
			}
		}
		return null;
	}

	private void PlaceBlocks(Dictionary<NodeBox, double> positions, NodeBox leftBound, NodeBox rightBound, int step, List<NodeBox> boxes)
	{
		// A segment is split in half recursively, each half is placed, and CombineBlocks then
		// resolves the overlap where the halves meet.
		if (boxes.Count == 1)
		{
			PlaceSingle(positions, leftBound, rightBound, step, boxes[0]);
		}
		if (boxes.Count > 1)
		{
			int count = boxes.Count;
			int half = count / 2;
			PlaceBlocks(positions, leftBound, rightBound, step, boxes.GetRange(0, half));
			PlaceBlocks(positions, leftBound, rightBound, step, boxes.GetRange(half, count - half));
			CombineBlocks(positions, leftBound, rightBound, step, boxes);
		}
	}

	private void PlaceSingle(Dictionary<NodeBox, double> positions, NodeBox leftBound, NodeBox rightBound, int step, NodeBox box)
	{
		List<NodeBox> neighbors = ((step != -1) ? previousNeighbors[box] : nextNeighbors[box]);
		int count = neighbors.Count;
		if (count != 0)
		{
			// A single box goes to the median of its neighbors in the layer already placed (the
			// layer above when sweeping down). With neighbors at 10, 20, 40, 50 it goes to
			// (20+40)/2 = 30. With no neighbors it keeps its position.
			positions[box] = ((count % 2 != 1) ? ((positions[neighbors[count / 2 - 1]] + positions[neighbors[count / 2]]) / 2.0) : positions[neighbors[count / 2]]);
			if (leftBound != null)
			{
				// The median is clamped between the bounding dummies so that dummy chains remain
				// straight and ordering is kept.
				positions[box] = Math.Max(positions[box], positions[leftBound] + GetDistance(leftBound, box));
			}
			if (rightBound != null)
			{
				positions[box] = Math.Min(positions[box], positions[rightBound] - GetDistance(box, rightBound));
			}
		}
	}

	private void CombineBlocks(Dictionary<NodeBox, double> positions, NodeBox leftBound, NodeBox rightBound, int step, List<NodeBox> boxes)
	{
		int count = boxes.Count;
		int half = count / 2;
		List<KeyValuePair<double, int>> leftEvents = new List<KeyValuePair<double, int>>();
		for (int i = 0; i < half; i++)
		{
			int balance = 0;
			foreach (NodeBox neighbor in (step == -1) ? nextNeighbors[boxes[i]] : previousNeighbors[boxes[i]])
			{
				if (positions[neighbor] >= positions[boxes[i]])
				{
					balance++;
				}
				else
				{
					balance--;
					// A neighbor to the left of the box becomes an event at the position where the
					// box would line up with it. Passing that point turns a -1 into a +1, so the
					// event is worth 2.
					leftEvents.Add(new KeyValuePair<double, int>(positions[neighbor] + GetDistance(boxes[i], boxes[half - 1]), 2));
				}
			}
			// The box's own event is keyed to the position boxes[half-1] would take if this box
			// kept its place, carrying the box's net neighbor balance.
			leftEvents.Add(new KeyValuePair<double, int>(positions[boxes[i]] + GetDistance(boxes[i], boxes[half - 1]), balance));
		}
		if (leftBound != null)
		{
			// The left bound blocks all further movement, so its event carries int.MaxValue and
			// leftBalance can never again fall below rightBalance.
			leftEvents.Add(new KeyValuePair<double, int>(positions[leftBound] + GetDistance(leftBound, boxes[half - 1]), int.MaxValue));
		}
		// Events are taken from the nearest first. On the left side that means the largest
		// positions first, because the left half moves toward smaller values.
		leftEvents.Sort(CompareKeysDescending);
		List<KeyValuePair<double, int>> rightEvents = new List<KeyValuePair<double, int>>();
		for (int j = half; j < count; j++)
		{
			int balance = 0;
			foreach (NodeBox neighbor in (step == -1) ? nextNeighbors[boxes[j]] : previousNeighbors[boxes[j]])
			{
				if (positions[neighbor] <= positions[boxes[j]])
				{
					balance++;
				}
				else
				{
					balance--;
					rightEvents.Add(new KeyValuePair<double, int>(positions[neighbor] - GetDistance(boxes[j], boxes[half]), 2));
				}
			}
			rightEvents.Add(new KeyValuePair<double, int>(positions[boxes[j]] - GetDistance(boxes[j], boxes[half]), balance));
		}
		if (rightBound != null)
		{
			rightEvents.Add(new KeyValuePair<double, int>(positions[rightBound] - GetDistance(rightBound, boxes[half]), int.MaxValue));
		}
		rightEvents.Sort(CompareKeysAscending);
		int leftBalance = 0;
		int rightBalance = 0;
		double distance = GetDistance(boxes[half - 1], boxes[half]);
		// The two inner boxes are pushed apart until they have the required gap. Each step moves
		// the side whose neighbors resist less (the lower balance).
		while (positions[boxes[half]] - positions[boxes[half - 1]] < distance)
		{
			if (leftBalance < rightBalance)
			{
				if (leftEvents.Count == 0)
				{
					// With no events left, that side moves straight to the required distance and
					// the loop ends.
					positions[boxes[half - 1]] = positions[boxes[half]] - distance;
					break;
				}
				KeyValuePair<double, int> leftEvent = leftEvents[0];
				leftEvents.RemoveAt(0);
				leftBalance += leftEvent.Value;
				positions[boxes[half - 1]] = leftEvent.Key;
				positions[boxes[half - 1]] = Math.Max(positions[boxes[half - 1]], positions[boxes[half]] - distance);
			}
			else
			{
				if (rightEvents.Count == 0)
				{
					positions[boxes[half]] = positions[boxes[half - 1]] + distance;
					break;
				}
				KeyValuePair<double, int> rightEvent = rightEvents[0];
				rightEvents.RemoveAt(0);
				rightBalance += rightEvent.Value;
				positions[boxes[half]] = rightEvent.Key;
				positions[boxes[half]] = Math.Min(positions[boxes[half]], positions[boxes[half - 1]] + distance);
			}
		}
		// Once the inner pair is settled, the rest of each half is pushed outward so no box
		// overlaps its inner neighbor.
		for (int k = half - 2; k >= 0; k--)
		{
			positions[boxes[k]] = Math.Min(positions[boxes[k]], positions[boxes[half - 1]] - GetDistance(boxes[k], boxes[half - 1]));
		}
		for (int l = half + 1; l < count; l++)
		{
			positions[boxes[l]] = Math.Max(positions[boxes[l]], positions[boxes[half]] + GetDistance(boxes[l], boxes[half]));
		}
	}

	private int CompareKeysAscending(KeyValuePair<double, int> first, KeyValuePair<double, int> second)
	{
		if (first.Key < second.Key)
		{
			return -1;
		}
		if (first.Key > second.Key)
		{
			return 1;
		}
		return 0;
	}

	private int CompareKeysDescending(KeyValuePair<double, int> first, KeyValuePair<double, int> second)
	{
		if (first.Key < second.Key)
		{
			return 1;
		}
		if (first.Key > second.Key)
		{
			return -1;
		}
		return 0;
	}

	private int FirstDummyIndex(List<NodeBox> layer)
	{
		int index = 0;
		foreach (NodeBox box in layer)
		{
			if (Metrics(box).Skip)
			{
				return index;
			}
			index++;
		}
		return -1;
	}

	private void PlaceLeftBlock(NodeBox box, Dictionary<NodeBox, double> positions, int layerIndex)
	{
		double position = double.NegativeInfinity;
		foreach (NodeBox member in GetBlock(box))
		{
			NodeBox left = LeftNeighbor(member);
			// Left neighbors in the same group are placed first, recursively, so the block sits at
			// least one gap to their right.
			if (left != null && leftBlocks[left] == leftBlocks[member])
			{
				if (!positions.ContainsKey(left))
				{
					PlaceLeftBlock(left, positions, layerIndex);
				}
				position = Math.Max(position, positions[left] + GetDistance(left, member));
			}
		}
		if (double.IsNegativeInfinity(position))
		{
			// A block with nothing constraining it on the left starts at 0. The per-group shift
			// later moves it into place.
			position = 0.0;
		}
		foreach (NodeBox member in GetBlock(box))
		{
			positions[member] = position;
		}
	}

	private void PlaceRightBlock(NodeBox box, Dictionary<NodeBox, double> positions, int layerIndex)
	{
		double position = double.PositiveInfinity;
		foreach (NodeBox member in GetBlock(box))
		{
			NodeBox right = RightNeighbor(member);
			if (right != null && rightBlocks[right] == rightBlocks[member])
			{
				if (!positions.ContainsKey(right))
				{
					PlaceRightBlock(right, positions, layerIndex);
				}
				position = Math.Min(position, positions[right] - GetDistance(member, right));
			}
		}
		if (double.IsPositiveInfinity(position))
		{
			position = 0.0;
		}
		foreach (NodeBox member in GetBlock(box))
		{
			positions[member] = position;
		}
	}

	private NodeBox LeftNeighbor(NodeBox box)
	{
		NodeList layer = layers[Metrics(box).Rank];
		int order = Metrics(box).Order;
		if (order == 0)
		{
			return null;
		}
		return layer[order - 1];
	}

	private NodeBox RightNeighbor(NodeBox box)
	{
		NodeList layer = layers[Metrics(box).Rank];
		int order = Metrics(box).Order;
		if (order == layer.Count - 1)
		{
			return null;
		}
		return layer[order + 1];
	}

	private List<NodeBox> GetBlock(NodeBox box)
	{
		if (IsDummy(box))
		{
			return GetDummyChain(box);
		}
		return new List<NodeBox>
		{
			box
		};
	}

	private void PlaceNodes()
	{
		double offset = ((settings.Direction != FlowDirection.Forward) ? settings.Margin.Width : settings.Margin.Height);
		Hashtable slotSizes = null;
		Hashtable slotPositions = null;
		int minSlot = int.MaxValue;
		int maxSlot = int.MinValue;
		if (!settings.SmoothRouting)
		{
			slotSizes = new Hashtable();
			foreach (NodeList layer in layers)
			{
				Hashtable leftOverhangs = new Hashtable();
				Hashtable rightOverhangs = new Hashtable();
				Hashtable widths = new Hashtable();
				foreach (NodeBox box in layer)
				{
					NodeMetrics metrics = box.Tag as NodeMetrics;
					double size = ((settings.Direction != FlowDirection.Forward) ? box.Bounds.Height : box.Bounds.Width);
					double weight = metrics.Weight;
					int slot = (int)Math.Floor(weight);
					if (slot < minSlot)
					{
						minSlot = slot;
					}
					if (slot > maxSlot)
					{
						maxSlot = slot;
					}
					// Overhang is how far a box reaches past its slot edges. With weight 2.3,
					// LevelSpacing 20 and size 30, the slot is 2, left = 15 - 6 = 9 and right = 15
					// - 14 = 1.
					double left = size / 2.0 - settings.LevelSpacing * (weight - slot);
					double right = size / 2.0 - settings.LevelSpacing * (1.0 - weight + slot);
					double width = settings.LevelSpacing;
					if (left < 0.0)
					{
						width += left;
					}
					if (right < 0.0)
					{
						width += right;
					}
					leftOverhangs[slot] = left;
					rightOverhangs[slot] = right;
					widths[slot] = width;
				}
				for (int i = minSlot; i <= maxSlot; i++)
				{
					double previousOverhang = 0.0;
					if (rightOverhangs.ContainsKey(i - 1))
					{
						previousOverhang = (double)rightOverhangs[i - 1];
					}
					double nextOverhang = 0.0;
					if (leftOverhangs.ContainsKey(i + 1))
					{
						nextOverhang = (double)leftOverhangs[i + 1];
					}
					double slotSize = 0.0;
					if (widths.ContainsKey(i))
					{
						slotSize = (double)widths[i];
					}
					// A slot grows by the overhang of its neighbors and half a spacing. Only slots
					// larger than LevelSpacing are recorded, and the largest value over all layers
					// is kept.
					slotSize += previousOverhang + nextOverhang + settings.LevelSpacing / 2.0;
					if (slotSize > settings.LevelSpacing)
					{
						if (!slotSizes.ContainsKey(i))
						{
							slotSizes[i] = slotSize;
							continue;
						}
						double existing = (double)slotSizes[i];
						if (slotSize > existing)
						{
							slotSizes[i] = slotSize;
						}
					}
				}
			}
			slotPositions = new Hashtable();
			double position = 0.0;
			// Slot starts are cumulative. A slot with no recorded size takes LevelSpacing.
			for (int j = minSlot; j <= maxSlot; j++)
			{
				slotPositions[j] = position;
				if (!slotSizes.ContainsKey(j))
				{
					position += settings.LevelSpacing;
					continue;
				}
				position += (double)slotSizes[j];
			}
		}
		int current = ((settings.Style != OnOffState.Off) ? (layers.Count - 1) : 0);
		while ((settings.Style == OnOffState.Off) ? (current < layers.Count) : (current >= 0))
		{
			NodeList layer = layers[current];
			double thickness = double.MinValue;
			foreach (NodeBox box in layer)
			{
				thickness = ((settings.Direction != FlowDirection.Forward) ? Math.Max(thickness, box.Bounds.Width) : Math.Max(thickness, box.Bounds.Height));
			}
			double previousWeight = 0.0;
			double position = ((settings.Direction != FlowDirection.Forward) ? settings.Margin.Height : settings.Margin.Width);
			double previousEdge = position;
			foreach (NodeBox box in layer)
			{
				NodeMetrics metrics = box.Tag as NodeMetrics;
				Rect bounds = box.Bounds;
				if (settings.SmoothRouting)
				{
					double weight = metrics.Weight;
					// In smooth routing, positions advance by the weight difference times
					// LevelSpacing. Weights 0, 1.5 and 2 give offsets 0, 30 and 40 with spacing
					// 20.
					position += (weight - previousWeight) * settings.LevelSpacing;
					if (settings.Direction == FlowDirection.Forward)
					{
						bounds = bounds.Offset(-bounds.Left + position, -bounds.Top + offset + (thickness / 2.0 - box.Bounds.Height / 2.0));
					}
					else
					{
						bounds = bounds.Offset(-bounds.Left + offset + (thickness / 2.0 - box.Bounds.Width / 2.0), -bounds.Top + position);
					}
					previousWeight = weight;
				}
				else
				{
					double weight = metrics.Weight;
					int slot = (int)Math.Floor(weight);
					double slotSize = settings.LevelSpacing;
					if (slotSizes.ContainsKey(slot))
					{
						slotSize = (double)slotSizes[slot];
					}
					position = (double)slotPositions[slot];
					if (settings.Direction == FlowDirection.Forward)
					{
						// The box sits inside its slot in proportion to the fractional part of its
						// weight.
						bounds.X = position - box.Bounds.Width / 2.0 + slotSize * (weight - slot);
						bounds.Y = offset + thickness / 2.0 - box.Bounds.Height / 2.0;
						// A box closer than a quarter spacing to the previous box is moved to half
						// a spacing after it, so boxes in one layer never overlap.
						if (bounds.X < previousEdge + settings.LevelSpacing / 4.0)
						{
							bounds.X = previousEdge + settings.LevelSpacing / 2.0;
						}
						previousEdge = bounds.Right;
					}
					else
					{
						bounds.X = offset + thickness / 2.0 - box.Bounds.Width / 2.0;
						bounds.Y = position - box.Bounds.Height / 2.0 + slotSize * (weight - slot);
						if (bounds.Y < previousEdge + settings.LevelSpacing / 4.0)
						{
							bounds.Y = previousEdge + settings.LevelSpacing / 2.0;
						}
						previousEdge = bounds.Bottom;
					}
				}
				box.Bounds = bounds;
			}
			offset += settings.NodeSpacing + thickness;
			current += ((settings.Style == OnOffState.Off) ? 1 : (-1));
		}
	}

	private void Balance()
	{
		foreach (NodeList layer in layers)
		{
			foreach (NodeBox box in layer)
			{
				NodeMetrics metrics = box.Tag as NodeMetrics;
				// Neighbor counts from the crossing pass are copied into MaxX/MaxY. Their mean is
				// used as a box's priority when balancing.
				metrics.MaxX = metrics.Depth;
				metrics.MaxY = metrics.Span;
			}
		}
		// Two rounds are made, each an upward then a downward pass, so positions settle in both
		// directions.
		for (int i = 0; i < 2; i++)
		{
			for (int j = layers.Count - 1; j >= 1; j--)
			{
				BalanceLayer(false, j);
			}
			for (int k = 0; k < layers.Count - 1; k++)
			{
				BalanceLayer(true, k);
			}
		}
		double minWeight = double.MaxValue;
		foreach (NodeList layer in layers)
		{
			foreach (NodeBox box in layer)
			{
				NodeMetrics metrics = box.Tag as NodeMetrics;
				minWeight = Math.Min(minWeight, metrics.Weight);
			}
		}
		// Weights are shifted so the smallest is 0. Later placement assumes weights are not
		// negative.
		if (!(minWeight < 0.0))
		{
			return;
		}
		foreach (NodeList layer in layers)
		{
			foreach (NodeBox box in layer)
			{
				(box.Tag as NodeMetrics).Weight -= minWeight;
			}
		}
	}

	private void BalanceLayer(bool downward, int layerIndex)
	{
		int index;
		NodeList layer;
		if (downward)
		{
			layer = layers[index = layerIndex + 1];
		}
		else
		{
			layer = layers[index = layerIndex - 1];
		}
		List<NodeBox> sorted = new List<NodeBox>(layer);
		sorted.Sort(new TieBreakComparer(settings.Animate));
		foreach (NodeBox box in sorted)
		{
			NodeMetrics metrics = box.Tag as NodeMetrics;
			double weight = metrics.Weight;
			double target = GetBarycenterValue(box);
			// Priority is the average neighbor count. A box may only push neighbors of strictly
			// lower priority.
			double limit = (metrics.MaxX + metrics.MaxY) / 2.0;
			// Boxes already within 0.25 of their barycenter are left alone. Each shift is 0.5, so
			// this avoids jittering about the target.
			if (Math.Abs(weight - target) < double.Epsilon || Math.Abs(weight - target) < 0.25)
			{
				continue;
			}
			if (weight < target)
			{
				while (weight < target)
				{
					if (!ShiftRight(box, layer, limit))
					{
						break;
					}
					weight = metrics.Weight;
				}
				continue;
			}
			while (weight > target && ShiftLeft(box, layer, limit))
			{
				weight = metrics.Weight;
			}
		}
		if (index > 0)
		{
			// After moving boxes in a layer, the barycenters of both adjacent layers are refreshed
			// for the next BalanceLayer call.
			ComputeLowerBarycenters(index - 1);
		}
		if (index < layers.Count - 1)
		{
			ComputeUpperBarycenters(index + 1);
		}
	}

	private bool ShiftRight(NodeBox box, NodeList layer, double limit)
	{
		NodeMetrics metrics = box.Tag as NodeMetrics;
		int index = layer.IndexOf(box);
		if (index == layer.Count - 1)
		{
			metrics.Weight += 0.5;
			return true;
		}
		NodeBox next = layer[index + 1];
		NodeMetrics nextMetrics = next.Tag as NodeMetrics;
		double nextLimit = (nextMetrics.MaxX + nextMetrics.MaxY) / 2.0;
		// When there is more than one unit of room to the next box, the box moves by half a unit
		// without disturbing anyone.
		if (nextMetrics.Weight > metrics.Weight + 1.0)
		{
			metrics.Weight += 0.5;
			return true;
		}
		// A neighbor of equal or higher priority blocks the move. Otherwise it is pushed first,
		// recursively, and the move succeeds only if that push did.
		if (nextLimit > limit || Math.Abs(nextLimit - limit) < double.Epsilon)
		{
			return false;
		}
		if (ShiftRight(next, layer, limit))
		{
			metrics.Weight += 0.5;
			return true;
		}
		return false;
	}

	private bool ShiftLeft(NodeBox box, NodeList layer, double limit)
	{
		NodeMetrics metrics = box.Tag as NodeMetrics;
		int index = layer.IndexOf(box);
		if (index == 0)
		{
			metrics.Weight -= 0.5;
			return true;
		}
		NodeBox previous = layer[index - 1];
		NodeMetrics previousMetrics = previous.Tag as NodeMetrics;
		double previousLimit = (previousMetrics.MaxX + previousMetrics.MaxY) / 2.0;
		if (previousMetrics.Weight < metrics.Weight - 1.0)
		{
			metrics.Weight -= 0.5;
			return true;
		}
		if (previousLimit > limit || Math.Abs(previousLimit - limit) < double.Epsilon)
		{
			return false;
		}
		if (ShiftLeft(previous, layer, limit))
		{
			metrics.Weight -= 0.5;
			return true;
		}
		return false;
	}

	private void AssignAdjacentLayers(NodeBox box)
	{
		NodeMetrics metrics = box.Tag as NodeMetrics;
		List<NodeBox> assigned = new List<NodeBox>();
		foreach (BoxEdge edge in box.Outgoing)
		{
			NodeBox target = edge.Target;
			NodeMetrics targetMetrics = target.Tag as NodeMetrics;
			int rank = metrics.Rank;
			int targetRank = targetMetrics.Rank;
			// A connected box that has no layer yet goes to the next layer. Past the last layer a
			// new one is appended, which keeps the index rank + 1 valid.
			if (targetRank == -1 && rank < layers.Count - 1)
			{
				targetMetrics.Rank = rank + 1;
				layers[rank + 1].Add(target);
				assigned.Add(target);
			}
			else if (targetRank == -1)
			{
				layers.Add(new NodeList());
				targetMetrics.Rank = rank + 1;
				layers[rank + 1].Add(target);
				assigned.Add(target);
			}
		}
		foreach (BoxEdge edge in box.Incoming)
		{
			NodeBox source = edge.Source;
			NodeMetrics sourceMetrics = source.Tag as NodeMetrics;
			int rank = metrics.Rank;
			int sourceRank = sourceMetrics.Rank;
			if (sourceRank == -1 && rank > 0)
			{
				sourceMetrics.Rank = rank - 1;
				layers[rank - 1].Add(source);
				assigned.Add(source);
			}
			else if (sourceRank == -1)
			{
				// A predecessor of a box in layer 0 cannot go lower, so it shares layer 0.
				sourceMetrics.Rank = 0;
				layers[0].Add(source);
				assigned.Add(source);
			}
		}
		// Recursion runs only on boxes placed here, and each box is placed once, since only rank
		// -1 boxes are taken.
		foreach (NodeBox next in assigned)
		{
			AssignAdjacentLayers(next);
		}
	}

	private void RegisterDummy(NodeBox dummy, BoxEdge edge)
	{
		dummyEdges[dummy] = edge;
		if (!dummyChains.ContainsKey(edge))
		{
			dummyChains[edge] = new List<NodeBox>();
		}
		dummyChains[edge].Add(dummy);
	}

	private NodeMetrics Metrics(NodeBox box)
	{
		return box.Tag as NodeMetrics;
	}

	private bool IsDummy(NodeBox box)
	{
		return Metrics(box).Skip;
	}

	private List<NodeBox> GetDummyChain(NodeBox box)
	{
		return dummyChains[dummyEdges[box]];
	}

	private void InsertDummyNodes()
	{
		dummyChains = new Dictionary<BoxEdge, List<NodeBox>>();
		dummyEdges = new Dictionary<NodeBox, BoxEdge>();
		// The edge list is copied because new dummy links are appended to builder.EdgeBoxes inside
		// the loop.
		foreach (BoxEdge edge in new ArrayList(builder.EdgeBoxes))
		{
			NodeBox source = edge.Source;
			NodeBox target = edge.Target;
			NodeMetrics sourceMetrics = source.Tag as NodeMetrics;
			NodeMetrics targetMetrics = target.Tag as NodeMetrics;
			int sourceRank = sourceMetrics.Rank;
			int targetRank = targetMetrics.Rank;
			double sourceWeight = sourceMetrics.Weight;
			double targetWeight = targetMetrics.Weight;
			// Dummies are spread evenly along the weight line between the ends. A source of weight
			// 2 at rank 0 and a target of weight 6 at rank 4 give step 1 and dummies at 3, 4 and
			// 5.
			double step = (targetWeight - sourceWeight) / Math.Abs(targetRank - sourceRank);
			NodeBox previous = source;
			if (sourceRank - targetRank > 1)
			{
				for (int rank = sourceRank - 1; rank > targetRank; rank--)
				{
					Rect bounds = source.Bounds;
					if (!settings.SmoothRouting || settings.Direction == FlowDirection.Backward)
					{
						// A dummy copies the source bounds shrunk a hundredfold across the flow,
						// so it takes almost no room. In smooth routing only the side across the
						// flow is shrunk.
						bounds.Width /= 100.0;
					}
					if (!settings.SmoothRouting || settings.Direction == FlowDirection.Forward)
					{
						bounds.Height /= 100.0;
					}
					NodeBox dummy = new NodeBox(bounds);
					NodeList layer = layers[rank];
					double position = (sourceRank - rank) * step + sourceWeight;
					// The position is clamped to the layer size so that Insert stays in range.
					if (position > layer.Count)
					{
						position = layer.Count;
					}
					// Links between two last boxes keep their dummies at the end of each layer.
					// Links between two first boxes keep them at the front.
					if (sourceWeight >= layers[sourceRank].Count - 1 && targetWeight >= layers[targetRank].Count - 1)
					{
						position = layer.Count;
					}
					else if (sourceWeight == 0.0 && targetWeight == 0.0)
					{
						position = 0.0;
					}
					NodeMetrics metrics = new NodeMetrics();
					metrics.Rank = rank;
					metrics.MinX = 0.0;
					metrics.MinY = 0.0;
					metrics.Depth = 0;
					metrics.Span = 0;
					metrics.Weight = position;
					metrics.Skip = true;
					dummy.Tag = metrics;
					layer.Insert((int)position, dummy);
					// Boxes after the insertion point shift one place right, so their weights stay
					// equal to their index.
					for (int i = (int)position + 1; i < layer.Count; i++)
					{
						NodeMetrics following = layer[i].Tag as NodeMetrics;
						following.Weight++;
					}
					BoxEdge link = new BoxEdge(previous, dummy);
					link.SetData(1, 0);
					previous = dummy;
					builder.Boxes.Add(dummy);
					builder.EdgeBoxes.Add(link);
					// Level records the dummy's index in builder.Boxes.
					dummy.Level = builder.Boxes.Count - 1;
					RegisterDummy(dummy, edge);
				}
				// The original edge is shortened to start at the last dummy. Data slot 1 holds the
				// number of dummies so CollectRoutes can walk back. A span of 5 to 1 gives 3.
				edge.Source = previous;
				edge.SetData(1, sourceRank - targetRank - 1);
			}
			if (sourceRank - targetRank >= -1)
			{
				continue;
			}
			for (int rank = sourceRank + 1; rank < targetRank; rank++)
			{
				Rect bounds = source.Bounds;
				if (!settings.SmoothRouting || settings.Direction == FlowDirection.Backward)
				{
					bounds.Width /= 100.0;
				}
				if (!settings.SmoothRouting || settings.Direction == FlowDirection.Forward)
				{
					bounds.Height /= 100.0;
				}
				NodeBox dummy = new NodeBox(bounds);
				NodeList layer = layers[rank];
				double position = (rank - sourceRank) * step + sourceWeight;
				if (position > layer.Count)
				{
					position = layer.Count;
				}
				if (sourceWeight >= layers[sourceRank].Count - 1 && targetWeight >= layers[targetRank].Count - 1)
				{
					position = layer.Count;
				}
				else if (sourceWeight == 0.0 && targetWeight == 0.0)
				{
					position = 0.0;
				}
				NodeMetrics metrics = new NodeMetrics();
				metrics.Rank = rank;
				metrics.MinX = 0.0;
				metrics.MinY = 0.0;
				metrics.Depth = 0;
				metrics.Span = 0;
				metrics.Weight = position;
				metrics.Skip = true;
				dummy.Tag = metrics;
				layer.Insert((int)position, dummy);
				for (int j = (int)position + 1; j < layer.Count; j++)
				{
					NodeMetrics following = layer[j].Tag as NodeMetrics;
					following.Weight++;
				}
				BoxEdge link = new BoxEdge(previous, dummy);
				link.SetData(1, 0);
				previous = dummy;
				builder.Boxes.Add(dummy);
				builder.EdgeBoxes.Add(link);
				dummy.Level = builder.Boxes.Count - 1;
				RegisterDummy(dummy, edge);
			}
			edge.Source = previous;
			edge.SetData(1, targetRank - sourceRank - 1);
		}
	}

	private void ApplyWeight()
	{
		foreach (NodeList layer in layers)
		{
			int index = -1;
			do
			{
				index++;
			}
			while ((layer[index].Tag as NodeMetrics).Skip);
			double previous = 0.0;
			if (index - 1 >= 0)
			{
				previous = (layer[index - 1].Tag as NodeMetrics).Weight;
			}
			index--;
			for (int i = index - 1; i >= 0; i--)
			{
				NodeMetrics metrics = layer[i].Tag as NodeMetrics;
				double weight = metrics.Weight;
				double original = weight;
				// Distances to the boxes outside the run of non-dummy boxes are scaled by
				// settings.Weight. A gap of 2 with Weight 0.5 becomes 1.
				weight = (layer[i + 1].Tag as NodeMetrics).Weight - settings.Weight * (previous - weight);
				metrics.Weight = weight;
				previous = original;
			}
			index = layer.Count;
			do
			{
				index--;
			}
			while ((layer[index].Tag as NodeMetrics).Skip);
			previous = 0.0;
			if (index + 1 < layer.Count)
			{
				previous = (layer[index + 1].Tag as NodeMetrics).Weight;
			}
			index++;
			for (int j = index + 1; j < layer.Count; j++)
			{
				NodeMetrics metrics = layer[j].Tag as NodeMetrics;
				double weight = metrics.Weight;
				double original = weight;
				weight = (layer[j - 1].Tag as NodeMetrics).Weight + settings.Weight * (weight - previous);
				metrics.Weight = weight;
				previous = original;
			}
		}
	}

	private void CollectRoutes()
	{
		foreach (BoxEdge edge in builder.EdgeBoxes)
		{
			ArrayList points = new ArrayList();
			points.Insert(0, edge.Target.Center);
			points.Insert(0, edge.Source.Center);
			// An edge with no dummies gets just its two end centers.
			if ((int)edge.GetData(1) == 0)
			{
				edge.SetData(2, points);
				continue;
			}
			BoxEdge current = edge;
			int count = (int)edge.GetData(1);
			for (int i = 0; i < count; i++)
			{
				// Every dummy has exactly one incoming link, created here, so Incoming[0] walks
				// back up the chain toward the original source.
				BoxEdge previous = current.Source.Incoming[0];
				points.Insert(0, previous.Source.Center);
				current = previous;
			}
			// The edge is restored to its original source, and its route lists every dummy center
			// in order.
			edge.Source = current.Source;
			edge.SetData(1, 0);
			edge.SetData(2, points);
		}
	}

	private void ReduceCrossings()
	{
		int changes = -1;
		int maxSweeps = 3;
		int sweep = 0;
		while (changes != 0)
		{
			// At most four sweeps are made. Each sweep reorders bottom-up and then top-down, and
			// it stops early when a sweep changes nothing.
			if (sweep++ > maxSweeps)
			{
				break;
			}
			changes = 0;
			if (progress != null)
			{
				progress(progressStep++, progressTotal);
			}
			for (int i = layers.Count - 1; i >= 1; i--)
			{
				changes += SortLayer(false, i);
			}
			if (progress != null)
			{
				progress(progressStep++, progressTotal);
			}
			for (int j = 0; j < layers.Count - 1; j++)
			{
				changes += SortLayer(true, j);
			}
		}
	}

	private void ComputeUpperBarycenters(int layerIndex)
	{
		if (layerIndex == 0)
		{
			return;
		}
		NodeList layer = layers[layerIndex];
		Hashtable neighbors = new Hashtable();
		foreach (NodeBox box in layers[layerIndex - 1])
		{
			neighbors[box] = null;
		}
		for (int i = 0; i < layer.Count; i++)
		{
			NodeBox box = layer[i];
			NodeMetrics metrics = box.Tag as NodeMetrics;
			double sum = 0.0;
			int count = 0;
			foreach (BoxEdge edge in box.Incoming)
			{
				if (neighbors.Contains(edge.Source))
				{
					count++;
					NodeMetrics sourceMetrics = edge.Source.Tag as NodeMetrics;
					sum += sourceMetrics.Weight;
				}
			}
			foreach (BoxEdge edge in box.Outgoing)
			{
				if (neighbors.Contains(edge.Target))
				{
					count++;
					NodeMetrics targetMetrics = edge.Target.Tag as NodeMetrics;
					sum += targetMetrics.Weight;
				}
			}
			if (count > 0)
			{
				// MinX/Depth hold the mean weight and count of neighbors in the layer above. A box
				// with none falls back to its own index.
				metrics.MinX = sum / count;
				metrics.Depth = count;
			}
			else
			{
				metrics.MinX = i;
				metrics.Depth = 0;
			}
		}
	}

	private void ComputeLowerBarycenters(int layerIndex)
	{
		if (layerIndex == layers.Count - 1)
		{
			return;
		}
		NodeList layer = layers[layerIndex];
		Hashtable neighbors = new Hashtable();
		foreach (NodeBox box in layers[layerIndex + 1])
		{
			neighbors[box] = null;
		}
		for (int i = 0; i < layer.Count; i++)
		{
			NodeBox box = layer[i];
			NodeMetrics metrics = box.Tag as NodeMetrics;
			double sum = 0.0;
			int count = 0;
			foreach (BoxEdge edge in box.Incoming)
			{
				if (neighbors.Contains(edge.Source))
				{
					count++;
					NodeMetrics sourceMetrics = edge.Source.Tag as NodeMetrics;
					sum += sourceMetrics.Weight;
				}
			}
			foreach (BoxEdge edge in box.Outgoing)
			{
				if (neighbors.Contains(edge.Target))
				{
					count++;
					NodeMetrics targetMetrics = edge.Target.Tag as NodeMetrics;
					sum += targetMetrics.Weight;
				}
			}
			if (count > 0)
			{
				// MinY/Span hold the same values for neighbors in the layer below.
				metrics.MinY = sum / count;
				metrics.Span = count;
			}
			else
			{
				metrics.MinY = i;
				metrics.Span = 0;
			}
		}
	}

	private int SortLayer(bool downward, int layerIndex)
	{
		int index;
		NodeList layer;
		if (downward)
		{
			layer = layers[index = layerIndex + 1];
		}
		else
		{
			layer = layers[index = layerIndex - 1];
		}
		List<NodeBox> before = new List<NodeBox>(layer);
		if (downward)
		{
			ComputeUpperBarycenters(index);
		}
		else
		{
			ComputeLowerBarycenters(index);
		}
		// Weights are renumbered only when the order changed, so equal-order layers keep
		// fractional weights set by other passes.
		layer.Sort(new NodeRankComparer(layer, settings.Animate));
		int changes = 0;
		for (int i = 0; i < layer.Count; i++)
		{
			if (layer[i] != before[i])
			{
				changes++;
			}
		}
		if (changes > 0)
		{
			int order = 0;
			foreach (NodeBox box in layer)
			{
				(box.Tag as NodeMetrics).Weight = order++;
			}
		}
		return changes;
	}

	private void SwapPairs()
	{
		int passes = settings.MaxPasses;
		int pass = 0;
		while (pass++ < passes)
		{
			if (progress != null)
			{
				progress(progressStep++, progressTotal);
			}
			// Passes cycle in fours: pass 1 goes down and also accepts equal-count swaps, pass 2
			// and pass 3 go up, and pass 4 goes down again. Only pass 1 of each cycle accepts
			// equal counts.
			bool downward = pass % 4 <= 1;
			bool allowEqual = pass % 4 == 1;
			int layerIndex = (downward ? 0 : (layers.Count - 1));
			while (downward ? (layerIndex <= layers.Count - 1) : (layerIndex >= 0))
			{
				NodeList layer = layers[layerIndex];
				bool swapped = false;
				bool recount = true;
				int lastCrossings = 0;
				for (int i = 0; i < layer.Count - 1; i++)
				{
					int upperCrossings = 0;
					int lowerCrossings = 0;
					int crossings = 0;
					if (recount)
					{
						if (layerIndex != 0)
						{
							upperCrossings = CountCrossings(layerIndex - 1, layerIndex);
						}
						if (layerIndex != layers.Count - 1)
						{
							lowerCrossings = CountCrossings(layerIndex, layerIndex + 1);
						}
						if (downward)
						{
							// Crossings with the layer already handled in this sweep count double,
							// so swaps do not undo the order fixed there.
							upperCrossings *= 2;
						}
						else
						{
							lowerCrossings *= 2;
						}
						crossings = upperCrossings + lowerCrossings;
					}
					else
					{
						crossings = lastCrossings;
					}
					// Once the layer has no crossings on either side, no swap can help, and the
					// rest of the layer is skipped.
					if (crossings == 0)
					{
						break;
					}
					NodeBox first = layer[i];
					NodeBox second = layer[i + 1];
					NodeMetrics firstMetrics = first.Tag as NodeMetrics;
					NodeMetrics secondMetrics = second.Tag as NodeMetrics;
					double firstWeight = firstMetrics.Weight;
					double secondWeight = secondMetrics.Weight;
					layer[i] = second;
					layer[i + 1] = first;
					firstMetrics.Weight = secondWeight;
					secondMetrics.Weight = firstWeight;
					upperCrossings = 0;
					if (layerIndex != 0)
					{
						upperCrossings = CountCrossings(layerIndex - 1, layerIndex);
					}
					lowerCrossings = 0;
					if (layerIndex != layers.Count - 1)
					{
						lowerCrossings = CountCrossings(layerIndex, layerIndex + 1);
					}
					if (downward)
					{
						upperCrossings *= 2;
					}
					else
					{
						lowerCrossings *= 2;
					}
					int newCrossings = upperCrossings + lowerCrossings;
					// A swap that makes things worse (or no better, outside pass 1 of each cycle)
					// is undone. The layout is then unchanged, so the old count is reused instead
					// of recounting.
					if ((allowEqual && newCrossings >= crossings) || (!allowEqual && newCrossings > crossings))
					{
						first = layer[i];
						second = layer[i + 1];
						firstMetrics = first.Tag as NodeMetrics;
						secondMetrics = second.Tag as NodeMetrics;
						firstWeight = firstMetrics.Weight;
						secondWeight = secondMetrics.Weight;
						layer[i] = second;
						layer[i + 1] = first;
						firstMetrics.Weight = secondWeight;
						secondMetrics.Weight = firstWeight;
						lastCrossings = crossings;
						recount = false;
						continue;
					}
					swapped = true;
					recount = true;
				}
				if (swapped)
				{
					if (layerIndex != layers.Count - 1)
					{
						// Swaps change weights here, so the barycenters of the neighboring layers
						// are recomputed.
						ComputeUpperBarycenters(layerIndex + 1);
					}
					if (layerIndex != 0)
					{
						ComputeLowerBarycenters(layerIndex - 1);
					}
				}
				layerIndex += (downward ? 1 : (-1));
			}
		}
	}

	private int CountCrossings(int upperIndex, int lowerIndex)
	{
		int count = 0;
		Hashtable upper = new Hashtable();
		Hashtable lower = new Hashtable();
		foreach (NodeBox box in layers[upperIndex])
		{
			upper[box] = null;
		}
		foreach (NodeBox box in layers[lowerIndex])
		{
			lower[box] = null;
		}
		ArrayList between = new ArrayList();
		ArrayList candidates = new ArrayList();
		foreach (NodeBox key in upper.Keys)
		{
			candidates.AddRange(key.Incoming);
			candidates.AddRange(key.Outgoing);
		}
		foreach (BoxEdge edge in candidates)
		{
			// The tag marks which way an edge runs. True means the source is in the upper layer.
			// Null means the target is there. Edges with neither end in the lower layer stay null
			// and are left out.
			edge.Tag = null;
			if (upper.Contains(edge.Source) && lower.Contains(edge.Target))
			{
				edge.Tag = true;
				between.Add(edge);
			}
			else if (lower.Contains(edge.Source) && upper.Contains(edge.Target))
			{
				between.Add(edge);
			}
		}
		foreach (BoxEdge first in between)
		{
			foreach (BoxEdge second in between)
			{
				if (first == second)
				{
					continue;
				}
				NodeBox firstTop;
				NodeBox firstBottom;
				if (first.Tag != null && (bool)first.Tag)
				{
					firstTop = first.Source;
					firstBottom = first.Target;
				}
				else
				{
					firstTop = first.Target;
					firstBottom = first.Source;
				}
				NodeBox secondTop;
				NodeBox secondBottom;
				if (second.Tag != null && (bool)second.Tag)
				{
					secondTop = second.Source;
					secondBottom = second.Target;
				}
				else
				{
					secondTop = second.Target;
					secondBottom = second.Source;
				}
				NodeMetrics firstTopMetrics = firstTop.Tag as NodeMetrics;
				NodeMetrics firstBottomMetrics = firstBottom.Tag as NodeMetrics;
				NodeMetrics secondTopMetrics = secondTop.Tag as NodeMetrics;
				NodeMetrics secondBottomMetrics = secondBottom.Tag as NodeMetrics;
				double firstTopWeight = firstTopMetrics.Weight;
				double firstBottomWeight = firstBottomMetrics.Weight;
				double secondTopWeight = secondTopMetrics.Weight;
				double secondBottomWeight = secondBottomMetrics.Weight;
				// Two edges cross when their upper ends and lower ends are in opposite order. For
				// example, upper weights 1 and 3 with lower weights 4 and 2 give (1-3)*(4-2) = -4
				// < 0. Ends that share a weight give zero and are not counted.
				if ((firstTopWeight - secondTopWeight) * (firstBottomWeight - secondBottomWeight) < 0.0)
				{
					count++;
				}
			}
		}
		// Every crossing pair is found twice, once as (first, second) and once as (second, first),
		// so the total is halved.
		return count / 2;
	}

	internal static double GetBarycenterValue(NodeBox box)
	{
		NodeMetrics metrics = box.Tag as NodeMetrics;
		int upperCount = metrics.Depth;
		int lowerCount = metrics.Span;
		double upper = metrics.MinX;
		double lower = metrics.MinY;
		if (upperCount > 0 && lowerCount > 0)
		{
			// A box with neighbors on both sides uses the mean of the two barycenters. A box with
			// neither returns 0.
			return (upper + lower) / 2.0;
		}
		if (upperCount > 0)
		{
			return upper;
		}
		if (lowerCount > 0)
		{
			return lower;
		}
		return 0.0;
	}
}
