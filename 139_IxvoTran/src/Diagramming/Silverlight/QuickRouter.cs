/*
 * Routes diagram links through a RoutingTree of tiles that is built from the diagram with the
 * configured granularity and turn cost. A single link gets a free tile near each end, then a
 * simple route or else a full route, and its points are written at once. A batch instead collects
 * PathDescriptors, assigns segments to each path, spreads overlapping parallel segments apart
 * (horizontal first, then vertical) and only then writes the points. Suspend and Resume nest
 * through a counter; while suspended, links are queued in a set and routed together when the
 * outermost Resume asks for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Link router that quickly finds paths between nodes.
	/// </summary>
	public class QuickRouter : ILinkRouter
	{
		public QuickRouter(Diagram diagram)
		{
			this.diagram = diagram;
			deferredLinks = new IxvoTran.Graphs.Set<DiagramLink>();
		}

		private Granularity granularity = Granularity.CoarseGrained;
		/// <summary>
		/// One millimetre expressed in the diagram's measure unit; SplitPaths uses it to cap the
		/// spacing between separated segments at 3 mm per gap.
		/// </summary>
		internal double mm
		{
			get
			{
				return Constants.GetMillimeter(diagram.MeasureUnit);
			}
		}

		public Granularity Granularity
		{
			get { return granularity; }
			set { granularity = value; }
		}


		/// <summary>
		/// Returns or sets the turn cost of the router. 
		/// The turn cost indicates the preference of the router to find 
		/// routes that span longer distances, but have fewer turns. 
		/// 
		/// Its value is measured against the edge cost of the routing 
		/// tree, by default. Larger values of the turn cost indicate 
		/// lower preference for more turns.
		/// </summary>
		public float TurnCost
		{
			get { return turnCost; }
			set { turnCost = value; }
		}

		private float turnCost = 50.0f;

		/// <summary>
		/// Calculates the route of a single link.
		/// </summary>
		/// <param name="link">The link to route.</param>
		/// <returns>True if route was found, false otherwise.</returns>		
		public bool RouteLink(DiagramLink link)
		{
			// While suspended the link is only queued, and true is returned even though no route
			// has been computed yet.
			if (Suspended)
			{
				if (!deferredLinks.Contains(link)) deferredLinks.Add(link);
				return true;
			}

			// Each call builds a fresh routing tree from the current diagram, so routing links one
			// at a time rebuilds the tree for every link.
			return RouteLink(link, RoutingTree.CreateRoutingTree(diagram, granularity, turnCost)) != null;
		}

		/// <summary>
		/// Calculates the route of all links currently in the diagram.
		/// </summary>
		public void RouteAllLinks()
		{
			RouteLinks(diagram.Links);
		}

		/// <summary>
		/// Calculates the route of the specified links.
		/// </summary>
		/// <param name="links">The links to route.</param>
		public void RouteLinks(DiagramLinkCollection links)
		{
			if (Suspended)
			{
				foreach (DiagramLink link in links)			
					if (!deferredLinks.Contains(link)) deferredLinks.Add(link);
				return;
			}

			// A single tree is shared by the whole batch, so every link is routed against the same
			// tile layout.
			RoutingTree routingTree = RoutingTree.CreateRoutingTree(diagram, granularity, turnCost);

			// 1. Identify the endpoints and find empty tiles for them
			List<PathDescriptor> descriptors = new List<PathDescriptor>();
			// Passing the descriptor list defers writing points; a link with no free end tile or
			// no route adds no descriptor and keeps its current points.
			foreach (DiagramLink link in links)
				RouteLink(link, routingTree, descriptors);

			// 2. Allocate the path segments among the tiles of their paths
			List<List<Segment>> segmentsList = new List<List<Segment>>();
			foreach (PathDescriptor descriptor in descriptors)
			{
				List<Segment> segments =
					routingTree.AssignRouteSegments(descriptor.alignedStart, descriptor.alignedEnd, descriptor.path);

				descriptor.segments = segments;
				segmentsList.Add(segments);
			}

			// 3. Try multiple combinations of spreading the segments of the path, 
			//    moving them apart
			SplitPaths(segmentsList, true);
			SplitPaths(segmentsList, false);

			// 4. Assign path points (offset a little from the tile centers)
			foreach (PathDescriptor descriptor in descriptors)
			{
				DiagramLink link = descriptor.link;
				Point p1 = link.ControlPoints[0];
				Point p2 = link.ControlPoints[link.ControlPoints.Count - 1];

				List<DPoint> points = routingTree.AssignRoutePoints(descriptor.alignedStart, descriptor.alignedEnd, descriptor.segments);
				// The ends are replaced with the link's real end points, so the route starts and
				// ends exactly on the link rather than on the aligned tile points.
				points[0] = new DPoint(p1);
				points[points.Count - 1] = new DPoint(p2);

				SetLinkPoints(link, points.ToArray());
			}

			diagram.Invalidate();
		}

		private void SplitPaths(List<List<Segment>> paths, bool horizontal)
		{
			List<Segment> segments = new List<Segment>();
			foreach (List<Segment> path in paths)
			{
				foreach (Segment seg in path)
				{
					if (seg.horizontal == horizontal) segments.Add(seg);
				}
			}
			// Sorting by position makes segments that share a coordinate adjacent, so one linear
			// scan can gather them into groups.
			segments.Sort(new PositionComparer());

			// For each group of identical segments perform separation			
			double previousPosition = double.MinValue;
			List<Segment> group = new List<Segment>();
			int counter = segments.Count;
			// The loop runs one step past the end with seg set to null, which flushes the last
			// group.
			for (int i = 0; i <= counter; i++)
			{
				Segment seg = (i < counter ? segments[i] : null);

				// Groups break on exact floating-point equality of position.
				if (seg == null || seg.position != previousPosition)
				{
					// Separate the segments in the group
					if (group.Count > 1)
					{
						List<List<Segment>> splitGroups = GetSplitGroups(group);
						foreach (List<Segment> splitGroup in splitGroups)
						{
							// A component with a single segment overlaps nothing and stays where
							// it is.
							if (splitGroup.Count < 2) continue;

							double oldPosition = splitGroup[0].position;
							splitGroup.Sort(new NeighborComparer());

							double max = double.MinValue;
							double min = double.MaxValue;
							// The largest minPos and smallest maxPos bound the band that every
							// segment in the group may occupy; separation happens only if that
							// band is non-empty.
							foreach (Segment seg1 in splitGroup)
							{
								max = Math.Max(max, seg1.minPos);
								min = Math.Min(min, seg1.maxPos);
							}

							if (max < min)
							{
								double oldMiddle = (max + min) / 2.0;
								// With mm=1, three segments, a band from 20 to 40 and an old
								// position of 25: newTotal = min(10, 6) = 6 and newDelta = 3;
								// since 25 - 3 = 22 is below 20 + 3, the group is centred on the
								// band middle, giving positions 27, 30 and 33.
								double newTotal = Math.Min((min - max) / 2.0, (splitGroup.Count - 1) * 3 * mm);
								double newDelta = newTotal / (splitGroup.Count - 1);

								double newStart = (oldPosition - newTotal / 2 < max + newDelta)
										  ? oldMiddle - newTotal / 2
										  : oldPosition - newTotal / 2;
								foreach (Segment seg1 in splitGroup)
								{
									double delta = newStart - seg1.position;
									seg1.position = newStart;

									// Moving a segment by delta lengthens the previous
									// perpendicular segment and shortens the next, which keeps the
									// path connected; this needs an interior pathIndex, which the
									// filter at the end of the loop guarantees.
									Segment prevSeg = seg1.containingPath[seg1.pathIndex - 1];
									Segment nextSeg = seg1.containingPath[seg1.pathIndex + 1];
									prevSeg.length += delta;
									nextSeg.length -= delta;

									newStart += newDelta;
								}
							}
						}
					}

					group.Clear();
				}

				if (seg != null)
				{
					previousPosition = seg.position;
					// Only interior segments are grouped, because the first and last segments end
					// at the link's end points and lack a neighbour on one side.
					if (seg.pathIndex > 0 && seg.pathIndex < seg.containingPath.Count - 1)
						group.Add(seg);
				}
			}
		}

		#region Routing

		internal static List<Tile>
		RouteLink(DiagramLink link, RoutingTree routingTree)
		{
			return RouteLink(link, routingTree, null);
		}

		// returns path, but has side effect, because sets link.points
		internal static List<Tile>
		RouteLink(DiagramLink link, RoutingTree routingTree, List<PathDescriptor> descriptors)
		{
			// A null tree yields null, so callers treat it like a route that was not found.
			if (routingTree == null) return null;

			DPoint aligned1, aligned2;
			DPoint p1 = new DPoint(link.ControlPoints[0]);
			DiagramNode n1 = link.Origin;
			// Each end is placed in a free tile, given the node's rotated bounds or DRect.Empty
			// for an unconnected end, and an aligned point is returned through out; if either end
			// has no tile, the method returns null without touching the link.
			Tile tile1 = routingTree.GetFreeTile(p1, n1 != null ?
				new DRect(n1.GetRotatedBounds()) : DRect.Empty,
				out aligned1);
			if (tile1 == null) return null;

			DPoint p2 = new DPoint(link.ControlPoints[link.ControlPoints.Count - 1]);
			DiagramNode n2 = link.Destination;
			Tile tile2 = routingTree.GetFreeTile(p2, n2 != null ?
				new DRect(n2.GetRotatedBounds()) : DRect.Empty,
				out aligned2);
			if (tile2 == null) return null;

			// The cheaper simple route is tried first, and the full Route search runs only when it
			// finds nothing.
			List<Tile> path = routingTree.FindSimpleRoute(tile1, aligned1, tile2, aligned2);
			if (path == null) path = routingTree.Route(tile1, aligned1, tile2, aligned2);
			if (path != null)
			{
				if (descriptors == null)
				{
					List<DPoint> points = routingTree.AssignRoutePoints(aligned1, aligned2, path);
					points[0] = p1;
					points[points.Count - 1] = p2;
					SetLinkPoints(link, points.ToArray());
				}
				else
				{
					descriptors.Add(new PathDescriptor(link, path, aligned1, aligned2));
				}
			}
			return path;
		}

		internal static void SetLinkPoints(DiagramLink link, params DPoint[] points)
		{
			List<Point> list = new List<Point>();
			foreach (DPoint point in points)
				list.Add(point.ToPointF());

			// A cascading link with only two points gets its last point duplicated, so it is
			// handed three points.
			if (link.Style == LinkStyle.Cascading && points.Length == 2)
				list.Add(list[list.Count - 1]);

			// For Bezier style the routed polyline is turned into curve control points before
			// being applied.
			if (link.Style == LinkStyle.Bezier)
				list = Utilities.ConvertPolylineToBezier(list);

			link.SetPoints(link.Style, list);
		}
		#endregion

		#region SplitJoint

		private static List<List<Segment>>
		GetSplitGroups(List<Segment> segments)
		{
            // Builds a graph with one vertex per segment and an edge wherever two segments'
            // neighbour spans overlap; each connected component becomes a group. Overlap is
            // transitive through the component, so if A overlaps B and B overlaps C, all three
            // share a group even when A and C do not overlap.
            IxvoTran.Graphs.Graph graph =
                new IxvoTran.Graphs.Graph();
            List<IxvoTran.Graphs.Vertex> vertices = new List<IxvoTran.Graphs.Vertex>();
			Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Diagramming.Silverlight.Segment> dict =
				new Dictionary<IxvoTran.Graphs.Vertex, IxvoTran.Diagramming.Silverlight.Segment>();
			foreach (Segment seg in segments)
			{
				IxvoTran.Graphs.Vertex v = new IxvoTran.Graphs.Vertex();
				vertices.Add(v);
				graph.Vertices.Add(v);
				dict[v] = seg;
			}

			for (int i = 0; i < segments.Count - 1; i++)
			{
				for (int j = i + 1; j < segments.Count; j++)
				{
					double[] int1 = segments[i].Interval, int2 = segments[j].Interval;
					if (IntervalsIntersect(int1, int2))
						graph.AddEdge(vertices[i], vertices[j]);
				}
			}

			IxvoTran.Graphs.Graph[] connectedComponents = graph.GetConnectedComponents();

			List<List<Segment>> segmentGroups = new List<List<Segment>>();
			foreach (var item in connectedComponents)
			{
				List<Segment> list = new List<Segment>();
				foreach (var x in item.Vertices)
					list.Add(dict[x]);
				segmentGroups.Add(list);
			}

			return segmentGroups;
		}

		internal static bool IntervalsIntersect(double[] i1, double[] i2)
		{
			// Intervals are treated as open: [0,5] and [5,9] do not intersect, so segments that
			// only meet at a shared coordinate can keep the same position.
			if (i1[0] >= i2[1]) return false;
			else if (i2[0] >= i1[1]) return false;
			else return true;
		}

		#endregion

		#region Suspend/Resume

		public void Suspend()
		{
			// Calls nest; routing stays deferred until every Suspend has a matching Resume.
			suspend++;
		}

		public void Resume(bool routeDeferredLinks)
		{

			// A Resume without a pending Suspend does nothing, so the counter never goes negative.
			if (suspend > 0)
			{
				suspend--;


				if (suspend == 0)
				{

					if (routeDeferredLinks && deferredLinks.Count > 0)
					{
						DiagramLinkCollection links = new DiagramLinkCollection();
						foreach (DiagramLink link in deferredLinks)
							links.Add(link);
						// The counter is already zero here, so RouteLinks routes the links instead
						// of queuing them again.
						RouteLinks(links);
					}

					// The queue is cleared even when routeDeferredLinks is false, so those links
					// are dropped unrouted.
					deferredLinks.Clear();

				}
			}
		}

		private bool Suspended
		{
			get { return suspend > 0; }
		}

		private int suspend;
		private Diagram diagram;
		private Graphs.Set<DiagramLink> deferredLinks;

		#endregion
	}

	/// <summary>
	/// Carries one link's tile path and aligned end points between the stages of a batch; segments
	/// is filled in after route segments are assigned.
	/// </summary>
	internal class PathDescriptor
	{
		public DiagramLink link;
		public List<Tile> path;
		public DPoint alignedStart;
		public DPoint alignedEnd;

		public List<Segment> segments;

		public PathDescriptor(DiagramLink link, List<Tile> path, DPoint alignedStart, DPoint alignedEnd)
		{
			this.link = link;
			this.path = path;
			this.alignedStart = alignedStart;
			this.alignedEnd = alignedEnd;
		}
	}

	internal class PositionComparer : IComparer<Segment>
	{
		public int Compare(Segment x, Segment y)
		{
			if (x.position < y.position) return -1;
			else if (x.position > y.position) return 1;
			else return 0;
		}
	}

	/// <summary>
	/// Orders segments that share a position by looking at their perpendicular neighbours. When
	/// both neighbours of each segment run the same way (product of lengths is positive),
	/// previous-neighbour positions decide the order, flipped by x's direction and by whether the
	/// neighbours rise or fall. Otherwise the segment with the larger sum of neighbour positions,
	/// plus its own absolute length in the last branch, sorts first.
	/// </summary>
	internal class NeighborComparer : IComparer<Segment>
	{
		public int Compare(Segment x, Segment y)
		{
			List<Segment> pathx = x.containingPath;
			Segment prevx = x.pathIndex > 0 ? pathx[x.pathIndex - 1] : null;
			Segment nextx = x.pathIndex < pathx.Count - 1 ? pathx[x.pathIndex + 1] : null;
			double lprevx = prevx != null ? prevx.length : 0;
			double lnextx = nextx != null ? nextx.length : 0;
			double bprevx = prevx != null ? prevx.position : 0;
			double bnextx = nextx != null ? nextx.position : 0;
			bool changex = lprevx * lnextx > 0;

			List<Segment> pathy = y.containingPath;
			Segment prevy = y.pathIndex > 0 ? pathy[y.pathIndex - 1] : null;
			Segment nexty = y.pathIndex < pathy.Count - 1 ? pathy[y.pathIndex + 1] : null;
			double lprevy = prevy != null ? prevy.length : 0;
			double lnexty = nexty != null ? nexty.length : 0;
			double bprevy = prevy != null ? prevy.position : 0;
			double bnexty = nexty != null ? nexty.position : 0;
			bool changey = lprevy * lnexty > 0;

			if (changex && changey)
			{
				// The sign is taken from x's neighbours only and is applied to the comparison of
				// both segments.
				int sign = Math.Sign(lprevx + lnextx);
				if (bprevx >= bnextx && bprevy >= bnexty)
				{
					if (bprevx < bprevy) return -sign;
					else if (bprevx > bprevy) return sign;
					else return 0;
				}
				else if (bprevx <= bnextx && bprevy <= bnexty)
				{
					if (bprevx < bprevy) return sign;
					else if (bprevx > bprevy) return -sign;
					else return 0;
				}
				else
				{
					double bs_x = 0, bs_y = 0;
					if (prevx != null) bs_x += prevx.position;
					if (nextx != null) bs_x += nextx.position;
					if (prevy != null) bs_y += prevy.position;
					if (nexty != null) bs_y += nexty.position;
					if (bs_x < bs_y) return 1;
					else if (bs_x > bs_y) return -1;
					else return 0;
				}
			}
			else
			{
				double bs_x = Math.Abs(x.length);
				if (prevx != null) bs_x += prevx.position;
				if (nextx != null) bs_x += nextx.position;
				double bs_y = Math.Abs(y.length);
				if (prevy != null) bs_y += prevy.position;
				if (nexty != null) bs_y += nexty.position;

				if (bs_x < bs_y) return 1;
				else if (bs_x > bs_y) return -1;
				else return 0;
			}
		}
	}
}
