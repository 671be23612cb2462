/*
 * Models one lane of the flow layout: its nodes, its role, its bounds and an optional list of
 * sub-lanes stacked inside it. BuildSublanes sorts the lane's nodes into sub-lanes by their
 * SublaneID trait, stores each node's sub-lane in its Lane trait and splits the lane height evenly
 * among them. ReziseSubLanes then works on the SubLanes list. It fits each sub-lane around its
 * nodes through EnlargeLane, gives all of them one shared horizontal extent and stacks them
 * without gaps, moving their nodes along. BuildSublanes returns its list rather than storing it,
 * so SubLanes must be assigned before ReziseSubLanes can use it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace IxvoTran.Layout
{
    internal class Lane
    {
        private ArrayList _laneNodes;          // list which contains the nodes of the lane
        private LaneRole _role;     // primary lane or secondary lane
        private Object _laneObject;          // boundary represent lane or Node(end, start, uml, join, split etc)
        private System.Windows.Rect _bounds;  // lane bounds
        private bool _docLane;      // flowchart or unknow lane
        /// <summary>
        /// -1 means that no order number has been assigned.
        /// </summary>
        private int _indx;
        private bool _subnodeRule = false;
        /// <summary>
        /// Set by BuildSublanes when a node's SublaneID is int.MinValue. Nothing in this class
        /// clears it, so it carries over to later calls on the same lane.
        /// </summary>
        internal bool HaxMinValueSubLaneIndex;
        /// <summary>
        /// Set by BuildSublanes once a node with SublaneID int.MaxValue turns up; those nodes are
        /// put in one extra sub-lane after all the others.
        /// </summary>
        internal bool HaxMxnValueSubLaneIndex;

        private List<Lane> subLanes;
        /// <summary>
        /// True for the sub-lanes that BuildSublanes creates for explicit indexes above 0.
        /// </summary>
        private bool shiftNodes = false;

        private System.Windows.Size usedSize = new Size(0, 0);

        public Lane()
        {
            _laneObject = null;
            _laneNodes = new ArrayList();
            _role = LaneRole.Secondary;
            _bounds = new System.Windows.Rect(0, 0, 0, 0);
            _docLane = false;
            _indx = -1;
            _subnodeRule = false;
            subLanes = new List<Lane>();
        }
        public Lane(ArrayList LaneNode_ls, LaneRole Role_lane, INode node)
        {
            _laneObject = node;
            _laneNodes = LaneNode_ls;
            _role = Role_lane;
            _docLane = false;
            _indx = -1;
            _subnodeRule = false;
            subLanes = new List<Lane>();
        }

        /// <summary>
        /// Unlike the constructors above, this one and the Rect constructor do not create subLanes,
        /// so SubLanes stays null until it is assigned.
        /// </summary>
        public Lane(ArrayList LaneNode_ls, INode node)
        {
            _laneObject = node;
            _laneNodes = LaneNode_ls;
            _role = LaneRole.Secondary;
            _docLane = false;
            _indx = -1;
            _subnodeRule = false;
        }
        public Lane(Rect rf)
        {
            _laneObject = null;
            _laneNodes = new ArrayList();
            _role = LaneRole.Secondary;
            _bounds = rf;
            _docLane = false;
            _indx = -1;
            _subnodeRule = false;
        }

        /// <summary>
        /// The map is passed by ref so that a null map can be replaced with a new one the caller
        /// sees; every sub-lane built here is mapped back to this lane.
        /// </summary>
        internal List<Lane> BuildSublanes(ref Dictionary<Lane, Lane> mapSubLaneToLane)
        {
            if(mapSubLaneToLane == null)
            {
                mapSubLaneToLane = new Dictionary<Lane, Lane>();
            }

            List<Lane> subLaneList = new List<Lane>();

            // Slot 0 always exists. It takes nodes with no SublaneID, nodes whose trait does not
            // parse as an int, and the int.MinValue nodes when there are any.
            Lane defaultSubLane = new Lane();
            subLaneList.Add(defaultSubLane);

            List<INode> nodesToPut = new List<INode>();
            // This scan has to finish before any node is placed, so that every index in the lane
            // is shifted the same way.
            foreach (INode node in _laneNodes)
            {
                int minCheck;
                if (node.Traits.Contains(FlowLayoutTraits.SublaneID) &&
                    int.TryParse(node.Traits[FlowLayoutTraits.SublaneID].ToString(), out minCheck) &&
                    minCheck == int.MinValue)
                {
                    HaxMinValueSubLaneIndex = true;
                }
            }
            foreach (INode node in _laneNodes)
            {
                int subLanesCount = subLaneList.Count;
                int subLaneIndex = 0;
                if (node.Traits.Contains(FlowLayoutTraits.SublaneID))
                {
                    // A failed TryParse leaves subLaneIndex at 0, so such nodes land in sub-lane
                    // 0.
                    if (int.TryParse(node.Traits[FlowLayoutTraits.SublaneID].ToString(), out subLaneIndex))
                    {
                        // Set by the scan above whenever any node of the lane is at int.MinValue.
                        if (HaxMinValueSubLaneIndex)
                        {
                            if (subLaneIndex == int.MinValue)
                            {
                                subLaneIndex = 0;
                            }
                            else if (subLaneIndex != int.MaxValue)
                            {
                                // Shifting by one frees slot 0 for the int.MinValue nodes: IDs
                                // {MinValue, 0, 2} become 0, 1 and 3.
                                subLaneIndex++;
                            }
                        }
                        if (HaxMxnValueSubLaneIndex || (subLaneIndex == int.MaxValue))
                        {
                            HaxMxnValueSubLaneIndex = true;
                            //don't calc now
                            if (subLaneIndex == int.MaxValue)
                            {
                                nodesToPut.Add(node);
                                continue;
                            }
                        }
                        if (subLaneIndex >= subLanesCount)
                        {
                            // Empty sub-lanes fill the gap up to the index. With one sub-lane and
                            // index 2, slots 1 and 2 are added, giving three, and slot 1 stays
                            // empty.
                            for (int i = subLanesCount; i <= subLaneIndex; i++)
                            {
                                Lane actualSubLane = new Lane();
                                actualSubLane.ShiftNodes = true;

                                subLaneList.Add(actualSubLane);
                            }
                        }
                    }
                }
                else
                {
                    // Nodes without the trait are given 0, so later passes see their sub-lane
                    // explicitly.
                    node.Traits[FlowLayoutTraits.SublaneID] = subLaneIndex;
                }
                // The index is used directly as a list position, so after remapping it has to be 0
                // or more. Contains keeps a node from being listed twice in one sub-lane.
                if (!subLaneList[subLaneIndex].LaneNodes.Contains(node))
                {
                    subLaneList[subLaneIndex].LaneNodes.Add(node);
                    node.Traits[FlowLayoutTraits.Lane] = subLaneList[subLaneIndex];
                }
            }

            if (nodesToPut.Count > 0)
            {
                // All int.MaxValue nodes share this one sub-lane, which comes after the highest
                // numbered sub-lane; its ShiftNodes stays false.
                Lane actualSubLane = new Lane();
                subLaneList.Add(actualSubLane);
                foreach (INode node in nodesToPut)
                {
                    if (!actualSubLane.LaneNodes.Contains(node))
                    {
                        actualSubLane.LaneNodes.Add(node);
                        node.Traits[FlowLayoutTraits.Lane] = actualSubLane;
                    }
                }
            }

            // The height is split evenly. A lane 300 high with three sub-lanes gives each 100,
            // placed 0, 100 and 200 below the lane top, and each spans the full lane width.
            double h = Bounds.Height / subLaneList.Count;

            for (int i = 0; i < subLaneList.Count; i++)
            {
                Lane subLane = subLaneList[i];

                mapSubLaneToLane[subLane] = this;
                subLane.Bounds = new Rect(
                    Bounds.X,
                    Bounds.Y + i * h,
                    Bounds.Width,
                    h);
            }

            // The list is returned but not assigned to SubLanes.
            return subLaneList;
        }

        public void ReziseSubLanes(double dsplacementX, double dsplacementY)
        {
            for (int i = 0; i < subLanes.Count; i++)
            {
                Lane subLane = subLanes[i];
                if (subLane.LaneNodes.Count > 0)
                {
                    EnlargeLane(subLane, dsplacementX, dsplacementY);
                }
                else
                {
                    // An empty sub-lane keeps its X, its vertical position and its height but
                    // becomes 0.1 wide, so it adds almost no width.
                    subLane.Bounds = new Rect(
                        subLane.Bounds.X,
                        subLane.GetLayoutBounds().Y,
                        0.1,
                        subLane.GetLayoutBounds().Height);
                }
            }

            {
                double maxRight = 0;
                double minRight = 0;
                {
                    // The extent starts from the first sub-lane that has nodes, not from 0, so a
                    // lane lying wholly to the right of X 0 keeps its true left edge. If no
                    // sub-lane has nodes, both values stay 0.
                    if (subLanes.Count > 0)
                    {
                        for (int i = 0; i < subLanes.Count; i++)
                        {
                            Lane l = subLanes[i];
                            if (l.LaneNodes.Count > 0)
                            {

                                maxRight = l.GetLayoutBounds().Right;
                                minRight = l.GetLayoutBounds().Left;
                                break;
                            }
                        }
                    }

                    foreach (Lane l in subLanes)
                    {
                        if (l.LaneNodes.Count > 0)
                        {
                            maxRight = Math.Max(l.GetLayoutBounds().Right, maxRight);
                            minRight = Math.Min(l.GetLayoutBounds().Left, minRight);
                        }
                    }
                }
                // Every sub-lane, empty ones included, gets the shared left edge and width.
                foreach (Lane l in subLanes)
                {
                    l.Bounds = new Rect(
                        minRight,
                        l.Bounds.Y,
                        Math.Abs(maxRight - minRight),
                        l.Bounds.Height);
                }

                {
                    double tempTop = 0;
                    {
                        Lane l = new Lane();
                        if (subLanes.Count > 0)
                        {
                            l = subLanes[0];
                            tempTop = l.GetLayoutBounds().Bottom;
                        }
                        // Each sub-lane after the first is moved so its top meets the bottom of
                        // the one before, and its nodes move by the same amount. A previous bottom
                        // of 150 and a top of 170 give an offset of -20.
                        for (int i = 1; i < subLanes.Count; i++)
                        {
                            l = subLanes[i];

                            Double offsetY = 0;

                            offsetY = tempTop - l.GetLayoutBounds().Y;
                            Rect bounds = l.GetLayoutBounds();
                            bounds.Offset(0, offsetY);
                            l.Bounds = bounds;
                            foreach (Object obj in l.LaneNodes)
                            {
                                bounds = (obj as INode).GetLayoutBounds();
                                bounds.Offset(0, offsetY);
                                (obj as INode).SetLayoutBounds(bounds);
                                
                            }

                            tempTop = l.GetLayoutBounds().Bottom;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fits l around the layout bounds of its nodes, adding dsplacementX on the left and right
        /// and dsplacementY at top and bottom. The first node gives the starting extremes, so nodes
        /// far from the origin are measured correctly.
        /// </summary>
        private void EnlargeLane(Lane l, double dsplacementX, double dsplacementY)
        {
            double maxBottom = 0;
            double maxRight = 0;
            double minX = 0;
            double minY = 0;
            {
                if (l.LaneNodes.Count > 0)
                {
                    maxBottom = (l.LaneNodes[0] as INode).GetLayoutBounds().Bottom;
                    maxRight = (l.LaneNodes[0] as INode).GetLayoutBounds().Right;

                    minY = (l.LaneNodes[0] as INode).GetLayoutBounds().Y;
                    minX = (l.LaneNodes[0] as INode).GetLayoutBounds().X;
                }
                foreach (object obj in l.LaneNodes)
                {
                    if ((obj as INode).GetLayoutBounds().Right > maxRight)
                    {
                        maxRight = (obj as INode).GetLayoutBounds().Right;
                    }

                    if ((obj as INode).GetLayoutBounds().Bottom > maxBottom)
                    {
                        maxBottom = (obj as INode).GetLayoutBounds().Bottom;
                    }
                    if ((obj as INode).GetLayoutBounds().Left < minX)
                    {
                        minX = (obj as INode).GetLayoutBounds().Left;
                    }

                    if ((obj as INode).GetLayoutBounds().Top < minY)
                    {
                        minY = (obj as INode).GetLayoutBounds().Top;
                    }
                }
            }

            // Nodes spanning X 10 to 60 and Y 20 to 50, with both displacements 5, give Rect(5,
            // 15, 60, 40).
            Rect bounds = new Rect(
                minX - dsplacementX,
                minY - dsplacementY,
                Math.Abs(maxRight - minX) + 2 * dsplacementX,
                Math.Abs(maxBottom - minY) + 2 * dsplacementY);

            l.Bounds = bounds;
        }

        /// <summary>
        /// Gets/sets the nodes which are placed in this lane. 
        /// </summary>
        public ArrayList LaneNodes
        {
            get { return _laneNodes; }
            set { _laneNodes = value; }
        }

        /// <summary>
        /// Gets/sets the role of the lane - f.e Primary or Secondary lane. 
        /// </summary>
        public LaneRole Role
        {
            get { return _role; }
            set { _role = value; }
        }

        /// <summary>
        /// Gets/sets the boundary object which represents a lane(or the corresponding node(for non-modelled lanes) for the lane. 
        /// </summary>
        public Object LaneObject
        {
            get { return _laneObject; }
            set { _laneObject = value; }
        }

        /// <summary>
        /// Gets/sets the bounds of the lane. 
        /// </summary>
        public System.Windows.Rect Bounds
        {
            get { return _bounds; }
            set { _bounds = value; }
        }

        /// <summary>
        /// Getss/sets whether the Lane has no given boundary and is created by the flowchart nodes. 
        /// </summary>
        public bool DocLane
        {
            get { return _docLane; }
            set { _docLane = value; }
        }

        /// <summary>
        /// Gets/sets the index of the lane in case of the layout is left-to-right or TOP-To-BOTTOM - is on X dimension. - else on Y dimension.  
        /// </summary>
        public int OrderNumber
        {
            get
            { return _indx; }
            set { _indx = value; }
        }

        /// <summary>
        /// Gets/sets whether the lane contains nodes without labels of the lane - to be placed in a sub-lane. 
        /// </summary>
        public bool HasSubNodeRule
        {
            get { return _subnodeRule; }
            set { _subnodeRule = value; }
        }

        public List<Lane> SubLanes
        {
            get { return subLanes; }
            set { subLanes = value; }
        }
        public bool ShiftNodes
        {
            get { return shiftNodes; }
            set { shiftNodes = value; }
        }

        /// <summary>
        /// Starts at 0 by 0 and is neither read nor written by the other members of this class.
        /// </summary>
        public System.Windows.Size UsedSize
        {
            get { return usedSize; }
            set { usedSize = value; }
        }
    }
}
