/*
 * Runs a recursive depth-first walk from one vertex, following in-edges when forward is set and
 * out-edges otherwise. Each DFS call resets the per-walk fields, and DoDFS keeps the current path
 * on a stack, so reaching a vertex already on it marks a cycle. A caller-supplied visited set lets
 * walks share coverage.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace A {
	// encapsulates dfs using backedges
	class BackEdgeTraversal {
		private Graph graph;
		private bool forward;
		private Action<Vertex> action;
		private Action<Vertex> backedgeAction;
		private HashSet<Vertex> visited;
		private Stack<Vertex> stack;
		private bool hasCycles;

		public BackEdgeTraversal(Graph graph) : this(graph, true) { }

		public BackEdgeTraversal(Graph graph, bool forward) {
			this.graph = graph;
			this.forward = forward;
		}

		public void DFS(Vertex start, Action<Vertex> action) {
			DFS(start, null, action, null);
		}

		public void DFS(Vertex start, HashSet<Vertex> visited, Action<Vertex> action, Action<Vertex> backedgeAction) {
			this.action = action;
			this.backedgeAction = backedgeAction;
			this.visited = visited ?? new HashSet<Vertex>();
			this.stack = new Stack<Vertex>();
			this.hasCycles = false;

			DoDFS(start);
		}

		void DoDFS(Vertex start) {
			if (stack.Contains(start)) {
				// back-edge found
				if (backedgeAction != null) {
					var found = false;
					// The stack enumerates newest first, so this reports each vertex from the top
					// down to start, inclusive: with path a, b, c and c reaching a, it reports c,
					// b, a.
					foreach (var v in stack) {
						if (!found)
							this.backedgeAction(v);
						if (v == start)
							found = true;
					}
				}

				this.hasCycles = true;

				return;
			}

			// Checked after the stack test so that a vertex on the current path counts as a cycle
			// instead of being skipped.
			if (visited.Contains(start))
				return;

			if (this.action != null)
				this.action(start);
			bool wasNewlyVisited = visited.Add(start);

			// another option to check for back-edges
			// if the newly visited node is a start of back-edge
			if (start.IsBackedgeStart()) {
				if (backedgeAction != null)
					this.backedgeAction(start);

				this.hasCycles = true;
			}

			stack.Push(start);

			if (forward) {
				foreach (var e in start.InEdges)
					DoDFS(e.Origin);
			}
			else {
				foreach (var e in start.OutEdges)
					DoDFS(e.Destination);
			}

			stack.Pop();
		}

		public bool HasCycles { get { return hasCycles; } }

		public HashSet<Vertex> Visited { get { return visited; } }
	}
}
