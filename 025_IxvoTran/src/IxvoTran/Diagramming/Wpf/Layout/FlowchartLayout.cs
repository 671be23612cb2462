/*
 * Adapts a flowchart layout engine from IxvoTran.Layout to WPF diagrams. CreateLayoutGraph wraps
 * the nodes in a layout group. RunLayout splits that group into subgraphs and arranges each one
 * with an engine configured from this object's settings. ApplyLayout, or ApplyLayoutWithAnimation,
 * then takes the resulting groups and flattens every laid-out link to a single-segment polyline,
 * recording which links were cascading, before writing positions back. ProcessLinks then fixes
 * anchors, restores cascading shapes, spreads repeating links beside the link they duplicate, and
 * ends the layout.
 */
extern alias common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using common::IxvoTran.Animations;

namespace IxvoTran.Diagramming.Wpf.Layout
{
	using Animation = common::IxvoTran.Animations.Animation;
	/// <summary>
	/// Implements a flowchart, workflow and process diagrams layout algorithm.
	/// </summary>
	[ComVisibleAttribute(true)]
	[DescriptionAttribute("Implements a flowchart, workflow and process diagrams layout algorithm.")]
	public class FlowchartLayout : Layout
	{
		#region Flowchart Layout - instance construction
		public FlowchartLayout()
		{
		}
		#endregion 

		#region Flowchart Layout - methods overriding IxvoTran.Diagramming.Wpf.Layout
		/// <summary>
		/// Wraps the nodes in a data-bound group when the diagram is a DataBoundDiagram, otherwise
		/// in a plain LayoutGroup. Both receive the IgnoreRepeatingLinks setting as their last
		/// argument, the same flag that later makes ProcessLinks spread the links found in the
		/// group's IgnoredLinks.
		/// </summary>
		internal override LayoutGroup CreateLayoutGraph(Diagram diagram, IEnumerable nodes)
		{
			DataBoundDiagram dataDiagram = diagram as DataBoundDiagram;
			if (dataDiagram != null)
				return new DataBoundLayoutGroup(dataDiagram, nodes, KeepGroupLayout, false, true, true, ignoreRepeatingLinks);
			else
				return new LayoutGroup(diagram, nodes, KeepGroupLayout, false, true, true, ignoreRepeatingLinks);
		}

		internal override IDiagramDocument[] RunLayout(Diagram diagram, LayoutGroup graph, bool countOnly)
		{
			// Produces one graph per unconnected subgraph when SplitGraph is true. Ids and cluster
			// in-degrees are assigned to every piece before any arranging starts.
			IDiagramDocument[] graphs = Decompose(graph, diagram, splitGraph, false);

			foreach (LayoutGroup g in graphs)
			{
				AssignItemIds(g);
				AssignClusterInDegree(g);
			}

			// In the parallel path each worker creates its own engine and settings object, so no
			// arranger instance is shared between threads. Exceptions thrown by workers reach the
			// caller wrapped in an AggregateException.
			if (EnableParallelism && graphs.Length > 1)
			{
				try
				{
					Parallel.ForEach(
						graphs.Cast<LayoutGroup>(),
						new ParallelOptions()
						{
							MaxDegreeOfParallelism = MaxDegreeOfParallelism
						},
						(g) =>
						{
							IxvoTran.Layout.FlowchartLayout gl = CreateGraphLayout();
							IxvoTran.Layout.FlowchartLayoutInfo arr = CreateArrangement();
							gl.Arrange(g, arr);
						});
				}
				catch (AggregateException)
				{
					throw;
				}
			}
			else
			{
				// In the sequential path one engine and one settings object are reused for every
				// graph.
				IxvoTran.Layout.FlowchartLayout gl = CreateGraphLayout();
				IxvoTran.Layout.FlowchartLayoutInfo arr = CreateArrangement();
				foreach (LayoutGroup g in graphs)
					gl.Arrange(g, arr);
			}

			// Groups are organized only after all arranging has finished, and per-item layout data
			// is cleared before the graphs are returned.
			foreach (LayoutGroup g in graphs)
				OrganizeGroup(g, true);

			ClearItemLayouts();

			return graphs;
		}

