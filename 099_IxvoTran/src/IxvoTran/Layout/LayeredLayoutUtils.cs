/*
 * Provides the working structures that layout code uses: per-node data and collected statistics
 * for a layered layout, typed list wrappers, a mutable copy of a diagram graph, and a rooted tree
 * built from it. Graph wraps each INode in a GraphNode, then each ILink in a GraphLink that
 * registers itself in its endpoints' link lists, and finally numbers the nodes through State.
 * GraphNode keeps its Bounds and Center consistent, so moving either moves the other.
 * Tree.CreateTree walks links outward from a root to build TreeNodes, can optionally place
 * assistant nodes and regroup levels, then sorts children by weight and buckets nodes per level
 * using MethodCallVisitor.
 */
using IxvoTran.Drawing;
using System;
using System.Collections.Generic;
using Windows.Foundation;
using Hashtable = System.Collections.Hashtable;

namespace IxvoTran.Layout
{
	#region internal class LayeredLayoutNodeData

	/// <summary>
	/// Per-node working values for the layered layout, kept in GraphNode.Data;
	/// LayeredLayoutStatistics.AddNodeData reads nodeIndex and position from it and skips delta
	/// nodes.
	/// </summary>
	internal class LayeredLayoutNodeData
	{
		// used only for debugging
		static private long counter = 0;

		// index within layer
		internal int nodeIndex;
		// index within layer representation inside graph layering
		internal int nodeTemporaryIndex;
		// absolute position of node
		internal double position;
		// the x1 position of the sequence element potentialy with the widest right side
		internal double rightmosSequenceStart;
		// the size of the the sequence element potentialy with the widest right side
		internal double rightmostSequenceSize;
		// required width of the subsequence
		internal double sequenceWidth;
		// position of node inside layer's queue
		internal int queuePosition;
		// position of node inside layer
		internal int sequencePosition;
		// x distance of delta node from the parent
		internal double xDistance;
		// is node a delta node
		internal bool isDeltaNode;
		// used only for debugging
		internal long uniqueID;

		/// <summary>
		/// The counter is static and shared by all instances, so IDs grow in creation order across
		/// every layout run in the process.
		/// </summary>
		public LayeredLayoutNodeData()
		{
			// for debugging purposes
			uniqueID = counter++;
		}
	}

        #endregion

        #region internal class LayeredLayoutStatistics
        /// <summary>
        /// Contains statistics on the <see cref="LayeredLayout"/> class.
        /// </summary>
        [Access(AccessType.Internal)]
	internal class LayeredLayoutStatistics
	{
		/// <summary>
		/// Filled by AddNodeData and AddLinkData; adding the same node or link again overwrites its
		/// earlier entry.
		/// </summary>
		private Dictionary<INode, int> nodeLayerMap;
		private Dictionary<INode, double> nodePositionMap;
		private Dictionary<ILink, int> linkBendsMap;
		/// <summary>
		/// Stays 0 unless set through the internal setter of EdgeCrossings.
		/// </summary>
		private int edgeCrossings;

		internal LayeredLayoutStatistics()
		{
			nodeLayerMap = new Dictionary<INode, int>();
			nodePositionMap = new Dictionary<INode, double>();
			linkBendsMap = new Dictionary<ILink, int>();
		}

		/// <summary>
		/// Records a node only if it carries LayeredLayoutNodeData, is not a delta node, and wraps
		/// a diagram node (a GraphNode built from a bare Rect has a null Node). The value stored in
		/// NodeLayerMap is the data's nodeIndex field.
		/// </summary>
		internal void AddNodeData(GraphNode node)
		{
			LayeredLayoutNodeData data = (node.Data as LayeredLayoutNodeData);
			if (data == null) return;

			// treat delta nodes as links
			if (data.isDeltaNode) return;

			if (node.Node == null) return;

			nodeLayerMap[node.Node] = data.nodeIndex;
			nodePositionMap[node.Node] = data.position;
		}

		/// <summary>
		/// Uses the value stored under key 1 in the link's data table only when it is a boxed int,
		/// and records it plus one; for example a stored 2 becomes a bend count of 3. Links with no
		/// diagram link are skipped.
		/// </summary>
		internal void AddLinkData(GraphLink link)
		{
			object value = link.GetData(1);

			if (!(value is int)) return;
			if (link.Link == null) return;

			linkBendsMap[link.Link] = (int)value + 1;
		}

		/// <summary>
		/// Gets a Dictionary that maps nodes to node layers.
		/// The nodes are the nodes on the diagram onto which layout was performed.
		/// The layers are zero-based.
		/// </summary>
		public Dictionary<INode, int> NodeLayerMap
		{
			get { return nodeLayerMap; }
		}

		/// <summary>
		/// Gets a Dictionary that maps nodes to node coordinates.
		/// The nodes are the nodes on the diagram onto which layout was performed.
		/// </summary>
		public Dictionary<INode, double> NodePositionMap
		{
			get { return nodePositionMap; }
		}

