using System.Collections;
using System.ComponentModel;

using mfl = IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements a topological ordering.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
    [Description("Implements a topological ordering.")]
	public class TopologicalLayout : Layout
	{
		private bool splitGraph = true;
		private Orientation orientation = Orientation.Horizontal;
		private Direction direction = Direction.Straight;
		private double nodeDistance = 75;
		private bool bendAdjacentLinks = false;

		/// <summary>
		/// Initializes a new instance of the TopologicalLayout class.
		/// </summary>
		public TopologicalLayout()
		{
			// Overrides the inherited placement so that separate graphs stack vertically by
			// default, matching the DefaultValue on the property below.
			MultipleGraphsPlacement = MultipleGraphsPlacement.Vertical;
		}

		/// <summary>
		/// Creates a graph representation of the diagram that can be laid out
		/// by any layout algorithm.
		/// </summary>
		/// <param name="diagram">The diagram to arrange.</param>
		/// <returns>A graph representation of diagram's items.</returns>
		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
		    // A VirtualizingDiagram gets a VirtualFCGraph; every other diagram gets a plain
		    // FCGraph built with the same flags.
		    var vd = diagram as VirtualizingDiagram;
		    if (vd != null) {
		        // The first flag is false here, while the composite and fractal layouts pass true
		        // for it; the remaining three flags match theirs.
		        return new VirtualFCGraph(vd, items, KeepGroupLayout,
		            false, true, true, true);
		    } else {
			    return new FCGraph(diagram, items, KeepGroupLayout,
				    false, true, true, true);
		    }
		}

		/// <summary>
		/// Arranges the nodes and links in a diagram.
		/// </summary>
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="items">The layout items to arrange.</param>
		/// <returns>
		/// true if the layout succeeded.
		/// </returns>
		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			StartLayout(diagram);

			FCGraph fcg = BuildGraph(diagram, items);

			// With SplitGraph false, the whole graph comes back as a single part and is ordered as
			// one unit.
			mfl.IGraph[] subgraphs = Split(fcg, diagram, SplitGraph, false);
			foreach (FCGraph layoutGraph in subgraphs)
			{
				// make sure that full-circle links do not affect ordering
				foreach (AbstractFCLink link in layoutGraph.Links)
				{
					DiagramLink dl = link.Owner as DiagramLink;
					if (dl == null) continue;

					// Reflexive links are skipped and keep their current shape, because a
					// self-loop cannot influence the ordering.
					if (dl.IsReflexive())
						continue;

					// Each other link becomes a single-segment Bezier with auto-routing off, and
					// UpdateFromSource then refreshes the layout link from it. This has to happen
					// before the nodes and links are registered and arranged.
					dl.AutoRoute = false;
					dl.Shape = LinkShape.Bezier;
					dl.SegmentCount = 1;
					link.UpdateFromSource();
				}
			}

			// register nodes & links
			foreach (FCGraph layoutGraph in subgraphs)
			{
				// Every subgraph is registered before any of them is arranged, so
				// ProcessRegisteredObjects can later apply all the changes in one pass.
				RegisterNodes(layoutGraph);
				RegisterLinks(layoutGraph);
			}

			// One layout instance and one info object are shared by all subgraphs, so every
			// component gets the same orientation, direction and spacing.
			var layout = CreateLayout();
			var layoutInfo = CreateLayoutInfo();

			// perform layout for each graph separately
			foreach (FCGraph layoutGraph in subgraphs)
				layout.Arrange(layoutGraph, layoutInfo);

			// move graphs from the component tiling
			foreach (FCGraph layoutGraph in subgraphs)
				MoveGraph(layoutGraph, true);

			// lower left corner of constructed layout is at (0, 0)
			ArrangeMinimalArea();
			
			// synchronize fclayout nodes & controls
			foreach (FCGraph layoutGraph in subgraphs)
				layoutGraph.Sync();

			// apply changes in diagram
			ProcessRegisteredObjects();

			// Always reports success; a failure inside the arrange steps is not turned into a
			// false result.
			EndLayout(diagram);

			return true;
		}

		private mfl.TopologicalLayout CreateLayout()
		{
			return new mfl.TopologicalLayout();
		}

		private mfl.TopologicalLayoutInfo CreateLayoutInfo()
		{
			// The enum casts assume the diagram's Orientation and Direction values line up with
			// those in IxvoTran.Layout.
			return new mfl.TopologicalLayoutInfo()
			{
				Orientation = (mfl.Orientation)Orientation,
				Direction = (mfl.Direction)Direction,
				Margins = Margins,
				NodeDistance = NodeDistance,
				BendAdjacentLinks = BendAdjacentLinks
			};
		}

		/// <summary>
		/// Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.
		/// </summary>
		[DefaultValue(typeof(MultipleGraphsPlacement), "Vertical")]
        [Category("Settings")]
        [Description("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
		public new MultipleGraphsPlacement MultipleGraphsPlacement
		{
			get { return base.MultipleGraphsPlacement; }
			set { base.MultipleGraphsPlacement = value; }
		}

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Topological layout"; }
		}

		/// <summary>
		/// Gets the default value for the Margin property.
		/// </summary>
		protected internal override System.Windows.Size DefaultMarginValue
		{
			get { return new System.Windows.Size(5, 5); }
		}

		/// <summary>
		/// Specifies whether unconnected subgraphs should be laid out
		/// independently from each other
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether unconnected subgraphs should be laid out independently from each other.")]
        [DefaultValue(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		/// <summary>
		/// The orientation of the layout.
		/// </summary>
        [Description("The orientation of the layout.")]
        [Category("Settings")]
        [DefaultValue(typeof(Orientation), "Horizontal")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// The direction of the layout.
		/// </summary>
        [Description("The direction of the layout.")]
        [Category("Settings")]
        [DefaultValue(typeof(Direction), "Straight")]
		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// The distance between adjacent nodes in the diagram.
		/// </summary>        
		[Category("Settings")]
        [Description("The distance between adjacent nodes in the diagram.")]
		[DefaultValue(75.0)]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Whether to bend links connecting adjacent nodes or draw them as straight lines.
		/// </summary>
		[DefaultValue(false)]
		[Description("Whether to bend links connecting adjacent nodes or draw them as straight lines.")]
		[Category("Settings")]
		public bool BendAdjacentLinks
		{
			get { return bendAdjacentLinks; }
			set { bendAdjacentLinks = value; }
		}
	}
}
