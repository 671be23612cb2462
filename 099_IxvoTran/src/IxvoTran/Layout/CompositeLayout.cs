/*
 * Lays out a diagram in two levels. It splits the nodes into groups, lets delegates set by the
 * caller arrange each group, and stands in for each group with a temporary super node. It then
 * lays out those super nodes and moves every group onto its super node. LayoutInternal picks the
 * grouping (shortest-path partitioning, biconnected components or a list from the caller) and
 * fills the node-to-group map that the private Layout method reads for every link. Layout
 * collapses the links between each pair of groups into one super link, can recurse once on the
 * reduced graph after GroupTrees gathers its leaves, can rotate and mirror groups, and routes the
 * original cross-group links as parallel strips along their super link. Every super node and super
 * link it creates is deleted from the graph before Layout returns.
 */
using System;
using System.Collections.Generic;

using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

using Windows.Foundation;
using System.Resources;
using IxvoTran.Graphs;
using IxvoTran.Geometry2D;

namespace IxvoTran.Layout
{
	/// <summary>
	/// The CompositeLayout class is an interface to the composite layout algorithm.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Composite layout is a parametrizable diagram layout.
	/// <see cref="CompositeLayout">CompositeLayout</see> algorithm allows you to specify partition function
	/// along with sub-layout structure via the <see cref="CompositeLayoutInfo">CompositeLayoutInfo</see> class.
	/// There are also convenience properties you can use to configure the algorithm, namely
	/// PartitionMethod Partition and bool RegroupElements.
	/// </para>
	/// </remarks>
    [Access(AccessType.Public)]
    internal class CompositeLayout
    {
        /// <summary>
        /// The graph being laid out. It is set at the start of LayoutInternal and read by every
        /// helper, which also create and delete the temporary super elements in it.
        /// </summary>
        IGraph graph;
        /// <summary>
        /// Settings of the current call: partition method and width, eccentricity, the static flags
        /// and the layout delegates that Layout invokes.
        /// </summary>
        CompositeLayoutInfo _info;
        /// <summary>
        /// One transform shared by ReflectCost and Reflect; each use sets its center and angle
        /// before transforming, so no stale values carry over.
        /// </summary>
        RotateTransform _rotate;

        /// <summary>Constructs a CompositeLayout instance.</summary>
        public CompositeLayout()
        {
            // Created once here; the rotation search then reuses it for all 72 trials per group
            // instead of building new transforms.
            _rotate = new RotateTransform();
        }

        /// <summary>
        /// Performs the layout operation.
        /// </summary>
        /// <param name="graph">the graph to layout</param>
        /// <param name="info">the layout info</param>
        /// <returns>true if successful</returns>
        public bool Layout(IGraph graph, CompositeLayoutInfo info)
        {
            // No partition list is passed, so with PartitionMethod.Custom this overload always
            // returns false.
            return LayoutInternal(graph, info, null, null);
        }

        /// <summary>
        /// Performs the layout operation.
        /// </summary>
        /// <param name="graph">the graph to layout</param>
        /// <param name="info">the layout info</param>
        /// <param name="progress">progress feedback delegate</param>
        /// <returns>true if successful</returns>
        public bool Layout(IGraph graph, CompositeLayoutInfo info, LayoutProgress progress)
        {
            // Like the two-argument overload, this passes no partition list, so a Custom partition
            // method returns false.
            return LayoutInternal(graph, info, null, progress);
        }

        /// <summary>
        /// Performs the layout operation.
        /// </summary>
        /// <param name="graph">the graph to layout</param>
        /// <param name="info">the layout info</param>
        /// <param name="partition">a list of nodes that constitute the elements to be layouted</param>
        /// <param name="progress">progress feedback delegate</param>
        /// <returns>true if successful</returns>
        public bool LayoutInternal(IGraph graph, CompositeLayoutInfo info, List<NodeCollection> partition, LayoutProgress progress)
        {
            // Kept in fields because the partition helpers, the delegate wrappers and the
            // recursive Layout all read them instead of taking parameters.
            this.graph = graph;
            this._info = info;

            // Maps each node to the group it was placed in. Layout later looks up both ends of
            // every link here, so every linked node must end up in some group or the dictionary
            // lookup throws KeyNotFoundException.
            Dictionary<INode, ElementCollection> n2c = new Dictionary<INode, ElementCollection>();
            // Stays null for any partition method not handled below, which makes the call return
            // false.
            List<ElementCollection> lc = null;

            switch (info.Partition)
            {
                case PartitionMethod.ShortestPath: lc = PartitionShortestPath(n2c); break;
                case PartitionMethod.BiconnectedComponents: lc = PartitionBiconnectedComponents(n2c); break;
                // Custom: a null list fails, and an empty list succeeds while leaving the graph
                // untouched.
                case PartitionMethod.Custom:
                    if (partition == null)
                        return false;

                    if (partition.Count == 0)
                        return true;
                    else
                    {
                        lc = new List<ElementCollection>();
                        foreach (NodeCollection nc in partition)
                        {
                            Dictionary<Vertex, INode> v2n = new Dictionary<Vertex, INode>();
                            Dictionary<Edge, ILink> e2l = new Dictionary<Edge, ILink>();

                            // Builds a subgraph of this group's nodes plus only the links whose
                            // ends are both in the group; links between groups are left out here
                            // and become super link strips in Layout.
                            GraphWithNodes(graph, nc, v2n, e2l);

                            ElementCollection pn = new ElementCollection();
                            foreach (INode node in v2n.Values)
                            {
                                pn.Add(node);
                                // A node listed in two groups ends up mapped to the later one,
                                // while still being an element of both collections.
                                n2c[node] = pn;
                            }
                            // Nodes are added before links, keeping the nodes-first order that
                            // ComputeBounds relies on when it seeds its box from com[0].
                            foreach (ILink link in e2l.Values)
                            {
                                pn.Add(link);
                            }

                            lc.Add(pn);
                        }

                        break;
                    }
            }

            if (lc == null)
                return false;

            // All nodes, then all links; Layout walks only the links of this collection to build
            // the reduced graph.
            ElementCollection c = new ElementCollection();
            foreach (INode node in graph.Nodes)
                c.Add(node);
           foreach (ILink link in graph.Links)
               c.Add(link);

            // The count returned by Layout is not used; success depends only on having a
            // partition.
            Layout(c, lc, n2c, 0);

            return true;
        }

