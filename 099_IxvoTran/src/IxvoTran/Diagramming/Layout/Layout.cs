using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using IxvoTran.Animations;

namespace IxvoTran.Diagramming.Layout
{
	// Ported from 047_IxvoTran/src/IxvoTran/Diagramming/Layout/Layout.cs (the MAUI copy of the
	// same design) onto this platform's layout engines (DiagramGraph, IGraph, GraphNode,
	// GraphLink in the root of 099) and GDI+ types, under the member names TriangularLayout,
	// OrthogonalRouter and GraphLayoutHelper call.
	/// <summary>
	/// Represents the base class for all layout classes.
	/// </summary>
	/// <remarks>
	/// A layout builds a graph of the diagram's nodes and links (CreateLayoutGraph), splits it into
	/// the graphs to arrange and arranges them with its engine (ArrangeComponents), then writes
	/// the positions back to the diagram (ApplyLayout).
	/// </remarks>
	[ComVisible(true)]
	public abstract class Layout : Component
	{
		/// <summary>
		/// Initializes a new instance of the Layout class.
		/// </summary>
		protected Layout()
		{
			multipleGraphsPlacement = MultipleGraphsPlacement.Horizontal;
			margins = DefaultMarginValue;
			anchoring = Anchoring.Ignore;
			maxDegreeOfParallelism = -1;
			growToFit = true;
			repeatingLinksPadding = 2;
		}

		/// <summary>
		/// Gets the name of the layout.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Gets the default value of the Margins property.
		/// </summary>
		protected internal abstract SizeF DefaultMarginValue { get; }

		#region Arrange

		/// <summary>
		/// Arranges the nodes and links in the diagram.
		/// </summary>
		public virtual bool Arrange(Diagram diagram)
		{
			return Arrange(diagram, null);
		}

		/// <summary>
		/// Arranges the specified nodes and links in the diagram (all of them if items is null).
		/// </summary>
		public virtual bool Arrange(Diagram diagram, DiagramItemCollection items)
		{
			return ArrangeLinks(diagram, items, 0, 0);
		}

		/// <summary>
		/// Arranges the specified nodes and links in the diagram and moves the arranged items by
		/// the specified distances along the x and y axis.
		/// </summary>
		public virtual bool Arrange(Diagram diagram, DiagramItemCollection items, float dx, float dy)
		{
			return ArrangeLinks(diagram, items, dx, dy);
		}

		/// <summary>
		/// Asynchronously arranges the nodes and links in the diagram.
		/// </summary>
		public Task<bool> ArrangeAsync(Diagram diagram)
		{
			return ArrangeLinksAsync(diagram, null, 0, 0);
		}

		/// <summary>
		/// Asynchronously arranges the specified nodes and links in the diagram.
		/// </summary>
		public Task<bool> ArrangeAsync(Diagram diagram, DiagramItemCollection items)
		{
			return ArrangeLinksAsync(diagram, items, 0, 0);
		}

		/// <summary>
		/// Arranges the nodes and links in the diagram, moving the nodes to their new places with
		/// an animation.
		/// </summary>
		public virtual bool ArrangeAnimated(Diagram diagram, int duration,
			AnimationType animationType, EasingType easingType)
		{
			return ArrangeAnimated(diagram, null, duration, animationType, easingType, 0, 0);
		}

		/// <summary>
		/// Arranges the specified nodes and links in the diagram with an animation, and moves them
		/// by the specified distances.
		/// </summary>
		public virtual bool ArrangeAnimated(Diagram diagram, DiagramItemCollection items, int duration,
			AnimationType animationType, EasingType easingType, float dx, float dy)
		{
			return ArrangeLinksAnimated(diagram, items, duration, animationType, easingType, dx, dy);
		}

		/// <summary>
		/// Arranges the items: builds the layout graph, arranges its graphs and writes the result
		/// back to the diagram.
		/// </summary>
		internal virtual bool ArrangeLinks(Diagram diagram, DiagramItemCollection items, float dx, float dy)
		{
			DiagramGraph graph = BeginArrange(diagram, items);
			if (graph == null)
				return false;
			IGraph[] components = ArrangeComponents(diagram, graph, false);
			ApplyLayout(diagram, graph, components, dx, dy);
			return true;
		}

