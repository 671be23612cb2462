using System;
using System.Windows;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
	[Access(AccessType.Public)]
	internal class FlowchartLayoutInfo
	{
		/// <summary>
		/// Current orientation of the diagram.
		/// </summary>
		private Orientation orientation;

		private double branchPadding = 45;
		private double linkPadding = 15;
		private double nodeDistance = 75;


		public FlowchartLayoutInfo()
		{
		}

		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Space reserved for sinking back links in branches of gate nodes.
		/// </summary>
		public double BranchPadding
		{
			get
			{
				return branchPadding;
			}
			set
			{
				branchPadding = value;
			}
		}

		/// <summary>
		/// Distance between links with common horizontal segment.
		/// </summary>
		public double LinkPadding
		{
			get
			{
				return linkPadding;
			}
			set
			{
				linkPadding = value;
			}
		}

		/// <summary>
		/// Distance between nodes.
		/// </summary>
		public double NodeDistance
		{
			get
			{
				return nodeDistance;
			}
			set
			{
				nodeDistance = value;
			}
		}
	}

	/// <summary>
	/// Represents the entire facility for flowchart layout arrangement.
	/// </summary>
	[Access(AccessType.Public)]
	internal class FlowchartLayout
	{
		/// <summary>
		/// The Graph wrapper object which we layout.
		/// </summary>
		private Graph diagram;

		/// <summary>
		/// Order in which the nodes are first visited while composing blocks.
		/// </summary>
		private Dictionary<GraphNode, int> nodeOrder;

		/// <summary>
		/// Counter to use in the nodeOrder IDictionary.
		/// </summary>
		private int progressCounter;

		/// <summary>
		/// FlowchartBranching elements to register merges to.
		/// </summary>
		private Stack<FlowchartBranching> branchings;

		/// <summary>
		/// Pointer to the nodes in the diagram, which have already been visited.
		/// </summary>
		private Dictionary<GraphNode, bool> visitedNodes;

		/// <summary>
		/// Postorder numbering of the nodes in the diagram.
		/// </summary>
		private Dictionary<GraphNode, int> postOrder;

		/// <summary>
		/// Topological generation numbering of the nodes in the diagram.
		/// </summary>
		private Dictionary<GraphNode, int> topologicalOrder;

		/// <summary>
		/// Upper bound for the numbering of the nodes in the diagram.
		/// </summary>
		private int searchCounter;

		/// <summary>
		/// Contains the FlowchartNode's corresponding to the original graph nodes.
		/// </summary>
		private Dictionary<GraphNode, FlowchartNode> flowchartNodes;

		/// <summary>
		/// Layout parameters.
		/// </summary>
		private FlowchartLayoutInfo layoutInfo;


		public FlowchartLayout()
		{
		}

		/// <summary>
		/// Explores the graph structure computing links direction and node positions.
		/// </summary>
		/// <param name="graph">Graph object.</param>
		/// <param name="info">Diagram layout information.</param>
		/// <returns>Method's return value is false in case that the diagram is empty
		/// or not all nodes can be reached from the start node.</returns>
		public bool Arrange(IGraph graph, FlowchartLayoutInfo info)
		{
			// The flowchart arrangement needs a graph, which is easy to be iterated.
			diagram = new Graph(graph);

			if (diagram.Nodes.Count == 0)
				return false;

			layoutInfo = info;
			nodeOrder = new Dictionary<GraphNode, int>();
			branchings = new Stack<FlowchartBranching>();
			progressCounter = 0;
			flowchartNodes = new Dictionary<GraphNode, FlowchartNode>();

			// Search for a root node
			List<GraphNode> startNodes = GetStartNodes();
			GraphNode startNode = null;
			GraphNode fakeStartNode = null;
			List<GraphLink> fakeLinks = new List<GraphLink>();

			// With zero roots the graph is cyclic, and the first node is used as the start.
			if (startNodes.Count == 0)
			{
				// There are no root nodes due to cycles.
				startNode = diagram.Nodes[0];
			}

			if (startNodes.Count == 1)
			{
				startNode = startNodes[0];
			}

			if (startNodes.Count > 1)
			{
				// There are multiple roots. A fake node is added as parent to all of them.
				fakeStartNode = startNode = new GraphNode(new Rect(0, 0, 20, 20));
				foreach (GraphNode node in startNodes)
				{
					fakeLinks.Add(new GraphLink(fakeStartNode, node));
				}
				// its temporaly inserted in the graph
				diagram.Nodes.Add(fakeStartNode);
				foreach (GraphLink link in fakeLinks)
				{
					diagram.Links.Add(link);
				}
			}

			// Do postorder link traverse
			visitedNodes = new Dictionary<GraphNode, bool>();
			postOrder = new Dictionary<GraphNode, int>();
			searchCounter = 0;
			DepthFirstSearch(startNode);

			// Not all nodes reachable from the start node
			if (postOrder.Count < diagram.Nodes.Count)
				return false;

			// Several nodes might have the same descending order from Start.
			// To provide certain rearrangement, the downward link priority needs to be respected.
			// This dictionary is one the most useful containers in the layout arrangement.
			topologicalOrder = TopologicalSort(startNode);

			// Making the inner blocks
			FlowchartBlock block = ComposeFlowChart(startNode);

			// Layout node positions
			double chartSize = block.Measure(info.BranchPadding, info.LinkPadding, info.Orientation);
			block.Arrange(chartSize / 2, 0, info.NodeDistance, info.Orientation);

			// Remove temporary elements
			if (fakeStartNode != null)
			{
				diagram.Nodes.Remove(fakeStartNode);
			}
			foreach (GraphLink link in fakeLinks)
			{
				diagram.Links.Remove(link);
			}

			// Update positions of nodes
			foreach (GraphNode node in diagram.Nodes)
			{
				// Only wrapper nodes backed by a real diagram node are written back; the temporary
				// root has none.
				if (node.Node != null)
				{
					node.Node.Bounds = node.Bounds;
				}
			}
			// and link points
			foreach (GraphLink link in diagram.Links)
			{
				if (link.Link != null)
				{
					// Only links whose Data holds a PointList get new points; other links are left
					// unchanged.
					PointList list = link.Data as PointList;
					if (list != null)
						link.Link.SetPoints(new System.Collections.ArrayList(list));
				}
			}

			return true;
		}

		/// <summary>
		/// Assings <c>FlowchartBlock</c> to each node in the diagram
		/// and composes compound blocks for multi-node fragments. At the end,
		/// all blocks are joined by a virtual root outer block.
		/// </summary>
		/// <param name="startNode">Node from which the search is started.</param>
		/// <returns>An outer block composed from all diagram nodes.</returns>
		internal FlowchartBlock ComposeFlowChart(GraphNode startNode)
		{
			return ComposeBlocks(startNode, null, 0, false, false);
		}

		internal FlowchartBlock ComposeBlocks(GraphNode node, FlowchartBlock parentBlock, int loopDepth, bool onlyNotVisited, bool ignoreMerge)
		{
			// To collect all children blocks for ValidateStructure
			List<FlowchartBlock> blocks = new List<FlowchartBlock>();

			FlowchartBlock block;
			if (parentBlock == null)
			{
				// Case 1: There is a start node, which has no yet
				// been visited, but while the search is in progress

				// A common parent entity is created.
				block = new FlowchartSequence(this);
				// and collects new blocks recuersively.
				blocks.Add(ComposeBlocks(node, block, 0, false, false));
			}
			else
			{
				FlowchartNode currentBlock = GetFlowchartNode(node);
				// The current node is the first processed node in the diagram
				block = currentBlock;
				bool visited = IsVisited(node);

				if (!visited)
				{
					// nodeOrder doubles as the visited set that IsVisited reads, so the first
					// visit also records the order.
					nodeOrder[node] = progressCounter++;
				}

				// Only nodes with more than one upward (downward) links are encountered as
				// merges, when we process it, while being on the last branching.
				// However, merges which span more than one branching,
				// are not registered to the out link of the inmost branching
				if (this.GetIncomingDownLinks(node) > 1 && branchings.Count > 0 && !ignoreMerge)
				{
					// The current processed node is perceived as a merge. It's registered
					// to the last branching block, which will locate it wisely within the structure.
					branchings.Peek().RegisterMerge(currentBlock);
					// The children search is early finished, assuming the back links are already
					// located at some point in the merges collection of a branching.
					return block;
				}
				if (visited && onlyNotVisited)
					return null;

				// Incoming back links add to the depth before the block records it, and outgoing
				// ones subtract afterwards, so the node itself keeps the deeper level.
				loopDepth += GetIncomingLoopLinks(node);
				block.LoopDepth = loopDepth;
				loopDepth -= GetOutgoingLoopLinks(node);

				int outgoingDownLinks = GetOutgoingDownLinks(node);

				// Case 2: The counter of the downward outgoing links is 1, reason to start a sequence block.
				if (outgoingDownLinks == 1)
				{
					block = new FlowchartSequence(this, currentBlock);
				}

				// Case 3: The outgoing downward links of the node are more than one.
				// Generate a branching block as a root for some of following nodes in the action.
				if (outgoingDownLinks > 1)
				{
					FlowchartBranching branching = new FlowchartBranching(this, currentBlock);
					// A stack of branchings which don't comprise a validate structure in themselves,
					// is kept. The merges fall always to the top of the branchings.
					branchings.Push(branching);
					block = branching;

					// A branching is opened, so the loop depth is erased.
					loopDepth = 0;
				}

				// The links of the current node are accessed in the order they are declared in
				// the existing diagram. Merging of other branchings is being considered.
				// When the curr time node has missing opening branchings at its disposal,
				// it is collected to this last branching at the top of the stack.
				foreach (GraphLink link in node.OutLinks)
				{
					// Set before the recursion so the child can tell which link it is reached
					// through.
					block.currentLink = link;
					// onlyNotVisited is true, so a child that was already visited returns null and
					// is not added twice.
					FlowchartBlock child = ComposeBlocks(link.Destination, block, loopDepth, true, false);
					if (child != null)
					{
						child.IncomingLink = link;
						blocks.Add(child);
					}
				}

				// Erasing the last branching created before encountering the merge.
				if (outgoingDownLinks > 1 && branchings.Count > 0)
				{
					// Pops only after every branch has been composed, so merges reached inside the
					// branches register on this branching, not on an outer one.
					branchings.Pop();
				}

				// Case 4: Branching blocks are Sequenced when the branching is not followed
				// by a merge node of another branching.
				if (parentBlock is FlowchartBranching && block is FlowchartBranching
					 && !this.FollowedByMergeNode(block))
				{
					// A sequence is placed instead of the current branching block.
					FlowchartSequence seq = new FlowchartSequence(this);
					// The branching block is a first item in the underlying sequence.
					seq.Add(block);
					// Within the sequence, the branching replaces its own children in the
					// continuation pass below.
					blocks.Clear();
					blocks.Add(block);
					block = seq;
				}
			}

			// Case 5: The blocks which can continue in a downward horizontal line
			// are merged in a sequence with the current composition block.
			if (block is FlowchartSequence)
			{
				foreach (FlowchartBlock item in blocks)
				{
					List<GraphNode> linkDestinations = item.NextNodes();
					if (linkDestinations != null)
					{
						foreach (GraphNode destination in linkDestinations)
						{
							// ignoreMerge is true so that merge nodes are appended to the sequence
							// here instead of being registered again on a branching.
							ComposeBlocks(destination, block, loopDepth, false, true);
						}
					}
				}
			}

			// Final actions.
			if (parentBlock != null)
			{
				parentBlock.Add(block);
				return block;
			}

			// The process is reaching the end.

			// A start node was selected from the nodes which don't have a parent.
			// In a cyclic chart, these nodes need to be ensure that they're visited.
			// The other option, to select a node with one input link or a node which is a destination
			// of two nodes, which are already visited, doesn't match the current structure.
			// The algorithm needs to keep the integrity of the sub trees which are under a branching.
			// Another blocks joined to these sub-trees cannot be guaranteed to bypass the merge
			// in their parent branching.

			// Queue to remember the nodes which have bypassed a previous
			// visit, while the other node was not yet visited.
			Queue<GraphNode> unvisitedQueue = new Queue<GraphNode>();
			// Runs only at the top level: nodes that composition never reached are attached under
			// the sequence that holds their first predecessor.
			foreach (GraphNode node2 in diagram.Nodes)
			{
				if (!flowchartNodes.ContainsKey(node2))
				{
					unvisitedQueue.Enqueue(node2);
				}
			}
			while (unvisitedQueue.Count > 0)
			{
				GraphNode node3 = unvisitedQueue.Dequeue();
				// Nodes with no incoming links are skipped and never get a block here.
				if (node3.InLinks.Count == 0 || flowchartNodes.ContainsKey(node3))
				{
					continue;
				}
				GraphNode src = node3.InLinks[0].Origin;
				foreach (GraphLink inLink in node3.InLinks)
				{
					if (flowchartNodes.ContainsKey(inLink.Origin))
					{
						src = inLink.Origin;
						break;
					}
				}
				if (!flowchartNodes.ContainsKey(src))
				{
					// No predecessor has a block yet, so the node is queued again; a predecessor
					// that never gets a block would keep this loop running forever.
					unvisitedQueue.Enqueue(node3);
				}
				else
				{
					// The node is attached to the nearest sequence above its predecessor, with
					// merges ignored.
					ComposeBlocks(node3, GetSequence(GetFlowchartNode(src)), 0, true, true);
				}
			}

			return block;
		}

		/// <summary>
		/// Tests <paramref name="block"/> if it is a <c>FlowchartSequence</c>
		/// and if not returns the nearest ancestor sequence of the supplied block.
		/// </summary>
		private static FlowchartSequence GetSequence(FlowchartBlock block)
		{
			if (block == null)
			{
				return null;
			}
			if (block is FlowchartSequence)
			{
				return block as FlowchartSequence;
			}
			return GetSequence(block.parentBlock);
		}

		/// <summary>
		/// Checks whether the block is followed by a merge node of an enclosing branching.
		/// </summary>
		private bool FollowedByMergeNode(FlowchartBlock block)
		{
			List<GraphNode> nodes = block.NextNodes();
			if (nodes != null && nodes.Count == 1)
			{
				List<GraphLink> downLinks = this.GetDownLinks(nodes[0].OutLinks);
				// Check if the block is followed by a merge and also the current branching
				// will be the most inner unit (such a merge would no effect if the branching
				// is not the last one).
				if (downLinks.Count == 1 && this.GetIncomingDownLinks(downLinks[0].Destination) > 1
					 && branchings.Count > 0)
				{
					// True only while some branching is still open, since a merge has to register
					// on the innermost one.
					return true;
				}
			}
			return false;
		}

		public double LinkPadding
		{
			get
			{
				return this.layoutInfo.LinkPadding;
			}
		}

		/// <summary>
		/// Derived flowchart node for a given graph node is returned.
		/// </summary>
		/// <param name="node">The node to retrieve the <c>FlowchartNode</c> from.</param>
		internal FlowchartNode GetFlowchartNode(GraphNode node)
		{
			if (flowchartNodes.ContainsKey(node))
			{
				return flowchartNodes[node];
			}

			// Created on first request and cached, so each graph node maps to exactly one
			// FlowchartNode.
			FlowchartNode fcNode = new FlowchartNode(this, node);
			flowchartNodes[node] = fcNode;
			return fcNode;
		}

		/// <summary>
		/// Parent less nodes are taken from the diagram.
		/// </summary>
		/// <returns>Nodes in the diagram without any input links.</returns>
		internal List<GraphNode> GetStartNodes()
		{
			List<GraphNode> result = new List<GraphNode>();
			foreach (GraphNode item in diagram.Nodes)
			{
				if (IsStartNode(item))
				{
					result.Add(item);
				}
			}
			return result;
		}

		internal int GetOutgoingDownLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink edge in node.OutLinks)
			{
				if (IsDownLink(edge))
					count++;
			}
			return count;
		}

		internal int GetIncomingDownLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink edge in node.InLinks)
			{
				if (IsDownLink(edge))
					count++;
			}
			return count;
		}

		internal int GetOutgoingLoopLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink edge in node.OutLinks)
			{
				if (IsBackLink(edge))
					count++;
			}
			return count;
		}

		internal int GetIncomingLoopLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink edge in node.InLinks)
			{
				if (IsBackLink(edge))
					count++;
			}
			return count;
		}

		internal bool IsVisited(GraphNode node)
		{
			return nodeOrder.ContainsKey(node);
		}

		internal bool IsStartNode(GraphNode node)
		{
			return InDegree(node) == 0;
		}

		internal bool IsEndNode(GraphNode node)
		{
			return OutDegree(node) == 0;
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
			// Every link that is not a down link counts as a back link, self-loops included.
			return !IsDownLink(link);
		}

		internal bool IsDownLink(GraphLink link)
		{
			GraphNode src = link.Origin;
			GraphNode dest = link.Destination;
			// A link points down when its destination finishes earlier in the depth-first
			// postorder; this throws for nodes the search did not reach.
			return postOrder[dest] < postOrder[src];
		}

		/// <summary>
		/// Performs a depth-first search on the graph, using the specified GraphNode as
		/// the root.
		/// </summary>
		/// <param name="node">The root GraphNode where search begins.</param>
		private void DepthFirstSearch(GraphNode node)
		{
			// The visited check stops cycles; nodes get increasing numbers as their search
			// finishes, so leaves come first.
			if (visitedNodes.ContainsKey(node))
				return;

			visitedNodes[node] = true;
			foreach (GraphLink out_link in node.OutLinks)
			{
				DepthFirstSearch(out_link.Destination);
			}
			postOrder[node] = searchCounter++;
		}

		/// <summary>
		/// Creates generation numbering for graph. Performs BFS (breadth first search)
		/// along the downward links and for every node assigns generation number.
		/// Root node has first generation number, its direct children have second
		/// generation number, and so on.
		/// </summary>
		/// <param name="startNode">Root node, start vertex in BFS.</param>
		/// <returns>Collection of GraphNodeS as keys and generation numbers as values.</returns>
		private Dictionary<GraphNode, int> TopologicalSort(GraphNode startNode)
		{
			Dictionary<GraphNode, int> seq = new Dictionary<GraphNode, int>();
			Queue<GraphNode> bfsQueue = new Queue<GraphNode>();
			bfsQueue.Enqueue(startNode);
			int index = 0;
			// Numbers are given in order of discovery along down links: the start gets 0 and each
			// new node the next number, so these are discovery indexes, not generation levels.
			seq[startNode] = index++;

			while (bfsQueue.Count > 0)
			{
				GraphNode node = bfsQueue.Dequeue();
				List<GraphLink> outgoinLinks = GetDownLinks(node.OutLinks);

				foreach (GraphLink edge in outgoinLinks)
				{
					GraphNode destination = edge.Destination;
					if (!seq.ContainsKey(destination))
					{
						bfsQueue.Enqueue(destination);
						seq[destination] = index++;
					}
				}
			}

			return seq;
		}

		/// <summary>
		/// Clears the lists of the flow chart leaving only downward links.
		/// </summary>
		/// <param name="links">Links outgoing from some parent node.</param>
		/// <returns>List of links pointing down in the flow chart.</returns>
		internal List<GraphLink> GetDownLinks(List<GraphLink> links)
		{
			List<GraphLink> result = new List<GraphLink>();

			foreach (GraphLink edge in links)
			{
				if (IsDownLink(edge))
				{
					result.Add(edge);
				}
			}
			return result;
		}

		/// <summary>
		/// Topological generation numbering, generated by
		/// TopologicalSort method.
		/// </summary>
		internal Dictionary<GraphNode, int> TopologicalOrder
		{
			get
			{
				return topologicalOrder;
			}
		}
	}
}
