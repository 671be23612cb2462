/*
 * Three diagram layouts that copy their settings into the matching engines in IxvoTran.Layout and
 * apply the results to diagram nodes and links. Each Arrange runs the same sequence:
 * ValidateSettings, StartLayout, BuildGraph, Split into components, fill an info object, run the
 * engine on each component while registering nodes and links, then ProcessRegisteredObjects and
 * EndLayout. OrthogonalRouter adds a second engine pass over a separate link graph to set link
 * shapes. FlowchartLayout can also fan out repeated links beside the link they repeat.
 * TopologicalLayout draws its links as single-segment Bezier curves.
 */
using System;
using System.Windows;
using IxvoTran.Graphs;
using IxvoTran.Layout;
using System.Collections.Generic;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Ink;
using IxvoTran.Common;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements an orthogonal link routing algorithm.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[Description("Implements an orthogonal link routing algorithm.")]
	public class OrthogonalRouter : Layout
	{
		/// <summary>
		/// Creates a new instance of the OrthogonalRouter class.
		/// </summary>
		public OrthogonalRouter() : base()
		{
			// These are the defaults. _baseLayout starts as Custom, and nothing in this class
			// changes it, so the simplePlacement flag in Arrange works out to false.
			_gridSize = 96.0;
			_bendDistance = 0;
			_baseLayout = IxvoTran.Layout.BaseLayout.Custom;
			_splitGraph = true;
			_orientation = Orientation.Vertical;
			_direction = Direction.Straight;
			_layerDistance = 96.0;
			_nodeDistance = 96.0;
			_putEndPointsAtNodeBorders = false;
			_startOrientation = Diagramming.Silverlight.Orientation.Auto;
			_endOrientation = Diagramming.Silverlight.Orientation.Auto;
		}

		/// <summary>
		/// Applies an orthogonal routing algorithm to the links connecting the nodes of a graph.
		/// </summary>
		/// <param name="diagram">The diagram whose elements are to be arranged.</param>
		/// <param name="items">Selected diagram objects, or null to layout whole diagram.</param>
		/// <returns>true, if the layout was successfully executed. Otherwise, false.</returns>
		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			// Invalid settings return false before StartLayout, so no layout is started. Once
			// started, the method reaches EndLayout and returns true.
			if (!ValidateSettings()) return false;
			StartLayout(diagram);

			// BuildGraph is overridable; FlowchartLayout and TopologicalLayout below replace it
			// with their own FCGraph constructor flags.
			FCGraph fGraph = BuildGraph(diagram, items);

            // find node to arrange
            IxvoTran.Layout.INode anchorNode = FindNode(fGraph, null);

            // split graph into connected components
            bool simplePlacement = _splitGraph && _baseLayout != IxvoTran.Layout.BaseLayout.Custom;
            // The anchor node found above is used later to choose which components get routed;
            // Split itself receives only the graph, the diagram and the simplePlacement flag.
            IxvoTran.Layout.IGraph[] subGraphs = Split(fGraph, diagram, simplePlacement, false);

            // A single engine instance and a single info object serve every component and the
            // later link-shape pass, so every call sees the same settings.
            IxvoTran.Layout.OrthogonalRouter lay = new IxvoTran.Layout.OrthogonalRouter();
			LayoutProgress progressDelegate = CreateProgressDelegate();

			// The Direction and Orientation casts convert enums by numeric value, so the engine
			// enums must list their members in the same order as the diagram enums.
			OrthogonalRouterInfo info = new OrthogonalRouterInfo();
			info.GridSize = this.GridSize;
			info.BendDistance = this.BendDistance;
			info.Margins = this.Margins;
			info.NodeDistance = this.NodeDistance;
			info.LayerDistance = this.LayerDistance;
			info.GraphDirection = (IxvoTran.Layout.Direction)this.Direction;
			info.GraphOrientation = (IxvoTran.Layout.Orientation)this.Orientation;
            info.RandomSeed = this.RandomSeed;
            info.StartOrientation = this.StartOrientation;
            info.EndOrientation = this.EndOrientation;

            // calc new link geometry
            foreach (FCGraph subGraph in subGraphs)
            {
                // When FindNode returned a node, only the component that contains it is routed and
                // the rest are skipped. When it returned null, every component is routed.
                if (anchorNode != null)
                {
                    if (!subGraph.Nodes.Contains(anchorNode))
                        continue;
                }

                // Nodes are registered before the engine moves them. Registered objects are
                // handled together in ProcessRegisteredObjects at the end.
                foreach (FCNode u in subGraph.Nodes)
                    RegisterNode(u.Node);

                // With Anchoring.Keep the engine receives true as its last argument. Otherwise it
                // receives false, and the component's links are then reset to single-segment
                // polylines.
                if (this.Anchoring == Anchoring.Keep)
                {
                    lay.Arrange(subGraph, info, _baseLayout, null, true);
                }
                else
                {
                    lay.Arrange(subGraph, info, _baseLayout, null, false);
                    ResetLinkStyle(subGraph);
                }

				// This runs after the component is arranged. Later, every diagram link gets the
				// DiagramLink overload with false as its second argument.
				foreach (FCLink l in subGraph.Links)
				{
					Layout.SetLinkCascadingOrientation(l, true, true);
				}
			}

			// This second graph is built only after the nodes are placed, with different
			// constructor flags. It drives the pass that sets link geometry through a ProcessLink
			// callback.
			FCGraph linkGraph = new FCGraph(diagram, items, true, false, false);

			if (this.Anchoring == Anchoring.Keep)
			{
				// set link shapes, but preserve corner points
				Anchoring anchoring = diagram.RoutingOptions.Anchoring;
				// The diagram's anchoring option is saved, set to Ignore for this call only, and
				// restored right after, so the change is visible only inside the engine pass.
				// SetOrthogonalFixEnds is used here, while the other branch uses SetOrthogonal.
				diagram.RoutingOptions.Anchoring = Anchoring.Ignore;
				lay.Arrange(linkGraph, info, _baseLayout, true, diagram.RoutingOptions,
					new IxvoTran.Layout.ProcessLink(Layout.SetOrthogonalFixEnds));
				diagram.RoutingOptions.Anchoring = anchoring;
			}
			else
			{
				// set link shapes
				lay.Arrange(linkGraph, info, _baseLayout, false, diagram.RoutingOptions,
					new IxvoTran.Layout.ProcessLink(Layout.SetOrthogonal));

				// This applies only when anchoring is not kept. It walks every link in the
				// diagram, not just the selected items, and skips links marked IgnoreLayout.
				if (this.PutEndPointsAtNodeBorders)
				{
					foreach (DiagramLink l in diagram.Links)
					{
						DiagramLink link = l;

						if (!link.IgnoreLayout)
							Layout.PutEndsAtNodeBorders(link);
					}
				}
			}

			// animate change
			foreach (DiagramLink l in diagram.Links)
			{
				DiagramLink link = l;
				// Every diagram link is registered here, including links outside items and links
				// marked IgnoreLayout.
				RegisterLink(link);
			}

			foreach (DiagramLink l in diagram.Links)
			{
				DiagramLink link = l;
				Layout.SetLinkCascadingOrientation(link, false, true);
			}

			// Registered nodes and links are processed before EndLayout closes the layout that
			// StartLayout opened.
			ProcessRegisteredObjects();
			EndLayout(diagram);
			return true;
		}

        /// <summary>
        /// Each link becomes a one-segment polyline and then refreshes its intersections. This runs
        /// only when Anchoring is not Keep, right after the engine arranges that component.
        /// </summary>
        void ResetLinkStyle(FCGraph fGraph)
        {
            foreach (FCLink fLink in fGraph.Links)
            {
                fLink.Link.Shape = LinkStyle.Polyline;
                fLink.Link.SegmentCount = 1;
                fLink.Link.UpdateIntersections();
            }
        }

		/// <summary>
		/// Gets algorithm's name.
		/// </summary>
		public override string Name
		{
			get { return "Orthogonal router"; }
		}

		/// <summary>
		/// The default margin for the algorithm.
		/// </summary>
		protected internal override Size DefaultMarginValue
        {
            // Orthogonal routing uses 10x10 margins; the other two layouts in this file use 20x20.
            get { return new Size(10, 10); }
        }

		#region Settings

		/// <summary>
		/// Gets or sets how far from its adjacent node a link should bend.
		/// </summary>
		[DefaultValue(typeof(double), "0")]
        [Category("Settings")]
		[Description("Gets or sets how far from its adjacent node a link should bend.")]
		public double BendDistance
		{
			// The value goes straight into info.BendDistance with no range check here.
			get { return _bendDistance; }
			set { _bendDistance = value; }
		}

		/// <summary>
		/// Gets or sets the distance between adjacent grid points when BaseLayout is set to Grid.
		/// </summary>
		[Description("The distance between adjacent grid points when BaseLayout is set to Grid.")]
        [DefaultValue(typeof(double), "96")]
        [Category("Settings")]
		public double GridSize
		{
			get { return _gridSize; }
			set { _gridSize = value; }
		}

        /// <summary>
        /// The seed goes into info.RandomSeed. With the same seed and the same input, the engine
        /// gets identical settings on each run.
        /// </summary>
        [DefaultValue(0)]
        public int RandomSeed
        {
            get { return _randomSeed; }
            set { _randomSeed = value; }
        }        

		/// <summary>
		/// Gets or sets the orientation of the arranged diagram when BaseLayout is set to Layered.
		/// </summary>
		[DefaultValue(typeof(Orientation), "Vertical")]
        [Category("Settings")]
        [Description("The orientation of the arranged diagram when BaseLayout is set to Layered.")]
        public Orientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

		/// <summary>
		/// Gets or sets the direction of the arranged diagram when BaseLayout is set to Layered.
		/// </summary>
		[DefaultValue(typeof(Direction), "Straight")]
		[Description("The direction of the arranged diagram when BaseLayout is set to Layered.")]
        [Category("Settings")]
        public Direction Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

		/// <summary>
		/// Gets or sets the desired distance between layer axis lines.
		/// </summary>
		[DefaultValue(typeof(double), "96")]
        [Category("Settings")]
		[Description("The desired distance between layer axis lines.")]
		public double LayerDistance
		{
			get { return _layerDistance; }
			set { _layerDistance = value; }
		}

		/// <summary>
		/// Gets or sets the desired distance between adjacent nodes in a layer.
		/// </summary>
        [Category("Settings")]
        [DefaultValue(typeof(double), "96")]
        [Description("The desired distance between adjacent nodes in a layer.")]
        public double NodeDistance
        {
            get { return _nodeDistance; }
            set { _nodeDistance = value; }
        }

		/// <summary>
		/// Gets or sets whether to place end points of links at node borders.
		/// </summary>
		[Description("Specifies whether the end points of a link should be placed " +
			"at the outlines of the nodes connected by that link.")]
		[Category("Settings")]
		[DefaultValue(false)]
		public bool PutEndPointsAtNodeBorders
		{
			get { return _putEndPointsAtNodeBorders; }
			set { _putEndPointsAtNodeBorders = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the first segment in a route.
		/// </summary>
		/// <value>The orientation of the first segment in a route.</value>
		[DefaultValue(typeof(IxvoTran.Diagramming.Silverlight.Orientation), "Auto")]
		[Description("Specifies the orientation of the first segment in a route.")]
		public Diagramming.Silverlight.Orientation StartOrientation
		{
			get { return _startOrientation; }
			set { _startOrientation = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the last segment in a route.
		/// </summary>
		/// <value>The orientation of the last segment in a route.</value>
		[Description("Specifies the orientation of the last segment in a route.")]
		[DefaultValue(typeof(IxvoTran.Diagramming.Silverlight.Orientation), "Auto")]
		public IxvoTran.Diagramming.Silverlight.Orientation EndOrientation
		{
			get { return _endOrientation; }
			set { _endOrientation = value; }
		}
        #endregion

		#region Private fields & methods

		/// <summary>
		/// This value feeds both the simplePlacement check and the BaseLayout argument of every
		/// engine call in Arrange.
		/// </summary>
		private IxvoTran.Layout.BaseLayout _baseLayout;
		private double _bendDistance;
		private double _gridSize;
        private bool _splitGraph;
		private Orientation _orientation;
		private Direction _direction;
		private double _layerDistance;
		private double _nodeDistance;
        private int _randomSeed = 0;

		/// <summary>
		/// Whether to place end points of links at node outline.
		/// </summary>
		private bool _putEndPointsAtNodeBorders;

		/// <summary>
		/// Specifies the orientation of the first segment in a route.
		/// </summary>
		private IxvoTran.Diagramming.Silverlight.Orientation _startOrientation;

		/// <summary>
		/// Specifies the orientation of the last segment in a route.
		/// </summary>
		private IxvoTran.Diagramming.Silverlight.Orientation _endOrientation;

		#endregion
	}

    /// <summary>
    /// Implements a flowchart, workflow and process diagrams layout algorithm.
    /// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	[Description("Implements a flowchart, workflow and process diagrams layout algorithm.")]
    public class FlowchartLayout : Layout
    {
        #region Layout members

		/// <summary>
		/// The final argument is the IgnoreRepeatingLinks setting. The fan-out step in Arrange
		/// later reads the links this graph sets aside in IgnoredLinks.
		/// </summary>
		internal override FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new FCGraph(diagram, items, this.KeepGroupLayout, false, true, true, ignoreRepeatingLinks);
		}

		/// <summary>
		/// Executes the algorithm on a set of Diagram nodes and links.
		/// </summary>
		/// <param name="diagram">The diagram whose elements are to be arranged.</param>
		/// <param name="items">Selected diagram objects, or null to layout whole diagram.</param>
        /// <returns>True if the layout was successfull, otherwise false.</returns>
		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
        {
			if (!ValidateSettings()) return false;
			StartLayout(diagram);

			FCGraph fGraph = BuildGraph(diagram, items);
            // SplitGraph controls whether unconnected components are laid out independently.
            IxvoTran.Layout.IGraph[] subGraphs = Split(fGraph, diagram, splitGraph, false);

            FCGraph graph;
            IxvoTran.Layout.FlowchartLayout lay;
            IxvoTran.Layout.FlowchartLayoutInfo info;

            // calc new link geometry
            foreach (IxvoTran.Layout.IGraph fg in subGraphs)
            {
                // Before layout, each non-reflexive link loses auto-routing and becomes a
                // one-segment polyline, so the engine starts from plain links. Self-loops keep
                // their current shape.
                graph = (FCGraph)fg;
                foreach (IxvoTran.Layout.ILink fl in graph.Links)
                {
                    FCLink fLink = (FCLink)fl;
                    DiagramLink diaLink = fLink.Link;
                    if (diaLink.IsReflexive())
						continue;

                    diaLink.AutoRoute = false;
                    diaLink.Shape = LinkStyle.Polyline;
                    diaLink.SegmentCount = 1;
                }
            }

            lay = new IxvoTran.Layout.FlowchartLayout();

            info = new IxvoTran.Layout.FlowchartLayoutInfo();
            info.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
            info.BranchPadding = BranchPadding;
            info.LinkPadding = LinkPadding;
            info.NodeDistance = NodeDistance;

            // This collects every non-IgnoreLayout link of every component. The repeated-link step
            // uses these as primary links to copy.
            List<FCLink> reroute = new List<FCLink>();
            foreach (IxvoTran.Layout.IGraph fg in subGraphs)
            {
                graph = (FCGraph)fg;

                foreach (FCNode u in graph.Nodes)
                    RegisterNode(u.Node);

                lay.Arrange(graph, info);

                double dx = 0;
                double dy = 0;
                // The offsets returned by MoveGraph are not used afterwards.
                MoveGraph(graph, true, out dx, out dy);

                foreach (IxvoTran.Layout.ILink fl in graph.Links)
                {
                    FCLink fLink = (FCLink)fl;
                    DiagramLink diaLink = fLink.Link;

					if (diaLink.IgnoreLayout)
						continue;

                    RegisterLink(diaLink);
                    reroute.Add(fLink);
                }
            }

			// Minimal-area arrangement runs once, after all components are arranged and before
			// repeated links are placed from the primary links' final points.
			ArrangeMinimalArea();

            if (ignoreRepeatingLinks)
            {
                // Each primary link is paired with the ignored links that have the same origin and
                // destination. A link running the opposite way does not match, because Origin and
                // Destination are compared in order.
                Dictionary<FCLink, List<FCLink>> lookup = new Dictionary<FCLink, List<FCLink>>();
                foreach (FCLink link in reroute)
                {
                    List<FCLink> ignored = new List<FCLink>();
                    foreach (FCLink l in fGraph.IgnoredLinks)
                    {
                        if (l.Origin == link.Origin && l.Destination == link.Destination)
                            ignored.Add(l);
                    }

                    lookup[link] = ignored;
                }

                foreach (FCLink link in lookup.Keys)
                {
                    List<FCLink> ignored = lookup[link];
                    // A primary link with no repeats, or one marked IgnoreLayout, is left as it
                    // is.
                    if (ignored.Count == 0)
                        continue;

                    DiagramLink diaLink = link.Link;
                    if (diaLink.IgnoreLayout)
                        continue;

                    Orientation originOrientation = Orientation.Horizontal;
                    Orientation destinationOrientation = Orientation.Horizontal;

                    DiagramNode origin = diaLink.Origin;
                    DiagramNode destination = diaLink.Destination;

                    // If the first control point's X equals the origin's left or right bound, the
                    // link leaves through a side and is marked Vertical; otherwise it is treated
                    // as leaving through the top or bottom. The doubles are compared exactly.
                    Point controlPoint1 = diaLink.ControlPoints[0];
                    if (controlPoint1.X == origin.Bounds.Left ||
                        controlPoint1.X == origin.Bounds.Right)
                        originOrientation = Orientation.Vertical;

                    Point controlPoint2 = diaLink.ControlPoints[diaLink.ControlPoints.Count - 1];
                    if (controlPoint2.X == destination.Bounds.Left ||
                        controlPoint2.X == destination.Bounds.Right)
                        destinationOrientation = Orientation.Vertical;

                    // The space is the distance from the end point to the nearer corner along the
                    // edge it leaves. That is how far a copy can shift while staying on that edge,
                    // and it exists only when the edge runs across the layout's flow.
                    bool alignable1 = true;
                    double space1 = 0;
                    if (originOrientation == Orientation.Horizontal)
                    {
                        if (orientation == Orientation.Vertical)
                            space1 = Math.Min(Math.Abs(controlPoint1.X - origin.Bounds.Left), Math.Abs(controlPoint1.X - origin.Bounds.Right));
                        else
                            alignable1 = false;
                    }
                    else
                    {
                        if (orientation == Orientation.Horizontal)
                            space1 = Math.Min(Math.Abs(controlPoint1.Y - origin.Bounds.Top), Math.Abs(controlPoint1.Y - origin.Bounds.Bottom));
                        else
                            alignable1 = false;
                    }

                    // The destination end is checked the same way as the origin, giving its own
                    // alignable flag and space.
                    bool alignable2 = true;
                    double space2 = 0;
                    if (destinationOrientation == Orientation.Horizontal)
                    {
                        if (orientation == Orientation.Vertical)
                            space2 = Math.Min(Math.Abs(controlPoint2.X - destination.Bounds.Left), Math.Abs(controlPoint2.X - destination.Bounds.Right));
                        else
                            alignable2 = false;
                    }
                    else
                    {
                        if (orientation == Orientation.Horizontal)
                            space2 = Math.Min(Math.Abs(controlPoint2.Y - destination.Bounds.Top), Math.Abs(controlPoint2.Y - destination.Bounds.Bottom));
                        else
                            alignable2 = false;
                    }

                    // The start value Int32.MaxValue works as "no limit"; the smallest available
                    // space replaces it. Copies alternate sides, so the outermost one is
                    // (count-1)/2+1 steps out, using integer division. For 3 copies with a space
                    // of 30, the divisor is 2 and the step is 15.
                    var distance = Int32.MaxValue * 1.0;
                    if (alignable1)
                        distance = Math.Min(distance, space1);
                    if (alignable2)
                        distance = Math.Min(distance, space2);

                    distance = distance / (((ignored.Count - 1) / 2 + 1));
					// When neither end can shift along its edge, the step becomes a fixed five
					// pixels in the diagram's measure unit, replacing the value computed above.
					if (!alignable1 && !alignable2)
						distance = Constants.GetPixel(diagram.MeasureUnit) * 5;

                    // Start and end mark the range of control points that will be shifted. By
                    // default that is every point, including both end points.
                    var start = 0;
                    var end =  diaLink.ControlPoints.Count - 1;

                    if (orientation == Orientation.Vertical)
                    {
                        // When the end orientation matches the layout orientation, the leading run
                        // of points that share the first point's X stays fixed. For points
                        // (0,0),(0,10),(5,10), start becomes 2. If every point shares that X,
                        // start reaches Count and nothing is shifted.
                        if (originOrientation == Orientation.Vertical)
                        {
                            Point last = diaLink.ControlPoints[0];
                            start++;
                            for (; start < diaLink.ControlPoints.Count; start++)
                            {
                                if (diaLink.ControlPoints[start].X != last.X)
                                    break;
                            }
                        }
                        // The trailing run that shares the last point's X is kept the same way,
                        // scanning backwards and never passing start.
                        if (destinationOrientation == Orientation.Vertical)
                        {
                            Point last = diaLink.ControlPoints[diaLink.ControlPoints.Count - 1];
                            end--;
                            for (; end > start; end--)
                            {
                                if (diaLink.ControlPoints[end].X != last.X)
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // In a horizontal layout the same trimming compares Y instead of X, and
                        // applies to ends that were not detected as leaving through a side.
                        if (originOrientation == Orientation.Horizontal)
                        {
                            Point last = diaLink.ControlPoints[0];
                            start++;
                            for (; start < diaLink.ControlPoints.Count; start++)
                            {
                                if (diaLink.ControlPoints[start].Y != last.Y)
                                    break;
                            }
                        }
                        if (destinationOrientation == Orientation.Horizontal)
                        {
                            Point last = diaLink.ControlPoints[diaLink.ControlPoints.Count - 1];
                            end--;
                            for (; end > start; end--)
                            {
                                if (diaLink.ControlPoints[end].Y != last.Y)
                                    break;
                            }
                        }
                    }

                    // Copy n shifts by ((n/2)+1)*distance, positive for even n and negative for
                    // odd n. With a step of 10, the offsets are +10, -10, +20, -20. Only points
                    // from start to end move: along X in vertical layouts and along Y in
                    // horizontal ones.
                    for (int n = 0; n < ignored.Count; n++)
                    {
                        DiagramLink tmpLink = ignored[n].Link;

                        Point[] points = new Point[diaLink.ControlPoints.Count];
                        for (int m = 0; m < diaLink.ControlPoints.Count; m++)
                        {
                            // Point is a struct, so editing this local copy leaves the primary
                            // link's control points unchanged.
                            Point point = diaLink.ControlPoints[m];
                            
                            if (m >= start && m <= end)
                            {
                                if (orientation == Orientation.Vertical)
                                    point.X = point.X + ((n % 2 == 0 ? 1 : -1) * ((n / 2) + 1) * distance);
                                else
                                    point.Y = point.Y + ((n % 2 == 0 ? 1 : -1) * ((n / 2) + 1) * distance);
                            }

                            points[m] = point;
                        }

                        // The copy gets the shifted geometry through its FCLink, and its diagram
                        // link is registered so the change is processed with everything else.
                        ignored[n].SetPoints(new List<Point>(points));

                        RegisterLink(tmpLink);
                    }
                }
            }
			// This is reached whether or not repeated links were handled, and the method always
			// returns true after StartLayout.
			ProcessRegisteredObjects();
			EndLayout(diagram);
            return true;
        }

		/// <summary>
		/// Gets algorithm's name.
		/// </summary>
		public override string Name
		{
			get { return "Flowchart layout"; }
		}

		/// <summary>
		/// The default margin for the algorithm.
		/// </summary>
		protected internal override Size DefaultMarginValue
        {
            get { return new Size(20, 20); }
        }

		#endregion
		 
		#region Settings

		/// <summary>
		/// Determines whether unconnected subgraphs should be laid out independently from each other.
		/// </summary>
		[DefaultValue(true)]
		[Description("Specifies whether unconnected subgraphs " +
		"should be laid out independently from each other.")]
        [Category("Settings")]
        public bool SplitGraph
        {
            // This is passed to Split in Arrange.
            get { return splitGraph; }
            set { splitGraph = value; }
        }

		/// <summary>
		/// The orientation of the layout.
		/// </summary>
        [Description("The orientation of the layout.")]
        [DefaultValue(typeof(Orientation), "Vertical")]
		[Category("Settings")]
        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

		/// <summary>
		/// The padding between adjacent branches in the diagram.
		/// </summary>
		[Category("Settings")]
		[Description("")]
        [DefaultValue(typeof(double), "45")]
        public double BranchPadding
        {
            get { return branchPadding; }
            set { branchPadding = value; }
        }

		/// <summary>
		/// The padding between adjacent links in the diagram.
		/// </summary>
        [DefaultValue(typeof(double), "15")]
        [Category("Settings")]
		[Description("")]
        public double LinkPadding
        {
            get { return linkPadding; }
            set { linkPadding = value; }
        }

		/// <summary>
		/// The padding between adjacent nodes in the diagram.
		/// </summary>
        [Category("Settings")]
        [DefaultValue(typeof(double), "75")]
		[Description("")]
        public double NodeDistance
        {
            get { return nodeDistance; }
            set { nodeDistance = value; }
        }

        /// <summary>
        /// This setting affects both BuildGraph and the repeated-link step at the end of Arrange.
        /// </summary>
        [DefaultValue(false)]
        [Category("Settings")]
        [Description("Specifies whether to ignore repeating links.")]
        public bool IgnoreRepeatingLinks
        {
            get { return ignoreRepeatingLinks; }
            set { ignoreRepeatingLinks = value; }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// These defaults match the DefaultValue attributes on the settings above.
        /// </summary>
        private bool splitGraph = true;
        private Orientation orientation = Orientation.Vertical;
        private double branchPadding = 45;
        private double linkPadding = 15;
        private double nodeDistance = 75;
        private bool ignoreRepeatingLinks = false;
        
        #endregion
    }

	/// <summary>
	/// Implements a topological ordering.
	/// </summary>
	[System.ComponentModel.Description("Implements a topological ordering.")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class TopologicalLayout : Layout
    {
        #region Layout members

        /// <summary>
        /// Constructs a new instance of the TopologicalLayout class.
        /// </summary>
        public TopologicalLayout()
            : base()
        {
            // The constructor changes the placement default to Vertical through the redeclared
            // property, which only forwards to the base value.
            this.MultipleGraphsPlacement = IxvoTran.Diagramming.Silverlight.Layout.MultipleGraphsPlacement.Vertical;
        }

		internal override FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
		{
			// Unlike FlowchartLayout, every graph flag after KeepGroupLayout is fixed to true.
			return new FCGraph(diagram, items, KeepGroupLayout, true, true, true, true);
		}

		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
        {
			if (!ValidateSettings()) return false;
			StartLayout(diagram);

			FCGraph fGraph = BuildGraph(diagram, items);
            IxvoTran.Layout.IGraph[] subGraphs = Split(fGraph, diagram, splitGraph, false);

            FCGraph graph;
            IxvoTran.Layout.TopologicalLayout lay;
            IxvoTran.Layout.TopologicalLayoutInfo info;

            // Before layout, each non-reflexive link loses auto-routing and becomes a one-segment
            // Bezier curve. Self-loops keep their shape.
            foreach (IxvoTran.Layout.IGraph fg in subGraphs)
            {
                graph = (FCGraph)fg;
                foreach (IxvoTran.Layout.ILink fl in graph.Links)
                {
                    FCLink fLink = (FCLink)fl;
                    DiagramLink diaLink = fLink.Link;
                    if (diaLink.IsReflexive())
						continue;

                    diaLink.AutoRoute = false;
                    diaLink.Shape = LinkStyle.Bezier;
                    diaLink.SegmentCount = 1;
                }
            }

            lay = new IxvoTran.Layout.TopologicalLayout();

            info = new IxvoTran.Layout.TopologicalLayoutInfo();
            // The enum casts convert by numeric value, as in OrthogonalRouter. Margins,
            // NodeDistance and BendAdjacentLinks are passed to the engine unchanged.
            info.Orientation = (IxvoTran.Layout.Orientation)this.Orientation;
            info.Direction = (IxvoTran.Layout.Direction)this.Direction;
            info.Margins = this.Margins;
            info.NodeDistance = NodeDistance;
            info.BendAdjacentLinks = BendAdjacentLinks;

            foreach (IxvoTran.Layout.IGraph fg in subGraphs)
            {
                graph = (FCGraph)fg;

                foreach (FCNode u in graph.Nodes)
                    RegisterNode(u.Node);

                // Nodes are registered before this call, and the component is then moved with
                // MoveGraph, whose offsets are not used.
                lay.Arrange(graph, info);

                double dx = 0;
                double dy = 0;
                MoveGraph(graph, true, out dx, out dy);

                // Only links not marked IgnoreLayout are registered. No links are copied or
                // rerouted afterwards.
                foreach (IxvoTran.Layout.ILink fl in graph.Links)
                {
                    FCLink fLink = (FCLink)fl;
                    DiagramLink diaLink = fLink.Link;

                    if (diaLink.IgnoreLayout)
                        continue;

                    RegisterLink(diaLink); 
                }
            }

			// Minimal-area arrangement runs after every component is placed, followed by
			// processing of the registered objects and EndLayout.
			ArrangeMinimalArea();

			ProcessRegisteredObjects();
			EndLayout(diagram);
            return true;
        }

        #endregion

		#region Settings

		/// <summary>
		/// Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.
		/// </summary>
        [DefaultValue(typeof(MultipleGraphsPlacement), "Vertical")]
        [Description("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
        [Category("Settings")]
        public new MultipleGraphsPlacement MultipleGraphsPlacement
        {
            get { return base.MultipleGraphsPlacement; }
            set { base.MultipleGraphsPlacement = value; }
        }

		/// <summary>
		/// Gets algorithm's name.
		/// </summary>
		public override string Name
		{
			get { return "Topological layout"; }
		}

		/// <summary>
		/// The default margin for the algorithm.
		/// </summary>
		protected internal override Size DefaultMarginValue
        {
            get { return new Size(20, 20); }
        }

		/// <summary>
		/// Determines whether unconnected subgraphs should be laid out independently from each other.
		/// </summary>
		[DefaultValue(true)]
		[Description("Specifies whether unconnected subgraphs " +
		"should be laid out independently from each other.")]
        [Category("Settings")]
        public bool SplitGraph
        {
            get { return splitGraph; }
            set { splitGraph = value; }
        }

		/// <summary>
		/// The orientation of the layout.
		/// </summary>
        [Description("The orientation of the layout.")]
        [DefaultValue(typeof(Orientation), "Horizontal")]
		[Category("Settings")]
        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

		/// <summary>
		/// The direction of the layout.
		/// </summary>
        [Description("The direction of the layout.")]
        [DefaultValue(typeof(Direction), "Straight")]
        [Category("Settings")]
        public Direction Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        /// <summary>
		/// The distance between adjecent nodes in the diagram.
		/// </summary>
        [Category("Settings")]
		[Description("The distance between adjecent nodes in the diagram.")]
        [DefaultValue(typeof(double), "75")]
        public double NodeDistance
        {
            get { return nodeDistance; }
            set { nodeDistance = value; }
        }

		/// <summary>
		/// Whether to bend links connecting adjacent nodes or draw them as straight lines.
		/// </summary>
		[Description("Whether to bend links connecting adjacent nodes " +
			"or draw them as straight lines.")]
        [DefaultValue(false)]
        [Category("Settings")]
        public bool BendAdjacentLinks
        {
            get { return bendAdjacentLinks; }
            set { bendAdjacentLinks = value; }
        }

		#endregion

		#region Private fields & methods

        /// <summary>
        /// These defaults match the DefaultValue attributes, including the Horizontal orientation,
        /// which differs from FlowchartLayout's Vertical.
        /// </summary>
        private bool splitGraph = true;
        private Orientation orientation = Orientation.Horizontal;
        private Direction direction = Direction.Straight;
        private double nodeDistance = 75;
        private bool bendAdjacentLinks = false;
        
        #endregion
    }
}
