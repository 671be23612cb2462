using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using IxvoTran.Layout;
using Polar = IxvoTran.Geometry.Geometry2D.Convert;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/HierarchicalLayout.cs (the MAUI
	// copy) onto this platform's engine HierarchicalLayout2 / HierarchicalBasicSettings
	// (IxvoTran.Diagramming.cs, root of 099).
	/// <summary>
	/// Arranges the nodes on the levels their layout traits name
	/// (HierarchicalLayoutTraits.Level), with curved links between the levels.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(HierarchicalLayout), "Layout.HierarchicalLayout")]
	[Description("Arranges the nodes of a diagram on given levels.")]
	public class HierarchicalLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the HierarchicalLayout class.
		/// </summary>
		public HierarchicalLayout()
		{
			orientation = Orientation.Vertical;
			levelDistance = 40;
			linkBendFactor = 1;
		}

		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		/// <summary>
		/// Nothing is arranged, and false is returned, when a node has no level or a link joins
		/// two nodes of one level.
		/// </summary>
		internal override DiagramGraph BeginArrange(Diagram diagram, DiagramItemCollection items)
		{
			DiagramGraph graph = base.BeginArrange(diagram, items);
			return HasLevels(graph) ? graph : null;
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, true, false);
			return ArrangeGraphs(graphs, (component, progress) =>
			{
				HierarchicalBasicSettings settings = new HierarchicalBasicSettings();
				settings.Orientation = (RouteMode)orientation;
				settings.LevelDistance = levelDistance;
				if (component.Nodes.Count >= 3)
					new HierarchicalLayout2().LayoutWithProgress(component, settings, progress);
				else
					setSingleNodePosition(component, settings.Orientation, settings.LevelDistance);
			}, true);
		}

		/// <summary>
		/// The links become one-segment Bezier curves; with a LinkBendFactor other than 1 their
		/// inner control points are turned about the graph's center, more so for links that span
		/// more levels.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			ResetLinkShapes(components, LinkShape.Bezier);
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
						link.Dynamic = false;
				}
			}

			OffsetComponents(components, dx, dy);

			foreach (IGraph component in components)
			{
				if (component.Nodes.Count == 0)
					continue;

				float x = 0, y = 0;
				foreach (INodeOwner graphNode in component.Nodes)
				{
					PointF nodeCenter = ((DiagramNode)graphNode.Owner).GetCenter();
					x += nodeCenter.X;
					y += nodeCenter.Y;
				}
				PointF center = new PointF(x / component.Nodes.Count, y / component.Nodes.Count);

				foreach (ILayoutLink graphLink in component.Links)
				{
					DiagramLink link = ((ILinkOwner)graphLink).Owner as DiagramLink;
					if (link == null)
						continue;

					adjustLinkEnds(link, true, false);
					if (linkBendFactor != 1 && link.ControlPoints.Count == 4)
						BendLink(link, graphLink, center);
					link.UpdateFromPoints();
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		private void BendLink(DiagramLink link, ILayoutLink graphLink, PointF center)
		{
			int span = Math.Abs(GetLevel(graphLink.Origin) - GetLevel(graphLink.Destination));
			float offset = levelDistance * (span - 1) / 6;
			if (linkBendFactor < 1)
				offset = -offset;
			float turn = span == 1 ? levelDistance / 3 : levelDistance / 2;

			PointF p0 = link.ControlPoints[0];
			PointF p3 = link.ControlPoints[3];
			float angle = 0, length = 0;

			// Each end is first turned about the other end.
			PointF q1 = p0, q2 = p3;
			Polar.CartesianToPolar(p3, p0, ref angle, ref length);
			Polar.PolarToCartesian(p3, angle - turn, length, ref q1);
			Polar.CartesianToPolar(p0, p3, ref angle, ref length);
			Polar.PolarToCartesian(p0, angle - turn, length, ref q2);

			// Then about the center, by the bend factor.
			PointF r1 = q1, r2 = q2;
			Polar.CartesianToPolar(center, q1, ref angle, ref length);
			Polar.PolarToCartesian(center, linkBendFactor * angle + offset, length, ref r1);
			Polar.CartesianToPolar(center, q2, ref angle, ref length);
			Polar.PolarToCartesian(center, linkBendFactor * angle + offset, length, ref r2);

			// The control points stay aligned with the turned ends across the levels.
			if (orientation == Orientation.Horizontal)
			{
				q1.Y = r1.Y;
				q2.Y = r2.Y;
			}
			else
			{
				q1.X = r1.X;
				q2.X = r2.X;
			}
			link.ControlPoints[1] = q1;
			link.ControlPoints[2] = q2;
		}

		private static int GetLevel(ILayoutNode node)
		{
			return Convert.ToInt32(node.Traits[HierarchicalLayoutTraits.Level]);
		}

		private static bool HasLevels(DiagramGraph graph)
		{
			foreach (ILayoutNode node in graph.Nodes)
			{
				if (!node.Traits.Contains(HierarchicalLayoutTraits.Level))
					return false;
			}

			foreach (ILayoutLink link in graph.Links)
			{
				if (GetLevel(link.Origin) == GetLevel(link.Destination))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Hierarchical"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets the orientation of the levels: vertical puts them one below another.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent levels.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(40f)]
		public float LevelDistance
		{
			get { return levelDistance; }
			set { levelDistance = value; }
		}

		/// <summary>
		/// Gets or sets how much the links bend (1: not at all).
		/// </summary>
		[Category("Settings")]
		[DefaultValue(1f)]
		public float LinkBendFactor
		{
			get { return linkBendFactor; }
			set { linkBendFactor = value; }
		}

		private Orientation orientation;
		private float levelDistance;
		private float linkBendFactor;
	}
}
