/*
 * Builds a grid of rectangular cells over a diagram, with the bounds of obstacle nodes marked as
 * obstacles, and finds orthogonal link routes through the free cells. CO builds and prepares the
 * grid. Callers then find the end cells with TO or XO and get a cell sequence from DO, which tries
 * fixed polylines with one or two bends, or from MO, a best-first search over neighbouring cells.
 * WO turns a cell sequence into RKO segments and straightens them in several passes, which change
 * the RKO objects in place, and FO turns segments into points. MO stores the path ends in
 * startPoint and endPoint, which the cost functions AP, NP and SP read, so those functions use the
 * ends of the most recent MO call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxvoTran.Diagramming.Wpf;

namespace A
{
    /// <summary>
    /// Wpf version of the link routing algorithm.
    /// </summary>
    class LinkRoutingGrid
    {
        /// <summary>
        /// Every cell is reached through this root: GetCells, TO and the obstacle drawing all start
        /// here.
        /// </summary>
        private FKO root;
        /// <summary>
        /// Set from Constants.GetMillimeter in CO; every distance threshold in the class is a
        /// multiple of it, such as 5.0 * unit or 10.0 * unit.
        /// </summary>
        private double unit;
        /// <summary>
        /// Written only by MO and read by the cost functions, which use them to tell steps toward
        /// the end point from steps away from it.
        /// </summary>
        private JOO startPoint;
        private JOO endPoint;
        /// <summary>
        /// Both delegates are fixed by the constructor according to granularity and are called by
        /// MO for every step it evaluates.
        /// </summary>
        private CostFunction stepCost;
        private CostFunction heuristic;
        /// <summary>
        /// Besides choosing the cost functions, Granularity.Fine also makes CO call JoinCells.
        /// </summary>
        private Granularity granularity;
        /// <summary>
        /// Multiplied by unit wherever AP and SP add it, so a bend is priced like that many units
        /// of path length.
        /// </summary>
        private double bendCost;
        /// <summary>
        /// Used by AlignSegment, again multiplied by unit, both as a minimum segment length and as
        /// the distance by which a middle segment is placed.
        /// </summary>
        private double segmentOffset;

        /// <summary>
        /// Granularity.Fine pairs NP, the Euclidean step cost, with TP, the gap between rectangles;
        /// any other value pairs AP, which adds bend penalties, with SP, which also estimates
        /// bends.
        /// </summary>
        public LinkRoutingGrid(GOO bounds, double unit, Granularity granularity, double bendCost, double segmentOffset)
        {
            this.root = new FKO(bounds);
            this.unit = unit;
            this.granularity = granularity;
            this.bendCost = bendCost;
            this.segmentOffset = segmentOffset;
            if (granularity == Granularity.Fine)
            {
                this.stepCost = NP;
                this.heuristic = TP;
            }
            else
            {
                this.stepCost = AP;
                this.heuristic = SP;
            }
        }

        /// <summary>
        /// Returns all cells of the area.
        /// </summary>
        private List<FKO> GetCells()
        {
            // A new list is made on each call and passed to root.PO, which adds the cells it
            // returns.
            List<FKO> cells = new List<FKO>();
            root.PO(cells);
            return cells;
        }

        /// <summary>
        /// Marks the specified rectangle as an obstacle.
        /// </summary>
        private void AddObstacle(GOO bounds)
        {
            // Called only from CO, for each qualifying node, before root.GO runs.
            root.OO(bounds);
        }

        /// <summary>
        /// Initializes an instance of this class using
        /// the specified diagram as the algorithm source.
        /// </summary>
        /// <param name="diagram">The diagram with the nodes that we need to avoid.</param>
        /// <param name="granularity">The precision for processing the diagram nodes.</param>
        /// <param name="bendCost">The cost added for each bend of a path.</param>
        /// <param name="segmentOffset">The distance used to offset path segments.</param>
        public static LinkRoutingGrid CO(Diagram diagram, Granularity granularity, double bendCost, double segmentOffset)
        {
            // The area starts from the content bounds and is combined with diagram.Bounds through
            // GOO.PO before the root cell is made from it.
            GOO bounds = new GOO(diagram.GetContentBounds(false, false));
            bounds = GOO.PO(new GOO(diagram.Bounds), bounds);
            LinkRoutingGrid grid = new LinkRoutingGrid(bounds, Constants.GetMillimeter(diagram.MeasureUnit), granularity, bendCost, segmentOffset);
            // Only nodes that are both marked Obstacle and Visible block routes, and an unfolded
            // container never does, so the area inside an expanded container stays open to links.
            foreach (DiagramNode diagramNode in diagram.Nodes)
            {
                if (diagramNode.Obstacle && diagramNode.Visible)
                {
                    if (!IsExpandedContainer(diagramNode))
                    {
                        // The rotated bounds are used, so a rotated node blocks the rectangle that
                        // GetRotatedBounds returns rather than its unrotated bounds.
                        grid.AddObstacle(new GOO(diagramNode.GetRotatedBounds()));
                    }
                }
            }
            // Runs once, after every obstacle has been added and before cells are joined, so
            // JoinCells works on the cells as GO leaves them.
            grid.root.GO();
            if (granularity == Granularity.Fine)
            {
                grid.JoinCells();
            }
            return grid;
        }

        /// <summary>
        /// Indicates whether the specified node is an expanded container.
        /// </summary>
        private static bool IsExpandedContainer(DiagramNode node)
        {
            // The as-cast gives null for nodes that are not containers, which therefore return
            // false; a container returns true only when it is not Folded.
            ContainerNode containerNode = node as ContainerNode;
            if (containerNode != null)
            {
                return !containerNode.Folded;
            }
            return false;
        }

        /// <summary>
        /// Joins small rectangles that take the obstacle area.
        /// </summary>
        private void JoinCells()
        {
            // The list is fetched once and grows as merged cells are appended; cells absorbed by a
            // merge stay in the list and are skipped through their Removed flag.
            List<FKO> cells = GetCells();
            // The size threshold takes the values 5, 10, 20 and 40, since 80 ends the loop, and
            // each size repeats passes until one pass joins nothing.
            for (int size = 5; size < 50; size *= 2)
            {
                bool joined;
                do
                {
                    List<FKO> joinedCells = new List<FKO>();
                    joined = false;
                    foreach (FKO item in cells)
                    {
                        if (item.Removed)
                        {
                            continue;
                        }
                        // A merge along P needs a one-to-one contact: item has exactly one P
                        // neighbour and that neighbour has exactly item's side as its only K
                        // neighbour.
                        if (item.Neighbors.P.Count == 1)
                        {
                            FKO next = item.Neighbors.P[0];
                            if (next.Neighbors.K.Count == 1)
                            {
                                // Only one of the two cells has to be narrow. With unit 1 and size
                                // 5, JO() values of 3 and 20 qualify, but 6 and 20 do not.
                                if (item.DRect.JO() < size * unit || next.DRect.JO() < size * unit)
                                {
                                    // Two cells merge only when both are obstacles or both are
                                    // free and GOO.NO accepts their rectangles.
                                    if (next.Obstacle == item.Obstacle && GOO.NO(next.DRect, item.DRect))
                                    {
                                        // The merged cell goes into a separate list, because
                                        // adding to cells during the foreach would make List<T>
                                        // throw InvalidOperationException.
                                        joinedCells.Add(FKO.FO(item, next));
                                        joined = true;
                                        // After a merge along P the same item is not also tried
                                        // along J in this pass; it can be tried again in a later
                                        // pass.
                                        continue;
                                    }
                                }
                            }
                        }
                        // The same one-to-one rule applied to the J neighbour and its O side, with
                        // AO() as the narrowness measure.
                        if (item.Neighbors.J.Count == 1)
                        {
                            FKO below = item.Neighbors.J[0];
                            if (below.Neighbors.O.Count == 1)
                            {
                                if (item.DRect.AO() < size * unit || below.DRect.AO() < size * unit)
                                {
                                    if (below.Obstacle == item.Obstacle && GOO.SO(below.DRect, item.DRect))
                                    {
                                        joinedCells.Add(FKO.FO(item, below));
                                        joined = true;
                                    }
                                }
                            }
                        }
                    }
                    // Merged cells join the list only after the pass, so the next pass of the
                    // do-while can merge them further.
                    cells.AddRange(joinedCells);
                }
                while (joined);
            }
        }

        /// <summary>
        /// Draws the obstacles.
        /// </summary>
        public void AO(System.Windows.Media.DrawingContext drawingContext)
        {
            // The pen has zero thickness, and the fill is blue with alpha 25 out of 255, so
            // obstacles show as a faint tint.
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.LightSkyBlue, 0.0);
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(25, 0, 0, 255));
            // Drawing goes through root.CO as a single call, unlike NO, which draws each cell from
            // GetCells on its own.
            root.CO(drawingContext, pen, brush);
        }

        /// <summary>
        /// Draws the grid.
        /// </summary>
        public void NO(System.Windows.Media.DrawingContext drawingContext)
        {
            System.Windows.Media.Pen pen = new System.Windows.Media.Pen(System.Windows.Media.Brushes.LightSkyBlue, 0.0);
            // Each cell is filled with red at alpha 45 and outlined with the same zero-width pen
            // as the obstacles.
            System.Windows.Media.Brush brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(45, byte.MaxValue, 0, 0));
            List<FKO> list = GetCells();
            foreach (FKO item in list)
            {
                item.CO(drawingContext, pen, brush);
            }
        }

        public void SO()
        {
            List<FKO> list = GetCells();
            foreach (FKO item in list)
            {
            }
        }

        /// <summary>
        /// Returns the cell that contains the specified point.
        /// </summary>
        public FKO TO(JOO point)
        {
            // Gives null when root.DRect.CO rejects the point, so callers such as TracePath and
            // AdjustEndSegments can receive null cells.
            if (root.DRect.CO(point))
            {
                return root.YO(point);
            }
            return null;
        }

        /// <summary>
        /// Returns a free cell for the specified point, moving the point
        /// out of obstacles when it lies within the specified bounds.
        /// </summary>
        public FKO XO(JOO point, GOO bounds, out JOO result)
        {
            // Four cases follow: no cell, a free cell, an obstacle cell whose point lies in
            // bounds, and any other obstacle cell.
            FKO cell = TO(point);
            if (cell == null)
            {
                // Outside the grid the point comes back unchanged with no cell, and callers have
                // to handle the null.
                result = point;
                return null;
            }
            if (!cell.Obstacle)
            {
                // In a free cell the returned point is whatever cell.QO gives for it.
                result = cell.QO(point);
                return cell;
            }
            if (bounds.CO(point))
            {
                int dx;
                int dy;
                // bounds.TO supplies the starting point and a direction dx, dy, and the loop steps
                // through cells with WO in that direction until it reaches a free cell or leaves
                // the grid.
                result = bounds.TO(point, out dx, out dy);
                while (cell != null && cell.Obstacle)
                {
                    cell = cell.WO(result, dx, dy);
                }
                if (cell == null)
                {
                    return null;
                }
                // The point is moved onto the side of the free cell reached: DRect.K when dx is
                // positive, DRect.P when negative, DRect.O or DRect.J for dy. The dy checks run
                // last, so when both are nonzero the dy result replaces the dx one and keeps
                // point.K.
                if (dx > 0)
                {
                    result = new JOO(cell.DRect.K, point.O);
                }
                if (dx < 0)
                {
                    result = new JOO(cell.DRect.P, point.O);
                }
                if (dy > 0)
                {
                    result = new JOO(point.K, cell.DRect.O);
                }
                if (dy < 0)
                {
                    result = new JOO(point.K, cell.DRect.J);
                }
                return cell;
            }
            // An obstacle cell whose point lies outside bounds is handled entirely by cell.MO.
            return cell.MO(point, out result);
        }

        /// <summary>
        /// Determines whether the path leaves the specified cell
        /// horizontally at the specified point.
        /// </summary>
        private bool IsHorizontalExit(FKO cell, JOO point)
        {
            // The exit counts as horizontal when point.K matches the cell's K or P side under
            // COO.K, that is, when the point lies on one of those two sides.
            bool horizontal = COO.K(point.K, cell.DRect.K) || COO.K(point.K, cell.DRect.P);
            // A horizontal exit is cancelled when BO accepts the point and an O neighbour obstacle
            // spans point.K, or when ZO accepts it and a J neighbour obstacle does.
            if (horizontal && ((cell.BO(point) && HasObstacleAt(cell.Neighbors.O, point.K)) || (cell.ZO(point) && HasObstacleAt(cell.Neighbors.J, point.K))))
            {
                horizontal = false;
            }
            return horizontal;
        }

        /// <summary>
        /// Tries to find a path with few bends between
        /// the specified cells.
        /// </summary>
        public List<FKO> DO(FKO startCell, JOO start, FKO endCell, JOO end)
        {
            // When both ends share a cell the route is that single cell and no tracing happens.
            if (startCell == endCell)
            {
                List<FKO> list = new List<FKO>();
                list.Add(startCell);
                return list;
            }
            bool startHorizontal = IsHorizontalExit(startCell, start);
            bool endHorizontal = IsHorizontalExit(endCell, end);
            double x1 = start.K;
            double y1 = start.O;
            double x2 = end.K;
            double y2 = end.O;
            double midX = (x1 + x2) / 2.0;
            double midY = (y1 + y2) / 2.0;
            // Both ends leave horizontally, so the polyline runs along y1, crosses at some K
            // value, and runs along y2, which gives two bends.
            if (startHorizontal && endHorizontal)
            {
                JOO[] array = new JOO[4]
                {
                    start,
                    new JOO(midX, y1),
                    new JOO(midX, y2),
                    end
                };
                List<FKO> list2 = TracePath(startCell, endCell, array);
                if (list2 != null)
                {
                    return list2;
                }
                array[1].K = (array[2].K = array[0].K + ((x1 < x2) ? (10.0 * unit) : (0.0 - 10.0 * unit)));
                list2 = TracePath(startCell, endCell, array);
                if (list2 != null)
                {
                    return list2;
                }
                array[1].K = (array[2].K = array[3].K - ((x1 < x2) ? (10.0 * unit) : (0.0 - 10.0 * unit)));
                return TracePath(startCell, endCell, array);
            }
            // Both ends leave vertically: the same three attempts as above, with the crossing
            // placed at O values between y1 and y2.
            if (!startHorizontal && !endHorizontal)
            {
                JOO[] array2 = new JOO[4]
                {
                    start,
                    new JOO(x1, midY),
                    new JOO(x2, midY),
                    end
                };
                List<FKO> list3 = TracePath(startCell, endCell, array2);
                if (list3 != null)
                {
                    return list3;
                }
                array2[1].O = (array2[2].O = array2[0].O + ((y1 < y2) ? (10.0 * unit) : (0.0 - 10.0 * unit)));
                list3 = TracePath(startCell, endCell, array2);
                if (list3 != null)
                {
                    return list3;
                }
                array2[1].O = (array2[2].O = array2[3].O - ((y1 < y2) ? (10.0 * unit) : (0.0 - 10.0 * unit)));
                return TracePath(startCell, endCell, array2);
            }
            // With mixed exits a single bend at (x2, y1) or (x1, y2) joins the ends, and only that
            // one polyline is tried.
            if (startHorizontal && !endHorizontal)
            {
                JOO[] array3 = new JOO[3]
                {
                    start,
                    new JOO(x2, y1),
                    end
                };
                return TracePath(startCell, endCell, array3);
            }
            if (!startHorizontal && endHorizontal)
            {
                JOO[] array4 = new JOO[3]
                {
                    start,
                    new JOO(x1, y2),
                    end
                };
                return TracePath(startCell, endCell, array4);
            }
            return null;
        }

        /// <summary>
        /// Collects the cells crossed by the polyline through the
        /// specified points, or returns null if it crosses an obstacle.
        /// </summary>
        private List<FKO> TracePath(FKO startCell, FKO endCell, JOO[] points)
        {
            // A null start or end cell, which TO and XO can return, makes the trace fail at once.
            if (startCell == null || endCell == null)
            {
                return null;
            }
            List<FKO> list = new List<FKO>();
            FKO cell = startCell;
            // For each leg the walk leaves cells until one holds the leg's target point. A cell is
            // added to the list only when the walk leaves it, so a cell holding a corner point is
            // added once the next leg moves out of it.
            for (int i = 0; i < points.Length - 1; i++)
            {
                JOO from = points[i];
                JOO to = points[i + 1];
                while (!cell.DRect.CO(to))
                {
                    JOO exit = GetExitPoint(cell, from, to);
                    list.Add(cell);
                    // The next cell is the one that WO finds from the exit point toward the
                    // target; any null or obstacle cell along the way rejects the whole polyline.
                    cell = cell.WO(exit, to);
                    if (cell == null || cell.Obstacle)
                    {
                        return null;
                    }
                    // The next exit is computed from the point where the walk entered the new
                    // cell.
                    from = exit;
                }
            }
            // Success needs the walk to end in endCell. If endCell was already added by the last
            // step it is not added twice; otherwise the final current cell is appended when it is
            // endCell.
            if (list.Count > 0 && list[list.Count - 1] == endCell)
            {
                return list;
            }
            if (cell == endCell)
            {
                list.Add(endCell);
                return list;
            }
            return null;
        }

        /// <summary>
        /// Computes the next path start point for the next section.
        /// </summary>
        private JOO GetExitPoint(FKO cell, JOO from, JOO to)
        {
            // For a leg with constant O the exit is on the K side when moving toward smaller K and
            // on the P side otherwise. For example, from (0, 5) to (20, 5) through a cell with K =
            // 0 and P = 8 gives (8, 5).
            if (COO.K(from.O, to.O))
            {
                if (!(from.K < to.K))
                {
                    return new JOO(cell.DRect.K, from.O);
                }
                return new JOO(cell.DRect.P, from.O);
            }
            // For a leg with constant K the exit is on the O or J side in the same way.
            if (COO.K(from.K, to.K))
            {
                if (!(from.O < to.O))
                {
                    return new JOO(from.K, cell.DRect.O);
                }
                return new JOO(from.K, cell.DRect.J);
            }
            // For a leg that is neither, the exit is horizontal at to.O when both O values lie
            // strictly inside the cell's O–J range, and vertical at to.K when both K values lie
            // strictly inside K–P.
            if (from.O > cell.DRect.O && from.O < cell.DRect.J && to.O > cell.DRect.O && to.O < cell.DRect.J)
            {
                if (!(from.K < to.K))
                {
                    return new JOO(cell.DRect.K, to.O);
                }
                return new JOO(cell.DRect.P, to.O);
            }
            if (from.K > cell.DRect.K && from.K < cell.DRect.P && to.K > cell.DRect.K && to.K < cell.DRect.P)
            {
                if (!(from.O < to.O))
                {
                    return new JOO(to.K, cell.DRect.O);
                }
                return new JOO(to.K, cell.DRect.J);
            }
            // When no rule applies the start point comes back unchanged, and TracePath then asks
            // WO for a cell from that point.
            return from;
        }

        /// <summary>
        /// Finds a path of free cells between the specified cells.
        /// </summary>
        public List<FKO> MO(FKO startCell, JOO start, FKO endCell, JOO end)
        {
            // Stored before the search because the cost and heuristic delegates read these fields,
            // not the method's parameters.
            startPoint = start;
            endPoint = end;
            EKO<BKO> queue = new EKO<BKO>(100);
            System.Collections.Stack stack = new System.Collections.Stack();
            // Each cell has at most one BKO, which is kept in open or in closed. Both maps are
            // keyed by cell so a cell found again reuses its node.
            Dictionary<FKO, BKO> open = new Dictionary<FKO, BKO>();
            Dictionary<FKO, BKO> closed = new Dictionary<FKO, BKO>();
            BKO startNode = new BKO(startCell);
            // The start node gets P = 0, J from the heuristic with no previous cell, and O = P +
            // J. The same three fields are kept in step for every node below.
            startNode.P = 0.0;
            startNode.J = heuristic(null, startCell, endCell);
            startNode.O = startNode.P + startNode.J;
            queue.U(startNode);
            open[startCell] = startNode;
            BKO current = null;
            bool found = false;
            while (!queue.Empty)
            {
                // The node taken by queue.W moves from open to closed before its neighbours are
                // expanded, and the search stops once that node is endCell.
                BKO node = queue.W();
                open.Remove(node.K);
                closed[node.K] = node;
                current = node;
                if (current.K == endCell)
                {
                    found = true;
                    break;
                }
                List<FKO> neighbors = current.K.Neighbors.U();
                foreach (FKO item in neighbors)
                {
                    // Obstacle cells are skipped unless they are endCell, so a route can end in an
                    // obstacle cell, for example when XO could not free the end point.
                    if (item.Obstacle && item != endCell)
                    {
                        continue;
                    }
                    FKO previous = (current.W == null) ? null : current.W.K;
                    // Going back to the start cell or to the cell just left is never considered,
                    // which stops a route from turning straight back.
                    if (item == startCell || item == previous)
                    {
                        continue;
                    }
                    // The step cost gets the previous, current and next cells, so a delegate can
                    // price a bend at the current cell and not only distance.
                    double cost = current.P + stepCost(previous, current.K, item);
                    BKO known;
                    if (open.TryGetValue(item, out known))
                    {
                        // The open node is recorded as a child of current even when it is not
                        // improved; these V links are what the repair below follows.
                        current.V.Add(known);
                        if (cost < known.P)
                        {
                            known.W = current;
                            known.P = cost;
                            known.O = cost + known.J;
                            // When the node is cheaper through current it is re-parented and
                            // passed back to queue.V with its new O.
                            queue.V(known);
                        }
                        continue;
                    }
                    if (closed.TryGetValue(item, out known))
                    {
                        current.V.Add(known);
                        // A closed node is reopened in no case. A cheaper route only re-parents it
                        // and pushes the saving down its recorded children.
                        if (!(cost < known.P))
                        {
                            continue;
                        }
                        known.W = current;
                        known.P = cost;
                        known.O = cost + known.J;
                        int count = known.V.Count;
                        // Children are re-costed from the node's new parent, which is current,
                        // because the step cost depends on the cell before.
                        for (int i = 0; i < count; i++)
                        {
                            BKO child = known.V[i];
                            double childCost = stepCost(known.W.K, known.K, child.K);
                            if (!(cost + childCost < child.P))
                            {
                                continue;
                            }
                            bool isOpen = open.ContainsKey(child.K);
                            child.P = cost + childCost;
                            child.O = child.P + child.J;
                            child.W = known;
                            // The stack makes the repair depth-first. A child is pushed only when
                            // its cost really falls, and children still in open are also updated
                            // in the queue.
                            stack.Push(child);
                            if (isOpen)
                            {
                                queue.V(child);
                            }
                        }
                        while (stack.Count > 0)
                        {
                            BKO parent = stack.Pop() as BKO;
                            count = parent.V.Count;
                            for (int i = 0; i < count; i++)
                            {
                                BKO child = parent.V[i];
                                // Deeper in the tree the step cost is taken from each parent's own
                                // parent, which may itself have just changed.
                                FKO grandParent = (parent.W == null) ? null : parent.W.K;
                                double childCost = stepCost(grandParent, parent.K, child.K);
                                if (!(parent.P + childCost < child.P))
                                {
                                    continue;
                                }
                                bool isOpen = open.ContainsKey(child.K);
                                child.P = parent.P + childCost;
                                child.O = child.P + child.J;
                                child.W = parent;
                                stack.Push(child);
                                if (isOpen)
                                {
                                    queue.V(child);
                                }
                            }
                        }
                        continue;
                    }
                    BKO newNode = new BKO(item);
                    newNode.W = current;
                    newNode.P = cost;
                    // The heuristic gets current.K as the previous cell, which SP uses to add an
                    // expected bend when the new cell lies back from the end point.
                    newNode.J = heuristic(current.K, item, endCell);
                    newNode.O = newNode.P + newNode.J;
                    queue.U(newNode);
                    open[item] = newNode;
                    current.V.Add(newNode);
                }
            }
            if (found)
            {
                List<FKO> path = new List<FKO>();
                // The route is read from endCell back through W links to the start node, whose W
                // is null, and reversed so the list starts at startCell.
                while (current != null)
                {
                    path.Add(current.K);
                    current = current.W;
                }
                path.Reverse();
                return path;
            }
            // Null means the search ran out of nodes without reaching endCell.
            return null;
        }

        /// <summary>
        /// Builds the path segments for the specified cells.
        /// </summary>
        public List<RKO> WO(JOO start, JOO end, List<FKO> cells)
        {
            List<RKO> list = new List<RKO>();
            JOO point = start;
            bool horizontal;
            // The starting direction comes from the start cell's exit at start; cells must hold at
            // least one cell because cells[0] is read.
            bool previousHorizontal = IsHorizontalExit(cells[0], start);
            for (int i = 0; i < cells.Count - 1; i++)
            {
                // A null shared edge from AO stops the build with null, so every pair of
                // consecutive cells has to give an edge.
                JOO[] edge = cells[i].AO(cells[i + 1]);
                if (edge == null)
                {
                    return null;
                }
                // The route passes through the middle of each shared edge. Its direction there is
                // the opposite of the edge's orientation, so crossing an edge whose two ends share
                // O gives false.
                JOO middle = GetMidpoint(edge);
                horizontal = !IsHorizontalEdge(edge);
                AddSegments(list, point, middle, previousHorizontal, horizontal, cells[i]);
                point = middle;
                previousHorizontal = horizontal;
            }
            int last = cells.Count - 1;
            horizontal = IsHorizontalExit(cells[last], end);
            AddSegments(list, point, end, previousHorizontal, horizontal, cells[last]);
            // Zero-length segments go first, and runs in the same direction are merged, before the
            // shape passes below.
            list = MergeSegments(list);
            bool changed = false;
            // Neither pass adds segments, so the count can only fall; the loop stops after the
            // first round that removes none.
            do
            {
                int count = list.Count;
                list = RemoveDetours(list);
                list = JoinSegments(list);
                changed = (count != list.Count);
            }
            while (changed);
            // Alignment runs only after the list stops changing, since both earlier passes build
            // new lists.
            AlignSegments(list);
            // Each segment's W and V are set to the final list and its index there; this must come
            // after every pass that rebuilds the list.
            for (int i = 0; i < list.Count; i++)
            {
                RKO segment = list[i];
                segment.W = list;
                segment.V = i;
            }
            AdjustEndSegments(start, end, list);
            return list;
        }

        /// <summary>
        /// Moves the first and last bends of the path
        /// away from the end points where possible.
        /// </summary>
        private void AdjustEndSegments(JOO start, JOO end, List<RKO> segments)
        {
            RKO first = segments[0];
            RKO last = segments[segments.Count - 1];
            // A three-segment route whose end segments point the same way and are short together,
            // under 10 units, is balanced. For example, with first.K = 2, last.K = 6 and unit 1,
            // both become 4 and the middle segment moves by 2.
            if (segments.Count == 3 && first.K * last.K > 0.0 && Math.Abs(first.K + last.K) < 10.0 * unit)
            {
                RKO middle = segments[1];
                double length = (first.K + last.K) / 2.0;
                double shift = length - first.K;
                RKO segment = new RKO(length, first.O, 0.0, GOO.U);
                JOO corner = segment.I(start);
                JOO corner2 = middle.I(corner);
                FKO cell = TO(corner);
                FKO cell2 = TO(corner2);
                // The balance is applied only if a straight trace between the moved corners finds
                // no obstacle.
                if (TracePath(cell, cell2, new JOO[2] { corner, corner2 }) != null)
                {
                    first.K = length;
                    last.K = length;
                    middle.P += shift;
                    middle.J += shift;
                    middle.U += shift;
                }
            }
            else
            {
                // With two segments or fewer there is no inner bend to move.
                if (segments.Count <= 2)
                {
                    return;
                }
                // A first segment shorter than 5 units is stretched to 5 with its sign kept. For
                // example, first.K = -2 with unit 1 gives shift = -3 and a new length of -5.
                if (Math.Abs(first.K) < 5.0 * unit)
                {
                    double shift = (first.K > 0.0) ? (5.0 * unit - first.K) : (-5.0 * unit - first.K);
                    RKO segment = new RKO(first.K + shift, first.O, 0.0, GOO.U);
                    RKO next = segments[1];
                    JOO corner = segment.I(start);
                    JOO corner2 = next.I(corner);
                    FKO cell = TO(corner);
                    FKO cell2 = TO(corner2);
                    List<FKO> list = TracePath(cell, cell2, new JOO[2] { corner, corner2 });
                    if (list != null)
                    {
                        first.K += shift;
                        // The third segment gives up the same length and the second moves across,
                        // so the route still ends where it did.
                        segments[2].K -= shift;
                        next.P += shift;
                        next.J += shift;
                        next.U += shift;
                    }
                }
                if (!(Math.Abs(last.K) < 5.0 * unit))
                {
                    return;
                }
                double lastShift = (last.K > 0.0) ? (5.0 * unit - last.K) : (-5.0 * unit - last.K);
                RKO lastSegment = new RKO(last.K + lastShift, last.O, 0.0, GOO.U);
                RKO previous = segments[segments.Count - 2];
                JOO lastCorner = lastSegment.KO(end);
                JOO lastCorner2 = previous.KO(lastCorner);
                FKO lastCell = TO(lastCorner);
                FKO lastCell2 = TO(lastCorner2);
                if (TracePath(lastCell, lastCell2, new JOO[2] { lastCorner, lastCorner2 }) != null)
                {
                    last.K += lastShift;
                    segments[segments.Count - 3].K -= lastShift;
                    previous.P -= lastShift;
                    previous.J -= lastShift;
                    previous.U -= lastShift;
                }
            }
        }

        /// <summary>
        /// Returns the path points for the specified segments.
        /// </summary>
        public List<JOO> FO(JOO start, JOO end, List<RKO> segments)
        {
            List<JOO> list = new List<JOO>();
            JOO point = start;
            foreach (RKO item in segments)
            {
                // Each segment adds the point where it begins, so the result holds one more point
                // than there are segments; the last point is end itself, not a computed one.
                list.Add(point);
                point = item.I(point);
            }
            list.Add(end);
            return list;
        }

        /// <summary>
        /// Chains WO and the segment overload, so the segments built on the way are not returned.
        /// </summary>
        public List<JOO> FO(JOO start, JOO end, List<FKO> cells)
        {
            List<RKO> list = WO(start, end, cells);
            return FO(start, end, list);
        }

        /// <summary>
        /// Removes empty segments and merges consecutive
        /// segments of the same direction.
        /// </summary>
        private List<RKO> MergeSegments(List<RKO> segments)
        {
            List<RKO> list = new List<RKO>();
            RKO previous = null;
            foreach (RKO item in segments)
            {
                // Segments whose K is exactly zero are dropped.
                if (item.K != 0.0)
                {
                    // A segment in the same direction as the one before is folded into it: K
                    // values add up, J takes the larger value and U the smaller. The first RKO of
                    // each run is changed in place.
                    if (previous != null && previous.O == item.O)
                    {
                        previous.J = Math.Max(previous.J, item.J);
                        previous.U = Math.Min(previous.U, item.U);
                        previous.K += item.K;
                    }
                    else
                    {
                        list.Add(item);
                        previous = item;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Moves the middle segments of the path
        /// so that they do not touch the obstacle corners.
        /// </summary>
        private void AlignSegments(List<RKO> segments)
        {
            // The two end triples are aligned first and the inner triples after them. With five
            // segments the order is (0,1,2), (2,3,4), then (1,2,3); with three only (0,1,2) runs.
            int count = segments.Count;
            if (count > 2)
            {
                AlignSegment(segments[0], segments[1], segments[2]);
            }
            if (count > 3)
            {
                AlignSegment(segments[count - 3], segments[count - 2], segments[count - 1]);
            }
            for (int i = 1; i < count - 3; i++)
            {
                AlignSegment(segments[i], segments[i + 1], segments[i + 2]);
            }
        }

        /// <summary>
        /// Moves the middle one of three consecutive segments.
        /// </summary>
        private void AlignSegment(RKO previous, RKO middle, RKO next)
        {
            // Only a U shape is aligned, where the segments on either side of the middle run in
            // opposite directions.
            if (previous.K * next.K < 0.0)
            {
                double previousLength = Math.Abs(previous.K);
                double nextLength = Math.Abs(next.K);
                double sign = Math.Sign(previous.K);
                // Both side segments have to be longer than segmentOffset * unit, so the move
                // cannot reverse either of them.
                if (previousLength > segmentOffset * unit && nextLength > segmentOffset * unit)
                {
                    // The middle segment is placed segmentOffset units beyond the nearer end of
                    // the shorter side. For example, with middle.P = 50, previous.K = 20, next.K =
                    // -30, offset 3 and unit 1, the position is 50 - 20 + 3 = 33.
                    double position = (previousLength < nextLength) ? (middle.P - previous.K + segmentOffset * unit * sign) : (middle.P + next.K + segmentOffset * unit * sign);
                    // Within 5 units of J or U the position is pulled back to 10 units inside. If
                    // the J–U range is too narrow for that, the midpoint of J and U is used.
                    if (position < middle.J + 5.0 * unit)
                    {
                        position = middle.J + 10.0 * unit;
                    }
                    if (position > middle.U - 5.0 * unit)
                    {
                        position = middle.U - 10.0 * unit;
                    }
                    if (position < middle.J + 5.0 * unit)
                    {
                        position = (middle.J + middle.U) / 2.0;
                    }
                    // The side segments absorb the move so the ends stay fixed. In the example the
                    // shift is -17, so previous.K becomes 3 and next.K becomes -13.
                    double shift = position - middle.P;
                    middle.P = position;
                    previous.K += shift;
                    next.K -= shift;
                }
            }
        }

        /// <summary>
        /// Removes detours from the path segments.
        /// </summary>
        private List<RKO> RemoveDetours(List<RKO> segments)
        {
            // A forward pass runs, then a backward pass over its result, so a detour can be
            // removed when seen from either end.
            List<RKO> list = RemoveDetours(segments, 0, segments.Count, 1);
            list = RemoveDetours(list, list.Count - 1, -1, -1);
            return list;
        }

        /// <summary>
        /// Removes detours from the path segments, starting
        /// from the specified position in the specified direction.
        /// </summary>
        private List<RKO> RemoveDetours(List<RKO> segments, int first, int end, int step)
        {
            List<RKO> list = new List<RKO>();
            int index = first;
            while (index != end)
            {
                RKO segment = segments[index];
                // The first segment and the last two are always kept, which also keeps index + 2 *
                // step inside the list for every other index.
                if (index == first || index == end - step || index == end - 2 * step)
                {
                    list.Add(segment);
                    index += step;
                    continue;
                }
                RKO previous = list[list.Count - 1];
                RKO next = segments[index + step];
                RKO afterNext = segments[index + 2 * step];
                bool removed = false;
                // A detour is a segment, a crossing segment and then a segment parallel to the
                // first but in the opposite direction. It is removed only when the first is the
                // shorter of the two parallel ones.
                if (segment.O != next.O && segment.O == afterNext.O && segment.K * afterNext.K < 0.0)
                {
                    if (Math.Abs(segment.K) < Math.Abs(afterNext.K))
                    {
                        double[] overlap = FKO.NO(previous.J, previous.U, next.J, next.U);
                        // When FKO.NO finds an overlap and previous.P lies strictly inside next's
                        // J–U range, the crossing segment is folded into previous. afterNext keeps
                        // only the rest of its length: for example 4 and -10 leave -6.
                        if (overlap != null && previous.P > next.J && previous.P < next.U)
                        {
                            previous.K += next.K;
                            previous.J = Math.Max(previous.J, next.J);
                            previous.U = Math.Min(previous.U, next.U);
                            afterNext.K += segment.K;
                            index += step;
                            removed = true;
                        }
                        else
                        {
                            JOO corner = segment.O ? new JOO(previous.P, segment.P) : new JOO(segment.P, previous.P);
                            JOO target = (step > 0) ? next.I(corner) : next.KO(corner);
                            FKO cell = TO(corner);
                            FKO cell2 = TO(target);
                            List<FKO> path = TracePath(cell, cell2, new JOO[2] { corner, target });
                            if (path != null && !CrossesNarrowCell(previous.O, path))
                            {
                                // The new bounds are the intersection of the edges crossed along
                                // the trace. A trace inside a single cell crosses no edge and
                                // leaves previous's J and U as they were.
                                double min = double.MinValue;
                                double max = double.MaxValue;
                                for (int i = 0; i < path.Count - 1; i++)
                                {
                                    JOO[] edge = path[i].AO(path[i + 1]);
                                    JOO edgeStart = edge[0];
                                    JOO edgeEnd = edge[1];
                                    min = Math.Max(min, previous.O ? edgeStart.O : edgeStart.K);
                                    max = Math.Min(max, previous.O ? edgeEnd.O : edgeEnd.K);
                                }
                                previous.K += next.K;
                                previous.J = Math.Max(previous.J, min);
                                previous.U = Math.Min(previous.U, max);
                                afterNext.K += segment.K;
                                index += step;
                                removed = true;
                            }
                        }
                    }
                }
                if (!removed)
                {
                    list.Add(segment);
                }
                index += step;
            }
            // The backward pass collected segments from last to first, so its result is reversed
            // back to path order.
            if (step < 0)
            {
                list.Reverse();
            }
            return list;
        }

        /// <summary>
        /// Indicates whether the path passes through a narrow cell next to an obstacle.
        /// </summary>
        private bool CrossesNarrowCell(bool horizontal, List<FKO> cells)
        {
            foreach (FKO item in cells)
            {
                // A cell is narrow when its size across the direction of travel, AO() for
                // horizontal travel and JO() for vertical, is under 5 units and an obstacle
                // touches it on one of those sides.
                if (horizontal && item.DRect.AO() < 5.0 * unit && (HasObstacle(item.Neighbors.O) || HasObstacle(item.Neighbors.J)))
                {
                    return true;
                }
                if (!horizontal && item.DRect.JO() < 5.0 * unit && (HasObstacle(item.Neighbors.K) || HasObstacle(item.Neighbors.P)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Joins parallel segments of the path.
        /// </summary>
        private List<RKO> JoinSegments(List<RKO> segments)
        {
            // A forward pass and then a backward pass, as in RemoveDetours.
            List<RKO> list = JoinSegments(segments, 0, segments.Count, 1);
            list = JoinSegments(list, list.Count - 1, -1, -1);
            return list;
        }

        /// <summary>
        /// Joins parallel segments of the path, starting
        /// from the specified position in the specified direction.
        /// </summary>
        private List<RKO> JoinSegments(List<RKO> segments, int first, int end, int step)
        {
            List<RKO> list = new List<RKO>();
            int index = first;
            while (index != end)
            {
                RKO segment = segments[index];
                // The same guard as in RemoveDetours keeps index + 2 * step in range.
                if (index == first || index == end - step || index == end - 2 * step)
                {
                    list.Add(segment);
                    index += step;
                    continue;
                }
                RKO previous = list[list.Count - 1];
                RKO next = segments[index + step];
                RKO afterNext = segments[index + 2 * step];
                bool joined = false;
                // A step is a segment, a crossing segment and a parallel segment in the same
                // direction; the two parallel parts are merged into one.
                if (segment.O != next.O && segment.O == afterNext.O && segment.K * afterNext.K > 0.0)
                {
                    double[] overlap = FKO.NO(segment.J, segment.U, afterNext.J, afterNext.U);
                    // The merge needs the ranges of the two parallel segments to overlap and
                    // afterNext.P to lie strictly inside segment's J–U range. The crossing then
                    // moves into previous, and afterNext takes segment's length, for example 3 + 7
                    // = 10.
                    if (overlap != null && afterNext.P > segment.J && afterNext.P < segment.U)
                    {
                        previous.K += next.K;
                        afterNext.J = Math.Max(afterNext.J, segment.J);
                        afterNext.U = Math.Min(afterNext.U, segment.U);
                        afterNext.K += segment.K;
                        list.Add(afterNext);
                        // Together with the step below, the index moves past segment, next and
                        // afterNext; afterNext has already been added.
                        index += 2 * step;
                        joined = true;
                    }
                }
                if (!joined)
                {
                    list.Add(segment);
                }
                index += step;
            }
            if (step < 0)
            {
                list.Reverse();
            }
            return list;
        }

        /// <summary>
        /// Adds the segments that lead from one point to the next through the specified cell.
        /// </summary>
        private void AddSegments(List<RKO> segments, JOO from, JOO to, bool fromHorizontal, bool toHorizontal, FKO cell)
        {
            // When the route enters and leaves in different directions, one bend is enough: a
            // horizontal and a vertical segment, in the order of the entry direction.
            if (fromHorizontal != toHorizontal)
            {
                double length = to.K - from.K;
                double position;
                // The horizontal part lies at to.O when the route enters vertically, since it runs
                // after the vertical part, and at from.O when it enters horizontally.
                if (!fromHorizontal)
                {
                    position = to.O;
                }
                else
                {
                    position = from.O;
                }
                RKO horizontalSegment = new RKO(length, true, position, cell.DRect);
                RKO verticalSegment = new RKO(to.O - from.O, false, fromHorizontal ? to.K : from.K, cell.DRect);
                if (fromHorizontal)
                {
                    segments.Add(horizontalSegment);
                    segments.Add(verticalSegment);
                }
                else
                {
                    segments.Add(verticalSegment);
                    segments.Add(horizontalSegment);
                }
                return;
            }
            if (fromHorizontal)
            {
                // With the same direction at both ends, the route goes half the cell's JO()
                // across, then vertically, then across again, which makes two bends in the cell.
                double half = cell.DRect.JO() / 2.0;
                // The half goes toward smaller K when the target lies that way, or when both
                // points share K on the cell's P side. With from.K = 0, to.K = 10 and a width of
                // 10 the parts are +5, vertical at 5, then +5.
                if (to.K < from.K || (COO.K(from.K, to.K) && COO.K(cell.DRect.P, from.K)))
                {
                    half = 0.0 - half;
                }
                segments.Add(new RKO(half, true, from.O, cell.DRect));
                segments.Add(new RKO(to.O - from.O, false, from.K + half, cell.DRect));
                // When from.K and to.K are equal the last part is -half, so the route comes back
                // to the side it entered from.
                segments.Add(new RKO((to.K != from.K) ? half : (0.0 - half), true, to.O, cell.DRect));
            }
            else
            {
                // The vertical version of the same three-part shape, using AO() and the O and J
                // sides.
                double half = cell.DRect.AO() / 2.0;
                if (to.O < from.O || (COO.K(from.O, to.O) && COO.K(cell.DRect.J, from.O)))
                {
                    half = 0.0 - half;
                }
                segments.Add(new RKO(half, false, from.K, cell.DRect));
                segments.Add(new RKO(to.K - from.K, true, from.O + half, cell.DRect));
                segments.Add(new RKO((to.O != from.O) ? half : (0.0 - half), false, to.K, cell.DRect));
            }
        }

        /// <summary>
        /// Returns the middle point of the specified edge.
        /// </summary>
        private static JOO GetMidpoint(JOO[] edge)
        {
            return new JOO((edge[0].K + edge[1].K) / 2.0, (edge[0].O + edge[1].O) / 2.0);
        }

        /// <summary>
        /// Indicates whether the specified edge is horizontal.
        /// </summary>
        private static bool IsHorizontalEdge(JOO[] edge)
        {
            // COO.K is used instead of == to compare the O values of the two edge ends.
            return COO.K(edge[0].O, edge[1].O);
        }

        /// <summary>
        /// Returns the Euclidean distance between two points.
        /// </summary>
        private static double EuclideanDistance(JOO point1, JOO point2)
        {
            double dx = point2.K - point1.K;
            double dy = point2.O - point1.O;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Returns the Manhattan distance between two points.
        /// </summary>
        private static double ManhattanDistance(JOO point1, JOO point2)
        {
            double dx = point2.K - point1.K;
            double dy = point2.O - point1.O;
            return Math.Abs(dx) + Math.Abs(dy);
        }

        internal static bool GP(double start1, double end1, double start2, double end2)
        {
            // A strict overlap test: ranges that only touch do not count. (0, 5) with (5, 9) gives
            // false, and (0, 5) with (4, 9) gives true.
            if (start1 >= end2)
            {
                return false;
            }
            if (start2 >= end1)
            {
                return false;
            }
            return true;
        }

        internal static bool JP(double start1, double end1, double start2, double end2)
        {
            // Exact equality of both starts and both ends, without the COO.K comparison used
            // elsewhere.
            if (start1 != start2)
            {
                return false;
            }
            if (end1 != end2)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Computes the cost of the step through the current cell,
        /// using Manhattan distances and bend penalties.
        /// </summary>
        public double AP(FKO previous, FKO current, FKO next)
        {
            // The first step has no previous cell, so a zero-length edge at startPoint stands in
            // for the entry edge.
            JOO[] edge = (previous == null) ? new JOO[2] { startPoint, startPoint } : previous.AO(current);
            JOO[] nextEdge = current.AO(next);
            // The base cost is the Manhattan distance between the midpoints of the entry and exit
            // edges.
            double cost = ManhattanDistance(GetMidpoint(edge), GetMidpoint(nextEdge));
            // A shift means both edges have the same orientation but different positions, so the
            // route goes straight through the cell.
            bool horizontalShift = IsHorizontalEdge(edge) && IsHorizontalEdge(nextEdge) && edge[0].O != nextEdge[0].O;
            bool verticalShift = !IsHorizontalEdge(edge) && !IsHorizontalEdge(nextEdge) && edge[0].K != nextEdge[0].K;
            // On the first step, a next cell on the far side of startPoint from endPoint, on
            // either axis, costs two bends, since the route has to turn back.
            if (previous == null && ((startPoint.O > next.DRect.J && startPoint.O < endPoint.O) || (startPoint.O < next.DRect.O && startPoint.O > endPoint.O) || (startPoint.K > next.DRect.P && startPoint.K < endPoint.K) || (startPoint.K < next.DRect.K && startPoint.K > endPoint.K)))
            {
                cost += 2.0 * bendCost * unit;
            }
            else if ((current.DRect.O >= next.DRect.J && current.DRect.O < endPoint.O) || (current.DRect.J <= next.DRect.O && current.DRect.J > endPoint.O) || (current.DRect.K >= next.DRect.P && current.DRect.K < endPoint.K) || (current.DRect.P <= next.DRect.K && current.DRect.P > endPoint.K))
            {
                cost += 2.0 * bendCost * unit;
            }
            else if (!horizontalShift && !verticalShift)
            {
                cost += bendCost * unit;
            }
            // A cell under 5 units across that touches an obstacle costs five times as much,
            // unless the route goes straight along it for at most 10 units.
            if (current.DRect.AO() < 5.0 * unit && (!horizontalShift || cost > 10.0 * unit) && (HasObstacle(current.Neighbors.O) || HasObstacle(current.Neighbors.J)))
            {
                return 5.0 * cost;
            }
            if (current.DRect.JO() < 5.0 * unit && (!verticalShift || cost > 10.0 * unit) && (HasObstacle(current.Neighbors.K) || HasObstacle(current.Neighbors.P)))
            {
                return 5.0 * cost;
            }
            return cost;
        }

        /// <summary>
        /// Computes the cost of the step through the current cell,
        /// using Euclidean distances.
        /// </summary>
        public double NP(FKO previous, FKO current, FKO next)
        {
            JOO[] edge = (previous == null) ? new JOO[2] { startPoint, startPoint } : previous.AO(current);
            JOO[] nextEdge = current.AO(next);
            // The distance is the closest pair of end points between the entry and exit edges, so
            // a route that cuts a corner is cheap.
            double distance = double.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    double d = EuclideanDistance(edge[i], nextEdge[j]);
                    if (d < distance)
                    {
                        distance = d;
                    }
                }
            }
            // Edges that touch give a distance of zero, so the length of the shorter edge is used
            // to keep the step cost from being zero.
            if (distance == 0.0)
            {
                distance = Math.Min(EuclideanDistance(edge[0], edge[1]), EuclideanDistance(nextEdge[0], nextEdge[1]));
            }
            double midDistance = EuclideanDistance(GetMidpoint(edge), GetMidpoint(nextEdge));
            bool horizontal = IsHorizontalEdge(edge) && IsHorizontalEdge(nextEdge);
            bool vertical = !IsHorizontalEdge(edge) && !IsHorizontalEdge(nextEdge);
            // Narrow cells next to obstacles are priced at five times the midpoint distance, with
            // the same straight-travel exception as in AP.
            if (current.DRect.AO() < 5.0 * unit && (!horizontal || midDistance > 10.0 * unit) && (HasObstacle(current.Neighbors.O) || HasObstacle(current.Neighbors.J)))
            {
                return 5.0 * midDistance;
            }
            if (current.DRect.JO() < 5.0 * unit && (!vertical || midDistance > 10.0 * unit) && (HasObstacle(current.Neighbors.K) || HasObstacle(current.Neighbors.P)))
            {
                return 5.0 * midDistance;
            }
            return distance;
        }

        /// <summary>
        /// Estimates the remaining cost from the current cell to the end point.
        /// </summary>
        public double SP(FKO previous, FKO current, FKO target)
        {
            double result = 0.0;
            // The estimate adds two bends when previous holds startPoint and current lies on the
            // far side of startPoint from endPoint.
            if (previous != null && previous.DRect.CO(startPoint) && ((startPoint.O > current.DRect.J && startPoint.O < endPoint.O) || (startPoint.O < current.DRect.O && startPoint.O > endPoint.O) || (startPoint.K > current.DRect.P && startPoint.K < endPoint.K) || (startPoint.K < current.DRect.K && startPoint.K > endPoint.K)))
            {
                result = 2.0 * bendCost * unit;
            }
            else if (previous != null && current != target && ((previous.DRect.O >= current.DRect.J && previous.DRect.O < endPoint.O) || (previous.DRect.J <= current.DRect.O && previous.DRect.J > endPoint.O) || (previous.DRect.K >= current.DRect.P && previous.DRect.K < endPoint.K) || (previous.DRect.P <= current.DRect.K && previous.DRect.P > endPoint.K)))
            {
                result = bendCost * unit;
            }
            // The bend estimate is added to what current.DRect.XO gives for endPoint. For the
            // start node previous is null, so only that part counts.
            return result + current.DRect.XO(endPoint);
        }

        /// <summary>
        /// Estimates the distance between the current and the target cell.
        /// </summary>
        public double TP(FKO previous, FKO current, FKO target)
        {
            double dx = 0.0;
            // On each axis the gap is the empty space between the two rectangles, and zero when
            // they overlap on that axis. With current P = 10 and target K = 25 the K gap is 15.
            if (current.DRect.P < target.DRect.K)
            {
                dx = target.DRect.K - current.DRect.P;
            }
            if (current.DRect.K > target.DRect.P)
            {
                dx = current.DRect.K - target.DRect.P;
            }
            double dy = 0.0;
            if (current.DRect.J < target.DRect.O)
            {
                dy = target.DRect.O - current.DRect.J;
            }
            if (current.DRect.O > target.DRect.J)
            {
                dy = current.DRect.O - target.DRect.J;
            }
            // The result is the sum of the two axis gaps, so rectangles that touch or overlap give
            // 0.
            return dx + dy;
        }

        /// <summary>
        /// Indicates whether any of the specified cells is an obstacle.
        /// </summary>
        private static bool HasObstacle(List<FKO> cells)
        {
            foreach (FKO item in cells)
            {
                if (item.Obstacle)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Indicates whether any of the specified cells is an obstacle
        /// that spans the specified horizontal position.
        /// </summary>
        private static bool HasObstacleAt(List<FKO> cells, double x)
        {
            foreach (FKO item in cells)
            {
                // The range from DRect.K to DRect.P includes both ends, so an obstacle whose side
                // lies exactly on x still counts.
                if (item.Obstacle && item.DRect.K <= x && x <= item.DRect.P)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Algorithm delegate.
        /// </summary>
        private delegate double CostFunction(FKO previous, FKO current, FKO next);
    }
}
