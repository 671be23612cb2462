/*
 * Enumerates paths and cycles in an IGraph. Path queries run a breadth-first expansion of partial
 * paths (EnumPaths), so results come out shortest first and the Find* wrappers pick the first or
 * last entry. Directed cycles come from a vertex-ordered backtracking search whose marks, chain
 * and deleted-link table live in static fields, so each directed enumeration must finish before
 * another begins. Undirected cycles start from a fundamental cycle basis per connected component,
 * turn each cycle into a link bitmask and XOR masks together, keeping combinations that trace back
 * to one simple cycle. Several methods write scratch data into nodes and links (RuntimeData, Mark,
 * UseCounter) as they run.
 */
using PathList = System.Collections.Generic.List<IxvoTran.Layout.Path>;
using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Per-node scratch state for FindLongestPath(IGraph, long): currentSet holds this round's
    /// paths that pass through the node, newSet collects the next round's, and the two are swapped
    /// after each round. Both tables use the path itself as key and value.
    /// </summary>
    [Access(AccessType.Internal)]
    internal class PathStats
    {
        internal Hashtable currentSet;
        internal Hashtable newSet;

        internal PathStats()
        {
            currentSet = new Hashtable();
            newSet = new Hashtable();
        }
    }

    /// <summary>
    /// Static path and cycle queries over an IGraph. The static fields below are scratch state for
    /// EnumAllCyclesDirected and EnumCircuitsTarjan only, and are replaced when a directed
    /// enumeration begins.
    /// </summary>
    [Access(AccessType.Public)]
    internal class PathFinder
    {
        /// <summary>
        /// Vertices marked during the current start vertex's search, in marking order, so marks can
        /// be undone back to a given vertex.
        /// </summary>
        static Stack<INode> markedStack;
        /// <summary>
        /// The current chain of vertices from the start vertex to the vertex being expanded; a
        /// found circuit is copied from it.
        /// </summary>
        static List<INode> pointStack;
        static Dictionary<INode, bool> mark;
        /// <summary>
        /// Position of each node in graph.Nodes; a circuit is only reported from its
        /// lowest-positioned vertex, so each circuit appears once.
        /// </summary>
        static Dictionary<INode, int> vertexIdx;
        /// <summary>
        /// Per vertex, the successors whose links are skipped from then on because their index is
        /// below a start already handled.
        /// </summary>
        static Dictionary<INode, Dictionary<INode, bool>> toDelete;

        /// <summary>
        /// Lazily yields every path from 'from' to 'to' in order of non-decreasing link count; see
        /// EnumPaths for the rules on repeated nodes and links.
        /// </summary>
        public static IEnumerable<Path> EnumAllPaths(IGraph graph, INode from, INode to)
        {
            return EnumPaths(graph, from, to, false);
        }

        /// <summary>
        /// Stops after maxPaths paths; 0 means no limit.
        /// </summary>
        public static IEnumerable<Path> EnumAllPaths(IGraph graph, INode from, INode to, int maxPaths)
        {
            return EnumPaths(graph, from, to, false, maxPaths);
        }

        /// <summary>
        /// Collects every path from EnumPaths into a list, shortest first.
        /// </summary>
        public static PathList FindAllPaths(IGraph graph, INode from, INode to)
        {
            return FindPaths(graph, from, to, false);
        }

        public static PathList FindAllPaths(IGraph graph, INode from, INode to, int maxPaths)
        {
            return FindPaths(graph, from, to, false, maxPaths);
        }

        public static Path FindShortestPath(IGraph graph, INode from, INode to)
        {
            // With shortestOnly set, EnumPaths stops after the breadth level of the first hit, so
            // index 0 is one of the paths with the fewest links.
            PathList shortestPath = FindPaths(graph, from, to, true);

            if (shortestPath.Count > 0)
                return shortestPath[0];

            return null;
        }

        public static Path FindShortestPath(IGraph graph, INode from, INode to, bool useNodeWeights, bool useLinkWeights)
        {
            // Without weights the fewest-links search is used instead.
            if (!useNodeWeights && !useLinkWeights)
                return FindShortestPath(graph, from, to);

            // Every path is enumerated, so the cost grows with the number of simple paths between
            // the two nodes.
            PathList paths = FindPaths(graph, from, to, false);

            if (paths.Count == 0)
                return null;

            // sort paths by weight one by one in a SortedList
            SortedList weightPaths = new SortedList();
            foreach (Path path in paths)
            {
                // Paths are keyed by weight; a later path with an equal weight replaces the
                // earlier one under the same key. The keys must be mutually comparable.
                weightPaths[path.GetWeight(useNodeWeights, useLinkWeights)] = path;
            }

            // SortedList keeps keys ascending, so key 0 is the lowest weight.
            return weightPaths[weightPaths.GetKey(0)] as Path;
        }

        public static Path FindLongestPath(IGraph graph, INode from, INode to)
        {
            // Paths come out in non-decreasing link count, so the last one has the most links;
            // among ties it is the one found last.
            PathList longestPath = FindPaths(graph, from, to, false);

            if (longestPath.Count > 0)
                return longestPath[longestPath.Count - 1];

            return null;
        }

        /// <summary>
        /// Assumes the passed graph is acyclic.
        /// </summary>
        public static Path FindLongestPath(IGraph graph)
        {
            // A time limit of 0 disables the limit.
            return FindLongestPath(graph, 0);
        }

        /// <summary>
        /// Grows all simple paths in rounds: each path starts as a single node and each round
        /// extends each path by one link at its last node. When a round adds nothing, the previous
        /// round's paths are the longest ones. timeLimit is in milliseconds; when it runs out the
        /// latest completed round is used. RuntimeData[LayoutKeys.PathFinder] on every node is
        /// overwritten and then set to null.
        /// </summary>
        public static Path FindLongestPath(IGraph graph, long timeLimit)
        {
            PathList paths = new PathList();
            foreach (var nd in graph.Nodes)
            {
                var p = new Path();
                p.Add(nd);
                paths.Add(p);

                var stats = new PathStats();
                stats.currentSet.Add(p, p);
                // Each node starts out knowing only the one-node path made of itself.
                nd.RuntimeData[LayoutKeys.PathFinder] = stats;
            }

            long startTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            bool found = false;
            do
            {
                found = false;
                var toCheck = new PathList();
                foreach (var ph in paths)
                {
                    // Only the path's end is extended, so every path keeps its start node.
                    var last = ph.Nodes[ph.Nodes.Count - 1];
                    foreach (var nl in last.OutLinks)
                    {
                        // In undirected graphs a link can be walked either way, so the far end is
                        // taken relative to the last node.
                        var oppo = graph.Directed ? nl.Destination : nl.GetOppositeNode(last);
                        var stats = oppo.RuntimeData[LayoutKeys.PathFinder] as PathStats;
                        // ph is registered at oppo only when oppo already lies on ph (its own
                        // single-node path, or added to newSet for each of ph's nodes last round),
                        // so this check keeps paths simple.
                        if (!stats.currentSet.ContainsKey(ph))
                        {
                            var np = new Path(ph);
                            np.Add(nl, oppo);
                            foreach (var nd in np.Nodes)
                                (nd.RuntimeData[LayoutKeys.PathFinder] as PathStats).newSet.Add(np, np);
                            found = true;
                            toCheck.Add(np);
                        }
                    }
                }

                if (found)
                {
                    // Only the extensions survive; each round's paths are one link longer than the
                    // previous round's.
                    paths = toCheck;
                    foreach (var nd in graph.Nodes)
                    {
                        var stats = nd.RuntimeData[LayoutKeys.PathFinder] as PathStats;
                        // Swapping reuses the old table as the next newSet after clearing it,
                        // instead of allocating a new one.
                        var tmp = stats.currentSet;
                        stats.currentSet = stats.newSet;
                        stats.newSet = tmp;
                        stats.newSet.Clear();
                    }
                }

                // The check runs after a round has been swapped in, so a timeout never leaves a
                // half-built round in paths.
                if (timeLimit > 0)
                {
                    if (DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - startTime > timeLimit)
                        break;
                }
            }
            while (found);

            // Scratch data is cleared so no node keeps a reference to the path tables.
            foreach (var nd in graph.Nodes)
                nd.RuntimeData[LayoutKeys.PathFinder] = null;

            // Only an empty graph reaches here with no paths; otherwise at least the single-node
            // paths remain.
            if (paths.Count == 0)
                return null;

            // Every path of the last round has the maximum link count; the first one is returned.
            return paths[0];
        }

        public static Path FindCycle(IGraph graph, INode participant)
        {
            // With from equal to to, EnumPaths returns closed paths that leave participant and
            // return without reusing a link or an inner node; the first has the fewest links.
            PathList cycles = FindPaths(graph, participant, participant, false);

            if (cycles.Count > 0)
            {
                Path cycle = cycles[0];
                // The closed path ends with participant again; that copy is dropped from Nodes and
                // the last entry of Items so the cycle lists each node once.
                cycle.Nodes.RemoveAt(cycle.Nodes.Count - 1);
                cycle.Items.RemoveAt(cycle.Items.Count - 1);
                return cycle;
            }

            return null;
        }

        public static Path FindCycle(IGraph graph)
        {
            // Nodes are tried in graph order; the first node lying on any cycle gives the result,
            // its cycle with the fewest links.
            foreach (INode node in graph.Nodes)
            {
                PathList paths = FindPaths(graph, node, node, false);
                if (paths.Count > 0)
                {
                    Path path = paths[0];
                    path.Nodes.RemoveAt(path.Nodes.Count - 1);
                    path.Items.RemoveAt(path.Items.Count - 1);
                    return path;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the closed-path search from every node and drops rotations of cycles already kept.
        /// A cycle through k nodes is found from each of them, so IsRotationOf filters the repeats;
        /// comparing against every kept cycle makes this quadratic in the number of cycles.
        /// </summary>
        static internal PathList FindAllCyclesOld(IGraph graph)
        {
            PathList cycles = new PathList();

            foreach (INode node in graph.Nodes)
            {
                // find cycles in a subtree
                PathList paths = FindPaths(graph, node, node, false);

                // remove end nodes
                foreach (Path path in paths)
                {
                    path.Nodes.RemoveAt(path.Nodes.Count - 1);
                    path.Items.RemoveAt(path.Items.Count - 1);
                }

                foreach (Path path in paths)
                {
                    // find whether this path is already present in results
                    bool alreadyFound = false;
                    foreach (Path cycle in cycles)
                    {
                        if (cycle.IsRotationOf(path))
                        {
                            alreadyFound = true;
                            break;
                        }
                    }

                    if (!alreadyFound)
                        cycles.Add(path);
                }
            }

            return cycles;
        }

        /// <summary>
        /// Lazy form of FindAllCyclesOld: a cycle is yielded as soon as it is found not to be a
        /// rotation of one already yielded.
        /// </summary>
        static internal IEnumerable<Path> EnumAllCyclesOld(IGraph graph)
        {
            PathList result = new PathList();

            foreach (INode node in graph.Nodes)
            {
                // find cycles in a subtree
                foreach (Path path in EnumPaths(graph, node, node, false))
                {
                    // remove end nodes
                    path.Nodes.RemoveAt(path.Nodes.Count - 1);
                    path.Items.RemoveAt(path.Items.Count - 1);

                    // find whether this path is already present in results
                    bool alreadyFound = false;
                    foreach (Path cycle in result)
                    {
                        if (cycle.IsRotationOf(path))
                        {
                            alreadyFound = true;
                            break;
                        }
                    }

                    if (!alreadyFound)
                    {
                        result.Add(path);
                        yield return path;
                    }
                }
            }
        }

        /// <summary>
        /// Materializes EnumAllCycles into a list.
        /// </summary>
        public static PathList FindAllCycles(IGraph graph)
        {
            PathList result = new PathList();
            foreach (var path in EnumAllCycles(graph))
                result.Add(path);

            return result;
        }

        /*
            Uses the algorithm from "Finding All the Elementary Circuits of a Directed Graph"
            by Donald B. Johnson, SIAM Journal on Computing 1975 4:1, 77-84
            (http://dx.doi.org/10.1137/0204007).
            The invocation of CYCLE(w,w), i.e. EnumCircuitsTarjan(start, vertex=start) in our
            case, is the key of the main for-loop in the original pseudocode.
        */
        public static IEnumerable<Path> EnumAllCycles(IGraph graph)
        {
            // Directed graphs use the vertex-ordered circuit search; undirected ones use the
            // cycle-space search.
            if (graph.Directed)
                return EnumAllCyclesDirected(graph);
            return EnumAllCyclesUndirected(graph);
        }

        /// <summary>
        /// Assigns each node an index in graph order, then runs the circuit search once per node as
        /// start. Because starts go in index order and the search never enters a lower-indexed
        /// node, each circuit is reported once, from its lowest-indexed vertex. As an iterator,
        /// nothing here, including the reset of the static fields, runs until enumeration begins.
        /// </summary>
        public static IEnumerable<Path> EnumAllCyclesDirected(IGraph graph)
        {
            mark = new Dictionary<INode, bool>();
            markedStack = new Stack<INode>();
            pointStack = new List<INode>();
            vertexIdx = new Dictionary<INode, int>();
            toDelete = new Dictionary<INode, Dictionary<INode, bool>>();

            int idx = 0;
            foreach (var node in graph.Nodes)
                vertexIdx[node] = idx++;

            // foreach strong component C: foreach w in C
            // The original algorithm visits strongly connected components
            // in the main loop. In our case, we omit the O(n+m) cost of
            // computing the strongly connected components, and simply
            // form single node StrongComponents plus their adjacency vertices
            // inside CYCLE.
            foreach (var node in graph.Nodes)
            {
                // CYCLE
                foreach (var cycle in EnumCircuitsTarjan(node, node))
                    yield return cycle;

                // Because of the subgraph limitation, we ought to do Unblock(w,C) here in the original code.
                while (markedStack.Count > 0)
                    mark.Remove(markedStack.Pop());
            }
        }

        /// <summary>
        /// Depth-first search from vertex back toward start over links to higher-indexed unmarked
        /// nodes. pointStack holds the current chain, mark blocks nodes on the chain or whose
        /// search found no circuit, and a link back to start closes a circuit. Marks are lifted on
        /// return only if some circuit passed through vertex; otherwise it stays blocked until the
        /// caller clears all marks for the next start.
        /// </summary>
        static IEnumerable<Path> EnumCircuitsTarjan(INode start, INode vertex)
        {
            bool cycleFound = false;
            pointStack.Add(vertex);
            mark[vertex] = true;
            markedStack.Push(vertex);

            foreach (ILink nl in vertex.OutLinks)
            {
                var next = nl.Destination;

                // if Deleted(A_visitor, v) then continue
                // A_visitor = A_visitor / {(v,w)}
                if (Deleted(vertex).ContainsKey(next))
                    continue;

                // The index comparison splits successors into three cases: below start (handled by
                // an earlier start), start itself (circuit closed), and above start (search deeper
                // unless marked).
                int cmp = VertexIdx(next).CompareTo(VertexIdx(start));
                if (cmp < 0)
                {
                    // we've already considered every elementary circuit through next,
                    // so mark it for deletion.
                    Deleted(vertex).Add(next, true);
                }
                else if (cmp == 0)
                {
                    cycleFound = true;

                    Path ph = new Path();
                    // start is the first entry of pointStack, so this copies the whole chain.
                    for (int k = pointStack.IndexOf(start); k < pointStack.Count; k++)
                        ph.Nodes.Add(pointStack[k]);

                    // Links are recovered by scanning each node's out links for one reaching the
                    // next node, wrapping from the last node back to start; with parallel links
                    // the first in OutLinks is used. For a self-loop on start the chain is one
                    // node and the link found runs from it to itself. Items alternates node and
                    // link.
                    for (int j = 0; j < ph.Nodes.Count; j++)
                    {
                        var tt = ph.Nodes[j];
                        var nn = ph.Nodes[(j + 1) % ph.Nodes.Count];
                        ILink le = null;
                        foreach (var ln in tt.OutLinks)
                            if (ln.GetOppositeNode(tt) == nn)
                            {
                                le = ln;
                                break;
                            }

                        ph.Links.Add(le);
                        ph.Items.Add(tt);
                        ph.Items.Add(le);
                    }
                    yield return ph;
                }
                else if (!mark.ContainsKey(next))
                {
                    foreach (var cycle in EnumCircuitsTarjan(start, next))
                    {
                        yield return cycle;
                        // Any circuit found deeper also passes through vertex, so vertex must be
                        // unblocked on return.
                        cycleFound = true;
                    }
                }
            }

            if (cycleFound)
            {
                // Pops and unmarks every vertex marked after vertex, then vertex itself, so other
                // branches of this start can revisit them.
                while (markedStack.Peek() != vertex)
                    mark.Remove(markedStack.Pop());
                mark.Remove(markedStack.Pop());
            }
            // vertex leaves the chain whether or not it was unmarked.
            pointStack.RemoveAt(pointStack.Count - 1);
        }

        static int VertexIdx(INode v)
        {
            return vertexIdx[v];
        }

        /// <summary>
        /// Returns the deleted-successor set for v, creating an empty one on first use so callers
        /// can test and add without null checks. The sets persist across start vertices for the
        /// whole enumeration.
        /// </summary>
        static Dictionary<INode, bool> Deleted(INode v)
        {
            Dictionary<INode, bool> vs = toDelete.ContainsKey(v) ? toDelete[v] : null;
            if (vs == null)
            {
                vs = new Dictionary<INode, bool>();
                toDelete[v] = vs;
            }
            return vs;
        }

        /// <summary>
        /// For each connected component, takes its fundamental cycles, turns each into a bitmask
        /// over graph.Links and combines masks by XOR. S keeps masks already reported, Q every
        /// combination built so far, C this round's new ones. A combination is reported only when
        /// it traces back to one simple cycle using all its links. Example: two triangles sharing
        /// link c give {a,b,c} and {c,d,e}; their XOR {a,b,d,e} is a 4-link simple cycle, so three
        /// cycles are yielded.
        /// </summary>
        public static IEnumerable<Path> EnumAllCyclesUndirected(IGraph graph)
        {
            var edgeOrder = EdgeOrder(graph);
            var cycBasis = FundamentalCyclesPaton(graph);

            // a list of node lists representing the fundamental cycles in a single connected graph
            foreach (var basis in cycBasis)
            {
                // Set of all cycles in the basis
                List<Path> sets = new List<Path>();
                // Each basis entry is a node list in cycle order; the last node connects back to
                // the first.
                foreach (var ltsL in basis)
                {
                    Path ph = new Path();
                    for (int k = 0; k < ltsL.Count; k++)
                        ph.Nodes.Add(ltsL[k]);

                    for (int j = 0; j < ph.Nodes.Count; j++)
                    {
                        var tt = ph.Nodes[j];
                        var nn = ph.Nodes[(j + 1) % ph.Nodes.Count];
                        ILink le = null;
                        // Marking each chosen link with this path stops the same link being picked
                        // twice, so a two-node cycle over parallel links uses two different links;
                        // a one-node list picks its self-loop.
                        foreach (var ln in tt.OutLinks)
                            if (ln.GetOppositeNode(tt) == nn && ln.Mark != ph)
                            {
                                le = ln;
                                break;
                            }

                        ph.Links.Add(le);
                        ph.Items.Add(tt);
                        ph.Items.Add(le);
                        le.Mark = ph;
                    }
                    sets.Add(ph);
                }
                if (sets.Count == 0)
                    break;

                // see Zaiane, O.R. (2006). 'Finding Cycles in Undirected Graphs'
                // I've slightly modified the naive algorithm described there for performance

                List<EdgeMask> baseMasks = new List<EdgeMask>();
                // Bit i of a mask is set when graph.Links[i] is in the cycle.
                foreach (var s in sets)
                    baseMasks.Add(EdgeSubsetBitmask(s.Links, edgeOrder));

                List<EdgeMask> S = new List<EdgeMask>();
                Dictionary<EdgeMask, bool> Sset = new Dictionary<EdgeMask, bool>();
                // The first basis cycle seeds both the reported set and the combination pool.
                S.Add(baseMasks[0]);
                Sset.Add(baseMasks[0], true);
                yield return CycleFromMask(baseMasks[0], graph);

                List<EdgeMask> Q = new List<EdgeMask>();
                Q.Add(baseMasks[0]);
                Dictionary<EdgeMask, bool> Qset = new Dictionary<EdgeMask, bool>();
                Qset.Add(baseMasks[0], true);

                Dictionary<EdgeMask, int> C = new Dictionary<EdgeMask, int>();
                // Round i XORs basis cycle i with every combination in Q, so after the round Q
                // holds every non-empty XOR of basis cycles 0..i, up to 2^(i+1)-1 masks.
                for (int i = 1; i < baseMasks.Count; i++)
                {
                    foreach (var p in Q)
                    {
                        // p1 is a separate clone because BitArray.And and Xor change the array
                        // they are called on; p.bits must stay as it was since its hash and bytes
                        // were computed from it.
                        var p1 = (BitArray)p.bits.Clone();
                        var pf = new EdgeMask(((BitArray)p.bits.Clone()).Xor(baseMasks[i].bits));

                        // The value records whether p and the basis cycle share a link (1) or not
                        // (2); only the keys are read below. Equal XOR results from different p
                        // collapse into one key.
                        if (!EmptySet(p1.And(baseMasks[i].bits)))
                            C[pf] = 1;
                        else
                            C[pf] = 2;
                    }

                    S.Add(baseMasks[i]);
                    Sset[baseMasks[i]] = true;
                    yield return CycleFromMask(baseMasks[i], graph);

                    Q.Add(baseMasks[i]);
                    Qset[baseMasks[i]] = true;

                    foreach (var c in C)
                    {
                        EdgeMask p = c.Key;
                        // Combinations already reported are not traced again.
                        if (!Sset.ContainsKey(p))
                        {
                            Path sh = CycleFromMask(p, graph);
                            // CycleFromMask follows one loop from the first set bit; if the mask
                            // is two disjoint cycles or not a single loop, it returns null or a
                            // cycle with fewer links than bits set, and the mask is not reported.
                            // It still joins Q so it can combine with later basis cycles.
                            if (sh != null && sh.Links.Count == p.enabled)  // if we got a simple cycle
                            {
                                S.Add(p);
                                Sset.Add(p, true);
                                yield return sh;
                            }
                        }
                        if (!Qset.ContainsKey(p))
                        {
                            Q.Add(p);
                            Qset.Add(p, true);
                        }
                    }
                    // C is rebuilt from the grown Q in the next round.
                    C.Clear();
                }
            }
        }

        // Returns the index of each link of the graph
        static Dictionary<ILink, int> EdgeOrder(IGraph graph)
        {
            // Bit positions in every EdgeMask follow this order, the index order of graph.Links;
            // CycleFromMask maps bits back through the same indices.
            var order = new Dictionary<ILink, int>();
            for (int i = 0; i < graph.Links.Count; i++)
                order[graph.Links[i]] = i;
            return order;
        }

        // represent a set of edges as an ordered bit array of the corresponding graph
        // bit is true if the edge at the matching index is part of the subset
        static EdgeMask EdgeSubsetBitmask(LinkCollection edges, Dictionary<ILink, int> order)
        {
            // One bit per graph link, all clear; a link missing from order makes the dictionary
            // lookup throw.
            BitArray mask = new BitArray(order.Count, false);

            foreach (var lQ in edges)
                mask[order[lQ]] = true;

            return new EdgeMask(mask);
        }

        /// <summary>
        /// A set of graph links as a bitmask with value equality, so it can be a dictionary key.
        /// The hash, byte copy and bit count are taken once in the constructor, so bits must not
        /// change afterwards.
        /// </summary>
        class EdgeMask
        {
            /// <summary>
            /// The number of bits set in 'bits'
            /// </summary>
            public int enabled;

            int hash;

            /// <summary>
            /// Represents the bitset in an efficient format
            /// </summary>
            public BitArray bits;

            /// <summary>
            /// Memory and comparison optimization
            /// </summary>
            public byte[] bytes;

            public EdgeMask(BitArray ba)
            {
                bits = ba;
                // Byte count is the bit count rounded up: 10 links give 10 / 8 = 1, plus 1 for the
                // remainder, so 2 bytes.
                int rem = ba.Count / 8;
                if (ba.Count % 8 != 0)
                    rem++;
                bytes = new byte[rem];

                // BitArray.CopyTo packs the bits into bytes, giving a compact copy for hashing and
                // comparing.
                ba.CopyTo(bytes, 0);

                // 17/31 multiplicative hash over the bytes, so equal bit patterns of equal length
                // hash alike.
                hash = 17;
                foreach (var b in bytes)
                    hash = hash * 31 + b.GetHashCode();
                for (int i = 0; i < bits.Count; i++)
                {
                    if (bits[i]) enabled++;
                }
            }

            /// <summary>
            /// Compares byte by byte over this mask's length; masks in one search are all built
            /// from the same link count, so lengths match.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == this)
                    return true;

                EdgeMask em = (EdgeMask)obj;
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] != em.bytes[i])
                        return false;
                }
                return true;
            }

            public override int GetHashCode()
            {
                return hash;
            }
        }

        /// <summary>
        /// Yields every non-empty subset of set in binary counting order with element 0 as the
        /// lowest bit. For {a, b} the masks run 10, 01, 11, giving [a], [b], [a, b]; the loop stops
        /// after the full set, so 2^n - 1 subsets come out. An empty input yields a single empty
        /// list.
        /// </summary>
        private static IEnumerable<IList<T>> Combinations<T>(IList<T> set)
        {
            // A bit mask the size of our input sequence, used as 
            // an array of bit flags indicating the currently 
            // enabled elements of our sequence.
            BitArray mask = new BitArray(set.Count, false);

            do
            {
                // Increment our bit mask by one. 
                Increment(mask);

                // If we're not out of bits based on the length of 
                // our bit maskk, then return the current combination.
                List<T> combination = new List<T>();

                for (int i = 0; i < mask.Count; i++)
                {
                    if (mask[i])
                        combination.Add(set[i]);
                }
                yield return combination;
            }
            while (!FullSet(mask));
        }

        /// <summary>
        /// True when every bit is set; an empty mask counts as full.
        /// </summary>
        private static bool FullSet(BitArray mask)
        {
            for (int i = 0; i < mask.Count; i++)
            {
                if (!mask[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// True when no bit is set; an empty mask counts as empty.
        /// </summary>
        private static bool EmptySet(BitArray mask)
        {
            for (int i = 0; i < mask.Count; i++)
            {
                if (mask[i])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Tests whether every link in um is also in vm. The first check compares references, so a
        /// different mask object with the same bits still counts as a subset.
        /// </summary>
        private static bool SubsetOf(EdgeMask um, EdgeMask vm)
        {
            BitArray u = um.bits;
            BitArray v = vm.bits;
            if (um == vm) return false;// An edge set is a subset of itselv, but what follws wil
            // return false if they are exaclty the same
            for (int i = 0; i < u.Count; i++)
            {
                if (u[i] && !v[i])
                    return false;
            }
            return true;
        }

        // Primary Method to find the Fundamental Circuits (simple cycles) for an Undirected Graph
        // based on Algorithm 1 from Paton(1969) 'An Algorithm for Finding a Fundamental Set of Cycles of a Graph'
        private static List<List<List<INode>>> FundamentalCyclesPaton(IGraph graph)
        {
            // Result: one list per connected component that has a cycle, each a list of
            // fundamental cycles given as node lists in cycle order.
            var cycles = new List<List<List<INode>>>();
            var C = new List<List<INode>>();

            // For each node in the current component's tree, the neighbors whose connecting link
            // is already accounted for: its tree parent, and nodes whose link to it closed a
            // cycle. Presence of a key means the node is in the tree.
            var Tset = new Dictionary<INode, Dictionary<INode, bool>>();
            // Tree parent of each node reached; the root is its own parent. It is never cleared,
            // so it also tells which nodes belong to an earlier component.
            var pred = new Dictionary<INode, INode>();
            // Nodes are expanded in stack order, so the tree is built depth first.
            var Q = new Stack<INode>();

            foreach (var v0 in graph.Nodes)
            {
                if (!pred.ContainsKey(v0))
                {
                    // Tree membership is tracked per component.
                    Tset.Clear();
                    Tset[v0] = new Dictionary<INode, bool>();

                    pred[v0] = v0;
                    Q.Push(v0);

                    while (Q.Count > 0)
                    {
                        INode v = Q.Pop();
                        var Tv = Tset[v];

                        foreach (var vlink in v.OutLinks)
                        {
                            INode w = vlink.GetOppositeNode(v); // a link to the node itself forms a simple cycle
                            // w is not yet in the tree, so the link becomes a tree link with v as
                            // w's parent.
                            if (!Tset.ContainsKey(w))
                            {
                                pred[w] = v;
                                var Tw = new Dictionary<INode, bool>();
                                Tw[v] = true;
                                Tset[w] = Tw;
                                Q.Push(w);
                            }
                            else if (w == v)
                            {
                                // A self-loop is a one-node cycle.
                                List<INode> cs = new List<INode>();
                                cs.Add(v);
                                C.Add(cs);
                            }
                            else if (!Tv.ContainsKey(w))
                            {
                                // v to w is a non-tree link not yet seen from w's side; the cycle
                                // runs w, v, then up v's parents until it reaches a node recorded
                                // in w's set, which closes the cycle back to w.
                                var Tw = Tset[w];
                                List<INode> cs = new List<INode>();
                                cs.Add(w);
                                cs.Add(v);

                                // If w already records v, as with a second parallel link between
                                // them, the walk starts and ends at v, giving the two-node cycle
                                // [w, v].
                                INode p = Tw.ContainsKey(v) ? v : pred[v];
                                while (!Tw.ContainsKey(p))
                                {
                                    cs.Add(p);
                                    p = pred[p];
                                }
                                if (p != v) cs.Add(p); // during recursion we may come back to the root node, but w cycle w-...-v does not contain it

                                C.Add(cs);
                                // Recording v at w stops the same link producing the cycle again
                                // when it is seen from w's end.
                                Tw[v] = true;
                            }
                        }
                    }
                    if (C.Count > 0)    // skip isolated nodes, a.k.a. single-node CCs
                    {
                        cycles.Add(C);
                        // A fresh list is started only after C is handed over; otherwise it is
                        // reused for the next component.
                        C = new List<List<INode>>();
                    }
                }
            }
            return cycles;
        }

        /**
         * Returns the endpoints of link 'e' other than 'v'
         */
        static INode NextV(INode v, ILink e)
        {
            return e.GetOppositeNode(v);
        }

        /**
         * Returns the other link that is incident to vertex 'v' and 
         * wasn't 'prev'
         */
        static ILink NextE(INode v, ILink prev, Dictionary<INode, List<ILink>> vEdges)
        {
            // vEdges lists the mask's links at v; on a simple cycle there are two, and for a
            // self-loop the same link appears twice, so it is returned again.
            List<ILink> vs = vEdges[v];

            if (vs[0] == prev)
                return vs[1];
            else
                return vs[0];
        }

        static void MapEtoV(Dictionary<INode, List<ILink>> map, INode v, ILink e)
        {
            // Appends e to v's list, creating the list on first use; a self-loop is appended twice
            // for the same node.
            if (!map.ContainsKey(v))
                map[v] = new List<ILink>();
            map[v].Add(e);
        }

        // a naive O(E^2) complexity algorithm
        static Path CycleFromMask(EdgeMask edgeMask, IGraph graph)
        {
            // Builds the path by walking link to link: from the first link's origin, each step
            // records the node and link, moves to the link's other end and takes the other mask
            // link there, until it is back at the start node. Bit j maps to graph.Links[j],
            // matching EdgeOrder. The result may cover fewer links than the mask; callers compare
            // counts.
            var edges = edgeMask.bits;

            Path currentCycle = new Path();

            List<ILink> links = new List<ILink>();
            for (int j = 0; j < edges.Count; j++)
            {
                if (edges[j])
                    links.Add(graph.Links[j]);
            }

            // There are no cycles
            if (links.Count == 0)
                return null;

            // First assemble a line in which each vertex spans exactly two lines,
            // which will be the edges of interest
            var vEdges = new Dictionary<INode, List<ILink>>();
            foreach (var l in links)
            {
                MapEtoV(vEdges, l.Origin, l);
                MapEtoV(vEdges, l.Destination, l);
                // UseCounter is reset for the mask's links only, so counts from earlier calls do
                // not carry over.
                l.UseCounter = 0;
            }

            ILink first = links[0];

            INode u = first.Origin;
            INode v = u;
            // The edge that precedes v in the line when tracing the circle starting at u
            ILink e = first;

            // A self-loop L at node A gives vEdges[A] = [L, L]; one step adds A and L, NextV
            // returns A, and the loop ends with a one-node cycle.
            do
            {
                // Singleton edie like A - B - A with a single links formation would be
                // incorrectly detected as a cycle. So check if the link has been already
                // visited, if so, the vertices aren't from a cyle
                if (e.UseCounter > 0)
                    return null;

                currentCycle.Nodes.Add(v);
                currentCycle.Links.Add(e);

                currentCycle.Items.Add(v);
                currentCycle.Items.Add(e);
                e.UseCounter++; // we've visited this link now
                v = NextV(v, e);
                e = NextE(v, e, vEdges);
            }
            while (v != u);

            return currentCycle;
        }

        /// <summary>
        /// Collects EnumPaths into a list; maxPaths 0 means no limit.
        /// </summary>
        static PathList FindPaths(IGraph graph, INode from, INode to, bool shortestOnly, int maxPaths = 0)
        {
            PathList cycles = new PathList();

            foreach (var path in EnumPaths(graph, from, to, shortestOnly, maxPaths))
                cycles.Add(path);

            return cycles;
        }

        /// <summary>
        /// Breadth-first search over partial paths: each outer pass takes exactly the paths queued
        /// at its start, so paths grow one link per level and results come out shortest first. A
        /// link already in a path is never reused, and a node already in it is entered only if it
        /// is the target, which lets from == to return closed paths. Paths reaching the target are
        /// yielded, not extended. With shortestOnly the search stops once a level with a hit is
        /// finished, so every shortest path is yielded.
        /// </summary>
        internal static IEnumerable<Path> EnumPaths(IGraph graph, INode from, INode to, bool shortestOnly, int maxPaths = 0)
        {
            int pathsFound = 0;

            // checking if 'from' and 'to' are the same node
            if (from == to && shortestOnly)
            {
                // With shortestOnly a zero-link path holding just the node answers from == to;
                // without it, the search below looks for closed paths instead.
                Path path = new Path();
                path.Add(from);
                yield return path;
                yield break;
            }

            Queue<Path> tempCol = new Queue<Path>();
            Path tempPath;
            tempCol.Enqueue((tempPath = new Path()));
            tempPath.Add(from);
            bool found = false;

            while (true)
            {
                // depth freezes the level size so paths queued during this pass wait for the next.
                int depth = tempCol.Count;
                if (depth == 0 || found && shortestOnly)
                    break;

                for (int j = 0; j < depth; j++)
                {
                    tempPath = tempCol.Dequeue();
                    INode lastNode = tempPath.Nodes[tempPath.Nodes.Count - 1];
                    LinkCollection outgoingLinks = lastNode.OutLinks;

                    foreach (ILink link in outgoingLinks)
                    {
                        // In directed graphs only the destination is followed.
                        INode oppositeNode = graph.Directed ? link.Destination : link.GetOppositeNode(lastNode);
                        // Skipping used links keeps an undirected path from going straight back
                        // over the link it arrived by, and keeps closed paths from reusing links.
                        if (tempPath.ContainsLink(link))
                            continue;
                        if (oppositeNode.Equals(to))
                        {
                            pathsFound++;

                            Path temppath = new Path(tempPath);
                            temppath.Add(link, oppositeNode);
                            // A fresh copy is yielded so the partial path being expanded stays
                            // unchanged.
                            yield return temppath;

                            if (maxPaths != 0 && pathsFound >= maxPaths)
                                yield break;

                            found = true;
                            continue;
                        }
                        // Nodes already on the path are not revisited, so queued paths stay simple
                        // and the search ends.
                        if (!tempPath.ContainsNode(oppositeNode))
                        {
                            Path temppath = new Path(tempPath);
                            temppath.Add(link, oppositeNode);
                            tempCol.Enqueue(temppath);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds one to mask as a binary number with bit 0 lowest: leading set bits are cleared
        /// until the first clear bit is set. An all-set mask wraps to all clear.
        /// </summary>
        static void Increment(BitArray mask)
        {
            for (int i = 0; i < mask.Count; i++)
            {
                if (!mask[i])
                {
                    mask[i] = true;
                    break;
                }
                else
                {
                    mask[i] = false;
                    continue;
                }
            }
        }
    }
}
