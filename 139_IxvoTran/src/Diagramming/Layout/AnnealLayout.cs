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
	/// Implements a simulated annealing graph layout algorithm.
	/// </summary>
	/// <remarks>
	/// <para> The simulated annealing algorithm is similar to the spring embedder but uses a different
	/// approach to calculate the layout. The algorithm uses an energy model which is composed of several
	/// components and the layout is calculated by trying to minimize the energy of the system in a number of
	/// subsequent "stages". The permittable change in the system decreases exponentially with each stage.
	/// <img src="AnnealLayoutForces.png" border="0" />
	/// </para>
	/// <para>
	/// Upon completion the algorithm gathers additional information about what happened which can be
	/// accessed through the <see cref="Statistics"/> object which is available after the layout has
	/// finished as long as <see cref="GatherStatistics"/> is set to true. 
	/// </para>
	/// </remarks>
	[DescriptionAttribute("Implements a simulated annealing graph layout algorithm.")]
	[ComVisible(true)]
	public class AnnealLayout : Layout
	{
		/// <summary>
		/// Set by BeginArrangeCore and read by Iterate and EndArrange, so BeginArrange must run
		/// before either of them.
		/// </summary>
		private Diagram _diagram;
		private FCGraph _graph;
		private Object _root = null;
		private IxvoTran.Layout.INode _rootNode;
		private IxvoTran.Layout.IGraph[] _subgraphs;
		private Hashtable _layouts;
		private IxvoTran.Layout.LayoutProgress _progress;
		private IxvoTran.Layout.AnnealLayoutInfo _info;
		private bool gatherStatistics = false;

		/// <summary>
		/// Creates a new instance of the AnnealLayout class and initialize its parameters with default values.
		/// </summary>
		public AnnealLayout()
		{
			// The defaults assigned here must agree with the DefaultValue attributes on the
			// matching properties, or designers will treat default settings as changed ones.
			distributionFactor = 560000.0;
			boundaryFactor = 42000;
			linkLengthFactor = 0.02;
			nodeLinkDistFactor = 320000;
			crossingLinksCost = 1200000;
			nodeLinkCrossingCost = 150000;
			_temperature = 40;
			_temperatureScale = 0.75;
			_iterationsPerStage = 50;
			_stages = 15;
			approximateLinkLength = true;
			layoutArea = Rect.Empty;
			widthHeightRatio = 1;
			randomize = true;
			_splitGraph = false;
		}

		/// <summary>
		/// Starts the layout algorithm, prepares information needed for arranging the diagram nodes and returns.
		/// </summary>
		/// <param name="diagram">The diagram control.</param>
		/// <param name="items">The collection of diagram nodes which are to be arranged.</param>
		/// <returns>
		/// <b>True</b> if the layout of every processed subgraph has been initialized successfully;
		/// <b>false</b> otherwise.
		/// </returns>
		/// <remarks>
		/// Use together with <see cref="Iterate"/> and <see cref="EndArrange"/> to perform iterative layout.
		/// </remarks>
		public bool BeginArrange(Diagram diagram, DiagramItemCollection items)
		{
			return BeginArrangeCore(diagram, items);
		}

		private bool BeginArrange(VirtualizingDiagram diagram, List<VirtualItem> items)
		{
			return BeginArrangeCore(diagram, items);
		}

		/// <summary>
		/// Shared by the public and virtualizing overloads. It builds the graph, splits it and
		/// creates one engine per subgraph, in that order.
		/// </summary>
		private bool BeginArrangeCore(Diagram diagram, IEnumerable items)
		{
			_diagram = diagram;
			_graph = BuildGraph(_diagram, items);
			// A null _root leaves _rootNode null, and then every subgraph is kept.
			_rootNode = FindNode(_graph, _root);
			_subgraphs = Split(_graph, _diagram, _splitGraph, false);
			if (_rootNode != null)
				_subgraphs = Filter(_subgraphs, _rootNode);
			// Each subgraph gets its own engine, keyed by the subgraph instance, so Iterate and
			// EndArrange can find that engine again.
			_layouts = new Hashtable();
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				_layouts.Add(g, CreateLayout());
			}
			// A single settings object and a single progress delegate are shared by all subgraph
			// engines. Settings changed after this call have no effect until BeginArrange runs
			// again.
			_info = CreateLayoutInfo();
			_progress = CreateProgressDelegate();
			bool result = true;
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				IxvoTran.Layout.AnnealLayout layout = _layouts[g] as IxvoTran.Layout.AnnealLayout;
				// The && short-circuits, so once one subgraph fails to initialize, the subgraphs
				// after it are never begun. Iterate then still runs on every subgraph.
				result = result && layout.BeginArrange(g, _info, _progress);
			}
			return result;
		}

		/// <summary>
		/// Runs the layout algorithm for a number of steps.
		/// </summary>
		/// <param name="iterationFrom">The first layout iteration to run.</param>
		/// <param name="iterationTo">The last layout iteration.</param>
		/// <remarks>
		/// Use this method to programmatically run the layout algorithm step-by-step. After the
		/// iterations the subgraphs are placed in the diagram and their links are updated.
		/// </remarks>
		/// <seealso cref="BeginArrange(Diagram, DiagramItemCollection)" />
		public void Iterate(int iterationFrom, int iterationTo)
		{
			// Nodes and links are registered before the engines move anything, so that
			// ProcessRegisteredObjects can handle them after the move.
			StartLayout(_diagram);
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph) ig;
				RegisterNodes(g);
				RegisterLinks(g);
			}
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				IxvoTran.Layout.AnnealLayout layout = _layouts[g] as IxvoTran.Layout.AnnealLayout;
				layout.Iterate(iterationFrom, iterationTo);
			}
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				// Every subgraph is moved before ArrangeMinimalArea packs them, because packing
				// works on the positions the move produces.
				MoveGraph(g, true);
			}
			ArrangeMinimalArea();
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				// Sync runs only after packing, so the diagram items receive each subgraph's final
				// offset.
				g.Sync();
			}
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				foreach (AbstractFCLink link in g.Links)
				{
					DiagramLink diaLink = link.Owner as DiagramLink;
					// Links whose owner is not a DiagramLink are skipped and keep their current
					// points.
					if (diaLink == null)
						continue;
					// UpdateFromPoints runs after re-anchoring, so the redrawn link uses the
					// adjusted end points.
					UpdateLinkAnchoring(diaLink, false, false);
					diaLink.UpdateFromPoints();
				}
			}
			ProcessRegisteredObjects();
			EndLayout(_diagram);
		}

		/// <summary>
		/// Stops the process of iterative layout and collects the statistics if requested.
		/// </summary>
		public void EndArrange()
		{
			foreach (IxvoTran.Layout.IGraph ig in _subgraphs)
			{
				FCGraph g = (FCGraph)ig;
				IxvoTran.Layout.AnnealLayout layout = _layouts[g] as IxvoTran.Layout.AnnealLayout;
				layout.EndArrange();
			}
			// Statistics keeps its previous value unless GatherStatistics was true when EndArrange
			// was called.
			if (gatherStatistics)
				statistics = _info.Statistics;
		}

		/// <summary>
		/// Returns false without iterating if any subgraph failed to initialize.
		/// </summary>
		internal override bool ArrangeCore(Diagram diagram, IEnumerable items)
		{
			if (!BeginArrangeCore(diagram, items))
				return false;
			// Runs the full schedule in one call. With the defaults that is 50 * 15 = 750
			// iterations, counted from 0.
			Iterate(0, _info.IterationsPerStage * _info.Stages);
			EndArrange();
			return true;
		}

		private IxvoTran.Layout.AnnealLayout CreateLayout()
		{
			return new IxvoTran.Layout.AnnealLayout();
		}

		private IxvoTran.Layout.AnnealLayoutInfo CreateLayoutInfo()
		{
			// A snapshot of the current property values. CrossingEdgesCost and
			// NodeEdgeCrossingCost are copied under their engine-side names.
			IxvoTran.Layout.AnnealLayoutInfo info = new IxvoTran.Layout.AnnealLayoutInfo
			{
				DistributionFactor = DistributionFactor,
				BoundaryFactor = BoundaryFactor,
				EdgeLengthFactor = LinkLengthFactor,
				NodeEdgeDistFactor = NodeLinkDistFactor,
				CrossingEdgesCost = CrossingLinksCost,
				NodeEdgeCrossingCost = nodeLinkCrossingCost,
				IterationsPerStage = IterationsPerStage,
				Stages = Stages,
				ApproximateLinkLength = ApproximateLinkLength,
				Temperature = InitialTemperature,
				TemperatureScale = TemperatureScale,
				LayoutArea = LayoutArea,
				WidthHeightRatio = WidthHeightRatio,
				Randomize = Randomize,
				GatherStatistics = gatherStatistics
			};
			return info;
		}

		/// <summary>
		/// Specifies name of the layout.
		/// </summary>
		public override string Name
		{
			get { return "Anneal layout"; }
		}

		/// <summary>
		/// Gets the default value for the layout margins.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		/// <summary>Specifying the root node for the layout algorithm.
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

		/// <summary>
		/// Each of these factors and costs is a weight on one term of the energy. Raising one term
		/// makes the engine favor reducing that term over the others.
		/// </summary>
		double distributionFactor;
		/// <summary>
		/// A multiplier applied to the force that distributes nodes across the layout area.
		/// </summary>
		[Category("Settings"),
		DefaultValue(560000.0)]
		public double DistributionFactor
		{
   			get
			{
				return distributionFactor;
			}
			set
			{
				distributionFactor = value;
			}
		}

		double boundaryFactor;
		/// <summary>
		/// A multiplier applied to the node-boundary force.
		/// </summary>
		[Category("Settings"),
		DefaultValue(42000.0)]
		public double BoundaryFactor
		{
			get
			{
				return boundaryFactor;
			}
			set
			{
				boundaryFactor = value;
			}
		}

		double linkLengthFactor;
		/// <summary>
		/// A multiplier applied to the link length energy term.
		/// </summary>
		[Category("Settings"),
		DefaultValue(0.02)]
		public double LinkLengthFactor
		{
			get
			{
				return linkLengthFactor;
			}
			set
			{
				linkLengthFactor = value;
			}
		}

		double crossingLinksCost;
		/// <summary>
		/// A penalty cost multiplier applied whenever two links cross.
		/// </summary>
		[Category("Settings"),
		DefaultValue(1200000.0)]
		public double CrossingLinksCost
		{
			get
			{
				return crossingLinksCost;
			}
			set
			{
				crossingLinksCost = value;
			}
		}

		double nodeLinkCrossingCost;
		/// <summary>
		/// A penalty cost multiplier applied to link avoid the nodes.
		/// </summary>
		[Category("Settings"),
		DefaultValue(150000.0)]
		public double NodeLinkCrossingCost
		{
			get
			{
				return nodeLinkCrossingCost;
			}
			set
			{
				nodeLinkCrossingCost = value;
			}
		}

		double nodeLinkDistFactor;
		/// <summary>
		/// A multiplier applied to the term which avoids coliding nodes and links.
		/// </summary>
		[Category("Settings"),
		DefaultValue(320000.0)]
		public double NodeLinkDistFactor
		{
			get
			{
				return nodeLinkDistFactor;
			}
			set
			{
				nodeLinkDistFactor = value;
			}
		}

		/// <summary>
		/// The starting temperature is multiplied by TemperatureScale at each stage. With the
		/// defaults that goes 40, 30, 22.5, and so on across 15 stages.
		/// </summary>
		private double _temperature;
		/// <summary>
		/// The initial state of the model. Greater values result in a more intensive arrangement.
		/// </summary>
		[Category("Settings"),
		DefaultValue(40.0)]
		public double InitialTemperature
		{
			get { return _temperature; }
			set { _temperature = value; }
		}

		double _temperatureScale;
		/// <summary>
		/// A multiplier that controls how the simulated energy changes from one stage to the next.
		/// </summary>
		[Category("Settings"),
		DefaultValue(0.75)]
		public double TemperatureScale
		{
			get { return _temperatureScale; }
			set { _temperatureScale = value; }
		}

		private int _iterationsPerStage;
		/// <summary>
		/// The number of iterations per simulation stage.
		/// </summary>
		[Category("Settings"),
		DefaultValue(50)]
		public int IterationsPerStage
		{
			get { return _iterationsPerStage; }
			set { _iterationsPerStage = value; }
		}

		private int _stages;
		/// <summary>
		/// Specifies how many stages will the simulation run for.
		/// </summary>
		[Category("Settings"),
		DefaultValue(15)]
		public int Stages
		{
			get { return _stages; }
			set { _stages = value; }
		}

		bool approximateLinkLength;
		/// <summary>
		/// Specifies whether the layout should take into account the square root of the sum of squared 
		/// horizontal and vertical link lengths (calculated as in distance from one point to another) or 
		/// use the sum of the horizontal and vertical length.
		/// </summary>
		[Category("Settings"),
		DefaultValue(true)]
		public bool ApproximateLinkLength
		{
			get
			{
				return approximateLinkLength;
			}
			set
			{
				approximateLinkLength = value;
			}
		}

		/// <summary>
		/// Rect.Empty, the default, means no area was specified.
		/// </summary>
		Rect layoutArea;
		/// <summary>
		/// Specifies in which area of the diagram should the layout be performed.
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

		double widthHeightRatio;
		/// <summary>
		/// A multiplier that controls the width/height ratio of the layout.
		/// </summary>
		[Category("Settings"),
		DefaultValue(typeof(double), "1")]
		public double WidthHeightRatio
		{
			get
			{
				return widthHeightRatio;
			}
			set
			{
				widthHeightRatio = value;
			}
		}

		bool randomize;
		/// <summary>
		/// Specifies whether nodes should be placed at random positions when the layout routine starts.
		/// </summary>
		[Category("Settings"),
		DefaultValue(true)]
		public bool Randomize
		{
			get
			{
				return randomize;
			}
			set
			{
				randomize = value;
			}
		}

		private bool _splitGraph;
		/// <summary>
		/// Specifies whether to split the graph to its interconnected subgraphs and arrange the 
		/// subgraphs independently.
		/// </summary>
		[Category("Settings"),
		DefaultValue(false),
		Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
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
		/// Null until an EndArrange run with GatherStatistics set to true.
		/// </summary>
		private IxvoTran.Layout.AnnealLayoutStatistics statistics;
		/// <summary>
		/// Gets the statistics of the last layout operation. Available after the layout completes only if
		/// the <see cref="GatherStatistics"/> property is set to true.
		/// </summary>
		public IxvoTran.Layout.AnnealLayoutStatistics Statistics
		{
			get
			{
				return statistics;
			}
		}

		/// <summary>
		/// Specifies whether the layout should gather statistics while running.
		/// </summary>
		[Description("Specifies whether the layout should gather statistics while running.")]
		[Category("Settings")]
		[DefaultValue(false)]
		public bool GatherStatistics
		{
			get { return gatherStatistics; }
			set { gatherStatistics = value; }
		}
	}
}
