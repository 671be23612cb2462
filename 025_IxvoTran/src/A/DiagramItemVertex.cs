extern alias common;
/*
 * Wraps diagram nodes, and single control points of links, as layout vertices that a layout
 * algorithm reads and moves. A vertex is set up by one of the YQF overloads. VSX then gathers its
 * incoming and outgoing layout edges and its master and subordinate vertices from the graph, and
 * MIX takes a snapshot of its bounds. When groups or containers are kept intact, a whole group or
 * container is represented by its topmost master node, and links inside it are left out. After
 * layout, SIX writes the computed bounds back, either at once or as animations, measuring each
 * move from the bounds recorded at the last MIX or SIX.
 */
namespace A {
    using IxvoTran.Diagramming.Wpf;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// A vertex holds either a node (diagramNode set) or one control point of a link (diagramLink
    /// set). Most members branch on diagramLink being non-null to tell the two kinds apart.
    /// </summary>
    internal class DiagramItemVertex : GVX {
        private DiagramNode diagramNode;
        private Rect bounds;
        /// <summary>
        /// Bounds as of the last MIX or SIX. Non-animated moves are applied as the difference
        /// between bounds and this value, so a move is never applied twice.
        /// </summary>
        private Rect previousBounds;
        private DiagramLink diagramLink;
        /// <summary>
        /// Index into diagramLink.ControlPoints of the point that this vertex stands for. It is
        /// used only when diagramLink is set.
        /// </summary>
        private int controlPointIndex;
        private bool keepGroupsIntact;
        private bool undirected;
        private bool ignoreSelfLoops;
        private bool keepContainersIntact;
        private bool ignoreDuplicates;
        /// <summary>
        /// The three link lists stay null until VSX or the control-point YQF runs, which is why the
        /// KQF/QQF/LQF/UQF methods check for null.
        /// </summary>
        private KN inLinks;
        private KN outLinks;
        private KN allLinks;
        private SN master;
        private TN subordinates;

        public DiagramItemVertex() {
        }

        /// <summary>
        /// Walks the MasterItem chain up from startNode and returns the last node reached. The walk
        /// stops early at a master that is not in items (when items is non-null) and returns null
        /// if any master is not a DiagramNode. On a cycle such as A→B→A it returns startNode, or
        /// throws if any node seen on the cycle is frozen.
        /// </summary>
        private static DiagramNode FindTopMaster(DiagramNode startNode, IDictionary items) {
            DiagramNode node = startNode;
            ArrayList visited = new ArrayList();
            visited.Add(node);
            while (node.MasterItem != null) {
                if (!(node.MasterItem is DiagramNode)) {
                    return null;
                }
                DiagramNode masterNode = (DiagramNode) node.MasterItem;
                if ((items != null) && !items.Contains(masterNode)) {
                    break;
                }
                node = masterNode;
                // Only the newly reached master is checked against visited, so a cycle is caught
                // the first time the walk revisits a node.
                if (visited.Contains(node)) {
                    bool hasFrozen = false;
                    foreach (DiagramNode visitedNode in visited) {
                        if (visitedNode.Frozen) {
                            hasFrozen = true;
                            break;
                        }
                    }
                    if (hasFrozen) {
                        throw new InvalidOperationException(IHX.I(42622));
                    }
                    return startNode;
                }
                visited.Add(node);
            }
            return node;
        }

        /// <summary>
        /// Finds the node that should carry startNode's vertex. Normally this is the top master.
        /// When the chain loops back (FindTopMaster returned startNode), it walks up again and
        /// stops at the first master that already has an entry in vertices, or at the point where
        /// the chain revisits a node.
        /// </summary>
        public static DiagramNode NQF(DiagramNode startNode, IDictionary items, Dictionary<DiagramNode, SN> vertices) {
            DiagramNode node = FindTopMaster(startNode, items);
            ArrayList initial = new ArrayList();
            initial.Add(node);
            ArrayList visited = initial;
            // This branch also covers a start node with no master, in which case the loop below
            // does not run and startNode is returned.
            if (node == startNode) {
                node = startNode;
                while (node.MasterItem != null) {
                    if (!(node.MasterItem is DiagramNode)) {
                        return null;
                    }
                    DiagramNode masterNode = node.MasterItem as DiagramNode;
                    if ((items != null) && !items.Contains(masterNode)) {
                        break;
                    }
                    node = masterNode;
                    if (vertices.ContainsKey(node)) {
                        return node;
                    }
                    if (visited.Contains(node)) {
                        return node;
                    }
                    visited.Add(node);
                }
            }
            return node;
        }

