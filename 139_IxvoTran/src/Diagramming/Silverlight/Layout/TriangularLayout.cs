/*
 * Lays out the diagram's items with the triangular algorithm. It first sets every diagram link to
 * a fixed polyline, then builds a layout graph and splits it into pieces that are arranged one at
 * a time. A piece with fewer than three nodes is placed in a row, GridSize apart; larger pieces go
 * through the algorithm. Each piece is moved, its inner link points get the same offset, and its
 * links are re-anchored and registered. Links the graph left out are then arranged with the
 * Anchoring setting, before the minimal-area step, ProcessRegisteredObjects and EndLayout.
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
using TriangularLayoutInfo = IxvoTran.Layout.TriangularLayoutInfo;
using LayoutProgress = IxvoTran.Layout.LayoutProgress;


namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements the triangular layout algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Performs triangular layout on simple, connected graphs.")]
	public class TriangularLayout : Layout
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
		/// Copied as BendNonplanarLinks to the algorithm's settings.
		/// </summary>
		private bool bendNonplanarLinks;
		[Category("Settings")]
		[DefaultValue(false)]
		[Description("Specifies whether the intersecting links in a non-planar graphs will be segmented and bended to improve presentation.")]
		public bool BendNonplanarLinks
		{
			get { return this.bendNonplanarLinks; }
			set { this.bendNonplanarLinks = value; }
		}

		/// <summary>
		/// Passed to the algorithm as GridSize, and also used as the step between nodes of small
		/// pieces.
		/// </summary>
		private double gridSize;
		[DefaultValue(75.0)]
		[Category("Settings")]
		[Description("The size of the virtual grid the layout will place vertices on.")]
		public double GridSize
		{
			get { return this.gridSize; }
			set { this.gridSize = value; }
		}

		/// <summary>
		/// Initializes new instance of the <see cref="TriangularLayout"/> class.
		/// </summary>
		public TriangularLayout()
		{
			this.orientation = Orientation.Vertical;
			this.bendNonplanarLinks = false;
			this.gridSize = 75.0;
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

			// Every diagram link becomes a fixed polyline; its segment count is left unchanged.
			foreach (DiagramLink link in diagram.Links)
			{
				DiagramLink link2 = link;

				link2.Shape = LinkStyle.Polyline;
				link2.Dynamic = false;
			}

			FCGraph graph = this.BuildGraph(diagram, items);

			IxvoTran.Layout.TriangularLayout layout = new IxvoTran.Layout.TriangularLayout();
			LayoutProgress progress = this.CreateProgressDelegate();
			TriangularLayoutInfo info = new TriangularLayoutInfo();
			info.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
			info.BendNonplanarLinks = this.BendNonplanarLinks;
			info.GridSize = this.GridSize;

			IGraph[] graphs = this.Split(graph, diagram, true, false);
			foreach (IxvoTran.Layout.IGraph g in graphs)
			{
				FCGraph graph2 = (FCGraph)g;
				foreach (IxvoTran.Layout.INode n in graph2.Nodes)
				{
					FCNode node = (FCNode)n;
					this.RegisterNode(node.Node);
				}

				// Pieces of one or two nodes skip the algorithm. With Horizontal orientation and
				// GridSize 75, two nodes get centers (0,0) and (75,0).
				if (graph2.Nodes.Count < 3)
				{
					double x = 0.0, y = 0.0;
					foreach (IxvoTran.Layout.INode n in graph2.Nodes)
					{
						FCNode node = (FCNode)n;
						node.Center = new Point(x, y);

						if (info.Orientation == IxvoTran.Layout.Orientation.Horizontal)
							x += info.GridSize;
						else
							y += info.GridSize;
					}
				}
				else
					layout.Arrange(graph2, info, progress);

				double dx = 0.0, dy = 0.0;
				// The offset MoveGraph applied is reused below, so the links' inner points move
				// with their nodes.
				this.MoveGraph(graph2, out dx, out dy);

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

					// Links the layout ignores keep their points and are not registered.
					this.UpdateLinkAnchoring(link, true, false);
					link.UpdateFromPoints();
					this.RegisterLink(link);
				}
			}

			// Handled after all pieces are placed, using this layout's Anchoring setting.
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
		/// Gets the name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Triangular layout"; }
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
