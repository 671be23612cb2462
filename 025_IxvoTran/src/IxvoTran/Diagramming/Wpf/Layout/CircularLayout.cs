/*
 * Arranges a diagram's nodes on circles. RunLayout decomposes the graph, splitting it into
 * connected subgraphs when SplitGraph is set, and hands every group to a CircularLayoutEngine with
 * options copied from this object's settings. ApplyLayout, or ApplyLayoutWithAnimation once every
 * group's animations have completed, writes the positions back with the shared offset. It then
 * calls Circle_BendEdges, which checks link anchors, refreshes each link and ends the layout. No
 * group is treated differently by size; even one- and two-node groups go to the engine.
 */
extern alias common;
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using common::IxvoTran.Animations;

namespace IxvoTran.Diagramming.Wpf.Layout
{
    /// <summary>
    /// Implements a circular graph layout algorithm.
    /// </summary>
    [ComVisible(true)]
    [Description("Implements a circular graph layout algorithm.")]
    public class CircularLayout : Layout
    {
        /// <summary>
        /// Radius, sifting rounds and auto-radius factor reach the engine only through
        /// CreateCircleLayouAttributes.
        /// </summary>
        double radius;
        int siftingRounds;
        double autoRadiusFactor;
        /// <summary>
        /// Passed straight to Decompose in RunLayout rather than to the engine.
        /// </summary>
        bool splitGraph;

        /// <summary>
        /// Initializes a new instance of the CircularLayout class.
        /// </summary>
        public CircularLayout()
        {
            // These match the DefaultValue attributes on the corresponding properties.
            radius = 225;
            siftingRounds = 1;
            autoRadiusFactor = 1;
            splitGraph = true;
        }

        /// <summary>
        /// Gets a string that uniquely identifies this Layout inside the library
        /// </summary>
        public override string Name
        {
            // The name is looked up in the resource strings by a fixed id.
            get { return ResourceStrings.GetString(7581); }
        }

        /// <summary>
        /// Retrieves default layout margins.
        /// </summary>
        protected internal override Size DefaultMarginValue
        {
            get { return new Size(5, 5); }
        }

        /// <summary>
        /// Defines the radius of the layout circle.
        /// </summary>
        [Category("Settings")]
        [Description("The radius of the layout circle.")]
        [DefaultValue(225.0)]
        public double Radius
        {
            get { return radius; }
            set { radius = value; }
        }

        /// <summary>
        /// Specifies the number of sifting rounds to perform.
        /// </summary>
        [Category("")]
        [Description("The number of sifts to perform during the layout.")]
        [DefaultValue(1)]
        public int SiftingRounds
        {
            get { return siftingRounds; }
            set { siftingRounds = value; }
        }

        /// <summary>
        /// Defines how the radius of the layout circle is calculated, when the Radius property is 0.
        /// </summary>
        [Category("Settings")]
        [Description("")]
        [DefaultValue(typeof(double), "1")]
        public double AutoRadiusFactor
        {
            get { return autoRadiusFactor; }
            set { autoRadiusFactor = value; }
        }

        /// <summary>
        /// Defines whether connected subgraphs should be identified and each drawn in
        /// its own layout circle.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
        [DefaultValue(true)]
        public bool SplitGraph
        {
            get { return splitGraph; }
            set { splitGraph = value; }
        }

        internal override LayoutGroup CreateLayoutGraph(Diagram diagram, IEnumerable owners)
        {
            // Data-bound diagrams get a DataBoundLayoutGroup and others a plain LayoutGroup, with
            // the same flags in both cases. No unit conversion is captured here.
            var data = diagram as DataBoundDiagram;
            if (data != null)
                return new DataBoundLayoutGroup(data, owners, KeepGroupLayout, true, true, true, true);

            return new LayoutGroup(diagram, owners, KeepGroupLayout, true, true, true, true);
        }

        internal override IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup layouts, bool applyLayout)
        {
            // Ids and cluster in-degrees are assigned to every group before any group is arranged.
            IDiagramDocument[] groupsLayout = Decompose(layouts, diagram, splitGraph, false);
            
            foreach (LayoutGroup ilayout in groupsLayout)
            {
                AssignItemIds(ilayout);
                AssignClusterInDegree(ilayout);
            }

            // Two or more groups may run in parallel. Each worker in ProcessCircularLayout builds
            // its own engine and options and gets no progress callback, and an exception in any
            // worker reaches the caller wrapped in an AggregateException.
            if (EnableParallelism && groupsLayout.Length > 1)
            {
                try
                {
                    Parallel.ForEach(groupsLayout.Cast<LayoutGroup>(),
                        new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism }, ProcessCircularLayout);
                }
                catch(AggregateException)
                {
                    throw;
                }
            }
            else
            {
                // The sequential branch reuses one engine and one options object for all groups
                // and reports progress through ArrangeWithContext. The parallel branch calls
                // Arrange instead.
                var groupLayout = CreateCircleLayout();
                var graphAttributes = CreateCircleLayouAttributes();
                ProgressCallback progress = CreateProgressCallback();

                foreach (LayoutGroup itemsLayout in groupsLayout)
                {
                    groupLayout.ArrangeWithContext(itemsLayout, graphAttributes, progress);
                }
            }

