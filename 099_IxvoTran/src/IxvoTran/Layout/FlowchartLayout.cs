/*
 * Lays out a directed graph as a flowchart by building a tree of blocks, then sizing and
 * positioning that tree. Arrange picks or creates a single root and numbers nodes in depth-first
 * post-order. A link counts as forward when its target has a lower number. It also computes a
 * breadth-first order over forward links. The recursive Arrange overload turns nodes into
 * FlowchartNode, FlowchartSequence and FlowchartBranching blocks, using a stack of open branchings
 * to collect join targets. Node bounds and link point lists are then written back to their
 * elements; every link classifier reads m_Levels, so the level pass must come first.
 */
using System.Collections.Generic;
using Windows.Foundation;

namespace IxvoTran.Layout
{
	internal class FlowchartLayout
	{
		private Graph m_Graph;
		private Dictionary<GraphNode, int> m_Numbering;
		private int m_CurrentNumber;
		/// <summary>
		/// Open branchings, innermost on top; a node with several forward incoming links met while
		/// one is open becomes a target of the top branching instead of being nested under the
		/// current path.
		/// </summary>
		private Stack<FlowchartBranching> m_context;
		private Dictionary<GraphNode, bool> m_Visited;
		private Dictionary<GraphNode, int> m_Orders;
		/// <summary>
		/// Depth-first post-order number per node; IsForwardLink indexes it for both ends of a
		/// link, so every node a link touches needs an entry.
		/// </summary>
		private Dictionary<GraphNode, int> m_Levels;
		private int m_CurrentOrder;
		/// <summary>
		/// One FlowchartNode per graph node; a key here also marks the node as already placed in
		/// the block tree.
		/// </summary>
		private Dictionary<GraphNode, FlowchartNode> m_FNodes;
		private FlowchartLayoutInfo m_Info;

		public double DistanceBack
		{
			get { return m_Info.distBack; }
		}

		public bool Arrange(IGraph graph, FlowchartLayoutInfo info)
		{
			m_Graph = new Graph(graph);

			if (m_Graph.m_Nodes.Count == 0)
				return false;

			m_Info = info;
			m_Numbering = new Dictionary<GraphNode, int>();
			m_context = new Stack<FlowchartBranching>();
			m_CurrentNumber = 0;

			m_FNodes = new Dictionary<GraphNode, FlowchartNode>();

			List<GraphNode> possibleRoots = ReturnRoots();
			GraphNode root = null;
			GraphNode aux = null;
			List<GraphLink> linksToAux = new List<GraphLink>();

			// No roots means every node has an incoming link, for example a pure cycle, so the
			// first node is used.
			if (possibleRoots.Count == 0)
				root = m_Graph.m_Nodes[0];
			if (possibleRoots.Count == 1)	// if there is only one start node
				root = possibleRoots[0];
			// there are more than 1 start nodes
			if (possibleRoots.Count > 1)
			{
				// A 20x20 helper node linked to every root gives the traversal one start; it and
				// its links are removed again after positioning.
				root = aux = new GraphNode(new Rect(0, 0, 20, 20));

				foreach (GraphNode nd in possibleRoots)
					linksToAux.Add(new GraphLink(aux, nd));

				m_Graph.m_Nodes.Add(aux);

				foreach (GraphLink link in linksToAux)
					m_Graph.m_Links.Add(link);
			}

			// Level computation

			m_Visited = new Dictionary<GraphNode, bool>();
			m_Levels = new Dictionary<GraphNode, int>();
			m_CurrentOrder = 0;
			// VisitNode only follows outgoing links, so any node unreachable from the root gets no
			// level and the count check below fails.
			VisitNode(root);

			// Fail if some nodes cannot be reached from the root
			if (m_Levels.Count < m_Graph.m_Nodes.Count)
				return false;

			// Order computation

			m_Orders = ComputeBFSVisitOrder(root);

			// Arrange

			FlowchartBlock block = Arrange(root);
			// The root block is centered on half its breadth across the flow, and the flow starts
			// at 0.
			double x = block.GetSize(info.spacingWidth, info.distBack, info.layout) / 2;
			block.SetPosition(x, 0, info.distFlow, info.layout);

			// Take out the aux node if it was necessary to insert one
			if (aux != null)
				m_Graph.m_Nodes.Remove(aux);

			// take out the aux links we added
			foreach (GraphLink link in linksToAux)
				m_Graph.m_Links.Remove(link);

			// Fix layout of separate nodes
			foreach (GraphNode node in m_Graph.m_Nodes)
			{
				// Copies the computed bounds to the node's mnd element, when it has one.
				if (node.mnd != null)
					node.mnd.mDesiredPosition = node.Bounds;
			}

			// Fix layout of separated link
			foreach (GraphLink link in m_Graph.m_Links)
			{
				if (link.mElement != null)
				{
					// Only links whose aux holds a List<Point> get points pushed to their element.
					List<Point> spts = link.aux as List<Point>;
					if (spts != null)
						link.mElement.SetDesiredSpts(spts);
				}
			}

			// layout succesfull
			return true;
		}

