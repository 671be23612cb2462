/*
 * Performs a depth-first walk from a start vertex, following edges backwards to their origins by
 * default or forwards to their destinations. It calls a visit callback once per reached vertex and
 * a cycle callback for vertices found on cycles. A visited set ends the walk at vertices seen
 * before, and a path stack holds the chain currently being descended so that cycles can be
 * detected.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class GraphTraversal
    {
        private Graph graph;
        private bool followInEdges;
        private Action<Vertex> visitAction;
        private Action<Vertex> cycleAction;
        private HashSet<Vertex> visited;
        private Stack<Vertex> path;
        private bool hasCycles;

        public GraphTraversal(Graph graph) : this(graph, true) { }
        public GraphTraversal(Graph graph, bool followInEdges)
        {
            this.graph = graph;
            this.followInEdges = followInEdges;
        }

        public void Traverse(Vertex start, Action<Vertex> visitAction)
        {
            Traverse(start, null, visitAction, null);
        }

        /// <summary>
        /// If the caller passes a visited set, it is updated in place, so vertices it already holds
        /// are skipped; null starts an empty set. Each call resets the callbacks, path and cycle
        /// flag.
        /// </summary>
        public void Traverse(Vertex start, HashSet<Vertex> visited, Action<Vertex> visitAction, Action<Vertex> cycleAction)
        {
            this.visitAction = visitAction;
            this.cycleAction = cycleAction;
            this.visited = visited ?? new HashSet<Vertex>();
            path = new Stack<Vertex>();
            hasCycles = false;
            Visit(start);
        }

        private void Visit(Vertex vertex)
        {
            // This check must come before the visited check, because every vertex on the path has
            // already been added to visited.
            if (path.Contains(vertex))
            {
                // report every vertex on the current path that belongs to the cycle
                if (cycleAction != null)
                {
                    bool cycleStartReached = false;
                    // A stack enumerates newest first, so this reports from the deepest vertex
                    // back to the repeated one, inclusive. For example, with A, B, C pushed,
                    // revisiting B reports C and then B.
                    foreach (Vertex pathVertex in path)
                    {
                        if (!cycleStartReached)
                            cycleAction(pathVertex);
                        if (pathVertex == vertex)
                            cycleStartReached = true;
                    }
                }
                hasCycles = true;
                return;
            }

            if (visited.Contains(vertex))
                return;

            // The vertex is visited and marked before its neighbours, so a vertex reached along
            // two routes is visited once.
            if (visitAction != null)
                visitAction(vertex);
            visited.Add(vertex);

            if (BLY.K(vertex))
            {
                if (cycleAction != null)
                    cycleAction(vertex);
                hasCycles = true;
            }

            // The vertex stays on the path only while its neighbours are explored.
            path.Push(vertex);
            if (followInEdges)
            {
                foreach (Edge edge in vertex.InEdges)
                    Visit(edge.Origin);
            }
            else
            {
                foreach (Edge edge in vertex.OutEdges)
                    Visit(edge.Destination);
            }
            path.Pop();
        }

        public bool HasCycles
        {
            get { return hasCycles; }
        }

        /// <summary>
        /// This returns the caller's own set when one was passed to Traverse.
        /// </summary>
        public HashSet<Vertex> Visited
        {
            get { return visited; }
        }
    }
}
