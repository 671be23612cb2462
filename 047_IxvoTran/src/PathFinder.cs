/*
 * Finds routes and cycles in an IDiagramModel in three ways: a breadth-first route search between
 * two nodes, a round-by-round growth of node-disjoint routes under an optional time limit, and two
 * whole-graph cycle enumerators picked by graph.isEmpty. Nine of the public entry points end in
 * FindPathsWithLimit, which never yields a route with fewer links after one with more, so callers
 * take the first or last collected route for shortest or longest. When graph.isEmpty is true links
 * are followed only toward Destination; otherwise OtherEnd lets a link be crossed from either end.
 * EnumerateFlowPaths and SearchCycles share the five static fields, which each EnumerateFlowPaths
 * run replaces. EnumerateDirectPaths instead XORs link bitsets of the loops from GetSubComponents,
 * and it writes link Tag and Priority as it goes.
 */
using IxvoTran.Diagramming;
using System;
using System.Collections;
using System.Collections.Generic;

internal class PathFinder
{
    /// <summary>
    /// Nodes SearchCycles entered during the pass for one start node; a node whose search found no
    /// cycle stays here, and in visited, until EnumerateFlowPaths empties the stack between start
    /// nodes.
    /// </summary>
    static Stack<ITreeMapNode> stack;
    /// <summary>
    /// Current route from the pass's start to the node being expanded; SearchCycles appends on
    /// entry and removes on exit.
    /// </summary>
    static List<ITreeMapNode> nodeList;
    static Dictionary<ITreeMapNode, bool> visited;
    /// <summary>
    /// Position of each node in graph.nodes; a pass from a node only reports cycles with no
    /// lower-positioned node on them.
    /// </summary>
    static Dictionary<ITreeMapNode, int> visitOrder;
    /// <summary>
    /// Per node, the Destinations found to sit below the current start in position; created lazily
    /// by GetBlockedSet and kept for a whole EnumerateFlowPaths run. GetSubComponents declares a
    /// local of the same name that hides this field.
    /// </summary>
    static Dictionary<ITreeMapNode, Dictionary<ITreeMapNode, bool>> reachable;

    #region Public API

    /// <summary>
    /// Lazily yields routes from start to end that use no link twice and enter no node twice; when
    /// start equals end they are closed routes.
    /// </summary>
    public static IEnumerable<Cycle> FindPaths(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end)
    {
        return FindPathsFlagged(graph, start, end, false);
    }

    /// <summary>
    /// A maxPaths of 0 means no limit; any other value stops once found &gt;= maxPaths, so -1 stops
    /// after the first route, since 1 &gt;= -1.
    /// </summary>
    public static IEnumerable<Cycle> FindPathsLimited(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end, int maxPaths)
    {
        return FindPathsWithLimit(graph, start, end, false, maxPaths);
    }

    public static CycleList CollectPaths(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end)
    {
        return FindAllRoutes(graph, start, end, false);
    }

    public static CycleList CollectPathsLimited(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end, int maxPaths)
    {
        return FindAllRoutes(graph, start, end, false, maxPaths);
    }

    /// <summary>
    /// emptyAllowed true stops the search after the first length that reaches end, and for start
    /// equal to end returns the one-node route at once.
    /// </summary>
    public static Cycle FindShortestPath(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end)
    {
        CycleList result = FindAllRoutes(graph, start, end, true);
        if (result.Count > 0)
        {
            // Index 0 has the fewest links; among ties, the one found first.
            return result[0];
        }

        return null;
    }

    public static Cycle FindBestPath(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end, bool excludeCycles, bool linksCount)
    {
        // With both flags off the weighting is skipped and the plain fewest-links route is used.
        if (!excludeCycles && !linksCount)
        {
            return FindShortestPath(graph, start, end);
        }

        CycleList result = FindAllRoutes(graph, start, end, false);
        if (result.Count == 0)
        {
            return null;
        }

        // SortedList overwrites on an equal key, so among equal weights the route collected last
        // wins: weights 5, 3, 3 leave keys 3 and 5, with key 3 holding the third route. GetKey(0)
        // below is the smallest weight.
        SortedList objects = new SortedList();
        foreach (Cycle route in result)
        {
            objects[route.TotalWeight(excludeCycles, linksCount)] = route;
        }

        return objects[objects.GetKey(0)] as Cycle;
    }

