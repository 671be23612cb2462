using IxvoTran.Graphs;
using System;
using System.Collections.Generic;

namespace A
{
    class DependencyWalker
    {
        Graph graph;
        /// <summary>
        /// When true the walk moves to the origins of each vertex's incoming edges; otherwise to
        /// the destinations of its outgoing edges.
        /// </summary>
        bool followInEdges;
        Action<Vertex> visitAction, cycleAction;
        HashSet<Vertex> visited;
        /// <summary>
        /// Vertices on the current recursion path, newest on top; meeting one of them again closes
        /// a cycle.
        /// </summary>
        Stack<Vertex> path;
        bool hasCycles;
        public DependencyWalker(Graph graph)
            : this(graph, true)
        {
        }
        public DependencyWalker(Graph graph, bool followInEdges)
        {
            this.graph = graph;
            this.followInEdges = followInEdges;
        }
        public void Traverse(Vertex start, Action<Vertex> visitAction)
        {
            Traverse(start, null, visitAction, null);
        }
        /// <summary>
        /// A caller-supplied visited set lets several walks share it and skip vertices seen before;
        /// null starts a fresh set.
        /// </summary>
        public void Traverse(Vertex start, HashSet<Vertex> visited, Action<Vertex> visitAction, Action<Vertex> cycleAction)
        {
            this.visitAction = visitAction;
            this.cycleAction = cycleAction;
            this.visited = (visited) ?? new HashSet<Vertex>();
            path = new Stack<Vertex>();
            hasCycles = false;
            Traverse(start);
        }
        void Traverse(Vertex vertex)
        {
            // Checked before visited because every vertex on the path is already in visited and
            // would otherwise be skipped silently.
            if (path.Contains(vertex))
            {
                if (null != cycleAction)
                {
                    bool reachedStart = false;
                    // Enumeration runs from the top down, so for path A,B,C and a return to B this
                    // reports C, then B, and stops.
                    foreach (Vertex pathVertex in path)
                    {
                        if (!reachedStart)
                            cycleAction(pathVertex);
                        if (pathVertex == vertex)
                            reachedStart = true;
                    }
                }
                hasCycles = true;
                return;
            }
            if (visited.Contains(vertex))
                return;
            if (null != visitAction)
                visitAction(vertex);
            visited.Add(vertex);
            // A true result is also counted as a cycle, reporting just this vertex.
            if (RAZ.O(vertex))
            {
                if (null != cycleAction)
                    cycleAction(vertex);
                hasCycles = true;
            }
            path.Push(vertex);
            if (followInEdges)
            {
                foreach (Edge edge in vertex.InEdges)
                    Traverse(edge.Origin);
            }
            else
            {
                foreach (Edge edge in vertex.OutEdges)
                    Traverse(edge.Destination);
            }
            path.Pop();
        }


        public bool HasCycles
        {
            get
            {
                return hasCycles;
            }
        }
        /// <summary>
        /// Null until the first Traverse call.
        /// </summary>
        public HashSet<Vertex> Visited
        {
            get
            {
                return visited;
            }
        }
    }
}
