/*
 * Builds an orthogonal grid drawing of a graph and exposes its vertex grid points, the point list
 * of each edge and the drawing grid. A graph with no vertices or no edges skips the drawing: each
 * vertex gets a default point, the edge maps stay empty, and the grid is built from those maps.
 * Otherwise all three come from an OrthogonalDrawing of the graph.
 */
using System;
using System.Collections.Generic;

namespace A
{
    class OrthogonalLayoutData
    {
        Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Graphs.Point> vertexPoints;
        Dictionary<IxvoTran.Graphs.Edge, List<IxvoTran.Graphs.Point>> edgeGridPoints;
        IxvoTran.Graphs.DrawingGrid drawingGrid;

        /// <summary>
        /// Assigned only on the empty-graph path.
        /// </summary>
        Dictionary<IxvoTran.Graphs.Edge, double[]> edgeAngles;

        public OrthogonalLayoutData(IxvoTran.Graphs.Graph graph)
        {
            // With no edges there is nothing to route, so every vertex sits at the default point.
            if (graph.Vertices.Count == 0 || graph.Edges.Count == 0)
            {
                vertexPoints = new Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Graphs.Point>();

                foreach (IxvoTran.Graphs.Vertex v in graph.Vertices)
                    vertexPoints.Add(v, new IxvoTran.Graphs.Point());

                edgeGridPoints = new Dictionary<IxvoTran.Graphs.Edge, List<IxvoTran.Graphs.Point>>();
                edgeAngles = new Dictionary<IxvoTran.Graphs.Edge, double[]>();

                // The grid receives the same dictionaries that are kept here, so both refer to one
                // set of maps.
                drawingGrid = new IxvoTran.Graphs.DrawingGrid(graph, vertexPoints, edgeGridPoints);
            }
            else
            {
                IxvoTran.Graphs.OrthogonalDrawing odLayout = new IxvoTran.Graphs.OrthogonalDrawing(graph, false);
                edgeGridPoints = odLayout.EdgePoints;
                drawingGrid = odLayout.DrawingGrid;
                vertexPoints = odLayout.VertexPoints;
            }
        }

        /// <summary>
        /// Computes the directions of the unit flows for each edge end arrows.
        /// </summary>
        void ComputeEdgeAngles()
        {
            foreach (var keyValuePair in edgeGridPoints)
            {
                var gridPoints = keyValuePair.Value;
                // Each window of three consecutive points gives one angle. An edge with fewer than
                // two points makes the length negative, and the allocation throws.
                double[] arr = new double[gridPoints.Count - 2];

                for (int i = 0; i < gridPoints.Count - 2; i++)
                {
                    IxvoTran.Graphs.Point p0 = gridPoints[i];
                    // i+2 stays below Count, so the modulo never wraps.
                    IxvoTran.Graphs.Point p1 = gridPoints[(i + 1) % gridPoints.Count];
                    IxvoTran.Graphs.Point p2 = gridPoints[(i + 2) % gridPoints.Count];


                    // The direction is judged from the first and third points of the window,
                    // skipping the middle one. For example, p0=(3,1) and p2=(1,1) give π.
                    if (p0.X > p2.X)
                    {
                        if (p0.Y == p2.Y)
                            // from right to left
                            arr[i] = Math.PI;
                        else
                            if (p0.Y < p2.Y)
                            // from bottom to top
                            arr[i] = Math.PI / 2.0;
                        else
                            // from top to bottom
                            arr[i] = 3.0 * Math.PI / 2.0;
                    }
                    else if (p0.X < p2.X)
                    {
                        if (p0.Y == p2.Y)
                            // left to right
                            arr[i] = 0.0;
                            else
                            if (p0.Y < p2.Y)
                            // from bottom to top
                            arr[i] = 3.0 * Math.PI / 2.0;
                        else
                            // from top to bottom
                            arr[i] = Math.PI / 2.0;
                    }
                    else
                    {
                        // Equal X with equal Y, or with p0 above p2, yields 0. Otherwise the
                        // result is π.
                        if (p0.Y == p2.Y)
                            arr[i] = 0.0;
                        else
                            if (p0.Y < p2.Y)
                            // from bottom to top
                            arr[i] = 0.0;
                        else
                            // from top to bottom
                            arr[i] = Math.PI;
                    }
                }
            }
        }


        public Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Graphs.Point> VertexPoints
        {
            get { return vertexPoints; }
        }

        public Dictionary<IxvoTran.Graphs.Edge, List<IxvoTran.Graphs.Point>> EdgePoints
        {
            get { return edgeGridPoints; }
        }

        public IxvoTran.Graphs.DrawingGrid DrawingGrid
        {
            get { return drawingGrid; }
        }

        public double UnitFlowAngle
        {
            // A fixed π/2 that does not depend on the graph.
            get { return Math.PI / 2.0; }
        }
    }
}
