/*
 * Depth-first walk from a start vertex that follows either incoming or outgoing edges, calls a
 * visit callback once per newly reached vertex and reports cycles through a second callback.
 * Traverse resets the per-walk state, then the recursive Visit keeps the current chain of vertices
 * on a stack. A visited set passed in by the caller is shared across walks, and HasCycles and
 * Visited are read after a walk.
 */
using IxvoTran.Graphs;
using System.Collections.Generic;
namespace A {
    internal class CycleTrackingTraversal {
        /// <summary>
        /// Defaults to walking incoming edges.
        /// </summary>
        public CycleTrackingTraversal(Graph graph) : this(graph, true) { }
        public CycleTrackingTraversal(Graph graph, bool followIncoming) {
            this.graph = graph;
            this.followIncoming = followIncoming;
        }
        public void Traverse(Vertex start, System.Action<Vertex> visitAction) {
            Traverse(start, null, visitAction, null);
        }
        public void Traverse(Vertex start, HashSet<Vertex> visited, System.Action<Vertex> visitAction, System.Action<Vertex> cycleAction) {
            this.visitAction = visitAction;
            this.cycleAction = cycleAction;
            // A caller-supplied set lets later walks skip vertices that earlier walks already
            // reached.
            this.visited = visited ?? new HashSet<Vertex>();
            this.path = new Stack<Vertex>();
            this.hasCycles = false;
            Visit(start);
        }
        private void Visit(Vertex vertex) {
            // This is checked before visited because every vertex on the path is already visited;
            // in the other order, back edges would never be detected.
            if (this.path.Contains(vertex)) {
                if (this.cycleAction != null) {
                    bool cycleClosed = false;
                    // The stack enumerates newest first, so for path A, B, C where C leads back to
                    // B, the callback gets C and then B, and stops after B.
                    foreach (Vertex pathVertex in this.path) {
                        if (!cycleClosed) {
                            this.cycleAction.Invoke(pathVertex);
                        }
                        if (pathVertex == vertex) cycleClosed = true;
                    }
                }
                this.hasCycles = true;
                return;
            }
            if (this.visited.Contains(vertex)) return;
            if (this.visitAction != null) this.visitAction.Invoke(vertex);
            this.visited.Add(vertex);
            // When HBC.V is true for the vertex, it is also passed to cycleAction and counts as a
            // cycle.
            if (HBC.V(vertex)) {
                if (this.cycleAction != null) this.cycleAction.Invoke(vertex);
                this.hasCycles = true;
            }
            this.path.Push(vertex);
            if (this.followIncoming) foreach (Edge inEdge in vertex.InEdges) {
                    Visit(inEdge.Origin);
                } else foreach (Edge outEdge in vertex.OutEdges) {
                    Visit(outEdge.Destination);
                }
            // Popping keeps the path equal to the current recursion chain, so a vertex reached
            // again by another branch is not reported as a cycle.
            path.Pop();
        }
        public bool HasCycles { get { return hasCycles; } }
        public HashSet<Vertex> Visited { get { return visited; } }
        private Graph graph;
        private bool followIncoming;
        private System.Action<Vertex> visitAction;
        private System.Action<Vertex> cycleAction;
        private HashSet<Vertex> visited;
        private Stack<Vertex> path;
        private bool hasCycles;
    }
}