        private List<ElementCollection> PartitionShortestPath(Dictionary<INode, ElementCollection> n2c)
        {
			Dictionary<IxvoTran.Graphs.Vertex, INode> v2n = new Dictionary<IxvoTran.Graphs.Vertex, INode>();
			Dictionary<IxvoTran.Graphs.Edge, ILink> e2l = new Dictionary<IxvoTran.Graphs.Edge, ILink>();
            // Converts the diagram into the graph library's form; v2n leads each vertex back to
            // its diagram node.
            Graph g = GraphLibUtilities.GraphFrom(graph, v2n, e2l);

            Set<Set<Vertex>> partition;
            // Trees are split with PartitionTree using the width alone. Other graphs get the
            // vertex count divided by the width as first argument, e.g. 100 vertices with
            // PartitionWidth 10 pass 10, plus the eccentricity setting.
            if (g.IsTree())
                partition = g.PartitionTree(_info.PartitionWidth);
            else
                partition = g.Partition(g.Vertices.Count / _info.PartitionWidth, 320, _info.Eccentricity);

            List<ElementCollection> lc = new List<ElementCollection>();
            Set<Vertex> visited = new Set<Vertex>();
            foreach (Set<Vertex> set in partition)
            {
                // Each vertex set becomes one group; a vertex found in two sets keeps only its
                // last group in n2c.
                ElementCollection pn = new ElementCollection();
                lc.Add(pn);

                foreach (Vertex vertex in set)
                {
                    visited.Add(vertex);
                    INode oldNode = v2n[vertex];
                    pn.Add(oldNode);
                    n2c[oldNode] = pn;
                }
            }

            // Only links whose ends fall in the same group join it, after all its nodes, so groups
            // stay nodes-first. Links across groups are handled as super link strips in Layout.
            foreach (ILink oldLink in graph.Links)
            {
                ElementCollection ec1 = n2c[oldLink.Origin];
                ElementCollection ec2 = n2c[oldLink.Destination];
                if (ec1 == ec2)
                    ec1.Add(oldLink);
            }
            return lc;
        }

