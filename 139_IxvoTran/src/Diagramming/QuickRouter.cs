using System;
using System.Linq;
using IxvoTran.Graphs;
using System.Windows;
using System.Collections.Generic;
#if WPF
using Point = System.Windows.Point;
#endif

#if WPF
namespace IxvoTran.Diagramming.Wpf
#else
namespace IxvoTran.Diagramming
#endif
{
	/// <summary>
	/// Represents a router that finds the shortest routes to link links.
	/// </summary>
	public class QuickRouter : ILinkRouter
	{
		private Diagram diagram;
		//variables managing routing update
		private int suspend;
		/// <summary>
		/// Links asked to route while suspended. A set, so each link is routed at most once on
		/// resume.
		/// </summary>
		private Set<DiagramLink> deferredLinks;
		private Granularity granularity = Granularity.CoarseGrained;
		private double turnCost = 50;
		private double uBendMaxLen = 30;

		/// <summary>
		/// Initializes a new QuickRouter instance.
		/// </summary>
		public QuickRouter()
		{
			deferredLinks = new Set<DiagramLink>();
		}

		/// <summary>
		/// Initializes a new QuickRouter instance.
		/// </summary>
        public QuickRouter(Diagram diagram)
		{
			this.diagram = diagram;
			deferredLinks = new Set<DiagramLink>();
		}

		/// <summary>
		/// Routes a single link
		/// </summary>
		/// <param name="link"></param>
		/// <returns></returns>
		public bool RouteLink(DiagramLink link)
		{
			// While suspended the link is only queued, and true is returned although no route
			// exists yet.
			if (Suspended)
			{
				if (!deferredLinks.Contains(link))
					deferredLinks.Add(link);
				return true;
			}

			// Builds a fresh routing tree on every call; RouteLinks shares one tree across the
			// whole batch.
			return RouteLink(link, RoutingTree.CreateRoutingTree(diagram, Granularity, TurnCost, UBendMaxLen)) != null;
		}

		public void RouteAllLinks()
		{
			RouteLinks(diagram.Links);
		}

#if WPF
		/// <summary>
		/// Routes a single link; the WPF diagram passes the link's end connections, which the
		/// link holds already.
		/// </summary>
		public bool RouteLink(DiagramLink link, ConnectionPoint originConnection, ConnectionPoint destinationConnection, bool nowCreating)
		{
			return RouteLink(link);
		}

		DiagramLinkCollection ILinkRouter.RouteLinks(DiagramLinkCollection links)
		{
			RouteLinks(links);
			return links;
		}
#endif

		/// <summary>
		/// Routes a set of links
		/// </summary>
		/// <param name="links"></param>
		public void RouteLinks(DiagramLinkCollection links)
		{
			DiagramLink link;

			if (this.Suspended)
			{
				foreach (DiagramLink l in links)
				{
					link = l;
					if (!deferredLinks.Contains(link))
						deferredLinks.Add(link);
				}
				return;
			}
			RoutingTree routingTree = RoutingTree.CreateRoutingTree(diagram, Granularity, TurnCost, UBendMaxLen);
			List<PathDescriptor> descriptors = new List<PathDescriptor>();
			List<List<Segment>> paths = new List<List<Segment>>();

			foreach (DiagramLink l in links)
			{
				link = l;
				// With descriptors passed, no points are set yet; routes are collected so overlaps
				// can be spread first.
				RouteLink(link, routingTree, descriptors);
			}

			foreach (PathDescriptor d in descriptors)
			{
				List<Segment> segments = routingTree.AssignRouteSegments(d.alignedStart, d.alignedEnd, d.path);
				d.segments = segments;
				paths.Add(segments);
			}

			// Order matters: all segments must exist before SplitPaths shifts them, and the points
			// below are read from the shifted segments.
			SplitPaths(paths, true);  // split horizontal
			SplitPaths(paths, false); // split vertical

			foreach (PathDescriptor d in descriptors)
			{
				link = d.link;
				Point start = link.ControlPoints[0];
				Point end = link.ControlPoints[link.ControlPoints.Count - 1];
				List<DPoint> waypoints = routingTree.AssignRoutePoints(d.alignedStart, d.alignedEnd, d.segments);
				// The route ends at the aligned free-tile points, so the link's own end points are
				// put back.
				waypoints[0] = new DPoint(start);
				waypoints[waypoints.Count - 1] = new DPoint(end);
				SetLinkPoints(link, waypoints.ToArray());
			}

			diagram.Invalidate();
			
		}


		/// <summary>
		/// Finds interior segments of one orientation that share a position and spreads each
		/// overlapping group apart. Shifting a segment by delta grows its previous segment and
		/// shrinks the next, so the path stays connected.
		/// </summary>
		private void SplitPaths(List<List<Segment>> paths, bool horizontal)
		{
			List<Segment> segments = new List<Segment>();
			foreach (List<Segment> path in paths)
			{
				foreach (Segment seg in path)
				{
					if (seg.horizontal == horizontal)
						segments.Add(seg);
				}
			}
			segments.Sort(new PositionComparer());

			double lastPos = double.MinValue;
			List<Segment> splitCandidates = new List<Segment>();
			int n = segments.Count;
			// Runs to i == n with s null so the last run of equal positions is flushed.
			for (int i = 0; i <= n; i++)
			{
				Segment s = (i < n) ? segments[i] : null;
				// Exact equality: a run is segments with identical position after sorting.
				if (s == null || s.position != lastPos)
				{
					if (splitCandidates.Count > 1)
					{
						List<List<Segment>> list = GetSplitGroups(splitCandidates);
						foreach (List<Segment> group in list)
						{
							if (group.Count < 2)
								continue;
							double target = group[0].position;
							group.Sort(new NeighborComparer());
							double minLine = double.MinValue;
							double maxLine = double.MaxValue;
							foreach (Segment sg in group)
							{
								// Common band is the intersection of every minPos..maxPos range.
								// If it is empty, the group is left as is.
								minLine = Math.Max(minLine, sg.minPos);
								maxLine = Math.Min(maxLine, sg.maxPos);
							}
							if (minLine < maxLine)
							{
								double center = (minLine + maxLine) / 2;
								// At most 3 mm per gap and half the band. Example: 3 segments, mm
								// = 1, band 0..100, target 50: space = min(50, 6) = 6, step 3,
								// placed at 47, 50, 53. A target of 2 fails 2 - 3 >= 3, so
								// placement starts at center - 3 = 47.
								double space = Math.Min((maxLine - minLine) / 2, (group.Count - 1) * 3 * mm);
								double step = space / (group.Count - 1);
								double pos = (target - space / 2) >= minLine + step ? (target - space / 2) : center - space / 2;
								foreach (Segment sg in group)
								{
									double delta = pos - sg.position;
									sg.position = pos;
									// Both neighbors exist because only interior segments are
									// added below.
									Segment p = sg.containingPath[sg.pathIndex - 1];
									Segment next = sg.containingPath[sg.pathIndex + 1];
									p.length += delta;
									next.length -= delta;
									pos += step;
								}
							}
						}
					}
					splitCandidates.Clear();
				}
				if (s != null)
				{
					lastPos = s.position;
					// First and last segments are tied to the link's end points and lack a
					// neighbor on one side, so they never move.
					if (s.pathIndex > 0 && s.pathIndex < s.containingPath.Count - 1)
						splitCandidates.Add(s);
				}
			}
		}

		internal static List<Tile> RouteLink(DiagramLink link, RoutingTree routingTree)
		{
			return RouteLink(link, routingTree, null);
		}

		internal static List<Tile> RouteLink(DiagramLink link, RoutingTree routingTree, List<PathDescriptor> descriptors)
		{
			if (routingTree == null)
				return null;

			DPoint origin = new DPoint(link.ControlPoints[0]);
			DiagramNode link_origin = link.Origin;
			// When the end is unattached, DRect.Empty is passed as the area to avoid.
			DRect avoidOriginNode = (link_origin != null) ? new DRect(link_origin.GetRotatedBounds()) : DRect.Empty;
			DPoint start;
			// A null tile means no route is made, the link is left unchanged and null is returned.
			Tile startTile = routingTree.GetFreeTile(origin, avoidOriginNode, out start);
			if (startTile == null)
				return null;

			DPoint dest = new DPoint(link.ControlPoints[link.ControlPoints.Count - 1]);
			DiagramNode link_dest = link.Destination;
			DRect avoidDestNode = (link_dest != null) ? new DRect(link_dest.GetRotatedBounds()) : DRect.Empty;
			DPoint end;
			Tile endTile = routingTree.GetFreeTile(dest, avoidDestNode, out end);
			if (endTile == null)
				return null;

			// Quick cases, trivial routes
			List<Tile> route = routingTree.FindSimpleRoute(startTile, start, endTile, end);
			if (route == null)
			{
				// Find a route in the routing tree
				route = routingTree.Route(startTile, start, endTile, end);
			}
			// If no route was found, don't alter the link points
			if (route != null)
			{
				// Trimmed before points are assigned, in both the immediate and the batched case.
				RemoveCornerTiles(route, start, end);
				// Without descriptors the points are set now; otherwise they wait for splitting.
				if (descriptors == null)
				{
					List<DPoint> rp = routingTree.AssignRoutePoints(start, end, route);
					rp[0] = origin;
					rp[rp.Count - 1] = dest;
					SetLinkPoints(link, rp.ToArray());
				}
				else
				{
					descriptors.Add(new PathDescriptor(link, route, start, end));
				}
			}
			return route;
		}

		// remove adjacent corner tiles aligned with points
		private static void RemoveCornerTiles(IList<Tile> path, DPoint startPoint, DPoint endPoint)
		{
			if (path.Count < 2)
				return;
			// Drops the first tile when start lies on its corner and also inside the next tile, so
			// the route starts in the next tile.
			if (path[0].IsCorner(startPoint) && path[1].DRect.Contains(startPoint))
				path.RemoveAt(0);
			if (path.Count < 2)
				return;

			int last = path.Count - 1;
			if (path[last].IsCorner(endPoint) && path[last - 1].DRect.Contains(endPoint))
				path.RemoveAt(last);
		}

		internal static void SetLinkPoints(DiagramLink link, params DPoint[] points)
		{
			List<Point> pts = new List<Point>();
			foreach (DPoint dpt in points)
				pts.Add(dpt.ToPointF());
			// A two-point cascading route gets its last point repeated, giving three points.
			if (link.Shape == LinkShape.Cascading && points.Length == 2)
				pts.Add(pts[pts.Count - 1]);
			if (link.Shape == LinkShape.Bezier)
				pts = Utilities.ConvertPolylineToBezier(pts);
			link.SetPoints(link.Shape, pts);
			link.RaiseRouted();
		}

		/// <summary>
		/// Keeps a group of lines in striking distance of eachother
		/// </summary>
		/// <param name="segments"></param>
		/// <returns></returns>
		private static List<List<Segment>> GetSplitGroups(List<Segment> segments)
		{
			// Segments become vertices, with an edge for each pair whose neighbor intervals
			// overlap. Groups are connected components, so overlap chains: A-B and B-C group A, B,
			// C even if A and C don't overlap. The pair loop is O(n²).
			Graph g = new Graph();
			List<Vertex> vertices = new List<Vertex>();
			Dictionary<Vertex, Segment> vertexToSegment = new Dictionary<Vertex, Segment>();
			foreach (Segment segment in segments)
			{
				Vertex v = new Vertex();
				vertices.Add(v);
				g.Vertices.Add(v);
				vertexToSegment[v] = segment;
			}
			for(int i = 0; i < segments.Count - 1; i++)
				for (int j = i + 1; j < segments.Count; j++)
				{
					double[] i1 = segments[i].Interval;
					double[] i2 = segments[j].Interval;
					if (IntervalsIntersect(i1, i2))
						g.AddEdge(vertices[i], vertices[j]);
				}

			Graph[] comps = g.GetConnectedComponents();
			List<List<Segment>> result = new List<List<Segment>>();
			foreach (Graph c in comps)
			{
				List<Segment> l = new List<Segment>();
				foreach (Vertex v in c.Vertices)
					l.Add(vertexToSegment[v]);
				result.Add(l);
			}
			return result;
		}

		internal static bool IntervalsIntersect(double[] i1, double[] i2)
		{
			// Open intervals: {0,10} and {10,20} only touch, so they don't intersect.
			if (i1[0] >= i2[1])
				return false;
			if (i2[0] >= i1[1])
				return false;
			return true;
		}

		/// <summary>
		/// Disables link updates when a link moves - all links are updated when Update resumes.
		/// </summary>
		public void Suspend()
		{
			// Nested: each Suspend needs a matching Resume.
			suspend++;
		}

		/// <summary>
		/// Resumes link update.
		/// </summary>
		/// <param name="routeDeferredLinks">When true, the links whose routing
		/// was deferred during the suspension are routed.</param>
		public void Resume(bool routeDeferredLinks)
		{
			// Extra Resume calls are ignored. The counter reaches 0 before RouteLinks, so the
			// links are routed rather than deferred again. The set is cleared even when
			// routeDeferredLinks is false.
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
						RouteLinks(links);
					}

					deferredLinks.Clear();
				}
			}
		}

		#region Properties
		/// <summary>
		/// Gets or sets the diagram to which the router is bound to.
		/// </summary>
		public Diagram Diagram
		{
			get
			{
				return diagram;
			}
			set
			{
				diagram = value;
			}
		}

		/// <summary>
		/// One millimeter expressed in the diagram's measure unit.
		/// </summary>
		internal double mm
		{
			get
			{
				return Constants.GetMillimeter(diagram.MeasureUnit);
			}
		}

		/// <summary>
		/// Gets or sets the granularity of the routing tree built to find link routes.
		/// </summary>
		public Granularity Granularity
		{
			get
			{
				return granularity;
			}
			set
			{
				granularity = value;
			}
		}

		/// <summary>
		/// Gets or sets a value representing the cost for a turn.
		/// </summary>
		public double TurnCost
		{
			get { return turnCost; }
			set { turnCost = value; }
		}

		/// <summary>
		/// Gets or sets a value representing the maximum length of a detour that is considered a "U" shaped route.
		/// </summary>
		public double UBendMaxLen
		{
			get { return uBendMaxLen; }
			set { uBendMaxLen = value; }
		}

		/// <summary>
		/// Gets a value indicating whether the router is currently in suspended state.
		/// </summary>
		private bool Suspended
		{
			get
			{
				return suspend > 0;
			}
		}
		#endregion Properties
	}

	/// <summary>
	/// Holds a link's route between tile search and point assignment in RouteLinks.
	/// </summary>