		internal override void ApplyLayout(Diagram diagram, LayoutGroup graph, IDiagramDocument[] graphs, double offsetX, double offsetY)
		{
			// Maps each laid-out link to whether it was cascading before being flattened, so that
			// ProcessLinks can restore that shape afterwards.
			Dictionary<DiagramLink, bool> cascades = new Dictionary<DiagramLink, bool>();

			foreach (LayoutGroup g in graphs)
			{
				g.Offset = new Point(offsetX, offsetY);

				foreach (IDiagramLink l in g.Links)
				{
					DiagramLink link = ((AbstractFCLink)l).Owner as DiagramLink;
					// Links marked IgnoreLayout keep their shape and routing. All other links
					// become a single-segment polyline with auto-routing off before the groups are
					// synced.
					if (link != null && !link.IgnoreLayout)
					{
						cascades[link] = link.Shape == LinkShape.Cascading;

						link.AutoRoute = false;
						link.Shape = LinkShape.Polyline;
						link.SegmentCount = 1;
					}
				}
			}

			foreach (LayoutGroup g in graphs)
			{
				g.Offset = new Point(offsetX, offsetY);
				g.Sync();
			}

			// Runs only after every group is synced, because it reads the links' final control
			// points.
			ProcessLinks(diagram, graph, graphs, cascades);
		}
		#endregion 