        /// <summary>
        /// Sets up a node vertex. The flags are stored for later calls to graph.EX and graph.XX,
        /// and the vertex is moved to the group's or container's top master when that unit is to
        /// stay intact.
        /// </summary>
        public void YQF(DiagramNode node, bool keepGroups, bool isUndirected, bool skipSelfLoops, bool keepContainers, bool skipDuplicates, EVX graph) {
            this.diagramNode = node;
            this.keepGroupsIntact = keepGroups;
            this.undirected = isUndirected;
            this.ignoreSelfLoops = skipSelfLoops;
            this.keepContainersIntact = keepContainers;
            this.ignoreDuplicates = skipDuplicates;
            DiagramNode topNode = FindTopMaster(node, graph.Items);
            // The container test uses the top node's type, so a node nested inside a kept
            // container is represented by that container. If the chain ended at a non-node master
            // (topNode null), the node keeps its own vertex.
            if (this.keepGroupsIntact || ((topNode is ContainerNode) && keepContainers)) {
                if (topNode != null) {
                    this.diagramNode = topNode;
                }
            }
            // Position3D is copied only when the node has its own local value, so an inherited or
            // default value is not carried into the layout.
            if (node.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue) {
                this.Position3D = new System.Windows.Media.Media3D.Point3D?(DiagramView3D.GetPosition3D(node));
            }
        }

        /// <summary>
        /// Sets up a vertex for one link control point. Its link lists start empty and are filled
        /// by edges that register themselves, and MIX reads the point into a 1×1 bounds at once.
        /// </summary>
        public void YQF(DiagramLink link, int pointIndex) {
            this.diagramLink = link;
            this.controlPointIndex = pointIndex;
            this.inLinks = new KN();
            this.outLinks = new KN();
            this.allLinks = new KN();
            this.MIX();
        }

        /// <summary>
        /// Not valid for control-point vertices. For node vertices, it collects edges and then
        /// links the vertex to its group and container relatives through graph.EX.
        /// </summary>
        public override void VSX(EVX graph) {
            if (this.diagramLink != null) {
                throw new InvalidOperationException();
            }
            this.inLinks = this.GetIncomingLinks(graph);
            this.outLinks = this.GetOutgoingLinks(graph);
            this.allLinks = new KN();
            this.allLinks.AddRange(this.inLinks);
            this.allLinks.AddRange(this.outLinks);
            // Group relations are recorded only when groups are not collapsed into one vertex.
            // Otherwise the whole group is already a single vertex.
            if (!this.keepGroupsIntact) {
                SN subordinate;
                IEnumerator<DiagramNode> enumerator;
                if (this.diagramNode.MasterGroup != null) {
                    if (this.diagramNode.MasterGroup.MainItem is DiagramNode) {
                        this.master = graph.EX((DiagramNode) this.diagramNode.MasterGroup.MainItem, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates);
                    }
                }
                if (this.diagramNode.SubordinateGroup != null) {
                    enumerator = this.diagramNode.SubordinateGroup.AttachedNodes.GetEnumerator();
                    try {
                        while (enumerator.MoveNext()) {
                            DiagramNode current = enumerator.Current;
                            subordinate = graph.EX(current, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates);
                            if (subordinate != null) {
                                this.AddSubordinate(subordinate);
                            }
                        }
                    } finally {
                        if (enumerator != null) {
                            enumerator.Dispose();
                        }
                    }
                }
            }
            // A container found in this step overwrites any group master set above, so a node that
            // has both ends up with its container as master.
            if (!this.keepContainersIntact) {
                SN child;
                IEnumerator<DiagramNode> childEnumerator;
                if (this.diagramNode.Container != null) {
                    this.master = graph.EX(this.diagramNode.Container, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates);
                }
                ContainerNode container = this.diagramNode as ContainerNode;
                if (container != null) {
                    childEnumerator = container.Children.GetEnumerator();
                    try {
                        while (childEnumerator.MoveNext()) {
                            DiagramNode childNode = childEnumerator.Current;
                            child = graph.EX(childNode, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates);
                            if (child != null) {
                                this.AddSubordinate(child);
                            }
                        }
                    } finally {
                        if (childEnumerator != null) {
                            childEnumerator.Dispose();
                        }
                    }
                }
            }
            // Bounds are read last, after the master and subordinate vertices have been requested
            // from the graph.
            this.MIX();
        }

