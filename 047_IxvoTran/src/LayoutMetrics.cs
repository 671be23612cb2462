/*
 * Collects layout results into dictionaries keyed by model node or link. Each node gets a rank and
 * weight from the NodeMetrics held in its box's Tag. Each link gets a count from slot 1 of its
 * BoxEdge's data table. A repeated call for the same node or link overwrites the earlier entry.
 */
using System.Collections.Generic;

internal class LayoutMetrics
{
    private Dictionary<ITreeMapNode, int> ranks;

    private Dictionary<ITreeMapNode, double> weights;

    private Dictionary<IConnectorLink, int> edgeCounts;

    private int depth;

    public Dictionary<ITreeMapNode, int> Ranks => this.ranks;

    public Dictionary<ITreeMapNode, double> Weights => this.weights;

    public Dictionary<IConnectorLink, int> EdgeCounts => this.edgeCounts;

    public int Depth
    {
        get
        {
            return this.depth;
        }
        internal set
        {
            this.depth = value;
        }
    }

    internal LayoutMetrics()
    {
        this.ranks = new Dictionary<ITreeMapNode, int>();
        this.weights = new Dictionary<ITreeMapNode, double>();
        this.edgeCounts = new Dictionary<IConnectorLink, int>();
    }

    internal void RecordNode(NodeBox box)
    {
        // Leaves out boxes without NodeMetrics, boxes marked Skip, and boxes built from a bare
        // Rect, whose Node is null.
        if (!(box.Tag is NodeMetrics metrics))
        {
            return;
        }
        if (metrics.Skip)
        {
            return;
        }
        if (box.Node == null)
        {
            return;
        }
        this.ranks[box.Node] = metrics.Rank;
        this.weights[box.Node] = metrics.Weight;
    }

    internal void RecordEdge(BoxEdge edge)
    {
        object value = edge.GetData(1);
        if (!(value is int count))
        {
            return;
        }
        if (edge.Edge == null)
        {
            return;
        }
        // Stored one higher than the edge's value: a 2 in slot 1 is recorded as 3.
        this.edgeCounts[edge.Edge] = count + 1;
    }
}