    public static Cycle FindLongestPath(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end)
    {
        CycleList result = FindAllRoutes(graph, start, end, false);
        if (result.Count > 0)
        {
            // The last route has the most links; every route is enumerated before it is taken.
            return result[result.Count - 1];
        }

        return null;
    }

    public static Cycle FindAnyCycle(IDiagramModel graph)
    {
        // A limit of 0 switches off the time check.
        return FindCycleWithinTime(graph, 0L);
    }

    public static Cycle FindCycleWithinTime(IDiagramModel graph, long maxMilliseconds)
    {
        // Round 0 holds one single-node route per node. Each node's LookupPair ForwardIndex holds
        // the routes of the current round that pass through it, keyed by the route.
        CycleList simple = new CycleList();

        foreach (ITreeMapNode node in graph.nodes)
        {
            Cycle route = new Cycle();
            route.AddNode(node);
            simple.Append(route);

            LookupPair marker = new LookupPair();
            marker.ForwardIndex.Add(route, route);
            // The marker occupies node.data[DefaultOnly.Default] and that slot is set to null when
            // the search ends.
            node.data[DefaultOnly.Default] = marker;
        }

        // Milliseconds derived from DateTime ticks.
        long startTime = (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond);
        bool added = false;
        do
        {
            added = false;

            CycleList additions = new CycleList();
            foreach (Cycle prev in simple)
            {
                // Only the route's last node is extended, so every route kept in a round has one
                // more link than in the round before.
                ITreeMapNode node = prev.Nodes[prev.Nodes.Count - 1];
                foreach (IConnectorLink link in node.OutLinkSet)
                {
                    ITreeMapNode next = graph.isEmpty ? link.Destination : link.OtherEnd(node);
                    // prev is in next's ForwardIndex when prev already passes through next, so no
                    // route repeats a node.
                    if ((next.data[DefaultOnly.Default] as LookupPair).ForwardIndex.ContainsKey(prev) == false)
                    {
                        Cycle route = new Cycle(prev);
                        // The new route goes into BackwardIndex of each of its nodes, building the
                        // index for the next round.
                        route.AddPair(link, next);
                        foreach (ITreeMapNode n in route.Nodes)
                        {
                            (n.data[DefaultOnly.Default] as LookupPair).BackwardIndex.Add(route, route);
                        }

                        added = true;
                        additions.Append(route);
                    }
                }
            }

            if (added)
            {
                // The new round becomes ForwardIndex and the old index is cleared for reuse as
                // BackwardIndex. A round with no additions leaves simple as the last round that
                // grew.
                simple = additions;
                foreach (ITreeMapNode node in graph.nodes)
                {
                    LookupPair m = node.data[DefaultOnly.Default] as LookupPair;
                    Hashtable nodes = m.ForwardIndex;
                    m.ForwardIndex = m.BackwardIndex;
                    m.BackwardIndex = nodes;
                    m.BackwardIndex.Clear();
                }
            }

            // The time check follows the swap, so a round that ends past the limit still replaces
            // simple.
            if (maxMilliseconds > 0)
            {
                if ((DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond) - startTime > maxMilliseconds)
                {
                    break;
                }
            }

        } while (added);

        foreach (ITreeMapNode node in graph.nodes)
        {
            node.data[DefaultOnly.Default] = null;
        }

        // Empty only when graph.nodes is empty; with nodes but no links the first one-node route
        // is returned.
        if (simple.Count == 0)
        {
            return null;
        }

        return simple[0];
    }

    public static Cycle TakeCycleAt(IDiagramModel graph, ITreeMapNode n)
    {
        // Closed routes from FindAllRoutes end on n again; removing the last Nodes and Sequence
        // entries drops that repeat. Index 0 has the fewest links, though every closed route
        // through n is collected first.
        CycleList result = FindAllRoutes(graph, n, n, false);
        if (result.Count > 0)
        {
            Cycle r = result[0];
            r.Nodes.RemoveAt(r.Nodes.Count - 1);
            r.Sequence.RemoveAt(r.Sequence.Count - 1);
            return r;
        }

        return null;
    }

    public static Cycle TakeAnyCycle(IDiagramModel graph)
    {
        // Nodes are tried in graph.nodes order; the first node with any closed route decides the
        // result.
        foreach (ITreeMapNode node in graph.nodes)
        {
            CycleList result = FindAllRoutes(graph, node, node, false);
            if (result.Count > 0)
            {
                Cycle r = result[0];
                r.Nodes.RemoveAt(r.Nodes.Count - 1);
                r.Sequence.RemoveAt(r.Sequence.Count - 1);
                return r;
            }
        }

        return null;
    }