        public override Rect Bounds {
            get {
                return this.bounds;
            }
            set {
                this.bounds = value;
            }
        }

        /// <summary>
        /// Writes the layout result back at once, with dx and dy as an extra shift. Example of a
        /// move: previous left 10, new left 40, dx 5 gives an offset of 35 passed to RWF.
        /// </summary>
        public override void SIX(bool resize, double dx, double dy) {
            if (this.diagramLink != null) {
                // The point is taken from the bounds' centre, matching how MIX captures it.
                this.diagramLink.ControlPoints[this.controlPointIndex] = new Point(this.Center.X + dx, this.Center.Y + dy);
                this.diagramLink.UpdateFromPoints();
            } else {
                if (resize) {
                    this.diagramNode.CWF(new Rect(this.bounds.X + dx, this.bounds.Y + dy, this.bounds.Width, this.bounds.Height));
                } else {
                    this.diagramNode.RWF(((this.bounds.Left - this.previousBounds.Left) + dx), ((this.bounds.Top - this.previousBounds.Top) + dy));
                }
                // Recording the applied bounds means that a second call with unchanged bounds
                // moves the node only by dx and dy.
                this.previousBounds = this.bounds;
                if (this.Position3D.HasValue) {
                    DiagramView3D.SetPosition3D(this.diagramNode, this.Position3D.Value);
                }
            }
        }

        /// <summary>
        /// Animated form of SIX. Instead of moving the node, it appends Animation objects to the
        /// animations list for the caller to run. A control-point vertex is still updated at once.
        /// </summary>
        public override void SIX(bool resize, double dx, double dy, common::IxvoTran.Animations.AnimationOptions animationOptions, List<common::IxvoTran.Animations.Animation> animations) {
            if (this.diagramLink != null) {
                this.diagramLink.ControlPoints[this.controlPointIndex] = new Point(this.Center.X + dx, this.Center.Y + dy);
                this.diagramLink.UpdateFromPoints();
            } else if (resize) {
                // The sizes are copied into locals so the callback below interpolates between the
                // sizes as they are now, even after bounds and previousBounds change.
                double toWidth = this.bounds.Width;
                double fromWidth = this.previousBounds.Width;
                double toHeight = this.bounds.Height;
                double fromHeight = this.previousBounds.Height;
                double left = this.bounds.Left - this.previousBounds.Left + dx;
                double top = this.bounds.Top - this.previousBounds.Top + dy;
                common::IxvoTran.Animations.AnimationOptions options = new common::IxvoTran.Animations.AnimationOptions {
                    Duration = animationOptions.Duration,
                    AnimationType = animationOptions.AnimationType,
                    EasingType = animationOptions.EasingType,
                    FromValue = new Point(this.previousBounds.X, this.previousBounds.Y),
                    ToValue = new Point(this.previousBounds.X + left, this.previousBounds.Y + top)
                };
                // An animation is added only if the position changes or the size changes. An
                // identical rectangle adds nothing.
                if (!object.Equals(options.FromValue, options.ToValue) || ((this.previousBounds.Width != this.bounds.Width) || (this.previousBounds.Height != this.bounds.Height))) {
                    animations.Add(new common::IxvoTran.Animations.Animation(this.diagramNode, options, delegate (common::IxvoTran.Animations.Animation animation, double progress) {
                        Point from = (Point)animation.Options.FromValue;
                        Point to = (Point)animation.Options.ToValue;
                        // Linear interpolation of position and size. For example, at progress 0.5
                        // from (0,0,20,10) to (10,0,40,10), the rectangle passed to AWF is
                        // (5,0,30,10).
                        Rect rect = new Rect(from.X + ((to.X - from.X) * progress), from.Y + ((to.Y - from.Y) * progress), fromWidth + ((toWidth - fromWidth) * progress), fromHeight + ((toHeight - fromHeight) * progress));
                        this.diagramNode.AWF(rect);
                    }));
                }
            } else {
                double offsetX = this.bounds.Left - this.previousBounds.Left + dx;
                double offsetY = this.bounds.Top - this.previousBounds.Top + dy;
                common::IxvoTran.Animations.AnimationOptions moveOptions = new common::IxvoTran.Animations.AnimationOptions {
                    Duration = animationOptions.Duration,
                    AnimationType = animationOptions.AnimationType,
                    EasingType = animationOptions.EasingType
                };
                moveOptions.FromValue = new Point(this.previousBounds.X, this.previousBounds.Y);
                moveOptions.ToValue = new Point(this.previousBounds.X + offsetX, this.previousBounds.Y + offsetY);
                // A move animation is added only when the position actually changes.
                if (!object.Equals(moveOptions.FromValue, moveOptions.ToValue)) {
                    animations.Add(new common::IxvoTran.Animations.Animation(this.diagramNode, moveOptions, new common::IxvoTran.Animations.UpdateCallback(this.OnMoveAnimationUpdate)));
                }
            }
            // Updated before any animation has run, so a later call measures from the target
            // bounds, not from where the node is drawn mid-animation.
            this.previousBounds = this.bounds;
        }

