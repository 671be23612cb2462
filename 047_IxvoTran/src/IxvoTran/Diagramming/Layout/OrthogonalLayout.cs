/*
 * Configures and runs an orthogonal arrangement of a diagram and writes the result back.
 * SplitGraphs breaks the layout graph into parts with SortGraphs and gathers each part's nodes and
 * links. It then arranges the parts either concurrently through ArrangeGraph or one after another
 * with a shared applier and progress callback, aligns them and places them compactly.
 * ApplyArrangement or ApplyAnimatedArrangement then shifts the parts by the given offset, turns
 * their links into fixed polylines, and finishes through ArrangeLinks. The public properties reach
 * the algorithm only through PrepareLayoutOptions, which builds a new settings object each time it
 * is called.
 */
using System;
using System.ComponentModel;
using System.Linq;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    /// This class represents the settings of the orthogonal graph drawing algorithm.
    /// </summary>
    public class OrthogonalLayout : Layout
    {
        /// <summary>
        /// Initializes a new instance of the OrthogonalLayout class.
        /// </summary>
        public OrthogonalLayout()
        {
            // These defaults match the DefaultValue attributes on the properties below.
            this.directed = false;
            this.refine = true;
            this.padding = 15;
            this.minLaneSize = 10;
            this.minimizeLinkBends = true;
        }

        // Data members
        bool refine;
        bool directed;
        double padding;
        double minLaneSize;
        bool minimizeLinkBends;

        //==================================================================
        // Layout methods
        //==================================================================

        internal override DiagramLayout CreateGraphContext(Diagram diagram,
            DiagramItemCollection items)
        {
            return new DiagramLayout(diagram, items, KeepGroupLayout,
                true, true, true, true);
        }

        internal override IDiagramModel[] SplitGraphs(
            Diagram diagram,
            DiagramLayout graph,
            bool undoable)
        {
            // Each element of the returned array is treated as a DiagramLayout below, and every
            // part has its own nodes and links collected before any part is arranged.
            IDiagramModel[] adapters = SortGraphs(graph, diagram, true, false);
            foreach (DiagramLayout context in adapters)
            {
                CollectNodes(context);
                CollectLinks(context);
            }

            // Concurrency is used only when it is enabled and there are at least two parts; a
            // single part always goes through the sequential branch.
            if (EnableParallelism && adapters.Length > 1)
            {
                try
                {
                    // ArrangeGraph builds its own applier and settings for each part, so no
                    // applier is shared between threads, and no progress callback is passed on
                    // this path.
                    System.Threading.Tasks.Parallel.ForEach(adapters.Cast<DiagramLayout>(), new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism }, ArrangeGraph);
                }
                catch (AggregateException)
                {
                    // A failure in any part surfaces as an AggregateException from
                    // Parallel.ForEach and propagates to the caller unchanged.
                    throw;
                }
            }
            else
            {
                // One applier, one settings object and one progress callback serve every part in
                // turn.
                OrthogonalLayoutApplier layoutAlgorithm = CreateAlgorithm();
                LayoutSettings2 layoutParameters = PrepareLayoutOptions();
                ProgressCallback progress = CreateProgressCallback();

                foreach (DiagramLayout context in adapters)
                {
                    // Parts with at least three nodes get the orthogonal algorithm. Smaller parts
                    // are placed in a line with a spacing of CellWidth plus the first node's
                    // height; for example, the default Padding of 15 and a first node 40 high give
                    // 15 + 40 = 55.
                    if (context.nodes.Count >= 3)
                        layoutAlgorithm.Apply(context, layoutParameters, progress);
                    else
                        ArrangeInLine(context, FlowDirection.Forward, layoutParameters.CellWidth + context.nodes[0].Bounds.Height);
                }
            }

            // Alignment runs only after every part has been arranged, whichever branch was taken.
            foreach (DiagramLayout context in adapters)
                AlignGraph(context, true);

            ApplyMinimalAreaPlacement();
            return adapters;
        }

        private void ArrangeGraph(DiagramLayout context)
        {
            OrthogonalLayoutApplier layoutAlgorithm = CreateAlgorithm();
            LayoutSettings2 layoutParameters = PrepareLayoutOptions();

            if (context.nodes.Count >= 3)
                layoutAlgorithm.Apply(context, layoutParameters);
            else
                ArrangeInLine(context, FlowDirection.Forward, layoutParameters.CellWidth + context.nodes[0].Bounds.Height);
        }

        internal override void ApplyArrangement(Diagram diagram, DiagramLayout mainGraph, IDiagramModel[] childGraphs,
            double dx, double dy)
        {
            // Links among the arranged items become fixed polylines before node positions are
            // refreshed.
            foreach (DiagramLink link in GetArrangedLinks(childGraphs))
            {
                link.Shape = LinkShape.Polyline;
                link.Dynamic = false;
            }

            foreach (DiagramLayout context in childGraphs)
            {
                // The offset is stored on each part before its positions are written back to the
                // items.
                context.AnchorPoint = new Microsoft.Maui.Graphics.Point(dx, dy);
                context.RefreshPositions();
            }

            ArrangeLinks(diagram, mainGraph, childGraphs);
        }

        internal override void ApplyAnimatedArrangement(Diagram diagram, DiagramLayout mainGraph, IDiagramModel[] childGraphs,
            AnimationOptions opt, double dx, double dy)
        {
            // Counts the parts that are still animating; ArrangeLinks runs when the handler of the
            // last part brings this count to zero.
            int count = childGraphs.Length;

            foreach (DiagramLayout context in childGraphs)
            {
                System.Collections.Generic.List<Animation> animations = new System.Collections.Generic.List<Animation>();

                context.AnchorPoint = new Microsoft.Maui.Graphics.Point(dx, dy);
                context.AnimatePositions(false, opt, animations);
                // Per-part counter; a part with no animations runs the handler at once, so it
                // still decrements count.
                int animCount = animations.Count;

                // Runs once for each finished animation of this part. Only on the part's last
                // animation does it freeze the part's links as polylines and shift every item by
                // the offset.
                EventHandler onComplete = delegate (object sender, EventArgs e)
                {
                    animCount--;

                    if (animCount == 0)
                    {
                        foreach (LayoutItemBase item in context.layers)
                        {
                            DiagramLink link = item.Item as DiagramLink;
                            if (link != null)
                            {
                                link.Shape = LinkShape.Polyline;
                                link.Dynamic = false;
                            }

                            item.MoveBy(dx, dy);
                        }

                        count--;

                        if (count == 0)
                            ArrangeLinks(diagram, mainGraph, childGraphs);
                    }
                };

                foreach (Animation animation in animations)
                {
                    animation.AnimationComplete += onComplete;
                    animation.Start();
                }

                if (animations.Count == 0)
                {
                    animCount = 1;
                    onComplete(null, EventArgs.Empty);
                }
            }
        }

        private void ArrangeLinks(Diagram diagram, DiagramLayout mainGraph, IDiagramModel[] childGraphs)
        {
            // The order matters: repeating links are arranged on the main graph before item
            // layouts are reported and before EndArrange3 is called on the diagram.
            ArrangeRepeatingLinks(mainGraph);

            ReportItemLayouts();

            EndArrange3(diagram);
        }

        private OrthogonalLayoutApplier CreateAlgorithm()
        {
            return new OrthogonalLayoutApplier();
        }

        /// <summary>
        /// Maps the public settings onto the applier's fields as named: Directed to Compact,
        /// Margins to NodeSize, Padding to CellWidth, MinLaneSize to CellHeight and
        /// MinimizeLinkBends to UseMinBends.
        /// </summary>
        private LayoutSettings2 PrepareLayoutOptions()
        {
            LayoutSettings2 layoutParameters = new
                LayoutSettings2();
            layoutParameters.Compact = Directed;
            layoutParameters.NodeSize = Margins;
            layoutParameters.Refine = Refine;
            layoutParameters.CellWidth = Padding;
            layoutParameters.CellHeight = MinLaneSize;
            layoutParameters.UseMinBends = MinimizeLinkBends;

            return layoutParameters;
        }

        //==================================================================
        // Properties
        //==================================================================

        /// <summary>
        /// The name of the layout, used for display purposes only.
        /// </summary>
        public override string Name
        {
            get { return "Orthogonal layout"; }
        }

        /// <summary>
        /// Default margin size of 5 by 5, supplied to the base layout.
        /// </summary>
        protected internal override Microsoft.Maui.Graphics.Size DefaultMarginValue
        {
            get { return new Microsoft.Maui.Graphics.Size(5, 5); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the graph being laid out is directed.
        /// </summary>
        [Category("Settings"),
         Description("Specifies whether the graph being laid out is directed."),
         DefaultValue(false)]
        public bool Directed
        {
            get { return directed; }
            // Setting this has no immediate effect; the value is read only when
            // PrepareLayoutOptions copies it into Compact.
            set
            {
                directed = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to refine the layout.
        /// </summary>
        [Category("Settings"),
        Description("Specifies whether to refine the layout."),
        DefaultValue(true)]
        public bool Refine
        {
            get { return refine; }
            set { refine = value; }
        }

        /// <summary>
        /// Gets or sets how much space to leave between nodes in adjacent lanes.
        /// </summary>
        [Category("Settings"),
         Description("Specifies how much space to leave between nodes in adjacent lanes."),
         DefaultValue(15d)]
        public double Padding
        {
            // Besides setting CellWidth, Padding also sets the in-line spacing used for parts with
            // fewer than three nodes.
            get { return padding; }
            set { padding = value; }
        }

        /// <summary>
        /// Gets or sets the minimal width or height of a lane.
        /// </summary>
        [Category("Settings"),
        Description("Specifies the minimum size of a lane."),
        DefaultValue(10d)]
        public double MinLaneSize
        {
            get { return minLaneSize; }
            set { minLaneSize = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether link bends will be minimized.
        /// </summary>
        [Category("Settings"),
        Description("Specifies whether the layout should attempt to minimize link bending."),
        DefaultValue(true)]
        public bool MinimizeLinkBends
        {
            get { return minimizeLinkBends; }
            set { minimizeLinkBends = value; }
        }
    }
}
