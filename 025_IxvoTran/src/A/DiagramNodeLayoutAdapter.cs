/*
 * Wraps either a diagram node or one end point of a diagram link so that a layout can read and
 * change its bounds, links and hierarchy, and then writes the results back to the diagram. The
 * node overload of IMY stores the attach flags and may put the outermost composite node in place
 * of the node passed in. The link overload pins a 1x1 box on the chosen control point. PLC gathers
 * incoming and outgoing links over the node and its merged subordinates or children, and links
 * master and subordinate adapters. YFC captures the current geometry into both bounds and
 * oldBounds. After the layout sets Bounds, CFC moves the node or control point by the difference,
 * either at once or through queued animations.
 */
extern alias common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Media3D;
using common::IxvoTran.Animations;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Layout;

namespace A
{
    /// <summary>
    /// Adapts a DiagramNode or a DiagramLink end point for the layout.
    /// </summary>
    class DiagramNodeLayoutAdapter : SKC
    {
        /// <summary>
        /// The node this adapter places. After the node overload of IMY it may be the outermost
        /// composite instead of the node passed in, and it stays null for a link end point.
        /// </summary>
        DiagramNode node;
        /// <summary>
        /// bounds is what the layout reads and writes. oldBounds is the rectangle last captured by
        /// YFC or applied by CFC, and CFC moves the node by the difference between the two.
        /// </summary>
        Rect bounds, oldBounds;

        /// <summary>
        /// Set only by the link overload of IMY. When it is non-null the adapter stands for one end
        /// point of this link, and most members branch on it.
        /// </summary>
        DiagramLink link;
        /// <summary>
        /// Index into link.ControlPoints of the point this adapter reads in YFC and moves in CFC.
        /// </summary>
        int endPoint;

        /// <summary>
        /// Flags copied by the node overload of IMY. They decide whether subordinates and container
        /// children are merged into this node, and they are passed on unchanged to kkc.QC and K.CC.
        /// </summary>
        bool subordinatesAttached;
        bool objectsAttached;
        bool attachMasters;
        bool attachSubordinates;
        bool omitTreeBranching;

        /// <summary>
        /// Filled by PLC. filteredLinks holds the union of inLinks and outLinks, and RMY, VMY, MMY
        /// and NMY keep it in step with them.
        /// </summary>
        XW inLinks;
        XW outLinks;
        XW filteredLinks;

        /// <summary>
        /// Set by PLC from the master group's main item or, when attachSubordinates is false, from
        /// the node's container. The container is assigned second, so it wins when both apply.
        /// </summary>
        DW master;
        /// <summary>
        /// Created lazily by AddSubordinate, so it stays null when the node has no subordinates.
        /// </summary>
        PW subordinates;

        public DiagramNodeLayoutAdapter()
        {
        }

        /// <summary>
        /// Walks the MasterItem chain upward from nn and returns the top node. It returns null as
        /// soon as a master is not a DiagramNode. When nodes is non-null, it stops at the last node
        /// whose master is missing from nodes. On a cycle it returns nn, or throws if a node on the
        /// path is frozen. Example: A-&gt;B-&gt;A with neither frozen gives A, and A-&gt;B-&gt;C
        /// with B and C in nodes gives C.
        /// </summary>
        static DiagramNode GetComposite(DiagramNode nn, IDictionary nodes)
        {
            DiagramNode input = nn;
            // Nodes visited so far, used to detect a cycle in the master chain.
            ArrayList list = new ArrayList();
            list.Add(input);

            while (input.MasterItem != null)
            {
                if (!(input.MasterItem is DiagramNode))
                    return null;

                DiagramNode next = input.MasterItem as DiagramNode;
                if (nodes != null)
                if (!nodes.Contains(next))
                    break;

                input = next;
                if (!list.Contains(input))
                {
                    list.Add(input);
                    continue;
                }

                // A cycle was reached. It is an error only when a node on the path is frozen;
                // otherwise nn itself is returned.
                bool fixedNodeFound = false;
                foreach (DiagramNode node in list)
                {
                    if (node.Frozen)
                    {
                        fixedNodeFound = true;
                        break;
                    }
                }

                if (fixedNodeFound)
                    throw new InvalidOperationException(Res.GetString("ExCircularMasterRelation"));

                return nn;
            }

            return input;
        }

