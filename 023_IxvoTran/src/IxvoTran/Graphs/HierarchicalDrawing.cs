/*
 * Lays out a layered graph with vertices at real coordinates, using y = layer × levelDistance. The
 * first constructor normalises the layering, adds a single top and bottom vertex where a layer has
 * several sources or sinks, and splits the graph into biconnected components. Each component is
 * drawn by the second constructor and translated onto an already placed vertex. The second
 * constructor places the outer left and right paths on a circle. It then refines the interior from
 * a queue of GraphPath regions, placing new vertices and splitting regions until every region is
 * triangular.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxvoTran.Graphs
{
    public class HierarchicalDrawing
    {
        /// <summary>
        /// Keyed by original vertices in the first constructor and by component vertices in the
        /// second.
        /// </summary>
        private readonly Dictionary<Vertex, PointD> vertexPoints = new Dictionary<Vertex, PointD>();

        public HierarchicalDrawing(Graph graph, double levelDistance)
        {
            graph.EnsureLayering();
            HierarchicalEmbedding embedding = graph.GetLevelPlanarEmbedding(true, null);
            graph.EliminateIntermediateSourcesAndSinks(embedding, null);

            List<Vertex> sources = embedding.Layers[0];
            // When layer 0 holds several sources, one new vertex at layer -1 is linked to all of
            // them, so the drawing has a single top; sinks get the same treatment below the last
            // layer.
            if (sources.Count > 1)
            {
                Vertex top = new Vertex();
                top.layer = -1;
                graph.Vertices.Add(top);

                foreach (Vertex source in sources)
                    graph.AddEdge(top, source);
            }

            List<Vertex> sinks = embedding.Layers[embedding.Layers.Count - 1];
            if (sinks.Count > 1)
            {
                Vertex bottom = new Vertex();
                bottom.layer = embedding.Layers.Count;
                graph.Vertices.Add(bottom);

                foreach (Vertex sink in sinks)
                    graph.AddEdge(sink, bottom);
            }

            List<Graph> components = new List<Graph>(graph.GetBiconnectedComponents(true));

            // Components are drawn in LayerComparer order. From the second component on, the
            // component's first layer-0 vertex must already have a point from an earlier one;
            // otherwise the dictionary lookup throws.
            components.Sort(new LayerComparer());

            int k = 0;
            foreach (Graph component in components)
            {
                component.EnsureLayering();

                HierarchicalEmbedding componentEmbedding =
                    component.GetLevelPlanarEmbedding(false, null);

                bool triangulated =
                    component.Triangulate(componentEmbedding);

                HierarchicalDrawing drawing =
                    new HierarchicalDrawing(componentEmbedding, levelDistance, component);

                double dx = 0, dy = 0;

                if (k > 0)
                {
                    Vertex vertex = componentEmbedding.Layers[0][0];
                    Vertex originalVertex = component.vertexCopyToOrigMap[vertex];

                    PointD point = drawing.VertexPoints[vertex];
                    if (triangulated)
                    {
                        // Coordinates are halved whenever Triangulate reported a change, both for
                        // this anchor and for every vertex copied below.
                        point.X /= 2;
                        point.Y /= 2;
                    }

                    PointD originalPoint = vertexPoints[originalVertex];
                    dx = originalPoint.X - point.X;
                    dy = originalPoint.Y - point.Y;
                }

                foreach (Vertex vertex in component.Vertices)
                {
                    // Only vertices that map back to the original graph are copied, so vertices
                    // that exist only in the component get no point.
                    if (component.vertexCopyToOrigMap.ContainsKey(vertex))
                    {
                        Vertex originalVertex = component.vertexCopyToOrigMap[vertex];

                        PointD pt = drawing.VertexPoints[vertex];
                        if (triangulated)
                        {
                            pt.X /= 2;
                            pt.Y /= 2;
                        }
                        vertexPoints[originalVertex] = new PointD(dx + pt.X, dy + pt.Y);
                    }
                }

                k++;
            }
        }

        /// <summary>
        /// Draws one component from its level-planar embedding, with points keyed by the
        /// component's own vertices.
        /// </summary>
        public HierarchicalDrawing(HierarchicalEmbedding embedding, double levelDistance, Graph component)
        {
            if (component.Vertices.Count < 3)
            {
                foreach (Vertex v in component.Vertices)
                    vertexPoints[v] = new PointD(0, v.layer * levelDistance);
                return;
            }

            GraphPath g = new GraphPath();
            List<List<Vertex>> layers = embedding.Layers;

            // The left boundary follows the first out-edge from the first vertex of layer 0 until
            // the last layer is reached; the right boundary follows the last out-edge.
            Vertex s = layers[0][0];
            g.LeftVertices.Add(s);
            do
            {
                Edge ise = s.OutEdges[0];
                g.LeftEdges.Add(ise);
                g.LeftVertices.Add(ise.Destination);

                s = ise.Destination;

            } while (s.layer != layers.Count - 1);

            Vertex t = layers[0][0];
            g.RightVertices.Add(t);
            do
            {
                Edge ise = t.OutEdges[t.OutEdges.Count - 1];
                g.RightEdges.Add(ise);
                g.RightVertices.Add(ise.Destination);

                t = ise.Destination;

            } while (t.layer != layers.Count - 1);

            // Boundary vertices lie on a circle of radius k whose top is at y=0. With 3 layers and
            // levelDistance 10, k=10: layer 0 gives (0,0), layer 1 gives (∓10,10) and layer 2
            // gives (0,20).
            double k = (layers.Count - 1) * levelDistance / 2;

            foreach (Vertex v in g.LeftVertices)
            {
                double y = v.layer * levelDistance - k;
                double x = -Math.Sqrt(k * k - y * y);
                vertexPoints[v] = new PointD(x, y + k);
            }

            foreach (Vertex v in g.RightVertices)
            {
                double y = v.layer * levelDistance - k;
                double x = Math.Sqrt(k * k - y * y);
                vertexPoints[v] = new PointD(x, y + k);
            }

            // A component whose outer face is already a triangle needs no interior placement.
            if (g.IsTriangular())
                return;

            Queue<GraphPath> queue = new Queue<GraphPath>();
            queue.Enqueue(g);
            bool turn = false;

            while (queue.Count > 0)
            {
                g = queue.Dequeue();

                Vertex reference, left, right;
                // turn records which side supplied the last corner. Each round tries the other
                // side first and falls back to the same side if that search returns null.
                if (!turn)
                {
                    reference = g.FindCornerOnRight(vertexPoints);
                    if (reference != null)
                    {
                        turn = true;

                        left = reference.InEdges[0].Origin;
                        right = reference.OutEdges[0].Destination;
                    }
                    else
                    {
                        turn = false;
                        reference = g.FindCornerOnLeft(vertexPoints);

                        left = reference.InEdges[reference.InEdges.Count - 1].Origin;
                        right = reference.OutEdges[reference.OutEdges.Count - 1].Destination;
                    }
                }
                else
                {
                    reference = g.FindCornerOnLeft(vertexPoints);

                    if (reference != null)
                    {
                        turn = false;

                        left = reference.InEdges[reference.InEdges.Count - 1].Origin;
                        right = reference.OutEdges[reference.OutEdges.Count - 1].Destination;
                    }
                    else
                    {
                        turn = true;

                        reference = g.FindCornerOnRight(vertexPoints);
                        left = reference.InEdges[0].Origin;
                        right = reference.OutEdges[0].Destination;
                    }
                }

                // B holds the region's boundary vertices and AB its boundary edges.
                Set<Vertex> B = g.CollectVertices();
                Set<Edge> AB = g.CollectEdges();

                GraphPath[] subgraphs;
                // If both corner neighbours are on the boundary, the region is split along a
                // chord: reference–left if it is not a boundary edge, else reference–right, else
                // left–right.
                if (B.Contains(left) && B.Contains(right))
                {
                    Edge referenceEdgeToPass = null;
                    Edge edge = reference.GetCommonEdge(left);
                    if (!AB.Contains(edge))
                    {
                        referenceEdgeToPass = edge;
                    }
                    else
                    {
                        edge = reference.GetCommonEdge(right);
                        if (!AB.Contains(edge))
                        {
                            referenceEdgeToPass = edge;
                        }
                        if (referenceEdgeToPass == null)
                        {
                            referenceEdgeToPass = left.GetCommonEdge(right);
                        }
                    }

                    subgraphs = g.SplitAtEdge(referenceEdgeToPass);
                }
                else
                {
                    // Otherwise Pe is the neighbour inside the region. Two paths are traced from
                    // it until they reach the boundary: one through highest up-edges and one
                    // through lowest down-edges.
                    Vertex Pe = B.Contains(left) ? right : left;

                    List<Edge> highestEdges = new List<Edge>();

                    Vertex Si = Pe;

                    do
                    {
                        Edge e = Si.HighestUpEdge();
                        Si = e.Destination;
                        highestEdges.Add(e);

                    } while (!B.Contains(Si));

                    List<Edge> lowestEdges = new List<Edge>();

                    Si = Pe;
                    do
                    {
                        Edge e = Si.LowestDownEdge();
                        Si = e.Origin;
                        // Inserting at the front keeps lowestEdges ordered from the boundary
                        // vertex towards Pe.
                        lowestEdges.Insert(0, e);

                    } while (!B.Contains(Si));

                    PointD referenceVertexPoint = vertexPoints[reference];
                    Vertex leftPathVertex = lowestEdges[0].Origin;
                    PointD leftPathVertexPoint = vertexPoints[leftPathVertex];
                    Vertex rightPathVertex = highestEdges[highestEdges.Count - 1].Destination;
                    PointD rightPathVertexPoint = vertexPoints[rightPathVertex];

                    double PeY = Pe.layer * levelDistance;

                    double PeX;

                    // Pe's x is the average of two crossings at height PeY: the chord between the
                    // two path ends, and the chord from the reference to whichever path end lies
                    // on Pe's side by layer.
                    if (Pe.layer < reference.layer)
                        PeX = (UpSideX(PeY, leftPathVertexPoint, rightPathVertexPoint) + UpSideX(PeY, leftPathVertexPoint, referenceVertexPoint)) / 2;
                    else
                        PeX = (UpSideX(PeY, leftPathVertexPoint, rightPathVertexPoint) + UpSideX(PeY, referenceVertexPoint, rightPathVertexPoint)) / 2;

                    vertexPoints[Pe] = new PointD(PeX, PeY);

                    // Unplaced vertices on the lower path get x interpolated linearly by layer
                    // between leftPathVertex and Pe; k2 does the same between Pe and
                    // rightPathVertex.
                    double k1 = (vertexPoints[Pe].X - leftPathVertexPoint.X) / (Pe.layer - leftPathVertex.layer);

                    foreach (Edge edge in lowestEdges)
                    {
                        if (!vertexPoints.ContainsKey(edge.Origin))
                            vertexPoints[edge.Origin] = new PointD(vertexPoints[leftPathVertex].X + k1 * (edge.Origin.layer - leftPathVertex.layer), edge.Origin.layer * levelDistance);
                    }

                    double k2 = (rightPathVertexPoint.X - vertexPoints[Pe].X) / (rightPathVertex.layer - Pe.layer);

                    foreach (Edge edge in highestEdges)
                    {
                        if (!vertexPoints.ContainsKey(edge.Destination))
                            vertexPoints[edge.Destination] =
                              new PointD(vertexPoints[Pe].X + k2 * (edge.Destination.layer - Pe.layer), edge.Destination.layer * levelDistance);
                    }

                    // The three-way split mirrors the side on which the corner was found.
                    if (turn)
                        subgraphs = g.SplitIntoThreeLeft(reference, Pe, highestEdges, lowestEdges);
                    else
                        subgraphs = g.SplitIntoThreeRight(reference, Pe, highestEdges, lowestEdges);
                }

                // Only non-triangular subregions go back into the queue, so the loop ends once
                // every region is a triangle.
                foreach (GraphPath sub in subgraphs)
                    if (!sub.IsTriangular())
                        queue.Enqueue(sub);

            } // while queue > 0
        }



        /// <summary>
        /// Returns the x where the line through p1 and p2 reaches height PeY; a vertical line
        /// returns its own x.
        /// </summary>
        private static double UpSideX(double PeY, PointD p1, PointD p2)
        {
            if (p1.X == p2.X)
                return p1.X;

            double k = (p2.Y - p1.Y) / (p2.X - p1.X);
            double b = p2.Y - k * p2.X;

            double x = (PeY - b) / k;
            return x;
        }

        public Dictionary<Vertex, PointD> VertexPoints
        {
            get { return vertexPoints; }
        }
    }
}
