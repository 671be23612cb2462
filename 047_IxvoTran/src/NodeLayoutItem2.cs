/// <summary>
/// Adapts a diagram node, or a single control point of a diagram link, into a layout element: its
/// bounds, link sets, parent and children feed a layout algorithm, and the layout results are
/// written back to the diagram. Configure picks the node, swapping in its group or container root
/// when groups or containers are kept. Attach(ILayoutContext) then gathers the incoming and
/// outgoing link items and the parent and child items through the layout context; the other Attach
/// overload binds the item to one link control point instead. Refresh copies the current geometry
/// into both bounds and appliedBounds. The layout then edits bounds, and RelocateTo or
/// RelocateAnimated pushes the difference back, immediately or as animations, and records the new
/// baseline. The flags given to Configure are passed unchanged to every GetNodeItem and GetLinkItem
/// call, so related items are built with the same options.
/// </summary>
internal class NodeLayoutItem2 : LayoutElement {
    /// <summary>
    /// The diagram node this item represents. After Configure it may be the group or container root
    /// rather than the node passed in, and the link-point Attach overload does not set it.
    /// </summary>
    private IxvoTran.Diagramming.DiagramNode node;
    private Microsoft.Maui.Graphics.Rect bounds;
    /// <summary>
    /// The bounds last read from or written to the diagram. Relocation moves the node by bounds
    /// minus this rectangle, so it is reset after each apply.
    /// </summary>
    private Microsoft.Maui.Graphics.Rect appliedBounds;
    /// <summary>
    /// When non-null, the item stands for link.ControlPoints[pointIndex] instead of a node, and the
    /// bounds and relocation methods switch to that point.
    /// </summary>
    private IxvoTran.Diagramming.DiagramLink link;
    private int pointIndex;
    private bool keepGroups;
    private bool undirected;
    private bool ignoreSelfLoops;
    private bool keepContainers;
    private bool extraOption;
    private EdgeCollection2 incomingLinks;
    private EdgeCollection2 outgoingLinks;
    private EdgeCollection2 allLinks;
    private ITreeMapNode parentItem;
    private NodeCollection childItems;

    public NodeLayoutItem2() {
    }

    /// <summary>
    /// Climbs the MasterItem chain from node and returns the topmost DiagramNode master. With a
    /// non-null scope it stops at the last node whose master lies outside that scope, and it
    /// returns null as soon as a master is not a DiagramNode. Example: A mastered by B, B by C, and
    /// C by nothing returns C; if C is missing from scope it returns B.
    /// </summary>
    private static IxvoTran.Diagramming.DiagramNode FindGroupRoot(
      IxvoTran.Diagramming.DiagramNode node,
      System.Collections.IDictionary scope) {
        IxvoTran.Diagramming.DiagramNode current = node;
        System.Collections.ArrayList visited = new System.Collections.ArrayList();
        visited.Add(current);
        while (current.MasterItem != null) {
            if (!(current.MasterItem is IxvoTran.Diagramming.DiagramNode)) {
                return (IxvoTran.Diagramming.DiagramNode)null;
            }

            IxvoTran.Diagramming.DiagramNode master = (IxvoTran.Diagramming.DiagramNode)current.MasterItem;
            if (scope != null && !scope.Contains(master)) {
                break;
            }

            current = master;
            // A repeated node means the master chain loops. The method then returns the starting
            // node, or throws when any visited node has IgnoreLayout set. Example: A→B→A visits A,
            // then B, meets A again and returns A.
            if (visited.Contains(current)) {
                bool hasFrozen = false;
                foreach (object item in visited) {
                    if (((IxvoTran.Diagramming.DiagramNode)item).IgnoreLayout) {
                        hasFrozen = true;
                        break;
                    }
                }

                if (hasFrozen) {
                    throw new System.InvalidOperationException("Layouts that preserve grouping cannot operate on diagrams with cyclic groups which contain or have related to them nodes that are ignored.");
                }

                return node;
            }

            visited.Add(current);
        }

        return current;
    }

