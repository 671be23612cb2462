using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/DecisionLayout.cs (the MAUI copy)
	// onto this platform's engine OrthogonalLayoutAlgorithm / LayoutOptions2 (A3DBuilder.cs, root
	// of 099).
	/// <summary>
	/// Arranges decision graphs (flowcharts whose decisions have two or three branches) with
	/// orthogonal links.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(DecisionLayout), "Layout.DecisionLayout")]
	[Description("Arranges decision graphs.")]
	public class DecisionLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the DecisionLayout class.
		/// </summary>
		public DecisionLayout()
		{
			orientation = Orientation.Vertical;
			horizontalPadding = 15;
			verticalPadding = 15;
			linkPadding = 2;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, false, true, true, false);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, true, false);
			return ArrangeGraphs(graphs, (component, progress) =>
			{
				LayoutOptions2 options = CreateOptions();
				options.StartNode = FindNode(component, startNode);
				new OrthogonalLayoutAlgorithm().Layout(component, options, progress);
			}, true);
		}

		/// <summary>
		/// Links routed by the layout get their ends on their nodes' outlines along their first
		/// and last segments; the others are routed by the diagram and made straight.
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
						link.OriginAnchor = -1;
						link.DestinationAnchor = -1;
					}
				}
			}

			OffsetComponents(components, dx, dy);

			foreach (IGraph component in components)
			{
				foreach (ILayoutLink graphLink in component.Links)
				{
					DiagramLink link = ((ILinkOwner)graphLink).Owner as DiagramLink;
					if (link == null)
						continue;

					if (graphLink.IsModified)
					{
						PointCollection points = link.ControlPoints;
						int last = points.Count - 1;
						PointF start = points[0], next = points[1];
						PointF end = points[last], previous = points[last - 1];
						bool startLevel = Math.Abs(start.Y - next.Y) < 0.001f;
						bool endLevel = Math.Abs(end.Y - previous.Y) < 0.001f;

						// An end stays on its segment's line and moves to the node's outline.
						start = startLevel
							? link.OriginConnection.GetIntersection(new PointF(link.Origin.GetCenter().X, start.Y), next)
							: link.OriginConnection.GetIntersection(new PointF(start.X, link.Origin.GetCenter().Y), next);
						end = endLevel
							? link.DestinationConnection.GetIntersection(new PointF(link.Destination.GetCenter().X, end.Y), previous)
							: link.DestinationConnection.GetIntersection(new PointF(end.X, link.Destination.GetCenter().Y), previous);

						points[0] = start;
						points[last] = end;
						link.UpdateFromPoints(false);
					}
					else
					{
						link.Route();
						link.SegmentCount = 1;
					}
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		private LayoutOptions2 CreateOptions()
		{
			LayoutOptions2 options = new LayoutOptions2();
			options.Margins = Margins;
			options.Orientation = (RouteMode)orientation;
			options.HorizontalPadding = horizontalPadding;
			options.VerticalPadding = verticalPadding;
			options.LinkPadding = linkPadding;
			return options;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Decision"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the direction the main path runs in.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the node the decision graph starts from (without one it is found from the
		/// graph).
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode StartNode
		{
			get { return startNode; }
			set { startNode = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal distance between nodes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(15f)]
		public float HorizontalPadding
		{
			get { return horizontalPadding; }
			set { horizontalPadding = value; }
		}

		/// <summary>
		/// Gets or sets the vertical distance between nodes.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(15f)]
		public float VerticalPadding
		{
			get { return verticalPadding; }
			set { verticalPadding = value; }
		}

		/// <summary>
		/// Gets or sets the distance between links that run side by side.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(2f)]
		public float LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		private Orientation orientation;
		private DiagramNode startNode;
		private float horizontalPadding;
		private float verticalPadding;
		private float linkPadding;
	}
}