        /// <summary>
        /// Works like the overload above, but whenever that overload gives back nn itself, the
        /// chain is walked again. That happens when nn has no master, its first master is outside
        /// nodes, or the chain is an unfrozen cycle. The second walk stops at the first master that
        /// already has an entry in kkc, or at the first node seen twice. Example: for
        /// nn-&gt;B-&gt;C-&gt;B with none frozen and none in kkc, the first pass returns nn and
        /// this pass returns B.
        /// </summary>
        public static DiagramNode GetComposite(DiagramNode nn, IDictionary nodes,
            Dictionary<DiagramNode, DW> kkc)
        {
            DiagramNode input = GetComposite(nn, nodes);

            ArrayList list = new ArrayList();
            list.Add(input);

            if (input == nn)
            {
                input = nn;
                while (input.MasterItem != null)
                {
                    if (!(input.MasterItem is DiagramNode))
                        return null;

                    DiagramNode next = input.MasterItem as DiagramNode;

                    if (nodes != null)
                        if (!nodes.Contains(next))
                            break;

                    input = next;
                    // A master already keyed in kkc ends the walk before any node higher up is
                    // reached.
                    if (kkc.ContainsKey(input))
                        return input;

                    // A repeat means the chain loops, and the repeated node ends the walk.
                    if (list.Contains(input))
                        return input;

                    list.Add(input);
                    continue;
                }
            }

            return input;
        }

        /// <summary>
        /// Prepares the adapter for a diagram node but neither gathers links nor reads bounds; PLC,
        /// which ends with YFC, does both afterwards.
        /// </summary>
        public void IMY(DiagramNode nn, bool subordinatesAttached, bool objectsAttached,
            bool attachMasters, bool attachSubordinates, bool omitTreeBranching, TFC K)
        {
            node = nn;
            this.subordinatesAttached = subordinatesAttached;
            this.objectsAttached = objectsAttached;
            this.attachMasters = attachMasters;
            this.attachSubordinates = attachSubordinates;
            this.omitTreeBranching = omitTreeBranching;

            // Outermost master of nn within K.Items, or null when some master is not a
            // DiagramNode. It replaces nn in node only when it is non-null and either
            // subordinatesAttached is set, or it is a container and attachSubordinates is set.
            DiagramNode outerNode = GetComposite(nn, K.Items);

            // if composite node we have treat as single unite
            if ((subordinatesAttached || outerNode is ContainerNode && attachSubordinates) && outerNode != null)
                this.node = outerNode;

            // The 3D position is read from nn, not from a composite that may now be in node, and
            // only when nn has a locally set value.
            if (nn.ReadLocalValue(DiagramView3D.Position3DProperty) !=
                DependencyProperty.UnsetValue)
                Position3D = DiagramView3D.GetPosition3D(nn);
        }

        /// <summary>
        /// Prepares the adapter for end point iPoint of link, giving it empty link lists and the
        /// 1x1 box from YFC. PLC throws for such an adapter.
        /// </summary>
        public void IMY(DiagramLink link, int iPoint)
        {
            this.link = link;
            this.endPoint = iPoint;

            inLinks = new XW();
            outLinks = new XW();
            filteredLinks = new XW();

            YFC();
        }

