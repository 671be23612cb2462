using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/OrthogonalLayout.cs (the MAUI copy)
	// onto this platform's engine OrthogonalLayout2 / OrthogonalSettings (root of 099).
	/// <summary>
	/// Arranges the nodes on a grid and routes the links between them as horizontal and vertical
	/// segments.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(OrthogonalLayout), "Layout.OrthogonalLayout")]
	[Description("Arranges the nodes of a diagram with orthogonal links.")]
	public class OrthogonalLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the OrthogonalLayout class.
		/// </summary>
		public OrthogonalLayout()
		{
			directed = false;
			refine = true;
			padding = 15;
			minLaneSize = 10;
			minimizeLinkBends = true;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		/// <summary>
		/// Graphs of fewer than three nodes are laid in a column instead.
		/// </summary>
		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, true, false);
			return ArrangeGraphs(graphs, (component, progress) =>
			{
				if (component.Nodes.Count >= 3)
					new OrthogonalLayout2().Layout(component, CreateSettings(), progress);
				else
					setSingleNodePosition(component, RouteMode.Vertical, padding + component.Nodes[0].Bounds.Height);
			}, true);
		}

		/// <summary>
		/// The links become fixed polylines and take the routes of the layout.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
					{
						link.Shape = LinkShape.Polyline;
						link.Dynamic = false;
					}
				}
			}

			OffsetComponents(components, dx, dy);
			ArrangeRepeatingLinks(graph);
			emptyProviders();
			UpdateLinks(diagram);
		}

		private OrthogonalSettings CreateSettings()
		{
			OrthogonalSettings settings = new OrthogonalSettings();
			settings.Directed = directed;
			settings.Refine = refine;
			settings.Padding = padding;
			settings.MinLaneSize = minLaneSize;
			settings.MinimizeLinkBends = minimizeLinkBends;
			return settings;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Orthogonal"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets whether the links point in one direction where possible (when link bends
		/// are not minimized).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool Directed
		{
			get { return directed; }
			set { directed = value; }
		}

		/// <summary>
		/// Gets or sets whether the grid is refined to make the drawing more compact.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool Refine
		{
			get { return refine; }
			set { refine = value; }
		}

		/// <summary>
		/// Gets or sets the space around nodes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(15f)]
		public float Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		/// <summary>
		/// Gets or sets the smallest distance between parallel link segments.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(10f)]
		public float MinLaneSize
		{
			get { return minLaneSize; }
			set { minLaneSize = value; }
		}

		/// <summary>
		/// Gets or sets whether the layout minimizes the number of link bends.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool MinimizeLinkBends
		{
			get { return minimizeLinkBends; }
			set { minimizeLinkBends = value; }
		}

		private bool directed;
		private bool refine;
		private float padding;
		private float minLaneSize;
		private bool minimizeLinkBends;
	}
}
