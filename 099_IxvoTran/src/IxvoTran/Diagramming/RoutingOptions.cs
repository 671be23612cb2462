using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The settings of a diagram's link router: the costs RouteFinder weighs routes by, the grid
	/// it routes on, how link ends are anchored and when links are routed again. Written from its
	/// callers (GridRouter, CompositeRouter, RoutingGrid, OrthogonalRouter, RouteFinder through
	/// IxvoTran.Layout.RoutingOptions, the view's rotate and scale controller).
	/// </summary>
	public class RoutingOptions : IxvoTran.Layout.RoutingOptions
	{
		private Diagram diagram;
		private byte lengthCost = 2;
		private byte turnCost = 20;
		private byte crossingCost = 0;
		private byte nodeVicinityCost = 20;
		private float nodeVicinitySize = 3;
		private float gridSize = 2;
		private Anchoring anchoring = Anchoring.Keep;
		private bool avoidOverlaps;
		private bool evaluateFarPoints;
		private RerouteLinks triggerRerouting = RerouteLinks.WhenModified;

		/// <summary>
		/// Initializes the routing options of a diagram.
		/// </summary>
		public RoutingOptions(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Gets or sets the cost of each grid cell a route passes.
		/// </summary>
		public byte LengthCost
		{
			get { return lengthCost; }
			set { lengthCost = value; }
		}

		/// <summary>
		/// Gets or sets the cost of each turn of a route.
		/// </summary>
		public byte TurnCost
		{
			get { return turnCost; }
			set { turnCost = value; }
		}

		/// <summary>
		/// Gets or sets the cost of crossing another link.
		/// </summary>
		public byte CrossingCost
		{
			get { return crossingCost; }
			set { crossingCost = value; }
		}

		/// <summary>
		/// Gets or sets the extra cost of cells near nodes, which keeps routes apart from them.
		/// </summary>
		public byte NodeVicinityCost
		{
			get { return nodeVicinityCost; }
			set { nodeVicinityCost = value; }
		}

		/// <summary>
		/// Gets or sets how far from nodes the vicinity cost applies.
		/// </summary>
		public float NodeVicinitySize
		{
			get { return nodeVicinitySize; }
			set { nodeVicinitySize = value; }
		}

		/// <summary>
		/// Gets or sets the size of the grid cells routes are found on.
		/// </summary>
		public float GridSize
		{
			get { return gridSize; }
			set { gridSize = value; }
		}

		/// <summary>
		/// Gets or sets how routed links treat the anchor points of their nodes.
		/// </summary>
		public Anchoring Anchoring
		{
			get { return anchoring; }
			set { anchoring = value; }
		}

		/// <summary>
		/// Gets whether anchor points are ignored.
		/// </summary>
		[Browsable(false)]
		public bool IgnoreAnchoring
		{
			get { return anchoring == Anchoring.Ignore; }
		}

		/// <summary>
		/// Gets or sets whether routes avoid running along other links.
		/// </summary>
		public bool AvoidOverlaps
		{
			get { return avoidOverlaps; }
			set { avoidOverlaps = value; }
		}

		/// <summary>
		/// Gets or sets whether every pair of end points on the nodes' outlines is tried and the
		/// shortest route kept.
		/// </summary>
		public bool EvaluateFarPoints
		{
			get { return evaluateFarPoints; }
			set { evaluateFarPoints = value; }
		}

		/// <summary>
		/// Gets or sets when links are routed again.
		/// </summary>
		public RerouteLinks TriggerRerouting
		{
			get { return triggerRerouting; }
			set { triggerRerouting = value; }
		}

		/// <summary>
		/// Gets the diagram the options belong to.
		/// </summary>
		[Browsable(false)]
		public Diagram Diagram
		{
			get { return diagram; }
		}
	}
}