        /// <summary>
        /// Reads the current geometry into bounds and resets previousBounds to match, so the next
        /// SIX applies only the change the layout makes after this point.
        /// </summary>
        public override void MIX() {
            if (this.diagramLink != null) {
                Point point = this.diagramLink.ControlPoints[this.controlPointIndex];
                // A control point becomes a 1×1 square centred on it. For example, point (10,20)
                // gives Rect(9.5,19.5,1,1).
                this.bounds = new Rect(point.X - 0.5, point.Y - 0.5, 1.0, 1.0);
            } else {
                this.bounds = this.diagramNode.GetBounds();
                Rect rotatedBounds = this.diagramNode.GetRotatedBounds();
                if (((this.diagramNode is ContainerNode) && this.keepContainersIntact)) {
                    this.bounds = rotatedBounds;
                } else if (this.keepGroupsIntact) {
                    // For kept groups, the node's bounds and rotated bounds are wrapped in an SXX
                    // and passed to the node's SIF, and the vertex takes the SXX's RotatedBounds
                    // afterwards.
                    SXX groupBounds = new SXX(this.bounds, rotatedBounds);
                    this.diagramNode.SIF(groupBounds);
                    this.bounds = groupBounds.RotatedBounds;
                } else {
                    this.bounds = rotatedBounds;
                }
                if (this.diagramNode.ReadLocalValue(DiagramView3D.Position3DProperty) != DependencyProperty.UnsetValue) {
                    this.Position3D = new System.Windows.Media.Media3D.Point3D?(DiagramView3D.GetPosition3D(this.diagramNode));
                }
            }
            this.previousBounds = this.bounds;
        }

        /// <summary>
        /// Collects layout edges that leave this vertex's node set, which is the node plus,
        /// transitively, its kept group members and kept container children.
        /// </summary>
        private KN GetOutgoingLinks(EVX graph) {
            KN links = new KN();
            DiagramNodeCollection diagramNodes = new DiagramNodeCollection {
                this.diagramNode
            };
            // Count is re-read on every pass, so nodes appended during the loop are expanded too.
            // The Contains checks keep each node once and stop cycles from looping.
            for (int i = 0; i < diagramNodes.Count; i++) {
                DiagramNode node = diagramNodes[i];
                if (this.keepGroupsIntact && (node.SubordinateGroup != null)) {
                    foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes) {
                        if (!diagramNodes.Contains(attached)) {
                            diagramNodes.Add(attached);
                        }
                    }
                }
                ContainerNode container = node as ContainerNode;
                if ((container != null) && this.keepContainersIntact) {
                    foreach (DiagramNode child in container.Children) {
                        if (!diagramNodes.Contains(child)) {
                            diagramNodes.Add(child);
                        }
                    }
                }
            }
            foreach (DiagramNode current in diagramNodes) {
                // Links of frozen members are not collected.
                if (!current.Frozen) {
                    using (IEnumerator<DiagramLink> linkEnumerator = current.GetAllOutgoingLinks().GetEnumerator()) {
                        while (linkEnumerator.MoveNext()) {
                            DiagramLink link = linkEnumerator.Current;
                            if (link.IgnoreLayout || !link.IsConnected) {
                                continue;
                            }
                            // For a collapsed group or kept container, the far end is judged by
                            // its top master's Frozen flag. If the top master cannot be found
                            // (null), the destination itself is used.
                            DiagramNode target = FindTopMaster(link.Destination, graph.Items);
                            if (this.keepGroupsIntact || ((target is ContainerNode) && this.keepContainersIntact)) {
                                if (target == null) {
                                    target = link.Destination;
                                }
                                if (target.Frozen) {
                                    continue;
                                }
                            } else if (link.Destination.Frozen) {
                                continue;
                            }
                            // Drops links that stay inside the node set. A self-loop (origin
                            // equals destination) survives only when ignoreSelfLoops is false. For
                            // example, A→A is kept, but A→B with B a kept subordinate of A is
                            // dropped.
                            if (diagramNodes.Contains(link.Destination) && (this.ignoreSelfLoops || (link.Origin != link.Destination))) {
                                continue;
                            }
                            NN layoutLink = graph.XX(link, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates);
                            if (layoutLink != null) {
                                links.Add(layoutLink);
                            }
                        }
                    }
                }
            }
            return links;
        }

