using System.ComponentModel;
#if WPF
using System.Configuration;
#endif
using System.Windows;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements a circular graph layout algorithm.
	/// </summary>
	/// <remarks>This algorithm draws the nodes in an evenly distributed way along a circle.
	/// To amke sure that none of the ndoes overlap, the layout uses the smallest of the node's
	/// diagonals as minimum distance between adjacent nodes.
	/// <para/>
	/// If the size of the circle is not specified explicitly, the layout computes minimum
	/// radius. The minimum radius is derived from the minimum distance between adjacent nodes.
	/// This minimum radius could be quite large for dense graphs. In such cases it could be
	/// visually preferable to slightly increase the distance between some nodes,
	/// so as to decrease the size of the circle. This behavior can be controlled by setting
	/// the AutoRadiusFactor parameter.
	/// The algorithm treats that many distance units for half of the node size as gap
	/// between it and the containing circle; for each generated circle radius it checks whether
	/// there are gaps that are at least half of the node size, and if not, slighly increases
	/// the checked radius by half of the node size multiplied by the auto radius factor. Chnaging
	/// this value to higher than 1 will amke the generated layout more loose; changing it to
	/// lower than 1 will make the layout more tight and will reduce the minimum generated radius.
	/// </remarks>
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	[System.ComponentModel.Description("Implements a circular graph layout algorithm.")]
	public class CircularLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the CircularLayout class.
		/// </summary>
		public CircularLayout()
		{
			this.radius = 225;
			this.siftingRounds = 1;
			this.autoRadiusFactor = 1;
			this._splitGraph = true;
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
				link.SegmentCount = 1;
			}

			FCGraph graph = BuildGraph(diagram, items);
			IxvoTran.Layout.IGraph[] subgraphs = Split(
				graph, diagram, this._splitGraph, false);

			foreach (FCGraph subgraph in subgraphs)
			{
				RegisterNodes(subgraph);
				RegisterLinks(subgraph);
			}

			IxvoTran.Layout.CircularLayout layout = this.CreateLayout();
			IxvoTran.Layout.CircularLayoutInfo layoutInfo = this.CreateLayoutInfo();
			LayoutProgress p = this.CreateProgressDelegate();

			foreach (FCGraph subgraph in subgraphs)
				layout.Arrange(subgraph, layoutInfo, p);

			foreach (FCGraph subgraph in subgraphs)
			{
				MoveGraph(subgraph, true);
			}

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

					UpdateLinkAnchoring(dLink, false, false);

					dLink.UpdateFromPoints();
				}
			}

			ProcessRegisteredObjects();
			EndLayout(diagram);
			return true;
		}

		private IxvoTran.Layout.CircularLayout CreateLayout()
		{
			return new IxvoTran.Layout.CircularLayout();
		}
		private IxvoTran.Layout.CircularLayoutInfo CreateLayoutInfo()
		{
			return new IxvoTran.Layout.CircularLayoutInfo()
			{
				Margins = Margins,
				Radius = Radius,
				SiftingRounds = SiftingRounds,
				AutoRadiusFactor = AutoRadiusFactor,
			};
		}

		/// <summary>
		/// Gets the name of the layout type.
		/// </summary>
		public override string Name
		{
			get { return "Circular layout"; }
		}

		/// <summary>
		/// Returns the suggested default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		private double radius;
		/// <summary>
		/// Gets or sets the radius of the layout circle.
		/// </summary>
		/// <remarks>The radius matters only if it is bigger that the minimum specified
		/// radius (of the whole graph when it is not split in multiple subgraphs).</remarks>
		[DefaultValue(225.0)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("The radius of the layout circle.")]
		public double Radius
		{
			get { return radius; }
			set { radius = value; }
		}

		private int siftingRounds;
		/// <summary>
		/// Gets or sets the number of sifts to employ in the layout.
		/// </summary>
		/// <remarks>Sifting arranges the nodes in a linear graph in such a way that heavily
		/// connected nodes are close to each other. By arranging the ndoes on the circle
		/// with regard to their siftings, their position in the circle is optimized for
		/// minimal link crossings and extra link bending.
		/// Higher numbers of sifting rounds may increase the time for layout with up to
		/// one order of magnitude for larger graphs.</remarks>
		[DefaultValue(1)]
		[CategoryAttribute("")]
		[System.ComponentModel.Description("The number of sifts to perform during the layout.")]
		public int SiftingRounds
		{
			get { return siftingRounds; }
			set { siftingRounds = value; }
		}

		private double autoRadiusFactor;
		/// <summary>
		/// Gets or sets the auto radius factor.
		/// </summary>
		/// <remarks>The auto radius factor controls the minimum amount of space
		/// between unlinked adjacent onodes beyond half of their diagonals.
		/// Greater auto radius factor results in more loose layout.
		/// <para/>
		/// Setting this factor to values lower than 1 will make the elayouts more compact,
		/// but might result in node and link overlaps. The algorithm tries to remove such
		/// overlaps, but since the minimum distance between unlinked nodes is less than half
		/// of their diagonals, it might not always soccedd.</remarks>
		[CategoryAttribute("Settings")]
		[DefaultValue(typeof(double), "1")]
		[System.ComponentModel.Description("")]
		public double AutoRadiusFactor
		{
			get { return autoRadiusFactor; }
			set { autoRadiusFactor = value; }
		}

		private bool _splitGraph;
		/// <summary>
		/// Gets or sets whether to split the graph to its interconnected subgraphs.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DefaultValue(true)]
		[System.ComponentModel.Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		public bool SplitGraph
		{
			get { return _splitGraph; }
			set { _splitGraph = value; }
		}
	}
}
