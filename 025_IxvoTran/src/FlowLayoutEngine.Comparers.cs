/*
 * Groups, orders and re-lays lanes and their nodes for the flow lane layout. BuildNodeTensors
 * walks a sorted node list and cuts it into runs of equal aligned Y, then equal aligned X, adding
 * each non-empty run as a NodeCluster to layoutGraph. The IComparer classes order node groups,
 * nodes, lanes and links by position rounded to two decimals under a SimpleOrientation, or order
 * nodes by an integer priority trait. Lane2 and NodeGroup hold lane and group state. Nodes find
 * their lane through the FlowLayoutTraits.Lane trait, which SplitIntoSublanes repoints at sublanes
 * and which BuildNodeTensors and OrientationComparer read back.
 */
using System;
using System.Collections;
using System.Windows;
using IxvoTran.Diagramming;
using IxvoTran.Graphs;
using IxvoTran.Layout;
using Size = System.Windows.Size;

/*
 * Contains utility comparers and other helper classes
 */
internal partial class FlowLayoutEngine
{
    public partial class FlowLaneArranger
    {
        /// <summary>
        /// Makes two passes over the same list. The first pass builds the Y clusters and the second
        /// builds the X clusters. Each pass starts a run at index, takes nodes while they stay
        /// within tolerance of the run's first node, and then resumes at the first node that is out
        /// of tolerance. The first node always matches itself, so every outer iteration advances
        /// index by at least one and the loop ends.
        /// </summary>
        private void BuildNodeTensors(ArrayList nodes, bool sort) {
            // When sort is false, the caller must pass nodes already ordered so that nodes with
            // equal Y sit next to each other, because a run stops at the first node out of
            // tolerance.
            if (sort)
                nodes.Sort(new MixedBoundsComparer());

            int index = 0;
            while (index < nodes.Count) {
                LayoutNode first = (LayoutNode)nodes[index];
                double position = (LayoutExtensions.GetAlignedPosition(first)).Y;
                NodeCluster cluster = new NodeCluster();
                for (int i = index; i < nodes.Count; i++) {
                    LayoutNode node = (LayoutNode)nodes[i];
                    // Every node is measured against the first node's Y, not the previous node's
                    // Y. Values that creep by small steps therefore cannot chain a run past 2 *
                    // Tolerance.Epsilon from where it started.
                    if (Math.Abs((LayoutExtensions.GetAlignedPosition(node)).Y - position) <= 2d * Tolerance.Epsilon) {
                        if (!cluster.NodeArray.Contains(node)) {
                            // A node that has no Lane trait is stepped over. It still advances
                            // index, so it counts as consumed by this run, but it joins no Y
                            // cluster.
                            Lane2 lane = (Lane2)node.Traits[FlowLayoutTraits.Lane];
                            if (lane == null) {
                                index++;
                                continue;
                            }

                            // The first laned node fixes the cluster's Parent. Later nodes in the
                            // same Y run that belong to another lane are stepped over without
                            // joining this cluster.
                            if (cluster.Parent == null) cluster.Parent = lane;
                            else if (cluster.Parent != lane) {
                                index++;
                                continue;
                            }

                            if (cluster.Parent == (Lane2)node.Traits[FlowLayoutTraits.Lane]) {
                                cluster.NodeArray.Add(node);
                                // The X pass below calls SetOwnerGroup again, so a node placed in
                                // an X cluster ends up owned by that X cluster rather than by its
                                // Y cluster.
                                LayoutExtensions.SetOwnerGroup(node, cluster);
                            }
                        }
                        index++;
                    }
                    else
                        break;
                }
                if (cluster.NodeArray.Count != 0) layoutGraph.YNodeTensor.Add(cluster);
            }

            // The list is sorted again in place, so on return nodes is left in NodeAxisComparer2
            // order, not in the caller's order.
            nodes.Sort(new NodeAxisComparer2());
            index = 0;
            while (index < nodes.Count) {
                LayoutNode first = (LayoutNode)nodes[index];
                double position = (LayoutExtensions.GetAlignedPosition(first)).X;
                NodeCluster cluster = new NodeCluster();
                for (int i = index; i < nodes.Count; i++) {
                    LayoutNode node = (LayoutNode)nodes[i];
                    if (Math.Abs((LayoutExtensions.GetAlignedPosition(node)).X - position) <= 2d * Tolerance.Epsilon) {
                        // Unlike the Y pass, a missing lane is not skipped here. A null Lane trait
                        // becomes a null Parent, which then matches other nodes without a lane,
                        // and nodes of a different lane simply stay out of the cluster.
                        if (cluster.Parent == null) cluster.Parent = (Lane2)node.Traits[FlowLayoutTraits.Lane];
                        if (cluster.Parent == (Lane2)node.Traits[FlowLayoutTraits.Lane]) {
                            cluster.NodeArray.Add(node);
                            LayoutExtensions.SetOwnerGroup(node, cluster);
                        }
                        index++;
                    }
                    else
                        break;
                }
                if (cluster.NodeArray.Count != 0) layoutGraph.XNodeTensor.Add(cluster);
            }
        }
    }

