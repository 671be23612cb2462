/*
 * Lays out a graph orthogonally and exposes its vertex positions, edge polylines and drawing grid.
 * A graph with no vertices or no edges skips the layout: each vertex gets a default Point, and the
 * grid is built from empty edge data. Otherwise all three maps come from an OrthogonalDrawing. A
 * private routine gives each interior point of every polyline an angle that is a multiple of π/2,
 * judged from the points on either side of it.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    internal class FlowNetwork
    {
        Dictionary<Vertex, Point> vertexPoints;
        Dictionary<Edge, List<Point>> edgePoints;
        DrawingGrid drawingGrid;

        Dictionary<Edge, double[]> bendAngles;

        /// <summary>
        /// Only the early-return branch assigns bendAngles; after the layout branch it stays null.
        /// </summary>
        public FlowNetwork(Graph graph)
        {
            if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
            {
                vertexPoints = new Dictionary<Vertex, Point>();
                foreach (Vertex v in graph.Vertices)
                    vertexPoints.Add(v, new Point());

                edgePoints = new Dictionary<Edge, List<Point>>();
                bendAngles = new Dictionary<Edge, double[]>();
                drawingGrid = new DrawingGrid(graph, vertexPoints, edgePoints);

                return;
            }

            OrthogonalDrawing drawing = new OrthogonalDrawing(graph, false);

            edgePoints = drawing.EdgePoints;
            drawingGrid = drawing.DrawingGrid;
            vertexPoints = drawing.VertexPoints;
        }

        /// <summary>
        /// An edge with n points yields n−2 angles, one per interior point. Since cur+2 stays below
        /// n, the modulo never wraps.
        /// </summary>
        private void ConstructFlowNetwork()
        {
            foreach (KeyValuePair<Edge, List<Point>> kvp in edgePoints)
            {
                List<Point> points = kvp.Value;
                double[] angles = new double[points.Count - 1 - 1];

                for (int cur = 0; cur < points.Count - 2; ++cur)
                {
                    Point p1 = points[cur];
                    Point p2 = points[(cur + 1) % points.Count];
                    Point p3 = points[(cur + 2) % points.Count];

                    // Example: p1 (0,0) and p3 (2,2) fall in the next branch with p1.Y < p3.Y and
                    // give 3π/2. p1 (2,0) and p3 (0,2) give π/2. A straight run along X gives 0 or
                    // π.
                    if (p1.X > p3.X)
                    {
                        if (p1.Y == p3.Y)
                            angles[cur] = System.Math.PI;
                        else if (p1.Y < p3.Y)
                            angles[cur] = System.Math.PI / 2;
                        else
                            angles[cur] = 3 * System.Math.PI / 2;
                    }

                    else if (p1.X < p3.X)
                    {
                        if (p1.Y == p3.Y)
                            angles[cur] = 0;
                        else if (p1.Y < p3.Y)
                            angles[cur] = 3 * System.Math.PI / 2;
                        else
                            angles[cur] = System.Math.PI / 2;
                    }

                    else
                    {
                        // With the same X, moving toward larger Y or p1 and p3 coinciding gives 0,
                        // and moving toward smaller Y gives π.
                        if (p1.Y == p3.Y)
                            angles[cur] = 0;
                        else if (p1.Y < p3.Y)
                            angles[cur] = 0;
                        else
                            angles[cur] = System.Math.PI;
                    }
                }
            }
        }

        public Dictionary<Vertex, Point> VertexPoints
        {
            get { return vertexPoints; }
        }

        public Dictionary<Edge, List<Point>> EdgePoints
        {
            get { return edgePoints; }
        }

        public DrawingGrid DrawingGrid
        {
            get { return drawingGrid; }
        }

        public double UnitFlowAngle
        {
            get { return System.Math.PI / 2; }
        }
    }
}
