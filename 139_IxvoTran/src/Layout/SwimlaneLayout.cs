using System;
using System.Collections.Generic;
using IxvoTran.Graphs;
using System.Windows;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Treats two GraphNode wrappers as equal when they wrap the same diagram node, so lookups work
    /// across separately built Graph instances.
    /// </summary>
    class GraphNodeComparer : IEqualityComparer<GraphNode>
    {
        #region IEqualityComparer<GraphNode> Members

        public bool Equals(GraphNode x, GraphNode y)
        {
            // Object.Equals, so wrappers with a null Node are equal to each other.
            return object.Equals(x.Node, y.Node);
        }

        public int GetHashCode(GraphNode obj)
        {
            return obj.Node.GetHashCode();
        }

        #endregion
    }

    /// <summary>
    /// Implements swimlane layout algorithm.
    /// </summary>
    [Access(AccessType.Public)]
    internal class SwimlaneLayout
    {
        private Graph _graph;

        private int _current;
        private int _total;
        private LayoutProgress _progress;

        /// <summary>
        /// Initializes a new instance of the SwimlaneLayout class.
        /// </summary>
        public SwimlaneLayout()
        {
        }

        #region GraphLayout overrides

        /// <summary>
        /// Arranges the nodes of a graph.
        /// </summary>
        /// <param name="graph">The graph to arrange.</param>
        /// <param name="builder">Allows the graph layout to
        /// rearrange the links and nodes in the graph.</param>
        /// <param name="info">Layout input information.</param>
        /// <returns>True if layout completed successfuly, otherwise
        /// false, which indicates that the graph is either not suitable
        /// for layout, or a critical error occurred.</returns>
        public bool Arrange(IGraph graph, IGraphBuilder builder, SwimlaneLayoutInfo info)
        {
            return Arrange(graph, builder, info, null);
        }

        /// <summary>
        /// Steps: assign lanes, assign levels, stack disconnected subgraphs without overlap,
        /// optionally compact, optionally mirror, compute sizes, place nodes, update the grid.
        /// Always returns true.
        /// </summary>
        public bool Arrange(
            IGraph graph,
            IGraphBuilder builder,
            SwimlaneLayoutInfo info,
            LayoutProgress progress)
        {
            _graph = new Graph(graph);
            _progress = progress;
            _current = 0;
            // Matches the number of progress calls below, so progress is reported from 0 up to 5
            // of 5.
            _total = 5;

            if (_progress != null)
                _progress(_current++, _total);

            // Compute the lane count (there is a swimlane for each lane number)

            Dictionary<GraphNode, int> laneMap =
                new Dictionary<GraphNode, int>(new GraphNodeComparer());

            int laneCount = 0;
            foreach (GraphNode node in _graph.Nodes)
            {
                int lane = 0;
                // Nodes without a Lane trait go to lane 0. Lane numbers are used as array indexes,
                // so a negative trait value fails further down.
                if (node.Node.Traits.Contains(SwimlaneLayoutTraits.Lane))
                    lane = (int)node.Node.Traits[SwimlaneLayoutTraits.Lane];

                laneMap[node] = lane;
                // Lane count is the highest lane number plus one; unused lane numbers below it
                // become empty lanes.
                laneCount = Math.Max(lane + 1, laneCount);
            }

            // Assigned only on the Distribute path; it is recomputed from levelMap further down
            // before it is used.
            int layerCount;
            Dictionary<GraphNode, int> layerMap =
                info.CustomSortOrder ?
            LayerDistributor.ApplyCustomOrder(_graph, laneMap) :
            LayerDistributor.Distribute(_graph, laneMap, out layerCount);

            if (_progress != null)
                _progress(_current++, _total);

            // Initialize node level (position within a swimlane)
            // for each of the nodes.
            // The algorithm works like this: we add a vertical offset for each
            // subgraph in the whole graph. When we arrange each subgraph, we
            // move all its nodes down, giving them a different level. To force
            // links to maintain their level, we add virtual nodes at each pass
            // of a link.
            Dictionary<GraphNode, int> levelMap =
                new Dictionary<GraphNode, int>(new GraphNodeComparer());

            // Copied into a dictionary that uses GraphNodeComparer, because layerMap uses default
            // equality.
            foreach (GraphNode node in _graph.Nodes)
                levelMap[node] = layerMap[node];

            if (_progress != null)
                _progress(_current++, _total);

            // Divide the graph into subgraphs.
            IGraph[] subgraphs = GraphSplitter.Split(graph, builder);

            // Wrap the subgraphs in our own Graph objects.
            Graph[] myGraphs = new Graph[subgraphs.Length];
            // Split runs on the original graph, so subgraph wrappers are separate objects and are
            // matched through GraphNodeComparer.
            for (int i = 0; i < subgraphs.Length; i++)
                myGraphs[i] = new Graph(subgraphs[i]);

            // Position the nodes in the subgraphs with respect to each other.
            // We begin from upper-left subgraph. For each node in the subgraph,
            // we identify hits with existing nodes in an occupancy grid.
            // We move horizontally the subgraph by the maximum hit.
            // For each node in the subgraph, we update the grid with its new position.
            int[] maxPosInLane = new int[laneCount];
            for (int i = 0; i < maxPosInLane.Length; i++)
                maxPosInLane[i] = -1;

            foreach (Graph graph2 in myGraphs)
            {
                Graph subgraph = graph2;
                int offset = 0;
                foreach (GraphNode node in subgraph.Nodes)
                {
                    // Every subgraph node must also appear in _graph.Nodes, or this lookup throws.
                    int lane = laneMap[node];
                    int pos = levelMap[node];
                    int max = maxPosInLane[lane];

                    // The offset is just enough to place each node past the highest level already
                    // used in its lane. Example: pos 1 and max 3 give offset 3.
                    if (pos <= max)
                        offset = Math.Max(offset, max - pos + 1);
                }

                // Offset the subgraph and update the occupation grid.
                foreach (GraphNode node in subgraph.Nodes)
                {
                    int lane = laneMap[node];
                    int pos = levelMap[node];
                    // The whole subgraph moves by one offset, so level differences inside it are
                    // kept.
                    int newPos = pos + offset;
                    levelMap[node] = newPos;
                    maxPosInLane[lane] = Math.Max(maxPosInLane[lane], newPos);
                }
            }

            // Create an occupancy grid.
            layerCount = 0;
            foreach (int pos in levelMap.Values)
                layerCount = Math.Max(layerCount, pos + 1);

            // Two nodes in the same cell cannot both be stored here; the later node overwrites the
            // earlier one.
            GraphNode[,] grid = new GraphNode[laneCount, layerCount];
            foreach (GraphNode node in _graph.Nodes)
                grid[laneMap[node], levelMap[node]] = node;

            // The following section removes empty layers above nodes and
            // groups the nodes in the upper left, so no empty cells remain.
            // It processes the graph as triangles with a right side as tall
            // as the layer number and left side as wide as the lane count.

            // Add virtual nodes in empty cells above each real or virtual node
            // encountered. This prevents nodes from being shifted above cells
            // that contain links that do not go across these cells.

            GraphNode virtualNode = new GraphNode(Rect.Empty);
            if (info.CompactNodes)
            {
                for (int layer = 0; layer < layerCount; layer++)
                {
                    // Go through each cell above the current layer searching
                    // for links that stay within the same layer.
                    for (int triangleRow = 0; triangleRow < layer; triangleRow++)
                    {
                        for (int triangleCol = 0; triangleCol < laneCount; triangleCol++)
                        {
                            GraphNode node = grid[triangleCol, triangleRow];
                            if (node != null)
                            {
                                foreach (GraphLink link in node.OutLinks)
                                {
                                    GraphNode opposite = OtherEnd(link, node);
                                    if (levelMap[opposite] == triangleRow)
                                    {
                                        // Fill every cell from one end node of this link to the other with a virtual node.
                                        int min = Math.Min(laneMap[node], laneMap[opposite]);
                                        int max = Math.Max(laneMap[node], laneMap[opposite]);

                                        // Only the cells strictly between the two ends are filled,
                                        // so nodes below them cannot move up past a link that
                                        // crosses their lane.
                                        for (int col = min + 1; col < max; col++)
                                        {
                                            if (grid[col, triangleRow] == null)
                                                grid[col, triangleRow] = virtualNode;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Shift empty cells in the current layer up - assign real or virtual nodes in each
                    // cell the minimum layer number it can take.
                    for (int lane = 0; lane < laneCount; lane++)
                    {
                        GraphNode node = grid[lane, layer];
                        if (node != null)
                        {
                            // The node moves up until the cell above is taken or the node reaches
                            // the highest level allowed by its linked nodes.
                            int newLevel = layer;
                            // MinLevel reads levelMap; if the shared virtual marker reaches this
                            // point, it has no entry there.
                            for (; newLevel > MinLevel(node, levelMap); newLevel--)
                            {
                                if (grid[lane, newLevel - 1] != null)
                                    break;
                            }

                            grid[lane, layer] = null;
                            grid[lane, newLevel] = node;
                            levelMap[node] = newLevel;
                        }
                    }
                }
            }

            // Recompute the level count.
            layerCount = 0;
            foreach (int pos in levelMap.Values)
                layerCount = Math.Max(layerCount, pos + 1);

            // Mirror the position order of the nodes.
            if (info.Direction == Direction.Reversed)
            {
                foreach (GraphNode node in _graph.Nodes)
                    levelMap[node] = layerCount - 1 - levelMap[node];

                for (int i = 0; i < laneCount; i++)
                {
                    for (int j = 0; j < layerCount / 2; j++)
                    {
                        int n = j;
                        int k = layerCount - 1 - n;

                        GraphNode temp = grid[i, n];
                        grid[i, n] = grid[i, k];
                        grid[i, k] = temp;
                    }
                }
            }

            if (_progress != null)
                _progress(_current++, _total);

            // Shift and adjust nodes horizontally inside their lanes
            // to take swimlane decorators and other horizontal metrics into account.

            ISwimlaneGrid decorator = info.SwimlaneGrid;
            double[] laneSizes = new double[laneCount];
            double[] levelSizes = new double[layerCount];

            bool keepSwimlaneSizes = false;
            if (info.KeepLaneSizes)
            {
                if (decorator != null)
                {
                    // Horizontal lanes are grid rows and vertical lanes are grid columns, so the
                    // matching dimension is checked.
                    if (info.Orientation == Orientation.Horizontal)
                        keepSwimlaneSizes = decorator.GetRowCount() >= laneCount;
                    else
                        keepSwimlaneSizes = decorator.GetColumnCount() >= laneCount;
                }
            }

            if (keepSwimlaneSizes)
            {
                for (int i = 0; i < laneCount; i++)
                {
                    if (info.Orientation == Orientation.Horizontal)
                        laneSizes[i] = decorator.GetRowHeight(i);
                    else
                        laneSizes[i] = decorator.GetColumnWidth(i);
                }
            }
            else
            {
                // compute swimlane sizes

                foreach (GraphNode node in _graph.Nodes)
                {
                    int lane = laneMap[node];
                    double w = node.Bounds.Width;
                    double h = node.Bounds.Height;

                    if (info.Orientation == Orientation.Horizontal)
                        laneSizes[lane] = Math.Max(laneSizes[lane], h + info.LaneDistance);
                    else
                        laneSizes[lane] = Math.Max(laneSizes[lane], w + info.LaneDistance);
                }
            }

            // compute level sizes

            foreach (GraphNode node in _graph.Nodes)
            {
                int level = levelMap[node];
                double w = node.Bounds.Width;
                double h = node.Bounds.Height;

                // Levels are shared across all lanes, so each level takes the largest node extent
                // found in any lane.
                if (info.Orientation == Orientation.Horizontal)
                    levelSizes[level] = Math.Max(levelSizes[level], w + info.NodeDistance);
                else
                    levelSizes[level] = Math.Max(levelSizes[level], h + info.NodeDistance);
            }

            if (!info.CollapseEmptyLanes)
            {
                for (int i = 0; i < laneSizes.Length; i++)
                {
                    if (laneSizes[i] == 0)
                        laneSizes[i] = info.LaneDistance;
                }
            }

            double[] leftArray = new double[laneCount];
            double[] topArray = new double[layerCount];

            double sum = 0;

            // Running totals, so leftArray[i] is the far edge of lane i. Example: sizes 100 and 80
            // give 100 and 180.
            for (int i = 0; i < laneSizes.Length; i++)
            {
                sum += laneSizes[i];
                leftArray[i] = sum;
            }

            sum = 0;

            for (int i = 0; i < levelSizes.Length; ++i)
            {
                sum += levelSizes[i];
                topArray[i] = sum;
            }

            foreach (Graph subgraph in myGraphs)
            {
                // Arrange subgraph nodes.
                foreach (GraphNode node in subgraph.Nodes)
                {
                    int lane = laneMap[node];
                    int pos = levelMap[node];

                    Rect bounds = node.Bounds;

                    if (info.Orientation == Orientation.Horizontal)
                    {
                        // Centers the node in its cell: the start of the cell plus half of the
                        // cell minus half of the node.
                        bounds.X = info.Margins.Width + (pos == 0 ? 0 : topArray[pos - 1]) + levelSizes[pos] / 2 - bounds.Width / 2;
                        bounds.Y = info.Margins.Height + (lane == 0 ? 0 : leftArray[lane - 1]) + laneSizes[lane] / 2 - bounds.Height / 2;
                    }
                    else
                    {
                        bounds.X = info.Margins.Width + (lane == 0 ? 0 : leftArray[lane - 1]) + laneSizes[lane] / 2 - bounds.Width / 2;
                        bounds.Y = info.Margins.Height + (pos == 0 ? 0 : topArray[pos - 1]) + levelSizes[pos] / 2 - bounds.Height / 2;
                    }

                    node.Node.Bounds = bounds;
                }
            }

            if (_progress != null)
                _progress(_current++, _total);

            if (decorator != null)
            {
                if (info.Orientation == Orientation.Horizontal)
                {
                    // The grid is rebuilt with one column (horizontal) or one row (vertical) that
                    // spans all levels, plus one track per lane.
                    decorator.SetColumnCount(1);
                    decorator.SetRowCount(laneCount);
                }
                else
                {
                    decorator.SetColumnCount(laneCount);
                    decorator.SetRowCount(1);
                }

                for (int i = 0; i < laneCount; i++)
                {
                    if (info.Orientation == Orientation.Horizontal)
                        decorator.SetRowHeight(i, laneSizes[i]);
                    else
                        decorator.SetColumnWidth(i, laneSizes[i]);
                }

                if (topArray.Length > 0)
                {
                    if (info.Orientation == Orientation.Horizontal)
                        decorator.SetColumnWidth(0, topArray[topArray.Length - 1]);
                    else
                        decorator.SetRowHeight(0, topArray[topArray.Length - 1]);
                }

                decorator.SetLeftMargin(info.Margins.Width);
                decorator.SetTopMargin(info.Margins.Height);
            }

            if (_progress != null)
                _progress(_current++, _total);

            return true;
        }

        #endregion

        /// <summary>
        /// Returns the highest level among linked nodes at or above this node's level, or 0 if
        /// there are none. A node must not move above a node linked to it.
        /// </summary>
        private int MinLevel(GraphNode node, Dictionary<GraphNode, int> y)
        {
            int min = 0;

            foreach (GraphLink link in node.InLinks)
            {
                GraphNode opposite = OtherEnd(link, node);

                if (y[opposite] <= y[node])
                    min = Math.Max(min, y[opposite]);
            }

            foreach (GraphLink link in node.OutLinks)
            {
                GraphNode opposite = OtherEnd(link, node);

                if (y[opposite] <= y[node])
                    min = Math.Max(min, y[opposite]);
            }

            return min;
        }

        private static GraphNode OtherEnd(GraphLink link, GraphNode node)
        {
            // Reference comparison, so the node passed in must be the same wrapper instance that
            // the link stores.
            return (object)node == (object)link.Origin ? link.Destination : link.Origin;
        }
    }
}