		/// <summary>
		/// Gets a Dictionary that maps links to bend counts.
		/// The links are the links on the diagram onto which layout was performed.
		/// </summary>
		public Dictionary<ILink, int> LinkBendsMap
		{
			get { return linkBendsMap; }
		}

		public int EdgeCrossings
		{
			get { return edgeCrossings; }
			internal set { edgeCrossings = value; }
		}

	}
        #endregion

        #region internal class ElementCollection

        [Access(AccessType.Internal)]
	internal class ElementCollection : List<IElement>
	{
		public ElementCollection() : base() { }

		public ElementCollection(IEnumerable<IElement> collection)
			: base(collection)
		{ }

		public ElementCollection(int capacity)
			: base(capacity)
		{ }

		// For convenience
		public ElementCollection CreateCopy()
		{
			// Returns a new list holding the same element references; the elements themselves are
			// not copied.
			return new ElementCollection(this);
		}
	}

        #endregion

        #region internal class NodeCollection

        [Access(AccessType.Internal)]
	internal class NodeCollection : List<INode>
	{
		public NodeCollection() : base() { }

		public NodeCollection(IEnumerable<INode> collection)
			: base(collection)
		{ }

		public NodeCollection(int capacity)
			: base(capacity)
		{ }

		// For convenience
		public NodeCollection CreateCopy()
		{
			// Copies the list only, not the nodes it refers to.
			return new NodeCollection(this);
		}
	}

        #endregion

        #region internal class LinkCollection

        [Access(AccessType.Internal)]
        internal class LinkCollection : List<ILink>
	{
		public LinkCollection() : base() { }

		public LinkCollection(IEnumerable<ILink> collection)
			: base(collection)
		{ }

		public LinkCollection(int capacity)
			: base(capacity)
		{ }

		// For convenience
		public LinkCollection CreateCopy()
		{
			// Copies the list only, not the links it refers to.
			return new LinkCollection(this);
		}
	}

        #endregion

        #region internal class GraphNode

        [Access(AccessType.Internal | AccessType.DtInternal)]
	internal class GraphNode
	{
		/// <summary>
		/// Null when the node was built from a Rect instead of an INode.
		/// </summary>
		private INode node;
		// Equals node.Bounds when accessed, however, its
		// position will be changed by layout algorithms
		private Rect bounds;
		// Equals bounds.X + bounds.Width/2 and
		// bounds.Y + bounds.Height/2 when accessed,
		// however its value will be used by layout
		// algorithms.
		private Point center;
		// Angle associated with the node
		private double angle;
		// Links where the node is the start node
		private List<GraphLink> outLinks;
		// Links where the node is the destination node
		private List<GraphLink> inLinks;
		// Optional storage for layout algorithm specific data
		private Hashtable data;
		// Optional storage for layout algorithm state
		private int state;
		// Optional storage for algorithm-specific data
		internal object Data;

		/// <summary>
		/// Takes a copy of node.Bounds (Rect is a struct) and derives the center from it, so later
		/// layout moves do not touch the diagram node.
		/// </summary>
		public GraphNode(INode node)
		{
			data = new Hashtable();
			outLinks = new List<GraphLink>();
			inLinks = new List<GraphLink>();

			this.node = node;
			bounds = node.Bounds;
			center = new Point(bounds.X + bounds.Width / 2,
				bounds.Y + bounds.Height / 2);
			angle = 0;
		}

		/// <summary>
		/// Builds a node with no diagram node, so Node returns null and anything reading Node must
		/// allow for that.
		/// </summary>
		public GraphNode(Rect bounds)
		{
			data = new Hashtable();
			outLinks = new List<GraphLink>();
			inLinks = new List<GraphLink>();

			node = null;
			this.bounds = bounds;
			center = new Point(bounds.X + bounds.Width / 2,
				bounds.Y + bounds.Height / 2);
		}

		/// <summary>
		/// Returns null for a key that was never set; keys are boxed ints in the table.
		/// </summary>
		public object GetUserData(int key)
		{
			if (!data.ContainsKey(key)) return null;
			return data[key];
		}

		public void SetUserData(int key, object value)
		{
			data[key] = value;
		}

		public INode Node
		{
			get { return node; }
		}

		#region Graph structure

		public virtual List<GraphLink> OutLinks
		{
			get { return outLinks; }
		}

		public virtual List<GraphLink> InLinks
		{
			get { return inLinks; }
		}

		public virtual int Degree
		{
			// Counts both link lists, so a link whose start and end are this same node is counted
			// twice.
			get { return outLinks.Count + inLinks.Count; }
		}

		#endregion

		#region Attributes

		public virtual Point Center
		{
			get { return center; }
			// Shifts the bounds by the change in center and keeps their size; for example, moving
			// the center from (10,10) to (15,20) offsets the bounds by (5,10).
			set
			{
				bounds = Interop.OffsetRect(bounds,
					value.X - center.X, value.Y - center.Y);
				center = value;
			}
		}

