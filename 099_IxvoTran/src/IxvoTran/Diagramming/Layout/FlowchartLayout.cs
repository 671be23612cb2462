using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/FlowchartLayout.cs (the MAUI copy)
	// onto this platform's engine TreeLayoutArranger / TreeLayoutOptions (root of 099).
	/// <summary>
	/// Arranges flowcharts: the sequence of steps runs down (or right), decisions branch beside
	/// it, and links that loop back are routed around the branches.
	/// </summary>
	[ComVisible(true)]
	[ToolboxBitmap(typeof(FlowchartLayout), "Layout.FlowchartLayout")]
	[Description("Arranges flowcharts.")]
	public class FlowchartLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the FlowchartLayout class.
		/// </summary>
		public FlowchartLayout()
		{
			orientation = Orientation.Vertical;
			splitGraph = true;
			branchPadding = 12;
			linkPadding = 4;
			nodeDistance = 20;
		}

		/// <summary>
		/// With IgnoreRepeatingLinks set, links that repeat another between the same nodes are
		/// kept out of the arranged graph.
		/// </summary>
		internal override DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, KeepGroupLayout, false, true, true, ignoreRepeatingLinks);
		}

		internal override IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			IGraph[] graphs = filterSingleNodeComponents(graph, diagram, splitGraph, false);
			return ArrangeGraphs(graphs,
				(component, progress) => new TreeLayoutArranger().Arrange(component, CreateOptions()), true);
		}

		/// <summary>
		/// The links take the routes of the layout; links that were cascading stay cascading.
		/// </summary>
		internal override void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
			Dictionary<DiagramLink, bool> wasCascading = new Dictionary<DiagramLink, bool>();
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null && !link.IsReflexive)
						wasCascading[link] = link.Shape == LinkShape.Cascading;
				}
			}

			ResetLinkShapes(components, LinkShape.Polyline);
			OffsetComponents(components, dx, dy);

			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link == null)
						continue;

					PointCollection points = link.ControlPoints;
					bool endsOverlap = points.Count > 1 && points[points.Count - 1] == points[points.Count - 2];
					adjustLinkEnds(link, true, endsOverlap);

					bool cascading;
					if (wasCascading.TryGetValue(link, out cascading) && cascading && link.ControlPoints.Count > 2)
					{
						points = link.ControlPoints.Clone();
						link.SilentSetShape(LinkShape.Cascading, points);
						link.CascadeStartHorizontal = Math.Abs(points[0].Y - points[1].Y) <= 1e-5f;
					}
					link.UpdateFromPoints();
				}
			}

			if (ignoreRepeatingLinks)
				ArrangeRepeatingLinks(graph);

			emptyProviders();
			UpdateLinks(diagram);
		}

		private TreeLayoutOptions CreateOptions()
		{
			TreeLayoutOptions options = new TreeLayoutOptions();
			options.Orientation = (RouteMode)orientation;
			options.BranchPadding = branchPadding;
			options.LinkPadding = linkPadding;
			options.NodeDistance = nodeDistance;
			return options;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Flowchart"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			get { return new SizeF(5, 5); }
		}

		/// <summary>
		/// Gets or sets whether each independent flowchart is arranged on its own.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		/// <summary>
		/// Gets or sets the direction the steps follow each other in.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent branches.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(12f)]
		public float BranchPadding
		{
			get { return branchPadding; }
			set { branchPadding = value; }
		}

		/// <summary>
		/// Gets or sets the distance between links that loop back.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(4f)]
		public float LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		/// <summary>
		/// Gets or sets the distance between consecutive steps.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(20f)]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether links that repeat another between the same nodes are left out of
		/// the layout and laid beside it.
		/// </summary>
		[Category("Settings")]
		[DefaultValue(false)]
		public bool IgnoreRepeatingLinks
		{
			get { return ignoreRepeatingLinks; }
			set { ignoreRepeatingLinks = value; }
		}

		private Orientation orientation;
		private bool splitGraph;
		private float branchPadding;
		private float linkPadding;
		private float nodeDistance;
		private bool ignoreRepeatingLinks;
	}
}