    /// <summary>
    /// Returns null when FindGroupRoot does, and the group root when FindGroupRoot finds a
    /// different node. Otherwise a second climb runs, which stops at the first master already
    /// present in resolved. A node with no master, or whose first master is outside scope, resolves
    /// to itself.
    /// </summary>
    public static IxvoTran.Diagramming.DiagramNode ResolveGroupRoot(
      IxvoTran.Diagramming.DiagramNode node,
      System.Collections.IDictionary scope,
      System.Collections.Generic.Dictionary<IxvoTran.Diagramming.DiagramNode, ITreeMapNode> resolved) {
        IxvoTran.Diagramming.DiagramNode current = FindGroupRoot(node, scope);
        System.Collections.ArrayList visited = new System.Collections.ArrayList() { current };
        // FindGroupRoot returns node itself for a node with no master, for a scope stop at the
        // first step, or for a cycle, and only the cycle case lets this walk move. Example: for
        // A→B→A it returns B when B is in resolved, and otherwise A, where the loop closes.
        if (current == node) {
            current = node;
            while (current.MasterItem != null) {
                if (!(current.MasterItem is IxvoTran.Diagramming.DiagramNode)) {
                    return (IxvoTran.Diagramming.DiagramNode)null;
                }

                IxvoTran.Diagramming.DiagramNode master = current.MasterItem as IxvoTran.Diagramming.DiagramNode;
                if (scope != null && !scope.Contains(master)) {
                    break;
                }

                current = master;
                if (resolved.ContainsKey(current)) {
                    return current;
                }

                if (visited.Contains(current)) {
                    return current;
                }

                visited.Add(current);
            }
        }

        return current;
    }

    /// <summary>
    /// Must run before Attach(ILayoutContext), which reads node and these flags. When keepGroups is
    /// set, or when the root is a ContainerNode and keepContainers is set, node is replaced by that
    /// root so the whole group lays out as one item. A null root keeps the original node.
    /// </summary>
    public void Configure(
      IxvoTran.Diagramming.DiagramNode node,
      bool keepGroups,
      bool undirected,
      bool ignoreSelfLoops,
      bool keepContainers,
      bool extraOption,
      ILayoutContext context) {
        this.node = node;
        this.keepGroups = keepGroups;
        this.undirected = undirected;
        this.ignoreSelfLoops = ignoreSelfLoops;
        this.keepContainers = keepContainers;
        this.extraOption = extraOption;
        // context.properties bounds the climb, so masters outside it are not merged into this
        // item.
        IxvoTran.Diagramming.DiagramNode root = FindGroupRoot(node, context.properties);
        if (this.keepGroups || root is IxvoTran.Diagramming.ContainerNode & keepContainers) {
            if (root != null) {
                this.node = root;
            }
        }
    }

    /// <summary>
    /// Binds this item to one control point of link. The link collections start empty, and Refresh
    /// sizes bounds to a 1x1 square around that point. Attach(ILayoutContext) throws once link is
    /// set.
    /// </summary>
    public void Attach(IxvoTran.Diagramming.DiagramLink link, int pointIndex) {
        this.link = link;
        this.pointIndex = pointIndex;
        this.incomingLinks = new EdgeCollection2();
        this.outgoingLinks = new EdgeCollection2();
        this.allLinks = new EdgeCollection2();
        this.Refresh();
    }

