using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Collections;
using IxvoTran.Drawing;
using IxvoTran.Layout;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements a one-way graph layout algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Implements a one-way graph layout algorithm.")]
	public class OneWayLayout : Layout
	{
		/// <summary>
		/// Creates a new instance of the OneWayLayout class.
		/// </summary>
		public OneWayLayout()
		{
			this.roundedLinks = false;
			this.orientation = Orientation.Vertical;
			this.nodeDistance = 60;
		}

		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
			VirtualizingDiagram vdiag = diagram as VirtualizingDiagram;
			if (vdiag != null)
				return new VirtualFCGraph(vdiag, items, KeepGroupLayout, true, true, true, true);
			else
				return new FCGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

        internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
        {
			StartLayout(diagram);

			// Every link in the diagram becomes a non-dynamic polyline, including links outside
			// items, so the layout's routed points are not recomputed automatically.
			foreach (DiagramLink link in diagram.Links)
			{
				link.Shape = Diagramming.LinkShape.Polyline;
				link.Dynamic = false;
			}

			FCGraph fcGraph = BuildGraph(diagram, items);
			// in sub-graphs, instead of overriding the link direction
			// allow any link direction for any node
			IxvoTran.Layout.IGraph[] graphs = Split(fcGraph, diagram, true, false);

			// take graph apart
			foreach (FCGraph fcg in graphs)
			{
				RegisterNodes(fcg);
				RegisterLinks(fcg);
			}

			// restructure graph
			IxvoTran.Layout.OneWayLayout layout = CreateLayout();
			OneWayLayoutInfo layoutInfo = CreateLayoutInfo();
			LayoutProgress layoutProgress = CreateProgressDelegate();
            foreach (FCGraph fcg in graphs)
                layout.Arrange(fcg, layoutInfo, layoutProgress);

			// All components must be arranged before they are moved and packed, because packing
			// needs each component's final size.
			foreach (FCGraph fcg in graphs)
				MoveGraph(fcg, true);

			ArrangeMinimalArea();
            
			// The layout positions must be synced to the diagram before the link endpoints are
			// adjusted, because those adjustments read the link and node bounds from the diagram.
			foreach (FCGraph fcg in graphs)
				fcg.Sync();
            
			foreach(FCGraph fcg in graphs)
			{
				foreach (AbstractFCLink _link in fcg.Links)
				{
					DiagramLink link = _link.Owner as DiagramLink;
					if (link == null) continue;

					// These checks read points[1] and points[lastPoint - 2], so the route must
					// have at least three points; a link with fewer would throw here.
					List<Point> points = Utilities.Clone(link.ControlPoints);
					// When the first bend lies inside the origin node, the start is moved to the
					// node outline toward points[2], and the bend is placed at the midpoint so the
					// link doesn't run back through the node.
					if (link.Origin.Bounds.Contains(points[1]))
					{
						points[0] = link.OriginConnection.GetIntersection(points[0], points[2]);
						points[1] = Utilities.MidPoint(points[0], points[2]);
					}

					int lastPoint = points.Count - 1;
					// This is the same correction at the destination end, using the
					// third-from-last point as the direction.
					if (link.Destination.Bounds.Contains(points[lastPoint - 1]))
					{
						points[lastPoint] = link.DestinationConnection.GetIntersection(
							points[lastPoint], points[lastPoint - 2]);
						points[lastPoint - 1] = Utilities.MidPoint(
							points[lastPoint], points[lastPoint - 2]);
					}

					// The list is cleared and refilled instead of replaced, so the link keeps its
					// own ControlPoints instance.
					link.ControlPoints.Clear();
					link.ControlPoints.AddRange(points);
					UpdateLinkAnchoring(link, true, false);

					if (this.RoundedLinks)
					{
						// At least four points are needed for a Bezier segment; shorter routes
						// stay polylines.
						if (link.ControlPoints.Count >= 4)
						{
							points = Utilities.Clone(link.ControlPoints);
							link.Shape = IxvoTran.Diagramming.LinkShape.Bezier;
							link.ControlPoints.Clear();
							link.ControlPoints.AddRange(points);
						}
						//else already is polyline linkShape
					}
					link.UpdateFromPoints();
					// Intersections are recomputed after the final points are set, so crossings
					// match the new route.
					link.UpdateIntersections();
				}
			}

			ProcessRegisteredObjects();
			EndLayout(diagram);

			return true;
		}

		private IxvoTran.Layout.OneWayLayout CreateLayout()
		{
			return new IxvoTran.Layout.OneWayLayout();
		}

		private OneWayLayoutInfo CreateLayoutInfo()
		{
			return new OneWayLayoutInfo
			{
				Margins = this.Margins,
				RoundedLinks = this.RoundedLinks,
				Orientation = (IxvoTran.Layout.Orientation)this.Orientation,
				NodeDistance = this.NodeDistance
			};
		}

		/// <summary>
		/// Gets the user-friendly name of this Layout.
		/// </summary>
		public override string Name
		{
			get { return "One-way layout"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		bool roundedLinks;
		/// <summary>
		/// Gets or sets whether the layout smoothes bend links.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Specifies whether the layout should smooth link bends.")]
		public bool RoundedLinks
		{
			get { return roundedLinks; }
			set { roundedLinks = value; }
		}

		private Orientation orientation;
		/// <summary>
		/// Gets or sets the orientation of the arranged graph.
		/// </summary>
		[DefaultValue(typeof(Orientation), "Vertical")]
		[Category("Settings")]
		[Description("The orientation of the arranged graph.")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		double nodeDistance;
		/// <summary>
		/// Gets or sets the minimum spacing between adjacent nodes
		/// in the arranged graph.
		/// </summary>
		[DefaultValue(60.0)]
		[Category("Settings")]
		[Description("The minimum spacing between adjacent nodes in the final layout.")]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}
	}
}
