/*
 * Arranges a graph as a tree. Arrange copies the graph into a LayoutModel and picks a single root,
 * adding a temporary root when there are several sources. A depth-first walk then numbers the
 * nodes, and an edge counts as reversed when its destination was finished earlier (edges down the
 * tree) and as forward otherwise (edges closing a cycle). BuildBranch turns the graph into
 * TreeBranch objects, which are measured and placed. Finally the temporary root is removed and
 * node bounds and link points are copied back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using IxvoTran.Diagramming.Layout;

[Access(LayoutMode.None)]
internal class TreeLayoutArranger
{
	private LayoutModel data;
	private Dictionary<LayoutVertex, int> visitOrder;
	private int visitIndex;
	/// <summary>
	/// Open forks; a merge point reached while one is open is handed to the innermost fork instead
	/// of being built in place.
	/// </summary>
	private Stack<MergeItem> multipleLeafSegs;
	private Dictionary<LayoutVertex, bool> nodeVisited;
	private Dictionary<LayoutVertex, int> order;
	private Dictionary<LayoutVertex, int> processOrder;
	private int processIndex;
	/// <summary>
	/// One NodeItem per vertex; a vertex found here already has a branch, which the pass over
	/// independent parts relies on.
	/// </summary>
	private Dictionary<LayoutVertex, NodeItem> segments;
	private TreeLayoutOptions settings;

	public TreeLayoutArranger()
	{
	}

	public bool Arrange(IGraph graph, TreeLayoutOptions options)
	{
		data = new LayoutModel(graph);
		if (data.Nodes.Count == 0)
			return false;

		settings = options;

		visitOrder = new Dictionary<LayoutVertex, int>();
		multipleLeafSegs = new Stack<MergeItem>();
		visitIndex = 0;
		segments = new Dictionary<LayoutVertex, NodeItem>();

		List<LayoutVertex> sources = FindRoots();
		LayoutVertex root = null, realRoot = null;
		List<LayoutEdge> temp = new List<LayoutEdge>();
		if (sources.Count == 0)
			root = data.Nodes[0];
		if (sources.Count == 1)
			root = sources[0];
		// A 20 by 20 virtual root with one edge to each source lets the walk below reach them all;
		// both are removed again before results are copied out.
		if (sources.Count > 1)
		{
			realRoot = root = new LayoutVertex(new RectangleF(0, 0, 20, 20));
			foreach (LayoutVertex node in sources)
				temp.Add(new LayoutEdge(realRoot, node));
			data.Nodes.Add(realRoot);
			foreach (LayoutEdge link in temp)
				data.Links.Add(link);
		}

		nodeVisited = new Dictionary<LayoutVertex, bool>();
		processOrder = new Dictionary<LayoutVertex, int>();
		processIndex = 0;
		BFS(root);
		// Some node was not reached from root, so it has no post-order number; with no sources
		// this happens when Nodes[0] does not reach the rest.
		if (processOrder.Count < data.Nodes.Count)
			return false;

		order = ResetOrder(root);

		TreeBranch arrseg = BuildRootBranch(root);
		float w = arrseg.MeasureBreadth(settings.BranchPadding, settings.LinkPadding, settings.Orientation);
		arrseg.PlaceChildren(w / 2, 0, settings.NodeDistance, settings.Orientation);

		if (realRoot != null)
			data.Nodes.Remove(realRoot);
		foreach (LayoutEdge link in temp)
			data.Links.Remove(link);

		// transfer node bounds & link geometry to diagram elements
		foreach (LayoutVertex node in data.Nodes)
		{
			if (node.Node != null)
			{
				node.Node.Bounds = node.Bounds;
			}
		}
		foreach (LayoutEdge link in data.Links)
		{
			if (link.Link != null)
			{
				PointList points = link.Tag as PointList;
				if (points != null)
					link.Link.SetPoints(new System.Collections.ArrayList(points));
			}
		}

		return true;
	}

	internal TreeBranch BuildRootBranch(LayoutVertex root)
	{
		return BuildBranch(root, null, 0, false, false);
	}

	/// <summary>
	/// force makes an already visited vertex return null, ending a loop; force2 stops merge points
	/// from being handed to the open fork. With no parent the root is wrapped in a LayerItem and
	/// vertices still lacking a branch are attached afterwards.
	/// </summary>
	internal TreeBranch BuildBranch(LayoutVertex current, TreeBranch parent, int depth, bool force, bool force2)
	{
		List<TreeBranch> children = new List<TreeBranch>();
		TreeBranch retseg;

		if (parent == null)
		{
			retseg = new LayerItem(this);
			children.Add(BuildBranch(current, retseg, 0, false,false));
		}
		else
		{
			NodeItem seg = GetOrCreateBlock(current);
			retseg = seg;

			bool wasThere = HasVisitOrder(current);
			if (!wasThere)
			{
				visitOrder[current] = visitIndex++;
			}

			// A merge point (more than one reversed in-link) inside a fork is deferred to that
			// fork and built later by the LayerItem pass below.
			if (CountReversedInLinks(current) > 1 && multipleLeafSegs.Count > 0 && !force2)
			{
				multipleLeafSegs.Peek().AddMergeNode(seg);
				return retseg;
			}

			if (wasThere && force)
				return null;

			// Forward in-links raise depth before it is stored, and forward out-links lower it for
			// the children: depth 1 with one forward in-link and none out stores 2 and passes on
			// 2.
			depth += CountForwardInLinks(current);
			retseg.LoopDepth = depth;
			depth -= CountForwardOutLinks(current);

			int outDegree = CountReversedOutLinks(current);
			// One tree child gives a LayerItem chain; several give a MergeItem that becomes the
			// open fork and restarts depth at 0.
			if (outDegree == 1)
			{
				retseg = new LayerItem(this, seg);
			}

			if (outDegree > 1)
			{
				MergeItem fork = new MergeItem(this, seg);
				multipleLeafSegs.Push(fork);
				retseg = fork;
				depth = 0;
			}

			foreach (LayoutEdge outLink in current.OutLinks)
			{
				retseg.currentLink = outLink;
				TreeBranch childSeg = BuildBranch(outLink.Destination, retseg, depth, true, false);
				// a segment may be null when the end of a loop is detected
				if (childSeg != null)
				{
					childSeg.IncomingLink = outLink;
					children.Add(childSeg);
				}
			}

			if (outDegree > 1 && multipleLeafSegs.Count > 0)
				multipleLeafSegs.Pop();

			// A fork nested directly in another fork gets its own LayerItem unless EndsInLeaf
			// holds, so its collected nodes are built under that layer.
			if (parent is MergeItem && retseg is MergeItem && !EndsInLeaf(retseg))
			{
				LayerItem msepath = new LayerItem(this);
				msepath.AddChild(retseg);
				children.Clear();
				children.Add(retseg);
				retseg = msepath;
			}
		}

		// Nodes reported by GetNodes are built with force2 set, so they are placed under this
		// layer rather than being deferred again.
		if (retseg is LayerItem)
		{
			foreach (TreeBranch child in children)
			{
				List<LayoutVertex> ends = child.GetNodes();
				if (ends != null)
				{
					foreach (LayoutVertex node in ends)
					{
						BuildBranch(node, retseg, depth, false, true);
					}
				}
			}
		}

		if (parent != null)
			parent.AddChild(retseg);
		else
		{
			// handle independent portions of the graph
			Queue<LayoutVertex> queue = new Queue<LayoutVertex>();
			// Each vertex without a NodeItem is attached under the nearest LayerItem above a
			// predecessor that has one; if none of its predecessors has one yet, it is requeued.
			foreach (LayoutVertex node in data.Nodes)
			{
				if (!segments.ContainsKey(node))
					queue.Enqueue(node);
			}

			while (queue.Count > 0)
			{
				LayoutVertex node = queue.Dequeue();
				if (node.InLinks.Count == 0 ||
					segments.ContainsKey(node))
					continue;

				LayoutVertex source = node.InLinks[0].Origin;
				foreach (LayoutEdge link in node.InLinks)
				{
					if (segments.ContainsKey(link.Origin))
					{
						source = link.Origin;
						break;
					}
				}
				if (!segments.ContainsKey(source))
					queue.Enqueue(node);
				else
				{
					TreeBranch pred = GetOrCreateBlock(source);
					BuildBranch(node, FindOrthSegm(pred), 0, true, true);
				}
			}
		}

		return retseg;
	}

	/// <summary>
	/// Starts at seg itself; null when no LayerItem is found up the chain.
	/// </summary>
	private static LayerItem FindOrthSegm(TreeBranch seg)
	{
		if (seg == null)
			return null;

		if (seg is LayerItem)
			return seg as LayerItem;

		return FindOrthSegm(seg.parentBranch);
	}

	/// <summary>
	/// True only when there is exactly one end node, it has exactly one reversed out-link, and that
	/// link's destination is a merge point while a fork is open.
	/// </summary>
	bool EndsInLeaf(TreeBranch pathSegment)
	{
		List<LayoutVertex> ends = pathSegment.GetNodes();
		if (ends != null)
		{
			if (ends.Count == 1)
			{
				List<LayoutEdge> desc = KeepReversedLinks(ends[0].OutLinks);
				if (desc.Count != 1)
					return false;


				if (CountReversedInLinks(desc[0].Destination) > 1 && multipleLeafSegs.Count > 0)
					return true;
			}
		}

		return false;
	}

	internal NodeItem GetOrCreateBlock(LayoutVertex key)
	{
		if (segments.ContainsKey(key))
		{
			return segments[key];
		}

		NodeItem seg = new NodeItem(this, key);
		segments[key] = seg;

		return seg;
	}

	internal List<LayoutVertex> FindRoots()
	{
		List<LayoutVertex> result = new List<LayoutVertex>();

		foreach (LayoutVertex node in data.Nodes)
			if (IsRoot(node))
				result.Add(node);

		return result;
	}

	internal int CountReversedOutLinks(LayoutVertex n)
	{
		int result = 0;

		foreach (LayoutEdge link in n.OutLinks)
		{
			if (IsReversed(link))
				result++;
		}

		return result;
	}

	internal int CountReversedInLinks(LayoutVertex n)
	{
		int result = 0;

		foreach (LayoutEdge link in n.InLinks)
		{
			if (IsReversed(link))
				result++;
		}

		return result;
	}

	internal int CountForwardOutLinks(LayoutVertex n)
	{
		int result = 0;

		foreach (LayoutEdge link in n.OutLinks)
		{
			if (IsForward(link))
				result++;
		}

		return result;
	}

	internal int CountForwardInLinks(LayoutVertex n)
	{
		int result = 0;

		foreach (LayoutEdge link in n.InLinks)
		{
			if (IsForward(link))
				result++;
		}

		return result;
	}

	internal bool HasVisitOrder(LayoutVertex n)
	{
		return visitOrder.ContainsKey(n);
	}

	internal bool IsRoot(LayoutVertex n)
	{
		return InDegree(n) == 0;
	}

	internal bool IsLeaf(LayoutVertex n)
	{
		return OutDegree(n) == 0;
	}

	internal int InDegree(LayoutVertex n)
	{
		return n.InLinks.Count;
	}

	internal int OutDegree(LayoutVertex n)
	{
		return n.OutLinks.Count;
	}

	internal bool IsForward(LayoutEdge l)
	{
		return !IsReversed(l);
	}

	/// <summary>
	/// Self-links compare equal and so count as forward; throws if either end has no post-order
	/// number.
	/// </summary>
	internal bool IsReversed(LayoutEdge l)
	{
		LayoutVertex src = l.Origin, dst = l.Destination;
		return processOrder[dst] < processOrder[src];
	}

	/// <summary>
	/// Depth-first, numbering a node after all its out-links: R -&gt; A -&gt; B gives B 0, A 1, R
	/// 2, so R-&gt;A is reversed and a link B-&gt;R is forward.
	/// </summary>
	private void BFS(LayoutVertex n)
	{
		if (nodeVisited.ContainsKey(n))
			return;

		nodeVisited[n] = true;
		foreach (LayoutEdge link in n.OutLinks)
			BFS(link.Destination);

		processOrder[n] = processIndex++;
	}

	/// <summary>
	/// Breadth-first numbering over reversed out-links only, exposed as TopologicalOrder; each
	/// vertex keeps its first number.
	/// </summary>
	private Dictionary<LayoutVertex, int> ResetOrder(LayoutVertex start)
	{
		Dictionary<LayoutVertex, int> result = new Dictionary<LayoutVertex, int>();
		Queue<LayoutVertex> q = new Queue<LayoutVertex>();
		int index = 0;
		q.Enqueue(start);
		result[start] = index++;
		while (q.Count > 0)
		{
			LayoutVertex n = q.Dequeue();
			foreach (LayoutEdge link in KeepReversedLinks(n.OutLinks))
			{
				LayoutVertex dst = link.Destination;
				if (!result.ContainsKey(dst))
				{
					q.Enqueue(dst);
					result[dst] = index++;
				}
			}
		}
		return result;
	}

	internal List<LayoutEdge> KeepReversedLinks(List<LayoutEdge> list)
	{
		List<LayoutEdge> result = new List<LayoutEdge>();
		foreach (LayoutEdge link in list)
		{
			if (IsReversed(link))
				result.Add(link);
		}

		return result;
	}

	public float LinkPadding
	{
		get { return settings.LinkPadding; }
	}

	internal Dictionary<LayoutVertex, int> TopologicalOrder
	{
		get { return order; }
	}
}