        private List<ElementCollection> PartitionBiconnectedComponents(Dictionary<INode, ElementCollection> n2c)
        {
            // When set, nodes already placed can be moved into the current group of trivial blocks
            // instead of staying in the group that first took them.
            bool treatTrivialBcc = _info.RegroupElements;

            Set<INode> used = new Set<INode>();
            Dictionary<IxvoTran.Graphs.Vertex, INode> v2n = new Dictionary<IxvoTran.Graphs.Vertex, INode>();
            Dictionary<IxvoTran.Graphs.Edge, ILink> e2l = new Dictionary<IxvoTran.Graphs.Edge, ILink>();
            Graph g = GraphLibUtilities.GraphFrom(graph, v2n, e2l);

            // In a tree every block is a single edge, so no block of more than two vertices exists
            // and shortest-path partitioning is used instead.
            if (g.IsTree())
                return PartitionShortestPath(n2c);

            // The block-cutpoint graph has one vertex per block (B-node) and one per cut vertex
            // (C-node), and IsBnode and IsCnode tell them apart.
            BlockCutpointGraph bc_tree = new BlockCutpointGraph(g);
            List<Graph> blocks = new List<Graph>();
            List<Vertex> bNodesToRemove = new List<Vertex>();
            foreach (Vertex bn in bc_tree.Vertices)
                if (bc_tree.IsBnode(bn))
                {
                    Graph block = bc_tree.GetBlock(bn);
                    // Blocks of more than two vertices are the non-trivial biconnected parts; each
                    // becomes its own group. Removal of their B-nodes is deferred, so the loop
                    // over bc_tree.Vertices does not see vertices disappear.
                    if (block.Vertices.Count > 2)
                    {
                        blocks.Add(block);
                        bNodesToRemove.Add(bn);
                    }
                }

            List<ElementCollection> lc = new List<ElementCollection>();

            foreach (Graph block in blocks)
            {
                ElementCollection pn = new ElementCollection();
                lc.Add(pn);
                foreach (Vertex v in block.Vertices)
                {
                    INode oldNode = v2n[block.vertexCopyToOrigMap[v]];
                    // The used set gives each node to the first group that reaches it, so a cut
                    // vertex shared by two large blocks stays with the block listed first.
                    if (!used.Contains(oldNode))
                    {
                        pn.Add(oldNode);
                        n2c[oldNode] = pn;
                        used.Add(oldNode);
                    }
                }
            }

            // With the large blocks' B-nodes gone, the rest of the block-cutpoint graph falls into
            // connected runs of trivial blocks and cut vertices, and each run becomes one group.
            foreach (Vertex v in bNodesToRemove)
                bc_tree.RemoveVertex(v);

            Graph[] components = bc_tree.GetConnectedComponents();

            for (int i = 0; i < components.Length; i++)
            {
                Graph component = components[i];
                ElementCollection pn = new ElementCollection();

                // Only B-nodes are expanded into their block's vertices; a cut vertex is reached
                // through the blocks around it.
                foreach (Vertex v in component.Vertices)
                    if (!bc_tree.IsCnode(v))
                    {
                        Graph block = bc_tree.GetBlock(v);
                        foreach (Vertex nv in block.Vertices)
                        {
                            INode oldNode = v2n[block.vertexCopyToOrigMap[nv]];
                            if (!used.Contains(oldNode))
                            {
                                pn.Add(oldNode);
                                n2c[oldNode] = pn;
                                used.Add(oldNode);
                            }
                            else if (treatTrivialBcc)
                            {
                                // a node can belong to up to 2 trivial blocks
                                if (component.Vertices.Count < 4 || n2c[oldNode] == pn)
                                    continue;

                                // Reached only with RegroupElements set, a run of at least four
                                // block-cutpoint vertices, and a node held by another group. The
                                // node is removed from that group and moved here.
                                n2c[oldNode].Remove(oldNode);
                                pn.Add(oldNode);
                                n2c[oldNode] = pn;
                            }
                        }
                    }

                // A run whose nodes were all claimed earlier leaves an empty collection, which is
                // not kept.
                if (pn.Count > 0)
                    lc.Add(pn);
            }

            // Oversized groups are collected first and replaced afterwards, since lc cannot change
            // while it is enumerated. No links have been added yet, so counts are nodes only; e.g.
            // PartitionWidth 10 and Eccentricity 2 split any group above 20 nodes.
            Set<ElementCollection> tooBigEcs = new Set<ElementCollection>();
            foreach (ElementCollection ec in lc)
                if (ec.Count > _info.PartitionWidth * _info.Eccentricity)
                    tooBigEcs.Add(ec);
            foreach (ElementCollection ec in tooBigEcs)
            {
                Dictionary<Vertex, INode> v2nSub = new Dictionary<Vertex, INode>();
                Dictionary<Edge, ILink> e2lSub = new Dictionary<Edge, ILink>();
                // GraphWithNodes casts every element to INode, which holds here because these
                // groups contain only nodes at this point.
                Graph gSub = GraphWithNodes(graph, ec, v2nSub, e2lSub);

                Set<Set<Vertex>> partitionSubTree;
                // The second argument uses integer division by 4, e.g. 11 for a 45-node group.
                if (gSub.IsTree())
                    partitionSubTree = gSub.PartitionTree(_info.PartitionWidth);
                else
                    partitionSubTree = gSub.Partition(ec.Count / _info.PartitionWidth, ec.Count / 4, _info.Eccentricity);

                // The oversized group is dropped and its pieces appended, and n2c is overwritten
                // for every node in the pieces.
                lc.Remove(ec);

                foreach (Set<Vertex> setTmp in partitionSubTree)
                {
                    ElementCollection pn = new ElementCollection();
                    lc.Add(pn);

                    foreach (Vertex vertex in setTmp)
                    {
                        INode oldNode = v2nSub[vertex];
                        pn.Add(oldNode);
                        n2c[oldNode] = pn;
                    }
                }
            }

            // Internal links are attached last, once n2c reflects the final split and any
            // reassignments.
            foreach (ILink oldLink in graph.Links)
            {
                ElementCollection ec1 = n2c[oldLink.Origin];
                ElementCollection ec2 = n2c[oldLink.Destination];
                if (ec1 == ec2)
                    ec1.Add(oldLink);
            }

            return lc;
        }

