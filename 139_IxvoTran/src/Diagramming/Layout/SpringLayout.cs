using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements the Spring-Embedder graph layout algorithm.
	/// </summary>
	/// <remarks>
	/// <para>The layout algorithm simulates a mechanical system of bodies (per node) interconnected with
	/// springs (per link). The spring lengths are calculated to be proportional to the graph links, i.e. longer
	/// springs for longer links and vice versa. The simulation is then "turned on" and the system is subject
	/// to forces of mutual attraction and repulsion and a restoring force simulated by the "springs" which
	/// bounce the node positions like tennis balls until a balance of equilibrium is achieved.</para>
	/// </remarks>
	[ComVisible(true)]
	[DescriptionAttribute("Implements the Spring-Embedder graph layout algorithm.")]
	public class SpringLayout : Layout
	{
		private bool _splitGraph;
		private bool randomize;
		private FCGraph _graph;
		private Hashtable _layouts;
		private AbstractFCNode _rootNode;
		private IxvoTran.Layout.SpringLayoutInfo _info;
		/// <summary>
		/// Set by BeginArrangeCore and read by Iterate, so BeginArrange must run first.
		/// </summary>
		private Diagram _diagram;
		private IxvoTran.Layout.IGraph[] _subgraphs;
		private IxvoTran.Layout.LayoutProgress _progress;

		/// <summary>
		/// The constructors do not assign _stretch, so every instance starts with 85.
		/// </summary>
		private double _stretch = 85.0;
		private int _iterationCount = 200;
		private double _nodeDistance = 30;
		private bool _minimizeCrossings = false;
		private bool _enableClusters = false;
		private double _repulsionFactor = 0.0;
		private int _randomSeed = 0;
		private Object _root = null;
		private Rect layoutArea = Rect.Empty;
		private IxvoTran.Layout.SpringLayoutMethod layoutMethod = IxvoTran.Layout.SpringLayoutMethod.FruchtermanReingold;

		/// <summary>
		/// Reset to true on each BeginArrange. It is cleared only when the graph is not split and
		/// an engine reports frozen nodes, because moving the graph would then shift nodes that
		/// must stay in place.
		/// </summary>
		private bool moveGraphs = true;

		/// <summary>
		/// Initializes a new instance of the SpringLayout class.
		/// </summary>
		public SpringLayout()
			: base()
		{
			_iterationCount = 200;
			// The parameterless constructor overrides the field initializer value of 30 with 96,
			// which matches the DefaultValue attribute on NodeDistance.
			_nodeDistance = 96;
			_minimizeCrossings = false;
			_enableClusters = false;
			// All constructors enable splitting, so each connected part is laid out on its own by
			// default.
			_splitGraph = true;
			layoutArea = Rect.Empty;
		}

		/// <summary>
		/// Initializes a new instance of the SpringLayout class using the specified number of iterations,
		/// node distance and the supplied parameter to indicate whether arrows will be crossed.
		/// </summary>
		/// <param name="iterationCount">Specifies the number iterations that should be
		/// peformed. Default: 200.</param>
		/// <param name="nodeDistance">Specifies the relative distance between adjacent nodes.
		/// Default: 96.</param>
		/// <param name="minimizeCrossings">If this parameter is true, the algorithm will attempt to
		/// minimize the number of crossings of the arrows. Otherwise, the algorithm will not attempt
		/// such optimizations and more crossings may occur. Default: false.</param>
		public SpringLayout(int iterationCount, double nodeDistance, bool minimizeCrossings)
			: base()
		{
			_iterationCount = iterationCount;
			_nodeDistance = nodeDistance;
			_minimizeCrossings = minimizeCrossings;
			_enableClusters = false;
			_splitGraph = true;
			layoutArea = Rect.Empty;
		}

		/// <summary>
		/// Internal.
		/// </summary>
		/// <param name="iterationCount">Internal.</param>
		/// <param name="nodeDistance">Internal.</param>
		/// <param name="minimizeCrossings">Internal.</param>
		/// <param name="keepGroupLayout">Internal.</param>
		public SpringLayout(int iterationCount, double nodeDistance, bool minimizeCrossings, bool keepGroupLayout)
			: base()
		{
			_iterationCount = iterationCount;
			_nodeDistance = nodeDistance;
			_minimizeCrossings = minimizeCrossings;
			_enableClusters = false;
			_splitGraph = true;
			layoutArea = Rect.Empty;
			KeepGroupLayout = keepGroupLayout;
		}

		// Creates subdiagram of normal or virtual graph depending on the parameter type
		internal override FCGraph BuildGraph(Diagram diagram, IEnumerable items)
		{
			VirtualizingDiagram vdia = diagram as VirtualizingDiagram;
			if (vdia != null)
			{
				return new VirtualFCGraph(vdia, items, KeepGroupLayout, 
					false, true, true, false,
					_linkType == SpringLayoutLinkType.Rounded);
			}
			else
			{
				return new FCGraph(diagram, items, KeepGroupLayout, 
					false, true, true, false,
					_linkType == SpringLayoutLinkType.Rounded);
			}
		}

		/// <summary>
		/// Starts the incremental layout algorithm.
		/// </summary>
		/// <param name="diagram">Current diagram control.</param>
		/// <param name="items">The collection of diagram nodes to consider.</param>
		/// <returns>Whether the arrangement initialization has succeded.</returns>
		/// <remarks>
		/// Use together with Iterate() and EndArrange to perform iterative layout.
		/// </remarks>
		public bool BeginArrange(Diagram diagram, DiagramItemCollection items)
		{
			return BeginArrangeCore(diagram, items);
		}

		private bool BeginArrange(VirtualizingDiagram diagram, List<VirtualItem> items)
		{
			return BeginArrangeCore(diagram, items);
		}

		private bool BeginArrangeCore(Diagram diagram, IEnumerable items)
		{
			// Reset on every begin so that a frozen-node result from an earlier run does not carry
			// over.
			moveGraphs = true;
			
			_diagram = diagram;
			_info = CreateLayoutInfo(diagram);
			_progress = CreateProgressDelegate();

			// Rounded links are done in two passes. First a full straight-link layout is run with
			// the same settings, then a short, gentle pass refines the result.
			if (_linkType == SpringLayoutLinkType.Rounded)
			{
				// Copies every user setting except LinkType. Forcing Straight stops this inner
				// layout from recursing into the rounded path again.
				SpringLayout sl = new SpringLayout
				{
					Anchoring = this.Anchoring,
					EnableClusters = EnableClusters,
					IterationCount = IterationCount,
					KeepGroupLayout = KeepGroupLayout,
					LayoutLink = this.LayoutLink,
					LayoutNode = this.LayoutNode,
					LinkType = SpringLayoutLinkType.Straight,
					Margins = Margins,
					MinimizeCrossings = MinimizeCrossings,
					MultipleGraphsPlacement = this.MultipleGraphsPlacement,
					NodeDistance = NodeDistance,
					RepulsionFactor = RepulsionFactor,
					Root = Root,
					SplitGraph = SplitGraph,
					Stretch = Stretch,
					LayoutMethod = LayoutMethod,
					RandomSeed = RandomSeed,
					Randomize = Randomize,
					LayoutArea = LayoutArea
				};

				// The straight layout moves the diagram nodes before this instance builds its own
				// graph below, so the refinement pass starts from the arranged positions.
				sl.ArrangeCore(diagram, items);
				
				// The refinement runs 10 iterations at a third of the node distance. With the
				// default 96, nodes try to keep about 32 apart, which nudges the nodes rather than
				// rearranging them.
				_info.MinimizeCrossings = false;
				_info.IterationCount = 10;
				_info.NodeDistance = NodeDistance / 3;

				// This loops over every link in the diagram, not only the links in items, so links
				// outside the arranged set also become single-segment Bezier curves.
				foreach (DiagramLink link in diagram.Links)
				{
					link.Shape = LinkShape.Bezier;
					link.SegmentCount = 1;
				}
			}

			_graph = BuildGraph(_diagram, items);
			_rootNode = FindNode(_graph, _root) as AbstractFCNode;
			// The graph is built only after the optional straight pass, so it captures the node
			// positions that pass produced.
			_subgraphs = Split(_graph, _diagram, _splitGraph, false);
			if (_rootNode != null)
				_subgraphs = Filter(_subgraphs, _rootNode);
			_layouts = new Hashtable();
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				_layouts.Add(g, CreateLayout());
			}
			bool result = true;
			foreach(IxvoTran.Layout.IGraph ig in _subgraphs)
			{
                FCGraph g = (FCGraph)ig;
                IxvoTran.Layout.SpringLayout layout = _layouts[g] as IxvoTran.Layout.SpringLayout;
                // The && short-circuits, so after one subgraph fails, the remaining subgraphs are
                // not begun.
                result = result && layout.BeginArrange(g, _info, _progress);
				if (!this._splitGraph && layout.GraphHasFrozenNodes)
					moveGraphs = false;      
			}
			return result;
		}

		/// <summary>
		/// Runs the layout algorithm for a number of steps.
		/// </summary>
		/// <param name="iterationFrom">The first layout iteration to run.</param>
		/// <param name="iterationTo">The last layout iteration.</param>
		/// <remarks>
		/// Use this method to programmatically run the layout algorithm step-by-step.
		/// </remarks>
		public void Iterate(int iterationFrom, int iterationTo)
		{
			// Nodes and links are registered before the engines move anything, so that
			// ProcessRegisteredObjects can handle them after the move.
			StartLayout(_diagram);
			foreach(IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph) ig;
				RegisterNodes(g);
				RegisterLinks(g);
			}
			foreach(IxvoTran.Layout.IGraph ig in _subgraphs)
			{
                FCGraph g = (FCGraph) ig;
                IxvoTran.Layout.SpringLayout layout = _layouts[g] as IxvoTran.Layout.SpringLayout;
				layout.Iterate(iterationFrom, iterationTo);
			}
			// When frozen nodes stop the graphs from moving, the subgraphs stay where the engines
			// left them and no packing is done.
			if (moveGraphs)
			{
				foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
				{
					FCGraph g = (FCGraph)ig;
					MoveGraph(g);
				}
				// Packing runs after every subgraph has been moved, because it works on the moved
				// positions.
				ArrangeMinimalArea();
			}
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				// Sync runs only after moving and packing, so the diagram items receive the final
				// positions.
				g.Sync();
			}
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				foreach (AbstractFCLink link in g.Links)
				{
					DiagramLink diaLink = link.Owner as DiagramLink;
					if (diaLink == null)
						continue;
					// The second argument depends on whether links are rounded, so Bezier links
					// from the rounded path are anchored differently from straight ones.
					UpdateLinkAnchoring(diaLink, _linkType == SpringLayoutLinkType.Rounded, false);
					diaLink.UpdateFromPoints();
				}
			}
			ProcessRegisteredObjects();
			EndLayout(_diagram);
		}

		/// <summary>
		/// Stops the process of iterative layout.
		/// </summary>
		/// <remarks>
		/// Use together with Iterate() and BeginArrange to perform iterative layout.</remarks>
		public void EndArrange()
		{
		}

		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			if (!BeginArrangeCore(diagram, items))
				return false;
			// Unlike the anneal layout, iterations here are counted from 1 to IterationCount. In
			// the rounded case, _info.IterationCount was already lowered to 10, so the second pass
			// runs only 10 iterations.
			Iterate(1, _info.IterationCount);
			EndArrange();
			return true;
		}

		/// <summary>
		/// Only Stretch is set on each engine. All other settings reach the engine through the
		/// shared info object.
		/// </summary>
		private IxvoTran.Layout.SpringLayout CreateLayout()
		{
			return new IxvoTran.Layout.SpringLayout
			{
				Stretch = _stretch
			};
		}

		private IxvoTran.Layout.SpringLayoutInfo CreateLayoutInfo(Diagram diagram)
		{
			IxvoTran.Layout.SpringLayoutInfo info = null;
			info = new IxvoTran.Layout.SpringLayoutInfo();
			info.IterationCount = IterationCount;
			info.MinimizeCrossings = MinimizeCrossings;
			info.NodeDistance = NodeDistance;
			info.EnableClusters = EnableClusters;
			info.RandomSeed = RandomSeed;
			info.Randomize = Randomize;
			info.LayoutArea = LayoutArea;
			info.LayoutMethod = LayoutMethod;

			info.RepulsionFactor = RepulsionFactor;
			// Zero, the default, means "not set" and is replaced by a fixed strong repulsion.
			// There is no way to ask for a repulsion factor of exactly zero.
			if (info.RepulsionFactor == 0)
			{
				// use the fixed "strong repulsion" factor
                const double distUnits = 3.7795275590551185; // mm
				// The constant is scaled by the cube of the unit size: 150 * 3.7795^3 ≈ 150 *
				// 53.99 ≈ 8098.
				info.RepulsionFactor = 150 * Math.Pow(distUnits, 3);
			}
			return info;
		}

		/// <summary>
		/// Specifies name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Spring layout"; }
		}

		/// <summary>
		/// Gets the default value for the layout margins.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		/// <summary>
		/// Specifies the layout stretch factor. Must be between 0 and 100.
		/// </summary>
		[DefaultValue(85.0)]
		public double Stretch
		{
			get
			{
				return _stretch;
			}
			set
			{
				_stretch = value;
			}
		}

		/// <summary>
		/// Specifies the number of iterations that are to be performed.
		/// </summary>
		[Category("Settings")]
		[DescriptionAttribute("The number iterations that should be performed.")]
		[DefaultValue(200)]
		public int IterationCount
		{
			get
			{
				return _iterationCount;
			}
			set
			{
				_iterationCount = value;
			}
		}

		/// <summary>
		/// Specifies a distance each node should keep from other nodes.
		/// </summary>
		[Category("Settings")]
		[DescriptionAttribute("The relative distance between adjacent nodes.")]
		[DefaultValue(96.0)]
		public double NodeDistance
		{
			get
			{
				return _nodeDistance;
			}
			set
			{
				_nodeDistance = value;
			}
		}

		/// <summary>
		/// Enables / disables the attempts of the layout algorithm to minimize the number of crossed arrows.
		/// </summary>
		/// <value>
		/// <b>true</b>, if the layout algorithm attempts to minimize the number of arrow crossings; otherwise -
		/// <b>false</b>. The default value is <b>false</b>.
		/// </value>
		[DefaultValue(false)]
   		[DescriptionAttribute("Enables / disables minimization of arrow crossings.")]
		[Category("Settings")]
		public bool MinimizeCrossings
		{
			get
			{
				return _minimizeCrossings;
			}
			set
			{
				_minimizeCrossings = value;
			}
		}

		/// <summary>
		/// Enables / disables clustering in the layout algorithm. When clustering is enabled, the layout algorithm
		/// will allocate the nodes of the managed diagram into distinct clusters.
		/// </summary>
		/// <value><b>true</b>, if the clustering is enabled; otherwise - <b>false</b>.
		/// The default value is <b>false</b>.</value>
		[Category("Settings")]
		[DescriptionAttribute("Enables / disables allocating nodes to distinct clusters.")]
		[DefaultValue(false)]
		public bool EnableClusters
		{
			get
			{
				return _enableClusters;
			}
			set
			{
				_enableClusters = value;
			}
		}

		/// <summary>
		/// Specifies whether to split the graph to its interconnected subgraphs and arrange the 
		/// subgraphs independently.
		/// </summary>
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[DefaultValue(true), Category("Settings")]
		public bool SplitGraph
		{
			get
			{
				return _splitGraph;
			}
			set
			{
				_splitGraph = value;
			}
		}

		/// <summary>
		/// Specifies the multiplier applied to repulsion forces between nodes.
		/// </summary>
		[Category("Settings"), DefaultValue(0.0),
		 Description("Specifies the multiplier applied to repulsion forces between nodes.")]
		public double RepulsionFactor
		{
			get { return _repulsionFactor; }
			set { _repulsionFactor = value; }
		}

		/// <summary>
		/// The seed is passed to the engine through the info object built in BeginArrange. Changing
		/// it afterwards has no effect until BeginArrange runs again.
		/// </summary>
		[DefaultValue(0)]
		public int RandomSeed
		{
			get { return _randomSeed; }
			set { _randomSeed = value; }
		}

		[DefaultValue(false), Category("Settings"), Description("Specifies whether nodes should be placed at random positions when the layout routine starts.")]
		public bool Randomize
		{
			get { return randomize; }
			set { randomize = value; }
		}

		/// <summary>
		/// Rect.Empty, the default, means no area was specified.
		/// </summary>
		public Rect LayoutArea
		{
			get
			{
				return layoutArea;
			}
			set
			{
				layoutArea = value;
			}
		}

		[DefaultValue(typeof(IxvoTran.Layout.SpringLayoutMethod), "FruchtermanReingold"), 
		 Category("Settings"), 
		 Description("Specifies what energy model to use for the simulation.")]
		public IxvoTran.Layout.SpringLayoutMethod LayoutMethod
		{
			get
			{
				return layoutMethod;
			}
			set
			{
				layoutMethod = value;
			}
		}

		/// <summary>
		/// Specifying the root node for the layout algorithm.
		/// If no root node is specified, the algorithm will use the first node in the processed diagram.
		/// </summary>
		[DefaultValue((String)null)]
		public object Root
		{
			get
			{
				return _root;
			}
			set
			{
				_root = value;
			}
		}

		private SpringLayoutLinkType _linkType = SpringLayoutLinkType.Straight;
		/// <summary>
		/// Specifies the appearance of the links in the final layout.
		/// </summary>
		[Category("Settings")]
		[Description("The appearance of the links in the final layout.")]
		[DefaultValue(typeof(SpringLayoutLinkType), "Straight")]
		public SpringLayoutLinkType LinkType
		{
			get
			{
				return _linkType;
			}
			set
			{
				_linkType = value;
			}
		}
	}
}
