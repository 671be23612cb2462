/*
 * Lays out a diagram as a tree of nested layout items, then writes the resulting node bounds and
 * link routes back to the diagram. Layout copies the diagram into a working graph and picks a
 * single root, adding a temporary root if there are several sources. A depth-first pass numbers
 * the nodes so that each link can be classed as forward or back, and a breadth-first pass over the
 * forward links gives the topological order. BuildSubtree turns the nodes into nested
 * StackedGroup, MergeGroup and LayoutNodeItem2 items, which are then measured and arranged. The
 * traversal state (visited, visiting, cachedLayoutRepresentation, dfsOrder) is reset by Layout, so
 * the other members only work after Layout has set it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;
using IxvoTran.Geometry2D;

/// <summary>
/// Arranges a graph as a tree of nested layout items.
/// </summary>
[Marker(ItemKind.None)]
class LayoutGraph
{
    /// <summary>
    /// Gets the minimum gap between two graph links, as specified by
    /// <see cref="TreeLayoutSettings.LinkPadding"/>.
    /// </summary> 
    public double LinkPadding
    {
        // Reads options, which stays null until Layout has run on a non-empty graph.
        get { return options.LinkPadding; }
    }

    /// <summary>
    /// Gets the top-down traversal order of the logical graph.
    /// </summary>
    internal Dictionary<NodeLayout, int> TopologicalOrder
    {
        get { return topologicalOrder; }
    }

    /// <summary>
    /// Lays out a specified graph as a tree.
    /// </summary>
    /// <param name="document">The graph to lay out.</param>
    /// <param name="opts">Options passed to the algorithm.</param>
    /// <returns>
    /// <strong>True</strong> if the algorithm completes successfully,
    /// otherwise <strong>false</strong>.
    /// </returns>
    public bool Layout(IDiagramDocument document, TreeLayoutSettings opts)
    {
        // A new working graph is built on every call, and it is checked for emptiness before any
        // option or traversal state is reset.
        this.graph = new LayoutGraph2(document);

        // nothing to do
        if (this.graph.Nodes.Count == 0)
            return false;

        options = opts;
        visited = new Dictionary<NodeLayout, int>();
        visiting = new Stack<MergeGroup>();
        startupOrder = 0;
        cachedLayoutRepresentation = new Dictionary<NodeLayout, LayoutNodeItem2>();

        var roots = GetSourceNodes();
        NodeLayout root = null;
        NodeLayout parentRoot = null;
        List<AnnealingLink> artificialLinks = new List<AnnealingLink>();
        // No sources means every node has an in-link, as in a pure cycle A→B→A, so the first node
        // in the list serves as the root.
        if (roots.Count == 0)
        {
            root = this.graph.Nodes[0];
        }
        if (roots.Count == 1)
        {
            root = roots[0];
        }
        if (roots.Count > 1)
        {
            // With several sources S1 and S2, a 20x20 helper node P gets links P→S1 and P→S2, so
            // one DFS from P reaches both; P and its links are removed again once arranging is
            // done.
            parentRoot = root = new NodeLayout(new Rect(0, 0, 20, 20));
            foreach (var node in roots)
            {
                artificialLinks.Add(new AnnealingLink(parentRoot, node));
            }

            this.graph.Nodes.Add(parentRoot);
            foreach (var link in artificialLinks)
            {
                this.graph.Links.Add(link);
            }
        }

        visitedDfs = new Dictionary<NodeLayout, bool>();
        dfsOrder = new Dictionary<NodeLayout, int>();
        dfsOrderIndex = 0;
        // Must run before any IsForwardLink call, because dfsOrder is read by indexer and throws
        // for a node the DFS never reached; the count check below returns false in exactly that
        // case.
        ComputeDFS(root);

        // disconnected graphs not handled
        if (dfsOrder.Count < this.graph.Nodes.Count)
            return false;


        topologicalOrder = ComputeBFS(root);
        LayoutItem3 computedGraph = BuildTree(root);
        double extent = computedGraph.MeasureExtent(
            opts.BranchPadding, opts.LinkPadding, opts.Orientation);
        // Arranging uses the extent just measured, so MeasureExtent has to run first.
        computedGraph.Arrange(extent / 2, 0, opts.NodeDistance, opts.Orientation);

        if (parentRoot != null)
            this.graph.Nodes.Remove(parentRoot);
        foreach (var link in artificialLinks)
            this.graph.Links.Remove(link);

        foreach (var node in this.graph.Nodes)
        {
            if (node.Node != null)
                node.Node.Bounds = node.Bounds;
        }

        foreach (var link in this.graph.Links)
        {
            if (link.Link != null)
            {
                // Only routes held as a PointList are copied; a link with any other route type
                // keeps its existing points.
                PointList linkPath = link.Route as PointList;
                if (linkPath != null)
                    link.Link.SetRoutePoints(new ArrayList(linkPath));
            }
        }

        return true;
    }

    internal LayoutItem3 BuildTree(NodeLayout root)
    {
        // A null parent makes BuildSubtree wrap the root in an outer StackedGroup and also run the
        // sweep that places the nodes not yet reached.
        return BuildSubtree(root, null, 0, false, false);
    }

    /// <summary>
    /// loopDepth carries back in-links minus back out-links down the path; revisit makes an already
    /// visited node return null; nonSequential skips handing a node to the open MergeGroup.
    /// </summary>
    internal LayoutItem3 BuildSubtree(NodeLayout node, LayoutItem3 parent, int loopDepth, bool revisit, bool nonSequential)
    {
        List<LayoutItem3> children = new List<LayoutItem3>();

        LayoutItem3 graph;
        if (parent == null)
        {
            graph = new StackedGroup(this);
            children.Add(BuildSubtree(node, graph, 0, false, false));
        }
        else
        {
            LayoutNodeItem2 graphNode = GetNodeLayout(node);
            graph = graphNode;

            bool wasVisited = IsVisited(node);
            // Records the order in which nodes were first visited; startupOrder grows by one for
            // each new node.
            if (!wasVisited)
                visited[node] = startupOrder++;

            // A node with more than one forward in-link is a merge point; inside an open
            // MergeGroup it is registered there and returned without following its out-links.
            if (CountForwardInLinks(node) > 1 && visiting.Count > 0 && !nonSequential)
            {
                visiting.Peek().AddMergeNode(graphNode);
                return graph;
            }

            if (wasVisited & revisit) return null;

            // For example, at depth 0 a node with one back in-link gets LoopDepth 1, and if it has
            // no back out-link its children inherit 1.
            loopDepth += CountBackwardInLinks(node);

            graph.LoopDepth = loopDepth;

            loopDepth -= CountBackwardOutLinks(node);

            int connSources = CountForwardOutLinks(node);
            // With exactly one forward out-link the node is wrapped in a sequence; with none it
            // stays a bare node item.
            if (connSources == 1)
                graph = new StackedGroup(this, graphNode);

            if (connSources > 1)
            {
                MergeGroup parallelGraph =
                    new MergeGroup(this, graphNode);
                // Pushed so that merge points reached below this node attach to this group, and
                // loopDepth restarts at 0 for its branches.
                visiting.Push(parallelGraph);
                graph = parallelGraph;
                loopDepth = 0;
            }

            // All out-links are followed, back links included; the revisit flag makes an already
            // visited destination return null, which stops recursion around cycles.
            foreach (AnnealingLink outLink in node.OutLinks)
            {
                // Set before each recursive call, so it holds the link currently being followed.
                graph.PendingLink = outLink;
                LayoutItem3 childGraph = BuildSubtree(
                    outLink.Destination, graph, loopDepth, true, false
                    );

                if (childGraph != null)
                {
                    childGraph.IncomingLink = outLink;
                    children.Add(childGraph);
                }
            }

            // Pops the group pushed for this node once all its branches are built.
            if (connSources > 1 && visiting.Count > 0)
                visiting.Pop();

            // a merge group nested directly in another merge group that
            // does not lead into a join is wrapped in a sequence
            if ((parent is MergeGroup) && (graph is MergeGroup) &&
                !IsJoinNode(graph))
            {
                StackedGroup seq = new StackedGroup(this);
                seq.Add(graph);
                children.Clear();
                children.Add(graph);
                graph = seq;
            }
        }

        // lay out the branch children of the sequence's items
        if (graph is StackedGroup)
            foreach (LayoutItem3 child in children)
            {
                // Branch children that the child item reports are built with nonSequential set and
                // added into this same sequence.
                List<NodeLayout> branchOrientingChildren = child.GetBranchOrientingChildren();
                if (branchOrientingChildren != null)
                    foreach (NodeLayout node1 in branchOrientingChildren)
                        BuildSubtree(node1, graph, loopDepth, false, true);
            }

        // Every inner call adds its item to the parent; only the outermost call runs the sweep
        // below.
        if (parent != null)
            parent.Add(graph);
        else
        {
            // lay out the nodes not reached yet, attaching each one to
            // the sequence containing its first origin
            var toLayout = new Queue<NodeLayout>();
            foreach (NodeLayout node2 in this.graph.Nodes)
                if (!cachedLayoutRepresentation.ContainsKey(node2))
                    toLayout.Enqueue(node2);
            while (toLayout.Count > 0)
            {
                var downOrientedNode = toLayout.Dequeue();
                // Nodes with no in-links at all cannot be attached to any origin and are dropped
                // from the sweep.
                if (downOrientedNode.InLinks.Count == 0)
                    continue;
                if (!cachedLayoutRepresentation.ContainsKey(downOrientedNode))
                {
                    // Prefers the first origin that already has an item; if none has, the node is
                    // queued again. For example, if C's only origin B has no item yet, C is
                    // retried after B has been placed.
                    NodeLayout source = downOrientedNode.InLinks[0].Origin;
                    foreach (var inLink in downOrientedNode.InLinks)
                    {
                        if (cachedLayoutRepresentation.ContainsKey(inLink.Origin))
                        {
                            source = inLink.Origin;
                            break;
                        }
                    }
                    if (!cachedLayoutRepresentation.ContainsKey(source))
                        toLayout.Enqueue(downOrientedNode);
                    else
                    {
                        // The node is attached to the nearest sequence above its origin's item.
                        var p = GetParentLinearSequence(GetNodeLayout(source));

                        BuildSubtree(downOrientedNode, p, 0, true, true);
                    }
                }
            }
        }

        return graph;
    }

    /// <summary>
    /// Climbs Parent links until it finds a StackedGroup; it returns the item itself if it is one,
    /// and null if the chain ends first.
    /// </summary>
    private static StackedGroup GetParentLinearSequence(LayoutItem3 tg)
    {
        if (tg == null)
            return null;
        if (tg is StackedGroup)
            return tg as StackedGroup;
        return GetParentLinearSequence(tg.Parent);
    }

    /// <summary>
    /// True only when there is exactly one branch child, that child has exactly one forward
    /// out-link, and that link's destination has more than one forward in-link while a MergeGroup
    /// is open.
    /// </summary>
    private bool IsJoinNode(LayoutItem3 graph)
    {
        var joinChildren = graph.GetBranchOrientingChildren();
        if (joinChildren != null)
        {
            if (joinChildren.Count == 1)
            {
                List<AnnealingLink> outOrientedLinks = FilterForwardLinks(joinChildren[0].OutLinks);
                
                if (outOrientedLinks.Count != 1)
                    return false;

                if (CountForwardInLinks(outOrientedLinks[0].Destination) > 1 && visiting.Count > 0)
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The cache keeps one LayoutNodeItem2 per node, and its keys also tell the sweep which nodes
    /// already have an item.
    /// </summary>
    internal LayoutNodeItem2 GetNodeLayout(NodeLayout node)
    {
        if (cachedLayoutRepresentation.ContainsKey(node))
            return cachedLayoutRepresentation[node];

        LayoutNodeItem2 graphNode = new LayoutNodeItem2(this, node);
        cachedLayoutRepresentation[node] = graphNode;
        return graphNode;
    }

    /// <summary>
    /// Counts every in-link, back links included, so a node whose only in-link closes a cycle is
    /// not a source.
    /// </summary>
    internal List<NodeLayout> GetSourceNodes()
    {
        var sources = new List<NodeLayout>();

        foreach (var node in graph.Nodes)
        {
            if (HasNoInLinks(node))
                sources.Add(node);
        }

        return sources;
    }

    internal int CountForwardOutLinks(NodeLayout node)
    {
        int connSources = 0;
        foreach (var link in node.OutLinks)
            if (IsForwardLink(link))
                connSources++;

        return connSources;
    }

    internal int CountForwardInLinks(NodeLayout node)
    {
        int connSources = 0;
        foreach (var link in node.InLinks)
            if (IsForwardLink(link))
                connSources++;

        return connSources;
    }

    /// <summary>
    /// A back link is any link that is not forward, so a self-loop counts here and in
    /// CountBackwardInLinks.
    /// </summary>
    internal int CountBackwardOutLinks(NodeLayout node)
    {
        int loopCount = 0;
        foreach (var link in node.OutLinks)
            if (IsBackLink(link))
                loopCount++;

        return loopCount;
    }

    internal int CountBackwardInLinks(NodeLayout node)
    {
        int loopCount = 0;
        foreach (var link in node.InLinks)
            if (IsBackLink(link))
                loopCount++;

        return loopCount;
    }

    internal bool IsVisited(NodeLayout node)
    {
        return visited.ContainsKey(node);
    }

    internal bool HasNoInLinks(NodeLayout node)
    {
        return GetInLinkCount(node) == 0;
    }

    internal bool HasNoOutLinks(NodeLayout node)
    {
        return GetOutLinkCount(node) == 0;
    }

    internal int GetInLinkCount(NodeLayout node)
    {
        return node.InLinks.Count;
    }

    internal int GetOutLinkCount(NodeLayout node)
    {
        return node.OutLinks.Count;
    }

    internal bool IsBackLink(AnnealingLink link)
    {
        return !IsForwardLink(link);
    }

    /// <summary>
    /// Determines whether a specified link is a forward link, i.e. if
    /// its destination is finished before its origin in the depth-first
    /// traversal of the graph.
    /// </summary>
    /// <returns>
    /// <strong>True</strong> if the specified link is forward, otherwise
    /// <strong>false</strong>.
    /// </returns>
    internal bool IsForwardLink(AnnealingLink link)
    {
        NodeLayout origin = link.Origin;
        NodeLayout destination = link.Destination;
        // With links A→B and B→A and the DFS starting at A, B finishes as 0 and A as 1, so A→B is
        // forward (0 < 1) and B→A is back; a self-loop compares equal and is therefore back.
        return dfsOrder[destination] < dfsOrder[origin];
    }

    /// <summary>
    /// The index is assigned after all out-links have been explored (post-order); the recursion
    /// goes as deep as the longest DFS path.
    /// </summary>
    private void ComputeDFS(NodeLayout node)
    {
        // already visited
        if (visitedDfs.ContainsKey(node))
            return;

        visitedDfs[node] = true;

        foreach (var link in node.OutLinks)
            ComputeDFS(link.Destination);

        dfsOrder[node] = dfsOrderIndex++;
    }

    /// <summary>
    /// Follows only forward links and numbers each node when it is first enqueued, starting with 0
    /// for the start node, so a node reached along several paths keeps its earliest number.
    /// </summary>
    private Dictionary<NodeLayout, int> ComputeBFS(NodeLayout node)
    {
        Dictionary<NodeLayout, int> bfsOrder = new Dictionary<NodeLayout, int>();
        Queue<NodeLayout> toVisit = new Queue<NodeLayout>();

        int bfsOrderIndex = 0;
        toVisit.Enqueue(node);
        bfsOrder[node] = bfsOrderIndex++;

        while (toVisit.Count > 0)
        {
            NodeLayout currentNode = toVisit.Dequeue();
            foreach (AnnealingLink link in FilterForwardLinks(currentNode.OutLinks))
            {
                NodeLayout destination = link.Destination;
                if (!bfsOrder.ContainsKey(destination))
                {
                    toVisit.Enqueue(destination);
                    bfsOrder[destination] = bfsOrderIndex++;
                }
            }
        }

        return bfsOrder;
    }

    internal List<AnnealingLink> FilterForwardLinks(List<AnnealingLink> links)
    {
        List<AnnealingLink> result = new List<AnnealingLink>();
        foreach (AnnealingLink link in links)
            if (IsForwardLink(link))
                result.Add(link);

        return result;
    }

    private Dictionary<NodeLayout, int> topologicalOrder;
    private TreeLayoutSettings options;
    /// <summary>
    /// Maps each graph node to its single layout item; it is filled lazily by GetNodeLayout.
    /// </summary>
    private Dictionary<NodeLayout, LayoutNodeItem2> cachedLayoutRepresentation;
    /// <summary>
    /// Depth-first traversal data.
    /// </summary>
    private Dictionary<NodeLayout, bool> visitedDfs;
    /// <summary>
    /// DFS finish index of each node reached from the root.
    /// </summary>
    private Dictionary<NodeLayout, int> dfsOrder;
    private int dfsOrderIndex;

    /// <summary>
    /// Processing data 
    /// </summary>
    private LayoutGraph2 graph;
    /// <summary>
    /// First-visit index of each node during BuildSubtree.
    /// </summary>
    private Dictionary<NodeLayout, int> visited;
    private int startupOrder;
    /// <summary>
    /// The MergeGroups still being built, with the innermost on top.
    /// </summary>
    private Stack<MergeGroup> visiting;
}
