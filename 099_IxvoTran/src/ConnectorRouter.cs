/*
 * Computes polyline routes for diagram links from the bounds of their end nodes and stores them on
 * the links. The constructor indexes all nodes by center and fills RouteRules with a rule name for
 * each direction pair, and both exist before any routing call. Most routing methods pick start and
 * end nodes by comparing centers, build PointF bends from bounds, offsets and attachment slots,
 * reverse the list when it was built from the destination side, and pass it to SetRoutePoints.
 * Slots come from GetColumnPosition and GetRowPosition, which spread the links that
 * GetOrderedLinks groups on a node side. TryRouteForDirections finds a rule for a direction pair
 * and dispatches through RouteByRuleName.
 */
using IxvoTran.Diagramming;

/// <summary>
/// A single instance works on one graph and one LogicId. NodeIndex is built only in the
/// constructor, from the node positions at that time; later node moves do not rebuild it.
/// </summary>
internal class ConnectorRouter {
    internal IGraph Diagram;
    /// <summary>
    /// Enumerated once by the constructor to build NodeIndex; the routing methods reach nodes
    /// through each link's Origin and Destination instead.
    /// </summary>
    internal LayoutNodeCollection Nodes;
    internal LayoutLinkCollection Links;
    /// <summary>
    /// Compared with the string form of each link's LogicID trait in GetOrderedLinks; a link whose
    /// trait matches gets a slot list of only itself, which puts it at the middle of the node side.
    /// </summary>
    internal string LogicId;
    // The diagram orientation.
    internal IxvoTran.Layout.SimpleOrientation Orientation;
    /// <summary>
    /// Built from all nodes by GroupByCenter in the constructor and queried with TryGetXGroup and
    /// TryGetYGroup by the directed and between routers, which use the returned NodeArray to test
    /// crossings or adjacency.
    /// </summary>
    internal NodeGridBuilder NodeIndex;

    // Contains behavior rules for rule pairs. Example:
    // Preceding link goes down and subsequent goes up.
    internal IxvoTran.Layout.LayoutRules RouteRules = new IxvoTran.Layout.LayoutRules();

