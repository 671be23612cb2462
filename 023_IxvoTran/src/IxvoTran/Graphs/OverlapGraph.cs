namespace IxvoTran.Graphs
{
    using System;
    using System.Collections.Generic;

    // Class that represents an overlap graph - an undirected graph
    // where each vertex is associated with some interval, and two vertices
    // are connected with an edge if the corresponding intervals overlap.
    public class OverlapGraph : Graph
    {
        internal IList<Interval> Intervals;
        private Dictionary<Interval, Vertex> vertexByInterval;
        internal Dictionary<Vertex, Interval> IntervalByVertex;
        private Dictionary<int, int> levelByIndex;
        private List<List<Vertex>> verticesByLevel;

        // Creates a new overlap graph with associated intervals.
        public OverlapGraph(IList<Interval> intervals)
        {
            vertexByInterval = new Dictionary<Interval, Vertex>();
            IntervalByVertex = new Dictionary<Vertex, Interval>();

            foreach (Interval i in intervals)
            {
                Vertex v = new Vertex();
                vertices.Add(v);
                vertexByInterval[i] = v;
                IntervalByVertex[v] = i;
            }

            // Each unordered pair is tested once, and vertices[i] is paired with intervals[i].
            for (int i = 0; i < intervals.Count - 1; i++)
                for (int j = i + 1; j < intervals.Count; j++)
                {
                    Interval a = intervals[i];
                    Interval b = intervals[j];
                    if (a.Overlaps(b))
                        AddEdge(vertices[i], vertices[j]);
                }

            SetItemIndices();
            // The list is copied, so a later change to the caller's list cannot shift the
            // positions that the index lookups below depend on.
            Intervals = new List<Interval>(intervals);
        }

        // Returns the maximum independent set of the graph.
        //
        // An independent set is a set of vertices whose associated intervals
        // don't overlap. Each interval is weighted by the number of intervals
        // it stands for, including those nested inside it.
        public Set<Vertex> MaxIndependentSet()
        {
            if (vertices.Count == 0)
                return new Set<Vertex>();

            // Indices are refreshed because v.index is used as a position in Intervals and
            // vertices.
            SetItemIndices();

            // Create a containment graph with an edge from each interval
            // to every other interval that it contains.
            Graph cg = new Graph();

            foreach (Interval intv in this.Intervals)
                cg.AddVertex();

            // For every pair of vertices in the overlap graph check
            // if their intervals are connected in a containment relationship
            for (int i = 0; i < this.Intervals.Count; i++)
                for (int j = 0; j < this.Intervals.Count; j++)
                {
                    Interval a = this.Intervals[i];
                    Interval b = this.Intervals[j];

                    if (!ReferenceEquals(a, b) && a.Contains(b) && (!b.Contains(a) || i < j))
                        cg.AddEdge(cg.Vertices[i], cg.Vertices[j]);
                }

            // Create a base vertex for the containment graph
            Vertex baseVertex = new Vertex();

            // Connect base with all vertices in the containment graph
            foreach (Vertex v in cg.Vertices)
                cg.AddEdge(baseVertex, v);

            // Add the vertex to the list of vertices
            cg.Vertices.Add(baseVertex);
            // The base vertex is indexed after every interval, so its index equals
            // Intervals.Count. SetLevel leaves it out of the level lists for that reason.
            cg.SetItemIndices();

            // Calculate for each vertex its level - the length of the longest
            // containment path from it to an interval that contains no other,
            // and for each level, the vertices that belong to that level
            this.levelByIndex = new Dictionary<int, int>();
            this.verticesByLevel = new List<List<Vertex>>();

            // Calculate and fill the lists
            this.ComputeLevel(baseVertex);

            // Assign weights to all intervals that belong to the first level
            // The weight of an interval is 1
            Dictionary<Vertex, int> weights = new Dictionary<Vertex, int>();
            // Level 0 intervals contain no other, so each counts only itself and takes nothing.
            foreach (Vertex vRoot in this.verticesByLevel[0])
                weights[vRoot] = 1;

            // Keep a set with the intervals taken into account at each step
            // Initially, the set is empty
            Dictionary<Vertex, Set<Vertex>> taken = new Dictionary<Vertex, Set<Vertex>>();
            foreach (Vertex vRoot in this.verticesByLevel[0])
                taken[vRoot] = new Set<Vertex>();

            // Iterate through the list of the vertices that belong to each level of the containment graph
            // Leave out the first level
            for (int index = 1; index < this.verticesByLevel.Count; index++)
                foreach (Vertex v in this.verticesByLevel[index])
                {
                    // Save the intervals contained in the current vertex's interval
                    // We will use this intervals to construct the interval graph
                    List<Interval> intervalsV = new List<Interval>();
                    // Iterate through all vertices that are connected with the current vertex v
                    // via out edges
                    foreach (Edge e in cg.Vertices[v.index].OutEdges)
                        intervalsV.Add(this.Intervals[e.Destination.index]);

                    // Create an interval graph that uses the intervals of the current vertex
                    IntervalGraph subGraph = new IntervalGraph(intervalsV);
                    subGraph.SetItemIndices();

                    // Set the weight of each of the descendant intervals
                    foreach (Interval i in intervalsV)
                        subGraph.ov[i].Weight = weights[this.vertexByInterval[i]];

                    // Get the maximum independent set of the sub-graph
                    List<Vertex> max = subGraph.MaxWeightedIndependentSet();

                    // Initialize the set of taken intervals with one empty set
                    Set<Vertex> setVTaken = new Set<Vertex>();

                    foreach (Vertex vDec in max)
                    {
                        Interval dec = subGraph.ou[vDec.index];
                        Vertex decVertex = this.vertexByInterval[dec];

                        setVTaken.Add(decVertex);
                        // This pulls in everything chosen beneath the descendant, so taken[v]
                        // holds every interval counted under v except v itself.
                        setVTaken.Add(taken[decVertex]);
                    }

                    // Set the new values for the weights and taken for the intervals
                    // of the current vertex v
                    taken[v] = setVTaken;
                    // The +1 counts v itself. For example, v containing two disjoint intervals
                    // that contain nothing gets taken 2 and weight 3.
                    weights[v] = setVTaken.Count + 1;
                }

            // Finally, create a sub-graph that uses all intervals of the overlap graph
            IntervalGraph g = new IntervalGraph(Intervals);
            g.SetItemIndices();

            // Assign the weights
            foreach (Interval i in Intervals)
                g.ov[i].Weight = weights[this.vertexByInterval[i]];

            // Get the maximum independent set
            List<Vertex> maxVertices = g.MaxWeightedIndependentSet();

            // Convert it to its matching vertices in the original overlap graph
            Set<Vertex> setMax = new Set<Vertex>();
            foreach (Vertex vMax in maxVertices)
            {
                // This relies on g's vertex indices matching positions in Intervals, and so in
                // vertices.
                Vertex vertexMax = this.vertices[vMax.index];

                setMax.Add(vertexMax);
                // The whole nested selection behind each chosen interval is added as well.
                setMax.Add(taken[vertexMax]);
            }

            // Return the result
            return setMax;
        }

        /// <summary>
        /// Memoized by cg index. The level is the longest containment path down to an interval that
        /// contains no other. A single call from the base vertex reaches and levels every interval.
        /// </summary>
        private int ComputeLevel(Vertex v)
        {
            if (this.levelByIndex.ContainsKey(v.index))
                return this.levelByIndex[v.index];

            if (v.OutEdges.Count == 0)
            {
                this.SetLevel(v, 0);
                return 0;
            }

            // OutEdges is non-empty here, so -1 is always replaced.
            int max = -1;
            foreach (Edge e in v.OutEdges)
            {
                Vertex to = e.Destination;

                max = Math.Max(max, this.ComputeLevel(to));
            }

            this.SetLevel(v, max + 1);
            return max + 1;
        }

        private void SetLevel(Vertex v, int level)
        {
            this.levelByIndex[v.index] = level;

            // One new list is enough, since a vertex at level L is set only after a child at level
            // L-1, so L lists already exist.
            if (this.verticesByLevel.Count <= level)
                this.verticesByLevel.Add(new List<Vertex>());

            // Only vertices of the original overlap graph are listed by level
            if (v.index < this.vertices.Count)
                this.verticesByLevel[level].Add(this.vertices[v.index]);
        }
    }
}