        /// <summary>
        /// Groups the reduced graph for the second level. Each node with exactly one link is put
        /// with its single neighbour, and each remaining node forms a group of its own. Example:
        /// hub H with leaves A and B gives one group of H, A, B and both links; for a lone pair
        /// A–B, A joins B's group and B is then skipped as used.
        /// </summary>
        private List<ElementCollection> GroupTrees(ElementCollection c, Dictionary<INode, ElementCollection> n2c)
        {
            List<ElementCollection> lc = new List<ElementCollection>();

            // for every top-most subtree
            Set<IElement> nusage = new Set<IElement>();
            foreach (IElement e in c)
            {
                INode tp = e as INode;
                if (tp == null)
                    continue;

                // Skips nodes that are not leaves and leaves already taken, such as the second end
                // of an isolated two-node pair.
                if (tp.InLinks.Count + tp.OutLinks.Count != 1 || nusage.Contains(tp))
                    continue;

                ILink bl = null;
                INode ui = null;
                if (tp.InLinks.Count > 0)
                {
                    bl = tp.InLinks[0];
                    ui = bl.Origin;
                }
                else
                {
                    bl = tp.OutLinks[0];
                    ui = bl.Destination;
                }

                ElementCollection pec = null;
                // Reuses the group that already holds the neighbour, so all leaves of one hub
                // share a group.
                foreach (ElementCollection tec in lc)
                    if (tec.Contains(ui))
                    {
                        pec = tec;
                        break;
                    }
                if (pec == null)
                {
                    pec = new ElementCollection();
                    pec.Add(ui);
                    nusage.Add(ui);
                    lc.Add(pec);
                    n2c[ui] = pec;
                }

                pec.Add(bl);
                pec.Add(tp);
                nusage.Add(bl);
                nusage.Add(tp);
                n2c[tp] = pec;
            }

            // Nodes that are neither leaves nor neighbours of a leaf each get a single-node group,
            // so n2c covers every node of c.
            foreach (IElement e in c)
            {
                INode subtree = e as INode;
                if (subtree != null)
                    if (!nusage.Contains(subtree))
                    {
                        ElementCollection pec = new ElementCollection();
                        pec.Add(subtree);
                        lc.Add(pec);
                        n2c[subtree] = pec;
                    }
            }

            // Sorting puts nodes before links, so com[0], which ComputeBounds uses to seed its
            // box, is a node whenever the group has one.
            NodesBeforeLinksComparer nblc = new NodesBeforeLinksComparer();
            foreach (ElementCollection ec in lc)
                ec.Sort(nblc);

            return lc;
        }

        /// <summary>
        /// build an undirected graph from the set of nodes and edges
        /// </summary>
        static private Graph GraphWithNodes<T>(IGraph originalGraph, List<T> elements, 
            Dictionary<Vertex, INode> v2n, Dictionary<Edge, ILink> e2l) where T : IElement
        {
            Graph g = new Graph();

            // create a vertex for every node
            Dictionary<INode, Vertex> n2v = new Dictionary<INode, Vertex>();
            foreach (T oldElement in elements)
            {
                // Cast without a check: a non-node element would give a null key and make the n2v
                // assignment throw, so callers pass node-only lists.
                INode oldNode = oldElement as INode;
                Vertex newVertex = new Vertex();
                g.Vertices.Add(newVertex);
                v2n[newVertex] = oldNode;
                n2v[oldNode] = newVertex;
            }

            // create an edge for every link
            foreach (ILink oldLink in originalGraph.Links)
            {
                // Links come from the whole original graph, not from elements, and only those with
                // both ends in the set become edges, each with weight 1.
                if (n2v.ContainsKey(oldLink.Origin) && n2v.ContainsKey(oldLink.Destination))
                {
                    Vertex origin = n2v[oldLink.Origin];
                    Vertex destination = n2v[oldLink.Destination];
                    Edge edge = g.AddEdge(origin, destination);
                    e2l[edge] = oldLink;
                    edge.Weight = 1;
                }
            }

            return g;
        }

        /// <summary>
        /// build an undirected graph from the set of nodes and edges
        /// </summary>
        static private Graph GraphWith(ElementCollection com, 
            Dictionary<Vertex, INode> v2n, Dictionary<Edge, ILink> e2l)
        {
            // Unlike GraphWithNodes, vertices and edges both come from com itself. Non-node
            // elements are skipped in the first pass, and only links listed in com with both ends
            // present become edges.
            Graph g = new Graph();
            Dictionary<INode, Vertex> n2v = new Dictionary<INode, Vertex>();

            // create a vertex for every node
            foreach (IElement ie in com)
            {
				INode oldNode = ie as INode;
                if (oldNode != null)
                {
                    Vertex newVertex = new Vertex();
                    g.Vertices.Add(newVertex);
                    v2n[newVertex] = oldNode;
                    n2v[oldNode] = newVertex;
                }
            }

            // create an edge for every link
            foreach (IElement ie in com)
            {
				ILink oldLink = ie as ILink;
                if (oldLink != null)
                    if (n2v.ContainsKey(oldLink.Origin) && n2v.ContainsKey(oldLink.Destination))
                    {
                        Vertex origin = n2v[oldLink.Origin];
                        Vertex destination = n2v[oldLink.Destination];
                        Edge edge = g.AddEdge(origin, destination);

                        e2l[edge] = oldLink;

                        edge.Weight = 1;
                    }
            }

            return g;
        }