    /// <summary>
    /// Orders NodeGroup objects by the layout bounds of each group's StartGroupNode, so every group
    /// compared needs a non-null StartGroupNode. The default orientation is LeftToRight.
    /// </summary>
    internal class OrientationComparer : IComparer
    {
        private SimpleOrientation orientation;

        public OrientationComparer() {
            orientation = SimpleOrientation.LeftToRight;
        }

        public OrientationComparer(SimpleOrientation orientation) {
            this.orientation = orientation;
        }

        public int Compare(object a, object b) {
            if (a == b) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            NodeGroup group1 = (NodeGroup)a;
            NodeGroup group2 = (NodeGroup)b;
            LayoutNode node1 = group1.StartGroupNode;
            LayoutNode node2 = group2.StartGroupNode;
            // A node without a Lane trait gets a fresh Lane2, whose OrderNumber is -1. Two groups
            // that both lack a lane therefore hold distinct objects, take the lane1 != lane2
            // branch, tie on -1 and are ordered by X alone.
            Lane2 lane1 = new Lane2();
            Lane2 lane2 = new Lane2();
            if (node1.Traits.Contains(FlowLayoutTraits.Lane)) lane1 = (Lane2)node1.Traits[FlowLayoutTraits.Lane];
            if (node2.Traits.Contains(FlowLayoutTraits.Lane)) lane2 = (Lane2)node2.Traits[FlowLayoutTraits.Lane];
            // Rounding to two decimals makes near-equal coordinates tie. For example, 10.004 and
            // 9.996 both become 10.0, so the comparison falls through to the secondary key.
            double x1 = Math.Round((LayoutExtensions.GetLayoutBounds(node1)).X, 2);
            double x2 = Math.Round((LayoutExtensions.GetLayoutBounds(node2)).X, 2);
            double y1 = Math.Round((LayoutExtensions.GetLayoutBounds(node1)).Y, 2);
            double y2 = Math.Round((LayoutExtensions.GetLayoutBounds(node2)).Y, 2);
            if (orientation == SimpleOrientation.LeftToRight) {
                // Lane2 declares no equality operators, so this compares references. Groups in
                // different lanes sort by OrderNumber, and only a tie on OrderNumber falls back to
                // X.
                if (lane1 != lane2) {
                    if (lane1.OrderNumber == lane2.OrderNumber)
                        return Comparer.Default.Compare(x1, x2);
                    else {
                        return Comparer.Default.Compare(lane1.OrderNumber, lane2.OrderNumber);
                    }
                }
                else {
                    if (x1 == x2)
                        return Comparer.Default.Compare(y1, y2);
                    else
                        return Comparer.Default.Compare(x1, x2);
                }
            }
            else if (orientation == SimpleOrientation.BottomToTop) {
                // BottomToTop sorts by Y descending, so a larger Y comes first. Ties on Y sort by
                // X ascending.
                if (y1 == y2)
                    return Comparer.Default.Compare(x1, x2);
                else
                    return Comparer.Default.Compare(y2, y1);
            }
            else if (orientation == SimpleOrientation.TopToBottom) {
                if (y1 == y2)
                    return Comparer.Default.Compare(x1, x2);
                else
                    return Comparer.Default.Compare(y1, y2);
            }
            else {
                // Covers RightToLeft and any other orientation. X is still ascending, and ties on
                // X break on Y descending.
                if (x1 == x2)
                    return Comparer.Default.Compare(y2, y1);
                else
                    return Comparer.Default.Compare(x1, x2);
            }
        }

    }

