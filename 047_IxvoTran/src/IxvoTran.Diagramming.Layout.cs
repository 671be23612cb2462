/// <summary>
/// Wraps diagram links and nodes as items of a layout graph, writes computed routes and positions
/// back to the diagram, and packs rectangles into free space. LinkLayoutItem2 snapshots a link's
/// control points, resolves its ends through an ILayoutContext in Attach, and in MoveBy copies the
/// computed points, shifted by an offset, back into the link. DiagramLayout builds that context
/// from a diagram's items, adds or removes diagram nodes and links on request, and pushes positions
/// back offset by AnchorPoint. The Reversed types swap link ends and link sets, LayoutFactory picks
/// plain or reversed, and TryPack fills free rectangles inside a grid arrangement, stacking
/// leftovers to the right.
/// </summary>
internal class LinkLayoutItem2 : LayoutItemBase
{
    /// <summary>
    /// Static, so one setting covers every instance; only MoveBy's last branch reads it.
    /// </summary>
    internal static bool SuppressArrange;
    private IxvoTran.Diagramming.DiagramLink link;
    /// <summary>
    /// Stays -1 unless the five-argument Attach sets it; any other value makes weight return
    /// fixedWeight and makes MoveBy move at most one end control point.
    /// </summary>
    private int endIndex = -1;
    /// <summary>
    /// Set only by the five-argument Attach; read by weight when endIndex is not -1.
    /// </summary>
    private double fixedWeight;
    /// <summary>
    /// These flags are stored by Initialize and passed unchanged to GetNodeItem in Attach, so the
    /// link's ends resolve with the same settings the layout used for its nodes.
    /// </summary>
    private bool option1;
    private bool undirected;
    private bool option3;
    private bool option4;
    /// <summary>
    /// When true, Attach folds a second link between the same pair of nodes into a group instead of
    /// adding it to the graph.
    /// </summary>
    private bool mergeDuplicates;
    private NodeLayoutItem2 origin;
    private NodeLayoutItem2 destination;
    /// <summary>
    /// Working copy of the route: filled by Refresh, the five-argument Attach, SetRoute or the
    /// Points setter, and read by MoveBy, GetBounds and IntersectsBounds.
    /// </summary>
    private IxvoTran.Layout.PointList points;
    public LinkLayoutItem2()
    {
    }
    /// <summary>
    /// Must run before Attach(context), which reads link and the option flags; it ends with Refresh
    /// so points starts as a copy of the link's current control points.
    /// </summary>
    public void Initialize(IxvoTran.Diagramming.DiagramLink link, bool option1, bool undirected, bool option3, bool option4, bool mergeDuplicates, ILayoutContext context)
    {
        this.link = link;
        this.option1 = option1;
        this.undirected = undirected;
        this.option3 = option3;
        this.option4 = option4;
        this.mergeDuplicates = mergeDuplicates;
        this.Refresh();
    }
    /// <summary>
    /// Builds a link between node items the caller already has: no duplicate check, a straight
    /// two-point route taken from the ends' current positions, and immediate registration as
    /// outgoing on origin and incoming on destination.
    /// </summary>
    public void Attach(IxvoTran.Diagramming.DiagramLink link, int endIndex, double weight, NodeLayoutItem2 origin, NodeLayoutItem2 destination)
    {
        this.link = link;
        this.endIndex = endIndex;
        this.origin = origin;
        this.destination = destination;
        this.fixedWeight = weight;
        points = new IxvoTran.Layout.PointList();
        points.Add(origin.position);
        points.Add(destination.position);
        this.origin.AddOutgoingLink(this);
        this.destination.AddIncomingLink(this);
    }
    public override void Attach(ILayoutContext context)
    {
        // Both ends are resolved through the context with this link's flags; the as cast yields
        // null if the context returns something other than a NodeLayoutItem2.
        this.origin = (object)context.GetNodeItem(link.Origin, this.option1, this.undirected, this.option3, this.option4, this.mergeDuplicates) as NodeLayoutItem2;
        this.destination = (object)context.GetNodeItem(link.Destination, this.option1, this.undirected, this.option3, this.option4, this.mergeDuplicates) as NodeLayoutItem2;
        bool duplicate = false;
        IConnectorLink existing = null;
        if (this.mergeDuplicates)
        {
            // Looks for another link leaving the same origin and reaching the same destination,
            // i.e. the same pair in the same direction; the first match becomes the link kept in
            // the graph.
            foreach (LinkLayoutItem2 other in this.origin.OutLinkSet)
            {
                if ((object)other != (object)this && (object)other.Destination == (object)this.destination)
                {
                    duplicate = true;
                    existing = other;
                    break;
                }
            }
            // For undirected layouts the opposite direction counts too: a link in the origin's
            // styleInfo set whose Origin is this link's destination joins the same pair.
            if (this.undirected)
            {
                foreach (LinkLayoutItem2 other in this.origin.styleInfo)
                {
                    if ((object)other != (object)this && (object)other.Origin == (object)this.destination)
                    {
                        duplicate = true;
                        existing = other;
                        break;
                    }
                }
            }
        }
        if (duplicate)
        {
            // A duplicate is taken out of the context's layers and out of both ends' link sets, so
            // the layout sees one link per pair; it stays reachable through LinkItems and
            // LinkGroups.
            context.layers.RemoveItem(this);
            this.origin.RemoveOutgoingLink(this);
            this.origin.RemoveIncomingLink(this);
            this.destination.RemoveOutgoingLink(this);
            this.destination.RemoveIncomingLink(this);
            context.LinkItems.Add((IConnectorLink)this);
            if (existing != null)
            {
                System.Collections.Generic.List<IConnectorLink> group = null;
                // One list per kept link. Example: three links A to B attached in turn with
                // merging on; the first is registered, the second and third both find the first in
                // A's outgoing set and end up in one list keyed by it.
                if (context.LinkGroups.ContainsKey(existing))
                {
                    group = context.LinkGroups[existing];
                }
                else
                {
                    group = new System.Collections.Generic.List<IConnectorLink>();
                    context.LinkGroups.Add(existing, group);
                }
                group.Add((IConnectorLink)this);
            }
        }
        else
        {
            // No duplicate: the link joins the graph as outgoing from origin and incoming to
            // destination.
            this.origin.AddOutgoingLink(this);
            this.destination.AddIncomingLink(this);
        }
    }
    public override void SetRoute(System.Collections.ArrayList route)
    {
        // Links with no diagram link, or whose diagram item has IgnoreLayout set, keep their
        // current points and skip the base handling.
        if ((object)link == null)
        {
            return;
        }
        if (((IxvoTran.Diagramming.DiagramItem)link).IgnoreLayout)
        {
            return;
        }
        // The route is copied into a new PointList before the base call, so points holds the new
        // route even if route is changed later.
        points = new IxvoTran.Layout.PointList((System.Collections.ICollection)route);
        base.SetRoute(route);
    }
    public override void MoveBy(double dx, double dy)
    {
        if ((object)link == null)
        {
            return;
        }
        if (((IxvoTran.Diagramming.DiagramItem)link).IgnoreLayout)
        {
            return;
        }
        // AutoRoute is saved and switched off while control points are rewritten, then restored
        // before the intersection and point updates that run in every branch.
        bool autoRoute = link.AutoRoute;
        link.AutoRoute = false;
        // Only an end control point moves. Example: endIndex 0, points[0] = (10, 20), offset (100,
        // 50) gives control point 0 = (110, 70); an endIndex between the first and last index
        // changes nothing.
        if (endIndex != -1)
        {
            if (endIndex == 0)
            {
                link.ControlPoints[0] = new Microsoft.Maui.Graphics.Point(points[0].X + dx, points[0].Y + dy);
            }
            if (endIndex == link.ControlPoints.Count - 1)
            {
                link.ControlPoints[link.ControlPoints.Count - 1] = new Microsoft.Maui.Graphics.Point(points[points.Count - 1].X + dx, points[points.Count - 1].Y + dy);
            }
        }
        else if (base.Dirty)
        {
            // A dirty link takes the whole computed route: every control point is replaced by the
            // matching entry of points shifted by (dx, dy), so the control point count follows the
            // route's length.
            link.ControlPoints.Clear();
            foreach (Microsoft.Maui.Graphics.Point point in points)
            {
                link.ControlPoints.Add(new Microsoft.Maui.Graphics.Point(point.X + dx, point.Y + dy));
            }
            link.UpdateFromPoints(false);
        }
        else
        {
            // Links with no new route get their points spread between their ends again, anchored
            // ends kept where they are, unless a caller sets the static SuppressArrange.
            if (!SuppressArrange)
            {
                link.AdjustLink(IxvoTran.Diagramming.Anchoring.Ignore);
            }
        }
        link.AutoRoute = autoRoute;
        link.UpdateIntersections();
        link.UpdateFromPoints();
    }
    public override void Refresh()
    {
        // Builds a new list from the link's current control points; later edits to points do not
        // reach the link until MoveBy copies them back.
        points = new IxvoTran.Layout.PointList((System.Collections.ICollection)link.ControlPoints);
    }
    public override ITreeMapNode OtherEnd(ITreeMapNode node)
    {
        // Any node other than Destination, including one not on this link, yields Destination.
        if ((object)node == (object)this.Destination)
        {
            return this.Origin;
        }
        else
        {
            return this.Destination;
        }
    }
    public override IxvoTran.Layout.RouteDescriptor CreateRouteDescriptor()
    {
        if ((object)link == null)
        {
            return null;
        }
        // Route description and application are delegated to the diagram link; with no link there
        // is no descriptor and ApplyRoute does nothing.
        return ((IxvoTran.Layout.Routable)link).CreateRouteDescriptor();
    }
    public override void ApplyRoute(System.Collections.Generic.List<IxvoTran.PointI> gridPath, IxvoTran.Layout.RouteDescriptor descriptor, IxvoTran.Layout.PointList routePoints)
    {
        if ((object)link == null)
        {
            return;
        }
        ((IxvoTran.Layout.Routable)link).ApplyRoute(gridPath, descriptor, routePoints);
    }
    public override bool IntersectsBounds(Microsoft.Maui.Graphics.Rect rect)
    {
        // Cheap tests come first: no overlap of bounding boxes rules out any hit, and a box fully
        // inside rect proves one.
        Microsoft.Maui.Graphics.Rect bounds = this.GetBounds();
        if (!bounds.IntersectsWith(rect))
        {
            return false;
        }
        if (rect.Contains(bounds))
        {
            return true;
        }
        // Any route point inside rect is a hit, whether it is an end or a bend.
        foreach (Microsoft.Maui.Graphics.Point point in points)
        {
            if (rect.Contains(point))
            {
                return true;
            }
        }
        // Corners run top-left, top-right, bottom-right, bottom-left; with (side + 1) % 4 the last
        // side wraps back to the first corner, giving the four edges of rect.
        Microsoft.Maui.Graphics.Point[] corners = new Microsoft.Maui.Graphics.Point[]{new Microsoft.Maui.Graphics.Point(rect.Left, rect.Top), new Microsoft.Maui.Graphics.Point(rect.Right, rect.Top), new Microsoft.Maui.Graphics.Point(rect.Right, rect.Bottom), new Microsoft.Maui.Graphics.Point(rect.Left, rect.Bottom)};
        // Tests every route segment against every edge, which catches segments with both ends
        // outside rect, such as (0, 5) to (20, 5) crossing the rect spanning x 5 to 15 and y 0 to
        // 10.
        for (int segment = 0, last = points.Count - 1; segment < last; segment++)
        {
            for (int side = 0; side < 4; side++)
            {
                Microsoft.Maui.Graphics.Point segmentStart = points[segment];
                Microsoft.Maui.Graphics.Point segmentEnd = points[segment + 1];
                Microsoft.Maui.Graphics.Point sideStart = corners[side];
                Microsoft.Maui.Graphics.Point sideEnd = corners[(side + 1) % 4];
                if (IxvoTran.Utilities.Intersect(segmentStart, segmentEnd, sideStart, sideEnd))
                {
                    return true;
                }
            }
        }
        return false;
    }
    public override Microsoft.Maui.Graphics.Rect GetBounds()
    {
        // Expects at least one point; with exactly one, first and last coincide and the result has
        // zero width and height.
        Microsoft.Maui.Graphics.Point first = points[0];
        Microsoft.Maui.Graphics.Point last = points[points.Count - 1];
        double left = System.Math.Min(first.X, last.X);
        double right = System.Math.Max(first.X, last.X);
        double top = System.Math.Min(first.Y, last.Y);
        double bottom = System.Math.Max(first.Y, last.Y);
        // The ends seed the extremes, so only the interior points, indexes 1 to Count - 2, are
        // scanned.
        for (int index = 1, count = points.Count - 1; index < count; index++)
        {
            left = System.Math.Min(left, points[index].X);
            top = System.Math.Min(top, points[index].Y);
            right = System.Math.Max(right, points[index].X);
            bottom = System.Math.Max(bottom, points[index].Y);
        }
        return new Microsoft.Maui.Graphics.Rect(left, top, right - left, bottom - top);
    }
    public override ITreeMapNode Origin
    {
        get
        {
            return this.origin;
        }
    }
    public override ITreeMapNode Destination
    {
        get
        {
            return this.destination;
        }
    }
    public override IxvoTran.Layout.PointList Points
    {
        get
        {
            return points;
        }
        set
        {
            points = value;
        }
    }
    public override System.Collections.IDictionary tags
    {
        get
        {
            return ((IxvoTran.Diagramming.DiagramItem)link).LayoutTraits;
        }
    }
    public override System.Collections.IDictionary data
    {
        get
        {
            // A per-link dictionary kept in the item's RuntimeData; when the stored value is
            // missing or not a Hashtable, a new Hashtable is stored and returned, so later calls
            // see the same instance.
            System.Collections.IDictionary values = ((IxvoTran.Diagramming.DiagramItem)link).RuntimeData[IxvoTran.Diagramming.RuntimeDataKey.AllShortestPathsCoreCache] as System.Collections.IDictionary;
            if (!((object)values is System.Collections.Hashtable))
            {
                values = new System.Collections.Hashtable();
                ((IxvoTran.Diagramming.DiagramItem)link).RuntimeData[IxvoTran.Diagramming.RuntimeDataKey.AllShortestPathsCoreCache] = values;
            }
            return values;
        }
    }
    public override double weight
    {
        get
        {
            // Links made by the five-argument Attach use the weight given there; all others use
            // the diagram item's Weight.
            if (endIndex != -1)
            {
                return this.fixedWeight;
            }
            return ((IxvoTran.Diagramming.DiagramItem)link).Weight;
        }
    }
    public IxvoTran.Diagramming.DiagramLink Link
    {
        get
        {
            return link;
        }
    }
    public override object Item
    {
        get
        {
            return link;
        }
    }
    public override bool IsFrozen
    {
        get
        {
            // Always false: no link item is reported as frozen.
            return false;
        }
    }
    public override bool IgnoreLayout
    {
        get
        {
            return ((IxvoTran.Diagramming.DiagramItem)link).IgnoreLayout;
        }
    }
}
/// <summary>
/// Adapter from a diagram to the layout graph: the ILayoutContext made by CreateLayoutEngine owns
/// the node and link items, and nodeItems and linkItems cache its Nodes and layers collections.
/// </summary>
internal class DiagramLayout : IDiagramModel
{
    private Microsoft.Maui.Graphics.Point anchorPoint;
    private ILayoutContext context;
    private bool option1;
    private bool undirected;
    private bool option3;
    private bool option4;
    private bool mergeDuplicates;
    /// <summary>
    /// Passed to SetDirty after Initialize, AddNodeItem and ProcessLink; NodeAt and CreateConnector
    /// pass false instead.
    /// </summary>
    private bool dirty;
    private IxvoTran.Diagramming.Diagram diagram;
    private NodeCollection nodeItems;
    private EdgeCollection2 linkItems;
    private bool directed;
    /// <summary>
    /// Creates the engine from diagram.Items, or from null with no diagram, but registers no nodes,
    /// so nodes and layers stay the fresh empty collections made here.
    /// </summary>
    public DiagramLayout(IxvoTran.Diagramming.Diagram diagram)
    {
        this.diagram = diagram;
        this.directed = true;
        this.nodeItems = new NodeCollection();
        this.linkItems = new EdgeCollection2();
        context = this.CreateLayoutEngine((object)diagram != null ? diagram.Items : null);
    }
    /// <summary>
    /// No diagram is set, so extent returns Empty.Rect.
    /// </summary>
    public DiagramLayout(bool directed)
    {
        this.directed = directed;
        this.nodeItems = new NodeCollection();
        this.linkItems = new EdgeCollection2();
        context = this.CreateLayoutEngine(null);
    }
    /// <summary>
    /// The shorter constructors fill the remaining settings with option3 and option4 true and
    /// mergeDuplicates and dirty false.
    /// </summary>
    public DiagramLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1)
    {
        this.diagram = diagram;
        this.directed = true;
        this.Initialize(items, option1, false, true, true, false, false);
    }
    public DiagramLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected)
    {
        this.diagram = diagram;
        // A layout is directed exactly when undirected is false.
        this.directed = !undirected;
        this.Initialize(items, option1, undirected, true, true, false, false);
    }
    public DiagramLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3)
    {
        this.diagram = diagram;
        this.directed = !undirected;
        this.Initialize(items, option1, undirected, option3, true, false, false);
    }
    public DiagramLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3, bool option4)
    {
        this.diagram = diagram;
        this.directed = !undirected;
        this.Initialize(items, option1, undirected, option3, option4, false, false);
    }
    public DiagramLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3, bool option4, bool mergeDuplicates)
    {
        this.diagram = diagram;
        this.directed = !undirected;
        this.Initialize(items, option1, undirected, option3, option4, mergeDuplicates, false);
    }
    public DiagramLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3, bool option4, bool mergeDuplicates, bool dirty)
    {
        this.diagram = diagram;
        this.directed = !undirected;
        this.Initialize(items, option1, undirected, option3, option4, mergeDuplicates, dirty);
    }
    /// <summary>
    /// diagram must be assigned before this runs, because GetNodes reads it. Each node is
    /// registered before SetDirty, and the cached collections are read from the context last so
    /// they match what it built.
    /// </summary>
    private void Initialize(IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3, bool option4, bool mergeDuplicates, bool dirty)
    {
        context = this.CreateLayoutEngine(items);
        this.option1 = option1;
        this.undirected = undirected;
        this.option3 = option3;
        this.option4 = option4;
        this.mergeDuplicates = mergeDuplicates;
        this.dirty = dirty;
        foreach (IxvoTran.Diagramming.DiagramNode diagramNode in this.GetNodes())
        {
            context.GetNodeItem(diagramNode, option1, undirected, option3, option4, mergeDuplicates);
        }
        context.SetDirty(dirty);
        this.nodeItems = context.Nodes;
        this.linkItems = context.layers;
    }
    /// <summary>
    /// Overridable source of the nodes registered by Initialize; by default every node of the
    /// diagram.
    /// </summary>
    protected virtual System.Collections.IEnumerable GetNodes()
    {
        return this.diagram.Nodes;
    }
    public NodeLayoutItem2 AddNodeItem(IxvoTran.Diagramming.DiagramNode diagramNode)
    {
        // After registering through the context, the cached collections are re-read so nodes and
        // layers follow the context's current ones.
        NodeLayoutItem2 node = (object)context.GetNodeItem(diagramNode, option1, undirected, option3, option4, mergeDuplicates) as NodeLayoutItem2;
        context.SetDirty(this.dirty);
        this.nodeItems = context.Nodes;
        this.linkItems = context.layers;
        return node;
    }
    public void ProcessLink(IxvoTran.Diagramming.DiagramLink diagramLink)
    {
        context.GetLinkItem(diagramLink, option1, undirected, option3, option4, mergeDuplicates);
        context.SetDirty(this.dirty);
        this.nodeItems = context.Nodes;
        this.linkItems = context.layers;
    }
    /// <summary>
    /// Creates a new diagram node with the given bounds, registers it with dirty forced to false,
    /// flags it and appends it to nodeItems.
    /// </summary>
    public ITreeMapNode NodeAt(Microsoft.Maui.Graphics.Rect bounds)
    {
        IxvoTran.Diagramming.DiagramNode diagramNode = this.CreateDiagramNode(bounds);
        ITreeMapNode node = context.GetNodeItem(diagramNode, option1, undirected, option3, option4, mergeDuplicates);
        context.SetDirty(false);
        node.isFlagged = true;
        this.nodeItems.Append(node);
        return node;
    }
    protected virtual IxvoTran.Diagramming.DiagramNode CreateDiagramNode(Microsoft.Maui.Graphics.Rect bounds)
    {
        // The node is also recorded in context.properties, keyed by itself, when the context has
        // that dictionary.
        IxvoTran.Diagramming.ShapeNode shapeNode = this.diagram.Factory.CreateShapeNode(bounds);
        if (context.properties != null)
        {
            context.properties.Add(shapeNode, shapeNode);
        }
        return shapeNode;
    }
    public void RemoveNode(ITreeMapNode node)
    {
        this.RemoveNodeItem(node);
    }
    protected virtual void RemoveNodeItem(ITreeMapNode node)
    {
        // Expects a LayoutElement; the diagram node is removed from the diagram only if the
        // diagram still holds it, and the item leaves nodeItems in either case.
        IxvoTran.Diagramming.DiagramNode diagramNode = ((object)node as LayoutElement).SourceItem as IxvoTran.Diagramming.DiagramNode;
        if ((object)diagramNode != null && this.diagram.Nodes.Contains(diagramNode))
        {
            this.diagram.Nodes.Remove(diagramNode);
        }
        this.nodeItems.RemoveItem(node);
    }
    /// <summary>
    /// Mirrors NodeAt for links: creates a diagram link between the two ends, registers it with
    /// dirty forced to false, flags it and appends it to linkItems.
    /// </summary>
    public virtual IConnectorLink CreateConnector(ITreeMapNode origin, ITreeMapNode destination)
    {
        IxvoTran.Diagramming.DiagramLink diagramLink = this.CreateDiagramLink(origin, destination);
        IConnectorLink link = context.GetLinkItem(diagramLink, option1, undirected, option3, option4, mergeDuplicates);
        context.SetDirty(false);
        ((IAnnotatedElement)link).isFlagged = true;
        this.linkItems.Append(link);
        return link;
    }
    protected virtual IxvoTran.Diagramming.DiagramLink CreateDiagramLink(ITreeMapNode origin, ITreeMapNode destination)
    {
        // Both ends must be NodeLayoutItem2 items, since their Node supplies the diagram nodes to
        // connect.
        IxvoTran.Diagramming.DiagramLink diagramLink = this.diagram.Factory.CreateDiagramLink(((object)origin as NodeLayoutItem2).Node, ((object)destination as NodeLayoutItem2).Node);
        if (context.properties != null)
        {
            context.properties.Add(diagramLink, diagramLink);
        }
        return diagramLink;
    }
    public virtual void RemoveConnector(IConnectorLink link)
    {
        this.RemoveDiagramLink(link);
    }
    protected virtual void RemoveDiagramLink(IConnectorLink link)
    {
        // Expects a LayoutItemBase; the diagram link is removed only if the diagram still holds
        // it, and the item leaves linkItems in either case.
        IxvoTran.Diagramming.DiagramLink diagramLink = ((object)link as LayoutItemBase).Item as IxvoTran.Diagramming.DiagramLink;
        if ((object)diagramLink != null && this.diagram.Links.Contains(diagramLink))
        {
            this.diagram.Links.Remove(diagramLink);
        }
        this.linkItems.RemoveItem(link);
    }
    public void RefreshPositions()
    {
        UpdatePositions(false);
    }
    /// <summary>
    /// AnchorPoint is the offset for every item: nodes relocate by it and links shift their
    /// computed points by it in MoveBy.
    /// </summary>
    public void UpdatePositions(bool relocate)
    {
        foreach (LayoutElement node in this.nodeItems)
        {
            node.RelocateTo(relocate, this.AnchorPoint.X, this.AnchorPoint.Y);
        }
        foreach (LayoutItemBase link in this.linkItems)
        {
            link.MoveBy(this.AnchorPoint.X, this.AnchorPoint.Y);
        }
    }
    /// <summary>
    /// Only nodes are moved here; links are not touched.
    /// </summary>
    public void AnimatePositions(bool relocate, IxvoTran.Animations.AnimationOptions options, System.Collections.Generic.List<IxvoTran.Animations.Animation> animations)
    {
        foreach (LayoutElement node in this.nodeItems)
        {
            node.RelocateAnimated(relocate, this.AnchorPoint.X, this.AnchorPoint.Y, options, animations);
        }
    }
    public virtual NodeCollection nodes
    {
        get
        {
            return this.nodeItems;
        }
    }
    public virtual EdgeCollection2 layers
    {
        get
        {
            return this.linkItems;
        }
    }
    /// <summary>
    /// Holds links that Attach set aside as duplicates.
    /// </summary>
    public virtual System.Collections.Generic.List<IConnectorLink> LayoutLinks
    {
        get
        {
            return context.LinkItems;
        }
    }
    /// <summary>
    /// Maps each kept link to the duplicates merged into it.
    /// </summary>
    public virtual System.Collections.Generic.Dictionary<IConnectorLink, System.Collections.Generic.List<IConnectorLink>> LinkGroups
    {
        get
        {
            return context.LinkGroups;
        }
    }
    public virtual Microsoft.Maui.Graphics.Rect extent
    {
        get
        {
            if ((object)this.diagram == null)
            {
                return IxvoTran.Empty.Rect;
            }
            return this.diagram.Bounds;
        }
    }
    public virtual bool isEmpty
    {
        get
        {
            return this.directed;
        }
    }
    public ITreeMapNode RootNode
    {
        get
        {
            // Returns the first node, in nodeItems order, whose styleInfo set is empty; null when
            // every node has one, as in a graph where each node lies on a cycle.
            foreach (ITreeMapNode node in this.nodeItems)
            {
                if (node.styleInfo.Count == 0)
                {
                    return node;
                }
            }
            return null;
        }
    }
    public virtual Microsoft.Maui.Graphics.Rect GetBounds(bool includeLinks)
    {
        // Node bounds are united starting from a zero-sized rect at the origin.
        Microsoft.Maui.Graphics.Rect bounds = new Microsoft.Maui.Graphics.Rect(0,0,0,0);
        foreach (NodeLayoutItem2 node in this.nodeItems)
        {
            bounds = IxvoTran.Diagramming.InternalUtils.UnionNonEmptyRects(bounds, node.Bounds);
        }
        if (includeLinks)
        {
            foreach (LinkLayoutItem2 link in this.linkItems)
            {
                // Only dirty links with a diagram link add their route points, each as a
                // zero-sized rect.
                if ((object)link.Link != null && link.Dirty)
                {
                    foreach (Microsoft.Maui.Graphics.Point point in link.Points)
                    {
                        bounds = IxvoTran.Diagramming.InternalUtils.UnionRects(bounds, new Microsoft.Maui.Graphics.Rect(point, new Microsoft.Maui.Graphics.Size(0,0)));
                    }
                }
            }
        }
        return bounds;
    }
    internal Microsoft.Maui.Graphics.Point AnchorPoint
    {
        get
        {
            // The offset applied by UpdatePositions and AnimatePositions.
            return anchorPoint;
        }
        set
        {
            anchorPoint = value;
        }
    }
    /// <summary>
    /// Called from the constructors, so an override runs before the derived class's constructor
    /// body.
    /// </summary>
    protected virtual ILayoutContext CreateLayoutEngine(IxvoTran.Diagramming.DiagramItemCollection items)
    {
        return new LayoutGraphBuilder(items);
    }
}
/// <summary>
/// Swaps OutLinkSet and styleInfo, so code reading one set gets the other.
/// </summary>
internal class ReversedNodeItem : NodeLayoutItem2
{
    public ReversedNodeItem()
    {
    }
    public override EdgeCollection2 OutLinkSet
    {
        get
        {
            return base.styleInfo;
        }
    }
    public override EdgeCollection2 styleInfo
    {
        get
        {
            return base.OutLinkSet;
        }
    }
}
/// <summary>
/// Swaps Origin and Destination, so every link reads as pointing the other way.
/// </summary>
internal class ReversedLinkItem : LinkLayoutItem2
{
    public ReversedLinkItem()
    {
    }
    public override ITreeMapNode Origin
    {
        get
        {
            return base.Destination;
        }
    }
    public override ITreeMapNode Destination
    {
        get
        {
            return base.Origin;
        }
    }
}
/// <summary>
/// Same construction as DiagramLayout, but every constructor ends up building an
/// ExtendedLayoutGraphBuilder through the overridden CreateLayoutEngine.
/// </summary>
internal class ReversedLayout : DiagramLayout
{
    public ReversedLayout(IxvoTran.Diagramming.Diagram diagram)
    : base(diagram)
    {
    }
    public ReversedLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1)
    : base(diagram, items, option1)
    {
    }
    public ReversedLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected)
    : base(diagram, items, option1, undirected)
    {
    }
    public ReversedLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3)
    : base(diagram, items, option1, undirected, option3)
    {
    }
    public ReversedLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3, bool option4)
    : base(diagram, items, option1, undirected, option3, option4)
    {
    }
    public ReversedLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3, bool option4, bool mergeDuplicates)
    : base(diagram, items, option1, undirected, option3, option4, mergeDuplicates)
    {
    }
    public ReversedLayout(IxvoTran.Diagramming.Diagram diagram, IxvoTran.Diagramming.DiagramItemCollection items, bool option1, bool undirected, bool option3, bool option4, bool mergeDuplicates, bool dirty)
    : base(diagram, items, option1, undirected, option3, option4, mergeDuplicates, dirty)
    {
    }
    protected override ILayoutContext CreateLayoutEngine(IxvoTran.Diagramming.DiagramItemCollection items)
    {
        return new ExtendedLayoutGraphBuilder(items);
    }
}
internal class LayoutFactory : IDiagramProvider
{
    private IxvoTran.Diagramming.Diagram diagram;
    private bool reversed;
    public LayoutFactory(IxvoTran.Diagramming.Diagram diagram, bool reversed)
    {
        this.diagram = diagram;
        this.reversed = reversed;
    }
    /// <summary>
    /// Returns a new layout on each call, reversed or plain by the flag given at construction.
    /// </summary>
    public IDiagramModel GetDiagram()
    {
        if (reversed)
        {
            return new ReversedLayout(diagram);
        }
        else
        {
            return new DiagramLayout(diagram);
        }
    }
}
internal static class LayoutAlgorithm
{
    /// <summary>
    /// Always returns true; the new positions are only in result, placed items first in size order,
    /// then the items that found no free space.
    /// </summary>
    public static bool TryPack(Microsoft.Maui.Graphics.Size spacing, System.Collections.ArrayList items, out System.Collections.ArrayList result)
    {
        result = new System.Collections.ArrayList();
        if (items.Count == 0)
        {
            return true;
        }
        System.Collections.ArrayList rects = new System.Collections.ArrayList();
        System.Collections.ArrayList sortedItems = new System.Collections.ArrayList();
        foreach (object entry in items)
        {
            PositionedItem item = (PositionedItem)entry;
            // Each rect keeps the item's top-left but grows by half the spacing in each direction;
            // the offset is undone when bounds are written back.
            Microsoft.Maui.Graphics.Size size = new Microsoft.Maui.Graphics.Size(item.Bounds.Width + spacing.Width / 2d, item.Bounds.Height + spacing.Height / 2d);
            Microsoft.Maui.Graphics.Point location = new Microsoft.Maui.Graphics.Point(item.Bounds.X, item.Bounds.Y);
            Microsoft.Maui.Graphics.Rect rect = new Microsoft.Maui.Graphics.Rect(location, size);
            rects.Add(rect);
            sortedItems.Add(item);
        }
        GridArranger arranger = new GridArranger();
        arranger.ArrangeGrid(rects, spacing.Width, spacing.Height);
        // The placement loop pairs rects[i] with sortedItems[i], so both lists must stay in the
        // same order; they start aligned and go through the same two sorts, the height sort last.
        sortedItems.Sort(new AreaComparer(AreaComparer.AreaSortMode.WidthDescending));
        sortedItems.Sort(new AreaComparer(AreaComparer.AreaSortMode.HeightDescending));
        rects.Sort(new AreaComparer(AreaComparer.AreaSortMode.WidthDescending));
        rects.Sort(new AreaComparer(AreaComparer.AreaSortMode.HeightDescending));
        Microsoft.Maui.Graphics.Rect area = arranger.ArrangedBounds;
        System.Collections.ArrayList freeRects = new System.Collections.ArrayList();
        freeRects.Add(area);
        // The right half of the arranged area, used to push wide items to the right edge of free
        // space on that side.
        Microsoft.Maui.Graphics.Size halfSize = new Microsoft.Maui.Graphics.Size(arranger.ArrangedBounds.Width / 2d, arranger.ArrangedBounds.Height);
        Microsoft.Maui.Graphics.Point halfLocation = new Microsoft.Maui.Graphics.Point(arranger.ArrangedBounds.X + arranger.ArrangedBounds.Width / 2d, arranger.ArrangedBounds.Y);
        Microsoft.Maui.Graphics.Rect rightHalf = new Microsoft.Maui.Graphics.Rect(halfLocation, halfSize);
        System.Collections.ArrayList candidates = new System.Collections.ArrayList();
        System.Collections.ArrayList placed = new System.Collections.ArrayList();
        System.Collections.ArrayList unplaced = new System.Collections.ArrayList();
        for (int index = 0; index < rects.Count; index++)
        {
            Microsoft.Maui.Graphics.Rect rect = (Microsoft.Maui.Graphics.Rect)rects[index];
            Microsoft.Maui.Graphics.Size size = new Microsoft.Maui.Graphics.Size(rect.Width, rect.Height);
            candidates = new System.Collections.ArrayList();
            foreach (Microsoft.Maui.Graphics.Rect free in freeRects)
            {
                // A free rect fits when it is at least as large as the item, with 0.02 of slack
                // for rounding.
                if (free.Width + 0.02f >= size.Width && free.Height + 0.02f >= size.Height)
                {
                    candidates.Add(free);
                }
            }
            Microsoft.Maui.Graphics.Rect target = IxvoTran.Empty.Rect;
            {
                RectCollection placedRects = new RectCollection();
                placedRects.Rects = placed;
                if (candidates.Count > 0)
                {
                    target = LayoutAlgorithm.ChooseFreeRect(size, candidates, placedRects.BoundingRect, arranger);
                }
                if (!target.IsEmpty)
                {
                    double top = target.Y;
                    double left;
                    // Wide items in a free rect narrower than the right half and overlapping it
                    // are right-aligned when most of the rect lies there. Example: area 0 to 100
                    // wide, target from 60 to 90: overlap 30 exceeds 15, so left = 90 minus the
                    // item width.
                    if (size.Width > size.Height && target.Width < rightHalf.Width && target.IntersectsWith(rightHalf))
                    {
                        Microsoft.Maui.Graphics.Rect overlap = target;
                        overlap = overlap.Intersect(rightHalf);
                        if (overlap.Width > target.Width / 2d)
                        {
                            left = target.Right - size.Width;
                        }
                        else
                        {
                            left = target.X;
                        }
                    }
                    else
                    {
                        {
                            left = target.X;
                        }
                    }
                    Microsoft.Maui.Graphics.Point location = new Microsoft.Maui.Graphics.Point(left, top);
                    rect = new Microsoft.Maui.Graphics.Rect(location, size);
                    placed.Add(rect);
                    // The target leaves the free list and is replaced by the parts of it not
                    // covered by the placed rect, without duplicates.
                    RectSplitter splitter = new RectSplitter();
                    splitter.Inner = rect;
                    splitter.Outer = target;
                    freeRects.Remove(splitter.Outer);
                    foreach (Microsoft.Maui.Graphics.Rect piece in splitter.GetDifferenceRects())
                    {
                        if (!freeRects.Contains(piece))
                        {
                            freeRects.Add(piece);
                        }
                    }
                    // The placed rect can also overlap other free rects, so it is cut out of all
                    // of them.
                    freeRects = LayoutAlgorithm.SubtractRect(freeRects, splitter.Inner);
                }
                else
                {
                    // The original rect is still added so placed indexes keep matching
                    // sortedItems; the index is remembered as unplaced.
                    placed.Add(rect);
                    unplaced.Add(index);
                }
            }
        }
        Microsoft.Maui.Graphics.Rect placedBounds = IxvoTran.Empty.Rect;
        for (int index = 0; index < placed.Count; index++)
        {
            if (!unplaced.Contains(index))
            {
                Microsoft.Maui.Graphics.Rect rect = (Microsoft.Maui.Graphics.Rect)placed[index];
                // Unboxing copies the struct, so only the copy added to result carries new bounds;
                // the entries in items keep their old values.
                PositionedItem item = (PositionedItem)sortedItems[index];
                Microsoft.Maui.Graphics.Size size = new Microsoft.Maui.Graphics.Size(item.Bounds.Width, item.Bounds.Height);
                // Adding half the spacing undoes the growth from the first loop, centering the
                // item in its slot.
                Microsoft.Maui.Graphics.Point location = new Microsoft.Maui.Graphics.Point(rect.X + spacing.Width / 2d, rect.Y + spacing.Height / 2d);
                item.Bounds = new Microsoft.Maui.Graphics.Rect(location, size);
                result.Add(item);
                if (placedBounds.IsEmpty)
                {
                    placedBounds = item.Bounds;
                }
                else
                {
                    placedBounds = Microsoft.Maui.Graphics.Rect.Union(placedBounds, item.Bounds);
                }
            }
        }
        // Unplaced items form a column right of the placed ones. Example: spacing (10, 10),
        // heights 30 and 20: tops at 10 and 40, both at x = placedBounds.Right + 5.
        double nextY = spacing.Height / 2d;
        for (int index = 0; index < unplaced.Count; index++)
        {
            int itemIndex = (int)unplaced[index];
            PositionedItem item = (PositionedItem)sortedItems[itemIndex];
            Microsoft.Maui.Graphics.Size size = new Microsoft.Maui.Graphics.Size(item.Bounds.Width, item.Bounds.Height);
            Microsoft.Maui.Graphics.Point location = new Microsoft.Maui.Graphics.Point(placedBounds.Right + spacing.Width / 2d, nextY + spacing.Height / 2d);
            item.Bounds = new Microsoft.Maui.Graphics.Rect(location, size);
            result.Add(item);
            nextY += item.Bounds.Height;
        }
        return true;
    }
    /// <summary>
    /// Starts from the first candidate in free-list order, topmost once SubtractRect has sorted it.
    /// A wide item, more than 1.5 times as wide as tall, switches to the leftmost candidate when
    /// its height is within half of arranger.MinHeight of the first; else to the rightmost under
    /// the same test.
    /// </summary>
    private static Microsoft.Maui.Graphics.Rect ChooseFreeRect(Microsoft.Maui.Graphics.Size size, System.Collections.ArrayList candidates, Microsoft.Maui.Graphics.Rect placedBounds, GridArranger arranger)
    {
        Microsoft.Maui.Graphics.Rect best = (Microsoft.Maui.Graphics.Rect)candidates[0];
        candidates.Sort(new HorizontalPositionComparer(HorizontalPositionComparer.HorizontalOrder.LeftToRight));
        Microsoft.Maui.Graphics.Rect alternative = (Microsoft.Maui.Graphics.Rect)candidates[0];
        if (size.Width / size.Height > 1.5 && System.Math.Abs(alternative.Height - best.Height) <= arranger.MinHeight / 2d)
        {
            best = alternative;
        }
        else
        {
            candidates.Sort(new HorizontalPositionComparer(HorizontalPositionComparer.HorizontalOrder.RightToLeft));
            alternative = (Microsoft.Maui.Graphics.Rect)candidates[0];
            if (size.Width / size.Height > 1.5 && System.Math.Abs(alternative.Height - best.Height) <= arranger.MinHeight / 2d)
            {
                best = alternative;
            }
        }
        return best;
    }
    private static System.Collections.ArrayList SubtractRect(System.Collections.ArrayList freeRects, Microsoft.Maui.Graphics.Rect rect)
    {
        // Works on a clone so removals do not disturb the loop over freeRects.
        System.Collections.ArrayList remaining = freeRects.Clone() as System.Collections.ArrayList;
        foreach (Microsoft.Maui.Graphics.Rect free in freeRects)
        {
            if (rect.IntersectsWith(free))
            {
                Microsoft.Maui.Graphics.Rect overlap = rect;
                overlap = overlap.Intersect(free);
                RectSplitter splitter = new RectSplitter();
                splitter.Inner = overlap;
                splitter.Outer = free;
                remaining.Remove(splitter.Outer);
                foreach (Microsoft.Maui.Graphics.Rect piece in splitter.GetDifferenceRects())
                {
                    if (!remaining.Contains(piece))
                    {
                        remaining.Add(piece);
                    }
                }
            }
        }
        // Sorting top to bottom decides which free rect ChooseFreeRect treats as its default.
        remaining.Sort(new VerticalPositionComparer(VerticalPositionComparer.VerticalOrder.TopToBottom));
        return remaining;
    }
}
/// <summary>
/// Struct with value semantics; a copy taken out of an ArrayList must be stored again for changes
/// to last.
/// </summary>
internal struct PositionedItem
{
    public object Item;
    public Microsoft.Maui.Graphics.Rect Bounds;
    public PositionedItem(object item, Microsoft.Maui.Graphics.Rect bounds)
    {
        this.Item = item;
        this.Bounds = bounds;
    }
}
/// <summary>
/// Wraps a list of rects; TryPack hands it the placed list to measure their extent.
/// </summary>
internal class RectCollection
{
    private System.Collections.ArrayList rects;
    public RectCollection()
    {
        rects = new System.Collections.ArrayList();
    }
    /// <summary>
    /// Seeds the extremes from the first rect and widens them over all; an empty list gives a zero
    /// rect at the origin, and any entry that is not a Rect makes the result Empty.Rect.
    /// </summary>
    public Microsoft.Maui.Graphics.Rect GetBoundingRect()
    {
        double right = 0;
        double bottom = 0;
        double left = 0;
        double top = 0;
        Microsoft.Maui.Graphics.Rect rect;
        if (rects.Count > 0)
        {
            if (rects[0] is Microsoft.Maui.Graphics.Rect)
            {
                rect = (Microsoft.Maui.Graphics.Rect)rects[0];
            }
            else
            {
                return IxvoTran.Empty.Rect;
            }
            right = rect.Right;
            bottom = rect.Bottom;
            left = rect.Left;
            top = rect.Top;
        }
        for (int index = 0; index < rects.Count; index++)
        {
            if (rects[index] is Microsoft.Maui.Graphics.Rect)
            {
                rect = (Microsoft.Maui.Graphics.Rect)rects[index];
            }
            else
            {
                return IxvoTran.Empty.Rect;
            }
            if (right < rect.Right)
            {
                right = rect.Right;
            }
            if (bottom < rect.Bottom)
            {
                bottom = rect.Bottom;
            }
            if (left > rect.Left)
            {
                left = rect.Left;
            }
            if (top > rect.Top)
            {
                top = rect.Top;
            }
        }
        return new Microsoft.Maui.Graphics.Rect(left, top, System.Math.Abs(right - left), System.Math.Abs(bottom - top));
    }
    public System.Collections.ArrayList Rects
    {
        get
        {
            return rects;
        }
        // Stores the given list itself, so BoundingRect reflects later additions to it.
        set
        {
            rects = value;
        }
    }
    public Microsoft.Maui.Graphics.Rect BoundingRect
    {
        get
        {
            return GetBoundingRect();
        }
    }
    public Microsoft.Maui.Graphics.Point Center
    {
        get
        {
            return IxvoTran.Diagramming.InternalUtils.GetCenter(BoundingRect);
        }
    }
}
