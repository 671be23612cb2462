/*
 * Mutable layout rectangle for one diagram node, or for a bare Rect when Node is null, along with
 * the BoxEdges entering and leaving it. Bounds and Center stay in step, because setting either one
 * updates the other. Level, Rotation, Tag and a key-value table hold working data that layout code
 * reads and writes.
 */
using System.Collections;
using System.Collections.Generic;

using Microsoft.Maui.Graphics;
using System.Diagnostics;

[DebuggerDisplay(@"Text = {Text}, Bounds = {Bounds}")]
internal class NodeBox
{
    private ITreeMapNode node;

    private Rect bounds;

    private Point center;

    private double rotation;

    /// <summary>
    /// Filled and emptied by BoxEdge's constructors and by its Source and Target setters, not by
    /// this class.
    /// </summary>
    private List<BoxEdge> incoming;

    private List<BoxEdge> outgoing;

    private Hashtable data;

    private int level;

    /// <summary>
    /// LayoutMetrics reads a NodeMetrics from here and ignores any other value.
    /// </summary>
    internal object Tag;

    public ITreeMapNode Node => this.node;

    public virtual List<BoxEdge> Incoming => this.incoming;

    public virtual List<BoxEdge> Outgoing => this.outgoing;

    public virtual int EdgeCount => this.incoming.Count + this.outgoing.Count;

    public virtual Point Center
    {
        get
        {
            return this.center;
        }
        set
        {
            // Moves the rectangle by the same shift as the center: bounds (0,0,10,20) with center
            // (5,10), moved to center (15,10), become (10,0,10,20).
            this.bounds = this.bounds.Offset(value.X - this.center.X, value.Y - this.center.Y);
            this.center = value;
        }
    }

    public double Rotation
    {
        get
        {
            return this.rotation;
        }
        set
        {
            this.rotation = value;
        }
    }

    public Rect Bounds
    {
        get
        {
            return this.bounds;
        }
        set
        {
            this.bounds = value;
            // The center is recomputed from the new rectangle, so changing the size also keeps the
            // two consistent.
            this.center.X = this.bounds.X + this.bounds.Width / (double)2;
            this.center.Y = this.bounds.Y + this.bounds.Height / (double)2;
        }
    }

    public int Level
    {
        get
        {
            return this.level;
        }
        set
        {
            this.level = value;
        }
    }

    public NodeBox(ITreeMapNode node)
    {
        this.data = new Hashtable();
        this.incoming = new List<BoxEdge>();
        this.outgoing = new List<BoxEdge>();
        this.node = node;
        // Copies the node's bounds, so a null node throws here.
        this.bounds = node.Bounds;
        this.center = new Point(this.bounds.X + this.bounds.Width / (double)2, this.bounds.Y + this.bounds.Height / (double)2);
        this.rotation = 0;
    }

    public NodeBox(Rect bounds)
    {
        this.data = new Hashtable();
        this.incoming = new List<BoxEdge>();
        this.outgoing = new List<BoxEdge>();
        this.node = null;
        this.bounds = bounds;
        this.center = new Point(this.bounds.X + this.bounds.Width / (double)2, this.bounds.Y + this.bounds.Height / (double)2);
    }

    public object GetData(int key)
    {
        // A missing key returns null.
        return this.data[key];
    }

    public void SetData(int key, object value)
    {
        this.data[key] = value;
    }
}
