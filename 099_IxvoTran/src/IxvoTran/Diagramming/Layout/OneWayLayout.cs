using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/OneWayLayout.cs (the MAUI copy) onto
	// this platform's engine QuasiUpwardLayout / QuasiUpwardSettings (root of 099).
	/// <summary>
	/// Arranges the nodes so that (nearly) all links point in one direction, routing links that
	/// would point back around the nodes.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(OneWayLayout), "Layout.OneWayLayout")]
	[Description("Arranges the nodes of a diagram so that links point in one direction.")]
	public class OneWayLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the OneWayLayout class.
		/// </summary>
		public OneWayLayout()
		{
			roundedLinks = false;
			orientation = Orientation.Vertical;
			nodeDistance = 20;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, true, false);
			return ArrangeGraphs(graphs,
				(component, progress) => new QuasiUpwardLayout().Layout(component, CreateSettings(), progress), true);
		}

		/// <summary>
		/// The links become fixed polylines along their routes; a bend that lies in an end node is
		/// moved out of it, and with RoundedLinks the routes are smoothed as Bezier curves.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
					{
						link.Shape = LinkShape.Polyline;
						link.Dynamic = false;
					}
				}
			}

			OffsetComponents(components, dx, dy);

			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link == null)
						continue;

					PointCollection points = link.ControlPoints.Clone();
					if (points.Count > 2)
					{
						if (link.Origin.Bounds.Contains(points[1]))
						{
							points[0] = link.Origin.GetIntersection(points[0], points[2]);
							points[1] = InternalUtils.MidPoint(points[0], points[2]);
						}

						int last = points.Count - 1;
						if (link.Destination.Bounds.Contains(points[last - 1]))
						{
							points[last] = link.Destination.GetIntersection(points[last], points[last - 2]);
							points[last - 1] = InternalUtils.MidPoint(points[last], points[last - 2]);
						}
						link.SilentSetShape(LinkShape.Polyline, points);
					}

					adjustLinkEnds(link, true, false);

					// A route of 3n + 1 points is smoothed as n Bezier segments.
					if (roundedLinks && link.ControlPoints.Count >= 4 && link.ControlPoints.Count % 3 == 1)
						link.SilentSetShape(LinkShape.Bezier, link.ControlPoints.Clone());

					link.UpdateFromPoints(false);
					link.UpdateIntersections();
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		private QuasiUpwardSettings CreateSettings()
		{
			QuasiUpwardSettings settings = new QuasiUpwardSettings();
			settings.RoundedLinks = roundedLinks;
			settings.Orientation = (RouteMode)orientation;
			settings.NodeDistance = nodeDistance;
			return settings;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "OneWay"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets whether the links are smoothed as Bezier curves.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool RoundedLinks
		{
			get { return roundedLinks; }
			set { roundedLinks = value; }
		}

		/// <summary>
		/// Gets or sets the direction the links point in: down for vertical, right for horizontal.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent nodes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20f)]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		private bool roundedLinks;
		private Orientation orientation;
		private float nodeDistance;
	}
}
