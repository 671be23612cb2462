using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using IxvoTran.Diagramming.Layout;
using Microsoft.Maui.Graphics;
using System.Threading.Tasks;
using System;
using System.Runtime.CompilerServices;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Defines the parameters of the Grid layout algorithm.
	/// </summary>
	public class GridLayout : Layout
	{
		private DiagramNode stNode;
		private DiagramNode endNode;
		private int iterations;
		private double gridSize;
		private int randomSeed;
		private DiagramNode root;
		private bool splitGraph;
		private long tm;
		private bool useLongestPath = true;

		/// <summary>
		/// Initializes a new instance of GridLayout.
		/// </summary>
		public GridLayout()
		{
			this.stNode = null;
			this.endNode = null;
			iterations = 3000;
			gridSize = 25;
			splitGraph = true;
			tm = 10000;
		}
		/// <summary>
		/// Splits the diagram, solves each part on the grid, then aligns the parts and packs them;
		/// the parts are returned for later placement.
		/// </summary>
		internal override IDiagramModel[] SplitGraphs(Diagram diagram, DiagramLayout graph, bool split)
		{
			// Null when no Root is set or when it is absent from the layout graph; in that case
			// every part is arranged.
			ITreeMapNode rootNode = FindNodeEntry(graph, root);
			IDiagramModel[] graphs = SortGraphs(graph, diagram, splitGraph, false);
			if (rootNode != null)
			{
				// With a root, only the parts holding that node are kept, so the other parts are
				// not arranged.
				graphs = FilterGraphsBy(graphs, rootNode);
			}
			foreach (DiagramLayout subgraph in graphs)
			{
				CollectNodes(subgraph);
				CollectLinks(subgraph);
			}
			// The parallel branch runs only with two or more parts; each worker builds its own
			// solver and settings, so no state is shared between parts.
			if (EnableParallelism && graphs.Length > 1)
			{
				try
				{
					// Unlike the sequential branch, this path does not filter parts by the root
					// node again and reports no progress.
					Parallel.ForEach(
						graphs.Cast<DiagramLayout>(),
						new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism },
						ArrangeGraph);
				}
				catch (AggregateException)
				{
					// Failures from any worker reach the caller as a single AggregateException.
					throw;
				}
			}
			else
			{
				// One solver, one settings object and one progress callback are reused for every
				// part in the sequential path.
				GridLayout2 solver = MakeSolver();
				OptimizerSettings options = MakeOptions();
				ProgressCallback progress = CreateProgressCallback();

				foreach (DiagramLayout subgraph in graphs)
				{
					// When a root is set, only the part that contains it is solved.
					if (rootNode == null || subgraph.nodes.HasItem(rootNode))
					{
						if (this.stNode != null)
						{
							// The same settings object is reused across parts, so both ends are
							// looked up again for each part.
							options.StartNode = FindNodeEntry(subgraph, this.stNode);
						}
						if (this.endNode != null)
						{

							options.EndNode = FindNodeEntry(subgraph, this.endNode);
						}
						// The start and end nodes only take effect as a pair within one part; if
						// either is absent there, both are cleared so a single end is never used.
						if (options.StartNode == null || options.EndNode == null)
						{
							options.StartNode = null;
							options.EndNode = null;
						}
						solver.RunWithProgress(subgraph, options, progress);
					}
				}
			}

			foreach (DiagramLayout subgraph in graphs)
			{
				// Alignment runs after every part is solved, so no part is moved while another is
				// still being computed.
				AlignGraph(subgraph, true);
			}
			ApplyMinimalAreaPlacement();
			return graphs;
		}

		/// <summary>
		/// Places every part relative to the origin (x, y), then finishes the links and closes the
		/// arrangement.
		/// </summary>
		internal override void ApplyArrangement(Diagram diagram, DiagramLayout graph, IDiagramModel[] graphs, double x, double y)
		{
			foreach (IDiagramModel item in graphs)
			{
				DiagramLayout subgraph = (DiagramLayout)item;
				subgraph.AnchorPoint = new Point(x, y);
				subgraph.RefreshPositions();
			}
			AddVerticesAndEdges(diagram, graph, graphs);
		}

		/// <summary>
		/// Runs once all parts are in their final positions; the animated path calls it only after
		/// the last animation has finished.
		/// </summary>
		private void AddVerticesAndEdges(Diagram diagram, DiagramLayout graph, IDiagramModel[] graphs)
		{
			foreach (IDiagramModel item in graphs)
			{
				foreach (LayoutItemBase layoutItem in ((DiagramLayout)item).layers)
				{
					DiagramLink link = layoutItem.Item as DiagramLink;

					if (link != null)
					{
						// Link ends are fixed before the points are rebuilt, so that the rebuilt
						// geometry uses the new ends.
						ArrangeLinkEnds(link, false, false);
						link.UpdateFromPoints();
					}
				}
			}

			// Routing happens once for the whole diagram after every link is updated, not once per
			// part.
			diagram.RouteAllLinks();

			ReportItemLayouts();
			EndArrange3(diagram);
		}

		/// <summary>
		/// Starts the animations for all parts and returns at once; the links are finished later,
		/// from the completion handlers.
		/// </summary>
		internal override void ApplyAnimatedArrangement(Diagram diagram, DiagramLayout graph, IDiagramModel[] graphs, IxvoTran.Animations.AnimationOptions animationOptions, double x, double y)
		{
			var context = new LayoutAnimationContext
			{
				OriginX = x,
				OriginY = y,
				Layout = this,
				Diagram = diagram,
				Container = graph,
				Items = graphs,
				PendingCount = graphs.Length,
			};

			foreach (IDiagramModel item in graphs)
			{
				var nodeAnim = new NodeAnimationState
				{
					Context = context,
					Item = (DiagramLayout)item
				};

				List<IxvoTran.Animations.Animation> animations = new List<IxvoTran.Animations.Animation>();
				nodeAnim.Item.AnchorPoint = new Point(nodeAnim.Context.OriginX, nodeAnim.Context.OriginY);
				nodeAnim.Item.AnimatePositions(false, animationOptions, animations);
				// A part that yields no animations runs the handler at once, so its links are
				// still finished.
				nodeAnim.PendingAnimations = animations.Count;

				foreach (IxvoTran.Animations.Animation animation in animations)
				{
					// The handler is attached before Start, so a completion raised right away is
					// still counted.
					animation.AnimationComplete += nodeAnim.OnAnimationComplete;
					animation.Start();
				}

				if (animations.Count == 0)
				{
					nodeAnim.PendingAnimations = 1;
					nodeAnim.OnAnimationComplete(null, EventArgs.Empty);
				}
			}
		}

		private GridLayout2 MakeSolver()
		{
			return new GridLayout2();
		}

		/// <summary>
		/// The settings are built fresh on each call, so parallel workers and sequential runs never
		/// share a settings object.
		/// </summary>
		private OptimizerSettings MakeOptions()
		{
			OptimizerSettings options = new OptimizerSettings();
			options.Spacing = gridSize;
			options.MaxIterations = iterations;
			// The cell size comes from Margins, while the grid spacing comes from GridSize.
			options.CellSize = Margins;
			options.Seed = randomSeed;
			options.RestrictToPath = useLongestPath;
			options.TimeLimit = tm;
			return options;
		}

		/// <summary>
		/// Gets the layout name.
		/// </summary>
		public override string Name
		{
			get { return "Grid layout"; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(10, 10); }
		}

		/// <summary>
		/// Gets or sets the starting node, which will be located in the top-left
		/// corner of the result layout.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiagramNode StartNode
		{
			get { return this.stNode; }
			set { this.stNode = value; }
		}

		/// <summary>
		/// Gets or sets the primary destination node, i.e. the node that will be located in the
		/// bottom-right corner of the result layout.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DiagramNode EndNode
		{
			get { return this.endNode; }
			set { this.endNode = value; }
		}

		/// <summary>
		/// The maximum number of iterations that will be performed.
		/// </summary>
		[Category("Settings")]
		[Description("The number iterations that should be performed.")]
		[DefaultValue(3000)]
		public int Iterations
		{
			get { return iterations; }
			set { iterations = value; }
		}

		/// <summary>
		/// Gets or sets the distance between two adjacent grid nodes.
		/// </summary>
		[Category("Settings")]
		[Description("The size of the virtual grid where nodes are placed.")]
		[DefaultValue(25d)]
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
		/// Gets or sets the SplitGraph property.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get { return this.splitGraph; }
			set { this.splitGraph = value; }
		}

		/// <summary>
		/// Gets or sets the DiagramNode that connects every other node in a composite graph.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(null)]
		public DiagramNode Root
		{
			get { return this.root; }
			set { this.root = value; }
		}

		/// <summary>
		/// Gets or sets whether to arrange nodes using the longest path in the graph as
		/// the main diagonal in the grid.
		/// </summary>
		[Category("Settings")]
		[Description("A flag specifying whether to arrange nodes using the longest path in the graph as the main diagonal in the grid.")]
		[DefaultValue(true)]
		public bool UseLongestPath
		{
			get { return useLongestPath; }
			set { useLongestPath = value; }
		}

		/// <summary>
		/// Gets or sets the time limit in milliseconds for the path-finding algorithm.
		/// </summary>
		[Category("Settings")]
		[Description("A time-out value for the path-finding part of the grid layout algorithm.")]
		[DefaultValue(10000L)]
		public long TimeLimit
		{
			get { return tm; }
			set { tm = value; }
		}

		/// <summary>
		/// Worker for the parallel path. Its start and end rules match the sequential loop, but it
		/// reports no progress.
		/// </summary>
		private void ArrangeGraph(DiagramLayout graph)
		{
			GridLayout2 solver = MakeSolver();
			OptimizerSettings options = MakeOptions();

			if (stNode != null)
			{
				options.StartNode = FindNodeEntry(graph, stNode);
			}
			if (endNode != null)
			{
				options.EndNode = FindNodeEntry(graph, endNode);
			}
			// If only one end is found in this part, both are cleared so the solver gets either a
			// pair or nothing.
			if (options.StartNode == null || options.EndNode == null)
			{
				options.StartNode = null;
				options.EndNode = null;
			}

			solver.Run(graph, options);
		}

		/// <summary>
		/// State shared by all parts of one animated arrangement.
		/// </summary>
		private sealed class LayoutAnimationContext
		{
			public double OriginX;
			public double OriginY;
			public int PendingCount;
			public GridLayout Layout;
			public Diagram Diagram;
			public DiagramLayout Container;
			public IDiagramModel[] Items;
		}

		/// <summary>
		/// Tracks how many animations of one part are still running.
		/// </summary>
		private sealed class NodeAnimationState
		{
			public DiagramLayout Item;
			public int PendingAnimations;
			public LayoutAnimationContext Context;

			internal void OnAnimationComplete(object sender, EventArgs e)
			{
				// Completion handlers may be raised more than once per part; the work below runs
				// only when the count reaches exactly zero.
				PendingAnimations--;
				if (PendingAnimations == 0)
				{
					foreach (LayoutItemBase link in Item.layers)
					{
						// The positions were animated without the origin, so each item is shifted
						// by the origin once its part has settled.
						link.MoveBy(Context.OriginX, Context.OriginY);
					}

					// Only the last part to finish runs the final link pass, so it runs once per
					// arrangement.
					Context.PendingCount--;
					if (Context.PendingCount == 0)
					{
						Context.Layout.AddVerticesAndEdges(
						Context.Diagram,
						Context.Container,
						Context.Items);
					}
				}
			}
		}
	}
}
