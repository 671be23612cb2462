using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Threading.Tasks;

using IxvoTran.Animations;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Provides a layout algorithm that uses the topological indexes calculated
	/// for diagram nodes to arrange them.
	/// </summary>
	public class TopologicalLayout : Diagramming.Layout.Layout
	{
		Direction direction = Direction.Straight;
		bool bendAdjacentLinks = false;
		bool splitGraph = true;
		Orientation orientation = Orientation.Horizontal;
		double nodeDistance = 20.0;

		/// <summary>
		/// Initializes a new instance of the TopologicalLayout class.
		/// </summary>
		public TopologicalLayout() : base()
		{
			// Graphs laid out in a topological order form long chains, so separate graphs are
			// stacked vertically rather than using the base default.
			MultipleGraphsPlacement = MultipleGraphsPlacement.Vertical;
		}

		internal override DiagramLayout CreateGraphContext(
			Diagram diagram,
			DiagramItemCollection items)
		{
			return new DiagramLayout(
				diagram, items, KeepGroupLayout, false, true, true, true);
		}

		internal override IDiagramModel[] SplitGraphs(Diagram d, DiagramLayout layouter, bool slices)
		{
			IDiagramModel[] graphs = SortGraphs(layouter, d, splitGraph, false);
			foreach (DiagramLayout g in graphs)
			{
				CollectNodes(g);
				CollectLinks(g);
			}

			// Each parallel worker creates its own EdgeRouteLayout and options, while the
			// sequential branch reuses a single instance for all graphs.
			if (EnableParallelism && graphs.Length > 1)
			{
				try
				{
					Parallel.ForEach<DiagramLayout>(graphs.Cast<DiagramLayout>(),
						new ParallelOptions()
						{
							MaxDegreeOfParallelism = MaxDegreeOfParallelism,
						},
						(g) =>
						{
							CreateAndLayoutTreeEmbedding(g);
						});
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				EdgeRouteLayout layerCreator = CreateLayerer();
				LayoutOptions2 options = CreateOptions();
				foreach (DiagramLayout g in graphs)
					layerCreator.ApplyLayout(g, options);
			}

			foreach (DiagramLayout g in graphs)
				AlignGraph(g, true);
			ApplyMinimalAreaPlacement();
			return graphs;
		}

		void CreateAndLayoutTreeEmbedding(DiagramLayout g)
		{
			EdgeRouteLayout layerCreator = CreateLayerer();
			layerCreator.ApplyLayout(g, CreateOptions());
		}

		internal override void ApplyArrangement(
			Diagram diagram,
			DiagramLayout layouter,
			IDiagramModel[] components,
			double x,
			double y)
		{
			// Reshapes the arranged links as one-segment polylines before the positions are
			// refreshed. Reflexive links keep their shape.
			foreach (DiagramLink link in GetArrangedLinks(components))
			{
				if (!link.IsReflexive)
				{
					link.AutoRoute = false;
					link.Shape = LinkShape.Polyline;
					link.SegmentCount = 1;
				}
			}

			foreach (DiagramLayout g in components)
			{
				g.AnchorPoint = new Point(x, y);
				g.RefreshPositions();
			}

			ReportItemLayouts();
			EndArrange3(diagram);
		}

		internal override void ApplyAnimatedArrangement(
			Diagram diagram,
			DiagramLayout layouter,
			IDiagramModel[] components,
			AnimationOptions options,
			double x,
			double y)
		{
			int graphCount = components.Length;

			foreach (DiagramLayout g in components)
			{
				int animationCount = 0;
				List<Animation> animations = new List<Animation>();
				g.AnchorPoint = new Point(x, y);
				g.AnimatePositions(false, options, animations);
				animationCount = animations.Count;

				// The counters are captured and decremented by each animation's completion.
				// Arrangement ends only after the last animation of the last component. A
				// component that has no animations runs the handler at once.
				System.EventHandler onAnimationComplete = (_, __) =>
				{
					if (--animationCount == 0)
					{
						foreach (LayoutItemBase edge in g.layers)
						{
							if (edge.Item is DiagramLink link && !link.IsReflexive)
							{
								link.AutoRoute = false;
								link.Shape = LinkShape.Polyline;
								link.SegmentCount = 1;
							}
							edge.MoveBy(x, y);
						}

						if (--graphCount == 0)
						{
							ReportItemLayouts();
							EndArrange3(diagram);
						}
					}
				};

				foreach (Animation animation in animations)
				{
					animation.AnimationComplete += onAnimationComplete;
					animation.Start();
				}
				if (animations.Count == 0)
				{
					animationCount = 1;
					onAnimationComplete(null, EventArgs.Empty);
				}
			}
		}

		EdgeRouteLayout CreateLayerer()
		{
			return new EdgeRouteLayout();
		}

		LayoutOptions2 CreateOptions()
		{
			LayoutOptions2 options = new LayoutOptions2();
			// Orientation and Direction are cast directly to FlowDirection and OnOffState, so
			// their underlying values must stay aligned.
			options.Orientation = (FlowDirection)Orientation;
			options.Alignment = (OnOffState)Direction;
			options.Spacing = NodeDistance;
			// The layout margins are passed as the node size used by EdgeRouteLayout.
			options.NodeSize = Margins;
			options.Compact = bendAdjacentLinks;
			return options;
		}

		#region Settings

		/// <summary>
		/// Gets or sets a value indicating how multiple independent graphs in the
		/// diagram should be positioned relatively to each other.
		/// </summary>
		[DefaultValue(typeof(MultipleGraphsPlacement), "Vertical")]
		[Category("Settings")]
		[Description("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
		public new MultipleGraphsPlacement MultipleGraphsPlacement
		{
			get => base.MultipleGraphsPlacement;
			set => base.MultipleGraphsPlacement = value;
		}

		/// <summary>
		/// Gets the display name of the layout.
		/// </summary>
		public override string Name => "Topological layout";

		protected internal override Size DefaultMarginValue => new Size(5, 5);

		/// <summary>
		/// Gets or sets a value indicating whether unconnected subgraphs should be
		/// laid out independently from each other.
		/// </summary>
		[DefaultValue(true)]
		[Category("Settings")]
		[Description("Specifies whether unconnected subgraphs should be laid out independently from each other.")]
		public bool SplitGraph
		{
			get => splitGraph;
			set => splitGraph = value;
		}

		/// <summary>
		/// Gets or sets the orientation of the layout.
		/// </summary>
		[DefaultValue(typeof(Orientation), "Horizontal")]
		[Category("Settings")]
		[Description("The orientation of the layout.")]
		public Orientation Orientation
		{
			get => orientation;
			set => orientation = value;
		}

		/// <summary>
		/// Gets or sets the direction of the layout.
		/// </summary>
		[DefaultValue(typeof(Direction), "Straight")]
		[Category("Settings")]
		[Description("The direction of the layout.")]
		public Direction Direction
		{
			get => direction;
			set => direction = value;
		}

		/// <summary>
		/// Gets or sets the distance between adjacent nodes in the diagram.
		/// </summary>
		[DefaultValue(20f)]
		[Category("Settings")]
		[Description("The distance between adjacent nodes in the diagram.")]
		public double NodeDistance
		{
			get => nodeDistance;
			set => nodeDistance = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to bend links connecting adjacent
		/// nodes or draw them as straight lines.
		/// </summary>
		[DefaultValue(false)]
		[Category("Settings")]
		[Description("Whether to bend links connecting adjacent nodes or draw them as straight lines.")]
		public bool BendAdjacentLinks { get => bendAdjacentLinks; set => bendAdjacentLinks = value; }

		#endregion
	}

}