		public double Angle
		{
			get { return angle; }
			set { angle = value; }
		}

		public Rect Bounds
		{
			get { return bounds; }
			// Recomputes the center from the new bounds; bounds at (0,0) with size 20×10 give a
			// center of (10,5).
			set
			{
				bounds = value;
				center.X = bounds.X + bounds.Width / 2;
				center.Y = bounds.Y + bounds.Height / 2;
			}
		}

		/// <summary>
		/// Graph's constructor sets this to the node's index in Graph.Nodes; layout code may
		/// overwrite it afterwards.
		/// </summary>
		public int State
		{
			get { return state; }
			set { state = value; }
		}

		#endregion
	}

        #endregion

        #region internal class GraphLink
        [Access(AccessType.Internal | AccessType.DtInternal)]
	internal class GraphLink
	{
		private ILink link;
		private GraphNode start;
		private GraphNode end;
		/// <summary>
		/// Offsets of the link's first and last waypoints from the start and end node centers,
		/// measured once when the link is constructed.
		/// </summary>
		private Point b1;
		private Point b2;
		// Optional storage for layout algorithm specific data
		private Hashtable data;
		// Optional storage for algorithm-specific data
		internal object Data;
		private bool reversed;

		/// <summary>
		/// Reads the node centers at construction time, so B1 and B2 reflect where the nodes were
		/// before any layout moves. The link adds itself to start.InLinks and end.OutLinks, and the
		/// Start and End setters keep that same pairing.
		/// </summary>
		public GraphLink(ILink link, GraphNode start, GraphNode end)
		{
			data = new Hashtable();

			this.link = link;
			this.start = start;
			this.end = end;

			List<Point> waypoints = link.Points;

			Point startPoint = waypoints.getFirst();
			Point startCenter = start.Center;
			this.b1 = new Point(startPoint.X - startCenter.X,
				startPoint.Y - startCenter.Y);

			Point endPoint = waypoints.getLast();
			Point endCenter = end.Center;
			this.b2 = new Point(endPoint.X - endCenter.X,
				endPoint.Y - endCenter.Y);

			start.InLinks.Add(this);
			end.OutLinks.Add(this);
		}

		/// <summary>
		/// Creates a link with no diagram link; both endpoint offsets are zero.
		/// </summary>
		public GraphLink(GraphNode start, GraphNode end)
		{
			data = new Hashtable();

			this.link = null;
			this.start = start;
			this.end = end;

			this.b1 = new Point(0, 0);
			this.b2 = new Point(0, 0);

			start.InLinks.Add(this);
			end.OutLinks.Add(this);
		}

		public object GetData(int key)
		{
			if (!data.ContainsKey(key)) return null;
			return data[key];
		}

		public void SetData(int key, object value)
		{
			data[key] = value;
		}

		/// <summary>
		/// Flips the reversed flag and swaps the endpoints through the setters, so both nodes' link
		/// lists are updated; reversing twice restores the original state.
		/// </summary>
		public void Reverse()
		{
			reversed = !reversed;

			GraphNode temp = Start;
			Start = End;
			End = temp;
		}

		public ILink Link
		{
			get { return link; }
		}

		public GraphNode Start
		{
			get { return start; }
			// Moves this link from the old start's InLinks to the new start's InLinks; the
			// assertion checks, in debug builds only, that the link was registered there.
			set
			{
				bool removed = start.InLinks.Remove(this);
				System.Diagnostics.Debug.Assert(removed);

				start = value;
				start.InLinks.Add(this);
			}
		}

		public GraphNode End
		{
			get { return end; }
			// Moves this link from the old end's OutLinks to the new end's OutLinks, mirroring the
			// Start setter.
			set
			{
				bool removed = end.OutLinks.Remove(this);
				System.Diagnostics.Debug.Assert(removed);

				end = value;
				end.OutLinks.Add(this);
			}
		}

		public Point B1
		{
			get { return b1; }
		}

		public Point B2
		{
			get { return b2; }
		}

		public bool IsReversed
		{
			get { return reversed; }
		}
	}

	#endregion

        #region internal class Graph

        /// <summary>
        /// Layout-side copy of an IGraph: nodes and links are wrapped once, and NodeMap looks up
        /// the GraphNode for a diagram node.
        /// </summary>
        [Access(AccessType.Internal | AccessType.DtInternal)]
	internal class Graph
	{
		private List<GraphNode> nodes;
		private List<GraphLink> links;
		private Dictionary<INode, GraphNode> nodeMap;
		private Hashtable data;

