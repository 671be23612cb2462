/*
 * Produces grid coordinates for a graph's vertices and polyline points for its edges by minimizing
 * bends. The constructor works on a planarized, biconnected copy of the input whose vertices have
 * degree at most 4. It solves a min-cost flow over vertices and faces, and the flow fixes the
 * corner angles and the bends along each edge, which are stored as per-face shape sequences. Bends
 * and awkward corners are then turned into helper vertices and edges, and a breadth-first
 * labelling splits the edges into two classes, one for each axis, that are numbered topologically.
 * Finally the helper structure is removed and the points are mapped back onto the input graph's
 * vertices and edges.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Mutable two-field holder; PointToNodeTransformation uses it to pair a face with an edge whose
/// shape carries bends.
/// </summary>
internal class Pair<T0, T1>
{

        internal T0 First;
        internal T1 Second;

        public Pair(T0 first, T1 second)
        {
            First = first;
            Second = second;
        }
}

namespace IxvoTran.Graphs
{
        /// <summary>
        /// Computes orthogonal drawings of graphs with vertices of maximum degree 4.
        /// </summary>
        public class MinBendOrthogonalDrawing : OrthogonalDrawing
        {
            /// <summary>
            /// Working graph: the planarized, augmented copy that helper vertices and edges are
            /// added to; every private method reads or changes it.
            /// </summary>
            private Graph graph;

            /// <summary>
            /// Per-face lists of EdgeShape entries in boundary order; each entry holds the angle at
            /// the end of its edge and the bends along that edge.
            /// </summary>
            private OrthogonalRepresentation orthRepr;
            /// <summary>
            /// Rotation system of the working graph; it pairs each directed edge with its reverse
            /// and is extended in place as helpers are inserted.
            /// </summary>
            private Embedding extendedEmbedding;

            /// <summary>
            /// Faces of the embedding; incEmbedd maps each directed edge to the face it lies on,
            /// and faces are split as helper edges are added.
            /// </summary>
            private DualGraph dualGraph;

            #region Public Methods
            /// <summary>
            /// Constructs an orthogonal drawing for the specified graph.
            /// </summary>
            /// <param name="graph">The input graph.</param>
            public MinBendOrthogonalDrawing(Graph graph)
            {
                // With no vertices or no edges nothing needs routing, so each vertex gets a
                // default Point and no edge gets points.
                if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
                {
                    vertexPoints = new Dictionary<Vertex, Point>();
                    foreach (Vertex vertex in graph.Vertices)
                        vertexPoints.Add(vertex, new Point());
                    edgePoints = new Dictionary<Edge, List<Point>>();
                    drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);

                    return;
                }

                // The input graph is kept for the final mapping, and the parameter is rebound to
                // the planarized copy so that every later step works on the copy.
                var origGraph = graph;

                // Planarize fills this with each input edge that was split at crossings and its
                // pieces; the pieces' points are joined at the end.
                var planEdgeSplits = new Dictionary<Edge, List<Edge>>();
                graph = origGraph.Planarize(planEdgeSplits);
                foreach (var edge in graph.Edges)
                    edge.IsMarked = false;

                // Edges added only to make the graph biconnected are kept so they can be removed
                // before the result is mapped back; a graph with one edge-connected component gets
                // none.
                var connectedEdges = graph.GetEdgeConnectedComponents().Length > 1 ?
                    graph.PlanarMakeBiconnected() : new List<Edge>();
                // Each entry pairs a vertex of degree above 4 with the path that replaced it; the
                // path is collapsed again after coordinates are known.
                var splitVertices = graph.SplitToMaxDegree(4, graph.GetPlanarEmbedding());
                graph.SetItemIndices();
                this.graph = graph;

                #region Min cost flow

                // In this network one flow unit is one 90-degree step. Vertex and face nodes get
                // supply from the source and pass it on to face nodes, where it widens angles.
                // Flow between face nodes becomes bends, each costing 1, so a minimum-cost flow
                // gives the fewest bends.
                var network = new Network();
                var source = network.AddVertex("Price");
                var sink = network.AddVertex("Fee");

                // Only vertices of degree up to 3 get a network node, so no angle at a degree-4
                // vertex is set from the flow.
                var graphVertices = new Set<Vertex>();
                var map = new Dictionary<Vertex, Vertex>();
                var reverseMap = new Dictionary<Vertex, Vertex>();

                var faceVertices = new Dictionary<Face, Vertex>();
                var reverseFaceMap = new Dictionary<Vertex, Face>();

                var fromPrice = new List<Edge>();
                var crossFaces = new List<Edge>();

                graph.SetItemIndices();

                extendedEmbedding = graph.GetPlanarEmbedding();
                dualGraph = new DualGraph(graph, extendedEmbedding, true);
                dualGraph.BreakExternalFace();

                // The face with the most boundary edges is taken as the outer face; on a tie the
                // earliest face is kept.
                var outerFace = dualGraph.Faces[0];
                foreach (var f in dualGraph.Faces)
                    if (f.Edges.Count > outerFace.Edges.Count)
                        outerFace = f;
                // Face indices must be set here because faceAdjacency is indexed by them.
                dualGraph.SetItemIndices();

                // Entry [a, b] holds the network arc from face a to face b, so that the arc in the
                // opposite direction can be found when bends are assigned.
                var faceAdjacency = new Edge[dualGraph.Faces.Count, dualGraph.Faces.Count];

                foreach (var vertex in graph.Vertices)
                {
                    if (vertex.Degree <= 3)
                    {
                        graphVertices.Add(vertex);
                        var newVertex = network.AddVertex(vertex.debugId);
                        map[vertex] = newVertex;
                        reverseMap[newVertex] = vertex;
                    }
                }

                foreach (var face in dualGraph.Faces)
                {
                    var newVertex = network.AddVertex(face.ToString());
                    faceVertices[face] = newVertex;
                    reverseFaceMap[newVertex] = face;
                }

                foreach (var face in dualGraph.Faces)
                {
                    var faceVertex = faceVertices[face];
                    foreach (var vertex in face.GetVertices())
                    {
                        if (vertex.Degree <= 3)
                        {
                            var newVertex = map[vertex];
                            // An uncapped, zero-cost arc; the flow it carries becomes extra
                            // 90-degree steps of the angle that this vertex forms inside this
                            // face.
                            var edge = network.AddEdge(newVertex, faceVertex);
                            edge.Capacity = Int32.MaxValue;
                            edge.Cost = 0;

                            fromPrice.Add(edge);
                        }
                    }
                }

                // Every ordered pair of faces is checked, including a face with itself, so two
                // adjacent faces get one arc in each direction.
                foreach (var face1 in dualGraph.Faces)
                {
                    foreach (var face2 in dualGraph.Faces)
                    {
                        var edge = dualGraph.GetCommonEdge(face1, face2);
                        if (edge != null)
                        {
                            var faceVertex1 = faceVertices[face1];
                            var faceVertex2 = faceVertices[face2];
                            var newEdge = network.AddEdge(faceVertex1, faceVertex2);
                            newEdge.Capacity = Int32.MaxValue;
                            // Cost 1 per unit, because each unit that crosses between two faces is
                            // one bend on their shared edge.
                            newEdge.Cost = 1;

                            crossFaces.Add(newEdge);
                            faceAdjacency[face1.index, face2.index] = newEdge;
                        }
                    }
                }

                // A non-outer face with k ≤ 3 edges supplies 4 − k units, so a triangle supplies
                // 1. A face with exactly 4 edges neither supplies nor demands.
                foreach (var face in dualGraph.Faces)
                {
                    if (face != outerFace && face.Edges.Count <= 3)
                    {
                        var faceVertex = faceVertices[face];
                        var newEdge = network.AddEdge(source, faceVertex);

                        newEdge.Capacity = 4 - face.Edges.Count;
                        newEdge.Cost = 0;

                        // The source balance adds up the total supply so that the sink can be
                        // given the matching demand.
                        source.Balance += newEdge.Capacity;
                    }
                }
                // A vertex of degree d supplies 4 − d units: a degree-1 vertex supplies 3 and a
                // degree-3 vertex supplies 1.
                foreach (var vertex in graphVertices)
                {
                    var newVertex = map[vertex];
                    var newEdge = network.AddEdge(source, newVertex);

                    newEdge.Capacity = 4 - vertex.Degree;
                    newEdge.Cost = 0;

                    source.Balance += newEdge.Capacity;
                }

                var vertexOuterFace = faceVertices[outerFace];

                // The outer face absorbs up to its edge count plus 4 units; an outer face with 6
                // edges takes up to 10.
                var outFlow = network.AddEdge(vertexOuterFace, sink);
                outFlow.Cost = 0;
                outFlow.Capacity = outerFace.Edges.Count + 4;

                // A non-outer face with k ≥ 5 edges absorbs up to k − 4 units, so a hexagon
                // absorbs 2.
                foreach (var face in dualGraph.Faces)
                {
                    if (face != outerFace && face.Edges.Count >= 5)
                    {
                        var faceVertex = faceVertices[face];
                        var newEdge = network.AddEdge(faceVertex, sink);
                        newEdge.Cost = 0;

                        newEdge.Capacity = face.Edges.Count - 4;
                    }
                }

                // The sink must absorb exactly what the source supplies for the flow problem to
                // balance.
                sink.Balance = -source.Balance;
                network.MinCostFlow(source, sink);

                #endregion

                // Shape sequences start with one shape per boundary edge, in the face's edge
                // order.
                orthRepr = new OrthogonalRepresentation();
                foreach (var face in dualGraph.Faces)
                {
                    var shapes = new List<EdgeShape>();
                    orthRepr.FaceShapes[face] = shapes;
                    foreach (var edge in face.Edges)
                        shapes.Add(new EdgeShape(edge));
                }

                // A vertex-to-face flow f gives the angle 90·(f+1): flow 0 gives 90, flow 1 gives
                // 180 and flow 2 gives 270. Only the first boundary edge of the face that ends at
                // the vertex gets that angle; any later edge of the same face ending there gets
                // 90.
                foreach (var edge in fromPrice)
                {
                    var vertex = reverseMap[edge.Origin];
                    var face = reverseFaceMap[edge.Destination];

                    var angle = 90 * (edge.Flow + 1);

                    foreach (var faceEdge in face.Edges)
                    {
                        if (faceEdge.Destination == vertex)
                        {
                            orthRepr.ShapeOfEdge(face, faceEdge).Angle = angle;
                            angle = 90;
                        }
                    }
                }

                // Each adjacent pair of faces is handled once: clearing the [face1, face2] entry
                // makes the later visit of the opposite arc find null and skip.
                foreach (var edge in crossFaces)
                {
                    var face1 = reverseFaceMap[edge.Origin];
                    var face2 = reverseFaceMap[edge.Destination];

                    var reverseEdge = faceAdjacency[face2.index, face1.index];
                    if (reverseEdge != null)
                    {
                        faceAdjacency[face1.index, face2.index] = null;

                        foreach (var edge1 in face1.Edges)
                        {
                            // The shared edge is the edge of face1 whose reverse lies on face2;
                            // because of the break, only the first such edge receives bends.
                            var edge2 = extendedEmbedding.GetReverse(edge1);
                            if (face2.Edges.Contains(edge2))
                            {
                                var shape1 = orthRepr.ShapeOfEdge(face1, edge1);
                                var shape2 = orthRepr.ShapeOfEdge(face2, edge2);

                                // When both sides of an edge belong to the same face, edge and
                                // reverseEdge are the same arc, so each side gets flow-many bends,
                                // 90 on one side and 270 on the other.
                                if (face1 == face2)
                                {
                                    AddBends(shape1.Bends, 90, edge.Flow);
                                    AddBends(shape2.Bends, 270, reverseEdge.Flow);

                                    break;
                                }
                                else
                                {
                                    // Flow from face1 to face2 is a 90 bend on face1's side and a
                                    // 270 bend on face2's side, and flow in the other direction is
                                    // the mirror. Both sides end up with the same bend count:
                                    // flows 2 and 1 give [90, 90, 270] and [90, 270, 270].
                                    AddBends(shape1.Bends, 90, edge.Flow);
                                    AddBends(shape1.Bends, 270, reverseEdge.Flow);

                                    AddBends(shape2.Bends, 90, reverseEdge.Flow);
                                    AddBends(shape2.Bends, 270, edge.Flow);

                                    break;
                                }
                            }
                        }
                    }
                }
                
                #region Eliminate bends

                // Bends are turned into helper vertices first. pointToNodeVertices collects every
                // helper made from here on, and the returned map ties each replaced edge to its
                // chain.
                var pointToNodeVertices = new List<Vertex>();
                var pointToNodeEdges = PointToNodeTransformation(pointToNodeVertices);
                graph.SetItemIndices();

                // The loop runs over a copy because BendConvert splits faces and so changes
                // dualGraph.Faces. Inner faces are handled here and the outer face afterwards.
                foreach (Face face in new List<Face>(dualGraph.Faces))
                {
                    if (face != outerFace)
                        BendCornersFaceOuter(face, pointToNodeVertices);
                }
                // The outer face goes through both passes; each pass may replace the face, so the
                // returned face is carried forward.
                outerFace = BendCornersFaceOuter(outerFace, pointToNodeVertices);
                outerFace = BendCornersFaceInner(outerFace, pointToNodeVertices);

                var nodesWest = new Dictionary<Edge, bool>();
                var tntEdges = new Set<Edge>();

                // The labelling starts on the outer face, and both axis passes read the flags and
                // the tent set that it fills.
                EnsureBendCondition(nodesWest, tntEdges, outerFace);
                var xAssignment = AssignCoordinates(true, nodesWest, tntEdges);
                var yAssignment = AssignCoordinates(false, nodesWest, tntEdges);

                // Each working vertex, helpers included, gets the x and y numbers of its
                // component.
                vertexPoints = new Dictionary<Vertex, Point>();
                foreach (var vertex in graph.Vertices) 
                    vertexPoints[vertex] = new Point(xAssignment[vertex], yAssignment[vertex]);

                // Edges removed by PointToNodeTransformation are added back so that their point
                // lists can be built from their helper chains.
                foreach (var edgeToAdd in pointToNodeEdges.Keys) 
                    graph.AddEdge(edgeToAdd);

                edgePoints = new Dictionary<Edge, List<Point>>();
                
                // An edge without a chain is a straight two-point segment. A replaced edge lists
                // its origin and then each chain vertex in order, so an edge with two bends yields
                // four points.
                foreach (var edge in graph.Edges) 
                {
                    var points = edgePoints[edge] = new List<Point>();
                    if (!pointToNodeEdges.ContainsKey(edge)) 
                    {
                        points.Add(vertexPoints[edge.Origin]);
                        points.Add(vertexPoints[edge.Destination]);
                    }
                    else {
                        var seq = pointToNodeEdges[edge];
                        points.Add(vertexPoints[seq[0].Origin]);
                        foreach (var segment in seq) 
                            points.Add(vertexPoints[segment.Destination]);
                    }
                }

                foreach(var pair in splitVertices)
                {
                    var vertex = pair.Key;
                    var path = pair.Value;

                    // MergePaths is called on two halves of the path, one running forward from
                    // index 1 and one backward from the last index, meeting at the middle; a path
                    // of 5 vertices gives middle 2, so the calls run 1→3 and 4→2.
                    var middle = path.Vertices.Count / 2;
                    MergePaths(vertex, path, 1, middle + 1, 1);
                    MergePaths(vertex, path, path.Vertices.Count - 1, middle, -1);
                }

                // After merging, all path edges are removed, along with every path vertex except
                // path.Vertices[0].
                foreach(var pair in splitVertices)
                {
                    var path = pair.Value;
                    foreach (var edge in path.Edges)
                        graph.RemoveEdge(edge);
                    for (int i = 1; i < path.Vertices.Count; i++)
                        graph.Vertices.Remove(path.Vertices[i]);
                }

                // The biconnecting edges are dropped so they get no points in the result.
                foreach (var edge in connectedEdges)
                    graph.RemoveEdge(edge);
                #endregion

                #region Remove introduced bounds
                // Points are re-keyed from the working copies to the input graph's vertices and
                // edges through the copy maps.
                var oldVertexPoints = this.vertexPoints;
                this.vertexPoints = new Dictionary<Vertex, Point>();

                foreach (var vertex in origGraph.Vertices)
                {
                    this.vertexPoints[vertex] = oldVertexPoints[graph.vertexOrigToCopyMap[vertex]];
                }

                var oldEdgePoints = this.edgePoints;
                this.edgePoints = new Dictionary<Edge, List<Point>>();

                // An input edge gets points only if its copy has them; edges split at crossings
                // are set from their pieces below.
                foreach (var edge in origGraph.Edges)
                {
                    if (oldEdgePoints.ContainsKey(graph.edgeOrigToCopyMap[edge]))
                        this.edgePoints[edge] = oldEdgePoints[graph.edgeOrigToCopyMap[edge]];
                }

                // Each edge split at crossings gets the joined points of its pieces, in order.
                foreach (var edge in planEdgeSplits.Keys)
                    this.edgePoints[edge] = ConcatEdgePoints(planEdgeSplits[edge], oldEdgePoints);
                #endregion

                drawingGrid = new DrawingGrid(origGraph, vertexPoints, this.edgePoints);
            }
            #endregion

            #region Private Methods
            /// <summary>
            /// Splits the specified edge into two edges and introduces a new graph vertex.
            /// Converts the affected shapes in the corresponding shape sequences.
            /// </summary>
            /// <param name="edge">The edge to split.</param>
            /// <returns>The new graph vertex.</returns>
            private Vertex SplitConvert(Edge edge)
            {
                // The method always works on the forward edge, so face1 is the face of the forward
                // direction and face2 the face of its reverse.
                if (edge.IsReverse)
                    edge = extendedEmbedding.GetReverse(edge);

                var edge2 = extendedEmbedding.GetReverse(edge);

                var face1 = dualGraph.incEmbedd[edge];
                var face2 = dualGraph.incEmbedd[edge2];

                // Edge u→w becomes u→h and h→w, where h is the new helper vertex.
                var vertex = graph.AddVertex("Helper");

                var newEdge1 = graph.AddEdge(edge.Origin, vertex);
                var newEdge2 = graph.AddEdge(vertex, edge.Destination);

                dualGraph.SplitEdge(edge, vertex);

                orthRepr.SplitEdge(face1, edge, newEdge1, newEdge2);
                // The reverse side walks from w to u, so its shapes are the reverse of h→w first
                // and then the reverse of u→h.
                orthRepr.SplitEdge(face2, edge2,
                    extendedEmbedding.GetReverse(newEdge2),
                    extendedEmbedding.GetReverse(newEdge1));

                return vertex;
            }

            /// <summary>
            /// Forms a pair of vertices with the specified edge, introduces a new
            /// graph edge, converts the affected shape sequences. The specified
            /// face's shape sequence must contain a shape with degree 180 originating
            /// in an edge with destination E, after the shape for the specified edge,
            /// and a shape with degree 90 originating in the specified edge.
            /// </summary>
            /// <param name="face">The face which shape sequence contains the 
            /// specified shapes.</param>
            /// <param name="edge1">The edge E.</param>
            /// <param name="edge2">The specified edge.</param>
            /// <param name="helper">The list to which a new helper vertex is added.</param>
            /// <returns>The new face, which contains a shape sequence with a shape for
            /// the new edge instead of the shape for the specified edge.</returns>
            private Face BendConvert(Face face, Edge edge1, Edge edge2, List<Vertex> helper)
            {
                // The edge that follows edge2 on this face is split; its new helper becomes one
                // end of the added edge, whose other end is edge1's destination.
                var edge = orthRepr.NextShape(face, edge2).Edge;
                var vertex = SplitConvert(edge);
                helper.Add(vertex);

                var newEdge1 = graph.AddEdge(vertex, edge1.Destination);
                dualGraph.SplitFace(face, newEdge1);

                var newEdge2 = extendedEmbedding.GetReverse(newEdge1);

                var face1 = dualGraph.incEmbedd[newEdge1];
                var face2 = dualGraph.incEmbedd[newEdge2];

                graph.SetItemIndices();

                // The old face's shapes are handed out in order to whichever new face incEmbedd
                // now gives for each edge, which keeps each side in boundary order.
                var shapes = orthRepr.FaceShapes[face];
                orthRepr.FaceShapes.Remove(face);

                orthRepr.FaceShapes[face1] = new List<EdgeShape>();
                orthRepr.FaceShapes[face2] = new List<EdgeShape>();
                foreach (var shape in shapes)
                {
                    var f = dualGraph.incEmbedd[shape.Edge];
                    orthRepr.FaceShapes[f].Add(shape);

                    // At the helper the new edge leaves with a 90 corner, so the shape ending at
                    // the helper and the new edge's shape both get 90.
                    if (shape.Edge.Destination == vertex)
                    {
                        var newShape = new EdgeShape(newEdge1);
                        orthRepr.FaceShapes[f].Add(newShape);
                        shape.Angle = 90;
                        newShape.Angle = 90;
                    }
                    // When called from BendCornersFaceOuter, edge1's shape held 270. That corner
                    // is split here into 180 on this side and the 90 that newEdge1 ends with on
                    // the other side.
                    if (shape.Edge == edge1)
                    {
                        var newShape = new EdgeShape(newEdge2);
                        orthRepr.FaceShapes[f].Add(newShape);
                        shape.Angle = 180;
                        newShape.Angle = 90;
                    }
                }

                // Returns the side that does not contain edge2: face2 if edge2 is absent from it,
                // otherwise face1.
                if (!face2.Edges.Contains(edge2)) 
                    return face2;
                return face1;
            }

            /// <summary>
            /// Makes all vertices, which are the targets of shape sequences of
            /// degree 90 and 270, have outdegree less than 3.
            /// </summary>
            /// <param name="face">The face whose boundary is considered.</param>
            /// <param name="helper">The collection of helper vertices.</param>
            /// <returns>The, possibly updated, original face.</returns>
            private Face BendCornersFaceOuter(Face face, List<Vertex> helper)
            {
                // Repeats until the cyclic list of non-straight corners has no 270, 90, 90 run.
                // Each conversion changes the face, so the list is rebuilt on every pass and the
                // face reference is replaced by the returned face.
                List<EdgeShape> pair;
                do
                {
                    var nonStraight = NonStraightEdges(face);

                    // The first and third shapes of the run are passed on; BendConvert splits the
                    // edge that follows the third one.
                    pair = FindConstraintPattern(nonStraight, 270, 90, 90);
                    if (pair != null)
                        face = BendConvert(face, pair[0].Edge, pair[2].Edge, helper);
                }
                while (pair != null);

                return face;
            }

            /// <summary>
            /// Returns all shapes in the sequence for the specified face which
            /// are non-straight.
            /// </summary>
            /// <param name="face">The face.</param>
            /// <returns>List of non-straight shapes.</returns>
            private List<EdgeShape> NonStraightEdges(Face face)
            {
                // Angles of 180, or any other value, are skipped, so only 90 and 270 corners
                // remain, in face order.
                var edges = new List<EdgeShape>();
                foreach (var shape in orthRepr.FaceShapes[face])
                    if (shape.Angle == 90 || shape.Angle == 270)
                        edges.Add(shape);
                return edges;
            }
            
            /// <summary>
            /// Returns the first occurence of the specified pattern in the
            /// specified sequence.
            /// </summary>
            /// <param name="list">The sequence.</param>
            /// <param name="a1">First angle to find.</param>
            /// <param name="a2">Second angle to find.</param>
            /// <param name="a3">Third angle to find.</param>
            /// <returns>First occurence of the specified consecutive angles, 
            /// or null if this pattern is not found.</returns>
            private List<EdgeShape> FindConstraintPattern(
                List<EdgeShape> list, int a1, int a2, int a3)
            {
                // Indices wrap around, so runs that cross the end of the list are found. With
                // fewer than three entries the same shape is reused: the two entries [270, 90]
                // match 270, 90, 270 at index 0. An empty list returns null.
                for (int i = 0; i < list.Count; i++)
                {
                    var s1 = list[i];
                    if (s1.Angle == a1)
                    {
                        var s2 = list[(i + 1) % list.Count];
                        var s3 = list[(i + 2) % list.Count];

                        if (s2.Angle == a2 && s3.Angle == a3)
                            return new List<EdgeShape> { s1, s2, s3 };
                    }
                }
                return null;
            }

            /// <summary>
            /// Makes all vertices, which are the targets of shape sequences of
            /// degree 90 and 270, have outdegree less than 3, considering
            /// that the specified face is an inner face.
            /// </summary>
            /// <param name="face">The face whose boundary is considered.</param>
            /// <param name="helper">The collection of helper vertices.</param>
            /// <returns>The, possibly updated, original face.</returns>
            private Face BendCornersFaceInner(Face face, List<Vertex> helper)
            {
                // Same loop as BendCornersFaceOuter, but it looks for a 270, 90, 270 run and
                // handles it with BendConvert2.
                List<EdgeShape> pair;
                do
                {
                    var nonStraight = NonStraightEdges(face);

                    pair = FindConstraintPattern(nonStraight, 270, 90, 270);
                    if (pair != null) 
                        face = BendConvert2(face, pair[0].Edge, pair[2].Edge, helper);
                }
                while (pair != null);

                return face;
            }

            /// <summary>
            /// Forms a pair of vertices with the targets of the specified
            /// shapes, introduces a new graph edge, converts the affected
            /// shape sequences. The specified face's shape sequence must contain
            /// a shape with degree 180 originating in an edge with destination E,
            /// after the shape for the specified edge, and a shape with degree 90
            /// originating in the specified edge.
            /// </summary>
            /// <param name="face">The face which shape sequence contains the 
            /// specified shapes.</param>
            /// <param name="edge1">The edge E.</param>
            /// <param name="edge2">The specified edge.</param>
            /// <param name="helper">The list to which new helper vertices are added.</param>
            /// <returns>The new face, which contains a shape sequence with a shape for
            /// the new edge instead of the shape for the specified edge.</returns>
            private Face BendConvert2(Face face, Edge edge1, Edge edge2, List<Vertex> helper)
            {
                // A chord joins the ends of edge1 and edge2 and splits the face; it stays only
                // until the helper added below replaces it.
                var edge = graph.AddEdge(edge1.Destination, edge2.Destination);
                dualGraph.SplitFace(face, edge);

                var reverseEdge = extendedEmbedding.GetReverse(edge);

                var face1 = dualGraph.incEmbedd[edge];
                var face2 = dualGraph.incEmbedd[reverseEdge];

                // Shapes are handed out to the two new faces exactly as in BendConvert.
                var shapes = orthRepr.FaceShapes[face];
                orthRepr.FaceShapes.Remove(face);

                orthRepr.FaceShapes[face1] = new List<EdgeShape>();
                orthRepr.FaceShapes[face2] = new List<EdgeShape>();

                foreach (var shape in shapes)
                {
                    var f = dualGraph.incEmbedd[shape.Edge];
                    orthRepr.FaceShapes[f].Add(shape);

                    // After edge1 the chord goes straight on, so both angles are 180; after edge2
                    // the chord's reverse leaves with both angles 90.
                    if (shape.Edge == edge1)
                    {
                        var newShape = new EdgeShape(edge);
                        orthRepr.FaceShapes[f].Add(newShape);
                        shape.Angle = 180;
                        newShape.Angle = 180;
                    }
                    if (shape.Edge == edge2)
                    {
                        var newShape = new EdgeShape(reverseEdge);
                        orthRepr.FaceShapes[f].Add(newShape);
                        shape.Angle = 90;
                        newShape.Angle = 90;
                    }
                }

                // Splitting the chord puts a helper h in its middle; its two sides then get 270 in
                // face1 and 90 in face2, which add up to 360 around h.
                var vertex = SplitConvert(edge);
                helper.Add(vertex);

                var edge11 = vertex.InEdges[0];
                orthRepr.ShapeOfEdge(face1, edge11).Angle = 270;
                
                var edge22 = extendedEmbedding.GetReverse(vertex.OutEdges[0]);
                orthRepr.ShapeOfEdge(face2, edge22).Angle = 90;

                // The whole chord is removed from the graph, leaving only its two halves through
                // h.
                graph.RemoveEdge(edge);

                return face1;
            }

            /// <summary>
            /// Introduces helper graph edges which satisfy the bend 
            /// condition.
            /// </summary>
            /// <param name="helper">Helper vertex collection.</param>
            /// <returns>Dictionary of edge correspondences.</returns>
            private Dictionary<Edge, List<Edge>> PointToNodeTransformation(List<Vertex> helper)
            {
                // Forward edges with bends are expanded first so that each reverse edge can reuse
                // the chain built for its forward edge.
                var updateFromPoint = new List<Pair<Face, Edge>>();
                var updateFromNode = new List<Pair<Face, Edge>>();

                // Each face with a bent shape is recorded so that its edge list can be rebuilt
                // from its shapes.
                var modifiedFaces = new Set<Face>();
                foreach (Face face in dualGraph.Faces)
                    foreach (EdgeShape shape in orthRepr.FaceShapes[face])
                        if (shape.Bends.Count != 0)
                        {
                            modifiedFaces.Add(face);
                            if (shape.Edge.IsReverse)
                                updateFromNode.Add(new Pair<Face, Edge>(face, shape.Edge));
                            else
                                updateFromPoint.Add(new Pair<Face, Edge>(face, shape.Edge));
                        }

                var correspondingEdges = new Dictionary<Edge, List<Edge>>();

                // Only helpers added from this index on get embedding entries at the end.
                int newVertexIndex = helper.Count;
                foreach (var pair in updateFromPoint)
                {
                    var face = pair.First;
                    var point2PointCondEdge = pair.Second;

                    correspondingEdges[point2PointCondEdge] = new List<Edge>();
                    var shape = orthRepr.ShapeOfEdge(pair.First, point2PointCondEdge);
                    var index = orthRepr.FaceShapes[face].IndexOf(shape);

                    var lastVertex = point2PointCondEdge.Origin;
                    // Bends b0..b(n−1) produce n helpers. Segment j ends at helper j with angle
                    // bj, and the last segment ends at the original destination with the shape's
                    // own angle. For example, u→w with bends [90, 270] and angle 180 becomes u→h0
                    // (90), h0→h1 (270) and h1→w (180).
                    for (int i = shape.Bends.Count, j = 0; j <= i; j++)
                    {
                        Vertex currVertex;
                        int currAngle;
                        if (j == i)
                        {
                            currVertex = point2PointCondEdge.Destination;
                            currAngle = shape.Angle;
                        }
                        else
                        {
                            currVertex = graph.AddVertex();
                            helper.Add(currVertex);
                            currAngle = shape.Bends[j];
                            dualGraph.CacheIncidentFace(currVertex, face);
                        }

                        var currEdge = graph.AddEdge(lastVertex, currVertex);
                        dualGraph.incEmbedd[currEdge] = face;
                        correspondingEdges[point2PointCondEdge].Add(currEdge);

                        var currShape = new EdgeShape(currEdge);
                        currShape.Angle = currAngle;
                        // The new shapes go right after the original one, which is then removed at
                        // its index, so the boundary order is kept.
                        orthRepr.FaceShapes[face].Insert(index + 1 + j, currShape);

                        lastVertex = currVertex;
                    }

                    orthRepr.FaceShapes[face].RemoveAt(index);
                    // The original edge leaves the graph here; the constructor adds it back after
                    // coordinates are assigned.
                    graph.RemoveEdge(point2PointCondEdge);
                }

                foreach (var pair in updateFromNode)
                {
                    var face = pair.First;
                    var node2NodeCondEdge = pair.Second;

                    // The forward edge's chain is read from its end, taking segment count−1−j at
                    // step j, because this side runs from w back to u. This needs both sides to
                    // have the same bend count, which the constructor's bend assignment gives.
                    var point2PointCondEdges =
                        correspondingEdges[extendedEmbedding.GetReverse(node2NodeCondEdge)];
                    var shape = orthRepr.ShapeOfEdge(pair.First, node2NodeCondEdge);
                    var index = orthRepr.FaceShapes[face].IndexOf(shape);

                    for (int i = shape.Bends.Count, j = 0; j <= i; j++)
                    {
                        var currPointCondEdge = point2PointCondEdges[
                            point2PointCondEdges.Count - 1 - j];
                        var currAngle = j == i ? shape.Angle : shape.Bends[j];

                        // Each chain segment gets a reverse edge object, which is recorded in the
                        // embedding as its reverse and tied to this face.
                        var currPointCondReverseEdge = currPointCondEdge.CreateReverseEdge();
                        dualGraph.incEmbedd[currPointCondReverseEdge] = face;
                        // For j = 0 the reverse segment starts at the original destination, which
                        // needs no cached face; later segments start at a helper.
                        if (j > 0)
                            dualGraph.CacheIncidentFace(currPointCondReverseEdge.Origin, face);
                        extendedEmbedding.MarkReverse(currPointCondEdge, currPointCondReverseEdge);

                        var currShape = new EdgeShape(currPointCondReverseEdge);
                        currShape.Angle = currAngle;
                        orthRepr.FaceShapes[face].Insert(index + 1 + j, currShape);
                    }
                    orthRepr.FaceShapes[face].RemoveAt(index);
                }

                // Face edge lists are rebuilt from the updated shape sequences.
                foreach (var face in modifiedFaces)
                    face.Edges = orthRepr.EdgesFromShape(face);

                // Each new helper has one in-edge and one out-edge; its rotation lists the
                // out-edge and then the reverse of the in-edge.
                for (int i = newVertexIndex; i < helper.Count; i++)
                {
                    var vertex = helper[i];
                    extendedEmbedding.Add(vertex);

                    extendedEmbedding[vertex].Add(vertex.OutEdges[0]);
                    extendedEmbedding[vertex].Add(
                        extendedEmbedding.GetReverse(vertex.InEdges[0]));
                }

                // The replaced edge's slot in each endpoint's rotation is overwritten in place, so
                // the cyclic order around the original vertices is unchanged. The origin gets the
                // first chain segment and the destination gets the reverse of the last.
                foreach (var key in correspondingEdges.Keys)
                {
                    var originId = extendedEmbedding[key.Origin].IndexOf(key);
                    extendedEmbedding[key.Origin][originId] = correspondingEdges[key][0];

                    var destId = extendedEmbedding[key.Destination].IndexOf(
                        extendedEmbedding.GetReverse(key));
                    extendedEmbedding[key.Destination][destId] =
                        extendedEmbedding.GetReverse(correspondingEdges[key][
                        correspondingEdges[key].Count - 1]);
                }

                // Keys are the removed forward edges, and values are their chains from origin to
                // destination.
                return correspondingEdges;
            }

            /// <summary>
            /// Computes coordinates by evaluating orderings consistent 
            /// with the bend condition and taking the node positioning
            /// from the minimum-bend ordering.
            /// </summary>
            /// <param name="dim">Dimension computed (x or y - true or false).</param>
            /// <param name="lessWest">Opposites.</param>
            /// <param name="tent">Fixed vertices.</param>
            /// <returns>Node coordinates.</returns>
            private Dictionary<Vertex, int> AssignCoordinates(bool dim, Dictionary<Edge, bool> lessWest, Set<Edge> tent)
            {
                // Edges whose flag differs from dim are contracted, so the vertices they join fall
                // into one component and share one coordinate.
                var westGraph = new Graph(graph, TrueForKeys(lessWest, !dim),
                    true, true);
                var connectedComponents = westGraph.GetConnectedComponents();
                var condensedGraph = new Graph();

                var graphToLocalMap = new Dictionary<Vertex, Vertex>();

                foreach (var connectedComponent in connectedComponents)
                {
                    // One condensed vertex per component; graphToLocalMap sends each working
                    // vertex, through the copy map, to its component's condensed vertex.
                    var vertex = condensedGraph.AddVertex();

                    foreach (var v in connectedComponent.Vertices) 
                    {
                        graphToLocalMap[westGraph.vertexCopyToOrigMap[v]] = 
                            vertex;
                    }
                }

                // Edges whose flag equals dim order the components. Only forward edges are used,
                // so each edge adds one arc, and edges in tent are added with origin and
                // destination swapped.
                foreach (var edge in TrueForKeys(lessWest, dim)) 
                {
                    if (!edge.IsReverse) 
                    {
                        if (!tent.Contains(edge))
                        {
                            condensedGraph.AddEdge(graphToLocalMap[edge.Origin],
                                graphToLocalMap[edge.Destination]);
                        }
                        else 
                        {
                            condensedGraph.AddEdge(graphToLocalMap[edge.Destination], 
                                graphToLocalMap[edge.Origin]);
                        }
                    }
                }

                // Each vertex's coordinate is the number given to its component, looked up by the
                // condensed vertex's index.
                var topologicalNumbering = condensedGraph.OptimalTopologicalNumbering();

                var ret = new Dictionary<Vertex, int>();
                foreach (var vertex in graph.Vertices)
                {
                    var v = graphToLocalMap[vertex];
                    ret[vertex] = topologicalNumbering[v.index];
                }
                
                return ret;
            }

            /// <summary>
            /// Breadth-first walk over directed edges, starting at the first shape of the given
            /// face, labelled Left with flag true. Each dequeued edge passes its flag and label to
            /// its reverse and to the next edge on its face. The reverse keeps the flag and gets
            /// its label turned by 0. The next edge gets its label turned by the corner angle, and
            /// its flag flips at 90 and 270 corners. Each edge is labelled once; tent collects the
            /// edges that the switch below selects.
            /// </summary>
            private void EnsureBendCondition(
                Dictionary<Edge, bool> leftFlags, Set<Edge> tent, Face face)
            {
                var labels = new Dictionary<Edge, Direction>();
                var queue = new Queue<Edge>();

                var startEdge = orthRepr.FaceShapes[face][0].Edge;
                leftFlags[startEdge] = true;
                labels[startEdge] = Direction.Left;
                queue.Enqueue(startEdge);

                while (queue.Count > 0)
                {
                    var edge = queue.Dequeue();
                    var left = leftFlags[edge];
                    var label = labels[edge];

                    var adjFace = dualGraph.incEmbedd[edge];
                    var adjEdge = orthRepr.NextShape(adjFace, edge).Edge;
                    // adjVertex is where the walk passes from edge to the next edge; comparing it
                    // with edge.Destination tells whether edge is walked in its stored direction.
                    var adjVertex = edge.GetCommonVertex(adjEdge);

                    // Left and Top edges go into tent when they are not walked in their stored
                    // direction; Bottom and Right edges go in when they are.
                    switch (label)
                    {
                        case Direction.Left:
                            if (adjVertex != edge.Destination)
                                tent.Add(edge);
                            break;
                        case Direction.Top:
                            if (adjVertex != edge.Destination)
                                tent.Add(edge);
                            break;
                        case Direction.Bottom:
                            if (adjVertex == edge.Destination)
                                tent.Add(edge);
                            break;
                        case Direction.Right:
                            if (adjVertex == edge.Destination)
                                tent.Add(edge);
                            break;
                    }

                    var revEdge = extendedEmbedding.GetReverse(edge);
                    if (!leftFlags.ContainsKey(revEdge))
                    {
                        leftFlags[revEdge] = left;
                        labels[revEdge] = InvertLabel(label, 0);
                        queue.Enqueue(revEdge);
                    }

                    if (!leftFlags.ContainsKey(adjEdge))
                    {
                        // The corner angle comes from the current edge's shape, which holds the
                        // angle at its end.
                        var shape = orthRepr.ShapeOfEdge(adjFace, edge);
                        // A 90 or 270 corner turns the walk, so the flag flips, while 180 keeps
                        // it. A Left edge with flag true followed by a 90 corner gives a Top next
                        // edge with flag false.
                        bool lAdj = shape.Angle == 90 || shape.Angle == 270 ? !left : left;
                        Edge adjReverseEdge = adjEdge;

                        leftFlags[adjReverseEdge] = lAdj;
                        labels[adjReverseEdge] = InvertLabel(label, shape.Angle);
                        queue.Enqueue(adjReverseEdge);
                    }
                }
            }

            /// <summary>
            /// Appends count copies of angle; a count of 0 or less appends nothing.
            /// </summary>
            private void AddBends(ICollection<int> bends, int angle, int count)
            {
                for (int i = 0; i < count; i++)
                    bends.Add(angle);
            }

            /// <summary>
            /// Returns the keys mapped to value, in the dictionary's enumeration order; it is used
            /// to pick out each class of edges.
            /// </summary>
            private List<Edge> TrueForKeys(Dictionary<Edge, bool> dictionary, bool value)
            {
                var matchingEdges = new List<Edge>();
                foreach (var pair in dictionary)
                    if (pair.Value == value)
                        matchingEdges.Add(pair.Key);
                return matchingEdges;
            }

            #region Label functions
            /// <summary>
            /// Turns a label by a corner angle: 0 gives the opposite direction, 180 keeps it, and
            /// 90 and 270 turn it a quarter each way. Left with 90 gives Top, and Left with 270
            /// gives Bottom. Any label or angle not in the table yields Left.
            /// </summary>
            private Direction InvertLabel(Direction l, int a)
            {
                if (l == Direction.Left)
                {
                    if (a == 0)
                        return Direction.Right;
                    else if (a == 90)
                        return Direction.Top;
                    else if (a == 180)
                        return Direction.Left;
                    else if (a == 270)
                        return Direction.Bottom;
                } 
                else if (l == Direction.Top)
                {
                    if (a == 0)
                        return Direction.Bottom;
                    else if (a == 90)
                        return Direction.Right;
                    else if (a == 180)
                        return Direction.Top;
                    else if (a == 270)
                        return Direction.Left;
                } 
                else if (l == Direction.Right)
                {
                    if (a == 0)
                        return Direction.Left;
                    else if (a == 90)
                        return Direction.Bottom;
                    else if (a == 180)
                        return Direction.Right;
                    else if (a == 270)
                        return Direction.Top;
                }
                else if (l == Direction.Bottom)
                {
                    if (a == 0)
                        return Direction.Top;
                    else if (a == 90)
                        return Direction.Left;
                    else if (a == 180)
                        return Direction.Bottom;
                    else if (a == 270)
                        return Direction.Right;
                }
                return Direction.Left;
            }
            #endregion

            #endregion

        }
}
