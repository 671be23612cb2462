using System.Collections.Generic;
using System.Windows;
using System.Collections;
using System;
using System.Linq;
using IxvoTran.Licensing;

namespace IxvoTran.Layout
{
	internal class LayeredLayoutNodeData
	{
		internal int _Layer;
		
		internal int _IndexInLayer;
		
		internal double _UBaryCenter;
		
		internal double _DBaryCenter;
		
		internal double _UPriority;
		
		internal double _DPriority;
		
		internal int _ULinkCount;
		
		internal int _DLinkCount;
		
		internal double _GridPosition;
		
		internal bool _Dummy;
		
		internal long _UniqueGlobalIndex;
		
		private static long Seed;
		
		/// <summary>Initializes a new instance of the <see cref="LayeredLayoutNodeData" /> class.</summary>
		public LayeredLayoutNodeData()
		{
			// Seed is static and never reset, so each instance gets a number one higher than the
			// instance created before it, across all layouts in the process.
			_UniqueGlobalIndex = Seed++;
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Holds statistic information about a layered layout.</summary>
	[Access(AccessType.Public)]
	internal class LayeredLayoutStatistics
	{
		private Dictionary<INode, int> nodeLayerIndices;
		
		private Dictionary<INode, double> nodeGridPositions;
		
		private Dictionary<ILink, int> linkLayerCount;
		
		private int layerCount;
		
		/// <summary>Intializes the property bag.</summary>
		internal LayeredLayoutStatistics()
		{
			nodeLayerIndices = new Dictionary<INode, int>();
			nodeGridPositions = new Dictionary<INode, double>();
			linkLayerCount = new Dictionary<ILink, int>();
		}
		
		/// <summary>Adds a node to the statistics.</summary>
		/// <param name="node">The node.</param>
		internal void AddNode(GraphNode node)
		{
			LayeredLayoutNodeData data = node.tag as LayeredLayoutNodeData;
			if (data == null)
			{
				return;
			}
			// Dummy nodes and nodes with no INode are skipped, so the statistics describe only
			// real diagram nodes; adding the same node again overwrites its entries.
			if (data._Dummy)
			{
				return;
			}
			if (node.Node == null)
			{
				return;
			}
			nodeLayerIndices[node.Node] = data._Layer;
			nodeGridPositions[node.Node] = data._GridPosition;
		}
		
		/// <summary>Adds a link to the statistics.</summary>
		/// <param name="link">The link.</param>
		internal void AddLink(GraphLink link)
		{
			// Links whose slot 1 is missing or not an int are left out of the statistics.
			object it = link.GetData(1);
			if (!(it is int))
			{
				return;
			}
			if (link.Link == null)
			{
				return;
			}
			// Data slot 1 must hold a boxed int; the stored count is that value plus one, so a
			// stored 2 gives 3.
			linkLayerCount[link.Link] = (int)it + 1;
		}
		
		/// <summary>The layer indices of the graph nodes.</summary>
		public Dictionary<INode, int> NodeLayerIndices
		{
			get
			{
				return this.nodeLayerIndices;
			}
		}
		
		/// <summary>The grid positions of the graph nodes.</summary>
		public Dictionary<INode, double> NodeGridPositions
		{
			get
			{
				return this.nodeGridPositions;
			}
		}
		
		/// <summary>Gets the number of layers that separate the nodes linked by the graph linsk.</summary>
		public Dictionary<ILink, int> LinkLayerCount
		{
			get
			{
				return this.linkLayerCount;
			}
		}
		
		/// <summary>Gets the total number of layers in the layout.</summary>
		public int LayerCount
		{
			get
			{
				return this.layerCount;
			}
			// The layer count is set separately and is not derived from the dictionaries.
			internal set
			{
				this.layerCount = value;
			}
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>This class is overriden In order to add behaviour To a standard Array List.
	///</summary>
	internal class PointList : List<Point>
	{
		public PointList()
			: base()
		{
		}
		
		public PointList(int size)
			: base(size)
		{
			// Unlike a capacity-only List, this fills the list, so Count equals size and every
			// entry is (0,0).
			for (int i = 0; i < size; i++)
			{
				this.Add(new Point());
			}
		}
		
		public PointList(System.Collections.ICollection points)
			: base()
		{
			// Every element must be a Point, or the cast throws.
			foreach (Point p in points)
			{
				this.Add(p);
			}
		}
		
		public PointList Clone()
		{
			// Point is a value type, so the copy's entries are independent of this list.
			return new PointList(this);
		}
		
		/// <summary>Adds all Points To the array Of points Of the <see cref="PointList" />.</summary>
		/// <param name="points">The collection Of <see cref="Point" /> To be added To the array Of points.</param>
		public void AddRange(System.Collections.ICollection points)
		{
			foreach (Point p in points)
			{
				this.Add(p);
			}
		}
		
		public Point First
		{
			get
			{
				// First and Last throw on an empty list.
				return this[0];
			}
			set
			{
				this[0] = value;
			}
		}
		
		public Point Last
		{
			get
			{
				return this[Count - 1];
			}
			set
			{
				this[Count - 1] = value;
			}
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Represents a typed collection of <see cref="IElement" /> objects.
	///</summary>
	[Access(AccessType.Public)]
	internal class ElementCollection : List<IElement>
	{
		/// <summary>Initializes a new instance of the ElementCollection class.
		///</summary>
		public ElementCollection()
			: base()
		{
		}
		
		/// <summary>Initializes a new instance of the ElementCollection class containing elements copied from the specified collection.
		///</summary>
		/// <param name="collection">An ICollection implementation to copy elements from.
		///</param>
		public ElementCollection(IEnumerable<IElement> collection)
			: base(collection)
		{
		}
		
		/// <summary>Initializes a new instance of the ElementCollection class with the specified initial capacity.
		///</summary>
		/// <param name="capacity">The number of nodes the collection can initially store.
		///</param>
		public ElementCollection(int capacity)
			: base(capacity)
		{
		}
		
		/// <summary>Creates a shallow copy of the ElementCollection.
		///</summary>
		public ElementCollection Clone()
		{
			// The elements are shared with the original; only the list is new.
			return new ElementCollection(this);
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Represents a typed collection of <see cref="INode" /> objects.
	///</summary>
	[Access(AccessType.Public)]
	internal class NodeCollection : List<INode>
	{
		/// <summary>Initializes a new instance of the NodeCollection class.
		///</summary>
		public NodeCollection()
			: base()
		{
		}
		
		/// <summary>Initializes a new instance of the NodeCollection class containing nodes copied from the specified collection.
		///</summary>
		/// <param name="collection">An ICollection implementation to copy nodes from.
		///</param>
		public NodeCollection(IEnumerable<INode> collection)
			: base(collection)
		{
		}
		
		/// <summary>Initializes a new instance of the NodeCollection class with the specified initial capacity.
		///</summary>
		/// <param name="capacity">The number of nodes the collection can initially store.
		///</param>
		public NodeCollection(int capacity)
			: base(capacity)
		{
		}
		
		/// <summary>Creates a shallow copy of the NodeCollection.
		///</summary>
		public NodeCollection Clone()
		{
			return new NodeCollection(this);
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Represents a typed collection of <see cref="ILink" /> objects.
	///</summary>
	[Access(AccessType.Public)]
	internal class LinkCollection : List<ILink>
	{
		/// <summary>Initializes a new instance of the LinkCollection class.
		///</summary>
		public LinkCollection()
			: base()
		{
		}
		
		/// <summary>Initializes a new instance of the LinkCollection class containing links copied from the specified collection.
		///</summary>
		/// <param name="collection">An ICollection implementation to copy links from.
		///</param>
		public LinkCollection(IEnumerable<ILink> collection)
			: base(collection)
		{
		}
		
		/// <summary>Initializes a new instance of the LinkCollection class with the specified initial capacity.
		///</summary>
		/// <param name="capacity">The number of links the collection can initially store.
		///</param>
		public LinkCollection(int capacity)
			: base(capacity)
		{
		}
		
		/// <summary>Creates a shallow copy of the LinkCollection.
		///</summary>
		public LinkCollection Clone()
		{
			return new LinkCollection(this);
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Represents a link in a layout</summary>
	[Access(AccessType.Internal)]
	internal class GraphLink
	{
		// link associated with this graph link
		private ILink _link;
		
		// origin node
		private GraphNode _origin;
		
		// destination node
		private GraphNode _destination;
		
		// offset of link's first point from origin's center
		private Vector _originOffset;
		
		// offset of link's last point from destination's center
		private Vector _destinationOffset;
		
		// user-defined data associated with this link
		private Hashtable _data;
		
		// actual data associated with this link
		internal object Data;
		// Whether the layered engine found the link pointing forward (null: not decided).
		internal object Forward;
		
		private bool reversed;
		
		public GraphLink(ILink link, GraphNode origin, GraphNode destination)
		{
			_data = new Hashtable();
			
			_link = link;
			_origin = origin;
			_destination = destination;
			
			// The link must have at least one point. Its ends are stored relative to the node
			// centers so the attachment points move with the nodes. For example, a first point at
			// (110,50) on an origin centered at (100,50) gives the offset (10,0).
			Point origPoint = _link.Points.First;
			Point origCenter = _origin.Center;
			_originOffset = new Vector(origPoint.X - origCenter.X, origPoint.Y - origCenter.Y);
			
			Point destPoint = _link.Points.Last;
			Point destCenter = _destination.Center;
			_destinationOffset = new Vector(destPoint.X - destCenter.X, destPoint.Y - destCenter.Y);
			
			// Constructing a link registers it in both endpoints' link lists.
			_origin.OutLinks.Add(this);
			_destination.InLinks.Add(this);
		}
		
		public GraphLink(GraphNode origin, GraphNode destination)
		{
			_data = new Hashtable();
			
			_link = null;
			_origin = origin;
			_destination = destination;
			
			// Links without an ILink attach at the node centers.
			_originOffset = new Vector(0, 0);
			_destinationOffset = new Vector(0, 0);
			
			_origin.OutLinks.Add(this);
			_destination.InLinks.Add(this);
		}
		
		public object GetData(int key)
		{
			if (!_data.ContainsKey(key))
			{
				return null;
			}
			return _data[key];
		}
		
		public void SetData(int key, object data)
		{
			_data[key] = data;
		}
		
		public void Reverse()
		{
			// The endpoints are swapped through the properties so the node link lists follow. The
			// offsets are not swapped, so they still refer to the ILink's first and last points.
			// Reversing twice restores both the endpoints and the flag.
			reversed = !reversed;
			
			GraphNode o = Origin;
			Origin = Destination;
			Destination = o;
		}
		
		public ILink Link
		{
			get
			{
				return _link;
			}
		}
		
		public GraphNode Origin
		{
			get
			{
				return _origin;
			}
			set
			{
				// The link leaves the old node's list before joining the new one, so it is listed
				// on exactly one origin.
				_origin.OutLinks.Remove(this);
				_origin = value;
				_origin.OutLinks.Add(this);
			}
		}
		
		public GraphNode Destination
		{
			get
			{
				return _destination;
			}
			set
			{
				_destination.InLinks.Remove(this);
				_destination = value;
				_destination.InLinks.Add(this);
			}
		}
		
		public Vector OriginOffset
		{
			get
			{
				return _originOffset;
			}
		}
		
		public Vector DestinationOffset
		{
			get
			{
				return _destinationOffset;
			}
		}
		
		public bool IsReversed
		{
			get
			{
				return reversed;
			}
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Represents a graph</summary>
	[Access(AccessType.Internal)]
	internal class Graph
	{
		// maps nodes To graph nodes
		private Dictionary<INode, GraphNode> nodeMap;
		
		private List<GraphNode> _nodes;
		
		private List<GraphLink> _links;
		
		// user-defined data associated with this graph
		private Hashtable _data;
		
		public Graph(IGraph graph)
		{
			nodeMap = new Dictionary<INode, GraphNode>();
			_data = new Hashtable();
			_nodes = new List<GraphNode>();
			_links = new List<GraphLink>();
			
			// create graph nodes
			foreach (INode n in graph.Nodes)
			{
				GraphNode gn = CreateNode(n);
				// If a node appears twice, the map keeps the later wrapper, but both wrappers are
				// kept in Nodes.
				nodeMap[n] = gn;
				_nodes.Add(gn);
			}
			
			// create graph links
			foreach (ILink l in graph.Links)
			{
				// Both endpoints of every link must be among graph.Nodes; otherwise the GraphLink
				// constructor dereferences a null node.
				_links.Add(CreateLink(l, _nodes));
			}
			
			// assign index To nodes
			for (int i = 0; i < _nodes.Count; i++)
			{
				// Index equals the position in Nodes. It is assigned only after all links exist,
				// so CreateLink cannot rely on it.
				_nodes[i].Index = i;
			}
		}
		
		protected virtual GraphNode CreateNode(INode n)
		{
			return new GraphNode(n);
		}
		
		protected virtual GraphLink CreateLink(ILink l, List<GraphNode> nodes)
		{
			GraphNode orig = null;
			GraphNode dest = null;
			
			foreach (GraphNode n in nodes)
			{
				// The first node whose INode equals the endpoint wins.
				if (n.Node.Equals(l.Origin))
				{
					orig = n;
					break;
				}
			}
			
			foreach (GraphNode n in nodes)
			{
				if (n.Node.Equals(l.Destination))
				{
					dest = n;
					break;
				}
			}
			
			return new GraphLink(l, orig, dest);
		}
		
		internal static double AverageNodeSize(IGraph graph)
		{
			double result = 0;
			if (graph.Nodes.Count == 0)
			{
				return result;
			}
			foreach (INode n in graph.Nodes)
			{
				// Nodes with zero or negative area add nothing but still count in the divisor. For
				// example, 4x9 and 0x10 give (6 + 0) / 2 = 3. An empty graph returns 0.
				double area = n.Bounds.Width * n.Bounds.Height;
				if (area > 0)
				{
					result += System.Math.Sqrt(area);
				}
			}
			return result / graph.Nodes.Count;
		}
		
		/// <summary>Calcs the width And the height that a frame should have To best fit the size of the given IGraph.</summary>
		/// <param name="graph">The graph.</param>
		/// <param name="averageNodeSize">Average size of te graph node.</param>
		/// <param name="widthHeightRatio">The width To height Ratio.</param>
		/// <param name="multiplier">A multiplied by which the frame size should be increased.</param>
		/// <returns>The size of the frame that best fits the the given IGraph.</returns>
		internal static Size CalcAutoFrame(IGraph graph, double averageNodeSize, double widthHeightRatio, double multiplier)
		{
			// The nodes are treated as a square grid with ceil(sqrt(count)) cells per side, which
			// is then stretched to the ratio while keeping its area. For example, 10 nodes of
			// average size 20 with ratio 4 and multiplier 1 give 4 cells, 80, and a 160 x 40
			// frame. A zero ratio makes the height infinite, and a negative one gives NaN.
			double smallerSize = averageNodeSize * System.Math.Ceiling(System.Math.Sqrt(graph.Nodes.Count));
			double frameWidth = smallerSize * System.Math.Sqrt(widthHeightRatio);
			double frameHeight = smallerSize / System.Math.Sqrt(widthHeightRatio);
			
			return new Size(frameWidth * multiplier, frameHeight * multiplier);
		}
		
		/// <summary>Randomly distribute the nodes In the graph. Unless randomize is set, only nodes that lie outside the drawing area are affected by this method.</summary>
		/// <param name="rnd">The random number generator.</param>
		/// <param name="randomize">Whether all nodes should be moved.</param>
		/// <param name="drawingArea">The area in which nodes are placed.</param>
		internal void Randomize(System.Random rnd, bool randomize, Rect drawingArea)
		{
			foreach (GraphNode node in Nodes)
			{
				Rect b = node.Bounds;
				if (randomize || !drawingArea.Contains(b))
				{
					// get values between 0 and 1
					double x = drawingArea.Left + (b.Width / 2) + rnd.NextDouble() * (drawingArea.Width - b.Width);
					double y = drawingArea.Top + (b.Height / 2) + rnd.NextDouble() * (drawingArea.Height - b.Height);
					
					node.Center = new Point(x, y);
				}
			}
		}
		
		public object GetData(int key)
		{
			return _data[key];
		}
		
		public void SetData(int key, object data)
		{
			_data[key] = data;
		}
		
		public List<GraphNode> Nodes
		{
			get
			{
				return _nodes;
			}
		}
		
		public List<GraphLink> Links
		{
			get
			{
				return _links;
			}
		}
		
		internal Dictionary<INode, GraphNode> NodeMap
		{
			get
			{
				return this.nodeMap;
			}
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Represents a node in a tree layout</summary>
	[Access(AccessType.Internal)]
	internal class TreeNode : GraphNode
	{
		// level of node in tree
		private int _level;
		
		// parent node
		private TreeNode _parent;
		
		// children nodes
		private List<TreeNode> _children;
		
		// weight of subtree rooted at this node
		private int _weight;
		
		// assistant type
		private AssistantType _assistantType;
		
		// additional information passed to the layout
		private AssistantPosition _assistantPosition;
		
		private object tag;
		
		public TreeNode(TreeNode parent, INode node, bool resetBounds)
			: base(node)
		{
			// position node In a corner Of the frame
			Rect b = this.Bounds;
			if (resetBounds)
			{
				// Resetting moves the top-left corner to (0,0) and keeps the size.
				b.Offset(-b.Left, -b.Top);
			}
			this.Bounds = b;
			
			// compute level based on parent node
			_parent = parent;
			if (_parent == null)
			{
				_level = 0;
			}
			else
			{
				// The level is fixed at construction. SetLevel changes only this node, not its
				// children.
				_level = _parent.Level + 1;
			}
			
			// create children container
			_children = new List<TreeNode>();
			
			_assistantType = AssistantType.None;
			
			if (node.Traits.Contains(TreeLayoutTraits.Assistant))
			{
				object val = node.Traits[TreeLayoutTraits.Assistant];
				// A bool, an int or an AssistantType is accepted; any other value leaves the type
				// as None.
				if (val is System.Boolean)
				{
					_assistantType = ((bool)val) ? AssistantType.Normal : AssistantType.None;
				}
				else if (val is int)
				{
					_assistantType = (AssistantType)val;
				}
				else if (val is AssistantType)
				{
					_assistantType = (AssistantType)val;
				}
			}
			
			_assistantPosition = AssistantPosition.Unspecified;
		}
		
		public void SetLevel(int level)
		{
			_level = level;
		}
		
		public int Level
		{
			get
			{
				return _level;
			}
		}
		
		public TreeNode Parent
		{
			get
			{
				return _parent;
			}
		}
		
		public List<TreeNode> Children
		{
			get
			{
				return _children;
			}
		}
		
		public override List<GraphLink> InLinks
		{
			get
			{
				// Tree nodes keep no link lists; callers get null, not an empty list.
				return null;
			}
		}
		
		public override List<GraphLink> OutLinks
		{
			get
			{
				return null;
			}
		}
		
		public override int LinkCount
		{
			get
			{
				return 0;
			}
		}
		
		public override Point Center
		{
			get
			{
				return new Point(this.Bounds.Left + this.Bounds.Width / 2, this.Bounds.Top + this.Bounds.Height / 2);
			}
			// Moving the center shifts Bounds and keeps its size.
			set
			{
				Point tmp = this.Center;
				Rect b = this.Bounds;
				b.Offset(value.X - tmp.X, value.Y - tmp.Y);
				this.Bounds = b;
			}
		}
		
		public int Weight
		{
			get
			{
				return _weight;
			}
			set
			{
				_weight = value;
			}
		}
		
		public AssistantType AssistantType
		{
			get
			{
				return _assistantType;
			}
		}
		
		public AssistantPosition AssistantPosition
		{
			get
			{
				return _assistantPosition;
			}
			set
			{
				_assistantPosition = value;
			}
		}
		
		public bool HasAssistants
		{
			get
			{
				if (_children.Count == 0)
				{
					return false;
				}
				
				// Only the first child is checked, so the result is correct only while assistant
				// children are kept at the front of Children.
				return _children[0].AssistantType != AssistantType.None;
			}
		}
		
		public object Tag
		{
			get
			{
				return tag;
			}
			set
			{
				tag = value;
			}
		}
	}
}

namespace IxvoTran.Layout
{
	/// <summary>Compares tree nodes by their weights</summary>
	[Access(AccessType.Internal)]
	internal class WeightComparer : IComparer<TreeNode>
	{
		private TreeLayoutBalance _balance;
		
		public WeightComparer(TreeLayoutBalance balance)
		{
			_balance = balance;
		}
		
		public int Compare(TreeNode x, TreeNode y)
		{
			// LeftHeavy sorts by descending weight (3, 7, 5 becomes 7, 5, 3). RightHeavy, Reversed
			// and Custom sort ascending. Any other balance compares everything as equal.
			if (_balance == TreeLayoutBalance.LeftHeavy)
			{
				return (-Comparer<int>.Default.Compare(x.Weight, y.Weight));
			}
			else if (_balance == TreeLayoutBalance.RightHeavy || _balance == TreeLayoutBalance.Reversed || _balance == TreeLayoutBalance.Custom)
			{
				return Comparer<int>.Default.Compare(x.Weight, y.Weight);
			}
			
			return 0;
		}
	}
}

namespace IxvoTran.Layout
{
	internal static class Constants
	{
		public static double E
		{
			get
			{
				return (0.01);
			}
		}
	}
}

namespace IxvoTran.Layout
{
	internal class LineOperations
	{
		static public double AngleFactor(GraphLink link)
		{
			// The coordinates are rounded to two decimals so nearly equal values count as equal. A
			// horizontal line and a vertical line both return 0, so 0 does not tell them apart.
			// For example, (0,0) to (2,4) gives 2.
			double aa = System.Math.Round(link.Origin.Center.X, 2);
			double bb = System.Math.Round(link.Destination.Center.X, 2);
			double cc = System.Math.Round(link.Origin.Center.Y, 2);
			double dd = System.Math.Round(link.Destination.Center.Y, 2);
			if ((cc == dd) || (aa == bb))
			{
				return 0;
			}
			else
			{
				return ((cc - dd) / (aa - bb));
			}
		}
		
		static public double AngleFactor(Point pStrt, Point pEnd)
		{
			double aa = System.Math.Round((double)pStrt.X, 2);
			double bb = System.Math.Round((double)pEnd.X, 2);
			double cc = System.Math.Round((double)pStrt.Y, 2);
			double dd = System.Math.Round((double)pEnd.Y, 2);
			if ((cc == dd) || (aa == bb))
			{
				return 0;
			}
			else
			{
				return ((cc - dd) / (aa - bb));
			}
		}
		
		static public double AngleFactor(ArrayList pts)
		{
			// Only the first two entries are used. The list needs at least two Points, and the
			// first is taken as the start.
			Point p2 = (Point)pts[0];
			Point p1 = (Point)pts[1];
			return AngleFactor(p2, p1);
		}
	}
}