        /// <summary>
        /// Mirror of GetOutgoingLinks for incoming links, with the same node-set expansion and
        /// freezing rules applied to the link's origin.
        /// </summary>
        private KN GetIncomingLinks(EVX graph) {
            KN links = new KN();
            DiagramNodeCollection diagramNodes = new DiagramNodeCollection {
                this.diagramNode
            };
            for (int i = 0; i < diagramNodes.Count; i++) {
                DiagramNode node = diagramNodes[i];
                if (this.keepGroupsIntact && (node.SubordinateGroup != null)) {
                    foreach (DiagramNode attached in node.SubordinateGroup.AttachedNodes) {
                        if (!diagramNodes.Contains(attached)) {
                            diagramNodes.Add(attached);
                        }
                    }
                }
                ContainerNode container = node as ContainerNode;
                if ((container != null) && this.keepContainersIntact) {
                    foreach (DiagramNode child in container.Children) {
                        if (!diagramNodes.Contains(child)) {
                            diagramNodes.Add(child);
                        }
                    }
                }
            }
            foreach (DiagramNode current in diagramNodes) {
                if (!current.Frozen) {
                    using (IEnumerator<DiagramLink> linkEnumerator = current.GetAllIncomingLinks().GetEnumerator()) {
                        while (linkEnumerator.MoveNext()) {
                            DiagramLink link = linkEnumerator.Current;
                            if (link.IgnoreLayout || !link.IsConnected) {
                                continue;
                            }
                            DiagramNode source = FindTopMaster(link.Origin, graph.Items);
                            if (this.keepGroupsIntact || ((source is ContainerNode) && this.keepContainersIntact)) {
                                if (source == null) {
                                    source = link.Origin;
                                }
                                if (source.Frozen) {
                                    continue;
                                }
                            } else if (link.Origin.Frozen) {
                                continue;
                            }
                            // The same filter as in the outgoing case, written as an include
                            // condition. A link is kept if its origin is outside the set, or if it
                            // is a self-loop and self-loops are not ignored.
                            if (!diagramNodes.Contains(link.Origin) || !(this.ignoreSelfLoops || (link.Origin != link.Destination))) {
                                NN layoutLink = graph.XX(link, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates);
                                if (layoutLink != null) {
                                    links.Add(layoutLink);
                                }
                            }
                        }
                    }
                }
            }
            return links;
        }

        /// <summary>
        /// Registers an incoming edge. The Contains check prevents double entries when an edge
        /// registers itself more than once.
        /// </summary>
        public void KQF(NN link) {
            if ((this.inLinks != null) && !this.inLinks.Contains(link)) {
                this.inLinks.Add(link);
                this.allLinks.Add(link);
            }
        }

        public void QQF(NN link) {
            // allLinks.Remove drops only one occurrence, so a self-loop that is both in and out
            // stays in allLinks once until UQF also runs.
            if (((this.inLinks != null) && this.inLinks.Contains(link)) && this.inLinks.Remove(link)) {
                this.allLinks.Remove(link);
            }
        }

        public void LQF(NN link) {
            if ((this.outLinks != null) && !this.outLinks.Contains(link)) {
                this.outLinks.Add(link);
                this.allLinks.Add(link);
            }
        }