    /// <summary>
    /// Orders LayoutNode objects directly by their rounded layout bounds. The secondary keys differ
    /// from OrientationComparer; for example, BottomToTop here breaks Y ties by X descending.
    /// </summary>
    internal class OrientationComparer2 : IComparer
    {
        private SimpleOrientation orientation;

        public OrientationComparer2() {
            orientation = SimpleOrientation.LeftToRight;
        }

        public OrientationComparer2(SimpleOrientation orientation) {
            this.orientation = orientation;
        }

        public int Compare(object a, object b) {
            if (a == b) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            LayoutNode node1 = (LayoutNode)a;
            LayoutNode node2 = (LayoutNode)b;
            double x1 = Math.Round((LayoutExtensions.GetLayoutBounds(node1)).X, 2);
            double x2 = Math.Round((LayoutExtensions.GetLayoutBounds(node2)).X, 2);
            double y1 = Math.Round((LayoutExtensions.GetLayoutBounds(node1)).Y, 2);
            double y2 = Math.Round((LayoutExtensions.GetLayoutBounds(node2)).Y, 2);
            // RightToLeft puts the larger X first. For example, nodes at X 200 and X 50 sort as
            // 200, then 50, and ties on X sort top to bottom.
            if (orientation == SimpleOrientation.RightToLeft) {
                if (x1 == x2)
                    return Comparer.Default.Compare(y1, y2);
                else
                    return Comparer.Default.Compare(x2, x1);
            }
            else if (orientation == SimpleOrientation.BottomToTop) {
                if (y1 == y2)
                    return Comparer.Default.Compare(x2, x1);
                else
                    return Comparer.Default.Compare(y2, y1);
            }
            else if (orientation == SimpleOrientation.TopToBottom) {
                if (y1 == y2)
                    return Comparer.Default.Compare(x1, x2);
                else
                    return Comparer.Default.Compare(y1, y2);
            }
            else {
                if (x1 == x2)
                    return Comparer.Default.Compare(y1, y2);
                else
                    return Comparer.Default.Compare(x1, x2);
            }
        }

    }

    /// <summary>
    /// Orders Lane2 objects by item bounds rounded to two decimals. For LeftToRight and
    /// RightToLeft, lanes are stacked by Y. For every other orientation they are ordered by X, with
    /// ties on X going to the larger Y first.
    /// </summary>
    internal class LanePositionComparer : IComparer
    {
        private SimpleOrientation orientation;

        public LanePositionComparer() {
            orientation = SimpleOrientation.LeftToRight;
        }

        public LanePositionComparer(SimpleOrientation orientation) {
            this.orientation = orientation;
        }

        public int Compare(object a, object b) {
            if (a == b) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            Lane2 lane1 = (Lane2)a;
            Lane2 lane2 = (Lane2)b;
            Rect bounds1 = LayoutExtensions.GetItemBounds(lane1);
            Rect bounds2 = LayoutExtensions.GetItemBounds(lane2);
            double x1 = Math.Round(bounds1.X, 2);
            double x2 = Math.Round(bounds2.X, 2);
            double y1 = Math.Round(bounds1.Y, 2);
            double y2 = Math.Round(bounds2.Y, 2);
            if (orientation == SimpleOrientation.LeftToRight || orientation == SimpleOrientation.RightToLeft) {
                if (y1 == y2)
                    return Comparer.Default.Compare(x1, x2);
                else
                    return Comparer.Default.Compare(y1, y2);
            }
            else {
                if (x1 == x2)
                    return Comparer.Default.Compare(y2, y1);
                else
                    return Comparer.Default.Compare(x1, x2);
            }
        }

    }

    /// <summary>
    /// Orders links by the position of the end that is not pivotNode. This lets the links around
    /// one node be sorted by where they lead.
    /// </summary>
    internal class LinkOtherEndComparer : IComparer
    {
        private SimpleOrientation orientation;

        private LayoutNode pivotNode;

        public LinkOtherEndComparer(LayoutNode pivotNode) {
            orientation = SimpleOrientation.LeftToRight;
            this.pivotNode = pivotNode;
        }

        public LinkOtherEndComparer(LayoutNode pivotNode, SimpleOrientation orientation) {
            this.orientation = orientation;
            this.pivotNode = pivotNode;
        }