		/// <summary>
		/// Nodes are created first because CreateLink resolves endpoints against the node list;
		/// State numbering runs last so it matches the final order of Nodes.
		/// </summary>
		public Graph(IGraph graph)
		{
			nodeMap = new Dictionary<INode, GraphNode>();
			data = new Hashtable();

			nodes = new List<GraphNode>();
			foreach (INode node in graph.Nodes)
			{
				GraphNode gn = CreateNode(node);
				nodeMap[node] = gn;
				nodes.Add(gn);
			}

			links = new List<GraphLink>();
			foreach (ILink link in graph.Links)
				links.Add(CreateLink(link, nodes));

			for (int i = 0; i < nodes.Count; ++i)
				nodes[i].State = i;
		}

		protected virtual GraphNode CreateNode(INode node)
		{
			return new GraphNode(node);
		}

		/// <summary>
		/// Finds the endpoints by scanning the node list in order and taking the first GraphNode
		/// whose INode equals the link's Origin or Destination, which costs one pass over the nodes
		/// for each endpoint.
		/// </summary>
		protected virtual GraphLink CreateLink(ILink link, List<GraphNode> nodes)
		{
			GraphNode start = null, end = null;

			foreach (GraphNode n in nodes)
				if (n.Node.Equals(link.Origin))
				{
					start = n;
					break;
				}

			foreach (GraphNode m in nodes)
				if (m.Node.Equals(link.Destination))
				{
					end = m;
					break;
				}

			return new GraphLink(link, start, end);
		}

		#region Utilities

		/// <summary>
		/// Averages the square root of each node's area. Nodes with zero, negative or NaN area add
		/// nothing but still count in the divisor: nodes of 4×9 (sqrt 36 = 6) and 0×5 average to
		/// (6+0)/2 = 3. An empty graph gives 0.
		/// </summary>
		internal static double GetAverageNodeSize(IGraph graph)
		{
			double averageSize = 0;

			if (graph.Nodes.Count == 0)
				return averageSize;

			foreach (INode node in graph.Nodes)
			{
				double area = node.Bounds.Width * node.Bounds.Height;
				if (!(area > 0)) continue;

				averageSize += System.Math.Sqrt(area);
			}
			averageSize /= graph.Nodes.Count;

			return averageSize;
		}

		/// <summary>
		/// Lays the nodes out on a square grid, ceil(sqrt(n)) cells per side, then stretches it to
		/// the given width/height ratio while keeping the area. For example, an average of 10 with
		/// 5 nodes gives 10×3 = 30; a ratio of 4 gives 60×15, and a resizeFactor of 2 gives 120×30.
		/// </summary>
		internal static Size GetDrawingArea(IGraph graph,
			double averageSize, double avgAreaRatio, double resizeFactor)
		{
			double length = averageSize *
				System.Math.Ceiling(System.Math.Sqrt(graph.Nodes.Count));

			double xSide = length * System.Math.Sqrt(avgAreaRatio);
			double ySide = length / System.Math.Sqrt(avgAreaRatio);

			return new Size(xSide * resizeFactor, ySide * resizeFactor);
		}

		/// <summary>
		/// When intersections is false, a node whose bounds already overlap the region keeps its
		/// position. Every other node gets a random center placed so that it fits inside the region
		/// when the region is larger than the node: for a region from 0 to 100 and a node 20 wide,
		/// the center x falls between 10 and 90.
		/// </summary>
		internal void RandomizeNodePositions(Random random,
			bool intersections, Rect region)
		{
			foreach (GraphNode gn in nodes)
			{
				Rect bounds = gn.Bounds;

				if (!intersections && Interop.RectsIntersect(region, bounds))
					continue;

				double left;
				left = region.Left + bounds.Width / 2 +
					random.NextDouble() * (region.Width - bounds.Width);

				double top;
				top = region.Top + bounds.Height / 2 +
					random.NextDouble() * (region.Height - bounds.Height);

				gn.Center = new Point(left, top);
			}
		}

		#endregion

		#region Attributes

		public List<GraphNode> Nodes
		{
			get { return nodes; }
		}

		public List<GraphLink> Links
		{
			get { return links; }
		}

		internal Dictionary<INode, GraphNode> NodeMap
		{
			get { return nodeMap; }
		}

		#endregion

		#region User-defined data

		/// <summary>
		/// The Hashtable indexer returns null for a missing key.
		/// </summary>
		public object GetUserData(int key)
		{
			return data[key];
		}

		public void SetUserData(int key, object value)
		{
			data[key] = value;
		}

		#endregion
	}

        #endregion

        #region internal class MethodCallVisitor

        /// <summary>
        /// Adapts one or two delegates to ITreeNodeVisitor; either delegate may be null, and that
        /// kind of visit then does nothing. The key/value table lets the delegates carry state
        /// across calls, as AssignLevels does.
        /// </summary>
        [Access(AccessType.Internal | AccessType.DtInternal)]
        internal class MethodCallVisitor : ITreeNodeVisitor
	{
		private VisitOperation nodeFunc;
		private VisitLinkOperation linkFunc;
		private Hashtable data;

