/*
 * Builds the byte cost grid that link routing searches, one cell per RoutingOptions.GridSize
 * square measured from the routing bounds. A cell value of 255 marks a blocked cell, and lower
 * values add cost. CreateGrid reuses or enlarges the three arrays, blocks the outer border, and
 * then calls FillFlowMatrix. FillFlowMatrix rasterizes the visible items: obstacle nodes block
 * cells, and unfolded containers may block only their outline. Other cascading links raise their
 * cells to the crossing cost, and bands around nodes get costs that fall off with distance. The
 * getters return the arrays themselves, and Width and Height give the part in use.
 */
using System;
using Windows.Foundation;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming
{
    class RoutingGrid : IxvoTran.Layout.RoutingGrid
    {
        /// <summary>
        /// Because this is the largest byte value, the "raise only if lower" checks for crossing
        /// and vicinity costs can never downgrade a blocked cell.
        /// </summary>
        const byte Obstacle = 255;

        Diagram diagram;
        byte[,] nodesFlow;
        PathNode[,] nodes;
        PathNode[,] nodeList;
        int width;
        int height;

        public RoutingGrid(Diagram owner)
        {
            this.diagram = owner;

            nodesFlow = null;
            nodes = null;
            nodeList = null;
        }

        public void CreateGrid(int width, int height, Rect bounds, DiagramLink link, DiagramItemCollection items)
        {
            int oldWidth = 0, oldHeight = 0;
            if (nodesFlow != null)
            {
                oldWidth = nodesFlow.GetLength(0);
                oldHeight = nodesFlow.GetLength(1);
            }

            // The arrays only grow. For example, old 40×30 with a request for 50×20 allocates
            // 50×30, so the arrays can exceed the width and height in use.
            if (nodesFlow == null || oldWidth < width || oldHeight < height)
            {
                int newWidth = Math.Max(oldWidth, width);
                int newHeight = Math.Max(oldHeight, height);

                nodesFlow = new byte[newWidth, newHeight];
                nodes = new PathNode[newWidth, newHeight];
                nodeList = new PathNode[newWidth, newHeight];
            }
            else
            {
                // Reused arrays are zeroed so that costs and path data from an earlier grid do not
                // carry over.
                Array.Clear(nodesFlow, 0, nodesFlow.Length);
                Array.Clear(nodes, 0, nodes.Length);
                Array.Clear(nodeList, 0, nodeList.Length);
            }

            for (int i = 0; i < width; i++)
            {
                nodesFlow[i, 0] = Obstacle;
                nodesFlow[i, height - 1] = Obstacle;
            }
            // This starts at 1 because the top and bottom loop already blocked the corner cells.
            for (int i = 1; i < height - 1; i++)
            {
                nodesFlow[0, i] = Obstacle;
                nodesFlow[width - 1, i] = Obstacle;
            }

            this.width = width;
            this.height = height;

            FillFlowMatrix(bounds, link, width, height, items);
        }

        void FillFlowMatrix(Rect bounds, DiagramLink link, int width, int height, DiagramItemCollection items)
        {
            RoutingOptions schema = diagram.RoutingOptions;
            double gridSize = schema.GridSize;
            byte crossingCost = schema.CrossingCost;

            // When no collection is given, all of the diagram's items are rasterized.
            if (items == null)
                items = diagram.Items;

            foreach (DiagramItem item in items)
            {
                if (!diagram.IsItemVisible(item))
                    continue;

                // Links count only when a crossing cost is set, and the link being routed never
                // counts against itself.
                if (item is DiagramLink && crossingCost > 0)
                {
                    if (item != link)
                    {
                        DiagramLink drawnByMeLink = item as DiagramLink;

                        // Only cascading links are marked. Each segment is treated as vertical
                        // when both ends share a column, and otherwise as horizontal along the
                        // starting row.
                        if (drawnByMeLink.Shape == LinkShape.Cascading)
                        {
                            Point p = drawnByMeLink.ControlPoints[0];
                            // The cell is the offset from the bounds divided by the grid size,
                            // truncated. For example, Left 100, grid 10 and X 137 give column 3.
                            // Truncation also maps offsets in (−grid, 0) to 0.
                            PointI oldPoint = new PointI((int)((p.X - bounds.Left) / gridSize),
                                (int)((p.Y - bounds.Top) / gridSize));

                            for (int i = 0; i < drawnByMeLink.ControlPoints.Count - 1; i++)
                            {
                                Point p1 = drawnByMeLink.ControlPoints[i + 1];
                                PointI newPoint = new PointI((int)((p1.X - bounds.Left) / gridSize),
                                    (int)((p1.Y - bounds.Top) / gridSize));

                                if (!oldPoint.Equals(newPoint))
                                {
                                    if (oldPoint.X == newPoint.X)
                                    {
                                        // A vertical segment is marked only if its column lies
                                        // inside the grid, and its row span is clamped to
                                        // 0..height−1.
                                        if (oldPoint.X >= 0 && oldPoint.X < width)
                                        {
                                            int begin = Math.Min(oldPoint.Y, newPoint.Y);
                                            begin = Math.Max(0, begin);
                                            int end = Math.Max(oldPoint.Y, newPoint.Y);
                                            end = Math.Min(height - 1, end);
                                            for (int j = begin; j <= end; j++)
                                                if (nodesFlow[oldPoint.X, j] < crossingCost)
                                                    nodesFlow[oldPoint.X, j] = crossingCost;
                                        }
                                    }
                                    else if (oldPoint.Y >= 0 && oldPoint.Y < height)
                                    {
                                        int begin = Math.Min(oldPoint.X, newPoint.X);
                                        begin = Math.Max(0, begin);
                                        int end = Math.Max(oldPoint.X, newPoint.X);
                                        end = Math.Min(width - 1, end);
                                        for (int j = begin; j <= end; j++)
                                            if (nodesFlow[j, oldPoint.Y] < crossingCost)
                                                nodesFlow[j, oldPoint.Y] = crossingCost;
                                    }
                                }

                                oldPoint = newPoint;
                            }
                        }
                    }
                }
                else if (item is DiagramNode)
                {
                    DiagramNode node = item as DiagramNode;
                    if (!node.Obstacle)
                        continue;

                    // The rotated bounds are clipped to the routing area, and nodes that fall
                    // entirely outside it are skipped.
                    Rect nodeBounds = node.GetRotatedBounds();

                    Rect intersection = bounds;
                    intersection.Intersect(nodeBounds);
                    if (!intersection.IsEmpty)
                    {
                        PointI minPoint = new PointI((int)((intersection.Left - bounds.Left) / gridSize),
                            (int)((intersection.Top - bounds.Top) / gridSize));
                        PointI maxPoint = new PointI((int)((intersection.Right - bounds.Left) / gridSize),
                            (int)((intersection.Bottom - bounds.Top) / gridSize));

                        // This clamps the cells, because an edge lying exactly on the area's right
                        // or bottom border divides to width or height.
                        if (minPoint.X < 0) minPoint.X = 0;
                        if (minPoint.Y < 0) minPoint.Y = 0;
                        if (maxPoint.X >= width) maxPoint.X = width - 1;
                        if (maxPoint.Y >= height) maxPoint.Y = height - 1;

                        ContainerNode container = node as ContainerNode;

                        // For an unfolded container, if the link's origin and destination are both
                        // inside it or both outside it, only its outline is blocked so routes can
                        // run within it. If exactly one end is inside, the container blocks
                        // nothing. Folded containers and ordinary nodes block their whole
                        // rectangle.
                        if (container != null && !container.Folded)
                        {
                            bool o = container.ContainsRecursively(link.Origin);
                            bool d = container.ContainsRecursively(link.Destination);
                            if (o == d)
                            {
                                for (int i = minPoint.X; i <= maxPoint.X; i++)
                                {
                                    nodesFlow[i, minPoint.Y] = Obstacle;
                                    nodesFlow[i, maxPoint.Y] = Obstacle;
                                }

                                for (int i = minPoint.Y; i <= maxPoint.Y; i++)
                                {
                                    nodesFlow[minPoint.X, i] = Obstacle;
                                    nodesFlow[maxPoint.X, i] = Obstacle;
                                }
                            }
                        }
                        else
                        {
                            for (int i = minPoint.X; i <= maxPoint.X; i++)
                                for (int j = minPoint.Y; j <= maxPoint.Y; j++)
                                    nodesFlow[i, j] = Obstacle;
                        }

                        if (schema.NodeVicinityCost != 0)
                        {
                            // Ring k lies k cells outside the node rectangle and costs
                            // NodeVicinityCost / k. For example, with cost 100, size 30 and grid
                            // 10, the three rings cost 100, 50 and 33, truncated to a byte. Each
                            // ring edge is drawn only when it lies inside the grid, is clamped at
                            // the ends, and only raises existing costs.
                            for (int k = 1; k <= schema.NodeVicinitySize / gridSize; k++)
                            {
                                byte currentCost = (byte)(schema.NodeVicinityCost / k);
                                    
                                int zoneMinX = Math.Max(0, minPoint.X - k);
                                int zoneMaxX = Math.Min(width - 1, maxPoint.X + k);
                                int zoneMinY = Math.Max(0, minPoint.Y - k);
                                int zoneMaxY = Math.Min(height - 1, maxPoint.Y + k);

                                int newY = minPoint.Y - k;
                                if (newY >= 0) // top
                                    for (int x = zoneMinX; x <= zoneMaxX; x++)
                                        if (nodesFlow[x, newY] < currentCost)
                                            nodesFlow[x, newY] = currentCost;

                                newY = maxPoint.Y + k;
                                if (newY <= zoneMaxY) // bottom
                                    for (int x = zoneMinX; x <= zoneMaxX; x++)
                                        if (nodesFlow[x, newY] < currentCost)
                                            nodesFlow[x, newY] = currentCost;
    
                                int newX = minPoint.X - k;
                                if (newX >= 0) // left
                                    for (int y = zoneMinY; y <= zoneMaxY; y++)
                                        if (nodesFlow[newX, y] < currentCost)
                                            nodesFlow[newX, y] = currentCost;

                                newX = maxPoint.X + k;
                                if (newX <= zoneMaxX) // right
                                    for (int y = zoneMinY; y <= zoneMaxY; y++)
                                        if (nodesFlow[newX, y] < currentCost)
                                            nodesFlow[newX, y] = currentCost;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// These return the live arrays, so writes by the caller change this grid until the next
        /// CreateGrid.
        /// </summary>
        public byte[,] GetNodesFlow()
        {
            return nodesFlow;
        }

        public PathNode[,] GetNodes()
        {
            return nodes;
        }

        public PathNode[,] GetNodeList()
        {
            return nodeList;
        }

        /// <summary>
        /// This is the number of rows in use, which can be smaller than the arrays' second
        /// dimension after reuse.
        /// </summary>
        public int Height
        {
            get { return height; }
        }

        public int Width
        {
            get { return width; }
        }
    }
}
