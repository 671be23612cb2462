/*
 * Lays out a directed graph as a tree. Arrange picks or fabricates a single root and numbers nodes
 * in DFS post-order, which classifies every link as a tree edge or a back edge. It also BFS-orders
 * nodes over tree edges. arrangeTreeRec then builds a hierarchy of BranchNode wrappers, which is
 * compressed to measure sizes and then assigned to place nodes. The results are copied back to
 * diagram bounds and link points. The traversal dictionaries, counters and branch stack are fields
 * that Arrange resets for each run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace IxvoTran.Diagramming.Wpf.LayoutManagement
{
	/// <summary>
	/// Provides options for the TreeLayoutManager class.
	/// </summary>
	[CloneableClass]
	internal class TreeLayoutOptions
	{
		private OrientationMode orientation;
		/// <summary>
		/// Sent to compress as its first argument, myDistance.
		/// </summary>
		private double branchPadding = 45.0;
		/// <summary>
		/// Sent to compress as myPadding and also exposed through TreeLayoutManager.LinkPadding.
		/// </summary>
		private double linkPadding = 15;
		/// <summary>
		/// Sent to assign as its distance argument.
		/// </summary>
		private double nodeDistance = 75;

		/// <summary>
		/// Constructs the options with default values.
		/// </summary>
		public TreeLayoutOptions()
		{
		}

		/// <summary>
		/// Gets or sets the orientation of the tree.
		/// </summary>
		public OrientationMode Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		/// <summary>
		/// Gets or sets a distance between branches.
		/// </summary>
		public double BranchPadding
		{
			get { return this.branchPadding; }
			set { this.branchPadding = value; }
		}

		/// <summary>
		/// Gets or sets a distance between links on same levels.
		/// </summary>
		public double LinkPadding
		{
			get { return this.linkPadding; }
			set { this.linkPadding = value; }
		}

		/// <summary>
		/// Gets or sets a distance between nodes on same level.
		/// </summary>
		public double NodeDistance
		{
			get { return this.nodeDistance; }
			set { this.nodeDistance = value; }
		}
	}

	/// <summary>
	/// Provides an implementation of a layout algorithm for trees.
	/// </summary>
	[CloneableClass]
	internal class TreeLayoutManager
	{
		Flowchart graph;
		Dictionary<LayoutNode, int> visited;
		int visitedCounter;
		/// <summary>
		/// The innermost open branching wrapper is on top. A join node reached while a branch is
		/// open is added to it instead of being expanded.
		/// </summary>
		Stack<LinearNodeWrapper> branchNodes;
		/// <summary>
		/// Nodes are marked here when dfs enters them, so cycles end.
		/// </summary>
		Dictionary<LayoutNode, bool> visitedCoords;
		Dictionary<LayoutNode, int> dfsOrder;
		Dictionary<LayoutNode, int> topologicalOrder;
		int dfsCounter;
		/// <summary>
		/// Holds one NodeWrapper per node. Nodes still missing after the main traversal are handled
		/// by the leftover pass at the end of arrangeTreeRec.
		/// </summary>
		Dictionary<LayoutNode, NodeWrapper> wrappers;
		TreeLayoutOptions options;

		/// <summary>
		/// Constructs an instance of the layout manager.
		/// </summary>
		public TreeLayoutManager()
		{
		}

		/// <summary>
		/// Rearranges the nodes of a diagram using the tree layout algorithm.
		/// </summary>
		/// <param name="diagram">The diagram whose nodes are about to be arranged.</param>
		/// <param name="options">Configures the behavior of the layout algorithm.</param>
		public bool Arrange(Diagram diagram, TreeLayoutOptions options)
		{
			this.graph = new Flowchart(diagram);
			if (this.graph.Nodes.Count == 0)
				return false;

			this.options = options;

			visited = new Dictionary<LayoutNode, int>();
			branchNodes = new Stack<LinearNodeWrapper>();
			visitedCounter = 0;
			wrappers = new Dictionary<LayoutNode, NodeWrapper>();

			List<LayoutNode> roots = getRoots();
			LayoutNode root = null, tempRoot = null;
			List<LayoutLink> linksToTemRoot = new List<LayoutLink>();
			// Roots are nodes with no in-links at all. If every node has an in-link, the first
			// node is used. If there are several roots, a 20x20 fake root linked to each one lets
			// a single traversal reach them all.
			if (roots.Count == 0)
				root = graph.Nodes[0];
			if (roots.Count == 1)
				root = roots[0];
			if (roots.Count > 1)
			{
				LayoutNode fakeRoot = tempRoot = root = new LayoutNode(new Rect(0, 0, 20, 20));
				foreach (LayoutNode tempLast in roots)
					linksToTemRoot.Add(new LayoutLink(fakeRoot, tempLast));

				graph.Nodes.Add(fakeRoot);
				foreach (LayoutLink l in linksToTemRoot)
					graph.Links.Add(l);
			}

			visitedCoords = new Dictionary<LayoutNode, bool>();
			dfsOrder = new Dictionary<LayoutNode, int>();
			dfsCounter = 0;

			dfs(root);
			// Every node needs a post-order number, because isValidTreeEdge looks up both ends of
			// a link. Nodes unreachable from root therefore make the layout fail.
			if (dfsOrder.Count < graph.Nodes.Count)
				return false;

			topologicalOrder = BFS(root);

			BranchNode rootBranch = arrangeTree(root);
			// Half the compressed length becomes the centre line for assign, which starts at 0 on
			// the depth axis.
			double totalLength = rootBranch.compress(options.BranchPadding, options.LinkPadding, options.Orientation);
			double topLeft = rootBranch.assign(totalLength / 2, 0, options.NodeDistance, options.Orientation);

			// The fake root and its links are removed only after compress and assign have run with
			// them in place.
			if (tempRoot != null)
				graph.Nodes.Remove(tempRoot);
			foreach (LayoutLink rl in linksToTemRoot)
				graph.Links.Remove(rl);

			foreach (LayoutNode vn in graph.Nodes)
				if (vn.Node != null)
					vn.Node.Bounds = vn.Bounds;

			foreach (LayoutLink nl in graph.Links)
			{
				if (nl.Link != null)
				{
					// Link routes are applied only where Data holds a PointList.
					PointList linkPoints = nl.Data as PointList;
					if (linkPoints != null)
						nl.Link.SetInnerPoints(new ArrayList(linkPoints));
				}
			}

			return true;
		}

		internal BranchNode arrangeTree(LayoutNode root)
		{
			return arrangeTreeRec(root, null, 0, false, false);
		}

		/// <summary>
		/// isTreeEdge means startNode was reached through an out-link. isBackEdge marks calls from
		/// the trailing-node or leftover passes, and it bypasses the join check.
		/// </summary>
		internal BranchNode arrangeTreeRec(LayoutNode startNode, BranchNode parent, int loopDepth, bool isTreeEdge, bool isBackEdge)
		{
			List<BranchNode> branches = new List<BranchNode>();

			BranchNode current;
			NodeWrapper myWrapper;
			bool is_visited;
			int outDegree;
			// The top call creates the outermost pair wrapper and recurses once with it as parent.
			// Afterwards it runs the leftover pass.
			if (parent == null)
			{
				current = new OrientedPairNodeWrapper(this);
				branches.Add(arrangeTreeRec(startNode, current, 0, false, false));
			}
			else
			{
				myWrapper = getWrapper(startNode);
				current = myWrapper;
				is_visited = isVisited(startNode);
				if (!is_visited)
					visited[startNode] = visitedCounter++;
				int inDegree = getInDegree(startNode);
				// A join has more than one tree in-edge. While a branch is open it joins the
				// innermost LinearNodeWrapper, and its subtree is not expanded here.
				if (inDegree > 1 && !isBackEdge)
				{
					if (branchNodes.Count > 0)
					{
						LinearNodeWrapper currentBranch = branchNodes.Peek();
						currentBranch.Add(myWrapper);
						return current;
					}
				}
				// The caller drops a null result, so a revisit through a tree edge adds nothing.
				if (is_visited)
				{
					if (isTreeEdge)
						return null;
				}
				// Back in-edges raise the depth and back out-edges lower it for descendants. At
				// depth 0, a node with two back in-edges and one back out-edge records 2, and its
				// children receive 1.
				loopDepth += getTreeExtent(startNode);
				current.LoopDepth = loopDepth;
				loopDepth -= getBackExtent(startNode);
				outDegree = getOutDegree(startNode);
				// One tree out-edge pairs the node with its child. Several start a
				// LinearNodeWrapper, pushed as the open branch, that resets the depth to 0. With
				// none, the plain NodeWrapper stays.
				if (outDegree == 1)
				{
					current = new OrientedPairNodeWrapper(this, myWrapper);
				}
				if (outDegree > 1)
				{
					LinearNodeWrapper myLinearWrapper = new LinearNodeWrapper(this, myWrapper);
					branchNodes.Push(myLinearWrapper);
					current = myLinearWrapper;
					loopDepth = 0;
				}
				LayoutLink outLink;
				// All out-links are followed, including back edges. OutLink holds the link in
				// progress.
				foreach (LayoutLink linkParameter in startNode.OutLinks)
				{
					outLink = linkParameter;
					current.OutLink = outLink;
					BranchNode child = arrangeTreeRec(outLink.Destination, current, loopDepth, true, false);
					if (child != null)
					{
						child.IncomingLink = outLink;
						branches.Add(child);
					}
				}
				if (outDegree > 1 && branchNodes.Count > 0)
					branchNodes.Pop();

				// A branching wrapper directly under another one, whose end is not a join, is put
				// inside a new pair wrapper. That pair wrapper becomes current and the only
				// branch.
				if (current is LinearNodeWrapper && parent is LinearNodeWrapper)
					if (!endsBranch(current))
					{
						OrientedPairNodeWrapper newParent = new OrientedPairNodeWrapper(this);
						newParent.AssignChild(current);
						branches.Clear();
						branches.Add(current);
						current = newParent;
					}
			}

			// Each branch's last nodes are laid out under this pair wrapper with isBackEdge set,
			// which skips the join and revisit returns.
			if (current is OrientedPairNodeWrapper)
			{
				foreach (BranchNode branch in branches)
				{
					List<LayoutNode> lastNodes = branch.getLastNodes();
					if (lastNodes != null)
					{
						foreach (LayoutNode lastNode in lastNodes)
						{
							arrangeTreeRec(lastNode, current, loopDepth, false, true);
						}
					}
				}
			}

			if (parent != null)
			{
				parent.AssignChild(current);
			}
			else
			{
				// Collects nodes that never got a wrapper. Those with no in-links are skipped. The
				// others go under the nearest pair wrapper above an in-link origin that has a
				// wrapper.
				Queue<LayoutNode> unvisitedNodes = new Queue<LayoutNode>();
				foreach (LayoutNode node in graph.Nodes)
				{
					if (!wrappers.ContainsKey(node))
						unvisitedNodes.Enqueue(node);
				}

				while (unvisitedNodes.Count > 0)
				{
					LayoutNode unvisited = unvisitedNodes.Dequeue();
					if (unvisited.InLinks.Count == 0)
						continue;
					// Recursion from an earlier item in this loop may already have wrapped the
					// node.
					if (!wrappers.ContainsKey(unvisited))
					{
						LayoutNode firstValidVisited = unvisited.InLinks[0].Origin;
						foreach (LayoutLink inLink in unvisited.InLinks)
						{
							if (wrappers.ContainsKey(inLink.Origin))
							{
								firstValidVisited = inLink.Origin;
								break;
							}
						}
						// The node is requeued until the origin of one of its in-links has a
						// wrapper.
						if (!wrappers.ContainsKey(firstValidVisited))
						{
							unvisitedNodes.Enqueue(unvisited);
							continue;
						}

						arrangeTreeRec(
							unvisited,    // startNode
							returnParent(getWrapper(firstValidVisited)),
							0,    // loopDepth
							true,    // isTreeEdge
							true    // isBackEdge
							);
					}
				}

			}
			return current;
		}

		/// <summary>
		/// Returns the first OrientedPairNodeWrapper on the BackWrapper chain, or null if the chain
		/// ends first.
		/// </summary>
		private static OrientedPairNodeWrapper returnParent(BranchNode bn)
		{
			if (bn == null)
				return null;
			if (bn is OrientedPairNodeWrapper)
				return bn as OrientedPairNodeWrapper;
			return returnParent(bn.BackWrapper);
		}

		/// <summary>
		/// Returns true only when current has exactly one last node and that node has exactly one
		/// tree out-edge. That edge's target must also have more than one tree in-edge, and a
		/// branch must be open.
		/// </summary>
		private bool endsBranch(BranchNode current)
		{
			List<LayoutNode> endNodes = current.getLastNodes();
			if (endNodes != null)
			{
				if (endNodes.Count == 1)
				{
					List<LayoutLink> outLinks = getValidTreeEdges(endNodes[0].OutLinks);
					if (outLinks.Count != 1)
						return false;
					int inDegree = getInDegree(outLinks[0].Destination);
					if (inDegree > 1 && branchNodes.Count > 0)
						return true;

				}
			}
			return false;
		}

		/// <summary>
		/// Memoized, so every visit to a node shares one wrapper.
		/// </summary>
		internal NodeWrapper getWrapper(LayoutNode vn)
		{
			if (wrappers.ContainsKey(vn))
				return wrappers[vn];

			NodeWrapper nw = new NodeWrapper(this, vn);
			wrappers[vn] = nw;
			return nw;
		}

		/// <summary>
		/// Uses raw in-link counts, because this runs before dfs has numbered the nodes.
		/// </summary>
		internal List<LayoutNode> getRoots()
		{
			List<LayoutNode> result = new List<LayoutNode>();
			foreach (LayoutNode node in graph.Nodes)
				if (isRoot(node))
					result.Add(node);
			return result;
		}

		internal int getInDegree(LayoutNode vn)
		{
			int result = 0;
			foreach (LayoutLink nl in vn.InLinks)
				if (isValidTreeEdge(nl))
					result++;
			return result;
		}

		internal int getOutDegree(LayoutNode vn)
		{
			int result = 0;
			foreach (LayoutLink nl in vn.OutLinks)
				if (isValidTreeEdge(nl))
					result++;
			return result;
		}

		/// <summary>
		/// Counts incoming back edges.
		/// </summary>
		internal int getTreeExtent(LayoutNode vn)
		{
			int result = 0;
			foreach (LayoutLink nl in vn.InLinks)
				if (isBackEdge(nl))
					result++;
			return result;
		}

		/// <summary>
		/// Counts outgoing back edges.
		/// </summary>
		internal int getBackExtent(LayoutNode vn)
		{
			int result = 0;
			foreach (LayoutLink nl in vn.OutLinks)
				if (isBackEdge(nl))
					result++;
			return result;
		}

		internal bool isVisited(LayoutNode vn)
		{
			return visited.ContainsKey(vn);
		}

		internal bool isRoot(LayoutNode vn)
		{
			return this.getInLinkCount(vn) == 0;
		}

		internal bool isLeaf(LayoutNode vn)
		{
			return this.getOutLinkCount(vn) == 0;
		}

		internal int getInLinkCount(LayoutNode vn)
		{
			return vn.InLinks.Count;
		}

		internal int getOutLinkCount(LayoutNode vn)
		{
			return vn.OutLinks.Count;
		}

		internal bool isBackEdge(LayoutLink nl)
		{
			return !isValidTreeEdge(nl);
		}

		/// <summary>
		/// A link is a tree edge when its destination finished dfs before its origin. For A→B→C
		/// with C→A, the numbers are C=0, B=1 and A=2. So A→B and B→C are tree edges, while C→A and
		/// any self-loop are back edges.
		/// </summary>
		internal bool isValidTreeEdge(LayoutLink nl)
		{
			LayoutNode origin = nl.Origin;
			LayoutNode destination = nl.Destination;
			return (dfsOrder[destination] < dfsOrder[origin]);
		}

		/// <summary>
		/// A node's number is assigned only after every node first entered through it has been
		/// numbered.
		/// </summary>
		void dfs(LayoutNode vn)
		{
			if (visitedCoords.ContainsKey(vn))
				return;
			visitedCoords[vn] = true;
			foreach (LayoutLink nl in vn.OutLinks)
				dfs(nl.Destination);

			dfsOrder[vn] = dfsCounter++;
		}

		/// <summary>
		/// Numbers each node once, in breadth-first discovery over tree edges. For A→B, A→C and
		/// B→C, listed in that order, this gives A=0, B=1 and C=2.
		/// </summary>
		Dictionary<LayoutNode, int> BFS(LayoutNode start)
		{
			Dictionary<LayoutNode, int> result = new Dictionary<LayoutNode, int>();
			Queue<LayoutNode> bfsQueue = new Queue<LayoutNode>();
			int counter = 0;
			bfsQueue.Enqueue(start);
			result[start] = counter++;
			while (bfsQueue.Count > 0)
			{
				LayoutNode head = bfsQueue.Dequeue();
				List<LayoutLink> outLinks = getValidTreeEdges(head.OutLinks);
				foreach (LayoutLink outLink in outLinks)
				{
					LayoutNode other = outLink.Destination;
					if (!result.ContainsKey(other))
					{
						bfsQueue.Enqueue(other);
						result[other] = counter++;
					}
				}
			}
			return result;
		}

		internal List<LayoutLink> getValidTreeEdges(List<LayoutLink> allOutLinks)
		{
			List<LayoutLink> result = new List<LayoutLink>();
			foreach (LayoutLink nl in allOutLinks)
				if (isValidTreeEdge(nl))
					result.Add(nl);
			return result;
		}

		public double LinkPadding
		{
			get { return options.LinkPadding; }
		}

		internal Dictionary<LayoutNode, int> TopologicalOrder
		{
			get { return this.topologicalOrder; }
		}
	}

	/// <summary>
	/// In PyramidUp mode this orders by the origin's top edge, which NodeWrapper.assign places on
	/// the depth axis. Otherwise it orders by the origin's left edge, ascending.
	/// </summary>
	internal class SizeComparer : IComparer<LayoutLink>
	{
		private OrientationMode mode;

		public SizeComparer(OrientationMode mode)
		{
			this.mode = mode;
		}

		public int Compare(LayoutLink a, LayoutLink b)
		{
			double y = 0;
			if (mode == OrientationMode.PyramidUp)
				y = a.Origin.Bounds.Y;
			else
				y = a.Origin.Bounds.X;

			double xx = 0;
			if (mode == OrientationMode.PyramidUp)
				xx = b.Origin.Bounds.Y;
			else
				xx = b.Origin.Bounds.X;

			if (y < xx)
				return -1;
			if (y > xx)
				return 1;
			return 0;
		}
	}

	/// <summary>
	/// Orders by the origin's breadth-axis position: X in PyramidUp mode and Y otherwise.
	/// </summary>
	internal class DoubleComparer : IComparer<LayoutLink>
	{
		private OrientationMode mode;

		public DoubleComparer(OrientationMode mode)
		{
			this.mode = mode;
		}

		public int Compare(LayoutLink a, LayoutLink b)
		{
			double x = 0;
			if (mode == OrientationMode.PyramidUp)
				x = a.Origin.Bounds.X;
			else
				x = a.Origin.Bounds.Y;

			double xx = 0;
			if (mode == OrientationMode.PyramidUp)
				xx = b.Origin.Bounds.X;
			else
				xx = b.Origin.Bounds.Y;

			if (x < xx)
				return -1;
			if (x > xx)
				return 1;
			return 0;
		}
	}
}
