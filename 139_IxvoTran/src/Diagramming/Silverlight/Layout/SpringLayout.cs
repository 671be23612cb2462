using System;
using System.ComponentModel;
using IxvoTran.Layout;
using System.Windows;
using IxvoTran.Diagramming.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
	/// <summary>
	/// Implements the Spring-Embedder graph layout algorithm.
	/// </summary>
#if !WPF
	[System.Runtime.InteropServices.ComVisibleAttribute(true)]
#endif
	[Description("Implements the Spring-Embedder graph layout algorithm.")]
	public class SpringLayout : Layout
	{
		/// <summary>
		/// Packs the nodes vertically. Should not be greater than NodeDistance value.
		/// </summary>
		[DefaultValue(85.0)]
		public double Stretch
		{
			get {
				return _stretch;
			}
			set {
				_stretch = value;
			}
		}
		double _stretch = 85;

		/// <summary>
		/// The number iterations that should be performed.
		/// </summary>
		[Category("Settings")]
		[Description("The number iterations that should be performed.")]
		[DefaultValue(200)]
		public int IterationCount
		{
			get {
				return _iterationCount;
			}
			set {
				_iterationCount = value;
			}
		}
		int _iterationCount = 200;

		/// <summary>
		/// The relative distance between adjacent nodes.
		/// </summary>
		[Category("Settings")]
		[Description("The relative distance between adjacent nodes.")]
		[DefaultValue(typeof(double), "96")]
		public double NodeDistance
		{
			get {
				return _nodeDistance;
			}
			set {
				_nodeDistance = value;
			}
		}
		double _nodeDistance = 30;

		/// <summary>
		/// Enables / disables minimization of arrow crossings.
		/// </summary>
		[Category("Settings")]
		[Description("Enables / disables minimization of arrow crossings.")]
		[DefaultValue(false)]
		public bool MinimizeCrossings
		{
			get {
				return _minimizeCrossings;
			}
			set {
				_minimizeCrossings = value;
			}
		}
		bool _minimizeCrossings = false;

		/// <summary>
		/// Enables / disables allocating nodes to distinct clusters.
		/// </summary>
		[Category("Settings")]
		[Description("Enables / disables allocating nodes to distinct clusters.")]
		[DefaultValue(false)]
		public bool EnableClusters
		{
			get {
				return _enableClusters;
			}
			set {
				_enableClusters = value;
			}
		}
		bool _enableClusters = false;

		FCGraph _graph;
		Hashtable _layouts;
		FCNode _rootNode;
		bool _splitGraph;
		
		IxvoTran.Layout.SpringLayoutInfo _info;
		
		bool moveGraphs = true;

		Diagram _diagram;
		IxvoTran.Layout.IGraph[] _subgraphs;
		IxvoTran.Layout.LayoutProgress _progress;

		/// <summary>
		/// Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get {
				return _splitGraph;
			}
			set {
				_splitGraph = value;
			}
		}
		/// <summary>
		/// Specifies the multiplier applied to repulsion forces between nodes.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies the multiplier applied to repulsion forces between nodes.")]
		[DefaultValue(0)]
		public double RepulsionFactor
		{
			get {
				return _repulsionFactor;
			}
			set {
				_repulsionFactor = value;
			}
		}
		double _repulsionFactor = 0;
		[DefaultValue(0)]
		public int RandomSeed
		{
			get {
				return _randomSeed;
			}
			set {
				_randomSeed = value;
			}
		}
		int _randomSeed = 0;

		public Rect LayoutArea
		{
			get { return layoutArea; }
			set { layoutArea = value; }
		}
		private Rect layoutArea = Rect.Empty;
		/// <summary>
		/// Specifies the node on which to center the layout.
		/// </summary>
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get	{ return _root; }
			set	{ _root = value; }
		}
		DiagramNode _root = null;

		/// <summary>
		/// The appearance of the links in the final layout.
		/// </summary>
		[Category("Settings"), DefaultValue(SpringLayoutLinkType.Straight)]
		[Description("The appearance of the links in the final layout.")]
		public SpringLayoutLinkType LinkType
		{
			get { return _linkType; }
			set { _linkType = value; }
		}
		SpringLayoutLinkType _linkType = SpringLayoutLinkType.Straight;

		/// <summary>
		/// Constructs a SpringLayout initialized with default values.
		/// </summary>
		public SpringLayout() 
		{
			_iterationCount = 200; 
			_nodeDistance = 96;
			_minimizeCrossings = false;
			_enableClusters = false;
			_splitGraph = true;
			layoutArea = Rect.Empty;
		}
		
		/// <summary>
		/// Constructs a SpringLayout initialized with the specified parameters.
		/// </summary>
		/// <param name="iterationCount">The number iterations that should be performed.</param>
		/// <param name="nodeDistance">The relative distance between adjacent nodes.</param>
		/// <param name="minimizeCrossings">Enables / disables minimization of arrow crossings.</param>
		public SpringLayout(int iterationCount, double nodeDistance, bool minimizeCrossings) 
		{
			_iterationCount = iterationCount;
			_nodeDistance = nodeDistance;
			_minimizeCrossings = minimizeCrossings;
			_enableClusters = false;
			_splitGraph = true;
			layoutArea = Rect.Empty;
		}
		
		/// <summary>
		/// Constructs a SpringLayout initialized with the specified parameters.
		/// </summary>
		/// <param name="iterationCount">The number iterations that should be performed.</param>
		/// <param name="nodeDistance">The relative distance between adjacent nodes.</param>
		/// <param name="minimizeCrossings">Enables / disables minimization of arrow crossings.</param>
		public SpringLayout(int iterationCount, double nodeDistance, bool minimizeCrossings, bool keepGroupLayout) 
		{
			_iterationCount = iterationCount;
			_nodeDistance = nodeDistance;
			_minimizeCrossings = minimizeCrossings;
			_enableClusters = false;
			_splitGraph = true;
			layoutArea = Rect.Empty;
			KeepGroupLayout = keepGroupLayout;
		}

        internal override FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
        {
            return new FCGraph(diagram, items, KeepGroupLayout, false, true, true, false, _linkType == SpringLayoutLinkType.Rounded);
        }

        #region Layout members
        public bool BeginArrange(Diagram diagram, DiagramItemCollection items)
		{
			moveGraphs = true;
			if (!ValidateSettings()) return false;

			_diagram = diagram;

			// prepare the diagram
			if (_linkType == SpringLayoutLinkType.Rounded)
			{
				foreach (DiagramLink link in diagram.Links)
				{ 
					link.Shape = LinkStyle.Bezier; 
					link.SegmentCount = 1; 
				}
			}

			_graph = BuildGraph(_diagram, items);
			_rootNode = FindNode(_graph, _root);
			_subgraphs = Split(_graph, _diagram, _splitGraph, false);

			_layouts = new Hashtable();
			foreach (FCGraph subgraph in _subgraphs)
			{
				// create an own algorithm object for each subgraph 
				// and cache the objects into a hash table 
				IxvoTran.Layout.SpringLayout algor = new IxvoTran.Layout.SpringLayout();
				algor.Stretch = _stretch;

				_layouts.Add(subgraph, algor);
			}

			// set the default parameter values
			_progress = CreateProgressDelegate();
			
			_info = null;
			_info = new IxvoTran.Layout.SpringLayoutInfo();
			_info.IterationCount = IterationCount;
			_info.MinimizeCrossings = MinimizeCrossings;
			_info.NodeDistance = NodeDistance;
			_info.EnableClusters = EnableClusters;
			_info.RandomSeed = RandomSeed;
			_info.LayoutArea = LayoutArea;

			_info.RepulsionFactor = RepulsionFactor;
			if (_info.RepulsionFactor == 0)
			{
				// reasonably large value
				double fMax = 3.7795275590551185;

				_info.RepulsionFactor = 150.0 * Math.Pow(fMax, 3);
			}

			if (_linkType == SpringLayoutLinkType.Rounded)
			{
				//First run - do a straight arrange and spread out the nodes
				SpringLayout layout = new SpringLayout()
				{
					Anchoring = this.Anchoring,
					EnableClusters = this.EnableClusters,
					IterationCount = this.IterationCount,
					KeepGroupLayout = this.KeepGroupLayout,
					LayoutLink = this.LayoutLink,
					LayoutNode = this.LayoutNode,
					LinkType = SpringLayoutLinkType.Straight,
					Margins = this.Margins,
					MinimizeCrossings = this.MinimizeCrossings,
					MultipleGraphsPlacement = this.MultipleGraphsPlacement,
					NodeDistance = this.NodeDistance,
					RepulsionFactor = this.RepulsionFactor,
					Root = this.Root,
					SplitGraph = this.SplitGraph,
					Stretch = this.Stretch
				};
				layout.Arrange(diagram, items);

				//Second run - arrange the links in a spiral angle to each other. Based on heavy testing,
				//calling the layout multiple times with low iteration count yields better refined results
				_info.MinimizeCrossings = false;
				_info.IterationCount = 10;
				_info.NodeDistance = NodeDistance / 3;
			}
			// create a new layout for each subgraph
			// to arrange them in succession.
			bool result = true;
			foreach (FCGraph subgraph in _subgraphs)
			{
				object algorObject = _layouts[subgraph];

				if (algorObject is IxvoTran.Layout.SpringLayout)
				{
					IxvoTran.Layout.SpringLayout algor = algorObject as IxvoTran.Layout.SpringLayout;
					result = result && algor.BeginArrange(
						subgraph, _info, _progress);

					if (!_splitGraph && algor.GraphHasFrozenNodes)
						moveGraphs = false;
				}
			}

			return result;
		}

		public void Iterate(int iterationFrom, int iterationTo)
		{
			StartLayout(_diagram);

			foreach (FCGraph subgraph in _subgraphs)
			{
				if (_rootNode != null && !subgraph.Nodes.Contains(_rootNode))
					continue;

				foreach (FCNode node in subgraph.Nodes)
				{
					if (node.Node != null) RegisterNode(node.Node);
				}

				object algorObject = _layouts[subgraph];
				if (algorObject is IxvoTran.Layout.SpringLayout)
				{
					IxvoTran.Layout.SpringLayout algor = algorObject as IxvoTran.Layout.SpringLayout;
					algor.Iterate(iterationFrom, iterationTo);
				}

				if (moveGraphs)
					MoveGraph(subgraph);

				foreach (FCLink link in subgraph.Links)
				{
					DiagramLink dlink = link.Link;
					if (dlink.IgnoreLayout)
						continue;

					UpdateLinkAnchoring(dlink, _linkType == SpringLayoutLinkType.Rounded, false);
					dlink.UpdateFromPoints();
					RegisterLink(dlink);
				}
			}

			if (moveGraphs)
				ArrangeMinimalArea();

			ProcessRegisteredObjects();

			EndLayout(_diagram);
		}

		public void EndArrange()
		{
		}

		public override bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			if (!BeginArrange(diagram, items))
				return false;

			Iterate(1, _info.IterationCount);
			// and access the layout results

			EndArrange();

			return true;
		}

		/// <summary>
		/// Name of the layout algorithm.
		/// </summary>
		public override string Name
		{
			get { 
				return "Spring layout";
			}
		}

		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}
		#endregion
	}
}
