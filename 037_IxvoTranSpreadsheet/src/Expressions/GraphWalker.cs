/*
 * Runs a depth-first walk over the calculation graph. It calls one callback on each vertex when
 * first reached and another on the vertices of any cycle it meets. By default it follows in-edges,
 * which in the calc graph lead from a vertex to the vertices that read it. A call stack tracks the
 * vertices whose neighbours are still being walked, which is how a return to one of them is
 * recognised.
 */
using IxvoTran.Graphs;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Spreadsheet.Expressions
{
    class GraphWalker
    {
        public GraphWalker(Graph graph) : this(graph, true) { }

        public GraphWalker(Graph graph, bool reverse)
        {
            _graph = graph;
            _reverse = reverse;
        }

        public void Walk(Vertex startVertex, Action<Vertex> op)
        {
            Walk(startVertex, null, op, null);
        }

        public void Walk(Vertex startVertex, HashSet<Vertex> skip, Action<Vertex> op, Action<Vertex> opCycle)
        {
            _op = op;
            _opCycle = opCycle;

            // A passed-in skip set is used and filled directly, so a caller can share it across
            // several walks.
            _visited = skip ?? new HashSet<Vertex>();
            _callStack = new Stack<Vertex>();
            _hasCycles = false;
            _walk(startVertex);
        }

        void _walk(Vertex v)
        {
            // Reaching a vertex that is still on the stack closes a cycle. The stack enumerates
            // newest first, so the cycle callback runs for every entry down to and including v.
            // For example, with stack A, B, C and C on top, reaching B again reports C and B but
            // not A.
            if (_callStack.Contains(v))
            {
                if (_opCycle != null) {
                    var show = false;
                    foreach (var item in _callStack) {
                        if (!show)
                            _opCycle?.Invoke(item);
                        if (item == v)
                            show = true;
                    }
                }
                _hasCycles = true;
                return;
            }

            if (_visited.Contains(v))
                return;
            _op?.Invoke(v);
            _visited.Add(v);

            // A vertex that reads itself has no self-edge, so the trait is checked here and
            // reported as a cycle after the first callback.
            if (v.GetReflexive()) {
                _opCycle?.Invoke(v);
                _hasCycles = true;
            }

            _callStack.Push(v);
            if (_reverse)
            {
                foreach (var edge in v.InEdges)
                {
                    _walk(edge.Origin);
                }
            }
            else
            {
                foreach (var edge in v.OutEdges)
                {
                    _walk(edge.Destination);
                }
            }
            _callStack.Pop();
        }

        public bool HasCycles => _hasCycles;

        public HashSet<Vertex> Visited => _visited;

        Graph _graph;
        bool _reverse;
        Action<Vertex>? _op;
        Action<Vertex>? _opCycle;
        HashSet<Vertex> _visited;
        Stack<Vertex> _callStack;
        bool _hasCycles;
    }
}