        public int Compare(object a, object b) {
            if (a == b) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            IDiagramLink link1 = (IDiagramLink)a;
            IDiagramLink link2 = (IDiagramLink)b;
            LayoutNode end1;
            // The two ends are chosen with mirrored tests. For a link attached to the pivot at
            // exactly one end, both tests pick the non-pivot end. For a self-loop on the pivot,
            // both pick the pivot.
            if (link1.Origin == pivotNode) end1 = link1.Destination;
            else end1 = link1.Origin;
            LayoutNode end2;
            if (link2.Destination == pivotNode) end2 = link2.Origin;
            else end2 = link2.Destination;
            double x1 = Math.Round((LayoutExtensions.GetLayoutBounds(end1)).X, 2);
            double x2 = Math.Round((LayoutExtensions.GetLayoutBounds(end2)).X, 2);
            double y1 = Math.Round((LayoutExtensions.GetLayoutBounds(end1)).Y, 2);
            double y2 = Math.Round((LayoutExtensions.GetLayoutBounds(end2)).Y, 2);
            if (orientation == SimpleOrientation.RightToLeft) {
                if (x1 == x2)
                    return Comparer.Default.Compare(y1, y2);
                else
                    return Comparer.Default.Compare(x2, x1);
            }
            else if (orientation == SimpleOrientation.BottomToTop) {
                if (y1 == y2)
                    return Comparer.Default.Compare(x2, x1);
                else
                    return Comparer.Default.Compare(y2, y1);
            }
            else if (orientation == SimpleOrientation.TopToBottom) {
                if (y1 == y2)
                    return Comparer.Default.Compare(x1, x2);
                else
                    return Comparer.Default.Compare(y1, y2);
            }
            else {
                // The default LeftToRight case and any orientation without its own branch sort by
                // X ascending. Ties on X break on Y descending.
                if (x1 == x2)
                    return Comparer.Default.Compare(y2, y1);
                else
                    return Comparer.Default.Compare(x1, x2);
            }
        }

    }

    /// <summary>
    /// Ranks NodeGroup objects by the priority of their StartGroupNode. It builds a
    /// NodeOrderComparer with the same direction and kind on every call, so the ordering rules are
    /// exactly those of that class.
    /// </summary>
    internal class GroupPriorityComparer : IComparer
    {
        private NodeOrderComparer.PriorityOrder direction;

        private NodeOrderComparer.PriorityKind priorityKind;

        public GroupPriorityComparer() {
            direction = NodeOrderComparer.PriorityOrder.Ascending;
            priorityKind = NodeOrderComparer.PriorityKind.General;
        }

        public GroupPriorityComparer(NodeOrderComparer.PriorityOrder direction) {
            this.direction = direction;
            priorityKind = NodeOrderComparer.PriorityKind.General;
        }

        public GroupPriorityComparer(NodeOrderComparer.PriorityOrder direction, NodeOrderComparer.PriorityKind priorityKind) {
            this.direction = direction;
            this.priorityKind = priorityKind;
        }

        public int Compare(object a, object b) {
            if (a == b) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            NodeGroup group1 = (NodeGroup)a;
            NodeGroup group2 = (NodeGroup)b;
            NodeOrderComparer comparer = new NodeOrderComparer(direction, priorityKind);
            return comparer.Compare(group1.StartGroupNode, group2.StartGroupNode);

        }

    }

    /// <summary>
    /// Orders LayoutNode objects by one integer priority trait, chosen by PriorityKind. A missing
    /// trait, or a value that is not an int, counts as 0.
    /// </summary>
    internal class NodeOrderComparer : IComparer
    {
        public enum PriorityOrder
        {
            Ascending,
            Descending
        }

        public enum PriorityKind
        {
            Horizontal,
            MainProcess,
            General
        }

        private PriorityOrder direction;

        private PriorityKind priorityKind;

        public NodeOrderComparer() {
            direction = PriorityOrder.Ascending;
            priorityKind = PriorityKind.General;
        }

        public NodeOrderComparer(PriorityOrder direction) {
            this.direction = direction;
            priorityKind = PriorityKind.General;
        }

        public NodeOrderComparer(PriorityOrder direction, PriorityKind priorityKind) {
            this.direction = direction;
            this.priorityKind = priorityKind;
        }

