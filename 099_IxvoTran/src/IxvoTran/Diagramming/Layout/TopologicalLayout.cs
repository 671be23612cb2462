using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/TopologicalLayout.cs (the MAUI copy)
	// onto this platform's engine LinearLayoutAlgorithm / LinearLayoutOptions (root of 099).
	/// <summary>
	/// Places the nodes in one row (or column) in topological order, so that the links point
	/// forward; links that close cycles arc on the other side of the row.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(TopologicalLayout), "Layout.TopologicalLayout")]
	[Description("Places the nodes of a diagram in a row in topological order.")]
	public class TopologicalLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the TopologicalLayout class. Independent graphs are
		/// stacked, since each forms a long row.
		/// </summary>
		public TopologicalLayout()
		{
			orientation = Orientation.Horizontal;
			direction = Direction.Straight;
			nodeDistance = 20;
			splitGraph = true;
			MultipleGraphsPlacement = MultipleGraphsPlacement.Vertical;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, false, true, true, true);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, splitGraph, false);
			return ArrangeGraphs(graphs,
				(component, progress) => new LinearLayoutAlgorithm().ApplyLinearLayout(component, CreateOptions()), true);
		}

		/// <summary>
		/// The links (but self-loops) take the arcs of the layout as polylines.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			ResetLinkShapes(components, LinkShape.Polyline);
			OffsetComponents(components, dx, dy);
			emptyProviders();
			UpdateLinks(diagram);
		}

		private LinearLayoutOptions CreateOptions()
		{
			LinearLayoutOptions options = new LinearLayoutOptions();
			options.Orientation = (RouteMode)orientation;
			options.Direction = (global::LinkStyle)direction;
			options.NodeDistance = nodeDistance;
			options.Margins = Margins;
			options.BendAdjacentLinks = bendAdjacentLinks;
			return options;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Topological"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets whether each independent graph gets its own row.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		/// <summary>
		/// Gets or sets whether the nodes are placed in a row (horizontal) or a column.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Orientation), "Horizontal")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets whether the row runs in the links' direction or against it.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Direction), "Straight")]
		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent nodes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20f)]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether links between adjacent nodes arc too.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool BendAdjacentLinks
		{
			get { return bendAdjacentLinks; }
			set { bendAdjacentLinks = value; }
		}

		private Orientation orientation;
		private Direction direction;
		private float nodeDistance;
		private bool splitGraph;
		private bool bendAdjacentLinks;
	}
}
