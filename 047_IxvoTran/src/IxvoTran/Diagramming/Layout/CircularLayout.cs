/*
 * Lays out a diagram's components on circles and then sets their link ends. SplitGraphs sorts the
 * items into graphs, with the SplitGraph setting as SortGraphs' third argument, and runs a
 * CircularLayoutEngine on each. The engine uses settings built from Margins, Radius, SiftingRounds
 * and AutoRadiusFactor, and the results are then aligned and packed. ApplyArrangement or
 * ApplyAnimatedArrangement moves the nodes to the requested origin, and RouteLinks places each
 * component link's ends and closes the arrangement.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using IxvoTran.Animations;
using System.Linq;
using IxvoTran.Layout;
using IxvoTran.Diagramming;
using System.Collections.Generic;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Layout
{
	public class CircularLayout : Layout
	{
		private double radius;
		private int siftingRounds;
		private double autoRadiusFactor;
		private bool splitGraph;

		public CircularLayout()
		{
			// These defaults match the DefaultValue attributes on the properties below.
			radius = 60;
			siftingRounds = 1;
			autoRadiusFactor = 1;
			splitGraph = true;
		}

		/// <summary>
		/// Gets the name of this layouter.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Circular layout";
			}
		}

		internal override DiagramLayout CreateGraphContext(Diagram diagram, DiagramItemCollection nodes)
		{
			return new DiagramLayout(diagram, nodes, KeepGroupLayout, true, true, true, true);
		}

		internal override IDiagramModel[] SplitGraphs(Diagram diagram, DiagramLayout context, bool hasData)
		{
			var graphs = SortGraphs(context, diagram, SplitGraph, false);
			foreach (DiagramLayout graph in graphs)
			{
				CollectNodes(graph);
				CollectLinks(graph);
			}

			// Parallel workers call Layout, which builds a fresh engine and settings per component
			// and reports no progress. Here, unlike the other layouts, components of any size go
			// to the engine.
			if (EnableParallelism && graphs.Length > 1)
			{
				try
				{
					Parallel.ForEach(
						graphs.Cast<DiagramLayout>(),
						new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism },
						(graph) => Layout(graph));
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				// The serial path shares one engine and one settings object across all components
				// and reports progress.
				CircularLayoutEngine graphLayouter = CreateComponentLayouter();
				CircularSettings radialLayouter = CreateRadialLayouter();
				ProgressCallback progress = CreateProgressCallback();
				foreach (DiagramLayout graph in graphs)
				{
					graphLayouter.Layout(graph, radialLayouter, progress);
				}
			}

			foreach (DiagramLayout graph in graphs)
			{
				AlignGraph(graph, true);
			}

			ApplyMinimalAreaPlacement();

			return graphs;
		}

		internal override void ApplyArrangement(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs, double x, double y)
		{
			// Links are reset to single-segment Beziers; unlike the other layouts, Dynamic is left
			// as it was.
			foreach (IxvoTran.Diagramming.DiagramLink link in diagram.Links)
			{
				link.Shape = LinkShape.Bezier;
				link.SegmentCount = 1;
			}

			foreach (IDiagramModel cg in graphs)
			{
				DiagramLayout graph = (DiagramLayout)cg;
				// Every component gets the same origin before RefreshPositions writes the computed
				// positions to the items.
				graph.AnchorPoint = new Point(x, y);
				graph.RefreshPositions();
			}

			RouteLinks(diagram, context, graphs);
		}

		private void RouteLinks(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs)
		{
			foreach (DiagramLayout graph in graphs)
			{
				foreach (LayoutItemBase edge in graph.layers)
				{
					IxvoTran.Diagramming.DiagramLink link = edge.Item as IxvoTran.Diagramming.DiagramLink;
					if (link != null)
					{
						// Both ArrangeLinkEnds flags are off here; UpdateFromPoints then rebuilds
						// the link from the placed points.
						ArrangeLinkEnds(link, false, false);
						link.UpdateFromPoints();
					}
				}
			}

			ReportItemLayouts();
			EndArrange3(diagram);
		}

		internal override void ApplyAnimatedArrangement(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs, AnimationOptions options, double x, double y)
		{
			foreach (IxvoTran.Diagramming.DiagramLink link in diagram.Links)
			{
				link.Shape = LinkShape.Bezier;
				link.SegmentCount = 1;
			}

			// Counts components; each decrements it once after its last animation completes and
			// its items are shifted by (x, y), and reaching zero runs RouteLinks.
			int nodesToMove = graphs.Length;
			foreach (IDiagramModel cg in graphs)
			{
				DiagramLayout graph = (DiagramLayout)cg;
				List<Animation> pointAnimations = new List<Animation>();
				graph.AnchorPoint = new Point(x, y);
				graph.AnimatePositions(false, options, pointAnimations);

				int animationsToComplete = pointAnimations.Count;
				foreach (Animation animation in pointAnimations)
				{
					animation.AnimationComplete += (sender, e) =>
					{
						if (--animationsToComplete == 0)
						{
							foreach (LayoutItemBase item in graph.layers)
								item.MoveBy(x, y);
							if (--nodesToMove == 0)
								RouteLinks(diagram, context, graphs);
						}
					};
					animation.Start();
				}
			}
		}

		private CircularLayoutEngine CreateComponentLayouter()
		{
			return new CircularLayoutEngine();
		}

		/// <summary>
		/// Property values are copied when the settings are built, so later changes apply on the
		/// next SplitGraphs call; SiftingRounds feeds StartIndex and Margins feeds NodeSize.
		/// </summary>
		private CircularSettings CreateRadialLayouter()
		{
			return new CircularSettings
			{
				NodeSize = Margins,
				Radius = Radius,
				StartIndex = SiftingRounds,
				SpacingFactor = AutoRadiusFactor
			};
		}

		protected internal override Size DefaultMarginValue
		{
			get
			{
				return new Size(5, 5);
			}
		}

		[Category("Settings")]
		[Description("The radius of the layout circle.")]
		[DefaultValue(60d)]
		public double Radius
		{
			get
			{
				return radius;
			}
			set
			{
				radius = value;
			}
		}

		[Category("")]
		[Description("The number of sifts to perform during the layout.")]
		[DefaultValue(1)]
		public int SiftingRounds
		{
			get
			{
				return siftingRounds;
			}
			set
			{
				siftingRounds = value;
			}
		}

		[Category("Settings")]
		[Description("")]
		[DefaultValue(typeof(double), "1")]
		public double AutoRadiusFactor
		{
			get
			{
				return autoRadiusFactor;
			}
			set
			{
				autoRadiusFactor = value;
			}
		}

		[Category("Settings")]
		[Description("Specifies whether to split the graph to its interconnected subgraphs and arrange the subgraphs independently.")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get
			{
				return splitGraph;
			}
			set
			{
				splitGraph = value;
			}
		}

		/// <summary>
		/// Worker for the parallel branch; it creates its own engine and settings so concurrent
		/// components share neither.
		/// </summary>
		private void Layout(DiagramLayout graph)
		{
			CircularLayoutEngine graphLayouter = this.CreateComponentLayouter();
			CircularSettings radialLayouter = this.CreateRadialLayouter();
			graphLayouter.Arrange(graph, radialLayouter);
		}
	}
}
