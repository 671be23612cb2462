/*
 * Arranges diagram items as a flowchart by splitting them into components, running a TreeLayout2
 * pass on each component, and then writing the results back into node positions and link geometry.
 * SplitGraphs computes the layouts. ApplyArrangement or ApplyAnimatedArrangement then applies
 * them, and both hand off to ensureLinkShapeAndPoints. Non-reflexive links are first reduced to
 * one-segment Bezier links. A dictionary passed between these steps records which links were
 * Cascading, so that shape can be restored. With IgnoreRepeatingLinks set, links sharing an origin
 * and destination copy another such link's route and are fanned out on alternating sides.
 */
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
	/// Implements a layout algorithm that arranges a subset of a diagram according
	/// to its flowchart structure.
	/// </summary>
	public class FlowchartLayout : Diagramming.Layout.Layout
	{
		/// <summary>
		/// Defaults here match the DefaultValue attributes on the public properties below.
		/// </summary>
		Orientation orientation = Orientation.Vertical;
		/// <summary>
		/// Read at two points: once when the graph context is built, and again through
		/// IgnoreRepeatingLinks when links are finalized.
		/// </summary>
		bool ignoreRepeatingLinks;
		bool splitGraph = true;
		double branchPadding = 12.0;
		double linkPadding = 4.0;
		double nodeDistance = 20.0;

		/// <summary>
		/// Initializes a new instance of the FlowchartLayout class.
		/// </summary>
		public FlowchartLayout() : base()
		{
		}

		/// <summary>
		/// Only the last flag varies with this layout's settings; the other DiagramLayout flags are
		/// fixed.
		/// </summary>
		internal override DiagramLayout CreateGraphContext(
			Diagram diagram,
			DiagramItemCollection items)
		{
			DiagramLayout layouter = new DiagramLayout(
				diagram,
				items,
				KeepGroupLayout,
				false,
				true,
				true,
				ignoreRepeatingLinks);

			return layouter;
		}

		/// <summary>
		/// Nodes and links are collected for every component before any layout runs. After all
		/// components are laid out, they are aligned and then placed together. The sequential path
		/// reuses one engine and one options object; the parallel path builds a fresh pair per
		/// component.
		/// </summary>
		internal override IDiagramModel[] SplitGraphs(Diagram d, DiagramLayout layouter, bool slices)
		{
			IDiagramModel[] graphs = SortGraphs(layouter, d, splitGraph, false);
			foreach (DiagramLayout g in graphs)
			{
				CollectNodes(g);
				CollectLinks(g);
			}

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
				TreeLayout2 embedding = CreateEmbedding();
				LayoutSettings options = CreateOptions();
				foreach (DiagramLayout g in graphs)
					embedding.RunLayout(g, options);
			}

			foreach (DiagramLayout g in graphs)
				AlignGraph(g, true);
			ApplyMinimalAreaPlacement();
			return graphs;
		}

		internal override void ApplyArrangement(
			Diagram diagram,
			DiagramLayout layouter,
			IDiagramModel[] components,
			double x,
			double y)
		{
			// Maps each non-reflexive arranged link to whether it was Cascading before being
			// reshaped. ensureLinkShapeAndPoints restores Cascading for the links marked true.
			Dictionary<DiagramLink, bool> optimizedLinks = new Dictionary<DiagramLink, bool>();

			foreach (DiagramLayout g in components)
			{
				g.AnchorPoint = new Point(x, y);
				foreach (LayoutItemBase edge in g.layers)
				{
					if (edge.Item is DiagramLink link && !link.IsReflexive)
					{
						// Recorded before Shape is overwritten on the next lines; otherwise the
						// original shape would be lost.
						optimizedLinks[link] = link.Shape == LinkShape.Cascading;
						link.AutoRoute = false;
						link.Shape = LinkShape.Bezier;
						link.SegmentCount = 1;
					}
				}
			}
			// Positions are refreshed only after every component's links are reshaped, so the
			// refresh sees single-segment links.
			foreach (DiagramLayout g in components)
			{
				g.AnchorPoint = new Point(x, y);
				g.RefreshPositions();
			}

			// sets the correct shape and points for links
			ensureLinkShapeAndPoints(diagram, layouter, components, optimizedLinks);
		}

		/// <summary>
		/// Links are normalized in two passes. The first arranges the ends of each link and aligns
		/// its end segments, and restores Cascading where it was recorded. The second optionally
		/// fans out repeated links. Arrangement finishes here with ReportItemLayouts and
		/// EndArrange3.
		/// </summary>
		private void ensureLinkShapeAndPoints(
			Diagram diagram,
			DiagramLayout layouter,
			IDiagramModel[] components,
			Dictionary<DiagramLink, bool> optimizedLinks)
		{
			List<LayoutItemBase> edges = new List<LayoutItemBase>();
			foreach (DiagramLayout g in components)
			{
				foreach (LayoutItemBase edge in g.layers.Cast<LayoutItemBase>())
				{
					DiagramLink link = edge.Item as DiagramLink;
					if (link != null)
					{
						// This is read before the ends are rearranged, since
						// AlignEndSegments below depends on the direction of the original
						// first segment.
						bool isHorizontal =
							System.Math.Abs(link.Points[0].Y - link.Points[1].Y) <= 1e-05;

						PointCollection cps = link.ControlPoints;
						// True when the last two control points coincide; ArrangeLinkEnds receives
						// this flag.
						bool endsOverlap = cps[cps.Count - 1] == cps[cps.Count - 2];
						ArrangeLinkEnds(link, true, endsOverlap);

						CascadeLinkRouter.AlignEndSegments(link, isHorizontal);

						// Cascading is restored only for links that were Cascading before and
						// still have more than one segment after alignment.
						if (optimizedLinks.ContainsKey(link) && optimizedLinks[link] && link.SegmentCount > 1)
						{
							// The clone is taken before Shape changes and is then written back as
							// Points, so the geometry from the steps above is what gets applied.
							cps = link.ControlPoints.Clone();
							link.Shape = LinkShape.Cascading;
							link.Points = cps;
							link.UpdateFromPoints();
						}

						edges.Add(edge);
					}
				}
			}

			if (IgnoreRepeatingLinks)
			{
				Dictionary<LayoutItemBase, List<LayoutItemBase>> dict = new Dictionary<LayoutItemBase, List<LayoutItemBase>>();

				// link extra keys
				foreach (LayoutItemBase edge in edges)
				{
					List<LayoutItemBase> local = new List<LayoutItemBase>();

					// Every layout link in the whole layouter whose origin and destination both
					// equal this edge's is gathered as a repeat of it.
					foreach (LayoutItemBase parallelLink in layouter.LayoutLinks)
					{
						if (parallelLink.Origin == edge.Origin && parallelLink.Destination == edge.Destination)
						{
							local.Add(parallelLink);
						}
					}

					dict[edge] = local;
				}

				// ensure even spacing between the link and its extra keys
				foreach (LayoutItemBase edge in dict.Keys)
				{
					List<LayoutItemBase> extraKeys = dict[edge];

					// Edges with no repeats, non-link items and links marked IgnoreLayout are left
					// as they are.
					if (extraKeys.Count == 0 ||
						edge.Item is not DiagramLink link ||
						link.IgnoreLayout)
					{
						continue;
					}

					Orientation sourceSide = Orientation.Horizontal;
					Orientation targetSide = Orientation.Horizontal;

					DiagramNode sourceNode = link.Origin;
					DiagramNode targetNode = link.Destination;
					Point startPoint = link.ControlPoints[0];
					// When the start point sits exactly on the source's left or right bound, the
					// link leaves through a vertical side; otherwise it is treated as leaving
					// through the top or bottom.
					if (System.Math.Abs(startPoint.X - sourceNode.Bounds.Left) < double.Epsilon ||
						System.Math.Abs(startPoint.X - sourceNode.Bounds.Right) < double.Epsilon)
					{
						sourceSide = Orientation.Vertical;
					}
					Point endPoint = link.ControlPoints[link.ControlPoints.Count - 1];
					if (System.Math.Abs(endPoint.X - targetNode.Bounds.Left) < double.Epsilon ||
						System.Math.Abs(endPoint.X - targetNode.Bounds.Right) < double.Epsilon)
					{
						targetSide = Orientation.Vertical;
					}
					bool fromLeftOrTop = true;
					double fromDistance = 0.0f;
					// Measures how much room the start point has to the nearest corner along the
					// side it leaves from, but only when that side runs across the layout's flow.
					// Otherwise fromLeftOrTop is false, and the source places no limit on the
					// spacing.
					if (sourceSide == Orientation.Horizontal)
					{
						if (orientation == Orientation.Vertical)
							fromDistance = System.Math.Min(
								System.Math.Abs(startPoint.X - sourceNode.Bounds.Left),
								System.Math.Abs(startPoint.X - sourceNode.Bounds.Right));
						else fromLeftOrTop = false;
					}
					else
					{
						if (orientation == Orientation.Horizontal)
							fromDistance = System.Math.Min(
								System.Math.Abs(startPoint.Y - sourceNode.Bounds.Top),
								System.Math.Abs(startPoint.Y - sourceNode.Bounds.Bottom));
						else fromLeftOrTop = false;
					}
					bool toLeftOrTop = true;
					double toCircleDistance = 0.0f;
					if (targetSide == Orientation.Horizontal)
					{
						if (orientation == Orientation.Vertical)
							toCircleDistance = System.Math.Min(
								System.Math.Abs(endPoint.X - targetNode.Bounds.Left),
								System.Math.Abs(endPoint.X - targetNode.Bounds.Right));
						else toLeftOrTop = false;
					}
					else
					{
						if (orientation == Orientation.Horizontal)
							toCircleDistance = System.Math.Min(
								System.Math.Abs(endPoint.Y - targetNode.Bounds.Top),
								System.Math.Abs(endPoint.Y - targetNode.Bounds.Bottom));
						else toLeftOrTop = false;
					}
					// Starts high so that Min keeps whichever end distances apply.
					double nearestSide = int.MaxValue;
					if (fromLeftOrTop)
					{
						nearestSide = System.Math.Min(nearestSide, fromDistance);
					}
					if (toLeftOrTop)
					{
						nearestSide = System.Math.Min(nearestSide, toCircleDistance);
					}
					// Integer division: with 3 repeats the spacing is halved, since (3-1)/2+1 = 2.
					// With 1 repeat it is unchanged, since 0/2+1 = 1. With 4 repeats it is also
					// halved, since 3/2+1 = 2.
					nearestSide /= (extraKeys.Count - 1) / 2 + 1;
					// When neither end limits the spacing, a fixed spacing of five times
					// Constants.GetPixel for the diagram's measure unit is used instead.
					if (!fromLeftOrTop && !toLeftOrTop)
					{
						nearestSide = Constants.GetPixel(diagram.MeasureUnit) * 5.0;
					}

					// By default every control point, ends included, is offset.
					int startIndex = 0, endIndex = link.ControlPoints.Count - 1;

					// determine index bounds to act upon
					if (orientation == Orientation.Vertical)
					{
						if (sourceSide == Orientation.Vertical)
						{
							// Leading points that share the start X are skipped, so they stay in
							// place. If every point shares it, startIndex reaches Count, and no
							// point is offset.
							Point screenStartPoint = link.ControlPoints[0];
							startIndex++;
							for (; startIndex < link.ControlPoints.Count; startIndex++)
							{
								if (System.Math.Abs(link.ControlPoints[startIndex].X - screenStartPoint.X)
									> double.Epsilon)
								{
									break;
								}
							}
						}
						if (targetSide == Orientation.Vertical)
						{
							Point screenEndPoint = link.ControlPoints[link.ControlPoints.Count - 1];
							endIndex--;
							// Trailing points that share the end X are skipped the same way; the
							// scan stops at startIndex so the range never inverts.
							for (; endIndex > startIndex; endIndex--)
							{
								if (System.Math.Abs(link.ControlPoints[endIndex].X - screenEndPoint.X)
									> double.Epsilon)
								{
									break;
								}
							}
						}
					}
					else // same as 'orientation == Orientation.Horizontal'
					{
						// The horizontal-flow case mirrors the branch above but compares Y
						// coordinates.
						if (sourceSide == Orientation.Horizontal)
						{
							Point screenStartPoint = link.ControlPoints[0];
							startIndex++;
							for (; startIndex < link.ControlPoints.Count; startIndex++)
							{
								if (System.Math.Abs(link.ControlPoints[startIndex].Y - screenStartPoint.Y)
									> double.Epsilon)
								{
									break;
								}
							}
						}
						if (targetSide == Orientation.Horizontal)
						{
							Point screenEndPoint = link.ControlPoints[link.ControlPoints.Count - 1];
							endIndex--;
							for (; endIndex > startIndex; endIndex--)
							{
								if (System.Math.Abs(link.ControlPoints[endIndex].Y - screenEndPoint.Y)
									> double.Epsilon)
								{
									break;
								}
							}
						}
					}

					// repeated links are drawn
					for (int i = 0; i < extraKeys.Count; i++)
					{
						if (extraKeys[i].Item is DiagramLink item)
						{
							// Each repeat gets the primary link's points, and only indices in
							// [startIndex, endIndex] are shifted.
							Point[] newPoints = new Point[link.ControlPoints.Count];
							for (int j = 0; j < link.ControlPoints.Count; j++)
							{
								Point p = link.ControlPoints[j];
								if (j >= startIndex && j <= endIndex)
								{
									if (orientation == Orientation.Horizontal)
									{
										// Repeats alternate sides at growing distances. For i = 0,
										// 1, 2, 3 the offsets are +1, -1, +2 and -2 times
										// nearestSide.
										p.Y += ((i % 2 == 0) ? 1 : -1) * (i / 2 + 1) * nearestSide;
									}
									else // same as 'orientation == Orientation.Vertical'
									{
										p.X += ((i % 2 == 0) ? 1 : -1) * (i / 2 + 1) * nearestSide;
									}
								}
								newPoints[j] = p;
							}

							item.Points = new PointCollection(System.Array.ConvertAll(newPoints, point => (PointF)point));
							item.UpdateFromPoints(true);
						}
					}
				}
			}

			// Runs once, after every component's links are settled.
			ReportItemLayouts();
			EndArrange3(diagram);
		}

		internal override void ApplyAnimatedArrangement(
			Diagram diagram,
			DiagramLayout layouter,
			IDiagramModel[] components,
			AnimationOptions options,
			double x, double y)
		{
			// Captured by every handler and decremented once per component when that component's
			// last animation completes. The link finalization runs when it reaches zero.
			int graphCount = components.Length;
			Dictionary<DiagramLink, bool> optimizedLinks = new Dictionary<DiagramLink, bool>();

			foreach (DiagramLayout g in components)
			{
				// Captured per component. Each animation's completion decrements it, and the
				// reshaping below runs when it hits zero.
				int animationCount = 0;
				List<Animation> animations = new List<Animation>();
				g.AnchorPoint = new Point(x, y);
				g.AnimatePositions(false, options, animations);
				// A component that has no animations runs the handler at once.
				animationCount = animations.Count;

				System.EventHandler onAnimationComplete = (_, __) =>
				{
					if (--animationCount == 0)
					{
						foreach (LayoutItemBase edge in g.layers)
						{
							if (edge.Item is DiagramLink link && !link.IsReflexive)
							{
								optimizedLinks[link] = link.Shape == LinkShape.Cascading;
								link.AutoRoute = false;
								link.Shape = LinkShape.Bezier;
								link.SegmentCount = 1;
							}
							// Each item is also moved by the arrangement offset once its
							// animations end.
							edge.MoveBy(x, y);
						}

						if (--graphCount == 0)
						{
							ensureLinkShapeAndPoints(diagram, layouter, components, optimizedLinks);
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
					// Set to 1 so the handler's decrement reaches zero and the component is still
					// counted toward graphCount.
					animationCount = 1;
					onAnimationComplete(null, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Used by the parallel path. Each call builds its own engine and options, so threads share
		/// neither.
		/// </summary>
		void CreateAndLayoutTreeEmbedding(DiagramLayout g)
		{
			TreeLayout2 layoutEngine = CreateEmbedding();
			layoutEngine.RunLayout(g, CreateOptions());
		}

		TreeLayout2 CreateEmbedding()
		{
			return new TreeLayout2();
		}

		LayoutSettings CreateOptions()
		{
			LayoutSettings options = new LayoutSettings();
			// The enum is cast by its numeric value into the settings' FlowDirection.
			options.Options = (FlowDirection)Orientation;
			// BranchPadding, LinkPadding and NodeDistance feed HorizontalGap, VerticalGap and
			// BranchGap respectively.
			options.HorizontalGap = BranchPadding;
			options.VerticalGap = LinkPadding;
			options.BranchGap = NodeDistance;
			return options;
		}

		/// <summary>
		/// Gets the display name of the layout.
		/// </summary>
		public override string Name => "Flowchart layout";

		/// <summary>
		/// Five units on each axis.
		/// </summary>
		protected internal override Size DefaultMarginValue => new Size(5, 5);

		#region Settings

		/// <summary>
		/// Gets or sets a value indicating whether unconnected subgraphs should be
		/// laid out independently from each other.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether unconnected subgraphs should be laid out independently from each other.")]
		[DefaultValue(true)]
		public bool SplitGraph
		{
			get => splitGraph;
			set => splitGraph = value;
		}

		/// <summary>
		/// Gets or sets the orientation of the layout.
		/// </summary>
		[Category("Settings")]
		[Description("The orientation of the layout.")]
		[DefaultValue(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get => orientation;
			set => orientation = value;
		}

		/// <summary>
		/// Passed to the tree layout as HorizontalGap.
		/// </summary>
		[Category("Settings")]
		[Description("")]
		[DefaultValue(12d)]
		public double BranchPadding
		{
			get => branchPadding;
			set => branchPadding = value;
		}

		/// <summary>
		/// Passed to the tree layout as VerticalGap.
		/// </summary>
		[Category("Settings")]
		[Description("")]
		[DefaultValue(4d)]
		public double LinkPadding
		{
			get => linkPadding;
			set => linkPadding = value;
		}

		/// <summary>
		/// Passed to the tree layout as BranchGap.
		/// </summary>
		[Category("Settings")]
		[Description("")]
		[DefaultValue(20d)]
		public double NodeDistance
		{
			get => nodeDistance;
			set => nodeDistance = value;
		}

		/// <summary>
		/// Gets or sets a value indicating whether to ignore repeating links.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to ignore repeating links.")]
		[DefaultValue(false)]
		public bool IgnoreRepeatingLinks
		{
			// Also enables the fanning-out of repeated links in ensureLinkShapeAndPoints.
			get => ignoreRepeatingLinks;
			set => ignoreRepeatingLinks = value;
		}

		#endregion
	}

}
