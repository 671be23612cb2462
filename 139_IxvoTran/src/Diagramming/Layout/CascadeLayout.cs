using System;
using System.Windows;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Performs cascading layout on simple, connected graphs.
	/// </summary>
	/// <remarks>
	/// The layout arranges the nodes in layers and then evenly distributes the nodes
	/// in each layer on one direction. It does not attempt to minimize the link crossings
	/// in the arranged graph</remarks>
	[System.ComponentModel.Description("Performs cascading layout on simple, connected graphs.")]
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
	public class CascadeLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the CascadeLayout class
		/// </summary>
		public CascadeLayout()
		{
			orientation = Orientation.Vertical;
			padding = 55;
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
				// A single segment gives every link two control points. Only links that later gain
				// more points (for example through routing) become cascading.
				link.SegmentCount = 1;
				link.Dynamic = false;
			}

			FCGraph graph = BuildGraph(diagram, items);
			IxvoTran.Layout.IGraph[] subgraphs = Split(graph, diagram, true, false);

			foreach (FCGraph subgraph in subgraphs)
			{
				RegisterNodes(subgraph);
				RegisterLinks(subgraph);
			}

			// One engine per subgraph is kept so each one's Statistics can be read after packing
			// and Sync. A single shared engine would keep only the last run's statistics.
			Hashtable layouts = new Hashtable();
			foreach (FCGraph subgraph in subgraphs)
				layouts.Add(subgraph, this.CreateLayout());

			IxvoTran.Layout.CascadeLayoutInfo layoutInfo = this.CreateLayoutInfo(diagram);
			IxvoTran.Layout.LayoutProgress p = this.CreateProgressDelegate();

			foreach (FCGraph subgraph in subgraphs)
			{
				IxvoTran.Layout.CascadeLayout layout =
					layouts[subgraph] as IxvoTran.Layout.CascadeLayout;

				if (subgraph.Nodes.Count < 3)
					this.ArrangeSimple(subgraph, layoutInfo.Orientation, layoutInfo.Padding);
				else layout.Arrange(subgraph, layoutInfo, p);
			}

			foreach (FCGraph subgraph in subgraphs)
			{
				MoveGraph(subgraph, true);
			}

			ArrangeMinimalArea();

			foreach (FCGraph subgraph in subgraphs)
				subgraph.Sync();

			foreach (FCGraph subgraph in subgraphs)
			{
				IxvoTran.Layout.CascadeLayout layout =
					layouts[subgraph] as IxvoTran.Layout.CascadeLayout;

				// process non-planar links
				if (layout.Statistics != null)
				{
					List<DiagramLink> nonplanarLinks = new List<DiagramLink>();
					foreach (AbstractFCLink link in layout.Statistics.NonplanarLinks)
					{
						// A non-planar link is rerouted only if it crosses a node other than its
						// own ends.
						if (IntersectsNode(subgraph, link))
							nonplanarLinks.Add(link.Owner as DiagramLink);
					}

					if (nonplanarLinks.Count > 0)
					{
						// A GridRouter is used temporarily for these links, and the diagram's own
						// router is put back afterwards. Suspend and Resume batch the routing into
						// one pass.
						ILinkRouter oldRouter = diagram.LinkRouter;
						diagram.LinkRouter = new GridRouter();
						diagram.LinkRouter.Suspend();

						foreach (DiagramLink dLink in nonplanarLinks)
							dLink.Route();

						diagram.LinkRouter.Resume(true);
						diagram.LinkRouter = oldRouter;
					}
				}

				foreach (AbstractFCLink link in subgraph.Links)
				{
					DiagramLink dLink = link.Owner as DiagramLink;
					if (dLink == null)
						continue;

					// turn multi-point links into cascading links, keeping their points
					if (dLink.ControlPoints.Count > 2)
					{
						List<Point> profile = Utilities.Clone(dLink.ControlPoints);
						dLink.Shape = LinkShape.Cascading;
						dLink.ControlPoints.Clear();
						dLink.ControlPoints.AddRange(profile);
					}
					else
					{
						// Links with two points are straightened between their nodes, ignoring
						// anchor points.
						dLink.ArrangePoints(IxvoTran.Diagramming.Anchoring.Ignore);
					}
					dLink.UpdateFromPoints();
				}
			}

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

		private IxvoTran.Layout.CascadeLayout CreateLayout()
		{
			return new IxvoTran.Layout.CascadeLayout();
		}
		private IxvoTran.Layout.CascadeLayoutInfo CreateLayoutInfo(Diagram diagram)
		{
			return new IxvoTran.Layout.CascadeLayoutInfo()
			{
				Orientation = (IxvoTran.Layout.Orientation)this.Orientation,
				Padding = this.Padding,
				UnitsPerMillimeter = GraphicsUnit.Millimeter.Convert(1, diagram.MeasureUnit),
			};
		}

		/// <summary>
		/// Returns true when the link crosses any node that is not its origin or destination. If
		/// the link's owner is not a diagram link the check returns false; a node whose owner is
		/// not a diagram node is skipped.
		/// </summary>
		private bool IntersectsNode(FCGraph graph, AbstractFCLink link)
		{
			foreach (AbstractFCNode node in graph.Nodes)
			{
				if (node == link.Origin || node == link.Destination)
					continue;

				DiagramLink dLink = link.Owner as DiagramLink;
				DiagramNode dNode = node.Owner as DiagramNode;
				if (dLink == null)
					return false;
				if (dNode == null)
					continue;

				if (dLink.Intersects(dNode))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Gets the name of the layout type.
		/// </summary>
		public override string Name
		{
			get { return "Cascade layout"; }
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

		private double padding;
		/// <summary>
		/// Gets or sets the padding between nodes in adjacent layers.
		/// </summary>
		[DefaultValue(55.0)]
		[CategoryAttribute("Settings")]
		[System.ComponentModel.Description("The spacing between nodes in adjacent layers.")]
		public double Padding
		{
			get { return padding; }
			set { padding = value; }
		}
	}
}
