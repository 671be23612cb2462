/*
 * Routes an orthogonal path across a grid of byte cell costs, where 255 blocks a cell, with an
 * A*-style search. BuildRoute pulls a RouteRequest from the context, FindPath searches it, and the
 * context turns the resulting points into a PointList. Before searching, MakeAccessible rewrites
 * cells around the start and finish in the grid's cost array and may shift each endpoint one cell
 * away from its side. Each step costs the options' length cost plus the entered cell's cost, plus
 * the turn cost on a change of direction, and the returned corner points run from finish to start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Geometry2D;
using IxvoTran.Layout;

internal class PathRouter
{
    /// <summary>
    /// Cost value marking a cell that the search never enters; MakeAccessible also writes it to
    /// wall off cells beside the endpoints.
    /// </summary>
    private const byte InfinityCost = 255;

    /// <summary>
    /// Returns null when the context gives no request or no path is found; otherwise the context's
    /// RouteInternal fills a new PointList from the grid points and the request.
    /// </summary>
    public static PointList BuildRoute(RouteContext context)
    {
        RouteRequest request = context.GetRequest();
        List<PointI> path = request != null ? FindPath(request) : null;

        if (path != null)
        {
            PointList route = new PointList();
            context.RouteInternal(path, request, route);
            return route;
        }

        return null;
    }

    /// <summary>
    /// Returns the corner points of the cheapest path, ordered from finish back to start, or null
    /// when the open list empties before the finish is reached; on success it also stores the
    /// finish node's F in request.Cost.
    /// </summary>
    public static List<PointI> FindPath(RouteRequest request)
    {
        GridBase grid = request.Grid;
        PointI start = request.Start;
        int startDir = request.StartSide;

        PointI finish = request.End;
        int finishDir = request.EndSide;

        RouteHeuristics heuristics = request.Heuristic;
        RoutingOptions options = request.Options;

        // These arrays hold the search state, all indexed [x, y]: costMap holds cell costs,
        // nodeMap the closed nodes and emptyNodeMap the nodes still on the open list.
        byte[,] costMap = grid.GetCosts();
        GridCell2[,] nodeMap = grid.GetClosedCells();
        GridCell2[,] emptyNodeMap = grid.GetOpenCells();

        int width = grid.ColumnCount;
        int height = grid.RowCount;

        // Keep the requested endpoints, because MakeAccessible may move start and finish one cell
        // and the returned points must still begin and end at the original positions.
        PointI origStart = start;
        PointI origFinish = finish;

        MakeAccessible(costMap, ref start, startDir,
            ref finish, finishDir, width, height, options);

        // this is helpful for setting start and end points 
        // on the outer edges of the router bounds
        costMap[start.X, start.Y] = 0;
        costMap[finish.X, finish.Y] = 0;

        // The argument only sets the initial list capacity; for a 40 by 30 grid it is 1200 / 4 + 1
        // = 301.
        PriorityQueue<GridCell2> openList = new PriorityQueue<GridCell2>(
            (emptyNodeMap.Length / 4) + 1);

        // Holds nodes whose G dropped during cost propagation so that their own successors can be
        // relaxed in turn.
        Stack extraDeferredOperations = new Stack();

        GridCell2 curNode = new GridCell2(start.X, start.Y);
        curNode.G = 0;
        // The start node has G 0 and H from the request's heuristic delegate; every node keeps F
        // equal to G plus H.
        curNode.H = heuristics.Invoke(start, finish);
        curNode.F = curNode.G + curNode.H;
        openList.Add(curNode);
        emptyNodeMap[curNode.X, curNode.Y] = curNode;

        int relativeLengthCost = options.LengthCost;

        int relativeTurnCost = options.TurnCost;
        GridCell2 lastNode = null;

        bool pathSuccessfull = false;
        while (true)
        {
            if (openList.Empty)
            {
                break;
            }

            curNode = openList.Pop();

            // Moving the node from the open map to the closed map is what later lets a cheaper
            // route reach it through the closed-node branch below.
            emptyNodeMap[curNode.X, curNode.Y] = null;
            nodeMap[curNode.X, curNode.Y] = curNode;
            lastNode = curNode;

            if (lastNode.X == finish.X && lastNode.Y == finish.Y)
            {
                pathSuccessfull = true;
                break;
            }

            // Neighbors are checked right, down, left and up; there are no diagonal moves.
            int[,] directions = { { 1, 0 }, { 0, 1 }, { -1, 0 }, { 0, -1 } };
            int curX = lastNode.X;
            int curY = lastNode.Y;
            for (int r = 0; r < 4; r++)
            {
                byte curNodeCost = costMap[curX + directions[r, 0],
                    curY + directions[r, 1]];
                if (curNodeCost == InfinityCost)
                    continue;

                // For example, with parent G 10, length cost 1 and an entered cell cost of 3, a
                // straight move gives 14, and with turn cost 5 a turn gives 19.
                int edgeCost = lastNode.G + relativeLengthCost + curNodeCost;

                bool sameDir = SameDirection(lastNode, curX + directions[r, 0], curY + directions[r, 1]);

                // For the first step, the start side decides which leaving direction counts as a
                // turn. Sides 0 and 1 make horizontal moves turns, and sides 2 and above make
                // vertical moves turns.
                if (lastNode.Parent == null && startDir >= 0)
                {
                    if (startDir < 2 && directions[r, 1] == 0 || startDir >= 2 && directions[r, 1] != 0)
                        sameDir = false;
                }

                if (!sameDir)
                    edgeCost += relativeTurnCost;

                // A neighbor still on the open list only gets a new parent, G and F when this
                // route is cheaper; its H is kept and the queue re-sorts it.
                GridCell2 curOpenNode = emptyNodeMap[curX + directions[r, 0], curY + directions[r, 1]];
                if (curOpenNode != null)
                {
                    // Every neighbor reached is recorded in nsuccessors, and that list is what
                    // propagation walks if this node's G later improves.
                    lastNode.nsuccessors[lastNode.nsuccessorCount++] = curOpenNode;

                    if (edgeCost < curOpenNode.G)
                    {
                        curOpenNode.Parent = lastNode;
                        curOpenNode.G = edgeCost;
                        curOpenNode.F = edgeCost + curOpenNode.H;
                        openList.Reprioritize(curOpenNode);
                    }
                }
                else
                {
                    // The neighbor is already closed; since closed nodes are not expanded again, a
                    // cheaper route to it must be pushed on by hand to the nodes it reached.
                    curOpenNode = nodeMap[curX + directions[r, 0], curY + directions[r, 1]];
                    if (curOpenNode != null)
                    {
                        lastNode.nsuccessors[lastNode.nsuccessorCount++] = curOpenNode;

                        if (edgeCost < curOpenNode.G)
                        {
                            curOpenNode.Parent = lastNode;
                            curOpenNode.G = edgeCost;
                            curOpenNode.F = edgeCost + curOpenNode.H;

                            int scnt = curOpenNode.nsuccessorCount;
                            GridCell2 vn, qn;
                            // First pass relaxes the direct successors of the improved node using
                            // its new G, edgeCost, with the turn rule measured against its new
                            // parent.
                            for (int n = 0; n < scnt; n++)
                            {
                                vn = curOpenNode.nsuccessors[n];
                                int costModifier = relativeLengthCost;
                                if (!SameDirection(curOpenNode, vn.X, vn.Y))
                                    costModifier += relativeTurnCost;

                                if (edgeCost + costModifier < vn.G)
                                {
                                    // find out if node is on the open list
                                    bool onOpen = emptyNodeMap[vn.X, vn.Y] != null;

                                    vn.G = edgeCost + costModifier;
                                    vn.F = vn.G + vn.H;
                                    vn.Parent = curOpenNode;
                                    extraDeferredOperations.Push(vn);
                                    if (onOpen)
                                        openList.Reprioritize(vn);
                                }
                            }

                            // Then drain the stack depth-first, relaxing the successors of each
                            // improved node until no G value drops any further; those still on the
                            // open list are re-sorted in the queue.
                            while (extraDeferredOperations.Count > 0)
                            {
                                qn = extraDeferredOperations.Pop() as GridCell2;
                                scnt = qn.nsuccessorCount;
                                for (int n = 0; n < scnt; n++)
                                {
                                    vn = qn.nsuccessors[n];
                                    int costModifier = relativeLengthCost;
                                    if (!SameDirection(qn, vn.X, vn.Y))
                                        costModifier += relativeTurnCost;

                                    if (qn.G + costModifier < vn.G)
                                    {
                                        // find out if node is on the open list
                                        bool onOpen = emptyNodeMap[vn.X, vn.Y] != null;

                                        vn.G = qn.G + costModifier;
                                        vn.F = vn.G + vn.H;
                                        vn.Parent = qn;

                                        extraDeferredOperations.Push(vn);
                                        if (onOpen)
                                            openList.Reprioritize(vn);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The neighbor has not been seen yet, so it is created with lastNode as
                        // parent and put on the open list.
                        PointI nextPos = new PointI(
                            curX + directions[r, 0], curY + directions[r, 1]);

                        GridCell2 newNode = new GridCell2(nextPos.X, nextPos.Y);
                        newNode.Parent = lastNode;
                        newNode.G = edgeCost;
                        newNode.H = heuristics.Invoke(nextPos, finish);
                        newNode.F = newNode.G + newNode.H;
                        openList.Add(newNode);
                        emptyNodeMap[newNode.X, newNode.Y] = newNode;
                        lastNode.nsuccessors[lastNode.nsuccessorCount++] = newNode;
                    }
                }
            }
        }

        if (pathSuccessfull)
        {
            // F of the finish node, that is, its G plus its heuristic value.
            request.Cost = lastNode.F;
            List<PointI> points = new List<PointI>(0);

            // The list is built as the original finish, then each grid cell back along Parent
            // links, then the original start.
            points.Add(origFinish);
            GridCell2 cur = lastNode;

            while (cur != null)
            {
                points.Add(new PointI(cur.X, cur.Y));
                cur = cur.Parent;
            }

            points.Add(origStart);

            // Remove middle points that lie on one vertical or horizontal line with both
            // neighbors, leaving only corners; for example (0,0),(0,1),(0,2),(1,2) becomes
            // (0,0),(0,2),(1,2). An endpoint that was not moved duplicates its neighboring cell,
            // shares both coordinates with it, and is dropped by one of these tests. i does not
            // advance after a removal, so the next point is tested against the same prev.
            int i = 1;
            while (i < points.Count - 1)
            {
                PointI prev = points[i - 1];
                PointI cur1 = points[i];
                PointI next = points[i + 1];

                // Check for vertical pattern
                if (prev.X == cur1.X && cur1.X == next.X)
                {
                    points.RemoveAt(i);
                }
                // Check for horizontal pattern
                else if (prev.Y == cur1.Y && cur1.Y == next.Y)
                {
                    points.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }

            return points;
        }

        return null;
    }

    /// <summary>
    /// True when the move from node to (x, y) continues the line along which node was entered, or
    /// when node has no parent. For parent (2,5) and node (3,5), target (4,5) shares Y and is
    /// straight, while target (3,6) matches neither line and counts as a turn.
    /// </summary>
    static bool SameDirection(GridCell2 node, int x, int y)
    {
        if (node.Parent == null)
            return true;
        if (node.Parent.Y == node.Y && node.Y == y)
            return true;
        return node.Parent.X == node.X && node.X == x;
    }

    /// <summary>
    /// Prepares the cost map around both endpoints. p1 and p2 are passed by ref because each may be
    /// moved one cell; d1 and d2 are sides 0 to 3, and any other value skips the side handling for
    /// that point.
    /// </summary>
    static void MakeAccessible(byte[,] costMap, ref PointI p1,
        int d1, ref PointI p2, int d2, int width, int height,
        RoutingOptions options)
    {
        if (!options.IgnoreAnchoring)
        {
            // Start and finish points are accessible also if 
            // they are adjacent to a node boundary
            byte vicinityCost = options.NodeVicinityCost;
            // Sets the eight neighbors of each endpoint that lie inside the grid to the vicinity
            // cost, even cells that held 255, so an endpoint placed against a node boundary is not
            // boxed in.
            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dy = -1; dy <= 1; dy++)
                {
                    if (dx == 0 && dy == 0)
                        continue;

                    int p1x = p1.X + dx;
                    int p1y = p1.Y + dy;

                    int p2x = p2.X + dx;
                    int p2y = p2.Y + dy;

                    if (p1x >= 0 && p1x < width &&
                        p1y >= 0 && p1y < height)
                    {
                        costMap[p1x, p1y] = vicinityCost;
                    }

                    if (p2x >= 0 && p2x < width &&
                        p2y >= 0 && p2y < height)
                    {
                        costMap[p2x, p2y] = vicinityCost;
                    }
                }
            }
        }

        // Endpoint shifting is only allowed when the points are at least three cells apart on some
        // axis; at 2 by 2 apart neither point moves.
        int ox = Math.Abs(p1.X - p2.X);
        int oy = Math.Abs(p1.Y - p2.Y);
        bool gap = ox >= 3 || oy >= 3;

        // Allow for extending the boundaries of 
        // the start and finish nodes
        switch (d1)
        {
            // Each side blocks the cell behind the endpoint and, when shifting is allowed and the
            // cell ahead is not blocked, blocks the endpoint's own cell and steps one cell out:
            // side 0 blocks Y+1 and moves to Y-1, side 1 the reverse, side 2 blocks X-1 and moves
            // to X+1, side 3 the reverse. FindPath afterwards sets the new endpoint cell to cost
            // 0.
            case 0:
                if ((p1.Y + 1) < height)
                    costMap[p1.X, p1.Y + 1] = InfinityCost;
                if ((p1.Y - 1) > 0 && gap && costMap[p1.X, p1.Y - 1] != InfinityCost)
                {
                    costMap[p1.X, p1.Y] = InfinityCost;
                    p1.Y--;
                }
                break;
            case 1:
                if ((p1.Y - 1) >= 0)
                    costMap[p1.X, p1.Y - 1] = InfinityCost;
                if ((p1.Y + 1) < height && gap && costMap[p1.X, p1.Y + 1] != InfinityCost)
                {
                    costMap[p1.X, p1.Y] = InfinityCost;
                    p1.Y++;
                }
                break;
            case 2:
                if ((p1.X - 1) >= 0)
                    costMap[p1.X - 1, p1.Y] = InfinityCost;
                if ((p1.X + 1) < width && gap && costMap[p1.X + 1, p1.Y] != InfinityCost)
                {
                    costMap[p1.X, p1.Y] = InfinityCost;
                    p1.X++;
                }
                break;
            case 3:
                if ((p1.X + 1) < width)
                    costMap[p1.X + 1, p1.Y] = InfinityCost;
                if ((p1.X - 1) > 0 && gap && costMap[p1.X - 1, p1.Y] != InfinityCost)
                {
                    costMap[p1.X, p1.Y] = InfinityCost;
                    p1.X--;
                }
                break;
        }
        switch (d2)
        {
            // The finish point follows the same side rules, so its blocked cell and step direction
            // come from EndSide exactly as the start's come from StartSide.
            case 0:
                if ((p2.Y + 1) < height)
                    costMap[p2.X, p2.Y + 1] = InfinityCost;
                if ((p2.Y - 1) > 0 && gap && costMap[p2.X, p2.Y - 1] != InfinityCost)
                {
                    costMap[p2.X, p2.Y] = InfinityCost;
                    p2.Y--;
                }
                break;
            case 1:
                if ((p2.Y - 1) >= 0)
                    costMap[p2.X, p2.Y - 1] = InfinityCost;
                if ((p2.Y + 1) < height && gap && costMap[p2.X, p2.Y + 1] != InfinityCost)
                {
                    costMap[p2.X, p2.Y] = InfinityCost;
                    p2.Y++;
                }
                break;
            case 2:
                if ((p2.X - 1) >= 0)
                    costMap[p2.X - 1, p2.Y] = InfinityCost;
                if ((p2.X + 1) < width && gap && costMap[p2.X + 1, p2.Y] != InfinityCost)
                {
                    costMap[p2.X, p2.Y] = InfinityCost;
                    p2.X++;
                }
                break;
            case 3:
                if ((p2.X + 1) < width)
                    costMap[p2.X + 1, p2.Y] = InfinityCost;
                if ((p2.X - 1) > 0 && gap && costMap[p2.X - 1, p2.Y] != InfinityCost)
                {
                    costMap[p2.X, p2.Y] = InfinityCost;
                    p2.X--;
                }
                break;
        }
    }
}
