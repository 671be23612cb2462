/*
 * Places graph nodes on a grid of lanes and layers: each node's lane comes from its Lane trait,
 * and its layer comes from a layer distributor. Connected components are then shifted along the
 * layers so they never share a cell within a lane, optionally compacted by pulling nodes toward
 * lower layers, and optionally reversed. Pixel bounds are then computed from summed per-lane
 * thicknesses and per-layer extents. GraphNodeComparer lets the per-node dictionaries be shared
 * between the whole-graph wrapper and each component's wrapper. When a swimlane grid is given, its
 * rows, columns and margins are overwritten to match the result.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout;

using GraphDictionary = Dictionary<GraphNode, int>;

/// <summary>
/// Compares GraphNode wrappers by their wrapped Node. Wrappers built by separate Graph instances
/// for the same node therefore hit the same dictionary entry, which the lane and layer dictionaries
/// need: they are filled from the whole graph and read with component nodes.
/// </summary>
class GraphNodeComparer : IEqualityComparer<GraphNode>
{
    public bool Equals(GraphNode x, GraphNode y)
    {
        return object.Equals(x.Node, y.Node);
    }

    public int GetHashCode(GraphNode obj)
    {
        return obj.Node.GetHashCode();
    }
}

[Access(AccessType.Public)]
class SwimlaneLayout
{
    public SwimlaneLayout()
    {
    }

    /// <summary>
    /// Runs the layout without progress reporting.
    /// </summary>
    public bool Arrange(IGraph graph, IGraphBuilder builder, SwimlaneLayoutInfo info)
    {
        return this.Arrange(graph, builder, info, null);
    }

    /// <summary>
    /// Writes each computed position to the node's Node.Bounds and returns true on every shown
    /// path. The progress callback receives (step, total) after each stage.
    /// </summary>
    public bool Arrange(
        IGraph graph,
        IGraphBuilder builder,
        SwimlaneLayoutInfo info,
        LayoutProgress? progress)
    {
        this._graph = new Graph(graph);
        this._progress = progress;
        this._current = 0;
        this._total = 5;

        if (this._progress != null)
            this._progress(this._current++, this._total);

        // Distribute into "swimlanes" horizontally and into layers vertically
        GraphDictionary level = new GraphDictionary(new GraphNodeComparer());
        // "level" holds each node's lane index, 0 when the node has no Lane trait. The lane count
        // is the largest index plus one, so trait values 0 and 3 give four lanes, two of them
        // empty.
        int swimlaneCount = 0;
        foreach (var gn in this._graph.Nodes)
        {
            int l = 0;
            if (gn.Node.Traits.Contains(SwimlaneLayoutTraits.Lane))
                l = (int)gn.Node.Traits[SwimlaneLayoutTraits.Lane];
            level[gn] = l;
            swimlaneCount = Math.Max(l + 1, swimlaneCount);
        }

        // Despite its name, this dictionary holds each node's layer, which is copied into "layer"
        // below.
        GraphDictionary swimlane = info.CustomSortOrder ?
            LayerDistributor.ApplyCustomOrder(this._graph, level) :
            LayerDistributor.Distribute(this._graph, level, out _);

        if (this._progress != null)
            this._progress(this._current++, this._total);

        GraphDictionary layer = new GraphDictionary(new GraphNodeComparer());
        foreach (GraphNode gn in this._graph.Nodes)
            layer[gn] = swimlane[gn];

        if (this._progress != null)
            this._progress(this._current++, this._total);

        // Split into isolated components
        IGraph[] ig = GraphSplitter.Split(graph, builder);
        // Components are split from the original graph. Their nodes are new wrappers that still
        // find their entries in "level" and "layer" through GraphNodeComparer.
        Graph[] g = new Graph[ig.Length];
        for (int k = 0; k < ig.Length; k++)
            g[k] = new Graph(ig[k]);

        // lmax[lane] is the highest layer already occupied in that lane by earlier components, or
        // -1 when none.
        int[] lmax = new int[swimlaneCount];
        for (int i = 0; i < lmax.Length; i++)
            lmax[i] = -1;

        // Shift layers of components horizontally to achieve compactness
        foreach (Graph gr in g)
        {
            // The shift is the smallest push that lifts every node of this component above its
            // lane's lmax. Example: lane 0 is used up to layer 2 and this component has a lane-0
            // node at layer 1, so delta is 2 and that node lands on layer 3. A component whose
            // lanes are still free keeps shift 0.
            int shift = 0;
            foreach (GraphNode gn in gr.Nodes)
            {
                int sln = level[gn];    // swimlane
                int lrn = layer[gn];    // layer
                int llmaxsln = lmax[sln];
                if (lrn <= llmaxsln)
                {
                    int delta = llmaxsln - lrn + 1;
                    shift = Math.Max(shift, delta);
                }
            }

            foreach (GraphNode gn in gr.Nodes)
            {
                int sln = level[gn]; // swimlane
                layer[gn] = layer[gn] + shift;
                lmax[sln] = Math.Max(lmax[sln], layer[gn]);
            }
        }

        // Distribute columns into layers
        int layerCount = 0;
        foreach (int l in layer.Values)
            layerCount = Math.Max(layerCount, l + 1);

        // partition[lane, layer] holds the node placed in each cell, or null when the cell is
        // empty.
        GraphNode?[,] partition = new GraphNode[swimlaneCount, layerCount];
        foreach (GraphNode gn in this._graph.Nodes)
            partition[level[gn], layer[gn]] = gn;

        // Marker that reserves cells crossed by links; it is never positioned.
        GraphNode temp = new GraphNode(Rect.Empty) { };

        if (info.CompactNodes)
        {
            // Compact subtrees
            for (int lr = 0; lr < layerCount; lr++)
            {
                // Route tree links around nodes
                for (int lr1 = 0; lr1 < lr; lr1++)
                {
                    for (int sl = 0; sl < swimlaneCount; sl++)
                    {
                        // For a link between two nodes in the same earlier layer, the cells of
                        // that layer in the lanes strictly between them are reserved with temp.
                        // This stops the pull step below from dropping a node onto the link's
                        // path.
                        GraphNode gn = partition[sl, lr1];
                        if (gn != null)
                        {
                            foreach (GraphLink link in gn.OutLinks)
                            {
                                GraphNode other = OtherEnd(link, gn);
                                if (layer[other] == lr1)
                                {
                                    // Create empty spot for link
                                    int slow = Math.Min(level[gn], level[other]);
                                    int shi = Math.Max(level[gn], level[other]);
                                    for (int s = slow + 1; s < shi; s++)
                                        if (partition[s, lr1] == null)
                                            partition[s, lr1] = temp;
                                }
                            }
                        }
                    }
                }

                // Pull lowest subtrees
                for (int sl = 0; sl < swimlaneCount; sl++)
                {
                    GraphNode gn = partition[sl, lr];
                    if (gn == null)
                        continue;

                    // Moves the node down one layer at a time while the cell below in its lane is
                    // empty (temp counts as occupied) and it stays above MinLevel. Example: a node
                    // in layer 4 with neighbours in layers 1 and 5, cells 3 and 2 empty and cell 1
                    // filled, stops at layer 2.
                    int gnLayer = lr;
                    while (gnLayer > this.MinLevel(gn, layer))
                    {
                        if (partition[sl, gnLayer - 1] != null)
                            break;

                        gnLayer--;
                    }

                    // Clearing before setting keeps the node in place when gnLayer equals lr.
                    partition[sl, lr] = null;
                    partition[sl, gnLayer] = gn;
                    layer[gn] = gnLayer;
                }
            }
        }

        // Recomputed because compaction can leave the highest layers empty.
        layerCount = 0;
        foreach (int l in layer.Values)
            layerCount = Math.Max(layerCount, l + 1);

        // Reverse layers
        if (info.Direction == Direction.Reversed)
        {
            // Mirrors the layers: with 4 layers, 0 and 3 swap, as do 1 and 2. The partition
            // columns are swapped the same way so they stay consistent.
            foreach (GraphNode gn in this._graph.Nodes)
                layer[gn] = layerCount - 1 - layer[gn];

            for (int sl = 0; sl < swimlaneCount; sl++)
            {
                for (int lr = 0; lr < layerCount / 2; lr++)
                {
                    int l1 = lr;
                    int l2 = layerCount - 1 - l1;

                    // Swap the layers
                    GraphNode t = partition[sl, l1];
                    partition[sl, l1] = partition[sl, l2];
                    partition[sl, l2] = t;
                }
            }
        }

        if (this._progress != null)
            this._progress(this._current++, this._total);

        ISwimlaneGrid? grid = info.SwimlaneGrid;
        // swimlaneheights are lane thicknesses across the lane direction (heights when horizontal,
        // widths when vertical); layerwidths are extents along the lanes.
        double[] swimlaneheights = new double[swimlaneCount];
        double[] layerwidths = new double[layerCount];

        // Can we keep the lane widths?
        bool keepLaneSizes = false;
        // Existing grid sizes are reused only when the grid has a row or column for every lane;
        // otherwise the sizes are computed from the nodes.
        if (info.KeepLaneSizes && grid != null)
        {
            if (info.Orientation == Orientation.Horizontal)
                keepLaneSizes = grid.GetRowCount() >= swimlaneCount;
            else
                keepLaneSizes = grid.GetColumnCount() >= swimlaneCount;
        }

        // Calculate widths and heights
        if (keepLaneSizes)
        {
            for (int sl = 0; sl < swimlaneCount; sl++)
            {
                if (info.Orientation == Orientation.Horizontal)
                    swimlaneheights[sl] = grid!.GetRowHeight(sl);
                else
                    swimlaneheights[sl] = grid!.GetColumnWidth(sl);
            }
        }
        else
        {
            // Each lane is as thick as its thickest node plus LaneDistance; a lane with no nodes
            // stays at 0.
            foreach (GraphNode gn in this._graph.Nodes)
            {
                int nsl = level[gn];    // swimlane
                double node_width = gn.Bounds.Width;
                double node_height = gn.Bounds.Height;
                if (info.Orientation == Orientation.Horizontal)
                    swimlaneheights[nsl] = Math.Max(swimlaneheights[nsl], node_height + info.LaneDistance);
                else
                    swimlaneheights[nsl] = Math.Max(swimlaneheights[nsl], node_width + info.LaneDistance);
            }
        }

        // Each layer spans its largest node plus NodeDistance, even when lane sizes are kept.
        foreach (GraphNode gn in this._graph.Nodes)
        {
            int n_layer = layer[gn];    // layer
            double node_width = gn.Bounds.Width;
            double node_height = gn.Bounds.Height;
            if (info.Orientation == Orientation.Horizontal)
                layerwidths[n_layer] = Math.Max(layerwidths[n_layer], node_width + info.NodeDistance);
            else
                layerwidths[n_layer] = Math.Max(layerwidths[n_layer], node_height + info.NodeDistance);
        }

        // Unless lanes collapse, empty lanes get LaneDistance so they keep some space; when
        // collapsing, they stay at zero.
        if (!info.CollapseEmptyLanes)
        {
            for (int i = 0; i < swimlaneheights.Length; i++)
            {
                if (swimlaneheights[i] == 0)
                    swimlaneheights[i] = info.LaneDistance;
            }
        }

        double[] swimlaneOffsets = new double[swimlaneCount];
        double[] layerOffsets = new double[layerCount];

        // Running totals: offsets[i] is where lane i ends and offsets[i-1] is where it starts.
        // Thicknesses 50 and 30 give offsets 50 and 80.
        double totalOffset = 0;
        for (int i = 0; i < swimlaneheights.Length; i++)
        {
            totalOffset += swimlaneheights[i];
            swimlaneOffsets[i] = totalOffset;
        }

        totalOffset = 0;
        for (int i = 0; i < layerwidths.Length; i++)
        {
            totalOffset += layerwidths[i];
            layerOffsets[i] = totalOffset;
        }

        // Position the nodes
        foreach (Graph gr in g)
        {
            foreach (GraphNode gn in gr.Nodes)
            {
                int sl = level[gn];     // swimlane
                int lr = layer[gn];     // layer
                Rect bounds = gn.Bounds;

                if (info.Orientation == Orientation.Horizontal)
                {
                    // Centres the node in its cell. Example: margin 10, layer widths 40 and 60,
                    // node width 20 in layer 1 gives X = 10 + 40 + 30 - 10 = 70.
                    bounds.X = info.Margins.Width + (lr == 0 ? 0 : layerOffsets[lr - 1]) + layerwidths[lr] / 2 - bounds.Width / 2;
                    bounds.Y = info.Margins.Height + (sl == 0 ? 0 : swimlaneOffsets[sl - 1]) + swimlaneheights[sl] / 2 - bounds.Height / 2;
                }
                else
                {
                    bounds.X = info.Margins.Width + (sl == 0 ? 0 : swimlaneOffsets[sl - 1]) + swimlaneheights[sl] / 2 - bounds.Width / 2;
                    bounds.Y = info.Margins.Height + (lr == 0 ? 0 : layerOffsets[lr - 1]) + layerwidths[lr] / 2 - bounds.Height / 2;
                }

                gn.Node.Bounds = bounds;
            }
        }

        if (this._progress != null)
            this._progress(this._current++, this._total);

        // Reshapes the grid to one row or column per lane, with a single cell across them that
        // spans all layers.
        if (grid != null)
        {
            // Set the lane widths/heights to the grid
            if (info.Orientation == Orientation.Horizontal)
            {
                grid.SetColumnCount(1);
                grid.SetRowCount(swimlaneCount);
            }
            else
            {
                grid.SetColumnCount(swimlaneCount);
                grid.SetRowCount(1);
            }

            for (int i = 0; i < swimlaneCount; i++)
            {
                if (info.Orientation == Orientation.Horizontal)
                    grid.SetRowHeight(i, swimlaneheights[i]);
                else
                    grid.SetColumnWidth(i, swimlaneheights[i]);
            }

            // Skipped when there are no layers, such as for a graph with no nodes.
            if (layerOffsets.Length > 0)
            {
                if (info.Orientation == Orientation.Horizontal)
                    grid.SetColumnWidth(0, layerOffsets[layerOffsets.Length - 1]);
                else
                    grid.SetRowHeight(0, layerOffsets[layerOffsets.Length - 1]);
            }

            // Set the margins
            grid.SetLeftMargin(info.Margins.Width);
            grid.SetTopMargin(info.Margins.Height);
        }

        if (this._progress != null)
            this._progress(this._current++, this._total);

        return true;
    }

    /// <summary>
    /// Returns the highest layer among in- and out-neighbours lying at or below the node's current
    /// layer, or 0 when there are none. The caller updates layer[node] only after the loop, so the
    /// comparison stays against the node's starting layer.
    /// </summary>
    private int MinLevel(GraphNode node, GraphDictionary y)
    {
        int level = 0;
        foreach (GraphLink link in node.InLinks)
        {
            GraphNode other = OtherEnd(link, node);
            if (y[other] <= y[node])
                level = Math.Max(level, y[other]);
        }

        foreach (GraphLink link in node.OutLinks)
        {
            GraphNode other = OtherEnd(link, node);
            if (y[other] <= y[node])
                level = Math.Max(level, y[other]);
        }

        return level;
    }

    /// <summary>
    /// Returns the end that is not node; for a self-loop it returns node itself.
    /// </summary>
    private static GraphNode OtherEnd(GraphLink link, GraphNode node)
    {
        return node != link.Origin ? link.Origin : link.Destination;
    }

    /// <summary>
    /// Wrapper over the whole input graph; its nodes drive the lane, layer and size passes.
    /// </summary>
    private Graph _graph;

    /// <summary>
    /// Index of the next progress step, passed to the callback with _total.
    /// </summary>
    private int _current;

    private int _total;

    private LayoutProgress? _progress;
}
