using System;
using System.Collections.Generic;
using Debug = System.Diagnostics.Debug;

namespace IxvoTran.Graphs
{
    /**
    * Represents a planar embedding of an undirected graph. 
    * 
    * @see Planarity#getPlanarEmbedding()
    * @see  Face
    */
    public class Embedding
    {
        /// <summary>
        /// Maps each vertex to its incident edges in clockwise order; the order is the embedding,
        /// and the neighbour lookups below wrap around it circularly.
        /// </summary>
        Dictionary<Vertex, List<Edge>> embedding;
        /// <summary>
        /// Links each directed edge to its reverse twin in both directions; it stays null until
        /// CreateDirectedEdges runs, so every lookup through it needs that call first.
        /// </summary>
        Dictionary<Edge, Edge> cRef;
        Graph graph;

        //Added to track faces as we go
        List<Face> faces;
        Dictionary<Edge, Face> rightSideFace;
        Dictionary<Edge, Face> leftSideFace;
        Face externalFace;
        /**
         * Constructs an Embedding based on a Graph
         * @param graph the Graph aimed for embedding
         * @see Planarity#getPlanarEmbedding()
         */
        public Embedding(Graph graph) {
            this.graph = graph;
            this.embedding = new Dictionary<Vertex, List<Edge>>();
        }

        public Embedding(Embedding copy) {
            this.graph = copy.graph;
            // Copies the dictionary and each edge list, so changes through either embedding stay separate.
            this.embedding = new Dictionary<Vertex, List<Edge>>();
            foreach (KeyValuePair<Vertex, List<Edge>> entry in copy.embedding) {
                this.embedding[entry.Key] = new List<Edge>(entry.Value);
            }
        }

        /**
        * Constructs a copy from another embedding 
        * @param vertexCopyToOrigMap maps the copied vertices to their corresponding originals
        * @param edgeCopyToOrigMap maps the copied edges to their corresponding originals
        * @param copy the embedding to copy
        */
        public Embedding(Embedding copy, Dictionary<Vertex, Vertex> vertexCopyToOrigMap, Dictionary<Edge, Edge> edgeCopyToOrigMap) {
            this.graph = copy.graph;
            this.embedding = new Dictionary<Vertex, List<Edge>>();
            foreach (Vertex v in copy.embedding.Keys) {
                Vertex origV = v;
                List<Edge> origEdges = new List<Edge>();
                foreach (Edge e in copy.embedding[origV]) {
                    origEdges.Add(edgeCopyToOrigMap[e]);
                }
                // Keys and edges are translated to the originals, so the result describes the
                // original graph rather than the copy.
                embedding[vertexCopyToOrigMap[origV]] = origEdges;
            }
        }

        /**
        * Adds the embedding from a block
        * @param block
        * @param blockEmbedding the embedding of the block
        */
        public void AddBlockEmbedding(Graph block, Dictionary<Vertex, List<Edge>> blockEmbedding) {
            foreach (KeyValuePair<Vertex, List<Edge>> entry in blockEmbedding) {
                // A vertex shared by several blocks gets its block edges appended after any
                // already stored, so its order is the concatenation of the block orders.
                Vertex origV = block.vertexCopyToOrigMap[entry.Key];
                this.Add(origV);
                foreach (Edge e in entry.Value) {
                    Edge origE = block.edgeCopyToOrigMap[e];

                    embedding[origV].Add(origE);
                }
            }
        }

        /**
        * Adds a vertex to the embedding
        * @param v a vertex of the embedded graph
        */
        public void Add(Vertex v) {
            if (!embedding.ContainsKey(v)) {
                embedding[v] = new List<Edge>();
            }
        }

        /**
        * Removes a vertex to the embedding
        * @param v a vertex of the embedded graph
        */
        public void Remove(Vertex v) {
            if (embedding.ContainsKey(v)) {
                // Each edge is also dropped from the other end's list, so no vertex keeps an edge
                // to the removed one; a self-loop would have its end list removed before the outer
                // list is done.
                foreach (Edge e in embedding[v]) {
                    Vertex w = e.GetOtherEnd(v);
                    bool success = embedding[w].Remove(e);
                    Debug.Assert(success);
                }
                bool rmsuccess = embedding.Remove(v);
                Debug.Assert(rmsuccess);
            }
        }

