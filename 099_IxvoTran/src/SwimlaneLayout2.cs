using System;
using System.Drawing;
using System.Collections.Generic;
using IxvoTran.Layout;

/// <summary>
/// Places nodes on a grid of lanes by steps. Each node's lane comes from its Lane trait and its
/// step from a ranking. Components are offset so they don't overlap within a lane. Steps can be
/// compacted or reversed. Lane and step sizes are then measured, the nodes are centered in their
/// cells, and the results are written to an optional grid.
/// </summary>
class SwimlaneLayout2
{
	public bool Arrange(IGraph graph, IGraphHolder holder, SwimlaneLayoutOptions layoutOptions)
	{
		return ArrangeWithProgress(graph, holder, layoutOptions, null);
	}

	public bool ArrangeWithProgress(IGraph graph, IGraphHolder holder, SwimlaneLayoutOptions layoutOptions, ProgressCallback progress)
	{
		layoutModel = new LayoutModel(graph);
		progressCallback = progress;
		progressStep = 0;
		// Six progress reports, from 0 to 5, so the last one reaches the total. Add to this count
		// if a report is added.
		progressTotal = 5;

		// init progress reporting
		if (progressCallback != null)
			progressCallback(progressStep++, progressTotal);

		// initialize the swimlane order
		Dictionary<LayoutVertex, int> LaneAssignments = new Dictionary<LayoutVertex, int>(new NodeEqualityComparer());
		int laneCount = 0;
		foreach (LayoutVertex node in layoutModel.Nodes)
		{
			int nodeLane = 0;
			if (node.Node.Traits.Contains(SwimlaneLayoutTraits.Lane))
				nodeLane = (int)node.Node.Traits[SwimlaneLayoutTraits.Lane];
			// Nodes without a Lane trait go to lane 0. The lane count is the highest index plus
			// one, so unused lanes in between still get a slot.
			LaneAssignments[node] = nodeLane;
			laneCount = Math.Max(nodeLane + 1, laneCount);
		}

		// initialize the direction order
		int directionCount;
		Dictionary<LayoutVertex, int> rankedDirections = layoutOptions.CustomSortOrder ? SwimlaneRanking.AssignLayerPositions(layoutModel, LaneAssignments)
																						 : SwimlaneRanking.ComputeLayers(layoutModel, LaneAssignments, out directionCount);

		// progress reporting - initialize secondary order
		if (progressCallback != null)
			progressCallback(progressStep++, progressTotal);

		Dictionary<LayoutVertex, int> DirectionAssignments = new Dictionary<LayoutVertex, int>(new NodeEqualityComparer());
		foreach (LayoutVertex node in layoutModel.Nodes)
			DirectionAssignments[node] = rankedDirections[node];

		// progress reporting - create nested contexts and initialize
		if (progressCallback != null)
			progressCallback(progressStep++, progressTotal);

		// split the graph into its connected components
		IGraph[] components = ComponentSplitter.SplitIntoComponents(graph, holder);
		LayoutModel[] nestedContexts = new LayoutModel[components.Length];
		for (int i = 0; i < nestedContexts.Length; i++)
			nestedContexts[i] = new LayoutModel(components[i]);

		// build a secondary ordering lists
		int[] DirectionLimits = new int[laneCount];
		for (int i = 0; i < DirectionLimits.Length; i++)
			DirectionLimits[i] = -1;

		// secondary ordering measure for each swimlane is offset after the previous
		foreach (LayoutModel cntx in nestedContexts)
		{
			int dirOffsetTemp = 0; // determine the largest order step 
			// in the current nested context
			foreach (LayoutVertex node in cntx.Nodes)
			{
				int lane = LaneAssignments[node];
				int dir = DirectionAssignments[node];
				// A value of -1 means the lane is still unused. Each component is shifted past the
				// highest step already taken in any lane it touches. For example, if a lane holds
				// step 3 and a node of the new component is at step 1, the whole component shifts
				// by 3.
				int dirLane = DirectionLimits[lane];
				if (dir <= dirLane)
					dirOffsetTemp = Math.Max(dirOffsetTemp, dirLane - dir + 1);
			}

			foreach (LayoutVertex node in cntx.Nodes)
			{
				int lane = LaneAssignments[node];
				int dir = DirectionAssignments[node] + dirOffsetTemp;
				DirectionAssignments[node] = dir;
				DirectionLimits[lane] = Math.Max(DirectionLimits[lane], dir);
			}
		}

		// build actual layout model which is arranged on two-dimensional array
		directionCount = 0; // determine the direction count
		foreach (int dir in DirectionAssignments.Values)
			directionCount = Math.Max(directionCount, dir + 1);

		LayoutVertex[,] sortedNodes = new LayoutVertex[laneCount, directionCount];
		foreach (LayoutVertex node in layoutModel.Nodes)
			sortedNodes[LaneAssignments[node], DirectionAssignments[node]] = node;

		// Shared placeholder that marks cells crossed by a link between lanes. Compaction won't
		// move other nodes into these cells.
		LayoutVertex emptyContextNode = new LayoutVertex(RectangleF.Empty);
		// Compacts the layout by avoiding long edges, where possible.
		if (layoutOptions.CompactNodes)
		{
			// Compact the nodes, beginning from upper layers and proceeding downwards.
			for (int cDir = 0; cDir < directionCount; cDir++)
			{
				for (int dir = 0; dir < cDir; dir++)
				{
					for (int lane = 0; lane < laneCount; lane++)
					{
						LayoutVertex uppernode = sortedNodes[lane, dir];
						if (uppernode == null)
							continue;

						foreach (LayoutEdge outlink in uppernode.OutLinks)
						{
							// Only out-links whose target is at the same step are considered, so
							// only links across lanes within one step are reserved.
							LayoutVertex to = OtherEnd(outlink, uppernode);
							if (DirectionAssignments[to] != dir)
								continue;

							// Enqueue the empty nodes on the way between the current node
							// and its targets; this prevents other links from being drawn
							// between the same lanes.

							int fromLane = Math.Min(LaneAssignments[uppernode], LaneAssignments[to]);
							int toLane = Math.Max(LaneAssignments[uppernode], LaneAssignments[to]);

							for (int i = fromLane + 1; i < toLane; i++)
							{
								if (sortedNodes[i, dir] == null)
									sortedNodes[i, dir] = emptyContextNode;
							}
						}
					}
				}

				// Move the nodes with lowest direction. 
				for (int lane = 0; lane < laneCount; lane++)
				{
					LayoutVertex node = sortedNodes[lane, cDir];
					if (node == null)
						continue;

					int testdir = DeepestPossibleDirection(
						node, DirectionAssignments);

					// Try to move the node up. Continue moving until we find a node
					// in its target direction or there is no free space. 
					int dir;
					// The node moves toward lower steps until the next cell is taken or it reaches
					// its deepest neighbor's step. This keeps it from passing the nodes it links
					// to.
					for (dir = cDir; dir > testdir; dir--)
					{
						if (sortedNodes[lane, dir - 1] != null)
							break;
					}

					// update the layout model for the moved node
					sortedNodes[lane, cDir] = null;
					sortedNodes[lane, dir] = node;
					// update the direction asssignment for the moved node
					DirectionAssignments[node] = dir;
				}
			}
		}

		directionCount = 0; // determine the direction count again
		foreach (int dir in DirectionAssignments.Values)
			directionCount = Math.Max(directionCount, dir + 1);

		// Direction may be reversed if required.
		if (layoutOptions.Direction == LinkStyle.BottomToTop)
		{
			foreach (LayoutVertex node in layoutModel.Nodes)
				DirectionAssignments[node] = directionCount - 1 - DirectionAssignments[node];
			
			// This loop covers every step, so each pair is swapped twice and the cell order comes
			// back unchanged. Only DirectionAssignments, used below, is reversed.
			for (int lane = 0; lane < laneCount; lane++)
			{
				for (int dir = 0; dir < directionCount; dir++)
				{
					int reverseDir = directionCount - 1 - dir;
					LayoutVertex swapNode = sortedNodes[lane, dir];
					sortedNodes[lane, dir] = sortedNodes[lane, reverseDir];
					sortedNodes[lane, reverseDir] = swapNode;
				}
			}
		}

		// progress reporting - arrange nodes by their calculated coord.
		if (progressCallback != null)
			progressCallback(progressStep++, progressTotal);

		IGridSizing grid = layoutOptions.SwimlaneGrid;
		float[] laneSizes = new float[laneCount];
		float[] directionSizes = new float[directionCount];
		bool useExistingGrid = false;
		// Existing lane sizes are reused only if the grid has at least as many lanes as the
		// layout.
		if (layoutOptions.KeepLaneSizes && grid != null)
		{
			if (layoutOptions.Orientation == RouteMode.Horizontal)
				useExistingGrid = grid.GetRowCount() >= laneCount;
			else
				useExistingGrid = grid.GetColumnCount() >= laneCount;
		}

		if (useExistingGrid)
		{
			for (int lane = 0; lane < laneCount; lane++)
			{
				if (layoutOptions.Orientation == RouteMode.Horizontal)
					laneSizes[lane] = grid.GetRowHeight(lane);
				else
					laneSizes[lane] = grid.GetColumnWidth(lane);
			}
		}
		else
		{
			foreach (LayoutVertex node in layoutModel.Nodes)
			{
				int lane = LaneAssignments[node];
				float nodeWidth = node.Bounds.Width, nodeHeight = node.Bounds.Height;
				if (layoutOptions.Orientation == RouteMode.Horizontal)
					laneSizes[lane] = Math.Max(laneSizes[lane], nodeHeight + layoutOptions.LaneDistance);
				else
					laneSizes[lane] = Math.Max(laneSizes[lane], nodeWidth + layoutOptions.LaneDistance);
			}
		}

		foreach (LayoutVertex node in layoutModel.Nodes)
		{
			int dir = DirectionAssignments[node];
			float nodeWidth = node.Bounds.Width, nodeHeight = node.Bounds.Height;
			if (layoutOptions.Orientation == RouteMode.Horizontal)
				directionSizes[dir] = Math.Max(directionSizes[dir], nodeWidth + layoutOptions.NodeDistance);
			else
				directionSizes[dir] = Math.Max(directionSizes[dir], nodeHeight + layoutOptions.NodeDistance);
		}

		// Lanes with no nodes and no stored size collapse to zero unless this is off. If it is off
		// they get LaneDistance.
		if (layoutOptions.CollapseEmptyLanes == false)
		{
			for (int i = 0; i < laneSizes.Length; i++)
			{
				if (laneSizes[i] == 0)
					laneSizes[i] = layoutOptions.LaneDistance;
			}
		}

		// Accumulate the dimensions
		float[] LaneOffsets = new float[laneCount];
		float[] DirectionOffsets = new float[directionCount];
		float sum = 0f;
		// The offsets are running sums that end each band. A band starts at the previous offset,
		// or at 0 for the first.
		for (int i = 0; i < laneSizes.Length; i++)
		{
			sum += laneSizes[i];
			LaneOffsets[i] = sum;
		}
		sum = 0f;
		for (int i = 0; i < directionSizes.Length; i++)
		{
			sum += directionSizes[i];
			DirectionOffsets[i] = sum;
		}

		// Place the nodes.

		// Center each node in the appropriate lane.
		// Add the inter-lane spacing.
		foreach (LayoutModel nestedContext in nestedContexts)
		{
			foreach (LayoutVertex node in nestedContext.Nodes)
			{
				int lane = LaneAssignments[node];
				int dir = DirectionAssignments[node];
				RectangleF r = node.Bounds;
				if (layoutOptions.Orientation == RouteMode.Horizontal)
				{
					r.X = layoutOptions.Margins.Width
						+ (dir == 0 ? 0f : DirectionOffsets[dir - 1]) + directionSizes[dir] / 2 - r.Width / 2;
					r.Y = layoutOptions.Margins.Height
						+ (lane == 0 ? 0f : LaneOffsets[lane - 1]) + laneSizes[lane] / 2 - r.Height / 2;
				}
				else
				{
					r.X = layoutOptions.Margins.Width
						+ (lane == 0 ? 0f : LaneOffsets[lane - 1]) + laneSizes[lane] / 2 - r.Width / 2;
					r.Y = layoutOptions.Margins.Height
						+ (dir == 0 ? 0f : DirectionOffsets[dir - 1]) + directionSizes[dir] / 2 - r.Height / 2;
				}
				node.Node.Bounds = r;
			}
		}

		// progress reporting
		if (progressCallback != null)
			progressCallback(progressStep++, progressTotal);

		// Initialize the swimlane grid with the resulting lane sizes
		if (grid != null)
		{
			if (layoutOptions.Orientation == RouteMode.Horizontal)
			{
				grid.SetColumnCount(1);
				grid.SetRowCount(laneCount);
			}
			else
			{
				grid.SetColumnCount(laneCount);
				grid.SetRowCount(1);
			}

			for (int lane = 0; lane < laneCount; lane++)
			{
				if (layoutOptions.Orientation == RouteMode.Horizontal)
					grid.SetRowHeight(lane, laneSizes[lane]);
				else
					grid.SetColumnWidth(lane, laneSizes[lane]);
			}
			// All steps fit in a single cell spanning their total length. No steps means an empty
			// graph, which leaves this cell unsized.
			if (DirectionOffsets.Length > 0)
			{
				if (layoutOptions.Orientation == RouteMode.Horizontal)
					grid.SetColumnWidth(0, DirectionOffsets[DirectionOffsets.Length - 1]);
				else
					grid.SetRowHeight(0, DirectionOffsets[DirectionOffsets.Length - 1]);
			}
			grid.SetDefaultRowHeight(layoutOptions.Margins.Width);
			grid.SetDefaultColumnWidth(layoutOptions.Margins.Height);
		}
		// progress reporting
		if (progressCallback != null)
			progressCallback(progressStep++, progressTotal);

		return true;
	}

	// returns the highest direction among the neighbors that are
	// placed at or before the direction of the node
	int DeepestPossibleDirection(LayoutVertex node, Dictionary<LayoutVertex, int> DirectionAssignments)
	{
		int result = 0;

		foreach (LayoutEdge egde in node.InLinks)
		{
			LayoutVertex other = OtherEnd(egde, node);
			if (DirectionAssignments[other] <= DirectionAssignments[node])
				result = Math.Max(result, DirectionAssignments[other]);
		}

		foreach (LayoutEdge egde in node.OutLinks)
		{
			LayoutVertex other = OtherEnd(egde, node);
			if (DirectionAssignments[other] <= DirectionAssignments[node])
				result = Math.Max(result, DirectionAssignments[other]);
		}

		return result;
	}

	static LayoutVertex OtherEnd(LayoutEdge link, LayoutVertex node)
	{
		return node == link.Origin ? link.Destination : link.Origin;
	}

	LayoutModel layoutModel;
	int progressStep;
	int progressTotal;
	ProgressCallback progressCallback;
}
