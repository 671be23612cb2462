/*
 * Places nodes on a grid of lanes and layers. Layout reads each node's lane from its Lane trait,
 * gets layer positions from LayerDistributor, and shifts each part returned by GraphSplitter so
 * the parts follow one another inside every lane. It can then slide nodes toward lower layers and
 * mirror layers for a reversed direction, before it sizes the lanes and layers and centers each
 * node in its cell. When a grid object is given, its rows or columns are resized to match, and
 * progress goes to the optional callback between stages.
 */
using System;
using IxvoTran.Graphs;
using System.Collections.Generic;
using Windows.Foundation;
namespace IxvoTran.Layout
{
	internal class SwimlaneLayout
	{
		private Graph _graph;
		private int _currentStep;
		private int _totalSteps;
		private LayoutProgress _progress;
		public SwimlaneLayout()
		{
		}
		public bool Layout(IGraph graph, IGraphBuilder builder, SwimlaneLayoutInfo info)
		{
			return Layout(graph, builder, info, null);
		}
		public bool Layout(IGraph graph, IGraphBuilder builder, SwimlaneLayoutInfo info, LayoutProgress progress)
		{
			// The fields are reset on every call and hold only the current run's state.
			_graph = new Graph(graph);
			_currentStep = 0;
			_totalSteps = 7;
			_progress = progress;
			if (_progress != null)
				_progress(_currentStep++, _totalSteps);
			// Nodes without a Lane trait go to lane 0; lanesCount is one past the highest lane, so
			// unused lane numbers below it still get a slot.
			Dictionary<GraphNode, int> laneIndexes = new Dictionary<GraphNode, int>(new GraphNodeComparer());
			int lanesCount = 0;
			foreach (GraphNode node in _graph.Nodes)
			{
				int laneIndex = 0;
				if (node.UnderlyingObject.LayoutTraits.ContainsKey(SwimlaneLayoutTraits.Lane))
					laneIndex = (int)node.UnderlyingObject.LayoutTraits[SwimlaneLayoutTraits.Lane];
				laneIndexes[node] = laneIndex;
				lanesCount = Math.Max(laneIndex + 1, lanesCount);
			}
			// out _ drops the layer count, which is recomputed below after the layers have moved.
			Dictionary<GraphNode, int> initialPositions = info.Compress
				? LayerDistributor.LongestPathLayerDistributionCompressed(_graph, laneIndexes)
				: LayerDistributor.LongestPathLayerDistribution(_graph, laneIndexes, out _);
			if (_progress != null)
				_progress(_currentStep++, _totalSteps);
			Dictionary<GraphNode, int> layerIndexes = new Dictionary<GraphNode, int>(new GraphNodeComparer());
			foreach (GraphNode node in _graph.Nodes)
			{
				layerIndexes[node] = initialPositions[node];
			}
			if (_progress != null)
				_progress(_currentStep++, _totalSteps);
			IGraph[] parts = GraphSplitter.Split(graph, builder);
			Graph[] subgraphs = new Graph[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				subgraphs[i] = new Graph(parts[i]);
			}
			int[] compressionColumns = new int[lanesCount];
			for (int i = 0; i < compressionColumns.Length; i++)
			{
				compressionColumns[i] = -1;
			}
			// compressionColumns holds, for each lane, the highest layer used by the parts placed
			// so far, starting at -1. Each part is shifted as a whole by the smallest amount that
			// moves all of its nodes past that value in their lanes: a lane column of 3 and a node
			// at layer 2 give a shift of 2, moving the node to layer 4.
			foreach (Graph subgraph in subgraphs)
			{
				int cDelta = 0;
				foreach (GraphNode node in subgraph.Nodes)
				{
					int lane = laneIndexes[node];
					int nodeLayer = layerIndexes[node];
					int comprLayer = compressionColumns[lane];
					if (nodeLayer <= comprLayer)
						cDelta = Math.Max(cDelta, comprLayer - nodeLayer + 1);
				}
				foreach (GraphNode node in subgraph.Nodes)
				{
					int lane = laneIndexes[node];
					int newLayerIndex = layerIndexes[node] + cDelta;
					layerIndexes[node] = newLayerIndex;
					compressionColumns[lane] = Math.Max(compressionColumns[lane], newLayerIndex);
				}
			}
			int layersCount = 0;
			foreach (int v in layerIndexes.Values)
				layersCount = Math.Max(layersCount, v + 1);
			// layout is indexed [lane, layer] and is kept in step with layerIndexes for the moves
			// below.
			GraphNode[,] layout = new GraphNode[lanesCount, layersCount];
			foreach (GraphNode node in _graph.Nodes)
				layout[laneIndexes[node], layerIndexes[node]] = node;
			// One shared blank node marks cells that must stay free; it never enters layerIndexes.
			GraphNode blank = new GraphNode(Rect.Empty);
			if (info.UseBlanks)
			{
				for (int i = 0; i < layersCount; i++)
				{
					// Before layer i is compacted, each link joining two nodes of the same earlier
					// layer j blocks the lanes between them with the blank, so no node slides into
					// the path of that link. This pass repeats for every i over all earlier
					// layers.
					for (int j = 0; j < i; j++)
					{
						for (int row = 0; row < lanesCount; row++)
						{
							GraphNode node = layout[row, j];
							if (node != null)
							{
								foreach (GraphLink link in node.OutLinks)
								{
									GraphNode dest = OtherEnd(link, node);
									if (layerIndexes[dest] == j)
									{
										int min = Math.Min(laneIndexes[node], laneIndexes[dest]);
										int max = Math.Max(laneIndexes[node], laneIndexes[dest]);
										for (int lane = min + 1; lane < max; lane++)
										{
											if (layout[lane, j] == null)
												layout[lane, j] = blank;
										}
									}
								}
							}
						}
					}
					// Each node of layer i slides toward lower layers while the cell before it is
					// empty, but not below LeftOuputLayer; a node at layer 5 with a neighbor at 2
					// and free cells from 4 down to 2 lands at layer 2.
					for (int row = 0; row < lanesCount; row++)
					{
						GraphNode node = layout[row, i];
						if (node != null)
						{
							int k = i;
							for (; k > LeftOuputLayer(node, layerIndexes); k--)
								if (layout[row, k - 1] != null)
									break;
							// Clearing before writing matters when the node does not move (k
							// equals i); the other order would erase it.
							layout[row, i] = null;
							layout[row, k] = node;
							layerIndexes[node] = k;
						}
					}
				}
			}
			// Sliding can leave trailing layers empty, so the count is recomputed, while the
			// layout array keeps its larger size.
			layersCount = 0;
			foreach (int v in layerIndexes.Values)
				layersCount = Math.Max(layersCount, v + 1);
			// Reverse mirrors layer k to layersCount - 1 - k, both in layerIndexes and in the
			// layout array; with an odd count the middle layer stays put.
			if (info.Direction == Direction.Reverse)
			{
				foreach (GraphNode node in _graph.Nodes)
				{
					layerIndexes[node] = layersCount - 1 - layerIndexes[node];
				}
				for (int lane = 0; lane < lanesCount; lane++)
				{
					for (int layer1 = 0; layer1 < layersCount / 2; layer1++)
					{
						int layer2 = layer1;
						int mirroredIndex = layersCount - 1 - layer2;
						GraphNode temp = layout[lane, layer2];
						layout[lane, layer2] = layout[lane, mirroredIndex];
						layout[lane, mirroredIndex] = temp;
					}
				}
			}
			if (_progress != null)
				_progress(_currentStep++, _totalSteps);
			ISwimlaneGrid grid = info.Grid;
			double[] lnSizes = new double[lanesCount];
			double[] layerSizes = new double[layersCount];
			bool useIntroducedSizes = false;
			// Grid sizes are used unless UseGridLaneSizes is false, and only when the grid has at
			// least one row (horizontal) or column (vertical) per lane.
			if (info.UseGridLaneSizes != false && grid != null)
			{
				if (info.Orientation == Orientation.Horizontal)
					useIntroducedSizes = grid.GetRowsCount() >= lanesCount;
				else
					useIntroducedSizes = grid.GetColumnsCount() >= lanesCount;
			}
			if (useIntroducedSizes)
			{
				for (int i = 0; i < lanesCount; i++)
				{
					if (info.Orientation == Orientation.Horizontal)
						lnSizes[i] = grid.GetRowHeight(i);
					else
						lnSizes[i] = grid.GetColumnWidth(i);
				}
			}
			else
			{
				// Otherwise a lane is as thick as its largest node across the lanes, plus
				// BoundsMargin.
				foreach (GraphNode node in _graph.Nodes)
				{
					int lane = laneIndexes[node];
					double w = node.Bounds.Width;
					double h = node.Bounds.Height;
					if (info.Orientation == Orientation.Horizontal)
						lnSizes[lane] = Math.Max(lnSizes[lane], h + info.BoundsMargin);
					else
						lnSizes[lane] = Math.Max(lnSizes[lane], w + info.BoundsMargin);
				}
			}
			// Each layer is as long as its largest node along the lanes, plus LayerMargin; a layer
			// without nodes stays at 0.
			foreach (GraphNode node in _graph.Nodes)
			{
				int layer = layerIndexes[node];
				double w = node.Bounds.Width;
				double h = node.Bounds.Height;
				if (info.Orientation == Orientation.Horizontal)
					layerSizes[layer] = Math.Max(layerSizes[layer], w + info.LayerMargin);
				else
					layerSizes[layer] = Math.Max(layerSizes[layer], h + info.LayerMargin);
			}
			// When LaneMinimized is false, lanes still at size 0 get BoundsMargin so they stay
			// visible; otherwise they collapse to 0.
			if (info.LaneMinimized == false)
			{
				for (int i = 0; i < lnSizes.Length; i++)
					if (lnSizes[i] == 0)
						lnSizes[i] = info.BoundsMargin;
			}
			// The offsets hold where each lane or layer ends: sizes 30 and 50 give 30 and 80, so
			// lane 1 starts at 30 and its center is at 55.
			double[] lnOffsets = new double[lanesCount];
			double[] layOffsets = new double[layersCount];
			double offset = 0;
			for (int i = 0; i < lnSizes.Length; i++)
			{
				offset += lnSizes[i];
				lnOffsets[i] = offset;
			}
			offset = 0;
			for (int i = 0; i < layerSizes.Length; i++)
			{
				offset += layerSizes[i];
				layOffsets[i] = offset;
			}
			foreach (Graph subgraph in subgraphs)
			{
				foreach (GraphNode node in subgraph.Nodes)
				{
					int lane = laneIndexes[node];
					int layer = layerIndexes[node];
					// Rect is a value type, so b is a copy, and the new position takes effect only
					// when it is assigned back to the underlying object.
					Rect b = node.Bounds;
					if (info.Orientation == Orientation.Horizontal)
					{
						// The node is centered in its cell: padding, plus the start of its layer,
						// plus half the layer size, minus half the node width.
						b.X = info.GraphPadding.Width + ((layer == 0) ? 0 : layOffsets[layer - 1]) + layerSizes[layer] / 2 - b.Width/2;
						b.Y = info.GraphPadding.Height + ((lane == 0) ? 0 : lnOffsets[lane - 1]) + lnSizes[lane] / 2 - b.Height/2;
					}
					else
					{
						b.X = info.GraphPadding.Width + ((lane == 0) ? 0 : lnOffsets[lane - 1]) + lnSizes[lane] / 2 - b.Width/2;
						b.Y = info.GraphPadding.Height + ((layer == 0) ? 0 : layOffsets[layer - 1]) + layerSizes[layer] / 2 - b.Height/2;
					}
					node.UnderlyingObject.Bounds = b;
				}
			}
			if (_progress != null)
				_progress(_currentStep++, _totalSteps);
			// Without a grid the layout ends here and the final progress report is not made.
			if (grid == null)
				return true;
			// Horizontal layouts use one grid column spanning all layers and one row per lane, and
			// vertical ones swap rows and columns; the padding is passed to SetGraphWidth and
			// SetGraphHeight.
			if (info.Orientation == Orientation.Horizontal)
			{
				grid.SetColumnsCount(1);
				grid.SetRowsCount(lanesCount);
				for (int i = 0; i < lanesCount; i++)
				{
					grid.SetRowHeight(i, lnSizes[i]);
				}
				if (layOffsets.Length > 0)
				{
					grid.SetColumnWidth(0, layOffsets[layOffsets.Length - 1]);
				}
				grid.SetGraphWidth(info.GraphPadding.Width);
				grid.SetGraphHeight(info.GraphPadding.Height);
			}
			else
			{
				grid.SetColumnsCount(lanesCount);
				grid.SetRowsCount(1);
				for (int i = 0; i < lanesCount; i++)
				{
					grid.SetColumnWidth(i, lnSizes[i]);
				}
				if (layOffsets.Length > 0)
				{
					grid.SetRowHeight(0, layOffsets[layOffsets.Length - 1]);
				}
				grid.SetGraphWidth(info.GraphPadding.Width);
				grid.SetGraphHeight(info.GraphPadding.Height);
			}
			if (_progress != null)
				_progress(_currentStep++, _totalSteps);
			return true;
		}
		/// <summary>
		/// Returns the highest layer among the node's neighbors, through in-links and out-links,
		/// that lie at or before its own layer, or 0 when there are none.
		/// </summary>
		int LeftOuputLayer(GraphNode node, Dictionary<GraphNode, int> layerIndexes)
		{
			int result = 0;
			foreach (GraphLink link in node.InLinks)
			{
				GraphNode other = OtherEnd(link, node);
				if (layerIndexes[other] <= layerIndexes[node])
					result = Math.Max(result, layerIndexes[other]);
			}
			foreach (GraphLink link in node.OutLinks)
			{
				GraphNode other = OtherEnd(link, node);
				if (layerIndexes[other] <= layerIndexes[node])
					result = Math.Max(result, layerIndexes[other]);
			}
			return result;
		}
		/// <summary>
		/// For a link that starts and ends at the node, the origin is returned, which is the node
		/// itself.
		/// </summary>
		static GraphNode OtherEnd(GraphLink link, GraphNode node)
		{
			if (node != link.Destin)
				return link.Destin;
			else
				return link.Origin;
		}
	}
}