		public MethodCallVisitor(VisitOperation nodeFunc)
			: this(nodeFunc, null)
		{ }

		public MethodCallVisitor(VisitOperation nodeFunc,
			VisitLinkOperation linkFunc)
		{
			this.nodeFunc = nodeFunc;
			this.linkFunc = linkFunc;
			data = new Hashtable();
		}

		public virtual void Visit(TreeNode node)
		{
			if (nodeFunc != null)
				nodeFunc(node, this);
		}

		public virtual void Visit(ILink link)
		{
			if (linkFunc != null)
				linkFunc(link, this);
		}

		/// <summary>
		/// Returns null for a missing key, so callers that unbox the result must set the key before
		/// iterating.
		/// </summary>
		public object GetValue(object key)
		{
			return data[key];
		}

		public void SetValue(object key, object value)
		{
			data[key] = value;
		}
	}

        #endregion

        #region internal class TreeNode

        /// <summary>
        /// Tree form of a node: structure lives in Parent and Children, and the inherited link
        /// lists are hidden.
        /// </summary>
        [Access(AccessType.Internal | AccessType.DtInternal)]
        internal class TreeNode : GraphNode
	{
		// Depth of node in tree
		private int level;
		// Parent of node
		private TreeNode parent;
		// Node's children
		private List<TreeNode> children;
		// Weight comparison value
		private int weight;
		// Branch layout type
		private AssistantType assistantType;
		// Branch layout - left / right / etc alignment
		private AssistantPosition assistantPosition;
		// Optional storage for algorithm-specific data
		private object Data;

		/// <summary>
		/// The level is the parent's level plus one, with 0 for the root. The Assistant trait is
		/// read as: bool true gives Normal and false gives None, an int is cast, an AssistantType
		/// is used as is, and any other value leaves None.
		/// </summary>
		public TreeNode(TreeNode parent, INode node, bool useBoundsPosition)
			: base(node)
		{
			// Move node to (0, 0)
			Rect bounds = Bounds;
			// When set, only the top-left corner moves to the origin; the size is kept.
			if (useBoundsPosition)
				bounds = Interop.OffsetRect(bounds, -bounds.Left, -bounds.Top);
			this.Bounds = bounds;

			this.parent = parent;
			if (this.parent == null) level = 0;
			else level = this.parent.Level + 1;

			this.children = new List<TreeNode>();

			// By default, a node uses normal distribution algorithm.
			// With this attribute, a node may specify alternative
			// policy, such as emphasize depth or breadth.
			assistantType = AssistantType.None;
			if (node.Data.ContainsKey(TreeLayoutTraits.Assistant))
			{
				object value = node.Data[TreeLayoutTraits.Assistant];

				if (value is bool)
					assistantType = ((bool)value) ?
						AssistantType.Normal : AssistantType.None;
				else if (value is int)
					assistantType = (AssistantType)((int)value);
				else if (value is AssistantType)
					assistantType = (AssistantType)value;
			}
			assistantPosition = default(AssistantPosition);
		}

		public void SetLevel(int level)
		{
			this.level = level;
		}

		public int Level
		{
			get { return level; }
		}

		public TreeNode Parent
		{
			get { return parent; }
		}

		public List<TreeNode> Children
		{
			get { return children; }
		}

		#region Graph structure

		/// <summary>
		/// Returns null, so base-class code that walks OutLinks or InLinks must not be given a
		/// TreeNode.
		/// </summary>
		public override List<GraphLink> OutLinks
		{
			get { return null; }
		}

		public override List<GraphLink> InLinks
		{
			get { return null; }
		}

		public override int Degree
		{
			get { return 0; }
		}

		#endregion

		#region Attributes

		/// <summary>
		/// Computes the center from Bounds on every read; the setter offsets Bounds by the change
		/// in center and keeps its size.
		/// </summary>
		public override Point Center
		{
			get
			{
				Rect b = Bounds;
				return new Point(b.Left + b.Width / 2, b.Top + b.Height / 2);
			}
			set
			{
				Point p = Center;
				Rect b = Bounds;
				b = Interop.OffsetRect(b, value.X - p.X, value.Y - p.Y);
				Bounds = b;
			}
		}

		public int Weight
		{
			get { return weight; }
			set { weight = value; }
		}

		public AssistantType AssisantType
		{
			get { return assistantType; }
		}

		public AssistantPosition AssistantPosition
		{
			get { return assistantPosition; }
			set { assistantPosition = value; }
		}

		/// <summary>
		/// Checks only the first child; BuildTree adds children whose Assistant trait is set before
		/// the other children.
		/// </summary>
		public bool Assistant
		{
			get
			{
				if (children.Count == 0) return false;
				return children[0].AssisantType != AssistantType.None;
			}
		}

		/// <summary>
		/// Reads and writes the private Data field declared in TreeNode, which hides the inherited
		/// GraphNode.Data, so a value set here is not seen through GraphNode.Data.
		/// </summary>
		public object TreeData
		{
			get { return Data; }
			set { Data = value; }
		}

