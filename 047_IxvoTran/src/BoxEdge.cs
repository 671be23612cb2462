/*
 * Wraps a link between two node boxes for layout and keeps the boxes' Incoming and Outgoing lists
 * matched to its own endpoints. Each constructor registers the edge with both boxes. The Source
 * and Target setters move it between boxes, and Reverse swaps the ends through those setters.
 * Endpoint offsets from the box centers are measured once, at construction.
 */
using System.Collections;
using Microsoft.Maui.Graphics;

internal class BoxEdge
{
    /// <summary>
    /// Null when the edge was built from two boxes alone; Edge then returns null, and LayoutMetrics
    /// checks for that.
    /// </summary>
    private IConnectorLink edge;

    private NodeBox source;

    private NodeBox target;

    private Size sourceOffset;

    private Size targetOffset;

    private Hashtable data;

    internal object Tag;

    private bool reversed;

    public IConnectorLink Edge => this.edge;

    public NodeBox Source
    {
        get
        {
            return this.source;
        }
        set
        {
            // The edge leaves the old box's list before joining the new one, so it is never in two
            // boxes' Outgoing lists at once.
            this.source.Outgoing.Remove(this);
            this.source = value;
            this.source.Outgoing.Add(this);
        }
    }

    public NodeBox Target
    {
        get
        {
            return this.target;
        }
        set
        {
            this.target.Incoming.Remove(this);
            this.target = value;
            this.target.Incoming.Add(this);
        }
    }

    public Size SourceOffset => this.sourceOffset;

    public Size TargetOffset => this.targetOffset;

    public bool IsReversed => this.reversed;

    public BoxEdge(IConnectorLink edge, NodeBox source, NodeBox target)
    {
        this.data = new Hashtable();
        this.edge = edge;
        this.source = source;
        this.target = target;
        Point first = this.edge.Points.First;
        Point sourceCenter = this.source.Center;
        // Offset of the link's first point from the source center: a first point at (12,8) and a
        // center at (10,5) give (2,3).
        this.sourceOffset = new Size(first.X - sourceCenter.X, first.Y - sourceCenter.Y);
        Point last = this.edge.Points.Last;
        Point targetCenter = this.target.Center;
        this.targetOffset = new Size(last.X - targetCenter.X, last.Y - targetCenter.Y);
        this.source.Outgoing.Add(this);
        this.target.Incoming.Add(this);
    }

    public BoxEdge(NodeBox source, NodeBox target)
    {
        this.data = new Hashtable();
        this.edge = null;
        this.source = source;
        this.target = target;
        this.sourceOffset = new Size(0, 0);
        this.targetOffset = new Size(0, 0);
        this.source.Outgoing.Add(this);
        this.target.Incoming.Add(this);
    }

    public object GetData(int key)
    {
        // Hashtable lookup, so a key that was never set returns null.
        return this.data[key];
    }

    public void SetData(int key, object value)
    {
        this.data[key] = value;
    }

    public void Reverse()
    {
        this.reversed = !this.reversed;
        // The swap goes through the setters. First the edge moves from the old source's Outgoing
        // to the old target's Outgoing, then from the old target's Incoming to the old source's
        // Incoming.
        NodeBox box = this.Source;
        this.Source = this.Target;
        this.Target = box;
    }
}