    public override void Attach(ILayoutContext context) {
        if (this.link != null) {
            throw new System.InvalidOperationException();
        }

        // allLinks is the incoming set followed by the outgoing set, which is what the undirected
        // views return.
        this.incomingLinks = CollectIncomingLinks(context);
        this.outgoingLinks = CollectOutgoingLinks(context);
        this.allLinks = new EdgeCollection2();
        this.allLinks.AddRange(this.incomingLinks);
        this.allLinks.AddRange(this.outgoingLinks);
        // Parent and children come from the master group only when groups are not merged. With
        // keepGroups set, the attached nodes are already part of this item's unit.
        if (!this.keepGroups) {
            if (this.node.MasterGroup != null && this.node.MasterGroup.MainItem is IxvoTran.Diagramming.DiagramNode) {
                this.parentItem = context.GetNodeItem(this.node.MasterGroup.MainItem as IxvoTran.Diagramming.DiagramNode, this.keepGroups, this.undirected, this.ignoreSelfLoops, this.keepContainers, this.extraOption);
            }

            if (this.node.SubordinateGroup != null) {
                foreach (IxvoTran.Diagramming.DiagramNode attached in this.node.SubordinateGroup.AttachedNodes) {
                    ITreeMapNode attachedItem = context.GetNodeItem(attached, this.keepGroups, this.undirected, this.ignoreSelfLoops, this.keepContainers, this.extraOption);
                    if (attachedItem != null) {
                        this.AddChild(attachedItem);
                    }
                }
            }
        }

        // This block runs after the group block, so a node with both a master group and a
        // container gets the container's item as parent. Children from both sources are appended
        // to the same list.
        if (!this.keepContainers) {
            if (this.node.Container != null) {
                this.parentItem = context.GetNodeItem(this.node.Container, this.keepGroups, this.undirected, this.ignoreSelfLoops, this.keepContainers, this.extraOption);
            }

            IxvoTran.Diagramming.ContainerNode container = this.node as IxvoTran.Diagramming.ContainerNode;
            if (container != null) {
                foreach (IxvoTran.Diagramming.DiagramNode child in container.Children) {
                    ITreeMapNode childItem = context.GetNodeItem(child, this.keepGroups, this.undirected, this.ignoreSelfLoops, this.keepContainers, this.extraOption);
                    if (childItem != null) {
                        this.AddChild(childItem);
                    }
                }
            }
        }

        // Refresh sets bounds and appliedBounds as the baseline for later relocation.
        this.Refresh();
    }

    public override Microsoft.Maui.Graphics.Rect Bounds {
        get {
            return this.bounds;
        }
        set {
            this.bounds = value;
        }
    }

    /// <summary>
    /// Writes the layout result back. For a link point, the control point is set to the top-left of
    /// bounds plus the offset and the link is rebuilt; appliedBounds is left unchanged in that
    /// branch.
    /// </summary>
    public override void RelocateTo(bool setBounds, double offsetX, double offsetY) {
        if (this.link != null) {
            this.link.ControlPoints[this.pointIndex] = new Microsoft.Maui.Graphics.Point(this.bounds.Location.X + offsetX, this.bounds.Location.Y + offsetY);
            this.link.UpdateFromPoints();
            return;
        } else if (setBounds) {
            // setBounds copies the whole layout rectangle, size included, shifted by the offset.
            this.node.SetBounds(new Microsoft.Maui.Graphics.Rect(this.bounds.X + offsetX, this.bounds.Y + offsetY, this.bounds.Width, this.bounds.Height), true, true);
        } else {
            // Otherwise only the movement is applied to the node's current bounds, keeping its
            // size. Example: with appliedBounds.Left 10, bounds.Left 40 and offsetX 5, the node
            // shifts right by 35.
            Microsoft.Maui.Graphics.Rect current = this.node.Bounds;
            this.node.SetBounds(current.Offset(this.bounds.Left - this.appliedBounds.Left + offsetX, this.bounds.Top - this.appliedBounds.Top + offsetY), true, true);
        }

        // With the applied rectangle recorded, a second call without new layout changes moves by
        // the offset only and does not repeat the layout delta.
        this.appliedBounds = this.bounds;
    }