		#region Flowchart Layout - private methods
		/// <summary>
		/// Post-processes link geometry once positions are applied. For each laid-out link it
		/// adjusts anchors, end segments and cascading shape. When IgnoreRepeatingLinks is on, it
		/// also draws each ignored duplicate as an offset copy of the link it repeats. It finishes
		/// with AddRouteOnResumeOfGroups and EndLayout.
		/// </summary>
		private void ProcessLinks(Diagram diagram, LayoutGroup graph, IDiagramDocument[] graphs, Dictionary<DiagramLink, bool> cascades)
		{
			List<AbstractFCLink> processed = new List<AbstractFCLink>();
			foreach (LayoutGroup g in graphs)
			{
				foreach (AbstractFCLink l in g.Links)
				{
					if (!(l.Owner is DiagramLink))
						continue;

					DiagramLink link = (DiagramLink)l.Owner;

					// A first segment whose end Y values differ by at most 1e-5 counts as
					// horizontal; the result is handed to
					// CascadingLinkShape.UpdateRelatedToEndPoints.
					bool horizontal =
						Math.Abs(link.Points[0].Y - link.Points[1].Y) <= 0.00001;

					// True when the last two control points coincide; the value is passed on to
					// CheckForLinkAnchors.
					bool incoming =
						link.ControlPoints[link.ControlPoints.Count - 1] == link.ControlPoints[link.ControlPoints.Count - 2];

					CheckForLinkAnchors(link, true, incoming);
					CascadingLinkShape.UpdateRelatedToEndPoints(link, horizontal);

					// A link flattened earlier that was cascading before and is left with more
					// than one segment becomes cascading again. The points are copied first
					// and reassigned after the shape change, so the routed geometry is applied
					// again.
					if (cascades.ContainsKey(link) && cascades[link] && link.SegmentCount > 1)
					{
						PointCollection collection = link.ControlPoints.Clone();

						link.Shape = LinkShape.Cascading;
						link.Points = collection;
						link.UpdateFromPoints();
					}

					processed.Add(l);
				}
			}

			//Spread repeating links apart alongside the link they duplicate
			if (ignoreRepeatingLinks)
			{
				// Pairs every processed link with the ignored links that share its origin and
				// destination. A link with no such partners is skipped in the loop below.
				Dictionary<AbstractFCLink, List<AbstractFCLink>> repeatingLinks = new Dictionary<AbstractFCLink, List<AbstractFCLink>>();
				foreach (AbstractFCLink link in processed)
				{
					List<AbstractFCLink> repLinks = new List<AbstractFCLink>();
					foreach (AbstractFCLink ignored in graph.IgnoredLinks)
						if (ignored.Origin == link.Origin && ignored.Destination == link.Destination)
							repLinks.Add(ignored);

					repeatingLinks[link] = repLinks;
				}

				foreach (AbstractFCLink link in repeatingLinks.Keys)
				{
					List<AbstractFCLink> repLinks = repeatingLinks[link];
					if (repLinks.Count == 0)
						continue;

					DiagramLink dLink = link.Owner as DiagramLink;
					if (dLink == null || dLink.IgnoreLayout)
						continue;

					Orientation originOrientation = Orientation.Horizontal;
					Orientation destinationOrientation = Orientation.Horizontal;

					DiagramNode origin = dLink.Origin;
					DiagramNode destination = dLink.Destination;

					// An endpoint whose X lies exactly on the node's left or right edge is classed
					// Vertical; any other endpoint stays Horizontal.
					Point originPoint = dLink.ControlPoints[0];
					if (Math.Abs(originPoint.X - origin.Bounds.Left) < double.Epsilon ||
						Math.Abs(originPoint.X - origin.Bounds.Right) < double.Epsilon)
						originOrientation = Orientation.Vertical;

					Point destinationPoint = dLink.ControlPoints[dLink.ControlPoints.Count - 1];
					if (Math.Abs(destinationPoint.X - destination.Bounds.Left) < double.Epsilon ||
						Math.Abs(destinationPoint.X - destination.Bounds.Right) < double.Epsilon)
						destinationOrientation = Orientation.Vertical;

					// An end can absorb the spread only when its endpoint class differs from the
					// layout orientation. Its room is then the distance from the endpoint to the
					// nearer node corner along that edge.
					bool possibleOrigMove = true;
					double padFromOrig = 0.0;
					if (originOrientation == Orientation.Horizontal)
					{
						if (this.orientation == Orientation.Vertical)
						{
							padFromOrig = Math.Min(
								Math.Abs(originPoint.X - origin.Bounds.Left),
								Math.Abs(originPoint.X - origin.Bounds.Right));
						}
						else
							possibleOrigMove = false;
					}
					else
					{
						if (this.orientation == Orientation.Horizontal)
						{
							padFromOrig = Math.Min(
								Math.Abs(originPoint.Y - origin.Bounds.Top),
								Math.Abs(originPoint.Y - origin.Bounds.Bottom));
						}
						else
							possibleOrigMove = false;
					}

					bool possibleDestMove = true;
					double padFromDest = 0.0;
					if (destinationOrientation == Orientation.Horizontal)
					{
						if (this.orientation == Orientation.Vertical)
						{
							padFromDest = Math.Min(
								Math.Abs(destinationPoint.X - destination.Bounds.Left),
								Math.Abs(destinationPoint.X - destination.Bounds.Right));
						}
						else
							possibleDestMove = false;
					}
					else
					{
						if (this.orientation == Orientation.Horizontal)
						{
							padFromDest = Math.Min(
								Math.Abs(destinationPoint.Y - destination.Bounds.Top),
								Math.Abs(destinationPoint.Y - destination.Bounds.Bottom));
						}
						else
							possibleDestMove = false;
					}

					// Pad starts at the smaller room of the movable ends and is divided so the
					// outermost copy stays within that room. Example: 3 repeats and 30 units of
					// room give a divisor of (3-1)/2+1 = 2, so pad is 15 and the offsets are +15,
					// -15 and +30.
					double pad = int.MaxValue;
					if (possibleOrigMove)
						pad = Math.Min(pad, padFromOrig);

					if (possibleDestMove)
						pad = Math.Min(pad, padFromDest);

					pad /= (repLinks.Count - 1) / 2 + 1;

					// When neither end can move, a fixed gap of five pixels in the diagram's
					// measure unit is used instead.
					if (!possibleOrigMove && !possibleDestMove)
						pad = Constants.GetPixel(diagram.MeasureUnit) * 5;

					// calcStart and calcEnd bound the control points that get shifted. An endpoint
					// whose class matches the layout orientation is kept fixed, together with the
					// run of neighbouring points sharing its X (vertical layout) or Y (horizontal
					// layout). This keeps the endpoint from being pulled off the edge it sits on.
					int calcStart = 0;
					int calcEnd = dLink.ControlPoints.Count - 1;

					if (this.orientation == Orientation.Vertical)
					{
						if (originOrientation == Orientation.Vertical)
						{
							Point start = dLink.ControlPoints[0];
							calcStart++;

							for (; calcStart < dLink.ControlPoints.Count; calcStart++)
								if (Math.Abs(dLink.ControlPoints[calcStart].X - start.X) > double.Epsilon)
									break;
						}

						if (destinationOrientation == Orientation.Vertical)
						{
							Point end = dLink.ControlPoints[dLink.ControlPoints.Count - 1];
							calcEnd--;

							for (; calcEnd > calcStart; calcEnd--)
								if (Math.Abs(dLink.ControlPoints[calcEnd].X - end.X) > double.Epsilon)
									break;
						}
					}
					else
					{
						if (originOrientation == Orientation.Horizontal)
						{
							Point start = dLink.ControlPoints[0];
							calcStart++;

							for (; calcStart < dLink.ControlPoints.Count; calcStart++)
								if (Math.Abs(dLink.ControlPoints[calcStart].Y - start.Y) > double.Epsilon)
									break;
						}

						if (destinationOrientation == Orientation.Horizontal)
						{
							Point end = dLink.ControlPoints[dLink.ControlPoints.Count - 1];
							calcEnd--;

							for (; calcEnd > calcStart; calcEnd--)
								if (Math.Abs(dLink.ControlPoints[calcEnd].Y - end.Y) > double.Epsilon)
									break;
						}
					}

					// Copy i takes the base link's points and shifts those in [calcStart, calcEnd]
					// across the layout direction, alternating sides at growing distance: +1, -1,
					// +2 and -2 times pad for i = 0, 1, 2 and 3.
					for (int i = 0; i < repLinks.Count; i++)
					{
						DiagramLink dl = repLinks[i].Owner as DiagramLink;
						if (dl != null)
						{
							Point[] points = new Point[dLink.ControlPoints.Count];
							for (int j = 0; j < dLink.ControlPoints.Count; j++)
							{
								Point p = dLink.ControlPoints[j];
								if (j >= calcStart && j <= calcEnd)
								{
									if (this.orientation == Orientation.Vertical)
										p.X += (i % 2 == 0 ? 1 : -1) * (i / 2 + 1) * pad;
									else
										p.Y += (i % 2 == 0 ? 1 : -1) * (i / 2 + 1) * pad;
								}
								points[j] = p;
							}

							dl.Points = new PointCollection(points);
							dl.UpdateFromPoints(true);
						}
					}
				}
			}

			AddRouteOnResumeOfGroups();
			EndLayout(diagram);
		}
		#endregion

