/*
 * Builds a two-axis coordinate model of an st-graph for layout queries. Each vertex gets a Y value
 * from its place in topological order, or from a weighted numbering. The source and sink are the
 * ends of that order unless an StEmbedding supplies them along with its rotation system. The dual
 * graph of faces is built next, and when requested its own topological numbering yields an X value
 * per dual vertex. Face, edge-order and median queries then scan each vertex's cyclic edge list in
 * the dual's embedding, using Y to tell lower neighbours from higher ones.
 */
namespace IxvoTran.Graphs {
    using System;
    using System.Collections.Generic;
    
    
    public class Representation {
        
        /// <summary>
        /// Horizontal positions indexed like d.Vertices; stays null unless a constructor taking
        /// xOrdering is called with xOrdering true.
        /// </summary>
        protected float[] X;
        
        /// <summary>
        /// Vertical positions indexed by Vertex.index; every "lower" or "higher" neighbour test
        /// below reads this array.
        /// </summary>
        protected float[] Y;
        
        protected DualGraph d;
        
        protected Vertex s;
        
        protected Vertex t;
        
        /// <summary>
        /// Vertex indices in topological order, used as indexes into Y and Vertices; position 0
        /// gives the default source and the last position the default sink.
        /// </summary>
        private int[] topologicalOrder;   
        
        public Representation(Graph stGraph, bool weighted) : 
                this(stGraph, weighted, null) {
        }
        
        /// <summary>
        /// Without an embedding, the graph's own dual is built and its external face split at s and
        /// t, giving the splitFace and newFace that the s and t queries below return. With one, the
        /// embedding's S and T replace the ends of the order.
        /// </summary>
        public Representation(Graph stGraph, bool weighted, StEmbedding stEmbedding) {
            this.topologicalOrder = stGraph.TopologicalSort();
            if (weighted) {
                this.Y = stGraph.GetWeightedTopologicalNumbering(this.topologicalOrder, 0);
            }
            else {
                // Unweighted Y is the rank in topological order: for order [2, 0, 1], Y[2] = 0,
                // Y[0] = 1 and Y[1] = 2.
                this.Y = new float[stGraph.Vertices.Count];
                for (int i = 0; (i < stGraph.Vertices.Count); i = (i + 1)) {
                    this.Y[this.topologicalOrder[i]] = i;
                }
            }
            if ((stEmbedding == null)) {
                this.s = stGraph.Vertices[this.topologicalOrder[0]];
                this.t = stGraph.Vertices[this.topologicalOrder[(this.topologicalOrder.Length - 1)]];
                this.d = stGraph.GetDualGraph(true);
                this.d.SplitExternalFace(this.s, this.t);
            }
            else {
                this.s = stEmbedding.S;
                this.t = stEmbedding.T;
                this.d = stGraph.GetDualGraph(stEmbedding.Embedding, this.s, this.t);
            }
        }
        
        public Representation(Graph stGraph, bool weighted, bool xOrdering) : 
                this(stGraph, weighted, xOrdering, null) {
        }
        
        /// <summary>
        /// Runs the three-argument constructor first, so d exists before X is derived from it.
        /// </summary>
        public Representation(Graph stGraph, bool weighted, bool xOrdering, StEmbedding stEmbedding) : 
                this(stGraph, weighted, stEmbedding) {
            if (xOrdering) {
                if (weighted) {
                    this.X = this.d.GetWeightedTopologicalNumbering();
                }
                else {
                    // Same rank scheme as the unweighted Y, applied to the dual graph's order.
                    Int32[] orderByY = this.d.TopologicalSort();
                    this.X = new float[this.d.Vertices.Count];
                    for (int i = 0; (i < this.d.Vertices.Count); i = (i + 1)) {
                        this.X[orderByY[i]] = i;
                    }
                }
            }
        }
        
        /// <summary>
        /// An edge not marked reverse has its own recorded face on the left; a reversed edge takes
        /// the face recorded for its reverse twin. RightFace swaps the two cases.
        /// </summary>
        internal Face LeftFace(Edge edge) {
            if (!(edge.isReverse)) {
                return this.d.edgeToFace[edge];
            }
            else {
                return this.d.edgeToFace[this.d.Embedding.GetReverse(edge)];
            }
        }

