 /*
  * Builds an orthogonal grid drawing with few bends for an arbitrary graph. The constructor
  * planarizes the graph, makes it biconnected when needed and splits high-degree vertices, then
  * solves a min-cost flow on a network of vertices and faces; the flow fixes the angle at each
  * vertex and the bends on each edge. Angles and bends go into an orthogonal representation, bends
  * become dummy vertices, and faces are split wherever the angle run 270, 90, 90 (or 270, 90, 270
  * on the outer face) occurs. A direction pass and two topological numberings then give x and y
  * coordinates, which are mapped back onto the input graph's vertices and edges. The four fields
  * are state the constructor fills before any helper runs, and most helpers read and change them.
  */
 using System.Collections.Generic;
 using System.Diagnostics;
 using Layout;

 namespace IxvoTran.Graphs
 {
     /// <summary>
     /// Implements an orthogonal drawing algorithm that minimizes the number of bends.
     /// </summary>
     public class MinBendOrthogonalDrawing : OrthogonalDrawing
     {
         /// <summary>
         /// Angle and bend data per face, kept as an ordered list of edge shapes for each face;
         /// helpers that split edges or faces must update it together with the dual graph and
         /// embedding.
         /// </summary>
         OrthogonalRepresentation or;
         /// <summary>
         /// The planarized, biconnected, degree-limited working graph; helpers add dummy vertices
         /// and edges to it, and its vertices are the ones that receive grid coordinates.
         /// </summary>
         Graph skeleton;
         /// <summary>
         /// Faces of the skeleton, including the edge-to-face lookup that the splitting helpers
         /// read and update.
         /// </summary>
         DualGraph dualGraph;
         /// <summary>
         /// Planar embedding of the skeleton; supplies reverse half edges and the cyclic edge order
         /// around each vertex.
         /// </summary>
         Embedding embedding;

         /// <summary>
         /// Initializes the underlying algorithm.
         /// </summary>
         /// <param name="graph">The input graph. Can be an arbitrary graph.</param>
         public MinBendOrthogonalDrawing(Graph graph)
         {
            // A graph with no vertices or no edges has nothing to lay out, so every vertex gets a
            // default point and no edge points are produced.
            if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
            {
                this.vertexPoints = new Dictionary<Vertex, Point>();
                foreach (Vertex v in graph.Vertices)
                    vertexPoints.Add(v, new Point());

                this.edgePoints = new Dictionary<Edge, List<Point>>();
                this.drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);

                return;
            }

            // planarize original graph
            Graph origGraph = graph;
            // Filled by Planarize with a list of edges for each key edge; used at the end to
            // rebuild polylines for those keys from the pieces drawn in the planar copy.
            Dictionary<Edge, List<Edge>> planarizationDetails = new Dictionary<Edge, List<Edge>>();
            graph = origGraph.Planarize(planarizationDetails);

            // clear the flag on all edges
            foreach (Edge e in graph.Edges)
                e.isFlagged = false;

            // make the planarized graph biconnected
            List<Edge> biconnectedAddedEdges;
            // Extra edges are added only when there is more than one component; they are
            // remembered so they can be removed after the drawing is computed.
            if (graph.GetEdgeConnectedComponents().Length > 1)
                biconnectedAddedEdges = graph.PlanarMakeBiconnected();
            else
                biconnectedAddedEdges = new List<Edge>();

            // Limits every vertex to degree at most 4, as a grid point has only four sides; the
            // returned map is walked at the end to merge the replacement subgraphs back.
            Dictionary<Vertex, Graph> splitted = graph.SplitToMaxDegree(4, graph.GetPlanarEmbedding());
            graph.SetItemIndices();

            // From here on the planarized graph is the skeleton that the helper methods extend.
            this.skeleton = graph;

            // Flow network: source s, sink t, one node per vertex of degree 3 or less and one node
            // per face. Flow units stand for 90-degree amounts; vertex-to-face flow widens an
            // angle and face-to-face flow is a bend.
            Network computeOrderingNetwork = new Network();

            Vertex s = computeOrderingNetwork.AddVertex(ResourceStrings.ReadString(237));
            Vertex t = computeOrderingNetwork.AddVertex(ResourceStrings.ReadString(240));

            // Degree-4 vertices get no network node, so no flow can change their angles.
            Set<Vertex> vertices3 = new Set<Vertex>();
            Dictionary<Vertex, Vertex> origToNetworkVertex = new Dictionary<Vertex, Vertex>();
            Dictionary<Vertex, Vertex> networkToOrigVertex = new Dictionary<Vertex, Vertex>();
            Dictionary<Face, Vertex> faceToVertex = new Dictionary<Face, Vertex>();
            Dictionary<Vertex, Face> vertexToFace = new Dictionary<Vertex, Face>();

            // store all edges between vertices and faces
            List<Edge> edges13 = new List<Edge>();
            // Face-to-face network edges, later turned into bends; edges13 holds the
            // vertex-to-face edges, later turned into vertex angles.
            List<Edge> edges23 = new List<Edge>();

            graph.SetItemIndices();
            // Indices are set before the embedding and dual graph are built so the arrays indexed
            // by face mark below stay within range.
            embedding = graph.GetPlanarEmbedding();

            dualGraph = new DualGraph(graph, embedding, true);
            dualGraph.SetFaceIndices();

            // The face with the most edges becomes the outer face; the strict comparison keeps the
            // first such face on a tie.
            Face outerFace = dualGraph.Faces[0];
            foreach (Face f in dualGraph.Faces)
            {
                if (f.Edges.Count > outerFace.Edges.Count)
                    outerFace = f;
            }
             
            dualGraph.SetItemIndices();
            // Maps an ordered pair of face marks to the network edge between those faces, so the
            // opposite direction can be found when bends are assigned.
            Edge[,] faceFaceToEdge = 
                new Edge[dualGraph.Faces.Count, dualGraph.Faces.Count];

            // Only vertices with spare room (degree 3 or less) may take extra angle; for example a
            // degree-2 vertex can give up to 2 units.
            foreach (Vertex v in graph.Vertices)
            {
                if (v.Degree <= 3)
                {
                    vertices3.Add(v);

                    Vertex nv = computeOrderingNetwork.AddVertex(v.debugId);
                    origToNetworkVertex[v] = nv;
                    networkToOrigVertex[nv] = v;
                }
            }

            foreach (Face f in dualGraph.Faces)
            {
                Vertex nf = computeOrderingNetwork.AddVertex(f.ToString());
                faceToVertex[f] = nf;
                vertexToFace[nf] = f;
            }

            // One uncapped, zero-cost edge per occurrence of a low-degree vertex on a face lets
            // that vertex pass angle units into the face for free.
            foreach (Face f in dualGraph.Faces)
            {
                Vertex nf = faceToVertex[f];
                foreach (Vertex v in f.GetVertices())
                {
                    if (v.Degree <= 3)
                    {
                        Vertex nv = origToNetworkVertex[v];
                        Edge ne = computeOrderingNetwork.AddEdge(nv, nf);
                        ne.Capacity = int.MaxValue;
                        ne.Cost = 0;

                        edges13.Add(ne);
                    }
                }
            }

            // Both orders of every adjacent face pair are visited, so each pair gets two opposite
            // edges; a face that shares an edge with itself gets a self-loop. Cost 1 per unit is
            // what makes the solver keep bends low.
            foreach (Face ff1 in dualGraph.Faces)
            {
                foreach (Face ff2 in dualGraph.Faces)
                {
                    if (dualGraph.GetCommonEdge(ff1, ff2) != null)
                    {
                        Vertex nf1 = faceToVertex[ff1];
                        Vertex nf2 = faceToVertex[ff2];
                        Edge ne = computeOrderingNetwork.AddEdge(nf1, nf2);
                        ne.Capacity = int.MaxValue;
                        ne.Cost = 1;

                        edges23.Add(ne);

                        faceFaceToEdge[ff1.mark, ff2.mark] = ne;
                    }
                }
            }

            // Inner faces with fewer than 4 edges need 4 minus their edge count extra units; a
            // triangle, for example, receives 1 unit from the source.
            foreach (Face f in dualGraph.Faces)
            {
                if (f != outerFace && 
                    f.Edges.Count <= 3)
                {
                    Vertex nf = faceToVertex[f];
                    Edge ne = computeOrderingNetwork.AddEdge(s, nf);
                    ne.Capacity = 4 - f.Edges.Count;
                    ne.Cost = 0;
                    s.Balance += ne.Capacity;
                }
            }
            // Each low-degree vertex supplies 4 minus its degree units; a degree-1 vertex offers
            // 3. The source balance is the sum of all these capacities.
            foreach (Vertex v in vertices3)
            {
                Vertex nv = origToNetworkVertex[v];
                Edge ne = computeOrderingNetwork.AddEdge(s, nv);
                ne.Capacity = 4 - v.Degree; 
                ne.Cost = 0;

                s.Balance += ne.Capacity;
            }

            Vertex outerF = faceToVertex[outerFace];
            Edge st = computeOrderingNetwork.AddEdge(outerF, t);
            st.Cost = 0;
            // The outer face can absorb its edge count plus 4 units; with 5 edges that is a
            // capacity of 9.
            st.Capacity = outerFace.Edges.Count + 4;

            // Inner faces with more than 4 edges can absorb the surplus: a 6-edge face takes up to
            // 2 units.
            foreach (Face f in dualGraph.Faces)
            {
                if (f != outerFace && 
                    f.Edges.Count >= 5)
                {
                    Vertex nf = faceToVertex[f];
                    Edge ne = computeOrderingNetwork.AddEdge(nf, t);
                    ne.Cost = 0;
                    ne.Capacity = f.Edges.Count - 4;
                }
            }

            // Sink demand equals source supply so the whole supply has to be routed.
            t.Balance = -s.Balance;

            // The result is only checked by a debug assertion; in release builds a failed flow is
            // not stopped here.
            bool success = computeOrderingNetwork.MinCostFlow(s, t);
            Debug.Assert(success);

            // One shape per directed face edge, in the face's own edge order; the angles and bends
            // filled in below belong to these shapes.
            or = new OrthogonalRepresentation();
            foreach (Face f in dualGraph.Faces)
            {
                List<EdgeShape> shapes = new List<EdgeShape>();
                or.FaceShapes[f] = shapes;
                foreach (Edge e in f.Edges)
                {
                    shapes.Add(new EdgeShape(e));
                }
            }

            // update shapes of edges vertices to faces
            foreach (Edge e in edges13)
            {
                Vertex v = networkToOrigVertex[e.Origin];
                Face f = vertexToFace[e.Destination];
                // Angle is 90 degrees per unit of flow plus 90: flow 0 gives 90, flow 1 gives 180,
                // flow 2 gives 270.
                int angle = 90 * (e.Flow + 1);

                // The first face edge ending at the vertex takes the computed angle; any later
                // edge of the same face ending there is reset to 90.
                foreach (Edge fe in f.Edges)
                {
                    if (fe.Destination == v)
                    {
                        EdgeShape es = or.ShapeOfEdge(f, fe);
                        es.Angle = angle;
                        angle = 90;
                    }
                }
            }

            // update shapes of edges between faces
            foreach (Edge e in edges23)
            {
                Face f1 = vertexToFace[e.Origin];
                Face f2 = vertexToFace[e.Destination];
                // Looks up the opposite-direction network edge between the same two faces so both
                // flows are handled together.
                Edge e12 = faceFaceToEdge[f2.mark, f1.mark];

                if (e12 != null)
                {
                    // Clearing the entry for this direction makes the opposite network edge find
                    // null and skip, so each face pair is processed once.
                    faceFaceToEdge[f1.mark, f2.mark] = null;
                    foreach (Edge f1e in f1.Edges)
                    {
                        // Takes the first face edge whose reverse lies on the other face; the
                        // break below puts all bends of this face pair on that one shared edge.
                        Edge f2e = embedding.GetReverse(f1e);
                        if (f2.Edges.Contains(f2e))
                        {
                            EdgeShape f1es = or.ShapeOfEdge(f1, f1e);
                            EdgeShape f2es = or.ShapeOfEdge(f2, f2e);

                            // For a face bordering itself the one network edge serves as both
                            // directions, so one side gets 90-degree bends and the reverse side
                            // the same number of 270-degree bends.
                            if (f1 == f2)
                            {
                                UpdateShape(f1es.Bends, 90, e.Flow);
                                UpdateShape(f2es.Bends, 270, e12.Flow);
                            }
                            else
                            {
                                // Flow from f1 to f2 shows as 90-degree bends on f1's side and
                                // 270-degree bends on f2's side, and the opposite flow the other
                                // way round; both sides therefore end with equal bend counts.
                                UpdateShape(f1es.Bends, 90, e.Flow);
                                UpdateShape(f1es.Bends, 270, e12.Flow);
                                UpdateShape(f2es.Bends, 90, e12.Flow);
                                UpdateShape(f2es.Bends, 270, e.Flow);
                            }

                            break;
                        }
                    }
                }
            }

            // split edges with bends bend on each edge
            List<Vertex> newVertices = new List<Vertex>();
            // Every edge with bends is replaced in the skeleton by a path through one new vertex
            // per bend; the map from each replaced edge to its path is kept for edge points.
            Dictionary<Edge, List<Edge>> newEdge = 
                HandleNewVertices(newVertices);

            // split planar subgraphs
            graph.SetItemIndices();
            // Walks a copy of the face list, as the splits below replace faces with new ones while
            // the loop runs.
            List<Face> facesCopy = new List<Face>(dualGraph.Faces);
            foreach (Face face in facesCopy)
            {
                if (face != outerFace)
                    SplitPlanarSubGraph(face, newVertices);
            }
            // The outer face is handled last and tracked through its replacements, since each
            // split returns the face to keep working on.
            outerFace = SplitPlanarSubGraph(outerFace, newVertices);
            outerFace = FinishOutline(outerFace, newVertices); 

            // compute grid positions for vertices
            Dictionary<Edge, bool> xIsUp = new Dictionary<Edge, bool>();
            Set<Edge> horizontalEdges = new Set<Edge>();
            // Assigns each half edge a direction flag and marks horizontal ones, starting from the
            // outer face; both numberings below depend on this result.
            SolveTopsologicalNumberingProblem(xIsUp,
                horizontalEdges, outerFace);
            Dictionary<Vertex, int> xcoord =
                ComputeTopsologicalNumbering(true, xIsUp, horizontalEdges);
            Dictionary<Vertex, int> ycoord =
                ComputeTopsologicalNumbering(false, xIsUp, horizontalEdges);

            // The skeleton's vertices, dummy vertices included, get their grid points here.
            base.vertexPoints = new Dictionary<Vertex, Point>();
            foreach (Vertex v in graph.Vertices)
            {
                Point p = new Point(xcoord[v], ycoord[v]);
                vertexPoints[v] = p;
            }

            // add to skeleton removed sink to source edges
            foreach (Edge e in newEdge.Keys)
                graph.AddEdge(e);

            // compute edge points
            edgePoints = new Dictionary<Edge, List<Point>>();
            // Unsplit edges are straight segments between their endpoints; a split edge becomes a
            // polyline, so an edge with 2 bends and 3 sub-edges yields 4 points.
            foreach (Edge e in graph.Edges)
            {
                List<Point> thisEdge = edgePoints[e] = new List<Point>();

                // Edges of the bend paths are also in the graph and each gets its own two-point
                // entry.
                if (!newEdge.ContainsKey(e))
                {
                    thisEdge.Add(this.vertexPoints[e.Origin]);
                    thisEdge.Add(this.vertexPoints[e.Destination]);
                }
                else
                {
                    List<Edge> allEdges = newEdge[e];
                    thisEdge.Add(vertexPoints[allEdges[0].Origin]);
                    foreach (Edge ee in allEdges)
                        thisEdge.Add(vertexPoints[ee.Destination]);
                }
            }

            // return to original graph
            foreach (KeyValuePair<Vertex, Graph> k in splitted)
            {
                Vertex splittedVertex = k.Key;
                Graph splittedGraph = k.Value;

                // Splits the replacement subgraph's vertex list around its middle: with 5
                // vertices, middle is 2, so the two calls use 1, 3, 1 and 4, 2, -1.
                int middle = splittedGraph.Vertices.Count / 2; 

                MergePaths(splittedVertex, splittedGraph, 1, middle + 1, 1);
                MergePaths(
                    splittedVertex, 
                    splittedGraph, 
                    splittedGraph.Vertices.Count - 1, 
                    middle, 
                    -1);
            }

            // Removes the helper structure; vertex 0 of each replacement subgraph stays in the
            // graph and only the vertices after it are dropped.
            foreach (KeyValuePair<Vertex, Graph> k in splitted)
            {
                Graph gkv = k.Value;
                foreach (Edge e in gkv.Edges)
                {
                    graph.RemoveEdge(e);
                }
                for (int i = 1; i < gkv.Vertices.Count; i++)
                    graph.Vertices.Remove(gkv.Vertices[i]);
            }
            // Edges added for biconnectivity are not in the input graph and are dropped from the
            // result.
            foreach (Edge k in biconnectedAddedEdges)
            {
                    graph.RemoveEdge(k);
            }

            // again return to the original graph
            Dictionary<Vertex, Point> auxVertexPoints = vertexPoints;
            // Rebuilds the point map keyed by the input graph's vertices, reading the point of
            // each vertex's copy in the planarized graph.
            vertexPoints = new Dictionary<Vertex, Point>();
            foreach (Vertex v in origGraph.Vertices)
            {
                Vertex newV = v;
                vertexPoints[newV] = auxVertexPoints[graph.vertexOrigToCopyMap[newV]];
            }

            Dictionary<Edge, List<Point>> auxEdgePoints = edgePoints;
            edgePoints = new Dictionary<Edge, List<Point>>();
            foreach(Edge e in origGraph.Edges)
            {
                Edge newE = e;
                // An input edge gets points only when its copy received some.
                if (auxEdgePoints.ContainsKey(graph.edgeOrigToCopyMap[newE]))
                    edgePoints[newE] = auxEdgePoints[graph.edgeOrigToCopyMap[newE]];
            }

            // For each key edge recorded during planarization the polyline is assembled from the
            // points of the edges in its recorded list.
            foreach (KeyValuePair<Edge, List<Edge>> k in planarizationDetails)
            {
                Edge addedEdge = k.Key;
                List<Edge> path = k.Value;

                edgePoints[addedEdge] = OrthogonalDrawing.CollectEdgePoints(path, 
                    auxEdgePoints);
            }
            // The grid is built on the input graph with the remapped points.
            this.drawingGrid = new DrawingGrid(origGraph, vertexPoints, edgePoints);
         }

        /// <summary>
        /// Splits an edge by inserting a dummy vertex.
        /// </summary>
        /// <param name="edge">The edge.</param>
        /// <returns>The new vertex.</returns>
        private Vertex SplitShape(Edge edge)
        {
            // get also edge between faces
            if (edge.isReverse)
            {
                // Works on the non-reverse half edge so the two faces and the two new halves are
                // always taken in the same orientation.
                edge = embedding.GetReverse(edge);
            }
            Edge reverse = embedding.GetReverse(edge);

            // The faces on the two sides of the edge, read before the split changes the dual
            // graph.
            Face f = dualGraph.edgeToFace[edge];
            Face fr = dualGraph.edgeToFace[reverse];

            // The new vertex sits between the edge's endpoints: origin to new vertex to
            // destination.
            Vertex newVertex = skeleton.AddVertex(ResourceStrings.ReadString(1234));
            Edge newEdge1 = skeleton.AddEdge(edge.Origin, newVertex);
            Edge newEdge2 = skeleton.AddEdge(newVertex, edge.Destination);
            // The dual graph and the representation must both learn of the split, or face edge
            // lists and shape lists would no longer match.
            dualGraph.InsertVertexOnEdge(edge, newVertex);

            or.SplitEdge(f, edge, newEdge1, newEdge2);
            // The reverse side lists the halves in reverse order, matching the direction in which
            // that face runs.
            or.SplitEdge(fr, reverse, embedding.GetReverse(newEdge2), embedding.GetReverse(newEdge1));

            return newVertex;
        }

        /// <summary>
        /// Splits the face by inserting a dummy vertex and a new edge.
        /// </summary>
        /// <param name="f">The f.</param>
        /// <param name="oe">The oe.</param>
        /// <param name="ne">The ne.</param>
        /// <param name="newVertices">The new vertices.</param>
        private Face SplitFace(Face f, Edge oe, Edge ne, List<Vertex> newVertices)
        {
            // Takes the edge after ne in the face's shape order and puts a new vertex on it; the
            // face is cut from that vertex to oe's destination.
            EdgeShape shape = or.NextShape(f, ne);
            Edge ne2 = shape.Edge;

            Vertex v = SplitShape(ne2);
            newVertices.Add(v);

            // New chord from the dummy vertex to oe's end vertex; its two half edges lie in the
            // two new faces.
            Edge r = skeleton.AddEdge(v, oe.Destination);
            dualGraph.SplitFaceByEdge(f, r);
            Edge rr = embedding.GetReverse(r);
            Face f1 = dualGraph.edgeToFace[r];
            Face f2 = dualGraph.edgeToFace[rr];
            // Indices are refreshed because vertices and edges were added to the skeleton.
            skeleton.SetItemIndices();

            // copy shape
            List<EdgeShape> shapes = or.FaceShapes[f];
            // Shapes of the old face are moved to whichever new face now owns each edge, keeping
            // their order, with the chord's shapes added in between.
            bool copied = or.FaceShapes.Remove(f);
            Debug.Assert(copied);
            or.FaceShapes[f1] = new List<EdgeShape>();
            or.FaceShapes[f2] = new List<EdgeShape>();
            foreach (EdgeShape eShape in shapes)
            {
                Face faceE = dualGraph.edgeToFace[eShape.Edge];
                or.FaceShapes[faceE].Add(eShape);
                // At the dummy vertex the split edge and the chord meet at right angles, so both
                // get 90.
                if (eShape.Edge.Destination == v)
                {
                    EdgeShape newOneShape = new EdgeShape(r);
                    or.FaceShapes[faceE].Add(newOneShape);
                    eShape.Angle = 90;
                    newOneShape.Angle = 90;
                }
                // At oe's end the chord makes oe's corner straight (180), and the chord's reverse
                // turns 90 into the next edge.
                if (eShape.Edge == oe)
                {
                    EdgeShape newOneShape = new EdgeShape(rr);
                    or.FaceShapes[faceE].Add(newOneShape);
                    eShape.Angle = 180;
                    newOneShape.Angle = 90;
                }
            }

            // Returns the new face that does not contain ne, which becomes the face to keep
            // checking.
            if (f2.Edges.Contains(ne))
                return f1;
            return f2;
        }

        /// <summary>
        /// Fixes a face, so that there will be no edge with a bend = 270 and two bends = 90 incident to it.
        /// </summary>
        /// <param name="f">The f.</param>
        /// <param name="newVertices">The new vertices.</param>
        /// <returns>New face (if any)</returns>
        private Face SplitPlanarSubGraph(Face f, List<Vertex> newVertices)
        {
            List<EdgeShape> shapes;
            // Repeats until no run of 270, 90, 90 is left among the bent corners; each pass splits
            // once and continues on the face returned by SplitFace.
            do
            {
                List<EdgeShape> noStraight = GetNoStraightLines(f);
                shapes = GetCases(noStraight, 270, 90, 90);
                if (shapes != null)
                {
                    f = SplitFace(f, shapes[0].Edge, shapes[2].Edge, newVertices);
                }
            } while (shapes != null);

            return f;
        }
        /// <summary>
        /// Gets the no straight lines.
        /// </summary>
        /// <param name="f">The f.</param>
        /// <returns>list of edge shapes</returns>
        private List<EdgeShape> GetNoStraightLines(Face f)
        {
            List<EdgeShape> ret = new List<EdgeShape>();
            foreach (EdgeShape k in or.FaceShapes[f])
            {
                // Only 90 and 270 corners count; 180-degree corners and any other values are
                // skipped, so the pattern search sees turns alone.
                if (k.Angle != 90 && k.Angle != 270)
                    continue;

                ret.Add(k);
            }

            return ret;
        }

        /// <summary>
        /// Gets the cases.
        /// </summary>
        /// <param name="edgeShapes">The edge shapes.</param>
        /// <param name="angle1">The angle1.</param>
        /// <param name="angle2">The angle2.</param>
        /// <param name="angle3">The angle3.</param>
        /// <returns>list of three edge shapes</returns>
        private List<EdgeShape> GetCases(List<EdgeShape> edgeShapes, 
            int angle1, int angle2, int angle3)
        {
            // Searches the list cyclically for three consecutive shapes with the given angles and
            // returns the first match. An empty list returns null at once; with fewer than 3
            // shapes the wrap-around repeats entries.
            for (int i = 0; i < edgeShapes.Count; i++)
            {
                EdgeShape shape = edgeShapes[i];
                if (shape.Angle != angle1)
                    continue;
                EdgeShape shape2 = edgeShapes[(i + 1) %
                    edgeShapes.Count];
                EdgeShape shape3 = edgeShapes[(i + 2) %
                    edgeShapes.Count];

                if (shape2.Angle != angle2 ||
                    shape3.Angle != angle3)
                    continue;
                    
                List<EdgeShape> result = new List<EdgeShape>();
                result.Add(shape);
                result.Add(shape2);
                result.Add(shape3);
                return result;
            }

            // Null means no match, which ends the splitting loops.
            return null;
        }

        /// <summary>
        /// Finishes the outline.
        /// </summary>
        /// <param name="f">The outline face.</param>
        /// <param name="newVertices">The new vertices.</param>
        /// <returns>new outline face</returns>
        private Face FinishOutline(Face f, List<Vertex> newVertices)
        {
            List<EdgeShape> shapes;
            do
            {
                List<EdgeShape> noStraight = GetNoStraightLines(f);
                // Same loop as for inner faces, but looking for the run 270, 90, 270 on the outer
                // face.
                shapes = GetCases(noStraight, 270, 90, 270);
                if (shapes != null)
                {
                    f = SplitOutline(f, 
                        shapes[0].Edge, shapes[2].Edge, newVertices);
                }
            } while (shapes != null);

            return f;
        }
        /// <summary>
        /// Splits the outline.
        /// </summary>
        /// <param name="f">The f.</param>
        /// <param name="oe">The oe.</param>
        /// <param name="ne">The ne.</param>
        /// <param name="newVertices">The new vertices.</param>
        /// <returns>new outline af</returns>
        private Face SplitOutline(Face f, Edge oe, Edge ne, 
            List<Vertex> newVertices)
        {
            // Joins the end of oe to the end of ne; the new edge is temporary and only serves to
            // split the face.
            Edge r = skeleton.AddEdge(oe.Destination, ne.Destination);
            dualGraph.SplitFaceByEdge(f, r);
            Edge rr = embedding.GetReverse(r);
            Face f1 = dualGraph.edgeToFace[r];
            Face f2 = dualGraph.edgeToFace[rr];

            // copy shape
            List<EdgeShape> shapes = or.FaceShapes[f];
            // Shapes are redistributed to the two new faces by each edge's face.
            or.FaceShapes.Remove(f);
            or.FaceShapes[f1] = new List<EdgeShape>();
            or.FaceShapes[f2] = new List<EdgeShape>();
            foreach (EdgeShape shape in shapes)
            {
                Face faceE = dualGraph.edgeToFace[shape.Edge];
                or.FaceShapes[faceE].Add(shape);
                // At oe's end the new edge continues straight, so both corners are 180.
                if (shape.Edge == oe)
                {
                    EdgeShape newOneShape = new EdgeShape(r);
                    or.FaceShapes[faceE].Add(newOneShape);
                    shape.Angle = 180;
                    newOneShape.Angle = 180;
                }
                // At ne's end the new edge meets ne at right angles, so both corners are 90.
                if (shape.Edge == ne)
                {
                    EdgeShape newOneShape = new EdgeShape(rr);
                    or.FaceShapes[faceE].Add(newOneShape);
                    shape.Angle = 90;
                    newOneShape.Angle = 90;
                }
            }

            // A vertex is placed on the temporary edge; its halves then carry the corners: 270 on
            // the in-edge in f1 and 90 on the reverse of the out-edge in f2.
            Vertex newVertex = SplitShape(r);
            newVertices.Add(newVertex);
            Edge inEdge = newVertex.InEdges[0];
            EdgeShape shape1 = or.ShapeOfEdge(f1, inEdge);
            shape1.Angle = 270;
            Edge r1 = embedding.GetReverse(newVertex.OutEdges[0]);
            EdgeShape shape2 = or.ShapeOfEdge(f2, r1);
            shape2.Angle = 90;

            // The temporary edge is dropped from the skeleton once SplitShape has replaced it with
            // its two halves.
            skeleton.RemoveEdge(r);

            // f1, the face of the temporary edge's forward half, is returned as the outer face.
            return f1;
        }

        /// <summary>
        /// Replaces the edges with bends by paths through new vertices.
        /// </summary>
        /// <param name="newVertices">The new vertices.</param>
        /// <returns>Dictionary for edges to list of edges on corresponding path</returns>
        private Dictionary<Edge, List<Edge>> HandleNewVertices(
            List<Vertex> newVertices)
        {
            
            // Shapes with bends are split into two lists: non-reverse half edges are handled first
            // and create the path vertices; reverse half edges then reuse those paths.
            List<Pair<Face, Edge>> horizontalEdgesNV =
                new List<Pair<Face, Edge>>();
            List<Pair<Face, Edge>> verticalEdgesNV =
                new List<Pair<Face, Edge>>();
            Set<Face> affectedFaces = new Set<Face>();

            foreach (Face face in dualGraph.Faces)
            {
                foreach (EdgeShape shape in or.FaceShapes[face])
                {
                    if (shape.Bends.Count == 0)
                        continue;

                    affectedFaces.Add(face);

                    if (!shape.Edge.isReverse)
                    {
                        horizontalEdgesNV.Add(new
                            Pair<Face, Edge>(face, shape.Edge));
                    }
                    else
                    {
                        verticalEdgesNV.Add(new
                            Pair<Face, Edge>(face, shape.Edge));
                    }
                }
            }

            Dictionary<Edge, List<Edge>> allEdges = new Dictionary<Edge, List<Edge>>();
            // Only vertices added by this call are entered into the embedding at the end.
            int newVerticesCount = newVertices.Count;

            // split affected faces
            foreach (Pair<Face, Edge> es in horizontalEdgesNV)
            {
                Face f = es.First;
                Edge e = es.Second;
                allEdges[e] = new List<Edge>();
                EdgeShape shape = or.ShapeOfEdge(es.First, e);
                // Position of the replaced shape; new shapes are inserted right after it and the
                // old one removed afterwards.
                int es1 = or.FaceShapes[f].IndexOf(shape);

                Vertex prev = e.Origin;
                // Runs one step more than the number of bends: each step but the last adds a bend
                // vertex with that bend's angle, and the last step reaches the original
                // destination with the original corner angle.
                for (int i = 0; i <= shape.Bends.Count; i++)
                {
                    Vertex next;
                    int angle;
                    if (i == shape.Bends.Count)
                    {
                        next = e.Destination;
                        angle = shape.Angle;
                    }
                    else
                    {
                        next = skeleton.AddVertex();
                        newVertices.Add(next);
                        angle = shape.Bends[i];

                        // The new vertex is recorded as lying on face f.
                        dualGraph.CacheIncidentFace(next, f);
                    }

                    Edge newEdge = skeleton.AddEdge(prev, next);
                    dualGraph.edgeToFace[newEdge] = f;
                    allEdges[e].Add(newEdge);

                    EdgeShape newShape = new EdgeShape(newEdge);
                    newShape.Angle = angle;
                    // Inserting at es1 + i + 1 keeps the path's shapes in order right after the
                    // old shape.
                    or.FaceShapes[f].Insert(es1 + i + 1, newShape);

                    prev = next;
                }

                // The old edge is removed from the shape list and the skeleton; it is re-added at
                // the end of the constructor for its edge points.
                or.FaceShapes[f].RemoveAt(es1);
                skeleton.RemoveEdge(e);
            }

            // Must run after the loop above, since it reads the paths built there; each reverse
            // half edge has a matching forward path because both sides got the same number of
            // bends.
            foreach (Pair<Face, Edge> es in verticalEdgesNV)
            {
                Face f = es.First;
                Edge e = es.Second;
                // The forward path, walked from its end because the reverse half edge runs the
                // other way.
                List<Edge> lastAllEdges = allEdges[embedding.GetReverse(e)];
                EdgeShape shape = or.ShapeOfEdge(es.First, e);
                int es1 = or.FaceShapes[f].IndexOf(shape);

                for (int i = 0; i <= shape.Bends.Count; i++)
                {
                    Edge toSplit = lastAllEdges[lastAllEdges.Count - 1 - i];
                    int angle = (i == shape.Bends.Count ? shape.Angle : shape.Bends[i]);
                    // Creates the reverse half of each path edge and pairs it with the forward
                    // half in the embedding.
                    Edge r = toSplit.CreateReverseEdge();
                    dualGraph.edgeToFace[r] = f;
                    if (i > 0)
                        dualGraph.CacheIncidentFace(r.Origin, f);

                    embedding.LinkReverseEdges(toSplit, r);
                    EdgeShape newShape = new EdgeShape(r);
                    newShape.Angle = angle;
                    or.FaceShapes[f].Insert(es1 + i + 1, newShape);
                }

                or.FaceShapes[f].RemoveAt(es1);
            }
            // Face edge lists are rebuilt from the updated shape lists so the two stay consistent.
            foreach (Face f in affectedFaces)
            {
                f.Edges = or.EdgesFromShape(f);
            }
            // Each bend vertex has degree 2: its cyclic order holds its out-edge and the reverse
            // of its in-edge.
            for (int i = newVerticesCount; i < newVertices.Count; i++)
            {
                Vertex v = newVertices[i];
                embedding.Add(v);
                embedding[v].Add(v.OutEdges[0]);
                embedding[v].Add(embedding.GetReverse(v.InEdges[0]));
            }
            // At both endpoints of a replaced edge the embedding slot of the old edge, or its
            // reverse, is given to the first or last path edge so the cyclic order is kept.
            foreach (Edge e in allEdges.Keys)
            {
                int pos1 = embedding[e.Origin].IndexOf(e);
                embedding[e.Origin][pos1] = allEdges[e][0];

                int pos2 = embedding[e.Destination].IndexOf(embedding.GetReverse(e));
                embedding[e.Destination][pos2] =
                    embedding.GetReverse(allEdges[e][allEdges[e].Count - 1]);
            }

            return allEdges;
        }

        /// <summary>
        /// Updates the shape.
        /// </summary>
        /// <param name="bends">The bends.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="times">The times.</param>
        private void UpdateShape(ICollection<int> bends, int angle, int times)
        {
            // Appends the angle as many times as given; zero or negative counts add nothing.
            for (int i = 0; i < times; i++)
                bends.Add(angle);
        }

        /// <summary>
        /// Assigns a direction to every half edge and collects the horizontal edges.
        /// </summary>
        /// <param name="xIsUp">Direction and for given half edge.</param>
        /// <param name="horizontalEdges">Edges which are horisontal.</param>
        /// <param name="root">The outline (root).</param>
        private void SolveTopsologicalNumberingProblem(
            Dictionary<Edge, bool> xIsUp,
            Set<Edge> horizontalEdges, Face root)
        {
            // Breadth-first walk over half edges. Each carries a direction flag and one of four
            // phases, a quarter-turn count relative to the first edge.
            Dictionary<Edge, Phase> alreadySeeEdges= new
                Dictionary<Edge, Phase>();
            Queue<Edge> toDo = new Queue<Edge>();
            // The first shape of the outer face starts the walk with direction true and phase
            // Alpha.
            Edge initial = or.FaceShapes[root][0].Edge;
            xIsUp[initial] = true;
            alreadySeeEdges[initial] = Phase.Alpha;
            toDo.Enqueue(initial); 
            
            while (toDo.Count > 0)
            {
                Edge current = toDo.Dequeue();
                bool currentDirection = xIsUp[current];
                Phase currentAngle = alreadySeeEdges[current];

                Face currentFace = dualGraph.edgeToFace[current];

                EdgeShape nextShape = or.NextShape(currentFace, current);
                Edge next = nextShape.Edge;
                Vertex commonVertex = current.GetCommonVertex(next);
                // Whether a half edge is horizontal depends on its phase and on whether it meets
                // the next face edge at its destination or its origin, so the same line gets a
                // consistent flag when walked either way.
                if ((currentAngle == Phase.Delta && 
                     commonVertex == current.Destination)
                    || (currentAngle == Phase.Beta && 
                        commonVertex != current.Destination) 
                    || (currentAngle == Phase.Gamma && 
                        commonVertex == current.Destination)
                    || (currentAngle == Phase.Alpha && 
                        commonVertex != current.Destination))
                {
                    horizontalEdges.Add(current);
                }

                // The reverse half edge keeps the direction flag; phase step 0 turns the phase by
                // half a turn.
                Edge reverse = embedding.GetReverse(current);
                // Each half edge is enqueued once, when it first gets a flag, so the walk ends;
                // half edges not reachable by reverse and next steps get no flag.
                if (!xIsUp.ContainsKey(reverse))
                {
                    xIsUp[reverse] = currentDirection;
                    alreadySeeEdges[reverse] =
                        GetNextAngle(currentAngle, 0);
                    toDo.Enqueue(reverse);
                }
                if (!xIsUp.ContainsKey(next))
                {
                    EdgeShape currentShape = or.ShapeOfEdge(currentFace, current);
                    // A 90 or 270 corner switches between the two axes, so the flag flips; a
                    // straight 180 corner keeps it.
                    bool nextDirection = (currentShape.Angle == 90 || 
                        currentShape.Angle == 270)
                        ? !currentDirection : currentDirection;
                    xIsUp[next] = nextDirection;
                    alreadySeeEdges[next] = 
                        GetNextAngle(currentAngle, currentShape.Angle);
                    toDo.Enqueue(next);
                }
            }
        }

        /// <summary>
        /// Computes the topsological numbering.
        /// </summary>
        /// <param name="xIsUp">The direction whose edges are numbered.</param>
        /// <param name="xIsUp2">Direction and for given half edge.</param>
        /// <param name="horizontalEdges">Edges which are horisontal.</param>
        private Dictionary<Vertex, int> ComputeTopsologicalNumbering(
            bool xIsUp, Dictionary<Edge, bool> xIsUp2, 
            Set<Edge> horizontalEdges)
        {
            // Edges of the other direction are taken into a copy of the skeleton; each connected
            // part of it shares one coordinate and is merged into a single node.
            Graph auxSkeleton = new Graph(skeleton, GetEdgesByDirection(xIsUp2 , !xIsUp) , 
                true, true);
            // Each component becomes one vertex of the component graph.
            Graph[] components = auxSkeleton.GetConnectedComponents();
            Graph allComponents = new Graph();
            Dictionary<Vertex, Vertex> componentsMap = 
                new Dictionary<Vertex, Vertex>();
            foreach (Graph gg in components)
            {
                Vertex v = allComponents.AddVertex();
                foreach (Vertex k in gg.Vertices)
                    componentsMap[auxSkeleton.vertexCopyToOrigMap[k]] = v;
            }

            // Edges of the numbered direction order the components; each edge is used once,
            // through its non-reverse half.
            foreach (Edge h in GetEdgesByDirection(xIsUp2, xIsUp))
            {
                if (h.isReverse)
                    continue;
                // Horizontal edges are added with swapped endpoints so the order follows the
                // drawing direction instead of the edge direction.
                if (!horizontalEdges.Contains(h))
                    allComponents.AddEdge(componentsMap[h.Origin], 
                        componentsMap[h.Destination]);
                else
                    allComponents.AddEdge(
                        componentsMap[h.Destination], componentsMap[h.Origin]);
            }

            // The numbering of the component graph is read by component vertex index and copied to
            // every skeleton vertex in that component.
            int[] tmpVals = allComponents.OptimalTopologicalNumbering();
            Dictionary<Vertex, int> retVal = 
                new Dictionary<Vertex, int>();
            foreach (Vertex k in skeleton.Vertices)
            {
                Vertex mappedVertex = componentsMap[k];
                retVal[k] = tmpVals[mappedVertex.index];
            }

            return retVal;
        }

        /// <summary>
        /// Collects the half edges whose direction flag equals the given value.
        /// </summary>
        private List<Edge> GetEdgesByDirection(Dictionary<Edge, bool> xIsUp,
            bool direction)
        {
            List<Edge> ret = new List<Edge>();
            foreach (KeyValuePair<Edge, bool> k in xIsUp)
            {
                if (k.Value == direction)
                    ret.Add(k.Key);
            }

            return ret;
        }

        /// <summary>
        /// Gets the next angle, based on the current angle.
        /// </summary>
        /// <param name="prevAngle">The prev angle.</param>
        /// <param name="currAngle">The curr angle.</param>
        /// <returns>Angle</returns>
        private Phase GetNextAngle(Phase prevAngle, int currAngle)
        {
            // Table of quarter turns: 180 keeps the phase, 90 steps Alpha to Beta to Gamma to
            // Delta and back, 270 steps the other way, and 0 moves two steps, e.g. Alpha to Gamma.
            if (prevAngle == Phase.Alpha)
            {
                if (currAngle == 0)
                    return Phase.Gamma;
                if (currAngle == 90)
                    return Phase.Beta;
                if (currAngle == 180)
                    return Phase.Alpha;
                if (currAngle == 270)
                    return Phase.Delta;
            }

            if (prevAngle == Phase.Beta)
            {
                if (currAngle == 0)
                    return Phase.Delta;
                if (currAngle == 90)
                    return Phase.Gamma;
                if (currAngle == 180)
                    return Phase.Beta;
                if (currAngle == 270)
                    return Phase.Alpha;
            }

            if (prevAngle == Phase.Gamma)
            {
                if (currAngle == 0)
                    return Phase.Alpha;
                if (currAngle == 90)
                    return Phase.Delta;
                if (currAngle == 180)
                    return Phase.Gamma;
                if (currAngle == 270)
                    return Phase.Beta;
            }

            if (prevAngle == Phase.Delta)
            {
                if (currAngle == 0)
                    return Phase.Beta;
                if (currAngle == 90)
                    return Phase.Alpha;
                if (currAngle == 180)
                    return Phase.Delta;
                if (currAngle == 270)
                    return Phase.Gamma;
            }

            // Any angle outside 0, 90, 180 and 270 falls through to Alpha.
            return Phase.Alpha;
        }
     }
 }
