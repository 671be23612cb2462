using System;
using System.Collections.Generic;
using System.Collections;

namespace IxvoTran.Graphs
{
    /// <summary>
    /// Represents a graph, where each vertex corresponds to an interval in one-dimensional space
    /// and the edges correspond to overlaps between the intervals.
    /// </summary>
    public class OverlapGraph : Graph
    {
        internal IList<Interval> Intervals; // original intervals
        Dictionary<Interval, Vertex> intervalMap; // maps intervals to vertexes
        internal Dictionary<Vertex, Interval> VertexToInterval; // maps vertexes to intervals

        private Dictionary<int, int> depth;
        private List<List<Vertex>> intervalsByDepth;

        /// <summary>
        /// Constructs an OverlapGraph object using the specified collection of intervals.
        /// </summary>
        public OverlapGraph(IList<Interval> intervals)
            : base()
        {
            intervalMap = new Dictionary<Interval, Vertex>();
            VertexToInterval = new Dictionary<Vertex, Interval>();

            // Vertices are appended in input order, so vertices[k] matches intervals[k]; the edge
            // loop below and MaxIndependentSet rely on that positional match.
            foreach (Interval i in intervals)
            {
                Vertex v = new Vertex();
                vertices.Add(v);
                // A duplicate interval key overwrites the earlier map entry, so only the last
                // vertex for it is reachable through intervalMap.
                intervalMap[i] = v;
                VertexToInterval[v] = i;
            }

            // Each unordered pair is tested once (j > k), giving one edge per overlap; n intervals
            // take n(n-1)/2 tests, e.g. 4 intervals make 6.
            for (int k = 0; k < intervals.Count - 1; k++)
                for (int j = k + 1; j < intervals.Count; j++)
                {
                    // Add corresponding edges.
                    Interval a = intervals[k];
                    Interval b = intervals[j];

                    if (a.Overlaps(b))
                    {
                        Edge e = AddEdge(vertices[k], vertices[j]);
                    }
                }

            SetItemIndices();
            // The list is copied, so later changes to the caller's list do not shift the index
            // match with vertices.
            Intervals = new List<Interval>(intervals);
        }

