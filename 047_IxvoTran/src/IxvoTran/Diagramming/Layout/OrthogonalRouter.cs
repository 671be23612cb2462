using System.ComponentModel;
using System.Linq;
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;
using Microsoft.Maui.Graphics;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Top-level layout class, which can create both orthogonal and straight-line routes.
	/// </summary>
	public class OrthogonalRouter : Layout
	{
		private IxvoTran.Layout.BaseLayout baseLayout;
		private double bendDistance;
		private double gridSize;
		private int randomSeed;
		private bool routeStraight;
		private IxvoTran.Diagramming.Layout.Orientation orientation;
		private IxvoTran.Diagramming.Layout.Direction direction;
		private double layerDistance;
		private double nodeDistance;
		private bool putEndpointsAtNodeBorders;
		private IxvoTran.Diagramming.Orientation startOrientation;
		private IxvoTran.Diagramming.Orientation endOrientation;

		/// <summary>
		/// Initializes a new instance of OrthogonalRouter.
		/// </summary>
		public OrthogonalRouter()
		{
			this.gridSize = 100;
			bendDistance = 0.0;
			this.baseLayout = IxvoTran.Layout.BaseLayout.Custom;
			routeStraight = true;
			orientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
			direction = IxvoTran.Diagramming.Layout.Direction.Straight;
			layerDistance = 25;
			nodeDistance = 20;
			putEndpointsAtNodeBorders = false;
			startOrientation = IxvoTran.Diagramming.Orientation.Auto;
			endOrientation = IxvoTran.Diagramming.Orientation.Auto;
		}

		/// <summary>
		/// Runs the chosen base layout on each part, routes the links inside each part, then routes
		/// every link again over the whole diagram.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, DiagramItemCollection items, double ignored1, double ignored2)
		{
			BeginArrange2(diagram);

			DiagramLayout graph = CreateGraphContext(diagram, items);
			// Parts are split only for straight routing with a base layout other than Custom;
			// otherwise the whole diagram is routed as one part.
			bool split = routeStraight && !(this.baseLayout == IxvoTran.Layout.BaseLayout.Custom);

			IDiagramModel[] graphs = SortGraphs(graph, diagram, split, false);

			LayoutRouter router = MakeLinkRouter();
			DiagramOptions options = MakeLinkRouterOptions();

			// The returned callback is not used; the routing reports no progress.
			CreateProgressCallback();

			foreach (DiagramLayout subgraph in graphs)
			{
				CollectNodes(subgraph);
				CollectLinks(subgraph);
			}
			foreach (DiagramLayout subgraph in graphs)
			{
				// With Anchoring.Keep, link arrangement is switched off while the router runs, so
				// the anchored ends are not moved.
				if (Anchoring == Anchoring.Keep)
				{
					LinkLayoutItem2.SuppressArrange = true;
					router.ApplyLayout(subgraph, options, this.baseLayout, null, true);

				}
				else
				{
					router.ApplyLayout(subgraph, options, this.baseLayout, null, false);
					// Without kept anchoring, each link becomes a single straight segment before
					// the orthogonal pass below.
					StraightenLinks(subgraph);
				}

				subgraph.RefreshPositions();

				foreach (LayoutItemBase edge in subgraph.layers)
				{
					RouteOrthogonal(edge, true, true);
				}
				// This is reset after every part, so the suppression never outlasts the part it
				// was set for.
				LinkLayoutItem2.SuppressArrange = false;
			}

			// The final routing pass works over a new layout that holds all items, not over the
			// separate parts.
			DiagramLayout fullGraph = new DiagramLayout(diagram, items, true, false, false);

			if (Anchoring == Anchoring.Keep)
			{
				Anchoring savedAnchoring = diagram.RoutingOptions.Anchoring;
				// The diagram's anchoring is turned off only for the final pass and restored right
				// after, so the setting is left as the caller had it.
				diagram.RoutingOptions.Anchoring = Anchoring.Ignore;
				router.RouteAllEdges(fullGraph, options, this.baseLayout, true, diagram.RoutingOptions, ArrangeOrthogonalLinkEnds);
				diagram.RoutingOptions.Anchoring = savedAnchoring;
			}
			else
			{
				router.RouteAllEdges(fullGraph, options, this.baseLayout, false, diagram.RoutingOptions, ArrangeOrthogonalLink);

				// Links are moved to node outlines only when anchoring is not kept; links marked
				// IgnoreLayout are left untouched.
				if (putEndpointsAtNodeBorders)
				{
					foreach (DiagramLink link in diagram.Links)
					{
						if (!link.IgnoreLayout)
							RouteLinkBetweenOutlines(link);
					}
				}
			}
			fullGraph.RefreshPositions();

			foreach (LayoutItemBase edge in fullGraph.layers)
			{
				RouteOrthogonal(edge, false, true);
			}

			ReportItemLayouts();
			EndArrange3(diagram);

			return true;
		}

		/// <summary>
		/// The animation settings are ignored; the routing runs at once, without animation.
		/// </summary>
		internal override bool ArrangeAnimatedCore(Diagram diagram, DiagramItemCollection items, int animationRate, IxvoTran.Animations.AnimationType animType, IxvoTran.Animations.EasingType easingType, double ignored1, double ignored2)
		{
			return ArrangeCore(diagram, items, ignored1, ignored2);
		}

		/// <summary>
		/// Runs synchronously on the calling thread; the returned task is already finished.
		/// </summary>
		internal override async Task<bool> ArrangeCoreAsync(Diagram diagram, DiagramItemCollection items, double ignored1 = 0, double ignored2 = 0)
		{
			return ArrangeCore(diagram, items, ignored1, ignored2);
		}

		private LayoutRouter MakeLinkRouter()
		{
			return new LayoutRouter();
		}

		private DiagramOptions MakeLinkRouterOptions()
		{
			return new DiagramOptions
			{
				Gap = this.gridSize,
				Factor = bendDistance,
				NodeSize = Margins,
				Interval = nodeDistance,
				Offset = layerDistance,
				ShapeKind = (OnOffState)direction,
				Direction = (FlowDirection)orientation,
				Level = randomSeed,
				SourceOrientation = startOrientation,
				TargetOrientation = endOrientation
			};
		}

		/// <summary>
		/// Turns every link into a one-segment polyline and updates its intersections.
		/// </summary>
		private void StraightenLinks(DiagramLayout graph)
		{
			foreach (LayoutItemBase edge in graph.layers)
			{
				DiagramLink link = edge.Item as DiagramLink;
				if (link != null)
				{
					link.Shape = LinkShape.Polyline;
					link.SegmentCount = 1;
					link.UpdateIntersections();
				}
			}
		}

		/// <summary>
		/// Gets the layout name.
		/// </summary>
		public override string Name
		{
			get { return "Orthogonal router"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(10, 10); }
		}

		/// <summary>
		/// Gets or sets how far from the adjacent node each route should bend.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets how far from its adjacent node a link should bend.")]
		[DefaultValue(typeof(double), "0")]
		public double BendDistance
		{
			get { return bendDistance; }
			set { bendDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between two adjacent nodes in the grid.
		/// </summary>
		/// <remarks>
		/// This property is used when BaseLayout is set to Grid.
		/// </remarks>
		[Category("Settings")]
		[Description("The distance between adjacent grid points when BaseLayout is set to Grid.")]
		[DefaultValue(100d)]
		public double GridSize
		{
			get { return this.gridSize; }
			set { this.gridSize = value; }
		}

		/// <summary>
		/// Gets or sets the starting value for the random numbers generated by the layout.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return randomSeed; }
			set { randomSeed = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the arranged diagram.
		/// </summary>
		/// <remarks>
		/// This property is used when BaseLayout is set to Layered.
		/// </remarks>
		[Category("Settings")]
		[Description("The orientation of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(typeof(IxvoTran.Diagramming.Layout.Orientation), "Vertical")]
		public IxvoTran.Diagramming.Layout.Orientation Orientation
		{
			get { return this.orientation; }
			set { this.orientation = value; }
		}

		/// <summary>
		/// Gets or sets the direction of flow of the links.
		/// </summary>
		/// <remarks>
		/// This property is used when BaseLayout is set to Layered.
		/// </remarks>
		[Category("Settings")]
		[Description("The direction of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(typeof(IxvoTran.Diagramming.Layout.Direction), "Straight")]
		public IxvoTran.Diagramming.Layout.Direction Direction
		{
			get { return this.direction; }
			set { this.direction = value; }
		}

		/// <summary>
		/// Gets or sets the distance between axises of the layers.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between layer axis lines.")]
		[DefaultValue(25d)]
		public double LayerDistance
		{
			get { return this.layerDistance; }
			set { this.layerDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between a node in the same layer.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between adjacent nodes in a layer.")]
		[DefaultValue(20d)]
		public double NodeDistance
		{
			get { return this.nodeDistance; }
			set { this.nodeDistance = value; }
		}

		/// <summary>
		///  Gets or sets whether to shorten the link endings into node borders.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the end points of a link should be placed at the outlines of the nodes connected by that link.")]
		[DefaultValue(false)]
		public bool PutEndPointsAtNodeBorders
		{
			get { return this.putEndpointsAtNodeBorders; }
			set { this.putEndpointsAtNodeBorders = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the first segment in a route.
		/// </summary>
		[Description("Specifies the orientation of the first segment in a route.")]
		[DefaultValue(typeof(IxvoTran.Diagramming.Orientation), "Auto")]
		public IxvoTran.Diagramming.Orientation StartOrientation
		{
			get { return this.startOrientation; }
			set { this.startOrientation = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the last segment in a route.
		/// </summary>
		[Description("Specifies the orientation of the last segment in a route.")]
		[DefaultValue(typeof(IxvoTran.Diagramming.Orientation), "Auto")]
		public IxvoTran.Diagramming.Orientation EndOrientation
		{
			get { return this.endOrientation; }
			set { this.endOrientation = value; }
		}
	}
}
