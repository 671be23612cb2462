/*
 * Places diagram nodes on a grid of lanes and layers: each node's lane comes from its lane tag and
 * its layer from a helper, and whole connected components are shifted so they never overlap inside
 * a lane. Optionally each node is pulled back to an earlier free layer, and the layer order can be
 * mirrored. Lane and layer sizes are then taken from node sizes or from a grid, and each node is
 * centred in its cell. When a grid is given, the final lane sizes and total layer length are
 * written back into it. Dictionaries are keyed through NodeEqualityComparer, so boxes from the
 * whole-model graph and from the per-component graphs reach the same entries.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using IxvoTran.Layout;

/// <summary>
/// Performs swimlane graph layout.
/// </summary>
internal class SwimlaneLayout2
{
	private GraphLayoutBuilder layoutGraph;
	private int progress;
	private int max_progress;
	private ProgressCallback handler;

	/// <summary>
	/// Initializes a new instance of the SwimlaneLayout2 class.
	/// </summary>
	public SwimlaneLayout2()
	{
	}

	/// <summary>
	/// Performs the swimlane layout on the specified model.
	/// </summary>
	public bool Layout(IDiagramModel model, IDiagramProvider provider, LayeredLayoutOptions options)
	{
		return this.LayoutWithProgress(model, provider, options, null);
	}

	/// <summary>
	/// Performs the swimlane layout on the specified model, reporting progress.
	/// </summary>
	public bool LayoutWithProgress(IDiagramModel model, IDiagramProvider provider, LayeredLayoutOptions options, ProgressCallback handler)
	{
		layoutGraph = new GraphLayoutBuilder(model);
		this.handler = handler;
		progress = 0;
		// Six progress steps are reported, from 0 up to the total.
		max_progress = 5;

		if (this.handler != null)
		{
			this.handler(this.progress++, this.max_progress);
		}

		// Untagged nodes go to lane 0, and laneCount is one past the highest lane seen. For
		// example, tags 0 and 2 give three lanes, with lane 1 empty. The tag value is cast to int,
		// so it must hold an int when present.
		var vertToLevel = new Dictionary<NodeBox, int>(new NodeEqualityComparer());
		int laneCount = 0;
		foreach (NodeBox node in layoutGraph.Boxes)
		{
			int level = 0;
			if (node.Node.tags.Contains(SwimlaneLayoutTraits.Lane))
			{
				level = (int)node.Node.tags[SwimlaneLayoutTraits.Lane];
			}

			vertToLevel[node] = level;
			laneCount = Math.Max(level + 1, laneCount);
		}

		int layerCount;
		// The layerCount returned by AssignLayers is not used; it is recomputed after the
		// components are shifted.
		Dictionary<NodeBox, int> vertToMajorAscOrder = options.UseSimpleLayering ?
			LayeredLayoutHelper.OrderWithinLayers(layoutGraph, vertToLevel) :
			LayeredLayoutHelper.AssignLayers(layoutGraph, vertToLevel, out layerCount);

		if (this.handler != null)
		{
			this.handler(this.progress++, this.max_progress);
		}

		// Only this copy is shifted and compacted below; the helper's dictionary is not changed
		// afterwards.
		var vertToMinorAscOrder = new Dictionary<NodeBox, int>(new NodeEqualityComparer());
		foreach (NodeBox node in layoutGraph.Boxes)
		{
			vertToMinorAscOrder[node] = vertToMajorAscOrder[node];
		}

		if (this.handler != null)
		{
			this.handler(this.progress++, this.max_progress);
		}

		// The component graphs hold their own boxes, but lookups into the lane and layer
		// dictionaries still work because the comparer matches boxes by their node.
		IDiagramModel[] components = ComponentSplitter.SplitIntoComponents(model, provider);
		var componentGraphs = new GraphLayoutBuilder[components.Length];
		for (int i = 0; i < components.Length; i++)
		{
			componentGraphs[i] = new GraphLayoutBuilder(components[i]);
		}

		// last occupied layer in each lane
		int[] lastLayer = new int[laneCount];
		// -1 marks a lane with no occupied layer yet, so a node at layer 0 fits there without a
		// shift.
		for (int i = 0; i < lastLayer.Length; i++)
		{
			lastLayer[i] = -1;
		}

		// Each component is shifted as a whole past the last occupied layer of every lane it uses.
		// For example, if lane 0 is used up to layer 3 and the component has a lane-0 node at
		// layer 2, the shift is 3 - 2 + 1 = 2 and that node lands on layer 4.
		foreach (GraphLayoutBuilder component in componentGraphs)
		{
			int shift = 0;
			foreach (NodeBox node in component.Boxes)
			{
				int lane = vertToLevel[node];
				int layer = vertToMinorAscOrder[node];
				int last = lastLayer[lane];
				if (layer <= last)
				{
					shift = Math.Max(shift, last - layer + 1);
				}
			}

			foreach (NodeBox node in component.Boxes)
			{
				int lane = vertToLevel[node];
				int layer = vertToMinorAscOrder[node] + shift;
				vertToMinorAscOrder[node] = layer;
				lastLayer[lane] = Math.Max(lastLayer[lane], layer);
			}
		}

		layerCount = 0;
		foreach (int layer in vertToMinorAscOrder.Values)
		{
			layerCount = Math.Max(layerCount, layer + 1);
		}

		// Cells are indexed by lane, then layer, and hold the node placed there.
		NodeBox[,] cells = new NodeBox[laneCount, layerCount];
		foreach (NodeBox node in layoutGraph.Boxes)
		{
			cells[vertToLevel[node], vertToMinorAscOrder[node]] = node;
		}

		NodeBox placeholder = new NodeBox(IxvoTran.Empty.Rect);
		if (options.ReduceCrossings)
		{
			for (int layer = 0; layer < layerCount; layer++)
			{
				// For each earlier layer, a link joining two nodes of that same layer fills the
				// empty lanes strictly between them with the placeholder. This stops nodes from
				// being moved into cells that such a link passes through.
				for (int prev = 0; prev < layer; prev++)
				{
					for (int lane = 0; lane < laneCount; lane++)
					{
						NodeBox node = cells[lane, prev];
						if (node != null)
						{
							foreach (BoxEdge link in node.Outgoing)
							{
								NodeBox other = OppositeEnd(link, node);
								if (vertToMinorAscOrder[other] == prev)
								{
									int from = Math.Min(vertToLevel[node], vertToLevel[other]);
									int to = Math.Max(vertToLevel[node], vertToLevel[other]);
									for (int between = from + 1; between < to; between++)
									{
										if (cells[between, prev] == null)
										{
											cells[between, prev] = placeholder;
										}
									}
								}
							}
						}
					}
				}

				// Each node in this layer slides back while the cell before it in its lane is
				// empty, but never below MinLayer. For example, a node at layer 5 whose nearest
				// earlier neighbour is at layer 1, with layers 4 and 3 free and layer 2 taken in
				// its lane, ends at layer 3.
				for (int lane = 0; lane < laneCount; lane++)
				{
					NodeBox node = cells[lane, layer];
					if (node != null)
					{
						int target = layer;
						for (; target > this.MinLayer(node, vertToMinorAscOrder); target--)
						{
							if (cells[lane, target - 1] != null)
							{
								break;
							}
						}

						// The cell is cleared before it is written, so a node that does not move
						// stays in its own cell.
						cells[lane, layer] = null;
						cells[lane, target] = node;
						vertToMinorAscOrder[node] = target;
					}
				}
			}
		}

		// Compaction can empty the last layers, so the layer count is taken again.
		layerCount = 0;
		foreach (int layer in vertToMinorAscOrder.Values)
		{
			layerCount = Math.Max(layerCount, layer + 1);
		}

		// Mirrors every node's layer; with 4 layers, layer 0 becomes 3 and layer 3 becomes 0.
		if (options.Ordering == OnOffState.On)
		{
			foreach (NodeBox node in layoutGraph.Boxes)
			{
				vertToMinorAscOrder[node] = layerCount - 1 - vertToMinorAscOrder[node];
			}

			for (int lane = 0; lane < laneCount; lane++)
			{
				for (int layer = 0; layer < layerCount; layer++)
				{
					int mirrored = layerCount - 1 - layer;
					NodeBox temp = cells[lane, layer];
					cells[lane, layer] = cells[lane, mirrored];
					cells[lane, mirrored] = temp;
				}
			}
		}

		if (this.handler != null)
		{
			this.handler(this.progress++, this.max_progress);
		}

		IAxisSettings grid = options.Grid;
		double[] laneSizes = new double[laneCount];
		double[] layerSizes = new double[layerCount];
		bool useGrid = false;
		// Grid sizes are used only if the grid has at least one division per lane along the lane
		// axis, which is X under Backward and Y otherwise. In every other case the sizes come from
		// the nodes.
		if (options.UseGridSizes && grid != null)
		{
			if (options.Orientation == FlowDirection.Backward)
			{
				useGrid = grid.GetXAxis() >= laneCount;
			}
			else
			{
				useGrid = grid.GetYAxis() >= laneCount;
			}
		}

		if (useGrid)
		{
			for (int lane = 0; lane < laneCount; lane++)
			{
				if (options.Orientation == FlowDirection.Backward)
				{
					laneSizes[lane] = grid.GetXRange(lane);
				}
				else
				{
					laneSizes[lane] = grid.GetYRange(lane);
				}
			}
		}
		else
		{
			// A lane's size is its widest node, or its tallest under Backward, plus NodeSpacing.
			// An empty lane stays at 0 here.
			foreach (NodeBox node in layoutGraph.Boxes)
			{
				int lane = vertToLevel[node];
				double width = node.Bounds.Width;
				double height = node.Bounds.Height;
				if (options.Orientation == FlowDirection.Backward)
				{
					laneSizes[lane] = Math.Max(laneSizes[lane], height + options.NodeSpacing);
				}
				else
				{
					laneSizes[lane] = Math.Max(laneSizes[lane], width + options.NodeSpacing);
				}
			}
		}

		// A layer's size is its largest node extent along the flow direction plus LayerSpacing.
		foreach (NodeBox node in layoutGraph.Boxes)
		{
			int layer = vertToMinorAscOrder[node];
			double width = node.Bounds.Width;
			double height = node.Bounds.Height;
			if (options.Orientation == FlowDirection.Backward)
			{
				layerSizes[layer] = Math.Max(layerSizes[layer], width + options.LayerSpacing);
			}
			else
			{
				layerSizes[layer] = Math.Max(layerSizes[layer], height + options.LayerSpacing);
			}
		}

		// Lanes still at zero size get NodeSpacing, so an empty lane keeps a visible gap.
		if (!options.CompactEmptyLanes)
		{
			for (int lane = 0; lane < laneSizes.Length; lane++)
			{
				if (laneSizes[lane] == 0)
				{
					laneSizes[lane] = options.NodeSpacing;
				}
			}
		}

		// Running totals give each cell's far edge. For example, lane sizes 50 and 70 give ends 50
		// and 120, so lane 1 starts at 50.
		double[] laneEnds = new double[laneCount];
		double[] layerEnds = new double[layerCount];
		double sum = 0;
		for (int lane = 0; lane < laneSizes.Length; lane++)
		{
			sum += laneSizes[lane];
			laneEnds[lane] = sum;
		}

		sum = 0;
		for (int layer = 0; layer < layerSizes.Length; layer++)
		{
			sum += layerSizes[layer];
			layerEnds[layer] = sum;
		}

		foreach (GraphLayoutBuilder component in componentGraphs)
		{
			foreach (NodeBox node in component.Boxes)
			{
				int lane = vertToLevel[node];
				int layer = vertToMinorAscOrder[node];
				Rect bounds = node.Bounds;
				if (options.Orientation == FlowDirection.Backward)
				{
					// Each node is centred in its cell as cell start plus half the cell minus half
					// the node. For example, with layer sizes 80 and 100, a node of width 40 in
					// layer 1 gets X = margin + 80 + 50 - 20 = margin + 110.
					bounds.X = options.Margin.Width + (layer == 0 ? 0 : layerEnds[layer - 1]) + layerSizes[layer] / 2 - bounds.Width / 2;
					bounds.Y = options.Margin.Height + (lane == 0 ? 0 : laneEnds[lane - 1]) + laneSizes[lane] / 2 - bounds.Height / 2;
				}
				else
				{
					bounds.X = options.Margin.Width + (lane == 0 ? 0 : laneEnds[lane - 1]) + laneSizes[lane] / 2 - bounds.Width / 2;
					bounds.Y = options.Margin.Height + (layer == 0 ? 0 : layerEnds[layer - 1]) + layerSizes[layer] / 2 - bounds.Height / 2;
				}

				node.Node.Bounds = bounds;
			}
		}

		if (this.handler != null)
		{
			this.handler(this.progress++, this.max_progress);
		}

		// The grid is written back whenever one is given, even if UseGridSizes was off. The lane
		// axis gets laneCount divisions sized like the lanes, and the other axis gets one division
		// spanning all layers.
		if (grid != null)
		{
			if (options.Orientation == FlowDirection.Backward)
			{
				grid.SetYAxis(1);
				grid.SetXAxis(laneCount);
			}
			else
			{
				grid.SetYAxis(laneCount);
				grid.SetXAxis(1);
			}

			for (int lane = 0; lane < laneCount; lane++)
			{
				if (options.Orientation == FlowDirection.Backward)
				{
					grid.SetXRange(lane, laneSizes[lane]);
				}
				else
				{
					grid.SetYRange(lane, laneSizes[lane]);
				}
			}

			// With no layers there is no total span, so that range is left unset.
			if (layerEnds.Length != 0)
			{
				if (options.Orientation == FlowDirection.Backward)
				{
					grid.SetYRange(0, layerEnds[layerEnds.Length - 1]);
				}
				else
				{
					grid.SetXRange(0, layerEnds[layerEnds.Length - 1]);
				}
			}

			// The margin width and height are passed on to the grid as they stand.
			grid.SetDepth(options.Margin.Width);
			grid.SetScale(options.Margin.Height);
		}

		if (this.handler != null)
		{
			this.handler(this.progress++, this.max_progress);
		}

		return true;
	}

	/// <summary>
	/// Gets the highest layer among the neighbours of a node that lie in its layer or before it.
	/// </summary>
	private int MinLayer(NodeBox node, Dictionary<NodeBox, int> layers)
	{
		// Starting at 0 lets a node with no earlier neighbours slide back to layer 0. Links in
		// both directions count, and neighbours in later layers are ignored.
		int result = 0;
		foreach (BoxEdge link in node.Incoming)
		{
			NodeBox other = OppositeEnd(link, node);
			if (layers[other] <= layers[node])
			{
				result = Math.Max(result, layers[other]);
			}
		}

		foreach (BoxEdge link in node.Outgoing)
		{
			NodeBox other = OppositeEnd(link, node);
			if (layers[other] <= layers[node])
			{
				result = Math.Max(result, layers[other]);
			}
		}

		return result;
	}

	/// <summary>
	/// For a self-loop, Source and Target are the same node, so the node itself is returned.
	/// </summary>
	private static NodeBox OppositeEnd(BoxEdge link, NodeBox node)
	{
		if (node != link.Source)
		{
			return link.Source;
		}

		return link.Target;
	}
}
