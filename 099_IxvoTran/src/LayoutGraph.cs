using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Represents a layout link.
/// </summary>
internal class LayoutEdge
{
	private LayoutVertex origin;

	private LayoutVertex destination;

	private SizeF originOffset;

	private SizeF destinationOffset;

	private ILayoutLink link;

	private Hashtable tags;

	internal object Tag;

	private bool reversed;

	/// <summary>
	/// Creates a new LayoutEdge from the specified link.
	/// </summary>
	/// <param name="l">Link to create link from.</param>
	public LayoutEdge(ILayoutLink l, LayoutVertex origin, LayoutVertex destin)
	{
		tags = new Hashtable();

		this.link = l;
		this.origin = origin;
		this.destination = destin;

		PointF pt;

		// The offsets store where the link's end points sat relative to each node center; the link
		// must have at least one point and both ends must be non-null.
		pt = link.Points.First;
		PointF cnt = this.origin.Center;
		this.originOffset = new SizeF(pt.X - cnt.X, pt.Y - cnt.Y);

		pt = link.Points.Last;
		cnt = destination.Center;
		this.destinationOffset = new SizeF(pt.X - cnt.X, pt.Y - cnt.Y);

		// The constructor registers the edge with both end vertices, so building an edge changes
		// their link lists.
		this.origin.OutLinks.Add(this);
		destination.InLinks.Add(this);
	}

	/// <summary>
	/// Initializes a new instance of the LayoutEdge class that has no link in the original graph.
	/// </summary>
	/// <param name="origin">The origin node.</param>
	/// <param name="destin">The destination node.</param>
	public LayoutEdge(LayoutVertex origin, LayoutVertex destin)
	{
		tags = new Hashtable();

		this.link = null;
		this.origin = origin;
		this.destination = destin;

		this.originOffset = new SizeF(0, 0);
		this.destinationOffset = new SizeF(0, 0);

		this.origin.OutLinks.Add(this);
		destination.InLinks.Add(this);
	}

	/// <summary>
	/// Returns an auxiliary information, attached to this link.
	/// </summary>
	/// <param name="key">Key used to store information</param>
	public object GetTag(int key)
	{
		return tags[key];
	}

	/// <summary>
	/// Stores auxiliary information in this link.
	/// </summary>
	/// <param name="key">Key to store a value at.</param>
	/// <param name="value">Value to store.</param>
	public void SetTag(int key, object value)
	{
		tags[key] = value;
	}

	/// <summary>
	/// Reverses source and target layout nodes.
	/// </summary>
	public void Reverse()
	{
		// The flag flips on every call, so two calls bring the edge back to its first direction
		// and unmarked.
		reversed = !reversed;

		LayoutVertex lnTemp; 
			
		// Goes through the property setters so the out and in lists of both vertices are moved
		// along with the ends.
		lnTemp = Origin;
		Origin = Destination;
		Destination = lnTemp;
	}

	/// <summary>
	/// Returns link in the original graph.
	/// </summary>
	public ILayoutLink Link
	{
		get { return link; }
	}

	/// <summary>
	/// Gets or sets the node at the beginning of this link.
	/// </summary>
	public LayoutVertex Origin
	{
		get { return origin; }
		set 
		{ 
			// Removes from the old origin before adding to the new one, so each vertex lists this
			// edge once per end.
			origin.OutLinks.Remove(this);
			origin = value; 
			origin.OutLinks.Add(this);
		}
	}

	/// <summary>
	/// Gets or sets the node at the end of this link.
	/// </summary>
	public LayoutVertex Destination
	{
		get { return destination; }
		set 
		{ 
			destination.InLinks.Remove(this);
			destination = value; 
			destination.InLinks.Add(this);
		}
	}

	/// <summary>
	/// Returns offset from the origin node center and the first point in the link.
	/// </summary>
	public SizeF OriginOffset
	{
		get { return this.originOffset; }
	}

	/// <summary>
	/// Returns offset from the destination node center and the last point in the link.
	/// </summary>
	public SizeF DestinationOffset
	{
		get { return this.destinationOffset; }
	}

	/// <summary>
	/// Return true if this layout link links nodes in reverse order.
	/// </summary>
	public bool IsReversed
	{
		get { return reversed; }
	}
}


/// <summary>
/// Represents a layout graph wrapper.
/// </summary>
internal class LayoutModel
{
	private Dictionary<ILayoutNode, LayoutVertex> nodeMap;

	private List<LayoutVertex> nodes;

	private List<LayoutEdge> links;

	private Hashtable tags;

	/// <summary>
	/// Creates a deep copy of a graph structure <see cref="IGraph"/>.
	/// </summary>
	/// <param name="source">Graph to be converted.</param>
	public LayoutModel(IGraph source)
	{
		nodeMap = new Dictionary<ILayoutNode, LayoutVertex>();
		tags = new Hashtable();

		nodes = new List<LayoutVertex>();
		links = new List<LayoutEdge>();

		foreach (ILayoutNode node in source.Nodes)
		{
			// The map and the list are filled together; links are built only after all nodes
			// exist, so both ends can be found.
			LayoutVertex result = CreateVertex(node);
			nodeMap[node] = result;
			nodes.Add(result);
		}

		foreach (ILayoutLink link in source.Links) 
			links.Add(CreateEdge(link, nodes));

		// Index matches the position in Nodes, set after every vertex is added.
		for (int n = 0; n < nodes.Count; n++)
			nodes[n].Index = n;
	}

