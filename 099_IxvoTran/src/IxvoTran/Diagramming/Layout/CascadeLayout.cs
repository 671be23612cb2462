using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/CascadeLayout.cs (the MAUI copy)
	// onto this platform's engine GridLayoutEngine / GridLayoutOptions (root of 099).
	/// <summary>
	/// Arranges planar graphs in a cascade: the nodes on a grid, the links as cascades of
	/// horizontal and vertical segments between them.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(CascadeLayout), "Layout.CascadeLayout")]
	[Description("Arranges the nodes of a diagram in a cascade.")]
	public class CascadeLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the CascadeLayout class.
		/// </summary>
		public CascadeLayout()
		{
			orientation = Orientation.Vertical;
			padding = 15;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		/// <summary>
		/// Graphs of fewer than three nodes are laid in a line instead.
		/// </summary>
		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, true, false);
			return ArrangeGraphs(graphs, (component, progress) =>
			{
				GridLayoutOptions options = CreateOptions();
				if (component.Nodes.Count >= 3)
					new GridLayoutEngine().LayoutInternal(component, options, progress);
				else
					setSingleNodePosition(component, options.Orientation, options.Padding);
			}, true);
		}

		/// <summary>
		/// Links with a route of several segments become cascading; a link that crosses another
		/// node of its graph is routed around the nodes by a grid router.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			ResetLinkShapes(components, LinkShape.Polyline);
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
						link.Dynamic = false;
				}
			}

			OffsetComponents(components, dx, dy);

			foreach (IGraph component in components)
			{
				foreach (ILayoutLink graphLink in component.Links)
				{
					DiagramLink link = ((ILinkOwner)graphLink).Owner as DiagramLink;
					if (link == null)
						continue;

					if (link.ControlPoints.Count > 2)
					{
						link.SilentSetShape(LinkShape.Cascading, link.ControlPoints.Clone());
						link.CascadeStartHorizontal = link.ControlPoints[0].Y == link.ControlPoints[1].Y;
					}
					else
					{
						link.UpdatePosFromOrgAndDest();
					}

					if (CrossesOtherNode(component, graphLink))
					{
						ILinkRouter router = diagram.LinkRouter;
						diagram.LinkRouter = new GridRouter();
						link.Route();
						diagram.LinkRouter = router;
					}

					link.UpdateFromPoints();
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		private static bool CrossesOtherNode(IGraph graph, ILayoutLink link)
		{
			link.Refresh();
			foreach (ILayoutNode node in graph.Nodes)
			{
				DiagramNode diagramNode = ((INodeOwner)node).Owner as DiagramNode;
				if (node != link.Origin && node != link.Destination && diagramNode != null &&
					link.Intersects(diagramNode.GetRotatedBounds()))
					return true;
			}
			return false;
		}

		private GridLayoutOptions CreateOptions()
		{
			GridLayoutOptions options = new GridLayoutOptions();
			options.Orientation = (RouteMode)orientation;
			options.Padding = padding;
			return options;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Cascade"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the direction the cascade runs in.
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
		/// Gets or sets the spacing between nodes in adjacent layers.
		/// </summary>
		[Category("Settings")]
		[Description("The spacing between nodes in adjacent layers.")]
		[DefaultValue(15f)]
		public float Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		private Orientation orientation;
		private float padding;
	}
}