        /// <summary>
        /// returns the number of crossed edges
        /// </summary>
        private int Layout(
            ElementCollection c,
            List<ElementCollection> lc,
            Dictionary<INode, ElementCollection> n2c, int lvl)
        {
            // c2n maps each non-empty group to the super node standing in for it. reduced collects
            // those super nodes and the super links, which form the graph laid out next and
            // deleted at the end.
            Dictionary<ElementCollection, INode> c2n = new Dictionary<ElementCollection, INode>();
            ElementCollection reduced = new ElementCollection();
            LinkCollection handledLinks = new LinkCollection();
            // Each super link maps to the strip of original links it represents; reversedLinks
            // holds the links whose direction is opposite to their super link.
            Dictionary<ILink, List<ILink>> superlinkStrips = new Dictionary<ILink, List<ILink>>();
            Set<ILink> reversedLinks = new Set<ILink>();

            foreach (ElementCollection ec in lc)
            {
                if (ec.Count == 0)
                    continue;

                // At level 0 the delegates are tried in the order Override, BeforePartition (trees
                // only), PartitionLayout, and the first one returning true stops the chain.
                if (lvl == 0)
                    if (!ApplyOverride(ec) && !ApplyBeforePartition(ec))
                        ApplyPartition(ec);

                // At level 1 the groups come from GroupTrees, and only ReducedTreeLayout is tried,
                // for groups whose own listed links form a tree.
                if (lvl == 1)
                    ApplyBeforePartitionAux(ec);

                foreach (IElement e in ec)
                {
                    e.DoBeforeRearrange();

                    if (e is ILink)
                        ((ILink)e).Crossed = true;
                }

                // The super node takes the group's node bounding box, squared when
                // StaticRoundNodes is set. Empty groups were skipped above, so c2n has no entry
                // for them.
                INode supernode = graph.CreateNode(ComputeBounds(ec, _info.StaticRoundNodes));
                c2n[ec] = supernode;

                reduced.Add(supernode);
            }


            // reduce the graph
            foreach (IElement e in c)
            {
				ILink oldLink = e as ILink;
                if (oldLink != null)
                {
                    ElementCollection c1 = n2c[oldLink.Origin];
                    ElementCollection c2 = n2c[oldLink.Destination];

                    INode sn1 = c2n[c1];
                    INode sn2 = c2n[c2];

                    // Links inside one group are left alone. Each link across groups is added to
                    // the single super link between the two super nodes, which is created on first
                    // use.
                    if (c1 != c2)
                    {
                        ILink sl;
                        // Super nodes are new, so any link found between them is a super link made
                        // earlier in this loop, in either direction.
                        LinkCollection between = LinksBetween(sn1, sn2);
                        if (between.Count == 0)
                        {
                            sl = graph.CreateLink(sn1, sn2);
                            reduced.Add(sl);
                            handledLinks.Add(sl);
                            superlinkStrips[sl] = new List<ILink>();
                        }
                        else
                            sl = between[0];
                        superlinkStrips[sl].Add(oldLink);

                        // remember the links that run against the direction of their super link
                        if (sl.Origin == sn2)
                            reversedLinks.Add(oldLink);
                    }
                }
            }

            // Checks whether a strip leaves from one node or arrives at one node. A strip of one
            // link keeps both flags true, so both super link ends move to the real nodes; two
            // links from A to B and C pin only the start, to A's center.
            foreach (ILink sl in superlinkStrips.Keys)
            {
                List<ILink> strip = superlinkStrips[sl];

                bool allSameOrigin = true;
                bool allSameDestination = true;
                for (int i = 0; i < strip.Count - 1; i++)
                {
                    if (strip[i].Origin != strip[i + 1].Origin)
                        allSameOrigin = false;
                    if (strip[i].Destination != strip[i + 1].Destination)
                        allSameDestination = false;

                    // Once both flags are false nothing further can change, so the scan stops
                    // early.
                    if (!allSameOrigin && !allSameDestination)
                        break;
                }

                if (allSameOrigin)
                {
                    sl.Points[0] = strip[0].Origin.Center;
                    sl.Crossed = true;
                }
                if (allSameDestination)
                {
                    sl.Points[sl.Points.Count - 1] = strip[0].Destination.Center;
                    sl.Crossed = true;
                }
                // After either end is pinned Crossed is true, and the super link then gets
                // DoAfterRearrange.
                if (sl.Crossed)
                    sl.DoAfterRearrange();
            }

            // With StaticSuperEdges at level 0, GroupTrees groups the reduced graph, and one
            // recursive call lays it out at level 1. That call cannot recurse again and ends in
            // ApplyAfterPartition on its own reduced graph. Otherwise AfterPartition lays out the
            // super nodes directly.
            if (lvl == 0 && _info.StaticSuperEdges)
            {
                List<ElementCollection> sublc = null;
                Dictionary<INode, ElementCollection> subn2c = new Dictionary<INode, ElementCollection>();

                sublc = GroupTrees(reduced, subn2c);
                Layout(reduced, sublc, subn2c, 1);
            }
            else
                ApplyAfterPartition(reduced);

            foreach (IElement e in reduced)
            {
                e.DoBeforeRearrange();

                if (e is ILink)
                    ((ILink)e).Crossed = true;
            }

            // Each group is translated so its node bounding box is centered where its super node
            // now stands.
            foreach (ElementCollection ec in lc)
				if (ec.Count != 0)
					CenterOn(ec, c2n[ec]);

            // Rotation search: for each group, the original links behind all super links touching
            // its super node are collected. Then 36 angles in 10-degree steps are each tried plain
            // and mirrored, 72 trials in all.
            if (_info.StaticRoundNodes)
                foreach (ElementCollection ec in lc)
                    if (ec.Count != 0)
                    {
                        INode supernode = c2n[ec];
                        Point position = supernode.Center;

                        List<ILink> links = new List<ILink>();
                        foreach (ILink l in LinksOf(supernode))
                            links.AddRange(superlinkStrips[l]);

                        // find optimal rotation angle
                        double minCost = double.MaxValue, bestAngle = 0;
                        bool isBestReflected = false;

                        for (int i = 0; i < 36; i++)
                        {
                            // The plain variant is tested before the mirrored one at each angle,
                            // and only a strictly lower cost wins, so ties keep the earlier trial.
                            // A group with no outside links costs 0 everywhere and keeps angle 0,
                            // unmirrored.
                            double cost = ReflectCost(ec, links, position, false, i * 10);
                            if (minCost > cost)
                            {
                                minCost = cost;
                                bestAngle = i * 10;
                                isBestReflected = false;
                            }

                            double cost1 = ReflectCost(ec, links, position, true, i * 10);
                            if (minCost > cost1)
                            {
                                minCost = cost1;
                                bestAngle = i * 10;
                                isBestReflected = true;
                            }
                        }

                        Reflect(ec, position, isBestReflected, bestAngle);
                    }

            // Group members are notified after centering and optional rotation, before the
            // cross-group links are routed.
            foreach (ElementCollection localC in lc)
                foreach (IElement e in localC)
                    e.DoAfterRearrange();

            // Counts every original link rerouted along a super link; both calls in this file
            // discard the value.
            int crossedLinkCount = 0;
            foreach (ILink l in handledLinks)
            {
                List<ILink> subLinks = superlinkStrips[l];

                foreach (ILink link in subLinks)
                {
                    link.DoBeforeRearrange();
                    link.Crossed = true;
                }
                // The strip is ordered by AngleComparer, which gets reversedLinks and the super
                // link, only when it holds more than one link.
                List<ILink> strip = new List<ILink>(subLinks);
                if (strip.Count > 1)
                    strip.Sort(new AngleComparer(reversedLinks, l));

                // Spacing of the parallel strip. Example: StaticEdgeOffset 2 gives dDeltaPath 10,
                // and three links get offsets -10, 0 and 10, centered on the super link.
                double dDeltaPath = 5 * _info.StaticEdgeOffset;
                double dPolarDelta = -dDeltaPath * (strip.Count - 1) / 2;

                foreach (ILink member in strip)
                {
                    List<Point> path = new List<Point>(l.Points);
                    bool flip = reversedLinks.Contains(member);

                    double angle = 0, distance = 0;
                    IxvoTran.Geometry2D.Convert.CartesianToPolar(path[1], path[0], ref angle, ref distance);
                    // The end point's distance from its neighbour path point drops by 10 times
                    // StaticEdgeOffset, but not below a third. Example with offset 2: 60 becomes
                    // max(20, 40) = 40, and 24 becomes max(8, 4) = 8.
                    distance = Math.Max(distance / 3, distance - 10 * _info.StaticEdgeOffset);
                    Point offsetPoint = IxvoTran.Geometry2D.Convert.PolarToCartesian(path[1], angle, distance);
                    path[0] = offsetPoint;

                    IxvoTran.Geometry2D.Convert.CartesianToPolar(path[path.Count - 2], path[path.Count - 1], ref angle, ref distance);
                    distance = Math.Max(distance / 3, distance - 10 * _info.StaticEdgeOffset);
                    offsetPoint = IxvoTran.Geometry2D.Convert.PolarToCartesian(path[path.Count - 2], angle, distance);
                    path[path.Count - 1] = offsetPoint;

                    // flipAngle is 90 degrees less than the angle of the last segment, so the
                    // sideways shift by dPolarDelta runs across the path.
                    double flipAngle = angle - 90;

                    member.DoBeforeRearrange();
                    member.Crossed = true;

                    // Midfolded links take the shortened path as is, reversed when they run
                    // against their super link; the per-link offset is not applied to them.
                    if (member.IsMidfolded)
                    {
                        member.Points.Clear();
                        member.Points.AddRange(path);

                        if (flip)
                            member.Points.Reverse();
                    }
                    else
                    {
                        // Other links keep only their own first and last points, and each path
                        // point, shifted by dPolarDelta along flipAngle, is inserted between them.
                        // For a flipped link every insertion goes to index 1, which reverses the
                        // order.
                        member.Points.RemoveRange(1, member.Points.Count - 2);
                        for (int i = 0; i < path.Count; i++)
                        {
                            Point turningPoint = IxvoTran.Geometry2D.Convert.PolarToCartesian(path[i], flipAngle, dPolarDelta);
                            if (flip)
                                member.Points.Insert(1, turningPoint);
                            else
                                member.Points.Insert(i + 1, turningPoint);
                        }
                    }

                    member.DoAfterRearrange();

                    crossedLinkCount++;

                    // The next link of the strip is placed one spacing further along.
                    dPolarDelta += dDeltaPath;
                }
            }

            // Removes the temporary super nodes and super links, leaving only the original
            // elements in the graph.
            foreach (IElement e in reduced)
            {
				INode node = e as INode;
				if (node != null)
					graph.DeleteNode(node);
				else
				{
					ILink link = e as ILink;
					if (link != null)
						graph.DeleteLink(link);
				}
			}

            return crossedLinkCount;
        }

