/*
 * Lays out a diagram in levels and requires every node to carry a Level trait and every link to
 * join nodes on different levels. Each entry point calls BeginLayout, builds the layout group and
 * checks it with LevelPlanar. If the check fails, it ends the layout at once and returns false;
 * otherwise it runs RunLayout and applies the result, either directly, animated, or after a
 * background run. RunLayout decomposes the graph and lets HierarchicalLayoutEngine arrange groups
 * of three or more nodes, while smaller groups are only lined up. After positions are synced,
 * Hierarchic_BendEdges checks link anchors, optionally bends links into Bezier curves around each
 * group's centroid and ends the layout.
 */
extern alias common;
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using common::IxvoTran.Animations;
using IxvoTran.Geometry2D;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Convert = IxvoTran.Geometry2D.Convert;
    /// <summary>
    /// Performs hierarchical layout on simple, connected, level-planar graphs.
    /// </summary>
    [ComVisible(true)]
    [Description("Performs hierarchical layout on simple, connected, level-planar graphs.")]
    public class HierarchicalLayout : Layout
    {
        /// <summary>
        /// Passed to the engine, and used by Hierarchic_BendEdges to choose which coordinate of a
        /// bent control point changes.
        /// </summary>
        Orientation orientation;
        /// <summary>
        /// Spacing given to the engine, the gap for one- and two-node groups, and the scale for
        /// link bending in Hierarchic_BendEdges.
        /// </summary>
        double levelDistance;
        /// <summary>
        /// Not passed to the engine. It is read only after layout by Hierarchic_BendEdges, where a
        /// value of exactly 1 leaves links unbent.
        /// </summary>
        double linkBendFactor;

        /// <summary>
        /// Initializes a new instance of the HierarchicalLayout class.
        /// </summary>
        public HierarchicalLayout()
        {
            // These match the DefaultValue attributes on the properties.
            orientation = Orientation.Vertical;
            levelDistance = 150;
            linkBendFactor = 1;
        }

        /// <summary>
        /// Gets a string that uniquely identifies this Layout inside the library.
        /// </summary>
        public override string Name
        {
            // The name is looked up in the resource strings by a fixed id.
            get { return ResourceStrings.GetString(7299); }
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
        /// Specifies the vertical distance between adjacent levels when Orientation property is set to Vertical.
        /// </summary>
        [Category("Settings")]
        [Description("The distance between adjacent levels in the hierarchical layout.")]
        [DefaultValue(150.0)]
        public double LevelDistance
        {
            get { return levelDistance; }
            set { levelDistance = value; }
        }

        /// <summary>
        /// Specifies the strength of the link bending via arched control points.
        /// </summary>
        [Category("Settings")]
        [Description("The bending factor of links.")]
        [DefaultValue(typeof(double), "1")]
        public double LinkBendFactor
        {
            get { return linkBendFactor; }
            set { linkBendFactor = value; }
        }

        internal override LayoutGroup CreateLayoutGraph(Diagram diagram, IEnumerable owners)
        {
            var data = diagram as DataBoundDiagram;
            if (data != null)
                return new DataBoundLayoutGroup(data, owners, KeepGroupLayout, true, true, true, true);

            return new LayoutGroup(diagram, owners, KeepGroupLayout, true, true, true, true);
        }

        internal override bool ApplyLayout(
            Diagram diagram, IEnumerable nodes, double offsetX, double offsetY)
        {
            // BeginLayout is paired with an EndLayout on every path: the false call below when the
            // check fails, or the call in Hierarchic_BendEdges reached through ApplyLayout.
            BeginLayout(diagram);
            
            LayoutGroup layouts = CreateLayoutGraph(diagram, nodes);
            // A group that fails LevelPlanar is rejected before RunLayout, so nothing moves and
            // the caller gets false.
            if (!LevelPlanar(layouts))
            {
                EndLayout(diagram, false);
                return false;
            }

            IDiagramDocument[] groupsLayout = RunLayout(diagram, layouts, false);
            ApplyLayout(diagram, layouts, groupsLayout, offsetX, offsetY);

            return true;
        }

        internal override bool ApplyAnimatedLayout(
            Diagram diagram, IEnumerable nodes, int duration, 
            AnimationType type, EasingType ease, double offsetX, double offsetY)
        {
            BeginLayout(diagram);
            
            LayoutGroup layouts = CreateLayoutGraph(diagram, nodes);
            if (!LevelPlanar(layouts))
            {
                EndLayout(diagram, false);
                return false;
            }

            // RunLayout runs synchronously here; only the movement of nodes is animated.
            IDiagramDocument[] groupsLayout = RunLayout(diagram, layouts, false);
            // Duration, animation type and easing are bundled for Sync. EndLayout then runs only
            // when the last group's animations complete.
            AnimationOptions options = new AnimationOptions
            {
                Duration = duration,
                AnimationType = type,
                EasingType = ease,
            };
            
            ApplyLayoutWithAnimation(diagram, layouts, groupsLayout, options, offsetX, offsetY);
            return true;
        }

        internal async override Task<bool> ApplyLayoutAsync(
            Diagram diagram, IEnumerable nodes, double offsetX = 0, double offsetY = 0)
        {   
            BeginLayout(diagram);
            LayoutGroup layouts = CreateLayoutGraph(diagram, nodes);
            
            // does the graph contain a level attribute
            if (!LevelPlanar(layouts))
            {
                EndLayout(diagram, false);
                return false;
            }
            
            // RunLayout runs on a thread-pool thread. The await resumes on the captured context,
            // if there is one, before ApplyLayout touches the diagram.
            IDiagramDocument[] groupsLayout = await Task.Run(() => RunLayout(diagram, layouts, true));
            ApplyLayout(diagram, layouts, groupsLayout, offsetX, offsetY);

            return true;
        }

        internal override IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup layouts, bool animate)
        {
            // Decompose is always asked to split here, and ids and cluster in-degrees are assigned
            // to every group before arranging.
            IDiagramDocument[] groupsLayout = Decompose(layouts, diagram, true, false);
            foreach (LayoutGroup ilayout in groupsLayout)
            {
                AssignItemIds(ilayout);
                AssignClusterInDegree(ilayout);
            }

            // Parallel work is used only for two or more groups. Workers run ComputeLayout without
            // progress, and an exception in any worker reaches the caller as an
            // AggregateException.
            if (EnableParallelism && groupsLayout.Length > 1)
            {
                try
                {
                    Parallel.ForEach(groupsLayout.Cast<LayoutGroup>(),
                        new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism }, ComputeLayout);
                }
                catch(AggregateException)
                {
                    throw;
                }
            }
            else
            {
                // One engine and one settings object serve all groups in sequence, with progress
                // reporting.
                var groupLayout = CreateHierarchicLayout();
                var graphAttributes = CreateHierarchicLayouAttributes();
                ProgressCallback progress = CreateProgressCallback();

                foreach (LayoutGroup itemsLayout in groupsLayout)
                {
                    // Groups below three nodes skip the engine and are lined up with LevelDistance
                    // as the gap.
                    if (itemsLayout.Nodes.Count >= 3)
                        groupLayout.Arrange(itemsLayout, graphAttributes, progress);
                    else
                        ProcessOneAndTwoNodeGraphs(itemsLayout, graphAttributes.Orientation, graphAttributes.LevelDistance);
                }
            }

            // Groups are organized only after all of them are arranged.
            foreach (LayoutGroup ilayout in groupsLayout)
                OrganizeGroup(ilayout, true);

            ClearItemLayouts();
            return groupsLayout;
        }

        /// <summary>
        /// Performs the layout computation.
        /// </summary>
        /// <param name="layout">The LayoutGroup to be computed</param>
        void ComputeLayout(LayoutGroup layout)
        {
            // A fresh engine and settings object are created for each group because workers run
            // concurrently.
            var gLayout = CreateHierarchicLayout();
            var gAttributes = CreateHierarchicLayouAttributes();

            if (layout.Nodes.Count >= 3)
                gLayout.Arrange(layout, gAttributes);
            else
                ProcessOneAndTwoNodeGraphs(layout, gAttributes.Orientation, gAttributes.LevelDistance);
        }

        internal override void ApplyLayout(Diagram diagram, LayoutGroup allLayout,
            IDiagramDocument[] groupsLayout, double offsetX, double offsetY)
        {
            // All diagram links become single-segment, non-dynamic polylines before syncing.
            foreach (DiagramLink link in diagram.Links)
            {
                link.Shape = LinkShape.Polyline;
                link.SegmentCount = 1;
                link.Dynamic = false;
            }

            foreach (IDiagramDocument ilayout in groupsLayout)
            {
                LayoutGroup itemsLayout = (LayoutGroup)ilayout;

                itemsLayout.Offset = new Point(offsetX, offsetY);
                itemsLayout.Sync();
            }
            
            // Runs after every group is synced, so the centroids use the final node bounds.
            Hierarchic_BendEdges(diagram, allLayout, groupsLayout);
        }

        void Hierarchic_BendEdges(
            Diagram diagram, LayoutGroup allLayout, IDiagramDocument[] groupsLayout)
        {
            foreach (LayoutGroup itemsLayout in groupsLayout)
            {
                // find centroid f the layout
                double cenX = 0, cenY = 0;
                foreach (AbstractFCNode node in itemsLayout.Nodes)
                {
                    // Sums node centers. For example, bounds (0,0,20,10) and (100,50,20,10) give
                    // centers (10,5) and (110,55) and a centroid of (60,30).
                    cenX += node.Bounds.X + node.Bounds.Width / 2;
                    cenY += node.Bounds.Y + node.Bounds.Height / 2;
                }
                cenX /= itemsLayout.Nodes.Count;
                cenY /= itemsLayout.Nodes.Count;

                Point cenPoint = new Point(cenX, cenY);
                foreach (AbstractFCLink edge in itemsLayout.Links)
                {
                    DiagramLink link = edge.Owner as DiagramLink;
                    if (link != null)
                    {
                        // Anchors are checked for every link. The bending below applies only when
                        // LinkBendFactor is not exactly 1.
                        CheckForLinkAnchors(link, true, false);
                        if (LinkBendFactor != 1)
                        {
                            // Levels are read through System.Convert because Convert in this file
                            // names IxvoTran.Geometry2D.Convert.
                            var begin = System.Convert.ToInt32(edge.Origin.Traits[HierarchicalLayoutTraits.Level]);
                            var end = System.Convert.ToInt32(edge.Destination.Traits[HierarchicalLayoutTraits.Level]);

                            // Indexes 0 to 3 are read and indexes 1 and 2 written below, so the
                            // link must have at least four control points here.
                            link.Shape = LinkShape.Bezier;
                            
                            // Control points + centroid
                            Point firstControlPoint = link.ControlPoints[0];
                            Point secondControlPoint = link.ControlPoints[3];
                            Point centroid = cenPoint;

                            // The delta grows with the number of levels skipped and takes its sign
                            // from the bend factor. With LevelDistance 150 and levels 1 and 4, it
                            // is 150 × 2 / 6 = 50, giving +50 when LinkBendFactor is 1.5 and −50
                            // when it is 0.5. Adjacent levels give 0.
                            double newEdgeBend = LinkBendFactor, newCpDeltaAngle = 0;

                            if (newEdgeBend > 1)
                                newCpDeltaAngle += (LevelDistance * (Math.Abs(begin - end) - 1) / 6);
                            else
                                newCpDeltaAngle -= (LevelDistance * (Math.Abs(begin - end) - 1) / 6);
                            
                            // Extract the control points
                            double cpAngle = 0, cpRadius = 0;
                            // Used below as an angle offset: 75 for the default LevelDistance of
                            // 150, or 50 for adjacent levels.
                            double cp1Radius = LevelDistance / 2;
                            
                            // If the difference is 1, the link undergoes Backloop removal
                            if(Math.Abs(begin - end) == 1)                                
                                cp1Radius = LevelDistance / 3;

                            // The first inner point starts at the link's first point and is turned
                            // about its last point by cp1Radius. The second starts at the last
                            // point and is turned about the first point. Each conversion
                            // overwrites cpRadius and cpAngle before they are used.
                            Point firstPoint = link.ControlPoints[3];
                            Convert.CartesianToPolar(firstPoint, firstControlPoint, ref cpRadius, ref cpAngle);
                            cpAngle -= cp1Radius;
                            firstControlPoint = Convert.PolarToCartesian(firstPoint, cpRadius, cpAngle);

                            Point secondPoint = link.ControlPoints[0];
                            Convert.CartesianToPolar(secondPoint, secondControlPoint, ref cpRadius, ref cpAngle);
                            cpAngle -= cp1Radius;
                            secondControlPoint = Convert.PolarToCartesian(secondPoint, cpRadius, cpAngle);

                            Point newFirstCp = firstControlPoint;
                            // Each turned point is then rotated about the centroid at the same
                            // distance, with its angle scaled by LinkBendFactor and shifted by the
                            // delta.
                            Convert.CartesianToPolar(centroid, firstControlPoint, ref cpRadius, ref cpAngle);
                            newFirstCp = Convert.PolarToCartesian(centroid, cpRadius, newEdgeBend * cpAngle + newCpDeltaAngle);

                            Point newSecondCp = secondControlPoint;
                            Convert.CartesianToPolar(centroid, secondControlPoint, ref cpRadius, ref cpAngle);
                            newSecondCp = Convert.PolarToCartesian(centroid, cpRadius, newEdgeBend * cpAngle + newCpDeltaAngle);

                            // Update the control points of the link
                            if (Orientation == Orientation.Horizontal)
                            {
                                // Horizontal layouts take only Y from the centroid rotation and
                                // vertical ones only X, so the other coordinate keeps the value
                                // from the end-point rotation.
                                firstControlPoint.Y = newFirstCp.Y;
                                secondControlPoint.Y = newSecondCp.Y;
                            }
                            else
                            {
                                firstControlPoint.X = newFirstCp.X;
                                secondControlPoint.X = newSecondCp.X;
                            }
                            
                            // The end points at indexes 0 and 3 stay where they are; only the two
                            // inner Bezier points change.
                            link.ControlPoints[1] = firstControlPoint;
                            link.ControlPoints[2] = secondControlPoint;
                        }
                        // Runs for every link, bent or not, so the diagram picks up the final
                        // points.
                        link.UpdateFromPoints();
                    }
                }
            }

            AddRouteOnResumeOfGroups();
            // EndLayout closes the pass that the entry points began with BeginLayout.
            EndLayout(diagram);
        }
        
        internal override void ApplyLayoutWithAnimation(Diagram diagram, LayoutGroup allLayout,
            IDiagramDocument[] groupsLayout, AnimationOptions options, double offsetX, double offsetY)
        {
            // Number of groups still animating. With no groups at all, the bending and EndLayout
            // run immediately, because no completion would ever fire.
            int linksCounter = groupsLayout.Length;
            if (linksCounter == 0)
            {
                Hierarchic_BendEdges(diagram, allLayout, groupsLayout);
                return;
            }

            foreach (IDiagramDocument ilayout in groupsLayout)
            {
                LayoutGroup itemsLayout = (LayoutGroup)ilayout;

                // ... move the items
                var animations = new List<common::IxvoTran.Animations.Animation>();
                itemsLayout.Offset = new Point(offsetX, offsetY);
                itemsLayout.Sync(false, options, animations);

                // Per-group count of running animations, captured by this group's handler.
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

                        // ... execute the non-animated method of HierarchicalLayout
                        if (--linksCounter == 0)
                            Hierarchic_BendEdges(diagram, allLayout, groupsLayout);
                    } };

                foreach (common::IxvoTran.Animations.Animation animation in animations)
                {
                    // ... subscribe for the animation complete 
                    animation.AnimationComplete += frameCounter;
                    animation.Start();
                }

                // A group with no animations would never see a completion, so the counter is set
                // to 1 and the handler is invoked directly. This lets the group finish and
                // decrement linksCounter. If it is the last group, Hierarchic_BendEdges runs here
                // synchronously.
                if (animations.Count == 0)
                {
                    remainingAnimations = 1;
                    frameCounter(this, EventArgs.Empty);
                }
            }
        }

        bool LevelPlanar(LayoutGroup layout)
        {
            // Every node must carry a Level trait, and the first node without one rejects the
            // group.
            foreach (INode node in layout.Nodes)
            {
                if (!((AbstractFCNode)node).Traits.Contains(HierarchicalLayoutTraits.Level))
                    return false;
            }

            // Every link must then join different levels, and a link within one level rejects the
            // group. An empty group passes.
            foreach (AbstractFCLink edge in layout.Links)
            {
                var originLevel = System.Convert.ToInt32(edge.Origin.Traits[HierarchicalLayoutTraits.Level]);
                var destLevel = System.Convert.ToInt32(edge.Destination.Traits[HierarchicalLayoutTraits.Level]);

                if (originLevel == destLevel)
                    return false;
            }

            return true;
        }
       
        #region layouts

        /// <summary>
        /// Creates a new HierarchicalLayoutEngine instance.
        /// </summary> 
        HierarchicalLayoutEngine CreateHierarchicLayout()
        {
            return new HierarchicalLayoutEngine();
        }

        /// <summary>
        /// Creates a new HierarchicalLayoutSettings instance.
        /// </summary> 
        HierarchicalLayoutSettings CreateHierarchicLayouAttributes()
        {
            // Only orientation and level distance reach the engine. The enum cast keeps the
            // underlying value, so Orientation and Orientation2 must number their members alike.
            return new HierarchicalLayoutSettings
            {
                Orientation = (Orientation2)Orientation,
                LevelDistance = LevelDistance
            };
        }
        #endregion
    }
}
