/*
 * Lays out a directed graph as a flowchart by building a tree of blocks (single nodes, sequences
 * and branchings) and then placing each node and link from that tree. Arrange works on a Graph
 * wrapper of the input. It picks one start node, runs a depth-first search whose post-order
 * numbers split links into down links and back (loop) links, and composes the block tree with
 * ComposeBlocks. The tree is then measured bottom-up for breadth across the flow axis and arranged
 * top-down along it. Finally the resulting bounds and link points are copied back to the wrapped
 * items. The per-call dictionaries, counters and the branching stack live on the layout and are
 * reached by every block through its flowchartLayout reference, so blocks are only meaningful
 * during one Arrange call.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using System.Windows;
using IxvoTran.Diagramming.Lanes;

namespace IxvoTran.Layout
{
	/// <summary>
	/// Holds information used by the flowchart layout algorithms.
	/// </summary>
	[Access(AccessType.Public)]
	internal class FlowchartLayoutInfo
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FlowchartLayoutInfo"/> class.
		/// </summary>
		public FlowchartLayoutInfo()
		{
		}

		/// <summary>
		/// Gets or sets layout orientation.
		/// </summary>
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets additional space between blocks.
		/// </summary>
		public double BranchPadding
		{
			get { return branchPadding; }
			set { branchPadding = value; }
		}

		/// <summary>
		/// Gets or sets the amount of space that a link occupies.
		/// </summary>
		public double LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		/// <summary>
		/// Gets or sets minimal distance between nodes.
		/// </summary>
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Defaults used until a caller sets the properties; NodeDistance becomes the offset a
		/// sequence adds between consecutive blocks along the flow axis.
		/// </summary>
		private Orientation orientation = Orientation.Vertical;
		private double branchPadding = 45;
		private double linkPadding = 15;
		private double nodeDistance = 75;
	}

	/// <summary>
	/// Flowchart layout - places nodes in a linear flow.
	/// Algorithm source: http://www.aisee.com/graphbox/flow.htm.
	/// </summary>
	[Access(AccessType.Public)]
	internal class FlowchartLayout
	{
		/// <summary>
		/// Initializes a new instance of <see cref="FlowchartLayout"/> class.
		/// </summary>
		public FlowchartLayout()
		{
		}

		/// <summary>
		/// Arranges a graph using the specified layout parameters.
		/// </summary>
		/// <param name="graph">The <see cref="IGraph" /> instance to arrange.</param>
		/// <param name="info">The <see cref="FlowchartLayoutInfo" /> instance containing layout parameters.</param>
		/// <returns>True, if the layout was successful</returns>
		/// <remarks>Algorithm source: http://www.aisee.com/graphbox/jmt.htm.</remarks>
		public bool Arrange(IGraph graph, FlowchartLayoutInfo info)
		{
			// An empty graph is rejected before any state is reset, so nothing is moved.
			diagram = new Graph(graph);
			if (diagram.Nodes.Count == 0)
				return false;
			// Every per-call structure is recreated here, so one layout instance can be reused for
			// several graphs.
			this.layoutInfo = info;
			nodeOrder = new Dictionary<GraphNode, int>();
			branchings = new Stack<FlowchartBranching>();
			progressCounter = 0;
			flowchartNodes = new Dictionary<GraphNode, FlowchartNode>();
			List<GraphNode> startNodes = GetStartNodes();
			GraphNode startNode = null;
			GraphNode fakeStartNode = null;
			List<GraphLink> tempLinks = new List<GraphLink>();
			// A start node is a node with no incoming links at all. With none, for example when
			// every node lies on a cycle, the first node is used. With several, a 20x20 temporary
			// node gets a link to each of them: A and B both without incoming links yield a root F
			// with F→A and F→B, so one search reaches both.
			if (startNodes.Count == 0) startNode = diagram.Nodes[0];
			if (startNodes.Count == 1)
				startNode = startNodes[0];
			if (startNodes.Count > 1)
			{
				fakeStartNode = startNode = new GraphNode(new Rect(0, 0, 20, 20));
				foreach (GraphNode node in startNodes)
				{
					GraphNode destination = node;
					tempLinks.Add(new GraphLink(fakeStartNode, destination));
				}
				diagram.Nodes.Add(fakeStartNode);
				foreach (GraphLink link in tempLinks)
				{
					diagram.Links.Add(link);
				}
			}
			visitedNodes = new Dictionary<GraphNode, bool>();
			postOrder = new Dictionary<GraphNode, int>();
			searchCounter = 0;
			// Post-order numbers are needed before any IsDownLink call. A node the search cannot
			// reach from the start node gets no number, and Arrange then returns false.
			DepthFirstSearch(startNode);
			// check if all nodes have been visited
			if (postOrder.Count < diagram.Nodes.Count)
				return false;
			// Breadth-first numbering over down links only, exposed to the blocks through
			// TopologicalOrder.
			topologicalOrder = TopologicalSort(startNode);
			FlowchartBlock result = ComposeFlowChart(startNode);
			// Measure returns the full breadth of the root sequence. Centring it at half that
			// breadth keeps the whole chart at non-negative coordinates across the axis, starting
			// at 0 along it.
			double size = result.Measure(info.BranchPadding, info.LinkPadding, info.Orientation);
			result.Arrange(size / 2, 0, info.NodeDistance, info.Orientation);
			// The temporary root and its links are removed before results are copied back, so only
			// real items receive bounds and points.
			if (fakeStartNode != null) diagram.Nodes.Remove(fakeStartNode);
			foreach (GraphLink link in tempLinks)
			{
				diagram.Links.Remove(link);
			}
			// Nodes whose Node is null get no bounds copied.
			foreach (GraphNode node in diagram.Nodes)
			{
				if (node.Node != null)
					node.Node.Bounds = node.Bounds;
			}
			foreach (GraphLink link in this.diagram.Links)
			{
				if (link.Link != null)
				{
					// Only links whose Data holds a List<Point> get points applied; other links
					// keep their previous geometry.
					List<Point> points = link.Data as List<Point>;
					if (points != null)
						link.Link.SetPoints(points);
				}
			}
			return true;
		}

		/// <summary>
		/// Passing no parent selects the root branch of ComposeBlocks, which creates the top-level
		/// sequence and afterwards places nodes the main walk missed.
		/// </summary>
		internal FlowchartBlock ComposeFlowChart(GraphNode startNode)
		{
			return ComposeBlocks(startNode, null, 0, false, false);
		}

		/// <summary>
		/// Recursively builds the block for a node and adds it to parentBlock. onlyNotVisited makes
		/// a node that is already ordered return null. ignoreMerge lets a node with several
		/// incoming down links be composed normally instead of being handed to the innermost open
		/// branching.
		/// </summary>
		internal FlowchartBlock ComposeBlocks(GraphNode node, FlowchartBlock parentBlock, int loopDepth,
			bool onlyNotVisited, bool ignoreMerge)
		{
			List<FlowchartBlock> childBlocks = new List<FlowchartBlock>();
			FlowchartBlock currentBlock;
			FlowchartNode flowchartNode;
			bool currentNodeVisited;
			if (parentBlock == null)
			{
				currentBlock = new FlowchartSequence(this);
				childBlocks.Add(ComposeBlocks(node, currentBlock, 0, false, false));
			}
			else
			{
				// GetFlowchartNode caches, so a graph node always maps to the same FlowchartNode
				// even when it is reached more than once.
				flowchartNode = GetFlowchartNode(node);
				currentBlock = flowchartNode;
				currentNodeVisited = IsVisited(node);
				// nodeOrder doubles as the visited set read by IsVisited; progressCounter numbers
				// nodes in first-visit order.
				if (!currentNodeVisited)
					nodeOrder[node] = (progressCounter++);
				int incomingDownLinks = GetIncomingDownLinks(node);
				// A merge point inside an open branching is registered with the innermost
				// branching and not expanded here. It is composed later through NextNodes with
				// ignoreMerge set.
				if (incomingDownLinks > 1 && branchings.Count > 0 && !ignoreMerge)
				{
					branchings.Peek().RegisterMerge(flowchartNode);
					// don't descend any deeper
					return currentBlock;
				}
				// This check comes after the merge test, so an already ordered merge node still
				// registers again with the branching.
				if (currentNodeVisited && onlyNotVisited)
					return null;
				// Incoming back links raise the depth, and the node's block keeps that value;
				// outgoing back links lower it for the children. Entered at 0 with two incoming
				// back links and one outgoing, the node gets LoopDepth 2 and its children receive
				// 1.
				loopDepth += GetIncomingLoopLinks(node);
				currentBlock.LoopDepth = loopDepth;
				loopDepth -= GetOutgoingLoopLinks(node);
				int outgoingDownLinks = GetOutgoingDownLinks(node);
				// With one down link the node starts a sequence; with several it opens a branching
				// whose branches restart at depth 0; with none the node block itself is returned.
				if (outgoingDownLinks == 1) 
					currentBlock = new FlowchartSequence(this, flowchartNode);
				if (outgoingDownLinks > 1)
				{
					FlowchartBranching branching = new FlowchartBranching(this, flowchartNode);
					branchings.Push(branching);
					currentBlock = branching;
					loopDepth = 0;
				}
				// Back links are followed too; a destination already ordered returns null unless
				// it is caught as a merge first, so only new nodes become children.
				foreach (GraphLink link in node.OutLinks)
				{
					currentBlock.currentLink = link;
					FlowchartBlock block = ComposeBlocks(link.Destination, currentBlock, loopDepth, true, false);
					if (block != null)
					{
						block.IncomingLink = link;
						childBlocks.Add(block);
					}
				}
				
				// Closes the branching pushed above once all of its branches are composed, so
				// merges found later go to the enclosing branching.
				if (outgoingDownLinks > 1 && branchings.Count > 0)
					branchings.Pop();

				// Create a sequence block beneath the branching. This resolves
				// issues with overlapping of links and blocks. Make sure 
				// that a branching is not directly followed by a merge node.
				if (parentBlock is FlowchartBranching && currentBlock is FlowchartBranching
					&& !FollowedByMergeNode(currentBlock))
				{
					// A branching nested directly under a branching is wrapped in its own
					// sequence. childBlocks is reduced to that branching so the nodes after it
					// continue inside the new sequence.
					FlowchartSequence newSequence = new FlowchartSequence(this);
					newSequence.Add(currentBlock);
					childBlocks.Clear();
					childBlocks.Add(currentBlock);
					currentBlock = newSequence;
				}
			}
			// some nodes are not ordered yet
			if (currentBlock is FlowchartSequence)
			{
				// A sequence continues with the nodes following each child, composed with
				// ignoreMerge so a registered merge node now becomes part of this sequence.
				foreach (FlowchartBlock childBlock in childBlocks)
				{
					List<GraphNode> nextNodes = childBlock.NextNodes();
					if (nextNodes != null)
					{
						foreach (GraphNode nextNode in nextNodes)
							ComposeBlocks(nextNode, currentBlock, loopDepth, false, true);
					}
				}
			}
			// Add also sets parentBlock, which GetSequence later climbs.
			if (parentBlock != null)
			{
				parentBlock.Add(currentBlock);
			}
			else
			{
				// Nodes still without a FlowchartNode are attached afterwards to the sequence
				// holding one of their already composed predecessors. A node whose predecessors
				// are all still pending is requeued, and a node without incoming links is dropped.
				Queue<GraphNode> tmpQueue = new Queue<GraphNode>();
				foreach (GraphNode tmpNode in diagram.Nodes)
				{
					if (!flowchartNodes.ContainsKey(tmpNode))
						tmpQueue.Enqueue(tmpNode);
				}
				while (tmpQueue.Count > 0)
				{
					GraphNode tmpNode = tmpQueue.Dequeue();
					if (tmpNode.InLinks.Count == 0 || flowchartNodes.ContainsKey(tmpNode))
						continue;
					// Falls back to the first origin when no origin is composed yet; the check
					// below then requeues the node.
					GraphNode connectedNode = tmpNode.InLinks[0].Origin;
					foreach (GraphLink link in tmpNode.InLinks)
					{
						if (flowchartNodes.ContainsKey(link.Origin))
						{
							connectedNode = link.Origin;
							break;
						}
					}
					if (!flowchartNodes.ContainsKey(connectedNode))
						tmpQueue.Enqueue(tmpNode);
					else
						ComposeBlocks(tmpNode, GetSequence(GetFlowchartNode(connectedNode)),
							0, true, true);
				}
			}
			return currentBlock;
		}

		/// <summary>
		/// Climbs parentBlock links to the nearest enclosing sequence, the block itself if it is
		/// one, or null at the top.
		/// </summary>
		private static FlowchartSequence GetSequence(FlowchartBlock block)
		{
			if (block == null) return null;
			if (block is FlowchartSequence) return block as FlowchartSequence;
			return GetSequence(block.parentBlock);
		}

		/// <summary>
		/// True only when the block leads to exactly one node, that node has exactly one outgoing
		/// down link, and that link's destination has several incoming down links while a branching
		/// is open.
		/// </summary>
		private bool FollowedByMergeNode(FlowchartBlock block)
		{
			List<GraphNode> tempNodes = block.NextNodes();
			if (tempNodes != null && tempNodes.Count == 1)
			{
				List<GraphLink> tempDownLinks = GetDownLinks(tempNodes[0].OutLinks);
				if (tempDownLinks.Count != 1)
					return false;
				int tempIncomingNodes = GetIncomingDownLinks(tempDownLinks[0].Destination);
				if (tempIncomingNodes > 1 && branchings.Count > 0) 
					return true;
			}
			return false;
		}

		/// <summary>
		/// Creates and caches on first request, so every graph node has at most one FlowchartNode
		/// per Arrange call.
		/// </summary>
		internal FlowchartNode GetFlowchartNode(GraphNode node)
		{
			if (flowchartNodes.ContainsKey(node))
				return flowchartNodes[node];
			else
			{
				FlowchartNode fn = new FlowchartNode(this, node);
				flowchartNodes[node] = fn;
				return fn;
			}
		}

		internal List<GraphNode> GetStartNodes()
		{
			List<GraphNode> result = new List<GraphNode>();
			foreach (GraphNode node in diagram.Nodes)
				if (IsStartNode(node))
					result.Add(node);
			return result;
		}

		internal int GetOutgoingDownLinks(GraphNode node)
		{
			int result = 0;
			foreach (GraphLink link in node.OutLinks)
			{
				if (IsDownLink(link))
					result++;
			}
			return result;
		}

		internal int GetIncomingDownLinks(GraphNode node)
		{
			int result = 0;
			foreach (GraphLink link in node.InLinks)
			{
				if (IsDownLink(link))
					result++;
			}
			return result;
		}

		internal int GetOutgoingLoopLinks(GraphNode node)
		{
			int result = 0;
			foreach (GraphLink link in node.OutLinks)
			{
				if (IsBackLink(link))
					result++;
			}
			return result;
		}

		internal int GetIncomingLoopLinks(GraphNode node)
		{
			int result = 0;
			foreach (GraphLink link in node.InLinks)
			{
				if (IsBackLink(link))
					result++;
			}
			return result;
		}

		internal bool IsVisited(GraphNode node)
		{
			return nodeOrder.ContainsKey(node);
		}

		internal bool IsStartNode(GraphNode node)
		{
			return this.InDegree(node) == 0;
		}

		internal bool IsEndNode(GraphNode node)
		{
			return this.OutDegree(node) == 0;
		}

		internal int InDegree(GraphNode node)
		{
			return node.InLinks.Count;
		}

		internal int OutDegree(GraphNode node)
		{
			return node.OutLinks.Count;
		}

		internal bool IsBackLink(GraphLink link)
		{
			return !IsDownLink(link);
		}

		/// <summary>
		/// A link is a down link when its destination finished the search before its origin. For
		/// A→B→C searched from A, C=0, B=1, A=2, so A→B is down and a link C→A is back. A self-loop
		/// compares equal and counts as back. Both ends must already have a post-order number, or
		/// the dictionary lookup throws.
		/// </summary>
		internal bool IsDownLink(GraphLink link)
		{
			GraphNode origin = link.Origin;
			GraphNode destination = link.Destination;
			return postOrder[destination] < postOrder[origin];
		}

		/// <summary>
		/// The number is assigned only after all descendants finish, so on an acyclic part every
		/// successor gets a smaller number than its predecessor.
		/// </summary>
		private void DepthFirstSearch(GraphNode node)
		{
			if (visitedNodes.ContainsKey(node))
				return;
			visitedNodes[node] = true;
			foreach (GraphLink link in node.OutLinks)
				DepthFirstSearch(link.Destination);
			postOrder[node] = searchCounter++;
		}

		/// <summary>
		/// The local searchCounter hides the field of the same name; each node's number is its
		/// first discovery in the breadth-first walk.
		/// </summary>
		private Dictionary<GraphNode, int> TopologicalSort(GraphNode startNode)
		{
			Dictionary<GraphNode, int> result = new Dictionary<GraphNode, int>();
			Queue<GraphNode> queue = new Queue<GraphNode>();
			int searchCounter = 0;
			queue.Enqueue(startNode);
			result[startNode] = searchCounter++;
			while (queue.Count > 0)
			{
				GraphNode currentNode = queue.Dequeue();
				List<GraphLink> downLinks = GetDownLinks(currentNode.OutLinks);
				foreach (GraphLink link in downLinks)
				{
					GraphNode destination = link.Destination;
					if (result.ContainsKey(destination))
						continue; // node is in queue or already visited
					queue.Enqueue(destination);
					result[destination] = searchCounter++;
				}
			}
			return result;
		}

		internal List<GraphLink> GetDownLinks(List<GraphLink> links)
		{
			List<GraphLink> result = new List<GraphLink>();
			foreach (GraphLink link in links)
			{
				if(IsDownLink(link))
					result.Add(link);
			}
			return result;
		}

		/// <summary>
		/// Lets sequences read the link padding when routing loop links.
		/// </summary>
		public double LinkPadding
		{
			get { return layoutInfo.LinkPadding; }
		}

		internal Dictionary<GraphNode, int> TopologicalOrder
		{
			get { return topologicalOrder; }
		}

		Graph diagram;
		Dictionary<GraphNode, int> nodeOrder;
		int progressCounter;
		Stack<FlowchartBranching> branchings;
		Dictionary<GraphNode, bool> visitedNodes;
		Dictionary<GraphNode, int> postOrder;
		Dictionary<GraphNode, int> topologicalOrder;
		int searchCounter;
		Dictionary<GraphNode, FlowchartNode> flowchartNodes;
		FlowchartLayoutInfo layoutInfo;
	}

	/// <summary>
	/// Base of the block tree. Measure fills the breadth fields across the flow axis; Arrange
	/// places the block centred on b starting at l along the axis and returns the position where
	/// the next block may begin.
	/// </summary>
	abstract internal class FlowchartBlock
	{
		protected FlowchartBlock(FlowchartLayout flowchartLayout)
		{
			this.flowchartLayout = flowchartLayout;
		}

		internal abstract double Measure(double branchPadding, double linkPadding, Orientation o);
		internal abstract double Arrange(double b, double l, double offset, Orientation o);
		internal abstract List<GraphLink> GetOutLinks();
		internal abstract List<GraphLink> GetInLinks();

		/// <summary>
		/// Overrides must still call this so the child's parentBlock is set.
		/// </summary>
		internal virtual void Add(FlowchartBlock block)
		{
			block.parentBlock = this;
		}

		protected List<GraphLink> GetBackLinks(List<GraphLink> links)
		{
			List<GraphLink> result = new List<GraphLink>();
			foreach (GraphLink link in links)
			{
				if (flowchartLayout.IsBackLink(link))
					result.Add(link);
			}
			return result;
		}

		/// <summary>
		/// Null means no nodes to continue with after this block.
		/// </summary>
		internal virtual List<GraphNode> NextNodes()
		{
			return null;
		}

		// in general method does not cover ordinary blocks
		internal virtual bool Disjoint(FlowchartBlock block)
		{
			// Returning true makes a sequence route the down links out of every preceding block it
			// does not override this for.
			return true;
		}

		internal double ContentBreadth
		{
			get { return contentBreadth; }
		}

		internal double FullBreadth
		{
			get { return fullBreadth; }
		}

		internal int LoopDepth
		{
			get { return loopDepth; }
			set { loopDepth = value; }
		}

		internal bool Arranged
		{
			get { return arranged; }
		}

		internal GraphLink IncomingLink
		{
			get { return incomingLink; }
			set { incomingLink = value; }
		}
	
		/// <summary>
		/// contentBreadth covers the nodes only; fullBreadth adds room for loop links beside them.
		/// </summary>
		protected double contentBreadth;
		protected double fullBreadth;
		protected int loopDepth;
		/// <summary>
		/// Largest loop depth inside the block, computed by Measure and used to reserve loop lanes.
		/// </summary>
		internal int maxLoopDepth;
		protected bool arranged;
		protected FlowchartLayout flowchartLayout;
		private GraphLink incomingLink;
		internal GraphLink currentLink;
		/// <summary>
		/// Set by Add; GetSequence climbs these links to find an enclosing sequence.
		/// </summary>
		internal FlowchartBlock parentBlock;
	}

	/// <summary>
	/// Implements a left-origin comparer for <see cref="GraphLink"/> instances.
	/// </summary>
	internal class LOriginComparer : IComparer<GraphLink>
	{
		/// <summary>
		/// Orders links by their origin's top edge in vertical layouts or left edge in horizontal
		/// ones, ascending; sequences sort incoming back links with it.
		/// </summary>
		private Orientation orientation;

		public LOriginComparer(Orientation o)
		{
			orientation = o;
		}

		/// <summary>
		/// Instructs the comparer to compare two edges by their origin,
		/// considering orientation.
		/// </summary>
		public int Compare(GraphLink a, GraphLink b)
		{
			double aLeft = 0;
			if (orientation == Orientation.Vertical)
				aLeft = a.Origin.Bounds.Y;
			else
				aLeft = a.Origin.Bounds.X;
			double bLeft = 0;
			if (orientation == Orientation.Vertical)
				bLeft = b.Origin.Bounds.Y;
			else
				bLeft = b.Origin.Bounds.X;
			if (aLeft < bLeft) return -1;
			else if (aLeft > bLeft) return 1;
			else return 0;
		}
	}
	
	/// <summary>
	/// Implements a bottom-origin comparer for <see cref="GraphLink"/> instances.
	/// </summary>
	internal class BOriginComparer : IComparer<GraphLink>
	{
		/// <summary>
		/// The reverse axis of LOriginComparer: origin X in vertical layouts and Y in horizontal
		/// ones, ascending.
		/// </summary>
		private Orientation orientation;

		public BOriginComparer(Orientation o)
		{
			orientation = o;
		}

		/// <summary>
		/// Instructs the comparer to compare two links by their origin,
		/// considering orientation.
		/// </summary>
		public int Compare(GraphLink a, GraphLink b)
		{
			double aBottom = 0;
			if (orientation == Orientation.Vertical)
				aBottom = a.Origin.Bounds.X;
			else
				aBottom = a.Origin.Bounds.Y;
			double bBottom = 0;
			if (orientation == Orientation.Vertical)
				bBottom = b.Origin.Bounds.X;
			else
				bBottom = b.Origin.Bounds.Y;
			if (aBottom < bBottom) return -1;
			else if (aBottom > bBottom) return 1;
			else return 0;
		}
	}

	internal class FlowchartNode : FlowchartBlock
	{
		internal FlowchartNode(FlowchartLayout flowchartLayout, GraphNode node)
			: base(flowchartLayout)
		{
			this.node = node;
		}

		/// <summary>
		/// A node's breadth is its width in vertical layouts and its height in horizontal ones,
		/// with no loop room added.
		/// </summary>
		internal override double Measure(double branchPadding, double linkPadding, Orientation o)
		{
			maxLoopDepth = loopDepth;
			double size;
			if (o == Orientation.Vertical)
				contentBreadth = fullBreadth = size = node.Bounds.Width;
			else
				contentBreadth = fullBreadth = size = node.Bounds.Height;
			return contentBreadth;
		}

		/// <summary>
		/// Centres the node on b across the axis with its leading edge at l. For width 100 and
		/// b=200 the left edge goes to 150; the returned bottom or right edge is where the sequence
		/// continues.
		/// </summary>
		internal override double Arrange(double b, double l, double offset, Orientation o)
		{
			arranged = true;
			if (o == Orientation.Vertical)
			{
				Tools.MoveNode(node, b - node.Bounds.Width / 2, l);
				return node.Bounds.Bottom;
			}
			else
			{
				Tools.MoveNode(node, l, b - node.Bounds.Height / 2);
				return node.Bounds.Right;
			}
		}

		internal override List<GraphLink> GetOutLinks()
		{
			return node.OutLinks;
		}

		internal override List<GraphLink> GetInLinks()
		{
			return node.InLinks;
		}

		internal GraphNode Node
		{
			get { return node; }
		}

		private GraphNode node;
	}

	internal class FlowchartSequence : FlowchartBlock
	{
		internal FlowchartSequence(FlowchartLayout flowchartLayout)
			: base(flowchartLayout)
		{
			sequence = new List<FlowchartBlock>();
		}

		internal FlowchartSequence(FlowchartLayout flowchartLayout, FlowchartNode startNode)
			: this(flowchartLayout)
		{
			sequence.Add(startNode);
		}

		/// <summary>
		/// Content breadth is the widest child; full breadth adds one link padding per loop level.
		/// Children 80 and 120 wide with max loop depth 2 and padding 15 give 120 and 150.
		/// branchPadding is only handed down to children.
		/// </summary>
		internal override double Measure(double branchPadding, double linkPadding, Orientation o)
		{
			maxLoopDepth = LoopDepth;
			contentBreadth = 0;
			foreach (FlowchartBlock block in sequence)
			{
				block.Measure(branchPadding, linkPadding, o);
				contentBreadth = Math.Max(contentBreadth, block.ContentBreadth);
				maxLoopDepth = Math.Max(maxLoopDepth, block.maxLoopDepth);
			}
			fullBreadth = contentBreadth + maxLoopDepth * linkPadding;
			return fullBreadth;
		}

		internal override double Arrange(double b, double l, double offset, Orientation o)
		{
			FlowchartBlock previousBlock = null;
			double lOffset = 0;
			foreach (FlowchartBlock block in sequence)
			{
				// Blocks already placed elsewhere keep their position but still count as
				// previousBlock for link routing.
				if (block.Arranged)
				{
					previousBlock = block;
					continue;
				}
				// The centre b follows the point given for the incoming link's origin, so a block
				// lines up under its predecessor rather than the sequence centre.
				if (block.IncomingLink != null)
				{
					// adjust block center using incoming link
					Point p = Tools.GetLFarCenter(block.IncomingLink.Origin, o);
					b = o == Orientation.Vertical ? p.X : p.Y;
				}
	
				// Nothing is added before the first block that gets arranged; NodeDistance is
				// added before each one after it.
				l += lOffset;
				l = block.Arrange(b, l, offset, o);
				lOffset = offset;

				// Down links out of the previous block become straight parallel segments spread
				// over the narrower end node, measured from the first link's ends. Two links,
				// thickness 60, centre 100: c=70, placed at 90 and 110.
				if (previousBlock != null && previousBlock.Disjoint(block))
				{
					List<GraphLink> links = previousBlock.GetOutLinks();
					if (links != null)
					{
						List<GraphLink> downLinks = flowchartLayout.GetDownLinks(links);
						if (downLinks.Count > 0)
						{
							GraphNode origin = downLinks[0].Origin;
							GraphNode destination = downLinks[0].Destination;
							double thickness
								= Math.Min(Tools.GetBreadth(origin, o), Tools.GetBreadth(destination, o));
							double c = Tools.GetBCenter(origin, o) - thickness / 2;
							for (int i = 0; i < downLinks.Count; i++)
							{
								GraphLink link = downLinks[i];
								if (o == Orientation.Vertical)
								{
									double middleX = c + (i + 1) * thickness / (downLinks.Count + 1);
									Tools.SetLinkPoints(link, new Point[]
		                                        {
		                                            new Point(middleX, origin.Bounds.Bottom),
		                                            new Point(middleX, destination.Bounds.Top)
		                                        });
								}
								else
								{
									double middleY = c + (i + 1) * thickness / (downLinks.Count + 1);
									Tools.SetLinkPoints(link, new Point[]
		                                        {
		                                            new Point(origin.Bounds.Right, middleY),
		                                            new Point(destination.Bounds.Left, middleY)
		                                        });
								}
							}
						}
					}
				}
				previousBlock = block;
			}
			// Back links entering each node child are routed around the right side (vertical) or
			// bottom side (horizontal) in lanes beyond the content. b is whatever the first loop
			// last set.
			foreach (FlowchartBlock block in sequence)
			{
				if (!(block is FlowchartNode))
					continue;
				List<GraphLink> backLinks = GetBackLinks(block.GetInLinks());
				backLinks.Sort(new LOriginComparer(o));
				for (int i = 0; i < backLinks.Count; i++)
				{
					GraphLink link = backLinks[i];
					Rect originRect = link.Origin.Bounds;
					Rect destinationRect = link.Destination.Bounds;
					double originCenter = Tools.GetLCenter(link.Origin, o);
					double destinationCenter = Tools.GetLCenter(link.Destination, o);
					// With b=100, ContentBreadth 120, FullBreadth 150, LoopDepth 2 and padding 15,
					// lane i=0 sits at 175 and i=1 at 190, so later origins get outer lanes.
					double loopPosition = b - this.ContentBreadth / 2 + FullBreadth
						- (block.LoopDepth - 1 - i) * flowchartLayout.LinkPadding;
					if (o == Orientation.Vertical)
					{
						Tools.SetLinkPoints(link, new Point[]
						{
							new Point(originRect.Right, originCenter),
							new Point(loopPosition, originCenter),
							new Point(loopPosition, destinationCenter),
							new Point(destinationRect.Right, destinationCenter)
						});
					}
					else
					{
						Tools.SetLinkPoints(link, new Point[]
						{
							new Point(originCenter, originRect.Bottom),
							new Point(originCenter, loopPosition),
							new Point(destinationCenter, loopPosition),
							new Point(destinationCenter, destinationRect.Bottom)
						});
					}
				}
			}
			return l;
		}

		/// <summary>
		/// Both ends delegate to the first or last child; an empty sequence throws
		/// ArgumentOutOfRangeException here.
		/// </summary>
		internal override List<GraphLink> GetOutLinks()
		{
			return sequence[sequence.Count -1].GetOutLinks();
		}

		internal override List<GraphLink> GetInLinks()
		{
			return sequence[0].GetInLinks();
		}

		/// <summary>
		/// Children keep insertion order, which is the order Arrange places them along the axis.
		/// </summary>
		internal override void Add(FlowchartBlock block)
		{
			sequence.Add(block);
			base.Add(block);
		}

		private List<FlowchartBlock> sequence;
	}

	/// <summary>
	/// Holds a middle block with optional left and right neighbours as plain public fields.
	/// </summary>
	internal class CenteredBranchingDescriptor
	{
		public FlowchartBlock MiddleBlock;
		public FlowchartBlock LeftBlock;
		public FlowchartBlock RightBlock;
	}
}