    static internal CycleList CollectDistinctCycles(IDiagramModel graph)
    {
        CycleList loops = new CycleList();
        // A closed route is found once from each node on it, each time as a rotation starting at
        // that node; IsRotationOf against kept loops keeps the first rotation met, which comes
        // from the earliest node in graph.nodes.
        foreach (ITreeMapNode node in graph.nodes)
        {
            CycleList result = FindAllRoutes(graph, node, node, false);
            foreach (Cycle r in result)
            {
                r.Nodes.RemoveAt(r.Nodes.Count - 1);
                r.Sequence.RemoveAt(r.Sequence.Count - 1);
            }

            foreach (Cycle r in result)
            {
                bool contains = false;
                foreach (Cycle loop in loops)
                {
                    if (loop.IsRotationOf(r))
                    {
                        contains = true;
                        break;
                    }
                }

                if (contains == false)
                {
                    loops.Append(r);
                }
            }
        }

        return loops;
    }

    static internal IEnumerable<Cycle> EnumerateCycles(IDiagramModel graph)
    {
        // Lazy form of CollectDistinctCycles; loops records what was yielded so later rotations
        // are dropped.
        CycleList loops = new CycleList();
        foreach (ITreeMapNode node in graph.nodes)
        {
            foreach (Cycle r in FindPathsWithLimit(graph, node, node, false, 0))
            {
                r.Nodes.RemoveAt(r.Nodes.Count - 1);
                r.Sequence.RemoveAt(r.Sequence.Count - 1);

                bool contains = false;
                foreach (Cycle loop in loops)
                {
                    if (loop.IsRotationOf(r))
                    {
                        contains = true;
                        break;
                    }
                }

                if (contains)
                {
                    continue;
                }

                loops.Append(r);
                yield return r;
            }
        }
    }

    public static CycleList CollectAllPaths(IDiagramModel graph)
    {
        CycleList result = new CycleList();
        foreach (Cycle route in EnumerateAllPaths(graph))
        {
            result.Append(route);
        }

        return result;
    }

    public static IEnumerable<Cycle> EnumerateAllPaths(IDiagramModel graph)
    {
        // graph.isEmpty selects the forward-only SearchCycles enumeration; otherwise the bitset
        // combination of EnumerateDirectPaths.
        if (graph.isEmpty)
        {
            return EnumerateFlowPaths(graph);
        }

        return EnumerateDirectPaths(graph);
    }