        /**
        * Gets the next clockwise edge on the right face side of an edge
        * 
        * @param e Edge to compute next right face edge for
        * @return next clockwise edge to the right of the edge, null if no next edge exists
        */
        public Edge GetNextRightFaceEdge(Edge e) {
            // Moves to the reverse edge, then takes the clockwise successor of that edge around
            // its origin; the index wraps, so with 3 edges, index 2 yields index 0.
            Edge opposite = cRef[e];
            List<Edge> aCandEmb = embedding[opposite.Origin];
            int indexOfAcandEmb = aCandEmb.IndexOf(opposite);
            return aCandEmb[(indexOfAcandEmb + 1) % aCandEmb.Count]; //circular
        }

        /**
        * Creates references between each pair of edges directed both ways. That is, each edge is 
        * duplicated as a directed edge and these duplicate edges have references to
        * the other and for each of these a reference to their copy.
        * 
        */
        public void CreateDirectedEdges() {
            cRef = new Dictionary<Edge, Edge>();
            foreach (KeyValuePair<Vertex, List<Edge>> entry in embedding) {
                Vertex a = entry.Key;
                List<Edge> values = entry.Value;
                for (int i = 0; i < values.Count; ++i) {
                    Edge edge = values[i];
                    // An edge stored at a vertex that is not its origin points into the vertex; it
                    // is swapped for a reverse copy, so afterwards every list holds only edges
                    // leaving its key vertex.
                    if (edge.Origin != a) {
                        { Debug.Assert(edge.Origin != null); }

                        Edge reverseEdge = edge.CreateReverseEdge();
                        cRef[edge] = reverseEdge;
                        cRef[reverseEdge] = edge;
                        values[i] = reverseEdge;

                    }
                }
            }
        }

    /// <summary>
    /// The edge e1 with reverse e4 is split at newV: e2 takes e1's slot at the origin, e5 takes
    /// e4's slot at the destination, and e2/e6 and e3/e5 become the new reverse pairs.
    /// </summary>
    internal void SplitEdge(Edge e1, Edge e2, Edge e3, Edge e4, Edge e5, Edge e6, Vertex newV)
    {
            List<Edge> origEdgesOrig = embedding[e1.Origin];
            List<Edge> origEdgesDest = embedding[e1.Destination];
            int eXindexOrig = origEdgesOrig.IndexOf(e1);
            int eXindexDest = origEdgesDest.IndexOf(e4);

            origEdgesOrig[eXindexOrig] = e2;
            origEdgesDest[eXindexDest] = e5;

            // The results are overwritten and never checked, so a missing e1 or e4 goes unnoticed.
            bool rmsuccess = cRef.Remove(e1);
            rmsuccess = cRef.Remove(e4);
            cRef[e2] = e6;
            cRef[e3] = e5;
            cRef[e6] = e2;
            cRef[e5] = e3;
            embedding[newV] = new List<Edge>();
            embedding[newV].Add(e3);
            embedding[newV].Add(e6);
    }

    /// <summary>
    /// Puts e1 just clockwise after the reverse of originEdge at e1's origin, and e4 just before
    /// destEdge at e1's destination; both reference edges must already be in those lists, or
    /// IndexOf gives -1 and the insert lands at the front.
    /// </summary>
    internal void InsertEdgePair(Edge e1, Edge e4, Edge destEdge, Edge originEdge)
    {
            //Sets cRef
            cRef[e1] = e4;
            cRef[e4] = e1;

            //Inserts edges at specific places in edgelist
            Vertex vertex1 = e1.Origin;
            Edge originE1Ref = cRef[originEdge];
            List<Edge> edges1 = embedding[vertex1];
            int indexE1 = edges1.IndexOf(originE1Ref);
            edges1.Insert(indexE1 + 1, e1);

            Vertex vertex2 = e1.Destination;
            List<Edge> edges2 = embedding[vertex2];
            int indexE = edges2.IndexOf(destEdge);
            edges2.Insert(indexE, e4);
    }