		#region Flowchart Layout - public features
		///  <include file='doc.xml' path='doc/properties[@name="Name"]/*' />
		public override string Name
		{
			get { return ResourceStrings.GetString(8714); }
		}

		///  <include file='doc.xml' path='doc/properties[@name="DefaultMarginValue"]/*' />
		protected internal override Size DefaultMarginValue
		{
			get { return new Size(5, 5); }
		}

		/// <summary>
		/// Specifies whether distinct graphs should be laid out independently from each other.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Specifies whether unconnected subgraphs should be laid out independently from each other.")]
		[DefaultValueAttribute(true)]
		public bool SplitGraph
		{
			get { return splitGraph; }
			set { splitGraph = value; }
		}

		/// <summary>
		/// Determintes the orientation of the layout.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("The orientation of the layout.")]
		[DefaultValueAttribute(typeof(Orientation), "Vertical")]
		public Orientation Orientation
		{
			get { return orientation; }
			set { orientation = value; }
		}

		/// <summary>
		/// Passed unchanged to the arranger through CreateArrangement, as are LinkPadding and
		/// NodeDistance.
		/// </summary>
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("")]
		[DefaultValueAttribute(45.0)]
		public double BranchPadding
		{
			get { return branchPadding; }
			set { branchPadding = value; }
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("")]
		[DefaultValueAttribute(15.0)]
		public double LinkPadding
		{
			get { return linkPadding; }
			set { linkPadding = value; }
		}

		[CategoryAttribute("Settings")]
		[DescriptionAttribute("")]
		[DefaultValueAttribute(75.0)]
		public double NodeDistance
		{
			get { return nodeDistance; }
			set { nodeDistance = value; }
		}
		#endregion

