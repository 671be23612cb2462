/*
 * Arranges diagram items by simulated annealing, running one AnnealLayout2 per graph that
 * SortGraphs returns. Setup builds the graph context, optionally filters the graphs by a root
 * node, and prepares a layout for each graph with one shared settings object. A run collects nodes
 * and links, anneals each graph (in parallel when allowed), aligns the graphs, then writes
 * positions back and reroutes links. The synchronous, animated and background entry points share
 * these steps, and each opens the work with BeginArrange2 and closes it with EndArrange3.
 * _graphNodes, _layouts and _commonParams are filled during setup and must exist before Iterate or
 * RunStage is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Implements an optimization-based layout that also achieves
	/// good edge distribution.
	/// </summary>
	public class AnnealLayout :
		Layout
	{
		Diagram _diagram;
		DiagramLayout _graph;
		ITreeMapNode _tree;
		/// <summary>
		/// Graphs to arrange, as returned by SortGraphs and possibly narrowed to the one holding
		/// Root; every element is cast to DiagramLayout elsewhere.
		/// </summary>
		IDiagramModel[] _graphNodes;
		/// <summary>
		/// Maps each DiagramLayout in _graphNodes to its own AnnealLayout2, so graphs never share
		/// annealing state.
		/// </summary>
		Hashtable _layouts;
		ProgressCallback _progressCallback;
		/// <summary>
		/// One settings object handed to every per-graph layout; its Statistics are read back in
		/// EndArrange.
		/// </summary>
		AnnealLayoutSettings _commonParams;

		/// <summary>
		/// Initializes a new instance of the AnnealLayout class.
		/// </summary>
		public AnnealLayout()
		{
			// These defaults match the DefaultValue attributes on the properties below, so a
			// property left at its default is treated as unchanged.
			_distributionFactor = 40000;
			_boundaryFactor = 3000;
			_linkLengthFactor = 0.25;
			_nodeLinkDistFactor = 20000;
			_crossingLinksCost = 120000;
			_nodeLinkCrossingCost = 15000;
			_initialTemperature = 40;
			_temperatureScale = 0.75;
			_iterationsPerStage = 50;
			_stages = 15;
			_approxLinkLength = true;
			_layoutArea = IxvoTran.Empty.Rect;
			_widthHeightRatio = 1;
			_randomize = true;
			_splitGraph = false;
		}

		/// <summary>
		/// Initializes the layout - prepares the layout model and
		/// the individual stage layouts.
		/// </summary>
		/// <param name="diagram">Diagram object.</param>
		/// <param name="items">Specifies the items to arrange.</param>
		/// <returns>True if the layout was initialized successfully.</returns>
		public bool BeginArrange(
			Diagram diagram,
			DiagramItemCollection items)
		{
			// Callers who then drive Iterate themselves must call this first, because it fills
			// _graphNodes and _layouts.
			return BeginArrangeInternal(diagram, items);
		}

		bool BeginArrangeInternal(
			Diagram diagram,
			DiagramItemCollection items)
		{
			_diagram = diagram;
			_graph = CreateGraphContext(_diagram, items);
			return Prepare();
		}

		bool Prepare()
		{
			// With no Root set, _tree stays null and every graph returned by SortGraphs is kept.
			_tree = FindNodeEntry(_graph, _root);

			// support disconnected graphs
			_graphNodes = SortGraphs(_graph, _diagram, SplitGraph, false);

			if (_tree != null)
				_graphNodes = FilterGraphsBy(_graphNodes, _tree);

			_layouts = new Hashtable();
			foreach (DiagramLayout gn in _graphNodes)
				_layouts.Add(gn, CreateLayout());

			_commonParams = CreateParams();

			_progressCallback = CreateProgressCallback();

			bool result = true;
			foreach (DiagramLayout gn in _graphNodes)
			{
				AnnealLayout2 ld = _layouts[gn] as AnnealLayout2;
				// The && short-circuits, so once one layout fails to prepare, the layouts after it
				// are not prepared and the method returns false.
				result = result && ld.Prepare(gn, _commonParams, _progressCallback);
			}

			return result;
		}
	
		/// <summary>
		/// Runs iterations iterationFrom to iterationTo with no offset, and pushes results to the
		/// diagram after each call; BeginArrange must have succeeded first.
		/// </summary>
		public void Iterate(int iterationFrom, int iterationTo)
		{
			RunStage(iterationFrom, iterationTo, 0, 0);
		}

		/// <summary>
		/// Brackets one pass: BeginArrange2 here, and EndArrange3 at the end of SyncLayout via
		/// ApplyResults.
		/// </summary>
		internal void RunStage(
			int iterationFrom,
			int iterationTo,
			double offsetX,
			double offsetY)
		{
			BeginArrange2(_diagram);
			Iteration(iterationFrom, iterationTo);
			ApplyResults(offsetX, offsetY);
		}

		void ApplyResults(double offsetX, double offsetY)
		{
			foreach (IDiagramModel gn in _graphNodes)
			{
				DiagramLayout node = (DiagramLayout)gn;

				// Every graph gets the same anchor, so the offset shifts all graphs equally.
				node.AnchorPoint = new Point(offsetX, offsetY);
				node.RefreshPositions();
			}

			SyncLayout();
		}

		/// <summary>
		/// Walks each graph's layers and, for entries that wrap a DiagramLink, re-attaches the link
		/// ends and rebuilds the link from its points; other items are skipped. It ends with
		/// EndArrange3, which closes the BeginArrange2 opened by the caller.
		/// </summary>
		void SyncLayout()
		{
			foreach (IDiagramModel gn in _graphNodes)
				foreach (object key in ((DiagramLayout)gn).layers)
				{
					DiagramLink link = ((LayoutItemBase)key).Item as DiagramLink;
					if (link != null)
					{
						ArrangeLinkEnds(link, false, false);
						link.UpdateFromPoints();
					}
				}

			ReportItemLayouts();

			EndArrange3(_diagram);
		}

		internal void AnimateArrange(int iterationFrom, int iterationTo,
			AnimationOptions animationOptions, double offsetX, double offsetY)
		{
			BeginArrange2(_diagram);
			Iteration(iterationFrom, iterationTo);

			AnimateNodes(animationOptions, offsetX, offsetY);
		}

		void AnimateNodes(
			AnimationOptions animationOptions,
			double offsetX,
			double offsetY)
		{
			// Counts down as graphs finish; the last graph to finish runs SyncLayout and
			// EndArrange once for the whole arrange.
			int remainingGraphs = _graphNodes.Length;

			foreach (DiagramLayout gn in _graphNodes)
			{
				List<Animation> anims = new List<Animation>();

				gn.AnchorPoint = new Point(offsetX, offsetY);
				gn.AnimatePositions(false, animationOptions, anims);

				// A graph with no animations counts as one pending completion, which is fired
				// directly below so it still takes part in the count.
				int remainingAnims = anims.Count == 0 ? 1 : anims.Count;
				EventHandler onComplete = (sender, e) =>
				{
					remainingAnims--;
					if (remainingAnims == 0)
					{
						// After a graph's animations end, its items are shifted by the offset
						// before that graph counts as done.
						foreach (object item in gn.layers)
							((LayoutItemBase)item).MoveBy(offsetX, offsetY);

						remainingGraphs--;
						if (remainingGraphs == 0)
						{
							SyncLayout();
							EndArrange();
						}
					}
				};

				foreach (Animation ani in anims)
				{
					ani.AnimationComplete += onComplete;
					ani.Start();
				}

				if (anims.Count == 0)
					onComplete(this, EventArgs.Empty);
			}
		}

		void Iteration(int iterationFrom, int iterationTo)
		{
			foreach (DiagramLayout gn in _graphNodes)
			{
				// Nodes and links are collected for all graphs on the calling thread before any
				// annealing starts.
				CollectNodes(gn);
				CollectLinks(gn);
			}

			if (EnableParallelism && _graphNodes.Length > 1)
			{
				try
				{
					// Each task anneals a different graph with its own AnnealLayout2, so the
					// lookups in _layouts here are reads only.
					Parallel.ForEach(
						_graphNodes.Cast<DiagramLayout>(),
						new ParallelOptions()
						{
							MaxDegreeOfParallelism = MaxDegreeOfParallelism
						},
						gn => (_layouts[gn] as AnnealLayout2).Anneal(iterationFrom, iterationTo));
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
				foreach (DiagramLayout gn in _graphNodes)
					(_layouts[gn] as AnnealLayout2).Anneal(iterationFrom, iterationTo);

			// Alignment runs only after every graph has finished annealing, and
			// ApplyMinimalAreaPlacement then runs once over all of them.
			foreach (DiagramLayout gn in _graphNodes)
				AlignGraph(gn, true);

			ApplyMinimalAreaPlacement();
		}

		public void EndArrange()
		{
			foreach (DiagramLayout gn in _graphNodes)
			{
				(_layouts[gn] as AnnealLayout2).ReportStatistics();
			}

			// _statistics changes only here and only when GatherStatistics is set; otherwise it
			// keeps its earlier value, which starts as null.
			if (_gatherStatistics)
				_statistics = _commonParams.Statistics;
		}

		internal override bool ArrangeCore(
			Diagram diagram,
			DiagramItemCollection items,
			double offsetX,
			double offsetY)
		{
			// On failure it returns before BeginArrange2, so there is no open bracket to close.
			if (!BeginArrangeInternal(diagram, items))
				return false;

			// The iteration bound is MaxRetries * RetryCount; with default settings that is 50 *
			// 15 = 750 iterations.
			RunStage(0, _commonParams.MaxRetries * _commonParams.RetryCount, offsetX, offsetY);
			EndArrange();

			return true;
		}

		internal override bool ArrangeAnimatedCore(
			Diagram diagram,
			DiagramItemCollection items,
			int duration,
			AnimationType animationType,
			EasingType easingFunction,
			double offsetX,
			double offsetY)
		{
			if (!BeginArrangeInternal(diagram, items))
				return false;

			AnimationOptions animationOptions = new AnimationOptions
			{
				Duration = duration,
				AnimationType = animationType,
				EasingType = easingFunction
			};

			// Returns at once; the positions, link sync and EndArrange happen later in the
			// animation completion handler.
			AnimateArrange(0,
				_commonParams.MaxRetries * _commonParams.RetryCount,
				animationOptions, offsetX, offsetY);

			return true;
		}

		internal override async Task<bool> ArrangeCoreAsync(
			Diagram diagram,
			DiagramItemCollection items,
			double offsetX = 0,
			double offsetY = 0)
		{
			_diagram = diagram;
			// Opened here rather than in RunStage, so PrepareAndIterate must not call
			// BeginArrange2 again; the failure branch below closes it with EndArrange3.
			BeginArrange2(diagram);

			_graph = CreateGraphContext(_diagram, items);

			// Preparation and annealing run on a thread-pool thread, while applying results and
			// ending the arrange continue after the await.
			bool prepared = await Task.Run(() => PrepareAndIterate());
			if (!prepared)
			{
				EndArrange3(_diagram);
				return false;
			}

			ApplyResults(offsetX, offsetY);

			EndArrange();

			return true;
		}

		bool PrepareAndIterate()
		{
			if (!Prepare())
				return false;
			Iteration(
				0,
				_commonParams.MaxRetries * _commonParams.RetryCount);
			return true;
		}

		AnnealLayout2 CreateLayout()
		{
			return new AnnealLayout2();
		}

		AnnealLayoutSettings CreateParams()
		{
			// Builds the single settings object shared by all per-graph layouts;
			// IterationsPerStage and Stages become MaxRetries and RetryCount, whose product sets
			// the iteration range in ArrangeCore, ArrangeAnimatedCore and PrepareAndIterate.
			return new AnnealLayoutSettings
			{
				InitialTemperature = DistributionFactor,
				MinTemperature = BoundaryFactor,
				CoolingFactor = LinkLengthFactor,
				StagnationLimit = NodeLinkDistFactor,
				IterationLimit = CrossingLinksCost,
				ConvergenceLimit = NodeLinkCrossingCost,
				MaxRetries = IterationsPerStage,
				RetryCount = Stages,
				AllowSwaps = ApproximateLinkLength,
				MinDistance = InitialTemperature,
				AcceptanceRatio = TemperatureScale,
				Bounds = LayoutArea,
				Scale = WidthHeightRatio,
				ShowProgress = Randomize,
				Stopped = _gatherStatistics
			};
		}

		/// <summary>
		/// Gets the name of this layout algorithm.
		/// </summary>
		public override string Name
		{
			get { return "Anneal layout"; }
		}

		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return _root; }
			set { _root = value; }
		}
		DiagramNode _root;

		[Category("Settings")]
		[DefaultValue(40000.0)]
		public double DistributionFactor
		{
			get { return _distributionFactor; }
			set { _distributionFactor = value; }
		}
		double _distributionFactor;

		[Category("Settings")]
		[DefaultValue(3000.0)]
		public double BoundaryFactor
		{
			get { return _boundaryFactor; }
			set { _boundaryFactor = value; }
		}
		double _boundaryFactor;

		[Category("Settings")]
		[DefaultValue(0.25)]
		public double LinkLengthFactor
		{
			get { return _linkLengthFactor; }
			set { _linkLengthFactor = value; }
		}
		double _linkLengthFactor;

		[Category("Settings")]
		[DefaultValue(120000.0)]
		public double CrossingLinksCost
		{
			get { return _crossingLinksCost; }
			set { _crossingLinksCost = value; }
		}
		double _crossingLinksCost;

		[Category("Settings")]
		[DefaultValue(15000.0)]
		public double NodeLinkCrossingCost
		{
			get { return _nodeLinkCrossingCost; }
			set { _nodeLinkCrossingCost = value; }
		}
		double _nodeLinkCrossingCost;

		[Category("Settings")]
		[DefaultValue(20000.0)]
		public double NodeLinkDistFactor
		{
			get { return _nodeLinkDistFactor; }
			set { _nodeLinkDistFactor = value; }
		}
		double _nodeLinkDistFactor;

		[Category("Settings")]
		[DefaultValue(40.0)]
		public double InitialTemperature
		{
			get { return _initialTemperature; }
			set { _initialTemperature = value; }
		}
		double _initialTemperature;

		[Category("Settings")]
		[DefaultValue(0.75)]
		public double TemperatureScale
		{
			get { return _temperatureScale; }
			set { _temperatureScale = value; }
		}
		double _temperatureScale;

		[Category("Settings")]
		[DefaultValue(50)]
		public int IterationsPerStage
		{
			get { return _iterationsPerStage; }
			set { _iterationsPerStage = value; }
		}
		int _iterationsPerStage;

		[Category("Settings")]
		[DefaultValue(15)]
		public int Stages
		{
			get { return _stages; }
			set { _stages = value; }
		}
		int _stages;

		[Category("Settings")]
		[DefaultValue(true)]
		public bool ApproximateLinkLength
		{
			get { return _approxLinkLength; }
			set { _approxLinkLength = value; }
		}
		bool _approxLinkLength;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Rect LayoutArea
		{
			get { return _layoutArea; }
			set { _layoutArea = value; }
		}
		Rect _layoutArea;

		[Category("Settings")]
		[DefaultValue(typeof(double), "1")]
		public double WidthHeightRatio
		{
			get { return _widthHeightRatio; }
			set { _widthHeightRatio = value; }
		}
		double _widthHeightRatio;

		[Category("Settings")]
		[DefaultValue(true)]
		public bool Randomize
		{
			get { return _randomize; }
			set { _randomize = value; }
		}
		bool _randomize;

		[Category("Settings")]
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[DefaultValue(false)]
		public bool SplitGraph
		{
			get { return _splitGraph; }
			set { _splitGraph = value; }
		}
		bool _splitGraph;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public AnnealLayoutStatistics Statistics
		{
			get { return _statistics; }
		}
		AnnealLayoutStatistics _statistics;

		[Category("Settings")]
		[Description("Specifies whether the layout should gather statistics while running.")]
		[DefaultValue(false)]
		public bool GatherStatistics
		{
			get { return _gatherStatistics; }
			set { _gatherStatistics = value; }
		}
		bool _gatherStatistics;
	}
}
