/// -- CircularLayout.cs
using System;
using System.Collections.Generic;
using IxvoTran.Graphs;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Places nodes evenly on a circle, in the order produced by CircularDrawing from the
    /// VertexOrder setting.
    /// </summary>
    internal class CircularLayout
    {
        private IxvoTran.Graphs.Graph source;
        private Dictionary<Vertex, INode> vertexToNode;
        private Dictionary<IxvoTran.Graphs.Edge, ILink> edgeToLink;

        public bool Apply(IGraph graph, CircularLayoutInfo settings)
        {
            return Apply(graph, settings, null);
        }

        public bool Apply(IGraph graph, CircularLayoutInfo settings, LayoutProgress progress)
        {
            vertexToNode = new Dictionary<Vertex, INode>();
            edgeToLink = new Dictionary<IxvoTran.Graphs.Edge, ILink>();
            this.source =
                GraphLibUtilities.CreateGraphLibGraph(graph, vertexToNode, edgeToLink);

            CircularDrawing CircularLayoutEngine = new CircularDrawing(source, settings.VertexOrder);

            List<Vertex> vertexOrder = CircularLayoutEngine.VertexOrder;
            int count = graph.Nodes.Count;
            // An empty graph returns here, before Nodes[0] would be read.
            if (count == 0)
            {
                return true;
            }
            // Spacing is used as the radius. If it is zero (smaller in magnitude than
            // double.Epsilon), the radius comes from CalculateRadius instead.
            double radius = settings.Spacing;
            if (Math.Abs(radius) < double.Epsilon)
            {
                radius = this.CalculateRadius(graph.Nodes, settings.Compactness);
            }

            // Centering at the first node's top-left plus the radius in both axes puts the
            // circle's bounding square's top-left corner at that node's original corner.
            var orig = graph.Nodes[0].Bounds;

            Windows.Foundation.Point center = new Windows.Foundation.Point
                (radius + orig.X, radius + orig.Y);

            // Node i sits at angle 2πi/n; for n=4 that is 0°, 90°, 180° and 270°, starting to the
            // right of the center.
            for (int i = 0; i < vertexOrder.Count; i++)
            {
                INode v = vertexToNode[vertexOrder[i]];

                double x = center.X + radius *
                    Math.Cos(2 * i * Math.PI / vertexOrder.Count);
                double y = center.Y + radius *
                    Math.Sin(2 * i * Math.PI / vertexOrder.Count);
                
                v.Position = new Windows.Foundation.Point(x, y);
            }

            return true;
        }

        /// <summary>
        /// Sums node diagonals, scales the sum by 1.5 * compactness, and treats it as a
        /// circumference. Four 30x40 nodes have diagonals of 50, a sum of 200, 300 after scaling,
        /// and a radius of 300/(2π) ≈ 47.7.
        /// </summary>
        private double CalculateRadius(NodeCollection nodes, double compactness)
        {
            double nodesCircumferenceSum = 0;

            foreach (INode node in nodes)
            {
                double r =
                    Math.Sqrt(
                    Math.Pow(node.Bounds.Width, 2) +
                    Math.Pow(node.Bounds.Height, 2));

                nodesCircumferenceSum += r;
            }

            nodesCircumferenceSum *= 1.5 * compactness;

            double spacing = nodesCircumferenceSum / (2 * Math.PI);
            return spacing;
        }
    }
}