		internal FlowchartBlock Arrange(GraphNode node)
		{
			return Arrange(node, null, 0, false, false);
		}

		/// <summary>
		/// With no context this is the top-level call: it wraps everything in a sequence, then
		/// places nodes the main walk left out. Otherwise it builds the block for one node, adds it
		/// to context and returns it. It returns null when the node was already placed and was
		/// reached as a link target.
		/// </summary>
		internal FlowchartBlock Arrange(GraphNode node, FlowchartBlock context, int splitDist, bool isTarget, bool isSep)
		{
			List<FlowchartBlock> blocks = new List<FlowchartBlock>();
			FlowchartBlock result;

			if (context == null)
			{
				result = new FlowchartSequence(this);
				blocks.Add(Arrange(node, result, 0, false, false));
			}
			else
			{
				FlowchartNode current = ReturnFlowchartNode(node);
				result = current;

				bool numbered = IsNumbered(node);
				if (!numbered)
					m_Numbering[node] = m_CurrentNumber++;

				// A join node reached from inside a branching is registered as that branching's
				// target and returned without its subtree; isSep bypasses this so targets can
				// later be placed after the branching.
				if (NForwardIncomingLinks(node) > 1 && m_context.Count > 0 && !isSep)
				{
					m_context.Peek().AddTarget(current);
					return result;
				}

				// Already numbered and reached along a link means it is placed elsewhere, so the
				// caller drops it.
				if (numbered && isTarget)
					return null;

				// splitDist counts open back-link lanes: entering with 0 at a node with 2 back
				// incoming links gives NBack 2, and 1 back outgoing link passes 1 on to children.
				splitDist += NBackIncomingLinks(node);
				result.NBack = splitDist;
				splitDist -= NBackOutgoingLinks(node);

				// Zero forward links leaves the bare node as result; one makes a sequence headed
				// by the node; more makes a branching pushed as the new innermost context with its
				// own lane count starting at 0.
				int count = NForwardOutgoingLinks(node);
				if (count == 1)
					result = new FlowchartSequence(this, current);
				if (count > 1)
				{
					FlowchartBranching res = new FlowchartBranching(this, current);
					m_context.Push(res);
					result = res;
					splitDist = 0;
				}

				foreach (GraphLink link in node.mOutgoingLinks)
				{
					// m_Set records the link currently being followed while its target subtree is
					// built.
					result.m_Set = link;
					FlowchartBlock right = Arrange(link.mToNode, result, splitDist, true, false);
					if (right != null)
					{
						right.StartSet = link;
						blocks.Add(right);
					}
				}

				if (count > 1 && m_context.Count > 0)
					m_context.Pop();

				// A branching nested directly in another branching is wrapped in its own sequence
				// unless DirectTarget holds. The sequence then receives the branching's targets
				// below instead of the outer branching.
				if (context is FlowchartBranching && result is FlowchartBranching && !DirectTarget(result))
				{
					FlowchartSequence seq = new FlowchartSequence(this);
					seq.Add(result);
					blocks.Clear();
					blocks.Add(result);
					result = seq;
				}
			}

			// Targets collected by child branchings are placed after them in this sequence; isSep
			// true skips the join test, and isTarget false stops already numbered nodes from being
			// rejected.
			if (result is FlowchartSequence)
			{
				foreach (FlowchartBlock block in blocks)
				{
					List<GraphNode> targets = block.GetTargets();
					if (targets != null)
					{
						foreach (GraphNode target in targets)
							Arrange(target, result, splitDist, false, true);
					}
				}
			}


			if (context != null)
			{
				context.Add(result);
				return result;
			}


			Queue<GraphNode> queue = new Queue<GraphNode>();
			// Arrange the separated structures

			// queue all nodes that are yet to be arranged
			foreach (GraphNode nd in m_Graph.m_Nodes)
			{
				if (!m_FNodes.ContainsKey(nd))
					queue.Enqueue(nd);
			}

			// Nodes not placed yet are attached after the sequence holding their first incoming
			// link's source; if that source is not placed either, the node is requeued to wait for
			// it.
			while (queue.Count > 0)
			{
				GraphNode next = queue.Dequeue();
				// skip nodes without incoming links and already arranged nodes
				if ((next.mIncomingLinks.Count == 0) || (m_FNodes.ContainsKey(next)))
					continue;

				GraphNode ssource = next.mIncomingLinks[0].mFromNode;
				if (!m_FNodes.ContainsKey(ssource))
				{
					queue.Enqueue(next);
					continue;
				}
				else
				{
					Arrange(next, ReturnSeqFor(ReturnFlowchartNode(ssource)), 0, true, true);
				}
			}

			return result;
		}


