extern alias common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IxvoTran.Layout;
using IxvoTran.Layout.Layout3D;

namespace IxvoTran.Diagramming.Wpf.Layout
{
    /// <summary>
    /// Implements the Spring-Embedder graph layout algorithm.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(true)]
    [global::System.ComponentModel.Description("Implements the Spring-Embedder graph layout algorithm.")]
    public class SpringLayout : IxvoTran.Diagramming.Wpf.Layout.Layout
    {
        /// <summary>
        /// Gets the name of the layout algorithm.
        /// </summary>
        public override string Name
        {
            get
            {
                return ResourceStrings.GetString(6186);
            }
        }

        /// <summary>
        /// Gets the default margins around the diagram.
        /// </summary>
        /// <value>
        /// Defaults to Size(5, 5).
        /// </value>
        protected internal override global::System.Windows.Size DefaultMarginValue
        {
            get
            {
                return new Size(5, 5);
            }
        }

        /// <summary>
        /// Gets or sets the desired edge length that will influence the
        /// sizing of the layout. 
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.ComponentModel.DefaultValueAttribute((double)85)]
        public double Stretch
        {
            // This value is handed to each solver rather than through LayoutParameters.
            get { return this.stretch; }
            set { this.stretch = value; }
        }

        /// <summary>
        /// Gets or sets the number of iterations that the layout method will
        /// perform to produce the final graph layout.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("The number iterations that should be performed.")]
        [global::System.ComponentModel.DefaultValueAttribute(200)]
        public int IterationCount
        {
            // For rounded links only the straight pass uses this count; the final pass always runs
            // 10 iterations.
            get { return this.iterationCount; }
            set { this.iterationCount = value; }
        }

        /// <summary>
        /// Gets or sets the relative distance between nodes in the layed out graph.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("The relative distance between adjacent nodes.")]
        [global::System.ComponentModel.DefaultValueAttribute(96d)]
        public double NodeDistance
        {
            // For rounded links the final pass uses a third of this distance.
            get { return this.nodeDistance; }
            set { this.nodeDistance = value; }
        }

