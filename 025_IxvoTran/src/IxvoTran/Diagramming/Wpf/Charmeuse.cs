/*
 * Builds the per-cell cost grid that orthogonal link routing searches, plus a binary min-heap for
 * ordering search nodes. AutoRoutingContext holds a byte canvas indexed [column, row], where 0
 * adds no cost, 255 blocks a cell and values in between add to a step's cost, together with two
 * node grids of the same size that the router uses as open and closed lookups. PrepareCanvas must
 * run before routing on a context made with the one-argument constructor, since that constructor
 * leaves all three arrays null. PrepareCanvas sizes or reuses the arrays, walls off the outer ring
 * and then marks diagram items, while the copying constructor starts from another context's
 * finished canvas instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using IxvoTran.Geometry2D;

namespace IxvoTran.Diagramming.Wpf
{
    internal class AutoRoutingContext : RoutingContext
    {
        private Diagram parent;
        /// <summary>
        /// Indexed [x, y]. After a reuse it can be larger than columnCount by rowCount, so those
        /// counts, not the array lengths, give the live area.
        /// </summary>
        private byte[,] canvas;
        /// <summary>
        /// Search nodes by cell: nodeStorage holds the nodes currently in the router's open list
        /// and closedStorage those already expanded. Both must be empty when a search starts, so
        /// PrepareCanvas clears them together with the canvas.
        /// </summary>
        private OrthoLinkPathSearchNode[,] nodeStorage;
        private OrthoLinkPathSearchNode[,] closedStorage;
        private int rowCount, columnCount;

        public AutoRoutingContext(Diagram parent)
        {
            this.parent = parent;
            canvas = null;
            nodeStorage = null;
            closedStorage = null;
        }

        /// <summary>
        /// Copies the source's canvas, so a route in this context does not change the source's
        /// costs. The node stores start out empty at the size of the copied canvas.
        /// </summary>
        public AutoRoutingContext(Diagram parent, RoutingContext source)
        {
            this.parent = parent;
            rowCount = source.RowCount;
            columnCount = source.ColumnCount;
            canvas = (byte[,])source.GetCanvas().Clone();
            nodeStorage = new OrthoLinkPathSearchNode[canvas.GetLength(0), canvas.GetLength(1)];
            closedStorage = new OrthoLinkPathSearchNode[canvas.GetLength(0), canvas.GetLength(1)];
        }

        public void PrepareCanvas(int width, int height, 
            Rect diagramBounds, DiagramLink tolerateGhosts, DiagramItemCollection items)
        {
            // width is the column count and height the row count. The border loops index width - 1
            // and height - 1, so both must be at least 1.
            rowCount = height;
            columnCount = width;

            int currentWidth = 0, currentHeight = 0;
            if (canvas != null)
            {
                currentWidth = canvas.GetLength(0);
                currentHeight = canvas.GetLength(1);
            }

            // Arrays only grow, each dimension becoming the larger of the old and requested size;
            // an old 50 by 40 canvas with a request of 30 by 60 becomes 50 by 60. Otherwise the
            // existing arrays are reused and zeroed, which also drops any nodes an earlier search
            // left in the node grids.
            if (canvas == null || currentWidth < width || currentHeight < height)
            {
                int newWidth = Math.Max(currentWidth, width);
                int newHeight = Math.Max(currentHeight, height);
                canvas = new byte[newWidth, newHeight];
                nodeStorage = new OrthoLinkPathSearchNode[newWidth, newHeight];
                closedStorage = new OrthoLinkPathSearchNode[newWidth, newHeight];
            }
            else
            {
                Array.Clear(canvas, 0, canvas.Length);
                Array.Clear(nodeStorage, 0, nodeStorage.Length);
                Array.Clear(closedStorage, 0, closedStorage.Length);
            }

            // Sets the first and last row and column of the live area to 255. The router skips 255
            // cells, so it never steps onto this ring, and its unchecked one-cell neighbour
            // lookups stay inside the array for every cell it reached by stepping.
            for (int i = 0; i < width; i++)
            {
                canvas[i, 0] = 0xff;
                canvas[i, height - 1] = 0xff;
            }

            for (int j = 1; j < height - 1; j++)
            {
                canvas[0, j] = 0xff;
                canvas[width - 1, j] = 0xff;
            }

            MarkCanvasOccupiedCells(diagramBounds, tolerateGhosts, width, height, items);
        }

        /// <summary>
        /// Raises canvas costs for visible items: cascading links add CrossingCost along their
        /// segments, and obstacle nodes block their cells and can add a falling vicinity cost
        /// around them. Diagram coordinates map to cells by subtracting diagramBounds' top-left
        /// corner and dividing by GridSize with truncation; with Left 100 and GridSize 10, X 135
        /// lands in column 3. A null items collection means the parent diagram's Items.
        /// </summary>
        private void MarkCanvasOccupiedCells(
            Rect diagramBounds, DiagramLink tolerateGhosts, 
            int canvasWidth, int canvasHeight, DiagramItemCollection items)
        {
            RoutingOptions options = parent.RoutingOptions;
            double cellSize = options.GridSize;
            byte crossingCost = options.CrossingCost;

            if (items == null)
                items = parent.Items;

            if (Diagram.LoggingEnabled)
                Diagram.LogLine("Loop through all items");
                
            foreach (DiagramItem item in items)
            {
                if (!item.Visible) continue;

                // Links are considered only when CrossingCost is above zero. With zero they also
                // fail the DiagramNode test below, so they mark nothing.
                if (item is DiagramLink && crossingCost > 0)
                {
                    DiagramLink link = item as DiagramLink;
                    // The link being routed is never marked.
                    if (item == tolerateGhosts || link == null) continue;

                        if (link.ControlPoints.Count < 2)
                        {
                            if (Diagram.LoggingEnabled)
                                Diagram.LogLine("Link found with less than two control points");
                            continue;
                        }

                        // Only cascading links are marked; links of any other shape add no
                        // crossing cost.
                        if (link.Shape == LinkShape.Cascading)
                        {
                            if (Diagram.LoggingEnabled)
                                Diagram.LogLine("Link found with cascading shape");
                            Point start = link.ControlPoints[0];
                            // Walks consecutive control points as pairs of cells, and a pair that
                            // falls in the same cell marks nothing.
                            PointI Last = new PointI((int)((start.X - diagramBounds.Left) / cellSize), (int)((start.Y - diagramBounds.Top) / cellSize));
                            for (int i = 0; i < link.ControlPoints.Count - 1; i++)
                            {
                                Point current = link.ControlPoints[i + 1];
                                PointI Next = new PointI((int)((current.X - diagramBounds.Left) / cellSize), (int)((current.Y - diagramBounds.Top) / cellSize));
                                if (!Last.Equals(Next))
                                {
                                    // A pair in one column marks a vertical run clamped to the
                                    // canvas rows, and is skipped if that column lies outside the
                                    // canvas. Any other pair is marked as a horizontal run on the
                                    // row of its first point.
                                    if (Last.X == Next.X)
                                    {
                                        if (Last.X >= 0 && Last.X < canvasWidth)
                                        {
                                            int yMin = Math.Min(Last.Y, Next.Y);
                                            yMin = Math.Max(0, yMin);
                                            int yMax = Math.Max(Last.Y, Next.Y);
                                            yMax = Math.Min(canvasHeight - 1, yMax);
                                            // Costs are only raised, so 255 cells and higher
                                            // vicinity costs survive a crossing.
                                            for (int y = yMin; y <= yMax; y++)
                                                if (canvas[Last.X, y] < crossingCost)
                                                    canvas[Last.X, y] = crossingCost;
                                        }
                                    }
                                    else
                                    {
                                        if (Last.Y >= 0 && Last.Y < canvasHeight)
                                        {
                                            int xMin = Math.Min(Last.X, Next.X);
                                            xMin = Math.Max(0, xMin);
                                            int xMax = Math.Max(Last.X, Next.X);
                                            xMax = Math.Min(canvasWidth - 1, xMax);
                                            for (int x = xMin; x <= xMax; x++)
                                                if (canvas[x, Last.Y] < crossingCost)
                                                    canvas[x, Last.Y] = crossingCost;
                                        }
                                    }
                                }

                                Last = Next;
                            }
                        }
                }
                else if (item is DiagramNode)
                {
                    DiagramNode node = item as DiagramNode;

                    // Only nodes flagged as obstacles affect the canvas, and nodes in a group
                    // whose main item is the routed link are skipped.
                    if (node.Obstacle)
                    {
                        if (node.MasterGroup != null &&
                            node.MasterGroup.MainItem == tolerateGhosts)
                            continue;

                        // The returned Rect is used as-is, so a rotated node blocks every cell of
                        // that axis-aligned rectangle.
                        Rect nodeBounds = node.GetRotatedBounds();

                        // find intersect area (diagram space)
                        if (diagramBounds.IntersectsWith(nodeBounds))
                        {
                            Rect result = diagramBounds;
                            result.Intersect(nodeBounds);

                            // convert to cell coordinates
                            PointI topLeft = new PointI((int)((result.Left - diagramBounds.Left) / cellSize),
                                (int)((result.Top - diagramBounds.Top) / cellSize));
                            // Right and Bottom convert the same way, so an edge lying exactly on a
                            // cell line still covers that next cell. With diagramBounds.Left 100
                            // and GridSize 10, a node spanning X 100 to 120 covers columns 0 to 2.
                            PointI bottomRight = new PointI((int)((result.Right - diagramBounds.Left) / cellSize),
                                (int)((result.Bottom - diagramBounds.Top) / cellSize));

                            // clamp (just in case...)
                            if (topLeft.X < 0) topLeft.X = 0;
                            if (topLeft.Y < 0) topLeft.Y = 0;
                            if (topLeft.X >= canvasWidth) topLeft.X = canvasWidth - 1;
                            if (topLeft.Y >= canvasHeight) topLeft.Y = canvasHeight - 1;

                            if (bottomRight.X < 0) bottomRight.X = 0;
                            if (bottomRight.Y < 0) bottomRight.Y = 0;
                            if (bottomRight.X >= canvasWidth) bottomRight.X = canvasWidth - 1;
                            if (bottomRight.Y >= canvasHeight) bottomRight.Y = canvasHeight - 1;

                            ContainerNode container = node as ContainerNode;
                            // avoid containers which will prevent links from being routed
                            if (container != null && !container.Folded)
                            {
                                if (Diagram.LoggingEnabled)
                                    Diagram.LogLine("Item is a container with ommitted area inside");
                                // only draw the side of the container (if we are dealing with a rotated container, this should still work)
                                // unless the corners of the container are within the link's source and destination rectangles - cause in that
                                // case the link would really not have a possibility to leave the container and reach its target
                                bool OriginInside = container.ContainsRecursively(tolerateGhosts.Origin);
                                bool DestinationInside = container.ContainsRecursively(tolerateGhosts.Destination);
                                // When exactly one end of the routed link lies inside, the
                                // container marks nothing at all. Otherwise only its outline cells
                                // become 255, and the interior stays passable.
                                if (OriginInside == DestinationInside)
                                {
                                    for (int i = topLeft.X; i <= bottomRight.X; i++)
                                    {
                                        canvas[i, topLeft.Y] = 0xff;
                                        canvas[i, bottomRight.Y] = 0xff;
                                    }
                                    for (int j = topLeft.Y; j <= bottomRight.Y; j++)
                                    {
                                        canvas[topLeft.X, j] = 0xff;
                                        canvas[bottomRight.X, j] = 0xff;
                                    }
                                }
                            }
                            else
                            {
                                if (Diagram.LoggingEnabled)
                                    Diagram.LogLine("Item is an obstacle ordinary item");
                                // Folded containers and ordinary obstacles block every cell of
                                // their rectangle.
                                for (int i = topLeft.X; i <= bottomRight.X; i++)
                                    for (int j = topLeft.Y; j <= bottomRight.Y; j++)
                                        canvas[i, j] = 0xff;
                            }

                            // Adds rings around the node's cell rectangle, ring i costing
                            // NodeVicinityCost / i and reaching NodeVicinitySize / GridSize rings
                            // out. With cost 60, size 30 and GridSize 10, the rings cost 60, 30
                            // and 20. Like crossing cost, these only raise cells.
                            if (options.NodeVicinityCost != 0)
                            {
                                if (Diagram.LoggingEnabled)
                                    Diagram.LogLine("Node vicinity: bad hack going on");
                                for (int i = 1; i <= options.NodeVicinitySize / cellSize; i++)
                                {
                                    byte vicinityCost = (byte)(options.NodeVicinityCost / i);

                                    int leftBound = Math.Max(0, topLeft.X - i);
                                    int rightBound = Math.Min(canvasWidth - 1, bottomRight.X + i);
                                    int topBound = Math.Max(0, topLeft.Y - i);
                                    int bottomBound = Math.Min(canvasHeight - 1, bottomRight.Y + i);

                                    // Each side of ring i is written only if it lies inside the
                                    // canvas, and its extent along that side is clamped to the
                                    // canvas edges.
                                    int y = topLeft.Y - i;
                                    if (y >= 0)
                                        for (int x = leftBound; x <= rightBound; x++)
                                            if (canvas[x, y] < vicinityCost)
                                                canvas[x, y] = vicinityCost;
                                    y = bottomRight.Y + i;
                                    if (y <= bottomBound)
                                        for (int x = leftBound; x <= rightBound; x++)
                                            if (canvas[x, y] < vicinityCost)
                                                canvas[x, y] = vicinityCost;

                                    int x2 = topLeft.X - i;
                                    if (x2 >= 0)
                                        for (int y2 = topBound; y2 <= bottomBound; y2++)
                                            if (canvas[x2, y2] < vicinityCost)
                                                canvas[x2, y2] = vicinityCost;
                                    x2 = bottomRight.X + i;
                                    if (x2 <= rightBound)
                                        for (int y2 = topBound; y2 <= bottomBound; y2++)
                                            if (canvas[x2, y2] < vicinityCost)
                                                canvas[x2, y2] = vicinityCost;
                                }
                            }
                        }
                    }
                }
            }
            if (Diagram.LoggingEnabled)
                Diagram.LogLine("Done looping through items");
        }

        /// <summary>
        /// Returns the live array itself. The router writes into it, clearing endpoint cells and
        /// changing cells near anchors, which is why a separate context clones the canvas.
        /// </summary>
        public byte[,] GetCanvas()
        {
            return canvas;
        }

        /// <summary>
        /// Closed nodes by cell, filled by the router as nodes leave the open list.
        /// </summary>
        public OrthoLinkPathSearchNode[,] GetNodeClosedStorage()
        {
            return closedStorage;
        }

        /// <summary>
        /// Open-list nodes by cell; the router nulls an entry when it pops that node.
        /// </summary>
        public OrthoLinkPathSearchNode[,] GetNodeStorage()
        {
            return nodeStorage;
        }

        /// <summary>
        /// Rows of the live area, which can be fewer than the canvas's second dimension.
        /// </summary>
        public int RowCount
        {
            get { return rowCount; }
        }

        /// <summary>
        /// Columns of the live area, which can be fewer than the canvas's first dimension.
        /// </summary>
        public int ColumnCount
        {
            get { return columnCount; }
        }
    }

    /// <summary>
    /// Binary min-heap stored from slot 1 of a list. Slot 0 is a null placeholder, so the item at i
    /// has its parent at i / 2 and its children at 2i and 2i + 1. Order comes from the given
    /// comparer or, when there is none, from the items' IComparable, which the items must then
    /// implement.
    /// </summary>
    internal class OrthoLinkPriorityQueue<T> where T : class
    {
        public OrthoLinkPriorityQueue(int capacity)
            : this(capacity, null)
        {
        }

        public OrthoLinkPriorityQueue(int capacity, IComparer<T> comparer)
        {
            elems = new List<T>(capacity);
            elems.Add(null);
            count = 0;

            this.comparer = comparer;
            if (this.comparer != null)
                greater = GreaterUsingComparer;
            else
                greater = GreaterUsingIComparable;
        }

        /// <summary>
        /// Appends at count + 1 and sifts up. With keys 5, 7 and 9, adding 4 starts at slot 4,
        /// swaps past 7 into slot 2 and then past 5 into slot 1, becoming the root.
        /// </summary>
        public void Add(T item)
        {
            elems.Add(null);
            elems[++count] = item;
            Heapify(count);
        }

        /// <summary>
        /// Swaps the root to the end of the live range, sifts the new root down over slots 1 to
        /// count - 1, then returns the old root and shrinks count. The returned item stays in the
        /// list past count, and later Adds overwrite those leftover slots. Callers check Empty
        /// first, since with count 0 there is no root.
        /// </summary>
        public T Pop()
        {
            Swap(1, count);
            Rearrange(1, count - 1);
            return elems[count--];
        }

        /// <summary>
        /// Restores order after an item's key changed in place; sifting up and then down covers
        /// both a lowered and a raised key. The item is found by a linear IndexOf scan and must be
        /// in the queue.
        /// </summary>
        public void Reorder(T elem)
        {
            int index = elems.IndexOf(elem);
            Heapify(index);
            Rearrange(index, count);
        }

        #region Priority Queue internals

        private delegate bool GreaterDelegate(int i, int j);

        private bool GreaterUsingComparer(int i, int j)
        {
            return comparer.Compare(elems[i], elems[j]) > 0;
        }

        private bool GreaterUsingIComparable(int i, int j)
        {
            return (elems[i] as System.IComparable).CompareTo(elems[j]) > 0;
        }

        private void Swap(int i, int j)
        {
            T tmp = elems[i];
            elems[i] = elems[j];
            elems[j] = tmp;
        }

        /// <summary>
        /// Sift up: swaps with the parent while the parent compares greater.
        /// </summary>
        private void Heapify(int index)
        {
            while (index > 1 && greater(index / 2, index))
            {
                Swap(index, index / 2);
                index /= 2;
            }
        }

        /// <summary>
        /// Sift down within slots 1 to count. Here count is a parameter shadowing the field, so Pop
        /// can leave out the slot holding the item being removed. It picks the smaller child and
        /// stops once the parent is not greater than it.
        /// </summary>
        private void Rearrange(int index, int count)
        {
            while (2 * index <= count)
            {
                int leftChild = 2 * index;
                if (leftChild < count && greater(leftChild, leftChild + 1))
                    leftChild++;

                if (!greater(index, leftChild))
                    break;

                Swap(index, leftChild);
                index = leftChild;
            }
        }

        #endregion

        public bool Empty
        {
            get { return (count == 0); }
        }

        private List<T> elems;
        private int count;

        private IComparer<T> comparer;
        private GreaterDelegate greater;
    }
}
