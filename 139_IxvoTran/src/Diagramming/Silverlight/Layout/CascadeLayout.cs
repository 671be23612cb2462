/*
 * Lays out the diagram's items with the cascade algorithm. It first turns every diagram link into
 * a fixed single-segment polyline, then builds a layout graph and splits it into pieces that are
 * arranged one at a time. A piece with fewer than three nodes is placed in a straight row, Padding
 * apart; larger pieces go through the algorithm. Each piece is then moved, and its links are
 * shifted, rerouted where needed and reshaped. StartLayout opens the run and EndLayout closes it;
 * nodes and links registered along the way are handled together by ProcessRegisteredObjects.
 */
using System.ComponentModel;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using IxvoTran.Graphs;
using System.Collections.Generic;
using IxvoTran.Diagramming.Silverlight;
using IxvoTran.Layout;
using IGraph = IxvoTran.Layout.IGraph;
using ILink = IxvoTran.Layout.ILink;
using INode = IxvoTran.Layout.INode;
using CascadeLayoutInfo = IxvoTran.Layout.CascadeLayoutInfo;
using LayoutProgress = IxvoTran.Layout.LayoutProgress;


namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements a cascading tree layout algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Performs cascading layout on simple, connected graphs.")]
	public class CascadeLayout : Layout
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
		/// Passed to the algorithm, and also used as the step between nodes of pieces with fewer
		/// than three nodes.
		/// </summary>
		private double padding;
		[Category("Settings")]
		[DefaultValue(55.0)]
		[Description("The spacing between nodes in adjacent layers.")]
		public double Padding
		{
			get { return this.padding; }
			set { this.padding = value; }
		}

		/// <summary>
		/// Initializes new instance of the <see cref="CascadeLayout"/> class.
		/// </summary>
		public CascadeLayout()
		{
			this.orientation = Orientation.Vertical;
			this.padding = 55;
		}

		/// <summary>
		/// Wraps the diagram and items in an FCGraph and passes KeepGroupLayout through; the four
		/// trailing flags are all set to true.
		/// </summary>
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
		/// <returns>True if all nodes of the specified groups was successfuly laid out.</returns>
		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			// Fails before StartLayout, so no EndLayout is needed on this path.
			if (!this.ValidateSettings()) return false;

			this.StartLayout(diagram);

			// Resets every link in the diagram, not only those in items, before the graph is built
			// from them.
			foreach(DiagramLink link in diagram.Links)
			{
				DiagramLink link2 = link;

				link2.Shape = LinkStyle.Polyline;
				link2.SegmentCount = 1;
				link2.Dynamic = false;
			}

			FCGraph graph = this.BuildGraph(diagram, items);

			IxvoTran.Layout.CascadeLayout layout = new IxvoTran.Layout.CascadeLayout();
			LayoutProgress progress = this.CreateProgressDelegate();
			CascadeLayoutInfo info = new CascadeLayoutInfo();
			info.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
			info.Padding = this.Padding;
			// Diagram measure units per millimeter; with a MeasureUnit of millimeters this is 1.0.
			info.UnitsPerMillimeter = GraphicsUnit.Millimeter.Convert(1.0, diagram.MeasureUnit);

			IGraph[] graphs = this.Split(graph, diagram, true, false);
			foreach (IxvoTran.Layout.IGraph g in graphs)
			{
				FCGraph graph2 = (FCGraph)g;
				foreach (IxvoTran.Layout.INode n in graph2.Nodes)
				{
					FCNode node = (FCNode)n;
					this.RegisterNode(node.Node);
				}

				// Pieces of one or two nodes skip the algorithm. With Vertical orientation and
				// Padding 55, two nodes get centers (0,0) and (0,55) before MoveGraph places the
				// piece.
				if (graph2.Nodes.Count < 3)
				{
					double x = 0.0, y = 0.0;
					foreach (IxvoTran.Layout.INode n in graph2.Nodes)
					{
						FCNode node = (FCNode)n;
						node.Center = new Point(x, y);

						if (info.Orientation == IxvoTran.Layout.Orientation.Horizontal)
							x += info.Padding;
						else
							y += info.Padding;
					}
				}
				else
					layout.Arrange(graph2, info, progress);

				double dx = 0.0, dy =  0.0;
				// MoveGraph reports the offset it applied, and the links' inner points get the
				// same shift so their bends stay with the nodes.
				this.MoveGraph(graph2, out dx, out dy);

				foreach (IxvoTran.Layout.ILink l in graph2.Links)
				{
					FCLink link = (FCLink)l;
					MoveInnerLinkPoints(link, dx, dy);
				}

				// Reroutes only those nonplanar links that cross a node other than their own ends.
				if (layout.Statistics != null)
				{
					List<DiagramLink> nonplanarLinks = new List<DiagramLink>();
					foreach (IxvoTran.Layout.ILink l in layout.Statistics.NonplanarLinks)
					{
						FCLink link = (FCLink)l;
						if (this.IntersectsNode(graph2, link))
							nonplanarLinks.Add(link.Link);
					}

					if (nonplanarLinks.Count > 0)
					{
						// Swaps in a GridRouter for these Route calls, suspended and then resumed
						// with true, and restores the diagram's own router afterwards.
						ILinkRouter oldRouter = diagram.LinkRouter;

						diagram.LinkRouter = new GridRouter();
						diagram.LinkRouter.Suspend();

						foreach (DiagramLink l in nonplanarLinks)
						{
							DiagramLink link = l;
							link.Route();
						}

						diagram.LinkRouter.Resume(true);
						diagram.LinkRouter = oldRouter;
					}
				}

				foreach (FCLink l in graph2.Links)
				{
					DiagramLink link = l.Link;
					if (link.IgnoreLayout)
						continue;

					// More than two control points means the link has bends. They are copied
					// before the shape is switched to Cascading and then put back, so the layout's
					// points survive the shape change.
					if (link.ControlPoints.Count > 2)
					{
						List<Point> controlPoints = Utilities.Clone(link.ControlPoints);
						link.Shape = LinkStyle.Cascading;
						link.ControlPoints.Clear();
						link.ControlPoints.AddRange(controlPoints);
					}
					else
					{
						// For a straight link, the points are rearranged with anchoring ignored.
						link.ArrangePoints(Anchoring.Ignore, true);
					}

					link.UpdateFromPoints();
					this.RegisterLink(link);
				}
			}

			// Links the graph left out are arranged with this layout's Anchoring setting, after
			// all pieces are placed.
			foreach (IxvoTran.Layout.ILink l in graph.IgnoredLinks)
			{
				FCLink link = (FCLink)l;
				link.Link.ArrangePoints(this.Anchoring, true);
			}

			this.ArrangeMinimalArea();
			this.ProcessRegisteredObjects();

			this.EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// Returns true once the link crosses any node of the piece other than its origin or
		/// destination, which it touches by design; an empty piece gives false.
		/// </summary>
		private bool IntersectsNode(FCGraph graph, FCLink link)
		{
			foreach (FCNode node in graph.Nodes)
			{
				if (node == link.Origin || node == link.Destination)
					continue;

				if (link.Link.Intersects(node.Node))
					return true;
			}

			return false;
		}

		/// <summary>
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Cascade layout"; }
		}

		/// <summary>
		/// Default margin of 5 by 5 for this layout.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}
	}
}