        /**
        * Gets the next clockwise edge on the face to the right around a common vertex
        * 
        * @param e an edge incident to v
        * @param v a vertex
        * @return the next clockwise edge adjacent to v, null if no next adjacent edge 
        *         can be found
        * @see Face
        */
        public Edge GetNext(Vertex v, Edge e) {
            List<Edge> aCandEmb = embedding[v];
            Edge aCand = null;
            // Both branches may run for a self-loop, in which case the second one decides.
            if (e.Origin == v) { //if e is directed away from v
                int eInd = aCandEmb.IndexOf(e);
                aCand = aCandEmb[(eInd + 1) % aCandEmb.Count]; //circular
            }

            if (e.Destination == v) { //if e is directed towards v: go to cRef
                Edge revE = cRef[e];
                int revInd = aCandEmb.IndexOf(revE);
                aCand = aCandEmb[(revInd + 1) % aCandEmb.Count]; //circular
            }

            if (aCand != null) {
                // The caller gets the undirected graph edge rather than its reverse copy.
                return aCand.isReverse ? cRef[aCand] : aCand;
            }
            return null;
        }

        /**
        * Gets the next counterclockwise edge on the face to the right around a common vertex
        * 
        * @param e an edge incident to v
        * @param v a vertex
        * @return the next counterclockwise edge adjacent to v, null if no next adjacent edge 
        *         can be found
        * @see Face
        */
        public Edge GetPrevious(Vertex v, Edge e) {
            List<Edge> aCandEmb = embedding[v];
            Edge aCand = null;
            if (e.Origin == v) { //if e is directed away from v
                int eInd = aCandEmb.IndexOf(e);
                // Steps one place counterclockwise, wrapping from index 0 to the last index.
                eInd--;
                if (eInd < 0)
                    eInd = aCandEmb.Count - 1;
                aCand = aCandEmb[eInd]; //circular
            }

            if (e.Destination == v) { //if e is directed towards v: go to cRef
                Edge revE = cRef[e];
                int revInd = aCandEmb.IndexOf(revE);
                revInd--;
                if (revInd < 0)
                    revInd = aCandEmb.Count - 1;
                aCand = aCandEmb[revInd]; //circular
            }

            if (aCand != null) {
                return aCand.isReverse ? cRef[aCand] : aCand;
            }
            return null;
        }

        internal void LinkReverseEdges(Edge e1, Edge e2) 
        {
            cRef[e1] = e2;
            cRef[e2] = e1;
        }

        /**
        * Check if a vertex is bimodal, i.e. all incident edges in a vertex such that there are
        * at most two ways to traverse this set of edges clockwise. If the vertex has less than
        * 4 incident edge, it is always bimodal. 
        * 
        * @param v vertex to check bimodality on
        * @return true if bimodal, otherwise false
        */
        public bool IsBimodal(Vertex v) {
            // Counts how often the edge direction changes between clockwise neighbours; a bimodal
            // vertex has all outgoing and all incoming edges in two runs, which gives at most two
            // changes.
            List<Edge> vertexEdges = embedding[v];
            // Fewer than four edges can give at most two changes, so no scan is needed.
            if (vertexEdges.Count < 4) {
                return true;
            }
            int counter = 0;
            for (int i = 0; i < vertexEdges.Count; ++i) {
                Edge e1 = vertexEdges[i];
                Edge e2 = vertexEdges[(i + 1) % vertexEdges.Count]; // next neighbour circulary
                if ((e1.Origin == v && e2.Destination == v)
                        || (e1.Destination == v && e2.Origin == v)) {
                    ++counter;
                }
            }
            return counter <= 2;
        }