        public int Compare(object a, object b) {
            if (a == b) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            LayoutNode node1 = (LayoutNode)a;
            LayoutNode node2 = (LayoutNode)b;
            int priority1 = 0;
            int priority2 = 0;
            object value;
            // Horizontal reads HorizontalPriority and MainProcess reads MainProcessPriority.
            // General, and any other value, reads Priority.
            if (priorityKind == PriorityKind.Horizontal) {
                if (node1.Traits.Contains(FlowLayoutTraits.HorizontalPriority)) {
                    value = node1.Traits[FlowLayoutTraits.HorizontalPriority];
                    if (value is int)
                        priority1 = (int)value;
                }
                if (node2.Traits.Contains(FlowLayoutTraits.HorizontalPriority)) {
                    value = node2.Traits[FlowLayoutTraits.HorizontalPriority];
                    if (value is int)
                        priority2 = (int)value;
                }
            }
            else if (priorityKind == PriorityKind.MainProcess) {
                if (node1.Traits.Contains(FlowLayoutTraits.MainProcessPriority)) {
                    value = node1.Traits[FlowLayoutTraits.MainProcessPriority];
                    if (value is int)
                        priority1 = (int)value;
                }
                if (node2.Traits.Contains(FlowLayoutTraits.MainProcessPriority)) {
                    value = node2.Traits[FlowLayoutTraits.MainProcessPriority];
                    if (value is int)
                        priority2 = (int)value;
                }
            }
            else {
                if (node1.Traits.Contains(FlowLayoutTraits.Priority)) {
                    value = node1.Traits[FlowLayoutTraits.Priority];
                    if (value is int)
                        priority1 = (int)value;
                }
                if (node2.Traits.Contains(FlowLayoutTraits.Priority)) {
                    value = node2.Traits[FlowLayoutTraits.Priority];
                    if (value is int)
                        priority2 = (int)value;
                }
            }
            // Under Ascending the operands are swapped, so the higher priority sorts first. For
            // example, priority1 = 3 and priority2 = 1 gives Compare(1, 3) = -1, which places
            // node1 first. Equal priorities give 0 in both directions.
            if (direction == PriorityOrder.Ascending) {
                if (priority1 == priority2) return Comparer.Default.Compare(priority1, priority2);
                return Comparer.Default.Compare(priority2, priority1);
            }
            else {
                if (priority1 == priority2) return Comparer.Default.Compare(priority2, priority1);
                return Comparer.Default.Compare(priority1, priority2);
            }
        }

    }
}

/*
 * Helper class that represents the model of a lane.
 * Contains a set of layout nodes, the lane's bounds, a reference to the object that represents the lane and so on.
 */
internal class Lane2
{
    private ArrayList laneNodes;

    private LaneRole role;

    private object laneObject;

    private Rect bounds;

    private bool docLane;

    /// <summary>
    /// -1 marks a lane without an assigned order. OrientationComparer reads this value to order
    /// groups that lie in different lanes.
    /// </summary>
    private int orderNumber;

    private bool hasSubNodeRule;

    /// <summary>
    /// Filled only by callers. SplitIntoSublanes returns its sublanes without storing them here,
    /// and ArrangeSubLanes lays out whatever list this holds.
    /// </summary>
    private System.Collections.Generic.List<Lane2> subLanes;


    /// <summary>
    /// SplitIntoSublanes sets this to true on each sublane it creates beyond the first, except the
    /// sublane for int.MaxValue IDs.
    /// </summary>
    private bool shiftNodes;

    private Size usedSize = new Size(0, 0);

    public Lane2() {
        laneObject = null;
        laneNodes = new ArrayList();
        role = LaneRole.Normal;
        bounds = new Rect(0, 0, 0, 0);
        docLane = false;
        orderNumber = -1;
        hasSubNodeRule = false;
        subLanes = new System.Collections.Generic.List<Lane2>();
    }

    public Lane2(ArrayList nodes, LaneRole role, LayoutNode laneObject) {
        this.laneObject = laneObject;
        laneNodes = nodes;
        this.role = role;
        docLane = false;
        orderNumber = -1;
        hasSubNodeRule = false;
        subLanes = new System.Collections.Generic.List<Lane2>();
    }

