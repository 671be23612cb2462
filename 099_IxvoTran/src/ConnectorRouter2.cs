using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using IxvoTran.Diagramming;
using GraphType = System.Collections.Generic.List<Tile>;

/// <summary>
/// Implements orthogonal polyline routing using an A* algorithm for shortest path finding.
/// </summary>
internal class ConnectorRouter2
{
    // parent of all bounding boxes; spans the whole diagram area
    Tile root;

    // one millimeter in model units
    float th;

    // start box border intersection point; changed from FindShortestPath
    DoublePoint start;

    // end box border intersection point; changed from FindShortestPath
    DoublePoint end;

    // estimates the length of the route
    CostFunction heuristic;

    // calculates distance between two nodes in the graph
    CostFunction distance;

    Granularity granularity;

    // see Diagram::ObstacleCost docs
    float cost;

    // see Diagram::SegmentLength docs
    float segLen;

    private delegate double CostFunction(Tile previous, Tile current, Tile next);

    public ConnectorRouter2(DoubleRect r, float s, Granularity g, float cost_, float segLen_)
    {
        // Resets the tile numbering so each router built from a diagram starts its tile indices
        // from zero.
        Tile.NextIndex = 0;

        root = new Tile(r);
        th = s;
        granularity = g;
        cost = cost_;
        segLen = segLen_;
        // The Coarse setting pairs with the "Fine" cost functions and every other setting with the
        // "Coarse" ones; the pairing is inverted relative to the names, so renaming or swapping
        // either branch changes routing for both granularities.
        if (g == Granularity.Coarse)
        {
            distance = new CostFunction(ComputeFineMoveCost);
            heuristic = new CostFunction(EstimateFineCost);
        }
        else
        {
            distance = new CostFunction(ComputeCoarseMoveCost);
            heuristic = new CostFunction(EstimateCoarseCost);
        }
    }

    // Returns all leaf boxes in the PR-Tree
    private List<Tile> GetLeafNodes()
    {
        List<Tile> items = new List<Tile>();
        root.CollectLeaves(items);
        return items;
    }

    // Adds a new obstacle to the tree
    private void Insert(DoubleRect item)
    {
        root.Split(item);
    }

    /// <summary>
    /// Builds a routing graph for a diagram.
    /// </summary>
    /// <param name="d">The diagram for which to build a routing tree</param>
    /// <param name="gr">The granularity of the graph</param>
    /// <param name="cost_">Diagram.ObstacleCost</param>
    /// <param name="segLen_">Diagram.SegmentLength</param>
    /// <returns>The newly built routing object</returns>
    public static ConnectorRouter2 CreateFromDiagram(Diagram d, Granularity gr, float cost_, float segLen_)
    {
        DoubleRect bounds = new DoubleRect(d.GetContentBounds(false, false));
        // The union guarantees the root tile covers both the visible diagram area and any content
        // lying outside it, so points on nodes beyond the bounds still resolve to a tile.
        bounds = DoubleRect.Union(new DoubleRect(d.Bounds), bounds);
        ConnectorRouter2 graph = new ConnectorRouter2(bounds, Constants.GetMillimeter(d.MeasureUnit), gr, cost_, segLen_);

        foreach (DiagramNode dn in d.Nodes)
        {
            // Expanded containers are skipped so connectors can still be routed through the inside
            // of an open container; folded or plain obstacle nodes become blocking tiles.
            if (dn.Obstacle && dn.Visible && !expandedContainer(dn))
                graph.Insert(new DoubleRect(dn.GetRotatedBounds()));
        }

        // Neighbor links must exist before merging, because MergeAll only reads Neighbors lists
        // and never derives adjacency itself.
        graph.root.BuildNeighbors();
        if (gr == Granularity.Coarse)
            graph.MergeAll();

        return graph;
    }

    // Indicates whether the specified node is a container that is currently expanded
    private static bool expandedContainer(DiagramNode dn)
    {
        ContainerNode c = dn as ContainerNode;
        return c != null && !c.Folded;
    }

    /// <summary>
    /// Merges pairs of adjacent vertical and/or horizontal sibling boxes into a new one.
    /// </summary>
    private void MergeAll()
    {
        GraphType leaves = GetLeafNodes();

        // Each pass merges narrow pairs whose width or height is below maxDiff millimeters;
        // maxDiff doubles only after a pass with no merges, so thresholds go 5, 10, 20, 40 and the
        // loop ends once a pass at 40 finds nothing.
        bool more = false;
        float maxDiff = 5;
        while (maxDiff < 50)
        {
            List<Tile> toMerge = new List<Tile>();
            more = false;

            foreach (Tile current in leaves)
            {
                if (current.Removed)
                    continue;

                // A pair is merged only when each is the other's sole neighbor on the shared side,
                // both are obstacles or both free, and their extents match exactly, so the merged
                // tile is still a rectangle.
                if (current.Neighbors.Right.Count == 1)
                {
                    Tile right = current.Neighbors.Right[0];

                    if (right.Neighbors.Left.Count == 1)
                    {
                        if ((current.DRect.GetWidth() < maxDiff * th) || (right.DRect.GetWidth() < maxDiff * th))
                        {
                            if (right.Obstacle == current.Obstacle)
                            {
                                if (DoubleRect.SameVerticalExtent(right.DRect, current.DRect))
                                {
                                    toMerge.Add(Tile.Merge(current, right));
                                    more = true;
                                    // After a horizontal merge the same tile is not also tried
                                    // vertically in this pass, since it has already been replaced.
                                    continue;
                                }
                            }
                        }
                    }
                }

                if (current.Neighbors.Bottom.Count == 1)
                {
                    Tile down = current.Neighbors.Bottom[0];

                    if (down.Neighbors.Top.Count == 1)
                    {
                        if ((current.DRect.GetHeight() < maxDiff * th) || (down.DRect.GetHeight() < maxDiff * th))
                        {
                            if (down.Obstacle == current.Obstacle)
                            {
                                if (DoubleRect.SameHorizontalExtent(down.DRect, current.DRect))
                                {
                                    toMerge.Add(Tile.Merge(current, down));
                                    more = true;
                                }
                            }
                        }
                    }
                }
            }

            // Newly merged tiles are appended to the list being scanned in later passes, while
            // tiles marked Removed are skipped, so the list grows but stays consistent.
            leaves.AddRange(toMerge);

            if (!more)
                maxDiff *= 2;
        }
    }