		internal virtual bool ArrangeLinksAnimated(Diagram diagram, DiagramItemCollection items, int duration,
			AnimationType animationType, EasingType easingType, float dx, float dy)
		{
			DiagramGraph graph = BeginArrange(diagram, items);
			if (graph == null)
				return false;
			IGraph[] components = ArrangeComponents(diagram, graph, false);
			AnimationOptions options = new AnimationOptions();
			options.Duration = duration;
			options.AnimationType = animationType;
			options.EasingType = easingType;
			ApplyLayoutAnimated(diagram, graph, components, options, dx, dy);
			return true;
		}

		/// <summary>
		/// Only the arrangement of the graphs runs on a worker thread; the result is written to the
		/// diagram after the await, in the caller's context.
		/// </summary>
		internal virtual async Task<bool> ArrangeLinksAsync(Diagram diagram, DiagramItemCollection items,
			float dx = 0, float dy = 0)
		{
			DiagramGraph graph = BeginArrange(diagram, items);
			if (graph == null)
				return false;
			IGraph[] components = await Task.Run(() => ArrangeComponents(diagram, graph, true));
			ApplyLayout(diagram, graph, components, dx, dy);
			return true;
		}

		/// <summary>
		/// Starts a run and builds the layout graph of the items; a layout that cannot arrange them
		/// returns null.
		/// </summary>
		internal virtual DiagramGraph BeginArrange(Diagram diagram, DiagramItemCollection items)
		{
			PrepareDiagramForRouting(diagram);
			return CreateLayoutGraph(diagram, items);
		}

		/// <summary>
		/// Builds the layout graph of the items.
		/// </summary>
		internal virtual DiagramGraph CreateLayoutGraph(Diagram diagram, DiagramItemCollection items)
		{
			return new DiagramGraph(diagram, items, keepGroupLayout);
		}

		internal DiagramGraph CreateGraphInstance(Diagram diagram, DiagramItemCollection items)
		{
			return CreateLayoutGraph(diagram, items);
		}

		/// <summary>
		/// Splits the layout graph into the graphs to arrange and arranges them.
		/// </summary>
		internal virtual IGraph[] ArrangeComponents(Diagram diagram, DiagramGraph graph, bool useData)
		{
			return null;
		}

		/// <summary>
		/// Writes the arranged graphs back to the diagram, moved by the given distances.
		/// </summary>
		internal virtual void ApplyLayout(Diagram diagram, DiagramGraph graph, IGraph[] components,
			float dx, float dy)
		{
		}

		/// <summary>
		/// Moves the nodes to their new places with animations; once the last one ends, the
		/// layout is applied as ApplyLayout does (the nodes are then in place already, so only the
		/// links change).
		/// </summary>
		internal virtual void ApplyLayoutAnimated(Diagram diagram, DiagramGraph graph, IGraph[] components,
			AnimationOptions options, float dx, float dy)
		{
			List<Animation> animations = new List<Animation>();
			foreach (IGraph component in components)
			{
				DiagramGraph g = (DiagramGraph)component;
				g.Offset = new PointF(dx, dy);
				g.AnimateOffset(false, options, animations);
			}

			if (animations.Count == 0)
			{
				ApplyLayout(diagram, graph, components, dx, dy);
				return;
			}

			int remaining = animations.Count;
			foreach (Animation animation in animations)
			{
				animation.AnimationComplete += delegate
				{
					if (--remaining == 0)
						ApplyLayout(diagram, graph, components, dx, dy);
				};
				animation.Start();
			}
		}

		/// <summary>
		/// Arranges each graph with the engine (on several threads with EnableParallelism; there
		/// is no progress then), after listing its items for the callbacks; with place set, the
		/// graphs are then placed as MultipleGraphsPlacement says.
		/// </summary>
		internal IGraph[] ArrangeGraphs(IGraph[] graphs, Action<IGraph, ProgressCallback> arrange, bool place)
		{
			foreach (IGraph graph in graphs)
			{
				mergePathSegments(graph);
				mergePathSegmentsToSuccessor(graph);
			}

			if (enableParallelism && graphs.Length > 1)
			{
				ParallelOptions options = new ParallelOptions();
				options.MaxDegreeOfParallelism = maxDegreeOfParallelism;
				Parallel.ForEach(graphs, options, graph => arrange(graph, null));
			}
			else
			{
				ProgressCallback callback = getProgressCallback();
				foreach (IGraph graph in graphs)
					arrange(graph, callback);
			}

			if (place)
			{
				foreach (IGraph graph in graphs)
					restoreMergedSegments(graph, true);
				endLayout();
			}

			return graphs;
		}

