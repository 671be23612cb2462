/*
 * Adapts diagram items to the vertex and edge types a layout algorithm works on. LayoutVertexBase
 * sets out the vertex contract and stores an optional 3D position and a virtual flag.
 * DiagramNodeVertex stands for either a diagram node or one control point of a link. For a node,
 * LFR fixes the represented node and flags, PGQ gathers its links and master/subordinate vertices
 * through the graph's BQ and QQ, and BJQ reads bounds from the diagram. ACQ later writes the new
 * bounds back, either at once or as queued animations, measured against the bounds BJQ or the last
 * ACQ recorded. VirtualNodeVertex wraps an XS item with its own dictionaries and scans graph.Links
 * for its edges; LayoutEdgeBase is the abstract edge counterpart.
 */
extern alias common;
using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;

namespace A
{
    /// <summary>
    /// Abstract vertex: subclasses supply bounds, links, relationships and diagram data, while this
    /// base holds only Position3D and IsVirtual and gives ACQ, BJQ and ECQ do-nothing or
    /// pass-through defaults.
    /// </summary>
    internal abstract class LayoutVertexBase : TT, DT, IComparable<TT>, OJQ
    {
        /// <summary>
        /// In both subclasses this fills the link lists from the graph; DiagramNodeVertex needs its
        /// node-form LFR to have run first.
        /// </summary>
        public abstract void PGQ(MJQ graph);

        public abstract System.Windows.Rect Bounds { get; set; }

        /// <summary>
        /// Both subclasses return the combined in-and-out list here when their undirected flag is
        /// set.
        /// </summary>
        public abstract VT OutLinks { get; }

        public abstract VT InLinks { get; }

        public abstract System.Windows.Point Center { get; set; }

        public abstract TT Master { get; }

        public abstract IT Subordinates { get; }

        public abstract System.Collections.IDictionary Traits { get; }

        public abstract double Weight { get; }

        public abstract System.Collections.IDictionary RuntimeData { get; }

        /// <summary>
        /// Null means no 3D position was copied from the diagram; ACQ writes it back only when it
        /// has a value.
        /// </summary>
        private System.Nullable<System.Windows.Media.Media3D.Point3D> position3D;

        private bool isVirtual;

        public System.Nullable<System.Windows.Media.Media3D.Point3D> Position3D
        {
            get { return position3D; }
            set { position3D = value; }
        }

        /// <summary>
        /// Pass-through default that subclasses may override to report a different rectangle than
        /// Bounds.
        /// </summary>
        public virtual System.Windows.Rect ECQ()
        {
            return Bounds;
        }

        /// <summary>
        /// Shorthand for writing back without resizing and with a zero offset.
        /// </summary>
        public void ACQ()
        {
            ACQ(false, 0, 0);
        }

        /// <summary>
        /// Does nothing here; DiagramNodeVertex overrides it to push bounds to the diagram.
        /// </summary>
        public virtual void ACQ(bool resize, double offsetX, double offsetY)
        {
        }

        public virtual void ACQ(bool resize, double offsetX, double offsetY, common::IxvoTran.Animations.AnimationOptions animationOptions, List<common::IxvoTran.Animations.Animation> animations)
        {
        }

        public abstract object Owner { get; }

        public virtual bool IsVirtual
        {
            get { return isVirtual; }
            set { isVirtual = value; }
        }

        /// <summary>
        /// No-op by default; DiagramNodeVertex uses it to re-read bounds from the diagram and reset
        /// its baseline.
        /// </summary>
        public virtual void BJQ()
        {
        }

        public abstract bool IsFrozen { get; }

        public abstract bool IgnoreLayout { get; }

        /// <summary>
        /// Each subclass casts other to its own type, so vertices of different subclasses must not
        /// be compared.
        /// </summary>
        public abstract int CompareTo(TT other);
    }

    /// <summary>
    /// Wraps either a diagram node (node-form LFR) or a single control point of a link (link-form
    /// LFR); a non-null link field selects control-point mode, in which node stays null.
    /// </summary>
    internal class DiagramNodeVertex : LayoutVertexBase
    {
        private IxvoTran.Diagramming.Wpf.DiagramNode node;

        public DiagramNodeVertex()
        {
        }

