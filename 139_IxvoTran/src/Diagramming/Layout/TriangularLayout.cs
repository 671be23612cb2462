using System;
using System.Windows;
using System.ComponentModel;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Performs triangular layout on simple, connected graphs. 
	/// </summary>
	/// <remarks>
	/// The graph arranged should have no more than 2 links connecting any pair 
	/// of nodes. In addition, it should contain no self-looped links and have at
	/// least 3 nodes and 3 links.
	/// After the nodes in a graph are moved to some grid cells, the algorithm
	/// performs additional removal of line intersections. 
	/// </remarks>
	[System.ComponentModel.Description("Performs triangular layout on simple, connected graphs.")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class TriangularLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the TriangularLayout class.
		/// </summary>
		public TriangularLayout()
		{
			// Vertical is the default orientation; it is passed to the engine and also used for
			// graphs of fewer than three nodes.
			orientation = Orientation.Vertical;
			bendNonplanarLinks = false;
			gridSize = 75;
		}

		internal override FCGraph BuildGraph(Diagram diagram, System.Collections.IEnumerable items)
		{
			VirtualizingDiagram vd = diagram as VirtualizingDiagram;
			if (vd != null)
				return new VirtualFCGraph(vd, items, KeepGroupLayout, true, true, true, true);
			else
				return new FCGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		/// <summary>
		/// Each connected part is laid out on its own and then packed. Anchoring is applied only
		/// after Sync, because anchor points depend on the final node positions.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, System.Collections.IEnumerable items)
		{
			StartLayout(diagram);

			foreach (DiagramLink link in diagram.Links)
			{
				link.Shape = LinkShape.Polyline;
				link.Dynamic = false;
			}

			FCGraph graph = BuildGraph(diagram, items);
			IxvoTran.Layout.IGraph[] subgraphs = Split(graph, diagram, true, false);

			foreach (FCGraph subgraph in subgraphs)
			{
				RegisterNodes(subgraph);
				RegisterLinks(subgraph);
			}

			IxvoTran.Layout.TriangularLayout layout = this.CreateLayout();
			IxvoTran.Layout.TriangularLayoutInfo layoutInfo = this.CreateLayoutInfo();
			IxvoTran.Layout.LayoutProgress p = this.CreateProgressDelegate();

			foreach (FCGraph subgraph in subgraphs)
			{
				// Subgraphs with fewer than three nodes go to ArrangeSimple, spaced by GridSize,
				// because the engine expects at least three nodes and three links.
				if (subgraph.Nodes.Count < 3)
					this.ArrangeSimple(subgraph, layoutInfo.Orientation, layoutInfo.GridSize);
				else layout.Arrange(subgraph, layoutInfo, p);
			}

			foreach (FCGraph subgraph in subgraphs)
			{
				this.MoveGraph(subgraph, true);
			}

			// Packing must run after every subgraph has been moved to its origin, and before Sync
			// writes the positions back to the diagram.
			ArrangeMinimalArea();

			foreach (FCGraph subgraph in subgraphs)
				subgraph.Sync();

			foreach (FCGraph subgraph in subgraphs)
			{
				foreach (AbstractFCLink link in subgraph.Links)
				{
					DiagramLink dLink = link.Owner as DiagramLink;
					if (dLink == null)
						continue;

					// This runs after Sync, so anchors are chosen against the final node bounds.
					// UpdateFromPoints then refreshes the link from its new points.
					UpdateLinkAnchoring(dLink, true, false);
					dLink.UpdateFromPoints();
				}
			}

			// Links left out of the graph are never laid out. They are only rerouted between their
			// moved nodes using the layout's anchoring mode.
			foreach (AbstractFCLink link in graph.IgnoredLinks)
			{
				DiagramLink dLink = link.Owner as DiagramLink;
				if (dLink != null)
					dLink.ArrangePoints(this.Anchoring);
			}

			ProcessRegisteredObjects();
			EndLayout(diagram);
			return true;
		}

		private IxvoTran.Layout.TriangularLayout CreateLayout()
		{
			return new IxvoTran.Layout.TriangularLayout();
		}
		private IxvoTran.Layout.TriangularLayoutInfo CreateLayoutInfo()
		{
			return new IxvoTran.Layout.TriangularLayoutInfo()
			{
				Orientation = (IxvoTran.Layout.Orientation)this.Orientation,
				GridSize = this.GridSize,
				BendNonplanarLinks = BendNonplanarLinks,
			};
		}

		/// <summary>
		/// Gets the name of the layout type.
		/// </summary>
		public override string Name
		{
			get { return "Triangular layout"; }
		}

		/// <summary>
		/// Returns the suggested default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		private Orientation orientation;
		/// <summary>
		/// Gets or sets the orientation of the arranged graph.
		/// </summary>
		[DefaultValue(Orientation.Vertical)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("The orientation of the arranged graph.")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		private bool bendNonplanarLinks;
		/// <summary>
		/// Gets or sets whether the intersecting links in a non-planar graphs will be
		/// segmented and bended to improve presentation.
		/// </summary>
		[DefaultValue(false)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("Specifies whether the intersecting links in a non-planar graphs will be segmented and bended to improve presentation.")]
		public bool BendNonplanarLinks
		{
			get { return bendNonplanarLinks; }
			set { bendNonplanarLinks = value; }
		}

		private double gridSize;
		/// <summary>
		/// Gets or sets the size of the virtual grid the layout will place vertices on.
		/// </summary>
		[DefaultValue(75.0)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("The size of the virtual grid the layout will place vertices on.")]
		public double GridSize
		{
			get { return gridSize; }
			set { gridSize = value; }
		}
	}
}
