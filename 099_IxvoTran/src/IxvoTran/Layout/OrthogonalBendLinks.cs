/*
 * Routes a link between its origin and destination nodes through grid cells (cities) that each
 * node keeps per side, choosing the side the link leaves from and the side it enters. Routing
 * tries side pairs in a fixed order that depends on each node's docking orientation, and every
 * attempt goes through RouteLine. RouteLine fetches cell lists with DataOperations.GetCells, picks
 * a shared or a differing cell, and hands node, cell and side to BendOperations to set the
 * connection points. Unless maximum is set, a successful RouteLine then removes the chosen cells
 * from the lists it fetched. The Dock methods instead build a polyline through the centres of the
 * overlaps between consecutive cells.
 */
using IxvoTran.Diagramming;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace IxvoTran.Layout
{
    internal class OrthogonalBendLinks
    {
        #region Link Routing Methods

        /// <summary>
        /// Tries Routing once. If that fails, it rebuilds both nodes' Tag entries and tries exactly
        /// once more, returning the second result unchanged.
        /// </summary>
        public static bool RoutePolyline(bool toConstants, Diagramming.Orientation startNodeDocking, Diagramming.Orientation endNodeDocking, ILink link)
        {
            bool success = Routing(toConstants, startNodeDocking, endNodeDocking, link);
            if (success)
                return true;

            INode startNode = link.Origin;
            INode endNode = link.Destination;
            // For every key that has a companion entry under Hashtables.arvUsedCells plus the key
            // text, the key's value is replaced by FilterCollection of that companion list. The
            // loop enumerates a Hashtable built from Tag rather than Tag itself, because the body
            // assigns into Tag.
            foreach (var entry in new IxvoTran.Diagramming.Hashtable(startNode.Tag))
            {
                if (Interop.ContainsKey<object, object>(startNode.Tag, Hashtables.arvUsedCells + entry.Key.ToString()))
                {
                    List<object> occupiedCells = (List<object>)startNode.Tag[Hashtables.arvUsedCells + entry.Key.ToString()];
                    startNode.Tag[entry.Key] = IxvoTran.Diagramming.Utilities.FilterCollection(occupiedCells);
                }
            }
            // Same rebuild as above, applied to the destination node.
            foreach (var entry in new IxvoTran.Diagramming.Hashtable(endNode.Tag))
            {
                if (Interop.ContainsKey<object, object>(endNode.Tag, Hashtables.arvUsedCells + entry.Key.ToString()))
                {
                    List<object> occupiedCells = (List<object>)endNode.Tag[Hashtables.arvUsedCells + entry.Key.ToString()];
                    endNode.Tag[entry.Key] = IxvoTran.Diagramming.Utilities.FilterCollection(occupiedCells);
                }
            }
            return Routing(toConstants, startNodeDocking, endNodeDocking, link);
        }

        /// <summary>
        /// Reuses the sides on which the link's current first and last points already sit, and
        /// routes with maximum set so no cells are consumed. It returns false when either endpoint
        /// lies strictly inside its node. The loop body returns on its first pass, so it runs at
        /// most once.
        /// </summary>
        public static bool StraightLinkRouting(ILink link)
        {
            object startDock;
            bool startDocking = AlignLinkWithNode(link, true, out startDock);
            while (startDocking)
            {
                object endDock;
                if (AlignLinkWithNode(link, false, out endDock))
                {
                    return RouteLine(true, false, startDock.ToString(), endDock.ToString(), link);
                }
                else
                {
                    return false;
                }
            }
            return false;
        }


        /// <summary>
        /// Reports the side of the origin (origin true) or destination node that the link's first
        /// or last point lies on or beyond. A point counts if it is within Constants.eps of an edge
        /// or past it. Sides are checked in the order bottom, top, left, right, so a corner point
        /// takes the first match: with bounds (0,0,100,50), the point (0,50) gives BOTTOM even
        /// though it also touches the left edge. On false, dock stays null.
        /// </summary>
        private static bool AlignLinkWithNode(ILink link, bool origin, out object dock)
        {
            object currentDock = null;
            dock = currentDock;
            if (origin)
            {
                Point start = link.Points[0];
                if (Math.Abs(start.Y - link.Origin.Bounds.Bottom) <= Constants.eps || start.Y >= link.Origin.Bounds.Bottom)
                {
                    dock = Constants.BOTTOM;
                    return true;
                }
                if (Math.Abs(start.Y - link.Origin.Bounds.Top) <= Constants.eps || start.Y <= link.Origin.Bounds.Top)
                {
                    dock = Constants.TOP;
                    return true;
                }
                if (Math.Abs(start.X - link.Origin.Bounds.Left) <= Constants.eps || start.X <= link.Origin.Bounds.Left)
                {
                    dock = Constants.LEFT;
                    return true;
                }
                if (Math.Abs(start.X - link.Origin.Bounds.Right) <= Constants.eps || start.X >= link.Origin.Bounds.Right)
                {
                    dock = Constants.RIGHT;
                    return true;
                }
                return false;
            }
            Point end = link.Points[link.Points.Count - 1];
            if (Math.Abs(end.Y - link.Destination.Bounds.Bottom) <= Constants.eps || end.Y >= link.Destination.Bounds.Bottom)
            {
                dock = Constants.BOTTOM;
                return true;
            }
            if (Math.Abs(end.Y - link.Destination.Bounds.Top) <= Constants.eps || end.Y <= link.Destination.Bounds.Top)
            {
                dock = Constants.TOP;
                return true;
            }
            if (Math.Abs(end.X - link.Destination.Bounds.Left) <= Constants.eps || end.X <= link.Destination.Bounds.Left)
            {
                dock = Constants.LEFT;
                return true;
            }
            if (Math.Abs(end.X - link.Destination.Bounds.Right) <= Constants.eps || end.X >= link.Destination.Bounds.Right)
            {
                dock = Constants.RIGHT;
                return true;
            }
            return false;
        }


        //Determine the best connection points for the nodes with regards to the docking orientations (horizontal, vertical, none)
        public static bool Routing(bool toConstants, Diagramming.Orientation startNodeDocking, Diagramming.Orientation endNodeDocking, ILink link) {
            // A toConstants request or a link that starts and ends on the same node skips side
            // selection and keeps the sides its existing endpoints use.
            if (toConstants || link.Origin == link.Destination)
                return StraightLinkRouting(link);

            object dockingStart, dockingEnd;
            // With no docking orientation on either node, the sides follow from the nodes'
            // relative position first. After that come the four facing pairs and finally NOTFOUND
            // at both ends, all with maximum false, so a success consumes cells.
            if (startNodeDocking == Diagramming.Orientation.None && endNodeDocking == Diagramming.Orientation.None)
            {
                if (ResultingNodePositions(link.Origin, link.Destination, out dockingStart, out dockingEnd) && RouteLine(false, false, dockingStart.ToString(), dockingEnd.ToString(), link))
                    return true;
                if ((RouteLine(false, false, Constants.TOP, Constants.BOTTOM, link)))
                    return true;
                if ((RouteLine(false, false, Constants.BOTTOM, Constants.TOP, link)))
                    return true;
                if ((RouteLine(false, false, Constants.RIGHT, Constants.LEFT, link)))
                    return true;
                if ((RouteLine(false, false, Constants.LEFT, Constants.RIGHT, link)))
                    return true;
                if ((RouteLine(false, false, Constants.NOTFOUND, Constants.NOTFOUND, link)))
                    return true;
                return false;
            }

            // When a docking orientation is given, the sides the current endpoints touch are read
            // first. Either one stays null when its point is inside the node.
            object startDock = null;
            object endDock = null;
            if (AlignLinkWithNode(link, true, out dockingStart))
                startDock = dockingStart;
            if (AlignLinkWithNode(link, false, out dockingEnd))
                endDock = dockingEnd;

            // An opposite side is set only when the current side lies on that node's docking axis:
            // Horizontal accepts LEFT or RIGHT, and Vertical accepts TOP or BOTTOM. For example, a
            // Horizontal start whose point is on LEFT gets RIGHT, but one on TOP keeps NOTFOUND.
            string startOpposite = Constants.NOTFOUND;
            string endOpposite = Constants.NOTFOUND;
            if (startDock != null)
            {
                if (startNodeDocking == Diagramming.Orientation.Horizontal)
                {
                    if (startDock.ToString() == Constants.LEFT)
                        startOpposite = Constants.RIGHT;
                    else if (startDock.ToString() == Constants.RIGHT)
                        startOpposite = Constants.LEFT;
                }
                else if (startNodeDocking == Diagramming.Orientation.Vertical)
                {
                    if (startDock.ToString() == Constants.TOP)
                        startOpposite = Constants.BOTTOM;
                    else if (startDock.ToString() == Constants.BOTTOM)
                        startOpposite = Constants.TOP;
                }
            }
            if (endDock != null)
            {
                if (endNodeDocking == Diagramming.Orientation.Horizontal)
                {
                    if (endDock.ToString() == Constants.LEFT)
                        endOpposite = Constants.RIGHT;
                    else if (endDock.ToString() == Constants.RIGHT)
                        endOpposite = Constants.LEFT;
                }
                else if (endNodeDocking == Diagramming.Orientation.Vertical)
                {
                    if (endDock.ToString() == Constants.TOP)
                        endOpposite = Constants.BOTTOM;
                    else if (endDock.ToString() == Constants.BOTTOM)
                        endOpposite = Constants.TOP;
                }
            }
            // When both ends have an opposite, only the four current/opposite combinations are
            // tried, and a failure returns false without reaching the fixed pairs below.
            if (startOpposite != Constants.NOTFOUND && endOpposite != Constants.NOTFOUND)
            {
                if ((RouteLine(false, true, startDock.ToString(), endDock.ToString(), link)))
                    return true;
                if ((RouteLine(false, true, startDock.ToString(), endOpposite, link)))
                    return true;
                if ((RouteLine(false, true, startOpposite, endDock.ToString(), link)))
                    return true;
                if ((RouteLine(false, true, startOpposite, endOpposite, link)))
                    return true;
                return false;
            }

            // Otherwise each orientation combination has its own fixed side list. Pairs where the
            // link crosses between nodes come before pairs that use the same side on both nodes.
            if (startNodeDocking == Diagramming.Orientation.Horizontal && endNodeDocking == Diagramming.Orientation.Horizontal)
            {
                if ((RouteLine(false, true, Constants.LEFT, Constants.RIGHT, link)))
                    return true;
                if ((RouteLine(false, true, Constants.RIGHT, Constants.LEFT, link)))
                    return true;
                if ((RouteLine(false, true, Constants.LEFT, Constants.LEFT, link)))
                    return true;
                if ((RouteLine(false, true, Constants.RIGHT, Constants.RIGHT, link)))
                    return true;
                return false;
            }
            if (startNodeDocking == Diagramming.Orientation.Horizontal && endNodeDocking == Diagramming.Orientation.Vertical)
            {
                if ((RouteLine(false, true, Constants.LEFT, Constants.BOTTOM, link)))
                    return true;
                if ((RouteLine(false, true, Constants.RIGHT, Constants.BOTTOM, link)))
                    return true;
                if ((RouteLine(false, true, Constants.LEFT, Constants.TOP, link)))
                    return true;
                if ((RouteLine(false, true, Constants.RIGHT, Constants.TOP, link)))
                    return true;
                return false;
            }
            if (startNodeDocking == Diagramming.Orientation.Vertical && endNodeDocking == Diagramming.Orientation.Horizontal)
            {
                if ((RouteLine(false, true, Constants.BOTTOM, Constants.LEFT, link)))
                    return true;
                if ((RouteLine(false, true, Constants.BOTTOM, Constants.RIGHT, link)))
                    return true;
                if ((RouteLine(false, true, Constants.TOP, Constants.LEFT, link)))
                    return true;
                if ((RouteLine(false, true, Constants.TOP, Constants.RIGHT, link)))
                    return true;
                return false;
            }
            if (startNodeDocking == Diagramming.Orientation.Vertical && endNodeDocking == Diagramming.Orientation.Vertical)
            {
                if ((RouteLine(false, true, Constants.BOTTOM, Constants.TOP, link)))
                    return true;
                if ((RouteLine(false, true, Constants.TOP, Constants.BOTTOM, link)))
                    return true;
                if ((RouteLine(false, true, Constants.BOTTOM, Constants.BOTTOM, link)))
                    return true;
                if ((RouteLine(false, true, Constants.TOP, Constants.TOP, link)))
                    return true;
                return false;
            }
            // An end with no docking orientation passes NOTFOUND. RouteLine fetches that node's
            // NOTFOUND cell list, and with NOTFOUND it may also accept cells that differ between
            // the two nodes.
            if (startNodeDocking == Diagramming.Orientation.Horizontal && endNodeDocking == Diagramming.Orientation.None)
            {
                if ((RouteLine(false, true, Constants.RIGHT, Constants.NOTFOUND, link)))
                    return true;
                if ((RouteLine(false, true, Constants.LEFT, Constants.NOTFOUND, link)))
                    return true;   
                return false;
            }
            if (startNodeDocking == Diagramming.Orientation.Vertical && endNodeDocking == Diagramming.Orientation.None)
            {
                if ((RouteLine(false, true, Constants.BOTTOM, Constants.NOTFOUND, link)))
                    return true;
                if ((RouteLine(false, true, Constants.TOP, Constants.NOTFOUND, link)))
                    return true;
                return false;
            }
            if (startNodeDocking == Diagramming.Orientation.None && endNodeDocking == Diagramming.Orientation.Horizontal)
            {
                if ((RouteLine(false, true, Constants.NOTFOUND, Constants.RIGHT, link)))
                    return true;
                if ((RouteLine(false, true, Constants.NOTFOUND, Constants.LEFT, link)))
                    return true;
                return false;
            }
            if (startNodeDocking == Diagramming.Orientation.None && endNodeDocking == Diagramming.Orientation.Vertical)
            {
                if ((RouteLine(false, true, Constants.NOTFOUND, Constants.BOTTOM, link)))
                    return true;
                if ((RouteLine(false, true, Constants.NOTFOUND, Constants.TOP, link)))
                    return true;
                return false;
            }
            // Any combination not matched above returns false.
            return false;
        }

        #endregion


        //Routing of a link depending on the cities and the start/end docking
        private static bool RouteLine(bool maximum, bool toConstants, object start, object end, ILink link)
        {
            // The start and end arguments are side names going in. Below they are replaced by the
            // objects BendOperations.GetOperation returns.
            INode startNode = link.Origin;
            INode endNode = link.Destination;
            object startNodeGeneration = null;
            object endNodeGeneration = null;
            List<object> result = new List<object>();
            Rect startNodeCity = Rect.Empty;
            Rect endNodeCity = Rect.Empty;

            // Each node must supply a cell list for its requested side. A failure at either end
            // returns false before anything has been changed.
            bool startNodeGenerationResult = DataOperations.GetCells(startNode, start, out startNodeGeneration);
            if (!startNodeGenerationResult)
                return false;
            bool endNodeGenerationResult = DataOperations.GetCells(endNode, end, out endNodeGeneration);
            if (!endNodeGenerationResult)
                return false;

            List<object> startNodeCollection = (List<object>)startNodeGeneration;
            List<object> endNodeCollection = (List<object>)endNodeGeneration;
               
            // Both lists must be non-empty for any cell to be chosen. Otherwise result stays the
            // empty list created above and the method returns false.
            if (startNodeCollection.Count > 0 && endNodeCollection.Count > 0)
            {
                bool found = ArrayListOperations.CommonCollection(endNodeCollection, startNodeCollection, out result);
                if (found)
                {
                    //I want to choose the cities among the common ones, which have the best distance
                    //between origin-city and destination-city
                    result.Sort(new MaxBoundsComparer(MaxBoundsComparer.SortOrder.VerticalX));

                    // A shared cell serves as the city for both ends.
                    startNodeCity = (Rect)result[0];
                    endNodeCity = (Rect)result[0];
                        
                    // A shared cell whose width or height is 2 or less is rejected, for example a
                    // 2 by 40 cell.
                    if (IsCellTooNarrow(startNodeCity, 2) || IsCellTooNarrow(endNodeCity, 2))
                        return false;
                }
                else if ((start.ToString() == Constants.NOTFOUND || end.ToString() == Constants.NOTFOUND || link.Origin == link.Destination || toConstants) && ArrayListOperations.DiffRightCollection(startNodeCollection, endNodeCollection, out result))
                {
                    // With no shared cell, differing cells are used only for a NOTFOUND side, a
                    // self-link or a toConstants call. The first result is the origin's city and
                    // the second is the destination's.
                    startNodeCity = (Rect)result[0];
                    endNodeCity = (Rect)result[1];
                }
            }
                
            if (result.Count > 0)
            {
                    // GetOperation turns node, city and side into the routing values. A null from
                    // either end returns false before any connection point is set.
                    start = BendOperations.GetOperation(link.Origin, startNodeCity, start);
                    end = BendOperations.GetOperation(link.Destination, endNodeCity, end);

                    if (null == end || null == start)
                        return false;

                    // The return value is not checked, because NodeHasCellsForDockingCities
                    // returns true in every case.
                    NodeHasCellsForDockingCities(maximum, link, end, start, startNodeCity, endNodeCity);
                    
                    // Without maximum, the chosen cities are removed from both side lists and from
                    // each node's NOTFOUND list.
                    if (!maximum)
                    {
                        endNodeCollection.Remove(endNodeCity);
                        startNodeCollection.Remove(startNodeCity);
                        if (DataOperations.GetCells(link.Origin, Constants.NOTFOUND, out object startNodeDynamicDataCell))
                        {
                            ((List<object>)startNodeDynamicDataCell).Remove(startNodeCity);
                        }
                        // A destination without a NOTFOUND list still counts as routed, since the
                        // connection points are already set at this point.
                        if (!DataOperations.GetCells(link.Destination, Constants.NOTFOUND, out object endNodeDynamicDataCell))
                        {
                            return true;
                        }
                        ((List<object>)endNodeDynamicDataCell).Remove(endNodeCity);
                    }
                    return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a routing key from start and end with LayoutRules.BuildKey, casts it to Pair and
        /// has BendOperations set the link's connection points from it and the two cities. It
        /// always returns true. Callers pass the end value before the start value, matching the
        /// parameter order.
        /// </summary>
        private static bool NodeHasCellsForDockingCities(bool maximum, ILink link, object end, object start, Rect startNodeCity, Rect endNodeCity)
        {

            LayoutRules rules = new LayoutRules();
            object routingKey = rules.BuildKey(start, end);

            BendOperations.SetConnectionPointsForLink(maximum, (Pair)routingKey, link, startNodeCity, endNodeCity);
                
            return true;
        }


        /// <summary>
        /// Picks facing sides from how the two bounding boxes sit relative to each other. Four
        /// placements are tested in order: origin below, destination below, destination to the
        /// right, origin to the right. The first placement that holds, and for which both nodes
        /// return non-empty lists for the chosen sides, returns true. The out values keep the last
        /// placement tried even when the method returns false.
        /// </summary>
        public static bool ResultingNodePositions(INode startNode, INode endNode, out object dockingStart, out object dockingEnd)
        {
            Rect startNodeBound = startNode.Bounds;
            Rect endNodeBound = endNode.Bounds;

            dockingStart = null;
            dockingEnd = null;

            // Y grows downward here, so an origin whose top is below the destination's bottom
            // docks on its TOP and the destination on its BOTTOM.
            if (startNodeBound.Y > endNodeBound.Bottom)
            {
                // Overlap needs the origin's right or left edge strictly inside the destination's
                // horizontal span. Equal spans do not count: two boxes both spanning X 0 to 100
                // fail both tests, and so does an origin span that encloses the destination's.
                if (startNodeBound.Right < endNodeBound.Right && startNodeBound.Right > endNodeBound.Left || startNodeBound.Left > endNodeBound.Left && startNodeBound.Left < endNodeBound.Right)
                {
                    dockingEnd = Constants.BOTTOM;
                    dockingStart = Constants.TOP;
                    if (DataOperations.GetCells(startNode, dockingStart, out object startNodeCollection) && DataOperations.GetCells(endNode, dockingEnd, out object endNodeCollection))
                    {
                        List<object> collectionStartNode = (List<object>)startNodeCollection;
                        List<object> collectionEndNode = (List<object>)endNodeCollection;
                    
                        if (collectionStartNode.Count > 0 && collectionEndNode.Count > 0)
                            return true;
                    }
                }
            }
            // This mirrors the case above with the destination below the origin, testing the
            // destination's edges against the origin's span.
            if (endNodeBound.Y > startNodeBound.Bottom)
            {
                if (endNodeBound.Right < startNodeBound.Right && endNodeBound.Right > startNodeBound.Left || endNodeBound.Left > startNodeBound.Left && endNodeBound.Left < startNodeBound.Right)
                { 
                    dockingEnd = Constants.TOP;
                    dockingStart = Constants.BOTTOM;

                    if (DataOperations.GetCells(startNode, dockingStart, out object startNodeCollection) && DataOperations.GetCells(endNode, dockingEnd, out object endNodeCollection))
                    {
                        List<object> collectionStartNode = (List<object>)startNodeCollection;
                        List<object> collectionEndNode = (List<object>)endNodeCollection;

                        if (collectionStartNode.Count > 0 && collectionEndNode.Count > 0)
                            return true;
                    }
                }
            }
            // The destination lies right of the origin, and its top or bottom edge must be
            // strictly inside the origin's vertical span.
            if (endNodeBound.X > startNodeBound.Right)
            {
                if (endNodeBound.Y < startNodeBound.Bottom && endNodeBound.Y > startNodeBound.Top || endNodeBound.Bottom > startNodeBound.Top && endNodeBound.Bottom < startNodeBound.Bottom)
                    { 
                    dockingEnd = Constants.LEFT;
                    dockingStart = Constants.RIGHT;
                
                    if (DataOperations.GetCells(startNode, dockingStart, out object startNodeCollection) && DataOperations.GetCells(endNode, dockingEnd, out object endNodeCollection))
                    {
                        List<object> collectionStartNode = (List<object>)startNodeCollection;
                        List<object> collectionEndNode = (List<object>)endNodeCollection;

                        if (collectionStartNode.Count > 0 && collectionEndNode.Count > 0)
                            return true;
                    }
                }
            }
            // The origin lies right of the destination, with the placement test and the overlap
            // test combined in one condition.
            if (startNodeBound.X > endNodeBound.Right && (startNodeBound.Y < endNodeBound.Bottom && startNodeBound.Y > endNodeBound.Top || startNodeBound.Bottom > endNodeBound.Top && startNodeBound.Bottom < endNodeBound.Bottom))
            {
                dockingEnd = Constants.RIGHT;
                dockingStart = Constants.LEFT;
                if (DataOperations.GetCells(startNode, dockingStart, out object startNodeCollection))
                {
                    if (DataOperations.GetCells(endNode, dockingEnd, out object endNodeCollection))
                    {
                        List<object> collectionStartNode = (List<object>)startNodeCollection;
                        List<object> collectionEndNode = (List<object>)endNodeCollection;

                        if (collectionStartNode.Count > 0 && collectionEndNode.Count > 0)
                            return true;
                    }

                }
            }
            return false;
        }


        /// <summary>
        /// Builds four cells for a polyline. Both nodes' USEDCELLS lists are each intersected with
        /// dockings, then those two results are compared. On success the first two compared results
        /// are the origin's and destination's chosen cells. Each node's first used cell other than
        /// its chosen one is added on the outside, giving the order origin other, origin chosen,
        /// destination chosen, destination other.
        /// </summary>
        public static bool DockSetDynamicData(bool maximum, ILink link, List<object> dockings, out List<object> orientedCells)
        {
            orientedCells = new List<object>();   

            // A node without a USEDCELLS list ends the method with false and an empty
            // orientedCells.
            if (!DataOperations.GetCells(link.Origin, Constants.USEDCELLS, out object startNodeDynamicData))
                return false;
            if (!DataOperations.GetCells(link.Destination, Constants.USEDCELLS, out object endNodeDynamicData))
                return false;

            List<object> startNodeCells = (List<object>)startNodeDynamicData;
            List<object> endNodeCells = (List<object>)endNodeDynamicData;

            // These two calls' return values are not checked. Only the third comparison decides
            // success.
            ArrayListOperations.CommonLeftCollection(startNodeCells, dockings, out List<object> startNodeResult);
            ArrayListOperations.CommonLeftCollection(endNodeCells, dockings, out List<object> endNodeResult);

            if (ArrayListOperations.CommonLeftCollection(startNodeResult, endNodeResult, out List<object> diffLeftResults))
            {
                List<object> correctCellStart = new List<object>
                {
                    diffLeftResults[0]
                };
                ArrayListOperations.DiffRightCollection(startNodeCells, correctCellStart, out List<object> diffStartNodeCollection);

                List<object> correctCellEnd = new List<object>();
                correctCellEnd.Add(diffLeftResults[1]);
                ArrayListOperations.DiffRightCollection(endNodeCells, correctCellEnd, out List<object> diffEndNodeCollection);

                orientedCells.Add(diffStartNodeCollection[0]);
                orientedCells.Add(correctCellStart[0]);
                orientedCells.Add(correctCellEnd[0]);
                orientedCells.Add(diffEndNodeCollection[0]);

                DockOrientedCells(maximum, link, orientedCells);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Routes using the list CopyArrayListObjects returns instead of the caller's list.
        /// </summary>
        public static void DockOrientedCells(bool maximum, ILink link, List<object> orientedCells)
        {
            List<object> copiedCells = ArrayListOperations.CopyArrayListObjects(orientedCells);
            DockNoOrientedCells(maximum, link, copiedCells);
        }

        /// <summary>
        /// With more than two cells, the polyline is made of five centres: the origin's overlap
        /// with the first cell, the overlaps of cells 0 and 1, of 1 and 2, and of 2 and the last
        /// cell, and the destination's overlap with the last cell. With exactly three cells, cell 2
        /// is the last cell, so the fourth point is simply its centre. Cells beyond index 2 and
        /// before the last one are not visited.
        /// </summary>
        public static void DockThroughCells(bool maximum, ILink link, List<object> orientedCells)
        {
            if (orientedCells.Count == 0) return;
            if (orientedCells.Count > 2)
            {
                // Each point is the centre of an Intersect result, so consecutive rectangles are
                // expected to touch or overlap.
                Rect exactCell = link.Origin.Bounds;
                exactCell.Intersect((Rect)orientedCells[0]);
                Point startPoint = new Point(exactCell.X + exactCell.Width / 2, exactCell.Y + exactCell.Height / 2);

                exactCell = (Rect)orientedCells[0];
                exactCell.Intersect((Rect)orientedCells[1]);
                Point firstMiddlePoint = new Point(exactCell.X + exactCell.Width / 2, exactCell.Y + exactCell.Height / 2);

                exactCell = (Rect)orientedCells[1];
                exactCell.Intersect((Rect)orientedCells[2]);
                Point secondMiddlePoint = new Point(exactCell.X + exactCell.Width / 2, exactCell.Y + exactCell.Height / 2);

                exactCell = (Rect)orientedCells[2];
                exactCell.Intersect((Rect)orientedCells[orientedCells.Count - 1]);
                Point thirdMiddlePoint = new Point(exactCell.X + exactCell.Width / 2, exactCell.Y + exactCell.Height / 2);

                exactCell = link.Destination.Bounds;
                exactCell.Intersect((Rect)orientedCells[orientedCells.Count - 1]);
                Point endPoint = new Point(exactCell.X + exactCell.Width / 2, exactCell.Y + exactCell.Height / 2);

                List<Point> cellPoints = new List<Point>
                {
                    startPoint,
                    firstMiddlePoint,
                    secondMiddlePoint
                };
                cellPoints.Add(thirdMiddlePoint);
                cellPoints.Add(endPoint);

                link.RouteWithPolyline(cellPoints);
            }
            else
            {
                // With one or two cells, the first and last cells become the cities. GetOperation
                // is given a null third argument here instead of a side name, and a null from it
                // routes nothing.
                object originNodeCellCollection = null;
                object destinationNodeCellCollection = null;
                object referencingRoutingPairOne;
                object referencingRoutingPairTwo;

                referencingRoutingPairOne = BendOperations.GetOperation(link.Origin, (Rect)orientedCells[0], originNodeCellCollection);
                referencingRoutingPairTwo = BendOperations.GetOperation(link.Destination, (Rect)orientedCells[orientedCells.Count - 1], destinationNodeCellCollection);

                if (null == referencingRoutingPairTwo || null == referencingRoutingPairOne)
                {
                    return;
                }

                NodeHasCellsForDockingCities(maximum, link, referencingRoutingPairTwo, referencingRoutingPairOne, (Rect)orientedCells[0], (Rect)orientedCells[orientedCells.Count - 1]);
            }    
        }

        /// <summary>
        /// With more than two cells, the polyline has six points: the origin's overlap centre, a
        /// corner, the centre of the cell 0/1 overlap, the centre of the cell 1/2 overlap, a second
        /// corner and the destination's overlap centre.
        /// </summary>
        public static void DockNoOrientedCells(bool maximum, ILink link, List<object> orientedCells)
        {
            if (orientedCells.Count == 0) return;
            if (orientedCells.Count > 2)
            {
                Rect exactCell = (Rect)orientedCells[0];
                exactCell.Intersect((Rect)orientedCells[1]);
                Point middleOneCell = new Point((exactCell.X + exactCell.Width / 2), (exactCell.Y + exactCell.Height / 2));
                Rect listedMiddleStartCell = link.Origin.Bounds;
                listedMiddleStartCell.Intersect((Rect)orientedCells[0]);
                Point middleZeroCell = new Point((listedMiddleStartCell.X + listedMiddleStartCell.Width / 2), (listedMiddleStartCell.Y + listedMiddleStartCell.Height / 2));
                Point firstCellPoint;
                // A flat origin overlap (height at most eps) means the link leaves through a top
                // or bottom edge, so the corner keeps the origin X and takes the next Y, making a
                // vertical segment followed by a horizontal one. For example, an overlap centre of
                // (50,100) with height 0 and a next centre of (80,120) give a corner at (50,120).
                if (listedMiddleStartCell.Height <= Constants.eps)
                {
                    firstCellPoint = new Point(middleZeroCell.X, middleOneCell.Y);
                }
                else
                {
                    firstCellPoint = new Point(middleOneCell.X, middleZeroCell.Y);
                }
                   
                exactCell = (Rect)orientedCells[1];
                exactCell.Intersect((Rect)orientedCells[2]);
                Point middleTwoCell = new Point((exactCell.X + exactCell.Width / 2), (exactCell.Y + exactCell.Height / 2));
                Rect endCell = link.Destination.Bounds;
                endCell.Intersect((Rect)orientedCells[orientedCells.Count - 1]);
                Point middlethreeCell = new Point((endCell.X + endCell.Width / 2), (endCell.Y + endCell.Height / 2));
                Point secondCellPoint;
                // The same choice at the destination: a flat overlap keeps the destination X so
                // the last segment runs vertically into the node.
                if (endCell.Height <= Constants.eps)
                {
                    secondCellPoint = new Point(middlethreeCell.X, middleTwoCell.Y);
                }
                else
                {
                    secondCellPoint = new Point(middleTwoCell.X, middlethreeCell.Y);
                }

                List<Point> correctPoints = new List<Point>
                {
                    middleZeroCell,
                    firstCellPoint,
                    middleOneCell,
                    middleTwoCell
                };
                correctPoints.Add(secondCellPoint);
                correctPoints.Add(middlethreeCell);

                link.RouteWithPolyline(correctPoints);
            }
            else
            {
                // With one or two cells, the connection points are set from the first and last
                // cells through GetOperation, exactly as DockThroughCells does.
                object originNodeCellCollection = null;
                object destinationNodeCellCollection = null;
                object referencingRoutingPairOne;
                object referencingRoutingPairTwo;

                referencingRoutingPairOne = BendOperations.GetOperation(link.Origin, (Rect)orientedCells[0], originNodeCellCollection);
                referencingRoutingPairTwo = BendOperations.GetOperation(link.Destination, (Rect)orientedCells[orientedCells.Count - 1], destinationNodeCellCollection);

                if (null == referencingRoutingPairTwo || null == referencingRoutingPairOne)
                {
                    return;
                }

                NodeHasCellsForDockingCities(maximum, link, referencingRoutingPairTwo, referencingRoutingPairOne, (Rect)orientedCells[0], (Rect)orientedCells[orientedCells.Count - 1]);
            }
        }

        /// <summary>
        /// The limit is inclusive on either dimension. With a limit of 2, a 3 by 2 cell is too
        /// narrow and a 3 by 3 cell is not.
        /// </summary>
        public static bool IsCellTooNarrow(Rect cell, double limit)
        {
            return cell.Width <= limit || cell.Height <= limit;
        }
    }
}
