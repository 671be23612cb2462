using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Layout
{
	// Stands in no WPF file; the layout engine of this folder (Graph, GraphLink, the layered,
	// spring, flowchart and swimlane layouts, LayerDistributor, Tools) calls it. Ported from 099's
	// UWP copy (IxvoTran/Layout/LayeredLayoutUtils.cs) to WPF's Rect and Point, with the GetData and
	// SetData names that GraphLink of this folder uses.
	/// <summary>Represents a node in a layout graph.</summary>
	[Access(AccessType.Internal)]
	internal class GraphNode
	{
		// node associated with this graph node
		private INode node;

		// The node's bounds; layout algorithms move them, so they differ from node.Bounds while a
		// layout runs.
		private Rect bounds;

		// The centre of bounds.
		private Point center;

		private double angle;
		private List<GraphLink> outLinks;
		private List<GraphLink> inLinks;

		// user-defined data associated with this node
		private Hashtable data;

		private int state;

		// actual data associated with this node
		internal object Data;

		/// <summary>Creates a graph node for a node of the diagram, at the node's bounds.</summary>
		public GraphNode(INode node)
			: this(node.Bounds)
		{
			this.node = node;
		}

		/// <summary>Creates a graph node that stands for no diagram node, at the given bounds.</summary>
		public GraphNode(Rect bounds)
		{
			data = new Hashtable();
			outLinks = new List<GraphLink>();
			inLinks = new List<GraphLink>();
			this.bounds = bounds;
			center = bounds.IsEmpty ? new Point() :
				new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
		}

		/// <summary>Returns the data stored under the key, or null.</summary>
		public object GetData(int key)
		{
			if (!data.ContainsKey(key))
				return null;
			return data[key];
		}

		/// <summary>Stores data under the key.</summary>
		public void SetData(int key, object value)
		{
			data[key] = value;
		}

		/// <summary>Gets the diagram node, or null.</summary>
		public INode Node
		{
			get { return node; }
		}

		/// <summary>Gets the links that start at this node.</summary>
		public virtual List<GraphLink> OutLinks
		{
			get { return outLinks; }
		}

		/// <summary>Gets the links that end at this node.</summary>
		public virtual List<GraphLink> InLinks
		{
			get { return inLinks; }
		}

		/// <summary>Gets the number of links of the node.</summary>
		public virtual int LinkCount
		{
			get { return outLinks.Count + inLinks.Count; }
		}

		/// <summary>
		/// Gets or sets the centre; setting it moves the bounds by the same offset.
		/// </summary>
		public virtual Point Center
		{
			get { return center; }
			set
			{
				if (!bounds.IsEmpty)
					bounds.Offset(value.X - center.X, value.Y - center.Y);
				center = value;
			}
		}

		/// <summary>Gets or sets an angle the layout associates with the node.</summary>
		public double Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		/// <summary>Gets or sets the bounds; the centre follows them.</summary>
		public Rect Bounds
		{
			get { return bounds; }
			set
			{
				bounds = value;
				if (!bounds.IsEmpty)
					center = new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
			}
		}

		/// <summary>Gets or sets a state the layout keeps for the node.</summary>
		public int State
		{
			get { return state; }
			set { state = value; }
		}
	}
}
