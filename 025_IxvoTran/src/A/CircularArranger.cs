/*
 * Places diagram nodes evenly around one circle. Arrange builds a graph from the diagram, takes a
 * vertex order from CircularDrawing, and then gives each node in that order a center on the
 * circle. The radius comes from the settings, or from the node sizes when the setting is zero.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Diagramming.Wpf.Layout;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Geometry2D;

namespace A
{
    /// <summary>
    /// Lays out the diagram nodes on a circle.
    /// </summary>
    [MR(CR.V)]
    class CircularArranger
    {
        /// <summary>
        /// Rebuilt on every Arrange call, together with the two dictionaries below, so it holds
        /// only the most recent arrangement.
        /// </summary>
        private IxvoTran.Graphs.Graph graph;

        private Dictionary<IxvoTran.Graphs.Vertex, IK> vertexNodes;

        private Dictionary<IxvoTran.Graphs.Edge, JK> edgeLinks;

        /// <summary>
        /// Initialize a new instance of the CircularArranger
        /// </summary>
        public CircularArranger()
        {
        }

        public bool Arrange(QK diagram, CircularLayoutSettings settings)
        {
            return Arrange(diagram, settings, null);
        }

        /// <summary>
        /// Causes the current layout to be arranged in a circular manner.
        /// </summary>
        /// <returns>True, if the method is successful, otherwise false.</returns>
        public bool Arrange(QK diagram, CircularLayoutSettings settings, XN context)
        {
            this.vertexNodes = new Dictionary<IxvoTran.Graphs.Vertex, IK>();
            this.edgeLinks = new Dictionary<IxvoTran.Graphs.Edge, JK>();

            this.graph = BR.V(diagram, this.vertexNodes, this.edgeLinks);

            IxvoTran.Graphs.CircularDrawing drawing =
                new IxvoTran.Graphs.CircularDrawing(this.graph, settings.SiftingRounds);
            List<IxvoTran.Graphs.Vertex> order = drawing.VertexOrder;
            // The graph and the ordering are still computed for an empty diagram; only the
            // placement is skipped.
            if(diagram.Nodes.Count == 0)
                return true;

            double radius = settings.Radius;
            if(Math.Abs(radius) < double.Epsilon)
                radius = ComputeRadius(diagram.Nodes, settings.AutoRadiusFactor);

            // The first node's bounds are read before any node moves. This puts the top-left of
            // the circle's bounding square at that node's original top-left.
            System.Windows.Rect fb = diagram.Nodes[0].Bounds;
            System.Windows.Point center =
                new System.Windows.Point(radius + fb.X, radius + fb.Y);

            for(int i = 0; i < order.Count; i++)
            {
                IK node = this.vertexNodes[order[i]];

                // Node i sits at angle 2πi/n. With four nodes that is 0°, 90°, 180° and 270°, and
                // because the WPF y axis points down, i = 1 lands directly below the center.
                double a = center.X + radius * Math.Cos(
                    2 * i * Math.PI / order.Count);

                double b = center.Y + radius * Math.Sin(
                    2 * i * Math.PI / order.Count);

                node.Center = new System.Windows.Point(a, b);
            }

            return true;
        }

        /// <summary>
        /// Sums the node diagonals, scales by 1.5 × factor and divides by 2π. Three 30×40 nodes
        /// give 3 × 50 = 150, then 225 with factor 1, for a radius of about 35.8.
        /// </summary>
        private double ComputeRadius(RK nodes, double factor)
        {
            double perimeter = 0;

            foreach(IK node in nodes)
            {
                System.Windows.Rect bounds = node.Bounds;
                double diagonal =
                    Math.Sqrt(
                        Math.Pow(bounds.Width, 2) +
                        Math.Pow(node.Bounds.Height, 2));

                perimeter += diagonal;
            }

            perimeter *= 1.5 * factor;

            return perimeter / (2 * Math.PI);
        }
    }
}