		/// <summary>
		/// Writes the graphs' node positions and link routes to the diagram, moved by dx and dy.
		/// </summary>
		internal static void OffsetComponents(IGraph[] components, float dx, float dy)
		{
			foreach (IGraph component in components)
			{
				DiagramGraph g = (DiagramGraph)component;
				g.Offset = new PointF(dx, dy);
				g.ApplyOffset();
			}
		}

		/// <summary>
		/// Gives every link of the graphs (but self-loops) the shape with one segment.
		/// </summary>
		internal static void ResetLinkShapes(IGraph[] components, LinkShape shape)
		{
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null && !link.IgnoreLayout && !link.IsReflexive)
					{
						link.AutoRoute = false;
						link.Shape = shape;
						link.SegmentCount = 1;
					}
				}
			}
		}

		/// <summary>
		/// Places the ends of the graphs' links at their nodes (see adjustLinkEnds), then calls the
		/// callbacks and ends the layout.
		/// </summary>
		internal void FinishLinks(Diagram diagram, IGraph[] components, bool preserveControlPoints)
		{
			foreach (IGraph component in components)
			{
				foreach (ILinkOwner graphLink in component.Links)
				{
					DiagramLink link = graphLink.Owner as DiagramLink;
					if (link != null)
					{
						adjustLinkEnds(link, preserveControlPoints, false);
						link.UpdateFromPoints();
					}
				}
			}

			emptyProviders();
			UpdateLinks(diagram);
		}

		/// <summary>
		/// Resets what one run collects: the placement cursors start at the margins, so the first
		/// graph's top-left corner lands at (Margins.Width, Margins.Height).
		/// </summary>
		internal virtual void PrepareDiagramForRouting(Diagram diagram)
		{
			maxX = margins.Width;
			maxY = margins.Height;
			graphsToPack = new ArrayList();
			arrangedNodes = new ArrayList();
			arrangedLinks = new ArrayList();
		}

		internal void UpdateLinks(Diagram diagram)
		{
			PerformCleanupAfterRouting(diagram);
		}

		internal virtual void PerformCleanupAfterRouting(Diagram diagram)
		{
			EndArrange(diagram);
		}

		/// <summary>
		/// Repaints the diagram, grows its bounds to hold the arranged items (GrowToFit) and raises
		/// LayoutComplete. The bounds never shrink here.
		/// </summary>
		internal void EndArrange(Diagram diagram)
		{
			diagram.Invalidate();

			if (growToFit)
			{
				RectangleF itemsRect = RectangleF.Empty;
				foreach (DiagramItem item in diagram.Items)
				{
					DiagramNode node = item as DiagramNode;
					RectangleF itemBounds = node != null ? node.GetRotatedBounds() : item.GetBounds();
					itemsRect = InternalUtils.UnionNonEmptyRects(itemsRect, itemBounds);
				}

				bool resized = false;
				RectangleF bounds = diagram.Bounds;
				if (itemsRect.Left - margins.Width < bounds.Left)
				{
					bounds.Width = bounds.Right - (itemsRect.X - margins.Width);
					bounds.X = itemsRect.X - margins.Width;
					resized = true;
				}
				if (itemsRect.Top - margins.Height < bounds.Top)
				{
					bounds.Height = bounds.Bottom - (itemsRect.Y - margins.Height);
					bounds.Y = itemsRect.Y - margins.Height;
					resized = true;
				}
				if (itemsRect.Right > bounds.Right)
				{
					bounds.Width = itemsRect.Right - bounds.X;
					resized = true;
				}
				if (itemsRect.Bottom > bounds.Bottom)
				{
					bounds.Height = itemsRect.Bottom - bounds.Y;
					resized = true;
				}
				if (resized)
					diagram.Bounds = bounds;
			}

			OnLayoutComplete(EventArgs.Empty);
		}

		#endregion

		#region Graphs

		/// <summary>
		/// Returns the graph node that stands for a diagram node, or null.
		/// </summary>
		internal ILayoutNode FindNode(IGraph graph, DiagramNode node)
		{
			if (node != null)
			{
				foreach (ILayoutNode graphNode in graph.Nodes)
				{
					INodeOwner owner = graphNode as INodeOwner;
					if (owner != null && owner.Owner == (object)node)
						return graphNode;
				}
			}
			return null;
		}

		/// <summary>
		/// Splits the graph into its connected parts (when split is set), ordered as the
		/// MultipleGraphsPlacement asks.
		/// </summary>
		internal IGraph[] filterSingleNodeComponents(IGraph graph, Diagram diagram, bool split, bool reversed)
		{
			if (!split)
				return new IGraph[] { graph };

			List<IGraph> components = new List<IGraph>(
				ComponentSplitter.SplitIntoComponents(graph, new DiagramGraphFactory(diagram, reversed)));

			switch (multipleGraphsPlacement)
			{
				case MultipleGraphsPlacement.VerticalSortAscending:
				case MultipleGraphsPlacement.HorizontalSortAscending:
					components.Sort(CompareGraphs);
					break;

				case MultipleGraphsPlacement.VerticalSortDescending:
				case MultipleGraphsPlacement.HorizontalSortDescending:
					components.Sort((a, b) => -CompareGraphs(a, b));
					break;
			}
			return components.ToArray();
		}

		internal IGraph[] GetPartitions(IGraph graph, Diagram diagram, bool split, bool reversed)
		{
			return filterSingleNodeComponents(graph, diagram, split, reversed);
		}

		/// <summary>
		/// Orders graphs by node count; ties compare the graphs' first nodes.
		/// </summary>
		private static int CompareGraphs(IGraph a, IGraph b)
		{
			if (a.Nodes.Count != b.Nodes.Count)
				return a.Nodes.Count.CompareTo(b.Nodes.Count);
			if (a.Nodes.Count == 0)
				return 0;
			return a.Nodes[0].CompareTo(b.Nodes[0]);
		}

		/// <summary>
		/// Keeps only the graphs that hold the node.
		/// </summary>
		internal IGraph[] FilterGraphs(IGraph[] graphs, ILayoutNode node)
		{
			List<IGraph> result = new List<IGraph>();
			foreach (IGraph graph in graphs)
			{
				if (graph.Nodes.ContainsNode(node))
					result.Add(graph);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Lists the graph's nodes for the LayoutNode callback (see emptyProviders).
		/// </summary>
		internal void mergePathSegments(IGraph graph)
		{
			foreach (ILayoutNode node in graph.Nodes)
			{
				INodeOwner owner = node as INodeOwner;
				if (owner == null || owner.Owner == null || ((DiagramNode)owner.Owner).IgnoreLayout)
					continue;
				arrangedNodes.Add(new PackItem(owner.Owner, node.Bounds));
			}
		}

		/// <summary>
		/// Lists the graph's links for the LayoutLink callback (see emptyProviders).
		/// </summary>
		internal void mergePathSegmentsToSuccessor(IGraph graph)
		{
			foreach (ILayoutLink link in graph.Links)
			{
				ILinkOwner owner = link as ILinkOwner;
				DiagramLink diagramLink = owner != null ? owner.Owner as DiagramLink : null;
				if (diagramLink != null && !diagramLink.IgnoreLayout)
					arrangedLinks.Add(diagramLink);
			}
		}

		internal void ApplyBaseLayout(IGraph graph)
		{
			mergePathSegments(graph);
		}

		internal void CreateShapePartitions(IGraph graph)
		{
			mergePathSegmentsToSuccessor(graph);
		}

		/// <summary>
		/// Calls the LayoutNode and LayoutLink callbacks for the arranged items.
		/// </summary>
		internal void emptyProviders()
		{
			if (layoutNode != null && arrangedNodes != null)
			{
				foreach (PackItem item in arrangedNodes)
					layoutNode(item.item, item.bounds);
			}

			if (layoutLink != null && arrangedLinks != null)
			{
				foreach (DiagramLink link in arrangedLinks)
					layoutLink(link);
			}
		}

		internal void RestoreBackedUpData()
		{
			emptyProviders();
		}

		/// <summary>
		/// Returns a callback that passes engine progress to the Progress handler, or null if none
		/// is set.
		/// </summary>
		internal ProgressCallback getProgressCallback()
		{
			if (progress == null)
				return null;
			return new ProgressCallback(OnProgress);
		}

		internal ProgressCallback InitializeRouterOptions()
		{
			return getProgressCallback();
		}

		private void OnProgress(int current, int total)
		{
			LayoutProgress handler = progress;
			if (handler != null)
				handler(current, total);
		}

		/// <summary>
		/// Places an arranged graph: unless the placement is MinimalArea, the graph is moved so its
		/// bounds' corner lands at the placement cursor, which then moves past the graph (along x
		/// for the horizontal placements, along y for the vertical ones). MinimalArea graphs are
		/// queued and packed by endLayout.
		/// </summary>
		internal void restoreMergedSegments(IGraph graph, bool includeLinks)
		{
			float dx, dy;
			PlaceGraph(graph, includeLinks, out dx, out dy);
		}

		internal void PlaceGraph(IGraph graph, bool includeLinks, out float dx, out float dy)
		{
			RectangleF r = graph.GetDocRect(true);

			if (multipleGraphsPlacement != MultipleGraphsPlacement.MinimalArea)
			{
				float x = maxX - r.X;
				float y = maxY - r.Y;

				if (!includeLinks)
				{
					foreach (ILayoutNode node in graph.Nodes)
					{
						RectangleF bounds = node.Bounds;
						bounds.Offset(x, y);
						node.Bounds = bounds;
					}
				}
				else
				{
					OffsetGraph(graph, x, y);
				}

				if (multipleGraphsPlacement == MultipleGraphsPlacement.Horizontal ||
					multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortAscending ||
					multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortDescending)
					maxX += r.Width + margins.Width;
				else
					maxY += r.Height + margins.Height;

				dx = x;
				dy = y;
			}
			else
			{
				graphsToPack.Add(new PackItem(graph, r));
				dx = 0;
				dy = 0;
			}
		}

		/// <summary>
		/// Moves the graph's nodes and the points of its links.
		/// </summary>
		internal void OffsetGraph(IGraph graph, float dx, float dy)
		{
			foreach (ILayoutNode node in graph.Nodes)
			{
				RectangleF bounds = node.Bounds;
				bounds.Offset(dx, dy);
				node.Bounds = bounds;
			}

			foreach (ILayoutLink link in graph.Links)
			{
				if (link.Points == null)
					continue;
				for (int i = 0; i < link.Points.Count; i++)
				{
					PointF p = link.Points[i];
					link.Points[i] = new PointF(p.X + dx, p.Y + dy);
				}
			}
		}

		/// <summary>
		/// Packs the graphs queued for the MinimalArea placement together, with the margins as
		/// spacing.
		/// </summary>
		internal void endLayout()
		{
			if (multipleGraphsPlacement != MultipleGraphsPlacement.MinimalArea || graphsToPack == null)
				return;

			ArrayList placed;
			RectanglePacker.TryPack(margins, graphsToPack, out placed);
			foreach (PackItem item in placed)
			{
				IGraph graph = (IGraph)item.item;
				RectangleF r = graph.GetDocRect(true);
				OffsetGraph(graph, item.bounds.X - r.X, item.bounds.Y - r.Y);
			}
			graphsToPack.Clear();
		}

		/// <summary>
		/// Places the graph's nodes one after another from the origin, spaced by offset: along x
		/// for a horizontal orientation, along y otherwise.
		/// </summary>
		internal void setSingleNodePosition(IGraph graph, RouteMode orientation, float offset)
		{
			float x = 0, y = 0;
			foreach (ILayoutNode node in graph.Nodes)
			{
				node.Center = new PointF(x, y);
				if (orientation == RouteMode.Horizontal)
					x += offset;
				else
					y += offset;
			}
		}

		#endregion

		#region Links

		/// <summary>
		/// Places the ends of a link at its nodes after a layout. A straight link (or any link
		/// when control points are not kept) is laid between its nodes again; otherwise each end
		/// is clipped at its node's outline toward the next control point, and the anchoring is
		/// applied.
		/// </summary>
		internal void adjustLinkEnds(DiagramLink link, bool preserveControlPoints, bool keepEndPoints)
		{
			if (link.IgnoreLayout || link.Origin == null || link.Destination == null)
				return;

			if (link.ControlPoints.Count == 2 || !preserveControlPoints)
			{
				if (!keepEndPoints)
				{
					link.UpdatePosFromOrgAndDest();
					return;
				}
			}

			int originAnchor = link.OriginAnchor;
			int destinationAnchor = link.DestinationAnchor;
			PointCollection points = link.ControlPoints;

			if (!keepEndPoints && points.Count > 1)
			{
				points[0] = link.OriginConnection.GetIntersection(link.Origin.GetCenter(), points[1]);
				points[points.Count - 1] = link.DestinationConnection.GetIntersection(
					points[points.Count - 2], link.Destination.GetCenter());
			}

			switch (anchoring)
			{
				case Anchoring.Keep:
					if (originAnchor >= 0)
						link.OriginAnchor = originAnchor;
					if (destinationAnchor >= 0)
						link.DestinationAnchor = destinationAnchor;
					break;

				case Anchoring.Reassign:
					points[0] = link.OriginConnection.NearestAnchorPoint(points[0], ref originAnchor);
					points[points.Count - 1] = link.DestinationConnection.NearestAnchorPoint(
						points[points.Count - 1], ref destinationAnchor);
					link.SetOriginAnchorIndex(originAnchor);
					link.SetDestinationAnchorIndex(destinationAnchor);
					break;
			}
		}

		/// <summary>
		/// Offsets the points of a polyline sideways by diff: side -1 to the left of the direction
		/// of travel, any other value to the right; an inner point takes the offsets of both its
		/// segments.
		/// </summary>
		private static PointCollection MoveLine(PointCollection points, int side, float diff)
		{
			int last = points.Count - 1;
			PointCollection result = new PointCollection(0);
			for (int i = 0; i <= last; i++)
			{
				PointF offset = PointF.Empty;
				if (i > 0)
					offset = AddOffset(offset, points[i - 1], points[i], side, diff);
				if (i < last)
					offset = AddOffset(offset, points[i], points[i + 1], side, diff);
				result.Add(new PointF(points[i].X + offset.X, points[i].Y + offset.Y));
			}
			return result;
		}

		private static PointF AddOffset(PointF offset, PointF from, PointF to, int side, float diff)
		{
			float vx = to.X - from.X, vy = to.Y - from.Y;
			float length = (float)Math.Sqrt(vx * vx + vy * vy);
			if (length == 0)
				return offset;
			// The left normal of (vx, vy) is (vy, -vx) in screen coordinates (y grows down).
			float nx = side == -1 ? vy : -vy;
			float ny = side == -1 ? -vx : vx;
			return new PointF(offset.X + nx / length * diff, offset.Y + ny / length * diff);
		}

		/// <summary>
		/// Spreads links that run between the same nodes (merged in the layout graph) beside the
		/// link that was arranged, RepeatingLinksPadding apart.
		/// </summary>
		internal void ArrangeRepeatingLinks(DiagramGraph graph)
		{
			foreach (KeyValuePair<ILayoutLink, List<ILayoutLink>> entry in graph.IgnoredLinksMap)
			{
				DiagramLink axis = ((ILinkOwner)entry.Key).Owner as DiagramLink;
				if (axis == null)
					continue;

				float padding = repeatingLinksPadding;
				int side = -1;
				if (entry.Value.Count % 2 == 1)
				{
					axis.SilentSetShape(axis.Shape, MoveLine(axis.ControlPoints, 1, repeatingLinksPadding / 2));
					axis.UpdateFromPoints(false);
				}

				foreach (ILayoutLink peer in entry.Value)
				{
					DiagramLink link = ((ILinkOwner)peer).Owner as DiagramLink;
					if (link == null)
						continue;

					PointCollection points = MoveLine(axis.ControlPoints, side, padding);
					if (link.Origin != axis.Origin)
						points = points.Reverse();
					link.SilentSetShape(axis.Shape, points);
					link.CascadeStartHorizontal = axis.CascadeStartHorizontal;
					link.UpdateFromPoints(false);

					side *= -1;
					if (side == -1)
						padding += repeatingLinksPadding;
				}
			}
		}

		/// <summary>
		/// Makes a routed link cascading (only if it already is, with onlyIfCascading) and drops
		/// the points between collinear segments.
		/// </summary>
		internal static void UpdateLinkAfterRouting(ILinkOwner link, bool onlyIfCascading, bool removeDuplicates)
		{
			DiagramLink diagramLink = link.Owner as DiagramLink;
			ILayoutLink layoutLink = link as ILayoutLink;
			if (diagramLink == null || layoutLink == null || diagramLink.IgnoreLayout)
				return;

			if (onlyIfCascading && diagramLink.Shape != LinkShape.Cascading)
				return;

			PointList points = RemoveDuplicatePoints(layoutLink.Points);
			if (removeDuplicates)
				SetLinkPoints(layoutLink, points);
			UpdateLink(layoutLink, false);

			diagramLink.SilentSetShape(LinkShape.Cascading, ToPointCollection(layoutLink.Points));
			diagramLink.CascadeStartHorizontal = !HasNoHorizontalOffset(diagramLink.ControlPoints[0], diagramLink.ControlPoints[1]);
			diagramLink.UpdateFromPoints();
		}

		/// <summary>
		/// Drops the middle point of three that lie on one horizontal or vertical line; a route
		/// left with two points gets its midpoint twice, so it keeps three segments.
		/// </summary>
		internal static void UpdateLink(ILayoutLink link, bool removeDuplicates)
		{
			if (removeDuplicates)
				SetLinkPoints(link, RemoveDuplicatePoints(link.Points));

			PointList route = link.Points;
			PointList result = new PointList(route);
			const float tolerance = 4.54e-5f;
			for (int i = 0; i < route.Count - 2; ++i)
			{
				bool vertical = Math.Abs(route[i].X - route[i + 2].X) < tolerance && Math.Abs(route[i].Y - route[i + 2].Y) > tolerance;
				bool horizontal = Math.Abs(route[i].Y - route[i + 2].Y) < tolerance && Math.Abs(route[i].X - route[i + 2].X) > tolerance;
				if (vertical || horizontal)
					result.Remove(route[i + 1]);
			}

			if (result.Count == 2)
			{
				PointF middle = new PointF((result[0].X + result[1].X) / 2, (result[0].Y + result[1].Y) / 2);
				result.Insert(1, middle);
				result.Insert(1, middle);
			}

			SetLinkPoints(link, result);
		}

		private static void SetLinkPoints(ILayoutLink link, PointList points)
		{
			ArrayList route = new ArrayList();
			foreach (PointF point in points)
				route.Add(point);
			link.SetPoints(route);
		}

		/// <summary>
		/// Keeps the first occurrence of each inner point and both ends.
		/// </summary>
		private static PointList RemoveDuplicatePoints(PointList points)
		{
			PointList result = new PointList();
			result.Add(points[0]);
			result.Add(points[points.Count - 1]);
			for (int i = 1; i < points.Count - 1; ++i)
			{
				if (!result.Contains(points[i]))
					result.Add(points[i]);
			}
			PointF last = result[1];
			result.RemoveAt(1);
			result.Add(last);
			return result;
		}

		private static PointCollection ToPointCollection(PointList points)
		{
			PointCollection result = new PointCollection(0);
			foreach (PointF point in points)
				result.Add(point);
			return result;
		}

		private static bool HasNoHorizontalOffset(PointF a, PointF b)
		{
			return Math.Abs(a.X - b.X) <= 0.01f;
		}

		/// <summary>
		/// Makes the link of a routed graph link cascading (a self-loop with three segments).
		/// </summary>
		internal static void CreateRoute(ILayoutLink link)
		{
			DiagramLink diagramLink = ((ILinkOwner)link).Owner as DiagramLink;
			if (diagramLink == null)
				return;

			if (link.Origin != link.Destination)
			{
				diagramLink.Shape = LinkShape.Cascading;
				diagramLink.CascadeOrientation = IxvoTran.Diagramming.Orientation.Horizontal;
			}
			else
			{
				diagramLink.SegmentCount = 3;
				diagramLink.Shape = LinkShape.Cascading;
			}
		}

		/// <summary>
		/// Like CreateRoute, but the ends of the link keep their places.
		/// </summary>
		internal static void CreateAnchoredRoute(ILayoutLink link)
		{
			DiagramLink diagramLink = ((ILinkOwner)link).Owner as DiagramLink;
			if (diagramLink == null)
				return;

			PointF start = diagramLink.ControlPoints[0];
			PointF end = diagramLink.ControlPoints[diagramLink.ControlPoints.Count - 1];
			CreateRoute(link);
			diagramLink.ControlPoints[0] = start;
			diagramLink.ControlPoints[diagramLink.ControlPoints.Count - 1] = end;
		}

		/// <summary>
		/// Moves the ends of a link onto its nodes' outlines along its first and last segments.
		/// </summary>
		internal static void MoveEndPointsToShapes(DiagramLink link)
		{
			if (link.IgnoreLayout || link.Origin == null || link.Destination == null)
				return;

			PointCollection points = link.ControlPoints;
			int last = points.Count - 1;
			points[0] = link.Origin.GetIntersection(points[1], points[0]);
			points[last] = link.Destination.GetIntersection(points[last - 1], points[last]);
			link.UpdateFromPoints();
		}

		#endregion

		#region Properties and events

		/// <summary>
		/// Gets or sets the layout progress callback.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public virtual LayoutProgress Progress
		{
			get { return progress; }
			set { progress = value; }
		}

		/// <summary>
		/// Gets or sets the callback called for each arranged node.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public virtual LayoutNode LayoutNode
		{
			get { return layoutNode; }
			set { layoutNode = value; }
		}

		/// <summary>
		/// Gets or sets the callback called for each arranged link.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[DefaultValue(null)]
		public virtual LayoutLink LayoutLink
		{
			get { return layoutLink; }
			set { layoutLink = value; }
		}

		/// <summary>
		/// Occurs when the diagram is arranged.
		/// </summary>
		public event EventHandler LayoutComplete;

		/// <summary>
		/// Raises the LayoutComplete event.
		/// </summary>
		protected void OnLayoutComplete(EventArgs e)
		{
			if (LayoutComplete != null)
				LayoutComplete(this, e);
		}

		/// <summary>
		/// Gets or sets how multiple independent graphs in the diagram are placed relative to each
		/// other.
		/// </summary>
		[Category("Settings")]
		[Description("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
		[DefaultValue(typeof(MultipleGraphsPlacement), "Horizontal")]
		public MultipleGraphsPlacement MultipleGraphsPlacement
		{
			get { return multipleGraphsPlacement; }
			set { multipleGraphsPlacement = value; }
		}

		/// <summary>
		/// Gets or sets the distance between the top-left corner of the arranged diagram and the
		/// top-left corner of the document bounds.
		/// </summary>
		[Category("Settings")]
		[Description("The distance between the top-left corner of the smallest rectangle containing the arranged diagram and the top-left point of the document bounds.")]
		public SizeF Margins
		{
			get { return margins; }
			set { margins = value; }
		}

		/// <summary>
		/// Gets or sets whether attached nodes (groups) are arranged as one unit and keep their
		/// disposition.
		/// </summary>
		[Category("Settings")]
		[Description("A flag specifying whether the node disposition within groups is kept intact.")]
		[DefaultValue(false)]
		public bool KeepGroupLayout
		{
			get { return keepGroupLayout; }
			set { keepGroupLayout = value; }
		}

		/// <summary>
		/// Gets or sets how the layout treats the anchor points of link ends.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies how to align links to the anchor points of nodes.")]
		[DefaultValue(typeof(Anchoring), "Ignore")]
		public Anchoring Anchoring
		{
			get { return anchoring; }
			set { anchoring = value; }
		}

		/// <summary>
		/// Gets or sets whether the independent graphs are arranged on several threads.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether to arrange subgraphs on separate threads.")]
		[DefaultValue(false)]
		public virtual bool EnableParallelism
		{
			get { return enableParallelism; }
			set { enableParallelism = value; }
		}

		/// <summary>
		/// Gets or sets the maximum number of threads of a parallel layout (-1: no limit).
		/// </summary>
		[Category("Settings")]
		[Description("Specifies the maximum degree of parallelism.")]
		[DefaultValue(-1)]
		public virtual int MaxDegreeOfParallelism
		{
			get { return maxDegreeOfParallelism; }
			set { maxDegreeOfParallelism = value; }
		}

		/// <summary>
		/// Gets or sets whether the diagram bounds grow to hold the arranged items.
		/// </summary>
		[Category("Settings")]
		[Description("Specifies whether the layout should increase the diagram bounds to fit the arranged content.")]
		[DefaultValue(true)]
		public bool GrowToFit
		{
			get { return growToFit; }
			set { growToFit = value; }
		}

		/// <summary>
		/// Gets or sets the distance between links that run between the same nodes.
		/// </summary>
		[DefaultValue(2f)]
		public float RepeatingLinksPadding
		{
			get { return repeatingLinksPadding; }
			set { repeatingLinksPadding = value; }
		}

		#endregion

		private float maxX;
		private float maxY;
		private ArrayList graphsToPack;
		private ArrayList arrangedNodes;
		private ArrayList arrangedLinks;
		private MultipleGraphsPlacement multipleGraphsPlacement;
		private SizeF margins;
		private bool keepGroupLayout;
		private Anchoring anchoring;
		private bool enableParallelism;
		private int maxDegreeOfParallelism;
		private bool growToFit;
		private float repeatingLinksPadding;
		private LayoutProgress progress;
		private LayoutNode layoutNode;
		private LayoutLink layoutLink;
	}
}