    /// <summary>
    /// Draws the PR-Tree for debugging purposes.
    /// </summary>
    public void DrawObstacles(IxvoTran.Drawing.IGraphics gr)
    {
        System.Drawing.Pen pen = IxvoTran.Utilities.NewPen(System.Drawing.Color.LightSkyBlue, 0, gr);
        System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(25, System.Drawing.Color.LightSkyBlue));

        root.Draw(gr, pen, brush);
        brush.Dispose();
        pen.Dispose();
    }

    /// <summary>
    /// Draws the routing graph structure
    /// </summary>
    public void DrawNodes(IxvoTran.Drawing.IGraphics gr)
    {
        System.Drawing.Pen pen = IxvoTran.Utilities.NewPen(System.Drawing.Color.LightSkyBlue, 0, gr);
        System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(45, System.Drawing.Color.Red));

        foreach (Tile leaf in GetLeafNodes())
            leaf.Draw(gr, pen, brush);

        brush.Dispose();
        pen.Dispose();
    }

    // Iterates over the leaf boxes of the routing graph
    public void EnumerateNodes()
    {
        GraphType leaves = GetLeafNodes();
        foreach (Tile leaf in leaves)
        {
        }
    }

    /// <summary>
    /// Finds a box that contains the specified point and returns it.
    /// </summary>
    /// <param name="point">The point to search for.</param>
    /// <returns>The found box, or null if no box contains the point.</returns>
    public Tile FindNodeAt(DoublePoint point)
    {
        if (root.DRect.Contains(point))
            return root.FindLeafAt(point);

        return null;
    }

    /// <summary>
    /// Calculates the nearest point that lies outside of all boxes to the specified point.
    /// Clips the specified point to the box that contains it, if any.
    /// </summary>
    /// <param name="point">The point to process</param>
    /// <param name="node">Bounding box of the node to check for obstacles. Can be a rectangle around an (outside) point.</param>
    /// <param name="pt">The computed point</param>
    /// <returns>The box that contains the computed point</returns>
    public Tile ResolvePoint(DoublePoint point, DoubleRect node, out DoublePoint pt)
    {
        Tile cur = FindNodeAt(point);
        if (cur == null)
        {
            pt = point;
            return null;
        }

        // A free tile is left by snapping the point onto its boundary; an obstacle tile instead
        // needs a walk out to the nearest free tile.
        if (cur.Obstacle == false)
        {
            pt = cur.SnapToBoundary(point);
            return cur;
        }

        if (node.Contains(point))
        {
            int dX, dY;
            // dX and dY give the direction from the point to the nearest edge of the node; the
            // loop then steps tile by tile in that direction until it leaves the obstacles,
            // returning null if it runs off the diagram.
            pt = node.NearestEdgePoint(point, out dX, out dY);

            while ((cur != null) && cur.Obstacle)
                cur = cur.FindNeighborInDirection(pt, dX, dY);

            if (cur == null)
                return null;

            // Only one of dX and dY is expected to be non-zero, so the result lies on the side of
            // the free tile facing back toward the node, keeping the original coordinate on the
            // other axis.
            if (dX > 0)
                pt = new DoublePoint(cur.DRect.Left, point.Y);

            if (dX < 0)
                pt = new DoublePoint(cur.DRect.Right, point.Y);

            if (dY > 0)
                pt = new DoublePoint(point.X, cur.DRect.Top);

            if (dY < 0)
                pt = new DoublePoint(point.X, cur.DRect.Bottom);

            return cur;
        }
        else
            return cur.FindNearestExit(point, out pt);
    }

    /// <summary>
    /// Checks whether the point lies on the left or right side of a box
    /// and is not blocked by an obstacle above or below it.
    /// </summary>
    private bool lineIntersects(Tile l, DoublePoint start)
    {
        // A point on a left or right side means the route leaves horizontally; a point at a corner
        // is treated as not on that side when an obstacle above or below touches that x, because
        // leaving sideways there would hug the obstacle.
        bool r = Precision.AreEqual(start.X, l.DRect.Left)
            || Precision.AreEqual(start.X, l.DRect.Right);

        if (r)
        {
            if (l.IsOnTopEdge(start) && TouchesLeftOrRight(l.Neighbors.Top, start.X)
                || l.IsOnBottomEdge(start) && TouchesLeftOrRight(l.Neighbors.Bottom, start.X))
                r = false;
        }

        return r;
    }

    // Calculates a 3-segment path between two boxes
    public GraphType RouteBetween(Tile startbox, DoublePoint start, Tile endbox, DoublePoint end)
    {
        // Both points inside one tile need no search; the single tile is the whole path.
        if (startbox == endbox)
            return new GraphType { startbox };

        bool startValid = lineIntersects(startbox, start);
        bool endValid = lineIntersects(endbox, end);

        double sx = start.X, sy = start.Y;
        double ex = end.X, ey = end.Y;
        double mx = (sx + ex) / 2,
            my = (sy + ey) / 2;

        // both points lie on vertical sides
        if (startValid && endValid)
        {
            DoublePoint[] pts = { start, new DoublePoint(mx, sy), new DoublePoint(mx, ey), end };
            GraphType path = findAlong(startbox, endbox, pts);
            if (path != null)
                return path;

            // move the second and third points to the left or right
            pts[1].X = pts[2].X = pts[0].X + (sx < ex ? th * 10 : -th * 10);
            path = findAlong(startbox, endbox, pts);
            if (path != null)
                return path;

            // move the second and third points next to the end point
            pts[1].X = pts[2].X = pts[3].X - (sx < ex ? th * 10 : -th * 10);
            return findAlong(startbox, endbox, pts);
        }

        // neither point lies on a vertical side
        if (!startValid && !endValid)
        {
            DoublePoint[] pts = { start, new DoublePoint(sx, my), new DoublePoint(ex, my), end };
            GraphType path = findAlong(startbox, endbox, pts);
            if (path != null)
                return path;

            // move the second and third points up or down
            pts[1].Y = pts[2].Y = pts[0].Y + (sy < ey ? th * 10 : -th * 10);
            path = findAlong(startbox, endbox, pts);
            if (path != null)
                return path;

            // move the second and third points up or down
            pts[1].Y = pts[2].Y = pts[3].Y - (sy < ey ? th * 10 : -th * 10);
            return findAlong(startbox, endbox, pts);
        }

        // With one horizontal and one vertical exit an L-shape with a single corner is enough.
        if (startValid && !endValid)
        {
            DoublePoint[] pts = { start, new DoublePoint(ex, sy), end };
            return findAlong(startbox, endbox, pts);
        }

        if (!startValid && endValid)
        {
            DoublePoint[] pts = { start, new DoublePoint(sx, ey), end };
            return findAlong(startbox, endbox, pts);
        }

        return null;
    }

    // Calculates the points that lie on a multiple-segment path
    private GraphType findAlong(Tile startbox, Tile endbox, DoublePoint[] pts)
    {
        // Either box can be null when a point lies outside the root tile, so a missing box simply
        // means no straight path.
        if (startbox == null || endbox == null)
            return null;

        GraphType route = new GraphType();
        Tile cur = startbox;

        for (int i = 0; i < pts.Length - 1; i++)
        {
            DoublePoint begin = pts[i];
            DoublePoint end = pts[i + 1];

            DoubleRect regionToClimb = cur.DRect;

            // Walks tile by tile from each point toward the next; any step that leaves the diagram
            // or enters an obstacle rejects the whole path.
            while (!regionToClimb.Contains(end))
            {
                DoublePoint hitPt = boundingHit(cur, begin, end);
                route.Add(cur);
                cur = cur.FindNeighborAt(hitPt, end);

                if (cur == null || cur.Obstacle)
                    return null;

                begin = hitPt;
                regionToClimb = cur.DRect;
            }
        }

        // The path is valid only if it ends in endbox; the last point may have been reached either
        // after a tile change or while still in the current tile.
        if (route.Count > 0 && route[route.Count - 1] == endbox)
            return route;

        if (cur == endbox)
        {
            route.Add(endbox);
            return route;
        }

        return null;
    }

    // Calculates the exit point from a bounding box, given a point inside it and another outside of it
    private DoublePoint boundingHit(Tile start, DoublePoint inside, DoublePoint outside)
    {
        // Segments are meant to be axis-aligned; for a diagonal pair the exit is chosen only when
        // both points lie strictly inside the tile's vertical or horizontal band, otherwise the
        // inside point is returned unchanged.
        if (Precision.AreEqual(inside.Y, outside.Y))
        {
            // on the same height

            // the outside point lies to the left or on the right?
            if (inside.X < outside.X)
                return new DoublePoint(start.DRect.Right, inside.Y);
            else
                return new DoublePoint(start.DRect.Left, inside.Y);
        }
        else if (Precision.AreEqual(inside.X, outside.X))
        {
            // on the same width
            if (inside.Y < outside.Y)
                return new DoublePoint(inside.X, start.DRect.Bottom);
            else
                return new DoublePoint(inside.X, start.DRect.Top);
        }
        else
        {
            if (inside.Y > start.DRect.Top
                && inside.Y < start.DRect.Bottom
                && outside.Y > start.DRect.Top
                && outside.Y < start.DRect.Bottom)
            {
                // the outside point lies to the left or on the right?
                if (inside.X < outside.X)
                    return new DoublePoint(start.DRect.Right, outside.Y);
                else
                    return new DoublePoint(start.DRect.Left, outside.Y);
            }

            if (inside.X > start.DRect.Left
                && inside.X < start.DRect.Right
                && outside.X > start.DRect.Left
                && outside.X < start.DRect.Right)
            {
                // the outside point lies above or below?
                if (inside.Y < outside.Y)
                    return new DoublePoint(outside.X, start.DRect.Bottom);
                else
                    return new DoublePoint(outside.X, start.DRect.Top);
            }
        }

        return inside;
    }

    #region Coarse routing

    // Finds the shortest path from start to end using the routing graph.
    public GraphType FindShortestPath(Tile start, DoublePoint startPt, Tile end, DoublePoint endPt)
    {
        // The endpoints are stored in fields because the cost and estimate delegates read start
        // and end instead of taking them as arguments.
        this.start = startPt;
        this.end = endPt;
        PriorityQueue2<RouteNode> openItems = new PriorityQueue2<RouteNode>(100);
        Stack stack = new Stack();
        Dictionary<Tile, RouteNode> openList = new Dictionary<Tile, RouteNode>();
        Dictionary<Tile, RouteNode> closedList = new Dictionary<Tile, RouteNode>();

        // Add the start node to the openList
        RouteNode node = new RouteNode(start);
        node.Length = 0;
        node.Estimate = heuristic(null, start, end);
        node.Cost = node.Length + node.Estimate;
        openItems.Enqueue(node);
        openList[start] = node;

        RouteNode current = null;
        bool found = false;

        while (!openItems.Empty)
        {
            // Get the node with the lowest F score from the openList, 
            // change the node's status to closed 
            RouteNode currentEntry = openItems.Dequeue();
            openList.Remove(currentEntry.Node);
            closedList[currentEntry.Node] = currentEntry;
            current = currentEntry;

            // Check if we have reached the goal, re-construct the path from
            // the goal to the start by following the parent nodes
            if (current.Node == end)
            {
                found = true;
                break;
            }

            foreach (Tile child in current.Node.Neighbors.GetAll())
            {
                // The target tile may itself be an obstacle, for example a node's own tile, so it
                // is the only obstacle the search may enter.
                if (child.Obstacle && child != end)
                    continue;

                // Costs depend on the previous tile as well as the current one, since turns are
                // penalized; this is why a tile already closed can later get a cheaper length.
                Tile parent = current.Parent == null ? null : current.Parent.Node;
                if (child == start || child == parent)
                    continue;

                double g = current.Length + distance(parent, current.Node, child);

                // Check whether the child node exists in the open list
                RouteNode existingEntry;
                if (openList.TryGetValue(child, out existingEntry))
                {
                    // Every discovered child is recorded in the parent's Neighbors list so later
                    // improvements to the parent can be pushed down to it.
                    current.Neighbors.Add(existingEntry);
                    if (g < existingEntry.Length)
                    {
                        // we have an improved path
                        existingEntry.Parent = current;
                        existingEntry.Length = g;
                        existingEntry.Cost = g + existingEntry.Estimate;
                        // Remove re-positions the entry in the queue for its lower cost; the
                        // entry stays queued.
                        openItems.Remove(existingEntry);
                    }
                }
                // Check whether the child node exists in the closed list
                else if (closedList.TryGetValue(child, out existingEntry))
                {
                    // We have found a node that has already been considered

                    // If we have a better score, update current
                    current.Neighbors.Add(existingEntry);
                    if (g < existingEntry.Length)
                    {
                        // This is better than the previous path, so update it.
                        existingEntry.Parent = current;
                        existingEntry.Length = g;
                        existingEntry.Cost = g + existingEntry.Estimate;

                        // Update any children with the new cost and parent
                        int count = existingEntry.Neighbors.Count;
                        RouteNode childEntry;
                        for (int i = 0; i < count; ++i)
                        {
                            childEntry = existingEntry.Neighbors[i];
                            double t = distance(existingEntry.Parent.Node, existingEntry.Node, childEntry.Node);
                            if ((g + t) < childEntry.Length)
                            {
                                bool wasInOpenList = openList.ContainsKey(childEntry.Node);
                                childEntry.Length = g + t;
                                childEntry.Cost = childEntry.Length + childEntry.Estimate;
                                childEntry.Parent = existingEntry;

                                // Propagate the change to any children 
                                stack.Push(childEntry);
                                if (wasInOpenList)
                                    openItems.Remove(childEntry);
                            }
                        }

                        // Update any children in the stack
                        while (stack.Count > 0)
                        {
                            RouteNode currentEntity = stack.Pop() as RouteNode;
                            count = currentEntity.Neighbors.Count;
                            for (int i = 0; i < count; ++i)
                            {
                                childEntry = currentEntity.Neighbors[i];
                                Tile parentBox = currentEntity.Parent == null ? null : currentEntity.Parent.Node;
                                double t2 = distance(parentBox, currentEntity.Node, childEntry.Node);
                                if (currentEntity.Length + t2 < childEntry.Length)
                                {
                                    bool wasInOpenList = openList.ContainsKey(childEntry.Node);
                                    childEntry.Length = currentEntity.Length + t2;
                                    childEntry.Cost = childEntry.Length + childEntry.Estimate;
                                    childEntry.Parent = currentEntity;
                                    stack.Push(childEntry);
                                    if (wasInOpenList)
                                        openItems.Remove(childEntry);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // we haven't considered yet 
                    RouteNode childNode = new RouteNode(child)
                    {
                        Parent = current,
                        Length = g,
                        Estimate = heuristic(current.Node, child, end),
                    };

                    childNode.Cost = childNode.Length + childNode.Estimate;
                    openItems.Enqueue(childNode);
                    openList[child] = childNode;
                    current.Neighbors.Add(childNode);
                }
            }
        }

        GraphType path = null;
        if (found)
        {
            path = new GraphType();
            while (current != null)
            {
                path.Add(current.Node);
                current = current.Parent;
            }

            path.Reverse();
        }

        return path;
    }

    /// <summary>
    /// Routes a segment between two boxes.
    /// </summary>
    public List<DoublePoint> RoutePath(DoublePoint start, DoublePoint end, List<Tile> path)
    {
        List<Segment> segments = BuildSegments(start, end, path);
        return SegmentsToPoints(start, end, segments);
    }

    /// <summary>
    /// Routes a segment between two boxes.
    /// </summary>
    public List<Segment> BuildSegments(DoublePoint start, DoublePoint end, List<Tile> path)
    {
        List<Segment> segments = new List<Segment>();

        DoublePoint curPoint = start;
        // The first exit direction comes from whether the start point lies on a vertical side of
        // the first tile.
        bool wasVertical = lineIntersects(path[0], start);
        bool isVertical = false;

        for (int i = 0; i < path.Count - 1; ++i)
        {
            // GetBoundaryCrossings returns the two ends of the shared border between consecutive
            // tiles; null means they do not touch, which cancels the whole route.
            DoublePoint[] border = path[i].GetBoundaryCrossings(path[i + 1]);
            if (border == null)
                return null;

            // Each border is crossed at its midpoint; a border whose ends share a Y is horizontal,
            // so the route crosses it vertically.
            DoublePoint midPoint = nextPoint(border);
            isVertical = !notVertical(border);
            addSegment(segments, curPoint, midPoint, wasVertical, isVertical, path[i]);

            curPoint = midPoint;
            wasVertical = isVertical;
        }

        int pathCount = path.Count - 1;
        isVertical = lineIntersects(path[pathCount], end);
        addSegment(segments, curPoint, end, wasVertical, isVertical, path[pathCount]);

        segments = mergeCollinear(segments);
        bool collinearMerges = false;
        // Perpendicular and parallel merges repeat until a full pass removes no segment, because
        // each merge can expose a new mergeable triple.
        do
        {
            int oldCount = segments.Count;

            segments = mergePerpendicular(segments);
            segments = mergeParallel(segments);
            collinearMerges = !(oldCount == segments.Count);

        } while (collinearMerges);

        alignSegments(segments);
        for (int i = 0; i < segments.Count; ++i)
        {
            Segment seg = segments[i];
            // Each segment gets the shared list and its own index after merging and aligning are
            // finished, so the indices match the final order.
            seg.Segments = segments;
            seg.Index = i;
        }

        // End points are adjusted last because it moves the middle segments that alignment already
        // placed.
        adjustEndPoints(start, end, segments);

        return segments;
    }

    // Moves the end points of the segment to fit better
    private void adjustEndPoints(DoublePoint start, DoublePoint end, List<Segment> segments)
    {
        Segment first = segments[0], last = segments[segments.Count - 1];

        if (segments.Count == 3)
        {
            // For three segments where both end legs point the same way and together are shorter
            // than 10 mm, both legs are set to their mean. Example: offsets 2 and 6 become 4 and
            // 4, and the middle segment shifts by 2. The change is kept only if the moved middle
            // segment still crosses only free tiles.
            if ((first.Offset * last.Offset > 0)
                && (Math.Abs(first.Offset + last.Offset) < th * 10))
            {
                Segment midSeg = segments[1];

                double midLen = (first.Offset + last.Offset) / 2;
                double delta = midLen - first.Offset;

                Segment seg1 = new Segment(midLen, first.IsHorizontal, 0, DoubleRect.Empty);
                DoublePoint middle1 = seg1.Advance(start);
                DoublePoint middle2 = midSeg.Advance(middle1);

                Tile box1 = FindNodeAt(middle1);
                Tile box2 = FindNodeAt(middle2);

                if (findAlong(box1, box2, new DoublePoint[] { middle1, middle2 }) != null)
                {
                    first.Offset = midLen;
                    last.Offset = midLen;
                    midSeg.Position += delta;
                    midSeg.Min += delta;
                    midSeg.Max += delta;
                }
                return;
            }
        }

        if (segments.Count > 2)
        {
            // A first leg shorter than 5 mm is stretched to exactly 5 mm in its own direction.
            // Example: with th = 1 and offset 2, delta is 3. The third segment shrinks by the same
            // amount so the route still ends where it did.
            if (Math.Abs(first.Offset) < 5 * th)
            {
                double delta = first.Offset > 0 ? 5 * th - first.Offset : -5 * th - first.Offset;

                Segment seg1 = new Segment(first.Offset + delta, first.IsHorizontal, 0, DoubleRect.Empty);
                Segment seg2 = segments[1];

                DoublePoint middle1 = seg1.Advance(start);
                DoublePoint middle2 = seg2.Advance(middle1);
                Tile box1 = FindNodeAt(middle1);
                Tile box2 = FindNodeAt(middle2);

                if (findAlong(box1, box2, new DoublePoint[] { middle1, middle2 }) != null)
                {
                    first.Offset += delta;
                    segments[2].Offset -= delta;

                    seg2.Position += delta;
                    seg2.Min += delta;
                    seg2.Max += delta;
                }
            }

            // The same rule applies from the end point backwards, so here the middle segment moves
            // against delta.
            if (Math.Abs(last.Offset) < 5 * th)
            {
                double delta = last.Offset > 0 ? 5 * th - last.Offset : -5 * th - last.Offset;

                Segment seg1 = new Segment(last.Offset + delta, last.IsHorizontal, 0, DoubleRect.Empty);
                Segment seg2 = segments[segments.Count - 2];

                DoublePoint middle1 = seg1.Retreat(end);
                DoublePoint middle2 = seg2.Retreat(middle1);
                Tile box1 = FindNodeAt(middle1);
                Tile box2 = FindNodeAt(middle2);

                if (findAlong(box1, box2, new DoublePoint[] { middle1, middle2 }) != null)
                {
                    last.Offset += delta;
                    segments[segments.Count - 3].Offset -= delta;

                    seg2.Position -= delta;
                    seg2.Min -= delta;
                    seg2.Max -= delta;
                }
            }
        }
    }

    /// <summary>
    /// Calculates exact points of the segment
    /// </summary>
    public List<DoublePoint> SegmentsToPoints(DoublePoint start, DoublePoint end, List<Segment> path)
    {
        List<DoublePoint> points = new List<DoublePoint>();
        DoublePoint cur = start;

        foreach (Segment segment in path)
        {
            // Each segment adds the point where it begins; the exact end point is appended last,
            // so the final segment's computed end is replaced by it.
            points.Add(cur);
            cur = segment.Advance(cur);
        }
        points.Add(end);

        return points;
    }

    /// <summary>
    /// Merges segments that are on the same straight line
    /// </summary>
    private List<Segment> mergeCollinear(List<Segment> path)
    {
        List<Segment> result = new List<Segment>();
        Segment prev = null;

        foreach (Segment cur in path)
        {
            // Zero-length segments are dropped, and consecutive segments along the same axis are
            // joined. Their allowed range becomes the intersection of both ranges, so the joined
            // segment can only slide where both could.
            if (cur.Offset != 0)
            {
                if (prev != null && prev.IsHorizontal == cur.IsHorizontal)
                {
                    prev.Min = Math.Max(prev.Min, cur.Min);
                    prev.Max = Math.Min(prev.Max, cur.Max);
                    prev.Offset += cur.Offset;
                }
                else
                {
                    result.Add(cur);
                    prev = cur;
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Moves the middle segments of each triple of consecutive segments to better positions.
    /// </summary>
    private void alignSegments(List<Segment> segments)
    {
        int count = segments.Count;
        if (count > 2)
            alignMiddle(segments[0], segments[1], segments[2]);

        if (count > 3)
            alignMiddle(segments[count - 3], segments[count - 2], segments[count - 1]);

        // The first and last triples are aligned first; the interior loop then covers the
        // remaining triples. It starts at index 1 and stops before the last triple, so with four
        // segments the interior loop does nothing.
        for (int i = 1; i < count - 3; ++i)
            alignMiddle(segments[i], segments[i + 1], segments[i + 2]);
    }

    // Moves the middle segment between two segments going in opposite directions
    private void alignMiddle(Segment before, Segment middle, Segment after)
    {
        // Only a U-shape, where the legs on either side point in opposite directions, is
        // realigned.
        if (before.Offset * after.Offset < 0)
        {
            double beforeLen = Math.Abs(before.Offset);
            double afterLen = Math.Abs(after.Offset);
            double sign = Math.Sign(before.Offset);

            // The middle segment is placed segLen mm beyond the shorter leg's far end. The nudges
            // keep it at least 5 mm inside its Min..Max range, and it falls back to the centre if
            // the range is too narrow.
            if (beforeLen > segLen * th && afterLen > segLen * th)
            {
                double pos = beforeLen < afterLen ?
                    middle.Position - before.Offset + segLen * th * sign :
                    middle.Position + after.Offset + segLen * th * sign;

                if (pos < middle.Min + 5 * th)
                    pos = middle.Min + 10 * th;

                if (pos > middle.Max - 5 * th)
                    pos = middle.Max - 10 * th;

                if (pos < middle.Min + 5 * th)
                    pos = (middle.Min + middle.Max) / 2;

                double delta = pos - middle.Position;
                middle.Position = pos;
                // Shifting the middle segment by delta lengthens one leg and shortens the other,
                // so the route's end points stay fixed.
                before.Offset += delta;
                after.Offset -= delta;
            }
        }
    }

    /// <summary>
    /// Adds segments to the list that connect the specified points.
    /// </summary>
    private void addSegment(List<Segment> list, DoublePoint start, DoublePoint end, bool wasVertical, bool isVertical, Tile current)
    {
        Segment s, e;

        // A change of crossing direction needs one corner inside the tile, built from two segments
        // ordered by the incoming direction.
        if (wasVertical != isVertical)
        {
            s = new Segment(end.X - start.X, true, wasVertical ? start.Y : end.Y, current.DRect);
            e = new Segment(end.Y - start.Y, false, wasVertical ? end.X : start.X, current.DRect);

            if (wasVertical)
            {
                list.Add(s);
                list.Add(e);
            }
            else
            {
                list.Add(e);
                list.Add(s);
            }
        }
        else
        {
            if (wasVertical)
            {
                // Entering and leaving through parallel sides needs a detour. The route goes half
                // the tile's width or height inward, crosses, then comes back out. When the two
                // crossings line up exactly, the return leg is negated so the route returns to the
                // same coordinate.
                double adjust = current.DRect.GetWidth() / 2;
                if ((end.X < start.X) || (Precision.AreEqual(start.X, end.X) && Precision.AreEqual(current.DRect.Right, start.X)))
                    adjust = -adjust;

                list.Add(new Segment(adjust, true, start.Y, current.DRect));
                list.Add(new Segment(end.Y - start.Y, false, start.X + adjust, current.DRect));
                list.Add(new Segment(end.X == start.X ? -adjust : adjust, true, end.Y, current.DRect));
            }
            else
            {
                double adjust = current.DRect.GetHeight() / 2;
                if ((end.Y < start.Y) || (Precision.AreEqual(start.Y, end.Y) && Precision.AreEqual(current.DRect.Bottom, start.Y)))
                    adjust = -adjust;

                list.Add(new Segment(adjust, false, start.X, current.DRect));
                list.Add(new Segment(end.X - start.X, true, start.Y + adjust, current.DRect));
                list.Add(new Segment(end.Y == start.Y ? -adjust : adjust, false, end.X, current.DRect));
            }
        }
    }

    private static DoublePoint nextPoint(DoublePoint[] b) { return new DoublePoint((b[0].X + b[1].X) / 2, (b[0].Y + b[1].Y) / 2); }
    private static bool notVertical(DoublePoint[] start) { return Precision.AreEqual(start[0].Y, start[1].Y); }
    private static double distF(DoublePoint p1, DoublePoint p2) { return Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2)); }
    private static double manhattanDist(DoublePoint p1, DoublePoint p2) { return Math.Abs(p2.X - p1.X) + Math.Abs(p2.Y - p1.Y); }

    internal static bool AreRectsOverlapping(double seg1y, double seg1h, double seg2y, double seg2h)
    {
        // The two ranges overlap only when each starts before the other's end; ranges that merely
        // touch do not count as overlapping.
        if (seg1y >= seg2h)
            return false;

        if (seg2y >= seg1h)
            return false;

        return true;
    }

    internal static bool PointsEqual(double seg1x, double seg1w, double seg2x, double seg2w)
    {
        if (seg1x != seg2x)
            return false;

        if (seg1w != seg2w)
            return false;

        return true;
    }

    /// <summary>
    /// Calculates the distance between two bounding boxes in a graph 
    /// </summary>
    /// <param name="previous">The previous box in the path</param>
    /// <param name="current">The current box for which cost is calculated</param>
    /// <param name="next">The next box in the path</param>
    /// <returns>The approximate cost of traveling from one box to another</returns>
    public double ComputeCoarseMoveCost(Tile previous, Tile current, Tile next)
    {
        // The first tile has no previous border, so the start point stands in as a zero-length
        // border.
        DoublePoint[] ps = previous == null ? new DoublePoint[] { start, start } : previous.GetBoundaryCrossings(current);
        DoublePoint[] cs = current.GetBoundaryCrossings(next);
        double d = manhattanDist(nextPoint(ps), nextPoint(cs));
        bool bothVertical = notVertical(ps) && notVertical(cs) && !(ps[0].Y == cs[0].Y);
        bool bothHorizontal = !notVertical(ps) && !notVertical(cs) && !(ps[0].X == cs[0].X);

        // Moves that leave the start tile or the current tile away from the end point cost 2 ×
        // cost mm extra, and turns cost 1 × cost mm. Example: cost = 2 and th = 1 add 4 or 2 to
        // the distance.
        if (previous == null
            && (start.Y > next.DRect.Bottom && start.Y < end.Y
            || start.Y < next.DRect.Top && start.Y > end.Y
            || start.X > next.DRect.Right && start.X < end.X
            || start.X < next.DRect.Left && start.X > end.X))
        {
            d += 2 * cost * th;
        }
        else if (current.DRect.Top >= next.DRect.Bottom && current.DRect.Top < end.Y
            || current.DRect.Bottom <= next.DRect.Top && current.DRect.Bottom > end.Y
            || current.DRect.Left >= next.DRect.Right && current.DRect.Left < end.X
            || current.DRect.Right <= next.DRect.Left && current.DRect.Right > end.X)
        {
            d += 2 * cost * th;
        }
        else if (!bothVertical && !bothHorizontal)
        {
            d += cost * th;
        }

        // if node in a narrow place
        if (current.DRect.GetHeight() < 5 * th)
        {
            // check only for neighbors blocked by the obstacle
            if (!bothVertical || (d > 10 * th))
                if (hasNeighsObstacle(current.Neighbors.Top) || hasNeighsObstacle(current.Neighbors.Bottom))
                    return 5 * d;
        }

        if (current.DRect.GetWidth() < 5 * th)
        {
            if (!bothHorizontal || (d > 10 * th))
                if (hasNeighsObstacle(current.Neighbors.Left) || hasNeighsObstacle(current.Neighbors.Right))
                    return 5 * d; // arbitrary
        }

        return d;
    }

    /// <summary>
    /// Calculates the distance between two points.
    /// </summary>
    public double ComputeFineMoveCost(Tile previous, Tile current, Tile next)
    {
        // Distance calculations take into account the minimum distance of the 
        // sides of the previous and current boxes, plus a test for obstacle intersection
        DoublePoint[] ps = previous == null ? new DoublePoint[] { start, start } : previous.GetBoundaryCrossings(current);
        DoublePoint[] cs = current.GetBoundaryCrossings(next);

        double min = double.MaxValue, delta;
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                // calculate the actual distance between the points
                delta = distF(ps[i], cs[j]);
                if (delta < min)
                    min = delta;
            }
        }

        // for when the distance is zero because the points are the same (the first box has
        // no previous border, so the next border's length is used)
        if (min == 0)
            min = previous == null ? distF(cs[0], cs[1]) : Math.Min(distF(ps[0], ps[1]), distF(cs[0], cs[1]));

        // calculate the distance between the borders similar to the coarse distance
        delta = distF(nextPoint(ps), nextPoint(cs));
        bool bothVertical = notVertical(ps) && notVertical(cs);

        // if node in a narrow place
        if (current.DRect.GetHeight() < 5 * th)
        {
            if (!bothVertical || (delta > 10 * th))
                if (hasNeighsObstacle(current.Neighbors.Top) || hasNeighsObstacle(current.Neighbors.Bottom))
                    return 5 * delta;
        }

        bool bothHorizontal = !notVertical(ps) && !notVertical(cs);

        if (current.DRect.GetWidth() < 5 * th)
        {
            if (!bothHorizontal || (delta > 10 * th))
                if (hasNeighsObstacle(current.Neighbors.Left) || hasNeighsObstacle(current.Neighbors.Right))
                    return 5 * delta; // arbitrary
        }

        return min;
    }

    /// <summary>
    /// Estimates the remaining distance from the specified box to the end point
    /// </summary>
    /// <param name="previous">The previous box in the graph</param>
    /// <param name="current">The current box in the graph</param>
    /// <param name="next">The target box in the graph</param>
    /// <returns>The estimated distance to the end point, plus penalties for moving away from it</returns>
    public double EstimateCoarseCost(Tile previous, Tile current, Tile next)
    {
        double d = 0;

        if (previous != null)
        {
            // The heuristic adds 2 × cost mm when leaving the start tile away from the end and 1 ×
            // cost mm when stepping away from it later, then adds the tile's distance to the end
            // point.
            if (previous.DRect.Contains(start)
                && (start.Y > current.DRect.Bottom && start.Y < end.Y
                || start.Y < current.DRect.Top && start.Y > end.Y
                || start.X > current.DRect.Right && start.X < end.X
                || start.X < current.DRect.Left && start.X > end.X))
            {
                d = 2 * cost * th;
            }
            else if (current != next)
            {
                if (previous.DRect.Top >= current.DRect.Bottom && previous.DRect.Top < end.Y
                    || previous.DRect.Bottom <= current.DRect.Top && previous.DRect.Bottom > end.Y
                    || previous.DRect.Left >= current.DRect.Right && previous.DRect.Left < end.X
                    || previous.DRect.Right <= current.DRect.Left && previous.DRect.Right > end.X)
                {
                    d = cost * th;
                }
            }
        }

        return d + current.DRect.DistanceTo(end);
    }

    /// <summary>
    /// Calculates the Manhattan distance between two bounding boxes
    /// </summary>
    public double EstimateFineCost(Tile previous, Tile current, Tile next)
    {
        double deltaHorizontal = 0;
        // Gives the gap between two tiles along each axis, which is zero where they overlap, so
        // touching or overlapping tiles estimate zero.
        if (current.DRect.Right < next.DRect.Left)
            deltaHorizontal = next.DRect.Left - current.DRect.Right;

        if (current.DRect.Left > next.DRect.Right)
            deltaHorizontal = current.DRect.Left - next.DRect.Right;

        double deltaVertical = 0;
        if (current.DRect.Bottom < next.DRect.Top)
            deltaVertical = next.DRect.Top - current.DRect.Bottom;

        if (current.DRect.Top > next.DRect.Bottom)
            deltaVertical = current.DRect.Top - next.DRect.Bottom;

        return deltaHorizontal + deltaVertical;
    }

    // Indicates whether the given node has a neighboring obstacle node
    private static bool hasNeighsObstacle(List<Tile> ns)
    {
        foreach (Tile box in ns)
        {
            if (box.Obstacle)
                return true;
        }

        return false;
    }

    private static bool TouchesLeftOrRight(List<Tile> ns, double x)
    {
        foreach (Tile neighbor in ns)
        {
            if (!neighbor.Obstacle)
                continue;

            if (neighbor.DRect.Left <= x && x <= neighbor.DRect.Right)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Separates perpendicular segments that have length not equal to zero.
    /// </summary>
    private List<Segment> mergePerpendicular(List<Segment> segs)
    {
        List<Segment> first = mergePerpendicularForward(segs, 0, segs.Count, +1);
        // A second pass runs backwards so that jogs near the end of the route are also examined as
        // the middle of a triple.
        first = mergePerpendicularForward(first, first.Count - 1, -1, -1);
        return first;
    }


    private List<Segment> mergePerpendicularForward(List<Segment> segs, int start, int end, int step)
    {
        List<Segment> newSegs = new List<Segment>();

        for (int i = start; i != end; i += step)
        {
            Segment current = segs[i];

            // the first and the last two segments are kept as they are
            if ((i == start) || (i == end - step) || (i == end - 2 * step))
            {
                newSegs.Add(current);
                continue;
            }

            Segment prev = newSegs[newSegs.Count - 1];
            Segment seg1 = segs[i + step];
            Segment seg2 = segs[i + 2 * step];

            bool merged = false;
            // Catches a short jog current → seg1 → seg2 where seg2 runs back the opposite way and
            // is longer. seg1 is folded into prev and current into seg2, which removes two
            // corners.
            if ((current.IsHorizontal != seg1.IsHorizontal)
                && (current.IsHorizontal == seg2.IsHorizontal)
                && (current.Offset * seg2.Offset < 0)
                && (Math.Abs(current.Offset) < Math.Abs(seg2.Offset)))
            {
                // If prev can already slide to seg1's line inside its own range, the merge needs
                // no tile check; otherwise the shifted path is traced through the tiles first.
                if (Tile.OverlapRange(prev.Min, prev.Max, seg1.Min, seg1.Max) != null
                    && (prev.Position > seg1.Min)
                    && (prev.Position < seg1.Max))
                {
                    prev.Offset += seg1.Offset;

                    prev.Min = Math.Max(prev.Min, seg1.Min);
                    prev.Max = Math.Min(prev.Max, seg1.Max);

                    seg2.Offset += current.Offset;

                    // seg1 was absorbed into prev, so it is skipped; current was absorbed into
                    // seg2, which is added on a later pass of the loop.
                    i += step;
                    merged = true;
                }
                else
                {
                    DoublePoint begin = current.IsHorizontal ?
                        new DoublePoint(prev.Position, current.Position) :
                        new DoublePoint(current.Position, prev.Position);

                    DoublePoint end = step > 0 ? seg1.Advance(begin) : seg1.Retreat(begin);

                    Tile beginBox = FindNodeAt(begin);
                    Tile endBox = FindNodeAt(end);

                    List<Tile> altPath = findAlong(beginBox, endBox, new DoublePoint[] { begin, end });

                    // The detour is rejected if it runs through a narrow tile beside an obstacle,
                    // which keeps the same clearance rule the cost functions use.
                    if (altPath != null && !overlapsNeighbors(prev.IsHorizontal, altPath))
                    {
                        // finds the intersection of the borders crossed by the alternative path
                        double altFrom = double.MinValue, altTo = double.MaxValue;
                        // prev's allowed range is narrowed to the span that every border crossed
                        // by the detour allows.
                        for (int k = 0; k < altPath.Count - 1; ++k)
                        {
                            DoublePoint[] borders = altPath[k].GetBoundaryCrossings(altPath[k + 1]);
                            DoublePoint p1 = borders[0], p2 = borders[1];
                            altFrom = Math.Max(altFrom, prev.IsHorizontal ? p1.Y : p1.X);
                            altTo = Math.Min(altTo, prev.IsHorizontal ? p2.Y : p2.X);
                        }

                        // merges the next segment into the previous one
                        // and shortens the segment after it
                        prev.Offset += seg1.Offset;
                        prev.Min = Math.Max(prev.Min, altFrom);
                        prev.Max = Math.Min(prev.Max, altTo);

                        seg2.Offset += current.Offset;

                        i += step;
                        merged = true;
                    }
                }
            }

            if (!merged)
                newSegs.Add(current); // add this segment again if the merge fails
        }

        // if the direction is backwards then reverse the list
        if (step < 0)
            newSegs.Reverse();

        return newSegs;
    }

    private bool overlapsNeighbors(bool horizontal, List<Tile> path)
    {
        foreach (Tile box in path)
        {
            if (horizontal)
            {
                if (box.DRect.GetHeight() < 5 * th)
                {
                    if (hasNeighsObstacle(box.Neighbors.Top) || hasNeighsObstacle(box.Neighbors.Bottom))
                        return true;
                }
            }
            else
            {
                if (box.DRect.GetWidth() < 5 * th)
                {
                    if (hasNeighsObstacle(box.Neighbors.Left) || hasNeighsObstacle(box.Neighbors.Right))
                        return true;
                }
            }
        }

        return false;
    }

    // Merges two segments together if they are parallel
    private List<Segment> mergeParallel(List<Segment> segs)
    {
        List<Segment> first = mergeParallelForward(segs, 0, segs.Count, 1);
        first = mergeParallelForward(first, first.Count - 1, -1, -1);
        return first;
    }

    // Traverses the list of segments for each parallel segment that can be merged and merges them
    private List<Segment> mergeParallelForward(List<Segment> segs, int start, int end, int step)
    {
        List<Segment> newSegs = new List<Segment>();

        for (int i = start; i != end; i += step)
        {
            Segment current = segs[i];

            // the first and the last two segments are kept as they are
            if ((i == start) || (i == end - step) || (i == end - 2 * step))
            {
                newSegs.Add(current);
                continue;
            }

            Segment prev = newSegs[newSegs.Count - 1];
            Segment seg1 = segs[i + step];
            Segment seg2 = segs[i + 2 * step];

            bool merged = false;
            // Finds a step current → seg1 → seg2 where current and seg2 go the same way and seg2
            // lies within current's range. They become one segment at seg2's position, seg1's
            // length moves into prev, and the loop skips past seg2.
            if ((current.IsHorizontal != seg1.IsHorizontal)
                && (current.IsHorizontal == seg2.IsHorizontal)
                && (current.Offset * seg2.Offset > 0)
                && (Tile.OverlapRange(current.Min, current.Max, seg2.Min, seg2.Max) != null)
                && (seg2.Position > current.Min)
                && (seg2.Position < current.Max))
            {
                prev.Offset += seg1.Offset;

                seg2.Min = Math.Max(seg2.Min, current.Min);
                seg2.Max = Math.Min(seg2.Max, current.Max);
                seg2.Offset += current.Offset;

                newSegs.Add(seg2);
                i += 2 * step;
                merged = true;
            }

            if (!merged)
                newSegs.Add(current); // add this segment again if the merge fails
        }

        // if the direction is backwards then reverse the list
        if (step < 0)
            newSegs.Reverse();

        return newSegs;
    }

    #endregion
}