        /// <summary>
        /// Walks the MasterItem chain upward. It returns null as soon as a master is not a
        /// DiagramNode, and stops at the last node whose master lies outside a non-null items. On a
        /// loop it throws if any visited node is frozen and otherwise returns startNode. Example:
        /// A→B→C with C masterless gives C; if items lacks C it gives B.
        /// </summary>
        private static IxvoTran.Diagramming.Wpf.DiagramNode FindTopMaster(IxvoTran.Diagramming.Wpf.DiagramNode startNode, System.Collections.IDictionary items)
        {
            IxvoTran.Diagramming.Wpf.DiagramNode current = startNode;
            // Holds every node seen on the chain so a loop back to an earlier node can be
            // detected.
            System.Collections.ArrayList visited = new System.Collections.ArrayList();
            int index = visited.Add(current);
            for (; current.MasterItem != null; )
            {
                if (!(current.MasterItem is IxvoTran.Diagramming.Wpf.DiagramNode))
                    return null;
                IxvoTran.Diagramming.Wpf.DiagramNode masterNode = (IxvoTran.Diagramming.Wpf.DiagramNode)current.MasterItem;
                if (items != null && !items.Contains(masterNode))
                    break;
                current = masterNode;
                // Example loop A→B→A: visited holds A and B, current is A again, so the chain is
                // cyclic.
                if (visited.Contains(current))
                {
                    bool hasFrozen = false;
                    foreach (IxvoTran.Diagramming.Wpf.DiagramNode visitedNode in visited)
                    {
                        if (visitedNode.Frozen)
                        {
                            hasFrozen = true;
                            break;
                        }
                    }
                    if (hasFrozen)
                        throw new InvalidOperationException(BXQ.U(42355));
                    // A loop with no frozen member makes startNode count as its own top master.
                    return startNode;
                }
                int addedIndex = visited.Add(current);
            }
            return current;
        }

        /// <summary>
        /// Resolves which node startNode maps to. A distinct top master from FindTopMaster (or
        /// null) is returned directly. When FindTopMaster gives back startNode itself (no master,
        /// first master outside items, or a loop), the chain is walked again. That walk stops at
        /// the first ancestor already in nodeMap or at the first repeat.
        /// </summary>
        public static IxvoTran.Diagramming.Wpf.DiagramNode NFR(IxvoTran.Diagramming.Wpf.DiagramNode startNode, System.Collections.IDictionary items, System.Collections.Generic.Dictionary<IxvoTran.Diagramming.Wpf.DiagramNode, TT> nodeMap)
        {
            IxvoTran.Diagramming.Wpf.DiagramNode current = FindTopMaster(startNode, items);
            var list = new System.Collections.ArrayList();
            int index = list.Add(current);
            System.Collections.ArrayList visited = list;
            // Only reached when startNode was its own top master, so the second walk looks for an
            // ancestor that already owns a vertex.
            if (current == startNode)
            {
                current = startNode;
                for (; current.MasterItem != null; )
                {
                    if (!(current.MasterItem is IxvoTran.Diagramming.Wpf.DiagramNode))
                        return null;
                    IxvoTran.Diagramming.Wpf.DiagramNode masterNode = current.MasterItem as IxvoTran.Diagramming.Wpf.DiagramNode;
                    if (items != null && !items.Contains(masterNode))
                        break;
                    current = masterNode;
                    // An ancestor that already has a vertex wins over anything further up the
                    // chain.
                    if (nodeMap.ContainsKey(current))
                        return current;
                    // visited starts with startNode, so meeting it again means the chain looped;
                    // the repeated node is returned.
                    if (visited.Contains(current))
                        return current;
                    visited.Add(current);
                }
            }
            return current;
        }

        /// <summary>
        /// Sets up a node vertex. With mergeGroups, or when the top master is a ContainerNode and
        /// mergeContainers is set, the vertex represents that top master, so a whole group or
        /// container becomes one vertex. A null top master (non-node master) keeps diagramNode. The
        /// flags are stored for the later PGQ, BJQ and link collection.
        /// </summary>
        public void LFR(IxvoTran.Diagramming.Wpf.DiagramNode diagramNode, bool mergeGroups, bool undirected, bool skipInternalLinks, bool mergeContainers, bool extraFlag, MJQ graph)
        {
            node = diagramNode;
            this.mergeGroups = mergeGroups;
            this.undirected = undirected;
            this.skipInternalLinks = skipInternalLinks;
            this.mergeContainers = mergeContainers;
            this.extraFlag = extraFlag;
            IxvoTran.Diagramming.Wpf.DiagramNode topMaster = FindTopMaster(diagramNode, graph.Items);
            if (this.mergeGroups || topMaster is IxvoTran.Diagramming.Wpf.ContainerNode && mergeContainers)
            {
                if (topMaster != null)
                    node = topMaster;
            }
            // ReadLocalValue distinguishes an explicitly set 3D position from the default, so
            // Position3D stays null unless one was set on diagramNode itself.
            if (diagramNode.ReadLocalValue(IxvoTran.Diagramming.Wpf.DiagramView3D.Position3DProperty) != System.Windows.DependencyProperty.UnsetValue)
                Position3D = IxvoTran.Diagramming.Wpf.DiagramView3D.GetPosition3D(diagramNode);
        }

        /// <summary>
        /// Non-null only for control-point vertices; most members test it to choose between link
        /// and node behaviour.
        /// </summary>
        private IxvoTran.Diagramming.Wpf.DiagramLink link;

        /// <summary>
        /// Index into link.ControlPoints of the point this vertex stands for; BJQ reads it and ACQ
        /// writes it.
        /// </summary>
        private int controlPointIndex;