        internal Face RightFace(Edge edge) {
            if (!(edge.isReverse)) {
                return this.d.edgeToFace[this.d.Embedding.GetReverse(edge)];
            }
            else {
                return this.d.edgeToFace[edge];
            }
        }
        
        /// <summary>
        /// Walks the rotation at vertex, wrapping from the last edge to the first, for the spot
        /// where a lower-Y neighbour is followed by a higher-Y one. The face left of that first
        /// higher edge is the answer, or null if no such switch exists.
        /// </summary>
        internal Face LeftFace(Vertex vertex) {
            if (((vertex == this.s) 
                        || (vertex == this.t))) {
                return this.d.newFace;
            }
            List<Edge> outEdges = this.d.Embedding[vertex];
            for (int i = 0; (i < outEdges.Count); i = (i + 1)) {
                Edge prev = outEdges[i];
                Edge next = outEdges[((i + 1) 
                                % outEdges.Count)];
                if ((this.Y[vertex.index] > this.Y[prev.GetOtherEnd(vertex).index])) {
                    if ((this.Y[vertex.index] < this.Y[next.GetOtherEnd(vertex).index])) {
                        return this.LeftFace(next);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of LeftFace: looks for a higher-Y neighbour followed by a lower-Y one and returns
        /// the face right of the higher edge.
        /// </summary>
        internal Face RightFace(Vertex vertex) {
            if (((vertex == this.s) 
                        || (vertex == this.t))) {
                return this.d.splitFace;
            }
            List<Edge> outEdges = this.d.Embedding[vertex];
            for (int i = 0; (i < outEdges.Count); i = (i + 1)) {
                Edge prev = outEdges[i];
                Edge next = outEdges[((i + 1) 
                                % outEdges.Count)];
                if ((this.Y[vertex.index] < this.Y[prev.GetOtherEnd(vertex).index])) {
                    if ((this.Y[vertex.index] > this.Y[next.GetOtherEnd(vertex).index])) {
                        return this.RightFace(prev);
                    }
                }
            }
            return null;
        }
        
        protected Vertex Orig(Edge e) {
            return e.Origin;
        }
        
        protected Vertex Dest(Edge e) {
            return e.Destination;
        }
        
        /// <summary>
        /// Lowest-Y origin among the face's edges; on ties the earliest edge wins because the
        /// comparison is strict. Both outer faces map straight to s.
        /// </summary>
        protected Vertex Orig(Face f) {
            if (((f == this.d.splitFace) 
                        || (f == this.d.newFace))) {
                return this.s;
            }
            Vertex v = f.Edges[0].Origin;
            foreach (Edge e in f.Edges) {
                if ((this.Y[v.index] > this.Y[e.Origin.index])) {
                    v = e.Origin;
                }
            }
            return v;
        }
        
        /// <summary>
        /// Highest-Y origin among the face's edges, with the same tie rule, or t for the outer
        /// faces.
        /// </summary>
        protected Vertex Dest(Face f) {
            if (((f == this.d.splitFace) 
                        || (f == this.d.newFace))) {
                return this.t;
            }
            Vertex v = f.Edges[0].Origin;
            foreach (Edge e in f.Edges) {
                if ((this.Y[v.index] < this.Y[e.Origin.index])) {
                    v = e.Origin;
                }
            }
            return v;
        }
        
        /// <summary>
        /// For t, the in-edge lying on splitFace is taken first. If none matches, or for any other
        /// vertex, the rotation scan finds the lower-to-higher switch and returns the reverse of
        /// the last lower-Y edge before it.
        /// </summary>
        public Edge LeftMostIncoming(Vertex v) {
            if ((v == this.t)) {
                foreach (Edge e in this.t.InEdges) {
                    if ((this.d.edgeToFace[e] 
                                == this.d.splitFace)) {
                        return e;
                    }
                }
            }
            List<Edge> outEdges = this.d.Embedding[v];
            for (int i = 0; (i < outEdges.Count); i = (i + 1)) {
                Edge prev = outEdges[i];
                Edge next = outEdges[((i + 1) 
                                % outEdges.Count)];
                if ((this.Y[v.index] > this.Y[prev.GetOtherEnd(v).index])) {
                    if ((this.Y[v.index] < this.Y[next.GetOtherEnd(v).index])) {
                        return this.d.Embedding.GetReverse(prev);
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// For s, the out-edge on splitFace; otherwise the first higher-Y edge after the
        /// lower-to-higher switch in the rotation.
        /// </summary>
        public Edge LeftMostOutgoing(Vertex v) {
            if ((v == this.s)) {
                foreach (Edge e in this.s.OutEdges) {
                    if ((this.d.edgeToFace[e] 
                                == this.d.splitFace)) {
                        return e;
                    }
                }
            }
            List<Edge> outEdges = this.d.Embedding[v];
            for (int i = 0; (i < outEdges.Count); i = (i + 1)) {
                Edge prev = outEdges[i];
                Edge next = outEdges[((i + 1) 
                                % outEdges.Count)];
                if ((this.Y[v.index] > this.Y[prev.GetOtherEnd(v).index])) {
                    if ((this.Y[v.index] < this.Y[next.GetOtherEnd(v).index])) {
                        return next;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Last higher-Y edge before the higher-to-lower switch. Returns null when every neighbour
        /// lies on one side, as at a vertex with only higher or only lower neighbours.
        /// </summary>
        public Edge RightMostOutgoing(Vertex v) {
            List<Edge> outEdges = this.d.Embedding[v];
            for (int i = 0; (i < outEdges.Count); i = (i + 1)) {
                Edge prev = outEdges[i];
                Edge next = outEdges[((i + 1) 
                                % outEdges.Count)];
                if ((this.Y[v.index] < this.Y[prev.GetOtherEnd(v).index])) {
                    if ((this.Y[v.index] > this.Y[next.GetOtherEnd(v).index])) {
                        return prev;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Steps forward through the rotation from the leftmost out-edge. It stops at the first
        /// edge whose origin is not v, or once v.OutEdges.Count edges are gathered. The result is
        /// empty when no leftmost edge is found.
        /// </summary>
        public List<Edge> GetOutEdges(Vertex v) {
            List<Edge> outEdges = new List<Edge>();
            Edge e = this.LeftMostOutgoing(v);
            if ((e != null)) {
                do {
                    outEdges.Add(e);
                    e = this.d.Embedding.GetNext(v, e);
                    if ((e.Origin != v)) {
                        break;
                    }
                }
                while ((outEdges.Count < v.OutEdges.Count));
            }
            return outEdges;
        }
        
        /// <summary>
        /// Same walk backwards from the leftmost in-edge, stopping at an edge not ending at v or
        /// after v.InEdges.Count edges.
        /// </summary>
        public List<Edge> GetInEdges(Vertex v) {
            List<Edge> inEdges = new List<Edge>();
            Edge e = this.LeftMostIncoming(v);
            if ((e != null)) {
                do {
                    inEdges.Add(e);
                    e = this.d.Embedding.GetPrevious(v, e);
                    if ((e.Destination != v)) {
                        break;
                    }
                }
                while ((inEdges.Count < v.InEdges.Count));
            }
            return inEdges;
        }
        
        /// <summary>
        /// Count / 2 picks the middle edge, or the upper of the two middles: 3 edges give index 1,
        /// 4 give index 2. An empty list makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public Edge GetOutMedian(Vertex v) {
            List<Edge> outEdges = this.GetOutEdges(v);
            return outEdges[(outEdges.Count / 2)];
        }
        
        /// <summary>
        /// Same index rule applied to the ordered in-edges.
        /// </summary>
        public Edge GetInMedian(Vertex v) {
            List<Edge> inEdges = this.GetInEdges(v);
            return inEdges[(inEdges.Count / 2)];
        }
        
        public DualGraph DualGraph {
            get {
                return this.d;
            }
        }
        
        public Vertex Source {
            get {
                return this.s;
            }
        }
        
        public Vertex Sink {
            get {
                return this.t;
            }
        }
        
        /// <summary>
        /// Returns the stored array itself, so changes made by callers alter this instance's order.
        /// </summary>
        public Int32[] TopologicalSort {
            get {
                return this.topologicalOrder;
            }
        }
    }
}