    /// <summary>
    /// Nothing in this class adds entries to it; it is read for the OrderingRule entry, for a
    /// direction stored under a link's LogicID trait string, and for a boolean that switches
    /// GetSegmentOffset to dynamic slots. When an entry is absent, each reader falls back to its
    /// own default.
    /// </summary>
    internal IxvoTran.Layout.LayoutRules LayoutOptions = new IxvoTran.Layout.LayoutRules();
    /// <summary>
    /// FillRouteRules runs after NodeIndex is built, so both the node index and the rule table are
    /// ready once construction returns.
    /// </summary>
    internal ConnectorRouter(IGraph graph, string logicId, IxvoTran.Layout.SimpleOrientation orientation) {
        Diagram = graph;
        Nodes = graph.Nodes;
        Links = graph.Links;
        LogicId = logicId;
        Orientation = orientation;
        // Copies the node collection into an ArrayList in enumeration order, which is the form
        // GroupByCenter receives.
        System.Collections.ArrayList nodeList = new System.Collections.ArrayList();
        foreach (ILayoutNode node in Nodes) {
            nodeList.Add(node);
        }
        NodeIndex = new NodeGridBuilder();
        NodeIndex.GroupByCenter(nodeList);

        // fill the behavior rule list
        FillRouteRules();
    }
    /// <summary>
    /// Draws a link from the origin node one level down and then to the destination node.
    /// </summary>
    /// <param name="link">The link to be built.</param>
    /// <param name="offset">Used to forcibly "push" the link in one direction.</param>
    internal void RouteBottomToTop(ILayoutLink link, object offset) {
        // The start is the node with the smaller center Y; if the origin is not strictly above the
        // destination, the destination becomes the start and the list is reversed at the end so it
        // still runs from the origin. The route leaves the start's bottom at its column slot, runs
        // down by distance, crosses to the end's column slot and drops to the end's top. Without a
        // float offset, distance is half the vertical gap: start bottom 100 and end top 160 give
        // 30, so the horizontal run lies at y 130.
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.Y < link.Destination.Center.Y) {
            order = IxvoTran.Layout.Order.Right;
            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }
        float distance;
        // Only a boxed float overrides the default; a boxed double or int fails the is-float test
        // and the half-gap default is used. When the nodes overlap vertically the default gap is
        // negative and the horizontal run lies above the start's bottom.
        if (offset == null || !(offset is float)) {
            distance = (endNode.Bounds.Top - startNode.Bounds.Bottom) / 2f;
        } else {
            distance = (float)offset;
        }
        // Each column is the link's evenly spaced slot on that node's side, so several links on
        // one node leave at different x positions; a link absent from its ordered list gets x 0.
        float startColumn = GetColumnPosition(link, startNode);     // gives values of one dimension
        float endColumn = GetColumnPosition(link, endNode);  // gives values of one dimension
        System.Drawing.PointF start = new System.Drawing.PointF(startColumn, startNode.Bounds.Bottom);
        System.Drawing.PointF bend1 = new System.Drawing.PointF(startColumn, startNode.Bounds.Bottom + distance);
        System.Drawing.PointF bend2 = new System.Drawing.PointF(endColumn, startNode.Bounds.Bottom + distance);
        System.Drawing.PointF end = new System.Drawing.PointF(endColumn, endNode.Bounds.Top);
        points.Add(start);
        points.Add(bend1);
        points.Add(bend2);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// Draws a link from the origin node one "column" to the right and then to the destination node.
    /// </summary>
    /// <param name="link">The link to be built.</param>
    /// <param name="offset">Used to forcibly "push" the link in one direction.</param>
    internal void RouteLeftToRight(ILayoutLink link, object offset) {
        // Mirror of RouteBottomToTop along x: the start is the node with the smaller center X, the
        // route leaves its right edge at its row slot, runs right by distance, moves vertically to
        // the end's row slot and enters the end's left edge. With no float offset, start right 200
        // and end left 260 give distance 30 and a vertical run at x 230. Equal center X makes the
        // destination the start, and the list is then reversed.
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.X < link.Destination.Center.X) {
            order = IxvoTran.Layout.Order.Right;
            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }
        float distance;
        if (offset == null || !(offset is float)) {
            distance = (endNode.Bounds.Left - startNode.Bounds.Right) / 2f;
        } else {
            distance = (float)offset;
        }
        float endRow = GetRowPosition(link, endNode);  // gives values of one dimension
        float startRow = GetRowPosition(link, startNode);  // gives values of one dimension
        System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Right, startRow);
        System.Drawing.PointF bend1 = new System.Drawing.PointF(startNode.Bounds.Right + distance, startRow);
        System.Drawing.PointF bend2 = new System.Drawing.PointF(startNode.Bounds.Right + distance, endRow);
        System.Drawing.PointF end = new System.Drawing.PointF(endNode.Bounds.Left, endRow);
        points.Add(start);
        points.Add(bend1);
        points.Add(bend2);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// Always routes first with RouteBottomToTop, so that route stays when first has no X group or
    /// LinkCrossesNodes finds no crossing in it. Otherwise it replaces the route with a three-point
    /// path leaving first's side at its center Y, running horizontally to second's center X and
    /// ending on second's bottom or top. If second has an X group and the route crosses its nodes,
    /// or crosses nodes of first's Y group, a second three-point path is built instead.
    /// </summary>
    internal void RouteVerticalDirected(ILayoutLink link, object offset, IxvoTran.Layout.OrderDirection direction) {
        NodeGroup2 group = new NodeGroup2();
        NodeGroup2 otherGroup = new NodeGroup2();
        RouteBottomToTop(link, offset);

        ILayoutNode first, second;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;

        // selects the nodes for
        // building the shape.
        if (direction == IxvoTran.Layout.OrderDirection.Upward) {
            // Upward makes first the node with the larger Bounds.Y; when that is the destination,
            // order becomes Reverse so the finished list, built from first, is flipped to start at
            // the origin. Downward picks the node with the smaller Y instead, and any other
            // direction keeps origin then destination.
            if (link.Origin.Bounds.Y > link.Destination.Bounds.Y) {
                first = link.Origin;
                second = link.Destination;
            } else {
                second = link.Origin;
                first = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        } else if (direction == IxvoTran.Layout.OrderDirection.Downward) {
            if (link.Origin.Bounds.Y < link.Destination.Bounds.Y) {
                first = link.Origin;
                second = link.Destination;
            } else {
                second = link.Origin;
                first = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        } else {
            first = link.Origin;
            second = link.Destination;
        }

        // Only a first node in an X group can trigger rerouting, and only if the current route
        // crosses another node of that group; IntersectsOtherNodes ignores the link's own two
        // nodes.
        if (NodeIndex.TryGetXGroup(first, out group))      // check if origin lies on the row.
        {
            if (LinkCrossesNodes(link, group.NodeArray)) {
                System.Collections.ArrayList points =
                    new System.Collections.ArrayList();
                // When first lies to the right of second the path leaves first's left edge; the
                // else branch leaves its right edge. Both then run at first's center Y to second's
                // center X.
                if (first.Bounds.X > second.Bounds.X) {
                    points.Add(new System.Drawing.PointF(first.Bounds.X,
                        first.Center.Y));
                    points.Add(new System.Drawing.PointF(second.Center.X,
                        first.Center.Y));
                    float endY;
                    // The vertical leg ends on second's bottom only when second lies wholly above
                    // first's top: first Y 200 and second bottom 150 give endY 150; any overlap,
                    // or second below, ends on second's top.
                    if (second.Bounds.Bottom < first.Bounds.Y) {
                        endY = second.Bounds.Bottom;
                    } else {
                        endY = second.Bounds.Top;
                    }
                    points.Add(new System.Drawing.PointF(second.Center.X, endY));
                    // The first attempt is stored before testing second's group; the final call
                    // below stores either this same list, reversed in place when order is Reverse,
                    // or the rebuilt one.
                    SetRoutePoints(link, points);
                    if (NodeIndex.TryGetXGroup(second, out group)) {
                        if (LinkCrossesNodes(link, group.NodeArray)
                            || (NodeIndex.TryGetYGroup(first, out otherGroup)
                            && LinkCrossesNodes(link, otherGroup.NodeArray))) {
                            // The rebuilt path starts at first's bottom when first lies wholly
                            // above second, otherwise at its top, runs vertically at first's
                            // center X to second's center Y and ends on second's right edge; the
                            // else branch ends on second's left edge instead.
                            if (first.Bounds.Bottom < second.Bounds.Y) {
                                endY = first.Bounds.Bottom;
                            } else {
                                endY = first.Bounds.Top;
                            }

                            points = new System.Collections.ArrayList();

                            points.Add(new System.Drawing.PointF(first.Center.X, endY));
                            points.Add(new System.Drawing.PointF(first.Center.X, second.Center.Y));
                            points.Add(new System.Drawing.PointF(second.Bounds.Right,
                                second.Center.Y));
                        }
                    }
                } else {
                    points.Add(new System.Drawing.PointF(first.Bounds.Right,
                        first.Center.Y));
                    points.Add(new System.Drawing.PointF(second.Center.X,
                        first.Center.Y));
                    float endY;
                    if (second.Bounds.Bottom < first.Bounds.Y) {
                        endY = second.Bounds.Bottom;
                    } else {
                        endY = second.Bounds.Top;
                    }
                    points.Add(new System.Drawing.PointF(second.Center.X, endY));
                    SetRoutePoints(link, points);
                    if (NodeIndex.TryGetXGroup(second, out group)) {
                        if (LinkCrossesNodes(link, group.NodeArray)
                            || (NodeIndex.TryGetYGroup(first, out otherGroup)
                            && LinkCrossesNodes(link, otherGroup.NodeArray))) {
                            if (first.Bounds.Bottom < second.Bounds.Y) {
                                endY = first.Bounds.Bottom;
                            } else {
                                endY = first.Bounds.Top;
                            }

                            points = new System.Collections.ArrayList();

                            points.Add(new System.Drawing.PointF(first.Center.X, endY));
                            points.Add(new System.Drawing.PointF(first.Center.X, second.Center.Y));
                            points.Add(new System.Drawing.PointF(second.Bounds.Left,
                                second.Center.Y));
                        }
                    }
                }
                // The reversal is applied once, after whichever path was chosen, since every path
                // here starts at first.
                if (order == IxvoTran.Layout.Order.Reverse) {
                    points.Reverse();
                }
                SetRoutePoints(link, points);
            }
        }
    }
    /// <summary>
    /// Counterpart of RouteVerticalDirected with axes swapped: it starts from RouteLeftToRight,
    /// uses first's Y group for the crossing test and builds paths that leave first's top or bottom
    /// at its center X, run vertically to second's center Y and end on second's right or left edge.
    /// The rebuild after a second crossing test uses second's Y group and first's X group.
    /// </summary>
    internal void RouteHorizontalDirected(ILayoutLink link, object offset, IxvoTran.Layout.OrderDirection direction) {
        NodeGroup2 group = new NodeGroup2();
        NodeGroup2 otherGroup = new NodeGroup2();
        RouteLeftToRight(link, offset);

        ILayoutNode first, second;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;

        // selects the nodes for
        // building the shape.
        if (direction == IxvoTran.Layout.OrderDirection.Leftward) {
            // Leftward makes first the node with the smaller Bounds.X and Rightward the one with
            // the larger; when that node is the destination the order is Reverse so the final list
            // is flipped to begin at the origin.
            if (link.Origin.Bounds.X < link.Destination.Bounds.X) {
                first = link.Origin;
                second = link.Destination;
            } else {
                second = link.Origin;
                first = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        } else if (direction == IxvoTran.Layout.OrderDirection.Rightward) {
            if (link.Origin.Bounds.X > link.Destination.Bounds.X) {
                first = link.Origin;
                second = link.Destination;
            } else {
                second = link.Origin;
                first = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        } else {
            first = link.Origin;
            second = link.Destination;
        }

        if (NodeIndex.TryGetYGroup(first, out group))      // check if origin lies on the row.
        {
            if (LinkCrossesNodes(link, group.NodeArray)) {
                System.Collections.ArrayList points =
                    new System.Collections.ArrayList();
                // When first has the larger Y the path leaves first's top, otherwise its bottom.
                // The horizontal leg ends on second's right edge only when second lies wholly left
                // of first: first X 300 and second right 250 give endX 250.
                if (first.Bounds.Y > second.Bounds.Y) {
                    points.Add(new System.Drawing.PointF(first.Center.X,
                        first.Bounds.Top));
                    points.Add(new System.Drawing.PointF(first.Center.X,
                        second.Center.Y));
                    float endX;
                    if (second.Bounds.Right < first.Bounds.X) {
                        endX = second.Bounds.Right;
                    } else {
                        endX = second.Bounds.Left;
                    }
                    points.Add(new System.Drawing.PointF(endX, second.Center.Y));
                    SetRoutePoints(link, points);
                    if (NodeIndex.TryGetYGroup(second, out group)) {
                        if (LinkCrossesNodes(link, group.NodeArray)
                            || (NodeIndex.TryGetXGroup(first, out otherGroup)
                            && LinkCrossesNodes(link, otherGroup.NodeArray))) {
                            // The rebuilt list starts at first's right or left edge at first's
                            // center Y, passes through first's center and ends at second's center
                            // X on its bottom in this branch, or on its top in the else branch.
                            if (first.Bounds.Right < second.Bounds.X) {
                                endX = first.Bounds.Right;
                            } else {
                                endX = first.Bounds.Left;
                            }

                            points = new System.Collections.ArrayList();

                            points.Add(new System.Drawing.PointF(endX, first.Center.Y));
                            points.Add(new System.Drawing.PointF(first.Center.X, first.Center.Y));
                            points.Add(new System.Drawing.PointF(second.Center.X,
                                second.Bounds.Bottom));
                        }
                    }
                } else {
                    points.Add(new System.Drawing.PointF(first.Center.X,
                        first.Bounds.Bottom));
                    points.Add(new System.Drawing.PointF(first.Center.X,
                        second.Center.Y));
                    float endX;
                    if (second.Bounds.Right < first.Bounds.X) {
                        endX = second.Bounds.Right;
                    } else {
                        endX = second.Bounds.Left;
                    }
                    points.Add(new System.Drawing.PointF(endX, second.Center.Y));
                    SetRoutePoints(link, points);
                    if (NodeIndex.TryGetYGroup(second, out group)) {
                        if (LinkCrossesNodes(link, group.NodeArray)
                            || (NodeIndex.TryGetXGroup(first, out otherGroup)
                            && LinkCrossesNodes(link, otherGroup.NodeArray))) {
                            if (first.Bounds.Right < second.Bounds.X) {
                                endX = first.Bounds.Right;
                            } else {
                                endX = first.Bounds.Left;
                            }

                            points = new System.Collections.ArrayList();

                            points.Add(new System.Drawing.PointF(endX, first.Center.Y));
                            points.Add(new System.Drawing.PointF(first.Center.X, first.Center.Y));
                            points.Add(new System.Drawing.PointF(second.Center.X,
                                second.Bounds.Top));
                        }
                    }
                }
                if (order == IxvoTran.Layout.Order.Reverse) {
                    points.Reverse();
                }
                SetRoutePoints(link, points);
            }
        }
    }
    /// <summary>
    /// Builds an L out of the start's right edge at its center Y, horizontally by distance, then
    /// vertically to the end's top when the orientation is TopToBottom and to its bottom otherwise.
    /// The start is the node with the smaller center X. The default distance ends the horizontal
    /// run at the end's center X: start right 100 and end center 180 give 80, so the vertical leg
    /// is at x 180.
    /// </summary>
    internal void RouteRightThenDown(ILayoutLink link, object offset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.X < link.Destination.Center.X) {
            order = IxvoTran.Layout.Order.Right;
            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }
        float distance;
        if (offset == null || !(offset is float)) {
            distance = endNode.Center.X - startNode.Bounds.Right;
        } else {
            distance = (float)offset;
        }
        System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Right,
            startNode.Center.Y);
        System.Drawing.PointF bend = new System.Drawing.PointF(startNode.Bounds.Right + distance,
            startNode.Center.Y);
        System.Drawing.PointF end;
        if (Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
            end = new System.Drawing.PointF(startNode.Bounds.Right + distance, endNode.Bounds.Top);
        } else {
            end = new System.Drawing.PointF(startNode.Bounds.Right + distance,
                endNode.Bounds.Bottom);
        }
        points.Add(start);
        points.Add(bend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// Mirror of RouteRightThenDown: the start is the node with the larger center X and the route
    /// leaves its left edge. The default distance is usually negative, moving left: start left 300
    /// and end center 220 give -80, so the vertical leg is at x 220. The route ends on the end's
    /// top whatever the orientation.
    /// </summary>
    internal void RouteLeftThenDown(ILayoutLink link, object offset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.X > link.Destination.Center.X) {
            order = IxvoTran.Layout.Order.Right;
            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }
        float distance;
        if (offset == null || !(offset is float)) {
            distance = endNode.Center.X - startNode.Bounds.Left;
        } else {
            distance = (float)offset;
        }
        System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Left,
            startNode.Center.Y);
        System.Drawing.PointF bend = new System.Drawing.PointF(startNode.Bounds.Left + distance,
            startNode.Center.Y);
        System.Drawing.PointF end = new System.Drawing.PointF(startNode.Bounds.Left + distance,
            endNode.Bounds.Top);

        points.Add(start);
        points.Add(bend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// Otherwise builds an L from the start's right edge at its row slot to the end's center X by
    /// default, then vertically to whichever horizontal edge of the end faces the start. For the
    /// straight test, heights 40 and 100 give a threshold of 30, so centers 20 apart in y route
    /// straight; equal heights give a threshold of 0, which no absolute difference is below.
    /// </summary>
    internal void RouteAroundHorizontal(ILayoutLink link, object offset) {
        // When the centers differ in Y by less than half the difference in node heights, a straight
        // horizontal link is drawn instead of an L shape.
        if (System.Math.Abs(link.Origin.Center.Y - link.Destination.Center.Y)
            < System.Math.Abs(link.Origin.Bounds.Height - link.Destination.Bounds.Height) / 2f) {
            RouteStraightHorizontal(link);
        } else {
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            ILayoutNode startNode, endNode;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
            if (link.Origin.Center.X < link.Destination.Center.X) {
                order = IxvoTran.Layout.Order.Right;
                startNode = link.Origin;
                endNode = link.Destination;
            } else {
                endNode = link.Origin;
                startNode = link.Destination;
            }
            float distance, endY;
            if (offset == null || !(offset is float)) {
                distance = endNode.Center.X - startNode.Bounds.Right;
            } else {
                distance = (float)offset;
            }

            // The end's bottom is chosen when the end's center is above the start's, otherwise its
            // top, so the vertical leg stops at the edge nearer the start; equal centers end on
            // the top.
            if (endNode.Center.Y < startNode.Center.Y) {
                endY = endNode.Bounds.Bottom;
            } else {
                endY = endNode.Bounds.Top;
            }
            float startY = GetRowPosition(link, startNode);
            System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Right, startY);
            System.Drawing.PointF bend = new System.Drawing.PointF(startNode.Bounds.Right + distance,
                startY);
            System.Drawing.PointF end = new System.Drawing.PointF(startNode.Bounds.Right + distance, endY);
            points.Add(start);
            points.Add(bend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            SetRoutePoints(link, points);
        }
    }
    /// <summary>
    /// Routes straight vertically when the center x difference is below half the width difference:
    /// widths 60 and 100 give 20, so centers 10 apart qualify, while equal widths never do.
    /// Otherwise builds an L like RouteAroundHorizontal, but in LeftToRight orientation the start
    /// is the node with the larger center X and the route leaves its left edge; other orientations
    /// start from the smaller center X and its right edge.
    /// </summary>
    internal void RouteAroundVertical(ILayoutLink link, object offset) {
        if (System.Math.Abs(link.Origin.Center.X - link.Destination.Center.X)
            < System.Math.Abs(link.Origin.Bounds.Width - link.Destination.Bounds.Width)
            / 2f) {
            RouteStraightVertical(link);
        } else {
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            ILayoutNode startNode, endNode;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
            if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight) {
                if (link.Origin.Center.X > link.Destination.Center.X) {
                    order = IxvoTran.Layout.Order.Right;
                    startNode = link.Origin;
                    endNode = link.Destination;
                } else {
                    endNode = link.Origin;
                    startNode = link.Destination;
                }
            } else {
                if (link.Origin.Center.X < link.Destination.Center.X) {
                    order = IxvoTran.Layout.Order.Right;
                    startNode = link.Origin;
                    endNode = link.Destination;
                } else {
                    endNode = link.Origin;
                    startNode = link.Destination;
                }

            }
            float distance, endY;
            if (offset == null || !(offset is float)) {
                if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight) {
                    distance = endNode.Center.X - startNode.Bounds.Left;
                } else {
                    distance = endNode.Center.X - startNode.Bounds.Right;
                }
            } else {
                distance = (float)offset;
            }

            if (endNode.Center.Y < startNode.Center.Y) {
                endY = endNode.Bounds.Bottom;
            } else {
                endY = endNode.Bounds.Top;
            }
            // The horizontal leg's y comes from GetSegmentOffset with direction -1, which yields 0
            // unless the dynamic-position option is set to true in LayoutOptions; the end edge
            // chosen above does not depend on it.
            float startY = GetSegmentOffset(link, startNode, -1);
            System.Drawing.PointF start, bend, end;
            if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight) {
                start = new System.Drawing.PointF(startNode.Bounds.Left, startY);
                bend = new System.Drawing.PointF(startNode.Bounds.Left + distance, startY);
                end = new System.Drawing.PointF(startNode.Bounds.Left + distance, endY);
            } else {
                start = new System.Drawing.PointF(startNode.Bounds.Right, startY);
                bend = new System.Drawing.PointF(startNode.Bounds.Right + distance, startY);
                end = new System.Drawing.PointF(startNode.Bounds.Right + distance, endY);
            }

            points.Add(start);
            points.Add(bend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            SetRoutePoints(link, points);
        }
    }
    /// <summary>
    /// Builds a five-point step: out of the start's side at its row slot, horizontally by
    /// horizontalDistance, vertically to a level verticalDistance below the end's bottom, across to
    /// the end's column slot and back to the end's bottom. In LeftToRight the start is the node
    /// with the larger center X and its left edge is used; otherwise the node with the smaller
    /// center X and its right edge.
    /// </summary>
    internal void RouteStepLeftward(ILayoutLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;

        // the connection order
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;

        if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight) {
            if (link.Origin.Center.X > link.Destination.Center.X) {
                order = IxvoTran.Layout.Order.Right;

                startNode = link.Origin;
                endNode = link.Destination;
            } else {
                endNode = link.Origin;
                startNode = link.Destination;
            }
        } else {
            if (link.Origin.Center.X < link.Destination.Center.X) {
                order = IxvoTran.Layout.Order.Right;

                startNode = link.Origin;
                endNode = link.Destination;
            } else {
                endNode = link.Origin;
                startNode = link.Destination;
            }
        }
        // The default vertical distance is half the gap between the start's top and the end's
        // bottom: start top 300 and end bottom 200 give 50, so the crossing run lies at y 250,
        // midway between them.
        float verticalDistance;
        if (verticalOffset == null || !(verticalOffset is float)) {
            verticalDistance = (startNode.Bounds.Top - endNode.Bounds.Bottom) / 2f;
        } else {
            verticalDistance = (float)verticalOffset;
        }
        float horizontalDistance;
        // The default horizontal distance is half of the end's center X minus the start's left
        // edge in both orientations; a float offset replaces either default independently of the
        // other.
        if (horizontalOffset == null || !(horizontalOffset is float)) {
            horizontalDistance = (endNode.Center.X - startNode.Bounds.Left) / 2f;
        } else {
            horizontalDistance = (float)horizontalOffset;
        }
        float endColumn = GetColumnPosition(link, endNode);
        float startRow = GetRowPosition(link, startNode);
        System.Drawing.PointF start, bend1, bend2;
        if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight) {
            start = new System.Drawing.PointF(startNode.Bounds.Left, startRow);
            bend1 = new System.Drawing.PointF(startNode.Bounds.Left + horizontalDistance, startRow);
            bend2 = new System.Drawing.PointF(startNode.Bounds.Left + horizontalDistance,
                endNode.Bounds.Bottom + verticalDistance);
        } else {
            start = new System.Drawing.PointF(startNode.Bounds.Right, startRow);
            bend1 = new System.Drawing.PointF(startNode.Bounds.Right + horizontalDistance, startRow);
            bend2 = new System.Drawing.PointF(startNode.Bounds.Right + horizontalDistance,
                endNode.Bounds.Bottom + verticalDistance);
        }
        System.Drawing.PointF bend3 = new System.Drawing.PointF(endColumn,
            endNode.Bounds.Bottom + verticalDistance);
        System.Drawing.PointF end = new System.Drawing.PointF(endColumn,
            endNode.Bounds.Bottom);

        points.Add(start);
        points.Add(bend1);
        points.Add(bend2);
        points.Add(bend3);
        points.Add(end);

        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// Same five-point step as RouteStepLeftward but independent of orientation: the start is the
    /// node with the larger center X, the route leaves its left edge at its center Y rather than a
    /// slot, and the last two points use the end's center X, finishing on the end's top while the
    /// crossing run is measured from its bottom.
    /// </summary>
    internal void RouteStepRightward(ILayoutLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;

        // the connection order
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;

        if (link.Origin.Center.X >
            link.Destination.Center.X) {
            order = IxvoTran.Layout.Order.Right;

            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }

        float verticalDistance;
        if (verticalOffset == null || !(verticalOffset is float)) {
            verticalDistance = (startNode.Bounds.Top - endNode.Bounds.Bottom) / 2f;
        } else {
            verticalDistance = (float)verticalOffset;
        }
        float horizontalDistance;
        if (horizontalOffset == null || !(horizontalOffset is float)) {
            horizontalDistance = (endNode.Center.X - startNode.Bounds.Left) / 2f;
        } else {
            horizontalDistance = (float)horizontalOffset;
        }
        System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Left,
            startNode.Center.Y);
        System.Drawing.PointF bend1 = new System.Drawing.PointF(startNode.Bounds.Left + horizontalDistance,
            startNode.Center.Y);
        System.Drawing.PointF bend2 = new System.Drawing.PointF(startNode.Bounds.Left + horizontalDistance,
            endNode.Bounds.Bottom + verticalDistance);
        System.Drawing.PointF bend3 = new System.Drawing.PointF(endNode.Center.X,
            endNode.Bounds.Bottom + verticalDistance);
        System.Drawing.PointF end = new System.Drawing.PointF(endNode.Center.X,
            endNode.Bounds.Top);

        points.Add(start);
        points.Add(bend1);
        points.Add(bend2);
        points.Add(bend3);
        points.Add(end);

        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// The start is the node with the larger center Y. The route leaves the start's left edge at
    /// its center Y, goes out by horizontalDistance, turns to the level verticalDistance from the
    /// start's top, returns to the start's left x and runs vertically to the end's bottom. By
    /// default start top 300 and end bottom 200 give -50, so the return run lies at y 250, between
    /// the nodes.
    /// </summary>
    internal void RouteStepUpward(ILayoutLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;
        // the connection order
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.Y > link.Destination.Center.Y) {
            order = IxvoTran.Layout.Order.Right;
            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }

        float verticalDistance;
        if (verticalOffset == null || !(verticalOffset is float)) {
            verticalDistance = (endNode.Bounds.Bottom - startNode.Bounds.Top) / 2f;
        } else {
            verticalDistance = (float)verticalOffset;
        }
        float horizontalDistance;
        if (horizontalOffset == null || !(horizontalOffset is float)) {
            horizontalDistance = (endNode.Center.X - startNode.Bounds.Left) / 2f;
        } else {
            horizontalDistance = (float)horizontalOffset;
        }
        System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Left,
            startNode.Center.Y);
        System.Drawing.PointF bend1 = new System.Drawing.PointF(startNode.Bounds.Left + horizontalDistance,
            startNode.Center.Y);
        System.Drawing.PointF bend2 = new System.Drawing.PointF(startNode.Bounds.Left + horizontalDistance,
            startNode.Bounds.Top + verticalDistance);
        System.Drawing.PointF bend3 = new System.Drawing.PointF(startNode.Bounds.Left,
            startNode.Bounds.Top + verticalDistance);
        System.Drawing.PointF end = new System.Drawing.PointF(startNode.Bounds.Left,
            endNode.Bounds.Bottom);

        points.Add(start);
        points.Add(bend1);
        points.Add(bend2);
        points.Add(bend3);
        points.Add(end);

        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// The start is the node with the smaller center X; the route leaves its right edge at its row
    /// slot, runs out by horizontalDistance, moves to the level verticalDistance from the end's top
    /// in TopToBottom or its bottom otherwise, crosses to the end's column slot and finishes on
    /// that same edge. The default horizontal distance is half of end center X minus start right:
    /// start right 100 and end center 200 give 50.
    /// </summary>
    internal void RouteStepDownward(ILayoutLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode startNode, endNode;
        // the connection order
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.X < link.Destination.Center.X) {
            order = IxvoTran.Layout.Order.Right;
            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }

        float verticalDistance;
        if (verticalOffset == null || !(verticalOffset is float)) {
            verticalDistance = (endNode.Bounds.Bottom - startNode.Bounds.Top) / 2f;
        } else {
            verticalDistance = (float)verticalOffset;
        }
        float horizontalDistance;
        if (horizontalOffset == null || !(horizontalOffset is float)) {
            horizontalDistance = (endNode.Center.X - startNode.Bounds.Right) / 2f;
        } else {
            horizontalDistance = (float)horizontalOffset;
        }
        float endColumn = GetColumnPosition(link, endNode);
        float startRow = GetRowPosition(link, startNode);
        System.Drawing.PointF bend2, bend3, end;
        System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Right, startRow);
        System.Drawing.PointF bend1 = new System.Drawing.PointF(startNode.Bounds.Right + horizontalDistance,
            startRow);
        if (Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
            bend2 = new System.Drawing.PointF(startNode.Bounds.Right + horizontalDistance,
                endNode.Bounds.Top + verticalDistance);
            bend3 = new System.Drawing.PointF(endColumn, endNode.Bounds.Top + verticalDistance);
            end = new System.Drawing.PointF(endColumn, endNode.Bounds.Top);
        } else {
            bend2 = new System.Drawing.PointF(startNode.Bounds.Right + horizontalDistance,
                endNode.Bounds.Bottom + verticalDistance);
            bend3 = new System.Drawing.PointF(endColumn, endNode.Bounds.Bottom + verticalDistance);
            end = new System.Drawing.PointF(endColumn, endNode.Bounds.Bottom);
        }

        points.Add(start);
        points.Add(bend1);
        points.Add(bend2);
        points.Add(bend3);
        points.Add(end);

        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    /// <summary>
    /// Like RouteStepUpward but on the start's right edge: the start is the node with the larger
    /// center Y, the loop goes out by horizontalDistance from the right edge, returns to it at the
    /// level verticalDistance from the start's top and then runs vertically at the start's right x
    /// to the end's bottom.
    /// </summary>
    internal void RouteStepBackward(ILayoutLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        // the connection order
        ILayoutNode startNode, endNode;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.Y > link.Destination.Center.Y) {
            order = IxvoTran.Layout.Order.Right;
            startNode = link.Origin;
            endNode = link.Destination;
        } else {
            endNode = link.Origin;
            startNode = link.Destination;
        }
        float verticalDistance;
        if (verticalOffset == null || !(verticalOffset is float)) {
            verticalDistance = (endNode.Bounds.Bottom - startNode.Bounds.Top) / 2f;
        } else {
            verticalDistance = (float)verticalOffset;
        }
        float horizontalDistance;
        if (horizontalOffset == null || !(horizontalOffset is float)) {
            horizontalDistance = (endNode.Center.X - startNode.Bounds.Right) / 2f;
        } else {
            horizontalDistance = (float)horizontalOffset;
        }
        System.Drawing.PointF start = new System.Drawing.PointF(startNode.Bounds.Right,
            startNode.Center.Y);
        System.Drawing.PointF bend1 = new System.Drawing.PointF(startNode.Bounds.Right + horizontalDistance,
            startNode.Center.Y);
        System.Drawing.PointF bend2 = new System.Drawing.PointF(startNode.Bounds.Right + horizontalDistance,
            startNode.Bounds.Top + verticalDistance);
        System.Drawing.PointF bend3 = new System.Drawing.PointF(startNode.Bounds.Right,
            startNode.Bounds.Top + verticalDistance);
        System.Drawing.PointF end = new System.Drawing.PointF(startNode.Bounds.Right,
            endNode.Bounds.Bottom);

        points.Add(start);
        points.Add(bend1);
        points.Add(bend2);
        points.Add(bend3);
        points.Add(end);

        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        SetRoutePoints(link, points);
    }
    // <summary>
    // Draws a horizontal line between the terminal points. The diagram orientation
    // is an invariant.
    // </summary>
    internal void RouteStraightHorizontal(ILayoutLink link) {
        // Both ends use the left node's center Y, so the segment stays horizontal even when the
        // centers differ in y; it spans from the left node's right edge to the right node's left
        // edge. Left node right 100 and right node left 200 give a midpoint at x 150.
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode leftNode, rightNode; // temporary variables used for link deduction.
        // the connection order
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.X < link.Destination.Center.X) {
            order = IxvoTran.Layout.Order.Right;
            leftNode = link.Origin;
            rightNode = link.Destination;
        } else {
            rightNode = link.Origin;
            leftNode = link.Destination;
        }
        System.Drawing.PointF start = new System.Drawing.PointF(leftNode.Bounds.Right,
            leftNode.Center.Y);
        System.Drawing.PointF end = new System.Drawing.PointF(rightNode.Bounds.Left,
            leftNode.Center.Y);

        points.Add(start);
        points.Add(end);

        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        // The midpoint is computed after the reversal from whichever point now comes first, and is
        // inserted twice, so the four-point list runs origin side, middle, middle, destination
        // side.
        System.Drawing.PointF first = (System.Drawing.PointF)points[0];
        System.Drawing.PointF last = (System.Drawing.PointF)points[1];
        System.Drawing.PointF middle = new System.Drawing.PointF(first.X + (last.X - first.X) / 2, first.Y);
        points.Insert(1, middle);
        points.Insert(2, middle);

        SetRoutePoints(link, points);
    }
    // <summary>
    // Draws a vertical line between the terminal points. The diagram orientation
    // is an invariant.
    // </summary>
    internal void RouteStraightVertical(ILayoutLink link) {
        // Vertical counterpart: both points use the upper node's center X, from its bottom to the
        // lower node's top, with the midpoint inserted twice after reversal; upper bottom 100 and
        // lower top 180 give a middle at y 140. Equal center Y makes the destination the upper
        // node.
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        ILayoutNode upperNode, lowerNode; // temporary variables used for link deduction.
        // the connection order
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (link.Origin.Center.Y < link.Destination.Center.Y) {
            order = IxvoTran.Layout.Order.Right;
            upperNode = link.Origin;
            lowerNode = link.Destination;
        } else {
            lowerNode = link.Origin;
            upperNode = link.Destination;
        }
        System.Drawing.PointF start = new System.Drawing.PointF(upperNode.Center.X,
            upperNode.Bounds.Bottom);
        System.Drawing.PointF end = new System.Drawing.PointF(upperNode.Center.X,
            lowerNode.Bounds.Top);

        points.Add(start);
        points.Add(end);

        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        System.Drawing.PointF first = (System.Drawing.PointF)points[0];
        System.Drawing.PointF last = (System.Drawing.PointF)points[1];
        System.Drawing.PointF middle = new System.Drawing.PointF(first.X, first.Y + (last.Y - first.Y) / 2f);
        points.Insert(1, middle);
        points.Insert(2, middle);

        SetRoutePoints(link, points);
    }
    // Modifies link depending on the diagram orientation
    internal void RouteBetweenVertical(ILayoutLink link, float offset) {
        // Routes a U around a shared row: if the origin has no Y group, or origin and destination
        // are adjacent in the group sorted by DescendingNodeComparer, a straight horizontal link
        // is drawn instead. Otherwise four points leave both nodes' bottoms and run below the
        // larger bottom by offset, or leave both tops and run above the smaller top by offset, as
        // the conditions below choose.
        NodeGroup2 group = new NodeGroup2();
        if (!NodeIndex.TryGetYGroup(link.Origin, out group)) {
            RouteStraightHorizontal(link);
            return;
        }
        // Adjacency is judged by positions in this sorted order; AreNotNeighbours explains how a
        // destination outside the group is treated.
        group.NodeArray.Sort(new DescendingNodeComparer());
        if (!AreNotNeighbours(link.Origin, link.Destination, group.NodeArray)) {
            RouteStraightHorizontal(link);
            return;
        }
        object rule;
        // the link's connection direction according to the ordering rule
        // for the preceding links.
        string orderingRule = "";
        if (LayoutOptions.GetLayoutRule(IxvoTran.Layout.FlowLayoutTraits.OrderingRule, out rule)) {
            orderingRule = rule.ToString();
        }

        System.Collections.ArrayList points = new System.Collections.ArrayList();
        // With && binding tighter than ||, the bottom route is chosen when the ordering rule is
        // ConnectorRules and the link's LogicID maps to Downward or Leftward, or when the origin's
        // center X exceeds the destination's and either the ordering rule differs or the LogicID
        // has no entry. The stored value must be a boxed OrderDirection for the casts to succeed.
        // Bottoms 120 and 150 with offset 20 put the run at y 170.
        if (orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID)
            && LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule)
            && ((IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Downward
            || (IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Leftward)
            || link.Origin.Center.X > link.Destination.Center.X
            && (orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID)
            && !LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule))) {
            float bottom = System.Math.Max(link.Origin.Bounds.Bottom,
                link.Destination.Bounds.Bottom);
            points.Add(new System.Drawing.PointF(link.Origin.Center.X, link.Origin.Bounds.Bottom));
            points.Add(new System.Drawing.PointF(link.Origin.Center.X, bottom + offset));
            points.Add(new System.Drawing.PointF(link.Destination.Center.X, bottom + offset));
            points.Add(new System.Drawing.PointF(link.Destination.Center.X, link.Destination.Bounds.Bottom));
        } else if (orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID)
            && LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule)
            && ((IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Upward
            || (IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Rightward)
            || orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID)
            && !LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule)) {
            // The top route is taken when the LogicID entry is Upward or Rightward, when the
            // ordering rule is anything but ConnectorRules, or when a LogicID has no entry; tops
            // 40 and 60 with offset 20 put the run at y 20. Under ConnectorRules with no LogicID
            // trait both tests fail and an empty point list is stored.
            float top = System.Math.Min(link.Origin.Bounds.Top,
                link.Destination.Bounds.Top);
            points.Add(new System.Drawing.PointF(link.Origin.Center.X, link.Origin.Bounds.Top));
            points.Add(new System.Drawing.PointF(link.Origin.Center.X, top - offset));
            points.Add(new System.Drawing.PointF(link.Destination.Center.X, top - offset));
            points.Add(new System.Drawing.PointF(link.Destination.Center.X, link.Destination.Bounds.Top));
        }
        SetRoutePoints(link, points);
    }
    // Modifies link depending on the diagram orientation
    internal void RouteBetweenHorizontal(ILayoutLink link, float offset) {
        // Column counterpart of RouteBetweenVertical: falls back to a straight vertical link when
        // the origin has no X group or the two nodes are adjacent after AscendingNodeComparer
        // sorting; otherwise it runs left of the smaller left edge or right of the larger right
        // edge by offset, leaving and entering both nodes on that side at their center Y.
        NodeGroup2 group = new NodeGroup2();
        if (!NodeIndex.TryGetXGroup(link.Origin, out group)) {
            RouteStraightVertical(link);
            return;
        }
        group.NodeArray.Sort(new AscendingNodeComparer());
        if (!AreNotNeighbours(link.Origin, link.Destination, group.NodeArray)) {
            RouteStraightVertical(link);
            return;
        }
        object rule;
        // the link's connection direction according to the ordering rule
        // for the preceding links.
        string orderingRule = "";
        if (LayoutOptions.GetLayoutRule(IxvoTran.Layout.FlowLayoutTraits.OrderingRule, out rule)) {
            orderingRule = rule.ToString();
        }

        System.Collections.ArrayList points = new System.Collections.ArrayList();
        // The left route is taken when the LogicID entry is Leftward or Downward under
        // ConnectorRules, or when the origin's center Y is smaller and the ordering rule differs
        // or the LogicID has no entry; lefts 100 and 130 with offset 20 put the run at x 80. Under
        // ConnectorRules without a LogicID trait neither branch applies and an empty list is
        // stored.
        if (orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID)
            && LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule)
            && ((IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Leftward
            || (IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Downward)
            || link.Origin.Center.Y < link.Destination.Center.Y
            && (orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) // check if the key exists in the list
            && !LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule))) {
            float left = System.Math.Min(link.Origin.Bounds.Left,
                link.Destination.Bounds.Left);
            points.Add(new System.Drawing.PointF(link.Origin.Bounds.Left,
                link.Origin.Center.Y));
            points.Add(new System.Drawing.PointF(left - offset, link.Origin.Center.Y));
            points.Add(new System.Drawing.PointF(left - offset, link.Destination.Center.Y));
            points.Add(new System.Drawing.PointF(link.Destination.Bounds.Left,
                link.Destination.Center.Y));
        } else if
            (orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID)
            && LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule)
            && ((IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Rightward
            || (IxvoTran.Layout.OrderDirection)rule == IxvoTran.Layout.OrderDirection.Upward)
            || orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString()
            || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID)
            && !LayoutOptions.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out rule)) {
            // Right example: rights 200 and 240 with offset 20 put the vertical run at x 260.
            float right = System.Math.Max(link.Origin.Bounds.Right,
                link.Destination.Bounds.Right);
            points.Add(new System.Drawing.PointF(link.Origin.Bounds.Right,
                link.Origin.Center.Y));
            points.Add(new System.Drawing.PointF(right + offset, link.Origin.Center.Y));
            points.Add(new System.Drawing.PointF(right + offset, link.Destination.Center.Y));
            points.Add(new System.Drawing.PointF(link.Destination.Bounds.Right,
                link.Destination.Center.Y));
        }
        SetRoutePoints(link, points);
    }
    // Method's goal is to draw the given link. The pair parameter represents the direction
    // from which the link will be sticked to the node and the direction to which the
    // segments of the shape will spread first.
    internal void RouteWithPairVertical(ILayoutLink link, object pair) {
        // Uses the pair only when it is a Pair instance; null or any other type falls back to
        // RouteAroundVertical without an offset. Pair members are compared by string form with
        // OrderDirection names: FirstObject equal to Leftward keeps the origin as start, anything
        // else swaps the nodes and reverses. The L leaves the start's left edge at its row slot,
        // runs to the end's column slot and ends on the end's top when SecondObject is Upward, or
        // when swapped with an Upward FirstObject; otherwise on its bottom.
        if (pair != null) {
            if (pair is IxvoTran.Layout.Pair) {
                float startX, startY, endX, endY;
                ILayoutNode startNode, endNode;

                IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;

                if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Leftward.ToString()) {
                    startNode = link.Origin;
                    endNode = link.Destination;
                } else {
                    order = IxvoTran.Layout.Order.Reverse;
                    startNode = link.Destination;
                    endNode = link.Origin;
                }

                startY = GetRowPosition(link, startNode);        // gives true position
                startX = startNode.Bounds.Left;    // gives true position
                endX = GetColumnPosition(link, endNode);          // gives true position
                if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString()
                    || order == IxvoTran.Layout.Order.Reverse
                    && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString()) {
                    endY = endNode.Bounds.Top;
                } else {
                    endY = endNode.Bounds.Bottom;
                }
                System.Drawing.PointF start, bend, end;
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                start = new System.Drawing.PointF(startX, startY);
                bend = new System.Drawing.PointF(endX, startY);
                end = new System.Drawing.PointF(endX, endY);
                points.Add(start);
                points.Add(bend);
                points.Add(end);
                if (order == IxvoTran.Layout.Order.Reverse) {
                    points.Reverse();
                }
                SetRoutePoints(link, points);
                return;
            }
        }
        RouteAroundVertical(link, null);
    }
    /// <summary>
    /// Same as RouteWithPairVertical except that FirstObject must equal Rightward to keep the
    /// origin as start, the route leaves the start's right edge, and the fallback is
    /// RouteAroundHorizontal.
    /// </summary>
    internal void RouteWithPairHorizontal(ILayoutLink link, object pair) {
        if (pair != null) {
            if (pair is IxvoTran.Layout.Pair) {
                float startX, startY, endX, endY;
                ILayoutNode startNode, endNode;

                IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;

                if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Rightward.ToString()) {
                    startNode = link.Origin;
                    endNode = link.Destination;
                } else {
                    order = IxvoTran.Layout.Order.Reverse;
                    startNode = link.Destination;
                    endNode = link.Origin;
                }

                startY = GetRowPosition(link, startNode);        // gives true position
                startX = startNode.Bounds.Right;   //gives true position
                endX = GetColumnPosition(link, endNode);          // gives true position
                if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString()
                    || order == IxvoTran.Layout.Order.Reverse
                    && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString()) {
                    endY = endNode.Bounds.Top;
                } else {
                    endY = endNode.Bounds.Bottom;
                }
                System.Drawing.PointF start, bend, end;
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                start = new System.Drawing.PointF(startX, startY);
                bend = new System.Drawing.PointF(endX, startY);
                end = new System.Drawing.PointF(endX, endY);
                points.Add(start);
                points.Add(bend);
                points.Add(end);
                if (order == IxvoTran.Layout.Order.Reverse) {
                    points.Reverse();
                }
                SetRoutePoints(link, points);
                return;
            }
        }
        RouteAroundHorizontal(link, null);
    }
    // Method's goal is to draw the given link. The pair parameter represents the direction
    // from which the link will be sticked to the node and the direction to which the
    // segments of the shape will spread first.
    internal void RouteWithPairDownward(ILayoutLink link, object pair) {
        // Keeps the origin as start only when FirstObject reads Downward. Four points go down from
        // the start's bottom at its column slot by half the gap to the end's top, across to the
        // end's column slot, then to the end's top or bottom chosen as in the other pair routers.
        // The half gap ignores that choice: start bottom 100 and end top 180 give 40, a run at y
        // 140. Falls back to RouteBottomToTop.
        if (pair != null) {
            if (pair is IxvoTran.Layout.Pair) {
                float startX, startY, endX, endY;
                ILayoutNode startNode, endNode;

                IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;

                if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Downward.ToString()) {
                    startNode = link.Origin;
                    endNode = link.Destination;
                } else {
                    order = IxvoTran.Layout.Order.Reverse;
                    startNode = link.Destination;
                    endNode = link.Origin;
                }

                startY = startNode.Bounds.Bottom;        // gives true position
                startX = GetColumnPosition(link, startNode);          // gives true position
                endX = GetColumnPosition(link, endNode);          // gives true position
                if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString()
                    || order == IxvoTran.Layout.Order.Reverse
                    && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString()) {
                    endY = endNode.Bounds.Top;
                } else {
                    endY = endNode.Bounds.Bottom;
                }
                float halfDistance = (endNode.Bounds.Top - startNode.Bounds.Bottom) / 2f;
                System.Drawing.PointF start, bend1, bend2, end;
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                start = new System.Drawing.PointF(startX, startY);
                bend1 = new System.Drawing.PointF(startX, startY + halfDistance);
                bend2 = new System.Drawing.PointF(endX, startY + halfDistance);
                end = new System.Drawing.PointF(endX, endY);
                points.Add(start);
                points.Add(bend1);
                points.Add(bend2);
                points.Add(end);
                if (order == IxvoTran.Layout.Order.Reverse) {
                    points.Reverse();
                }
                SetRoutePoints(link, points);
                return;
            }
        }
        RouteBottomToTop(link, null);
    }
    // Method's goal is to draw the given link. The pair parameter represents the direction
    // from which the link will be sticked to the node and the direction to which the
    // segments of the shape will spread first.
    internal void RouteWithPairRightward(ILayoutLink link, object pair) {
        // Horizontal counterpart of RouteWithPairDownward: the origin stays the start only for a
        // Rightward FirstObject, the route leaves the start's right edge at its row slot, and it
        // enters the end's left edge when SecondObject is Leftward, or when swapped with a
        // Leftward FirstObject, else its right edge. Start right 100 and end left 160 put the
        // vertical run at x 130. Falls back to RouteLeftToRight.
        if (pair != null) {
            if (pair is IxvoTran.Layout.Pair) {
                float startX, startY, endX, endY;
                ILayoutNode startNode, endNode;

                IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;

                if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Rightward.ToString()) {
                    startNode = link.Origin;
                    endNode = link.Destination;
                } else {
                    order = IxvoTran.Layout.Order.Reverse;
                    startNode = link.Destination;
                    endNode = link.Origin;
                }

                startX = startNode.Bounds.Right;
                startY = GetRowPosition(link, startNode);          // gives true position
                endY = GetRowPosition(link, endNode);          // gives true position
                if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Leftward.ToString()
                    || order == IxvoTran.Layout.Order.Reverse
                    && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Leftward.ToString()) {
                    endX = endNode.Bounds.Left;
                } else {
                    endX = endNode.Bounds.Right;
                }
                // The vertical run lies halfway across the gap from the start node's right edge to
                // the end node's left edge, measured from startX.
                float halfDistance = (endNode.Bounds.Left - startNode.Bounds.Right) / 2f;
                System.Drawing.PointF start, bend1, bend2, end;
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                start = new System.Drawing.PointF(startX, startY);
                bend1 = new System.Drawing.PointF(startX + halfDistance, startY);
                bend2 = new System.Drawing.PointF(startX + halfDistance, endY);
                end = new System.Drawing.PointF(endX, endY);
                points.Add(start);
                points.Add(bend1);
                points.Add(bend2);
                points.Add(end);
                if (order == IxvoTran.Layout.Order.Reverse) {
                    points.Reverse();
                }
                SetRoutePoints(link, points);
                return;
            }
        }
        RouteLeftToRight(link, null);
    }
    // Fills the behavior rule pair list with the
    // default behavior list of flow diagram. This
    // method is to be called by the constructor.
    private void FillRouteRules() {
        // Registers one entry for each of the sixteen ordered pairs of the four directions, keyed
        // by BuildKey over their names. Pairs mixing Leftward with a vertical direction share one
        // looked-up rule name, Rightward with a vertical share another, two horizontal directions
        // a third and two vertical directions a fourth. TryRouteForDirections builds its keys the
        // same way, so the key form must match in both places.
        object key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(),
            IxvoTran.Layout.OrderDirection.Upward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33347));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(),
            IxvoTran.Layout.OrderDirection.Downward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33347));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(),
            IxvoTran.Layout.OrderDirection.Leftward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33347));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(),
            IxvoTran.Layout.OrderDirection.Leftward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33347));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(),
            IxvoTran.Layout.OrderDirection.Upward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33310));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(),
            IxvoTran.Layout.OrderDirection.Downward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33310));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(),
            IxvoTran.Layout.OrderDirection.Rightward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33310));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(),
            IxvoTran.Layout.OrderDirection.Rightward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33310));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(),
            IxvoTran.Layout.OrderDirection.Leftward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33288));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(),
            IxvoTran.Layout.OrderDirection.Rightward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33288));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(),
            IxvoTran.Layout.OrderDirection.Leftward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33288));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(),
            IxvoTran.Layout.OrderDirection.Rightward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33288));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(),
            IxvoTran.Layout.OrderDirection.Upward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33285));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(),
            IxvoTran.Layout.OrderDirection.Downward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33285));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(),
            IxvoTran.Layout.OrderDirection.Upward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33285));
        key = RouteRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(),
            IxvoTran.Layout.OrderDirection.Downward.ToString());
        RouteRules.AddLayoutRule(key, StringDecoder.Lookup(33285));
    }
    // Checks the behaviour list depending on the given
    // parameters.
    internal bool TryRouteForDirections(ILayoutLink link, object previousDirections, object directions) {
        // Returns false without routing when either argument is null. Each argument may be a
        // single value, taken by its string form, or an ArrayList of candidate directions. Every
        // previous/current pair is then tried in list order and the first pair with a rule decides
        // the result; if RouteByRuleName does not recognize that rule name, false is returned
        // without trying later pairs.
        if (previousDirections == null || directions == null) {
            return false;
        }
        string firstName = "";
        string secondName = "";
        object rule;
        object key = null;
        System.Collections.ArrayList firstList = new System.Collections.ArrayList();

        System.Collections.ArrayList secondList, candidates;
        // check first chain of input direction parameters - prevLink
        if (!(previousDirections is System.Collections.ArrayList)) {
            firstList.Add(previousDirections.ToString());
        } else {
            candidates = previousDirections as System.Collections.ArrayList;
            System.Drawing.RectangleF bounds;
            // horizontal checking - the goal is to determine if the connection
            // argument falls into two or even more categories division.
            if (candidates.Contains(IxvoTran.Layout.OrderDirection.Rightward) && candidates.Contains(IxvoTran.Layout.OrderDirection.Leftward)) {
                // A list holding both Rightward and Leftward is narrowed by where the destination
                // sits: destination left 300 with origin right 250 keeps only Rightward, a
                // destination wholly left of the origin keeps Leftward, and any horizontal overlap
                // keeps every candidate. Contains compares with boxed OrderDirection values, so a
                // list of direction strings is never narrowed.
                bounds = link.Destination.Bounds;
                if (bounds.X > link.Origin.Bounds.Right) {
                    firstList.Add(IxvoTran.Layout.OrderDirection.Rightward);
                } else {
                    bounds = link.Destination.Bounds;
                    if (bounds.Right < link.Origin.Bounds.X) {
                        firstList.Add(IxvoTran.Layout.OrderDirection.Leftward);
                    } else {
                        firstList = candidates;
                    }
                }
            } else if (candidates.Contains(IxvoTran.Layout.OrderDirection.Upward) && candidates.Contains(IxvoTran.Layout.OrderDirection.Downward)) {
                // Same narrowing vertically: a destination wholly below the origin keeps Downward,
                // wholly above keeps Upward, and overlap keeps all candidates.
                bounds = link.Destination.Bounds;
                if (bounds.Top > link.Origin.Bounds.Bottom) {
                    firstList.Add(IxvoTran.Layout.OrderDirection.Downward);
                } else {
                    bounds = link.Destination.Bounds;
                    if (bounds.Bottom < link.Origin.Bounds.Top) {
                        firstList.Add(IxvoTran.Layout.OrderDirection.Upward);
                    } else {
                        firstList = candidates;
                    }
                }
            } else {
                firstList = candidates;
            }
        }
        // check second chain of input direction parameters - link
        secondList = new System.Collections.ArrayList();
        if (!(directions is System.Collections.ArrayList)) {
            secondList.Add(directions.ToString());
        } else {
            System.Collections.ArrayList linkCandidates = directions as System.Collections.ArrayList;
            System.Drawing.RectangleF bounds;
            // horizontal checking - the goal is to determine if the connection
            // argument falls into two or even more categories division.
            if (linkCandidates.Contains(IxvoTran.Layout.OrderDirection.Rightward) && linkCandidates.Contains(IxvoTran.Layout.OrderDirection.Leftward)) {
                // The current link's list is narrowed with the comparison turned around: an origin
                // wholly right of the destination keeps Rightward and one wholly left keeps
                // Leftward; vertically, an origin wholly below keeps Downward. With origin left
                // 300 and destination right 250, Rightward is kept.
                bounds = link.Origin.Bounds;
                if (bounds.X > link.Destination.Bounds.Right) {
                    secondList.Add(IxvoTran.Layout.OrderDirection.Rightward);
                } else {
                    bounds = link.Origin.Bounds;
                    if (bounds.Right < link.Destination.Bounds.X) {
                        secondList.Add(IxvoTran.Layout.OrderDirection.Leftward);
                    } else {
                        secondList = linkCandidates;
                    }
                }
            } else if (linkCandidates.Contains(IxvoTran.Layout.OrderDirection.Upward) && linkCandidates.Contains(IxvoTran.Layout.OrderDirection.Downward)) {
                bounds = link.Origin.Bounds;
                if (bounds.Top > link.Destination.Bounds.Bottom) {
                    secondList.Add(IxvoTran.Layout.OrderDirection.Downward);
                } else {
                    bounds = link.Origin.Bounds;
                    if (bounds.Bottom < link.Destination.Bounds.Top) {
                        secondList.Add(IxvoTran.Layout.OrderDirection.Upward);
                    } else {
                        secondList = linkCandidates;
                    }
                }
            } else {
                secondList = linkCandidates;
            }
        }
        // Items are converted with ToString, so string and enum entries yield the same key names;
        // the nested loops give earlier items of the previous list priority over every item of the
        // current list.
        foreach (object firstItem in firstList) {
            firstName = firstItem.ToString();
            foreach (object secondItem in secondList) {
                secondName = secondItem.ToString();
                key = RouteRules.BuildKey(firstName, secondName);
                if (RouteRules.GetLayoutRule(key, out rule)) {
                    return RouteByRuleName(link, key, rule.ToString());
                }
            }
        }
        return false;
    }
    // selects which child algorithm to follow depending
    // on the behavior rule.
    internal bool RouteByRuleName(ILayoutLink link, object key, string ruleName) {
        // Compares the rule name with four looked-up names and calls the matching pair router,
        // passing the rule key as its pair argument; those routers use it only if the key is a
        // Pair and otherwise take their fallback route. An unrecognized name returns false and
        // leaves the link's points unchanged.
        if (ruleName == StringDecoder.Lookup(33751)) {
            RouteWithPairVertical(link, key);
            return true;
        } else if (ruleName == StringDecoder.Lookup(33726)) {
            RouteWithPairHorizontal(link, key);
            return true;
        } else if (ruleName == StringDecoder.Lookup(33704)) {
            RouteWithPairDownward(link, key);
            return true;
        } else if (ruleName == StringDecoder.Lookup(33695)) {
            RouteWithPairRightward(link, key);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks whether neighbours are placed on a different level.
    /// </summary>
    private bool AreNotNeighbours(ILayoutNode first, ILayoutNode second, System.Collections.ArrayList nodes) {
        // Nodes count as neighbours only when their indexes differ by exactly one. IndexOf returns
        // -1 for a node not in the list, so a destination outside the group with the origin at
        // index 0 reads as a neighbour, while two absent nodes (-1 and -1) read as not neighbours.
        int firstIndex = nodes.IndexOf(first);
        int secondIndex = nodes.IndexOf(second);
        if (System.Math.Abs(firstIndex - secondIndex) == 1) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Returns true at the first node other than the link's own two whose bounds intersect the
    /// area; the exclusion compares references. RectangleF.IntersectsWith uses strict comparisons,
    /// so a node merely touching the area's edge does not count.
    /// </summary>
    private bool IntersectsOtherNodes(System.Drawing.RectangleF area, ILayoutNode origin, ILayoutNode destination, System.Collections.ArrayList nodes) {
        ILayoutNode node;
        bool intersects = false;
        for (int index = 0; index < nodes.Count; index++) {
            node = (ILayoutNode)nodes[index];
            if (node != origin && node != destination) {
                if (node.Bounds.IntersectsWith(area)) {
                    intersects = true;
                    break;
                }
            }
        }
        return intersects;
    }
    /// <summary>
    /// Checks if the nodes we are going to connect
    /// intersect the line along which the link will be drawn in the arranging
    /// direction. If they intersect arranging of links should occur.
    /// </summary>
    private bool LinkCrossesNodes(ILayoutLink link, System.Collections.ArrayList nodes) {
        // Tests the link's path, taken from its RuntimeData entry under the looked-up key or else
        // the straight center-to-center pair, against the given nodes segment by segment. The
        // entry is cast directly, so it must hold an ArrayList of PointF. A segment within 2 times
        // Epsilon of horizontal or vertical becomes a thin rectangle along it; any other segment
        // is tested as a default RectangleF, an empty rectangle at (0,0). The first hit ends the
        // scan.
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        if (!link.RuntimeData.Contains(StringDecoder.Lookup(35476))) {
            points.Add(link.Origin.Center);
            points.Add(link.Destination.Center);
        } else {
            points = (System.Collections.ArrayList)link.RuntimeData[StringDecoder.Lookup(35476)];
        }
        bool crosses = false;
        System.Drawing.PointF previous = (System.Drawing.PointF)points[0];
        {
            System.Drawing.PointF current;
            for (int index = 1; index < points.Count; index++) {
                current = (System.Drawing.PointF)points[index];
                System.Drawing.RectangleF segment = new System.Drawing.RectangleF();
                // For (10,50) to (90,50) the rectangle is x 10, y 50, width 80.1, height 0.1; the
                // added 0.1 gives even a zero-length segment a nonzero size.
                if (System.Math.Abs(previous.Y - current.Y) <= 2 * Constants2.Epsilon) {
                    segment = new System.Drawing.RectangleF(System.Math.Min(previous.X, current.X), previous.Y,
                        System.Math.Abs(current.X - previous.X) + 0.1f, 0.1f);
                } else if (System.Math.Abs(previous.X - current.X) <= 2 * Constants2.Epsilon) {
                    segment = new System.Drawing.RectangleF(previous.X, System.Math.Min(previous.Y, current.Y), 0.1f,
                        System.Math.Abs(current.Y - previous.Y) + 0.1f);
                }
                if (IntersectsOtherNodes(segment, link.Origin, link.Destination, nodes)) {
                    crosses = true;
                    break;
                }
                previous = current;
            }
        }
        return crosses;
    }
    /// <summary>
    /// Builds the ordered list of links that share the given link's attachment
    /// side of the node.
    /// </summary>
    private System.Collections.ArrayList GetOrderedLinks(ILayoutNode node, ILayoutLink link) {
        // Check if the order of links is controlled by the link itself.
        object value;
        // Without an OrderingRule entry the rule defaults to NodeRules; any other rule returns a
        // list of just this link, placing it at the middle slot. Under NodeRules a link whose
        // LogicID matches LogicId also gets a list of its own. Otherwise the node's in and out
        // links are split into those of another LogicID whose far node is not preferred, and all
        // the rest; the half holding the link is sorted by LinkOrderComparer for this node and
        // orientation and returned.
        string orderingRule = IxvoTran.Layout.PreferredRules.NodeRules.ToString();
        if (LayoutOptions.GetLayoutRule(IxvoTran.Layout.FlowLayoutTraits.OrderingRule, out value)) {
            orderingRule = value.ToString();
        }
        if (orderingRule == IxvoTran.Layout.PreferredRules.NodeRules.ToString()) {
            if (link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] != null
                && link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString() == LogicId) {
                return new System.Collections.ArrayList { link };
            }
            System.Collections.ArrayList preferred = new System.Collections.ArrayList();
            // Preferred far nodes come from the node's runtime data: the InLinksAndPreferLeft
            // entry when present; otherwise, in LeftToRight only, the InLinks and OutLinks entries
            // when this node's center is above the link's other end, or the two PreferRight
            // entries when it is not. In other orientations without that first entry the preferred
            // list stays empty.
            if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.InLinksAndPreferLeft, out value)) {
                preferred = value as System.Collections.ArrayList;
            } else if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight) {
                if ((node == link.Origin && node.Center.Y < link.Destination.Center.Y)
                        || (node == link.Destination && node.Center.Y < link.Origin.Center.Y)) {
                    if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.InLinks, out value)) {
                        preferred.AddRange(value as System.Collections.ArrayList);
                    }
                    if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.OutLinks, out value)) {
                        preferred.AddRange(value as System.Collections.ArrayList);
                    }
                } else {
                    if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.InLinksAndPreferRight, out value)) {
                        preferred.AddRange(value as System.Collections.ArrayList);
                    }
                    if (RuntimeDataAccess.TryGetRuntimeData(node, ShapeKind.OutLinksAndPreferRight, out value)) {
                        preferred.AddRange(value as System.Collections.ArrayList);
                    }
                }
            }

            System.Collections.ArrayList otherLinks = new System.Collections.ArrayList();
            System.Collections.ArrayList sameLinks = new System.Collections.ArrayList();
            foreach (ILayoutLink inLink in node.InLinks) {
                // A link with no LogicID trait, one matching LogicId, or one whose far node is
                // preferred lands in sameLinks; only links of another LogicID to non-preferred
                // nodes go to otherLinks.
                if (inLink.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] != null
                    && inLink.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString() != LogicId
                    && !preferred.Contains(inLink.Origin)) {
                    otherLinks.Add(inLink);
                } else {
                    sameLinks.Add(inLink);
                }
            }
            foreach (ILayoutLink outLink in node.OutLinks) {
                if (outLink.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID] != null
                    && outLink.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString() != LogicId
                    && !preferred.Contains(outLink.Destination)) {
                    otherLinks.Add(outLink);
                } else {
                    sameLinks.Add(outLink);
                }
            }
            // If the link is in neither half, as when it is not attached to this node, an empty
            // list is returned and the slot helpers produce 0.
            if (sameLinks.Contains(link)) {
                sameLinks.Sort(new FlowLayoutEngine.LinkOrderComparer(node, Orientation));
                return sameLinks;
            }
            if (otherLinks.Contains(link)) {
                otherLinks.Sort(new FlowLayoutEngine.LinkOrderComparer(node, Orientation));
                return otherLinks;
            }
            return new System.Collections.ArrayList();
        }
        return new System.Collections.ArrayList { link };
    }
    /// <summary>
    /// Returns the column a leading connector passes.
    /// </summary>
    /// <param name="link"> The one getting connected.</param>
    /// <param name="node">The node we are using to measure columns.</param>
    private float GetColumnPosition(ILayoutLink link, ILayoutNode node) {
        // Divides the node width into links.Count + 1 equal steps and places the link at step
        // index + 1. For a node at x 100, width 60, with two links, index 1 sits at 100 + 2*60/3 =
        // 140 for LeftToRight or TopToBottom; other orientations count from the right edge, giving
        // 160 - 40 = 120. A link missing from the list gets 0, an absolute coordinate rather than
        // one on the node.
        System.Collections.ArrayList links = GetOrderedLinks(node, link);

        int index = links.IndexOf(link);
        if (index >= 0) {
            if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight
                || Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
                return node.Bounds.X + ((index + 1) * node.Bounds.Width / (links.Count + 1));
            }
            return node.Bounds.Right - ((index + 1) * node.Bounds.Width / (links.Count + 1));
        }
        return 0;
    }
    /// <summary>
    /// Returns the row a leading connector passes.
    /// </summary>
    /// <param name="link"> The one getting connected.</param>
    /// <param name="node">The node we are using to measure rows.</param>
    private float GetRowPosition(ILayoutLink link, ILayoutNode node) { // provides values of one dimension
        // Same spacing along the height: node y 0, height 90, three links, index 0 gives 0 + 90/4
        // = 22.5, or 90 - 22.5 = 67.5 counted from the bottom in other orientations.
        System.Collections.ArrayList links = GetOrderedLinks(node, link);
        int index = links.IndexOf(link);
        if (index >= 0) {
            if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight
                || Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
                return node.Bounds.Y + ((index + 1) * node.Bounds.Height / (links.Count + 1));
            }
            return node.Bounds.Bottom - ((index + 1) * node.Bounds.Height / (links.Count + 1));
        }
        return 0;
    }
    /// <summary>
    /// Returns the column the passed link should connect at. Used when
    /// connection parameters differ.
    /// </summary>
    /// <param name="link"> The one getting connected.</param>
    /// <param name="node">The node we are using to measure columns.</param>
    /// <param name="links">The links sharing the node side.</param>
    internal float GetHorizontalSlotIn(ILayoutLink link, ILayoutNode node, System.Collections.ArrayList links) {
        // Same spacing as GetColumnPosition but over a caller-supplied list and always counted
        // from the left edge, whatever the orientation; a link not in the list yields 0.
        int index = links.IndexOf(link);
        if (index >= 0) {
            return node.Bounds.X + ((index + 1) * node.Bounds.Width / (links.Count + 1));
        }
        return 0;
    }
    /// <summary>
    /// Returns the row the passed link should connect at. Used when
    /// connection parameters differ.
    /// </summary>
    /// <param name="link"> The one getting connected.</param>
    /// <param name="node">The node we are using to measure rows.</param>
    /// <param name="links">The links sharing the node side.</param>
    internal float GetVerticalSlotIn(ILayoutLink link, ILayoutNode node, System.Collections.ArrayList links) {
        // provides values of one dimension
        int index = links.IndexOf(link);
        // Counts from the top edge regardless of orientation: y 50, height 40, one link at index 0
        // gives 50 + 40/2 = 70.
        if (index >= 0) {
            return node.Bounds.Y + ((index + 1) * node.Bounds.Height / (links.Count + 1));
        }
        return 0;
    }
    // Returns the position of the segment (invariant after its
    // originating point has been set)
    private float GetSegmentOffset(ILayoutLink link, ILayoutNode node, int direction) {
        // Returns 0 unless LayoutOptions holds the looked-up key with a boxed bool true; any other
        // stored type throws on the cast. In dynamic mode the slot is measured from the bottom
        // edge in steps of height / (count + 1) scaled by direction for LeftToRight and
        // TopToBottom, and from the top edge with the sign flipped otherwise. With direction -1,
        // bottom 90, height 90, two links, index 0 gives 90 - 30 = 60; the other orientations with
        // top 0 give 0 + 30 = 30.
        object value;
        // whether to calculate the location dynamically among all connecting
        // links or to connect them at predefined points (the default).
        bool useDynamicPosition = false;
        if (LayoutOptions.GetLayoutRule(StringDecoder.Lookup(35438), out value)) {
            useDynamicPosition = (bool)value;
        }
        if (useDynamicPosition) {
            System.Collections.ArrayList links = GetOrderedLinks(node, link);
            int index = links.IndexOf(link);
            if (index >= 0) {
                if (Orientation == IxvoTran.Layout.SimpleOrientation.LeftToRight
                    || Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
                    return node.Bounds.Bottom + (direction * (index + 1) * node.Bounds.Height / (links.Count + 1));
                }
                return node.Bounds.Y - (direction * (index + 1) * node.Bounds.Height / (links.Count + 1));
            }
            return 0;
        } else {
            return 0;
        }
    }
    /// <summary>
    /// Applies the points to the link and records the same ArrayList instance in its RuntimeData
    /// under a looked-up key, replacing any earlier entry. Because the instance is shared, a later
    /// in-place change to the list, such as the Reverse in RouteVerticalDirected after an
    /// intermediate call, is also seen through that entry.
    /// </summary>
    public void SetRoutePoints(ILayoutLink link, System.Collections.ArrayList points) {
        link.SetPoints(points);

        if (link.RuntimeData.Contains(StringDecoder.Lookup(35407))) {
            link.RuntimeData[StringDecoder.Lookup(35407)] = points;
        } else {
            link.RuntimeData.Add(StringDecoder.Lookup(35407), points);
        }
    }
}