		#endregion
	}

        #endregion

        #region internal class WeightComparer

        [Access(AccessType.Internal | AccessType.DtInternal)]
        internal class WeightComparer : IComparer<TreeNode>
	{
		TreeLayoutBalance balanceType;

		public WeightComparer(TreeLayoutBalance balanceType)
		{
			this.balanceType = balanceType;
		}

		/// <summary>
		/// Relaxed sorts by descending weight; the three balance modes listed sort by ascending
		/// weight; any other mode treats all nodes as equal.
		/// </summary>
		public int Compare(TreeNode x, TreeNode y)
		{
			switch (balanceType)
			{
				case TreeLayoutBalance.Relaxed:
					return -Comparer<int>.Default.Compare(x.Weight, y.Weight);

				case TreeLayoutBalance.BalanceLowLevelsRightTop:
				case TreeLayoutBalance.BalanceLowLevelsLeftDown:
				case TreeLayoutBalance.BalanceBothWeightOrderingTypes:
					return Comparer<int>.Default.Compare(x.Weight, y.Weight);

				default:
					return 0;
			}
		}
	}

        #endregion

        #region internal class Tree

        [Access(AccessType.Internal | AccessType.DtInternal)]
        internal class Tree
	{
		/// <summary>
		/// Keys into MethodCallVisitor's table, used by AssignLevels.
		/// </summary>
		private const int MaxLevelKey = 0;
		private const int LevelsKey = 1;

		public Tree(TreeLayoutBalance balance, Comparison<INode> comparison)
		{
			this.balance = balance;
			this.comparison = comparison;
			root = null;
			levels = null;
			visitedNodes = null;
		}

		#region Attributes

		public TreeNode Root
		{
			get { return root; }
		}

		public List<List<TreeNode>> Levels
		{
			get { return levels; }
		}
		#endregion

		#region Organization

		/// <summary>
		/// Preorder walk. Before descending into each child, it also hands the visitor the first
		/// entry of that child's diagram node's Input list when the list is non-null. The recursion
		/// goes as deep as the tree.
		/// </summary>
		public void Iterate(TreeNode node, ITreeNodeVisitor visitor)
		{
			visitor.Visit(node);

			foreach (TreeNode child in node.Children)
			{
				if (child.Node.Input != null)
					visitor.Visit(child.Node.Input[0]);
				Iterate(child, visitor);
			}
		}

        #endregion

        #region Tree building

        /// <summary>
        /// Builds without assistant grouping, with useBoundsPosition true, so each TreeNode's
        /// bounds are shifted to the origin.
        /// </summary>
        public bool CreateTreeInPlace(INode root)
        {
            return CreateTree(root, false, false, true);
        }

        /// <summary>
        /// The steps must run in this order: GroupBranch overwrites levels with SetLevel, SortTree
        /// reorders children, and AssignLevels then indexes its level lists by the final Level
        /// values. Seeding visitedNodes with the root stops links from adding it back as a child.
        /// </summary>
        public bool CreateTree(INode rootNode, bool groupAssistants, bool primitive, bool useBoundsPosition)
        {
            root = new TreeNode(null, rootNode, useBoundsPosition);
            visitedNodes = new List<INode>();
            visitedNodes.Add(rootNode);

            if (!BuildTree(root, useBoundsPosition)) return false;

            if (groupAssistants)
            {
                ReverseDistribution(root);
                GroupBranch(root, primitive);
            }

            SortTree();
            AssignLevels();

            return true;
        }

        /// <summary>
        /// Linear search through the visited list, so each check costs time proportional to the
        /// number of nodes built so far.
        /// </summary>
        protected bool Visited(INode node)
        {
            return visitedNodes.Contains(node);
        }

        /// <summary>
        /// Left and Right assistants keep their side. A Normal assistant takes the side opposite
        /// the previous sibling's position, starting from Left because lastPosition starts at
        /// Right, so three Normal siblings go Left, Right, Left. A child of type None still passes
        /// its current position on as lastPosition. Each subtree is handled recursively.
        /// </summary>
        private void ReverseDistribution(TreeNode node)
        {
            AssistantPosition lastPosition = AssistantPosition.Right;

            for (int i = 0; i < node.Children.Count; i++)
            {
                TreeNode child = node.Children[i];
                switch (child.AssisantType)
                {
                    case AssistantType.Left:
                        child.AssistantPosition = AssistantPosition.Left;
                        break;

                    case AssistantType.Right:
                        child.AssistantPosition = AssistantPosition.Right;
                        break;

                    case AssistantType.Normal:
                        if (lastPosition == AssistantPosition.Left)
                            child.AssistantPosition = AssistantPosition.Right;
                        else
                            child.AssistantPosition = AssistantPosition.Left;
                        break;
                }
                lastPosition = child.AssistantPosition;

                ReverseDistribution(child);
            }
        }