#if !WPF
	// The WPF build takes these helpers from 025 (PathDescriptor.cs, PositionComparer.cs,
	// NeighborComparer.cs in IxvoTran/Diagramming/Wpf).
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

	/// <summary>
	/// Ascending by position, so equal positions end up adjacent.
	/// </summary>
	internal class PositionComparer : IComparer<Segment>
	{
		#region IComparer<Segment> Members

		public int Compare(Segment x, Segment y)
		{
			if (x.position < y.position)
				return -1;
			else if (x.position > y.position)
				return 1;
			else
				return 0;
		}

		#endregion
	}

	internal class NeighborComparer : IComparer<Segment>
	{
		const int LOW = -1, EVEN = 0, HIGH = 1;

		/// <summary>
		/// Sorts bottom-up.
		/// </summary>
		/// <param name="s1">top segment</param>
		/// <param name="s2">bottom segment</param>
		/// <returns>1,0,-1</returns>
		public int Compare(Segment s1, Segment s2)
		{
			if (s1 == s2)
				return 0;
			int t1Type = GetSortLane(s1);
			int t2Type = GetSortLane(s2);
			if (t1Type != t2Type)
				return t1Type.CompareTo(t2Type);

			// sort by min of start and end
			double min1 = MinSide(s1);
			double min2 = MinSide(s2);
			if (t1Type == LOW)
			{
				if (min1 != min2)
					return -1 * min1.CompareTo(min2);
			}
			if (t1Type == HIGH)
			{
				if (min1 != min2)
					return min1.CompareTo(min2);
			}

			// sort by secondary lane
			int r1Type = GetSecondaryLane(s1);
			int r2Type = GetSecondaryLane(s2);
			if (r1Type != r2Type)
				return r1Type.CompareTo(r2Type);
	
			double max1 = MaxSide(s1);
			// Multiplying by r1Type reverses the order for LOW and returns 0 for EVEN, so such
			// segments tie.
			return MaxSide(s2).CompareTo(max1) * r1Type;
		}

		private static int GetSortLane(Segment segment)
		{
			List<Segment> p = segment.containingPath;
			int index = p.Count - 1;
			int pos = segment.pathIndex;
			// A non-negative length looks at the previous segment, a negative one at the next.
			// With no segment on that side the lane is EVEN.
			if (segment.length >= 0)
			{
				if (pos == 0)
					return EVEN;
				if (p[pos - 1].length >= 0)
					return LOW;
				if (p[pos - 1].length < 0)
					return HIGH;
			}
			if (segment.length < 0)
			{
				if (pos == index)
					return EVEN;
				if (p[pos + 1].length < 0)
					return LOW;
				if (p[pos + 1].length >= 0)
					return HIGH;
			}
			return EVEN;
		}
		private static double MinSide(Segment segment)
		{
			List<Segment> p = segment.containingPath;
			int index = p.Count - 1;
			int pos = segment.pathIndex;
			if (segment.length >= 0)
			{
				// A missing neighbor gives double.MinValue, so it sorts before any real position.
				return (pos == 0) ? double.MinValue : p[pos - 1].position;
			}
			if (segment.length < 0)
			{
				return (pos == index) ? double.MinValue : p[pos + 1].position;
			}
			return 0;
		}
		private static int GetSecondaryLane(Segment segment)
		{
			List<Segment> p = segment.containingPath;
			int index = p.Count - 1;
			int pos = segment.pathIndex;
			if (segment.length < 0)
			{
				if (pos == 0)
					return EVEN;
				if (p[pos - 1].length >= 0)
					return LOW;
				if (p[pos - 1].length < 0)
					return HIGH;
			}
			if (segment.length >= 0)
			{
				if (pos == index)
					return EVEN;
				if (p[pos + 1].length < 0)
					return LOW;
				if (p[pos + 1].length >= 0)
					return HIGH;
			}
			return EVEN;
		}
		private static double MaxSide(Segment segment)
		{
			List<Segment> p = segment.containingPath;
			int index = p.Count - 1;
			int pos = segment.pathIndex;
			if (segment.length < 0)
			{
				return (pos == 0) ? double.MaxValue : p[pos - 1].position;
			}
			if (segment.length >= 0)
			{
				return (pos == index) ? double.MaxValue : p[pos + 1].position;
			}
			return 0.0f;
		}
	}
#endif
}
