/*
 * Arranges the nodes of a diagram in layers and then reshapes the links between them.
 * CreateLayoutGraph builds the layout group, and RunLayout splits it into components. RunLayout
 * gives each component its own LayeredLayoutEngine and a LayoutSettings copied from this object's
 * properties, arranges the components in parallel or one by one, collects statistics and positions
 * each group. ApplyLayout and ApplyLayoutWithAnimation first reset the links and sync the
 * components onto the diagram at an offset. ArrangeLinks then converts link paths, adapts ignored
 * links, spreads links with padding, restores captured shapes and ends the layout. The linkShapes
 * map filled by CaptureLinkShapes and the statistics replaced by each RunLayout are the state kept
 * between these calls.
 */
extern alias common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using common::IxvoTran.Animations;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;
    /// <summary>
    /// Implements a layered graph layout algorithm.
    /// </summary>
    [ComVisible(true)]
    [Description("Implements a layered graph layout algorithm.")]
    public class LayeredLayout : IxvoTran.Diagramming.Wpf.Layout.Layout
    {
        #region Constructors

        /// <summary>
        /// Default settings: vertical, straight direction, layers 64 apart, nodes 96 apart, a
        /// compact factor of 1, a time limit of 10000, five swap-pair iterations, node size ignored
        /// and straight links. Every optional behaviour starts off.
        /// </summary>
        public LayeredLayout()
        {
            orientation = Orientation.Vertical;
            direction = Direction.Straight;
            layerDistance = 64;
            nodeDistance = 96;
            splitLayers = false;
            linksCompactFactor = 1f;
            timeLimit = 10000;
            swapPairsIterations = 5;
            ignoreNodeSize = true;
            linkType = LayeredLayoutLinkType.Straight;
            enableCustomLayers = false;
            stableSort = false;
            straightenLongLinks = false;
            spanLargeNodes = false;
        }

        /// <summary>
        /// Takes orientation, spacing and margins from the arguments; every other setting gets the
        /// same value as in the parameterless constructor.
        /// </summary>
        public LayeredLayout(
            Orientation orientation,
            double layerDistance,
            double nodeDistance,
            Size margins)
        {
            this.orientation = orientation;
            this.direction = Direction.Straight;
            this.layerDistance = layerDistance;
            this.nodeDistance = nodeDistance;
            this.splitLayers = false;
            this.linksCompactFactor = 1f;
            this.timeLimit = 10000;
            this.swapPairsIterations = 5;
            this.ignoreNodeSize = true;
            this.linkType = LayeredLayoutLinkType.Straight;
            this.enableCustomLayers = false;
            this.stableSort = false;
            this.straightenLongLinks = false;
            this.spanLargeNodes = false;

            // Margins is assigned through the inherited property rather than a field, so whatever
            // that property does on set also runs here.
            this.Margins = margins;
        }

        #endregion

        #region Public Overrides

        /// <summary>
        /// Runs the base capture first, then, only when KeepLinkShapes is on, records the current
        /// shape of every diagram link. ArrangeLinks uses this record to put shapes back after
        /// cascading conversion. A fresh dictionary is built on each call, so shapes from an
        /// earlier capture are dropped.
        /// </summary>
        internal override void CaptureLinkShapes(Diagram diagram)
        {
            base.CaptureLinkShapes(diagram);
            if (keepLinkShapes)
            {
                linkShapes = new Dictionary<DiagramLink, LinkShape>();
                foreach (DiagramLink link in diagram.Links)
                    linkShapes[link] = link.Shape;
            }
        }

        /// <summary>
        /// Gets the name of the layout.
        /// </summary>
        public override string Name
        {
            // The display name is read from the resource string table instead of being a literal.
            get { return ResourceStrings.GetString(6510); }
        }

        #endregion

        /// <summary>
        /// Gets default value for <see cref=" Layout.Margins"/> property
        /// </summary>
        protected internal override Size DefaultMarginValue => new(5,5);

        /// <summary>
        /// Gets or sets the orientation of the layout.
        /// </summary>
        [Category("Settings")]
        [Description("The orientation of the layout.")]
        [DefaultValue(Orientation.Vertical)]
        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        private Orientation orientation;

        /// <summary>
        /// Gets or sets the direction of the layout.
        /// </summary>
        [Category("Settings")]
        [Description("The direction of the layout.")]
        [DefaultValue(Direction.Straight)]
        public Direction Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        private Direction direction;

        /// <summary>
        /// Gets or sets the distance between adjacent layers.
        /// </summary>
        [Category("Settings")]
        [Description("The distance between adjacent layers.")]
        [DefaultValue(64.0)]
        public double LayerDistance
        {
            get { return layerDistance; }
            set { layerDistance = value; }
        }

        private double layerDistance;

        /// <summary>
        /// Gets or sets the minimal distance between adjacent nodes
        /// on the same layer.
        /// </summary>
        [Category("Settings")]
        [Description("The minimal distance between adjacent nodes on the same layer.")]
        [DefaultValue(96.0)]
        public double NodeDistance
        {
            get { return nodeDistance; }
            set { nodeDistance = value; }
        }

        private double nodeDistance;

        /// <summary>
        /// Hidden from property browsers; its value is only passed on to
        /// LayoutSettings.SplitLayers.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(false)]
        public bool SplitLayers
        {
            get { return splitLayers; }
            set { splitLayers = value; }
        }

        private bool splitLayers;

        /// <summary>
        /// Gets or sets value that represents how much to compact the outermost arrows.
        /// </summary>
        [Category("Settings")]
        [Description("A value indicating how much to compact the outermost arrows.")]
        [DefaultValue(typeof(double), "1")]
        public double LinksCompactFactor
        {
            get { return linksCompactFactor; }
            set { linksCompactFactor = value; }
        }

        private double linksCompactFactor;

        /// <summary>
        /// Gets or sets a time-out value for the path-finding part of 
        /// the layered layout algorithm.
        /// </summary>
        [Category("Settings")]
        [Description("A time-out value for the path-finding part of the layered layout algorithm.")]
        [DefaultValue(10000L)]
        public long TimeLimit
        {
            get { return timeLimit; }
            set { timeLimit = value; }
        }

        private long timeLimit;

        /// <summary>
        /// Gets or set how many times to perform pair-swapping iterations
        /// on each layer.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies how many times to perform pair-swapping iterations on each layer.")]
        [DefaultValue(5)]
        public int SwapPairsIterations
        {
            // Returns the stored count, which the setter keeps within 0 to 5.
            get
            {
                return swapPairsIterations;
            }
            set
            {
                // Clamps to the range 0..5: a value of -2 is stored as 0 and a value of 8 as 5.
                // The constructors write the field directly with 5, which lies inside the same
                // range.
                if (value < 0) value = 0;
                if (value > 5) value = 5;
                swapPairsIterations = value;
            }
        }

        /// <summary>
        /// Copied into LayoutSettings.SwapPairsIterations for every component when the settings are
        /// built.
        /// </summary>
        private int swapPairsIterations;

        /// <summary>
        /// Specifies the root node of the layout.
        /// </summary>
        [Browsable(false)]
        [DefaultValue(null)]
        public object Root
        {
            get { return root; }
            set { root = value; }
        }

        /// <summary>
        /// Resolved against the decomposed subgraph in RunLayout; when it resolves, only the
        /// component containing it is laid out, and its bounds can be kept with KeepRootPosition.
        /// </summary>
        private object root;

        /// <summary>
        /// Gets or sets whether the distance between adjacent nodes
        /// in the final layout should be independent from the nodes' size. 
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether the distance between adjacent nodes in the final layout should be independent of the nodes' size.")]
        [DefaultValue(true)]
        public bool IgnoreNodeSize
        {
            get { return ignoreNodeSize; }
            set { ignoreNodeSize = value; }
        }

        private bool ignoreNodeSize;

        /// <summary>
        /// Passed unchanged to each component's LayoutSettings; this class does not read it
        /// otherwise.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether to indicating whether the layered layout will honor the LayeredLayoutTraits.Layer flags.")]
        [DefaultValue(false)]
        public bool EnableCustomLayers
        {
            get { return this.enableCustomLayers; }
            set { this.enableCustomLayers = value; }
        }

        bool enableCustomLayers;

        /// <summary>
        /// Gets or sets the appearance of the links in the final layout.
        /// </summary>
        [Category("Settings")]
        [Description("The appearance of the links in the final layout.")]
        [DefaultValue(LayeredLayoutLinkType.Straight)]
        public LayeredLayoutLinkType LinkType
        {
            get { return linkType; }
            set { linkType = value; }
        }

        private LayeredLayoutLinkType linkType;

        /// <summary>
        /// Gets or sets the distance between parallel cascading links.
        /// </summary>
        [Category("Settings")]
        [Description("The distance between parallel cascading links.")]
        [DefaultValue(0.0)]
        public double LinkPadding
        {
            get { return linkPadding; }
            set { linkPadding = value; }
        }
        /// <summary>
        /// A positive value does two things: it becomes LayoutSettings.LinkPadding, and it turns on
        /// the pass in ArrangeLinks that spreads links sharing a node side. At zero or below, the
        /// settings receive a value computed from NodeDistance and LinksCompactFactor instead.
        /// </summary>
        private double linkPadding;

        /// <summary>
        /// Gets or sets whether to search for and compress space unoccupied by nodes
        /// after the initial layout pass; this leaves less space around link-only lanes in 
        /// final layout.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether to search for and compress space unoccupied by nodes after the initial layout pass; this leaves less space around link-only lanes in final layout.")]
        [DefaultValue(false)]
        public bool CompactLaterally
        {
            get { return compactLaterally; }
            set { compactLaterally = value; }
        }
        private bool compactLaterally;

        /// <summary>
        /// Specifies whether to maintain the shape of unrouted multisegment
        /// links i.e. Polyline and  Cascading over Bezier. 
        /// </summary>
        public bool KeepLinkShapes
        {
            get { return keepLinkShapes; }
            set { keepLinkShapes = value; }
        }

        /// <summary>
        /// Captured shapes are restored only when LinkType is Cascading; with straight links this
        /// flag only controls whether CaptureLinkShapes records anything.
        /// </summary>
        private bool keepLinkShapes;

        /// <summary>
        /// Gets or sets a value indicating whether to attempt to correct
        /// the link endpoints after the layout for any node shape.
        /// </summary>
        public bool ConsiderNodeShapes
        {
            get { return considerNodeShapes; }
            set { considerNodeShapes = value; }
        }

        /// <summary>
        /// When set, ArrangeLinks moves each link's end points onto the node outlines with
        /// GetEnterPoint as its last link adjustment before routing is resumed and the layout ends.
        /// </summary>
        private bool considerNodeShapes;

        /// <summary>
        /// Hidden from property browsers and from designer serialization; the object is rebuilt on
        /// every RunLayout and is null before the first run.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LayeredLayoutStatistics Statistics
        {
            get { return statistics; }
        }

        private LayeredLayoutStatistics statistics;

        /// <summary>
        /// Gets or sets whether to preserve the position of the root node.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether to preserve the position of the root node.")]
        [DefaultValue(false)]
        public bool KeepRootPosition
        {
            get { return keepRootPosition; }
            set { keepRootPosition = value; }
        }

        /// <summary>
        /// Honoured only when Root resolves to a node in the subgraph; then each component is
        /// shifted back so the root keeps its pre-layout top-left corner.
        /// </summary>
        private bool keepRootPosition;

        /// <summary>
        /// Gets or sets whether the LayeredLayout should attempt and force all links to go in the same direction.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether to attempt to force all links to go in the same direction.")]
        [DefaultValue(false)]
        public bool EnforceLinkFlow
        {
            get { return enforceLinkFlow; }
            set { enforceLinkFlow = value; }
        }

        /// <summary>
        /// Read in three places: CreateLayoutGraph builds the layout group with a fixed set of
        /// flags, LayoutSettings receives it, and ArrangeLinks adapts the links listed in the
        /// subgraph's IgnoredLinksMap.
        /// </summary>
        private bool enforceLinkFlow;

        /// <summary>
        /// Only forwarded to LayoutSettings.LayerTowardsStart; nothing else in this class reads it.
        /// </summary>
        public bool LayerTowardsStart
        {
            get { return layerTowardsStart; }
            set { layerTowardsStart = value; }
        }

        private bool layerTowardsStart;

        [Category("Settings")]
        [Description("Specifies whether the layout algorithm should strive to straighten links that cross more than one layer of the graph.")]
        [DefaultValue(false)]
        public bool StraightenLongLinks
        {
            get { return this.straightenLongLinks; }
            set { this.straightenLongLinks = value; }
        }

        private bool straightenLongLinks;

        /// <summary>
        /// Gets or sets whether to apply stable sorting to the graph before ordering layers.
        /// Stable sorting sometimes results in more readable layouts.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether to apply stable sorting during the layout algorithm. Stable sorting sometimes produces more readable results.")]
        [DefaultValue(false)]
        public bool StableSort
        {
            get { return stableSort; }
            set { stableSort = value; }
        }

        private bool stableSort;

        /// <summary>
        /// Gets or sets the starting node for the layout operation. Specifying the starting node lets the algorithm know in which direction to try and layout your diagram.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public object StartNode
        {
            get { return this.startNode; }
            set { this.startNode = value; }
        }

        /// <summary>
        /// Resolved separately for every component with ToInternal in RunLayout; when unset, each
        /// component's settings keep a null start node.
        /// </summary>
        private object startNode;

        /// <summary>
        /// Gets or sets the destination node for the layout operation. Specifying the destination node lets the algorithm know in which direction to try and layout your diagram.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(null)]
        public object EndNode
        {
            get { return this.endNode; }
            set { this.endNode = value; }
        }

        /// <summary>
        /// Handled like StartNode: resolved per component and otherwise left null in the settings.
        /// </summary>
        private object endNode;

        /// <summary>
        /// Gets or sets whether to allow a node to be split over multiple layers.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether large nodes (like containers) should span multiple layers.")]
        [DefaultValue(false)]
        public bool SpanLargeNodes
        {
            get { return this.spanLargeNodes; }
            set { this.spanLargeNodes = value; }
        }

        private bool spanLargeNodes;

        #region Protected Overrides

        /// <summary>
        /// With EnforceLinkFlow on, builds the group directly with a fixed flag set, choosing
        /// DataBoundLayoutGroup when the diagram is a DataBoundDiagram and a plain LayoutGroup
        /// otherwise. With the flag off, the base class decides how the group is built.
        /// </summary>
        internal override LayoutGroup CreateLayoutGraph(Diagram diag, IEnumerable nodes)
        {
            if (enforceLinkFlow)
            {
                var dataBoundDiag = diag as DataBoundDiagram;
                if (dataBoundDiag != null)
                {
                    return new DataBoundLayoutGroup(
                        dataBoundDiag,
                        nodes,
                        KeepGroupLayout,
                        false, true, true, true, false);
                }
                else
                {
                    return new LayoutGroup(
                        diag,
                        nodes,
                        KeepGroupLayout,
                        false, true, true, true, false);
                }
            }
            return base.CreateLayoutGraph(diag, nodes);
        }

        /// <summary>
        /// Computes positions without touching the diagram. It decomposes the subgraph into
        /// components and, if a root resolves, keeps only the component holding it. It creates one
        /// engine and one settings object per component, arranges the components and then organizes
        /// the groups. The returned components are what ApplyLayout and ApplyLayoutWithAnimation
        /// later sync to the diagram.
        /// </summary>
        internal override IDiagramDocument[] RunLayout(
            Diagram diagram,
            LayoutGroup subgraph,
            bool previewOnly)
        {
            // find root node recognized by the subgraph, if any
            INode rootNode = ToInternal(subgraph, this.root);
            // Splits the subgraph into components that are laid out independently.
            IDiagramDocument[] components =
                Decompose(subgraph, diagram, true, false);
            // GetSubGroupWithRoot narrows the components to those holding the resolved root, so
            // the rest of the method works only on them.
            if (rootNode != null)
            {
                components = GetSubGroupWithRoot(components, rootNode);
            }

            // initialize layout data structures for each layout component
            Hashtable layouts = new Hashtable();
            // All three tables are keyed by component; layouts and graphs pair each component with
            // its own engine and settings, so no engine or settings object is shared between
            // components.
            Hashtable graphs = new Hashtable();
            Hashtable groupBounds = new Hashtable();
            foreach (LayoutGroup component in components)
            {
                LayeredLayoutEngine treeLayout = NewLayoutEngine();
                LayoutSettings graph = NewLayoutSettings();

                graph.StartNode = null;
                graph.EndNode = null;
                if (this.startNode != null)
                {
                    graph.StartNode = ToInternal(component, this.startNode);
                }

                if (this.endNode != null)
                {
                    graph.EndNode = ToInternal(component, this.endNode);
                }

                // The root's bounds are recorded before any arrangement so they can be compared
                // with its position afterwards; without a root the entry is Rect.Empty.
                Rect oldBounds = Rect.Empty;
                if (rootNode != null)
                    oldBounds = rootNode.Bounds;
                groupBounds.Add(component, oldBounds);

                layouts.Add(component, treeLayout);
                graphs.Add(component, graph);

                // Ids and cluster in-degrees are assigned to the component's items here, before
                // any engine runs on them.
                AssignItemIds(component);
                AssignClusterInDegree(component);
            }

            // compute the actual layered layout for each layout component
            if (EnableParallelism && components.Length > 1)
            {
                try
                {
                    // Each delegate only reads its own entries from the hashtables and works on
                    // its own component. The degree of parallelism comes from the inherited
                    // MaxDegreeOfParallelism, and no progress callback is used on this path.
                    ParallelOptions options = new ParallelOptions();
                    options.MaxDegreeOfParallelism = MaxDegreeOfParallelism;
                    Parallel.ForEach<LayoutGroup>(layouts.Keys.Cast<LayoutGroup>(),
                        options,
                        delegate(LayoutGroup comp)
                        {
                            LayeredLayoutEngine layout = layouts[comp] as LayeredLayoutEngine;
                            LayoutSettings graph = graphs[comp] as LayoutSettings;
                            layout.Arrange(comp, graph);
                        });
                }
                catch (AggregateException)
                {
                    // An AggregateException from Parallel.ForEach is rethrown unchanged, carrying
                    // the exceptions of every component that failed.
                    throw;
                }
            }
            else
            {
                // The sequential path reports progress through one shared callback across all
                // components, which the parallel path does not.
                ProgressCallback provider = CreateProgressCallback();
                foreach (LayoutGroup comp in components)
                {
                    LayeredLayoutEngine layout = layouts[comp] as LayeredLayoutEngine;
                    LayoutSettings graph = graphs[comp] as LayoutSettings;
                    layout.ArrangeWithProgress(comp, graph, provider);
                }
            }

            // Statistics are rebuilt from scratch on every run; each component contributes the
            // Statistics object left in its settings by the engine.
            statistics = new LayeredLayoutStatistics();
            foreach (LayoutGroup comp in components)
            {
                if (graphs.Contains(comp))
                    statistics.Add(((LayoutSettings)graphs[comp]).Statistics, comp);
            }

            // layout each component
            foreach (LayoutGroup component in components)
            {
                // First positions the component's items from the computed layout. When the root's
                // position is to be kept, a second call shifts the whole component by the
                // difference between the root's old and new corners. For example, an old corner of
                // (100, 50) and a new corner of (20, 10) give an offset of (80, 40).
                OrganizeGroup(component, true);
                if (rootNode !=null && keepRootPosition && groupBounds[component] != null)
                {
                    Rect originalBounds = (Rect)groupBounds[component];
                    Rect currentBounds = rootNode.Bounds;
                    var offsetX = originalBounds.Left - currentBounds.Left;
                    var offsetY = originalBounds.Top - currentBounds.Top;
                    OrganizeGroup(component, offsetX, offsetY);
                }
            }

            // Item layout data is cleared here in every case except when a root exists and its
            // position is being kept.
            if (rootNode == null || !keepRootPosition)
                ClearItemLayouts();

            return components;
        }

        /// <summary>
        /// Writes the computed layout into the diagram. Each link whose middle segment
        /// IsMidSegmentMoved does not report as moved is first made a one-segment, non-autorouted
        /// polyline. Every component then syncs at the given offset, and ArrangeLinks runs once
        /// after all of them.
        /// </summary>
        internal override void ApplyLayout(
            Diagram diagram,
            LayoutGroup subgraph,
            IDiagramDocument[] layoutNodes,
            double offsetX, double offsetY)
        {
            foreach (LayoutGroup comp in layoutNodes)
            {
                foreach (AbstractFCLink dlink in comp.Links)
                {
                    DiagramLink link = dlink.Owner as DiagramLink;
                    if (link != null && !link.IsMidSegmentMoved())
                    {
                        link.AutoRoute = false;
                        link.Shape = LinkShape.Polyline;
                        link.SegmentCount = 1;
                    }
                }
            }

            foreach (IDiagramDocument layoutComp in layoutNodes)
            {
                // Every entry is expected to be a LayoutGroup, as produced by RunLayout; the cast
                // throws otherwise.
                LayoutGroup comp = (LayoutGroup)layoutComp;
                // The offset must be set before Sync, which places the nodes using it.
                comp.Offset = new Point(offsetX, offsetY);
                comp.Sync();
            }

            // Runs only after every component has synced, because the link passes compare end
            // points of links that can belong to different components.
            ArrangeLinks(diagram, subgraph, layoutNodes);
        }

        /// <summary>
        /// Does the same link reset as ApplyLayout, then lets each component sync through
        /// animations. ArrangeLinks is deferred until every animation of every component has
        /// completed.
        /// </summary>
        internal override void ApplyLayoutWithAnimation(
            Diagram diagram,
            LayoutGroup subgraph,
            IDiagramDocument[] layoutNodes,
            AnimationOptions options,
            double offsetX, double offsetY)
        {
            // Same reset as in ApplyLayout: links not moved in the middle become one-segment,
            // non-autorouted polylines before syncing.
            foreach (LayoutGroup comp in layoutNodes)
            {
                foreach (AbstractFCLink dlink in comp.Links)
                {
                    DiagramLink link = dlink.Owner as DiagramLink;
                    if (link != null && !link.IsMidSegmentMoved())
                    {
                        link.AutoRoute = false;
                        link.Shape = LinkShape.Polyline;
                        link.SegmentCount = 1;
                    }
                }
            }

            // links are arranged once the animations of all components have completed
            int pendingItemCount = layoutNodes.Length;
            // Each pass creates its own animation list, counter and handler, so every closure
            // counts down only its own component's animations.
            foreach (LayoutGroup comp in layoutNodes)
            {
                List<Animation> animations = new List<Animation>();
                // The offset is set before Sync, just as in ApplyLayout.
                comp.Offset = new Point(offsetX, offsetY);
                comp.Sync(false, options, animations);
                // Holds the number of animations of this component still running; the handler
                // below decrements it on each completion.
                int pendingAnimationCount = animations.Count;
                // When the component's last animation finishes, its links are updated with the
                // offset and one component is counted as done. The component that finishes last
                // triggers ArrangeLinks.
                EventHandler onComplete = delegate(object sender, EventArgs e)
                {
                    pendingAnimationCount--;
                    if (pendingAnimationCount == 0)
                    {
                        foreach (AbstractFCLink dlink in comp.Links)
                            dlink.Update(offsetX, offsetY);

                        pendingItemCount--;
                        if (pendingItemCount == 0)
                            ArrangeLinks(diagram, subgraph, layoutNodes);
                    }
                };
                // The handler is attached before Start so that a completion raised during Start is
                // still counted.
                foreach (Animation animation in animations)
                {
                    animation.AnimationComplete += onComplete;
                    animation.Start();
                }

                // With no animations nothing would call the handler. Setting the counter to 1 and
                // calling it directly brings it to 0 at once, so the component is still counted.
                // If no component has animations, ArrangeLinks runs before this method returns.
                if (animations.Count == 0)
                {
                    pendingAnimationCount = 1;
                    onComplete(null, EventArgs.Empty);
                }
            }
        }

        #endregion

        /// <summary>
        /// Post-processes link geometry after the nodes are in place. Each link is re-anchored and,
        /// for cascading links, its polyline is rebuilt as right-angled steps. After that come the
        /// ignored links (EnforceLinkFlow), the spreading of links that share a node side
        /// (LinkPadding), shape restoration, node-shape end points, route resumption and EndLayout.
        /// Each pass reads the results of the passes before it.
        /// </summary>
        private void ArrangeLinks(Diagram diagram, LayoutGroup subgraph, IDiagramDocument[] layoutNodes)
        {
            foreach (LayoutGroup comp in layoutNodes)
            {
                foreach (AbstractFCLink dlink in comp.Links)
                {
                    DiagramLink link = dlink.Owner as DiagramLink;
                    // Component links whose owner is not a DiagramLink are skipped.
                    if (link == null) continue;

                    // Anchors are checked first so the control points converted below already
                    // start and end at the anchored positions.
                    CheckForLinkAnchors(link, true, false);

                    if (linkType == LayeredLayoutLinkType.Cascading)
                    {
                        // The polyline points are copied before Shape and SegmentCount change, and
                        // are then read from the copy while link.ControlPoints is overwritten.
                        PointCollection points = link.ControlPoints.Clone();

                        link.Shape = LinkShape.Cascading;
                        // Each polyline segment becomes three cascading segments. A path of 3
                        // points has 2 segments, so SegmentCount is 6 and the loop writes control
                        // points 0 to 5. The final assignment after the loop fills index 6 with
                        // the last original point.
                        link.SegmentCount = (short)((points.Count - 1) * 3);

                        // now convert polyline to cascading
                        for (int i = 0; i < points.Count - 1; i++)
                        {
                            Point p1 = points[i];
                            Point p2 = points[i + 1];

                            // A vertical segment from p1 = (0, 0) to p2 = (40, 100) becomes p1,
                            // then (0, 50), then (40, 50), then p2. That is down, across at the
                            // mid-height, then down. The horizontal case swaps the axes and bends
                            // at the mid-width.
                            if (orientation == Orientation.Vertical)
                            {
                                link.ControlPoints[3 * i] = p1;
                                link.ControlPoints[3 * i + 1] = new Point(
                                    p1.X, (p1.Y + p2.Y) / 2.0f);
                                link.ControlPoints[3 * i + 2] = new Point(
                                    p2.X, (p1.Y + p2.Y) / 2.0f);
                            }
                            else
                            {
                                link.ControlPoints[3 * i] = p1;
                                link.ControlPoints[3 * i + 1] = new Point(
                                    (p1.X + p2.X) / 2.0f, p1.Y);
                                link.ControlPoints[3 * i + 2] = new Point(
                                    (p1.X + p2.X) / 2.0f, p2.Y);
                            }
                        }

                        // the last point is taken from the original path
                        link.ControlPoints[link.ControlPoints.Count - 1] =
                            points[points.Count - 1];
                    }

                    // update endpoints after manual changes to
                    // control points
                    link.UpdateFromPoints();
                }
            }


            // adjust the ignored links
            if (enforceLinkFlow)
            {
                // Each key is a laid-out link; its list holds the links that were left out of the
                // layout and that now copy the key link's path through AdaptTo.
                foreach (AbstractFCLink match in subgraph.IgnoredLinksMap.Keys)
                {
                    List<IDiagramLink> ignoredLinks = subgraph.IgnoredLinksMap[match];
                    DiagramLink matchLink = match.Owner as DiagramLink;
                    if (matchLink != null)
                    {
                        foreach (AbstractFCLink dlink in ignoredLinks)
                        {
                            DiagramLink link = dlink.Owner as DiagramLink;
                            if (link != null)
                            {
                                link.AdaptTo(matchLink);

                                // The endpoints are read after AdaptTo, so that the end not inside
                                // a container keeps the adapted point through CheckForLinkAnchors.
                                Point originalStart = link.StartPoint;
                                Point originalEnd = link.EndPoint;

                                // Only links with at least one end inside a container are
                                // re-anchored; the others keep the path given by AdaptTo as it is.
                                if (ContainerNode.GetContainer(link.Origin) != null || ContainerNode.GetContainer(link.Destination) != null)
                                {
                                    CheckForLinkAnchors(link, true, false);

                                    if (ContainerNode.GetContainer(link.Origin) == null)
                                        link.StartPoint = originalStart;

                                    if (ContainerNode.GetContainer(link.Destination) == null)
                                        link.EndPoint = originalEnd;

                                    // After the end points are settled, the route segments are
                                    // reversed and the geometry is refreshed with
                                    // UpdateFromPoints(false).
                                    link.ReverseRouteSegments();
                                    link.UpdateFromPoints(false);
                                }
                            }
                        }
                    }
                }
            }

            // spread apart links sharing a node side
            if (LinkPadding > 0)
            {
                // Spreading only runs when LinkPadding is positive. Links that go down the page
                // (vertical) or to the right (horizontal) are fanned out along the leaving and
                // entering sides of every node.
                double linkPad = LinkPadding;
                foreach (LayoutGroup comp in layoutNodes)
                {
                    if (orientation == Orientation.Vertical)
                    {
                        // arrange links leaving nodes downwards
                        foreach (AbstractFCNode nodeItem in comp.Nodes)
                        {
                            DiagramNode node = nodeItem.Owner as DiagramNode;

                            if (node == null) continue;

                            // Only links whose start lies above their end count as leaving
                            // downward; links going up or level are left alone.
                            List<DiagramLink> outgoing = node.OutgoingLinks.Where(x => x.StartPoint.Y < x.EndPoint.Y).ToList();
                            // With fewer than two such links there is nothing to spread apart.
                            if (outgoing.Count < 2) continue;

                            // Sorting by the target's X gives the leftmost target the leftmost
                            // start point, so neighbouring links do not cross right at the node.
                            outgoing.Sort((a, b) => a.EndPoint.X.CompareTo(b.EndPoint.X));

                            // The spacing is capped so all starts fit inside the node width. With
                            // a width of 60, 3 links and a padding of 20, pad = min(20, 60 / 4) =
                            // 15. The starts then fall at center - 15, center and center + 15.
                            double pad = Math.Min(linkPad, node.Bounds.Width / (outgoing.Count + 1));
                            double x = node.GetCenter().X - pad * (outgoing.Count - 1) / 2;
                            int i = 0;
                            foreach (var link in outgoing)
                            {
                                // The start is pinned to the node's bottom edge at the computed x.
                                link.StartPoint = new Point(x, node.Bounds.Bottom);
                                if (linkType == LayeredLayoutLinkType.Cascading)
                                {
                                    // For cascading links the first bend point takes the same x as
                                    // the start, so the first segment stays straight down.
                                    link.ControlPoints[1] = new Point(x, link.ControlPoints[1].Y);
                                    if (link.SegmentCount > 1)
                                    {
                                        // Both divisions are integer divisions, which staggers the
                                        // bend heights. With 4 links and a padding of 10, yRatio
                                        // is 10, 0, -10 and 0 for i = 0 to 3. Subtracting it lifts
                                        // the first bend and lowers the third. With 3 links, count
                                        // / 4 is 0, giving 10, 0 and 10.
                                        double yRatio = Math.Abs(i - outgoing.Count / 2) * linkPad - outgoing.Count / 4 * linkPad;
                                        link.ControlPoints[1] = new Point(link.ControlPoints[1].X, link.ControlPoints[1].Y - yRatio);
                                        link.ControlPoints[2] = new Point(link.ControlPoints[2].X, link.ControlPoints[2].Y - yRatio);
                                        link.UpdateFromPoints();
                                    }
                                }
                                x += pad;
                                i++;
                                // The geometry is refreshed for every link, including straight
                                // ones, after its start has moved.
                                link.UpdateFromPoints(false);
                            }
                        }
                        // arrange links entering nodes from above
                        foreach (AbstractFCNode nodeItem in comp.Nodes)
                        {
                            DiagramNode node = nodeItem.Owner as DiagramNode;
                            if (node == null) continue;

                            // Mirrors the outgoing pass for links arriving from above, sorted by
                            // their start X.
                            List<DiagramLink> incoming = node.IncomingLinks.Where(x => x.EndPoint.Y > x.StartPoint.Y).ToList();
                            if (incoming.Count < 2) continue;

                            incoming.Sort((a, b) => a.StartPoint.X.CompareTo(b.StartPoint.X));

                            // Same cap as for outgoing links, so every end point stays inside the
                            // node's width.
                            double pad = Math.Min(linkPad, node.Bounds.Width / (incoming.Count + 1));
                            double x = node.GetCenter().X - pad * (incoming.Count - 1) / 2;
                            int i = 0;
                            foreach (var link in incoming)
                            {
                                // This is the count, not the last index: lastCpIndex - 2 is the
                                // point just before the end and lastCpIndex - 3 the one before it.
                                int lastCpIndex = link.ControlPoints.Count;
                                // The end is pinned to the node's top edge.
                                link.EndPoint = new Point(x, node.Bounds.Top);
                                if (linkType == LayeredLayoutLinkType.Cascading)
                                {
                                    link.ControlPoints[lastCpIndex - 2] = new Point(x, link.ControlPoints[lastCpIndex - 2].Y);
                                    if (link.SegmentCount > 1)
                                    {
                                        // Same staggering formula as for outgoing links, but added
                                        // instead of subtracted, so the bends near the target
                                        // shift in the opposite direction.
                                        double yRatio = Math.Abs(i - incoming.Count / 2) * linkPad - incoming.Count / 4 * linkPad;
                                        link.ControlPoints[lastCpIndex - 2] = new Point(link.ControlPoints[lastCpIndex - 2].X, link.ControlPoints[lastCpIndex - 2].Y + yRatio);
                                        link.ControlPoints[lastCpIndex - 3] = new Point(link.ControlPoints[lastCpIndex - 3].X, link.ControlPoints[lastCpIndex - 3].Y + yRatio);
                                        link.UpdateFromPoints();
                                    }
                                }
                                x += pad;
                                i++;
                                link.UpdateFromPoints(false);
                            }
                        }
                    }
                    // arrange left to right links
                    if (this.Orientation == Orientation.Horizontal)
                    {
                        // arrange links leaving nodes rightwards
                        foreach (AbstractFCNode nodeItem in comp.Nodes)
                        {
                            DiagramNode node = nodeItem.Owner as DiagramNode;
                            if (node == null) continue;

                            // Horizontal counterpart: links whose start lies left of their end
                            // leave from the right edge, ordered by the target's Y.
                            List<DiagramLink> outgoing = node.OutgoingLinks.Where(x => x.StartPoint.X < x.EndPoint.X).ToList();
                            if (outgoing.Count < 2) continue;

                            outgoing.Sort((a, b) => a.EndPoint.Y.CompareTo(b.EndPoint.Y));

                            // Capped by the node height: with a height of 40, 3 links and a
                            // padding of 20, pad = min(20, 10) = 10.
                            double pad = Math.Min(linkPad, node.Bounds.Height / (outgoing.Count + 1));
                            double y = node.GetCenter().Y - pad * (outgoing.Count - 1) / 2;
                            int i = 0;
                            foreach (var link in outgoing)
                            {
                                // For cascading links the first bend point takes the start's y so
                                // the first segment stays horizontal; xRatio then shifts the first
                                // two bend points left or right.
                                link.StartPoint = new Point(node.Bounds.Right, y);
                                if (linkType == LayeredLayoutLinkType.Cascading)
                                {
                                    link.ControlPoints[1] = new Point(link.ControlPoints[1].X, y);
                                    if (link.SegmentCount > 1)
                                    {
                                        double xRatio = Math.Abs(i - outgoing.Count / 2) * linkPad - outgoing.Count / 4 * linkPad;
                                        link.ControlPoints[1] = new Point(link.ControlPoints[1].X - xRatio, link.ControlPoints[1].Y);
                                        link.ControlPoints[2] = new Point(link.ControlPoints[2].X - xRatio, link.ControlPoints[2].Y);
                                        link.UpdateFromPoints();
                                    }
                                }
                                y += pad;
                                i++;
                                link.UpdateFromPoints(false);
                            }
                        }
                        // arrange links entering nodes from the left
                        foreach (AbstractFCNode nodeItem in comp.Nodes)
                        {
                            DiagramNode node = nodeItem.Owner as DiagramNode;
                            if (node == null) continue;

                            // Links arriving from the left end on the left edge, ordered by the
                            // source's Y.
                            List<DiagramLink> incoming = node.IncomingLinks.Where(x => x.EndPoint.X > x.StartPoint.X).ToList();
                            if (incoming.Count < 2) continue;

                            incoming.Sort((a, b) => a.StartPoint.Y.CompareTo(b.StartPoint.Y));

                            double pad = Math.Min(linkPad, node.Bounds.Height / (incoming.Count + 1));
                            double y = node.GetCenter().Y - pad * (incoming.Count - 1) / 2;
                            int i = 0;
                            foreach (var link in incoming)
                            {
                                // As in the vertical case this is the count, so the two bend
                                // points before the end sit at lastCpIndex - 2 and lastCpIndex -
                                // 3.
                                int lastCpIndex = link.ControlPoints.Count;
                                link.EndPoint = new Point(node.Bounds.Left, y);
                                if (linkType == LayeredLayoutLinkType.Cascading)
                                {
                                    link.ControlPoints[lastCpIndex - 2] = new Point(link.ControlPoints[lastCpIndex - 2].X, y);
                                    if (link.SegmentCount > 1)
                                    {
                                        // Same staggering as above, applied along X; the bend
                                        // points near the target are shifted by subtracting
                                        // xRatio.
                                        double xRatio = Math.Abs(i - incoming.Count / 2) * linkPad - incoming.Count / 4 * linkPad;
                                        link.ControlPoints[lastCpIndex - 2] = new Point(link.ControlPoints[lastCpIndex - 2].X - xRatio, link.ControlPoints[lastCpIndex - 2].Y);
                                        link.ControlPoints[lastCpIndex - 3] = new Point(link.ControlPoints[lastCpIndex - 3].X - xRatio, link.ControlPoints[lastCpIndex - 3].Y);
                                        link.UpdateFromPoints();
                                    }
                                }
                                y += pad;
                                i++;
                                link.UpdateFromPoints(false);
                            }
                        }
                    }
                }
            }

            // restore link shapes
            if (keepLinkShapes && linkType == LayeredLayoutLinkType.Cascading)
            {
                // Walks all diagram links and looks each one up in the map filled by
                // CaptureLinkShapes.
                foreach (DiagramLink link in diagram.Links)
                {
                    LinkShape origShape = linkShapes[link];
                    if (link.Shape != origShape)
                    {
                        // The current points are copied before Shape changes, then handed back
                        // with SetControlPointsPreservedIndex under the recorded shape.
                        var points = link.ControlPoints.Clone();
                        link.Shape = origShape;
                        link.SetControlPointsPreservedIndex(points);
                    }
                }
            }

            if (considerNodeShapes)
            {
                foreach (var link in diagram.Links)
                {
                    // The neighbouring control point, index 1 for the start and Count - 2 for the
                    // end, is passed with the current end point to GetEnterPoint. This moves the
                    // end point onto the node's outline.
                    link.StartPoint = link.Origin.GetEnterPoint(link.StartPoint, link.ControlPoints[1]);
                    var lastCpIndex = link.ControlPoints.Count - 2;
                    link.EndPoint = link.Destination.GetEnterPoint(link.EndPoint, link.ControlPoints[lastCpIndex]);
                    link.UpdateFromPoints(false);
                }
            }

            // Routing suspended for groups is resumed only after every geometry pass above, and
            // EndLayout is the final step.
            AddRouteOnResumeOfGroups();
            EndLayout(diagram);
        }

        /// <summary>
        /// Creates the <see cref="LayeredLayoutEngine"/> instance for a layout component.
        /// </summary>
        /// <returns>A new <see cref="LayeredLayoutEngine"/>.</returns>
        private LayeredLayoutEngine NewLayoutEngine()
        {
            // A new engine per call means components never share an engine, which lets RunLayout
            // arrange them in parallel.
            return new LayeredLayoutEngine();              
        }

        /// <summary>
        /// Creates the <see cref="LayoutSettings"/> instance from the layout properties.
        /// </summary>
        /// <returns></returns>
        private LayoutSettings NewLayoutSettings()
        {
            // Copies this object's settings into a fresh LayoutSettings. Direction and Orientation
            // are converted by enum cast, which maps them by numeric value.
            LayoutSettings result = new LayoutSettings()
            {
                LinksCompactFactor = linksCompactFactor,
                Direction = (DirectionKind)this.Direction,
                LayerDistance = this.LayerDistance,
                NodeDistance = this.NodeDistance,
                Orientation = (Orientation2)this.Orientation,
                SplitLayers = splitLayers,
                Margins = Margins,
                TimeLimit = this.TimeLimit,
                SwapPairsIterations = this.SwapPairsIterations,
                IgnoreNodeSize = this.IgnoreNodeSize,
                EnableCustomLayers = this.EnableCustomLayers,
                EnforceLinkFlow = enforceLinkFlow,
                LayerTowardsStart = this.LayerTowardsStart,
                StraightenLongLinks = this.straightenLongLinks,
                StableSort = this.stableSort,
                CompactLaterally = compactLaterally,
                SpanLargeNodes = spanLargeNodes
            };

            // links special path
            var firstCompactSpace = this.NodeDistance / 4;
            // The fallback link padding is NodeDistance / 4 (24 with the default 96). A compact
            // factor other than 1 or 0 replaces it with NodeDistance times the factor, so 0.5
            // gives 48. A positive LinkPadding is always used as it is instead of either value.
            if (this.LinksCompactFactor != 1 && this.LinksCompactFactor != 0)
            {
                firstCompactSpace = this.NodeDistance * this.LinksCompactFactor;
            } 

            // Setup link special path
            result.LinkPadding = LinkPadding > 0 ? LinkPadding : firstCompactSpace;

            return result;
        }

        /// <summary>
        /// Maps each diagram link to the shape it had when CaptureLinkShapes ran; it stays null
        /// until a capture with KeepLinkShapes on, and ArrangeLinks reads it.
        /// </summary>
        private Dictionary<DiagramLink, LinkShape> linkShapes;

    }
}