        /// <summary>
        /// Sets up a control-point vertex with empty link lists and lets BJQ capture the point; PGQ
        /// must not be called afterwards because it throws for link vertices.
        /// </summary>
        public void LFR(IxvoTran.Diagramming.Wpf.DiagramLink diagramLink, int pointIndex)
        {
            link = diagramLink;
            controlPointIndex = pointIndex;
            inLinks = new VT();
            outLinks = new VT();
            allLinks = new VT();
            BJQ();
        }

        /// <summary>
        /// Builds the vertex's edges and relationships for a node vertex. allLinks is the incoming
        /// list followed by the outgoing one. Unmerged groups give a master from the group's main
        /// item and subordinates from attached nodes; unmerged containers do the same with the
        /// container and its children. Vertices BQ returns as null are not added as subordinates.
        /// </summary>
        public override void PGQ(MJQ graph)
        {
            // Control-point vertices carry no graph links of their own.
            if (link != null)
                throw new System.InvalidOperationException();
            inLinks = CollectIncomingLinks(graph);
            outLinks = CollectOutgoingLinks(graph);
            allLinks = new VT();
            allLinks.AddRange(inLinks);
            allLinks.AddRange(outLinks);
            if (!mergeGroups)
            {
                if (node.MasterGroup != null)
                {
                    if (node.MasterGroup.MainItem is IxvoTran.Diagramming.Wpf.DiagramNode)
                        master = graph.BQ((IxvoTran.Diagramming.Wpf.DiagramNode)node.MasterGroup.MainItem, mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag);
                }
                if (node.SubordinateGroup != null)
                {
                    foreach (IxvoTran.Diagramming.Wpf.DiagramNode attached in node.SubordinateGroup.AttachedNodes)
                    {
                        IxvoTran.Diagramming.Wpf.DiagramNode attachedNode = attached;
                        TT vertex = graph.BQ(attachedNode, mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag);
                        if (vertex != null)
                            AddSubordinate(vertex);
                    }
                }
            }
            // Runs after the group step, so a node with both a master group and a container ends
            // up with the container's vertex as master.
            if (!mergeContainers)
            {
                if (node.Container != null)
                {
                    master = graph.BQ(node.Container, mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag);
                }
                IxvoTran.Diagramming.Wpf.ContainerNode container = node as IxvoTran.Diagramming.Wpf.ContainerNode;
                if (container != null)
                {
                    foreach (IxvoTran.Diagramming.Wpf.DiagramNode child in container.Children)
                    {
                        IxvoTran.Diagramming.Wpf.DiagramNode childNode = child;
                        TT vertex = graph.BQ(childNode, mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag);
                        if (vertex != null)
                            AddSubordinate(vertex);
                    }
                }
            }
            // Refreshes bounds and resets previousBounds once the relationships are known.
            BJQ();
        }

        private VT outLinks, allLinks, inLinks;

        /// <summary>
        /// Vertex of the group main item or of the container, assigned in PGQ; stays null
        /// otherwise.
        /// </summary>
        private TT master;

        /// <summary>
        /// Null until AddSubordinate creates it, so a vertex without subordinates returns null
        /// rather than an empty list.
        /// </summary>
        private IT subordinates;

        /// <summary>
        /// Stores the layout result only; the diagram is not touched until ACQ.
        /// </summary>
        public override System.Windows.Rect Bounds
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
        /// Writes the layout result back to the diagram. A control point takes the centre of its
        /// 1x1 bounds. A node is either resized to bounds or moved by the difference from
        /// previousBounds.
        /// </summary>
        public override void ACQ(bool resize, double offsetX, double offsetY)
        {
            if (link != null)
            {
                // BJQ centred the 1x1 bounds on the point; the point written here is that centre
                // plus the offset.
                link.ControlPoints[controlPointIndex] = new System.Windows.Point(bounds.Location.X + bounds.Width / 2 + offsetX, bounds.Location.Y + bounds.Height / 2 + offsetY);
                link.UpdateFromPoints();
            }
            else
            {
                // Example without resize: previousBounds at (10,20), bounds at (50,20), offset
                // (5,0) passes (45,0) to ZXR. With resize the full rectangle shifted by the offset
                // goes to HXR instead.
                if (resize)
                    node.HXR(new System.Windows.Rect(bounds.X + offsetX, bounds.Y + offsetY, bounds.Width, bounds.Height));
                else
                    node.ZXR(bounds.Left - previousBounds.Left + offsetX, bounds.Top - previousBounds.Top + offsetY);
                // Makes the next write relative to this state; calling ACQ again with unchanged
                // bounds passes only the offset as the delta.
                previousBounds = bounds;
                // Only a 3D position that was read from the diagram (or set by the layout) is
                // written back.
                if (this.Position3D.HasValue)
                    IxvoTran.Diagramming.Wpf.DiagramView3D.SetPosition3D(node, this.Position3D.Value);
            }
        }

