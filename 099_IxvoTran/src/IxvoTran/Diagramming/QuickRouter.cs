using System;
using System.ComponentModel;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Routes links quickly: it first tries the fixed routes of a <see cref="PatternRouter"/>
	/// and otherwise searches the routing grid as the <see cref="GridRouter"/> does, but on a
	/// grid whose cells are coarser as <see cref="Granularity"/> says and without trying every
	/// pair of end points.
	/// </summary>
	/// <remarks>
	/// Written from its callers: the router type converter offers it among the routers of a
	/// diagram and creates it by name. The search grid of a coarse router has cells of twice the
	/// diagram's <see cref="RoutingOptions.GridSize"/>, of a normal one one and a half times,
	/// and of a fine one the grid size itself.
	/// </remarks>
	[TypeConverter(typeof(global::RouterTypeConverter))]
	public class QuickRouter : ILinkRouter
	{
		private Diagram diagram;
		private Granularity granularity = Granularity.CoarseGrained;
		private readonly PatternRouter patterns = new PatternRouter();
		private readonly GridRouter grid = new GridRouter();

		/// <summary>
		/// Initializes a new instance of the <see cref="QuickRouter"/> class.
		/// </summary>
		public QuickRouter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="QuickRouter"/> class for a diagram.
		/// </summary>
		public QuickRouter(Diagram diagram)
		{
			Diagram = diagram;
		}

		/// <summary>
		/// Gets or sets the diagram whose links are routed; when null, each link's own diagram is
		/// used.
		/// </summary>
		public Diagram Diagram
		{
			get { return diagram; }
			set
			{
				diagram = value;
				patterns.Diagram = value;
				grid.Diagram = value;
			}
		}

		/// <summary>
		/// Gets or sets how fine the search grid is.
		/// </summary>
		public Granularity Granularity
		{
			get { return granularity; }
			set { granularity = value; }
		}

		private float GridFactor
		{
			get
			{
				switch (granularity)
				{
					case Granularity.FineGrained: return 1;
					case Granularity.Normal: return 1.5f;
					default: return 2;
				}
			}
		}

		/// <summary>
		/// Routes a link: along a clear pattern if there is one, else through the search grid.
		/// </summary>
		public bool RouteLink(DiagramLink link, ConnectionPoint originConnection,
			ConnectionPoint destinationConnection, bool nowCreating)
		{
			if (patterns.RouteLink(link, originConnection, destinationConnection, nowCreating))
				return true;

			Diagram d = diagram ?? link.Parent;
			if (d == null)
				return false;

			// The grid router reads the diagram's options, so the coarser grid is set there for
			// the duration of the search and restored after it.
			RoutingOptions options = d.RoutingOptions;
			float gridSize = options.GridSize;
			bool farPoints = options.EvaluateFarPoints;
			try
			{
				options.GridSize = gridSize * GridFactor;
				options.EvaluateFarPoints = false;
				return grid.RouteLink(link, originConnection, destinationConnection, nowCreating);
			}
			finally
			{
				options.GridSize = gridSize;
				options.EvaluateFarPoints = farPoints;
			}
		}

		/// <summary>
		/// Routes each of the links; returns those that could not be routed.
		/// </summary>
		public DiagramLinkCollection RouteLinks(DiagramLinkCollection links)
		{
			DiagramLinkCollection failed = new DiagramLinkCollection();
			foreach (DiagramLink link in links)
				if (!RouteLink(link, link.OriginConnection, link.DestinationConnection, false))
					failed.Add(link);
			return failed;
		}
	}
}