        /// <summary>
        /// Gathers links and hierarchy for a node adapter, then resets bounds with YFC.
        /// </summary>
        public override void PLC(TFC kkc)
        {
            if (link != null)
                throw new InvalidOperationException();

            // Both lists are replaced, so links added earlier through RMY or MMY are dropped.
            inLinks = AddIncomingLinks(kkc);
            outLinks = AddOutgoingLinks(kkc);

            filteredLinks = new XW();
            filteredLinks.AddRange(inLinks);
            filteredLinks.AddRange(outLinks);

            // Masters and subordinates become separate adapters only when they are not already
            // merged into this node.
            if (!subordinatesAttached)
            {
                if (node.MasterGroup != null && node.MasterGroup.MainItem is DiagramNode)
                    master = kkc.QC(node.MasterGroup.MainItem as DiagramNode, subordinatesAttached,
                        objectsAttached, attachMasters, attachSubordinates, omitTreeBranching);

                // add subordinates of the new node
                if (node.SubordinateGroup != null)
                {
                    foreach (DiagramNode nn in node.SubordinateGroup.AttachedNodes)
                    {
                        DW dw = kkc.QC(nn, subordinatesAttached, objectsAttached,
                            attachMasters, attachSubordinates, omitTreeBranching);

                        if (dw != null)
                            AddSubordinate(dw);
                    }
                }
            }

            // With children not merged in, the container becomes the master, overwriting a
            // master-group master set above. Each child becomes a subordinate.
            if (!attachSubordinates)
            {
                if (node.Container != null)
                    master = kkc.QC(node.Container, subordinatesAttached, objectsAttached,
                        attachMasters, attachSubordinates, omitTreeBranching);

                if (node is ContainerNode)
                    foreach (DiagramNode nn in (node as ContainerNode).Children)
                    {
                        DW dw = kkc.QC(nn, subordinatesAttached, objectsAttached,
                            attachMasters, attachSubordinates, omitTreeBranching);

                        if (dw != null)
                            AddSubordinate(dw);
                    }
            }

            // Resets bounds and oldBounds from the diagram, so a CFC that follows with an
            // unchanged Bounds moves nothing beyond the delta.
            YFC();
        }

        public override Rect Bounds
        {
            get
            {
                return bounds;
            }
            set
            {
                bounds = value;
            }
        }

        /// <summary>
        /// Writes the layout result back without animation. For a link end, the control point is
        /// set to the center of bounds plus the delta: bounds (10,20,1,1) with delta (5,0) gives
        /// (15.5, 20.5). For a node with updateNodes set, the drawing bounds become bounds shifted
        /// by the delta. Otherwise the node is moved by the change since oldBounds plus the delta:
        /// old Left 100, new Left 130 and deltaX 10 move it by 40.
        /// </summary>
        public override void CFC(bool updateNodes, double deltaX, double deltaY)
        {
            if (link != null)
            {
                link.ControlPoints[endPoint] = new Point(
                    bounds.Location.X + bounds.Width / 2 + deltaX,
                    bounds.Location.Y + bounds.Height / 2 + deltaY);

                link.UpdateFromPoints();
                return;
            }

            if (updateNodes)
                node.SetDrawingBounds(new Rect(
                    bounds.X + deltaX,
                    bounds.Y + deltaY,
                    bounds.Width,
                    bounds.Height));
            else
                node.MoveBy(
                    bounds.Left - oldBounds.Left + deltaX,
                    bounds.Top - oldBounds.Top + deltaY);

            // The applied rectangle becomes the new baseline, so calling again without a new
            // Bounds shifts the node only by the delta.
            oldBounds = bounds;
            if (Position3D != null)
                DiagramView3D.SetPosition3D(node, Position3D.Value);
        }

