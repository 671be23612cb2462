/*
 * Builds orthogonal polyline routes for diagram links from the layout bounds and aligned positions
 * of their end nodes, and writes each route onto the link through ApplyRoute. The constructor
 * groups every node with a NodeAligner and fills PairRules, so both exist before any routing call.
 * Each routing method chooses which end acts as source and computes points from that end to the
 * other. When the source is the link's Destination it reverses the list, so the route a method
 * writes last runs from Origin to Destination. GetSideLinks and the slot helpers spread links that
 * share a node side; LayoutRules and Orientation steer those choices, and TryRouteByDirection maps
 * pairs of side directions to the pair-route methods.
 */
using IxvoTran.Diagramming;
internal class LinkRouter3 {
    internal IDiagramDocument Graph;
    internal NodeList Nodes;
    internal GroupList Links;
    /// <summary>
    /// Compared with each link's LogicID trait in GetSideLinks. A link whose trait equals this id
    /// is placed alone and so gets the middle slot of the node side. Links carrying a different id,
    /// and not leading to a listed side node, are grouped apart from the rest.
    /// </summary>
    internal string LogicId;
    /// <summary>
    /// Chooses the direction in which slots are counted in GetSlotX, GetSlotY and GetBendSlotY, and
    /// the source or end side in several routes. Only the enum's zero value and TopToBottom are
    /// tested here; any other value takes the remaining branch of each test.
    /// </summary>
    internal IxvoTran.Layout.SimpleOrientation Orientation;
    /// <summary>
    /// Built once in the constructor from the full node list. The detour and channel methods ask it
    /// for the X or Y group that holds a node and then test or sort only the nodes of that group.
    /// </summary>
    internal NodeAligner NodeIndex;
    /// <summary>
    /// Maps a key built from an origin-side and a destination-side direction name to a route name.
    /// InitializePairRules fills it in the constructor and TryRouteByDirection reads it, building
    /// keys with the same BuildKey call.
    /// </summary>
    internal IxvoTran.Layout.LayoutRules PairRules = new IxvoTran.Layout.LayoutRules();
    /// <summary>
    /// Only read in this class. It may supply the ordering rule, a direction stored under a link's
    /// LogicID value, and the boolean flag read by GetBendSlotY; each lookup that fails falls back
    /// to the default noted where it is used.
    /// </summary>
    internal IxvoTran.Layout.LayoutRules LayoutRules = new IxvoTran.Layout.LayoutRules();
    /// <summary>
    /// Stores the document's node and link collections, then copies every node into an ArrayList
    /// for NodeAligner.GroupByCoordinate. The foreach casts each item to LayoutNode, so any other
    /// item type in Nodes throws here. The pair rules are registered last, after the node index
    /// exists.
    /// </summary>
    internal LinkRouter3(IDiagramDocument document, string logicId, IxvoTran.Layout.SimpleOrientation orientation) {
        this.Graph = document;
        this.Nodes = document.Nodes;
        this.Links = document.Links;
        this.LogicId = logicId;
        this.Orientation = orientation;
        System.Collections.ArrayList nodes = new System.Collections.ArrayList();
        foreach (LayoutNode node in this.Nodes) {
            nodes.Add(node);
        }
        this.NodeIndex = new NodeAligner();
        this.NodeIndex.GroupByCoordinate(nodes);
        this.InitializePairRules();
    }
    /// <summary>
    /// Draws a four-point step between two vertically separated nodes: down from the upper node's
    /// bottom, across at one shared height, then down into the lower node's top. Without a double
    /// offset the across segment sits halfway through the gap. With upper Bottom 50 and lower Top
    /// 150 the distance is 50, so the across segment runs at y 100. Both vertical legs leave from
    /// GetSlotX positions, so links that share a node side fan out instead of overlapping.
    /// </summary>
    internal void RouteVerticalStep(IDiagramLink link, object offset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode upper;
        LayoutNode lower;
        // Order is Right only when Origin's aligned Y is strictly smaller. On a tie Destination is
        // treated as the upper node and the list is reversed, so the points still start at Origin.
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).Y < LayoutExtensions.GetAlignedPosition(link.Destination).Y) {
            order = IxvoTran.Layout.Order.Right;
            upper = link.Origin;
            lower = link.Destination;
        }
        else {
            lower = link.Origin;
            upper = link.Destination;
        }
        double distance;
        // The offset must be a boxed double to be used. A boxed int or any other type counts as
        // missing and falls back to half the gap.
        if (offset == null || offset is not double) {
            distance = (LayoutExtensions.GetLayoutBounds(lower).Top - LayoutExtensions.GetLayoutBounds(upper).Bottom) / 2.0;
        }
        else {
            distance = (double)offset;
        }
        // A slot of 0.0 comes back when GetSideLinks doesn't list the link for that node, which
        // puts that vertical leg at x 0.
        double upperX = this.GetSlotX(link, upper);
        double lowerX = this.GetSlotX(link, lower);
        System.Windows.Point start = new System.Windows.Point(upperX, LayoutExtensions.GetLayoutBounds(upper).Bottom);
        System.Windows.Point firstBend = new System.Windows.Point(upperX, LayoutExtensions.GetLayoutBounds(upper).Bottom + distance);
        System.Windows.Point secondBend = new System.Windows.Point(lowerX, LayoutExtensions.GetLayoutBounds(upper).Bottom + distance);
        System.Windows.Point end = new System.Windows.Point(lowerX, LayoutExtensions.GetLayoutBounds(lower).Top);
        points.Add(start);
        points.Add(firstBend);
        points.Add(secondBend);
        points.Add(end);
        // The points were built from upper to lower node. Reversing them when Origin is the lower
        // node keeps the written route in Origin-to-Destination order.
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Mirror of RouteVerticalStep on the X axis: it leaves the left node's right edge, makes a
    /// vertical run at left.Right + distance, and enters the right node's left edge. With left
    /// Right 100 and right Left 180 the default distance is 40, so the vertical run is at x 140.
    /// The two horizontal legs use GetSlotY heights on their own nodes.
    /// </summary>
    internal void RouteHorizontalStep(IDiagramLink link, object offset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode left;
        LayoutNode right;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        // On equal aligned X the Destination becomes the left node and the points are reversed at
        // the end.
        if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X) {
            order = IxvoTran.Layout.Order.Right;
            left = link.Origin;
            right = link.Destination;
        }
        else {
            right = link.Origin;
            left = link.Destination;
        }
        double distance;
        if (offset == null || offset is not double) {
            distance = (LayoutExtensions.GetLayoutBounds(right).Left - LayoutExtensions.GetLayoutBounds(left).Right) / 2.0;
        }
        else {
            distance = (double)offset;
        }
        double rightY = this.GetSlotY(link, right);
        double leftY = this.GetSlotY(link, left);
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(left).Right, leftY);
        System.Windows.Point firstBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(left).Right + distance, leftY);
        System.Windows.Point secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(left).Right + distance, rightY);
        System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(right).Left, rightY);
        points.Add(start);
        points.Add(firstBend);
        points.Add(secondBend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Writes a vertical step first, so the link keeps that route when no detour is needed. It then
    /// tries an L-shaped detour when the source's X group is crossed by the link. The detour may be
    /// rewritten once more when its first L crosses the target's X group or the source's Y group.
    /// Only the final point list is reversed to Origin-first order.
    /// </summary>
    internal void RouteVerticalDetour(IDiagramLink link, object offset, IxvoTran.Layout.OrderDirection direction) {
        NodeCluster cluster = new NodeCluster();
        NodeCluster otherCluster = new NodeCluster();
        this.RouteVerticalStep(link, offset);
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;
        // With Upward the node with the larger bounds Y is the source, and with Downward the node
        // with the smaller bounds Y. Any other direction keeps Origin as the source. Order becomes
        // Reverse only when the Destination is picked as the source.
        if (direction == IxvoTran.Layout.OrderDirection.Upward) {
            if (LayoutExtensions.GetLayoutBounds(link.Origin).Y > LayoutExtensions.GetLayoutBounds(link.Destination).Y) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                target = link.Origin;
                source = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        }
        else if (direction == IxvoTran.Layout.OrderDirection.Downward) {
            if (LayoutExtensions.GetLayoutBounds(link.Origin).Y < LayoutExtensions.GetLayoutBounds(link.Destination).Y) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                target = link.Origin;
                source = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        }
        else {
            source = link.Origin;
            target = link.Destination;
        }
        // TryFindXGroup replaces cluster through its out parameter. CrossesNodes ignores the
        // link's own two ends, so the detour starts only when some third node of the source's X
        // group touches the link's current polyline.
        if (this.NodeIndex.TryFindXGroup(source, out cluster) && this.CrossesNodes(link, cluster.NodeArray)) {
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            double edge;
            // When the source lies right of the target in bounds X, the L starts at the source's
            // bounds X on its aligned Y and runs horizontally to the target's aligned X. It then
            // turns vertically to the target's bottom if that bottom is less than the source's
            // bounds Y, or otherwise to the target's top.
            if (LayoutExtensions.GetLayoutBounds(source).X > LayoutExtensions.GetLayoutBounds(target).X) {
                points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).X, LayoutExtensions.GetAlignedPosition(source).Y));
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, LayoutExtensions.GetAlignedPosition(source).Y));
                if (LayoutExtensions.GetLayoutBounds(target).Bottom < LayoutExtensions.GetLayoutBounds(source).Y) {
                    edge = LayoutExtensions.GetLayoutBounds(target).Bottom;
                }
                else {
                    edge = LayoutExtensions.GetLayoutBounds(target).Top;
                }
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, edge));
                // The first L is applied at once, ahead of the second crossing test. If that test
                // fails, these same points are reversed if needed and applied again after the
                // branch.
                this.ApplyRoute(link, points);
                // Both alternatives need the target to have an X group. The replacement leaves the
                // source vertically from its bottom, or its top, at the source's aligned X. It
                // turns at the target's aligned Y and enters the target's right edge.
                if (this.NodeIndex.TryFindXGroup(target, out cluster) && (this.CrossesNodes(link, cluster.NodeArray) || this.NodeIndex.TryFindYGroup(source, out otherCluster) && this.CrossesNodes(link, otherCluster.NodeArray))) {
                    // The source bottom is used when it lies above the target's bounds Y, with a
                    // smaller value; otherwise the source top is used.
                    if (LayoutExtensions.GetLayoutBounds(source).Bottom < LayoutExtensions.GetLayoutBounds(target).Y) {
                        edge = LayoutExtensions.GetLayoutBounds(source).Bottom;
                    }
                    else {
                        edge = LayoutExtensions.GetLayoutBounds(source).Top;
                    }
                    points = new System.Collections.ArrayList();
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, edge));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetAlignedPosition(target).Y));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(target).Right, LayoutExtensions.GetAlignedPosition(target).Y));
                }
            }
            else {
                // This branch covers a source at or left of the target. The shape is mirrored: it
                // leaves from the source's right edge, and the replacement L enters the target's
                // left edge.
                points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, LayoutExtensions.GetAlignedPosition(source).Y));
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, LayoutExtensions.GetAlignedPosition(source).Y));
                if (LayoutExtensions.GetLayoutBounds(target).Bottom < LayoutExtensions.GetLayoutBounds(source).Y) {
                    edge = LayoutExtensions.GetLayoutBounds(target).Bottom;
                }
                else {
                    edge = LayoutExtensions.GetLayoutBounds(target).Top;
                }
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, edge));
                this.ApplyRoute(link, points);
                if (this.NodeIndex.TryFindXGroup(target, out cluster)) {
                    if (this.CrossesNodes(link, cluster.NodeArray) || (this.NodeIndex.TryFindYGroup(source, out otherCluster) && this.CrossesNodes(link, otherCluster.NodeArray))) {
                        if (LayoutExtensions.GetLayoutBounds(source).Bottom < LayoutExtensions.GetLayoutBounds(target).Y) {
                            edge = LayoutExtensions.GetLayoutBounds(source).Bottom;
                        }
                        else {
                            edge = LayoutExtensions.GetLayoutBounds(source).Top;
                        }
                        points = new System.Collections.ArrayList();
                        points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, edge));
                        points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetAlignedPosition(target).Y));
                        points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(target).Left, LayoutExtensions.GetAlignedPosition(target).Y));
                    }
                }
            }
            // This runs for whichever list was built last: the first L if the replacement wasn't
            // needed, or the replacement.
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
    }
    /// <summary>
    /// Counterpart of RouteVerticalDetour with the axes swapped. RouteHorizontalStep runs first,
    /// and a detour is tried only when the source's Y group is crossed. The first L leaves the
    /// source's top or bottom at its aligned X, turns at the target's aligned Y, and enters the
    /// target's right or left edge. The second test checks the target's Y group or the source's X
    /// group.
    /// </summary>
    internal void RouteHorizontalDetour(IDiagramLink link, object offset, IxvoTran.Layout.OrderDirection direction) {
        NodeCluster cluster = new NodeCluster();
        NodeCluster otherCluster = new NodeCluster();
        this.RouteHorizontalStep(link, offset);
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;
        // For the zero value of OrderDirection the source is the node with the smaller bounds X.
        // For Rightward it is the node with the larger bounds X, and for any other value Origin
        // stays the source.
        if (direction == 0) {
            if (LayoutExtensions.GetLayoutBounds(link.Origin).X < LayoutExtensions.GetLayoutBounds(link.Destination).X) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                target = link.Origin;
                source = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        }
        else if (direction == IxvoTran.Layout.OrderDirection.Rightward) {
            if (LayoutExtensions.GetLayoutBounds(link.Origin).X > LayoutExtensions.GetLayoutBounds(link.Destination).X) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                target = link.Origin;
                source = link.Destination;
                order = IxvoTran.Layout.Order.Reverse;
            }
        }
        else {
            source = link.Origin;
            target = link.Destination;
        }
        if (this.NodeIndex.TryFindYGroup(source, out cluster) && this.CrossesNodes(link, cluster.NodeArray)) {
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            double edge;
            // A source below the target in bounds Y leaves from its top; otherwise the else branch
            // leaves from its bottom.
            if (LayoutExtensions.GetLayoutBounds(source).Y > LayoutExtensions.GetLayoutBounds(target).Y) {
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetLayoutBounds(source).Top));
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetAlignedPosition(target).Y));
                if (LayoutExtensions.GetLayoutBounds(target).Right < LayoutExtensions.GetLayoutBounds(source).X) {
                    edge = LayoutExtensions.GetLayoutBounds(target).Right;
                }
                else {
                    edge = LayoutExtensions.GetLayoutBounds(target).Left;
                }
                points.Add(new System.Windows.Point(edge, LayoutExtensions.GetAlignedPosition(target).Y));
                this.ApplyRoute(link, points);
                // The replacement starts at the source's right or left edge on its aligned Y and
                // passes through the source's aligned position. It ends at the target's bottom at
                // the target's aligned X; the else branch ends at the target's top.
                if (this.NodeIndex.TryFindYGroup(target, out cluster) && (this.CrossesNodes(link, cluster.NodeArray) || this.NodeIndex.TryFindXGroup(source, out otherCluster) && this.CrossesNodes(link, otherCluster.NodeArray))) {
                    if (LayoutExtensions.GetLayoutBounds(source).Right < LayoutExtensions.GetLayoutBounds(target).X) {
                        edge = LayoutExtensions.GetLayoutBounds(source).Right;
                    }
                    else {
                        edge = LayoutExtensions.GetLayoutBounds(source).Left;
                    }
                    points = new System.Collections.ArrayList();
                    points.Add(new System.Windows.Point(edge, LayoutExtensions.GetAlignedPosition(source).Y));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetAlignedPosition(source).Y));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, LayoutExtensions.GetLayoutBounds(target).Bottom));
                }
            }
            else {
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetLayoutBounds(source).Bottom));
                points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetAlignedPosition(target).Y));
                if (LayoutExtensions.GetLayoutBounds(target).Right < LayoutExtensions.GetLayoutBounds(source).X) {
                    edge = LayoutExtensions.GetLayoutBounds(target).Right;
                }
                else {
                    edge = LayoutExtensions.GetLayoutBounds(target).Left;
                }
                points.Add(new System.Windows.Point(edge, LayoutExtensions.GetAlignedPosition(target).Y));
                this.ApplyRoute(link, points);
                if (this.NodeIndex.TryFindYGroup(target, out cluster)) {
                    if (this.CrossesNodes(link, cluster.NodeArray) || (this.NodeIndex.TryFindXGroup(source, out otherCluster) && this.CrossesNodes(link, otherCluster.NodeArray))) {
                        if (LayoutExtensions.GetLayoutBounds(source).Right < LayoutExtensions.GetLayoutBounds(target).X) {
                            edge = LayoutExtensions.GetLayoutBounds(source).Right;
                        }
                        else {
                            edge = LayoutExtensions.GetLayoutBounds(source).Left;
                        }
                        points = new System.Collections.ArrayList();
                        points.Add(new System.Windows.Point(edge, LayoutExtensions.GetAlignedPosition(source).Y));
                        points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(source).X, LayoutExtensions.GetAlignedPosition(source).Y));
                        points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, LayoutExtensions.GetLayoutBounds(target).Top));
                    }
                }
            }
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
    }
    /// <summary>
    /// Three-point elbow from the left node's right edge to a vertical leg. The leg meets the other
    /// node's top when Orientation is TopToBottom, or its bottom for any other value. Without a
    /// double offset the distance is the target's aligned X minus the source's Right, so the leg
    /// lands on the target's aligned X. Source Right 100 and target X 250 give distance 150 and a
    /// leg at x 250.
    /// </summary>
    internal void RouteRightSide(IDiagramLink link, object offset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X) {
            order = IxvoTran.Layout.Order.Right;
            source = link.Origin;
            target = link.Destination;
        }
        else {
            target = link.Origin;
            source = link.Destination;
        }
        double distance;
        if (offset == null || offset is not double) {
            distance = LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Right;
        }
        else {
            distance = (double)offset;
        }
        // Start and bend use the source's aligned Y, not a slot, so links sharing this side start
        // at the same height.
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point bend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + distance, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point end;
        if (this.Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
            end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + distance, LayoutExtensions.GetLayoutBounds(target).Top);
        }
        else {
            end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + distance, LayoutExtensions.GetLayoutBounds(target).Bottom);
        }
        points.Add(start);
        points.Add(bend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Mirror on the left side: the node with the larger aligned X is the source and leaves from
    /// its left edge. The default distance is negative. Target X 50 minus source Left 200 gives
    /// -150, which puts the vertical leg at x 50. The route always ends on the target's top,
    /// whatever the Orientation.
    /// </summary>
    internal void RouteLeftSide(IDiagramLink link, object offset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).X > LayoutExtensions.GetAlignedPosition(link.Destination).X) {
            order = IxvoTran.Layout.Order.Right;
            source = link.Origin;
            target = link.Destination;
        }
        else {
            target = link.Origin;
            source = link.Destination;
        }
        double distance;
        if (offset == null || offset is not double) {
            distance = LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Left;
        }
        else {
            distance = (double)offset;
        }
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point bend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + distance, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + distance, LayoutExtensions.GetLayoutBounds(target).Top);
        points.Add(start);
        points.Add(bend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// The offset only matters in the elbow branch; the jog branch ignores it.
    /// </summary>
    internal void RouteVerticalBend(IDiagramLink link, object offset) {
        // Falls back to a straight horizontal jog when the centres' vertical offset is less than
        // half the difference of the two heights. Heights 200 and 80 give a threshold of 60, so
        // centres 40 apart are joined by a jog.
        if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).Y - LayoutExtensions.GetAlignedPosition(link.Destination).Y) < System.Math.Abs(LayoutExtensions.GetLayoutBounds(link.Origin).Height - LayoutExtensions.GetLayoutBounds(link.Destination).Height) / 2.0) {
            this.RouteHorizontalJog(link);
        }
        else {
            // Elbow branch: the node with the smaller aligned X is the source and leaves its right
            // edge at its GetSlotY height. By default the horizontal run ends at the target's
            // aligned X. The vertical leg ends at the target's bottom when the target's aligned Y
            // is above the source's aligned Y, and at its top otherwise.
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            LayoutNode source;
            LayoutNode target;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
            if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X) {
                order = IxvoTran.Layout.Order.Right;
                source = link.Origin;
                target = link.Destination;
            }
            else {
                target = link.Origin;
                source = link.Destination;
            }
            double distance;
            if (offset == null || offset is not double) {
                distance = LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Right;
            }
            else {
                distance = (double)offset;
            }
            double targetY = LayoutExtensions.GetAlignedPosition(target).Y;
            double endY;
            // Target Y 80 against source Y 200 picks the target's bottom edge, so the leg stops at
            // the near side of the target.
            if (targetY < LayoutExtensions.GetAlignedPosition(source).Y) {
                endY = LayoutExtensions.GetLayoutBounds(target).Bottom;
            }
            else {
                endY = LayoutExtensions.GetLayoutBounds(target).Top;
            }
            double sourceY = this.GetSlotY(link, source);
            System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, sourceY);
            System.Windows.Point bend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + distance, sourceY);
            System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + distance, endY);
            points.Add(start);
            points.Add(bend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
    }
    /// <summary>
    /// Same test as RouteVerticalBend on the X axis. Widths 120 and 40 give a threshold of 40, so
    /// aligned X values 30 apart go to RouteVerticalJog. Otherwise an elbow is drawn whose source
    /// depends on Orientation. With the zero value the right-hand node leaves from its left edge;
    /// with any other value the left-hand node leaves from its right edge.
    /// </summary>
    internal void RouteHorizontalBend(IDiagramLink link, object offset) {
        if (System.Math.Abs(LayoutExtensions.GetAlignedPosition(link.Origin).X - LayoutExtensions.GetAlignedPosition(link.Destination).X) < System.Math.Abs(LayoutExtensions.GetLayoutBounds(link.Origin).Width - LayoutExtensions.GetLayoutBounds(link.Destination).Width) / 2.0) {
            this.RouteVerticalJog(link);
        }
        else {
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            LayoutNode source;
            LayoutNode target;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
            if (this.Orientation == 0) {
                if (LayoutExtensions.GetAlignedPosition(link.Origin).X > LayoutExtensions.GetAlignedPosition(link.Destination).X) {
                    order = IxvoTran.Layout.Order.Right;
                    source = link.Origin;
                    target = link.Destination;
                }
                else {
                    target = link.Origin;
                    source = link.Destination;
                }
            }
            else if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X) {
                order = IxvoTran.Layout.Order.Right;
                source = link.Origin;
                target = link.Destination;
            }
            else {
                target = link.Origin;
                source = link.Destination;
            }
            double distance;
            if (offset == null || offset is not double) {
                // In both orientations the default distance makes the horizontal run end at the
                // target's aligned X.
                if (this.Orientation == 0) {
                    distance = LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Left;
                }
                else {
                    distance = LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Right;
                }
            }
            else {
                distance = (double)offset;
            }
            double targetY = LayoutExtensions.GetAlignedPosition(target).Y;
            double endY;
            if (targetY < LayoutExtensions.GetAlignedPosition(source).Y) {
                endY = LayoutExtensions.GetLayoutBounds(target).Bottom;
            }
            else {
                endY = LayoutExtensions.GetLayoutBounds(target).Top;
            }
            // GetBendSlotY with direction -1 returns 0.0 unless the LayoutRules flag it reads is
            // true. With the flag set, slots are counted up from the source's bottom for the zero
            // or TopToBottom orientation, and down from its top otherwise.
            double sourceY = this.GetBendSlotY(link, source, -1);
            System.Windows.Point start;
            System.Windows.Point bend;
            System.Windows.Point end;
            if (this.Orientation == 0) {
                start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left, sourceY);
                bend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + distance, sourceY);
                end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + distance, endY);
            }
            else {
                start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, sourceY);
                bend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + distance, sourceY);
                end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + distance, endY);
            }
            points.Add(start);
            points.Add(bend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
    }
    /// <summary>
    /// Five-point loop: out of the source's side, a vertical run partway across, across at a height
    /// between the nodes, and into the target's bottom at its slot X. Source selection matches
    /// RouteHorizontalBend. The default vertical distance halves source Top minus target Bottom, so
    /// source top 300 and target bottom 200 give 50 and a crossing at y 250.
    /// </summary>
    internal void RouteStackedVerticalLoop(IDiagramLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (this.Orientation == 0) {
            if (LayoutExtensions.GetAlignedPosition(link.Origin).X > LayoutExtensions.GetAlignedPosition(link.Destination).X) {
                order = IxvoTran.Layout.Order.Right;
                source = link.Origin;
                target = link.Destination;
            }
            else {
                target = link.Origin;
                source = link.Destination;
            }
        }
        else if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X) {
            order = IxvoTran.Layout.Order.Right;
            source = link.Origin;
            target = link.Destination;
        }
        else {
            target = link.Origin;
            source = link.Destination;
        }
        double verticalDistance;
        if (verticalOffset == null || verticalOffset is not double) {
            verticalDistance = (LayoutExtensions.GetLayoutBounds(source).Top - LayoutExtensions.GetLayoutBounds(target).Bottom) / 2.0;
        }
        else {
            verticalDistance = (double)verticalOffset;
        }
        double horizontalDistance;
        if (horizontalOffset == null || horizontalOffset is not double) {
            // The default horizontal distance halves the target's aligned X minus the source's
            // Left in both orientations, including when the route leaves from the source's Right.
            horizontalDistance = (LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Left) / 2.0;
        }
        else {
            horizontalDistance = (double)horizontalOffset;
        }
        // The target's entry uses a slot X while the source's exit uses a slot Y, so both ends fan
        // out among links sharing those sides.
        double targetX = this.GetSlotX(link, target);
        double sourceY = this.GetSlotY(link, source);
        System.Windows.Point start;
        System.Windows.Point firstBend;
        System.Windows.Point secondBend;
        if (this.Orientation == 0) {
            start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left, sourceY);
            firstBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + horizontalDistance, sourceY);
            secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + horizontalDistance, LayoutExtensions.GetLayoutBounds(target).Bottom + verticalDistance);
        }
        else {
            start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, sourceY);
            firstBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + horizontalDistance, sourceY);
            secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + horizontalDistance, LayoutExtensions.GetLayoutBounds(target).Bottom + verticalDistance);
        }
        System.Windows.Point thirdBend = new System.Windows.Point(targetX, LayoutExtensions.GetLayoutBounds(target).Bottom + verticalDistance);
        System.Windows.Point end = new System.Windows.Point(targetX, LayoutExtensions.GetLayoutBounds(target).Bottom);
        points.Add(start);
        points.Add(firstBend);
        points.Add(secondBend);
        points.Add(thirdBend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Same five-point shape as RouteStackedVerticalLoop, but it uses aligned positions instead of
    /// slots and ignores Orientation. The right-hand node always leaves from its left edge at its
    /// aligned Y. The last leg runs at the target's aligned X from the crossing height, which by
    /// default lies below the target's bottom, to the target's top.
    /// </summary>
    internal void RouteStackedVerticalDrop(IDiagramLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).X > LayoutExtensions.GetAlignedPosition(link.Destination).X) {
            order = IxvoTran.Layout.Order.Right;
            source = link.Origin;
            target = link.Destination;
        }
        else {
            target = link.Origin;
            source = link.Destination;
        }
        double verticalDistance;
        if (verticalOffset == null || verticalOffset is not double) {
            verticalDistance = (LayoutExtensions.GetLayoutBounds(source).Top - LayoutExtensions.GetLayoutBounds(target).Bottom) / 2.0;
        }
        else {
            verticalDistance = (double)verticalOffset;
        }
        double horizontalDistance;
        if (horizontalOffset == null || horizontalOffset is not double) {
            horizontalDistance = (LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Left) / 2.0;
        }
        else {
            horizontalDistance = (double)horizontalOffset;
        }
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point firstBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + horizontalDistance, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + horizontalDistance, LayoutExtensions.GetLayoutBounds(target).Bottom + verticalDistance);
        System.Windows.Point thirdBend = new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, LayoutExtensions.GetLayoutBounds(target).Bottom + verticalDistance);
        System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetAlignedPosition(target).X, LayoutExtensions.GetLayoutBounds(target).Top);
        points.Add(start);
        points.Add(firstBend);
        points.Add(secondBend);
        points.Add(thirdBend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// The node with the larger aligned Y is the source. The route leaves its left edge, goes out
    /// by horizontalDistance, and turns to a height verticalDistance from the source's top. It
    /// comes back to the source's left edge and runs along that x to the target's bottom. Target
    /// bottom 200 and source top 300 give a default of -50, so the return leg is at y 250.
    /// </summary>
    internal void RouteStackedHorizontalLoopLeft(IDiagramLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).Y > LayoutExtensions.GetAlignedPosition(link.Destination).Y) {
            order = IxvoTran.Layout.Order.Right;
            source = link.Origin;
            target = link.Destination;
        }
        else {
            target = link.Origin;
            source = link.Destination;
        }
        double verticalDistance;
        if (verticalOffset == null || verticalOffset is not double) {
            verticalDistance = (LayoutExtensions.GetLayoutBounds(target).Bottom - LayoutExtensions.GetLayoutBounds(source).Top) / 2.0;
        }
        else {
            verticalDistance = (double)verticalOffset;
        }
        double horizontalDistance;
        if (horizontalOffset == null || horizontalOffset is not double) {
            horizontalDistance = (LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Left) / 2.0;
        }
        else {
            horizontalDistance = (double)horizontalOffset;
        }
        // The last two points share the source's Left as X, so the final leg is vertical along the
        // source's left edge, not at the target's X.
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point firstBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + horizontalDistance, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left + horizontalDistance, LayoutExtensions.GetLayoutBounds(source).Top + verticalDistance);
        System.Windows.Point thirdBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left, LayoutExtensions.GetLayoutBounds(source).Top + verticalDistance);
        System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Left, LayoutExtensions.GetLayoutBounds(target).Bottom);
        points.Add(start);
        points.Add(firstBend);
        points.Add(secondBend);
        points.Add(thirdBend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// The left-hand node is the source and leaves its right edge at its GetSlotY height. With
    /// TopToBottom the loop crosses at target Top + verticalDistance and enters the target's top.
    /// For other orientations the loop uses the target's bottom instead. With target top 120,
    /// bottom 200 and source top 300, the default is -50, so TopToBottom crosses at y 70 and drops
    /// to 120.
    /// </summary>
    internal void RouteStackedVerticalLoopRight(IDiagramLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X) {
            order = IxvoTran.Layout.Order.Right;
            source = link.Origin;
            target = link.Destination;
        }
        else {
            target = link.Origin;
            source = link.Destination;
        }
        double verticalDistance;
        if (verticalOffset == null || verticalOffset is not double) {
            verticalDistance = (LayoutExtensions.GetLayoutBounds(target).Bottom - LayoutExtensions.GetLayoutBounds(source).Top) / 2.0;
        }
        else {
            verticalDistance = (double)verticalOffset;
        }
        double horizontalDistance;
        if (horizontalOffset == null || horizontalOffset is not double) {
            horizontalDistance = (LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Right) / 2.0;
        }
        else {
            horizontalDistance = (double)horizontalOffset;
        }
        double targetX = this.GetSlotX(link, target);
        double sourceY = this.GetSlotY(link, source);
        System.Windows.Point secondBend;
        System.Windows.Point thirdBend;
        System.Windows.Point end;
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, sourceY);
        System.Windows.Point firstBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + horizontalDistance, sourceY);
        if (this.Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
            secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + horizontalDistance, LayoutExtensions.GetLayoutBounds(target).Top + verticalDistance);
            thirdBend = new System.Windows.Point(targetX, LayoutExtensions.GetLayoutBounds(target).Top + verticalDistance);
            end = new System.Windows.Point(targetX, LayoutExtensions.GetLayoutBounds(target).Top);
        }
        else {
            secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + horizontalDistance, LayoutExtensions.GetLayoutBounds(target).Bottom + verticalDistance);
            thirdBend = new System.Windows.Point(targetX, LayoutExtensions.GetLayoutBounds(target).Bottom + verticalDistance);
            end = new System.Windows.Point(targetX, LayoutExtensions.GetLayoutBounds(target).Bottom);
        }
        points.Add(start);
        points.Add(firstBend);
        points.Add(secondBend);
        points.Add(thirdBend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Right-hand mirror of RouteStackedHorizontalLoopLeft. The source choice is the same, and the
    /// default horizontal distance is measured from the source's Right. The final leg runs along
    /// the source's right edge and ends at the target's top, not its bottom.
    /// </summary>
    internal void RouteStackedHorizontalLoopRight(IDiagramLink link, object horizontalOffset, object verticalOffset) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode source;
        LayoutNode target;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).Y > LayoutExtensions.GetAlignedPosition(link.Destination).Y) {
            order = IxvoTran.Layout.Order.Right;
            source = link.Origin;
            target = link.Destination;
        }
        else {
            target = link.Origin;
            source = link.Destination;
        }
        double verticalDistance;
        if (verticalOffset == null || verticalOffset is not double) {
            verticalDistance = (LayoutExtensions.GetLayoutBounds(target).Bottom - LayoutExtensions.GetLayoutBounds(source).Top) / 2.0;
        }
        else {
            verticalDistance = (double)verticalOffset;
        }
        double horizontalDistance;
        if (horizontalOffset == null || horizontalOffset is not double) {
            horizontalDistance = (LayoutExtensions.GetAlignedPosition(target).X - LayoutExtensions.GetLayoutBounds(source).Right) / 2.0;
        }
        else {
            horizontalDistance = (double)horizontalOffset;
        }
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point firstBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + horizontalDistance, LayoutExtensions.GetAlignedPosition(source).Y);
        System.Windows.Point secondBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right + horizontalDistance, LayoutExtensions.GetLayoutBounds(source).Top + verticalDistance);
        System.Windows.Point thirdBend = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, LayoutExtensions.GetLayoutBounds(source).Top + verticalDistance);
        System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(source).Right, LayoutExtensions.GetLayoutBounds(target).Top);
        points.Add(start);
        points.Add(firstBend);
        points.Add(secondBend);
        points.Add(thirdBend);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Straight horizontal link from the left node's right edge to the right node's left edge. The
    /// midpoint is inserted twice after any reversal, giving four points. Left Right 120 and right
    /// Left 200 give a middle of x 160. Because the list no longer has two points, ApplyRoute adds
    /// no further midpoint.
    /// </summary>
    internal void RouteHorizontalJog(IDiagramLink link) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode left;
        LayoutNode right;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).X < LayoutExtensions.GetAlignedPosition(link.Destination).X) {
            order = IxvoTran.Layout.Order.Right;
            left = link.Origin;
            right = link.Destination;
        }
        else {
            right = link.Origin;
            left = link.Destination;
        }
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(left).Right, LayoutExtensions.GetAlignedPosition(left).Y);
        // Both ends take the left node's aligned Y, so the segment stays horizontal even when the
        // right node's aligned Y differs.
        System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetLayoutBounds(right).Left, LayoutExtensions.GetAlignedPosition(left).Y);
        points.Add(start);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        System.Windows.Point first = (System.Windows.Point)points[0];
        System.Windows.Point second = (System.Windows.Point)points[1];
        System.Windows.Point middle = new System.Windows.Point(first.X + (second.X - first.X) / 2.0, first.Y);
        points.Insert(1, middle);
        points.Insert(2, middle);
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Vertical counterpart of RouteHorizontalJog. Both ends take the upper node's aligned X, from
    /// its bottom to the lower node's top. The middle point is inserted twice, giving a four-point
    /// route. Upper Bottom 100 and lower Top 160 give a middle at y 130.
    /// </summary>
    internal void RouteVerticalJog(IDiagramLink link) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        LayoutNode upper;
        LayoutNode lower;
        IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Reverse;
        if (LayoutExtensions.GetAlignedPosition(link.Origin).Y < LayoutExtensions.GetAlignedPosition(link.Destination).Y) {
            order = IxvoTran.Layout.Order.Right;
            upper = link.Origin;
            lower = link.Destination;
        }
        else {
            lower = link.Origin;
            upper = link.Destination;
        }
        System.Windows.Point start = new System.Windows.Point(LayoutExtensions.GetAlignedPosition(upper).X, LayoutExtensions.GetLayoutBounds(upper).Bottom);
        System.Windows.Point end = new System.Windows.Point(LayoutExtensions.GetAlignedPosition(upper).X, LayoutExtensions.GetLayoutBounds(lower).Top);
        points.Add(start);
        points.Add(end);
        if (order == IxvoTran.Layout.Order.Reverse) {
            points.Reverse();
        }
        System.Windows.Point first = (System.Windows.Point)points[0];
        System.Windows.Point second = (System.Windows.Point)points[1];
        System.Windows.Point middle = new System.Windows.Point(first.X, first.Y + (second.Y - first.Y) / 2.0);
        points.Insert(1, middle);
        points.Insert(2, middle);
        this.ApplyRoute(link, points);
    }
    /// <summary>
    /// Routes a link between nodes of one Y group through a channel outside both nodes: margin
    /// below the lower bottom, or margin above the higher top. It falls back to RouteHorizontalJog
    /// when the origin has no Y group, or when the two ends sit next to each other in the group
    /// sorted by NodeAxisComparer2.
    /// </summary>
    internal void RouteVerticalChannel(IDiagramLink link, double margin) {
        NodeCluster cluster = new NodeCluster();
        if (!this.NodeIndex.TryFindYGroup(link.Origin, out cluster)) {
            this.RouteHorizontalJog(link);
        }
        else {
            // ArrayList.Sort reorders NodeArray in place; AreSeparated then compares the two ends'
            // positions in that order.
            cluster.NodeArray.Sort(new NodeAxisComparer2());
            if (!this.AreSeparated(link.Origin, link.Destination, cluster.NodeArray)) {
                this.RouteHorizontalJog(link);
            }
            else {
                object value;
                // When LayoutRules has no ordering rule, orderingRule stays empty, and the tests
                // below take the branches for a rule other than ConnectorRules.
                string orderingRule = "";
                if (this.LayoutRules.GetLayoutRule(IxvoTran.Layout.FlowLayoutTraits.OrderingRule, out value)) {
                    orderingRule = value.ToString();
                }
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                // Below-channel case. Either the ordering rule is ConnectorRules and the direction
                // stored under the link's LogicID value is Downward or the zero value, or the
                // origin's aligned X exceeds the destination's and no per-link direction applies.
                // The cast needs the stored value to unbox as OrderDirection. Bottoms 180 and 220
                // with margin 10 give a channel at y 230.
                if ((orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value) && ((IxvoTran.Layout.OrderDirection)value == IxvoTran.Layout.OrderDirection.Downward || (IxvoTran.Layout.OrderDirection)value == 0)) || LayoutExtensions.GetAlignedPosition(link.Origin).X > LayoutExtensions.GetAlignedPosition(link.Destination).X && (orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && !this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value))) {
                    double bottom = System.Math.Max(LayoutExtensions.GetLayoutBounds(link.Origin).Bottom, LayoutExtensions.GetLayoutBounds(link.Destination).Bottom);
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Origin).X, LayoutExtensions.GetLayoutBounds(link.Origin).Bottom));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Origin).X, bottom + margin));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Destination).X, bottom + margin));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Destination).X, LayoutExtensions.GetLayoutBounds(link.Destination).Bottom));
                }
                else if ((orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value) && ((IxvoTran.Layout.OrderDirection)value == IxvoTran.Layout.OrderDirection.Upward || (IxvoTran.Layout.OrderDirection)value == IxvoTran.Layout.OrderDirection.Rightward)) || orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && !this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value)) {
                    double top = System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Top, LayoutExtensions.GetLayoutBounds(link.Destination).Top);
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Origin).X, LayoutExtensions.GetLayoutBounds(link.Origin).Top));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Origin).X, top - margin));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Destination).X, top - margin));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetAlignedPosition(link.Destination).X, LayoutExtensions.GetLayoutBounds(link.Destination).Top));
                }
                this.ApplyRoute(link, points);
            }
        }
    }
    /// <summary>
    /// Horizontal counterpart of RouteVerticalChannel. It uses the origin's X group sorted by
    /// MixedBoundsComparer and falls back to RouteVerticalJog. The left channel at min(Left) −
    /// margin is used for a zero or Downward per-link direction, or when the origin's aligned Y is
    /// smaller without a per-link direction. The right channel at max(Right) + margin is used
    /// otherwise.
    /// </summary>
    internal void RouteHorizontalChannel(IDiagramLink link, double margin) {
        NodeCluster cluster = new NodeCluster();
        if (!this.NodeIndex.TryFindXGroup(link.Origin, out cluster)) {
            this.RouteVerticalJog(link);
        }
        else {
            cluster.NodeArray.Sort(new MixedBoundsComparer());
            if (!this.AreSeparated(link.Origin, link.Destination, cluster.NodeArray)) {
                this.RouteVerticalJog(link);
            }
            else {
                object value;
                string orderingRule = "";
                if (this.LayoutRules.GetLayoutRule(IxvoTran.Layout.FlowLayoutTraits.OrderingRule, out value)) {
                    orderingRule = value.ToString();
                }
                System.Collections.ArrayList points = new System.Collections.ArrayList();
                // Lefts 100 and 140 with margin 20 give a channel at x 80. Both ends attach at
                // their nodes' aligned Y on the left edge.
                if ((orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value) && ((IxvoTran.Layout.OrderDirection)value == 0 || (IxvoTran.Layout.OrderDirection)value == IxvoTran.Layout.OrderDirection.Downward)) || LayoutExtensions.GetAlignedPosition(link.Origin).Y < LayoutExtensions.GetAlignedPosition(link.Destination).Y && (orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && !this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value))) {
                    double left = System.Math.Min(LayoutExtensions.GetLayoutBounds(link.Origin).Left, LayoutExtensions.GetLayoutBounds(link.Destination).Left);
                    points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(link.Origin).Left, LayoutExtensions.GetAlignedPosition(link.Origin).Y));
                    points.Add(new System.Windows.Point(left - margin, LayoutExtensions.GetAlignedPosition(link.Origin).Y));
                    points.Add(new System.Windows.Point(left - margin, LayoutExtensions.GetAlignedPosition(link.Destination).Y));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(link.Destination).Left, LayoutExtensions.GetAlignedPosition(link.Destination).Y));
                }
                else if ((orderingRule == IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() && link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value) && ((IxvoTran.Layout.OrderDirection)value == IxvoTran.Layout.OrderDirection.Rightward || (IxvoTran.Layout.OrderDirection)value == IxvoTran.Layout.OrderDirection.Upward)) || orderingRule != IxvoTran.Layout.PreferredRules.ConnectorRules.ToString() || link.Traits.Contains(IxvoTran.Layout.FlowLayoutTraits.LogicID) && !this.LayoutRules.GetLayoutRule(link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID].ToString(), out value)) {
                    double right = System.Math.Max(LayoutExtensions.GetLayoutBounds(link.Origin).Right, LayoutExtensions.GetLayoutBounds(link.Destination).Right);
                    points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(link.Origin).Right, LayoutExtensions.GetAlignedPosition(link.Origin).Y));
                    points.Add(new System.Windows.Point(right + margin, LayoutExtensions.GetAlignedPosition(link.Origin).Y));
                    points.Add(new System.Windows.Point(right + margin, LayoutExtensions.GetAlignedPosition(link.Destination).Y));
                    points.Add(new System.Windows.Point(LayoutExtensions.GetLayoutBounds(link.Destination).Right, LayoutExtensions.GetAlignedPosition(link.Destination).Y));
                }
                this.ApplyRoute(link, points);
            }
        }
    }
    /// <summary>
    /// Three-point elbow for a Pair key. If FirstObject's text is Leftward, Origin is the source;
    /// otherwise Destination is the source and the points are reversed at the end. The route leaves
    /// the source's left edge at its slot Y, runs to the target's slot X, then goes vertically to
    /// the target's top or bottom. An argument that isn't a Pair falls back to RouteHorizontalBend
    /// with no offset.
    /// </summary>
    internal void RouteLeftPairBend(IDiagramLink link, object pair) {
        if (pair != null && pair is IxvoTran.Layout.Pair) {
            double startX;
            double startY;
            double endX;
            double endY;
            LayoutNode source;
            LayoutNode target;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;
            if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Leftward.ToString()) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                order = IxvoTran.Layout.Order.Reverse;
                source = link.Destination;
                target = link.Origin;
            }
            startY = this.GetSlotY(link, source);
            startX = LayoutExtensions.GetLayoutBounds(source).Left;
            endX = this.GetSlotX(link, target);
            // The top edge is chosen when SecondObject reads Upward, or in the reversed case when
            // FirstObject reads Upward; every other combination ends on the bottom.
            if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString() || (order == IxvoTran.Layout.Order.Reverse && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString())) {
                endY = LayoutExtensions.GetLayoutBounds(target).Top;
            }
            else {
                endY = LayoutExtensions.GetLayoutBounds(target).Bottom;
            }
            System.Windows.Point start;
            System.Windows.Point bend;
            System.Windows.Point end;
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            start = new System.Windows.Point(startX, startY);
            bend = new System.Windows.Point(endX, startY);
            end = new System.Windows.Point(endX, endY);
            points.Add(start);
            points.Add(bend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
        else {
            this.RouteHorizontalBend(link, null);
        }
    }
    /// <summary>
    /// Same as RouteLeftPairBend with Rightward as the tested first side and the source's right
    /// edge as the start. A non-Pair argument falls back to RouteVerticalBend with no offset.
    /// </summary>
    internal void RouteRightPairBend(IDiagramLink link, object pair) {
        if (pair != null && pair is IxvoTran.Layout.Pair) {
            double startX;
            double startY;
            double endX;
            double endY;
            LayoutNode source;
            LayoutNode target;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;
            if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Rightward.ToString()) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                order = IxvoTran.Layout.Order.Reverse;
                source = link.Destination;
                target = link.Origin;
            }
            startY = this.GetSlotY(link, source);
            startX = LayoutExtensions.GetLayoutBounds(source).Right;
            endX = this.GetSlotX(link, target);
            if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString() || (order == IxvoTran.Layout.Order.Reverse && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString())) {
                endY = LayoutExtensions.GetLayoutBounds(target).Top;
            }
            else {
                endY = LayoutExtensions.GetLayoutBounds(target).Bottom;
            }
            System.Windows.Point start;
            System.Windows.Point bend;
            System.Windows.Point end;
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            start = new System.Windows.Point(startX, startY);
            bend = new System.Windows.Point(endX, startY);
            end = new System.Windows.Point(endX, endY);
            points.Add(start);
            points.Add(bend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
        else {
            this.RouteVerticalBend(link, null);
        }
    }
    /// <summary>
    /// Four-point step for a Pair whose first side reads Downward. It goes down from the source's
    /// bottom at its slot X, across at half the gap between source bottom and target top, and on to
    /// the target's top or bottom at its slot X. Source bottom 100 and target top 180 give halfGap
    /// 40 and a crossing at y 140. A non-Pair argument falls back to RouteVerticalStep.
    /// </summary>
    internal void RouteDownPairBend(IDiagramLink link, object pair) {
        if (pair != null && pair is IxvoTran.Layout.Pair) {
            double startX;
            double startY;
            double endX;
            double endY;
            LayoutNode source;
            LayoutNode target;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;
            if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Downward.ToString()) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                order = IxvoTran.Layout.Order.Reverse;
                source = link.Destination;
                target = link.Origin;
            }
            startY = LayoutExtensions.GetLayoutBounds(source).Bottom;
            startX = this.GetSlotX(link, source);
            endX = this.GetSlotX(link, target);
            if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString() || (order == IxvoTran.Layout.Order.Reverse && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Upward.ToString())) {
                endY = LayoutExtensions.GetLayoutBounds(target).Top;
            }
            else {
                endY = LayoutExtensions.GetLayoutBounds(target).Bottom;
            }
            double halfGap = (LayoutExtensions.GetLayoutBounds(target).Top - LayoutExtensions.GetLayoutBounds(source).Bottom) / 2.0;
            System.Windows.Point start;
            System.Windows.Point firstBend;
            System.Windows.Point secondBend;
            System.Windows.Point end;
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            start = new System.Windows.Point(startX, startY);
            firstBend = new System.Windows.Point(startX, startY + halfGap);
            secondBend = new System.Windows.Point(endX, startY + halfGap);
            end = new System.Windows.Point(endX, endY);
            points.Add(start);
            points.Add(firstBend);
            points.Add(secondBend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
        else {
            this.RouteVerticalStep(link, null);
        }
    }
    /// <summary>
    /// Four-point step for a Pair whose first side reads Rightward. It leaves the source's right
    /// edge at its slot Y and runs vertically at source Right plus half of (target Right − source
    /// Left). It then goes to the target's left edge when the Leftward test passes, or otherwise to
    /// its right edge. Source left 0 and right 60 with target right 300 give halfGap 150 and a
    /// vertical run at x 210.
    /// </summary>
    internal void RouteRightPairStep(IDiagramLink link, object pair) {
        if (pair != null && pair is IxvoTran.Layout.Pair) {
            double startX;
            double startY;
            double endX;
            double endY;
            LayoutNode source;
            LayoutNode target;
            IxvoTran.Layout.Order order = IxvoTran.Layout.Order.Right;
            if ((pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Rightward.ToString()) {
                source = link.Origin;
                target = link.Destination;
            }
            else {
                order = IxvoTran.Layout.Order.Reverse;
                source = link.Destination;
                target = link.Origin;
            }
            startX = LayoutExtensions.GetLayoutBounds(source).Right;
            startY = this.GetSlotY(link, source);
            endY = this.GetSlotY(link, target);
            if ((pair as IxvoTran.Layout.Pair).SecondObject.ToString() == IxvoTran.Layout.OrderDirection.Leftward.ToString() || (order == IxvoTran.Layout.Order.Reverse && (pair as IxvoTran.Layout.Pair).FirstObject.ToString() == IxvoTran.Layout.OrderDirection.Leftward.ToString())) {
                endX = LayoutExtensions.GetLayoutBounds(target).Left;
            }
            else {
                endX = LayoutExtensions.GetLayoutBounds(target).Right;
            }
            double halfGap = (LayoutExtensions.GetLayoutBounds(target).Right - LayoutExtensions.GetLayoutBounds(source).Left) / 2.0;
            System.Windows.Point start;
            System.Windows.Point firstBend;
            System.Windows.Point secondBend;
            System.Windows.Point end;
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            start = new System.Windows.Point(startX, startY);
            firstBend = new System.Windows.Point(startX + halfGap, startY);
            secondBend = new System.Windows.Point(startX + halfGap, endY);
            end = new System.Windows.Point(endX, endY);
            points.Add(start);
            points.Add(firstBend);
            points.Add(secondBend);
            points.Add(end);
            if (order == IxvoTran.Layout.Order.Reverse) {
                points.Reverse();
            }
            this.ApplyRoute(link, points);
        }
        else {
            this.RouteHorizontalStep(link, null);
        }
    }
    /// <summary>
    /// Registers sixteen keys, one for each ordered pair of the four direction names, spread over
    /// four route-name strings with four keys each. The groups are: one Leftward with one vertical
    /// side, one Rightward with one vertical side, the four pairs of two horizontal sides, and the
    /// four pairs of two vertical sides. A pair removed here can no longer be routed through
    /// TryRouteByDirection.
    /// </summary>
    private void InitializePairRules() {
        object key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(), IxvoTran.Layout.OrderDirection.Upward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10366));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(), IxvoTran.Layout.OrderDirection.Downward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10366));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(), IxvoTran.Layout.OrderDirection.Leftward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10366));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(), IxvoTran.Layout.OrderDirection.Leftward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10366));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(), IxvoTran.Layout.OrderDirection.Upward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10453));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(), IxvoTran.Layout.OrderDirection.Downward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10453));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(), IxvoTran.Layout.OrderDirection.Rightward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10453));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(), IxvoTran.Layout.OrderDirection.Rightward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10453));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(), IxvoTran.Layout.OrderDirection.Leftward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10445));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(), IxvoTran.Layout.OrderDirection.Rightward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10445));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Leftward.ToString(), IxvoTran.Layout.OrderDirection.Leftward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10445));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Rightward.ToString(), IxvoTran.Layout.OrderDirection.Rightward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10445));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(), IxvoTran.Layout.OrderDirection.Upward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10488));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(), IxvoTran.Layout.OrderDirection.Downward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10488));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Upward.ToString(), IxvoTran.Layout.OrderDirection.Upward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10488));
        key = this.PairRules.BuildKey(IxvoTran.Layout.OrderDirection.Downward.ToString(), IxvoTran.Layout.OrderDirection.Downward.ToString());
        this.PairRules.AddLayoutRule(key, ResourceStrings.GetString(10488));
    }
    /// <summary>
    /// Returns false when either argument is null. Each argument is a single value, used as its
    /// string, or an ArrayList of candidate sides. A list holding both horizontal directions, or
    /// both vertical ones, is narrowed to the side facing the other node when the nodes don't
    /// overlap on that axis. Candidate pairs are then looked up in list order, origin outer and
    /// destination inner.
    /// </summary>
    internal bool TryRouteByDirection(IDiagramLink link, object originDirections, object destinationDirections) {
        if (originDirections == null || destinationDirections == null) {
            return false;
        }
        string originName = "";
        string destinationName = "";
        object rule;
        object key = null;
        System.Collections.ArrayList originList = new System.Collections.ArrayList();
        if (originDirections is not System.Collections.ArrayList) {
            originList.Add(originDirections.ToString());
        }
        else {
            System.Collections.ArrayList originValues = originDirections as System.Collections.ArrayList;
            // Only the first matching test applies: a list holding all four directions is narrowed
            // on X alone, or kept whole when the nodes overlap in X. For example, an origin
            // spanning x 0–100 with a destination starting at x 150 narrows to Rightward.
            if (originValues.Contains(IxvoTran.Layout.OrderDirection.Rightward) && originValues.Contains(IxvoTran.Layout.OrderDirection.Leftward)) {
                if (LayoutExtensions.GetLayoutBounds(link.Destination).X > LayoutExtensions.GetLayoutBounds(link.Origin).Right) {
                    originList.Add(IxvoTran.Layout.OrderDirection.Rightward);
                }
                else if (LayoutExtensions.GetLayoutBounds(link.Destination).Right < LayoutExtensions.GetLayoutBounds(link.Origin).X) {
                    originList.Add(IxvoTran.Layout.OrderDirection.Leftward);
                }
                else {
                    // Overlapping spans keep every candidate, and originList then refers to the
                    // caller's list itself.
                    originList = originValues;
                }
            }
            else if (originValues.Contains(IxvoTran.Layout.OrderDirection.Upward) && originValues.Contains(IxvoTran.Layout.OrderDirection.Downward)) {
                // Downward is chosen when the destination's top lies below the origin's bottom,
                // and Upward when the destination's bottom lies above the origin's top.
                if (LayoutExtensions.GetLayoutBounds(link.Destination).Top > LayoutExtensions.GetLayoutBounds(link.Origin).Bottom) {
                    originList.Add(IxvoTran.Layout.OrderDirection.Downward);
                }
                else if (LayoutExtensions.GetLayoutBounds(link.Destination).Bottom < LayoutExtensions.GetLayoutBounds(link.Origin).Top) {
                    originList.Add(IxvoTran.Layout.OrderDirection.Upward);
                }
                else {
                    originList = originValues;
                }
            }
            else {
                originList = originValues;
            }
        }
        System.Collections.ArrayList destinationList = new System.Collections.ArrayList();
        if (destinationDirections is not System.Collections.ArrayList) {
            destinationList.Add(destinationDirections.ToString());
        }
        else {
            System.Collections.ArrayList destinationValues = destinationDirections as System.Collections.ArrayList;
            if (destinationValues.Contains(IxvoTran.Layout.OrderDirection.Rightward) && destinationValues.Contains(IxvoTran.Layout.OrderDirection.Leftward)) {
                // The destination's side is chosen from where the origin lies. Rightward is chosen
                // when the origin's X exceeds the destination's Right, and Leftward when the
                // origin's Right is below the destination's X.
                if (LayoutExtensions.GetLayoutBounds(link.Origin).X > LayoutExtensions.GetLayoutBounds(link.Destination).Right) {
                    destinationList.Add(IxvoTran.Layout.OrderDirection.Rightward);
                }
                else if (LayoutExtensions.GetLayoutBounds(link.Origin).Right < LayoutExtensions.GetLayoutBounds(link.Destination).X) {
                    destinationList.Add(IxvoTran.Layout.OrderDirection.Leftward);
                }
                else {
                    destinationList = destinationValues;
                }
            }
            else if (destinationValues.Contains(IxvoTran.Layout.OrderDirection.Upward) && destinationValues.Contains(IxvoTran.Layout.OrderDirection.Downward)) {
                // Downward is chosen when the origin's top Y exceeds the destination's bottom, and
                // Upward when the origin's bottom is below the destination's top.
                if (LayoutExtensions.GetLayoutBounds(link.Origin).Top > LayoutExtensions.GetLayoutBounds(link.Destination).Bottom) {
                    destinationList.Add(IxvoTran.Layout.OrderDirection.Downward);
                }
                else if (LayoutExtensions.GetLayoutBounds(link.Origin).Bottom < LayoutExtensions.GetLayoutBounds(link.Destination).Top) {
                    destinationList.Add(IxvoTran.Layout.OrderDirection.Upward);
                }
                else {
                    destinationList = destinationValues;
                }
            }
            else {
                destinationList = destinationValues;
            }
        }
        // The first key that has a rule ends the search. Its DispatchPairRoute result is returned
        // even when false, so later candidate pairs are not tried.
        foreach (object originItem in originList) {
            originName = originItem.ToString();
            foreach (object destinationItem in destinationList) {
                destinationName = destinationItem.ToString();
                key = this.PairRules.BuildKey(originName, destinationName);
                if (this.PairRules.GetLayoutRule(key, out rule)) {
                    return this.DispatchPairRoute(link, key, rule.ToString());
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Compares the stored route name with four resource strings and calls the matching pair
    /// method. It passes the lookup key on as that method's pair argument. A name matching none of
    /// them returns false and writes no route.
    /// </summary>
    internal bool DispatchPairRoute(IDiagramLink link, object key, string routeName) {
        if (routeName == ResourceStrings.GetString(10479)) {
            this.RouteLeftPairBend(link, key);
            return true;
        }
        if (routeName == ResourceStrings.GetString(10503)) {
            this.RouteRightPairBend(link, key);
            return true;
        }
        if (routeName == ResourceStrings.GetString(12160)) {
            this.RouteDownPairBend(link, key);
            return true;
        }
        if (routeName == ResourceStrings.GetString(12202)) {
            this.RouteRightPairStep(link, key);
            return true;
        }
        return false;
    }
    /// <summary>
    /// True unless the two nodes sit at neighbouring indexes. IndexOf gives -1 for a missing node,
    /// so a missing first node with the second at index 0 counts as adjacent, because the
    /// difference is 1. Two missing nodes give 0 and count as separated. Indexes 2 and 5 give 3,
    /// which is separated.
    /// </summary>
    private bool AreSeparated(LayoutNode first, LayoutNode second, System.Collections.ArrayList nodes) {
        int firstIndex = nodes.IndexOf(first);
        int secondIndex = nodes.IndexOf(second);
        if (System.Math.Abs(firstIndex - secondIndex) == 1) {
            return false;
        }
        return true;
    }
    /// <summary>
    /// True when rect meets the bounds of any listed node other than the link's two ends. The loop
    /// stops at the first hit.
    /// </summary>
    private bool IntersectsOtherNode(System.Windows.Rect rect, LayoutNode origin, LayoutNode destination, System.Collections.ArrayList nodes) {
        bool result = false;
        for (int i = 0; i < nodes.Count; i++) {
            LayoutNode node = (LayoutNode)nodes[i];
            if (node != origin && node != destination && LayoutExtensions.GetLayoutBounds(node).IntersectsWith(rect)) {
                result = true;
                break;
            }
        }
        return result;
    }
    /// <summary>
    /// Walks the link's polyline segment by segment. It uses the point list stored in RuntimeData
    /// under a resource key if present, or else the straight line between the two aligned
    /// positions. The stored list must hold Point values, and its first entry is read without a
    /// count check. The result is true at the first segment that touches a node other than the
    /// ends.
    /// </summary>
    private bool CrossesNodes(IDiagramLink link, System.Collections.ArrayList nodes) {
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        if (!link.RuntimeData.Contains(ResourceStrings.GetString(12225))) {
            points.Add(LayoutExtensions.GetAlignedPosition(link.Origin));
            points.Add(LayoutExtensions.GetAlignedPosition(link.Destination));
        }
        else {
            points = (System.Collections.ArrayList)link.RuntimeData[ResourceStrings.GetString(12225)];
        }
        bool result = false;
        System.Windows.Point previous = (System.Windows.Point)points[0];
        for (int i = 1; i < points.Count; i++) {
            System.Windows.Point current = (System.Windows.Point)points[i];
            System.Windows.Rect rect = new System.Windows.Rect(0.0, 0.0, 0.0, 0.0);
            // A segment whose ends differ in Y by at most twice Tolerance.Epsilon becomes a
            // horizontal strip 0.1 high, extended 0.1 past its length; a vertical one becomes a
            // 0.1-wide strip. Any other segment keeps the zero-size rectangle at (0,0).
            if (System.Math.Abs(previous.Y - current.Y) <= 2.0 * (double)Tolerance.Epsilon) {
                rect = new System.Windows.Rect(System.Math.Min(previous.X, current.X), previous.Y, System.Math.Abs(current.X - previous.X) + 0.10000000149011612, 0.10000000149011612);
            }
            else if (System.Math.Abs(previous.X - current.X) <= 2.0 * (double)Tolerance.Epsilon) {
                rect = new System.Windows.Rect(previous.X, System.Math.Min(previous.Y, current.Y), 0.10000000149011612, System.Math.Abs(current.Y - previous.Y) + 0.10000000149011612);
            }
            if (this.IntersectsOtherNode(rect, link.Origin, link.Destination, nodes)) {
                result = true;
                break;
            }
            previous = current;
        }
        return result;
    }
    /// <summary>
    /// Builds the ordered list of links sharing a slot side with link on node; the slot helpers use
    /// link's index in it. If LayoutRules names an ordering rule other than NodeRules, link is
    /// returned alone and gets the middle slot. NodeRules is the default when no rule is stored.
    /// </summary>
    private System.Collections.ArrayList GetSideLinks(LayoutNode node, IDiagramLink link) {
        object value;
        string orderingRule = IxvoTran.Layout.PreferredRules.NodeRules.ToString();
        if (this.LayoutRules.GetLayoutRule(IxvoTran.Layout.FlowLayoutTraits.OrderingRule, out value)) {
            orderingRule = value.ToString();
        }
        if (orderingRule == IxvoTran.Layout.PreferredRules.NodeRules.ToString()) {
            // A link carrying this router's LogicId stands alone as well. A null trait value skips
            // this check, and such a link later joins sideLinks.
            value = link.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID];
            if (value != null && value.ToString() == this.LogicId) {
                return new System.Collections.ArrayList {
                    link
                };
            }
            System.Collections.ArrayList sideNodes = new System.Collections.ArrayList();
            // sideNodes lists far-end nodes whose links stay in the shared group. Runtime data
            // under DisplayMode 4 is used first. Otherwise, only for the zero Orientation, modes 0
            // and 2 are merged when node has the smaller aligned Y of the two ends, and modes 1
            // and 3 when it doesn't. With any other Orientation and no mode 4 entry the list stays
            // empty.
            if (NodeDataHelper.TryGetRuntimeData(node, (DisplayMode)4, out value)) {
                sideNodes = value as System.Collections.ArrayList;
            }
            else if (this.Orientation == 0) {
                if ((node == link.Origin && LayoutExtensions.GetAlignedPosition(node).Y < LayoutExtensions.GetAlignedPosition(link.Destination).Y) || (node == link.Destination && LayoutExtensions.GetAlignedPosition(node).Y < LayoutExtensions.GetAlignedPosition(link.Origin).Y)) {
                    if (NodeDataHelper.TryGetRuntimeData(node, (DisplayMode)0, out value)) {
                        sideNodes.AddRange(value as System.Collections.ArrayList);
                    }
                    if (NodeDataHelper.TryGetRuntimeData(node, (DisplayMode)2, out value)) {
                        sideNodes.AddRange(value as System.Collections.ArrayList);
                    }
                }
                else {
                    if (NodeDataHelper.TryGetRuntimeData(node, (DisplayMode)1, out value)) {
                        sideNodes.AddRange(value as System.Collections.ArrayList);
                    }
                    if (NodeDataHelper.TryGetRuntimeData(node, (DisplayMode)3, out value)) {
                        sideNodes.AddRange(value as System.Collections.ArrayList);
                    }
                }
            }
            System.Collections.ArrayList otherLinks = new System.Collections.ArrayList();
            System.Collections.ArrayList sideLinks = new System.Collections.ArrayList();
            // A link with a LogicID other than LogicId, whose far end isn't in sideNodes, goes to
            // otherLinks. Every other link, including one with no LogicID, goes to sideLinks.
            // Incoming and outgoing links are pooled in one group.
            foreach (IDiagramLink inLink in node.InLinks) {
                value = inLink.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID];
                if (value != null && value.ToString() != this.LogicId && !sideNodes.Contains(inLink.Origin)) {
                    otherLinks.Add(inLink);
                }
                else {
                    sideLinks.Add(inLink);
                }
            }
            foreach (IDiagramLink outLink in node.OutLinks) {
                value = outLink.Traits[IxvoTran.Layout.FlowLayoutTraits.LogicID];
                if (value != null && value.ToString() != this.LogicId && !sideNodes.Contains(outLink.Destination)) {
                    otherLinks.Add(outLink);
                }
                else {
                    sideLinks.Add(outLink);
                }
            }
            // The group holding link is sorted by the far-end comparer for this node and
            // orientation, then returned. If link is in neither group, the empty list makes every
            // slot helper return 0.0.
            if (sideLinks.Contains(link)) {
                sideLinks.Sort(new FlowLayoutEngine.LinkOtherEndComparer(node, this.Orientation));
                return sideLinks;
            }
            if (otherLinks.Contains(link)) {
                otherLinks.Sort(new FlowLayoutEngine.LinkOtherEndComparer(node, this.Orientation));
                return otherLinks;
            }
            return new System.Collections.ArrayList();
        }
        return new System.Collections.ArrayList {
            link
        };
    }
    /// <summary>
    /// Spaces the links evenly across the node's width and returns link's position. Slots are
    /// counted from the left for the zero or TopToBottom orientation, and from the right otherwise.
    /// Node X 100, width 90 and two links give 130 for index 0 and 160 for index 1; counted from
    /// Right 190 they get 160 and 130. A lone link lands mid-width.
    /// </summary>
    private double GetSlotX(IDiagramLink link, LayoutNode node) {
        System.Collections.ArrayList links = this.GetSideLinks(node, link);
        int index = links.IndexOf(link);
        if (index >= 0) {
            if (this.Orientation == 0 || this.Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
                return LayoutExtensions.GetLayoutBounds(node).X + (index + 1) * LayoutExtensions.GetLayoutBounds(node).Width / (links.Count + 1);
            }
            return LayoutExtensions.GetLayoutBounds(node).Right - (index + 1) * LayoutExtensions.GetLayoutBounds(node).Width / (links.Count + 1);
        }
        return 0.0;
    }
    /// <summary>
    /// Same spacing down the node's height, counted from Y or from Bottom. Y 0, height 60 and three
    /// links give 15, 30 and 45 from the top, or 45, 30 and 15 from the bottom.
    /// </summary>
    private double GetSlotY(IDiagramLink link, LayoutNode node) {
        System.Collections.ArrayList links = this.GetSideLinks(node, link);
        int index = links.IndexOf(link);
        if (index >= 0) {
            if (this.Orientation == 0 || this.Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
                return LayoutExtensions.GetLayoutBounds(node).Y + (index + 1) * LayoutExtensions.GetLayoutBounds(node).Height / (links.Count + 1);
            }
            return LayoutExtensions.GetLayoutBounds(node).Bottom - (index + 1) * LayoutExtensions.GetLayoutBounds(node).Height / (links.Count + 1);
        }
        return 0.0;
    }
    /// <summary>
    /// Uses a list supplied by the caller and ignores Orientation, always counting from the left
    /// edge. It returns 0.0 when link is not in links.
    /// </summary>
    internal double GetSlotXIn(IDiagramLink link, LayoutNode node, System.Collections.ArrayList links) {
        int index = links.IndexOf(link);
        if (index >= 0) {
            return LayoutExtensions.GetLayoutBounds(node).X + (index + 1) * LayoutExtensions.GetLayoutBounds(node).Width / (links.Count + 1);
        }
        return 0.0;
    }
    /// <summary>
    /// Vertical form of GetSlotXIn, always counted down from the node's Y.
    /// </summary>
    internal double GetSlotYIn(IDiagramLink link, LayoutNode node, System.Collections.ArrayList links) {
        int index = links.IndexOf(link);
        if (index >= 0) {
            return LayoutExtensions.GetLayoutBounds(node).Y + (index + 1) * LayoutExtensions.GetLayoutBounds(node).Height / (links.Count + 1);
        }
        return 0.0;
    }
    /// <summary>
    /// Takes a plain rectangle instead of a node. Bounds Y 10, height 40 and a single link give 30.
    /// </summary>
    internal double GetSlotYInRect(IDiagramLink link, System.Windows.Rect bounds, System.Collections.ArrayList links) {
        int index = links.IndexOf(link);
        if (index >= 0) {
            return bounds.Y + (index + 1) * bounds.Height / (links.Count + 1);
        }
        return 0.0;
    }
    /// <summary>
    /// Returns 0.0 unless LayoutRules holds the flag under this resource key and it unboxes to
    /// true. With the flag set, the zero and TopToBottom orientations count from Bottom with
    /// direction as sign. Y 0, height 60 and two links with direction -1 give 40 for index 0 and 20
    /// for index 1. Other orientations count from Y, giving 20 and 40.
    /// </summary>
    private double GetBendSlotY(IDiagramLink link, LayoutNode node, int direction) {
        bool enabled = false;
        if (this.LayoutRules.GetLayoutRule(ResourceStrings.GetString(12256), out object value)) {
            enabled = (bool)value;
        }
        if (enabled) {
            System.Collections.ArrayList links = this.GetSideLinks(node, link);
            int index = links.IndexOf(link);
            if (index >= 0) {
                if (this.Orientation == 0 || this.Orientation == IxvoTran.Layout.SimpleOrientation.TopToBottom) {
                    return LayoutExtensions.GetLayoutBounds(node).Bottom + direction * (index + 1) * LayoutExtensions.GetLayoutBounds(node).Height / (links.Count + 1);
                }
                return LayoutExtensions.GetLayoutBounds(node).Y - direction * (index + 1) * LayoutExtensions.GetLayoutBounds(node).Height / (links.Count + 1);
            }
            return 0.0;
        }
        return 0.0;
    }
    /// <summary>
    /// Writes points to the link and records the same list in RuntimeData under a resource key,
    /// replacing any earlier entry. A two-point route first gets the PointGeometry.Midpoint of its
    /// ends inserted at index 1, making three points; other counts pass through unchanged. Insert
    /// changes the caller's list in place.
    /// </summary>
    public void ApplyRoute(IDiagramLink link, System.Collections.ArrayList points) {
        if (points.Count == 2) {
            System.Windows.Point midpoint = PointGeometry.Midpoint((System.Windows.Point)points[0], (System.Windows.Point)points[1]);
            points.Insert(1, midpoint);
        }
        link.SetRoutePoints(points);
        if (link.RuntimeData.Contains(ResourceStrings.GetString(11270))) {
            link.RuntimeData[ResourceStrings.GetString(11270)] = points;
        }
        else {
            link.RuntimeData.Add(ResourceStrings.GetString(11270), points);
        }
    }
}
