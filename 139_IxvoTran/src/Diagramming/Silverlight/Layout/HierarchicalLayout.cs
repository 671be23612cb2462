/*
 * Lays out the diagram's items by level, using the Level trait stored on each layout node. Every
 * node must carry that trait, and every link must join two different levels. Otherwise the run
 * ends through EndLayout with false and returns false. Valid graphs are split into pieces. Pieces
 * with fewer than three nodes are placed in a row LevelDistance apart, and the rest go through the
 * algorithm. After each piece is moved and its links are re-anchored, a LinkBendFactor other than
 * 1 turns each link into a Bezier curve whose inner control points are pushed outward or inward
 * from the centroid of the piece.
 */
using System.ComponentModel;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxvoTran.Graphs;
using IxvoTran.Diagramming.Silverlight;
using IxvoTran.Layout;
using IGraph = IxvoTran.Layout.IGraph;
using ILink = IxvoTran.Layout.ILink;
using INode = IxvoTran.Layout.INode;
using HierarchicalLayoutInfo = IxvoTran.Layout.HierarchicalLayoutInfo;
using HierarchicalLayoutTraits = IxvoTran.Layout.HierarchicalLayoutTraits;
using LayoutProgress = IxvoTran.Layout.LayoutProgress;
using IxvoTran.Geometry2D;


namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Performs hierarchical graph arrangement.
	/// </summary>
	[ComVisible(true)]
	[Description("Performs hierarchical layout on simple, connected, level-planar graphs.")]
	public class HierarchicalLayout : Layout
	{
		private Orientation orientation;
		[DefaultValue(typeof(Orientation), "Vertical")]
		[Category("Settings")]
		[Description("The orientation of the arranged graph.")]
		public Orientation Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		/// <summary>
		/// Gap between adjacent levels. It is also the step for small pieces and the base for the
		/// bend offsets and inset distances.
		/// </summary>
		private double levelDistance;
		[Category("Settings")]
		[DefaultValue(150.0)]
		[Description("The distance between adjecent levels in the hierarchical layout.")]
		public double LevelDistance
		{
			get { return this.levelDistance; }
			set { this.levelDistance = value; }
		}

		/// <summary>
		/// At exactly 1.0 links keep their re-anchored points; any other value takes the Bezier
		/// branch, and values above 1 give a positive offset while others give a negative one.
		/// </summary>
		private double linkBendFactor;
		[DefaultValue(1.0)]
		[Category("Settings")]
		[Description("The bending factor of links.")]
		public double LinkBendFactor
		{
			get { return this.linkBendFactor; }
			set { this.linkBendFactor = value; }
		}

		/// <summary>
		/// Initializes new instance of the <see cref="HierarchicalLayout"/> class.
		/// </summary>
		public HierarchicalLayout()
		{
			this.orientation = Orientation.Vertical;
			this.levelDistance = 150.0;
			this.linkBendFactor = 1.0;
		}

		internal override FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
		{
			FCGraph graph = new FCGraph(
				diagram, items, 
				this.KeepGroupLayout,
				true, true, true, true);

			return graph;
		}

		/// <summary>
		/// Performs the layout operation on the given <see cref="DiagramItemCollection"/>.
		/// </summary>
		/// <param name="diagram">Diagram instance that is passed to the layout method.</param>
		/// <param name="items">Diagram items to be laid out.</param>
		/// <returns>True if all nodes of the specified groups was successfully laid out.</returns>
		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			if (!this.ValidateSettings()) return false;

			this.StartLayout(diagram);

			foreach (DiagramLink link in diagram.Links)
			{
				DiagramLink link2 = link;

				link2.Shape = LinkStyle.Polyline;
				link2.SegmentCount = 1;
				link2.Dynamic = false;
			}

			FCGraph graph = this.BuildGraph(diagram, items);

			foreach(IxvoTran.Layout.INode n in graph.Nodes)
			{
				FCNode node = (FCNode)n;
				// These checks run after StartLayout and after the links were reset, so the
				// failure path still has to call EndLayout, here with false.
				if (!Utilities.Contains(node.Traits, HierarchicalLayoutTraits.Level))
				{
					this.EndLayout(diagram, false);
					return false;
				}
			}

			foreach(IxvoTran.Layout.ILink l in graph.Links)
			{
				FCLink link = (FCLink)l;
				// Trait values are converted with Convert.ToInt32; a link whose two ends share a
				// level makes the whole run fail.
				int originLayer = System.Convert.ToInt32(link.Origin.Traits[HierarchicalLayoutTraits.Level]);
				int destinationLayer = System.Convert.ToInt32(link.Destination.Traits[HierarchicalLayoutTraits.Level]);
				if (originLayer == destinationLayer)
				{
					this.EndLayout(diagram, false);
					return false;
				}
			}

			IxvoTran.Layout.HierarchicalLayout layout = new IxvoTran.Layout.HierarchicalLayout();
			LayoutProgress progress = this.CreateProgressDelegate();
			HierarchicalLayoutInfo info = new HierarchicalLayoutInfo();
			info.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
			info.LevelDistance = this.LevelDistance;

			IGraph[] graphs = this.Split(graph, diagram, true, false);
			foreach (IxvoTran.Layout.IGraph g in graphs)
			{
				FCGraph graph2 = (FCGraph)g;
				foreach (IxvoTran.Layout.INode n in graph2.Nodes)
				{
					FCNode node = (FCNode)n;
					this.RegisterNode(node.Node);
				}

				if (graph2.Nodes.Count < 3)
				{
					double x1 = 0.0, y1 = 0.0;
					foreach (IxvoTran.Layout.INode n in graph2.Nodes)
					{
						FCNode node = (FCNode)n;
						node.Center = new Point(x1, y1);

						if (info.Orientation == IxvoTran.Layout.Orientation.Horizontal)
							x1 += info.LevelDistance;
						else
							y1 += info.LevelDistance;
					}
				}
				else
					layout.Arrange(graph2, info, progress);

				double dx = 0.0, dy = 0.0;
				this.MoveGraph(graph2, out dx, out dy);

				// Centroid of the node centers after the move. Centers at (0,0), (100,0) and
				// (50,150) give (50,50), which is then the pole for pushing control points.
				double x = 0.0, y = 0.0;
				foreach (IxvoTran.Layout.INode n in graph2.Nodes)
				{
					FCNode node = (FCNode)n;
					x += node.Bounds.X + node.Bounds.Width / 2.0;
					y += node.Bounds.Y + node.Bounds.Height / 2.0;
				}

				x /= graph2.Nodes.Count;
				y /= graph2.Nodes.Count;
				Point center = new Point(x, y);

				foreach (IxvoTran.Layout.ILink l in graph2.Links)
				{
					FCLink link = (FCLink)l;
					MoveInnerLinkPoints(link, dx, dy);
				}

				foreach (FCLink l in graph2.Links)
				{
					DiagramLink link = l.Link;

					if (link.IgnoreLayout)
						continue;

					this.UpdateLinkAnchoring(link, true, false);
					if (this.linkBendFactor != 1.0)
					{
						int l1 = System.Convert.ToInt32(l.Origin.Traits[HierarchicalLayoutTraits.Level]);
						int l2 = System.Convert.ToInt32(l.Destination.Traits[HierarchicalLayoutTraits.Level]);
						
						link.Shape = LinkStyle.Bezier;
						// Reads indices 0 and 3 as the ends and writes 1 and 2, so it relies on
						// the link holding four control points after the shape change.
						Point p1 = link.ControlPoints[0], p2 = link.ControlPoints[3];

						// The offset grows with the number of levels skipped. With LevelDistance
						// 150 and levels 1 and 4, b is 150*(3-1)/6 = 50, or -50 when k is at most
						// 1; adjacent levels give 0.
						double k = this.linkBendFactor, b = 0.0;
						if (k > 1.0)
							b += (levelDistance * (Math.Abs(l1 - l2) - 1) / 6.0);
						else
							b -= (levelDistance * (Math.Abs(l1 - l2) - 1) / 6.0);

						double angle = 0.0;
						double radius = 0.0;

						// Each inner point is placed this far in from its own end along the
						// straight line: 75 for a LevelDistance of 150, or 50 when the levels are
						// adjacent.
						double distance = this.levelDistance / 2.0;
						if (Math.Abs(l1 - l2) == 1)
							distance = this.LevelDistance / 3.0;

						// p1 starts at end 0 and is measured in polar form around end 3;
						// shortening the radius moves it toward end 3 by distance. angle and
						// radius are reused by every conversion.
						Point pole = link.ControlPoints[3];
						IxvoTran.Geometry2D.Convert.DekartToPolar(pole, p1, ref angle, ref radius);
						radius -= distance;
						p1 = IxvoTran.Geometry2D.Convert.PolarToDekart(pole, angle, radius);

						pole = link.ControlPoints[0];
						IxvoTran.Geometry2D.Convert.DekartToPolar(pole, p2, ref angle, ref radius);
						radius -= distance;
						p2 = IxvoTran.Geometry2D.Convert.PolarToDekart(pole, angle, radius);

						// Both inner points are then pushed radially from the centroid to radius
						// k*r + b.
						Point newP1 = p1;
						IxvoTran.Geometry2D.Convert.DekartToPolar(center, p1, ref angle, ref radius);
						newP1 = IxvoTran.Geometry2D.Convert.PolarToDekart(center, angle, k * radius + b);

						Point newP2 = p2;
						IxvoTran.Geometry2D.Convert.DekartToPolar(center, p2, ref angle, ref radius);
						newP2 = IxvoTran.Geometry2D.Convert.PolarToDekart(center, angle, k * radius + b);

						// Only the coordinate across the level axis is taken from the pushed
						// point, so each control point keeps its position along the level
						// direction.
						if (this.orientation == Orientation.Horizontal)
						{
							p1.Y = newP1.Y;
							p2.Y = newP2.Y;
						}
						else
						{
							p1.X = newP1.X;
							p2.X = newP2.X;
						}
						
						link.ControlPoints[1] = p1;
						link.ControlPoints[2] = p2;
					}

					// Applies the edited points to the link and registers it for later processing.
					link.UpdateFromPoints();
					this.RegisterLink(link);
				}
			}

			this.ArrangeMinimalArea();
			this.ProcessRegisteredObjects();

			this.EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Hierarchical layout"; }
		}

		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}
	}
}