		/// <summary>
		/// Walks up the m_Context chain to the nearest enclosing sequence, or null if there is
		/// none.
		/// </summary>
		private static FlowchartSequence ReturnSeqFor(FlowchartBlock block)
		{
			if (block == null)
				return null;
			if (block is FlowchartSequence)
				return block as FlowchartSequence;

			return ReturnSeqFor(block.m_Context);
		}

		/// <summary>
		/// True only when the block has exactly one target, that target has exactly one forward
		/// outgoing link, that link's destination has more than one forward incoming link, and a
		/// branching is open.
		/// </summary>
		private bool DirectTarget(FlowchartBlock block)
		{
			List<GraphNode> targets = block.GetTargets();
			if (targets != null)
			{
				if (targets.Count == 1)
				{
					List<GraphLink> target_arcs = ValidateLinks(targets[0].mOutgoingLinks);
					if (target_arcs.Count == 1)
					{
						if (NForwardIncomingLinks(target_arcs[0].mToNode) > 1)
						{
							if (m_context.Count > 0)
								return true;
						}
					}
				}
			}
			return false;
		}


		/// <summary>
		/// Creates the block on first request and returns the same instance afterwards.
		/// </summary>
		internal FlowchartNode ReturnFlowchartNode(GraphNode node)
		{
			if (m_FNodes.ContainsKey(node))
				return m_FNodes[node];

			FlowchartNode flowchartnode = new FlowchartNode(this, node);
			m_FNodes[node] = flowchartnode;
			return flowchartnode;
		}


		internal List<GraphNode> ReturnRoots()
		{
			List<GraphNode> roots = new List<GraphNode>();
			foreach (GraphNode node in m_Graph.m_Nodes)
			{
				if (IsRoot(node))
					roots.Add(node);
			}
			return roots;
		}

