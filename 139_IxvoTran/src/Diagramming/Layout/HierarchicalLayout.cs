using System;
using System.Windows;
using System.ComponentModel;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Performs hierarchical layout on simple, connected, level-planar graphs.
	/// </summary>
	/// <remarks>
	/// Only level-planar graphs can be laid out with hierarchical layout.
	/// The nodes in the graph must have a Level trait denoting the level they
	/// should be placed in. If links other than a level-planar graph are
	/// detected, the layout fails.
	/// The layout uses as constraint the levels, and then tries
	/// to minimize intersections and distribute the nodes evenly.</remarks>
	[System.ComponentModel.Description("Performs hierarchical layout on simple, connected, level-planar graphs.")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class HierarchicalLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the HierarchicalLayout class.
		/// </summary>
		public HierarchicalLayout()
		{
			this.orientation = Orientation.Vertical;
			this.levelDistance = 150;
			this.linkBendFactor = 1;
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
				link.Dynamic = false;
			}

			FCGraph graph = this.BuildGraph(diagram, items);

			// Every node must have a Level trait; if one is missing, the layout is ended as failed
			// before any node moves.
			foreach (AbstractFCNode node in graph.Nodes)
			{
				if (!Utilities.Contains<object, object>(node.Traits, IxvoTran.Layout.HierarchicalLayoutTraits.Level))
				{
					EndLayout(diagram, false);
					return false;
				}
			}

			// A link between two nodes on the same level breaks the level constraint, so the
			// layout also fails here, before splitting.
			foreach (AbstractFCLink link in graph.Links)
			{
				int l1 = System.Convert.ToInt32(
					link.Origin.Traits[IxvoTran.Layout.HierarchicalLayoutTraits.Level]);
				int l2 = System.Convert.ToInt32(
					link.Destination.Traits[IxvoTran.Layout.HierarchicalLayoutTraits.Level]);
				if (l1 == l2)
				{
					EndLayout(diagram, false);
					return false;
				}
			}

			IxvoTran.Layout.IGraph[] subgraphs = this.Split(graph, diagram, true, false);

			foreach (FCGraph subgraph in subgraphs)
			{
				RegisterNodes(subgraph);
				RegisterLinks(subgraph);
			}

			IxvoTran.Layout.HierarchicalLayout layout = this.CreateLayout();
			IxvoTran.Layout.HierarchicalLayoutInfo layoutInfo = this.CreateLayoutInfo();
			IxvoTran.Layout.LayoutProgress p = this.CreateProgressDelegate();

			foreach (FCGraph subgraph in subgraphs)
			{
				if (subgraph.Nodes.Count < 3)
					this.ArrangeSimple(subgraph, layoutInfo.Orientation, layoutInfo.LevelDistance);
				else layout.Arrange(subgraph, layoutInfo, p);
			}

			foreach (FCGraph subgraph in subgraphs)
			{
				this.MoveGraph(subgraph, true);
			}

			ArrangeMinimalArea();

			foreach (FCGraph subgraph in subgraphs)
				subgraph.Sync();

			foreach (FCGraph subgraph in subgraphs)
			{
				// This center is the average of the node centers, for example nodes centered at
				// (0,0) and (100,50) give (50,25). Bent control points are scaled away from or
				// toward it.
				double cx = 0, cy = 0;
				foreach (AbstractFCNode node in subgraph.Nodes)
				{
					cx += node.Bounds.X + node.Bounds.Width / 2;
					cy += node.Bounds.Y + node.Bounds.Height / 2;
				}
				cx /= subgraph.Nodes.Count;
				cy /= subgraph.Nodes.Count;
				Point center = new Point(cx, cy);

				foreach (AbstractFCLink link in subgraph.Links)
				{
					DiagramLink dLink = link.Owner as DiagramLink;
					if (dLink == null)
						continue;

					UpdateLinkAnchoring(dLink, true, false);

					// With a factor of exactly 1, links keep the straight shape from anchoring.
					// Any other value turns them into Bezier curves with four control points.
					if (linkBendFactor != 1)
					{
						// make the links bended
						int l1 = System.Convert.ToInt32(link.Origin.Traits[HierarchicalLayoutTraits.Level]);
						int l2 = System.Convert.ToInt32(link.Destination.Traits[HierarchicalLayoutTraits.Level]);

						dLink.Shape = LinkShape.Bezier;

						Point p1 = dLink.ControlPoints[0];
						Point p2 = dLink.ControlPoints[3];

						double f = linkBendFactor;
						double offs = 0;
						// For links that skip levels, offs grows by LevelDistance/6 for each extra
						// level. With 150 and a gap of 3 levels it is 150*2/6 = 50, added when f
						// is above 1 and subtracted otherwise.
						if (f > 1)
							offs += levelDistance * (Math.Abs(l1 - l2) - 1) / 6;
						else offs -= levelDistance * (Math.Abs(l1 - l2) - 1) / 6;

						double angle = 0, radius = 0;

						// Each inner control point is pulled back from the far end by half a
						// level, or by a third for adjacent levels. With the default 150 that is
						// 75 or 50.
						double ofs = levelDistance / 2;
						if (Math.Abs(l1 - l2) == 1)
							ofs = LevelDistance / 3;

						Point pc = dLink.ControlPoints[3];
						IxvoTran.Geometry2D.Convert.CartesianToPolar(pc, p1, ref angle, ref radius);
						radius -= ofs;
						p1 = IxvoTran.Geometry2D.Convert.PolarToCartesian(pc, angle, radius);

						pc = dLink.ControlPoints[0];
						IxvoTran.Geometry2D.Convert.CartesianToPolar(pc, p2, ref angle, ref radius);
						radius -= ofs;
						p2 = IxvoTran.Geometry2D.Convert.PolarToCartesian(pc, angle, radius);

						Point rp1 = p1;
						// The control point's distance from the center is scaled by f and shifted
						// by offs, which pushes it outward when f is above 1 and inward when it is
						// below.
						IxvoTran.Geometry2D.Convert.CartesianToPolar(
							center, p1, ref angle, ref radius);
						rp1 = IxvoTran.Geometry2D.Convert.PolarToCartesian(
							center, angle, f * radius + offs);

						Point rp2 = p2;
						IxvoTran.Geometry2D.Convert.CartesianToPolar(
							center, p2, ref angle, ref radius);
						rp2 = IxvoTran.Geometry2D.Convert.PolarToCartesian(
							center, angle, f * radius + offs);

						// Only the coordinate across the level direction is taken from the scaled
						// point, so the control points keep their position along the levels.
						if (orientation == Orientation.Horizontal)
						{
							p1.Y = rp1.Y;
							p2.Y = rp2.Y;
						}
						else
						{
							p1.X = rp1.X;
							p2.X = rp2.X;
						}

						dLink.ControlPoints[1] = p1;
						dLink.ControlPoints[2] = p2;
					}

					dLink.UpdateFromPoints();
				}
			}

			ProcessRegisteredObjects();
			EndLayout(diagram);
			return true;
		}

		private IxvoTran.Layout.HierarchicalLayout CreateLayout()
		{
			return new IxvoTran.Layout.HierarchicalLayout();
		}
		private HierarchicalLayoutInfo CreateLayoutInfo()
		{
			return new HierarchicalLayoutInfo()
			{
				Orientation = (IxvoTran.Layout.Orientation)this.Orientation,
				LevelDistance = this.LevelDistance,
			};
		}

		/// <summary>
		/// Gets the name of the layout type.
		/// </summary>
		public override string Name
		{
			get { return "Hierarchical layout"; }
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

		private double levelDistance;
		/// <summary>
		/// Gets or sets the distance between adjacent levels in the hierarchical layout.
		/// </summary>
		[DefaultValue(150.0)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("The distance between adjacent levels in the hierarchical layout.")]
		public double LevelDistance
		{
			get { return levelDistance; }
			set { levelDistance = value; }
		}

		private double linkBendFactor;
		/// <summary>
		/// Gets or sets the value of the link bending factor.
		/// </summary>
		/// <remarks>
		/// The link bending factor determines how bended the links are when they end
		/// at a node in a lower level and leave from a node above. Consider the following 
		/// two graphs:
		/// <image nref="twoLinks.tif"/>
		/// <br/>
		/// With the distance between the levels being h, the position of the middle point
		/// of  each link will be offset towards the lower link end by<i>LinkBendFactor*h/2</i>.
		/// In this setting, the 3rd level will require more space than the 2nd level.
		/// <para/>
		/// If the factor is less than 1, the middle point will be offset in the other direction
		/// towards the higher link end by <i>LinkBendFactor*h/2</i>,
		/// which might cause node and link overlaps in the 3rd level. However, the algorithm
		/// will try to resolve such overlaps.
		/// <image nref="twoLinks2.tif"/>
		/// </remarks>
		[DefaultValue(typeof(double), "1")]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("The bending factor of links.")]
		public double LinkBendFactor
		{
			get { return linkBendFactor; }
			set { linkBendFactor = value; }
		}
	}
}