    /// <summary>
    /// Uses the same three branches as RelocateTo, but node changes are queued as Animation entries
    /// in animations instead of being applied. The link-point branch still updates at once.
    /// </summary>
    public override void RelocateAnimated(
      bool setBounds,
      double offsetX,
      double offsetY,
      IxvoTran.Animations.AnimationOptions options,
      System.Collections.Generic.List<IxvoTran.Animations.Animation> animations) {
        if (this.link != null) {
            this.link.ControlPoints[this.pointIndex] = new Microsoft.Maui.Graphics.Point(this.bounds.Location.X + offsetX, this.bounds.Location.Y + offsetY);
            this.link.UpdateFromPoints();
            return;
        } else if (setBounds) {
            MoveAnimator animator = new MoveAnimator();
            animator.owner = this;
            // dx and dy make the target equal to the top-left of bounds plus the offset, measured
            // from the last applied position. The animator also interpolates width and height from
            // appliedBounds to bounds.
            double dx = this.bounds.Left - this.appliedBounds.Left + offsetX;
            double dy = this.bounds.Top - this.appliedBounds.Top + offsetY;
            IxvoTran.Animations.AnimationOptions resizeOptions = new IxvoTran.Animations.AnimationOptions() { Duration = options.Duration, AnimationType = options.AnimationType, EasingType = options.EasingType, FromValue = (object)new Microsoft.Maui.Graphics.Point(this.appliedBounds.X, this.appliedBounds.Y), ToValue = (object)new Microsoft.Maui.Graphics.Point(this.appliedBounds.X + dx, this.appliedBounds.Y + dy) };
            animator.startWidth = this.appliedBounds.Width;
            animator.endWidth = this.bounds.Width;
            animator.startHeight = this.appliedBounds.Height;
            animator.endHeight = this.bounds.Height;
            if (resizeOptions.FromValue != resizeOptions.ToValue || this.appliedBounds.Width != this.bounds.Width || this.appliedBounds.Height != this.bounds.Height) {
                animations.Add(new IxvoTran.Animations.Animation((IxvoTran.Animations.IAnimationItem)this.node, resizeOptions, new IxvoTran.Animations.UpdateCallback(animator.Animate)));
            }
        } else {
            // A position-only animation: AnimateMove keeps the node's current size on every frame.
            double dx = this.bounds.Left - this.appliedBounds.Left + offsetX;
            double dy = this.bounds.Top - this.appliedBounds.Top + offsetY;
            IxvoTran.Animations.AnimationOptions moveOptions = new IxvoTran.Animations.AnimationOptions() { Duration = options.Duration, AnimationType = options.AnimationType, EasingType = options.EasingType };
            moveOptions.FromValue = (object)new Microsoft.Maui.Graphics.Point(this.appliedBounds.X, this.appliedBounds.Y);
            moveOptions.ToValue = (object)new Microsoft.Maui.Graphics.Point(this.appliedBounds.X + dx, this.appliedBounds.Y + dy);
            if (moveOptions.FromValue != moveOptions.ToValue) {
                animations.Add(new IxvoTran.Animations.Animation((IxvoTran.Animations.IAnimationItem)this.node, moveOptions, new IxvoTran.Animations.UpdateCallback(this.AnimateMove)));
            }
        }

        // The baseline advances when the animations are queued, not when they finish.
        this.appliedBounds = this.bounds;
    }

    /// <summary>
    /// Reads the current geometry into bounds and resets appliedBounds to match, so relocation
    /// deltas start from zero.
    /// </summary>
    public override void Refresh() {
        if (this.link != null) {
            Microsoft.Maui.Graphics.Point point = this.link.ControlPoints[this.pointIndex];
            // A link point becomes a 1x1 rectangle centred on it: point (100,50) gives
            // (99.5,49.5,1,1).
            this.bounds = new Microsoft.Maui.Graphics.Rect(point.X - 0.5, point.Y - 0.5, 1.0, 1.0);
        } else {
            this.bounds = this.node.GetBounds();
            Microsoft.Maui.Graphics.Rect rotatedBounds = this.node.GetRotatedBounds();
            // Parses as keepGroups || (ContainerNode && keepContainers). In that case the
            // unrotated node bounds are united with each attached node's bounds; otherwise the
            // rotated bounds are used.
            if (this.keepGroups || this.node is IxvoTran.Diagramming.ContainerNode && this.keepContainers) {
                if (this.node.SubordinateGroup != null) {
                    foreach (IxvoTran.Diagramming.DiagramNode attached in this.node.SubordinateGroup.AttachedNodes) {
                        this.bounds = this.bounds.Union(attached.GetBounds());
                    }
                }
            } else {
                this.bounds = rotatedBounds;
            }
        }

        this.appliedBounds = this.bounds;
    }