	/// <summary>
	/// Used to quickly map source graph nodes.
	/// </summary>
	protected virtual LayoutVertex CreateVertex(ILayoutNode node)
	{
		return new LayoutVertex(node);
	}

	/// <summary>
	/// Used to quickly map source graph links.
	/// </summary>
	protected virtual LayoutEdge CreateEdge(ILayoutLink link, List<LayoutVertex> lnNodesIn)
	{
		LayoutVertex layoutOriginNode = null, layoutDestinNode = null;

	    // Linear search per end, so building all links costs nodes times links; an end that is not
	    // found stays null and the LayoutEdge constructor then throws.
	    foreach (LayoutVertex node in lnNodesIn)
		{
			if (node.Node.Equals(link.Origin))
			{
				layoutOriginNode = node;
				break;
			}
		}

		foreach (LayoutVertex node in lnNodesIn)
		{
			if (node.Node.Equals(link.Destination))
			{
				layoutDestinNode = node;
				break;
			}
		}

		return new LayoutEdge(link, layoutOriginNode, layoutDestinNode);
	}

	/// <summary>
	/// Calculates average node size of a graph structure.
	/// </summary>
	/// <param name="g">Graph structure.</param>
	internal static float AverageNodeSize(IGraph g)
	{
		float avg = 0;
		if (g.Nodes.Count == 0)
			return avg;

		foreach (ILayoutNode n in g.Nodes)
		{
			RectangleF rc = n.Bounds;
			float area = rc.Width * rc.Height;
			// Nodes with no area add nothing but still count in the divisor, which lowers the
			// average.
			if (area > 0)
				avg += (float)System.Math.Sqrt((float)area);
		}

		// The mean of the square roots of node areas, e.g. areas 100 and 400 give (10 + 20) / 2 =
		// 15.
		return avg /= g.Nodes.Count;
	}

	/// <summary>
	/// Calculates graph structure's minimum size based on specified level of efficiency.
	/// </summary>
	internal static SizeF ComputeGridSize(IGraph source, float avgWidth, float efficiency, float distance)
	{
		// Side of a near-square grid: 10 nodes and width 20 give 20 * ceil(sqrt 10) = 80.
		double side = avgWidth * System.Math.Ceiling(System.Math.Sqrt(source.Nodes.Count));

		// Efficiency sets the aspect ratio while keeping the area the same: 4 gives 160 by 40
		// before the distance factor.
		double sizeX = side * System.Math.Sqrt(efficiency);
		double sizeY = side / System.Math.Sqrt(efficiency);

		return new SizeF((float)sizeX * distance, (float)sizeY * distance);					
	}

	/// <summary>
	/// Places graph nodes randomly on an invisible board.
	/// </summary>
	/// <param name="board">Board, where the graph nodes will be placed.</param>
	internal void RandomizePositions(Random randomGen, bool intersect, RectangleF board)
	{
		foreach (LayoutVertex n in this.Nodes)
		{
            RectangleF rc = n.Bounds;
			// When intersect is false, nodes already fully on the board stay where they are.
			if (!intersect && board.Contains(rc))
				continue;
			
			// Keeps the whole node on the board, as long as the board is at least as large as the
			// node.
			float x = board.Left + rc.Width / 2 + (float)randomGen.NextDouble() * (board.Width - rc.Width);
			float y = board.Top + rc.Height / 2 + (float)randomGen.NextDouble() * (board.Height - rc.Height);
			n.Center = new PointF(x, y);
		}
	}

	/// <summary>
	/// Returns auxiliary information, attached to this graph structure with the specified key.
	/// </summary>
	/// <param name="key">Key used to access the data.</param>
	public object GetTag(int key)
	{
		return tags[key];
	}

	/// <summary>
	/// Stores some auxiliary information in this graph structure.
	/// </summary>
	/// <param name="key">Key to store a value at.</param>
	/// <param name="value">Value to store.</param>
	public void SetTag(int key, object value)
	{
		tags[key] = value;
	}

	/// <summary>
	/// Returns a collection of <see cref="LayoutVertex"/> objects.
	/// </summary>
	public List<LayoutVertex> Nodes
	{
		get { return nodes; }
	}

	/// <summary>
	/// Returns a collection of <see cref="LayoutEdge"/> objects.
	/// </summary>
	public List<LayoutEdge> Links
	{
		get { return links; }
	}

	/// <summary>
	/// Gets mapping from diagram to layout nodes.
	/// </summary>
	internal Dictionary<ILayoutNode, LayoutVertex> NodeMap
	{
		get { return nodeMap; }
	}
}
