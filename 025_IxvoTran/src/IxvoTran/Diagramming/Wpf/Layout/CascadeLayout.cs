/*
 * Arranges a diagram's nodes in cascading layers by splitting the graph into groups, running one
 * IxvoTran.Layout.CascadeLayout builder per group, and writing the results back to the diagram.
 * RunLayout decomposes the graph and stores a fresh builder for each group in the layouts table.
 * It then arranges the groups in parallel or in sequence, and groups with fewer than three nodes
 * are only lined up. ApplyLayout, or ApplyLayoutWithAnimation once every group's animations have
 * completed, syncs positions and then calls Cascade_NonplanarEdges. That method reads each
 * builder's Statistics to reroute links that cross other nodes, reshapes the links and ends the
 * layout.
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

namespace IxvoTran.Diagramming.Wpf.Layout
{
    /// <summary>
    /// Performs cascading layout on simple, connected graphs.
    /// </summary>
    [ComVisible(true)]
    [Description("Performs cascading layout on simple, connected graphs.")]
    public class CascadeLayout : Layout
    {
        /// <summary>
        /// Maps each LayoutGroup to the IxvoTran.Layout.CascadeLayout that arranged it. RunLayout fills it and
        /// ApplyLayout reads each builder's Statistics from it afterwards, so both must be called
        /// on the same instance with the same group array. A later RunLayout replaces the table.
        /// </summary>
        Hashtable layouts;
        /// <summary>
        /// Passed to the builder through CreateLayout, and also sets the line direction for groups
        /// of one or two nodes.
        /// </summary>
        Orientation orientation;
        /// <summary>
        /// Spacing handed to the builder, and also the gap used when groups of one or two nodes are
        /// lined up.
        /// </summary>
        double padding;
        // Diagram units in a millimeter, from the diagram's measure unit (see CreateLayoutGraph).
        double unitsPerMillimeter;

        /// <summary>
        /// Initializes a new instance of the CascadeLayout class.
        /// </summary>
        public CascadeLayout()
        {
            // These match the DefaultValue attributes on the Orientation and Padding properties.
            orientation = Orientation.Vertical;
            padding = 55;
        }

        /// <summary>
        /// Gets a string that uniquely identifies this Layout inside the library
        /// </summary>
        public override string Name
        {
            // The name is looked up in the resource strings by a fixed id rather than stored in
            // this class.
            get { return ResourceStrings.GetString(7216); }
        }

        /// <summary>
        /// Retrieves default layout margins.
        /// </summary>
        protected internal override Size DefaultMarginValue
        {
            get { return new Size(5, 5); }
        }

        /// <summary>
        /// Defines the orientation of the layout.
        /// </summary>
        [Category("Settings")]
        [Description("The orientation of the arranged graph.")]
        [DefaultValue(typeof(Orientation), "Vertical")]
        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        /// <summary>
        /// Specifies the padding between adjacent layers.
        /// </summary>
        /// <remarks>
        /// The property corresponds to the 'padding' parameter of the Cascade layout algorithm.
        /// </remarks>
        [Category("Settings")]
        [Description("The spacing between nodes in adjacent layers.")]
        [DefaultValue(55.0)]
        public double Padding
        {
            get { return padding; }
            set { padding = value; }
        }

        internal override LayoutGroup CreateLayoutGraph(Diagram diagram, IEnumerable owners)
        {
            // Captured here because CreateLayout, called later from RunLayout, copies it into
            // every builder's settings. If RunLayout runs without a prior CreateLayoutGraph on
            // this instance, the value is zero or left over from the previous diagram.
            unitsPerMillimeter = GraphicsUnit.Millimeter.Convert(1, diagram.MeasureUnit);
            // Data-bound diagrams get a DataBoundLayoutGroup, and every other diagram gets a plain
            // LayoutGroup with the same flags.
            var data = diagram as DataBoundDiagram;
            if (data != null)
                return new DataBoundLayoutGroup(data, owners, KeepGroupLayout, true, true, true, true);

            return new LayoutGroup(diagram, owners, KeepGroupLayout, true, true, true, true);
        }
    
        internal override IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup layouts, bool animate)
        {
            // Decompose always gets true as its third argument here, whereas CircularLayout passes
            // its SplitGraph setting in that position. Ids and cluster in-degrees are assigned to
            // every group before any arranging starts.
            IDiagramDocument[] groupsLayout = Decompose(layouts, diagram, true, false);
            foreach (LayoutGroup ilayout in groupsLayout)
            {
                AssignItemIds(ilayout);
                AssignClusterInDegree(ilayout);
            }

            // The table is filled completely before the parallel loop starts, so the worker
            // delegates only read from it, which Hashtable supports from several threads. Each
            // group gets its own builder, so no arranging state or Statistics are shared.
            this.layouts = new Hashtable();
            foreach (LayoutGroup ilayout in groupsLayout)
                this.layouts.Add(ilayout, CreateCascadeItemLayout());

            // Parallel work is used only for two or more groups. A single group always takes the
            // sequential branch, which also reports progress.
            if (EnableParallelism && groupsLayout.Length > 1)
            {
                try
                {
                    // Iterates the table's keys, whose order need not match groupsLayout. Each
                    // worker builds its own settings object and runs without a progress callback,
                    // and an exception in any worker reaches the caller wrapped in an
                    // AggregateException.
                    Parallel.ForEach(this.layouts.Keys.Cast<LayoutGroup>(),
                        new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism },
                        itemsLayout =>
                        {
                            IxvoTran.Layout.CascadeLayout groupLayout = this.layouts[itemsLayout] as IxvoTran.Layout.CascadeLayout;
                            IxvoTran.Layout.CascadeLayoutInfo graphAttributes = CreateLayout(diagram);

                            // If the layout contains least 3 nodes execute the main method
                            if (itemsLayout.Nodes.Count >= 3)
                                groupLayout.Arrange(itemsLayout, graphAttributes);

                            // Else arange the nodes in a line
                            else
                                ProcessOneAndTwoNodeGraphs(
                                    itemsLayout, graphAttributes.Orientation, graphAttributes.Padding);
                        });
                }
                catch (AggregateException)
                {
                    throw;
                }
            }
            else
            {
                // One settings object and one progress callback are shared by all groups in turn.
                IxvoTran.Layout.CascadeLayoutInfo graphAttributes = CreateLayout(diagram);
                ProgressCallback progress = CreateProgressCallback();

                foreach (LayoutGroup itemsLayout in groupsLayout)
                {
                    IxvoTran.Layout.CascadeLayout groupLayout = this.layouts[itemsLayout] as IxvoTran.Layout.CascadeLayout;
                    // Same three-node threshold as the parallel branch. Smaller groups never touch
                    // their builder and use the shared settings' orientation and padding.
                    if (itemsLayout.Nodes.Count >= 3)
                        groupLayout.Arrange(itemsLayout, graphAttributes, progress);
                    else
                        ProcessOneAndTwoNodeGraphs(itemsLayout, graphAttributes.Orientation, graphAttributes.Padding);
                }
            }

            // Groups are organized only after every group has been arranged, in both branches.
            foreach (LayoutGroup groupLayout in groupsLayout)
                OrganizeGroup(groupLayout, true);

            ClearItemLayouts();
            // This array holds the keys of the layouts table, so the same array must reach
            // ApplyLayout and Cascade_NonplanarEdges.
            return groupsLayout;
        }

        internal override void ApplyLayout(Diagram diagram, LayoutGroup allLayout,
            IDiagramDocument[] groupsLayout, double offsetX, double offsetY)
        {
            // Every link in the diagram, not only those in the laid-out groups, is reset to a
            // single-segment, non-dynamic polyline before positions are synced.
            foreach (DiagramLink link in diagram.Links)
            {
                link.Shape = LinkShape.Polyline;
                link.SegmentCount = 1;
                link.Dynamic = false;
            }

            foreach (IDiagramDocument ilayout in groupsLayout)
            {
                LayoutGroup itemsLayout = (LayoutGroup)ilayout;

                // The offset must be set before Sync, which writes the group's
                // positions back to the diagram.
                itemsLayout.Offset = new Point(offsetX, offsetY);
                itemsLayout.Sync();
            }

            // Runs after all groups are synced, so link intersections are tested against the final
            // node positions.
            Cascade_NonplanarEdges(diagram, allLayout, groupsLayout);
        }
        
        void Cascade_NonplanarEdges(
            Diagram diagram, LayoutGroup allLayout, IDiagramDocument[] groupsLayout)
        {
            foreach (LayoutGroup itemsLayout in groupsLayout)
            {
                IxvoTran.Layout.CascadeLayout layout = layouts[itemsLayout] as IxvoTran.Layout.CascadeLayout;
                // When Statistics is null, the group skips rerouting and goes straight to
                // reshaping its links.
                if (layout.Statistics != null)
                {
                    List<DiagramLink> brokenLinks = new List<DiagramLink>();

                    // Only non-planar links that actually cross a node other than their own
                    // endpoints are collected.
                    foreach (AbstractFCLink edge in layout.Statistics.NonplanarLinks)
                    {
                        if (!IsLinkBrokenByNode(
                            itemsLayout, edge))
                            continue;

                        // IsLinkBrokenByNode returns true only when Owner is a DiagramLink, so
                        // this cast never adds null.
                        brokenLinks.Add(edge.Owner as DiagramLink);
                    }

                    if (brokenLinks.Count > 0)
                    {
                        // A GridRouter is used only for this batch. It is installed, the router is
                        // suspended while each broken link routes and resumed with true, and then
                        // the previous router is put back.
                        var oldRouter = diagram.LinkRouter;
                        diagram.LinkRouter = new GridRouter();
                        diagram.SuspendLinkRouter();

                        foreach (DiagramLink link in brokenLinks)
                            link.Route();

                        diagram.ResumeLinkRouter(true);
                        diagram.LinkRouter = oldRouter;
                    }
                }

                // Every link of the group is reshaped, whether or not it was rerouted above.
                foreach (IDiagramLink edge in itemsLayout.Links)
                {
                    DiagramLink link = ((AbstractFCLink)edge).Owner as DiagramLink;
                    if (link != null)
                    {
                        // Link points that are too close cause problems with arrowheads
                        if (link.ControlPoints.Count > 2)
                        {
                            // The points are cloned before Shape changes and added back
                            // afterwards, so the Cascading link keeps the bends computed by the
                            // layout or the grid router.
                            PointCollection controlPoints = link.ControlPoints.Clone();
                            link.Shape = LinkShape.Cascading;
                            link.ControlPoints.Clear();
                            link.ControlPoints.AddRange(controlPoints);
                        }
                        else
                            link.RouteForAnchoringStyle(Anchoring.Ignore);

                        // Links with two or fewer points were routed with anchoring ignored
                        // instead. Both cases then refresh the link from its final points.
                        link.UpdateFromPoints();
                    }
                }
            }

            // Ignored links of the whole layout are routed once, after all groups, using the
            // layout's own Anchoring setting rather than Anchoring.Ignore.
            foreach (IDiagramLink edge in allLayout.IgnoredLinks)
            {
                DiagramLink link = ((AbstractFCLink)edge).Owner as DiagramLink;
                if (link != null)
                    link.RouteForAnchoringStyle(Anchoring);
            }

            AddRouteOnResumeOfGroups();
            // EndLayout closes the pass here, so the direct path and the animated path both finish
            // the layout through this method.
            EndLayout(diagram);
        }

        internal override void ApplyLayoutWithAnimation(Diagram diagram, LayoutGroup allLayout, 
            IDiagramDocument[] groupsLayout, AnimationOptions options, double offsetX, double offsetY)
        {
            // Counts groups still animating, and Cascade_NonplanarEdges runs only when it reaches
            // zero. For example, with two groups holding three and one animations, the first
            // group's third completion drops it from 2 to 1. The second group's single completion
            // then drops it to 0.
            int linksCounter = groupsLayout.Length;

            foreach (IDiagramDocument ilayout in groupsLayout)
            {
                LayoutGroup itemsLayout = (LayoutGroup)ilayout;

                // ... move the items
                var animations = new List<common::IxvoTran.Animations.Animation>();
                itemsLayout.Offset = new Point(offsetX, offsetY);
                // Fills animations with this group's movements, which are started once the
                // completion handler below is attached.
                itemsLayout.Sync(false, options, animations);

                // Each group's delegate captures its own counter, so a group's links are reset and
                // offset as soon as that group alone is done.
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
                            link.Dynamic = false;
                        }

                        // ... update the link positions
                        foreach (IDiagramLink edge in itemsLayout.Links)
                            ((AbstractFCLink)edge).Update(offsetX, offsetY);

                        // ... execute the non-animated method of CascadeLayout
                        if (--linksCounter == 0)
                            this.Cascade_NonplanarEdges(diagram, allLayout, groupsLayout);
                    } };

                foreach (common::IxvoTran.Animations.Animation animation in animations)
                {
                    // ... subscribe for the animation complete
                    animation.AnimationComplete += frameCounter;
                    animation.Start();
                }
            }
        }

        #region layouts

        /// <summary>
        /// Creates a new IxvoTran.Layout.CascadeLayout instance.
        /// </summary> 
        IxvoTran.Layout.CascadeLayout CreateCascadeItemLayout()
        {
            // A fresh builder per group keeps each group's Statistics separate for
            // Cascade_NonplanarEdges.
            return new IxvoTran.Layout.CascadeLayout();
        }

        IxvoTran.Layout.CascadeLayoutInfo CreateLayout(Diagram diagram)
        {
            // The cast to Orientation2 keeps the enum's underlying value, so both enums must
            // number their members the same way.
            return new IxvoTran.Layout.CascadeLayoutInfo
            {
                Orientation = (Orientation2)Orientation,
                Padding = Padding,
                UnitsPerMillimeter = unitsPerMillimeter,
            };
        }
        
        /// <summary>
        /// Returns true at the first node, other than the link's origin or destination, whose
        /// DiagramNode intersects the link. Nodes without a DiagramNode owner are skipped. A link
        /// whose Owner is not a DiagramLink gives false at the first non-endpoint node, and a group
        /// holding only the two endpoints also gives false.
        /// </summary>
        bool IsLinkBrokenByNode(LayoutGroup layout, AbstractFCLink link)
        {
            foreach (AbstractFCNode n in layout.Nodes)
            {
                if (n == link.Origin || n == link.Destination)
                    continue;

                DiagramLink l = link.Owner as DiagramLink;
                DiagramNode owner = n.Owner as DiagramNode;
                if (l == null)
                    return false;
                if (owner == null)
                    continue;

                if (l.Intersects(owner))
                    return true;
            }
            return false;
        }
        #endregion
    }
}