        /// <summary>
        /// Computes an independent set of the intervals, taking into account the intervals
        /// nested in one another.
        /// </summary>
        public Set<Vertex> MaxIndependentSet()
        {
            // With no intervals, intervalsByDepth[0] below would not exist, so the empty case
            // returns early.
            if (vertices.Count == 0)
                return new Set<Vertex>();

            SetItemIndices();
            Graph root = new Graph();

            foreach (Interval i in Intervals)
            {
                Vertex v = root.AddVertex();

            }

            // Both orders are tested because containment is directional; an edge k to j means
            // interval k contains interval j.
            for (int k = 0; k < Intervals.Count; k++)
                for (int j = 0; j < Intervals.Count; j++)
                {
                    // Add corresponding edges.
                    Interval a = Intervals[k];
                    Interval b = Intervals[j];

                    if (a == b)
                        continue;

                    if (a.Contains(b) && (!b.Contains(a) || k < j))
                    {
                        Edge e = root.AddEdge(root.Vertices[k], root.Vertices[j]);
                    }
                }

            // The extra root links to every interval so one CalcDepth call reaches all of them; it
            // is added to the vertex list after the loop so it never links to itself.
            Vertex rootNode = new Vertex();
            foreach (Vertex v in root.Vertices)
            {
                Edge e = root.AddEdge(rootNode, v);
            }

            root.Vertices.Add(rootNode);
            root.SetItemIndices();
            
            depth = new Dictionary<int, int>();
            intervalsByDepth = new List<List<Vertex>>();
            // Depth is the longest containment chain below a vertex: intervals containing nothing
            // get 0, and one containing only depth-0 intervals gets 1.
            CalcDepth(rootNode);

            // We compute the maximum independent intervals set for each subgraph
            // The weight of each interval in the subgraph is determined by the number
            // of intervals in the set inside the subgraph

            Dictionary<Vertex, int> weights = new Dictionary<Vertex, int>();
            foreach (Vertex v in intervalsByDepth[0])
            {
                weights[v] = 1; // set weight to one for intervals of depth = 0 (no child intervals)
            }

            Dictionary<Vertex, Set<Vertex>> trees = new Dictionary<Vertex, Set<Vertex>>();
            foreach (Vertex v in intervalsByDepth[0])
            {
                trees[v] = new Set<Vertex>();
            }

            // Compute the MIIS
            // Go level by level and add all the subgraphs intervals to trees
            // Iterate the intervals in these subgraphs, we need the MWIIS and ONLY that info
            for (int i = 1; i < intervalsByDepth.Count; i++)
            {
                // Every interval contained in root1 is at a lower depth, so its weight and tree
                // are already filled in by earlier levels.
                foreach (Vertex root1 in intervalsByDepth[i])
                {
                    // Get one level up subgraph intervals
                    List<Interval> subgraph = new List<Interval>();
                    // Out-edges reach every contained interval, not only the directly nested ones;
                    // the weighted set over this subgraph counts each chosen one with its own
                    // tree.
                    foreach (Edge e in root.Vertices[root1.index].OutEdges)
                        subgraph.Add(Intervals[e.Destination.index]);


                    // The subgraph may be empty; then the chosen set is empty and the tree holds
                    // nothing.
                    IntervalGraph g = new IntervalGraph(subgraph);
                    g.SetItemIndices();
                    foreach (Interval j1 in subgraph)
                        g.VertexByInterval[j1].Weight = weights[intervalMap[j1]];

                    List<Vertex> miisVertices = g.MaxWeightedIndependentSet();


                    Set<Vertex> tree = new Set<Vertex>();
                    foreach (Vertex v in miisVertices)
                    {
                        // g's vertex indices follow its IntervalList, which is used to map back to
                        // this graph's vertex for the same interval.
                        Interval j = g.IntervalList[v.index];
                        Vertex sgv = intervalMap[j];
                        tree.Add(sgv);
                        tree.Add(trees[sgv]);
                    }

                    trees[root1] = tree;
                    // Weight counts root1 itself plus its chosen nested intervals; e.g. two
                    // disjoint leaves inside give a weight of 3.
                    weights[root1] = tree.Count + 1;
                }
            }

            // Still have to compute the MIIS for the root(whole tree)!
            IntervalGraph rootGraph = new IntervalGraph(Intervals);
            rootGraph.SetItemIndices();
            foreach (Interval i in Intervals)
                rootGraph.VertexByInterval[i].Weight = weights[intervalMap[i]];

            List<Vertex> rootVertices = rootGraph.MaxWeightedIndependentSet();

            Set<Vertex> combTree = new Set<Vertex>();
            foreach (Vertex v in rootVertices)
            {
                // rootGraph is built from Intervals in the same order as vertices, so the index
                // maps straight back.
                Vertex sgv = vertices[v.index];
                combTree.Add(sgv);
                combTree.Add(trees[sgv]);
            }

            return combTree;
        }

        // Compute the largest node depth in the tree
        private int CalcDepth(Vertex rootNode)
        {
            // Depth is memoized by index; the extra root's index lies past the interval vertices,
            // so it does not collide with them.
            if (this.depth.ContainsKey(rootNode.index))
                return this.depth[rootNode.index];
            if (rootNode.OutEdges.Count == 0)
            {
                SetDepth(rootNode, 0);
                return 0;
            }
            int newDepth = -1;
            foreach (Edge e in rootNode.OutEdges)
            {
                Vertex u = e.Destination;
                newDepth = Math.Max(newDepth, CalcDepth(u));
            }

            SetDepth(rootNode, newDepth + 1);
            return newDepth + 1;
        }

        private void SetDepth(Vertex rootNode, int depth)
        {
            this.depth[rootNode.index] = depth;
            if (intervalsByDepth.Count <= depth)
                intervalsByDepth.Add(new List<Vertex>());
            // The extra root's index is at least vertices.Count, so it gets a depth but is kept
            // out of intervalsByDepth.
            if (rootNode.index < vertices.Count)
                intervalsByDepth[depth].Add(vertices[rootNode.index]);
        }
    }
}
