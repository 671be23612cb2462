/*
 * Lays out a diagram as a decision tree. SplitGraphs splits it into subgraphs with SortGraphs and
 * routes each one with an OrthogonalRouter2 set up from this layout's spacing, orientation and
 * optional start node. It then aligns every subgraph and packs them with
 * ApplyMinimalAreaPlacement. ApplyArrangement moves the items into place at once, and
 * ApplyAnimatedArrangement moves them through animations. Both finish in ArrangeLinks, which clips
 * link ends to node outlines and then calls ReportItemLayouts and EndArrange3.
 */
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Threading.Tasks;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Arranges diagram description trees in Decision Layout style.
	/// </summary>
	public class DecisionLayout : Layout
	{
		/// <summary>
		/// Initializes a new instance of the DecisionLayout class.
		/// </summary>
		public DecisionLayout()
		{
			// These starting values match the DefaultValue attributes on the properties: Vertical,
			// 15, 15 and 2.
			orientation = Orientation.Vertical;
			horzPadding = 15;
			vertPadding = 15;
			linkPadding = 2;
		}

		internal override DiagramLayout CreateGraphContext(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramItemCollection items)
		{
			var graph = new DiagramLayout(
				diagram, 
				items, 
				KeepGroupLayout, 
				false, 
				true, 
				true, 
				false);
			return graph;
		}
		
		internal override IDiagramModel[] SplitGraphs(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramLayout graph, 
			bool animate)
		{
			IDiagramModel[] subgraphs = SortGraphs(
				graph, 
				diagram, 
				true, 
				false);
			// Nodes and links are collected for each subgraph before any routing, so every
			// subgraph has its own item lists when the router receives it.
			foreach (DiagramLayout subgraph in subgraphs)
			{
				CollectNodes(subgraph);
				CollectLinks(subgraph);
			}
			
			// The parallel path runs only when it is enabled and there are at least two subgraphs.
			// A single subgraph always takes the sequential path, which is the one that reports
			// progress.
			if (EnableParallelism && subgraphs.Length > 1)
			{
				try
				{
					var parallelOptions = new ParallelOptions
					{
						MaxDegreeOfParallelism = this.MaxDegreeOfParallelism
					};

					// Each task calls DecisionLayoutComponent, which builds its own router and
					// options, so no routing objects are shared between threads.
					Parallel.ForEach(subgraphs.Cast<DiagramLayout>(), parallelOptions, (subgraph) => {
						DecisionLayoutComponent(subgraph);
					});
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				var router = CreateRouter();
				var layoutOptions = CreateOptions();
				var progress = CreateProgressCallback();
				foreach (DiagramLayout subgraph in subgraphs)
				{
					// A single options object is reused for every subgraph, so the start entry is
					// cleared first. Otherwise an entry found for an earlier subgraph would carry
					// into later ones.
					layoutOptions.StartNode = null;
					if(StartNode != null)
					{
						layoutOptions.StartNode = FindNodeEntry(subgraph, StartNode);
					}

					router.RouteWithOptions(
						subgraph,
						layoutOptions,
						progress);
				}
			}
			
			// Alignment and packing happen only after every subgraph is routed, whichever path
			// ran.
			foreach (DiagramLayout subgraph in subgraphs)
				AlignGraph(subgraph, true);

			ApplyMinimalAreaPlacement();
			return subgraphs;
		}

		internal override void ApplyArrangement(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramLayout graph, 
			IDiagramModel[] subgraphs,
			double root_x, 
			double root_y)
		{
			// The arranged links are set to polylines with both anchors at -1 before any nodes
			// move.
			foreach (var link in GetArrangedLinks(subgraphs))
			{
				link.Shape = LinkShape.Polyline;
				link.OriginAnchor = -1;
				link.DestinationAnchor = -1;
			}
			
			foreach (var component in subgraphs)
			{
				var subgraph = (DiagramLayout)component;
				subgraph.AnchorPoint = new Point(root_x, root_y);
				subgraph.RefreshPositions();
			}
			
			ArrangeLinks(diagram, graph, subgraphs);
		}

		void ArrangeLinks(
			IxvoTran.Diagramming.Diagram diagram, 
			DiagramLayout graph,
			IDiagramModel[] subgraphs)
		{
			foreach (var component in subgraphs)
			{
				var subgraph = (DiagramLayout)component;
				// Each item in the subgraph's layers is checked, and only items that wrap a
				// DiagramLink are handled.
				foreach(LayoutItemBase link in subgraph.layers)
				{
					DiagramLink diagramLink = link.Item as DiagramLink;
					if(diagramLink != null)
					{
						// For a dirty link, only the first and last points change. Each end slides
						// along its end segment to the node's center line and is then clipped to
						// the node's outline. For example, with start (10,50), next point (80,50)
						// and an origin center at (30,40), both points have Y 50, so the probe
						// point is (30,50), intersected toward (80,50).
						if(link.Dirty)
						{
							Point start = diagramLink.Points[0];
							Point end = diagramLink.Points[1];
							Point bendStart = diagramLink.Points[diagramLink.Points.Count - 2];
							Point bendEnd = diagramLink.Points[diagramLink.Points.Count - 1];

							// Two points count as level when their Y values differ by less than
							// 0.001.
							bool startLinkVertical = Math.Abs(start.Y - end.Y) < 0.001;
							bool endLinkVertical = Math.Abs(bendEnd.Y - bendStart.Y) < 0.001;

							if(startLinkVertical)
								start = diagramLink.OriginConnection.GetIntersection(new Point(diagramLink.Origin.GetCenter().X, start.Y), end);
							else
								start = diagramLink.OriginConnection.GetIntersection(new Point(start.X, diagramLink.Origin.GetCenter().Y), end);

							if(endLinkVertical)
								bendEnd = diagramLink.DestinationConnection.GetIntersection(new Point(diagramLink.Destination.GetCenter().X, bendEnd.Y), bendStart);
							else
								bendEnd = diagramLink.DestinationConnection.GetIntersection(new Point(bendEnd.X, diagramLink.Destination.GetCenter().Y), bendStart);

							diagramLink.Points[0] = start;
							diagramLink.Points[diagramLink.Points.Count - 1] = bendEnd;

							// The adjusted end points are written back before this call, so the
							// link rebuilds itself from the clipped path.
							diagramLink.UpdateFromPoints(false);
						}
						else
						{
							// A link that is not dirty is routed again by the link itself and then
							// set to one segment.
							diagramLink.Route();
							diagramLink.SegmentCount = 1;
						}
					}
				}
			}
			
			// This runs once, after every subgraph's links are handled.
			ReportItemLayouts();
			EndArrange3(diagram);
		}
		
		internal override void ApplyAnimatedArrangement(
			Diagram diagram, 
			DiagramLayout graph, 
			IDiagramModel[] subgraphs,
			AnimationOptions options,
			double root_x,
			double root_y)
		{
			// Counts the subgraphs still animating. ArrangeLinks runs only when the last one
			// finishes.
			int pendingCount = subgraphs.Length;
			
			foreach (DiagramLayout subgraph in subgraphs)
			{
				int remaining = 0;
				
				List<Animation> animations = new List<Animation>();
				subgraph.AnchorPoint = new Point(root_x, root_y);
				subgraph.AnimatePositions(false, options, animations);
				
				// A part that yields no animations runs the handler at once.
				remaining = animations.Count;
				// The handler captures this iteration's remaining counter and subgraph, so each
				// subgraph tracks its own animations.
				EventHandler onComplete = delegate(object sender, EventArgs e)
				{
					remaining--;
					if(remaining == 0)
					{
						foreach(LayoutItemBase link in subgraph.layers)
						{
							DiagramLink diagramLink = link.Item as DiagramLink;
							if(diagramLink != null)
							{
								diagramLink.Shape = LinkShape.Polyline;
								diagramLink.OriginAnchor = -1;
								diagramLink.DestinationAnchor = -1;
							}

							// After the animations end, each layer item is shifted by the root
							// offset.
							link.MoveBy(root_x, root_y);
						}
						
						pendingCount--;
						if(pendingCount == 0)
						{
							ArrangeLinks(diagram, graph, subgraphs);
						}
					}
				};
				foreach (Animation anim in animations)
				{
					// The handler is attached before Start, so a completion cannot be missed.
					anim.AnimationComplete += onComplete;
					anim.Start();
				}
				if (animations.Count == 0)
				{
					// Setting the counter to one lets the single direct call bring it to zero.
					remaining = 1;
					onComplete(null, EventArgs.Empty);
				}
			}
		}
		
		OrthogonalRouter2 CreateRouter()
		{
			return new OrthogonalRouter2();
		}
		
		LayoutOptions CreateOptions()
		{
			// Margins becomes the node size, and Orientation is cast straight to FlowDirection.
			// The two paddings and the link padding become the router's spacings.
			return new LayoutOptions
			{
				NodeSize = Margins,
				LayoutMode = (FlowDirection)Orientation,
				HorizontalSpacing = HorizontalPadding,
				VerticalSpacing = VerticalPadding,
				SegmentSpacing = LinkPadding
			};
		}
		
		/// <summary>
		/// Executes Decision layout.
		/// </summary>
		/// <param name="graph">The graph to arrange.</param>
		private void DecisionLayoutComponent(DiagramLayout graph)
		{
			// Fresh options are built on every call, so no earlier start entry needs clearing.
			var router = CreateRouter();
			var layoutOptions = CreateOptions();
			if(StartNode != null)
			{
				layoutOptions.StartNode = FindNodeEntry(graph, StartNode);
			}

			router.Route(graph, layoutOptions);
		}

		/// <summary>
		/// Gets the name of this layout instance.
		/// </summary>
		public override string Name
		{
			get { return "Decision layout"; }
		}

		/// <summary>
		/// Gets the default value of Layout.Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			// The default margin is 5 by 5.
			get { return new Size { Width = 5, Height = 5 }; }
		}

		/// <summary>
		/// Gets or sets the orientation of the arranged diagram.
		/// </summary>
		/// <remarks>
		/// If set to Vertical, layers in the arranged graph are placed from top to bottom.
		/// Otherwise, if the value of the property is Horizontal, layers are placed
		/// from left to right.
		/// </remarks>
		[Category("Settings")]
		[Description("The orientation of the arranged diagram.")]
		[DefaultValue(Orientation.Vertical)]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the starting node of the decision tree.
		/// </summary>
		[DefaultValue(null)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public DiagramNode StartNode
		{
			get { return startNode; }
			set { startNode = value; }
		}

		/// <summary>
		/// Gets or sets the horizontal distance between adjacent nodes.
		/// </summary>
		[Category("Settings")]
		[Description("The horizontal distance between adjacent nodes.")]
		[DefaultValue(15d)]
		public double HorizontalPadding
		{
			get { return horzPadding; }
			set { horzPadding = value; }
		}
		
		/// <summary>
		/// Gets or sets the vertical distance between adjacent nodes.
		/// </summary>
		[Category("Settings")]
		[Description("The vertical distance between adjacent nodes.")]
		[DefaultValue(15d)]
		public double VerticalPadding
		{
			get { return vertPadding; }
			set { vertPadding = value; }
		}
		
		/// <summary>
		/// Gets or sets the distance between parallel links.
		/// </summary>
		[Category("Settings")]
		[Description("The distance between parallel links.")]
		[DefaultValue(2d)]
		public double LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		Orientation orientation;
		DiagramNode startNode;
		double horzPadding;
		double vertPadding;
		double linkPadding;
	}
}