		internal int NForwardOutgoingLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink link in node.mOutgoingLinks)
			{
				if (IsForwardLink(link))
					count++;
			}
			return count;
		}

		internal int NForwardIncomingLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink link in node.mIncomingLinks)
			{
				if (IsForwardLink(link))
					count++;
			}
			return count;
		}

		internal int NBackOutgoingLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink link in node.mOutgoingLinks)
			{
				if (IsBackLink(link))
					count++;
			}
			return count;
		}

		internal int NBackIncomingLinks(GraphNode node)
		{
			int count = 0;
			foreach (GraphLink link in node.mIncomingLinks)
			{
				if (IsBackLink(link))
					count++;
			}
			return count;
		}

		internal bool IsNumbered(GraphNode node)
		{
			return m_Numbering.ContainsKey(node);
		}

		internal bool IsRoot(GraphNode node)
		{
			return NIncomingLinks(node) == 0;
		}

		internal bool IsSink(GraphNode node)
		{
			return NOutgoingLinks(node) == 0;
		}

		internal int NIncomingLinks(GraphNode target)
		{
			return target.mIncomingLinks.Count;
		}

		internal int NOutgoingLinks(GraphNode source)
		{
			return source.mOutgoingLinks.Count;
		}

		internal bool IsBackLink(GraphLink arc)
		{
			return !IsForwardLink(arc);
		}

		/// <summary>
		/// Post-order gives a lower number to anything finished before the source, so tree and
		/// cross links are forward; links to a node still on the walk, and self-loops (equal
		/// numbers), count as back links.
		/// </summary>
		internal bool IsForwardLink(GraphLink arc)
		{
			GraphNode fromNode = arc.mFromNode;
			GraphNode toNode = arc.mToNode;

			return m_Levels[toNode] < m_Levels[fromNode];
		}

		/// <summary>
		/// Numbers a node only after all its descendants: for A-&gt;B-&gt;C, C gets 0, B 1, A 2, so
		/// a link C-&gt;A compares 2 against 0 and is a back link.
		/// </summary>
		void VisitNode(GraphNode node)
		{
			if (m_Visited.ContainsKey(node))
				return;

			m_Visited[node] = true;

			// mark subnodes
			foreach (GraphLink arc in node.mOutgoingLinks)
				VisitNode(arc.mToNode);

			m_Levels[node] = m_CurrentOrder++;
		}

		/// <summary>
		/// Breadth-first numbering from 0 along forward links only; a node keeps the number of the
		/// first time it is reached.
		/// </summary>
		Dictionary<GraphNode, int> ComputeBFSVisitOrder(GraphNode root)
		{
			Dictionary<GraphNode, int> result = new Dictionary<GraphNode, int>();
			Queue<GraphNode> queue = new Queue<GraphNode>();

			int nextOrder = 0;

			queue.Enqueue(root);
			result[root] = nextOrder++;

			while (queue.Count > 0)
			{
				GraphNode u = queue.Dequeue();

				foreach (GraphLink arc in ValidateLinks(u.mOutgoingLinks))
				{
					GraphNode v = arc.mToNode;

					if (result.ContainsKey(v))
						continue;

					queue.Enqueue(v);
					result[v] = nextOrder++;
				}
			}

			return result;
		}

		internal List<GraphLink> ValidateLinks(List<GraphLink> links)
		{
			List<GraphLink> result = new List<GraphLink>();

			foreach (GraphLink link in links)
			{
				if (IsForwardLink(link))
					result.Add(link);
			}

			return result;
		}

		internal Dictionary<GraphNode, int> Orders
		{
			get { return m_Orders; }
		}
	}

	/// <summary>
	/// Base of the block tree; GetSize must run before SetPosition because positioning reads the
	/// sizes and lane counts it stores.
	/// </summary>
	internal abstract class FlowchartBlock
	{
		protected double m_height;
		protected double m_width;
		protected int m_NBack;
		/// <summary>
		/// Largest NBack within the block, set by GetSize, which fixes how many back-link lanes the
		/// block reserves.
		/// </summary>
		internal int m_StartIndex;
		protected bool m_isConn;
		protected FlowchartLayout m_layout;
		private GraphLink m_StartSet;
		internal GraphLink m_Set;
		internal FlowchartBlock m_Context;

		/// <summary>
		/// Width reads m_height and Height reads m_width; FlowchartSequence.GetSize and its
		/// back-link routing use this pairing.
		/// </summary>
		internal double Width
		{
			get { return m_height; }
		}

		internal double Height
		{
			get { return m_width; }
		}

		internal int NBack
		{
			get { return m_NBack; }
			set { m_NBack = value; }
		}

		/// <summary>
		/// Set once a FlowchartNode has been positioned; sequences skip such blocks, so a shared
		/// node is placed only the first time.
		/// </summary>
		internal bool isConnector
		{
			get { return m_isConn; }
		}

		internal GraphLink StartSet
		{
			get { return m_StartSet; }
			set { m_StartSet = value; }
		}

		internal abstract double GetSize(double spacingWidth, double spacingHeight, Orientation layout);
		internal abstract double SetPosition(double origin, double i, double distFlow, Orientation layout);

		protected FlowchartBlock(FlowchartLayout layout)
		{
			m_layout = layout;
		}

		internal abstract List<GraphLink> GetOutgoingLinks();

		internal abstract List<GraphLink> GetIncomingLinks();

		/// <summary>
		/// Records this block as the parent, which ReturnSeqFor follows upward.
		/// </summary>
		internal virtual void Add(FlowchartBlock block)
		{
			block.m_Context = this;
		}

		internal virtual bool VerifyDistFlowCondition(FlowchartBlock block)
		{
			return true;
		}

		protected List<GraphLink> ValidateBackLinks(List<GraphLink> set)
		{
			List<GraphLink> result = new List<GraphLink>();

			foreach (GraphLink link in set)
			{
				if (m_layout.IsBackLink(link))
					result.Add(link);
			}

			return result;
		}

		internal virtual List<GraphNode> GetTargets()
		{
			return null;
		}
	}
}
