/*
 * Configures and runs a triangular, grid-based arrangement of a diagram and writes the result
 * back. SplitGraphs splits the layout graph into parts with SortGraphs and gathers each part's
 * nodes and links. It then arranges the parts concurrently through ArrangeGraph or sequentially
 * with one shared layouter and progress callback, aligns them and places them compactly. The apply
 * methods shift every part by the offset, turn its links into fixed polylines and end in
 * ArrangeLinks, which redraws the link ends in each part and adjusts the main graph's links with
 * the current Anchoring. All three public settings reach the algorithm only through
 * PrepareLayoutOptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Microsoft.Maui.Graphics;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Layout
{
    /// <summary>
    /// This class represents the settings of the triangular graph drawing algorithm.
    /// </summary>
    public class TriangularLayout : Layout
    {
        /// <summary>
        /// Initializes a new instance of the TriangularLayout class.
        /// </summary>
        public TriangularLayout()
        {
            // These defaults match the DefaultValue attributes: vertical orientation, no bending
            // of nonplanar links, and a grid size of 20.
            this.orientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
            this.bendNonplanarLinks = false;
            this.gridSize = 20;
        }

        // Data members
        Orientation orientation;
        bool bendNonplanarLinks;
        double gridSize;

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
            // Every part has its own nodes and links collected before any of the parts is
            // arranged.
            IDiagramModel[] adapters = SortGraphs(graph, diagram, true, false);
            foreach (DiagramLayout context in adapters)
            {
                CollectNodes(context);
                CollectLinks(context);
            }

            // Concurrent arrangement needs parallelism to be enabled and at least two parts.
            if (EnableParallelism && adapters.Length > 1)
            {
                try
                {
                    // Each call to ArrangeGraph creates its own layouter and settings and uses
                    // Layout, which takes no progress callback.
                    System.Threading.Tasks.Parallel.ForEach(adapters.Cast<DiagramLayout>(), new System.Threading.Tasks.ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism }, ArrangeGraph);
                }
                catch (AggregateException)
                {
                    // Exceptions from the parts arrive as a single AggregateException and
                    // propagate unchanged.
                    throw;
                }
            }
            else
            {
                GraphGridLayouter layoutAlgorithm = CreateAlgorithm();
                GridDrawingSettings layoutParameters = PrepareLayoutOptions();
                ProgressCallback progress = CreateProgressCallback();

                foreach (DiagramLayout context in adapters)
                {
                    // Parts with three or more nodes go to the grid layouter. Smaller parts are
                    // placed in a line along the chosen direction, with GridSize passed as the
                    // spacing, which is 20 with the default settings.
                    if (context.nodes.Count >= 3)
                        layoutAlgorithm.LayoutWithProgress(context, layoutParameters, progress);
                    else
                        ArrangeInLine(context, layoutParameters.Direction, layoutParameters.Spacing);
                }
            }

            // Alignment follows only after every part has been arranged.
            foreach (DiagramLayout context in adapters)
                AlignGraph(context, true);

            ApplyMinimalAreaPlacement();
            return adapters;
        }

        private void ArrangeGraph(DiagramLayout context)
        {
            GraphGridLayouter layoutAlgorithm = CreateAlgorithm();
            GridDrawingSettings layoutParameters = PrepareLayoutOptions();

            if (context.nodes.Count >= 3)
                layoutAlgorithm.Layout(context, layoutParameters);
            else
                ArrangeInLine(context, layoutParameters.Direction, layoutParameters.Spacing);
        }

        internal override void ApplyArrangement(Diagram diagram, DiagramLayout mainGraph, IDiagramModel[] childGraphs,
            double dx, double dy)
        {
            // The arranged links become fixed polylines before positions are refreshed.
            foreach (DiagramLink link in GetArrangedLinks(childGraphs))
            {
                link.Shape = LinkShape.Polyline;
                link.Dynamic = false;
            }

            foreach (DiagramLayout context in childGraphs)
            {
                // The offset is stored on each part before its positions are written back to the
                // items.
                context.AnchorPoint = new Point(dx, dy);
                context.RefreshPositions();
            }

            ArrangeLinks(diagram, mainGraph, childGraphs);
        }

        internal override void ApplyAnimatedArrangement(Diagram diagram, DiagramLayout mainGraph, IDiagramModel[] childGraphs,
            AnimationOptions opt, double dx, double dy)
        {
            // Counts the parts that are still animating. When there are no parts at all,
            // ArrangeLinks runs at once, because no handler would ever bring the count to zero.
            int count = childGraphs.Length;
            if (count == 0)
                ArrangeLinks(diagram, mainGraph, childGraphs);

            foreach (DiagramLayout context in childGraphs)
            {
                System.Collections.Generic.List<Animation> animations = new System.Collections.Generic.List<Animation>();

                context.AnchorPoint = new Point(dx, dy);
                context.AnimatePositions(false, opt, animations);
                // A part without animations runs the handler at once, so it still decrements
                // count.
                int animCount = animations.Count;

                // Counts down this part's animations. The last one freezes the part's links as
                // polylines, shifts every item by the offset and decrements the shared part count.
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
                        
                        // Only the last part to finish triggers ArrangeLinks, so it runs once for
                        // the whole arrangement.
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
            // Within each part, the link ends are arranged with the arguments true and false, and
            // UpdateFromPoints is then called on the link, before the main graph's links are
            // adjusted.
            foreach (DiagramLayout context in childGraphs)
                foreach (LayoutItemBase link in context.layers)
                {
                    DiagramLink dlink = link.Item as DiagramLink;

                    if (dlink != null)
                    {
                        ArrangeLinkEnds(dlink, true, false);
                        dlink.UpdateFromPoints();
                    }
                }

            // Every layout link of the main graph, not only the links inside parts, is adjusted
            // with this layout's Anchoring; entries whose item is not a DiagramLink are skipped.
            foreach (IConnectorLink link in mainGraph.LayoutLinks)
            {
                DiagramLink dlink = ((LayoutItemBase)link).Item as DiagramLink;

                if (dlink != null)
                    dlink.AdjustLink(Anchoring);
            }

            // Item layouts are reported after all link changes, and EndArrange3 is then called on
            // the diagram.
            ReportItemLayouts();

            EndArrange3(diagram);
        }

        private GraphGridLayouter CreateAlgorithm()
        {
            return new GraphGridLayouter();
        }

        private GridDrawingSettings PrepareLayoutOptions()
        {
            GridDrawingSettings layoutParameters = new
                GridDrawingSettings();
            // Orientation is cast directly to FlowDirection, so the two enums must keep matching
            // underlying values. BendNonplanarLinks becomes Compact and GridSize becomes Spacing.
            layoutParameters.Direction = (FlowDirection)Orientation;
            layoutParameters.Compact = BendNonplanarLinks;
            layoutParameters.Spacing = GridSize;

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
            get { return "Triangular layout"; }
        }

        protected internal override Microsoft.Maui.Graphics.Size DefaultMarginValue
        {
            // Default margin size of 5 by 5 for this layout.
            get { return new Microsoft.Maui.Graphics.Size(5, 5); }
        }

        /// <summary>
        /// Gets or sets the orientation of the arranged graph's growth.
        /// </summary>
		[Category("Settings"),
		 Description("The orientation of the arranged graph."),
		 DefaultValue(typeof(IxvoTran.Diagramming.Layout.Orientation), "Vertical")]
		public IxvoTran.Diagramming.Layout.Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the intersecting links in a
        /// non-planar graph will be segmented and bent to improve presentation.
        /// </summary>
        [Category("Settings"),
        Description("Specifies whether the intersecting links in a non-planar graphs will be segmented and bended to improve presentation."),
        DefaultValue(false)]
        public bool BendNonplanarLinks
        {
            get { return bendNonplanarLinks; }
            // This value is read only through PrepareLayoutOptions, where it becomes the Compact
            // flag.
            set { bendNonplanarLinks = value; }
        }

        /// <summary>
        /// Gets or sets the size of the grid to lay the graph's nodes on.
        /// </summary>
        [Category("Settings"),
        Description("The size of the virtual grid the layout will place vertices on."),
        DefaultValue(20d)]
        public double GridSize
        {
            get { return gridSize; }
            // GridSize is also the spacing for parts with fewer than three nodes; no range check
            // is made on the value.
            set { gridSize = value; }
        }
    }
}