        /// <summary>
        /// Same write-back as the overload above, but node changes are queued into animations
        /// instead of being applied, while a link end point still moves at once. Nothing is queued
        /// when the node neither moves nor, in the updateNodes case, changes size.
        /// </summary>
        public override void CFC(bool updateNodes, double deltaX, double deltaY, AnimationOptions options, List<Animation> animations)
        {
            if (link != null)
            {
                link.ControlPoints[endPoint] = new Point(
                    bounds.Location.X + bounds.Width / 2 + deltaX,
                    bounds.Location.Y + bounds.Height / 2 + deltaY);

                link.UpdateFromPoints();
                return;
            }

            if (updateNodes)
            {
                // The offset is measured from the old location, so ToValue is bounds' location
                // plus the delta: old X 100, new X 130 and deltaX 10 animate from 100 to 140.
                double offsetX = bounds.Left - this.oldBounds.Left + deltaX;
                double offsetY = bounds.Top - this.oldBounds.Top + deltaY;

                // Only duration, animation type and easing are copied from options; the from and
                // to points are set for this node.
                AnimationOptions dragOptions = new AnimationOptions();
                dragOptions.Duration = options.Duration;
                dragOptions.AnimationType = options.AnimationType;
                dragOptions.EasingType = options.EasingType;
                dragOptions.FromValue = new Point(oldBounds.X, oldBounds.Y);
                dragOptions.ToValue = new Point(oldBounds.X + offsetX, oldBounds.Y + offsetY);

                // The sizes are copied into locals because the lambda runs later, after oldBounds
                // has been overwritten below.
                double oldWidth = oldBounds.Width;
                double newWidth = bounds.Width;
                double oldHeight = oldBounds.Height;
                double newHeight = bounds.Height;

                if ((dragOptions.FromValue != dragOptions.ToValue)
                    || (oldBounds.Width != bounds.Width)
                    || (oldBounds.Height != bounds.Height))
                    animations.Add(new Animation(
                        node,
                        dragOptions,
                        (a, progress) =>
                        {
                            Point from = (Point) a.Options.FromValue;
                            Point to = (Point) a.Options.ToValue;

                            // interpolate linearly between 'from' and 'to'
                            node.SetBounds(new Rect(
                                from.X + (to.X - from.X) * progress,
                                from.Y + (to.Y - from.Y) * progress,
                                oldWidth + (newWidth - oldWidth) * progress,
                                oldHeight + (newHeight - oldHeight) * progress));
                        }
                        ));
            }
            else
            {
                // Position-only move: the size is left alone, and UpdatePosition interpolates X
                // and Y.
                double deltaSizeX = bounds.Left - this.oldBounds.Left + deltaX;
                double deltaSizeY = bounds.Top - this.oldBounds.Top + deltaY;

                AnimationOptions dragOptions = new AnimationOptions();
                dragOptions.Duration = options.Duration;
                dragOptions.AnimationType = options.AnimationType;
                dragOptions.EasingType = options.EasingType;

                dragOptions.FromValue = new Point(oldBounds.X, oldBounds.Y);
                dragOptions.ToValue = new Point(oldBounds.X + deltaSizeX, oldBounds.Y + deltaSizeY);


                if (dragOptions.FromValue != dragOptions.ToValue)
                    animations.Add(new Animation(
                        node,
                        dragOptions,
                        UpdatePosition
                        ));
            }

            // The baseline moves at once, although the node reaches it only when the animation
            // ends.
            oldBounds = bounds;
        }


        /// <summary>
        /// Reads the current geometry into bounds and sets oldBounds to the same value.
        /// </summary>
        public override void YFC()
        {
            if (link != null)
            {
                Point pt = link.ControlPoints[endPoint];
                // A 1x1 box centered on the control point, so Center gives the point back: (40,60)
                // yields (39.5, 59.5, 1, 1).
                bounds = new Rect(pt.X - 0.5, pt.Y - 0.5, 1, 1);
            }
            else
            {
                // The unrotated bounds serve only as input to HorzRankClusterInfo; each branch
                // ends with a rotated rectangle.
                bounds = node.GetBounds();
                Rect rotated = node.GetRotatedBounds();

                if (node is ContainerNode && attachSubordinates)
                    bounds = rotated;
                else if (subordinatesAttached)
                {
                    // With subordinates merged in, the node fills rci, and its RotatedBounds
                    // becomes the bounds.
                    HorzRankClusterInfo rci = new HorzRankClusterInfo(bounds, rotated);
                    node.GetRankClusterInfo(rci);
                    bounds = rci.RotatedBounds;
                }
                else
                    bounds = rotated;

                // Refreshes the 3D position, so CFC writes back the current value unless it has
                // been changed.
                if (node.ReadLocalValue(DiagramView3D.Position3DProperty) !=
                    DependencyProperty.UnsetValue)
                    Position3D = DiagramView3D.GetPosition3D(node);
            }

            oldBounds = bounds;
        }

