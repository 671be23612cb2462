/*
 * Lays out an abstract graph on a grid and writes the results back onto its nodes and links.
 * Converter.BuildGraph builds an internal graph and fills two maps that lead from each vertex and
 * edge back to the original node and link. GridDrawing then computes grid positions. Node centers
 * are set first, scaled by GridSize with Y negated. Each link's route is then built from those
 * centers, with bends at dummy vertices only when nonplanar links are to be bent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Graphs;

namespace IxvoTran.Diagramming.Wpf.Layout.Tree
{
    /// <summary>
    /// Provides methods for performing the actual graph layout.
    /// </summary>
    internal class LayoutGraphAdapter
    {
        /// <summary>
        /// These fields are replaced on every GenerateDrawing call and are read only during that
        /// call.
        /// </summary>
        private Graph graph;
        private Dictionary<Vertex, GraphNode> nodes;
        private Dictionary<Edge, GraphLink> links;

        /// <summary>
        /// Initializes the LayoutGraphAdapter object
        /// </summary>
        public LayoutGraphAdapter()
        {
        }

        /// <summary>
        /// Performs layout on a graph.
        /// </summary>
        public bool GenerateDrawing(AbstractGraph layoutGraph, GraphOptions options)
        {
            return GenerateDrawing(layoutGraph, options, null);
        }

        /// <summary>
        /// Performs layout on a graph.
        /// </summary>
        public bool GenerateDrawing(
            AbstractGraph layoutGraph, GraphOptions options, ILayoutProgressFeedback feedback)
        {
            // Fresh maps per call keep entries from a previously converted graph from being
            // matched.
            nodes = new Dictionary<Vertex, GraphNode>();
            links = new Dictionary<Edge, GraphLink>();

            // build a graph representation, 
            // used internally by the layout 
            graph = Converter.BuildGraph(layoutGraph, nodes, links);
            
            // The second argument is true only for vertical orientation.
            GridDrawing layout = new GridDrawing(graph, 
                options.Orientation == Orientation.Vertical,
                true);

            foreach (Vertex vert in graph.Vertices)
            {
                GraphNode node = nodes[vert];
                
                IxvoTran.Graphs.Point p = layout.VertexPoints[vert];
                // For grid point (2, 3) and GridSize 75, the center becomes (150, -225).
                node.Center = new System.Windows.Point(p.X * options.GridSize, -p.Y * options.GridSize);
            }

            foreach (Edge edge in graph.Edges)
            {
                GraphLink link = links[edge];

                // Routes read node centers, so the vertex loop above must run first.
                ArrayList points = new ArrayList();
                points.Add(link.Origin.Center);

                // Links without a replacement entry, or with bending turned off, get a straight
                // two-point route.
                if (layout.NonplanarReplacement.ContainsKey(edge))
                {
                    if (options.BendNonplanarLinks)
                    {
                        // if this is a part of a replaced link, introduce a dummy node
                        List<Edge> sequence = layout.NonplanarReplacement[edge];
                        // For a sequence of k edges, the destinations of the first k-1 are the
                        // dummy vertices; the last destination is the real endpoint, added below.
                        for (int et = 0; et < sequence.Count - 1; et++)
                        {
                            Edge e = sequence[et];
                            Vertex dest = e.Destination;
                            IxvoTran.Graphs.Point p = layout.VertexPoints[dest];

                            // Bends at one vertex are spread out by the edge's position in that
                            // vertex's edge list: with GridSize 75, p.X 4, index 1 of 3 edges, X =
                            // 300 - 20 + 25 = 305.
                            System.Windows.Point dp = new System.Windows.Point(
                                p.X * options.GridSize - 20 + options.GridSize * dest.Edges.IndexOf(e) / dest.Edges.Count,
                                -p.Y * options.GridSize);
                            points.Add(dp);
                        }
                    }
                }

                points.Add(link.Destination.Center);
                link.SetRoutingPoints(points);
            }

            // The shown code has no failure path, so the result is always true.
            return true;
        }
    }
}
