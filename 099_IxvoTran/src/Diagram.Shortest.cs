/*
 * Enumerates routes and cycles in an IGraph and picks single routes from them. Most route and
 * cycle helpers depend on EnumeratePathsBetweenLimited, a level-by-level breadth-first search that
 * extends walks one link at a time, so results arrive in order of link count. FindCycleWithin
 * grows every simple walk one step per round, keeping per-node bookkeeping in each node's
 * RuntimeData slot for LinkKind.None. Directed cycles come from a blocking depth-first search that
 * keeps its state in the static fields. Undirected cycles come from a fundamental cycle basis
 * whose link sets are combined by XOR through LinkSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

#nullable disable
#pragma warning disable 1591

/// <summary>
/// Contains various algorithms for building the shortest path between two diagram nodes.
/// </summary>
[Access(LayoutMode.None)]
internal class GraphCycles
{
    /// <summary>
    /// Nodes pushed by EnumerateCircuits for the current root, so they can be unblocked in last-in
    /// order.
    /// </summary>
    private static Stack<ILayoutNode> stack;
    /// <summary>
    /// Nodes on the current depth-first path; a circuit is read off this list when the search gets
    /// back to the root.
    /// </summary>
    private static List<ILayoutNode> currentPath;
    /// <summary>
    /// Nodes that EnumerateCircuits must not enter, either because they are on the current path or
    /// because no circuit was found through them yet.
    /// </summary>
    private static Dictionary<ILayoutNode, bool> blocked;

    /// <summary>
    /// Position of each node in graph.Nodes; EnumerateCircuits only walks through nodes whose index
    /// is not below the root's.
    /// </summary>
    private static Dictionary<ILayoutNode, int> nodeIndices;
    /// <summary>
    /// Per-node set of successors already known to index below the current root, built lazily by
    /// GetBlockedSet.
    /// </summary>
    private static Dictionary<ILayoutNode, Dictionary<ILayoutNode, bool>> blockedMaps;

    /// <summary>
    /// Lazy and unlimited; the caller pulls routes one at a time, shortest first, and may stop
    /// early without paying for the rest.
    /// </summary>
    public static IEnumerable<Graph2> GetPaths(IGraph graph, ILayoutNode origin, ILayoutNode destination)
    {
        return EnumeratePathsBetween(graph, origin, destination, false);
    }

    /// <summary>
    /// maxCount of 0 means no limit; otherwise enumeration ends after that many routes have been
    /// yielded.
    /// </summary>
    public static IEnumerable<Graph2> GetPathsLimited(IGraph graph, ILayoutNode origin, ILayoutNode destination, int maxCount)
    {
        return EnumeratePathsBetweenLimited(graph, origin, destination, false, maxCount);
    }

    /// <summary>
    /// Finds all non-cyclic routes between two nodes in the graph, shortest first.
    /// </summary>
    /// <param name="graph">Graph to look for the routes in.</param>
    /// <param name="origin">The origin for the routes.</param>
    /// <param name="destination">The destination for the routes</param>
    /// <returns>The non-cyclic routes between the given origin and destination.</returns>
    public static GraphCollection CollectPaths(IGraph graph, ILayoutNode origin, ILayoutNode destination)
    {
        // Collects the routes eagerly, so an unlimited search on a dense graph can be very costly.
        return FindPaths(graph, origin, destination, false);
    }

    /// <summary>
    /// Finds all non-cyclic routes between two nodes in the graph, shortest first.
    /// </summary>
    /// <param name="graph">Graph to look for the routes in.</param>
    /// <param name="origin">The origin for the routes.</param>
    /// <param name="destination">The destination for the routes</param>
    /// <param name="maxCount">The maximum number of routes to find, or 0 for no limit.</param>
    /// <returns>The non-cyclic routes between the given origin and destination.</returns>
    public static GraphCollection CollectPathsLimited(IGraph graph, ILayoutNode origin, ILayoutNode destination, int maxCount)
    {
        return FindPathsLimited(graph, origin, destination, false, maxCount);
    }

    /// <summary>
    /// Finds the shortest non-cyclic route between two nodes in the graph.
    /// </summary>
    /// <param name="graph">Graph to look for the shortest route in.</param>
    /// <param name="origin">The origin for the shortest route.</param>
    /// <param name="destination">The destination for the shortest route</param>
    /// <returns>The shortest non-cyclic route between the given origin and destination.</returns>
    public static Graph2 FindFirstPath(IGraph graph, ILayoutNode origin, ILayoutNode destination)
    {
        // With stopAtFirst set, the search still finishes the level on which the first route
        // appears, so paths can hold several routes of equal shortest length; index 0 is the first
        // one found.
        var paths = FindPaths(graph, origin, destination, true);
        if (paths.Count > 0)
            return paths[0];

        return null;
    }

    /// <summary>
    /// Finds the non-cyclic route with the smallest total weight between two nodes in the graph.
    /// </summary>
    /// <param name="graph">Graph to look for the route in.</param>
    /// <param name="origin">The origin for the route.</param>
    /// <param name="destination">The destination for the route.</param>
    /// <returns>The selected non-cyclic route between the given origin and destination.</returns>
    public static Graph2 FindBestPath(IGraph graph, ILayoutNode origin, ILayoutNode destination, bool useLinks, bool useNodes)
    {
        if (!useLinks && !useNodes)
            return FindFirstPath(graph, origin, destination);

        // Every route is gathered first, because the lowest weight can belong to a longer route.
        var paths = FindPaths(graph, origin, destination, false);
        if (paths.Count == 0)
            return null;

        // SortedList keeps its keys ascending, so key 0 is the lowest weight; routes with an equal
        // weight overwrite one another, e.g. weights 5, 3, 3 leave the third route under key 3.
        var sorted = new System.Collections.SortedList();
        foreach (Graph2 path in paths)
            sorted[path.TotalWeight(useLinks, useNodes)] = path;

        return sorted[sorted.GetKey(0)] as Graph2;
    }

    public static Graph2 FindLastPath(IGraph graph, ILayoutNode origin, ILayoutNode destination)
    {
        // Routes come in breadth-first order, so the last one has the most links of any route
        // found.
        var paths = FindPaths(graph, origin, destination, false);
        if (paths.Count > 0)
            return paths[paths.Count - 1];

        return null;
    }

    /// <summary>
    /// Finds the longest non-cyclic route in the graph.
    /// </summary>
    /// <param name="graph">Graph to look for the longest route in.</param>
    /// <returns>The longest non-cyclic route in the graph.</returns>
    public static Graph2 FindCycle(IGraph graph)
    {
        // A timeout of 0 turns the time check off, so the search runs until no walk can be
        // extended.
        return FindCycleWithin(graph, 0);
    }

    /// <summary>
    /// Finds the longest non-cyclic route in the graph.
    /// </summary>
    /// <param name="graph">Graph to look for the longest route in.</param>
    /// <param name="timeout">Algorithm will abort if this time in milliseconds is exceeded.</param>
    /// <returns>The longest non-cyclic route in the graph.</returns>
    public static Graph2 FindCycleWithin(IGraph graph, long timeout)
    {
        // Each round starts with one single-node walk per node, and every node's RuntimeData slot
        // gets a NodeWalks that lists the current-generation walks passing through it.
        var walks = new GraphCollection();
        foreach (ILayoutNode node in graph.Nodes)
        {
            var walk = new Graph2();
            walk.AddNode(node);
            walks.AddGraph(walk);

            var data = new NodeWalks();
            data.Current.Add(walk, walk);
            node.RuntimeData[LinkKind.None] = data;
        }

        // Milliseconds since the start, compared with timeout after each round.
        var start = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        var extended = false;
        do
        {
            extended = false;
            var nextWalks = new GraphCollection();
            foreach (Graph2 walk in walks)
            {
                // Walks only grow at their end, so the last node is where the next link is
                // attached.
                ILayoutNode last = walk.Nodes[walk.Nodes.Count - 1];
                foreach (ILayoutLink link in last.OutLinks)
                {
                    var next = graph.Directed ? link.Destination : link.GetOtherEnd(last);
                    // A lookup in the neighbour's Current set tells whether this walk already
                    // passes through it, so no node is repeated.
                    if ((next.RuntimeData[LinkKind.None] as NodeWalks).Current.ContainsKey(walk))
                        continue;

                    // The longer walk is registered with each of its nodes in Next, which becomes
                    // Current once the round is over.
                    var longer = new Graph2(walk);
                    longer.AddLink(link, next);
                    foreach (ILayoutNode node in longer.Nodes)
                        (node.RuntimeData[LinkKind.None] as NodeWalks).Next.Add(longer, longer);

                    extended = true;
                    nextWalks.AddGraph(longer);
                }
            }

            if (extended)
            {
                // Current and Next are swapped and the new Next is cleared, so the lookup on the
                // next round sees only the new generation.
                walks = nextWalks;
                foreach (ILayoutNode node in graph.Nodes)
                {
                    var data = node.RuntimeData[LinkKind.None] as NodeWalks;
                    var swap = data.Current;
                    data.Current = data.Next;
                    data.Next = swap;
                    data.Next.Clear();
                }
            }

            // When the time runs out, walks keeps the last completed generation and one of those
            // is returned.
            if (timeout > 0)
                if (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - start > timeout)
                    break;
        } while (extended);

        // The RuntimeData slot is cleared so no NodeWalks outlives the call.
        foreach (ILayoutNode node in graph.Nodes)
            node.RuntimeData[LinkKind.None] = null;

        // Only an empty node set leaves no walks, since every node seeds a single-node walk.
        if (walks.Count == 0)
            return null;

        // When no walk could be extended, walks still holds the previous generation, whose walks
        // all have the greatest number of links reached.
        return walks[0];
    }

    public static Graph2 TakeCycleAt(IGraph graph, ILayoutNode node)
    {
        // A search from a node to itself returns closed walks, shortest first, whose last node is
        // that same node again.
        var cycles = FindPaths(graph, node, node, false);
        if (cycles.Count > 0)
        {
            var cycle = cycles[0];
            // The final node and final item close the walk back onto its start, so removing them
            // lists each node once.
            cycle.Nodes.RemoveAt(cycle.Nodes.Count - 1);
            cycle.Items.RemoveAt(cycle.Items.Count - 1);
            return cycle;
        }

        return null;
    }

    /// <summary>
    /// Finds the shortest cyclic route in the graph.
    /// </summary>
    /// <param name="graph">Graph to look for the shortest route in.</param>
    /// <returns>The shortest cyclic route in the graph.</returns>
    public static Graph2 TakeAnyCycle(IGraph graph)
    {
        // Nodes are tried in graph.Nodes order, and the shortest cycle through the first node that
        // has any cycle is returned.
        foreach (ILayoutNode node in graph.Nodes)
        {
            var cycles = FindPaths(graph, node, node, false);
            if (cycles.Count > 0)
            {
                var cycle = cycles[0];
                cycle.Nodes.RemoveAt(cycle.Nodes.Count - 1);
                cycle.Items.RemoveAt(cycle.Items.Count - 1);
                return cycle;
            }
        }

        return null;
    }

    internal static GraphCollection GetDistinctCycles(IGraph graph)
    {
        var result = new GraphCollection();

        // Each cycle is found once from every node it passes through, so the rotation check below
        // keeps only the first copy.
        foreach (ILayoutNode node in graph.Nodes)
        {
            var cycles = FindPaths(graph, node, node, false);
            // Every cycle is trimmed before the rotation comparison, so all of them are compared
            // in the same open form.
            foreach (Graph2 cycle in cycles)
            {
                cycle.Nodes.RemoveAt(cycle.Nodes.Count - 1);
                cycle.Items.RemoveAt(cycle.Items.Count - 1);
            }

            foreach (Graph2 cycle in cycles)
            {
                var duplicate = false;
                foreach (Graph2 other in result)
                    if (other.IsRotationOf(cycle))
                    {
                        duplicate = true;
                        break;
                    }

                if (!duplicate)
                    result.AddGraph(cycle);
            }
        }

        return result;
    }

    /// <summary>
    /// Bit set over link indices from IndexLinks, with value equality so equal link sets collide as
    /// dictionary keys.
    /// </summary>
    private class LinkSet
    {
        /// <summary>
        /// Number of links in the set; ToCycle must cover exactly this many links for the set to
        /// count as one cycle.
        /// </summary>
        public int SetBitCount;

        /// <summary>
        /// Computed once from Bytes in the constructor, so Bits must not be changed after
        /// construction or equal sets could hash differently.
        /// </summary>
        private int hashCode;

        public BitArray Bits;

        /// <summary>
        /// Packed copy of Bits, eight bits per byte, used for hashing and Equals.
        /// </summary>
        public byte[] Bytes;

        public LinkSet(BitArray bits)
        {
            Bits = bits;
            // Byte count rounded up, e.g. 10 bits need 2 bytes.
            var size = bits.Count / 8;
            if (bits.Count % 8 != 0)
                size++;

            Bytes = new byte[size];
            bits.CopyTo(Bytes, 0);

            // Rolling 17/31 hash over the packed bytes.
            hashCode = 17;
            foreach (var value in Bytes)
                hashCode = hashCode * 31 + value.GetHashCode();

            for (var i = 0; i < Bits.Count; i++)
                if (Bits[i])
                    SetBitCount++;
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
                return true;

            // Sets are compared byte by byte, which assumes both were built over the same link
            // indexing and so have equal lengths.
            var other = (LinkSet)obj;

            for (var i = 0; i < Bytes.Length; i++)
                if (Bytes[i] != other.Bytes[i])
                    return false;

            return true;
        }

        public override int GetHashCode()
        {
            return hashCode;
        }
    }

    internal static IEnumerable<Graph2> EnumerateCycles(IGraph graph)
    {
        var found = new GraphCollection();
        foreach (ILayoutNode node in graph.Nodes)
        {
            // Lazy form of GetDistinctCycles: each new cycle is yielded as soon as it is found
            // instead of after every node has been searched.
            foreach (Graph2 cycle in EnumeratePathsBetweenLimited(graph, node, node, false, 0))
            {
                cycle.Nodes.RemoveAt(cycle.Nodes.Count - 1);
                cycle.Items.RemoveAt(cycle.Items.Count - 1);

                var duplicate = false;
                foreach (Graph2 other in found)
                    if (other.IsRotationOf(cycle))
                    {
                        duplicate = true;
                        break;
                    }

                if (duplicate)
                    continue;

                found.AddGraph(cycle);
                yield return cycle;
            }
        }
    }

    /// <summary>
    /// Materializes EnumeratePaths, so the cost of the full cycle enumeration is paid at once.
    /// </summary>
    public static GraphCollection ListCycles(IGraph graph)
    {
        var newWalks = new GraphCollection();
        foreach (var walk in EnumeratePaths(graph))
            newWalks.AddGraph(walk);

        return newWalks;
    }

    public static IEnumerable<Graph2> EnumeratePaths(IGraph graph)
    {
        // Directed graphs use the blocking search; undirected graphs use cycle-basis combination.
        if (graph.Directed)
            return EnumerateDirectedPaths(graph);

        return EnumerateUndirectedPaths(graph);
    }

    public static IEnumerable<Graph2> EnumerateDirectedPaths(IGraph graph)
    {
        // Search state lives in static fields reset here, so this enumeration must not be
        // interleaved with another one.
        blocked = new Dictionary<ILayoutNode, bool>();
        stack = new Stack<ILayoutNode>();
        currentPath = new List<ILayoutNode>();
        nodeIndices = new Dictionary<ILayoutNode, int>();
        blockedMaps = new Dictionary<ILayoutNode, Dictionary<ILayoutNode, bool>>();

        // Indices follow graph.Nodes order, which decides which node each circuit is reported
        // from.
        var index = 0;
        foreach (ILayoutNode node in graph.Nodes)
            nodeIndices[node] = index++;

        foreach (ILayoutNode node in graph.Nodes)
        {
            // Each circuit is reported from its lowest-index node only, since nodes below the root
            // are never entered.
            foreach (var cycle in EnumerateCircuits(node, node))
                yield return cycle;

            // Nodes left blocked by the last root are released before the next root starts.
            while (stack.Count != 0)
                blocked.Remove(stack.Pop());
        }
    }

    /// <summary>
    /// Depth-first search for circuits that start and end at root and pass only through nodes whose
    /// index is at least root's. node is added to currentPath, blocked and pushed for the length of
    /// its visit. It stays blocked after returning if no circuit was found through it, which prunes
    /// later branches for the same root.
    /// </summary>
    private static IEnumerable<Graph2> EnumerateCircuits(ILayoutNode root, ILayoutNode node)
    {
        var found = false;
        currentPath.Add(node);
        blocked[node] = true;
        stack.Push(node);

        foreach (ILayoutLink link in node.OutLinks)
        {
            var next = link.Destination;
            // Successors found earlier to lie below some root stay below every later, higher root,
            // so they are skipped without another comparison.
            if (GetBlockedSet(node).ContainsKey(next))
                continue;

            var comparison = GetNodeIndex(next).CompareTo(GetNodeIndex(root));
            if (comparison < 0)
            {
                // Recorded so that later visits to this node skip that successor at once.
                GetBlockedSet(node).Add(next, true);
                continue;
            }

            // The link leads back to the root, closing a circuit made of the current path.
            if (comparison == 0)
            {
                found = true;
                var cycle = new Graph2();
                // currentPath is emptied after each root, so IndexOf(root) is 0 here.
                for (var i = currentPath.IndexOf(root); i < currentPath.Count; i++)
                    cycle.Nodes.AddNode(currentPath[i]);

                // Links are recovered pair by pair, wrapping the last node back to the first; with
                // parallel links the first matching out link is used. A self-loop on the root
                // gives a one-node, one-link circuit.
                for (var i = 0; i < cycle.Nodes.Count; i++)
                {
                    ILayoutNode current = cycle.Nodes[i];
                    ILayoutNode following = cycle.Nodes[(i + 1) % cycle.Nodes.Count];

                    ILayoutLink cycleLink = null;

                    // Matching the other end against the following node picks a link that joins
                    // the two consecutive nodes.
                    foreach (ILayoutLink candidate in current.OutLinks)
                        if (ReferenceEquals(candidate.GetOtherEnd(current), following))
                        {
                            cycleLink = candidate;
                            break;
                        }

                    cycle.Links.AddLink(cycleLink);
                    cycle.Items.Add(current);
                    cycle.Items.Add(cycleLink);
                }

                yield return cycle;
                continue;
            }

            // Blocked nodes are on the current path or have not been released since they failed to
            // reach the root.
            if (blocked.ContainsKey(next)) continue;
            foreach (var cycle in EnumerateCircuits(root, next))
            {
                yield return cycle;
                found = true;
            }
        }

        // After a circuit is found through this node, it and every node pushed after it are
        // unblocked so other paths may use them again; otherwise they stay blocked until the root
        // is done.
        if (found)
        {
            while (!ReferenceEquals(stack.Peek(), node))
                blocked.Remove(stack.Pop());

            blocked.Remove(stack.Pop());
        }

        // Removed in every case, so currentPath mirrors the recursion depth.
        currentPath.RemoveAt(currentPath.Count - 1);
    }

    /// <summary>
    /// Throws if node is missing from graph.Nodes, e.g. a link leading outside the graph.
    /// </summary>
    private static int GetNodeIndex(ILayoutNode node)
    {
        return nodeIndices[node];
    }

    /// <summary>
    /// Creates an empty set the first time a node is asked for, so callers never get null.
    /// </summary>
    private static Dictionary<ILayoutNode, bool> GetBlockedSet(ILayoutNode node)
    {
        var set = blockedMaps.ContainsKey(node) ? blockedMaps[node] : null;

        if (set == null)
        {
            set = new Dictionary<ILayoutNode, bool>();
            blockedMaps[node] = set;
        }
        return set;
    }

    /// <summary>
    /// Enumerates the cyclic routes in an undirected graph.
    /// </summary>
    /// <param name="graph">Graph to look for the routes in.</param>
    /// <returns>The cyclic routes in the graph.</returns>
    public static IEnumerable<Graph2> EnumerateUndirectedPaths(IGraph graph)
    {
        // Bit positions follow graph.Links order, which ToCycle relies on when it maps bits back
        // to links.
        var linkIndices = IndexLinks(graph);
        // One group per connected component that has at least one cycle, each holding that
        // component's fundamental cycles as node lists.
        var groups = FindFundamentalCycles(graph);
        foreach (var group in groups)
        {
            var cycles = new List<Graph2>();
            // Each node list is turned into a Graph2 by finding, for every consecutive pair
            // including the wrap-around, a link that joins them.
            foreach (var nodes in group)
            {
                var cycle = new Graph2();
                for (var i = 0; i < nodes.Count; i++)
                    cycle.Nodes.AddNode(nodes[i]);

                for (var i = 0; i < cycle.Nodes.Count; i++)
                {
                    ILayoutNode current = cycle.Nodes[i];
                    ILayoutNode next = cycle.Nodes[(i + 1) % cycle.Nodes.Count];
                    ILayoutLink link = null;
                    // The Mark test keeps one link from being used twice in the same cycle, so a
                    // two-node cycle over parallel links gets both links.
                    foreach (ILayoutLink candidate in current.OutLinks)
                        if (ReferenceEquals(candidate.GetOtherEnd(current), next) && !ReferenceEquals(candidate.Mark, cycle))
                        {
                            link = candidate;
                            break;
                        }

                    cycle.Links.AddLink(link);
                    cycle.Items.Add(current);
                    cycle.Items.Add(link);
                    link.Mark = cycle;
                }

                cycles.Add(cycle);
            }

            // FindFundamentalCycles only adds non-empty groups, so this does not trigger for its
            // output.
            if (cycles.Count == 0)
                yield break;

            // Each fundamental cycle becomes a link bit set; XOR of such sets gives the other
            // elements of the cycle space.
            var basis = new List<LinkSet>();
            foreach (var cycle in cycles)
                basis.Add(ToLinkSet(cycle.Links, linkIndices));

            // Sets already yielded, so a cycle reached by more than one combination is reported
            // once.
            var found = new Dictionary<LinkSet, bool>();
            found.Add(basis[0], true);
            yield return ToCycle(basis[0], graph);

            // combinations holds every XOR combination of the basis sets seen so far, growing to
            // 2^k sets after k basis cycles.
            var combinations = new List<LinkSet>() { basis[0] };
            var combined = new Dictionary<LinkSet, bool>();
            combined.Add(basis[0], true);
            var candidates = new Dictionary<LinkSet, int>();
            for (var k = 1; k < basis.Count; k++)
            {
                foreach (var combination in combinations)
                {
                    // BitArray.And and Xor change the array in place, so clones keep the stored
                    // sets and their cached hashes unchanged.
                    var common = (BitArray)combination.Bits.Clone();
                    var sum = new LinkSet(((BitArray)combination.Bits.Clone()).Xor(basis[k].Bits));
                    // The map's value only records whether the two sets share a link; only its
                    // keys are read below.
                    if (!NoneSet(common.And(basis[k].Bits)))
                        candidates[sum] = 1;
                    else
                        candidates[sum] = 2;
                }

                // Marked as found before yielding, so an equal combination later is not yielded
                // again.
                found[basis[k]] = true;
                yield return ToCycle(basis[k], graph);

                combinations.Add(basis[k]);
                combined[basis[k]] = true;
                // Every new sum is tried as a cycle. For two triangles {1,2,3} and {3,4,5} sharing
                // link 3, the sum {1,2,4,5} walks as four links matching its four bits and is
                // yielded.
                foreach (var pair in candidates)
                {
                    var set = pair.Key;
                    if (!found.ContainsKey(set))
                    {
                        var candidateCycle = ToCycle(set, graph);
                        // A sum that is not one simple cycle, such as two cycles touching at a
                        // node, either returns null or covers fewer links than its bit count, and
                        // is skipped.
                        if (candidateCycle != null && candidateCycle.Links.Count == set.SetBitCount)
                        {
                            found.Add(set, true);
                            yield return candidateCycle;
                        }
                    }

                    // Every sum is kept for combination with later basis sets, whether or not it
                    // formed a cycle.
                    if (!combined.ContainsKey(set))
                    {
                        combinations.Add(set);
                        combined.Add(set, true);
                    }
                }

                // Cleared so each basis cycle is combined only with the sets that existed before
                // it.
                candidates.Clear();
            }
        }
    }

    /// <summary>
    /// Maps each link to its position in graph.Links, which is its bit index in a LinkSet.
    /// </summary>
    private static Dictionary<ILayoutLink, int> IndexLinks(IGraph graph)
    {
        var indices = new Dictionary<ILayoutLink, int>();
        var i = 0;
        while (i < graph.Links.Count)
        {
            indices[graph.Links[i]] = i;
            i++;
        }

        return indices;
    }

    private static LinkSet ToLinkSet(LayoutLinkCollection links, Dictionary<ILayoutLink, int> indices)
    {
        // Throws if a link is missing from the index map.
        var bits = new BitArray(indices.Count, false);
        foreach (ILayoutLink link in links)
            bits[indices[link]] = true;

        return new LinkSet(bits);
    }

    /// <summary>
    /// Binary-counter enumeration of every non-empty subset of items, e.g. {a,b} gives [a], [b],
    /// [a,b]; an empty list gives one empty subset.
    /// </summary>
    private static IEnumerable<IList<T>> EnumerateSubsets<T>(IList<T> items)
    {
        var bits = new BitArray(items.Count, false);
        do
        {
            // Incrementing before the first yield skips the all-clear, empty subset.
            Increment(bits);

            var subset = new List<T>();
            for (var i = 0; i < bits.Count; i++)
                if (bits[i])
                    subset.Add(items[i]);
            yield return subset;
        } while (!AllSet(bits));
    }

    /// <summary>
    /// True for an empty array.
    /// </summary>
    private static bool AllSet(BitArray bits)
    {
        for (var i = 0; i < bits.Count; i++)
            if (!bits[i])
                return false;

        return true;
    }

    /// <summary>
    /// True for an empty array.
    /// </summary>
    private static bool NoneSet(BitArray bits)
    {
        for (var i = 0; i < bits.Count; i++)
            if (bits[i])
                return false;

        return true;
    }

    /// <summary>
    /// Returns true when every set bit of first is also set in second, and false when both
    /// arguments are the same instance; second must have at least as many bits as first.
    /// </summary>
    private static bool IsSubsetOf(LinkSet first, LinkSet second)
    {
        var firstBits = first.Bits;
        var secondBits = second.Bits;

        if (first == second)
            return false;

        for (var i = 0; i < firstBits.Count; i++)
            if (firstBits[i] && !secondBits[i])
                return false;

        return true;
    }

    /// <summary>
    /// Adds one with bit 0 least significant, clearing trailing set bits until a clear bit is set;
    /// an all-set array wraps to all-clear.
    /// </summary>
    private static void Increment(BitArray bits)
    {
        for (var i = 0; i < bits.Count; i++)
        {
            if (!bits[i])
            {
                bits[i] = true;
                return;
            }

            bits[i] = false;
        }
    }

    /// <summary>
    /// Walks the links in set from the first link's origin, always leaving a node by its other
    /// link, until it is back at the origin. Returns null for an empty set or when a link would be
    /// used twice; a set holding more than one cycle can also come back with fewer links than its
    /// bit count.
    /// </summary>
    private static Graph2 ToCycle(LinkSet set, IGraph graph)
    {
        var bits = set.Bits;
        var cycle = new Graph2();

        var links = new List<ILayoutLink>();
        for (var i = 0; i < bits.Count; i++)
            if (bits[i])
                links.Add(graph.Links[i]);

        if (links.Count == 0)
            return null;

        // Each link is listed under both ends, so a self-loop appears twice under its single node.
        var dict = new Dictionary<ILayoutNode, List<ILayoutLink>>();
        foreach (var l in links)
        {
            AddToList(dict, l.Origin, l);
            AddToList(dict, l.Destination, l);
            // UseCounter is reset on every link before the walk, since counts from earlier walks
            // stay on the links.
            l.UseCounter = 0;
        }

        var first = links[0];
        var origin = first.Origin;
        var curNode = origin;
        var curLink = first;

        do
        {
            // Returning to a used link means the walk is going round again without reaching the
            // origin.
            if (curLink.UseCounter > 0)
                return null;

            cycle.Nodes.AddNode(curNode);
            cycle.Links.AddLink(curLink);
            cycle.Items.Add(curNode);
            cycle.Items.Add(curLink);
            curLink.UseCounter++;

            // For a self-loop, the other end is the same node and NextLink returns the loop again,
            // so the walk stops after one link.
            curNode = NextNode(curNode, curLink);
            curLink = NextLink(curNode, curLink, dict);
        } while (!ReferenceEquals(curNode, origin));

        return cycle;
    }

    private static void AddToList(Dictionary<ILayoutNode, List<ILayoutLink>> map, ILayoutNode node, ILayoutLink link)
    {
        if (!map.ContainsKey(node))
            map[node] = new List<ILayoutLink>();

        map[node].Add(link);
    }

    private static ILayoutNode NextNode(ILayoutNode node, ILayoutLink link)
    {
        return link.GetOtherEnd(node);
    }

    /// <summary>
    /// Assumes at least two links at the node, true for any XOR of cycles since every node then has
    /// an even number of links; only the first two are looked at, e.g. arriving by l1 at [l1, l2]
    /// returns l2.
    /// </summary>
    private static ILayoutLink NextLink(ILayoutNode node, ILayoutLink link, Dictionary<ILayoutNode, List<ILayoutLink>> map)
    {
        var nodeLinks = map[node];
        if (ReferenceEquals(nodeLinks[0], link))
            return nodeLinks[1];

        return nodeLinks[0];
    }

    /// <summary>
    /// Iterative depth-first spanning forest; every non-tree link closes one fundamental cycle made
    /// of that link plus the tree path between its ends.
    /// </summary>
    private static List<List<List<ILayoutNode>>> FindFundamentalCycles(IGraph graph)
    {
        var groups = new List<List<List<ILayoutNode>>>();
        var cycles = new List<List<ILayoutNode>>();

        // For each discovered node, the neighbours whose link to it is already accounted for,
        // either as its tree link or as a link that closed a cycle.
        var used = new Dictionary<ILayoutNode, Dictionary<ILayoutNode, bool>>();
        // Tree parent of every discovered node, with each root as its own parent; it persists
        // across components so reached nodes are not used as roots again.
        var parents = new Dictionary<ILayoutNode, ILayoutNode>();

        var pending = new Stack<ILayoutNode>();
        foreach (ILayoutNode root in graph.Nodes)
        {
            if (!parents.ContainsKey(root))
            {
                // Cleared per component, since cycles never cross components.
                used.Clear();
                used[root] = new Dictionary<ILayoutNode, bool>();
                parents[root] = root;
                pending.Push(root);
                while (pending.Count > 0)
                {
                    var current = pending.Pop();
                    var currentUsed = used[current];

                    foreach (ILayoutLink link in current.OutLinks)
                    {
                        var neighbor = link.GetOtherEnd(current);
                        // An undiscovered neighbour is reached by a tree link, which is marked
                        // used so the neighbour later skips it when it sees current.
                        if (!used.ContainsKey(neighbor))
                        {
                            parents[neighbor] = current;
                            var neighborUsed = new Dictionary<ILayoutNode, bool>();
                            neighborUsed[current] = true;
                            used[neighbor] = neighborUsed;
                            pending.Push(neighbor);
                        }
                        else if (ReferenceEquals(neighbor, current))
                        {
                            // A self-loop is a one-node cycle.
                            var loop = new List<ILayoutNode>();
                            loop.Add(current);
                            cycles.Add(loop);
                        }
                        else if (!currentUsed.ContainsKey(neighbor))
                        {
                            // A non-tree link not already counted from the neighbour's side closes
                            // a cycle, listed from the neighbour back up the tree from current.
                            var neighborUsed = used[neighbor];
                            var cycle = new List<ILayoutNode>();
                            cycle.Add(neighbor);
                            cycle.Add(current);
                            // When the neighbour already holds current, the link is a parallel one
                            // and the cycle is just [neighbor, current].
                            var ancestor = neighborUsed.ContainsKey(current) ? current : parents[current];
                            // Climbs parents until it reaches a node the neighbour already links
                            // to.
                            while (!neighborUsed.ContainsKey(ancestor))
                            {
                                cycle.Add(ancestor);
                                ancestor = parents[ancestor];
                            }

                            // Skipped in the parallel-link case, since current is already in the
                            // list.
                            if (!ReferenceEquals(ancestor, current))
                                cycle.Add(ancestor);

                            cycles.Add(cycle);
                            // Marks this link so the neighbour does not close the same cycle again
                            // from its side.
                            neighborUsed[current] = true;
                        }
                    }
                }

                // Cycles are grouped per component; components with none add no group.
                if (cycles.Count > 0)
                {
                    groups.Add(cycles);
                    cycles = new List<List<ILayoutNode>>();
                }
            }
        }

        return groups;
    }

    /// <summary>
    /// Finds the routes between two nodes in the graph.
    /// </summary>
    /// <param name="graph">Graph to look for the routes in.</param>
    /// <param name="origin">Origin of the routes.</param>
    /// <param name="destination">Destination of the routes.</param>
    /// <param name="stopAtFirst">Specifies whether to stop the function when first valid walk is found.</param>
    /// <returns>The routes in the graph.</returns>
    private static GraphCollection FindPaths(IGraph graph, ILayoutNode origin, ILayoutNode destination, bool stopAtFirst)
    {
        return FindPathsLimited(graph, origin, destination, stopAtFirst, 0);
    }

    /// <summary>
    /// Collects the lazy enumeration into a GraphCollection, keeping breadth-first order.
    /// </summary>
    private static GraphCollection FindPathsLimited(IGraph graph, ILayoutNode origin, ILayoutNode destination, bool stopAtFirst, int maxCount)
    {
        var paths = new GraphCollection();
        foreach (Graph2 path in EnumeratePathsBetweenLimited(graph, origin, destination, stopAtFirst, maxCount))
            paths.AddGraph(path);

        return paths;
    }

    /// <summary>
    /// Unlimited form; origin equal to destination with stopAtFirst unset yields closed walks back
    /// to origin.
    /// </summary>
    internal static IEnumerable<Graph2> EnumeratePathsBetween(IGraph graph, ILayoutNode origin, ILayoutNode destination, bool stopAtFirst)
    {
        return EnumeratePathsBetweenLimited(graph, origin, destination, stopAtFirst, 0);
    }

    /// <summary>
    /// Finds the routes between two nodes in the graph.
    /// </summary>
    /// <param name="graph">Graph to look for the routes in.</param>
    /// <param name="origin">Origin of the routes.</param>
    /// <param name="destination">Destination of the routes.</param>
    /// <param name="stopAtFirst">Specifies whether to stop the function when first valid walk is found.</param>
    /// <param name="maxCount">The maximum number of routes to find, or 0 for no limit.</param>
    /// <returns>The routes in the graph.</returns>
    internal static IEnumerable<Graph2> EnumeratePathsBetweenLimited(IGraph graph, ILayoutNode origin, ILayoutNode destination, bool stopAtFirst, int maxCount)
    {
        // Counts yielded routes so maxCount can end the enumeration.
        var count = 0;
        // With stopAtFirst, a node is its own shortest route: a single-node graph with no links.
        if (ReferenceEquals(origin, destination) && stopAtFirst)
        {
            var single = new Graph2();
            single.AddNode(origin);
            yield return single;
            yield break;
        }

        // Holds the frontier of walks; every walk dequeued in one round has the same number of
        // links.
        var queue = new Queue<Graph2>();
        var start = new Graph2();
        queue.Enqueue(start);
        start.AddNode(origin);

        var found = false;
        while (true)
        {
            var levelCount = queue.Count;
            // The stop check sits between levels, so with stopAtFirst every route on the first
            // successful level is still yielded.
            if (levelCount == 0 || found && stopAtFirst)
                break;

            for (var i = 0; i < levelCount; i++)
            {
                var walk = queue.Dequeue();
                ILayoutNode last = walk.Nodes[walk.Nodes.Count - 1];

                foreach (ILayoutLink link in last.OutLinks)
                {
                    // Undirected graphs may follow an out link from either end, so the far end is
                    // taken relative to last.
                    var next = graph.Directed ? link.Destination : link.GetOtherEnd(last);

                    // A link is never reused in a walk, so in an undirected graph a walk cannot go
                    // straight back over the link it came by.
                    if (!walk.ContainsLink(link))
                    {
                        // Checked before the node-repeat test, so a walk may return to origin when
                        // origin is also the destination, giving a cycle.
                        if (next.Equals(destination))
                        {
                            count++;
                            var path = new Graph2(walk);
                            path.AddLink(link, next);
                            yield return path;

                            // Stops right after the route that reaches maxCount; 0 never stops
                            // here.
                            if (maxCount != 0 && count >= maxCount)
                                yield break;

                            found = true;
                            // Walks are not extended past the destination, so each route ends at
                            // its first arrival there.
                            continue;
                        }

                        // Intermediate nodes are never repeated, so only simple walks are queued.
                        if (!walk.ContainsNode(next))
                        {
                            var longer = new Graph2(walk);
                            longer.AddLink(link, next);
                            queue.Enqueue(longer);
                        }
                    }
                }
            }
        }
    }
}
