namespace IxvoTran.Diagramming.Layout
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Runtime.CompilerServices;
	using System.Threading.Tasks;
	using IxvoTran.Animations;
	using IxvoTran.Diagramming.Collections;
	using IxvoTran.Drawing;
	using IxvoTran.Graphs;
	using IxvoTran.Layout;


	/// <summary>
	/// Implements an orthogonal link routing algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Implements an orthogonal link routing algorithm.")]
	[ToolboxBitmap(typeof(OrthogonalRouter), "Layout.OrthogonalRouter")]
	public class OrthogonalRouter : Layout
	{
		/// <summary>
		/// Constructs an OrthogonalRouter instance.
		/// </summary>
		public OrthogonalRouter()
		{
			// GridSize only matters when BaseLayout is Grid, and the Orientation, Direction and
			// spacing values only matter for Layered. They are still always copied into the router
			// settings.
			GridSize = 100;
			BendDistance = 0;
			baseLayout = IxvoTran.Layout.BaseLayout.Custom;
			complexBundling = true;

			Orientation = Diagramming.Layout.Orientation.Vertical;
			Direction = Diagramming.Layout.Direction.Straight;
			LayerDistance = 25;
			NodeDistance = 20;
			PutEndPointsAtNodeBorders = false;
			StartOrientation = Diagramming.Orientation.Auto;
			EndOrientation = Diagramming.Orientation.Auto;
		}

		internal override bool ArrangeLinks(
			Diagram diagram,
			DiagramItemCollection items,
			float geotechMargin,
			float deltaMove)
		{
			PrepareDiagramForRouting(diagram);

			// create a graph instance
			DiagramGraph graph = CreateGraphInstance(diagram, items);

			// Complex bundling only runs when a base layout other than Custom is chosen; the
			// constructor sets Custom, so by default the flag has no effect.
			bool performComplexBundling = complexBundling && !(baseLayout == IxvoTran.Layout.BaseLayout.Custom);
			IGraph[] partitions = GetPartitions(graph, diagram, performComplexBundling, false);

			GraphLayoutHelper router = GetRouterInstance();
			LayeredLayoutSettings options = GetRouterOptions();
			InitializeRouterOptions();

			// All partitions get their base layout and shape partitions in this first pass. Only
			// after that does the router process any partition, so no partition is routed against
			// neighbours that are not yet arranged.
			foreach (DiagramGraph partition in partitions)
			{
				ApplyBaseLayout(partition);
				CreateShapePartitions(partition);
			}

			foreach (DiagramGraph partition in partitions)
			{
				// With Anchoring.Keep the static ProcessingDuringAnchoredLayout flag is raised for
				// the anchored pass. It is cleared after every partition, so it never carries over
				// into the stub rerouting or later layouts.
				if (Anchoring == Anchoring.Keep)
				{
					GraphLink.ProcessingDuringAnchoredLayout = true;
					
					router.ApplyBaseLayout(
						partition, options, baseLayout, null, true);
				}
				else
				{
					router.ApplyBaseLayout(
						partition, options, baseLayout, null, false);

					// Without kept anchors, each link in the partition is flattened to one
					// polyline segment after its base layout. The later rerouting then starts from
					// a plain shape.
					ResetLinkStyle(partition);
				}

				// The partition offset must be applied before the links are updated. Otherwise the
				// routes would be committed in partition-local coordinates.
				partition.ApplyOffset();

				foreach (ILinkOwner link in partition.Links)
					Layout.UpdateLinkAfterRouting(link, true, true);

				GraphLink.ProcessingDuringAnchoredLayout = false;
			}
			
			DiagramGraph stubsPartition = new DiagramGraph(
				diagram, items, true, false, false);

			// Stub links are rerouted across the whole diagram in one partition, after every
			// partition has had its base layout and offset applied.
			if (Anchoring == Anchoring.Keep)
			{
				// temporarily modify anchoring to ignore
				// in subsequent anchors recalculation
				Anchoring backupAnchoring = diagram.RoutingOptions.Anchoring;
				// The diagram-wide anchoring is switched to Ignore only for the RerouteLinks call,
				// so anchors are not recalculated while kept anchors are being honoured. It is
				// then restored to the value saved just before.
				diagram.RoutingOptions.Anchoring = Anchoring.Ignore;
								
				router.RerouteLinks(
					stubsPartition, options, baseLayout, true, diagram.RoutingOptions, Layout.CreateAnchoredRoute);

				// restore original anchoring
				diagram.RoutingOptions.Anchoring = backupAnchoring;
			}
			else
			{
				router.RerouteLinks(
					stubsPartition, options, baseLayout, false, diagram.RoutingOptions, Layout.CreateRoute);

				// End points are moved onto node outlines only in the non-anchored branch. With
				// Anchoring.Keep this setting is not applied. Links marked IgnoreLayout are left
				// untouched.
				if (PutEndPointsAtNodeBorders)
				{
					foreach (DiagramLink link in diagram.Links)
					{
						if (!link.IgnoreLayout)
							Layout.MoveEndPointsToShapes(link);
					}
				}
			}			

			stubsPartition.ApplyOffset();

			foreach (ILinkOwner link in stubsPartition.Links)
				Layout.UpdateLinkAfterRouting(link, false, true);

			// The backed-up data is restored before the diagram cleanup runs.
			RestoreBackedUpData();
			
			PerformCleanupAfterRouting(diagram);

			return true;
		}

		/// <summary>
		/// The animation parameters are not used; the animated variant performs the same immediate
		/// arrangement.
		/// </summary>
		internal override bool ArrangeLinksAnimated(
			Diagram diagram, 
			DiagramItemCollection items, 
			int steps, 
			AnimationType type, 
			EasingType easing,
			float geotechMargin,
			float deltaMove)
		{
			return ArrangeLinks(diagram, items, geotechMargin, deltaMove);
		}

#pragma warning disable 1998
		/// <summary>
		/// This runs synchronously on the calling thread and returns a completed task. The
		/// await-less warning 1998 is suppressed for that reason.
		/// </summary>
		internal override async Task<bool> ArrangeLinksAsync(
			Diagram diagram, 
			DiagramItemCollection items,
			float geotechMargin = 0,
			float deltaMove = 0)
		{
			return this.ArrangeLinks(diagram, items, geotechMargin, deltaMove);
		}
#pragma warning restore 1998

		/// <summary>
		/// Gets the default value for the Margin property.
		/// </summary>
		protected internal override SizeF DefaultMarginValue
		{
			// The default margin is 10 units on both axes.
			get { return new SizeF(10, 10); }
		}

		/// <summary>
		/// Gets or sets how far from its adjacent node a link should bend.
		/// </summary>
		/// <remarks>
		/// Unless BaseLayout is set to Grid, the distance between a bend point and its
		/// graph node will be approximately equal to BendDistance.
		/// </remarks>
		[Category("Settings")]
		[Description("Gets or sets how far from its adjacent node a link should bend.")]
		[DefaultValue(typeof(float), "0")]
		public float BendDistance
		{
			get { return bendDistance; }
			set { bendDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent grid points when BaseLayout is set to Grid.
		/// </summary>
		/// <remarks>Each grid point has two coordinates 
		/// which are multiples of the GridSize value.</remarks>
		[Category("Settings")]
		[Description("The distance between adjacent grid points when BaseLayout is set to Grid.")]
		[DefaultValue(typeof(float), "100")]
		public float GridSize
		{
			get { return gridSize; }
			set { gridSize = value; }
		}
		
		/// <summary>
		/// Gets or sets the seed value for the random numbers used in the layout.
		/// </summary>
		/// <remarks>
		/// You can use this property to force to generate deterministic layouts, 
		/// for example for a project where you need to take screenshots 
		/// for the help, documentation etc.
		/// </remarks>
		[Browsable(false)]
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return randomSeed; }
			set { randomSeed = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the arranged diagram when BaseLayout is set to Layered.
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Gets or sets the direction of the arranged diagram when BaseLayout is set to Layered.
		/// </summary>
		[Category("Settings")]
		[Description("The direction of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(typeof(Direction), "Straight")]
		public Direction Direction
		{
			get { return direction; }
			set { direction = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between layer axis lines.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between layer axis lines.")]
		[DefaultValue(typeof(float), "25")]
		public float LayerDistance
		{
			get { return layerDistance; }
			set { layerDistance = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between adjacent nodes in a layer.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between adjacent nodes in a layer.")]
		[DefaultValue(typeof(float), "20")]
		public float NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}

		/// <summary>
		/// Gets or sets whether the end points of a link should be placed at the outlines of the nodes connected by that link.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the end points of a link should be placed at the outlines of the nodes connected by that link.")]
		[DefaultValue(typeof(bool), "False")]
		public bool PutEndPointsAtNodeBorders
		{
			get { return putEndPointsAtNodeBorders; }
			set { putEndPointsAtNodeBorders = value; }
		}

		/// <summary>
		/// Get or set the orientation of the first segment in a route (from outlet to inlet, regardless of diagram flow direction).
		/// </summary>
		/// <remarks>By setting an orientation here, affects anchoring on the outlet node.</remarks>
		[Description("Specifies the orientation of the first segment in a route.")]
		[DefaultValue(typeof(Diagramming.Orientation), "Auto")]
		public Diagramming.Orientation StartOrientation
		{
			get { return startOrientation; }
			set { startOrientation = value; }
		}

		/// <summary>
		/// Get or set the orientation of the last segment in a route (from outlet to inlet, regardless of diagram flow direction).
		/// </summary>
		/// <remarks>By setting an orientation here, affects anchoring on the inlet node.</remarks>
		[Description("Specifies the orientation of the last segment in a route.")]
		[DefaultValue(typeof(Diagramming.Orientation), "Auto")]
		public Diagramming.Orientation EndOrientation
		{
			get { return endOrientation; }
			set { endOrientation = value; }
		}

		public override string Name
		{
			get { return StringDecoder.Lookup(6836); }
		}

		private GraphLayoutHelper GetRouterInstance()
		{
			return new GraphLayoutHelper();
		}

		/// <summary>
		/// A new settings object is built on every run from the current property values. Changes
		/// made to properties during a run therefore do not affect it. Direction and Orientation
		/// are passed by numeric cast into LinkStyle and RouteMode, so their underlying values must
		/// line up.
		/// </summary>
		private LayeredLayoutSettings GetRouterOptions()
		{
			return new LayeredLayoutSettings
			{
				GridSize = GridSize,
				BendDistance = BendDistance,
				Margins = Margins,
				NodeDistance = NodeDistance,
				LayerDistance = LayerDistance,
				GraphDirection = (global::LinkStyle)Direction,
				GraphOrientation = (RouteMode)Orientation,
				RandomSeed = RandomSeed,
				StartOrientation = StartOrientation,
				EndOrientation = EndOrientation,
			};
		}

		// Resets each link to a single-segment polyline and updates its intersections
		private void ResetLinkStyle(DiagramGraph diagramGraph)
		{
			foreach (ILinkOwner link in diagramGraph.Links)
			{
				DiagramLink diagramLink = link.Owner as DiagramLink;

				if (diagramLink != null)
				{
					diagramLink.Shape = LinkShape.Polyline;
					diagramLink.SegmentCount = 1;
					diagramLink.UpdateIntersections();
				}
			}
		}

		// settings
		private IxvoTran.Layout.BaseLayout baseLayout;
		private float bendDistance;
		private float gridSize;
		private int randomSeed;
		private bool complexBundling;
		private Orientation orientation;
		private Direction direction;
		private float layerDistance;
		private float nodeDistance;
		private bool putEndPointsAtNodeBorders;
		private Diagramming.Orientation startOrientation;
		private Diagramming.Orientation endOrientation;
	}
}
