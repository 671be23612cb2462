/*
 * Lays out a diagram by splitting its nodes into subgraphs, arranging each subgraph, then placing
 * the subgraphs relative to one another. The split comes from link density, biconnected blocks,
 * size-based partitioning or caller-supplied node lists. Each subgraph is laid out through
 * delegates from TreeLayoutOptions and collapsed into a temporary node the size of its bounds.
 * Crossing links are replaced by one virtual link per pair of temporary nodes, and a master layout
 * places those temporary nodes. Each subgraph is then moved onto its temporary node, optionally
 * rotated or mirrored to shorten crossing links, and the original crossing links are routed along
 * the virtual paths before the temporary elements are removed. ArrangeCore and ArrangeCoreAsync
 * set the shared diag and part fields that every private step reads, so they must run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

using IxvoTran.Graphs;
using IxvoTran.Layout;
using Convert = IxvoTran.Geometry2D.Convert;
using Point = System.Windows.Point;

[Marker(default(ItemKind))]
internal class PartitionLayout
{
    /// <summary>
    /// Shared scratch transform. RotationScore and RelocatePoint set CenterX, CenterY and Angle
    /// before each use, so no setting carries over from an earlier call.
    /// </summary>
    RotateTransform rotate = new RotateTransform();
    /// <summary>
    /// Set by ArrangeCore or ArrangeCoreAsync and read by every partitioning, layout and routing
    /// helper. Those helpers must not run before an Arrange call has stored it.
    /// </summary>
    IDiagramDocument diag;
    /// <summary>
    /// Options set together with diag. They supply sizes, tolerance, flags and the layout delegates
    /// used at each level.
    /// </summary>
    TreeLayoutOptions part;

    /// <summary>
    /// Passes no custom node lists. With PartitionMethod.Custom this therefore returns false
    /// without changing anything.
    /// </summary>
    public bool Arrange(IDiagramDocument d, TreeLayoutOptions p)
    {
        return ArrangeCore(d, p, null, null);
    }

    /// <summary>
    /// Forwards the callback into ArrangeCore and otherwise behaves like Arrange.
    /// </summary>
    public bool ArrangeWithFilter(IDiagramDocument d, TreeLayoutOptions p, ProgressCallback backlog)
    {
        return ArrangeCore(d, p, null, backlog);
    }

    /// <summary>
    /// Applies partitioning on the subgraphs.
    /// </summary>
    public bool ArrangeCore(IDiagramDocument d, TreeLayoutOptions p, List<NodeList> graphs, ProgressCallback backlog)
    {
        // Both fields must be stored before the Algo methods run, because those methods read diag
        // and part rather than parameters.
        diag = d;
        part = p;

        // Maps every node to the ElementList that holds it. Link collection and LayoutNonBlocking
        // look up both ends of each link with the indexer, which throws for a node that was never
        // mapped.
        Dictionary<LayoutNode, ElementList> graphMap = new Dictionary<LayoutNode, ElementList>();

        // create the subgraphs
        List<ElementList> subgraphs = null;
        // A PartitionMethod value not listed here leaves subgraphs null, so the call returns false
        // further down.
        switch (p.PartitionMethod)
        {
            case PartitionMethod.LinkDensity:
                subgraphs = AlgoLinkDensity(graphMap);
                break;

            case PartitionMethod.BiconnectedComponents:
                subgraphs = AlgoBiconnected(graphMap);
                break;

            case PartitionMethod.ShortestPath:
                subgraphs = AlgoShortestPath(graphMap);
                break;

            // Custom uses the caller's lists as the subgraphs. A null list returns false; an empty
            // list returns true and leaves the diagram untouched.
            case PartitionMethod.Custom:

                if (graphs == null)
                {
                    return false;
                }

                if (graphs.Count == 0)
                {
                    return true;
                }

                // Each NodeList becomes one subgraph holding its nodes plus every diagram link
                // whose two ends are both in that list.
                subgraphs = new List<ElementList>();
                foreach (NodeList info in graphs)
                {
                    // Filled by CreateGraph so that the vertices and edges it builds can be turned
                    // back into diagram nodes and links.
                    Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> vertexToNode = new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
                    Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edgeToLink = new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
                    CreateGraph<LayoutNode>(d, info, vertexToNode, edgeToLink);

                    ElementList subgr = new ElementList();
                    foreach (LayoutNode node in vertexToNode.Values)
                    {
                        subgr.Add(node);
                        // If a node appears in two lists, the later list wins here, but the node
                        // stays in both ElementLists.
                        graphMap[node] = subgr;
                    }

                    foreach (IDiagramLink item in edgeToLink.Values)
                    {
                        subgr.Add(item);
                    }

                    subgraphs.Add(subgr);
                }
                break;
        }

        // Reached only for an unhandled PartitionMethod.
        if (subgraphs == null)
        {
            return false;
        }

        // create a graph with the rest of the diagram
        ElementList maingr = new ElementList();

        // The main list holds every node and link in the diagram. LayoutNonBlocking scans its
        // links to find the ones that cross between subgraphs.
        foreach (IDiagramElement node in d.Nodes)
        {
            maingr.Add(node);
        }

        foreach (IDiagramElement link in d.Links)
        {
            maingr.Add(link);
        }

        // main layout algorithm
        LayoutNonBlocking(maingr, subgraphs, graphMap, 0);

        // The connector count from LayoutNonBlocking is not used; reaching this point reports
        // success.
        return true;
    }

    /// <summary>
    /// Asynchronous counterpart of Arrange. It passes no custom lists, so PartitionMethod.Custom
    /// yields false.
    /// </summary>
    public async Task<bool> ArrangeAsync(IDiagramDocument d, TreeLayoutOptions p, ProgressCallback backlog)
    {
        return await ArrangeCoreAsync(d, p, null, backlog);
    }

    /// <summary>
    /// Same partitioning steps as ArrangeCore, but it awaits LayoutNonBlockingAsync and returns
    /// that method's result.
    /// </summary>
    public async Task<bool> ArrangeCoreAsync(IDiagramDocument d, TreeLayoutOptions p, List<NodeList> graphs, ProgressCallback backlog)
    {
        diag = d;
        part = p;

        Dictionary<LayoutNode, ElementList> graphMap = new Dictionary<LayoutNode, ElementList>();

        // create the subgraphs
        List<ElementList> subgraphs = null;
        switch (p.PartitionMethod)
        {
            case PartitionMethod.LinkDensity:
                subgraphs = AlgoLinkDensity(graphMap);
                break;

            case PartitionMethod.BiconnectedComponents:
                subgraphs = AlgoBiconnected(graphMap);
                break;

            case PartitionMethod.ShortestPath:
                subgraphs = AlgoShortestPath(graphMap);
                break;

            case PartitionMethod.Custom:

                if (graphs == null)
                {
                    return false;
                }

                if (graphs.Count == 0)
                {
                    return true;
                }

                subgraphs = new List<ElementList>();
                foreach (NodeList info in graphs)
                {
                    Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> vertexToNode = new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
                    Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edgeToLink = new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
                    CreateGraph<LayoutNode>(d, info, vertexToNode, edgeToLink);

                    ElementList subgr = new ElementList();
                    foreach (LayoutNode node in vertexToNode.Values)
                    {
                        subgr.Add(node);
                        graphMap[node] = subgr;
                    }

                    foreach (IDiagramLink item in edgeToLink.Values)
                    {
                        subgr.Add(item);
                    }

                    subgraphs.Add(subgr);
                }
                break;
        }

        if (subgraphs == null)
        {
            return false;
        }

        // create a graph with the rest of the diagram
        ElementList maingr = new ElementList();

        foreach (IDiagramElement node in d.Nodes)
        {
            maingr.Add(node);
        }

        foreach (IDiagramElement link in d.Links)
        {
            maingr.Add(link);
        }

        // main layout algorithm
        return await LayoutNonBlockingAsync(maingr, subgraphs, graphMap, 0);
    }

    /// <summary>
    /// Splits the graph into subgraphs of the desired size.
    /// </summary>
    private List<ElementList> AlgoShortestPath(Dictionary<LayoutNode, ElementList> graphMap)
    {
        // Built by GraphBuilder.FromNetwork and used to turn partition vertices back into diagram
        // nodes. The edges map is filled but not read here.
        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map =
            new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();

        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges =
            new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();

        IxvoTran.Graphs.Graph g = GraphBuilder.FromNetwork(diag, map, edges);

        // Trees are cut by size with PartitionTree. Other graphs request roughly Vertices.Count /
        // DesiredSubgraphSize parts from Partition, passing the fixed 320 and the tolerance.
        Set<Set<IxvoTran.Graphs.Vertex>> partitions = g.IsTree() ?
            g.PartitionTree(part.DesiredSubgraphSize) :
            g.Partition(g.Vertices.Count / part.DesiredSubgraphSize, 320, part.Tolerance);

        List<ElementList> result = new List<ElementList>();
        foreach (Set<IxvoTran.Graphs.Vertex> vertices in partitions)
        {
            ElementList subgraph = new ElementList();
            result.Add(subgraph);
            foreach (IxvoTran.Graphs.Vertex vertex in vertices)
            {
                // Every vertex of every partition is mapped, so every node ends up in exactly one
                // subgraph and in graphMap.
                LayoutNode bn = map[vertex];
                subgraph.Add(bn);
                graphMap[bn] = subgraph;
            }
        }

        // collect links inside subgraphs
        foreach (IDiagramLink bl in diag.Links)
        {
            // Only links with both ends in the same subgraph are added to it. Crossing links stay
            // out and are later represented by virtual links in LayoutNonBlocking.
            ElementList subgraph1 = graphMap[bl.Origin];
            ElementList subgraph2 = graphMap[bl.Destination];
            if (subgraph1 == subgraph2)
                subgraph1.Add(bl);
        }

        return result;
    }

    /// <summary>
    /// Creates a subgraph for each highly connected part of the graph.
    /// </summary>
    private List<ElementList> AlgoLinkDensity(Dictionary<LayoutNode, ElementList> graphMap)
    {
        // Records nodes already placed, so a node found in several highly connected subgraphs
        // joins only the first one listed.
        Set<LayoutNode> inserted = new Set<LayoutNode>();

        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map =
            new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();

        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges =
            new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();

        IxvoTran.Graphs.Graph g = GraphBuilder.FromNetwork(diag, map, edges);

        // use size partitioning if graph is a tree
        if (g.IsTree())
        {
            // A tree has no dense parts, so this falls back to size partitioning. AlgoShortestPath
            // rebuilds its own graph from diag.
            return AlgoShortestPath(graphMap);
        }

        // find highly connected subgraphs
        List<IxvoTran.Graphs.Graph> sgraphs = g.HighlyConnectedSubgraphs();

        // One ElementList is created per highly connected subgraph, even when all of its vertices
        // were already inserted elsewhere and it stays empty. Empty lists are skipped later by
        // LayoutNonBlocking.
        List<ElementList> result = new List<ElementList>();
        foreach (IxvoTran.Graphs.Graph sg in sgraphs)
        {
            ElementList subgraph = new ElementList();
            result.Add(subgraph);
            foreach (IxvoTran.Graphs.Vertex node in sg.Vertices)
            {
                LayoutNode bn = map[node];
                // First come, first placed: iteration order of sgraphs decides which subgraph
                // keeps a shared node.
                if (!inserted.Contains(bn))
                {
                    subgraph.Add(bn);
                    graphMap[bn] = subgraph;
                    inserted.Add(bn);
                }
            }
        }

        // collect links inside subgraphs
        foreach (IDiagramLink bl in diag.Links)
        {
            // The graphMap indexer throws for any link end that no highly connected subgraph
            // contained.
            ElementList subgraph1 = graphMap[bl.Origin];
            ElementList subgraph2 = graphMap[bl.Destination];
            if (subgraph1 == subgraph2)
                subgraph1.Add(bl);
        }

        return result;
    }

    /// <summary>
    /// Adds all biconnected components with more than two vertices to the result set.
    /// Vertices belonging to more than one component are eliminated.
    /// </summary>
    private List<ElementList> AlgoBiconnected(Dictionary<LayoutNode, ElementList> graphMap)
    {
        // When set, tree parts found after removing the large blocks may take over nodes already
        // assigned to a block subgraph.
        bool emphasizeTrees = part.EmphasizeTrees;

        Set<LayoutNode> inserted = new Set<LayoutNode>();

        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map =
            new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();

        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges =
            new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();

        IxvoTran.Graphs.Graph g = GraphBuilder.FromNetwork(diag, map, edges);
        // A tree has no block larger than an edge, so size partitioning is used instead.
        if (g.IsTree())
        {
            return AlgoShortestPath(graphMap);
        }

        // find biconnected components
        BlockCutpointGraph bg = new BlockCutpointGraph(g);

        // bcs and bcNodes run in parallel: entry i of bcNodes is the block-cutpoint vertex whose
        // block is bcs[i].
        List<IxvoTran.Graphs.Graph> bcs = new List<IxvoTran.Graphs.Graph>();
        List<IxvoTran.Graphs.Vertex> bcNodes = new List<IxvoTran.Graphs.Vertex>();

        foreach (IxvoTran.Graphs.Vertex node in bg.Vertices)
        {
            // Only block vertices are examined, not cut vertices.
            if (bg.IsBnode(node))
            {
                IxvoTran.Graphs.Graph bc = bg.GetBlock(node);
                // A block with two vertices is a single edge. Only blocks with three or more
                // vertices, such as cycles, become subgraphs here.
                if (bc.Vertices.Count > 2)
                {
                    bcs.Add(bc);
                    bcNodes.Add(node);
                }
            }
        }

        List<ElementList> subgraphs = new List<ElementList>();
        foreach (IxvoTran.Graphs.Graph sg in bcs)
        {
            ElementList subgraph = new ElementList();
            subgraphs.Add(subgraph);
            foreach (IxvoTran.Graphs.Vertex node in sg.Vertices)
            {
                // Block graphs hold copies of vertices. vertexCopyToOrigMap leads back to the
                // vertex of g, and map then leads to the diagram node.
                LayoutNode bn = map[sg.vertexCopyToOrigMap[node]];
                if (!inserted.Contains(bn))
                {
                    subgraph.Add(bn);
                    graphMap[bn] = subgraph;
                    inserted.Add(bn);
                }
            }
        }

        // remove the blocks collected above
        for (int i = 0; i < bcNodes.Count; i++)
        {
            // Removing the large blocks from the block-cutpoint graph leaves components made of
            // small blocks and cut points, which form the tree-like rest.
            bg.RemoveVertex(bcNodes[i]);
        }

        // collect trees
        foreach (IxvoTran.Graphs.Graph cc in bg.GetConnectedComponents())
        {
            // One candidate subgraph per remaining connected component. It is only kept if at
            // least one node was added to it.
            ElementList subgraph = new ElementList();

            foreach (IxvoTran.Graphs.Vertex v in cc.Vertices)
            {
                // Cut vertices are skipped because their nodes are reached through the blocks that
                // contain them.
                if (!bg.IsCnode(v)) //node is BlockVertex
                {
                    // Every remaining block here has at most two vertices, so each adds at most
                    // two nodes.
                    IxvoTran.Graphs.Graph block = bg.GetBlock(v);

                    foreach (IxvoTran.Graphs.Vertex node in block.Vertices)
                    {
                        LayoutNode bn = map[block.vertexCopyToOrigMap[node]];
                        // A node already placed is normally skipped. With EmphasizeTrees it moves
                        // into this tree subgraph when the component has at least 4 block-cutpoint
                        // vertices, which counts blocks and cut points rather than diagram nodes.
                        if (inserted.Contains(bn))
                        {
                            //allow emphasizeTrees to reassign nodes to tree subgraphs
                            if (emphasizeTrees && cc.Vertices.Count >= 4
                                && graphMap[bn] != subgraph)
                            {
                                // Removed from its earlier list before being re-added below. The
                                // graphMap check above keeps a node already in this subgraph from
                                // being removed and added twice.
                                graphMap[bn].Remove(bn);
                            }
                            else
                            {
                                continue;
                            }
                        }

                        subgraph.Add(bn);
                        graphMap[bn] = subgraph;
                        inserted.Add(bn);
                    }
                }
            }

            // Components whose nodes were all skipped leave no subgraph behind.
            if (subgraph.Count > 0)
            {
                subgraphs.Add(subgraph);
            }
        }

        // partition big graphs into smaller ones
        var splitGraphs = new Set<ElementList>();

        // Oversized lists are first collected in a separate set because the loop below changes
        // subgraphs, and a List must not change while it is being enumerated. At this stage the
        // lists hold only nodes, so Count is a node count; with size 20 and tolerance 1.5, lists
        // over 30 nodes are split.
        foreach (ElementList sg in subgraphs)
        {
            if (sg.Count > part.DesiredSubgraphSize * part.Tolerance)
            {
                splitGraphs.Add(sg);
            }
        }

        // Each oversized list is replaced by its partitions, and graphMap is rewritten for the
        // moved nodes.
        foreach (ElementList sg in splitGraphs)
        {
            Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> nodeMap =
                new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();

            Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> linkMap =
                new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();

            // The generic CreateGraph casts every element to LayoutNode. This holds because links
            // have not yet been added to these lists. Edges come from every diagram link whose two
            // ends are both in sg.
            IxvoTran.Graphs.Graph gr = CreateGraph<IDiagramElement>(diag, sg, nodeMap, linkMap);

            Set<Set<IxvoTran.Graphs.Vertex>> partitions;

            // Trees are split by size; other graphs request Count / DesiredSubgraphSize parts,
            // with Count / 4 as the second argument.
            if (gr.IsTree())
            {
                partitions = gr.PartitionTree(part.DesiredSubgraphSize);

            }
            else
            {
                partitions = gr.Partition(sg.Count / part.DesiredSubgraphSize,
                    sg.Count / 4, part.Tolerance);
            }

            // The old list is dropped. Its nodes are remapped below, so no graphMap entry keeps
            // pointing at it.
            subgraphs.Remove(sg);
            foreach (Set<IxvoTran.Graphs.Vertex> mg in partitions)
            {
                ElementList subgraph = new ElementList();
                subgraphs.Add(subgraph);

                foreach (IxvoTran.Graphs.Vertex node in mg)
                {
                    LayoutNode bn = nodeMap[node];

                    subgraph.Add(bn);
                    graphMap[bn] = subgraph;
                }
            }
        }

        // collect links inside subgraphs
        foreach (IDiagramLink bl in diag.Links)
        {
            // Links are collected only after all splitting, so each internal link lands in the
            // final subgraph of its ends.
            ElementList subgraph1 = graphMap[bl.Origin];
            ElementList subgraph2 = graphMap[bl.Destination];
            if (subgraph1 == subgraph2)
                subgraph1.Add(bl);
        }

        return subgraphs;

    }

    /// <summary>
    /// Groups each node that has a single link together with its neighbour.
    /// Every other node forms a subgraph of its own.
    /// </summary>
    /// <param name="items">The nodes and links to group.</param>
    /// <param name="graphMap">Gets the subgraph of each node.</param>
    private List<ElementList> GroupLeaves(ElementList items, Dictionary<LayoutNode, ElementList> graphMap)
    {
        // Used for the second level: items are the temporary nodes and virtual links built by
        // LayoutNonBlocking. Each node with exactly one link joins the group of the node at that
        // link's other end.
        List<ElementList> result = new List<ElementList>();
        Set<IDiagramElement> inserted = new Set<IDiagramElement>();

        foreach (IDiagramElement bn in items)
        {
            LayoutNode node = bn as LayoutNode;
            // The inserted check skips a leaf already placed as the seed of a group. Example: in a
            // pair A–B where both have one link, A seeds a group with B as neighbour, and B is
            // skipped when reached.
            if (node != null && node.InLinks.Count + node.OutLinks.Count == 1
                && !inserted.Contains(bn))
            {
                IDiagramLink link = null;
                LayoutNode next = null;
                // The single link is the only in-link or the only out-link, and next is the node
                // at its other end.
                if (node.InLinks.Count > 0)
                {
                    link = node.InLinks[0];
                    next = link.Origin;
                }
                else
                {
                    link = node.OutLinks[0];
                    next = link.Destination;
                }

                ElementList subgraph = null;
                // Linear search for a group that already holds the neighbour, so all leaves of one
                // hub share a single group.
                foreach (ElementList graph in result)
                {
                    if (graph.Contains(next))
                    {
                        subgraph = graph;
                        break;
                    }
                }

                // No group yet: the neighbour seeds a new one and is marked inserted, so it does
                // not later become a singleton.
                if (subgraph == null)
                {
                    subgraph = new ElementList();

                    subgraph.Add(next);
                    inserted.Add(next);
                    result.Add(subgraph);
                    graphMap[next] = subgraph;
                }

                // The connecting link is added to the group. Links between two non-leaf nodes are
                // never added to any group and stay crossing links.
                subgraph.Add(link);
                subgraph.Add(node);
                inserted.Add(link);
                inserted.Add(node);
                graphMap[node] = subgraph;
            }
        }

        // Every node not grouped by a leaf becomes a one-node group, so every node ends up with a
        // graphMap entry.
        foreach (IDiagramElement o in items)
        {
            LayoutNode node = o as LayoutNode;
            if (node != null && !inserted.Contains(node))
            {
                ElementList subgraph = new ElementList();
                subgraph.Add(node);
                result.Add(subgraph);
                graphMap[node] = subgraph;
            }
        }

        // Puts nodes ahead of links in each group. Partition seeds its bounds from the first
        // element, so it relies on this order.
        NodeFirstComparer comparer = new NodeFirstComparer();

        foreach (ElementList subgraph in result)
        {
            subgraph.Sort(comparer);
        }

        return result;
    }

    /// <summary>
    /// Creates a graph from a Diagram or part of it.
    /// </summary>
    /// <param name="map">Gets map nodes to internally used objects.</param>
    /// <param name="links">Gets map links to internally used objects.</param>
    /// <param name="nodes">The nodes.</param>
    /// <returns>The new created <see cref="Graph"/> instance.</returns>
    private static IxvoTran.Graphs.Graph CreateGraph<T>(IDiagramDocument diag, List<T> nodes,
        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map,
        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> links) where T : IDiagramElement
    {
        // The vertices follow the order of nodes. The map argument receives vertex to node and
        // links receives edge to link for the caller.
        IxvoTran.Graphs.Graph graph = new IxvoTran.Graphs.Graph();

        Dictionary<LayoutNode, IxvoTran.Graphs.Vertex> nodeMap = new Dictionary<LayoutNode, IxvoTran.Graphs.Vertex>();

        foreach (T bn in nodes)
        {
            // The cast through object requires every element to be a LayoutNode. A link in the
            // list throws InvalidCastException.
            LayoutNode node = (LayoutNode)(object)bn;
            IxvoTran.Graphs.Vertex v = new IxvoTran.Graphs.Vertex();
            graph.Vertices.Add(v);

            map[v] = node;
            nodeMap[node] = v;
        }

        // Scans every diagram link, not only those in the list, and adds an edge when both ends
        // are listed.
        foreach (IDiagramLink link in diag.Links)
        {
            if (nodeMap.ContainsKey(link.Origin) &&
                nodeMap.ContainsKey(link.Destination))
            {
                IxvoTran.Graphs.Vertex k = nodeMap[link.Origin];
                IxvoTran.Graphs.Vertex l = nodeMap[link.Destination];
                IxvoTran.Graphs.Edge e = graph.AddEdge(k, l);

                links[e] = link;

                // All edges get the same unit weight.
                e.Weight = 1f;
            }
        }

        return graph;
    }

    private static IxvoTran.Graphs.Graph CreateGraph(ElementList nodes,
        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map,
        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> links)
    {
        // Unlike the generic overload, it takes a mixed list and builds edges only from links
        // contained in that list.
        IxvoTran.Graphs.Graph graph = new IxvoTran.Graphs.Graph();

        Dictionary<LayoutNode, IxvoTran.Graphs.Vertex> nodeMap = new Dictionary<LayoutNode, IxvoTran.Graphs.Vertex>();

        // The first pass creates all vertices, so that the second pass can look up both ends of
        // any link.
        foreach (IDiagramElement o in nodes)
        {
            IDiagramElement node = o;
            LayoutNode currNode = node as LayoutNode;
            if (currNode != null)
            {
                IxvoTran.Graphs.Vertex v = new IxvoTran.Graphs.Vertex();
                graph.Vertices.Add(v);

                map[v] = currNode;
                nodeMap[currNode] = v;
            }
        }

        // Links whose ends are not both in the list are ignored.
        foreach (IDiagramElement o in nodes)
        {
            IDiagramElement link = o;
            IDiagramLink currLink = link as IDiagramLink;
            if (currLink != null && nodeMap.ContainsKey(currLink.Origin) &&
                nodeMap.ContainsKey(currLink.Destination))
            {
                IxvoTran.Graphs.Vertex k = nodeMap[currLink.Origin];
                IxvoTran.Graphs.Vertex l = nodeMap[currLink.Destination];
                IxvoTran.Graphs.Edge e = graph.AddEdge(k, l);

                links[e] = currLink;

                e.Weight = 1f;
            }
        }

        return graph;
    }

    /// <summary>
    /// Applies an algorithm to each subgraph.
    /// </summary>
    private int LayoutNonBlocking(ElementList node, List<ElementList> subgraphs,
        Dictionary<LayoutNode, ElementList> graphMap, int iteration)
    {
        // Maps each non-empty subgraph to the temporary node that stands for it during the master
        // layout.
        Dictionary<ElementList, LayoutNode> nodeMap = new Dictionary<ElementList, LayoutNode>();
        // The graph for the next level: temporary nodes plus the virtual links between them.
        // Everything in it is removed from the diagram at the end.
        ElementList partitions1 = new ElementList();
        // Virtual links in creation order. The routing step walks this list to lay each one's
        // original links along its path.
        GroupList backup = new GroupList();

        // layout and collapse subgraphs
        foreach (ElementList subgraph in subgraphs)
        {

            // skip any empty sets
            if (subgraph.Count == 0)
            {
                continue;
            }

            // apply layout algorithm to the subgraph
            if (iteration == 0)
            {
                // Level 0 tries CustomLayout first, then SubtreeLayout if the subgraph is a tree,
                // and only if both return false SubgraphLayout. Level 1 uses MidtreeLayout alone,
                // and any other level applies no layout.
                if (false == LayoutCustom(subgraph) && false == LayoutTree(subgraph))
                {
                    LayoutSubgraph(subgraph);
                }
            }
            else if (iteration == 1)
            {
                LayoutMidTree(subgraph);
            }

            // invalidate bounds of nodes and links
            foreach (IDiagramElement bn in subgraph)
            {
                // Elements are reset after layout, and links are marked modified so that later
                // Refresh calls redraw them.
                bn.Reset();
                if (bn is IDiagramLink)
                {
                    ((IDiagramLink)bn).IsModified = true;
                }
            }

            // subgraph to node
            LayoutNode machine = diag.AddNodeAt(Partition(subgraph, part.RotateSubgraphs));
            // The temporary node takes the subgraph's node bounds, squared when RotateSubgraphs is
            // set. The subgraph is later moved back to wherever the master layout puts this node.
            nodeMap[subgraph] = machine;
            partitions1.Add(machine);
        }

        // Maps each virtual link to the original crossing links it stands for.
        Dictionary<IDiagramLink, List<IDiagramLink>> connectorMap = new Dictionary<IDiagramLink, List<IDiagramLink>>();
        // Holds original links whose virtual link runs the other way, from the destination's
        // subgraph to the origin's. Routing reverses them, and LinkAngleComparer receives the set.
        Set<IDiagramLink> realLinks = new Set<IDiagramLink>();

        // replace inter-subgraph links with virtual one
        foreach (IDiagramElement bn in node)
        {
            // Only links of this level's list are examined. At level 1 these are the virtual links
            // of level 0.
            IDiagramLink original = bn as IDiagramLink;
            if (original != null)
            {
                // Both ends must be mapped in graphMap, and their subgraphs must be non-empty to
                // have an entry in nodeMap.
                ElementList s1 = graphMap[original.Origin];
                ElementList s2 = graphMap[original.Destination];

                LayoutNode no1 = nodeMap[s1];
                LayoutNode no2 = nodeMap[s2];

                // Links inside one subgraph were already placed by that subgraph's layout.
                if (s1 != s2)
                {
                    // add virtual link between the virtual nodes
                    IDiagramLink vl; // virtual link

                    // if link between current subgraphs already exists append the connector to its list
                    GroupList existing = EdgesBetween(no1, no2);
                    // EdgesBetween checks both directions, so links from A to B and from B to A
                    // share one virtual link.
                    if (existing.Count == 0)
                    {
                        vl = diag.ConnectNodes(no1, no2);
                        partitions1.Add(vl);
                        backup.Add(vl);
                        connectorMap[vl] = new List<IDiagramLink>();
                    }
                    else
                    {
                        // Reuses the existing virtual link, so several crossing links between the
                        // same pair share one path.
                        vl = existing[0];
                    }

                    // Every original is added to its virtual link's list. Those whose virtual link
                    // starts at the destination's node are also recorded as inverted.
                    connectorMap[vl].Add(original);

                    if (vl.Origin == no2)
                        realLinks.Add(original);
                }
            }
        }

        // normalize vl shapes
        foreach (IDiagramLink vl in connectorMap.Keys)
        {
            // If all originals of a virtual link share an origin node, its first point is moved to
            // that node's centre. If they share a destination node, its last point is moved
            // likewise.
            List<IDiagramLink> connectors = connectorMap[vl];

            bool shareOrigin = true;
            bool shareDestin = true;
            // With a single original the loop does not run, so both flags stay true and both ends
            // of the virtual link are pinned to real node centres.
            for (int i = 0; i < connectors.Count - 1; i++)
            {
                if (connectors[i].Origin != connectors[i + 1].Origin)
                {
                    shareOrigin = false;
                }

                if (connectors[i].Destination != connectors[i + 1].Destination)
                {
                    shareDestin = false;
                }

                if (!shareOrigin && !shareDestin)
                {
                    break;
                }
            }

            // Compares consecutive entries only, which is enough since shared means all are equal.
            if (shareOrigin)
            {
                vl.Points.First =
                    connectors[0].Origin.Center;
                vl.IsModified = true;
            }

            if (shareDestin)
            {
                vl.Points.Last =
                    connectors[0].Destination.Center;
                vl.IsModified = true;
            }

            // Refresh is called only when an endpoint changed.
            if (vl.IsModified)
                vl.Refresh();
        }

        // apply algorithm to partitions
        if (iteration == 0 && part.UseAdditionalPartitioning)
        {
            // group single-link nodes with their neighbours
            List<ElementList> partitions3 = null;
            // With additional partitioning, the level-0 temporary graph is grouped by GroupLeaves
            // and run through this method again at level 1. That call collapses the groups and
            // takes the else branch, so recursion stops at two levels.
            Dictionary<LayoutNode, ElementList> map = new Dictionary<LayoutNode, ElementList>();
            partitions3 = GroupLeaves(partitions1, map);
            LayoutNonBlocking(partitions1, partitions3, map, 1);
        }
        else
        {
            // The master layout positions the temporary nodes, which decides where each subgraph
            // ends up.
            LayoutMaster(partitions1);
        }

        // The temporary elements are reset after the master layout has moved them.
        foreach (IDiagramElement bn in partitions1)
        {
            bn.Reset();
            if (bn is IDiagramLink)
            {
                ((IDiagramLink)bn).IsModified = true;
            }
        }

        // expand subgraphs
        foreach (ElementList subgraph in subgraphs)
        {
            // Every subgraph is expanded before any rotation, so when a subgraph is scored the far
            // ends of its connectors are already at their expanded places. Subgraphs rotated later
            // in the loop still move.
            if (subgraph.Count != 0)
            {
                ExpandSubgraph(subgraph, nodeMap[subgraph]);
            }
        }

        // rotate subgraphs
        if (part.RotateSubgraphs)
        {
            // Only effective when the temporary nodes were squared, which uses the same
            // RotateSubgraphs flag.
            foreach (ElementList subgraph in subgraphs)
            {
                if (subgraph.Count != 0)
                {
                    LayoutNode machine = nodeMap[subgraph];
                    Point rotationCenter = machine.Center;

                    List<IDiagramLink> connectors = new List<IDiagramLink>();
                    // The links of the temporary node are its virtual links. Their original
                    // connectors are the links whose lengths are scored.
                    foreach (IDiagramLink bl in NodeLinks(machine))
                    {
                        connectors.AddRange(connectorMap[bl]);
                    }

                    // The best score starts at MaxValue, so the first angle tried is always
                    // accepted.
                    double lastScore = double.MaxValue;
                    double lastAngle = 0;
                    bool verticalMirror = false;

                    // Tries 0 to 350 degrees in 10-degree steps, each plain and mirrored, for 72
                    // scores. A strict less-than keeps the earliest candidate on ties, so an
                    // unmirrored angle wins over a mirrored one of equal score.
                    for (int i = 0; i < 36; i++)
                    {
                        double angle = i * 10;
                        double score = RotationScore(subgraph, connectors, rotationCenter, false, angle);

                        if (lastScore > score)
                        {
                            lastScore = score;
                            lastAngle = angle;
                            verticalMirror = false;
                        }

                        double score2 = RotationScore(subgraph, connectors, rotationCenter, true, angle);

                        if (lastScore > score2)
                        {
                            lastScore = score2;
                            lastAngle = angle;
                            verticalMirror = true;
                        }
                    }

                    // Applies the mirror and then the rotation, in the same order RelocatePoint
                    // used while scoring.
                    RotateSubgraph(subgraph, rotationCenter, verticalMirror, lastAngle);
                }
            }
        }

        // sync link bounds
        foreach (ElementList subgraph in subgraphs)
        {
            // Refreshes every node and link of each subgraph after the moves.
            foreach (IDiagramElement bn in subgraph)
            {
                bn.Refresh();
            }
        }

        // apply layout to links between subgraphs
        int connectCount = 0;
        // Each virtual link's original connectors are laid along a copy of its path, fanned out
        // side by side.
        foreach (IDiagramLink backlog in backup)
        {
            // Connectors are reset before the new points are written.
            List<IDiagramLink> realConnectors = connectorMap[backlog];

            foreach (IDiagramLink bl in realConnectors)
            {
                bl.Reset();
                bl.IsModified = true;
            }

            // sart no intertwine
            // first, order links
            List<IDiagramLink> lst =
                new List<IDiagramLink>(realConnectors);
            // Sorting only matters with two or more links; it orders them to keep the fan from
            // crossing.
            if (lst.Count > 1)
                lst.Sort(new LinkAngleComparer(realLinks, backlog));

            // Spacing between parallel connectors is 5 pixels in diagram units.
            double margin = 5 * part.UnitsPerPixel;
            // Centres the fan on the path. For 3 links with a margin of 5, the offsets are -5, 0
            // and 5.
            double start = -margin * (lst.Count - 1) / 2;
            foreach (IDiagramLink bl in lst)
            {
                // straighten
                List<Point> linkPath =
                    new List<Point>(backlog.Points);
                // Inverted links run against the virtual link, so the copied points are written in
                // reverse.
                bool inverted = realLinks.Contains(bl);

                double angle = 0;
                double dist = 0;

                // Angle and distance of the first point as seen from the second point. The first
                // point is pulled back toward the second along that line.
                Convert.CartesianToPolar(linkPath[1], linkPath[0], ref angle, ref dist);

                // The distance shrinks by 10 pixels but keeps at least a third of its length. With
                // 1 unit per pixel, 60 becomes max(20, 50) = 50 and 12 becomes max(4, 2) = 4.
                dist = Math.Max(dist / 3, dist - 10 * part.UnitsPerPixel);

                Point p = Convert.PolarToCartesian(linkPath[1], angle, dist);
                linkPath[0] = p;

                Convert.CartesianToPolar(linkPath[linkPath.Count - 2], linkPath[linkPath.Count - 1], ref angle, ref dist);

                // The same shortening is applied to the last point, measured from the
                // second-to-last.
                dist = Math.Max(dist / 3, dist - 10 * part.UnitsPerPixel);

                p = Convert.PolarToCartesian(
                    linkPath[linkPath.Count - 2], angle, dist);

                linkPath[linkPath.Count - 1] = p;

                // Perpendicular to the final segment. Every copied point is shifted sideways along
                // this one direction by the fan offset.
                double angle1 = angle - 90;

                bl.Reset();
                bl.IsModified = true;

                // Virtual links take the shortened path as is, reversed if inverted, with no
                // sideways offset.
                if (bl.IsVirtual)
                {
                    bl.Points.Clear();
                    bl.Points.AddRange(linkPath);

                    // Reverse here is the point list's own method, so the links in the diagram are
                    // changed directly.
                    if (inverted)
                    {
                        bl.Points.Reverse();
                    }
                }
                else
                {
                    // Keeps the link's own first and last points and replaces everything between
                    // them with the offset copy. This needs at least two points.
                    bl.Points.RemoveRange(1, bl.Points.Count - 2);

                    // Inserting at j + 1 keeps the path order. Inserting every point at 1 reverses
                    // it; for path a, b, c the result is c', b', a' after the first point.
                    for (int j = 0; j < linkPath.Count; j++)
                    {
                        Point p2 = Convert.PolarToCartesian(linkPath[j], angle1, start);

                        if (inverted)
                        {
                            bl.Points.Insert(1, p2);
                        }
                        else
                        {
                            bl.Points.Insert(j + 1, p2);
                        }
                    }
                }

                bl.Refresh();

                // Counts routed connectors; this is the method's return value.
                connectCount++;
                start += margin;
            }
        }

        // un-virtualize connectors
        foreach (IDiagramElement node2 in partitions1)
        {
            // Temporary nodes are removed from the diagram; the other branch removes the virtual
            // links.
            LayoutNode machine = node2 as LayoutNode;

            if (machine != null)
            {
                diag.RemoveNode(machine);
                continue;
            }

            IDiagramLink link = node2 as IDiagramLink;
            if (link != null)
            {
                diag.RemoveLink(link);
            }
        }

        // Reports how many connectors were routed at this level.
        return connectCount;
    }

    /// <summary>
    /// Follows LayoutNonBlocking step for step, with three differences. Layouts are awaited tasks,
    /// and all subgraphs are laid out before any is collapsed. It returns true instead of a count.
    /// </summary>
    private async Task<bool> LayoutNonBlockingAsync(ElementList node, List<ElementList> subgraphs,
        Dictionary<LayoutNode, ElementList> graphMap, int iteration)
    {
        Dictionary<ElementList, LayoutNode> nodeMap = new Dictionary<ElementList, LayoutNode>();
        ElementList partitions1 = new ElementList();
        GroupList backup = new GroupList();

        // Collects the layout tasks started in the loop below.
        List<Task<bool>> tasks = new List<Task<bool>>();
        // layout and collapse subgraphs
        foreach (ElementList subgraph in subgraphs)
        {
            // skip any empty sets
            if (subgraph.Count == 0)
            {
                continue;
            }

            // apply layout algorithm to the subgraph
            if (iteration == 0)
            {
                // Level 0 tries CustomLayout, then the async tree layout, then the async subgraph
                // layout.
                tasks.Add(ArrangeGroupAsync(subgraph));
            }
            else if (iteration == 1)
            {
                tasks.Add(LayoutMidTreeAsync(subgraph));
            }

            // Awaited inside the loop, so each subgraph's layout finishes before the next one
            // starts; tasks already finished complete at once.
            await Task.WhenAll(tasks);
        }

        // A second pass collapses subgraphs only after every layout has completed.
        foreach (ElementList subgraph in subgraphs)
        {
            // skip any empty sets
            if (subgraph.Count == 0)
            {
                continue;
            }

            // invalidate bounds of nodes and links
            foreach (IDiagramElement bn in subgraph)
            {
                bn.Reset();
                if (bn is IDiagramLink)
                {
                    ((IDiagramLink)bn).IsModified = true;
                }
            }

            // subgraph to node
            LayoutNode machine = diag.AddNodeAt(Partition(subgraph, part.RotateSubgraphs));
            nodeMap[subgraph] = machine;
            partitions1.Add(machine);
        }

        Dictionary<IDiagramLink, List<IDiagramLink>> connectorMap = new Dictionary<IDiagramLink, List<IDiagramLink>>();
        Set<IDiagramLink> realLinks = new Set<IDiagramLink>();

        // replace inter-subgraph links with virtual one
        foreach (IDiagramElement bn in node)
        {
            IDiagramLink original = bn as IDiagramLink;
            if (original != null)
            {
                ElementList s1 = graphMap[original.Origin];
                ElementList s2 = graphMap[original.Destination];

                LayoutNode no1 = nodeMap[s1];
                LayoutNode no2 = nodeMap[s2];

                if (s1 != s2)
                {
                    // add virtual link between the virtual nodes
                    IDiagramLink vl; // virtual link

                    // if link between current subgraphs already exists append the connector to its list
                    GroupList existing = EdgesBetween(no1, no2);
                    if (existing.Count == 0)
                    {
                        vl = diag.ConnectNodes(no1, no2);
                        partitions1.Add(vl);
                        backup.Add(vl);
                        connectorMap[vl] = new List<IDiagramLink>();
                    }
                    else
                    {
                        vl = existing[0];
                    }

                    connectorMap[vl].Add(original);

                    if (vl.Origin == no2)
                        realLinks.Add(original);
                }
            }
        }

        // normalize vl shapes
        foreach (IDiagramLink vl in connectorMap.Keys)
        {
            List<IDiagramLink> connectors = connectorMap[vl];

            bool shareOrigin = true;
            bool shareDestin = true;
            for (int i = 0; i < connectors.Count - 1; i++)
            {
                if (connectors[i].Origin != connectors[i + 1].Origin)
                {
                    shareOrigin = false;
                }

                if (connectors[i].Destination != connectors[i + 1].Destination)
                {
                    shareDestin = false;
                }

                if (!shareOrigin && !shareDestin)
                {
                    break;
                }
            }

            if (shareOrigin)
            {
                vl.Points.First =
                    connectors[0].Origin.Center;
                vl.IsModified = true;
            }

            if (shareDestin)
            {
                vl.Points.Last =
                    connectors[0].Destination.Center;
                vl.IsModified = true;
            }

            if (vl.IsModified)
                vl.Refresh();
        }

        // apply algorithm to partitions
        if (iteration == 0 && part.UseAdditionalPartitioning)
        {
            // group single-link nodes with their neighbours
            List<ElementList> partitions3 = null;
            Dictionary<LayoutNode, ElementList> map = new Dictionary<LayoutNode, ElementList>();
            partitions3 = GroupLeaves(partitions1, map);
            // The level-1 pass is awaited before expansion begins, just as the synchronous version
            // finishes it first.
            await LayoutNonBlockingAsync(partitions1, partitions3, map, 1);
        }
        else
        {
            // The asynchronous master delegate places the temporary nodes.
            await LayoutMasterAsync(partitions1);
        }

        foreach (IDiagramElement bn in partitions1)
        {
            bn.Reset();
            if (bn is IDiagramLink)
            {
                ((IDiagramLink)bn).IsModified = true;
            }
        }

        // expand subgraphs
        foreach (ElementList subgraph in subgraphs)
        {
            if (subgraph.Count != 0)
            {
                ExpandSubgraph(subgraph, nodeMap[subgraph]);
            }
        }

        // rotate subgraphs
        if (part.RotateSubgraphs)
        {
            foreach (ElementList subgraph in subgraphs)
            {
                if (subgraph.Count != 0)
                {
                    LayoutNode machine = nodeMap[subgraph];
                    Point rotationCenter = machine.Center;

                    List<IDiagramLink> connectors = new List<IDiagramLink>();
                    foreach (IDiagramLink bl in NodeLinks(machine))
                    {
                        connectors.AddRange(connectorMap[bl]);
                    }

                    double lastScore = double.MaxValue;
                    double lastAngle = 0;
                    bool verticalMirror = false;

                    for (int i = 0; i < 36; i++)
                    {
                        double angle = i * 10;
                        double score = RotationScore(subgraph, connectors, rotationCenter, false, angle);

                        if (lastScore > score)
                        {
                            lastScore = score;
                            lastAngle = angle;
                            verticalMirror = false;
                        }

                        double score2 = RotationScore(subgraph, connectors, rotationCenter, true, angle);

                        if (lastScore > score2)
                        {
                            lastScore = score2;
                            lastAngle = angle;
                            verticalMirror = true;
                        }
                    }

                    RotateSubgraph(subgraph, rotationCenter, verticalMirror, lastAngle);
                }
            }
        }

        // sync link bounds
        foreach (ElementList subgraph in subgraphs)
        {
            foreach (IDiagramElement bn in subgraph)
            {
                bn.Refresh();
            }
        }

        // apply layout to links between subgraphs
        int connectCount = 0;
        foreach (IDiagramLink backlog in backup)
        {
            List<IDiagramLink> realConnectors = connectorMap[backlog];

            foreach (IDiagramLink bl in realConnectors)
            {
                bl.Reset();
                bl.IsModified = true;
            }

            // sart no intertwine
            // first, order links
            List<IDiagramLink> lst =
                new List<IDiagramLink>(realConnectors);
            if (lst.Count > 1)
                lst.Sort(new LinkAngleComparer(realLinks, backlog));

            double margin = 5 * part.UnitsPerPixel;
            double start = -margin * (lst.Count - 1) / 2;
            foreach (IDiagramLink bl in lst)
            {
                // straighten
                List<Point> linkPath =
                    new List<Point>(backlog.Points);
                bool inverted = realLinks.Contains(bl);

                double angle = 0;
                double dist = 0;

                Convert.CartesianToPolar(linkPath[1], linkPath[0], ref angle, ref dist);

                dist = Math.Max(dist / 3, dist - 10 * part.UnitsPerPixel);

                Point p = Convert.PolarToCartesian(linkPath[1], angle, dist);
                linkPath[0] = p;

                Convert.CartesianToPolar(linkPath[linkPath.Count - 2], linkPath[linkPath.Count - 1], ref angle, ref dist);

                dist = Math.Max(dist / 3, dist - 10 * part.UnitsPerPixel);

                p = Convert.PolarToCartesian(
                    linkPath[linkPath.Count - 2], angle, dist);

                linkPath[linkPath.Count - 1] = p;

                double angle1 = angle - 90;

                bl.Reset();
                bl.IsModified = true;

                if (bl.IsVirtual)
                {
                    bl.Points.Clear();
                    bl.Points.AddRange(linkPath);

                    if (inverted)
                    {
                        bl.Points.Reverse();
                    }
                }
                else
                {
                    bl.Points.RemoveRange(1, bl.Points.Count - 2);

                    for (int j = 0; j < linkPath.Count; j++)
                    {
                        Point p2 = Convert.PolarToCartesian(linkPath[j], angle1, start);

                        if (inverted)
                        {
                            bl.Points.Insert(1, p2);
                        }
                        else
                        {
                            bl.Points.Insert(j + 1, p2);
                        }
                    }
                }

                bl.Refresh();

                connectCount++;
                start += margin;
            }
        }

        // un-virtualize connectors
        foreach (IDiagramElement node2 in partitions1)
        {
            LayoutNode machine = node2 as LayoutNode;

            if (machine != null)
            {
                diag.RemoveNode(machine);
                continue;
            }

            IDiagramLink link = node2 as IDiagramLink;
            if (link != null)
            {
                diag.RemoveLink(link);
            }
        }

        // Success is reported once every connector has been routed and the temporary elements
        // removed.
        return true;
    }

    /// <summary>
    /// Gets all links connected to a node.
    /// </summary>
    private GroupList NodeLinks(LayoutNode node)
    {
        // In-links come first and then out-links.
        GroupList result = new GroupList();

        result.AddRange(node.InLinks);
        result.AddRange(node.OutLinks);

        return result;
    }

    private bool LayoutTree(ElementList nodes)
    {
        // Only the nodes are kept; links in the list are ignored here.
        NodeList verts = new NodeList();
        foreach (IDiagramElement o in nodes)
        {
            LayoutNode node = o as LayoutNode;
            if (node != null)
            {
                verts.Add(node);
            }
        }

        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map = new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges = new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
        // Edges come from every diagram link between these nodes, not only from links in the list.
        IxvoTran.Graphs.Graph g = CreateGraph<LayoutNode>(diag, verts, map, edges);

        if (!g.IsTree())
        {
            return false;
        }

        // Returning false lets the caller fall back to SubgraphLayout, both for non-trees and when
        // no delegate is set.
        if (part.SubtreeLayout == null)
        {
            return false;
        }

        // The delegate receives the whole list, nodes and links.
        return part.SubtreeLayout(diag, nodes);
    }

    private async Task<bool> LayoutTreeAsync(ElementList nodes)
    {
        NodeList verts = new NodeList();
        foreach (IDiagramElement o in nodes)
        {
            LayoutNode node = o as LayoutNode;
            if (node != null)
            {
                verts.Add(node);
            }
        }

        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map =
            new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges =
            new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
        // Same tree test as LayoutTree, based on all diagram links among the listed nodes.
        IxvoTran.Graphs.Graph g = CreateGraph<LayoutNode>(diag, verts, map, edges);

        if (!g.IsTree())
        {
            return false;
        }

        if (part.AsyncSubtreeLayout == null)
        {
            return false;
        }

        return await part.AsyncSubtreeLayout(diag, nodes);
    }

    private bool LayoutMidTree(ElementList nodes)
    {
        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map =
            new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges =
            new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();

        // Uses only the links in the list. At level 1 these are the virtual links that GroupLeaves
        // put into the group.
        IxvoTran.Graphs.Graph g = CreateGraph(nodes, map, edges);

        if (!g.IsTree())
        {
            return false;
        }

        // With no delegate, the level-1 group keeps the positions it already has.
        if (part.MidtreeLayout == null)
        {
            return false;
        }

        return part.MidtreeLayout(diag, nodes);
    }

    private async Task<bool> LayoutMidTreeAsync(ElementList nodes)
    {
        Dictionary<IxvoTran.Graphs.Vertex, LayoutNode> map =
            new Dictionary<IxvoTran.Graphs.Vertex, LayoutNode>();
        Dictionary<IxvoTran.Graphs.Edge, IDiagramLink> edges =
            new Dictionary<IxvoTran.Graphs.Edge, IDiagramLink>();
        // Same tree test as LayoutMidTree.
        IxvoTran.Graphs.Graph g = CreateGraph(nodes, map, edges);

        if (!g.IsTree())
        {
            return false;
        }

        if (part.AsyncMidtreeLayout == null)
        {
            return false;
        }

        return await part.AsyncMidtreeLayout(diag, nodes);
    }

    private bool LayoutSubgraph(ElementList graph)
    {
        // The final fallback at level 0. Returning false leaves the subgraph unarranged.
        if (part.SubgraphLayout == null)
        {
            return false;
        }

        return part.SubgraphLayout(diag, graph);
    }

    private async Task<bool> LayoutSubgraphAsync(ElementList graph)
    {
        if (part.AsyncSubgraphLayout == null)
        {
            return false;
        }

        return await part.AsyncSubgraphLayout(diag, graph);
    }

    private async Task<bool> ArrangeGroupAsync(ElementList graph)
    {
        // Tries the layouts in order until one returns true, as the synchronous level-0 chain
        // does.
        if (LayoutCustom(graph))
        {
            return true;
        }

        // Only trees reach the subtree delegate; other graphs fall through to the subgraph layout.
        if (await LayoutTreeAsync(graph))
        {
            return true;
        }

        // The result of the last fallback is returned as is.
        return await LayoutSubgraphAsync(graph);
    }

    private bool LayoutCustom(ElementList graph)
    {
        // Runs before any tree test, so a custom layout overrides every other level-0 layout.
        if (part.CustomLayout == null)
        {
            return false;
        }

        return part.CustomLayout(diag, graph);
    }

    private async Task<bool> LayoutMasterAsync(ElementList graph)
    {
        // With no async master delegate, the temporary nodes keep their positions.
        if (part.AsyncMasterLayout == null)
        {
            return false;
        }

        return await part.AsyncMasterLayout(diag, graph);
    }

    private bool LayoutMaster(ElementList graph)
    {
        // With no master delegate, the temporary nodes keep their positions.
        if (part.MasterLayout == null)
        {
            return false;
        }

        return part.MasterLayout(diag, graph);
    }

    private void ExpandSubgraph(ElementList subgraph, LayoutNode machine)
    {
        // Unsquared node bounds; squaring inflates both sides evenly, so it does not change the
        // centre.
        Rect bounds = Partition(subgraph, false);
        Point boundsCenter = BoundsCenter(bounds);

        Point boundsCenter2 = machine.Center;

        // Shift that puts the subgraph's centre on the temporary node's centre. Centres (50,50)
        // and (200,80) give a shift of (150,30).
        double deltaX = boundsCenter2.X - boundsCenter.X;
        double deltaY = boundsCenter2.Y - boundsCenter.Y;

        foreach (IDiagramElement bn in subgraph)
        {
            // move subgraph node
            LayoutNode node = bn as LayoutNode;
            if (node != null)
            {
                // Rect and Point are value types, so each is changed on a copy and written back.
                Rect r = node.Bounds;
                r.X += deltaX;
                r.Y += deltaY;
                node.Bounds = r;
                continue;
            }

            // move links
            IDiagramLink link = bn as IDiagramLink;
            if (link != null)
            {
                // Every point of internal links moves by the same shift, keeping them attached to
                // the moved nodes.
                for (int j = 0; j < link.Points.Count; j++)
                {
                    Point p = link.Points[j];
                    p.X += deltaX;
                    p.Y += deltaY;
                    link.Points[j] = p;
                }
            }
        }
    }

    /// <summary>
    /// Orders nodes before links.
    /// </summary>
    private class NodeFirstComparer : IComparer, IComparer<IDiagramElement>
    {
        public int Compare(object a, object b)
        {
            // Nodes rank 0 and everything else 1, so nodes sort first. Order within each kind is
            // not set by this comparer.
            int ifA = a as LayoutNode == null ? (int)1 : (int)0;
            int ifB = b as LayoutNode == null ? (int)1 : (int)0;

            return ifA.CompareTo(ifB);
        }

        public int Compare(IDiagramElement a, IDiagramElement b)
        {
            int ifA = a as LayoutNode == null ? (int)1 : (int)0;
            int ifB = b as LayoutNode == null ? (int)1 : (int)0;

            return ifA.CompareTo(ifB);
        }
    }

    private Point BoundsCenter(Rect r)
    {
        return new Point(r.X + r.Width / 2, r.Y + r.Height / 2);
    }

    private Rect Partition(ElementList graph, bool square)
    {
        // An empty list yields a zero-size rectangle at the origin.
        if (graph.Count == 0)
        {
            return new Rect();
        }

        // Seeded from the first element. The lists built in this class put nodes before links, so
        // the seed is a node.
        Rect r = graph[0].GetBounds();

        foreach (IDiagramElement bn in graph)
        {
            if (bn is LayoutNode)
            {
                // Only node bounds are united; link points do not widen the rectangle.
                r.Union(bn.GetBounds());
            }
        }

        // Squaring grows the shorter side evenly on both sides. A 100 by 40 rectangle is inflated
        // by 30 above and below and becomes 100 by 100 around the same centre.
        if (square)
        {
            if (r.Width > r.Height)
            {
                r.Inflate(0, (r.Width - r.Height) / 2);
            }
            else
            {
                r.Inflate((r.Height - r.Width) / 2, 0);
            }
        }

        return r;
    }

    private GroupList EdgesBetween(
        LayoutNode n1,
        LayoutNode n2)
    {
        // Collects links in both directions between the two nodes; only the first match is used by
        // the callers.
        GroupList result = new GroupList();

        foreach (IDiagramLink bl in n1.OutLinks)
        {
            if (bl.Destination == n2)
            {
                result.Add(bl);
            }
        }

        // Reversed links also count, so the pair shares one virtual link whatever the direction.
        foreach (IDiagramLink bl in n1.InLinks)
        {
            if (bl.Origin == n2)
            {
                result.Add(bl);
            }
        }

        return result;
    }

    /// <summary>
    /// NB! Does not move link connectors
    /// </summary>
    private double RotationScore(
        ElementList graph,
        List<IDiagramLink> links,
        Point center,
        bool verticalMirror,
        double angle)
    {
        // get nodes in partition
        var nodes = new Set<LayoutNode>();
        // Nodes of the subgraph, used to tell which end of each connector lies inside it.
        foreach (IDiagramElement bn in graph)
        {
            LayoutNode node = bn as LayoutNode;
            if (node != null)
            {
                nodes.Add(node);
            }
        }

        double score = 0;

        // calculate cumulative distance between endpoints of the links
        foreach (IDiagramLink link in links)
        {
            // The inside end is moved as the rotation would move it. The outside end stays fixed,
            // since only this subgraph is being turned.
            bool originInPartition = nodes.Contains(link.Origin);
            Point p1 = originInPartition ? link.Origin.Center : link.Destination.Center;
            Point p2 = originInPartition ? link.Destination.Center : link.Origin.Center;

            // Mirrors across the vertical line through the centre. With centre x 100, x 130
            // becomes 70.
            if (verticalMirror)
            {
                double delta = p1.X - center.X;
                p1.X = center.X - delta;
            }

            // The shared transform is set for every link. Angle is in degrees, as RotateTransform
            // defines it.
            rotate.CenterX = center.X;
            rotate.CenterY = center.Y;
            rotate.Angle = angle;

            p1 = rotate.Transform(p1);

            // The score is the total straight-line length of the connectors, and lower is better.
            // Nodes are not moved here.
            score += IxvoTran.Utilities.Distance(p1, p2);
        }

        return score;
    }

    private void RotateSubgraph(
        ElementList graph,
        Point center,
        bool verticalMirror,
        double angle)
    {
        // Applies the chosen mirror and rotation to every node centre and every link point of the
        // subgraph.
        foreach (IDiagramElement bn in graph)
        {
            // move nodes
            LayoutNode node = bn as LayoutNode;
            if (node != null)
            {
                // Only the centre is relocated. The node keeps its width and height and is not
                // turned.
                Point p = RelocatePoint(node.Center, center, verticalMirror, angle);

                // The rectangle is recentred on the new point. Rect is a value type, so it is
                // written back.
                Rect r = node.Bounds;
                r.X = p.X - r.Width / 2;
                r.Y = p.Y - r.Height / 2;
                node.Bounds = r;
                continue;
            }

            // mirror and rotate link
            IDiagramLink link = bn as IDiagramLink;
            if (link != null)
            {
                // Every link point, endpoints included, is relocated in place.
                for (int j = 0; j < link.Points.Count; j++)
                {
                    link.Points[j] =
                        RelocatePoint(link.Points[j], center, verticalMirror, angle);
                }
            }
        }
    }

    private Point RelocatePoint(
        Point p,
        Point center,
        bool verticalMirror,
        double angle)
    {
        // The mirror comes before the rotation, matching RotationScore, so the applied placement
        // is the one that was scored.
        if (verticalMirror)
        {
            double delta = p.X - center.X;
            p.X = center.X - delta;
        }

        rotate.CenterX = center.X;
        rotate.CenterY = center.Y;
        rotate.Angle = angle;
        // Sets the shared transform each call, so earlier settings never leak into this one.
        return rotate.Transform(p);
    }
}