        /**
        * Check if all vertices in embedding are bimodal. 
        * @see Embedding#isBimodal(vertex)
        * @return true if all vertices in embedding are bimodal, otherwise false
        * 
        */
        public bool IsBimodal() {
            foreach (Vertex v in embedding.Keys) {
                if (!IsBimodal(v)) {
                    return false;
                }
            }
            return true;
        }


        /**
        * Contract an edge in the graph and updates embedding.
        * Specalized for contracting to a vertex with existing edge. Here we copy edges instead of
        * creating new edges to allow shared edge.
        */
        public void ContractEdge(Edge edge, Vertex vertex) {
            // Merges both ends into vertex: first the origin's edges clockwise from the edge, then
            // the destination's, each skipping the contracted edge, so the two orders are joined
            // where the edge was.
            this.Add(vertex);
            List<Edge> aEmb = this[edge.Origin];
            int i = aEmb.IndexOf(edge);
            for (int j = 0; j < aEmb.Count; ++j) {

                int k = (j + i) % aEmb.Count;
                Edge aEdge = aEmb[k];
                if (aEdge != edge) {
                    this[vertex].Add(aEdge);
                }
            }

            List<Edge> bEmb = this[edge.Destination];
            int l = bEmb.IndexOf(edge);
            for (int j = 0; j < bEmb.Count; ++j) {
                int k = (j + l) % bEmb.Count;
                Edge bEdge = bEmb[k];
                if (bEdge != edge) {
                    this[vertex].Add(bEdge);
                }
            }
            // Both end vertices leave the embedding, so vertex must differ from both, or its own
            // list is removed too.
            bool success = embedding.Remove(edge.Origin);
            Debug.Assert(success);
            success = embedding.Remove(edge.Destination);
            Debug.Assert(success);
        }

        /**
        * Replaces an edge with a vertex in the embedding. Used during the Boyer-Myrvold Embedder.
        * First edge is placed in the same spot as the edge, while the second edge is placed in the other end.
        * Neither spot has to be the same on both sides.
        * 
        */
        public void ReplaceEdge(Edge edge, Vertex vertex) {
            this.Add(vertex);
            // Assumes vertex.Edges holds at least two edges; the first replaces the edge at its
            // origin, the second at its destination.
            this[vertex].AddRange(vertex.Edges);
            List<Edge> edgesOrigin = this[edge.Origin];
            int origI = edgesOrigin.IndexOf(edge);
            edgesOrigin[origI] = vertex.Edges[0];
            List<Edge> edgesDest = this[edge.Destination];
            int destI = edgesDest.IndexOf(edge);
            edgesDest[destI] = vertex.Edges[1];
        }

        /// <summary>
        /// The external face gets capacity plus one and an internal face capacity minus one.
        /// </summary>
        public int QuasiCapacity(Face face) {
            if (face == externalFace) {
                return capacity(face) + 1;
            }
            return capacity(face) - 1;
        }

        private int capacity(Face face) {
            int capacity = 0;
            for (int i = 0; i < face.Edges.Count; ++i) {
                Edge a = face.Edges[i];
                Edge b = face.Edges[(i + 1) % face.Edges.Count];
                // Counts consecutive face edges that leave the same vertex, that is, the angles
                // where the face turns at an edge origin.
                if (a.Origin == b.Origin) {
                    ++capacity;
                }
            }
            return capacity;
        }

        /// <summary>
        /// The first face found is taken as the external face, so which face is external depends on
        /// the order of graph.Edges.
        /// </summary>
        internal void ComputeFaces()
        {
            faces = new List<Face>();
            rightSideFace = new Dictionary<Edge, Face>();
            leftSideFace = new Dictionary<Edge, Face>();
            foreach (Edge e in graph.Edges)
            {
                // Each edge borders two faces, and a side already assigned is skipped so that no
                // face is traced twice.
                if (!leftSideFace.ContainsKey(e))
                {
                    faces.Add(ComputeFaceRec(e, e.Origin));
                }
                if (!rightSideFace.ContainsKey(e))
                {
                    faces.Add(ComputeFaceRec(e, e.Destination));
                }
            }
            if (faces.Count > 0)
                this.externalFace = faces[0];
        }


