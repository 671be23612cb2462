using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace A
{
    internal class DependencyTraversal
    {
        /// <summary>
        /// Initializes a traversal that follows the incoming edges of each vertex.
        /// </summary>
        /// <param name="graph">Traversed graph</param>
        public DependencyTraversal(Graph graph) :
            this(graph, true)
        { }

        /// <summary>
        /// Initializes a traversal of the specified graph.
        /// </summary>
        /// <param name="graph">Traversed graph</param>
        /// <param name="followInEdges">Specifies whether to follow edges to inputs or to outputs of the node.</param>
        public DependencyTraversal(Graph graph, bool followInEdges)
        {
            this.graph = graph;
            this.followInEdges = followInEdges;
        }

        /// <summary>
        /// Performs traversal by DFS without a loop callback.
        /// </summary>
        /// <param name="startVertex">Root vertex</param>
        /// <param name="vertexOpen">Callback for vertex visitation</param>
        public void Traverse(Vertex startVertex, Action<Vertex> vertexOpen)
        {
            Traverse(startVertex, null, vertexOpen, null);
        }

        /// <summary>
        /// Performs traversal by DFS.
        /// </summary>
        /// <param name="startVertex">Root vertex</param>
        /// <param name="visited">Already visited vertices, or null</param>
        /// <param name="vertexOpen">Callback for vertex visitation</param>
        /// <param name="loopBack">Callback for vertices found on a loop</param>
        public void Traverse(Vertex startVertex, HashSet<Vertex> visited, Action<Vertex> vertexOpen, Action<Vertex> loopBack)
        {
            this.vertexOpen = vertexOpen;
            this.loopBack = loopBack;
            // A caller-supplied set is filled in place. Vertices already in it are skipped, so
            // repeated calls can share one set and each vertex is explored only once.
            this.visited = visited ?? new HashSet<Vertex>();
            // The path is reset on every call, so loops are detected only within a single
            // traversal.
            path = new Stack<Vertex>();
            hasCycles = false;
            Visit(startVertex);
        }

        private void Visit(Vertex vertex)
        {
            // This check must run before the visited check, because every vertex on the path is
            // also visited and would otherwise return without reporting the loop.
            if (path.Contains(vertex))
            {
                // It's marked as grey - we back-face.
                if (loopBack != null)
                {
                    bool bInLoop = false;
                    // Stack enumeration runs from the most recent push downward. It reports each
                    // vertex back to and including the repeated one, then stops. For path A,B,C
                    // with C linking back to B, it reports C and B.
                    foreach (Vertex processed in path)
                    {
                        if (!bInLoop)
                            loopBack(processed);
                        if (processed == vertex)
                            bInLoop = true;
                    }
                }
                hasCycles = true;
                return;
            }
            else if (visited.Contains(vertex))
            {
                return;
            }

            if (vertexOpen != null)
                vertexOpen(vertex);
            visited.Add(vertex); // exploring the node

            // A marked vertex is reported as a loop and sets HasCycles even when no back edge is
            // found.
            if (vertex.IsMarked())
            {
                if (loopBack != null)
                    loopBack(vertex);
                hasCycles = true;
            }

            path.Push(vertex);

            if (followInEdges)
            {
                foreach (Edge e in vertex.InEdges)
                    Visit(e.Origin);
            }
            else
            {
                foreach (Edge e in vertex.OutEdges)
                    Visit(e.Destination);
            }

            // Popping on exit keeps the path equal to the current chain of ancestors.
            path.Pop();
        }

        /// <summary>
        /// Gets whether loops were detected, during traversal, based on back edges.
        /// </summary>
        public bool HasCycles { get { return hasCycles; } }

        /// <summary>
        /// Gets the list of visited vertices.
        /// </summary>
        public HashSet<Vertex> Visited { get { return visited; } }

        private Graph graph;

        private bool followInEdges;

        private Action<Vertex> vertexOpen;

        private Action<Vertex> loopBack;

        private HashSet<Vertex> visited;

        private Stack<Vertex> path;

        private bool hasCycles;
    }
}