    /// <summary>
    /// This constructor and the Rect constructor leave subLanes null, so SubLanes must be assigned
    /// before ArrangeSubLanes is called on a lane built this way.
    /// </summary>
    public Lane2(ArrayList nodes, LayoutNode laneObject) {
        this.laneObject = laneObject;
        laneNodes = nodes;
        role = LaneRole.Normal;
        docLane = false;
        orderNumber = -1;
        hasSubNodeRule = false;
    }

    public Lane2(Rect bounds) {
        laneObject = null;
        laneNodes = new ArrayList();
        role = LaneRole.Normal;
        this.bounds = bounds;
        docLane = false;
        orderNumber = -1;
        hasSubNodeRule = false;
    }

    /// <summary>
    /// Distributes laneNodes into sublanes by each node's SublaneID trait, and repoints each node's
    /// Lane trait at its sublane. It then cuts this lane's Bounds into equal horizontal strips, one
    /// per sublane, and records every sublane's parent in parentLanes. The dictionary is created
    /// when null and is shared across calls, so later calls add entries to it or overwrite existing
    /// ones.
    /// </summary>
    internal System.Collections.Generic.List<Lane2> SplitIntoSublanes(ref System.Collections.Generic.Dictionary<Lane2, Lane2> parentLanes) {
        if (parentLanes == null)
            parentLanes = new System.Collections.Generic.Dictionary<Lane2, Lane2>();


        System.Collections.Generic.List<Lane2> sublanes = new System.Collections.Generic.List<Lane2>();
        // Sublane 0 always exists, so nodes without an ID have a target.
        Lane2 firstSublane = new Lane2();
        sublanes.Add(firstSublane);
        System.Collections.Generic.List<LayoutNode> lastNodes = new System.Collections.Generic.List<LayoutNode>();
        foreach (LayoutNode node in laneNodes) {
            int count = sublanes.Count;
            // A missing trait leaves the ID at 0, and the node's trait is then written as 0. An
            // unparsable trait also ends at 0, because TryParse outputs 0 on failure, but the
            // trait itself is left unchanged.
            int sublaneId = 0;
            if (node.Traits.Contains(FlowLayoutTraits.SublaneID)) {
                if (int.TryParse(node.Traits[FlowLayoutTraits.SublaneID].ToString(), out sublaneId)) {
                    // int.MinValue asks for the first sublane. After it is first seen, every later
                    // ID other than int.MaxValue is shifted up by one to make room. The flag is a field, so the shift
                    // stays on for later calls, but nodes handled before the first MinValue are
                    // not shifted.
                    if (hasMinSublane || sublaneId == int.MinValue) {
                        hasMinSublane = true;
                        if (sublaneId == int.MinValue)
                            sublaneId = 0;
                        else if (sublaneId != int.MaxValue) sublaneId++;
                    }
                    if (hasMaxSublane || sublaneId == int.MaxValue) {
                        hasMaxSublane = true;
                        if (sublaneId == int.MaxValue) {
                            lastNodes.Add(node);
                            continue;
                        }
                    }
                    // Gaps are filled with empty sublanes. For example, with only sublane 0
                    // present, an ID of 3 creates sublanes 1, 2 and 3.
                    if (sublaneId >= count) {
                        for (int i = count; i <= sublaneId; i++) {
                            Lane2 sublane = new Lane2();
                            sublane.ShiftNodes = true;
                            sublanes.Add(sublane);
                        }
                    }
                }
            }
            else node.Traits[FlowLayoutTraits.SublaneID] = sublaneId;

            if (!sublanes[sublaneId].LaneNodes.Contains(node)) {
                sublanes[sublaneId].LaneNodes.Add(node);
                node.Traits[FlowLayoutTraits.Lane] = sublanes[sublaneId];
            }
        }

        // Nodes with int.MaxValue IDs go into one sublane appended after all the numbered ones.
        // That sublane is therefore always the bottom strip.
        if (lastNodes.Count > 0) {
            Lane2 lastSublane = new Lane2();
            sublanes.Add(lastSublane);
            foreach (LayoutNode node in lastNodes) {
                if (!lastSublane.LaneNodes.Contains(node)) {
                    lastSublane.LaneNodes.Add(node);
                    node.Traits[FlowLayoutTraits.Lane] = lastSublane;
                }
            }
        }

        // For example, a lane with Height 300 and three sublanes gets strips 100 high, at Y, Y +
        // 100 and Y + 200. Each strip keeps the parent's X and Width.
        double sublaneHeight = Bounds.Height / sublanes.Count;
        for (int i = 0; i < sublanes.Count; i++) {
            Lane2 sublane = sublanes[i];
            parentLanes[sublane] = this;
            sublane.Bounds = new Rect(Bounds.X, Bounds.Y + i * sublaneHeight, Bounds.Width, sublaneHeight);
        }
        return sublanes;
    }