        private Face ComputeFaceRec(Edge start, Vertex v)
        {
            Face f = new Face();
            Edge current = start;
            do
            {
                f.Edges.Add(current);
                // The side is picked from the direction in which the edge is walked, with respect
                // to the edge's origin.
                if (v == current.Origin) {
                    leftSideFace[current] = f; }
                else {
                   rightSideFace[current] = f; }

                
                v = current.GetOtherEnd(v);
                // The walk ends when it is back at the start edge; an edge missing from the end
                // vertex's list gives IndexOf -1, which wraps to the last edge instead of failing.
                current = ComputeNextClockwiseEdge(current, v);

                
            } while (current != start);
            return f;
        }

        private Edge ComputeNextClockwiseEdge(Edge currentEdge, Vertex endVertex)
        {
            List<Edge> edges = embedding[endVertex];
            // Takes the counterclockwise predecessor in the stored order, wrapping from index 0 to
            // the last.
            int indexCurrentEdge = edges.IndexOf(currentEdge) - 1;
            if (indexCurrentEdge < 0)
            {
                indexCurrentEdge = edges.Count - 1;
            }
            return edges[indexCurrentEdge];
        }
        //Added in order to keep faces in the embedding
        /// <summary>
        /// This Method assumes only edges within a face
        /// </summary>
        /// <param name="edge">The edge currently added to the graph</param>
        /// <param name="vertex">The vertex that that the edge connects to in the face</param>
        /// <param name="face">The face the edge is added to</param>
        public void InsertEdge(Edge edge, Vertex vertex, Face face)
        {
            // Finds the corner of the face at the given vertex and puts the new edge just
            // clockwise of the second edge of that corner; if the vertex is not on the face,
            // nothing is inserted.
            for (int i=0; i < face.Edges.Count; i++)
            {
                Edge e1 = face.Edges[i];
                Edge e2 = face.Edges[(i+1) % face.Edges.Count];
                Vertex commonVertex = e1.GetCommonVertex(e2);
                if (commonVertex == vertex)
                {
                    int jointPos = embedding[commonVertex].IndexOf(e2);
                    embedding[commonVertex].Insert(jointPos + 1, edge);
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the edges strictly between edge1 and edge2, going clockwise around vertex; if
        /// edge2 is absent, all edges but edge1 are returned.
        /// </summary>
        public List<Edge> EdgesBetween(Edge edge1, Edge edge2, Vertex vertex)
        {
            List<Edge> list = new List<Edge>();
            List<Edge> embeddingList = this[vertex];
            int startPos = embeddingList.IndexOf(edge1);
            int endPos = embeddingList.IndexOf(edge2);
            for (int i = 1; i < embeddingList.Count; i++)
            {
                int adderToPos = (i + startPos) % embeddingList.Count;
                if (adderToPos == endPos)
                {
                    break;
                }
                Edge current = embeddingList[adderToPos];
                {
                    list.Add(current);
                }
            }
            return list;
        }


        /**
        * Outputs the embedding into a readable format
        * @return String containing edges/opposite edges for each vertex of the embedding
        */
        public override string ToString() {
            string output = "";
            foreach (Vertex v in embedding.Keys) {
                output += v.index + Environment.NewLine;
                foreach (Edge e in embedding[v]) {
                    output += "\t" + e.ToString();
                }
                output += Environment.NewLine;
            }
            return output;
        }

        public Edge GetReverse(Edge e)
        {
            return cRef[e];
        }

        public List<Edge> this[Vertex v] => embedding[v];

        public ICollection<Vertex> Vertices => embedding.Keys;

        public List<Face> Faces {
            get {
                // Faces are computed once on first access and are not refreshed by later edits to
                // the embedding.
                if (faces == null)
                {
                    ComputeFaces();
                }
                return faces;
            } 
        }
        /// <summary>
        /// Stays null until faces have been computed.
        /// </summary>
        public Face ExternalFace => externalFace;
    }
}
