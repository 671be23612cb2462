/*
 * Arranges a diagram whose nodes carry level tags into levels, then bends its links. ArrangeCore,
 * ArrangeAnimatedCore and ArrangeCoreAsync open the arrangement, build the layout context and
 * return false early when HasEdges rejects it. Otherwise SplitGraphs lays out each component
 * (HierarchicalLayout2 for three or more nodes, a line for fewer), then aligns and packs them.
 * ApplyArrangement or ApplyAnimatedArrangement moves the nodes to the origin, and RouteLinks runs
 * last: it reshapes links when LinkBendFactor differs from 1, and its EndArrange3 closes what
 * BeginArrange2 opened.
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
	public class HierarchicalLayout : Layout
	{
		private Orientation orientation;
		private double levelDistance;
		private double linkBendFactor;

		public HierarchicalLayout()
		{
			// These defaults match the DefaultValue attributes on Orientation and LevelDistance.
			orientation = IxvoTran.Diagramming.Layout.Orientation.Vertical;
			levelDistance = 40;
			linkBendFactor = 1;
		}

		/// <summary>
		/// Gets the name of this layouter.
		/// </summary>
		public override string Name
		{
			get
			{
				return "Hierarchical layout";
			}
		}

		internal override DiagramLayout CreateGraphContext(Diagram diagram, DiagramItemCollection nodes)
		{
			return new DiagramLayout(diagram, nodes, KeepGroupLayout, true, true, true, true);
		}

		internal override bool ArrangeCore(Diagram diagram, DiagramItemCollection nodes, double originX, double originY)
		{
			// BeginArrange2 is paired with EndArrange2 on the early return below, and with
			// EndArrange3 inside RouteLinks otherwise.
			BeginArrange2(diagram);

			DiagramLayout context = CreateGraphContext(diagram, nodes);
			if (!HasEdges(context))
			{
				EndArrange2(diagram, false);
				return false;
			}

			// hasData is false on the synchronous paths and true only in the async one.
			IDiagramModel[] graphs = this.SplitGraphs(diagram, context, false);
			ApplyArrangement(diagram, context, graphs, originX, originY);

			return true;
		}

		internal override bool ArrangeAnimatedCore(Diagram diagram, DiagramItemCollection nodes, int durationMs, AnimationType type, EasingType easing, double originX, double originY)
		{
			BeginArrange2(diagram);

			DiagramLayout context = CreateGraphContext(diagram, nodes);
			if (!HasEdges(context))
			{
				EndArrange2(diagram, false);
				return false;
			}

			IDiagramModel[] graphs = this.SplitGraphs(diagram, context, false);

			AnimationOptions options = new AnimationOptions
			{
				Duration = durationMs,
				AnimationType = type,
				EasingType = easing
			};

			// True is returned once animations start; routing and EndArrange3 come later, when the
			// last animation completes.
			ApplyAnimatedArrangement(diagram, context, graphs, options, originX, originY);

			return true;
		}

		/// <summary>Starts arraging a diagram asynchronously.</summary>
		/// <param name="diagram">The diagram.</param>
		/// <param name="nodes">A collection of items to arrange. Can be <c>diagram.Nodes</c>, <c>diagram.Selection</c>, or none if all diagram items should be arranged.</param>
		/// <param name="originX">The horizontal coordinate of the point where the layout will be placed.</param>
		/// <param name="originY">The vertical coordinate of the point where the layout will be placed.</param>
		/// <returns>A task that represents the layouting process.</returns>
		internal override async Task<bool> ArrangeCoreAsync(Diagram diagram, DiagramItemCollection nodes, double originX = 0, double originY = 0)
		{
			BeginArrange2(diagram);

			DiagramLayout context = CreateGraphContext(diagram, nodes);
			if (!HasEdges(context))
			{
				EndArrange2(diagram, false);
				return false;
			}

			// The layout runs on a thread-pool task, and ApplyArrangement, which changes diagram
			// items, runs only after the await.
			var graphs = await Task.Run(() => { return this.SplitGraphs(diagram, context, true); });
			ApplyArrangement(diagram, context, graphs, originX, originY);

			return true;
		}

		internal override IDiagramModel[] SplitGraphs(Diagram diagram, DiagramLayout context, bool hasData)
		{
			var graphs = SortGraphs(context, diagram, true, false);
			foreach (DiagramLayout layoutGraph in graphs)
			{
				CollectNodes(layoutGraph);
				CollectLinks(layoutGraph);
			}

			if (EnableParallelism && graphs.Length > 1)
			{
				try
				{
					Parallel.ForEach(
						graphs.Cast<DiagramLayout>(),
						new ParallelOptions { MaxDegreeOfParallelism = MaxDegreeOfParallelism },
						(graph) => LayoutGraph(graph));
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				// The serial path shares one layouter and settings object and passes progress to
				// HierarchicalLayout2; components under three nodes are lined up with
				// LevelDistance as spacing.
				HierarchicalLayout2 graphLayouter = CreateGraphLayouter();
				LayeredSettings smallLayouter = CreateConnectedComponentLayouter();
				ProgressCallback progress = CreateProgressCallback();
				foreach (DiagramLayout graph in graphs)
				{
					if (graph.nodes.Count >= 3)
						graphLayouter.ApplyLayoutWithProgress(graph, smallLayouter, progress);
					else
						ArrangeInLine(graph, smallLayouter.Direction, smallLayouter.Spacing);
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
			foreach (IxvoTran.Diagramming.DiagramLink link in diagram.Links)
			{
				link.Shape = LinkShape.Bezier;
				link.SegmentCount = 1;
				link.Dynamic = false;
			}

			foreach (IDiagramModel cg in graphs)
			{
				DiagramLayout graph = (DiagramLayout)cg;
				graph.AnchorPoint = new Point(x, y);
				graph.RefreshPositions();
			}

			RouteLinks(diagram, context, graphs);
		}

		private void RouteLinks(Diagram diagram, DiagramLayout context, IDiagramModel[] graphs)
		{
			foreach (IDiagramModel cg in graphs)
			{
				DiagramLayout graph = (DiagramLayout)cg;
				// The component's center is the mean of its node centers, e.g. bounds (0,0,10,10)
				// and (20,0,10,10) give x = (5 + 25) / 2 = 15; it is the pole for bending the
				// inner control points.
				double x = 0;
				double y = 0;
				foreach (LayoutElement node in graph.nodes)
				{
					x += node.Bounds.X + node.Bounds.Width / 2;
					y += node.Bounds.Y + node.Bounds.Height / 2;
				}

				x /= graph.nodes.Count;
				y /= graph.nodes.Count;
				Point center = new Point(x, y);

				foreach (LayoutItemBase edge in graph.layers)
				{
					IxvoTran.Diagramming.DiagramLink link = edge.Item as IxvoTran.Diagramming.DiagramLink;
					if (link != null)
					{
						// The bend code below reads ControlPoints[0] through [3], so it relies on
						// the link having four control points after ArrangeLinkEnds.
						ArrangeLinkEnds(link, true, false);
						if (LinkBendFactor != 1)
						{
							int sourceLevel = Convert.ToInt32(edge.Origin.tags[HierarchicalLayoutTraits.Level]);
							int destLevel = Convert.ToInt32(edge.Destination.tags[HierarchicalLayoutTraits.Level]);

							link.Shape = LinkShape.Polyline;

							Point p0 = link.ControlPoints[0];
							Point p3 = link.ControlPoints[3];

							double factor = LinkBendFactor;
							double offset = 0;
							// The offset grows with the levels skipped beyond one: LevelDistance
							// 40, levels 1 and 4 and factor 1.5 give 40 * (3 - 1) / 6 ≈ 13.33; a
							// factor below 1 gives -13.33, and adjacent levels give 0.
							if (factor > 1)
								offset += LevelDistance * (Math.Abs(sourceLevel - destLevel) - 1) / 6;
							else
								offset -= LevelDistance * (Math.Abs(sourceLevel - destLevel) - 1) / 6;

							double angle = 0;
							double length = 0;

							// deltaY is subtracted from each end's polar angle; it is
							// LevelDistance / 2 (20 at the default) unless the levels are
							// adjacent, where it is LevelDistance / 3 (about 13.33).
							double deltaY = LevelDistance / 2;
							if (Math.Abs(sourceLevel - destLevel) == 1)
								deltaY = LevelDistance / 3;

							// p0 is turned about the link's end and p3 about its start; the poles
							// are read fresh from ControlPoints so the second turn uses the stored
							// start, not the already moved p0.
							Point p3t = link.ControlPoints[3];
							Geometry.CartesianToPolar(p3t, p0, ref length, ref angle);
							angle -= deltaY;
							Geometry.PolarToCartesian(p3t, length, angle, ref p0);

							Point p0t = link.ControlPoints[0];
							Geometry.CartesianToPolar(p0t, p3, ref length, ref angle);
							angle -= deltaY;
							Geometry.PolarToCartesian(p0t, length, angle, ref p3);

							// p1 and p2 turn the moved points about the center by factor × angle +
							// offset; only one coordinate of each is used below.
							Point p1 = p0;
							Geometry.CartesianToPolar(center, p0, ref length, ref angle);
							Geometry.PolarToCartesian(center, length, factor * angle + offset, ref p1);

							Point p2 = p3;
							Geometry.CartesianToPolar(center, p3, ref length, ref angle);
							Geometry.PolarToCartesian(center, length, factor * angle + offset, ref p2);

							// Horizontal layouts copy Y from p1 and p2 into the inner points,
							// vertical ones copy X; only control points 1 and 2 are replaced, so
							// the ends stay put.
							if (Orientation == IxvoTran.Diagramming.Layout.Orientation.Horizontal)
							{
								p0.Y = p1.Y;
								p3.Y = p2.Y;
							}
							else
							{
								p0.X = p1.X;
								p3.X = p2.X;
							}

							link.ControlPoints[1] = p0;
							link.ControlPoints[2] = p3;
						}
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
				link.Dynamic = false;
			}

			int nodesToMove = graphs.Length;
			// With no components there is nothing to animate, so routing runs at once and the
			// arrangement still ends.
			if (nodesToMove == 0)
			{
				RouteLinks(diagram, context, graphs);
				return;
			}

			foreach (IDiagramModel cg in graphs)
			{
				DiagramLayout graph = (DiagramLayout)cg;

				List<Animation> pointAnimations = new List<Animation>();
				graph.AnchorPoint = new Point(x, y);
				graph.AnimatePositions(false, options, pointAnimations);

				int animationsToComplete = pointAnimations.Count;
				EventHandler onComplete = (sender, e) =>
				{
					if (--animationsToComplete == 0)
					{
						foreach (LayoutItemBase item in graph.layers)
							item.MoveBy(x, y);
						if (--nodesToMove == 0)
							RouteLinks(diagram, context, graphs);
					}
				};
				foreach (Animation animation in pointAnimations)
				{
					animation.AnimationComplete += onComplete;
					animation.Start();
				}

				// A component with no animations would never fire onComplete, so the count is set
				// to 1 and the handler is called directly; its items are still shifted and the
				// component counted down.
				if (pointAnimations.Count == 0)
				{
					animationsToComplete = 1;
					onComplete(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Returns true only when every node has a Level tag and no link joins two nodes of the
		/// same level (levels 2 and 2 give false); an empty context returns true.
		/// </summary>
		bool HasEdges(DiagramLayout context)
		{
			foreach (LayoutElement node in context.nodes)
			{
				if (!node.tags.Contains(HierarchicalLayoutTraits.Level))
					return false;
			}

			foreach (LayoutItemBase edge in context.layers)
			{
				int sourceLevel = Convert.ToInt32(edge.Origin.tags[HierarchicalLayoutTraits.Level]);
				int destLevel = Convert.ToInt32(edge.Destination.tags[HierarchicalLayoutTraits.Level]);
				if (sourceLevel == destLevel)
					return false;
			}

			return true;
		}

		private HierarchicalLayout2 CreateGraphLayouter()
		{
			return new HierarchicalLayout2();
		}

		private LayeredSettings CreateConnectedComponentLayouter()
		{
			// Orientation is cast to FlowDirection by underlying enum value, and LevelDistance
			// serves as the spacing.
			return new LayeredSettings
			{
				Direction = (FlowDirection)Orientation,
				Spacing = LevelDistance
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
		[Description("The orientation of the arranged graph.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get
			{
				return orientation;
			}
			set
			{
				orientation = value;
			}
		}

		[Category("Settings")]
		[Description("The distance between adjacent levels in the hierarchical layout.")]
		[DefaultValue(40d)]
		public double LevelDistance
		{
			get
			{
				return levelDistance;
			}
			set
			{
				levelDistance = value;
			}
		}

		[Category("Settings")]
		[Description("The bending factor of links.")]
		[DefaultValue(typeof(double), "1")]
		public double LinkBendFactor
		{
			get
			{
				return linkBendFactor;
			}
			set
			{
				linkBendFactor = value;
			}
		}

		/// <summary>
		/// Worker for the parallel branch: it builds a fresh layouter and settings per component
		/// and uses the same three-node split as the serial path, without progress.
		/// </summary>
		private void LayoutGraph(DiagramLayout graph)
		{
			HierarchicalLayout2 graphLayouter = CreateGraphLayouter();
			LayeredSettings smallLayouter = CreateConnectedComponentLayouter();
			if (graph.nodes.Count >= 3)
				graphLayouter.ApplyLayout(graph, smallLayouter);
			else
				ArrangeInLine(graph, smallLayouter.Direction, smallLayouter.Spacing);
		}
	}
}