        /// <summary>
        /// Collects outgoing links from the node and, depending on the flags, from its attached
        /// subordinates and container children at every depth. A link is kept only if it is
        /// connected, is not ignored by layout, and starts at a non-frozen member. It must also
        /// reach a non-frozen target and either end outside that set of nodes or be a self-loop
        /// while attachMasters is false.
        /// </summary>
        XW AddOutgoingLinks(TFC K)
        {
            XW list = new XW();
            DiagramNodeCollection stack = new DiagramNodeCollection();
            stack.Add(node);

            // The index loop also visits nodes appended during the loop, so nested subordinates
            // and children are reached. The Contains checks keep each node once and stop cycles.
            for (int iNode = 0; iNode < stack.Count; iNode++)
            {
                DiagramNode nn = stack[iNode];

                if (subordinatesAttached)
                    if (nn.SubordinateGroup != null)
                        foreach (DiagramNode sub in nn.SubordinateGroup.AttachedNodes)
                            if (!stack.Contains(sub))
                                stack.Add(sub);

                ContainerNode cont = nn as ContainerNode;
                if (cont != null && attachSubordinates)
                    foreach (DiagramNode child in cont.Children)
                        if (!stack.Contains(child))
                            stack.Add(child);
            }

            foreach (DiagramNode nn in stack)
            {
                if (nn.Frozen)
                    continue;

                foreach (DiagramLink dl in nn.GetAllOutgoingLinks())
                {
                    if (dl.IgnoreLayout || !dl.IsConnected)
                        continue;

                    // In merged modes the frozen check uses the destination's outermost master, or
                    // the destination itself when GetComposite returns null.
                    DiagramNode destinationMaster = GetComposite(dl.Destination, K.Items);
                    if (subordinatesAttached || (destinationMaster is ContainerNode && attachSubordinates))
                    {
                        if (destinationMaster == null)
                            destinationMaster = dl.Destination;
                        if (destinationMaster.Frozen)
                            continue;
                    }
                    else if (dl.Destination.Frozen)
                        continue;

                    // Links between two members of the set are skipped, except a node's link to
                    // itself when attachMasters is false. A null result from K.CC is not added.
                    if (!stack.Contains(dl.Destination) || (!attachMasters && dl.Origin == dl.Destination))
                    {
                        VW nodeLink = K.CC(dl, subordinatesAttached, objectsAttached, attachMasters, attachSubordinates, omitTreeBranching);
                        if (nodeLink != null)
                            list.Add(nodeLink);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Mirror of AddOutgoingLinks for incoming links, with the origin taking the place of the
        /// destination in each check.
        /// </summary>
        XW AddIncomingLinks(TFC K)
        {
            XW list = new XW();
            DiagramNodeCollection stack = new DiagramNodeCollection();
            stack.Add(node);

            for (int iNode = 0; iNode < stack.Count; iNode++)
            {
                DiagramNode nn = stack[iNode];

                if (subordinatesAttached)
                    if (nn.SubordinateGroup != null)
                        foreach (DiagramNode sub in nn.SubordinateGroup.AttachedNodes)
                            if (!stack.Contains(sub))
                                stack.Add(sub);

                ContainerNode cont = nn as ContainerNode;
                if (cont != null && attachSubordinates)
                    foreach (DiagramNode child in cont.Children)
                        if (!stack.Contains(child))
                            stack.Add(child);
            }

            foreach (DiagramNode nn in stack)
            {
                if (nn.Frozen)
                    continue;

                foreach (DiagramLink dl in nn.GetAllIncomingLinks())
                {
                    if (dl.IgnoreLayout || !dl.IsConnected)
                        continue;

                    DiagramNode originMaster = GetComposite(dl.Origin, K.Items);

                    if (subordinatesAttached || (originMaster is ContainerNode && attachSubordinates))
                    {
                        if (originMaster == null)
                            originMaster = dl.Origin;
                        if (originMaster.Frozen)
                            continue;
                    }
                    else if (dl.Origin.Frozen)
                        continue;

                    if (!stack.Contains(dl.Origin) || (!attachMasters && dl.Origin == dl.Destination))
                    {
                        VW nodeLink = K.CC(dl, subordinatesAttached, objectsAttached, attachMasters, attachSubordinates, omitTreeBranching);
                        if (nodeLink != null)
                            list.Add(nodeLink);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Adds an incoming link once, mirroring it into filteredLinks. It does nothing while
        /// inLinks is null, as it is for a node adapter before PLC.
        /// </summary>
        public void RMY(VW link)
        {
            if (inLinks == null)
                return;

            if (inLinks.Contains(link))
                return;

            inLinks.Add(link);
            filteredLinks.Add(link);
        }

        /// <summary>
        /// Removes an incoming link from inLinks and filteredLinks. An absent link or a null list
        /// is ignored.
        /// </summary>
        public void VMY(VW link)
        {
            if (inLinks == null)
                return;

            if (!inLinks.Contains(link))
                return;

            inLinks.Remove(link);
            filteredLinks.Remove(link);
        }

        /// <summary>
        /// Adds an outgoing link once, mirroring it into filteredLinks. It does nothing while
        /// outLinks is null.
        /// </summary>
        public void MMY(VW link)
        {
            if (outLinks == null)
                return;

            if (outLinks.Contains(link))
                return;

            outLinks.Add(link);
            filteredLinks.Add(link);
        }

        /// <summary>
        /// Removes an outgoing link from outLinks and filteredLinks. An absent link or a null list
        /// is ignored.
        /// </summary>
        public void NMY(VW link)
        {
            if (outLinks == null)
                return;

            if (!outLinks.Contains(link))
                return;

            outLinks.Remove(link);
            filteredLinks.Remove(link);
        }

        /// <summary>
        /// With objects attached, OutLinks and InLinks return the same combined list, so direction
        /// is not distinguished.
        /// </summary>
        public override XW OutLinks
        {
            get { return objectsAttached ? filteredLinks : outLinks; }
        }

        public override XW InLinks
        {
            get { return objectsAttached ? filteredLinks : inLinks; }
        }

        public override IDictionary Traits
        {
            get { return link == null ? node.LayoutTraits : link.LayoutTraits; }
        }

        /// <summary>
        /// A link end point carries no weight.
        /// </summary>
        public override double Weight
        {
            get { return (link == null) ? node.Weight : 0; }
        }

        public override object Owner
        {
            get { return node; }
        }

        /// <summary>
        /// A link end point has no node and so is never frozen.
        /// </summary>
        public override bool IsFrozen
        {
            get { return node != null && node.Frozen; }
        }
        /// <summary>
        /// The node's flag takes precedence; the link's flag is used only when no node is set.
        /// </summary>
        public override bool IgnoreLayout
        {
            get
            {
                if (node != null)
                    return node.IgnoreLayout;
                return (link != null && link.IgnoreLayout);
            }
        }

        public DiagramNode Node
        {
            get { return this.node; }
        }

        /// <summary>
        /// Keeps the dictionary on the item itself under JB.J, replacing any value that is not a
        /// Hashtable, so repeated calls return the same map.
        /// </summary>
        public override IDictionary RuntimeData
        {
            get
            {
                DiagramItem item = node;
                if (link != null)
                    item = link;

                IDictionary map = item.GetLayoutValue(JB.J) as IDictionary;
                if (!(map is Hashtable))
                {
                    map = new Hashtable();
                    item.SetLayoutValue(JB.J, map);
                }

                return map;
            }
        }

        public override Point Center
        {
            get
            {
                return IxvoTran.Utilities.PS(bounds);
            }
            // Keeps the size and moves bounds so that value is its center: width 40, height 20 and
            // value (100,50) give (80, 40, 40, 20).
            set
            {
                bounds = new Rect(
                    value.X - Bounds.Width / 2.0,
                    value.Y - Bounds.Height / 2.0,
                    Bounds.Width,
                    Bounds.Height);
            }
        }

        public override DW Master
        {
            get { return master; }
        }

        public override PW Subordinates
        {
            get { return subordinates; }
        }

        void AddSubordinate(DW item)
        {
            if (subordinates == null)
                subordinates = new PW();

            subordinates.Add(item);
        }

        /// <summary>
        /// other must be a DiagramNodeLayoutAdapter or the cast throws. An adapter without a node
        /// compares equal to any other; the rest are ordered by RuntimeIndex.
        /// </summary>
        public override int CompareTo(DW other)
        {
            DiagramNodeLayoutAdapter o = (DiagramNodeLayoutAdapter)other;
            if (this.node == null || o.node == null) return 0;
            return this.node.RuntimeIndex.CompareTo(o.node.RuntimeIndex);
        }

        /// <summary>
        /// Animation callback that only moves the node. Progress 0 gives FromValue and 1 gives
        /// ToValue, so 0.5 between (100,0) and (140,0) gives (120,0).
        /// </summary>
        private void UpdatePosition(Animation a, double progress)
        {
            Point from = (Point)a.Options.FromValue;
            Point to = (Point)a.Options.ToValue;

            // interpolate linearly between 'from' and 'to'
            node.SetBounds(
                from.X + (to.X - from.X) * progress,
                from.Y + (to.Y - from.Y) * progress);
        }
    }
}