		#region Flowchart Layout - properties
		[CategoryAttribute("Settings")]
		[DescriptionAttribute("Specifies whether to ignore repeating links.")]
		[DefaultValueAttribute(false)]
		public bool IgnoreRepeatingLinks
		{
			get { return ignoreRepeatingLinks; }
			set { ignoreRepeatingLinks = value; }
		}
		#endregion

		#region Flowchart Layout - misc. private helpers
		private IxvoTran.Layout.FlowchartLayout CreateGraphLayout()
		{
			return new IxvoTran.Layout.FlowchartLayout();
		}

		/// <summary>
		/// Copies the current settings into a fresh settings object for each arrange run.
		/// Orientation is cast to the engine's Orientation2 by numeric value, so the two enums must
		/// keep matching underlying values.
		/// </summary>
		private IxvoTran.Layout.FlowchartLayoutInfo CreateArrangement()
		{
			return new IxvoTran.Layout.FlowchartLayoutInfo()
			{
				Orientation = (Orientation2)this.Orientation,
				BranchPadding = this.BranchPadding,
				LinkPadding = this.LinkPadding,
				NodeDistance = this.NodeDistance
			};
		}
		#endregion

		#region Flowchart Layout - fields
		private Orientation orientation = Orientation.Vertical;
		private bool ignoreRepeatingLinks;
		private bool splitGraph = true;
		private double branchPadding = 45;
		private double linkPadding = 15;
		private double nodeDistance = 75;
		#endregion

		#region Flowchart Layout - animation
		/// <summary>
		/// State captured by the animation completion handlers: the offsets, the groups, the
		/// recorded cascading flags and a count of groups whose animations are still running.
		/// </summary>
		private class FlowchartLayoutState
		{
			public double offsetX;
			public double offsetY;
			public int pendingCount;
			public FlowchartLayout layout;
			public Diagram diagram;
			public LayoutGroup node;
			public IDiagramDocument[] nodes;
			public Dictionary<DiagramLink, bool> linkShapes;
		}

		/// <summary>
		/// Prepares links the same way ApplyLayout does, but starts each group's sync animations
		/// instead of syncing at once. ProcessLinks runs only after the final animation of the last
		/// group to finish has completed.
		/// </summary>
		internal override void ApplyLayoutWithAnimation(Diagram diagram, LayoutGroup graph, IDiagramDocument[] graphs, AnimationOptions options, double offsetX, double offsetY)
		{
			FlowchartLayoutState animator = new FlowchartLayoutState();
			animator.offsetX = offsetX;
			animator.offsetY = offsetY;
			animator.layout = this;
			animator.diagram = diagram;
			animator.node = graph;
			animator.nodes = graphs;
			animator.linkShapes = new Dictionary<DiagramLink, bool>();

			foreach (LayoutGroup g in animator.nodes)
			{
				g.Offset = new Point(animator.offsetX, animator.offsetY);

				foreach (IDiagramLink l in g.Links)
				{
					DiagramLink link = ((AbstractFCLink)l).Owner as DiagramLink;
					if (link != null && !link.IgnoreLayout)
					{
						animator.linkShapes[link] = link.Shape == LinkShape.Cascading;

						link.AutoRoute = false;
						link.Shape = LinkShape.Polyline;
						link.SegmentCount = 1;
					}
				}
			}

			animator.pendingCount = animator.nodes.Length;

			foreach (LayoutGroup g in animator.nodes)
			{
				EventHandler OnComplete = null;

				List<Animation> animations =
					new List<Animation>();

				g.Sync(false, options, animations);

				// Each group has its own counter of unfinished animations, captured by its
				// handlers. Only the handler that brings it to zero updates that group's links.
				int count = animations.Count;
				foreach (Animation anim in animations)
				{
					OnComplete = (s, ev) =>
					{
						if (--count == 0)
						{
							foreach (IDiagramLink l in g.Links)
							{
								AbstractFCLink bl = l as AbstractFCLink;
								bl.Update(animator.offsetX, animator.offsetY);
							}

							// pendingCount counts groups, not animations, so ProcessLinks starts
							// once the final group's links have been updated.
							if (--animator.pendingCount == 0)
								this.ProcessLinks(animator.diagram, animator.node, animator.nodes, animator.linkShapes);
						}
					};

					anim.AnimationComplete += OnComplete;
					anim.Start();
				}
			}
		}
		#endregion
	}
}