    /// <summary>
    /// Works in three steps. First, each sublane is fitted to its nodes. Second, every sublane is
    /// widened to the common horizontal span of the non-empty ones. Third, sublanes 1 onward are
    /// moved vertically, together with their nodes, so that each starts at the previous one's
    /// bottom. Sublane 0 keeps its vertical position.
    /// </summary>
    public void ArrangeSubLanes(double marginX, double marginY) {
        for (int i = 0; i < subLanes.Count; i++) {
            Lane2 sublane = subLanes[i];
            // An empty sublane keeps its X and becomes 0.1 wide, using its item-bounds Y and
            // Height. It is then stretched to the shared width below.
            if (sublane.LaneNodes.Count > 0) {
                FitToNodes(sublane, marginX, marginY);
            }
            else sublane.Bounds = new Rect(sublane.Bounds.X, LayoutExtensions.GetItemBounds(sublane).Y, 0.1, LayoutExtensions.GetItemBounds(sublane).Height);
        }

        // The span is seeded from the first non-empty sublane rather than from 0, so that the Min
        // and Max below reflect real bounds. When every sublane is empty, left and right stay 0.
        double right = 0;
        double left = 0;
        if (subLanes.Count > 0) {
            for (int j = 0; j < subLanes.Count; j++) {
                Lane2 sublane = subLanes[j];
                if (sublane.LaneNodes.Count > 0) {
                    right = LayoutExtensions.GetItemBounds(sublane).Right;
                    left = LayoutExtensions.GetItemBounds(sublane).X;
                    break;
                }
            }
        }

        foreach (Lane2 sublane in subLanes) {
            if (sublane.LaneNodes.Count > 0) {
                right = Math.Max(LayoutExtensions.GetItemBounds(sublane).Right, right);
                left = Math.Min(LayoutExtensions.GetItemBounds(sublane).X, left);
            }
        }
        foreach (Lane2 sublane in subLanes) {
            sublane.Bounds = new Rect(left, sublane.Bounds.Y, Math.Abs(right - left), sublane.Bounds.Height);
        }

        double previousBottom = 0;
        Lane2 current = new Lane2();
        if (subLanes.Count > 0) {
            current = subLanes[0];
            previousBottom = LayoutExtensions.GetItemBounds(current).Bottom;
        }

        for (int i = 1; i < subLanes.Count; i++) {
            current = subLanes[i];
            double offset = 0;
            // For example, a previous bottom of 120 and a current top of 150 give an offset of
            // -30. The sublane and each of its nodes then move up by 30.
            offset = previousBottom - LayoutExtensions.GetItemBounds(current).Y;
            Rect rect = LayoutExtensions.GetItemBounds(current);
            rect.Offset(0, offset);
            current.Bounds = rect;
            foreach (LayoutNode node in current.LaneNodes) {
                rect = LayoutExtensions.GetLayoutBounds(node);
                rect.Offset(0, offset);
                LayoutExtensions.SetLayoutBounds(node, rect);
            }

            previousBottom = LayoutExtensions.GetItemBounds(current).Bottom;
        }
    }