        public void UQF(NN link) {
            if ((this.outLinks != null) && this.outLinks.Contains(link)) {
                this.outLinks.Remove(link);
                this.allLinks.Remove(link);
            }
        }

        /// <summary>
        /// For undirected layouts, OutLinks and InLinks both return the combined list, so a link
        /// that was recorded once as in and once as out appears in both.
        /// </summary>
        public override KN OutLinks {
            get {
                if (this.undirected) {
                    return this.allLinks;
                }
                return this.outLinks;
            }
        }

        public override KN InLinks {
            get {
                if (this.undirected) {
                    return this.allLinks;
                }
                return this.inLinks;
            }
        }

        public override IDictionary Traits {
            get {
                if (this.diagramLink != null) {
                    return this.diagramLink.LayoutTraits;
                }
                return this.diagramNode.LayoutTraits;
            }
        }

        /// <summary>
        /// Control-point vertices weigh nothing in the layout.
        /// </summary>
        public override double Weight {
            get {
                if (this.diagramLink != null) {
                    return 0.0;
                }
                return this.diagramNode.Weight;
            }
        }

        public override object Owner {
            get {
                return this.diagramNode;
            }
        }

        public override bool IsFrozen {
            get {
                return (this.diagramNode != null) && this.diagramNode.Frozen;
            }
        }

        public override bool IgnoreLayout {
            get {
                if (this.diagramNode != null) {
                    return this.diagramNode.IgnoreLayout;
                }
                return ((this.diagramLink != null) && this.diagramLink.IgnoreLayout);
            }
        }

        public DiagramNode Node {
            get {
                return this.diagramNode;
            }
        }

        /// <summary>
        /// Per-item scratch storage for layout algorithms. It is created once, kept on the link or
        /// node under key SR.I, and reused on later calls. A stored value that is not a Hashtable
        /// is replaced.
        /// </summary>
        public override IDictionary RuntimeData {
            get {
                DiagramItem item = this.diagramNode;
                if (this.diagramLink != null) {
                    item = this.diagramLink;
                }
                IDictionary dictionary = item.ZIF(SR.I) as Hashtable;
                if (!(dictionary is Hashtable)) {
                    dictionary = new Hashtable();
                    item.PIF(SR.I, dictionary);
                }
                return dictionary;
            }
        }

        public override Point Center {
            get {
                return IxvoTran.Utilities.KJ(this.bounds);
            }
            set {
                // Keeps the size and centres it on value. For example, width 40 and height 20 with
                // value (100,50) give Rect(80,40,40,20).
                this.bounds = new Rect((value.X - (this.Bounds.Width / 2.0)), (value.Y - (this.Bounds.Height / 2.0)), this.Bounds.Width, this.Bounds.Height);
            }
        }

        public override SN Master {
            get {
                return this.master;
            }
        }

        public override TN Subordinates {
            get {
                return this.subordinates;
            }
        }

        /// <summary>
        /// The subordinates list is created on first use, so Subordinates is null for a vertex that
        /// has none.
        /// </summary>
        private void AddSubordinate(SN vertex) {
            if (this.subordinates == null) {
                this.subordinates = new TN();
            }
            this.subordinates.Add(vertex);
        }

        /// <summary>
        /// Orders vertices by their node's RuntimeIndex. Control-point vertices compare as equal to
        /// everything.
        /// </summary>
        public override int CompareTo(SN other) {
            DiagramItemVertex otherVertex = (DiagramItemVertex) other;
            if ((this.diagramNode == null) || (otherVertex.diagramNode == null)) {
                return 0;
            }
            return this.diagramNode.RuntimeIndex.CompareTo(otherVertex.diagramNode.RuntimeIndex);
        }

        /// <summary>
        /// Move-animation callback. It linearly interpolates between the option points, so progress
        /// 0.5 from (0,0) to (10,20) passes (5,10) to FSF.
        /// </summary>
        private void OnMoveAnimationUpdate(common::IxvoTran.Animations.Animation animation, double progress) {
            Point from = (Point)animation.Options.FromValue;
            Point to = (Point)animation.Options.ToValue;
            double x = from.X + ((to.X - from.X) * progress);
            double y = from.Y + ((to.Y - from.Y) * progress);
            this.diagramNode.FSF(x, y);
        }
    }
}