        /// <summary>
        /// Same write-back as the plain ACQ, but node changes are appended to animations as
        /// Animation objects instead of being applied; control points are still set at once.
        /// Duration, animation type and easing are copied from animationOptions into new options
        /// per node.
        /// </summary>
        public override void ACQ(bool resize, double offsetX, double offsetY, common::IxvoTran.Animations.AnimationOptions animationOptions, List<common::IxvoTran.Animations.Animation> animations)
        {
            if (link != null)
            {
                link.ControlPoints[controlPointIndex] = new System.Windows.Point(bounds.Location.X + bounds.Width / 2 + offsetX, bounds.Location.Y + bounds.Height / 2 + offsetY);
                link.UpdateFromPoints();
            }
            else
            {
                if (resize)
                {
                    // ToValue works out to bounds' top-left plus the offset. Example: previous
                    // (10,20), bounds (50,30), offset (0,0) animates from (10,20) to (50,30).
                    double dx = bounds.Left - previousBounds.Left + offsetX;
                    double dy = bounds.Top - previousBounds.Top + offsetY;
                    common::IxvoTran.Animations.AnimationOptions options = new common::IxvoTran.Animations.AnimationOptions();
                    options.Duration = animationOptions.Duration;
                    options.AnimationType = animationOptions.AnimationType;
                    options.EasingType = animationOptions.EasingType;
                    options.FromValue = new System.Windows.Point(previousBounds.X, previousBounds.Y);
                    options.ToValue = new System.Windows.Point(previousBounds.X + dx, previousBounds.Y + dy);
                    // AnimationOptions carry a single from/to point, so the width and height
                    // endpoints travel in this state object, whose Update becomes the callback.
                    ResizeAnimationState state = new ResizeAnimationState();
                    state.Owner = this;
                    state.FromWidth = previousBounds.Width;
                    state.ToWidth = bounds.Width;
                    state.FromHeight = previousBounds.Height;
                    state.ToHeight = bounds.Height;
                    // A node whose position and size are both unchanged gets no animation.
                    if (options.FromValue != options.ToValue || (previousBounds.Width != bounds.Width || previousBounds.Height != bounds.Height))
                        animations.Add(new common::IxvoTran.Animations.Animation(node, options, new common::IxvoTran.Animations.UpdateCallback(state.Update)));
                }
                else
                {
                    double dx = bounds.Left - previousBounds.Left + offsetX;
                    double dy = bounds.Top - previousBounds.Top + offsetY;
                    common::IxvoTran.Animations.AnimationOptions options = new common::IxvoTran.Animations.AnimationOptions();
                    options.Duration = animationOptions.Duration;
                    options.AnimationType = animationOptions.AnimationType;
                    options.EasingType = animationOptions.EasingType;
                    options.FromValue = new System.Windows.Point(previousBounds.X, previousBounds.Y);
                    options.ToValue = new System.Windows.Point(previousBounds.X + dx, previousBounds.Y + dy);
                    // A node whose position is unchanged gets no move animation.
                    if (options.FromValue != options.ToValue)
                        animations.Add(new common::IxvoTran.Animations.Animation(node, options, new common::IxvoTran.Animations.UpdateCallback(OnMoveAnimationUpdate)));
                }
                // Updated at once, before any queued animation runs, so the baseline is the target
                // bounds rather than the animated state.
                previousBounds = bounds;
            }
        }

        /// <summary>
        /// bounds is the current layout rectangle; previousBounds is the baseline ACQ subtracts to
        /// get a move delta.
        /// </summary>
        private System.Windows.Rect bounds, previousBounds;

        /// <summary>
        /// Reads bounds from the diagram and resets the baseline. Example control point (100,40)
        /// gives the rect (99.5,39.5,1,1), whose centre ACQ writes back as (100,40) plus the
        /// offset. Merged containers and plain nodes use the rotated bounds; with mergeGroups an
        /// NQQ built from both rectangles is passed to node.CCR and its RotatedBounds is used.
        /// </summary>
        public override void BJQ()
        {
            if (link != null)
            {
                System.Windows.Point point = link.ControlPoints[controlPointIndex];
                bounds = new System.Windows.Rect(point.X - 0.5f, point.Y - 0.5f, 1, 1);
            }
            else
            {
                bounds = node.GetBounds();
                System.Windows.Rect rotatedBounds = node.GetRotatedBounds();
                if (node is IxvoTran.Diagramming.Wpf.ContainerNode && mergeContainers)
                {
                    bounds = rotatedBounds;
                }
                else if (mergeGroups)
                {
                    NQQ groupBounds = new NQQ(bounds, rotatedBounds);
                    node.CCR(groupBounds);
                    bounds = groupBounds.RotatedBounds;
                }
                else
                {
                    bounds = rotatedBounds;
                }
                // As in LFR, only an explicitly set 3D position is copied, here from the
                // represented node.
                if (node.ReadLocalValue(IxvoTran.Diagramming.Wpf.DiagramView3D.Position3DProperty) != System.Windows.DependencyProperty.UnsetValue)
                    Position3D = IxvoTran.Diagramming.Wpf.DiagramView3D.GetPosition3D(node);
            }
            // ACQ's move delta is measured from this point, so a layout that leaves bounds
            // untouched moves the node only by the offset.
            previousBounds = bounds;
        }