        /// <summary>
        /// Returns all links that link the node or super node
        /// </summary>
        private LinkCollection LinksOf(INode node)
        {
            // In and out links together; used to find the super links attached to a super node.
            LinkCollection links = new LinkCollection();
            links.AddRange(node.InLinks);
            links.AddRange(node.OutLinks);
            return links;
        }

        /// <summary>
        /// Only the group's nodes are used, with links from the whole graph between them.
        /// BeforePartition runs only when that subgraph is a tree, and a false result sends Layout
        /// on to PartitionLayout.
        /// </summary>
        private bool ApplyBeforePartition(ElementCollection com)
        {
            NodeCollection nodes = new NodeCollection();
            foreach (IElement e in com)
			{
				INode node = e as INode;
				if (node != null)
					nodes.Add(node);
			}

            Dictionary<Vertex, INode> v2n = new Dictionary<Vertex, INode>();
            Dictionary<Edge, ILink> e2l = new Dictionary<Edge, ILink>();

            bool isTree = GraphWithNodes(graph, nodes, v2n, e2l).IsTree();

            return !isTree ? false : _info.BeforePartition != null ? _info.BeforePartition(graph, com) : false;
        }

        /// <summary>
        /// The tree test uses only the links listed in com, through GraphWith; Layout ignores the
        /// result.
        /// </summary>
        private bool ApplyBeforePartitionAux(ElementCollection com)
        {
            Dictionary<Vertex, INode> v2n = new Dictionary<Vertex, INode>();
            Dictionary<Edge, ILink> e2l = new Dictionary<Edge, ILink>();

            bool isTree = GraphWith(com, v2n, e2l).IsTree();

            return !isTree ? false : _info.ReducedTreeLayout != null ? _info.ReducedTreeLayout(graph, com) : false;
        }

