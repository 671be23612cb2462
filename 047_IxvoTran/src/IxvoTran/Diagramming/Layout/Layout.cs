using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using IxvoTran.Animations;
using IxvoTran.Diagramming;
using Microsoft.Maui.Graphics;

namespace IxvoTran.Diagramming.Layout
{
	/// <summary>
	/// Represents the base class for all layout classes.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(true)]
	public abstract class Layout : System.ComponentModel.Component, ILayout
	{
		/// <summary>
		/// Initializes a new instance of the Layout class.
		/// </summary>
		protected Layout()
		{
			mnProgress = null;
			mnNodeArranged = null;
			mnLinkArranged = null;
			mMGPlacement = MultipleGraphsPlacement.Horizontal;
			mSize = DefaultMarginValue;
			mnAnchoring = Anchoring.Ignore;
			mKeepGroupLayout = false;
			mParallelismLayout = false;
			mMaxDegreeOfParallelism = -1;

			GrowToFit = true;
			RepeatingLinksPadding = 2;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		/// <value>A <b>string</b> that contains the display name of the layout.</value>
		public abstract string Name { get; }

		/// <summary>
		/// Arranges the nodes and links in the diagram.
		/// </summary>
		public virtual bool Arrange(Diagram diagram)
		{
			return Arrange(diagram, null);
		}

		/// <summary>
		/// Arranges the specified nodes and links in the diagram.
		/// </summary>
		public virtual bool Arrange(
			Diagram diagram, DiagramItemCollection items)
		{
			return ArrangeCore(diagram, items, 0, 0);
		}

		/// <summary>
		/// Arranges the specified nodes and links in the diagram and moves the
		/// arranged diagram with the specified distances along the x and y axis.
		/// </summary>
		public virtual bool Arrange(
			Diagram diagram, DiagramItemCollection items, double dx, double dy)
		{
			return ArrangeCore(diagram, items, dx, dy);
		}

		/// <summary>
		/// Arranges the specified nodes and links in the diagram. This method is called by <b>Arrange</b>.
		/// </summary> 
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="items">A collection containing the diagram items to arrange. If null arranges all items
		/// in diagram.</param>
		/// <returns><b>True</b> if the diagram is arranged successfully; otherwise false.</returns>
		/// <remarks>You can call <see cref="Arrange(Diagram, DiagramItemCollection)"/> to arrange only portion
		/// of the diagram.
		/// </remarks>
		internal virtual bool ArrangeCore(Diagram diagram, DiagramItemCollection items)
		{
			return ArrangeCore(diagram, items, 0, 0);
		}


		/// <summary>
		/// Arranges the specified nodes and links in the diagram and moves the
		/// arranged diagram with the specified distances along the x and y axis. 
		/// This method is called by <b>Arrange</b>.
		/// </summary> 
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="items">A collection containing the diagram items to arrange. If null arranges all items
		/// in diagram.</param>
		/// <returns><b>True</b> if the diagram is arranged successfully; otherwise false.</returns>
		/// <remarks>You can call <see cref="Arrange(Diagram, DiagramItemCollection)"/> to arrange only portion
		/// of the diagram or <see cref="Arrange(Diagram, DiagramItemCollection, double, double)"/> to move the arranged items.
		/// </remarks>
		internal virtual bool ArrangeCore(Diagram diagram, DiagramItemCollection items, double dx, double dy)
		{
			// Every run starts here, so margins, placement cursors and collection lists are reset
			// before any graph is built.
			BeginArrange2(diagram);

			var layoutGraph = CreateGraphContext(diagram, items);

			IDiagramModel[] clusters = SplitGraphs(diagram, layoutGraph, false);
			ApplyArrangement(diagram, layoutGraph, clusters, dx, dy);

			return true;
		}

		/// <summary>
		/// Asynchronously arranges the nodes and links in the diagram.
		/// </summary>
		/// <param name="diagram">The diagram to arrange.</param>
		/// <returns><b>True</b> if the diagram is arranged successfully; otherwise false.</returns>
		public async Task<bool> ArrangeAsync(Diagram diagram)
		{
			return await ArrangeCoreAsync(diagram, null);
		}

		/// <summary>
		/// Asynchronously arranges the specified nodes and links in the diagram.
		/// </summary>
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="items">A collection containing the diagram items to arrange. If null arranges all items
		/// in diagram.</param>
		/// <returns><b>True</b> if the diagram is arranged successfully; otherwise false.</returns>
		/// <remarks>You can call <see cref="ArrangeAsync(Diagram, DiagramItemCollection)"/> to arrange only portion
		/// of the diagram.
		/// </remarks>
		public async Task<bool> ArrangeAsync(Diagram diagram, DiagramItemCollection items)
		{
			return await ArrangeCoreAsync(diagram, items, 0, 0);
		}

		/// <summary>
		/// Arranges the specified nodes and links in the diagram and moves the
		/// arranged diagram with the specified distances along the x and y axis.
		/// This method is called by <b>Arrange</b> and can be overriden by subclasses.
		/// </summary>
		public virtual async Task<bool> ArrangeAsync(
			Diagram diagram, DiagramItemCollection items, double dx = 0, double dy = 0)
		{
			return await ArrangeCoreAsync(diagram, items, dx, dy);
		}

		/// <summary>
		/// Asynchronously arranges the specified nodes and links in the diagram.
		/// </summary> 
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="items">A collection containing the diagram items to arrange. If null arranges all items
		/// in diagram.</param>
		/// <returns><b>True</b> if the diagram is arranged successfully; otherwise false.</returns>
		/// <remarks>You can call <see cref="ArrangeAsync(Diagram, DiagramItemCollection)"/> to arrange only portion
		/// of the diagram.
		/// </remarks>
		internal virtual async Task<bool> ArrangeCoreAsync(Diagram diagram, DiagramItemCollection items)
		{
			return await ArrangeCoreAsync(diagram, items, 0, 0);
		}


		/// <summary>
		/// Asynchronously arranges the specified nodes and links in the diagram and moves the
		/// arranged diagram with the specified distances along the x and y axis. 
		/// </summary> 
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="items">A collection containing the diagram items to arrange. If null arranges all items
		/// in diagram.</param>
		/// <returns><b>True</b> if the diagram is arranged successfully; otherwise false.</returns>
		/// <remarks>You can call <see cref="ArrangeAsync(Diagram, DiagramItemCollection)"/> to arrange only portion
		/// of the diagram or <see cref="ArrangeAsync(Diagram, DiagramItemCollection, double, double)"/> to move the arranged items.
		/// </remarks>
		internal virtual async Task<bool> ArrangeCoreAsync(Diagram diagram, DiagramItemCollection items, double dx = 0, double dy = 0)
		{
			BeginArrange2(diagram);

			var layoutGraph = CreateGraphContext(diagram, items);

			IDiagramModel[] clusters = null;
			// Only the split runs on a worker thread. ApplyArrangement runs after the await, back
			// in the caller's context, because it writes to the diagram.
			await Task.Run(() =>
				clusters = SplitGraphs(diagram, layoutGraph, true));
			ApplyArrangement(diagram, layoutGraph, clusters, dx, dy);

			return true;
		}

		public virtual bool ArrangeAnimated(
			Diagram diagram, int duration,
			AnimationType animationType, EasingType easingType)
		{
			return ArrangeAnimated(
				diagram, null, duration, animationType, easingType, 0, 0);
		}

		public virtual bool ArrangeAnimated(
			Diagram diagram, DiagramItemCollection items, int duration,
            IxvoTran.Animations.AnimationType animationType, IxvoTran.Animations.EasingType easingType, double dx, double dy)
		{
			return ArrangeAnimatedCore(
				diagram, items, duration, animationType, easingType, dx, dy);
		}

        internal virtual bool ArrangeAnimatedCore(Diagram diagram, DiagramItemCollection items, int duration, AnimationType animationType, EasingType easingType, double dx, double dy)
		{
			BeginArrange2(diagram);

			var layoutGraph = CreateGraphContext(diagram, items);

			// The animated path never splits off the worker thread. The split runs synchronously
			// before the animation options are built.
			IDiagramModel[] clusters = SplitGraphs(diagram, layoutGraph, false);
			AnimationOptions options = new AnimationOptions();
			options.Duration = duration;
			options.AnimationType = animationType;
			options.EasingType = easingType;
			ApplyAnimatedArrangement(diagram, layoutGraph, clusters, options, dx, dy);

			return true;
		}

		/// <summary>
		/// Splits a given layout graph into the graphs to arrange.
		/// </summary> 
		internal virtual IDiagramModel[] SplitGraphs(
			Diagram diagram, DiagramLayout graph, bool split)
		{
			// The base class returns null. A derived layout that calls ApplyArrangement with this
			// result must handle a null cluster array.
			return null;
		}

		/// <summary>
		/// Places graphs in a diagram. This method is called by the <see cref="ArrangeCore(Diagram, DiagramItemCollection, double, double)"/>
		/// method.
		/// </summary> 
		internal virtual void ApplyArrangement(
			Diagram diagram, DiagramLayout graph,
			IDiagramModel[] clusters, double dx, double dy)
		{
		}

		/// <summary>
		/// Places graphs in a diagram, with optional animation. 
		/// This method is called by the <see cref="ArrangeAnimatedCore"/>
		/// method.
		/// </summary> 
		/// <param name="diagram">The diagram to arrange.</param>
		/// <param name="graph">The layout graph to arrange.</param>
		/// <param name="clusters">Graphs acquired through <see cref="SplitGraphs"/>.</param>
		/// <param name="anim">The animation settings.</param>
		/// <param name="dx">Distance that should be traveled along horizontal axis.</param>
		/// <param name="dy">Distance that should be traveled along vertical axis.</param>
		internal virtual void ApplyAnimatedArrangement(
			Diagram diagram, DiagramLayout graph,
			IDiagramModel[] clusters,
			AnimationOptions anim, double dx, double dy)
		{
			ApplyArrangement(diagram, graph, clusters, dx, dy);
		}

		/// <summary>
		/// The diagram links among the items of the graphs acquired through
		/// <see cref="SplitGraphs"/>.
		/// </summary>
		internal static IEnumerable<DiagramLink> GetArrangedLinks(IDiagramModel[] clusters)
		{
			foreach (DiagramLayout cluster in clusters)
			{
				foreach (LayoutItemBase item in cluster.layers)
				{
					DiagramLink link = item.Item as DiagramLink;
					if (link != null)
						yield return link;
				}
			}
		}

		internal virtual void BeginArrange2(Diagram diagram)
		{
			// The graph context is created after this runs, so margins, lists and the undo scope
			// are ready before any node is positioned.
			diagram.UpdateRuntimeIndices();
			millimeterScale = Constants.GetMillimeter(diagram.MeasureUnit);
			// Groups stay disabled for the whole run and are re-enabled in EndArrange2 under the
			// same KeepGroupLayoutEnabled check. Both checks must read the same value, or the
			// diagram is left with groups disabled.
			if (!KeepGroupLayoutEnabled)
				diagram.DisabledGroups = true;

			diagram.UndoManager.StartComposite(Name);
			// The placement cursors start at the margins. The first graph's top-left corner
			// therefore lands at (Margins.Width, Margins.Height).
			maxX = mSize.Width;
			maxY = mSize.Height;

			// Fresh lists per run. Items collected in an earlier run are not reported again by
			// ReportItemLayouts.
			nodesToArrange = new ArrayList();
			listOfNodesToArrange = new ArrayList();
			listOfLinksToArrange = new ArrayList();
		}

		internal virtual void EndArrange3(Diagram diagram)
		{
			EndArrange2(diagram, true);
		}

		internal virtual void EndArrange2(Diagram diagram, bool writeToUndoManager)
		{
			diagram.Invalidate();

			if (GrowToFit)
			{
				// Starts as an empty rectangle and grows only by non-empty item bounds, so
				// zero-size items do not pull the union toward the origin.
				Rect nodesRect = Empty.Rect;

				foreach (DiagramItem item in diagram.Items)
				{
					nodesRect = InternalUtils.UnionNonEmptyRects(
						nodesRect, item is DiagramNode node ? node.GetRotatedBounds() : item.GetBounds());
				}

				bool diagramResized = false;
				var diagRect = diagram.Bounds;

				// The left and top edges are pushed out to leave a margin before the content, and
				// the right and bottom edges are kept by recomputing the size. For example, with a
				// margin of 10, nodes starting at x = 5 and bounds at 0..100, X becomes -5 and
				// Width becomes 105.
				if (nodesRect.Left - mSize.Width < diagRect.Left)
				{
					diagRect.Width = (float)(diagRect.Right - (nodesRect.X - mSize.Width));
					diagRect.X = (float)(nodesRect.X - mSize.Width);
					diagramResized = true;
				}

				if (nodesRect.Top - mSize.Height < diagRect.Top)
				{
					diagRect.Height = (float)(diagRect.Bottom - (nodesRect.Y - mSize.Height));
					diagRect.Y = (float)(nodesRect.Y - mSize.Height);
					diagramResized = true;
				}

				// The right and bottom edges get no margin. They only move out to the content
				// edge, and only when content passes them.
				if (nodesRect.Right > diagRect.Right)
				{
					diagRect.Width = (float)(nodesRect.Right - diagRect.X);
					diagramResized = true;
				}

				if (nodesRect.Bottom > diagRect.Bottom)
				{
					diagRect.Height = (float)(nodesRect.Bottom - diagRect.Y);
					diagramResized = true;
				}

				// The bounds are assigned only when an edge actually grew. The diagram never
				// shrinks here.
				if (diagramResized)
					diagram.Bounds = diagRect;
			}

			// Pairs with StartComposite in BeginArrange2. Passing false leaves the layout undo
			// record open for the caller to close.
			if (writeToUndoManager)
				diagram.UndoManager.CommitComposite();

			if (!KeepGroupLayoutEnabled)
				diagram.DisabledGroups = false;

			fireLayoutComplete();
		}

		internal virtual DiagramLayout CreateGraphContext(
			Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramLayout(diagram, items, mKeepGroupLayout);
		}

		internal LayoutElement FindNodeEntry(DiagramLayout grp, DiagramNode n)
		{
			if (null != n)
			{
				foreach (LayoutElement node in grp.nodes)
				{
					// Compared as object references, so a match requires the same node instance. A
					// null node skips the scan and yields null.
					if (node.SourceItem == (object)n)
					{
						return node;
					}
				}
			}

			return null;
		}

		internal IDiagramModel[] SortGraphs(IDiagramModel cl, Diagram diagram, bool split, bool parallel)
		{
			if (!split)
			{
				return new IDiagramModel[] { cl };
			}

            // Each connected component becomes its own graph. The sorted placements below reorder
            // only these components.
            List<IDiagramModel> tmpClusters = new List<IDiagramModel>(ComponentSplitter.SplitIntoComponents(cl, new LayoutFactory(diagram, parallel)));

			switch (MultipleGraphsPlacement)
			{
				case MultipleGraphsPlacement.VerticalSortAscending:
				case MultipleGraphsPlacement.HorizontalSortAscending:
					{
						// Orders by node count, smallest first. Ties fall back to comparing each
						// component's first node, and two empty components compare equal.
						tmpClusters.Sort(cmp);
						break;
					}

				case MultipleGraphsPlacement.VerticalSortDescending:
				case MultipleGraphsPlacement.HorizontalSortDescending:
					{
						// The descending placements reuse the ascending comparison with its sign
						// flipped, so ties are broken in reverse as well.
						tmpClusters.Sort(cmpRev);
						break;
					}
			}
			return tmpClusters.ToArray();
		}

		private int cmp(IDiagramModel c1, IDiagramModel c2)
		{
			int c1Count = c1.nodes.Count;
			int c2Count = c2.nodes.Count;
			if (c1Count != c2Count)
				return c1Count.CompareTo(c2Count);

			if (c1Count == 0)
				return 0;

			return c1.nodes[0].CompareTo(c2.nodes[0]);
		}

		private int cmpRev(IDiagramModel c1, IDiagramModel c2)
		{
			return -cmp(c1, c2);
		}

		internal IDiagramModel[] FilterGraphs<T>(IDiagramModel[] items, ItemFilter<IDiagramModel, T> filter, T value)
		{
			List<IDiagramModel> result = new List<IDiagramModel>();
			foreach (IDiagramModel item in items)
			{
				if (filter(item, value))
				{
					result.Add(item);
				}
			}

			return result.ToArray();
		}

		internal delegate bool ItemFilter<TItem, TParam>(TItem item, TParam param);

		internal IDiagramModel[] FilterGraphsBy(IDiagramModel[] items, ITreeMapNode filter)
		{
			return FilterGraphs<ITreeMapNode>(items, MatchesGraph, filter);
		}

		internal bool MatchesGraph(IDiagramModel item, ITreeMapNode param)
		{
			return item.nodes.HasItem(param);
		}

		internal ProgressCallback CreateProgressCallback()
		{
			// Returns null when no handler is set, so callees can skip progress reporting
			// entirely.
			if (mnProgress == null)
				return null;
			else
				return new ProgressCallback(updateProgress);
		}

		private void updateProgress(int a, int b)
		{
			if (mnProgress != null)
				mnProgress(a, b);
		}

		private void fireNodeArranged(DiagramNode node, Rect originalBox)
		{
			if (mnNodeArranged != null)
				mnNodeArranged(node, originalBox);
		}

		private void fireLinkArranged(DiagramLink link)
		{
			if (mnLinkArranged != null)
				mnLinkArranged(link);
		}

		protected bool SuppressCompleteEvent
		{
			get { return mnSuppresComplete; }
			set { mnSuppresComplete = value; }
		}
		private bool mnSuppresComplete = false;

		private void fireLayoutComplete()
		{
			OnLayoutComplete(System.EventArgs.Empty);
		}

		/// <summary>
		/// Occurs when the diagram is arranged.
		/// </summary>
		public event System.EventHandler LayoutComplete;

		/// <summary>
		/// Triggers the <b>LayoutComplete</b> event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected void OnLayoutComplete(System.EventArgs e)
		{
			// SuppressCompleteEvent lets a derived layout run nested arrangements without raising
			// LayoutComplete for each one.
			if (LayoutComplete != null && !SuppressCompleteEvent)
				LayoutComplete(this, e);
		}

		internal void AlignGraphToOrigin(DiagramLayout gc)
		{
			AlignGraph(gc, false);
		}

		internal void AlignGraph(DiagramLayout gc, bool includeLinks)
		{
			double xOffset = 0;
			double yOffset = 0;

			PlaceGraph(gc, includeLinks, out xOffset, out yOffset);
		}

		internal void PlaceGraph(DiagramLayout gc, bool includeLinks, out double xOffset, out double yOffset)
		{
			Rect r = gc.GetBounds(true);

			// Any placement except MinimalArea positions each graph as soon as it is placed, using
			// the running cursors.
			if (mMGPlacement != MultipleGraphsPlacement.MinimalArea)
			{
				// This offset moves the graph's bounding-box corner onto the cursor (maxX, maxY).
				double x = maxX - r.X;
				double y = maxY - r.Y;

				// Without links, only node boxes move and link points keep their old coordinates.
				// Callers that route links afterwards rely on this.
				if (!includeLinks)
				{
					foreach (LayoutElement rn in gc.nodes)
					{
						Rect fn = rn.Bounds;
						fn.X += x;
						fn.Y += y;
						rn.Bounds = fn;
					}
				}		
				else
				{
					OffsetGraph(gc, x, y);
				}

				// Horizontal placements advance the x cursor by the graph width plus the margin.
				// With a margin of 10 and a first graph 100 wide, the next graph starts at x =
				// 120. Vertical placements do the same on y with heights, so graphs line up along
				// one axis.
				if (mMGPlacement == MultipleGraphsPlacement.Horizontal ||
					mMGPlacement == MultipleGraphsPlacement.HorizontalSortAscending ||
					mMGPlacement == MultipleGraphsPlacement.HorizontalSortDescending)
					maxX += r.Width + mSize.Width;
				else if (mMGPlacement == MultipleGraphsPlacement.Vertical ||
					mMGPlacement == MultipleGraphsPlacement.VerticalSortAscending ||
					mMGPlacement == MultipleGraphsPlacement.VerticalSortDescending)
					maxY += r.Height + mSize.Height;

				xOffset = x;
				yOffset = y;
			}
			else
			{
				// MinimalArea defers positioning. The graph and its bounds are queued, and
				// ApplyMinimalAreaPlacement packs them all later, so the reported offsets are 0
				// here.
				nodesToArrange.Add(new PositionedItem(gc, r));

				xOffset = 0;
				yOffset = 0;
			}
		}

		/// <summary>
		/// Specifies whatsoever to keep the group disposition after the layout algorithm has arranged the nodes and links in the diagram.
		/// </summary>
		private bool mKeepGroupLayout = false;

		internal void OffsetGraph(DiagramLayout gc, double x, double y)
		{
			foreach (LayoutElement rn in gc.nodes)
			{
				Rect fn = rn.Bounds;
				fn.X += x;
				fn.Y += y;
				rn.Bounds = fn;
			}

			// Link points must move by the same offset as the nodes, or links detach visually from
			// their nodes.
			foreach (LayoutItemBase ln in gc.layers)
			{
				for (int i = 0; i < ln.Points.Count; i++)
				{
					Point p = ln.Points[i];
					p.X += x;
					p.Y += y;
					ln.Points[i] = p;
				}
			}
		}
		
		internal void ArrangeLinkEnds(DiagramLink dlink, bool preserveControlPoints, bool keepEndPoints)
		{
			if (dlink.IgnoreLayout)
				return;

			bool layoutNode = true;
			bool normalizePoints = false;

			// Points are rerouted from scratch when the link is a straight two-point line or when
			// control points need not be kept. Keeping the end points overrides both cases.
			if (dlink.ControlPoints.Count == 2 || !preserveControlPoints)
			{
				if (!keepEndPoints)
				{
					normalizePoints = true;
					dlink.AdjustLink(mnAnchoring);
				}
			}

			if (!normalizePoints)
			{
				// The anchor indices are read before the end points move, so Keep can restore them
				// afterwards.
				int originAnchor = dlink.OriginAnchor;
				int destinationAnchor = dlink.DestinationAnchor;

				if (!keepEndPoints)
				{
					// Each end is clipped to its node outline along the line from the node center
					// toward the adjacent control point, which keeps the inner bend points intact.
					dlink.ControlPoints[0] =
						dlink.OriginConnection.GetIntersection(
							dlink.Origin.GetCenter(), dlink.ControlPoints[1]);

					dlink.ControlPoints[dlink.ControlPoints.Count - 1] = dlink.DestinationConnection.GetIntersection(
						dlink.ControlPoints[dlink.ControlPoints.Count - 2], dlink.Destination.GetCenter());
				}

				switch (mnAnchoring)
				{
					case Anchoring.Keep:
						{
							// The index is cleared and then set again, so the saved anchor index
							// is applied once more to the moved end point. Negative indices mean
							// no anchor and are left alone.
							if (originAnchor >= 0)
							{
								dlink.OriginAnchor = -1;
								dlink.OriginAnchor = originAnchor;
							}

							if (destinationAnchor >= 0)
							{
								dlink.DestinationAnchor = -1;
								dlink.DestinationAnchor = destinationAnchor;
							}

							break;
						}
					case Anchoring.Reassign:
						{
							// Each end snaps to the nearest anchor point of its node, and the
							// chosen index comes back through the ref argument.
							dlink.StartPoint = dlink.OriginConnection.NearestAnchorPoint(
								dlink.StartPoint, ref originAnchor);
							dlink.EndPoint = dlink.DestinationConnection.NearestAnchorPoint(
								dlink.EndPoint, ref destinationAnchor);

							dlink.SetOriginAnchorIndex(originAnchor);
							dlink.SetDestinationAnchorIndex(destinationAnchor);

							// After anchors are reassigned, layoutNode stays false (the model's
							// SaveEndRelative, called below for links ending inside a hiding
							// container, takes no such flag).
							layoutNode = false;

							break;
						}
					case Anchoring.Ignore:
						break;
				}
			}

			ContainerNode destHide =
				ContainerNode.GetEffectiveContainer(dlink.Destination, dlink);
			if (null != destHide)
			{
				int lastIndex = dlink.ControlPoints.Count - 1;
				// For the hidden destination, the reference point is the last bend when the link
				// has one, or otherwise the origin connection's initial point.
				Point pred =
					dlink.ControlPoints.Count > 2 ?
					dlink.ControlPoints[lastIndex - 1] :
					dlink.OriginConnection.GetInitialPoint();

				// The end point is moved to the hiding container's outline only when the points
				// were normalized above. Otherwise only the relative end position is saved.
				if (normalizePoints)
					dlink.EndPoint = destHide.GetIntersection(destHide.GetCenter(), pred);

				dlink.DestinationConnection.SaveEndRelative();
			}

			ContainerNode orgHide =
				ContainerNode.GetEffectiveContainer(dlink.Origin, dlink);
			if (null != orgHide)
			{
				// Mirrors the destination case, using the first bend or the destination's initial
				// point.
				Point succ =
					dlink.ControlPoints.Count > 2 ?
					dlink.ControlPoints[1] :
					dlink.DestinationConnection.GetInitialPoint();

				if (normalizePoints)
					dlink.StartPoint = orgHide.GetIntersection(orgHide.GetCenter(), succ);

				dlink.OriginConnection.SaveEndRelative();
			}
		}

		private PointCollection moveLine(
			PointCollection points, int side, double diff)
		{
			int pointCount = points.Count - 1;
			PointCollection result = new PointCollection(0);

			for (int i = 0; i <= pointCount; ++i)
			{
				if (0 == i)
				{
					// The end points are offset perpendicular to their single adjacent segment.
					// side -1 offsets to the left of the direction of travel, and any other value
					// offsets to the right.
					Vector v = new Vector(points[0], points[1]);

					Vector kk =
						(-1 == side) ? Vector.Left(v) : Vector.Right(v);

					// The perpendicular is normalized to unit length and then scaled, so each
					// point moves exactly diff away from its segment. A zero-length segment would
					// give a zero divisor here.
					kk = (kk / kk.Length) * diff;
					result.Add(points[0] + kk);
				}
				else if (pointCount == i)
				{
					Vector v = new Vector(
						points[pointCount - 1], points[pointCount]);

					Vector kk =
						(-1 == side) ? Vector.Left(v) : Vector.Right(v);

					kk = (kk / kk.Length) * diff;
					result.Add(points[pointCount] + kk);
				}
				else
				{
					Vector prev = new Vector(
						points[i - 1], points[i]);

					Vector next = new Vector(
						points[i], points[i + 1]);

					Vector previousOffset =
						(side == -1) ? Vector.Left(prev) : Vector.Right(prev);
					previousOffset = (previousOffset / previousOffset.Length) * diff;

					Vector nextOffset =
						(side == -1) ? Vector.Left(next) : Vector.Right(next);
					nextOffset = (nextOffset / nextOffset.Length) * diff;

					// An interior point takes the sum of the offsets of both adjacent segments. At
					// a right-angle bend it therefore moves diff along each axis, which keeps
					// parallel orthogonal segments diff apart.
					result.Add(points[i] + (previousOffset + nextOffset));
				}
			}

			return result;
		}

		internal void ArrangeRepeatingLinks(DiagramLayout graph)
		{
			foreach (LayoutItemBase p in graph.LinkGroups.Keys)
			{
				var peers = graph.LinkGroups[p];

				// Each group is keyed by its axis link. Its peers are the other links that run
				// between the same nodes.
				if (!(p.Item is DiagramLink axis))
					continue;

				double padding = RepeatingLinksPadding;
				int side = -1;

				// handle the axis
				if (peers.Count % 2 == 1)
				{
					// With an odd peer count, the axis itself moves half a padding to the right,
					// so the axis and its peers end up placed evenly about the original route.
					PointCollection coords = moveLine(
						axis.ControlPoints, 1, RepeatingLinksPadding / 2);

					axis.ControlPoints.Clear();
					axis.ControlPoints.AddRange(coords);

					axis.UpdateFromPoints(false);
				}

				// handle the peers
				foreach (IConnectorLink peer in peers)
				{
					if (!(((LayoutItemBase)peer).Item is DiagramLink node))
						continue;

					// Peers copy the axis shape and segment layout, so the offset copy of the axis
					// points is valid for them.
					node.SegmentCount = axis.SegmentCount;
					node.Shape = axis.Shape;
					node.CascadeStartHorizontal = axis.CascadeStartHorizontal;

					node.ControlPoints.Clear();
					PointCollection coords = moveLine(
						axis.ControlPoints, side, padding);

					// Peers running in the opposite direction take the offset points reversed, so
					// their first point stays at their own origin.
					if (node.Origin == axis.Origin)
						node.ControlPoints.AddRange(coords);
					else
						node.ControlPoints.AddRange(coords.Reverse());

					node.UpdateFromPoints(false);

					// Peers alternate left and right, and the distance grows after each pair. With
					// padding 2, the offsets are left 2, right 2, left 4, right 4, and so on.
					side *= -1;
					if (side == -1)
						padding += RepeatingLinksPadding;
				}
			}
		}

		internal void CreateSelfLoop(DiagramLink link, double fSize, double fGap)
		{
			// The loop is drawn around the origin node's top-left corner, offset by fGap along the
			// left edge and extending fSize outward, as a polyline of five points.
			Point orgPos = link.Origin.Bounds.Location;

			link.Shape = LinkShape.Polyline;

			link.ControlPoints.Clear();
			link.ControlPoints.Add(new Point(orgPos.X, orgPos.Y + fGap));
			link.ControlPoints.Add(new Point(orgPos.X - fSize, orgPos.Y + fGap));
			link.ControlPoints.Add(new Point(orgPos.X - fSize, orgPos.Y - fSize));
			link.ControlPoints.Add(new Point(orgPos.X + fSize, orgPos.Y - fSize));
			link.ControlPoints.Add(new Point(orgPos.X + fSize, orgPos.Y));

			link.UpdateFromPoints(false);
		}

		internal void CollectNodes(DiagramLayout gc)
		{
			foreach (LayoutElement node in gc.nodes)
			{
				CollectNodeEntry(node);
			}
		}

		internal void CollectLinks(DiagramLayout gc)
		{
			foreach (LayoutItemBase link in gc.layers)
			{
				CollectLinkEntry(link);
			}
		}

		internal void CollectNodeEntry(LayoutElement rn)
		{
			// Root elements and elements without a source item are not reported as arranged nodes.
			if (rn.IsRoot)
				return;

			if (rn.SourceItem == null)
				return;

			// Each entry records the source item with its proposed box. ReportItemLayouts later
			// passes these as the node and box to the LayoutNode handler.
			listOfNodesToArrange.Add(new PositionedItem(rn.SourceItem, rn.Bounds));
		}

		internal void CollectLinkEntry(LayoutItemBase link)
		{
			if (link.IgnoreLayout)
				return;

			listOfLinksToArrange.Add(link.Item);
		}

		internal void CollectLink(DiagramLink link)
		{
			if (link.IgnoreLayout)
				return;

			listOfLinksToArrange.Add(link);
		}

		internal void ReportItemLayouts()
		{
			if (listOfNodesToArrange != null)
			{
				foreach (PositionedItem ap in listOfNodesToArrange)
				{
					fireNodeArranged(ap.Item as DiagramNode, ap.Bounds);
				}
			}

			if (listOfLinksToArrange != null)
			{
				// Every queued entry is cast to DiagramLink. Only links that were not marked
				// IgnoreLayout are queued.
				foreach (DiagramLink link in listOfLinksToArrange)
				{
					fireLinkArranged(link);
				}
			}
		}

		internal void ApplyMinimalAreaPlacement()
		{
			if (mMGPlacement == MultipleGraphsPlacement.MinimalArea)
			{
				ArrayList vf;

				// The queued graphs are packed together with the margin as spacing. Each packed
				// result holds a target rectangle for its graph.
				LayoutAlgorithm.TryPack(mSize, nodesToArrange, out vf);

				foreach (var o in vf)
				{
					PositionedItem tmp = (PositionedItem)o;
					DiagramLayout gc = tmp.Item as DiagramLayout;
					Rect r = gc.GetBounds(true);

					// Each graph moves by the difference between its packed position and its
					// current bounds, and its links move with it.
					double xOff = tmp.Bounds.X - r.X;
					double yOff = tmp.Bounds.Y - r.Y;

					OffsetGraph(gc, xOff, yOff);
				}
			}
		}

		internal void ArrangeInLine(DiagramLayout gcl, FlowDirection order, double offset)
		{
			ArrangeInLineFrom(gcl, order, offset, new Point(0, 0));
		}

		internal void ArrangeInLineFrom(DiagramLayout gcl, FlowDirection order, double offset,
										  Point pt)
		{
			double basex = pt.X;
			double basey = pt.Y;

			foreach (LayoutElement gn in gcl.nodes)
			{
				// Elements are placed one after another from pt. Backward steps along x, and every
				// other direction steps along y.
				gn.position = new Point(basex, basey);

				if (order == FlowDirection.Backward)
					basex += offset;
				else
					basey += offset;
			}
		}

		internal static void RouteOrthogonal(
			LayoutItemBase rl, bool onlyIfCascading, bool addFirstPoint)
		{
			LinkLayoutItem2 linkItem = rl as LinkLayoutItem2;
			if (linkItem == null)
				return;

			DiagramLink dl = linkItem.Link;

			if (dl.IgnoreLayout)
				return;

			if (onlyIfCascading)
			{
				// When onlyIfCascading is set, links of other shapes keep their route unchanged.
				if (dl.Shape != LinkShape.Cascading)
					return;
			}

			dl.Shape = LinkShape.Cascading;

			IxvoTran.Layout.PointList l = rl.Points.Clone();

			// Removes repeated interior points while keeping both end points in place before the
			// route is simplified.
			l = AreaPacker(l);

			if (addFirstPoint)
				SetLinkPoints(rl, l);

			SimplifyLinkPoints(rl, false);
			UpdateCascadeOrientation(linkItem);
		}

		internal static void UpdateCascadeOrientation(LayoutItemBase rl)
		{
			LinkLayoutItem2 linkItem = rl as LinkLayoutItem2;
			if (linkItem == null)
				return;

			DiagramLink dl = linkItem.Link;

			// The tolerance is e^-10, about 4.54e-5. The first segment counts as vertical when its
			// end x values differ by no more than this.
			double tolerance = Math.Pow(Math.E, -10);
			Point firstPoint = dl.ControlPoints[0];
			Point secondPoint = dl.ControlPoints[1];

			if (Math.Abs(firstPoint.X - secondPoint.X) <= tolerance)
				dl.CascadeStartHorizontal = false;
			else
				dl.CascadeStartHorizontal = true;
		}

		internal static void RouteOrthogonalLink(
			DiagramLink dl, bool onlyIfCascading, bool addFirstPoint)
		{
			if (dl.IgnoreLayout)
				return;

			if (onlyIfCascading)
			{
				if (dl.Shape != LinkShape.Cascading)
					return;
			}

			dl.Shape = LinkShape.Cascading;

			PointCollection projector = dl.ControlPoints.Clone();

			projector = SimplifyPointCollection(projector);

			if (addFirstPoint)
				ApplyLinkPoints(dl, projector);

			SimplifyLinkPath(dl, false);
			UpdateCascadeStart(dl);
		}

		internal static void RouteLinkBetweenOutlines(DiagramLink dLink)
		{
			if (dLink.IgnoreLayout)
				return;

			PointCollection s = new PointCollection(dLink.Origin.GetOutline());

			AlignLinkEndToOutline(true, s, dLink);

			Point tmp = dLink.ControlPoints[0];
			dLink.ControlPoints[0] = FindOutlineIntersection(s,
				tmp, dLink.ControlPoints[1], tmp);

			s = new PointCollection(dLink.Destination.GetOutline());

			AlignLinkEndToOutline(false, s, dLink);

			tmp = dLink.ControlPoints[dLink.ControlPoints.Count - 1];

			dLink.ControlPoints[dLink.ControlPoints.Count - 1] = FindOutlineIntersection(s,
					dLink.ControlPoints[dLink.ControlPoints.Count - 2], tmp, tmp);
		}

		internal static void ShiftOrthogonalLink(LayoutItemBase link, double fDx, double fDy)
		{
			LinkLayoutItem2 linkItem = link as LinkLayoutItem2;
			if (linkItem == null)
				return;

			DiagramLink dl = linkItem.Link;

			int count = dl.ControlPoints.Count;

			if (dl.Shape == LinkShape.Cascading)
			{

				// For a cascade that starts vertically, the first bend moves only in y. On an odd
				// segment count the last bend also moves in y, and on an even count it moves in x,
				// because the parity decides the orientation of the final segment.
				if (!dl.CascadeStartHorizontal)
				{
					Point b = dl.ControlPoints[1];
					b.Y += fDy;
					dl.ControlPoints[1] = b;

					if ((dl.SegmentCount & 1) != 0)
					{
						b = dl.ControlPoints[count - 2];
						b.Y += fDy;
						dl.ControlPoints[count - 2] = b;
					}
					else
					{
						b = dl.ControlPoints[count - 2];
						b.X += fDx;
						dl.ControlPoints[count - 2] = b;
					}
				}
				else
				{
					Point b = dl.ControlPoints[1];
					b.X += fDx;
					dl.ControlPoints[1] = b;

					if ((dl.SegmentCount & 1) != 0)
					{
						b = dl.ControlPoints[count - 2];
						b.X += fDx;
						dl.ControlPoints[count - 2] = b;
					}
					else
					{
						b = dl.ControlPoints[count - 2];
						b.Y += fDy;
						dl.ControlPoints[count - 2] = b;
					}
				}

				// The two points next to the ends were adjusted on one axis above. Only the points
				// strictly between them are shifted fully, and the end points never move.
				ShiftControlPoints(linkItem, fDx, fDy, 2, count - 2);
			}
			else
			{
				// Other shapes shift every point except the two ends.
				ShiftControlPoints(linkItem, fDx, fDy, 1, count - 1);
			}
		}

		private static void ShiftControlPoints(LayoutItemBase link, double x, double y, int i, int i1)
		{
			LinkLayoutItem2 linkItem = link as LinkLayoutItem2;
			if (linkItem == null)
				return;

			DiagramLink dl = linkItem.Link;

			int j;
			// Shifts indices i through i1 - 1. An empty or inverted range changes nothing.
			for (j = i; j < i1; j++)
			{
				Point b = dl.ControlPoints[j];
				b.X += x;
				b.Y += y;
				dl.ControlPoints[j] = b;
			}
		}

		internal static Point FindOutlineIntersection(
			PointCollection t, Point orig, Point inTheSameLine, Point fw)
		{
			System.Collections.ArrayList firstGuess = new System.Collections.ArrayList();

			// A segment with horizontal extent is intersected along x. The candidates are x values
			// at fw.Y on outline edges.
			if (HasHorizontalOffset(orig, inTheSameLine))
			{
				int k;
				for (k = 0; k < t.Count - 1; k++)
				{
					Point y = t[k];
					// Since k < Count - 1, the modulo never wraps, and the edge from the last
					// point back to the first is not tested.
					Point l = t[(k + 1) % t.Count];

					double result;
					if (!SegmentMath.TryIntersectSegment(true, y, l, fw, out result))
						continue;

					// Only hits within the edge's x range are kept. Of these, the one closest to
					// fw.X wins.
					if (IsWithinSegmentRange(y, l, result, true))
					{
						firstGuess.Add(result);
					}
				}

				if (firstGuess.Count > 0)
				{
					double nearest = Math.Abs((double)firstGuess[0] - fw.X);
					double nearestValue = (double)firstGuess[0];

					foreach (double prox in firstGuess)
					{
						if (Math.Abs(prox - fw.X) < nearest)
						{
							nearest = Math.Abs(prox - fw.X);
							nearestValue = prox;
						}
					}

					return new Point(nearestValue, fw.Y);
				}

				// With no hit on the outline, fw is returned unchanged.
				return fw;
			}
			else
			{
				int q;
				for (q = 0; q < t.Count - 1; q++)
				{
					Point segmentStart = t[q];
					Point segmentEnd = t[(q + 1) % t.Count];

					double result;
					if (!SegmentMath.TryIntersectSegment(false, segmentStart, segmentEnd, fw, out result))
						continue;

					if (IsWithinSegmentRange(segmentStart, segmentEnd, result, false))
					{
						firstGuess.Add(result);
					}
				}

				if (firstGuess.Count > 0)
				{
					double nearest = Math.Abs((double)firstGuess[0] - fw.Y);
					double nearestValue = (double)firstGuess[0];

					foreach (double prox in firstGuess)
					{
						if (Math.Abs(prox - fw.Y) < nearest)
						{
							nearest = Math.Abs(prox - fw.Y);
							nearestValue = prox;
						}
					}

					return new Point(fw.X, nearestValue);
				}
			}

			return fw;
		}

		internal static bool IsWithinSegmentRange(Point a, Point b, double t, bool fx)
		{
			// The bounds are inclusive, so a hit exactly at an edge end point counts.
			if (fx)
				return t - Math.Min(a.X, b.X) >= 0 && t - Math.Max(a.X, b.X) <= 0;
			else
				return t - Math.Min(a.Y, b.Y) >= 0 && t - Math.Max(a.Y, b.Y) <= 0;
		}

		internal static void AlignLinkEndToOutline(bool orig, PointCollection ole, DiagramLink link)
		{
			// The origin end uses points 0 and 1. The destination end uses the last point and the
			// one before it.
			int endIndex = 0, innerIndex = 1;

			if (!orig)
			{
				endIndex = link.ControlPoints.Count - 1;
				innerIndex = link.ControlPoints.Count - 2;
			}

			Point orgLink = link.ControlPoints[endIndex],
					  otherEnd = link.ControlPoints[innerIndex];

			bool isApp = HasHorizontalOffset(orgLink, otherEnd);

			// Both extremes start from the first outline point, and only one coordinate of each is
			// updated. The other coordinate stays that of ole[0], and the last outline point is
			// not examined.
			Point top = ole[0];
			Point bot = ole[0];
			for (int i = 1; i < ole.Count - 1; i++)
			{
				Point tmp = ole[i];

				if (isApp)
				{
					if (bot.Y > tmp.Y)
						bot.Y = tmp.Y;
					if (top.Y < tmp.Y)
						top.Y = tmp.Y;
				}
				else
				{
					if (bot.X > tmp.X)
						bot.X = tmp.X;
					if (top.X < tmp.X)
						top.X = tmp.X;
				}
			}

			if (!isApp)
			{
				// An end strictly inside the outline's span on the perpendicular axis is left as
				// is. Otherwise it snaps to the nearer extreme, and its neighbour follows on that
				// axis, so the end segment stays axis-aligned.
				if (orgLink.X > bot.X && orgLink.X < top.X)
					return;

				if (orgLink.X < bot.X)
				{
					link.ControlPoints[endIndex] = bot;
					otherEnd.X = bot.X;
					link.ControlPoints[innerIndex] = otherEnd;
					return;
				}

				if (orgLink.X > top.X)
				{
					link.ControlPoints[endIndex] = top;
					otherEnd.X = top.X;
					link.ControlPoints[innerIndex] = otherEnd;
					return;
				}
			}
			else
			{
				if (orgLink.Y > bot.Y && orgLink.Y < top.Y)
					return;

				if (orgLink.Y < bot.Y)
				{
					link.ControlPoints[endIndex] = bot;
					otherEnd.Y = bot.Y;
					link.ControlPoints[innerIndex] = otherEnd;
					return;
				}

				if (orgLink.Y > top.Y)
				{
					link.ControlPoints[endIndex] = top;
					otherEnd.Y = top.Y;
					link.ControlPoints[innerIndex] = otherEnd;
					return;
				}
			}
		}

		internal static bool HasHorizontalOffset(Point orgLink, Point otherEnd)
		{
			// Points closer than 0.01 in x count as vertically aligned, a coarser threshold than
			// the e^-10 tolerance used elsewhere.
			if (Math.Abs(orgLink.X - otherEnd.X) <= 0.01f)
				return false;

			return true;
		}

		internal static void UpdateCascadeStart(DiagramLink dl)
		{
			double tolerance = Math.Pow(Math.E, -10);
			Point firstPoint = dl.ControlPoints[0];
			Point secondPoint = dl.ControlPoints[1];

			if (Math.Abs(firstPoint.X - secondPoint.X) <= tolerance)
				dl.CascadeStartHorizontal = false;
			else
				dl.CascadeStartHorizontal = true;
		}

		internal static void SimplifyLinkPoints(IConnectorLink rl, bool removeDuplicates)
		{
			IxvoTran.Layout.PointList l = rl.Points.Clone();

			if (removeDuplicates)
			{
				// When duplicates are removed, the working copy is taken again from the updated
				// route, so the removals below apply to the deduplicated points.
				SetLinkPoints(rl, AreaPacker(l));
				l = rl.Points.Clone();
			}

			double tolerance = Math.Pow(Math.E, -10);

			// The test reads the original route while removing from the copy. A middle point is
			// dropped when its neighbours share x but not y, or share y but not x. Remove deletes
			// the first equal point in the copy.
			for (int i = 0; i < rl.Points.Count - 2; ++i)
			{
				if (Math.Abs(rl.Points[i].X - rl.Points[i + 2].X) < tolerance &&
					Math.Abs(rl.Points[i].Y - rl.Points[i + 2].Y) > tolerance)
				{

				}
				else if (Math.Abs(rl.Points[i].Y -
					rl.Points[i + 2].Y) < tolerance &&
					Math.Abs(rl.Points[i].X - rl.Points[i + 2].X) > tolerance)
				{

				}
				else
					continue;

				l.Remove(rl.Points[i + 1]);
			}


			if (l.Count == 2)
			{
				Point tmP = PointMath.Midpoint(l[0], l[1]);

				// A two-point result becomes four points, with the midpoint inserted twice, which
				// keeps at least three segments for a cascading route.
				l.Insert(1, tmP);
				l.Insert(1, tmP);
			}

			SetLinkPoints(rl, l);
		}

		internal static void SetLinkPoints(IConnectorLink rl, IxvoTran.Layout.PointList l)
		{
			ArrayList foo = new System.Collections.ArrayList();

			for (int i = 0; i < l.Count; ++i)
				foo.Add(l[i]);

			rl.SetRoute(foo);
		}

		internal static IxvoTran.Layout.PointList AreaPacker(IxvoTran.Layout.PointList l)
		{
			IxvoTran.Layout.PointList kk = new IxvoTran.Layout.PointList(0);

			// Both end points are added first, so interior points equal to an end point are
			// treated as duplicates and dropped. Only the first occurrence of each repeated
			// interior point is kept.
			kk.Add(l[0]);
			kk.Add(l[l.Count - 1]);

			for (int i = 1; i < l.Count - 1; ++i)
				if (IndexOfPointInList(kk, l[i]) < 0)
					kk.Add(l[i]);

			// The end point sits at index 1 during the scan. Moving it to the back restores the
			// order first, interior points, last.
			Point tempVar = kk[1];
			kk.RemoveAt(1);
			kk.Add(tempVar);
			return kk;
		}

		internal static PointCollection SimplifyPointCollection(PointCollection l)
		{
			PointCollection kk = new PointCollection(0);

			kk.Add(l[0]);
			kk.Add(l[l.Count - 1]);

			for (int i = 1; i < l.Count - 1; ++i)
				if (IndexOfPoint(kk, l[i]) < 0)
					kk.Add(l[i]);

			Point tempVar = kk[1];
			kk.RemoveAt(1);
			kk.Add(tempVar);
			return kk;
		}

		internal static int IndexOfPoint(PointCollection sim, Point sim2)
		{
			for (int i = 0; i < sim.Count; ++i)
				if ((Point)sim[i] == sim2)
					return i;
			return -1;
		}

		internal static int IndexOfPointInList(IxvoTran.Layout.PointList sim, Point sim2)
		{
			for (int i = 0; i < sim.Count; ++i)
				if ((Point)sim[i] == sim2)
					return i;
			return -1;
		}

		internal static void SimplifyLinkPath(DiagramLink dl, bool removeDuplicates)
		{
			PointCollection l = dl.ControlPoints.Clone();

			if (removeDuplicates)
				ApplyLinkPoints(dl, SimplifyPointCollection(l));

			double tolerance = Math.Pow(Math.E, -10);

			for (int i = 0; i < dl.ControlPoints.Count - 2; ++i)
			{
				if (Math.Abs(dl.ControlPoints[i].X - dl.ControlPoints[i + 2].X) < tolerance &&
					Math.Abs(dl.ControlPoints[i].Y - dl.ControlPoints[i + 2].Y) > tolerance)
				{

				}
				else if (Math.Abs(dl.ControlPoints[i].Y -
					dl.ControlPoints[i + 2].Y) < tolerance &&
					Math.Abs(dl.ControlPoints[i].X - dl.ControlPoints[i + 2].X) > tolerance)
				{

				}
				else
					continue;

				l.Remove(dl.ControlPoints[i + 1]);
			}


			if (l.Count == 2)
			{
				Point tmP = PointMath.Midpoint(l[0], l[1]);

				l.Insert(1, tmP);
				l.Insert(1, tmP);
			}

			if (l.Count == 3)
			{
				// A three-point route that returns to its start gets its middle point doubled,
				// giving four points.
				if (l[0] == l[2])
				{
					Point xyz = l[1];
					l.Insert(1, xyz);
				}
			}

			ApplyLinkPoints(dl, l);
		}

		private static void ApplyLinkPoints(DiagramLink dl, PointCollection points)
		{
			dl.Points = points;
			// The new point list is assigned before UpdateFromPoints, so the link's state is
			// derived from the simplified route.
			dl.UpdateFromPoints(true);
		}

		internal static void ArrangeOrthogonalLink(IConnectorLink rl)
		{
			LinkLayoutItem2 linkItem = rl as LinkLayoutItem2;
			if (linkItem == null)
				return;

			DiagramLink dl = linkItem.Link;

			Point spNode = dl.ControlPoints[0];
			Point epNode = dl.ControlPoints[dl.ControlPoints.Count - 1];

			// Distinct end nodes get a horizontal cascade. A self-link gets a three-segment
			// cascade instead.
			if (linkItem.Origin != linkItem.Destination)
			{
				dl.Shape = LinkShape.Cascading;
				dl.CascadeOrientation = IxvoTran.Diagramming.Orientation.Horizontal;
			}
			else
			{
				dl.SegmentCount = 3;
				dl.Shape = LinkShape.Cascading;
			}
		}

		internal static void ArrangeOrthogonalLinkEnds(IConnectorLink rl)
		{
			LinkLayoutItem2 linkItem = rl as LinkLayoutItem2;
			if (linkItem == null)
				return;

			DiagramLink dl = linkItem.Link;

			// The end points are saved before the shape changes and written back afterwards, so
			// they keep their positions.
			Point spNode = dl.ControlPoints[0];
			Point epNode = dl.ControlPoints[dl.ControlPoints.Count - 1];

			if (linkItem.Origin != linkItem.Destination)
			{
				dl.Shape = LinkShape.Cascading;
				dl.CascadeOrientation = IxvoTran.Diagramming.Orientation.Horizontal;
			}
			else
			{
				dl.SegmentCount = 3;
				dl.Shape = LinkShape.Cascading;
			}

			dl.ControlPoints[0] = spNode;
			dl.ControlPoints[dl.ControlPoints.Count - 1] = epNode;
		}

		private double maxX;
		private double maxY;

		private ArrayList nodesToArrange = null;
		private ArrayList listOfNodesToArrange = null;
		private ArrayList listOfLinksToArrange = null;

		private MultipleGraphsPlacement mMGPlacement;

		private LayoutProgress mnProgress;
		private LayoutNode mnNodeArranged;
		private LayoutLink mnLinkArranged;

		/// <summary>
		/// Gets or sets the layout progress event handler.
		/// </summary>
		/// <value>A <see cref="LayoutProgress"/> that specifies the layout progress event handler.</value>
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public virtual LayoutProgress Progress
		{
			get { return mnProgress; }
			set { mnProgress = value; }
		}

		/// <summary>
		/// Gets or sets the layout node done event handler.
		/// </summary>
		/// <value>A <see cref="LayoutNode"/> that specifies the layout node progress event handler.</value>
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public virtual LayoutNode LayoutNode
		{
			get { return mnNodeArranged; }
			set { mnNodeArranged = value; }
		}

		/// <summary>
		/// Gets or sets the layout link done event handler.
		/// </summary>
		/// <value>A <see cref="LayoutLink"/> that specifies the layout link progress event handler.</value>
		[System.ComponentModel.Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public virtual LayoutLink LayoutLink
		{
			get { return mnLinkArranged; }
			set { mnLinkArranged = value; }
		}

		/// <summary>
		/// Gets or sets the value which is used to determine how multiple independent graphs in the digram
		/// should be positioned relatively to each other.
		/// </summary>
		/// <value>A value from the <see cref="MultipleGraphsPlacement"/> enumeration that specifies the multiple graphs placement.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
		[DefaultValue(typeof(MultipleGraphsPlacement), "Horizontal")]
		public MultipleGraphsPlacement MultipleGraphsPlacement
		{
			get { return mMGPlacement; }
			set { mMGPlacement = value; }
		}

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal abstract Size DefaultMarginValue { get; }

		/// <summary>
		/// Gets or sets the distance between the top-left corner of the smallest rectangle containing
		/// the arranged diagram and the top-left point of the document bounds.
		/// </summary>
		/// <value>A <see cref="Size"/> that specifies the horizontal and vertical margins.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("The distance between the top-left corner of the smallest rectangle containing the arranged diagram and the top-left point of the document bounds.")]
#if !XAMARIN
		[System.ComponentModel.TypeConverter(typeof(System.Drawing.SizeFConverter))]
#endif
		public Size Margins
		{
			get { return mSize; }
			set
			{
				mSize = value;
			}
		}

		private bool ShouldSerializeMargins()
		{
			return !(mSize.Equals(DefaultMarginValue));
		}

		private void ResetMargins()
		{
			mSize = DefaultMarginValue;
		}

		internal double millimeterScale = 4.0;
		private Size mSize;

		/// <summary>
		/// Gets or sets the flag specifying whatsoever to keep the group disposition after the layout algorithm has arranged the nodes and links in the diagram.
		/// </summary>
		/// <value>A bool value that specifies whatsoever to keep group layout.</value>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("A flag specifying whether the node disposition within groups is kept intact.")]
		[System.ComponentModel.DefaultValue(false)]
		public bool KeepGroupLayout
		{
			get { return mKeepGroupLayout; }
			set { mKeepGroupLayout = value; }
		}

		internal virtual bool KeepGroupLayoutEnabled { get { return mKeepGroupLayout; } }

		/// <summary>
		/// Gets or sets a value that defines how the layouts handles link points during arranging the diagram.
		/// </summary> 
		/// <see cref="Anchoring"/>
		/// <see cref="DiagramLink"/>
		/// <see cref="LinkConnection"/>
		/// <see cref="AnchorPattern"/>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Specifies how to align links to the anchor points of nodes.")]
		[System.ComponentModel.DefaultValue(typeof(Anchoring), "Ignore")]
		public Anchoring Anchoring
		{
			get { return mnAnchoring; }
			set { mnAnchoring = value; }
		}

		private Anchoring mnAnchoring;

		/// <summary>
		/// Gets or sets whatsoever the layout algorithm arranges the components of the diagram on multiple threads.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Specifies whether to arrange subgraphs on separate threads.")]
		[System.ComponentModel.DefaultValue(false)]
		public virtual bool EnableParallelism
		{
			get { return mParallelismLayout; }
			set { mParallelismLayout = value; }
		}

		private bool mParallelismLayout;

		/// <summary>
		/// Gets or sets the maximum number of concurrent threads used
		/// when doing a layout in parallel.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Specifies the maximum degree of parallelism.")]
		[System.ComponentModel.DefaultValue(-1)]
		public virtual int MaxDegreeOfParallelism
		{
			get { return mMaxDegreeOfParallelism; }
			set { mMaxDegreeOfParallelism = value; }
		}

		private int mMaxDegreeOfParallelism;

		/// <summary>
		/// Gets or sets whatsoever to increase the size of diagram bounds on order to hold all nodes when arranging them.
		/// </summary>
		[System.ComponentModel.Category("Settings")]
		[System.ComponentModel.Description("Specifies whether the layout should increase the diagram bounds to fit the arranged content.")]
		[System.ComponentModel.DefaultValue(true)]
		public bool GrowToFit
		{
			get { return mnGrowToFit; }
			set { mnGrowToFit = value; }
		}

		private bool mnGrowToFit;

		/// <summary>
		/// Gets or sets the value which represents the distance between the repetitive links.
		/// </summary> 
		[DefaultValue(2d)]
		public double RepeatingLinksPadding
		{
			get { return mnRepeatingLinksPadding; }
			set { mnRepeatingLinksPadding = value; }
		}

		private double mnRepeatingLinksPadding;
	}
}
