/*
 * Pushes top-level diagram nodes together along one axis, then can slide whole clusters to shorten
 * the links between them, and finally reshapes link bends to follow the moved link ends. Compact
 * drives the whole process. It snapshots link control points and builds a constraint graph whose
 * edges join nodes that share space on the other axis. It then places each node in topological
 * order just past its predecessors, with the BM and PM calls on the undo manager bracketing all
 * changes. The private helpers measure and move components and count or measure links, reading the
 * links of attached nodes as well as the node itself.
 */
namespace A
{
    using IxvoTran.Diagramming.Wpf;
    using IxvoTran.Graphs;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    internal class NodeCompactor
    {
        /// <summary>
        /// The diagram whose nodes and links Compact moves, set once by the constructor.
        /// </summary>
        private Diagram diagram;

        // Methods
        internal NodeCompactor(Diagram diagram)
        {
            this.diagram = diagram;
        }

        /// <summary>
        /// Orientation picks the axis that shrinks: Horizontal moves X, and any other value moves
        /// Y. Spacing is the gap left before each node, and alignComponents turns on the
        /// cluster-sliding pass.
        /// </summary>
        public void Compact(Orientation orientation, double spacing, bool alignComponents)
        {
            // Control points are cloned before any node moves. The final loop compares these
            // copies with the new link ends to decide which links to reshape.
            Dictionary<DiagramLink, PointCollection> originalPoints = new Dictionary<DiagramLink, PointCollection>();
            foreach (DiagramLink link in diagram.Links)
            {
                originalPoints[link] = link.ControlPoints.Clone();
            }
            // Nodes with a MasterGroup are left out; only nodes where it is null become vertices.
            List<DiagramNode> nodes = new List<DiagramNode>();
            foreach (DiagramNode node in diagram.Nodes)
            {
                if (node.MasterGroup == null)
                {
                    nodes.Add(node);
                }
            }
            // Sorting by position on the compaction axis means every edge added below runs from an
            // earlier node to a later one. List.Sort is not stable, so nodes at equal coordinates
            // come out in no fixed order.
            if (orientation == Orientation.Horizontal)
            {
                nodes.Sort(new HorizontalPositionComparer());
            }
            else
            {
                nodes.Sort(new VerticalPositionComparer());
            }
            Graph graph = new Graph();
            Dictionary<DiagramNode, Vertex> vertices = new Dictionary<DiagramNode, Vertex>();
            for (int i = 0; i < nodes.Count; i++)
            {
                DiagramNode current = nodes[i];
                Vertex vertex = graph.AddVertex();
                vertex.Data = current;
                vertices[current] = vertex;
                // Each new node is compared with every node before it. An edge means the two share
                // some span on the other axis, so they must keep their order on the compaction
                // axis. Example: when compacting horizontally, nodes at Y 0–50 and Y 40–90 get an
                // edge, while one at Y 100–150 gets none.
                for (int j = 0; j < i; j++)
                {
                    DiagramNode previous = nodes[j];
                    if (orientation == Orientation.Horizontal)
                    {
                        if (OverlapsVertically(previous, current))
                        {
                            graph.AddEdge(vertices[previous], vertex);
                        }
                    }
                    else if (OverlapsHorizontally(previous, current))
                    {
                        graph.AddEdge(vertices[previous], vertex);
                    }
                }
            }
            // TopologicalSort returns null when it finds no order; MakeAcyclic then runs and the
            // sort is retried. If the result is still null, the method returns without moving
            // anything or calling the undo manager.
            int[] order = graph.TopologicalSort();
            if (order == null)
            {
                graph.MakeAcyclic();
                order = graph.TopologicalSort();
            }
            if (order != null)
            {
                // BM here and PM at the end bracket every node move and link change made by this
                // call.
                diagram.UndoManager.BM(HCM.K(41313));
                // Topological order guarantees that a node's predecessors already have their new
                // bounds before it reads their Right or Bottom.
                foreach (int index in order)
                {
                    Vertex vertex = graph.Vertices[index];
                    DiagramNode node = (DiagramNode) vertex.Data;
                    Rect bounds = node.Bounds;
                    // A node with no predecessor goes to the diagram's left (or top) edge plus
                    // spacing.
                    if (vertex.InEdges.Count == 0)
                    {
                        if (orientation == Orientation.Horizontal)
                        {
                            bounds.X = diagram.Bounds.Left + spacing;
                        }
                        else
                        {
                            bounds.Y = diagram.Bounds.Top + spacing;
                        }
                    }
                    else if (orientation == Orientation.Horizontal)
                    {
                        // The new X is the largest Right among the predecessors, never less than
                        // the diagram's left, plus spacing. Example: left 0, predecessors ending
                        // at 50 and 80, and spacing 10 give X = 90. Edges were chosen by overlap
                        // on Y, which this never changes, so they stay valid after the move.
                        double left = diagram.Bounds.Left;
                        foreach (Edge edge in vertex.InEdges)
                        {
                            Vertex origin = edge.Origin;
                            DiagramNode originNode = (DiagramNode) origin.Data;
                            double right = originNode.Bounds.Right;
                            left = Math.Max(left, right);
                        }
                        bounds.X = left + spacing;
                    }
                    else
                    {
                        // The same rule on the Y axis: the largest Bottom among the predecessors,
                        // at least the diagram's top, plus spacing.
                        double top = diagram.Bounds.Top;
                        foreach (Edge edge in vertex.InEdges)
                        {
                            Vertex origin = edge.Origin;
                            DiagramNode originNode = (DiagramNode) origin.Data;
                            double bottom = originNode.Bounds.Bottom;
                            top = Math.Max(top, bottom);
                        }
                        bounds.Y = top + spacing;
                    }
                    node.Bounds = bounds;
                }
                // Connected components of the constraint graph are clusters that share no overlap
                // edge with each other. This pass slides each one along the compaction axis
                // relative to the largest component.
                if (alignComponents && nodes.Count > 0)
                {
                    Graph[] connectedComponents = graph.GetConnectedComponents();
                    // GetLargestComponent keeps the first component with the most vertices, and
                    // nodes.Count > 0 ensures one exists. largestBounds is measured once, and the
                    // largest component itself is never moved.
                    Graph largest = GetLargestComponent(connectedComponents);
                    Rect largestBounds = GetBounds(largest);
                    bool horizontal = orientation == Orientation.Horizontal;
                    List<Graph> unlinkedComponents = new List<Graph>();
                    foreach (Graph component in connectedComponents)
                    {
                        if (component != largest)
                        {
                            // A component with no links to the largest is deferred if it links to
                            // anything outside itself. Otherwise it stays where it is.
                            if (CountLinksBetween(component, largest) == 0)
                            {
                                if (CountExternalLinks(component) > 0)
                                {
                                    unlinkedComponents.Add(component);
                                }
                                continue;
                            }
                            // The component's leading edge is tried every 20 units from the
                            // largest component's start toward its end. The position with the
                            // smallest summed link length to the largest is kept, and ties keep
                            // the earlier position. Example: if the largest spans X 0 to 100, the
                            // positions 0, 20, 40, 60 and 80 are tried.
                            double minLength = double.MaxValue;
                            double bestPosition = 0.0;
                            if (horizontal)
                            {
                                double x = largestBounds.X;
                                while (x < largestBounds.Right)
                                {
                                    MoveTo(component, x, horizontal);
                                    double length = GetLinkLengthBetween(largest, component, horizontal);
                                    length = Math.Abs(length);
                                    if (length < minLength)
                                    {
                                        minLength = length;
                                        bestPosition = x;
                                    }
                                    x += 20.0;
                                }
                                // The component ends at the best position found, replacing the
                                // last trial move.
                                MoveTo(component, bestPosition, horizontal);
                            }
                            else
                            {
                                // The same sweep on the Y axis, from the largest component's top
                                // toward its bottom.
                                double y = largestBounds.Y;
                                while (y < largestBounds.Bottom)
                                {
                                    MoveTo(component, y, horizontal);
                                    double length = GetLinkLengthBetween(largest, component, horizontal);
                                    length = Math.Abs(length);
                                    if (length < minLength)
                                    {
                                        minLength = length;
                                        bestPosition = y;
                                    }
                                    y += 20.0;
                                }
                                MoveTo(component, bestPosition, horizontal);
                            }
                        }
                    }
                    // Deferred components run after the others, so nodes in other components that
                    // their links reach have already been moved by the loop above. Their score is
                    // the length of every link that leaves the component, not only links to the
                    // largest.
                    foreach (Graph component in unlinkedComponents)
                    {
                        double minLength = double.MaxValue;
                        double bestPosition = 0.0;
                        if (horizontal)
                        {
                            double x = largestBounds.X;
                            while (x < largestBounds.Right)
                            {
                                MoveTo(component, x, horizontal);
                                double length = GetExternalLinkLength(component, horizontal);
                                length = Math.Abs(length);
                                if (length < minLength)
                                {
                                    minLength = length;
                                    bestPosition = x;
                                }
                                x += 20.0;
                            }
                            MoveTo(component, bestPosition, horizontal);
                        }
                        else
                        {
                            double y = largestBounds.Y;
                            while (y < largestBounds.Bottom)
                            {
                                MoveTo(component, y, horizontal);
                                double length = GetExternalLinkLength(component, horizontal);
                                length = Math.Abs(length);
                                if (length < minLength)
                                {
                                    minLength = length;
                                    bestPosition = y;
                                }
                                y += 20.0;
                            }
                            MoveTo(component, bestPosition, horizontal);
                        }
                    }
                }
                // Each link whose ends moved has its interior bends remapped. They are shifted by
                // the start point's move and stretched per axis by the ratio of the new end-to-end
                // span to the old one; a zero old span keeps scale 1. Example: old ends (0,0) and
                // (100,50) and new ends (20,0) and (220,50) give scaleX 2 and scaleY 1, so a bend
                // at (50,10) moves to (120,10).
                foreach (DiagramLink link in diagram.Links)
                {
                    PointCollection controlPoints = originalPoints[link];
                    int lastIndex = controlPoints.Count - 1;
                    Point oldStart = controlPoints[0];
                    Point oldEnd = controlPoints[lastIndex];
                    if ((oldStart != link.StartPoint) || (oldEnd != link.EndPoint))
                    {
                        double oldWidth = oldEnd.X - oldStart.X;
                        double oldHeight = oldEnd.Y - oldStart.Y;
                        double newWidth = link.EndPoint.X - link.StartPoint.X;
                        double newHeight = link.EndPoint.Y - link.StartPoint.Y;
                        double scaleX = (oldWidth != 0.0) ? (newWidth / oldWidth) : 1.0;
                        double scaleY = (oldHeight != 0.0) ? (newHeight / oldHeight) : 1.0;
                        double offsetX = link.StartPoint.X - oldStart.X;
                        double offsetY = link.StartPoint.Y - oldStart.Y;
                        // Only the interior indexes 1 to lastIndex - 1 are rewritten. Each new
                        // point is computed from the cloned copy, not the live list, so earlier
                        // writes do not affect later ones.
                        for (int k = 1; k < lastIndex; k++)
                        {
                            Point point = link.ControlPoints[k];
                            point.X = oldStart.X + offsetX + (scaleX * (controlPoints[k].X - oldStart.X));
                            point.Y = oldStart.Y + offsetY + (scaleY * (controlPoints[k].Y - oldStart.Y));
                            link.ControlPoints[k] = point;
                        }
                        link.UpdateFromPoints(false);
                    }
                }
                diagram.UndoManager.PM();
            }
        }

        /// <summary>
        /// Gives every node of a component the same brush, cycling through nine brushes by index.
        /// For example, index 10 picks 10 % 9 = 1, which is Red.
        /// </summary>
        private void ColorComponent(Graph component, int index)
        {
            System.Windows.Media.SolidColorBrush[] brushArray = new System.Windows.Media.SolidColorBrush[] { System.Windows.Media.Brushes.Gray, System.Windows.Media.Brushes.Red, System.Windows.Media.Brushes.Blue, System.Windows.Media.Brushes.Pink, System.Windows.Media.Brushes.Green, System.Windows.Media.Brushes.Yellow, System.Windows.Media.Brushes.Cyan, System.Windows.Media.Brushes.Orange, System.Windows.Media.Brushes.Brown };
            foreach (Vertex vertex in component.Vertices)
            {
                DiagramNode node = (DiagramNode) vertex.Data;
                node.Brush = brushArray[index % brushArray.Length];
            }
        }

        /// <summary>
        /// Places the component so that its bounding box's left (or top) edge lands on position, by
        /// offsetting all its nodes by the difference. For example, bounds X 40 and position 100
        /// shift each node by 60.
        /// </summary>
        private void MoveTo(Graph component, double position, bool horizontal)
        {
            Rect rect = GetBounds(component);
            if (horizontal)
            {
                Offset(component, position - rect.X, horizontal);
            }
            else
            {
                Offset(component, position - rect.Y, horizontal);
            }
        }

        /// <summary>
        /// Each node is passed to BDM with distance on the chosen axis and zero on the other.
        /// </summary>
        private void Offset(Graph component, double distance, bool horizontal)
        {
            foreach (Vertex vertex in component.Vertices)
            {
                DiagramNode node = (DiagramNode) vertex.Data;
                if (horizontal)
                {
                    node.BDM(distance, 0.0);
                }
                else
                {
                    node.BDM(0.0, distance);
                }
            }
        }

        /// <summary>
        /// Unites the bounds of all the component's nodes. With no vertices the nullable stays
        /// empty, and reading Value throws InvalidOperationException.
        /// </summary>
        private Rect GetBounds(Graph component)
        {
            Rect? bounds = null;
            foreach (Vertex vertex in component.Vertices)
            {
                DiagramNode node = (DiagramNode) vertex.Data;
                if (!bounds.HasValue)
                {
                    bounds = new Rect?(node.Bounds);
                    continue;
                }
                bounds = new Rect?(Rect.Union(bounds.Value, node.Bounds));
            }
            return bounds.Value;
        }

        /// <summary>
        /// Starts from the node's own GetAllOutgoingLinks result and recursively appends the links
        /// of each node attached to its SubordinateGroup. Links from attached nodes at any depth
        /// therefore count for the top node.
        /// </summary>
        private DiagramLinkCollection GetOutgoingLinks(DiagramNode node)
        {
            DiagramLinkCollection allOutgoingLinks = node.GetAllOutgoingLinks();
            if (node.SubordinateGroup != null)
            {
                foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes)
                {
                    DiagramLinkCollection other = this.GetOutgoingLinks(attached);
                    foreach (DiagramLink link in other)
                    {
                        allOutgoingLinks.Add(link);
                    }
                }
            }
            return allOutgoingLinks;
        }