        /// <summary>
        /// Gets or sets a value that influences the geometry of layout.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("Enables / disables minimization of arrow crossings.")]
        [global::System.ComponentModel.DefaultValueAttribute(true)]
        public bool MinimizeCrossings
        {
            // For rounded links the final pass always turns crossing minimization off, whatever
            // this is set to.
            get { return this.minimizeCrossings; }
            set { this.minimizeCrossings = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether weakly connected nodes in the graph will be 
        /// allocated to distinct clusters and positioned to one side.
        /// </summary>
        /// <remarks>This feature is still experimental.</remarks>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("Enables / disables allocating nodes to distinct clusters.")]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool EnableClusters
        {
            get { return this.enableClusters; }
            set { this.enableClusters = value; }
        }

        /// <summary>
        /// Gets or sets a value that determines whether to spit the graph to its
        /// interconnected subgraphs and arrange the subgraphs independently.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
        [global::System.ComponentModel.DefaultValueAttribute(true)]
        public bool SplitGraph
        {
            get { return this.splitGraph; }
            set { this.splitGraph = value; }
        }

        /// <summary>
        /// Gets or sets a user defined factor for the calculation of repulsion forces.
        /// </summary>
        /// <remarks>
        /// Setting the RepulsionFactor to 0, will cause the algorithm to auto-detect the 
        /// appropriate value.
        /// </remarks>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("Specifies the multiplier applied to repulsion forces between nodes.")]
        [global::System.ComponentModel.DefaultValueAttribute(0d)]
        public double RepulsionFactor
        {
            get { return this.repulsionFactor; }
            set { this.repulsionFactor = value; }
        }

        /// <summary>
        /// Gets or sets the seed used when placing nodes at random positions.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.ComponentModel.DefaultValueAttribute(0)]
        public int RandomSeed
        {
            get { return this.randomSeed; }
            set { this.randomSeed = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether nodes in the diagram should be placed at random positions prior
        /// to graph layout.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("Specifies whether nodes should be placed at random positions when the layout routine starts.")]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool Randomize
        {
            get { return this.randomize; }
            set { this.randomize = value; }
        }

        /// <summary>
        /// Gets or sets the bounding area of the final layout.
        /// </summary>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.ComponentModel.DesignerSerializationVisibilityAttribute(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public Rect LayoutArea
        {
            get { return this.layoutArea; }
            set { this.layoutArea = value; }
        }

        /// <summary>
        /// Gets or sets a value specifying which layout model to use.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("Specifies what energy model to use for the simulation.")]
        [global::System.ComponentModel.DefaultValueAttribute(typeof(SpringLayoutMethod), "FruchtermanReingold")]
        public SpringLayoutMethod LayoutMethod
        {
            get { return this.layoutMethod; }
            set { this.layoutMethod = value; }
        }

        /// <summary>
        /// Gets or sets the root node of the diagram.
        /// </summary>
        /// <value>
        /// The value can be of type <see cref="DiagramNode" /> or string, 
        /// representing the ID of the node. 
        /// </value>
        [global::System.ComponentModel.BrowsableAttribute(false)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public object Root
        {
            get { return this.root; }
            set { this.root = value; }
        }

        /// <summary>
        /// Specifies whether layout is calculated for a 3D Diagram.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DefaultValueAttribute(false)]
        public bool Layout3D
        {
            get { return this.layout3D; }
            set { this.layout3D = value; }
        }

        /// <summary>
        /// Gets or sets the 3D surface used in the layout algorithm.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DefaultValueAttribute(typeof(Surface), "Sphere")]
        public Surface Surface
        {
            get { return this.surface; }
            set { this.surface = value; }
        }

        /// <summary>
        /// Specifies the appearance of the links in the final layout.
        /// </summary>
        [global::System.ComponentModel.CategoryAttribute("Settings")]
        [global::System.ComponentModel.DescriptionAttribute("The appearance of the links in the final layout.")]
        [global::System.ComponentModel.DefaultValueAttribute(typeof(SpringLayoutLinkType), "Straight")]
        public SpringLayoutLinkType LinkType
        {
            // Rounded links add a full straight-link layout before the main pass and reshape every
            // diagram link into a Bezier curve.
            get { return this.linkType; }
            set { this.linkType = value; }
        }

        /// <summary>
        /// Initializes a new instance of the SpringLayout class.
        /// </summary>
        public SpringLayout()
        : base()
        {
            this.iterationCount = 200;
            this.nodeDistance = 96;
            this.minimizeCrossings = true;

            this.enableClusters = false;
            this.splitGraph = true;

            this.layoutArea = Rect.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the SpringLayout class.
        /// </summary>
        public SpringLayout(int iterationCount, double nodeDistance, bool minimizeCrossings)
        : base()
        {
            this.iterationCount = iterationCount;
            this.nodeDistance = nodeDistance;
            this.minimizeCrossings = minimizeCrossings;

            this.enableClusters = false;
            this.splitGraph = true;

            this.layoutArea = Rect.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the SpringLayout class.
        /// </summary>
        public SpringLayout(int iterationCount, double nodeDistance, bool minimizeCrossings, bool keepGroupLayout)
        : base()
        {
            this.iterationCount = iterationCount;
            this.nodeDistance = nodeDistance;
            this.minimizeCrossings = minimizeCrossings;

            this.enableClusters = false;
            this.splitGraph = true;

            this.layoutArea = Rect.Empty;

            // KeepGroupLayout is passed on to the layout group built in CreateLayoutGraph.
            this.KeepGroupLayout = keepGroupLayout;
        }

        internal override LayoutGroup CreateLayoutGraph(Diagram diagram, global::System.Collections.IEnumerable items)
        {
            DataBoundDiagram db = diagram as DataBoundDiagram;
            // Data-bound diagrams get their own group type. Both group types receive the same
            // flags, and the last flag is true only for rounded links.
            if (db != null)
                return new DataBoundLayoutGroup(db, items, this.KeepGroupLayout, false, true,
                    true, false, this.linkType == SpringLayoutLinkType.Rounded);
            else
                return new LayoutGroup(
                    diagram, items, this.KeepGroupLayout, false, true, true,
                    false, this.linkType == SpringLayoutLinkType.Rounded);
        }

        /// <summary>
        /// Initiates the layout algorithm asynchronously without changing the diagram position.
        /// </summary>
        /// <param name="diagram"> The Diagram to be rearranged. </param>
        /// <param name="items"> The items to rearrange. </param>
        /// <returns> true if the asynchronous calculation successfully started. </returns>
        /// <remarks> 
        /// Using this method might cause objects to overlap one another. 
        /// To change the diagram position use EndArrange.
        /// </remarks>
        public bool BeginArrange(Diagram diagram, DiagramItemCollection items)
        {
            return this.StartArrange(diagram, items);
        }

        /// <summary>
        /// Returns false when any subgraph's solver fails to initialize.
        /// </summary>
        bool StartArrange(Diagram diagram, global::System.Collections.IEnumerable items)
        {
            // for rounded links, first create a straight spring layout to determine node positions
            if (this.linkType == SpringLayoutLinkType.Rounded)
            {
                // The straight pass runs to completion before PrepareArrange. This instance's
                // coarse rounded-link settings and Bezier shapes are then applied on top of the
                // positions it produced.
                SpringLayout straight = this.CreateStraightLayout();
                straight.ApplyLayout(diagram, items);
            }

            this.PrepareArrange(diagram);

            // collect the nodes and links to be rearranged
            this.graph = this.CreateLayoutGraph(this.diagram, items);

            return StartSolvers();
        }

        bool StartSolvers()
        {
            // When ios yields null, the subgraph list stays as iot returned it.
            this.rootNode = this.ios(this.graph, this.root);

            this.subgraphs = this.iot(this.graph, this.diagram, this.splitGraph, false);
            if (this.rootNode != null)
                this.subgraphs = this.iow(this.subgraphs, this.rootNode);

            this.solvers = new global::System.Collections.Hashtable();

            foreach (LayoutGroup node in subgraphs)
            {
                // Hashtable.Add throws ArgumentException on a duplicate key, so each subgraph
                // object may appear only once in the subgraph list.
                this.solvers.Add(node, this.CreateSolver());
            }

            bool startResult = true;
            foreach (LayoutGroup node in this.subgraphs)
            {
                LayoutAlgorithmBase embedder = this.solvers[node] as LayoutAlgorithmBase;
                // Because && short-circuits, once one solver fails to initialize, Initialize is
                // not called for the remaining subgraphs' solvers, and the method returns false.
                startResult = startResult && embedder.Initialize(node, this.parameters, this.progress);

                if (!this.splitGraph &&
                        embedder.GraphHasFrozenNodes)
                {
                    canShowIntermediate = false; // we cannot peek at intermediate results
                }
            }

            return startResult;
        }

        void PrepareArrange(Diagram diagram)
        {
// This is reset on every run so that a previous run with frozen nodes does not keep intermediate
// results hidden. StartSolvers is the only place that clears it.
canShowIntermediate = true;

            this.diagram = diagram;

            this.parameters = this.CreateParameters(diagram);
this.progress = ioy();

            // for rounded links we want a coarser and less accurate layout
            if (this.linkType == SpringLayoutLinkType.Rounded)
            {
                // Rounded links get a coarse final pass over positions already settled by the
                // straight pass. It turns crossing minimization off, runs 10 iterations and uses a
                // third of the node distance, so a NodeDistance of 96 gives 32.
                this.parameters.MinimizeCrossings = false;
                this.parameters.IterationCount = 10;
                this.parameters.NodeDistance = this.NodeDistance / 3;
                // This walks every link of the diagram, not only the items being arranged, and
                // turns each one into a single-segment Bezier curve.
                foreach (DiagramLink lnk in diagram.Links)
                {
                    lnk.Shape = LinkShape.Bezier;
                    lnk.SegmentCount = 1;
                }
            }
        }

        SpringLayout CreateStraightLayout()
        {
            // Only the settings listed here are copied. Layout3D, Surface, Randomize, RandomSeed,
            // LayoutArea and LayoutMethod take the defaults of a new SpringLayout in the straight
            // pass. LinkType is forced to Straight so the copy does not start a straight pass of
            // its own.
            return new SpringLayout()
                {
                    Anchoring = this.Anchoring,
                    EnableClusters = this.EnableClusters,
                    IterationCount = this.IterationCount,
                    KeepGroupLayout = this.KeepGroupLayout,
                    LayoutLink = this.LayoutLink,
                    LayoutNode = this.LayoutNode,
                    LinkType = SpringLayoutLinkType.Straight,
                    Margins = this.Margins,
                    MinimizeCrossings = this.MinimizeCrossings,
                    MultipleGraphsPlacement = this.MultipleGraphsPlacement,
                    NodeDistance = this.NodeDistance,
                    RepulsionFactor = this.RepulsionFactor,
                    Root = this.Root,
                    SplitGraph = this.SplitGraph,
                    Stretch = this.Stretch
                };
        }

        /// <summary>
        /// Performs the algorithm steps during asynchronous layout.
        /// </summary>
        /// <param name="iterationFrom">
        /// The ordinal of the iteration step to start.
        /// </param>
        /// <param name="iterationTo">
        /// The ordinal of the iteration step to end on.
        /// </param>
        public void Iterate(int iterationFrom, int iterationTo)
        {
            this.IterateCore(iterationFrom, iterationTo, false, 0, 0);
        }

        /// <summary>
        /// Performs the algorithm steps during asynchronous layout.
        /// </summary>
        /// <param name="iterationFrom">
        /// The ordinal of the iteration step to start.
        /// </param>
        /// <param name="iterationTo">
        /// The ordinal of the iteration step to end on.
        /// </param>
        /// <param name="asynchronous">
        /// Specifies whether the layout process is asynchronous.
        /// </param>
        public void Iterate(int iterationFrom, int iterationTo, bool asynchronous)
        {
            this.IterateCore(iterationFrom, iterationTo, asynchronous, 0, 0);
        }

        /// <summary>
        /// offx and offy become the Offset of every subgraph when positions are applied.
        /// </summary>
        internal void IterateCore(int from, int to, bool asynchronous, double offx, double offy)
        {
            this.__ne155a18cf2f389af6a594623(this.diagram);
            RunIterations(from, to);
            ApplyLayout(offx, offy);
        }

        internal void IterateAnimated(int from, int to, common::IxvoTran.Animations.AnimationOptions options, double offx, double offy)
        {
            this.__ne155a18cf2f389af6a594623(this.diagram);
            RunIterations(from, to);
            ApplyLayoutAnimated(options, offx, offy);
        }

        void RunIterations(int from, int to)
        {
            foreach (LayoutGroup node in this.subgraphs)
            {
                this.ipi(node);
                this.ipj(node);
            }

            // Subgraphs run in parallel only when parallelism is enabled and there are at least
            // two of them. Each one iterates its own solver from the solvers table. A failure
            // inside a solver arrives as an AggregateException from Parallel.ForEach and
            // propagates to the caller.
            if (EnableParallelism && subgraphs.Length > 1)
            {
                try
                {
                    System.Threading.Tasks.Parallel.ForEach(subgraphs.Cast<LayoutGroup>(), new System.Threading.Tasks.ParallelOptions() { MaxDegreeOfParallelism = this.MaxDegreeOfParallelism },
                        node =>
                        {
                            (this.solvers[node] as LayoutAlgorithmBase).Iterate(from, to);
                        }
                    );
                }
                catch (AggregateException)
                {
                    throw;
                }
            }
            else
            {
                foreach (LayoutGroup node in this.subgraphs)
                {
                    (this.solvers[node] as LayoutAlgorithmBase).Iterate(from, to);
                }
            }

            // Intermediate results are pulled from the solvers only while canShowIntermediate
            // holds.
            if (canShowIntermediate)
            {
                foreach (LayoutGroup node in this.subgraphs)
                {
                    this.ipd(node);
                }

                this.ipo();
            }
        }

        void ApplyLayout(double offx, double offy)
        {
            foreach (LayoutGroup node in this.subgraphs)
            {
                // Every subgraph gets the same offset before jvo is called on it. Links are
                // reshaped only after all subgraphs have been placed.
                node.Offset = new Point(offx, offy);
                node.jvo();
            }
            this.UpdateLinks();
        }

        /// <summary>
        /// Positions are applied through animations, and this method returns before they finish.
        /// The final link update and EndArrange are deferred to the completion handlers.
        /// </summary>
        void ApplyLayoutAnimated(common::IxvoTran.Animations.AnimationOptions options, double offx, double offy)
        {
            // we need to call End arrange when all links and nodes are animated
            int pendingNodes = subgraphs.Length;

            foreach (LayoutGroup node in subgraphs)
            {
                List<common::IxvoTran.Animations.Animation> anims = new List<common::IxvoTran.Animations.Animation>();
                node.Offset = new Point(offx, offy);
                node.jvq(false, options, anims);
                // This is declared inside the loop, so each subgraph's handler closes over its own
                // counter, while pendingNodes is shared by all handlers. EndArrange runs only
                // after the last animation of the last subgraph completes.
                int pendingAnimations = anims.Count + 1;

                EventHandler end = delegate(object sender, EventArgs e)
                {
                    --pendingAnimations;
                    if (pendingAnimations == 0)
                    {
                        // This subgraph's links are moved, with the same offsets, only once all of
                        // its animations have completed.
                        foreach (LayoutLink lnkNode in node.Links)
                            lnkNode.__ne5b06b91b8f0bc83ed4915fa(offx, offy);

                        --pendingNodes;
                        if (pendingNodes == 0)
                        {
                            UpdateLinks();
                            this.EndArrange();
                        }
                    }
                };

                foreach (common::IxvoTran.Animations.Animation anim in anims)
                {
                    // The handler is attached before Start so that the completion of every
                    // animation is counted.
                    anim.AnimationComplete += end;
                    anim.Start();
                }
                end(null, EventArgs.Empty);
            }
        }

        void UpdateLinks()
        {
            foreach (LayoutGroup node in this.subgraphs)
            {
                foreach (LayoutLink lnkNode in node.Links)
                {
                    // Links whose owner is not a DiagramLink are left untouched.
                    DiagramLink lnk = lnkNode.Owner as DiagramLink;
                    if (lnk != null)
                    {
                        this.iph(lnk, this.linkType == SpringLayoutLinkType.Rounded, false);
                        lnk.UpdateFromPoints();
                    }
                }
            }
            this.ipn();
            this.__n9cbfda62d4c52c99db7d31c5(this.diagram);
        }

        /// <summary>
        /// Finishes the asynchronous arrangement.
        /// </summary>
        /// <remarks>
        /// This method finalizes the call to BeginArrange. When the layout
        /// has been calculated, the diagram nodes have to be moved.
        /// </remarks>
        public void EndArrange()
        {
        }

        internal override bool ApplyLayout(Diagram diagram, global::System.Collections.IEnumerable items, double offx, double offy)
        {
            if (!StartArrange(diagram, items))
                return false;

            // The count comes from parameters, not IterationCount. With rounded links this
            // therefore always runs iterations 1 to 10, whatever IterationCount says, while the
            // preceding straight pass still uses IterationCount.
            this.IterateCore(1, parameters.IterationCount, false, offx, offy);
            this.EndArrange();
            return true;
        }

        internal override bool ApplyAnimatedLayout(Diagram diagram, global::System.Collections.IEnumerable items, int duration, common::IxvoTran.Animations.AnimationType type, common::IxvoTran.Animations.EasingType easing, double offx, double offy)
        {
            if (!StartArrange(diagram, items))
                return false;

            common::IxvoTran.Animations.AnimationOptions options = new common::IxvoTran.Animations.AnimationOptions() { Duration = duration, AnimationType = type, EasingType = easing };
            // As in ApplyLayout, rounded links get 10 iterations here. Returning true only means
            // the animations were started.
            this.IterateAnimated(1, parameters.IterationCount, options, offx, offy);
            return true;
        }

        /// <inheritdoc/>
        internal async override System.Threading.Tasks.Task<bool> ApplyLayoutAsync(Diagram d, global::System.Collections.IEnumerable items, double offx, double offy)
        {
            // The straight pass is awaited first, so the rounded-link pass starts from its
            // finished positions.
            if (this.linkType == SpringLayoutLinkType.Rounded)
                await CreateStraightLayout().ApplyLayoutAsync(d, items);

            PrepareArrange(d);

            this.__ne155a18cf2f389af6a594623(this.diagram);
            this.graph = this.CreateLayoutGraph(this.diagram, items);

            // In this path StartSolvers and all iterations run on a thread-pool thread. The
            // diagram is prepared before the await and updated after it, on the context the call
            // was made from.
            if (!await System.Threading.Tasks.Task.Run(RunArrange))
                return false;

            this.ApplyLayout(offx, offy);

            this.EndArrange();

            // This path returns false when StartSolvers fails, and true otherwise.
            return true;
        }

        bool RunArrange()
        {
            return ArrangeCore();
        }

        bool ArrangeCore()
        {
            if (!this.StartSolvers())
                return false;
            this.RunIterations(1, this.parameters.IterationCount);
            return true;
        }
        
        LayoutAlgorithmBase CreateSolver()
        {
            // The solver type follows layout3D, as CreateParameters does, so a 3D solver always
            // receives LayoutOptions3D. Stretch is passed to each solver directly rather than
            // through the parameters.
            if (this.layout3D)
                return new SpringLayout3D() { Stretch = this.stretch };
            else
                return new LayoutAlgorithmBase() { Stretch = this.stretch };
        }

        LayoutParameters CreateParameters(Diagram diagram)
        {
            LayoutParameters result = null;
            if (this.layout3D)
            {
                LayoutOptions3D embedder = new LayoutOptions3D();
                embedder.Surface3D = this.Surface;
                result = embedder;
            }
            else
                result = new LayoutParameters();

            result.IterationCount = this.IterationCount;
            result.MinimizeCrossings = this.MinimizeCrossings;
            result.NodeDistance = this.NodeDistance;
            result.EnableClusters = this.EnableClusters;
            result.RandomSeed = this.RandomSeed;
            result.Randomize = this.Randomize;
            result.LayoutArea = this.LayoutArea;
            result.LayoutMethod = this.LayoutMethod;
            result.RepulsionFactor = this.RepulsionFactor;
            // Only an exact 0 triggers auto-detection; any other value, including a negative one,
            // is used as given.
            if (result.RepulsionFactor == 0) // auto-detect the appropriate value
            {
                // This is one millimetre expressed in the diagram's measure unit, and the factor
                // grows with its cube. If a millimetre is 2 units, the factor is 150 × 8 = 1200;
                // with millimetres as the unit it is 150.
                double inMM = GraphicsUnit.Millimeter.Convert(1, diagram.MeasureUnit);
                result.RepulsionFactor = 150 * Math.Pow(inMM, 3);
            }
            return result;
        }

        private double stretch = 85;
        private int iterationCount = 200;
        private double nodeDistance = 30;
        private bool minimizeCrossings = true;

        private bool enableClusters = false;
        private bool splitGraph = true;

        private double repulsionFactor = 0.0;
        private int randomSeed = 0;
        private bool randomize = false;
        private Rect layoutArea = Rect.Empty;
        private SpringLayoutMethod layoutMethod = SpringLayoutMethod.FruchtermanReingold;
        private object root = null;

        private bool layout3D = false;
        private Surface surface;

        private LayoutGroup graph = null;
        private global::System.Collections.Hashtable solvers = null;
        private LayoutNodeItem rootNode = null;

        private LayoutParameters parameters = null;
        private Diagram diagram = null;
        private IDiagramDocument[] subgraphs = null;

        private bool canShowIntermediate = true;
        private ProgressCallback progress;

        private SpringLayoutLinkType linkType;     //appearance of the links in the final layout
    }
}
