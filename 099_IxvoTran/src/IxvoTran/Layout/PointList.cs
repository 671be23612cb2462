using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Represents a collection of points.
    /// </summary>
    public class PointList : List<Point>
    {
        /// <summary>
        /// Initializes a new collection of points.
        /// </summary>
        public PointList()
        {
        }

        /// <summary>
        /// Initializes a new collection of points.
        /// </summary>
        /// <param name="size">Initial size of the collection.</param>
        public PointList(int size) : base(size)
        {
            // The base call only reserves capacity, so this loop is what makes Count equal size;
            // every slot starts as the default point (0, 0).
            for (int i = 0; i < size; i++)
                Add(new Point());
        }

        /// <summary>
        /// Initializes a new collection of points.
        /// </summary>
        /// <param name="points">Initial contents of the collection.</param>
        public PointList(ICollection points)
        {
            // Each element is unboxed as Point, so a collection holding anything else throws
            // InvalidCastException partway through, leaving the points added so far in place.
            foreach (Point p in points)
                Add(p);
        }

        /// <summary>
        /// Returns a shallow copy of the collection.
        /// </summary>
        /// <returns>The new collection.</returns>
        public PointList Clone()
        {
            // Point is a value type, so the copy shares no state with this list; later edits to
            // either list do not affect the other.
            return new PointList(this);
        }

        /// <summary>
        /// Add the specified collection of points to this collection.
        /// </summary>
        /// <param name="points"></param>
        public void AddRange(ICollection points)
        {
            // This overload takes a non-generic ICollection and hides nothing of
            // List<Point>.AddRange; a call with a typed IEnumerable<Point> binds to the base
            // method instead.
            foreach (Point p in points)
                Add(p);
        }

        /// <summary>
        /// Returns or sets the first point in the collection.
        /// </summary>
        public Point First
        {
            // Throws ArgumentOutOfRangeException on an empty list; callers must ensure Count is at
            // least 1.
            get { return this[0]; }
            set { this[0] = value; }
        }

        /// <summary>
        /// Returns or sets the last point in the collection.
        /// </summary>
        public Point Last
        {
            // On an empty list Count - 1 is -1, which throws ArgumentOutOfRangeException for both
            // get and set.
            get { return this[Count - 1]; }
            set { this[Count - 1] = value; }
        }
    }

    /// <summary>
    /// Represents a single routed link.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class Router
    {
        /// <summary>
        /// Calculates the path of a link.
        /// </summary>
        /// <param name="link">Link to be routed.</param>
        /// <returns>A list of points that defines the link path,</returns>
        public static PointList Route(Routable link)
        {
            RouteDescriptor routeDescriptor = link.CreateRouteDescriptor();
            // A null descriptor means the link cannot be routed; it is treated the same as a
            // search that found no path.
            List<PointI> routePoints = routeDescriptor != null ? Router.Route(routeDescriptor) : null;

            if (routePoints != null)
            {
                PointList resultPoints = new PointList();
                // ApplyRoute fills resultPoints in place, so the list must exist before the call.
                link.ApplyRoute(routePoints, routeDescriptor, resultPoints);
                return resultPoints;
            }

            // Null signals that no route exists, either because no descriptor was created or
            // because the grid search failed.
            return null;
        }

        /// <summary>
        /// Finds a path between two points.
        /// </summary>
        /// <param name="routeDescriptor">Settings needed for path calculation.</param>
        /// <returns>A path that connects <paramref name="start"/> and <paramref name="end"/>.</returns>
        public static List<PointI> Route(RouteDescriptor routeDescriptor)
        {
            RoutingGrid routingGrid = routeDescriptor.routingGrid;
            PointI start = routeDescriptor.start;
            int oNearest = routeDescriptor.oNearest;
            PointI end = routeDescriptor.end;
            int dNearest = routeDescriptor.dNearest;
            RouteHeuristics routeHeuristics = routeDescriptor.routeHeuristics;
            RoutingOptions routingOptions = routeDescriptor.routingOptions;

            // The three grids belong to the routing grid and are written to here, so the cost grid
            // changes made below outlast this call.
            byte[,] costGrid = routingGrid.GetCostGrid();
            PathNode[,] closedGrid = routingGrid.GetClosedGrid();
            PathNode[,] openGrid = routingGrid.GetOpenGrid();

            // The endpoints as passed in are kept so the returned path can begin and end on them
            // even after PrepareGrid moves start and end one cell outward.
            PointI realStart = start;
            PointI realEnd = end;

            // PrepareGrid may move start and end by one cell along their side, so both are passed
            // by ref and the search runs between the moved cells.
            PrepareGrid(costGrid, ref start, oNearest, ref end, dNearest, routingGrid.ColumnCount, routingGrid.RowCount, routingOptions);

            // The two endpoints are set to cost 0 after PrepareGrid, which may have blocked them
            // with 255; without this the search could never leave the start or arrive at the end.
            costGrid[start.X, start.Y] = 0;
            costGrid[end.X, end.Y] = 0;

            // The heap capacity is only an initial guess of a quarter of all cells; it is not a
            // limit on how many nodes may be open.
            BinaryHeap<PathNode> openNodes = new BinaryHeap<PathNode>(openGrid.Length / 4 + 1);
            Stack fixups = new Stack();

            PathNode starterNode = new PathNode(start.X, start.Y);
            starterNode.pathCost = 0;
            // routeCost is the heuristic estimate to the end and codeCost is the A* priority f = g
            // + h; the heap orders nodes by codeCost.
            starterNode.routeCost = routeHeuristics(start, end);
            starterNode.codeCost = starterNode.pathCost + starterNode.routeCost;
            openNodes.Insert(starterNode);
            openGrid[starterNode.X, starterNode.Y] = starterNode;

            int lengthCost = routingOptions.LengthCost;
            int turnCost = routingOptions.TurnCost;

            PathNode currNode = null;
            bool pathFound = false;

            while (true)
            {
                // Break loop if no nodes are left to expand
                if (openNodes.IsEmpty)
                    break;

                // Moving the node from the open grid to the closed grid keeps each cell in at most
                // one of the two grids, which the neighbour checks below rely on.
                PathNode leastCostNode = openNodes.RemoveFirst();
                openGrid[leastCostNode.X, leastCostNode.Y] = null;
                closedGrid[leastCostNode.X, leastCostNode.Y] = leastCostNode;
                currNode = leastCostNode;

                // The comparison is against the possibly moved end, so the search stops one cell
                // short of realEnd when PrepareGrid moved it.
                if (currNode.X == end.X && currNode.Y == end.Y)
                {
                    // Found the path
                    pathFound = true;
                    break;
                }

                int currX = currNode.X;
                int currY = currNode.Y;

                int[,] expandable = new int[,]
                {
                    {  1,  0 },
                    {  0,  1 },
                    { -1,  0 },
                    {  0, -1 },
                };

                for (int i = 0; i < 4; i++)
                {
                    // No bounds check is made, so the cost grid must keep a border of 255 cells or
                    // the search can index outside the array.
                    byte stepCost = costGrid[currX + expandable[i, 0], currY + expandable[i, 1]];
                    if (stepCost != 255)
                    {
                        // A step costs the flat length cost plus the cost of the cell entered. For
                        // example, with lengthCost 1 and a vicinity cell of 5, the step costs 6
                        // before any turn penalty.
                        int candidatePathCost = currNode.pathCost + lengthCost + stepCost;

                        // The move keeps its direction when the parent, the current node and the
                        // neighbour all lie on one row or one column.
                        bool sameDirection;
                        if (currNode.parent != null)
                            sameDirection = (currNode.parent.Y == currNode.Y && expandable[i, 1] == 0) ||
                                            (currNode.parent.X == currNode.X && expandable[i, 0] == 0);
                        else
                            sameDirection = true;
                        // The first step from the start has no parent, so its direction is judged
                        // from the start side. For sides 0 and 1 a horizontal step counts as a
                        // turn, and for sides 2 and 3 a vertical step does.
                        if (currNode.parent == null && oNearest >= 0)
                        {
                            if ((oNearest < 2 && expandable[i, 1] == 0) ||
                                (oNearest >= 2 && expandable[i, 1] != 0))
                                sameDirection = false;
                        }
                        if (!sameDirection)
                            candidatePathCost += turnCost;

                        var gridOpenNode = openGrid[currX + expandable[i, 0], currY + expandable[i, 1]];
                        if (gridOpenNode != null)
                        {
                            // Neighbour links are recorded once per expansion; the edges array
                            // holds four entries, so a node expanded a second time would overflow
                            // it.
                            currNode.edges[currNode.edgeCount++] = gridOpenNode;
                            if (candidatePathCost < gridOpenNode.pathCost)
                            {
                                gridOpenNode.parent = currNode;
                                gridOpenNode.pathCost = candidatePathCost;
                                gridOpenNode.codeCost = candidatePathCost + gridOpenNode.routeCost;
                                openNodes.Update(gridOpenNode);
                            }
                        }
                        else
                        {
                            // A closed node that gains a cheaper route has its cost lowered here,
                            // and the new cost is passed on to the nodes below it through the
                            // fixups stack, because A* will not expand it again.
                            var gridClosedNode = closedGrid[currX + expandable[i, 0], currY + expandable[i, 1]];
                            if (gridClosedNode != null)
                            {
                                // previously expanded
                                currNode.edges[currNode.edgeCount++] = gridClosedNode;
                                // Check if it is better path now and if yes then update parameters
                                if (candidatePathCost < gridClosedNode.pathCost)
                                {
                                    gridClosedNode.parent = currNode;
                                    gridClosedNode.pathCost = candidatePathCost;
                                    gridClosedNode.codeCost = candidatePathCost + gridClosedNode.routeCost;

                                    int edgeCount = gridClosedNode.edgeCount;
                                    PathNode edge;
                                    for (int j = 0; j < edgeCount; j++)
                                    {
                                        edge = gridClosedNode.edges[j];
                                        // The turn check uses the node's new parent, which was
                                        // just set above, so the penalty matches the corrected
                                        // route.
                                        int tmpStepCost = lengthCost;
                                        bool tmpSameDirection;
                                        if (gridClosedNode.parent != null)
                                            tmpSameDirection = (gridClosedNode.parent.Y == gridClosedNode.Y && gridClosedNode.Y == edge.Y) ||
                                                               (gridClosedNode.parent.X == gridClosedNode.X && gridClosedNode.X == edge.X);
                                        else
                                            tmpSameDirection = true;
                                        if (!tmpSameDirection)
                                            tmpStepCost += turnCost;

                                        if (candidatePathCost + tmpStepCost < edge.pathCost)
                                        {
                                            bool inOpenList = openGrid[edge.X, edge.Y] != null;
                                            edge.pathCost = candidatePathCost + tmpStepCost;
                                            edge.codeCost = edge.pathCost + edge.routeCost;
                                            edge.parent = gridClosedNode;
                                            // Each improved node is pushed so its own neighbours
                                            // are updated in turn; this goes on until no cost gets
                                            // lower, which ends because costs only decrease.
                                            fixups.Push(edge);
                                            // Only nodes still in the open set are in the heap, so
                                            // only their heap position needs to move after the
                                            // cost change.
                                            if (inOpenList)
                                                openNodes.Update(edge);
                                        }
                                    }
                                    while (fixups.Count > 0)
                                    {
                                        var xnode = fixups.Pop() as PathNode;
                                        edgeCount = xnode.edgeCount;
                                        for (int j = 0; j < edgeCount; j++)
                                        {
                                            edge = xnode.edges[j];
                                            int tmpStepCost = lengthCost;
                                            bool tmpSameDirection;
                                            if (xnode.parent != null)
                                                tmpSameDirection = (xnode.parent.Y == xnode.Y && xnode.Y == edge.Y) ||
                                                                   (xnode.parent.X == xnode.X && xnode.X == edge.X);
                                            else
                                                tmpSameDirection = true;
                                            if (!tmpSameDirection)
                                                tmpStepCost += turnCost;

                                            if (xnode.pathCost + tmpStepCost < edge.pathCost)
                                            {
                                                bool inOpenList = openGrid[edge.X, edge.Y] != null;
                                                edge.pathCost = xnode.pathCost + tmpStepCost;
                                                edge.codeCost = edge.pathCost + edge.routeCost;
                                                edge.parent = xnode;
                                                fixups.Push(edge);
                                                if (inOpenList)
                                                    openNodes.Update(edge);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // unexpanded node
                                var xy = new PointI(currX + expandable[i, 0], currY + expandable[i, 1]);
                                // A new node is created the first time a cell is reached; it goes
                                // into both the heap and the open grid so later visits find it
                                // there.
                                PathNode pnode = new PathNode(xy.X, xy.Y);
                                pnode.parent = currNode;
                                pnode.pathCost = candidatePathCost;
                                pnode.routeCost = routeHeuristics(xy, end);
                                pnode.codeCost = pnode.pathCost + pnode.routeCost;
                                openNodes.Insert(pnode);
                                openGrid[pnode.X, pnode.Y] = pnode;
                                currNode.edges[currNode.edgeCount++] = pnode;
                            }
                        }
                    }
                }
            }

            if (pathFound)
            {
                // The path is built from the end back to the start, so its points run from the
                // destination to the origin.
                List<PointI> path = new List<PointI>(0);

                // The original endpoints are added around the searched cells. When PrepareGrid did
                // not move an endpoint, the same point appears twice, and the pass below drops it.
                path.Add(realEnd);
                while (currNode != null)
                {
                    path.Add(new PointI(currNode.X, currNode.Y));
                    currNode = currNode.parent;
                }
                path.Add(realStart);

                // Every middle point that lies in line with both of its neighbours is removed, so
                // only the corners and the two ends are left. A repeated point is in line on both
                // axes, so it is removed as well.
                for (int i = 1; i < path.Count - 1; )
                {
                    PointI prev = path[i - 1];
                    PointI curr = path[i];
                    PointI next = path[i + 1];
                    if ((prev.X == curr.X) && (curr.X == next.X))
                    {
                        path.RemoveAt(i);
                        continue;
                    }
                    if ((prev.Y == curr.Y) && (curr.Y == next.Y))
                    {
                        path.RemoveAt(i);
                        continue;
                    }
                    i++;
                }

                return path;
            }
            return null;
        }

        /// <summary>
        /// Prepares a low-level path finding grid structure by assigning non-blocked cell values
        /// that account for the node vicinity costs. This makes sure the end points do not intersect
        /// other objects and the path has a large enough clearence. In addition the routing end
        /// points connection directions are also considered.
        /// </summary>
        /// <param name="grid">The grid array.</param>
        /// <param name="oNearest">Nearest side of the routing start point.</param>
        /// <param name="dNearest">Nearest side to the routing destination point.</param>
        /// <param name="columnCount">Number of columns in the grid.</param>
        /// <param name="rowCount">Number of rows in the grid.</param>
        private static void PrepareGrid(byte[,] grid, ref PointI start,
            int oNearest, ref PointI end, int dNearest, int columnCount, int rowCount, RoutingOptions routingOptions)
        {
            // dx and dy are reused for the distance between the endpoints; the neighbour
            // coordinates use the separate names dx2 and dy2.
            int dx, dy;
            bool canMove;
            if (!routingOptions.IgnoreAnchoring)
            {
                byte nVicinity = routingOptions.NodeVicinityCost;
                // Each of the 8 cells around both endpoints gets the vicinity cost, even over
                // existing obstacles, so the route can leave and reach the endpoints and pays
                // extra for hugging them.
                for (int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                        if (i != 0 || j != 0)
                        {
                            int sx = start.X + i;
                            int sy = start.Y + j;
                            int dx2 = end.X + i;
                            int dy2 = end.Y + j;
                            if (sx >= 0 && sx < columnCount && sy >= 0 && sy < rowCount)
                                grid[sx, sy] = nVicinity;
                            if (dx2 >= 0 && dx2 < columnCount && dy2 >= 0 && dy2 < rowCount)
                                grid[dx2, dy2] = nVicinity;
                        }
                }
            }

            dx = System.Math.Abs(start.X - end.X);
            dy = System.Math.Abs(start.Y - end.Y);
            // The endpoints are pushed outward only when they are at least 3 cells apart on some
            // axis; closer endpoints would lose their only free cells.
            canMove = dx >= 3 || dy >= 3;

            // The cell on the far side of the start side is blocked so the route leaves toward
            // that side. The start is then moved one cell outward when that cell is free, and the
            // cell it left is blocked.
            switch (oNearest)
            {
                case 0:   // Up
                    if (start.Y + 1 < rowCount)
                        grid[start.X, start.Y + 1] = 255;
                    // The lower bound here is > 0, unlike >= 0 on the other checks, so an endpoint
                    // in row 1 or column 1 is not moved toward the edge.
                    if (start.Y - 1 > 0 && canMove &&
                        grid[start.X, start.Y - 1] != 255)
                    {
                        grid[start.X, start.Y] = 255;
                        --start.Y;
                    }
                    break;
                case 1:   // Down
                    if (start.Y - 1 >= 0)
                        grid[start.X, start.Y - 1] = 255;
                    if (start.Y + 1 < rowCount && canMove &&
                        grid[start.X, start.Y + 1] != 255)
                    {
                        grid[start.X, start.Y] = 255;
                        ++start.Y;
                    }
                    break;
                case 2:
                    if (start.X - 1 >= 0)
                        grid[start.X - 1, start.Y] = 255;
                    if (start.X + 1 < columnCount && canMove &&
                        grid[start.X + 1, start.Y] != 255)
                    {
                        grid[start.X, start.Y] = 255;
                        ++start.X;
                    }
                    break;
                case 3:
                    if (start.X + 1 < columnCount)
                        grid[start.X + 1, start.Y] = 255;
                    if (start.X - 1 > 0 && canMove &&
                        grid[start.X - 1, start.Y] != 255)
                    {
                        grid[start.X, start.Y] = 255;
                        --start.X;
                    }
                    break;
            }

            // The destination gets the same treatment as the start, using dNearest; both use the
            // same canMove value.
            switch (dNearest)
            {
                case 0:
                    if (end.Y + 1 < rowCount)
                        grid[end.X, end.Y + 1] = 255;
                    if (end.Y - 1 > 0 && canMove &&
                        grid[end.X, end.Y - 1] != 255)
                    {
                        grid[end.X, end.Y] = 255;
                        --end.Y;
                    }
                    break;
                case 1:
                    if (end.Y - 1 >= 0)
                        grid[end.X, end.Y - 1] = 255;
                    if (end.Y + 1 < rowCount && canMove &&
                        grid[end.X, end.Y + 1] != 255)
                    {
                        grid[end.X, end.Y] = 255;
                        ++end.Y;
                    }
                    break;
                case 2:
                    if (end.X - 1 >= 0)
                        grid[end.X - 1, end.Y] = 255;
                    if (end.X + 1 < columnCount && canMove &&
                        grid[end.X + 1, end.Y] != 255)
                    {
                        grid[end.X, end.Y] = 255;
                        ++end.X;
                    }
                    break;
                case 3:
                    if (end.X + 1 < columnCount)
                        grid[end.X + 1, end.Y] = 255;
                    if (end.X - 1 > 0 && canMove &&
                        grid[end.X - 1, end.Y] != 255)
                    {
                        grid[end.X, end.Y] = 255;
                        --end.X;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Represents a node in the path finding A* algorithms.
    /// </summary>
    public class PathNode : IComparable
    {
        /// <summary>
        /// The x coordinate of the node.
        /// </summary>
        internal int X;

        /// <summary>
        /// The y coordinate of the node.
        /// </summary>
        internal int Y;

        /// <summary>
        /// Cumulative cost of the node.
        /// </summary>
        internal int codeCost;

        /// <summary>
        /// The cost of the path between the start and this node.
        /// </summary>
        internal int pathCost;

        /// <summary>
        /// Heuristic cost term.
        /// </summary>
        internal int routeCost;

        /// <summary>
        /// The node from which this one was extended, necessary for path reconstruction.
        /// </summary>
        internal PathNode parent;

        /// <summary>
        /// Number of node neighbours, op to 4 in grid-based graphs.
        /// </summary>
        internal int edgeCount;

        /// <summary>
        /// The array with neighbour nodes.
        /// </summary>
        internal PathNode[] edges = new PathNode[4];

        /// <summary>
        /// Node creation.
        /// </summary>
        /// <param name="x">X-coordinate of grid element that corresponds to the node.</param>
        /// <param name="y">Y-coordinate of grid element that corresponds to the node.</param>
        public PathNode(int x, int y)
        {
            this.X = x;
            this.Y = y;
            this.edgeCount = 0;
            this.parent = null;
            for (int i = 0; i < edges.Length; i++)
                edges[i] = null;
        }

        /// <summary>
        /// Comapres <this> node and <paramref name="obj">obj</paramref>.
        /// </summary>
        /// <param name="obj">Node to compare to <this>.</param>
        /// <returns>Integer indicating the order of the notes: -1, 0, 1 or greater than two.</returns>
        public int CompareTo(object obj)
        {
            if (obj == null)
                return 1;
            if (!(obj is PathNode))
                throw new ArgumentException("'obj' must be a PathNode instance.", "obj");

            PathNode node = obj as PathNode;
            if (this == node)
                return 0;

            // Ties in codeCost are broken by X and then Y, so two different nodes never compare
            // equal, which keeps the heap order deterministic.
            if (this.codeCost > node.codeCost)
                return 1;
            if (this.codeCost < node.codeCost)
                return -1;
            if (this.X > node.X)
                return 1;
            if (this.X < node.X)
                return -1;
            if (this.Y > node.Y)
                return 1;
            if (this.Y < node.Y)
                return -1;

            return 0;
        }
    }

    /// <summary>
    /// Represents a schema for how specific link should be routed by a link router.
    /// </summary>
    public class RouteDescriptor
    {
        /// <summary>
        /// The grid on which routing takes place.
        /// </summary>
        public RoutingGrid routingGrid;

        /// <summary>
        /// Additional routing configuration.
        /// </summary>
        public RoutingOptions routingOptions;

        /// <summary>
        /// The bounds of the routing grid.
        /// </summary>
        public Microsoft.Maui.Graphics.Rect routeBounds;

        /// <summary>
        /// Start point of the route.
        /// </summary>
        public PointI start;

        /// <summary>
        /// Nearest side to the routing start point.
        /// </summary>
        public int oNearest;

        /// <summary>
        /// End point of the route.
        /// </summary>
        public PointI end;

        /// <summary>
        /// Nearest side to the routing destination point.
        /// </summary>
        public int dNearest;

        /// <summary>
        /// Heuristic penalization that is to be used when calculating path from *start* to **end*.
        /// </summary>
        public RouteHeuristics routeHeuristics;

        /// <summary>
        /// Initializes a new instance of the <see cref="RouteDescriptor"/> class.
        /// </summary>
        public RouteDescriptor()
        {
        }
    }
}