    /// <summary>
    /// Sets lane.Bounds to the box around its nodes' layout bounds, grown by the margins on every
    /// side. For example, nodes spanning X 10 to 110 and Y 20 to 70 with margins 5 and 8 give
    /// Rect(5, 12, 110, 66).
    /// </summary>
    private void FitToNodes(Lane2 lane, double marginX, double marginY) {
        double bottom = 0;
        double right = 0;
        double left = 0;
        double top = 0;
        // The box is seeded from the first node rather than from 0, because zero seeds would
        // wrongly include the origin. With no nodes, the result is only the margins around (0, 0).
        if (lane.LaneNodes.Count > 0) {
            bottom = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).Bottom;
            right = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).Right;
            top = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).Y;
            left = LayoutExtensions.GetLayoutBounds(lane.LaneNodes[0] as LayoutNode).X;
        }
        foreach (LayoutNode node in lane.LaneNodes) {
            if ((LayoutExtensions.GetLayoutBounds(node)).Right > right)
                right = LayoutExtensions.GetLayoutBounds(node).Right;
            if ((LayoutExtensions.GetLayoutBounds(node)).Bottom > bottom)
                bottom = LayoutExtensions.GetLayoutBounds(node).Bottom;
            if ((LayoutExtensions.GetLayoutBounds(node)).Left < left)
                left = LayoutExtensions.GetLayoutBounds(node).Left;
            if ((LayoutExtensions.GetLayoutBounds(node)).Top < top)
                top = LayoutExtensions.GetLayoutBounds(node).Top;
        }
        Rect rect = new Rect(left - marginX, top - marginY, Math.Abs(right - left) + 2 * marginX, Math.Abs(bottom - top) + 2 * marginY);
        lane.Bounds = rect;
    }

    public ArrayList LaneNodes {
        get {
            return laneNodes;
        }

        set {
            laneNodes = value;
        }
    }

    public LaneRole Role {
        get {
            return role;
        }
        set {
            role = value;
        }
    }

    public object LaneObject {
        get {
            return laneObject;
        }

        set {
            laneObject = value;
        }
    }

    public Rect Bounds {
        get {
            return bounds;
        }

        set {
            bounds = value;
        }
    }

    public bool DocLane {
        get {
            return docLane;
        }
        set {
            docLane = value;
        }
    }

    public int OrderNumber {
        get {
            return orderNumber;
        }
        set {
            orderNumber = value;
        }
    }

    public bool HasSubNodeRule {
        get {
            return hasSubNodeRule;
        }

        set {
            hasSubNodeRule = value;
        }
    }

    public System.Collections.Generic.List<Lane2> SubLanes {
        get {
            return subLanes;
        }

        set {
            subLanes = value;
        }
    }

    /// <summary>
    /// These are set by SplitIntoSublanes once an int.MinValue or int.MaxValue sublane ID appears.
    /// Lane2 itself never clears them.
    /// </summary>
    internal bool hasMinSublane;
    internal bool hasMaxSublane;
    public bool ShiftNodes {
        get {
            return shiftNodes;
        }

        set {
            shiftNodes = value;
        }
    }

    public Size UsedSize {
        get {
            return usedSize;
        }

        set {
            usedSize = value;
        }
    }
}

/* Represents the first node of a group as well as the other nodes that the group contains.
 * Provides a reference to the start node, the end nodes and a collection of nodes contained in the group
 */
internal class NodeGroup
{
    private LayoutNode startGroupNode;

    private ArrayList endGroupNodes;

    private ArrayList nodes;

    public NodeGroup() {
        nodes = new ArrayList();
        startGroupNode = null;
        endGroupNodes = new ArrayList();
    }

    /// <summary>
    /// Order matters here: FindEndNodes receives the start node that was just found, so
    /// startGroupNode must be assigned first.
    /// </summary>
    public NodeGroup(ArrayList nodes, ArrayList startCandidates, ArrayList endCandidates) {
        this.nodes = nodes;
        startGroupNode = GroupBoundsHelper.FindStartNode(nodes, startCandidates);
        endGroupNodes = GroupBoundsHelper.FindEndNodes(startGroupNode, this.nodes, endCandidates);
    }

    /* Constructor that accepts the start node, the end nodes and all nodes of the group */
    public NodeGroup(LayoutNode startNode, ArrayList endNodes, ArrayList nodes) {
        this.nodes = nodes;
        startGroupNode = startNode;
        endGroupNodes = endNodes;
    }

    public ArrayList EndGroupNodes {
        get {
            return endGroupNodes;
        }
        set {
            endGroupNodes = value;
        }
    }

    public LayoutNode StartGroupNode {
        get {
            return startGroupNode;
        }
        set {
            startGroupNode = value;
        }
    }

    public ArrayList Nodes {
        get {
            return nodes;
        }
        set {
            nodes = value;
        }
    }

    /// <summary>
    /// Computed from nodes on every read rather than stored, so it follows any later change to the
    /// node list.
    /// </summary>
    public Rect Bounds {
        get {
            return GroupBoundsHelper.GetGroupBounds(nodes);
        }
    }



}