        /// <summary>
        /// This wrapper and the two below return false when their delegate is not set, which for
        /// Override lets the next delegate in Layout's chain run.
        /// </summary>
        private bool ApplyAfterPartition(ElementCollection com)
        {
            return _info.AfterPartition == null ? false : _info.AfterPartition(graph, com);
        }

        private bool ApplyPartition(ElementCollection com)
        {
            return _info.PartitionLayout == null ? false : _info.PartitionLayout(graph, com);
        }

        private bool ApplyOverride(ElementCollection com)
        {
            return _info.Override == null ? false : _info.Override(graph, com);
        }

        /// <summary>
        /// Moves by the difference between the super node center and the group's current box
        /// center. Example: a box centered at (50, 50) and a super node at (200, 80) shift every
        /// node and link point by (150, 30).
        /// </summary>
        private void CenterOn(ElementCollection com, INode node)
        {
            Rect nodeRect = ComputeBounds(com, false);

            Point originalCenter = Center(nodeRect);
            Point currentCenter = node.Center;

            // move ALL elements to the new position
            double dXoffset = currentCenter.X - originalCenter.X;
            double dYoffset = currentCenter.Y - originalCenter.Y;

            foreach (IElement e in com)
            {
                if (e is INode)
                {
                    // Rect and Point are value types, so each shifted copy must be written back to
                    // take effect.
                    Rect bounds = ((INode)e).Bounds;
                    bounds.X += dXoffset;
                    bounds.Y += dYoffset;
                    ((INode)e).Bounds = bounds;
                }
				else
				{
					ILink link = e as ILink;
					if (link != null)
						for (int i = 0; i < link.Points.Count; i++)
						{
							Point pt = link.Points[i];
                            pt.X += dXoffset;
                            pt.Y += dYoffset;
                            link.Points[i] = pt;
                        }
				}
            }
        }