    /// <summary>
    /// Gathers the link items leaving the unit made of this node plus, transitively, its attached
    /// group members (when keepGroups is set) and its container children (when keepContainers is
    /// set).
    /// </summary>
    private EdgeCollection2 CollectOutgoingLinks(ILayoutContext context) {
        EdgeCollection2 result = new EdgeCollection2();
        IxvoTran.Diagramming.DiagramNodeCollection vs =
            new IxvoTran.Diagramming.DiagramNodeCollection();
        vs.Add(this.node);
        IxvoTran.Diagramming.DiagramNodeCollection unit = vs;
        // An index loop is used because unit grows while it is scanned. The Contains checks keep
        // members unique and end the scan on cyclic groupings.
        int index = 0;
        while (index < unit.Count) {
            IxvoTran.Diagramming.DiagramNode current = unit[index];
            ++index;
            IxvoTran.Diagramming.ContainerNode container;
            if (this.keepGroups && current.SubordinateGroup != null) {
                foreach (IxvoTran.Diagramming.DiagramNode attached in current.SubordinateGroup.AttachedNodes) {
                    if (!unit.Contains(attached)) {
                        unit.Add(attached);
                    }
                }
            }

            container = current as IxvoTran.Diagramming.ContainerNode;
            if (container != null && this.keepContainers) {
                foreach (IxvoTran.Diagramming.DiagramNode child in container.Children) {
                    if (!unit.Contains(child)) {
                        unit.Add(child);
                    }
                }
            }
        }

        // Skips members and links that have IgnoreLayout set, and links that are not connected.
        foreach (IxvoTran.Diagramming.DiagramNode member in unit) {
            if (!member.IgnoreLayout) {
                foreach (IxvoTran.Diagramming.DiagramLink outLink in member.GetAllOutgoingLinks()) {
                    if (!outLink.IgnoreLayout && outLink.IsConnected) {
                        // When grouping applies, the destination's group root decides whether the
                        // target is ignored, falling back to the destination when no root is
                        // found. Otherwise the destination's own flag decides.
                        IxvoTran.Diagramming.DiagramNode root = FindGroupRoot(outLink.Destination, context.properties);
                        if (this.keepGroups || root is IxvoTran.Diagramming.ContainerNode && this.keepContainers) {
                            if (root == null) {
                                root = outLink.Destination;
                            }

                            if (root.IgnoreLayout) {
                                continue;
                            }
                        } else if (outLink.Destination.IgnoreLayout) {
                            continue;
                        }

                        // Drops links between two members of the unit as internal, except
                        // self-loops when ignoreSelfLoops is false. Example: with A grouping B,
                        // A→B is dropped, A→C is kept, and A→A is kept only when self-loops are
                        // not ignored.
                        if (!unit.Contains(outLink.Destination) || !this.ignoreSelfLoops && outLink.Origin == outLink.Destination) {
                            // Null link items from the context are not added.
                            IConnectorLink linkItem = context.GetLinkItem(outLink, this.keepGroups, this.undirected, this.ignoreSelfLoops, this.keepContainers, this.extraOption);
                            if (linkItem != null) {
                                result.Append(linkItem);
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Mirrors CollectOutgoingLinks using incoming links and their origins, with the unit built the
    /// same way.
    /// </summary>
    private EdgeCollection2 CollectIncomingLinks(ILayoutContext context) {
        EdgeCollection2 result = new EdgeCollection2();
        IxvoTran.Diagramming.DiagramNodeCollection vs =
            new IxvoTran.Diagramming.DiagramNodeCollection();
        vs.Add(this.node);
        IxvoTran.Diagramming.DiagramNodeCollection unit = vs;
        int index = 0;
        while (index < unit.Count) {
            IxvoTran.Diagramming.DiagramNode current = unit[index];
            ++index;
            IxvoTran.Diagramming.ContainerNode container;
            if (this.keepGroups && current.SubordinateGroup != null) {
                foreach (IxvoTran.Diagramming.DiagramNode attached in current.SubordinateGroup.AttachedNodes) {
                    if (!unit.Contains(attached)) {
                        unit.Add(attached);
                    }
                }
            }

            container = current as IxvoTran.Diagramming.ContainerNode;
            if (container != null && this.keepContainers) {
                foreach (IxvoTran.Diagramming.DiagramNode child in container.Children) {
                    if (!unit.Contains(child)) {
                        unit.Add(child);
                    }
                }
            }
        }

        foreach (IxvoTran.Diagramming.DiagramNode member in unit) {
            if (!member.IgnoreLayout) {
                foreach (IxvoTran.Diagramming.DiagramLink inLink in member.GetAllIncomingLinks()) {
                    if (!inLink.IgnoreLayout && inLink.IsConnected) {
                        // The origin's group root, or the origin itself, decides whether an
                        // incoming link is skipped as coming from an ignored node.
                        IxvoTran.Diagramming.DiagramNode root = FindGroupRoot(inLink.Origin, context.properties);
                        if (this.keepGroups || root is IxvoTran.Diagramming.ContainerNode && this.keepContainers) {
                            if (root == null) {
                                root = inLink.Origin;
                            }

                            if (root.IgnoreLayout) {
                                continue;
                            }
                        } else if (inLink.Origin.IgnoreLayout) {
                            continue;
                        }

                        if (!unit.Contains(inLink.Origin) || !this.ignoreSelfLoops && inLink.Origin == inLink.Destination) {
                            IConnectorLink linkItem = context.GetLinkItem(inLink, this.keepGroups, this.undirected, this.ignoreSelfLoops, this.keepContainers, this.extraOption);
                            if (linkItem != null) {
                                result.Append(linkItem);
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    /// <summary>
    /// The Add and Remove methods keep the directional set and allLinks in step. They do nothing
    /// before Attach has created the collections, and HasItem prevents duplicate entries.
    /// </summary>
    public void AddIncomingLink(IConnectorLink linkItem) {
        if (this.incomingLinks != null && !this.incomingLinks.HasItem(linkItem)) {
            this.incomingLinks.Append(linkItem);
            this.allLinks.Append(linkItem);
        }
    }

    public void RemoveIncomingLink(IConnectorLink linkItem) {
        if (this.incomingLinks != null && this.incomingLinks.HasItem(linkItem)) {
            this.incomingLinks.RemoveItem(linkItem);
            this.allLinks.RemoveItem(linkItem);
        }
    }

    public void AddOutgoingLink(IConnectorLink linkItem) {
        if (this.outgoingLinks != null && !this.outgoingLinks.HasItem(linkItem)) {
            this.outgoingLinks.Append(linkItem);
            this.allLinks.Append(linkItem);
        }
    }

    public void RemoveOutgoingLink(IConnectorLink linkItem) {
        if (this.outgoingLinks != null && this.outgoingLinks.HasItem(linkItem)) {
            this.outgoingLinks.RemoveItem(linkItem);
            this.allLinks.RemoveItem(linkItem);
        }
    }

    /// <summary>
    /// In undirected mode this returns the combined allLinks set instead of the outgoing links.
    /// </summary>
    public override EdgeCollection2 OutLinkSet {
        get {
            if (this.undirected) {
                return this.allLinks;
            }

            return this.outgoingLinks;
        }
    }

    /// <summary>
    /// The incoming counterpart of OutLinkSet, with the same undirected switch.
    /// </summary>
    public override EdgeCollection2 styleInfo {
        get {
            if (this.undirected) {
                return this.allLinks;
            }

            return this.incomingLinks;
        }
    }

    /// <summary>
    /// Link-point items report the link's layout traits, and weight 0 for the weight, instead of
    /// the node's values.
    /// </summary>
    public override System.Collections.IDictionary tags {
        get {
            if (this.link != null) {
                return this.link.LayoutTraits;
            }

            return this.node.LayoutTraits;
        }
    }

    public override double weight {
        get {
            if (this.link != null) {
                return 0.0;
            }

            return this.node.Weight;
        }
    }

    public override object SourceItem {
        get {
            return this.node;
        }
    }

    public override bool IsLeaf {
        get {
            return this.node.IgnoreLayout;
        }
    }

    /// <summary>
    /// Uses the node's IgnoreLayout when there is a node. Without one it falls back to the link's
    /// flag, and is false when neither is set.
    /// </summary>
    public override bool IsRoot {
        get {
            if (this.node != null) {
                return this.node.IgnoreLayout;
            }

            return this.link != null && this.link.IgnoreLayout;
        }
    }

    public IxvoTran.Diagramming.DiagramNode Node {
        get {
            return this.node;
        }
    }

    /// <summary>
    /// Returns a Hashtable stored in RuntimeData under the LayoutData key, using the link for
    /// link-point items. If the slot is empty or holds anything other than a Hashtable, a new empty
    /// table is created and stored, so repeated calls share one table.
    /// </summary>
    public override System.Collections.IDictionary data {
        get {
            IxvoTran.Diagramming.DiagramItem item = (IxvoTran.Diagramming.DiagramItem)this.node;
            if (this.link != null) {
                item = (IxvoTran.Diagramming.DiagramItem)this.link;
            }

            System.Collections.IDictionary layoutData = item.RuntimeData[IxvoTran.Diagramming.RuntimeDataKey.LayoutData] as System.Collections.IDictionary;
            if (!(layoutData is System.Collections.Hashtable)) {
                layoutData = (System.Collections.IDictionary)new System.Collections.Hashtable();
                item.RuntimeData[IxvoTran.Diagramming.RuntimeDataKey.LayoutData] = layoutData;
            }

            return layoutData;
        }
    }

    /// <summary>
    /// The centre of bounds. The setter keeps width and height and moves the rectangle so its
    /// centre is value. Example: bounds (10,20,40,60) gives (30,50).
    /// </summary>
    public override Microsoft.Maui.Graphics.Point position {
        get {
            return new Microsoft.Maui.Graphics.Point(this.bounds.Left + this.bounds.Width / 2.0, this.bounds.Top + this.bounds.Height / 2.0);
        }
        set {
            this.bounds = new Microsoft.Maui.Graphics.Rect(value.X - this.Bounds.Width / 2.0, value.Y - this.Bounds.Height / 2.0, this.Bounds.Width, this.Bounds.Height);
        }
    }

    public override ITreeMapNode parent {
        get {
            return this.parentItem;
        }
    }

    public override NodeCollection children {
        get {
            return this.childItems;
        }
    }

    /// <summary>
    /// childItems is created on first use, so children stays null for items without children.
    /// </summary>
    private void AddChild(ITreeMapNode child) {
        if (this.childItems == null) {
            this.childItems = new NodeCollection();
        }

        this.childItems.Append(child);
    }

    /// <summary>
    /// Orders items by the node's RuntimeIndex. The cast throws unless other is a NodeLayoutItem2,
    /// and items without a node compare as equal.
    /// </summary>
    public override int CompareTo(ITreeMapNode other) {
        NodeLayoutItem2 otherItem = (NodeLayoutItem2)other;
        return this.node != null && otherItem.node != null ? this.node.RuntimeIndex.CompareTo(otherItem.node.RuntimeIndex) : 0;
    }

    public override string label {
        get {
            return this.node.Text;
        }
    }

    /// <summary>
    /// Interpolates the top-left linearly between FromValue and ToValue at the node's current size:
    /// from (0,0) to (100,40) at progress 0.5 gives (50,20).
    /// </summary>
    private void AnimateMove(IxvoTran.Animations.Animation animation, double progress) {
        Microsoft.Maui.Graphics.Point from = (Microsoft.Maui.Graphics.Point)animation.Options.FromValue;
        Microsoft.Maui.Graphics.Point to = (Microsoft.Maui.Graphics.Point)animation.Options.ToValue;
        Microsoft.Maui.Graphics.Rect current = this.node.Bounds;
        this.node.SetBounds(new Microsoft.Maui.Graphics.Rect(from.X + (to.X - from.X) * progress, from.Y + (to.Y - from.Y) * progress, current.Width, current.Height), true, true);
    }

    /// <summary>
    /// Holds the start and end sizes for one resize animation, so Animate can interpolate size
    /// alongside the position carried in the animation options.
    /// </summary>
    private sealed class MoveAnimator {
        public double startWidth;
        public double endWidth;
        public double startHeight;
        public double endHeight;
        public NodeLayoutItem2 owner;

        /// <summary>
        /// At progress 0 the frame equals the old applied bounds, and at 1 the new bounds plus the
        /// offset. Example: a width going from 40 to 80 is 60 at progress 0.5.
        /// </summary>
        internal void Animate(IxvoTran.Animations.Animation animation, double progress) {
            Microsoft.Maui.Graphics.Point from = (Microsoft.Maui.Graphics.Point)animation.Options.FromValue;
            Microsoft.Maui.Graphics.Point to = (Microsoft.Maui.Graphics.Point)animation.Options.ToValue;
            Microsoft.Maui.Graphics.Rect frame =
                new Microsoft.Maui.Graphics.Rect(
                    from.X + (to.X - from.X) * progress,
                    from.Y + (to.Y - from.Y) * progress,
                    this.startWidth + (this.endWidth - this.startWidth) * progress,
                    this.startHeight + (this.endHeight - this.startHeight) * progress);
            this.owner.node.SetBounds(frame, true, true);
        }
    }
}