        // postcondition: all subtree assistants considered in descending order and grouped each ones relative to its parent
        private int GroupBranch(TreeNode node, bool primitive)
        {
            // left and right track the deepest level reached by left and right assistant branches;
            // lastRight tracks the deepest level overall, including normal branches.
            int left = node.Level;
            int right = node.Level;
            int lastRight = node.Level;
            int normalLevel = -1;

            for (int i = 0; i < node.Children.Count; i++)
            {
                TreeNode child = node.Children[i];

                if (child.AssisantType == AssistantType.None)
                {
                    // Computed once, at the first normal child, so all normal children share one
                    // level below the assistant branches placed before it.
                    if (normalLevel == -1)
                        normalLevel = Math.Max(left, right) + 1;
                    child.SetLevel(normalLevel);
                }
                else if (child.AssistantPosition == AssistantPosition.Left)
                {
                    if (primitive) // making primitive grouped tree
                        child.SetLevel(left + 1);
                    else
                        child.SetLevel((left > right ? left : right) + 1);
                }
                else if (child.AssistantPosition == AssistantPosition.Right)
                {
                    if (primitive) // making primitive grouped tree
                        child.SetLevel(right + 1);
                    else
                        child.SetLevel(lastRight + 1);
                }

                // Worked case, non-primitive, node at level 0 with children Left leaf, Right leaf,
                // normal leaf: the left child gets 1 and left becomes 1. The right child gets
                // lastRight+1 = 1, right becomes 1 and lastRight becomes 1. The normal child gets
                // max(1,1)+1 = 2 and lastRight becomes 2. The method returns 2.
                int temp = GroupBranch(child, primitive);

                if (child.AssisantType != AssistantType.None)
                {
                    if (child.AssistantPosition == AssistantPosition.Left)
                    {
                        left = Math.Max(left, temp);
                        continue;
                    }
                    else
                        right = Math.Max(right, temp);

                    lastRight = Math.Max(left, right);
                    continue;
                }

                lastRight = Math.Max(lastRight, temp);
            }

            return Math.Max(lastRight, left);
        }

        /// <summary>
        /// Each link attached to the node adds whichever of its ends is not yet visited; the node
        /// itself is already visited, so in effect each link contributes its other end whatever its
        /// direction. Children are then built depth-first in sorted order.
        /// </summary>
        protected bool BuildTree(TreeNode treeNode, bool useBoundsPosition)
        {
            INode node = treeNode.Node;

            // Consider all sibling nodes - out and in directions
            List<INode> nodes = new List<INode>();
            foreach (ILink link in node.Links)
            {
                INode adjNode = ((ILink)link).Destination;
                if (!Visited(adjNode)) nodes.Add(adjNode);

                adjNode = ((ILink)link).Origin;
                if (Visited(adjNode)) continue;

                nodes.Add(adjNode);
            }

            // Remembers each neighbor's original position so the sort can break ties by it. For
            // neighbors [A normal, B assistant, C normal], the result is [B, A, C].
            Hashtable indices = new Hashtable();
            for(int i = 0; i < nodes.Count; i++)
                indices[nodes[i]] = i;

            nodes.Sort(
                delegate(INode a, INode b)
                {
                    // Zero means no assistant type; a bool true is cast to type value 1 here.
                    AssistantType atypeA = 0, atypeB = 0;

                    if (a.Data.ContainsKey(TreeLayoutTraits.Assistant))
                    {
                        object value = a.Data[TreeLayoutTraits.Assistant];

                        if (value is bool)
                            atypeA = (AssistantType)(((bool)value) ? 1 : 0);
                        else if (value is int)
                            atypeA = (AssistantType)((int)value);
                        else if (value is AssistantType)
                            atypeA = (AssistantType)value;
                    }

                    if (b.Data.ContainsKey(TreeLayoutTraits.Assistant))
                    {
                        object value = b.Data[TreeLayoutTraits.Assistant];

                        if (value is bool)
                            atypeB = (AssistantType)(((bool)value) ? 1 : 0);
                        else if (value is int)
                            atypeB = (AssistantType)((int)value);
                        else if (value is AssistantType)
                            atypeB = (AssistantType)value;
                    }

                    if (atypeA != 0 && atypeB == 0)
                        return -1;
                    else if (atypeA != 0 && atypeB != 0)
                        return Comparer<int>.Default.Compare((int)indices[a], (int)indices[b]);
                    else if (atypeA == 0 && atypeB != 0)
                        return 1;
                    else
                        return Comparer<int>.Default.Compare((int)indices[a], (int)indices[b]);
                });

            foreach (INode child in nodes)
            {
                TreeNode newTreeNode = new TreeNode(
                    treeNode, child, useBoundsPosition);
                treeNode.Children.Add(newTreeNode);

                // A child is marked visited just before its own subtree is built, so deeper calls
                // do not add it again.
                visitedNodes.Add(child);
                BuildTree(newTreeNode, useBoundsPosition);
            }
            return true;
        }

