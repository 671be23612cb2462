using System;
using System.ComponentModel;
#if WPF
#endif
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements an orthogonal graph layout algorithm.
	/// </summary>
	/// <remarks>The algorithm divides the area used by the arranged graph in rectangular
	/// send called lanes. Each node is placed in the lane whose x- and y-coordinates
	/// intersect. The order of nodes inside a lane is relative to the order of nodes
	/// in other lanes, so as to keep links between nodes crossings at a minimum.
	/// Nodes that have some links aligned on the horizontal and for which the x-
	/// position is not specified are arranged on the center (b top? of top
	/// (bottom? of the bottom) lane that is intersected by their links. The same
	/// applies for aligned on the vertical nodes with undefined y-position.
	/// The algorithm cannot automatically deal with nodes that could be divided in
	/// multiple lanes. To sort out this problem, ensure that such nodes have
	/// explicit coordinates.</remarks>
	[System.ComponentModel.Description("Implements an orthogonal graph layout algorithm.")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class OrthogonalLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the OrthogonalLayout class.
		/// </summary>
		public OrthogonalLayout()
		{
			directed = false;
			refine = true;
			padding = 55;
			minLaneSize = 35;
			minimizeLinkBends = true;
		}

		internal override FCGraph BuildGraph(Diagram diagram, System.Collections.IEnumerable items)
		{
			VirtualizingDiagram vd = diagram as VirtualizingDiagram;
			if (vd != null)
				return new VirtualFCGraph(vd, items, KeepGroupLayout, true, true, true, true);
			else
				return new FCGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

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
				foreach (AbstractFCLink link in subgraph.Links)
				{
					DiagramLink dLink = link.Owner as DiagramLink;
					if (dLink == null)
						continue;

					dLink.OriginAnchor = -1;
					dLink.DestinationAnchor = -1;
				}
				RegisterNodes(subgraph);
				RegisterLinks(subgraph);
			}

			IxvoTran.Layout.OrthogonalLayout layout = CreateLayout();
			IxvoTran.Layout.OrthogonalLayoutInfo layoutInfo = CreateLayoutInfo();
			IxvoTran.Layout.LayoutProgress p = CreateProgressDelegate();

			foreach (FCGraph subgraph in subgraphs)
			{
				if (subgraph.Nodes.Count < 3)
					ArrangeSimple(subgraph, IxvoTran.Layout.Orientation.Horizontal, layoutInfo.Padding);
				else layout.Arrange(subgraph, layoutInfo, p);
			}

			foreach (FCGraph subgraph in subgraphs)
			{
				MoveGraph(subgraph, true);
			}

			ArrangeMinimalArea();

			foreach (FCGraph subgraph in subgraphs)
				subgraph.Sync();

			ProcessRegisteredObjects();
			EndLayout(diagram);
			return true;
		}

		private IxvoTran.Layout.OrthogonalLayout CreateLayout()
		{
			return new IxvoTran.Layout.OrthogonalLayout();
		}
		private IxvoTran.Layout.OrthogonalLayoutInfo CreateLayoutInfo()
		{
			return new IxvoTran.Layout.OrthogonalLayoutInfo()
			{
				Margins = Margins,
				Directed = Directed,
				Refine = Refine,
				Padding = Padding,
				MinLaneSize = MinLaneSize,
				MinimizeLinkBends = MinimizeLinkBends,
			};
		}

		/// <summary>
		/// Gets the name of the layout type.
		/// </summary>
		public override string Name
		{
			get { return "Orthogonal layout"; }
		}

		/// <summary>
		/// Returns the suggested default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		private bool refine;
		/// <summary>
		/// Gets or sets whether to refine the layout.
		/// </summary>
		/// <remarks>Refinement can improve on the readability on the layout,
		/// but requires some additional time.</remarks>
		[DefaultValue(true)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("Specifies whether to refine the layout.")]
		public bool Refine
		{
			get { return refine; }
			set { refine = value; }
		}

		private bool directed;
		/// <summary>
		/// Gets or sets whether the graph being laid out is directed.
		/// </summary>
		/// <remarks>In directed layout nodes with higher-up position
		/// tend to be sources of links that are connected with nodes with
		/// lower-down position. This behavior is particularly strong for nodes that
		/// are marked as sources or targets.</remarks>
		[DefaultValue(false)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("Specifies whether the graph being laid out is directed.")]
		public bool Directed
		{
			get { return directed; }
			set { directed = value; }
		}

		private double padding;
		/// <summary>
		/// Gets or sets the padding between adjacent lanes.
		/// </summary>
		[DefaultValue(55.0)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("Specifies how much space to leave between nodes in adjacent lanes.")]
		public double Padding
		{
			get { return padding; }
			set { padding = value; }
		}

		private double minLaneSize;
		/// <summary>
		/// Specifies the minimum size of a lane.
		/// </summary>
		[DefaultValue(35.0)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("Specifies the minimum size of a lane.")]
		public double MinLaneSize
		{
			get { return minLaneSize; }
			set { minLaneSize = value; }
		}

		private bool minimizeLinkBends;
		/// <summary>
		/// Gets or sets whether the layout should attempt to minimize link bending.
		/// </summary>
		[DefaultValue(true)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("Specifies whether the layout should attempt to minimize link bending.")]
		public bool MinimizeLinkBends
		{
			get { return minimizeLinkBends; }
			set { minimizeLinkBends = value; }
		}
	}
}