        private Point Center(Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>
        /// This function computes the min rect that encloses the nodes
		/// in the given ElementCollection; optionally ensures the result is squared
        /// </summary>
        private Rect ComputeBounds(ElementCollection com, bool ensureSquared)
        {
			// An empty group gives a zero-size Rect at the origin.
			if (com.Count == 0)
				return new Rect();

            Rect bbox = com[0].GetBounds();
            
			// Only nodes widen the box; a link counts only when it is com[0], the seed.
			foreach (IElement e in com)
				if (e is INode)
					bbox.Union(e.GetBounds());

			if (ensureSquared)
			{
				// The shorter side is grown by half the difference, e.g. a 100 by 60 box passes 20
				// as vertical inflation.
				if (bbox.Width > bbox.Height)
				{
					bbox = Utilities.Inflate(bbox, 0, (bbox.Width - bbox.Height) / 2);
				}
				else
				{
					bbox = Utilities.Inflate(bbox, (bbox.Height - bbox.Width) / 2, 0);
				}
			}

            return bbox;
        }

        /// <summary>
        /// Returns the links between the two nodes in either direction
        /// </summary>
        private LinkCollection LinksBetween(INode node1, INode node2)
        {
            // Looks in both directions from node1's side, so the same links are found whichever
            // super node is passed first.
            LinkCollection links = new LinkCollection();
            foreach (ILink link in node1.OutLinks)
                if (link.Destination == node2)
                    links.Add(link);
            foreach (ILink link in node1.InLinks)
                if (link.Origin == node2)
                    links.Add(link);
            return links;
        }

        /// <summary>
        /// Sums squared distances between each link's inner end, after the candidate mirror and
        /// rotation about origin, and its outer end, which stays put. The inner end is the origin
        /// node when that node is in com, otherwise the destination. Lower sums mean inner ends sit
        /// nearer their outside partners.
        /// </summary>
        private double ReflectCost(ElementCollection com, List<ILink> superlinks, Point origin, bool reflect, double angle)
        {
			Set<INode> subElements = new Set<INode>();
			foreach (IElement e in com)
				if (e is INode)
					subElements.Add((INode)e);

			RotateTransform tx = _rotate;

            double sqrDist = 0;
            foreach (ILink sl in superlinks)
            {
                bool reversed = subElements.Contains(sl.Origin);
                Point p1 = reversed ? sl.Origin.Center : sl.Destination.Center;
                Point p2 = reversed ? sl.Destination.Center : sl.Origin.Center;

                // Mirroring flips x about the vertical line through origin; e.g. origin x 100 and
                // point x 130 gives 70.
                if (reflect)
                {
                    double delta = p1.X - origin.X;
                    p1.X = origin.X - delta;
                }

                tx.CenterX = origin.X;
                tx.CenterY = origin.Y;

                // RotateTransform.Angle is in degrees, matching the 10-degree steps of the search.
                tx.Angle = angle;
                p1 = InteropExtensions.Transform(tx, p1);

                sqrDist += Utilities.DistanceSquared(p1, p2);
            }

            return sqrDist;
        }

        /// <summary>
        /// Nodes are moved by their center and keep their size, and each link point gets the same
        /// transform, so links follow their nodes.
        /// </summary>
        private void Reflect(ElementCollection com, Point origin, bool reflect, double angle)
        {
            // move ALL elements to the new position
            foreach (IElement e in com)
            {
                INode n = e as INode;
                if (n != null)
                {
                    Point center = n.Center;
                    center = Reflect(center, origin, reflect, angle);

                    Rect bounds = n.Bounds;
                    bounds.X = center.X - bounds.Width / 2;
                    bounds.Y = center.Y - bounds.Height / 2;
                    n.Bounds = bounds;
                }
                else
                {
                    ILink link = e as ILink;
                    if (link != null)
                        for (int i = 0; i < link.Points.Count; i++)
                            link.Points[i] = Reflect(link.Points[i], origin, reflect, angle);
                }
            }
        }

        /// <summary>
        /// Applies the same mirror-then-rotate as ReflectCost, so the placement that scored lowest
        /// is the one actually applied.
        /// </summary>
        private Point Reflect(Point point, Point origin, bool reflect, double angle)
        {
			RotateTransform tx = _rotate;

            if (reflect)
            {
                double delta = point.X - origin.X;
                point.X = origin.X - delta;
            }

            tx.CenterX = origin.X;
            tx.CenterY = origin.Y;
            tx.Angle = angle;
            return InteropExtensions.Transform(tx, point);
        }

		/// <summary>
		/// Compares nodes before links
		/// </summary>
		private class NodesBeforeLinksComparer : System.Collections.IComparer, IComparer<IElement>
		{
			/// <summary>
			/// Ranks nodes 0 and everything else 1, so two nodes, or two non-nodes, compare equal
			/// and their relative order is left to the sort.
			/// </summary>
			public int Compare(object x, object y)
			{
				int a = x is INode ? 0 : 1;
				int b = y is INode ? 0 : 1;
				return a.CompareTo(b);
			}

			public int Compare(IElement x, IElement y)
			{
				int a = x is INode ? 0 : 1;
				int b = y is INode ? 0 : 1;
				return a.CompareTo(b);
			}
		}
    }
}