        /// <summary>
        /// Copied from LFR and handed back unchanged to graph.BQ and graph.QQ so related vertices
        /// and edges are built with the same settings.
        /// </summary>
        private bool mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag;

        /// <summary>
        /// First gathers the represented node plus, transitively, attached group nodes
        /// (mergeGroups) and container children (mergeContainers). Then it keeps each connected,
        /// layout-relevant outgoing link of a non-frozen gathered node whose destination side is
        /// not frozen. Links ending inside the gathered set are internal and handled separately.
        /// Each surviving link becomes an edge through graph.QQ; null results are skipped.
        /// </summary>
        private VT CollectOutgoingLinks(MJQ graph)
        {
            VT result = new VT();
            IxvoTran.Diagramming.Wpf.DiagramNodeCollection nodes = new IxvoTran.Diagramming.Wpf.DiagramNodeCollection();
            nodes.Add(node);
            int index = 0;
            // Reading by index lets nodes appended during the loop be expanded in turn; the
            // Contains checks stop duplicates and loops.
            while (index < nodes.Count)
            {
                IxvoTran.Diagramming.Wpf.DiagramNode current = nodes[index];
                index++;
                if (mergeGroups)
                {
                    if (current.SubordinateGroup != null)
                    {
                        foreach (IxvoTran.Diagramming.Wpf.DiagramNode attached in current.SubordinateGroup.AttachedNodes)
                        {
                            if (!nodes.Contains(attached))
                                nodes.Add(attached);
                        }
                    }
                }
                IxvoTran.Diagramming.Wpf.ContainerNode container = current as IxvoTran.Diagramming.Wpf.ContainerNode;
                if (container != null && mergeContainers)
                {
                    foreach (IxvoTran.Diagramming.Wpf.DiagramNode child in container.Children)
                    {
                        if (!nodes.Contains(child))
                            nodes.Add(child);
                    }
                }
            }
            foreach (IxvoTran.Diagramming.Wpf.DiagramNode current in nodes)
            {
                if (current.Frozen)
                    continue;
                foreach (IxvoTran.Diagramming.Wpf.DiagramLink diagramLink in current.GetAllOutgoingLinks())
                {
                    if (diagramLink.IgnoreLayout)
                        continue;
                    if (diagramLink.IsConnected)
                    {
                        IxvoTran.Diagramming.Wpf.DiagramNode topMaster = FindTopMaster(diagramLink.Destination, graph.Items);
                        // When merging applies, frozenness is judged on the destination's top
                        // master, falling back to the destination itself when FindTopMaster
                        // returned null.
                        if (mergeGroups || (topMaster is IxvoTran.Diagramming.Wpf.ContainerNode && mergeContainers))
                        {
                            if (topMaster == null)
                                topMaster = diagramLink.Destination;
                            if (topMaster.Frozen)
                                continue;
                        }
                        else if (diagramLink.Destination.Frozen)
                            continue;
                        // Example with mergeGroups and A attached-to-group B: A→B is internal and
                        // always dropped, while a self-loop A→A is kept only when
                        // skipInternalLinks is false.
                        if (nodes.Contains(diagramLink.Destination))
                        {
                            if (skipInternalLinks)
                                continue;
                            else if (diagramLink.Origin != diagramLink.Destination)
                                continue;
                        }
                        YT edge = graph.QQ(diagramLink, mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag);
                        if (edge != null)
                            result.Add(edge);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Mirror of CollectOutgoingLinks over incoming links, judging the origin side instead of
        /// the destination.
        /// </summary>
        private VT CollectIncomingLinks(MJQ graph)
        {
            VT result = new VT();
            IxvoTran.Diagramming.Wpf.DiagramNodeCollection nodes = new IxvoTran.Diagramming.Wpf.DiagramNodeCollection();
            nodes.Add(node);
            int index = 0;
            while (index < nodes.Count)
            {
                IxvoTran.Diagramming.Wpf.DiagramNode current = nodes[index];
                index++;
                if (mergeGroups)
                {
                    if (current.SubordinateGroup != null)
                    {
                        foreach (IxvoTran.Diagramming.Wpf.DiagramNode attached in current.SubordinateGroup.AttachedNodes)
                        {
                            if (!nodes.Contains(attached))
                                nodes.Add(attached);
                        }
                    }
                }
                IxvoTran.Diagramming.Wpf.ContainerNode container = current as IxvoTran.Diagramming.Wpf.ContainerNode;
                if (container != null && mergeContainers)
                {
                    foreach (IxvoTran.Diagramming.Wpf.DiagramNode child in container.Children)
                    {
                        if (!nodes.Contains(child))
                            nodes.Add(child);
                    }
                }
            }
            foreach (IxvoTran.Diagramming.Wpf.DiagramNode current in nodes)
            {
                if (current.Frozen)
                    continue;
                foreach (IxvoTran.Diagramming.Wpf.DiagramLink diagramLink in current.GetAllIncomingLinks())
                {
                    if (diagramLink.IgnoreLayout)
                        continue;
                    if (diagramLink.IsConnected)
                    {
                        IxvoTran.Diagramming.Wpf.DiagramNode topMaster = FindTopMaster(diagramLink.Origin, graph.Items);
                        if (mergeGroups || (topMaster is IxvoTran.Diagramming.Wpf.ContainerNode && mergeContainers))
                        {
                            if (topMaster == null)
                                topMaster = diagramLink.Origin;
                            if (topMaster.Frozen)
                                continue;
                        }
                        else if (diagramLink.Origin.Frozen)
                            continue;
                        if (nodes.Contains(diagramLink.Origin))
                        {
                            if (skipInternalLinks)
                                continue;
                            else if (diagramLink.Origin != diagramLink.Destination)
                                continue;
                        }
                        YT edge = graph.QQ(diagramLink, mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag);
                        if (edge != null)
                            result.Add(edge);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds an incoming edge to inLinks and allLinks; ignored if the lists do not exist yet or
        /// the edge is already present.
        /// </summary>
        public void UFR(YT edge)
        {
            if (inLinks == null || inLinks.Contains(edge))
                return;
            inLinks.Add(edge);
            allLinks.Add(edge);
        }

        /// <summary>
        /// Removes an incoming edge from both lists; does nothing if the lists are missing or the
        /// edge is absent.
        /// </summary>
        public void DFR(YT edge)
        {
            if (inLinks == null || !inLinks.Contains(edge))
                return;
            bool removedIn = inLinks.Remove(edge);
            bool removedAll = allLinks.Remove(edge);
        }

        /// <summary>
        /// Outgoing counterpart of UFR, keeping outLinks and allLinks in step.
        /// </summary>
        public void TFR(YT edge)
        {
            if (outLinks == null || outLinks.Contains(edge))
                return;
            outLinks.Add(edge);
            allLinks.Add(edge);
        }

        /// <summary>
        /// Outgoing counterpart of DFR.
        /// </summary>
        public void KFR(YT edge)
        {
            if (outLinks == null || !outLinks.Contains(edge))
                return;
            bool removedOut = outLinks.Remove(edge);
            bool removedAll = allLinks.Remove(edge);
        }

        /// <summary>
        /// When undirected, OutLinks and InLinks hand out the same allLinks instance, so changes
        /// through one are seen through the other.
        /// </summary>
        public override VT OutLinks
        {
            get
            {
                if (undirected)
                    return allLinks;
                return outLinks;
            }
        }

        public override VT InLinks
        {
            get
            {
                if (undirected)
                    return allLinks;
                return inLinks;
            }
        }

        /// <summary>
        /// Layout traits come from the link for control-point vertices and from the represented
        /// node otherwise.
        /// </summary>
        public override System.Collections.IDictionary Traits
        {
            get
            {
                if (link != null)
                    return link.LayoutTraits;
                return node.LayoutTraits;
            }
        }

        /// <summary>
        /// Control points weigh 0; nodes use their own Weight.
        /// </summary>
        public override double Weight
        {
            get
            {
                if (link != null)
                    return 0;
                return node.Weight;
            }
        }

        /// <summary>
        /// Null for control-point vertices, since only node is returned.
        /// </summary>
        public override object Owner
        {
            get { return node; }
        }

        public override bool IsFrozen
        {
            // Link vertices have no node and are never frozen.
            get { return node != null && node.Frozen; }
        }

        /// <summary>
        /// node is checked before link; in practice only one of them is set.
        /// </summary>
        public override bool IgnoreLayout
        {
            get
            {
                if (node != null)
                    return node.IgnoreLayout;
                if (link != null)
                    return link.IgnoreLayout;
                return false;
            }
        }

        public IxvoTran.Diagramming.Wpf.DiagramNode Node
        {
            get { return node; }
        }

        /// <summary>
        /// Data lives on the diagram item under the key LE.U, read with PCR and stored with YCR. A
        /// missing or non-Hashtable value is replaced by a fresh Hashtable, so repeated calls
        /// return the same dictionary and data persists on the item.
        /// </summary>
        public override System.Collections.IDictionary RuntimeData
        {
            get
            {
                IxvoTran.Diagramming.Wpf.DiagramItem item = node;
                if (link != null)
                    item = link;
                System.Collections.IDictionary data = item.PCR(LE.U) as System.Collections.IDictionary;
                if (!(data is System.Collections.Hashtable))
                {
                    data = new System.Collections.Hashtable();
                    item.YCR(LE.U, data);
                }
                return data;
            }
        }

        /// <summary>
        /// Setting keeps the size and moves the rectangle; example: a 40x20 rect with centre set to
        /// (100,50) becomes (80,40,40,20).
        /// </summary>
        public override System.Windows.Point Center
        {
            get { return IxvoTran.Utilities.YC(bounds); }
            set { bounds = new System.Windows.Rect(value.X - Bounds.Width / 2f, value.Y - Bounds.Height / 2f, Bounds.Width, Bounds.Height); }
        }

        public override TT Master
        {
            get { return master; }
        }

        public override IT Subordinates
        {
            get { return subordinates; }
        }

        /// <summary>
        /// Creates the list on first use, which is why Subordinates can be null.
        /// </summary>
        private void AddSubordinate(TT vertex)
        {
            if (subordinates == null)
                subordinates = new IT();
            subordinates.Add(vertex);
        }

        /// <summary>
        /// Orders node vertices by the diagram's RuntimeIndex. Any side without a node compares
        /// equal. Other must be a DiagramNodeVertex, or the cast throws.
        /// </summary>
        public override int CompareTo(TT other)
        {
            DiagramNodeVertex otherVertex = (DiagramNodeVertex)other;
            if (node == null || otherVertex.node == null)
                return 0;
            int runtimeIndex = node.RuntimeIndex;
            return runtimeIndex.CompareTo(otherVertex.node.RuntimeIndex);
        }

        /// <summary>
        /// Linear interpolation between the move endpoints; example: from (10,20) to (50,20) at
        /// progress 0.5 passes (30,20) to MXR.
        /// </summary>
        private void OnMoveAnimationUpdate(common::IxvoTran.Animations.Animation animation, double progress)
        {
            System.Windows.Point from = (System.Windows.Point)animation.Options.FromValue;
            System.Windows.Point to = (System.Windows.Point)animation.Options.ToValue;
            node.MXR(from.X + (to.X - from.X) * progress, from.Y + (to.Y - from.Y) * progress);
        }

        /// <summary>
        /// Per-node state for resize animations, created once in ACQ and captured by the callback
        /// delegate.
        /// </summary>
        private sealed class ResizeAnimationState
        {
            public double FromWidth;
            public double ToWidth;
            public double FromHeight;
            public double ToHeight;
            public DiagramNodeVertex Owner;

            /// <summary>
            /// Interpolates position and size with the same progress; example: width 40 to 80 at
            /// progress 0.25 gives 50, and the rect goes to the owner's node through IXR.
            /// </summary>
            internal void Update(common::IxvoTran.Animations.Animation animation, double progress)
            {
                System.Windows.Point from = (System.Windows.Point)animation.Options.FromValue;
                System.Windows.Point to = (System.Windows.Point)animation.Options.ToValue;
                System.Windows.Rect rect = new System.Windows.Rect(
                    from.X + (to.X - from.X) * progress,
                    from.Y + (to.Y - from.Y) * progress,
                    FromWidth + (ToWidth - FromWidth) * progress,
                    FromHeight + (ToHeight - FromHeight) * progress);
                Owner.node.IXR(rect);
            }
        }
    }

    /// <summary>
    /// Vertex for an XS item rather than a diagram node. It keeps its own empty traits and runtime
    /// data, weight 1, and is never frozen or ignored. It has no master or subordinates, and its
    /// bounds are read from and written to the item.
    /// </summary>
    internal class VirtualNodeVertex : LayoutVertexBase
    {
        public VirtualNodeVertex()
        {
            inLinks = new VT();
            outLinks = new VT();
            allLinks = new VT();
            traits = new System.Collections.Generic.Dictionary<object, object>();
            runtimeData = new System.Collections.Generic.Dictionary<object, object>();
            weight = 1;
        }

        private XS item;

        private bool mergeGroups, undirected, skipInternalLinks, mergeContainers, extraFlag;

        /// <summary>
        /// Stores the item and flags; the graph argument is not used, and of the flags only
        /// undirected is read by this class.
        /// </summary>
        public void LFR(XS graphItem, bool mergeGroups, bool undirected, bool skipInternalLinks, bool mergeContainers, bool extraFlag, MJQ graph)
        {
            item = graphItem;
            this.mergeGroups = mergeGroups;
            this.undirected = undirected;
            this.skipInternalLinks = skipInternalLinks;
            this.mergeContainers = mergeContainers;
            this.extraFlag = extraFlag;
        }

        /// <summary>
        /// Finds this vertex's edges by scanning every link of the graph. A self-loop matches both
        /// tests, so it lands in inLinks and outLinks and twice in allLinks.
        /// </summary>
        public override void PGQ(MJQ graph)
        {
            foreach (YT edge in graph.Links)
            {
                if (edge.Origin == this)
                    outLinks.Add(edge);
                if (edge.Destination == this)
                    inLinks.Add(edge);
            }
            allLinks = new VT();
            allLinks.AddRange(inLinks);
            allLinks.AddRange(outLinks);
        }

        private VT outLinks, allLinks, inLinks;

        public void UFR(YT edge)
        {
            if (inLinks == null || inLinks.Contains(edge))
                return;
            inLinks.Add(edge);
            allLinks.Add(edge);
        }

        public void DFR(YT edge)
        {
            if (inLinks == null || !inLinks.Contains(edge))
                return;
            bool removedIn = inLinks.Remove(edge);
            bool removedAll = allLinks.Remove(edge);
        }

        public void TFR(YT edge)
        {
            if (outLinks == null || outLinks.Contains(edge))
                return;
            outLinks.Add(edge);
            allLinks.Add(edge);
        }

        public void KFR(YT edge)
        {
            if (outLinks == null || !outLinks.Contains(edge))
                return;
            bool removedOut = outLinks.Remove(edge);
            bool removedAll = allLinks.Remove(edge);
        }

        /// <summary>
        /// No local copy: every read and write goes straight to the wrapped item.
        /// </summary>
        public override System.Windows.Rect Bounds
        {
            get
            {
                return item.Bounds;
            }

            set
            {
                item.Bounds = value;
            }
        }

        public override VT OutLinks
        {
            get
            {
                if (undirected)
                    return allLinks;
                return outLinks;
            }
        }

        public override VT InLinks
        {
            get
            {
                if (undirected)
                    return allLinks;
                return inLinks;
            }
        }

        public override TT Master
        {
            get { return null; }
        }

        public override IT Subordinates
        {
            get { return null; }
        }

        /// <summary>
        /// Bounds is re-read from the item for each part, and the setter keeps the current size
        /// while moving the centre to value.
        /// </summary>
        public override System.Windows.Point Center
        {
            get { return new System.Windows.Point(Bounds.X + Bounds.Width / 2f, Bounds.Y + Bounds.Height / 2f); }
            set { Bounds = new System.Windows.Rect(value.X - Bounds.Width / 2f, value.Y - Bounds.Height / 2f, Bounds.Width, Bounds.Height); }
        }

        private System.Collections.IDictionary traits, runtimeData;

        public override System.Collections.IDictionary Traits
        {
            get
            {
                return traits;
            }
        }

        public override System.Collections.IDictionary RuntimeData
        {
            get
            {
                return runtimeData;
            }
        }

        public override double Weight
        {
            get
            {
                return weight;
            }
        }

        public override object Owner
        {
            get { return item; }
        }

        public override bool IsFrozen
        {
            get { return false; }
        }

        public override bool IgnoreLayout
        {
            get { return false; }
        }

        private double weight;

        /// <summary>
        /// Orders by the items' DataItem when both are IComparable, otherwise by the items' hash
        /// codes; a null item on either side compares equal. other must be a VirtualNodeVertex or
        /// the cast throws.
        /// </summary>
        public override int CompareTo(TT other)
        {
            VirtualNodeVertex otherVertex = (VirtualNodeVertex)other;
            if (item == null || otherVertex.item == null)
                return 0;
            System.IComparable thisData = item.DataItem as System.IComparable;
            System.IComparable otherData = otherVertex.item.DataItem as System.IComparable;
            if (thisData != null && otherData != null)
                return thisData.CompareTo(otherData);
            int hash = item.GetHashCode();
            return hash.CompareTo(otherVertex.item.GetHashCode());
        }
    }

    /// <summary>
    /// Abstract edge counterpart of LayoutVertexBase; it stores only the virtual and modified
    /// flags, a use counter and a mark object.
    /// </summary>
    internal abstract class LayoutEdgeBase : YT, UP, DT, OJQ
    {
        private int useCounter;
        private object mark;

        public abstract void PGQ(MJQ graph);

        public abstract void ACQ(double offsetX, double offsetY);

        /// <summary>
        /// The base implementation ignores points and only flags the edge as modified.
        /// </summary>
        public virtual void QJQ(System.Collections.ArrayList points)
        {
            isModified = true;
        }

        /// <summary>
        /// Shorthand for writing back with a zero offset.
        /// </summary>
        public virtual void ACQ()
        {
            ACQ(0, 0);
        }

        public abstract void BJQ();

        public abstract TT Origin { get; }

        public abstract TT Destination { get; }

        public abstract TT RJQ(TT vertex);

        public bool IsVirtual
        {
            get { return isVirtual; }
            set { isVirtual = value; }
        }

        public bool IsModified
        {
            get { return isModified; }
            set { isModified = value; }
        }

        /// <summary>
        /// UseCounter and Mark are plain storage with no logic here.
        /// </summary>
        public int UseCounter { get { return useCounter; } set { useCounter = value; } }

        public object Mark { get { return mark; } set { mark = value; } }

        public abstract bool CJQ(System.Windows.Rect rect);

        public abstract KT Points { get; set; }

        public abstract GP JJQ();

        /// <summary>
        /// Neither end is anchored unless a subclass overrides these.
        /// </summary>
        public virtual bool OriginAnchored
        {
            get { return false; }
        }

        public virtual bool DestinationAnchored
        {
            get { return false; }
        }

        public abstract void NJQ(System.Collections.Generic.List<PointI> points, GP source, KT target);

        private bool isVirtual;

        private bool isModified;

        public abstract System.Windows.Rect ECQ();

        public abstract System.Collections.IDictionary Traits { get; }

        public abstract double Weight { get; }

        public abstract System.Collections.IDictionary RuntimeData { get; }

        public abstract object Owner { get; }

        public abstract bool IsFrozen { get; }

        public abstract bool IgnoreLayout { get; }
    }
}