    public static IEnumerable<Cycle> EnumerateFlowPaths(IDiagramModel graph)
    {
        // These resets run inside the iterator, so they happen when enumeration starts, not when
        // the method is called.
        visited = new Dictionary<ITreeMapNode, bool>();
        stack = new Stack<ITreeMapNode>();
        nodeList = new List<ITreeMapNode>();
        visitOrder = new Dictionary<ITreeMapNode, int>();
        reachable = new Dictionary<ITreeMapNode, Dictionary<ITreeMapNode, bool>>();

        // A node listed twice keeps its later position.
        int order = 0;
        foreach (ITreeMapNode n in graph.nodes)
        {
            visitOrder[n] = order++;
        }

        foreach (ITreeMapNode n in graph.nodes)
        {
            // Each pass looks for cycles whose lowest-positioned node is n.
            foreach (Cycle cycle in SearchCycles(n, n))
            {
                yield return cycle;
            }

            // Nodes left on the stack from searches that found no cycle are unmarked so the next
            // pass can enter them; the blocked sets in reachable are kept.
            while (stack.Count != 0)
            {
                visited.Remove(stack.Pop());
            }
        }
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Depth-first search along Destination links that reports each route returning to target.
    /// Example, with B listing B-&gt;C before B-&gt;A and links A-&gt;B, B-&gt;C, C-&gt;A, B-&gt;A:
    /// the pass from A yields [A,B,C] then [A,B]; the pass from B blocks C-&gt;A and B-&gt;A
    /// because A sits below B, finds nothing, and leaves B and C on the stack.
    /// </summary>
    static IEnumerable<Cycle> SearchCycles(ITreeMapNode target, ITreeMapNode origin)
    {
        bool found = false;
        nodeList.Add(origin);
        visited[origin] = true;
        stack.Push(origin);

        foreach (IConnectorLink link in origin.OutLinkSet)
        {
            ITreeMapNode next = link.Destination;
            // Destinations already known to be below the start are skipped without a comparison.
            if (GetBlockedSet(origin).ContainsKey(next))
            {
                continue;
            }

            int comparison = GetOrder(next).CompareTo(GetOrder(target));
            if (comparison < 0)
            {
                // A lower-positioned node's cycles belong to that node's own pass, so it is
                // recorded as blocked for origin.
                GetBlockedSet(origin).Add(next, true);
                continue;
            }

            if (comparison == 0)
            {
                // Equal position means next is the start, so the open route in nodeList, from the
                // start's index onward, closes into a cycle.
                found = true;
                Cycle loop = new Cycle();
                for (int i = nodeList.IndexOf(target); i < nodeList.Count; i++)
                {
                    loop.Nodes.Append(nodeList[i]);
                }

                // For each consecutive pair, wrapping from last to first, the first out link whose
                // other end is the following node is taken; Sequence alternates node and link.
                for (int i = 0; i < loop.Nodes.Count; i++)
                {
                    ITreeMapNode current = loop.Nodes[i];
                    ITreeMapNode following = loop.Nodes[(i + 1) % loop.Nodes.Count];
                    IConnectorLink connecting = null;
                    foreach (IConnectorLink candidate in current.OutLinkSet)
                    {
                        if (candidate.OtherEnd(current) == following)
                        {
                            connecting = candidate;
                            break;
                        }
                    }

                    loop.Links.Append(connecting);
                    loop.Sequence.Add(current);
                    loop.Sequence.Add(connecting);
                }

                yield return loop;
                // The start is never entered as a child, so no recursion happens here.
                continue;
            }

            // A visited node is on the current route or was left marked by a search that found no
            // cycle.
            if (visited.ContainsKey(next))
            {
                continue;
            }

            foreach (Cycle cycle in SearchCycles(target, next))
            {
                yield return cycle;
                // Set when the consumer asks for the next cycle.
                found = true;
            }
        }

        if (found)
        {
            // When a cycle ran through origin, origin and every node pushed above it are unmarked
            // so other branches of this pass may use them; without a cycle they stay marked until
            // the pass ends.
            while (stack.Peek() != origin)
            {
                visited.Remove(stack.Pop());
            }

            visited.Remove(stack.Pop());
        }

        // Undoes the Add on entry so nodeList again ends at the caller's node.
        nodeList.RemoveAt(nodeList.Count - 1);
    }

    static int GetOrder(ITreeMapNode node)
    {
        // The Dictionary indexer throws KeyNotFoundException for a node not in graph.nodes.
        return visitOrder[node];
    }

    static Dictionary<ITreeMapNode, bool> GetBlockedSet(ITreeMapNode node)
    {
        // Creates and stores an empty set on first use, so callers can add to the returned set
        // directly.
        Dictionary<ITreeMapNode, bool> result = reachable.ContainsKey(node) ? reachable[node] : null;
        if (result == null)
        {
            result = new Dictionary<ITreeMapNode, bool>();
            reachable[node] = result;
        }

        return result;
    }

    public static IEnumerable<Cycle> EnumerateDirectPaths(IDiagramModel graph)
    {
        // Bit i of every EdgeSet below stands for graph.layers[i].
        Dictionary<IConnectorLink, int> linkIndex = GetLinkIndex(graph);

        foreach (List<List<ITreeMapNode>> component in GetSubComponents(graph))
        {
            List<Cycle> cycles = new List<Cycle>();
            foreach (List<ITreeMapNode> nodes in component)
            {
                Cycle loop = new Cycle();
                for (int i = 0; i < nodes.Count; i++)
                {
                    loop.Nodes.Append(nodes[i]);
                }

                for (int i = 0; i < loop.Nodes.Count; i++)
                {
                    ITreeMapNode current = loop.Nodes[i];
                    ITreeMapNode following = loop.Nodes[(i + 1) % loop.Nodes.Count];
                    IConnectorLink connecting = null;
                    foreach (IConnectorLink candidate in current.OutLinkSet)
                    {
                        if (candidate.OtherEnd(current) == following && candidate.Tag != loop)
                        {
                            connecting = candidate;
                            break;
                        }
                    }

                    loop.Links.Append(connecting);
                    loop.Sequence.Add(current);
                    loop.Sequence.Add(connecting);
                    // Tagging a chosen link with this loop stops it being chosen twice within the
                    // loop: for a loop [A,B] joined by parallel links p and q, step A->B takes p
                    // and step B->A skips p and takes q.
                    connecting.Tag = loop;
                }

                cycles.Add(loop);
            }

            if (cycles.Count == 0)
            {
                // Ends the whole enumeration, not just this component.
                yield break;
            }

            List<EdgeSet> basis = new List<EdgeSet>();
            foreach (Cycle cycle in cycles)
            {
                // XOR of two such bitsets gives the links in exactly one of the two loops.
                basis.Add(ToBitArray(cycle.Links, linkIndex));
            }

            Dictionary<EdgeSet, bool> acceptedSet = new Dictionary<EdgeSet, bool>();
            acceptedSet.Add(basis[0], true);
            // The yielded loop is the one rebuilt from the bitset by GetShortestCycle, not the
            // Cycle built above.
            yield return GetShortestCycle(basis[0], graph);

            // candidates holds every combination made so far, basis loops included; candidateSet
            // gives lookups by EdgeSet equality.
            List<EdgeSet> candidates = new List<EdgeSet>();
            candidates.Add(basis[0]);
            Dictionary<EdgeSet, bool> candidateSet = new Dictionary<EdgeSet, bool>();
            candidateSet.Add(basis[0], true);
            Dictionary<EdgeSet, int> combinations = new Dictionary<EdgeSet, int>();

            for (int n = 1; n < basis.Count; n++)
            {
                foreach (EdgeSet existing in candidates)
                {
                    // BitArray.And and Xor change the array they are called on and return it, so
                    // both operands are clones; otherwise existing.Bits would change under an
                    // EdgeSet whose Bytes and hash were already computed.
                    BitArray overlap = (BitArray)existing.Bits.Clone();
                    EdgeSet combined = new EdgeSet(((BitArray)existing.Bits.Clone()).Xor(basis[n].Bits));
                    if (!AllUnset(overlap.And(basis[n].Bits)))
                    {
                        combinations[combined] = 1;
                    }
                    else
                    {
                        combinations[combined] = 2;
                    }
                }

                acceptedSet[basis[n]] = true;
                yield return GetShortestCycle(basis[n], graph);

                candidates.Add(basis[n]);
                candidateSet[basis[n]] = true;

                foreach (KeyValuePair<EdgeSet, int> pair in combinations)
                {
                    EdgeSet bits = pair.Key;
                    if (!acceptedSet.ContainsKey(bits))
                    {
                        Cycle built = GetShortestCycle(bits, graph);
                        // A set is yielded only if one walk covers all of its links. Loops on
                        // links {0,1,2} and {2,3,4} XOR to {0,1,3,4}, one four-link loop, so it is
                        // accepted; {0,1,2} and {5,6,7} XOR to six links, the walk closes after
                        // three, and 3 != 6 rejects it.
                        if (built != null && built.Links.Count == bits.SetBits)
                        {
                            acceptedSet.Add(bits, true);
                            yield return built;
                        }
                    }

                    // Combinations join candidates whether or not they formed one loop, so with k
                    // basis loops candidates can reach 2^k - 1 sets.
                    if (!candidateSet.ContainsKey(bits))
                    {
                        candidates.Add(bits);
                        candidateSet.Add(bits, true);
                    }
                }

                combinations.Clear();
            }
        }
    }

    static Dictionary<IConnectorLink, int> GetLinkIndex(IDiagramModel graph)
    {
        Dictionary<IConnectorLink, int> index = new Dictionary<IConnectorLink, int>();
        // GetShortestCycle reads graph.layers[i] back by the same index. A link listed twice keeps
        // its later index.
        for (int i = 0; i < graph.layers.Count; i++)
        {
            index[graph.layers[i]] = i;
        }

        return index;
    }

    static EdgeSet ToBitArray(EdgeCollection2 links, Dictionary<IConnectorLink, int> linkIndex)
    {
        // One bit per distinct indexed link; a link missing from graph.layers makes the lookup
        // throw.
        BitArray result = new BitArray(linkIndex.Count, false);
        foreach (IConnectorLink link in links)
        {
            result[linkIndex[link]] = true;
        }

        return new EdgeSet(result);
    }

    /// <summary>
    /// Value key for a link bitset: equality and hash come from the packed Bytes, so two objects
    /// holding the same links match in Dictionary lookups.
    /// </summary>
    class EdgeSet
    {
        /// <summary>
        /// Number of links in the set, compared with a rebuilt cycle's link count.
        /// </summary>
        public int SetBits;
        private int hashCode;
        public BitArray Bits;
        /// <summary>
        /// Eight bits per byte, rounded up: 10 links give 2 bytes.
        /// </summary>
        public byte[] Bytes;

        public EdgeSet(BitArray bits)
        {
            // Bits is stored by reference; Bytes, hashCode and SetBits are computed once here and
            // do not follow later changes to the array.
            this.Bits = bits;
            int bytesCount = bits.Count / 8;
            if (bits.Count % 8 != 0)
            {
                bytesCount++;
            }

            Bytes = new byte[bytesCount];
            bits.CopyTo(Bytes, 0);

            hashCode = 17;
            foreach (byte b in Bytes)
            {
                // 17 and 31 fold the bytes into the hash in order.
                hashCode = hashCode * 31 + b.GetHashCode();
            }

            for (int i = 0; i < this.Bits.Count; i++)
            {
                if (this.Bits[i])
                {
                    SetBits++;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            // The cast throws for an argument that is not an EdgeSet; only this set's byte count
            // is compared.
            EdgeSet other = (EdgeSet)obj;
            for (int i = 0; i < Bytes.Length; i++)
            {
                if (Bytes[i] != other.Bytes[i])
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            return hashCode;
        }
    }

    /// <summary>
    /// Counts through a bitset as a binary number with bit 0 lowest, yielding the chosen items for
    /// each value. Incrementing before the first yield skips the empty set: three items give {0},
    /// {1}, {0,1}, {2}, {0,2}, {1,2}, {0,1,2}, then stop. With no items one empty list is yielded.
    /// </summary>
    static IEnumerable<IList<T>> CombinationGenerator<T>(IList<T> items)
    {
        BitArray combo = new BitArray(items.Count, false);

        do
        {
            Increment(combo);

            var newSet = new List<T>();
            for (int i = 0; i < combo.Count; i++)
            {
                if (combo[i])
                {
                    newSet.Add(items[i]);
                }
            }

            yield return newSet;
        } while (!AllSet(combo));
    }

    static bool AllSet(BitArray bits)
    {
        // True for an empty array.
        for (int i = 0; i < bits.Count; ++i)
        {
            if (bits[i] == false)
            {
                return false;
            }
        }

        return true;
    }

    static bool AllUnset(BitArray bits)
    {
        // True for an empty array.
        for (int i = 0; i < bits.Count; ++i)
        {
            if (bits[i])
            {
                return false;
            }
        }

        return true;
    }

    // returns true only if there are no links picked in 'first' which aren't picked in 'second'
    static bool Contains(EdgeSet first, EdgeSet second)
    {
        BitArray bits = first.Bits;
        BitArray other = second.Bits;
        // The same EdgeSet passed twice gives false; second needs at least as many bits as first.
        if (first == second)
        {
            return false;
        }

        for (int i = 0; i < bits.Count; ++i)
        {
            if (bits[i] && !other[i])
            {
                return false;
            }
        }

        return true;
    }

    static void Increment(BitArray bits)
    {
        // Adds one: set bits are cleared until the first clear bit is set, and an all-set array
        // wraps to all clear.
        for (int i = 0; i < bits.Count; ++i)
        {
            if (!bits[i])
            {
                bits[i] = true;
                break;
            }
            else
            {
                bits[i] = false;
            }
        }
    }

    static Cycle GetShortestCycle(EdgeSet cycleBits, IDiagramModel graph)
    {
        // Walks the set's links as one closed chain from the first link's Origin; returns null for
        // an empty set or when the walk meets a link it already used.
        BitArray bits = cycleBits.Bits;
        Cycle route = new Cycle();
        List<IConnectorLink> remainingLinks = new List<IConnectorLink>();
        for (int i = 0; i < bits.Count; ++i)
        {
            if (bits[i])
            {
                remainingLinks.Add(graph.layers[i]);
            }
        }

        if (remainingLinks.Count == 0)
        {
            return null;
        }

        // nodeToLink lists, per endpoint, the set's links touching it. Priority is reset to 0 and
        // serves as a use count during the walk, replacing whatever the links held.
        Dictionary<ITreeMapNode, List<IConnectorLink>> nodeToLink = new Dictionary<ITreeMapNode, List<IConnectorLink>>();
        foreach (IConnectorLink link in remainingLinks)
        {
            AddToListInDictionary(nodeToLink, link.Origin, link);
            AddToListInDictionary(nodeToLink, link.Destination, link);
            link.Priority = 0;
        }

        IConnectorLink firstLink = remainingLinks[0];

        ITreeMapNode start = firstLink.Origin, current = start;
        IConnectorLink currentLink = firstLink;
        while (true)
        {
            if (currentLink.Priority > 0)
            {
                // A link used twice means the walk is circling without getting back to start.
                return null;
            }

            route.Nodes.Append(current);
            route.Links.Append(currentLink);
            route.Sequence.Add(current);
            route.Sequence.Add(currentLink);
            ++currentLink.Priority;
            current = GetNextInCycle(current, currentLink);
            // The next link is the other of the node's first two listed links, which fits a node
            // where exactly two set links meet.
            currentLink = GetNextLink(current, currentLink, nodeToLink);
            // The start check follows the step, so a self-loop link on start yields a one-link
            // route.
            if (current == start)
            {
                break;
            }
        }

        return route;
    }

    static void AddToListInDictionary(Dictionary<ITreeMapNode, List<IConnectorLink>> dictionary, ITreeMapNode keyItem, IConnectorLink valueItem)
    {
        if (!dictionary.ContainsKey(keyItem))
        {
            dictionary[keyItem] = new List<IConnectorLink>();
        }

        dictionary[keyItem].Add(valueItem);
    }

    static ITreeMapNode GetNextInCycle(ITreeMapNode n, IConnectorLink link)
    {
        return link.OtherEnd(n);
    }

    static IConnectorLink GetNextLink(ITreeMapNode i, IConnectorLink current, Dictionary<ITreeMapNode, List<IConnectorLink>> nodeToLink)
    {
        // Needs a second entry whenever connected[0] is the current link; with a self-loop both
        // entries are that same link.
        List<IConnectorLink> connected = nodeToLink[i];
        if (connected[0] == current)
        {
            return connected[1];
        }

        return connected[0];
    }

    #region Subgraphs

    static List<List<List<ITreeMapNode>>> GetSubComponents(IDiagramModel graph)
    {
        // One entry per connected part that holds at least one loop; each loop is a node list.
        List<List<List<ITreeMapNode>>> result = new List<List<List<ITreeMapNode>>>();
        List<List<ITreeMapNode>> subresult = new List<List<ITreeMapNode>>();

        // each node has the set of its predecessors
        Dictionary<ITreeMapNode, Dictionary<ITreeMapNode, bool>> reachable = new Dictionary<ITreeMapNode, Dictionary<ITreeMapNode, bool>>();

        // each node has its parent there
        Dictionary<ITreeMapNode, ITreeMapNode> nodeList = new Dictionary<ITreeMapNode, ITreeMapNode>();

        Stack<ITreeMapNode> stack = new Stack<ITreeMapNode>();

        // build spanning tree, search chords
        foreach (ITreeMapNode n in graph.nodes)
        {
            if (nodeList.ContainsKey(n) == false)
            {
                // reachable is reset per part but nodeList is not, so nodeList also marks nodes
                // placed in an earlier part. The root is its own parent.
                reachable.Clear();
                reachable[n] = new Dictionary<ITreeMapNode, bool>();
                nodeList[n] = n;
                stack.Push(n);
                while (stack.Count > 0)
                {
                    // A child's parent is fixed when the child is first seen, not when it is
                    // popped.
                    ITreeMapNode parent = stack.Pop();
                    Dictionary<ITreeMapNode, bool> parentReachable = reachable[parent];
                    foreach (IConnectorLink link in parent.OutLinkSet)
                    {
                        ITreeMapNode child = link.OtherEnd(parent);

                        if (reachable.ContainsKey(child) == false)
                        {
                            nodeList[child] = parent;
                            Dictionary<ITreeMapNode, bool> dictionary = new Dictionary<ITreeMapNode, bool>();
                            // Starting the child's set with its parent keeps the tree link from
                            // being taken as a chord when it is met again from the child.
                            dictionary[parent] = true;
                            reachable[child] = dictionary;
                            stack.Push(child);
                        }
                        else if (child == parent)
                        {
                            // single node cycle
                            List<ITreeMapNode> loop = new List<ITreeMapNode>();
                            loop.Add(parent);
                            subresult.Add(loop);
                        }
                        else if (parentReachable.ContainsKey(child) == false)
                        {
                            // found chord
                            Dictionary<ITreeMapNode, bool> csh = reachable[child];
                            // Example with links A-B, B-C, C-A, each listed at both ends: A is the
                            // root; B and C get parent A and sets {A}. Popping C, link C-B finds B
                            // outside C's set, so the loop starts [B, C]; temp becomes C's parent
                            // A, which is in B's set, so the walk stops and A is appended: [B, C,
                            // A].
                            List<ITreeMapNode> loop = new List<ITreeMapNode>();
                            loop.Add(child);
                            loop.Add(parent);

                            // If child's set already holds parent, a second link joins them and
                            // the loop is just [child, parent]; otherwise parent links are
                            // followed upward until a node in child's set is reached.
                            ITreeMapNode temp = csh.ContainsKey(parent) ? parent : nodeList[parent];
                            while (csh.ContainsKey(temp) == false)
                            {
                                loop.Add(temp);
                                temp = nodeList[temp];
                            }

                            if (temp != parent)
                            {
                                loop.Add(temp);
                            }
                            subresult.Add(loop);
                            // Recording parent in child's set keeps this chord from being taken
                            // again when child's links are scanned.
                            csh[parent] = true;
                        }
                    }
                }

                if (subresult.Count > 0)
                {
                    result.Add(subresult);
                    subresult = new List<List<ITreeMapNode>>();
                }
            }
        }

        return result;
    }

    #endregion

    static CycleList FindAllRoutes(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end, bool emptyAllowed)
    {
        return FindAllRoutes(graph, start, end, emptyAllowed, 0);
    }

    /// <summary>
    /// A maxPaths of 0 collects every route.
    /// </summary>
    static CycleList FindAllRoutes(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end, bool emptyAllowed, int maxPaths)
    {
        CycleList result = new CycleList();
        foreach (Cycle route in FindPathsWithLimit(graph, start, end, emptyAllowed, maxPaths))
        {
            result.Append(route);
        }

        return result;
    }

    static internal IEnumerable<Cycle> FindPathsFlagged(IDiagramModel graph, ITreeMapNode start, ITreeMapNode end, bool emptyAllowed)
    {
        return FindPathsWithLimit(graph, start, end, emptyAllowed, 0);
    }

    static internal IEnumerable<Cycle> FindPathsWithLimit(IDiagramModel graph, ITreeMapNode origin, ITreeMapNode target, bool emptyAllowed, int maxPaths)
    {
        int found = 0;
        // With emptyAllowed, a node's route to itself is the one-node route and nothing else is
        // searched.
        if (origin == target && emptyAllowed)
        {
            Cycle single = new Cycle();
            single.AddNode(origin);
            yield return single;
            yield break;
        }

        // Breadth-first over partial routes; each pass of the for loop takes exactly the routes of
        // one length.
        Queue<Cycle> queue = new Queue<Cycle>();
        Cycle path = new Cycle();
        queue.Enqueue(path);
        path.AddNode(origin);

        bool reached = false;
        while (true)
        {
            int count = queue.Count;
            // With emptyAllowed the search ends after the first length that reached target, so
            // only shortest routes come out; otherwise it runs until no route can grow.
            if (count == 0 || reached && emptyAllowed)
            {
                break;
            }

            for (int i = 0; i < count; i++)
            {
                path = queue.Dequeue();
                ITreeMapNode last = path.Nodes[path.Nodes.Count - 1];
                foreach (IConnectorLink link in last.OutLinkSet)
                {
                    ITreeMapNode next = graph.isEmpty ? link.Destination : link.OtherEnd(last);
                    // A link already on the route is skipped; for start equal to end this stops a
                    // single link being crossed back to close a route.
                    if (path.ContainsLink(link))
                    {
                        continue;
                    }

                    // A route reaching target is yielded but never queued, so target never appears
                    // mid-route and a closed route repeats origin only at its end.
                    if (next.Equals(target))
                    {
                        found++;
                        Cycle result = new Cycle(path);
                        result.AddPair(link, next);
                        yield return result;

                        if (maxPaths != 0 && found >= maxPaths)
                        {
                            yield break;
                        }

                        reached = true;
                        continue;
                    }

                    // Other nodes already on the route are not re-entered.
                    if (!path.ContainsNode(next))
                    {
                        Cycle extended = new Cycle(path);
                        extended.AddPair(link, next);
                        queue.Enqueue(extended);
                    }
                }
            }
        }
    }

    #endregion
}