        /// <summary>
        /// Mirror of GetOutgoingLinks for incoming links, including those of attached nodes at
        /// every depth.
        /// </summary>
        private DiagramLinkCollection GetIncomingLinks(DiagramNode node)
        {
            DiagramLinkCollection allIncomingLinks = node.GetAllIncomingLinks();
            if (node.SubordinateGroup != null)
            {
                foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes)
                {
                    DiagramLinkCollection other = this.GetIncomingLinks(attached);
                    foreach (DiagramLink link in other)
                    {
                        allIncomingLinks.Add(link);
                    }
                }
            }
            return allIncomingLinks;
        }

        /// <summary>
        /// Counts links from first's nodes into second, plus links from second into first's nodes.
        /// Ends are resolved with FYM(null) and an as cast, so an end that is not a DiagramNode
        /// never matches.
        /// </summary>
        private int CountLinksBetween(Graph first, Graph second)
        {
            List<DiagramNode> firstNodes = new List<DiagramNode>();
            foreach (Vertex vertex in first.Vertices)
            {
                firstNodes.Add((DiagramNode) vertex.Data);
            }
            List<DiagramNode> secondNodes = new List<DiagramNode>();
            foreach (Vertex vertex in second.Vertices)
            {
                secondNodes.Add((DiagramNode) vertex.Data);
            }
            int count = 0;
            foreach (DiagramNode node in firstNodes)
            {
                foreach (DiagramLink link in this.GetOutgoingLinks(node))
                {
                    DiagramNode destination = link.Destination.FYM(null) as DiagramNode;
                    if (secondNodes.Contains(destination))
                    {
                        count++;
                    }
                }
                foreach (DiagramLink link in this.GetIncomingLinks(node))
                {
                    DiagramNode origin = link.Origin.FYM(null) as DiagramNode;
                    if (secondNodes.Contains(origin))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Counts links of the component's nodes whose other end is not among those nodes. An end
        /// that resolves to null is not in the list either, so it counts as external.
        /// </summary>
        private int CountExternalLinks(Graph component)
        {
            List<DiagramNode> nodes = new List<DiagramNode>();
            foreach (Vertex vertex in component.Vertices)
            {
                nodes.Add((DiagramNode) vertex.Data);
            }
            int count = 0;
            foreach (DiagramNode node in nodes)
            {
                foreach (DiagramLink link in this.GetOutgoingLinks(node))
                {
                    DiagramNode destination = link.Destination.FYM(null) as DiagramNode;
                    if (!nodes.Contains(destination))
                    {
                        count++;
                    }
                }
                foreach (DiagramLink link in this.GetIncomingLinks(node))
                {
                    DiagramNode origin = link.Origin.FYM(null) as DiagramNode;
                    if (!nodes.Contains(origin))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Sums, over links between the two components, the absolute distance between the end
        /// nodes' centers along the compaction axis only; the other axis is ignored. Links are
        /// found through first's nodes, both outgoing and incoming.
        /// </summary>
        private double GetLinkLengthBetween(Graph first, Graph second, bool horizontal)
        {
            List<DiagramNode> firstNodes = new List<DiagramNode>();
            foreach (Vertex vertex in first.Vertices)
            {
                firstNodes.Add((DiagramNode) vertex.Data);
            }
            List<DiagramNode> secondNodes = new List<DiagramNode>();
            foreach (Vertex vertex in second.Vertices)
            {
                secondNodes.Add((DiagramNode) vertex.Data);
            }
            double length = 0.0;
            foreach (DiagramNode node in firstNodes)
            {
                foreach (DiagramLink link in this.GetOutgoingLinks(node))
                {
                    DiagramNode destination = link.Destination.FYM(null) as DiagramNode;
                    DiagramNode origin = link.Origin.FYM(null) as DiagramNode;
                    if (((destination != null) && secondNodes.Contains(destination)) && horizontal)
                    {
                        length += Math.Abs((double) (destination.GetCenter().X - origin.GetCenter().X));
                        continue;
                    }
                    if ((destination != null) && secondNodes.Contains(destination))
                    {
                        length += Math.Abs((double) (destination.GetCenter().Y - origin.GetCenter().Y));
                    }
                }
                foreach (DiagramLink link in this.GetIncomingLinks(node))
                {
                    DiagramNode destination = link.Destination.FYM(null) as DiagramNode;
                    DiagramNode origin = link.Origin.FYM(null) as DiagramNode;
                    if (((origin != null) && secondNodes.Contains(origin)) && horizontal)
                    {
                        length += Math.Abs((double) (destination.GetCenter().X - origin.GetCenter().X));
                        continue;
                    }
                    if ((origin != null) && secondNodes.Contains(origin))
                    {
                        length += Math.Abs((double) (destination.GetCenter().Y - origin.GetCenter().Y));
                    }
                }
            }
            return length;
        }

        /// <summary>
        /// Like GetLinkLengthBetween, but sums over links whose far end lies outside the component,
        /// in any other component.
        /// </summary>
        private double GetExternalLinkLength(Graph component, bool horizontal)
        {
            List<DiagramNode> nodes = new List<DiagramNode>();
            foreach (Vertex vertex in component.Vertices)
            {
                nodes.Add((DiagramNode) vertex.Data);
            }
            double length = 0.0;
            foreach (DiagramNode node in nodes)
            {
                foreach (DiagramLink link in this.GetOutgoingLinks(node))
                {
                    DiagramNode destination = link.Destination.FYM(null) as DiagramNode;
                    DiagramNode origin = link.Origin.FYM(null) as DiagramNode;
                    if (((destination != null) && !nodes.Contains(destination)) && horizontal)
                    {
                        length += Math.Abs((double) (destination.GetCenter().X - origin.GetCenter().X));
                        continue;
                    }
                    if ((destination != null) && !nodes.Contains(destination))
                    {
                        length += Math.Abs((double) (destination.GetCenter().Y - origin.GetCenter().Y));
                    }
                }
                foreach (DiagramLink link in this.GetIncomingLinks(node))
                {
                    DiagramNode destination = link.Destination.FYM(null) as DiagramNode;
                    DiagramNode origin = link.Origin.FYM(null) as DiagramNode;
                    if (((origin != null) && !nodes.Contains(link.Origin)) && horizontal)
                    {
                        length += Math.Abs((double) (destination.GetCenter().X - origin.GetCenter().X));
                        continue;
                    }
                    if ((origin != null) && !nodes.Contains(link.Origin))
                    {
                        length += Math.Abs((double) (destination.GetCenter().Y - origin.GetCenter().Y));
                    }
                }
            }
            return length;
        }

        /// <summary>
        /// The strict &gt; keeps the first of several equally large components. The result is null
        /// when the array is empty or every component has no vertices.
        /// </summary>
        private Graph GetLargestComponent(Graph[] components)
        {
            Graph largest = null;
            int maxCount = 0;
            foreach (Graph component in components)
            {
                if (component.Vertices.Count > maxCount)
                {
                    maxCount = component.Vertices.Count;
                    largest = component;
                }
            }
            return largest;
        }

        /// <summary>
        /// The comparisons are inclusive, so rectangles that only touch count as overlapping: Top 0
        /// to Bottom 50 and Top 50 to Bottom 90 give true.
        /// </summary>
        private bool OverlapsVertically(DiagramNode first, DiagramNode second)
        {
            Rect bounds = first.Bounds;
            Rect otherBounds = second.Bounds;
            return ((bounds.Top <= otherBounds.Bottom) && (otherBounds.Top <= bounds.Bottom));
        }

        private bool OverlapsHorizontally(DiagramNode first, DiagramNode second)
        {
            Rect bounds = first.Bounds;
            Rect otherBounds = second.Bounds;
            return ((bounds.Left <= otherBounds.Right) && (otherBounds.Left <= bounds.Right));
        }

        // Nested Types
        private class VerticalPositionComparer : IComparer<DiagramNode>
        {
            /// <summary>
            /// Orders nodes by the top edge of their bounds, smallest first.
            /// </summary>
            public int Compare(DiagramNode node1, DiagramNode node2)
            {
                double y = node1.Bounds.Y;
                return y.CompareTo(node2.Bounds.Y);
            }
        }

        private class HorizontalPositionComparer : IComparer<DiagramNode>
        {
            /// <summary>
            /// Orders nodes by the left edge of their bounds, smallest first.
            /// </summary>
            public int Compare(DiagramNode node1, DiagramNode node2)
            {
                double x = node1.Bounds.X;
                return x.CompareTo(node2.Bounds.X);
            }
        }
    }
}
