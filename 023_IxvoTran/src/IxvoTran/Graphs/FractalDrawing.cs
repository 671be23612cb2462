/*
 * Lays out a graph as a tree of nested circles and records a center point for each vertex
 * reachable from a chosen root. The constructor first runs BuildNode over a depth-first spanning
 * tree, which sizes each subtree bottom-up as an enclosing circle and gives each child an angular
 * wedge around its parent. PlaceNode then walks the same tree top-down, turning those relative
 * offsets into absolute rotated positions in VertexPoints. The two passes share the nodes map and
 * the LayoutNode fields they fill.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    public class FractalDrawing
    {
        private readonly Dictionary<Vertex, LayoutNode> nodes;
        private readonly Vertex root;
        private readonly Dictionary<Vertex, PointD> vertexPoints = new Dictionary<Vertex, PointD>();

        public FractalDrawing(Graph graph, Vertex root)
        {
            // When no root is given, the graph picks one through BestTreeRoot.
            this.root = root ?? graph.BestTreeRoot();
            nodes = new Dictionary<Vertex, LayoutNode>();
            BuildNode(this.root);
            LayoutNode rootNode = nodes[this.root];
            PlaceNode(rootNode, new PointD(0.0, 0.0), 0.0);
        }

        private LayoutNode BuildNode(Vertex vertex)
        {
            double width = GetWidth(vertex);
            double height = GetHeight(vertex);
            LayoutNode node = new LayoutNode();
            double halfDiagonal = System.Math.Sqrt(width * width + height * height) / 2.0;
            node.Owner = vertex;
            // The node is registered before its neighbors are visited, so a vertex already reached
            // is skipped and edges that would close a cycle are ignored.
            nodes[vertex] = node;
            List<LayoutNode> children = new List<LayoutNode>();
            double totalSize = 0.0;
            foreach (Vertex neighbor in vertex.GetNeighbors())
            {
                if (!nodes.ContainsKey(neighbor))
                {
                    LayoutNode child = BuildNode(neighbor);
                    children.Add(child);
                    totalSize += child.Shift;
                }
            }
            // Children are sorted by circle radius, largest first, so only the first child can
            // need the π cap below.
            children.Sort((LayoutNode k1, LayoutNode k2) =>
            {
                double size1 = k1.Shift;
                double size2 = k2.Shift;
                if (size1 < size2)
                {
                    return 1;
                }

                if (size1 > size2)
                {
                    return -1;
                }

                return 0;
            });
            if (vertex != this.root)
            {
                // Inflating the total by 72/71 makes the wedges of a non-root node cover 71/72 of
                // the circle, leaving a 5° gap.
                totalSize = totalSize * 72.0 / 71.0;
            }

            List<PointD> points = new List<PointD>();
            points.Add(new PointD(-width / 2.0, -height / 2.0));
            points.Add(new PointD(width / 2.0, -height / 2.0));
            points.Add(new PointD(width / 2.0, height / 2.0));
            points.Add(new PointD(-width / 2.0, height / 2.0));
            double angle = 0.0;
            if (vertex != this.root)
            {
                // Starting at 2.5°, half that gap, centers the gap on angle zero.
                angle = angle + (5 * System.Math.PI) / 360;
            }

            double available = 2 * System.Math.PI;
            for (int i = 0; i < children.Count; i++)
            {
                LayoutNode child = children[i];
                double span = available * child.Shift / totalSize;
                // A wedge wider than a half circle is held to π, and the remaining children then
                // share the other π. With radii 3 and 1 at the root, the first span would be 1.5π,
                // so it becomes π and the second gets π·1/1 = π.
                if (span > System.Math.PI)
                {
                    span = System.Math.PI;
                    available = System.Math.PI;
                    totalSize = totalSize - child.Shift;
                }

                child.Offset = span;
            }

            for (int j = 0; j < children.Count; j++)
            {
                LayoutNode child = children[j];
                double halfSpan = child.Offset / 2.0;
                angle = angle + halfSpan;
                child.Extent = angle;
                angle = angle + halfSpan;
                // The child's center is set far enough out that its circle fits inside its wedge,
                // and never closer than just outside this vertex's box.
                double distance = System.Math.Max(halfDiagonal + child.Shift, child.Shift / System.Math.Sin(halfSpan));
                child.Change = distance;
                double outerDistance = System.Math.Max(halfDiagonal + 2.0 * child.Shift, child.Shift + child.Shift / System.Math.Sin(halfSpan));
                // This far edge of the child's circle joins the box corners as input for the
                // enclosing circle.
                PointD item = new PointD(outerDistance * System.Math.Cos(child.Extent), outerDistance * System.Math.Sin(child.Extent));
                points.Add(item);
            }

            if (children.Count > 0)
            {
                Circle circle = Circle.FromPoints(points);
                node.Shift = circle.Radius;
                // Prelim and Modifier hold the offset of the enclosing circle's center from the
                // box center.
                node.Prelim = circle.CenterX;
                node.Modifier = circle.CenterY;
            }
            else
            {
                node.Shift = halfDiagonal;
                node.Prelim = node.Modifier = 0.0;
            }

            node.Children = children;
            return node;
        }

        private void PlaceNode(LayoutNode node, PointD position, double rotation)
        {
            double angle = rotation;
            if (node.Owner != root)
            {
                angle = angle + (System.Math.PI - node.Extent);
            }

            // The position argument marks where this node's circle center lands, so the vertex
            // center is found by subtracting that offset.
            PointD center = new PointD(position.X - node.Prelim, position.Y - node.Modifier);
            foreach (LayoutNode item in node.Children)
            {
                PointD childPosition = new PointD(center.X + item.Change * System.Math.Cos(item.Extent), center.Y + item.Change * System.Math.Sin(item.Extent));
                childPosition = GeometryUtil.RotateAround(childPosition, position, angle);
                PlaceNode(item, childPosition, angle);
            }

            center = GeometryUtil.RotateAround(center, position, angle);
            // The stored point is the vertex's box center after rotation about its circle center.
            vertexPoints[node.Owner] = center;
        }

        private static double GetWidth(Vertex vertex)
        {
            return (double)vertex.Traits[LayoutTraits.Width];
        }

        private static double GetHeight(Vertex vertex)
        {
            return (double)vertex.Traits[LayoutTraits.Height];
        }

        public Dictionary<Vertex, PointD> VertexPoints
        {
            get
            {
                return vertexPoints;
            }
        }
    }
}