            // Runs after every group is arranged, in both branches.
            foreach (LayoutGroup ilayout in groupsLayout)
                OrganizeGroup(ilayout, true);

            ClearItemLayouts();
            // This array must be passed unchanged to ApplyLayout or ApplyLayoutWithAnimation.
            return groupsLayout;
        }

        internal override void ApplyLayout(Diagram diagram, LayoutGroup allLayout,
            IDiagramDocument[] groupsLayout, double offsetX, double offsetY)
        {
            // Every diagram link is reset to a one-segment polyline before syncing. Dynamic is
            // left as it is here.
            foreach (DiagramLink link in diagram.Links)
            {
                link.Shape = LinkShape.Polyline;
                link.SegmentCount = 1;
            }

            foreach (IDiagramDocument ilayout in groupsLayout)
            {
                LayoutGroup itemsLayout = (LayoutGroup)ilayout;
                
                itemsLayout.Offset = new Point(offsetX, offsetY);
                itemsLayout.Sync();
            }

            // Called only after all groups are synced, so anchors are checked against final node
            // positions.
            Circle_BendEdges(diagram, allLayout, groupsLayout);
        }

        void Circle_BendEdges(
            Diagram diagram, LayoutGroup allLayout, IDiagramDocument[] groupsLayout)
        {
            foreach (IDiagramDocument ilayout in groupsLayout)
            {
                foreach (IDiagramLink edge in ((LayoutGroup)ilayout).Links)
                {
                    DiagramLink link = ((AbstractFCLink)edge).Owner as DiagramLink;
                    if (link != null)
                    {
                        // Each link of each group gets its anchors checked and is then refreshed
                        // from its points.
                        CheckForLinkAnchors(link, false, false);
                        link.UpdateFromPoints();
                    }
                }
            }

            // EndLayout closes the pass here, so the direct path and the animated path both finish
            // through this method.
            AddRouteOnResumeOfGroups();
            EndLayout(diagram);
        }
        
        internal override void ApplyLayoutWithAnimation(Diagram diagram, LayoutGroup allLayout,
            IDiagramDocument[] groupsLayout, AnimationOptions options, double offsetX, double offsetY)
        {
            // Number of groups still animating. Circle_BendEdges, and with it EndLayout, runs once
            // this reaches zero.
            int linksCounter = groupsLayout.Length;

            foreach (IDiagramDocument ilayout in groupsLayout)
            {
                LayoutGroup itemsLayout = (LayoutGroup)ilayout;

                // ... move the items
                var animations = new System.Collections.Generic.List<common::IxvoTran.Animations.Animation>();
                itemsLayout.Offset = new Point(offsetX, offsetY);
                itemsLayout.Sync(false, options, animations);

                // Per-group counter captured by this group's delegate. When it reaches zero, the
                // links are reset, this group's links are moved by the offset and the group
                // counter is decremented. With one group of four animations, the fourth completion
                // drops linksCounter from 1 to 0 and finishes the layout.
                int remainingAnimations = animations.Count;

                EventHandler frameCounter = 
                    delegate {

                    // When the animation completes...
                    if (--remainingAnimations == 0)
                    {
                        // ... set the links to be polylines again
                        foreach (DiagramLink link in diagram.Links)
                        {
                            link.Shape = LinkShape.Polyline;
                            link.SegmentCount = 1;
                        }

                        // ... update the link positions
                        foreach (IDiagramLink edge in itemsLayout.Links)
                            ((AbstractFCLink)edge).Update(offsetX, offsetY);

                        // ... execute the non-animated method of CircularLayout
                        if (--linksCounter == 0)
                            Circle_BendEdges(diagram, allLayout, groupsLayout);
                    } };

                foreach (common::IxvoTran.Animations.Animation animation in animations)
                {
                    // ... subscribe for the animation complete 
                    animation.AnimationComplete += frameCounter;
                    animation.Start();
                }
            }
        }

        /// <summary>
        /// Worker for the parallel branch. It builds a fresh engine and options for each group, so
        /// nothing is shared between threads.
        /// </summary>
        void ProcessCircularLayout(LayoutGroup itemsLayout)
        {
            var groupLayout = CreateCircleLayout();
            var graphAttributes = CreateCircleLayouAttributes();
            groupLayout.Arrange(itemsLayout, graphAttributes);
        }

        #region layouts

        /// <summary>
        /// Creates a new CircularLayoutEngine instance.
        /// </summary> 
        CircularLayoutEngine CreateCircleLayout()
        {
            return new CircularLayoutEngine();
        }

        /// <summary>
        /// Margins come from the base Layout and the rest from this class's properties. A new
        /// object is built on each call.
        /// </summary>
        private CircularLayoutOptions CreateCircleLayouAttributes()
        {
            return new CircularLayoutOptions
            {
                Margins = Margins,
                Radius = Radius,
                SiftingRounds = SiftingRounds,
                AutoRadiusFactor = AutoRadiusFactor
            };
        }
        #endregion
    }
}
