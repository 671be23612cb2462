using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

/// <summary>
/// Represents a node in the layout.
/// </summary>
[DebuggerDisplay("Text = {Text}, Bounds = {Bounds}")]
internal class LayoutVertex
{
	private RectangleF bounds;

	private PointF center;

	private float z;

	private List<LayoutEdge> inLinks;

	private List<LayoutEdge> outLinks;

	private Hashtable tags;

	private ILayoutNode node;

	private int index;

	internal object Tag;

	/// <summary>
	/// Creates a new LayoutVertex from the specified node.
	/// </summary>
	/// <param name="n">Node to create node from.</param>
	public LayoutVertex(ILayoutNode n)
	{
		tags = new Hashtable();

		this.inLinks = new List<LayoutEdge>();
		this.outLinks = new List<LayoutEdge>();

		this.node = n;

		// The center is worked out from the bounds, e.g. X 10, width 40 gives center X 30.
		RectangleF rcBounds = n.Bounds;
		this.bounds = rcBounds;
		this.center = new PointF(rcBounds.X + rcBounds.Width / 2, rcBounds.Y + rcBounds.Height / 2);
		this.z = 0;
	}

	/// <summary>
	/// Initializes a new instance of the LayoutVertex class with the specified bounding rectangle.
	/// </summary>
	/// <param name="rc">Node bounds.</param>
	public LayoutVertex(RectangleF rc)
	{
		// Vertex with no source node; Node stays null, which LayoutResult.RecordNode skips.
		tags = new Hashtable();

		this.inLinks = new List<LayoutEdge>();
		this.outLinks = new List<LayoutEdge>();

		this.node = null;

		this.bounds = rc;
		this.center = new PointF(rc.X + rc.Width / 2, rc.Y + rc.Height / 2);
	}

	/// <summary>
	/// Returns an auxiliary information, attached to this node.
	/// </summary>
	/// <param name="key">Key used to store the information.</param>
	public object GetTag(int key)
	{
		// A missing key returns null instead of throwing.
		return tags[key];
	}

	/// <summary>
	/// Stores an auxiliary information in this node.
	/// </summary>
	/// <param name="key">Key to store a value at.</param>
	/// <param name="value">Value to store.</param>
	public void SetTag(int key, object value)
	{
		tags[key] = value;
	}

	/// <summary>
	/// Returns node in the original graph.
	/// </summary>
	public ILayoutNode Node
	{
		get { return node; }
	}

	/// <summary>
	/// Returns links incoming to this node layout node.
	/// </summary>
	public virtual List<LayoutEdge> InLinks
	{
		get { return inLinks; }
	}

	/// <summary>
	/// Returns links outgoing from this node layout node.
	/// </summary>
	public virtual List<LayoutEdge> OutLinks
	{
		get { return outLinks; }
	}

	/// <summary>
	/// Returns number of links, connecting to this node layout node.
	/// </summary>
	public virtual int LinkCount
	{
		get { return inLinks.Count + outLinks.Count; }
	}

	/// <summary>
	/// Gets or sets node center.
	/// </summary>
	public virtual PointF Center
	{
		get { return center; }
		// Moves the bounds by the same amount as the center, so the size is kept.
		set { bounds.Offset(value.X - center.X, value.Y - center.Y); center = value; }
	}

	/// <summary>
	/// Gets or sets node z contrainthierarchy index.
	/// </summary>
	public float Z
	{
		get { return z; }
		set { z = value; }
	}

	/// <summary>
	/// Gets or sets node bounds.
	/// </summary>
	public RectangleF Bounds
	{
		get { return bounds; }
		set 
		{ 
			bounds = value;
			// The center is recomputed so it stays at the middle of the new bounds.
			center.X = bounds.X + bounds.Width / 2;
			center.Y = bounds.Y + bounds.Height / 2;
		}
	}

	/// <summary>
	/// Gets or sets index in a <see cref="LayoutModel.Nodes"/> collection.
	/// </summary>
	public int Index
	{
		get { return index; }
		set { index = value; }
	}
}