        /// <summary>
        /// The first pass finds the highest level; the second appends every node to the list for
        /// its level in preorder, so each level list runs in traversal order. A level that no node
        /// reaches stays an empty list.
        /// </summary>
        protected void AssignLevels()
        {
            int maxLevel;

            MethodCallVisitor v = new MethodCallVisitor(
                delegate(TreeNode node, MethodCallVisitor visitor)
                {
                    visitor.SetValue(MaxLevelKey, Math.Max(node.Level, (int)visitor.GetValue(MaxLevelKey)));
                });

            // Must be set before Iterate, because the delegate unboxes this value on every visit.
            v.SetValue(MaxLevelKey, 0);
            Iterate(root, v);
            maxLevel = (int)v.GetValue(MaxLevelKey) + 1;

            levels = new List<List<TreeNode>>();
            for (int i = 0; i < maxLevel; i++)
                levels.Add(new List<TreeNode>());

            v = new MethodCallVisitor(
                delegate(TreeNode node, MethodCallVisitor visitor)
                {
                    ((List<List<TreeNode>>)visitor.GetValue(LevelsKey))[node.Level].Add(node);
                });
            v.SetValue(LevelsKey, levels);

            Iterate(root, v);
        }

        private void SortTree()
        {
            // Natural keeps the order BuildTree produced.
            if (balance == TreeLayoutBalance.Natural)
                return;

            switch (balance)
            {
                case TreeLayoutBalance.BalanceLowLevelsRightTop:
                    AssignWeights(root);
                    break;

                case TreeLayoutBalance.Relaxed:
                case TreeLayoutBalance.BalanceLowLevelsLeftDown:
                    AssignSubtreeWeights(root);
                    break;

                // Every mode not listed above, including BalanceBothWeightOrderingTypes, ends up
                // here, and weights come from the caller's comparison only when one was given.
                default: // custom compare function
                    {
                        if (comparison == null)
                            return;
                        AssignCustomSortWeights(root);
                        break;
                    }
            }

            // Each node's children are sorted with a WeightComparer for the same balance mode, so
            // whether weights are read in ascending or descending order depends on that mode.
            Iterate(root,
                new MethodCallVisitor(
                    delegate(TreeNode node, MethodCallVisitor visitor)
                    {
                        node.Children.Sort(new WeightComparer(balance));
                    }));
        }

        /// <summary>
        /// The first of n children gets weight n and the last gets 1; for three children that is 3,
        /// 2, 1. Sorting by ascending weight then reverses the original sibling order.
        /// </summary>
        private void AssignWeights(TreeNode node)
        {
            for (int i = 0; i < node.Children.Count; i++)
            {
                TreeNode nextNode = node.Children[i];
                nextNode.Weight = node.Children.Count - i;
                AssignWeights(nextNode);
            }
        }

        /// <summary>
        /// Sorts a copy, so Children keeps its order here. Each child's weight is its rank plus one
        /// under the comparison, and the later ascending sort puts the children in comparison
        /// order.
        /// </summary>
        private void AssignCustomSortWeights(TreeNode node)
        {
            List<TreeNode> children = new List<TreeNode>(node.Children);

            children.Sort(new TreeNodeComparer(comparison));

            for (int i = 0; i < children.Count; ++i)
            {
                TreeNode child = children[i];
                child.Weight = i + 1;
                AssignCustomSortWeights(child);
            }
        }

        /// <summary>
        /// A node's weight is 1 plus the sum of its children's weights, which is the number of
        /// nodes in its subtree; a node with two leaf children gets 3. A nonzero weight counts as
        /// already computed and is left alone.
        /// </summary>
        private void AssignSubtreeWeights(TreeNode node)
        {
            if (node.Weight != 0)
                return;

            int weight = 1;
            foreach (TreeNode child in node.Children)
            {
                AssignSubtreeWeights(child);
                weight += child.Weight;
            }
            node.Weight = weight;
        }

	private class TreeNodeComparer : Comparer<TreeNode>
	{
		private Comparison<INode> compare;

		public TreeNodeComparer(Comparison<INode> compare)
		{
			this.compare = compare;
		}

		/// <summary>
		/// Compares TreeNodes by passing their diagram nodes to the caller's comparison.
		/// </summary>
		public override int Compare(TreeNode x, TreeNode y)
		{
			return compare(x.Node, y.Node);
		}
	}

        #endregion

        /// <summary>
        /// root and levels stay null until CreateTree runs; visitedNodes grows during BuildTree and
        /// holds every node already placed in the tree.
        /// </summary>
        private TreeNode root;
		private TreeLayoutBalance balance;
		private Comparison<INode> comparison;
		private List<List<TreeNode>> levels;
		private List<INode> visitedNodes;
    }

        #endregion

}
