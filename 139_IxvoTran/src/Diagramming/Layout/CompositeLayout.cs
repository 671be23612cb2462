/*
 * Lays out a diagram by handing its graph to the composite layout engine in the mfl namespace.
 * That engine splits the graph into subgraphs and places each one with a nested layout.
 * ArrangeCore builds a layout graph and splits it into components. It registers their nodes and
 * links, then runs one engine instance per component, using either the user's custom partition or
 * the engine's own partitioning. After that it moves the components, packs them, syncs them back
 * to the diagram, re-anchors real links and applies the registered changes. The engine reaches
 * back into this class through the On...Layout callbacks. These convert engine elements into
 * diagram items and run the configured nested Layout objects against the diagram stored in
 * _diagram.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Point = System.Windows.Point;
using Rect = System.Windows.Rect;

using mfl = IxvoTran.Layout;

using IxvoTran.Diagramming.Layout;


namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements a composite layout.
	/// </summary>
    [Description("Implements a composite layout.")]
    [System.Runtime.InteropServices.ComVisible(true)]
	public class CompositeLayout : Layout
    {
        /// <summary>
        /// Set at the start of ArrangeCore and read later by CreateGraph and every On...Layout
        /// callback. The callbacks therefore only see the right diagram while an ArrangeCore call
        /// is running.
        /// </summary>
        private Diagram _diagram;

		/// <summary>
		/// Initializes a new instance of the CompositeLayout class.
		/// </summary>
		public CompositeLayout()
		{
			// The default master layout is annealing with crossing links given zero cost, so
			// crossings add nothing to the annealing cost.
			AnnealLayout annealLayout = new AnnealLayout();
			annealLayout.ApproximateLinkLength = false;
			annealLayout.CrossingLinksCost = 0;
			// Default layout for tree subgraphs: a radial tree that ignores link direction.
			TreeLayout subtreeLayout = new TreeLayout();
			subtreeLayout.Type = TreeLayoutType.Radial;
			subtreeLayout.IgnoreLinkDirection = true;
			// Default midtree layout. BendLinks starts false here, which matches the
			// DefaultValue(false) declared on the BendLinks property.
			SolarLayout midtreeLayout = new SolarLayout();
			midtreeLayout.HonorInitialNodeDisposition = true;
			midtreeLayout.BendLinks = false;
			midtreeLayout.IgnoreLinkDirection = true;
			// Default layout for general subgraphs. SplitGraph is false, so each subgraph it
			// receives is arranged as one unit.
			CircularLayout subgraphLayout = new CircularLayout();
			subgraphLayout.SplitGraph = false;
			subgraphLayout.Radius = 0;

            // Fields are assigned directly rather than through the properties. These values match
            // the DefaultValue attributes on the corresponding properties.
            partitionMethod = mfl.PartitionMethod.BiconnectedComponents;
            desiredSubgraphSize = 32;
            tolerance = 0.2;
            emphasizeTrees = true;
            masterLayout = annealLayout;
            this.subtreeLayout = subtreeLayout;
            // No public setter exists for midtreeLayout, so BendLinks always reads and writes this
            // SolarLayout instance.
            this.midtreeLayout = midtreeLayout;
            this.subgraphLayout = subgraphLayout;
            // With no custom layout set, OnCustomLayout returns false.
            customLayout = null;
            rotateSubgraphs = true;
            useAdditionalPartitioning = false;
		}

		/// <summary>
		/// Virtualizing diagrams get a VirtualFCGraph and all other diagrams a plain FCGraph. The
		/// flags are the same in both branches.
		/// </summary>
		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
		    var vd = diagram as VirtualizingDiagram;
		    if (vd != null) {
		        return new VirtualFCGraph(vd, items, KeepGroupLayout,
		            true, true, true, true);
		    } else {
			    return new FCGraph(diagram, items, KeepGroupLayout,
				    true, true, true, true);
		    }
		}

		/// <summary>
		/// Always returns true; the results of the nested layout callbacks are not reflected in the
		/// return value.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
            // Must be assigned before layout.Arrange runs, because the engine invokes the
            // On...Layout callbacks, which read _diagram.
            _diagram = diagram;

			StartLayout(diagram);

            // build the graph
            FCGraph graph = BuildGraph(diagram, items);
            // Each element of the returned array is cast to FCGraph by the foreach loops below.
            mfl.IGraph[] subgraphs = Split(graph, diagram, true, false);

			// register nodes & links
			foreach (FCGraph layoutGraph in subgraphs)
			{
				// Nodes and links of every component are registered before any arrangement, so
				// that ProcessRegisteredObjects can apply the results at the end.
				RegisterNodes(layoutGraph);
				RegisterLinks(layoutGraph);
			}

			// One engine, one settings object and one progress delegate are shared by every
			// component.
			var layout = CreateLayout();
			var layoutInfo = CreateLayoutInfo(diagram);
            var progress = CreateProgressDelegate();

            foreach (FCGraph layoutGraph in subgraphs)
            {
                // The custom partition is used only when the method is Custom and a partition has
                // been assigned. Otherwise the three-argument overload lets the engine partition
                // the graph itself, with the PartitionMethod in layoutInfo.
                if (PartitionMethod == mfl.PartitionMethod.Custom && customPartition != null)
                {
                    // Maps each diagram object to its layout node within this component only.
                    // Dictionary.Add throws if two nodes report the same Owner.
                    var map = new Dictionary<object, AbstractFCNode>();
                    foreach (AbstractFCNode node in layoutGraph.Nodes)
                        map.Add(node.Owner, node);

                    // layout in custom partition mode
                    var partition = new List<mfl.NodeCollection>();
                    // Every part produces a collection, possibly empty. Example: parts {A,B} and
                    // {C} with a component holding A and C give [{A},{C}]; a component holding
                    // only A gives [{A},{}].
                    foreach (IEnumerable part in customPartition)
                    {
                        var collection = new mfl.NodeCollection();
                        foreach (object ob in part)
                        {
                            AbstractFCNode node;
                            // Objects that belong to another component, or are not nodes of the
                            // layout graph at all, are skipped silently.
                            if (!map.TryGetValue(ob, out node))
                                continue;

                            collection.Add(node);
                        }

                        partition.Add(collection);
                    }

                    // Part order follows the order of CustomPartition.
                    layout.Arrange(layoutGraph, layoutInfo, partition, progress);
                }
				else
				{
					// perform layout for each graph separately
                    layout.Arrange(layoutGraph, layoutInfo, progress);
				}
            }

			// move graphs from the component tiling
			foreach (FCGraph layoutGraph in subgraphs)
				MoveGraph(layoutGraph, true);

			// lower left corner of constructed layout is at (0, 0)
			ArrangeMinimalArea();
			
			// synchronize fclayout nodes & controls
			foreach (FCGraph layoutGraph in subgraphs)
				layoutGraph.Sync();

            // update link anchoring for links in subgraphs
            foreach (FCGraph layoutGraph in subgraphs)
            {
                // This loop runs after the Sync loop, so anchoring works on the synced layout.
                foreach (AbstractFCLink link in layoutGraph.Links)
                {
                    // Virtual links are skipped; only links owned by a DiagramLink are
                    // re-anchored.
                    if (link.IsVirtual)
                        continue;

                    DiagramLink dl = link.Owner as DiagramLink;
                    if (dl == null) continue;

                    // Anchoring is recomputed first and the link is then refreshed from its
                    // resulting points.
                    UpdateLinkAnchoring(dl, true, false);
                    dl.UpdateFromPoints();
                }
            }

            // apply changes in diagram
            ProcessRegisteredObjects();

			// Closes the StartLayout call made at the beginning of ArrangeCore.
			EndLayout(diagram);

			return true;
		}
       
        /// <summary>
        /// A fresh engine instance is created for each ArrangeCore call.
        /// </summary>
        private mfl.CompositeLayout CreateLayout()
        {
            return new mfl.CompositeLayout();
        }

		/// <summary>
		/// The callbacks are passed as method groups bound to this instance, so the null checks on
		/// the nested layouts run when the engine calls them, not here. UnitsPerPixel converts
		/// between pixels and the diagram's MeasureUnit.
		/// </summary>
		private mfl.CompositeLayoutInfo CreateLayoutInfo(Diagram diagram)
		{
			return new mfl.CompositeLayoutInfo()
            {
                // base properties
                PartitionMethod = PartitionMethod,
                DesiredSubgraphSize = DesiredSubgraphSize,
                Tolerance = Tolerance,
                EmphasizeTrees = EmphasizeTrees,
                MasterLayout = OnMasterLayout,
                SubtreeLayout = OnSubtreeLayout,
                MidtreeLayout = OnMidtreeLayout,
                SubgraphLayout = OnSubgraphLayout,
                CustomLayout = OnCustomLayout,
                RotateSubgraphs = RotateSubgraphs,
                UseAdditionalPartitioning = UseAdditionalPartitioning,
                UnitsPerPixel = Constants.GetPixel(diagram.MeasureUnit)
            };
		}

        /// <summary>
        /// Returns the Owner of each node and link in collection order; elements that are neither
        /// are dropped.
        /// </summary>
        private List<object> ConvertToList(mfl.ElementCollection items)
        {
            var list = new List<object>();

            foreach (mfl.IElement element in items)
            {
                var node = element as AbstractFCNode;
                if (node != null)
                {
                    list.Add(node.Owner);
                    continue;
                }

                var link = element as AbstractFCLink;
                if (link != null)
                    list.Add(link.Owner);
            }

            return list;
        }

        /// <summary>
        /// Each node or link contributes one entry, cast with as. An owner that is not a
        /// VirtualItem becomes a null entry rather than being skipped.
        /// </summary>
        private List<VirtualItem> ConvertToVirtualItemList(mfl.ElementCollection items)
        {
            var list = new List<VirtualItem>();

            foreach (mfl.IElement element in items)
            {
                var node = element as AbstractFCNode;
                if (node != null)
                {
                    list.Add(node.Owner as VirtualItem);
                    continue;
                }

                var link = element as AbstractFCLink;
                if (link != null)
                    list.Add(link.Owner as VirtualItem);
            }

            return list;
        }
        
        /// <summary>
        /// Same conversion as above, but into a DiagramItemCollection; owners that are not
        /// DiagramItem become null entries.
        /// </summary>
        private DiagramItemCollection ConvertToDiagramItemList(mfl.ElementCollection items)
        {
            var list = new DiagramItemCollection();

            foreach (mfl.IElement element in items)
            {
                var node = element as AbstractFCNode;
                if (node != null)
                {
                    list.Add(node.Owner as DiagramItem);
                    continue;
                }

                var link = element as AbstractFCLink;
                if (link != null)
                    list.Add(link.Owner as DiagramItem);
            }

            return list;
        }

        /// <summary>
        /// Builds a new, empty graph bound to _diagram, using the virtual form for virtualizing
        /// diagrams. It then copies the given elements in, testing for a node before a link;
        /// anything else is ignored.
        /// </summary>
        private FCGraph CreateGraph(mfl.ElementCollection items)
        {
            FCGraph g = null;
            var vd = _diagram as VirtualizingDiagram;
            if (vd != null)
                g = new VirtualFCGraph(vd);
            else
                g = new FCGraph(_diagram);

            foreach (mfl.IElement element in items)
            {
                var node = element as mfl.INode;
                if (node != null)
                    g.Nodes.Add(node);
                else
                {
                    var link = element as mfl.ILink;
                    if (link != null)
                        g.Links.Add(link);
                }
            }

            return g;
        }

        /// <summary>
        /// Engine callback for the master layout. The graph argument is not used; the nested layout
        /// receives the converted items together with the current diagram. It returns false when no
        /// master layout is set, and otherwise passes on the nested layout's own result.
        /// </summary>
        private bool OnMasterLayout(mfl.IGraph graph, mfl.ElementCollection items)
        {
            if (masterLayout == null)
                return false;

            var vd = _diagram as VirtualizingDiagram;
            if (vd != null)
                return masterLayout.ArrangeCore(vd, ConvertToVirtualItemList(items));
            else
                return masterLayout.ArrangeCore(_diagram, ConvertToDiagramItemList(items));
        }

        /// <summary>
        /// Same dispatch as OnMasterLayout, for tree subgraphs, using subtreeLayout.
        /// </summary>
        private bool OnSubtreeLayout(mfl.IGraph graph, mfl.ElementCollection items)
        {
            if (subtreeLayout == null)
                return false;

            var vd = _diagram as VirtualizingDiagram;
            if (vd != null)
                return subtreeLayout.ArrangeCore(vd, ConvertToVirtualItemList(items));
            else
                return subtreeLayout.ArrangeCore(_diagram, ConvertToDiagramItemList(items));
        }

        /// <summary>
        /// Same dispatch for midtree subgraphs, using the SolarLayout held in midtreeLayout.
        /// </summary>
        private bool OnMidtreeLayout(mfl.IGraph graph, mfl.ElementCollection items)
        {
            if (midtreeLayout == null)
                return false;

            var vd = _diagram as VirtualizingDiagram;
            if (vd != null)
                return midtreeLayout.ArrangeCore(vd, ConvertToVirtualItemList(items));
            else
                return midtreeLayout.ArrangeCore(_diagram, ConvertToDiagramItemList(items));
        }

        /// <summary>
        /// Same dispatch for general subgraphs, using subgraphLayout.
        /// </summary>
        private bool OnSubgraphLayout(mfl.IGraph graph, mfl.ElementCollection items)
        {
            if (subgraphLayout == null)
                return false;

            var vd = _diagram as VirtualizingDiagram;
            if (vd != null)
                return subgraphLayout.ArrangeCore(vd, ConvertToVirtualItemList(items));
            else
                return subgraphLayout.ArrangeCore(_diagram, ConvertToDiagramItemList(items));
        }

        /// <summary>
        /// Invokes the user's delegate instead of a Layout's ArrangeCore. It receives either the
        /// virtualizing diagram with VirtualItem entries or the plain diagram with DiagramItem
        /// entries.
        /// </summary>
        private bool OnCustomLayout(mfl.IGraph graph, mfl.ElementCollection items)
        {
            if (customLayout == null)
                return false;

            var vd = _diagram as VirtualizingDiagram;
            if (vd != null)
                return customLayout.Invoke(vd, ConvertToVirtualItemList(items));
            else
                return customLayout.Invoke(_diagram, ConvertToDiagramItemList(items));
        }

        /// <summary>
        /// Gets the name of the layout algorithm.
        /// </summary>
        public override string Name
        {
            // Fixed display name, independent of the configured sub-layouts.
            get { return "Composite layout"; }
        }

        /// <summary>
        /// Gets the default value for the Margin property.
        /// </summary>
        protected internal override System.Windows.Size DefaultMarginValue
        {
            // A 5 by 5 default margin, overriding the base class default.
            get { return new System.Windows.Size(5, 5); }
        }

        private mfl.PartitionMethod partitionMethod;

        /// <summary>
        /// The method to use when finding partition within the source graph.
        /// </summary>
        [Description("The method to use when finding partition within the source graph.")]
        [DefaultValue(typeof(mfl.PartitionMethod), "BiconnectedComponents")]
        [Category("Settings")]
        public mfl.PartitionMethod PartitionMethod
        {
            get { return partitionMethod; }
            // Stored without validation; the value is copied into CompositeLayoutInfo on each
            // ArrangeCore call.
            set { partitionMethod = value; }
        }

        int desiredSubgraphSize;

        /// <summary>
        /// The preferred number of vertices in the partitions allocated by the layout.
        /// </summary>
        [Category("Settings")]
        [DefaultValue(32)]
        [Description("The preferred number of vertices in the partitions allocated by the layout.")]
        public int DesiredSubgraphSize
        {
            get { return desiredSubgraphSize; }
            // No range check is made here; any int is passed to the engine as is.
            set { desiredSubgraphSize = value; }
        }

        double tolerance;

        /// <summary>
        /// A multiplier to be applied to the DesiredGraphSize.
        /// </summary>
        [Description("A multiplier to be applied to the DesiredGraphSize.")]
        [DefaultValue(typeof(double), "0.2")]
        [Category("Settings")]
        public double Tolerance
        {
            get { return tolerance; }
            // Passed to the engine unchanged; this class does no arithmetic with it.
            set { tolerance = value; }
        }

        bool emphasizeTrees;

        /// <summary>
        /// Specifies whether the cut-vertices of tree subgraphs are included
        /// to the corresponding trees.
        /// </summary>
        [Category("Settings")]
        [DefaultValue(true)]
        [Description("Specifies whether the cut-vertices of tree subgraphs are included to the corresponding trees.")]
        public bool EmphasizeTrees
        {
            get { return emphasizeTrees; }
            // Copied into the engine settings on every arrangement.
            set { emphasizeTrees = value; }
        }

        Layout masterLayout;

        /// <summary>
        /// A layout that should be applied globally to the graph.
        /// </summary>
        [Category("Settings")]
        [Description("A layout that should be applied globally to the graph.")]
        public Layout MasterLayout
        {
            get { return masterLayout; }
            // Setting null makes OnMasterLayout return false instead of arranging.
            set { masterLayout = value; }
        }

        Layout subtreeLayout;

        /// <summary>
        /// A layout that should be applied to subgraphs representing trees.
        /// </summary>
        [Category("Settings")]
        [Description("A layout that should be applied to subgraphs representing trees.")]
        public Layout SubtreeLayout
        {
            get { return subtreeLayout; }
            // Setting null makes OnSubtreeLayout return false.
            set { subtreeLayout = value; }
        }

        SolarLayout midtreeLayout;

        /// <summary>
        /// Specifies whether the links in the trees from the additional partitioning
        /// pass will bend to avoid crossing leaves in the same tree.
        /// </summary>
        [DefaultValue(false)]
        [Category("Settings")]
        [Description("Specifies whether the links in the trees from the additional partitioning "
                   + "pass will bend to avoid crossing leaves in the same tree.")]
        public bool BendLinks
        {
            get { return midtreeLayout.BendLinks; }
            // Forwards directly to the midtree SolarLayout; there is no separate field for this
            // setting.
            set { midtreeLayout.BendLinks = value; }
        }

        Layout subgraphLayout;

        /// <summary>
        /// A layout that should be applied to general subgraphs.
        /// </summary>
        [Category("Settings")]
        [Description("A layout that should be applied to general subgraphs.")]
        public Layout SubgraphLayout
        {
            get { return subgraphLayout; }
            // Setting null makes OnSubgraphLayout return false.
            set { subgraphLayout = value; }
        }

        LayoutSubgraph customLayout;

        /// <summary>
        /// A custom layout that should be applied to subgraphs.
        /// </summary>
        [Description("A custom layout that should be applied to subgraphs.")]
        [Category("Settings")]
        public LayoutSubgraph CustomLayout
        {
            get { return customLayout; }
            // Invoked by OnCustomLayout with the diagram and the converted items; its bool result
            // goes back to the engine.
            set { customLayout = value; }
        }

        bool rotateSubgraphs;

        /// <summary>
        /// Specifies whether subgraphs are rotated to minimize
        /// intersections with cross-partition links.
        /// </summary>
        [Category("Settings")]
        [Description("Specifies whether subgraphs are rotated to minimize intersections with cross-partition links.")]
        [DefaultValue(true)]
        public bool RotateSubgraphs
        {
            get { return rotateSubgraphs; }
            set { rotateSubgraphs = value; }
        }

        /// <summary>
        /// Each IEnumerable is one part. Its objects are matched against node owners of each
        /// component, and anything that is not found is ignored.
        /// </summary>
        List<IEnumerable> customPartition;

        /// <summary>
        /// The custom partition to use when PartitionMethod is set to Custom.
        /// </summary>
        [Category("Settings")]
        [Description("The custom partition to use when PartitionMethod is set to Custom.")]
        public List<IEnumerable> CustomPartition
        {
            get { return customPartition; }
            // Read only when PartitionMethod is Custom; with a null value ArrangeCore falls back
            // to the engine's own partitioning.
            set { customPartition = value; }
        }

        bool useAdditionalPartitioning;

        /// <summary>
        /// Specifies whether to use an additional partitioning pass
        /// on the result of the initial partitioning.
        /// </summary>
        [Category("Settings")]
        [DefaultValue(false)]
        [Description("Specifies whether to use an additional partitioning pass on the result of the initial partitioning.")]
        public bool UseAdditionalPartitioning
        {
            get { return useAdditionalPartitioning; }
            // Copied into the engine settings object on each ArrangeCore call.
            set { useAdditionalPartitioning = value; }
        }
    }
}
