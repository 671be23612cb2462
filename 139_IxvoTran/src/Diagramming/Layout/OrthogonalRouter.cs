using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Collections;
using System.Runtime.InteropServices;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements an orthogonal link routing algorithm.
	/// </summary>
	[ComVisible(true)]
	[Description("Implements an orthogonal link routing algorithm.")]
	public class OrthogonalRouter : Layout
	{
		#region Layout Members

		/// <summary>
		/// Initializes a new instance of the <b>OrthogonalRouter</b> class.
		/// </summary>
		public OrthogonalRouter()
		{
			this._gridSize = 96;
			this._bendDistance = 0;
			this._baseLayout = BaseLayout.Custom;
			this._splitGraph = true;
			_orientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
			_direction = IxvoTran.Diagramming.Layout.Direction.Straight;
			_layerDistance = 96;
			_nodeDistance = 96;
			_putEndPointsAtNodeBorders = false;
			_startOrientation = IxvoTran.Diagramming.Orientation.Auto;
			_endOrientation = IxvoTran.Diagramming.Orientation.Auto;
		}

		/// <summary>
		/// Overloads the ArrangeCore() method.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			// Virtualizing diagrams are not routed; returning false reports that no layout was
			// done.
			if (diagram is VirtualizingDiagram)
				return false;

			StartLayout(diagram);

			FCGraph graph = BuildGraph(diagram, items);

			// With a Custom base layout the graph is never split, whatever SplitGraph says, so the
			// whole graph is routed as a single unit.
			bool split = _splitGraph && !(this._baseLayout == BaseLayout.Custom);
			IxvoTran.Layout.IGraph[] graphs = Split(graph, diagram, split, false);


			// create a router object
			IxvoTran.Layout.OrthogonalRouter layouter = CreateLayout();

			// create layout info object
			OrthogonalRouterInfo layouInfo = CreateLayoutInfo();

			// create a progress delegate to display the progress of the algorithm
			IxvoTran.Layout.LayoutProgress progress = CreateProgressDelegate();

			foreach (FCGraph g in graphs)
			{
				RegisterNodes(g);
				RegisterLinks(g);
			}

			// arrange each subgraph independently on the virtual grid
			foreach (FCGraph g in graphs)
			{
				// arrange the graph
				if (this.Anchoring == IxvoTran.Diagramming.Anchoring.Keep)
				{
					layouter.Arrange(g, layouInfo, _baseLayout, null, true);
				}
				else
				{
					// Without Keep, links are routed without fixed ends and then reset to straight
					// single-segment polylines before the full-graph routing below.
					layouter.Arrange(g, layouInfo, _baseLayout, null, false);
					ResetLinkStyle(g);
				}

				// Sync must run before the cascading orientation is set, so the links see the
				// positions produced by this pass.
				g.Sync();

				// assure that the nodes and links are placed in the right coordinates and
				// the links are drawn using the cascading shape
				foreach (AbstractFCLink l in g.Links)
					Layout.SetLinkCascadingOrientation(l, true, true);

			}

			// route the links of the whole graph
			FCGraph fullGraph = new FCGraph(diagram, items,
											true, false, false);

			if (this.Anchoring == IxvoTran.Diagramming.Anchoring.Keep)
			{
				// With Keep anchoring the diagram-wide anchoring option is switched to Ignore only
				// for the full-graph routing pass, then restored. Any code added between these
				// steps must not return early, or the diagram keeps Ignore.
				Anchoring oldValue = diagram.RoutingOptions.Anchoring;
				diagram.RoutingOptions.Anchoring = IxvoTran.Diagramming.Anchoring.Ignore;

				layouter.Arrange(fullGraph, layouInfo,
					_baseLayout, true, diagram.RoutingOptions, Layout.SetOrthogonalFixEnds);

				diagram.RoutingOptions.Anchoring = oldValue;
			}
			else
			{
				layouter.Arrange(fullGraph, layouInfo, _baseLayout, false,
					diagram.RoutingOptions, Layout.SetOrthogonal);

				// Ends are moved to node borders only when anchoring is not kept; links marked
				// IgnoreLayout are left alone.
				if (_putEndPointsAtNodeBorders)
				{
					foreach (DiagramLink l in diagram.Links)
						if (!l.IgnoreLayout)
							PutEndsAtNodeBorders(l);
				}
			}

			fullGraph.Sync();

			// temporary links were skipped, now update their paths if those
			// links had cascading shape
			foreach (AbstractFCLink l in fullGraph.Links)
				Layout.SetLinkCascadingOrientation(l, false, true);

			ProcessRegisteredObjects();

			EndLayout(diagram);

			return true;
		}

		/// <summary>
		/// Creates the layout object.
		/// </summary>
		private IxvoTran.Layout.OrthogonalRouter CreateLayout()
		{
			IxvoTran.Layout.OrthogonalRouter layouter = new IxvoTran.Layout.OrthogonalRouter();

			return layouter;
		}

		/// <summary>
		/// Creates the layout information object.
		/// </summary>
		private OrthogonalRouterInfo CreateLayoutInfo()
		{
			// Direction and Orientation are cast between the diagramming and layout enum types, so
			// the members of the two enums must keep matching values.
			OrthogonalRouterInfo info = new OrthogonalRouterInfo
			{
				GridSize = this.GridSize,
				BendDistance = this.BendDistance,
				Margins = this.Margins,
				NodeDistance = this.NodeDistance,
				LayerDistance = this.LayerDistance,
				GraphDirection = (IxvoTran.Layout.Direction)Direction,
				GraphOrientation = (IxvoTran.Layout.Orientation)Orientation,
				RandomSeed = this.RandomSeed,
				StartOrientation = this.StartOrientation,
				EndOrientation = this.EndOrientation
			};

			return info;
		}

		/// <summary>
		/// Modifies all assigned links to use the default link style 
		/// and route option.
		/// </summary>
		/// <param name="fGraph">Graph containing links.</param>
		private void ResetLinkStyle(FCGraph fGraph)
		{
			foreach (AbstractFCLink l in fGraph.Links)
			{
				DiagramLink link = l.Owner as DiagramLink;
				if (link == null)
					continue;

				// A single-segment polyline runs straight from node to node, so earlier routed
				// bends are dropped.
				link.Shape = LinkShape.Polyline;
				link.SegmentCount = 1;

				link.UpdateIntersections();
			}
		}

		/// <summary>
		/// Overloads the Name property.
		/// </summary>
		public override string Name
		{
			get { return "Orthogonal router"; }
		}

		/// <summary>
		/// Overloads the DefaultMarginValue.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get
			{
				return new Size(10, 10);
			}
		}

		#endregion

		private IxvoTran.Layout.BaseLayout _baseLayout;
		private double _bendDistance;
		private double _gridSize;
		private bool _splitGraph;
		private Orientation _orientation;
		private Direction _direction;
		private double _layerDistance;
		private double _nodeDistance;
		private bool _putEndPointsAtNodeBorders;
		private IxvoTran.Diagramming.Orientation _startOrientation;
		private IxvoTran.Diagramming.Orientation _endOrientation;
		private int _randomSeed = 0;

		/// <summary>
		/// Gets or sets how far from its adjacent node a link should bend.
		/// </summary>
		[Category("Settings")]
		[Description("Gets or sets how far from its adjacent node a link should bend.")]
		[DefaultValue(0.0)]
		public double BendDistance
		{
			get { return this._bendDistance; }
			set { this._bendDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent grid points when BaseLayout
		/// is set to Grid. 
		/// </summary>
		[Category("Settings")]
		[Description("The distance between adjacent grid points when BaseLayout is set to Grid.")]
		[DefaultValue(96.0)]
		public double GridSize
		{
			get { return _gridSize; }
			set { this._gridSize = value; }
		}

		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return this._randomSeed; }
			set { this._randomSeed = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the arranged diagram when BaseLayout
		/// is set to Layered.
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(IxvoTran.Diagramming.Layout.Orientation.Vertical)]
		public Orientation Orientation
		{
			get { return _orientation; }
			set { _orientation = value; }
		}

		/// <summary>
		/// Gets or sets the direction of the arranged diagram when BaseLayout
		/// is set to Layered.
		/// </summary>
		[Category("Settings")]
		[Description("The direction of the arranged diagram when BaseLayout is set to Layered.")]
		[DefaultValue(IxvoTran.Diagramming.Layout.Direction.Straight)]
		public Direction Direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between layer axis lines.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between layer axis lines.")]
		[DefaultValue(96.0)]
		public double LayerDistance
		{
			get { return _layerDistance; }
			set { _layerDistance = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between adjacent nodes in a layer.
		/// </summary>
		[Category("Settings")]
		[Description("The desired distance between adjacent nodes in a layer.")]
		[DefaultValue(96.0)]
		public double NodeDistance
		{
			get { return _nodeDistance; }
			set { _nodeDistance = value; }
		}

		/// <summary>
		/// Specifies whether the end points of a link should be placed at
		/// the outlines of the nodes connected by that link.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the end points of a link should be placed " +
		  "at the outlines of the nodes connected by that link.")]
		[DefaultValue(false)]
		public bool PutEndPointsAtNodeBorders
		{
			get { return _putEndPointsAtNodeBorders; }
			set { _putEndPointsAtNodeBorders = value; }
		}

		/// <summary>
		/// Specifies the orientation of the first segment in a route.
		/// </summary>
		[Description("Specifies the orientation of the first segment in a route.")]
		[DefaultValue(IxvoTran.Diagramming.Orientation.Auto)]
		public IxvoTran.Diagramming.Orientation StartOrientation
		{
			get { return _startOrientation; }
			set { _startOrientation = value; }
		}

		/// <summary>
		/// Specifies the orientation of the last segment in a route.
		/// </summary>
		[Description("Specifies the orientation of the last segment in a route.")]
		[DefaultValue(IxvoTran.Diagramming.Orientation.Auto)]
		public IxvoTran.Diagramming.Orientation EndOrientation
		{
			get { return _endOrientation; }
			set { _endOrientation = value; }
		}
	}
}
