using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Routes links along a few fixed orthogonal patterns: a straight line, an L with one bend,
	/// and a Z or U with two bends. The first pattern whose segments cross no other node is used,
	/// preferring fewer bends and then the shorter route; when no pattern is clear the link is
	/// not routed, so that a <see cref="CompositeRouter"/> passes it on to its next router.
	/// </summary>
	/// <remarks>
	/// Written from its callers: CompositeRouter tries it before the <see cref="GridRouter"/>, and
	/// the router type converter offers it among the routers of a diagram. Patterns are much
	/// cheaper than a grid search and give the simple routes users expect between nearby nodes.
	/// </remarks>
	[TypeConverter(typeof(global::RouterTypeConverter))]
	public class PatternRouter : ILinkRouter
	{
		private Diagram diagram;

		/// <summary>
		/// Initializes a new instance of the <see cref="PatternRouter"/> class.
		/// </summary>
		public PatternRouter()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PatternRouter"/> class for a diagram.
		/// </summary>
		public PatternRouter(Diagram diagram)
		{
			this.diagram = diagram;
		}

		/// <summary>
		/// Gets or sets the diagram whose links are routed; when null, each link's own diagram is
		/// used.
		/// </summary>
		public Diagram Diagram
		{
			get { return diagram; }
			set { diagram = value; }
		}

		/// <summary>
		/// Routes a link along the best clear pattern.
		/// </summary>
		/// <returns><b>true</b> if a clear pattern was found and applied; otherwise, <b>false</b>.</returns>
		public bool RouteLink(DiagramLink link, ConnectionPoint originConnection,
			ConnectionPoint destinationConnection, bool nowCreating)
		{
			Diagram d = diagram ?? link.Parent;
			if (d == null || originConnection == null || destinationConnection == null)
				return false;
			DiagramNode origin = originConnection.Node, destination = destinationConnection.Node;
			if (origin == null || destination == null || origin == destination)
				return false;

			List<PointF> route = FindRoute(d, link, origin.GetRotatedBounds(), destination.GetRotatedBounds(), origin, destination);
			if (route == null)
				return false;

			PointCollection points = new PointCollection(route);
			link.Repaint();
			link.SilentSetShape(link.Shape == LinkShape.Bezier || link.Shape == LinkShape.Cascading ?
				LinkShape.Polyline : link.Shape, points);
			link.UpdateGeometry(true, true, true);
			link.CompleteRouting();
			return true;
		}

		/// <summary>
		/// Routes each of the links; returns those no pattern could route.
		/// </summary>
		public DiagramLinkCollection RouteLinks(DiagramLinkCollection links)
		{
			DiagramLinkCollection failed = new DiagramLinkCollection();
			foreach (DiagramLink link in links)
				if (!RouteLink(link, link.OriginConnection, link.DestinationConnection, false))
					failed.Add(link);
			return failed;
		}

		/// <summary>
		/// Returns the points of the best clear pattern between two node rectangles, or null.
		/// </summary>
		internal static List<PointF> FindRoute(Diagram d, DiagramLink link, RectangleF from, RectangleF to,
			DiagramNode origin, DiagramNode destination)
		{
			List<RectangleF> obstacles = new List<RectangleF>();
			foreach (DiagramNode node in d.Nodes)
			{
				if (node == origin || node == destination || !node.Visible || !node.Obstacle)
					continue;
				// Containers the link's nodes sit in are not obstacles for it.
				if (IsContainerOf(node, origin) || IsContainerOf(node, destination))
					continue;
				obstacles.Add(node.GetRotatedBounds());
			}

			float clearance = Math.Max(d.RoutingOptions.GridSize, 1);
			List<List<PointF>> candidates = CreatePatterns(from, to, clearance);

			List<PointF> best = null;
			int bestBends = int.MaxValue;
			float bestLength = float.MaxValue;
			foreach (List<PointF> candidate in candidates)
			{
				if (!IsClear(candidate, from, to, obstacles))
					continue;
				int bends = candidate.Count - 2;
				float length = Length(candidate);
				if (bends < bestBends || (bends == bestBends && length < bestLength - 0.001f))
				{
					best = candidate;
					bestBends = bends;
					bestLength = length;
				}
			}
			return best;
		}

		private static bool IsContainerOf(DiagramNode container, DiagramNode node)
		{
			for (DiagramNode c = node.Container; c != null; c = c.Container)
				if (c == container)
					return true;
			return false;
		}

		private static PointF Mid(RectangleF r, int side)
		{
			switch (side)
			{
				case 0: return new PointF(r.X + r.Width / 2, r.Top);
				case 1: return new PointF(r.X + r.Width / 2, r.Bottom);
				case 2: return new PointF(r.Right, r.Y + r.Height / 2);
				default: return new PointF(r.Left, r.Y + r.Height / 2);
			}
		}

		/// <summary>
		/// Builds the candidate routes between two rectangles. Sides are 0 top, 1 bottom, 2 right,
		/// 3 left.
		/// </summary>
		private static List<List<PointF>> CreatePatterns(RectangleF a, RectangleF b, float clearance)
		{
			List<List<PointF>> result = new List<List<PointF>>();

			// Straight: the rectangles overlap in one axis, so a line between the facing sides
			// through the middle of the overlap stays orthogonal.
			float overlapLeft = Math.Max(a.Left, b.Left), overlapRight = Math.Min(a.Right, b.Right);
			if (overlapRight > overlapLeft)
			{
				float x = (overlapLeft + overlapRight) / 2;
				if (a.Bottom <= b.Top)
					result.Add(Route(new PointF(x, a.Bottom), new PointF(x, b.Top)));
				else if (b.Bottom <= a.Top)
					result.Add(Route(new PointF(x, a.Top), new PointF(x, b.Bottom)));
			}
			float overlapTop = Math.Max(a.Top, b.Top), overlapBottom = Math.Min(a.Bottom, b.Bottom);
			if (overlapBottom > overlapTop)
			{
				float y = (overlapTop + overlapBottom) / 2;
				if (a.Right <= b.Left)
					result.Add(Route(new PointF(a.Right, y), new PointF(b.Left, y)));
				else if (b.Right <= a.Left)
					result.Add(Route(new PointF(a.Left, y), new PointF(b.Right, y)));
			}

			PointF ca = new PointF(a.X + a.Width / 2, a.Y + a.Height / 2);
			PointF cb = new PointF(b.X + b.Width / 2, b.Y + b.Height / 2);
			int hSideA = cb.X >= ca.X ? 2 : 3, hSideB = cb.X >= ca.X ? 3 : 2;
			int vSideA = cb.Y >= ca.Y ? 1 : 0, vSideB = cb.Y >= ca.Y ? 0 : 1;

			// L: leave horizontally and enter vertically, or the other way round.
			{
				PointF s = Mid(a, hSideA), e = Mid(b, vSideB);
				result.Add(Route(s, new PointF(e.X, s.Y), e));
				s = Mid(a, vSideA);
				e = Mid(b, hSideB);
				result.Add(Route(s, new PointF(s.X, e.Y), e));
			}

			// Z: leave and enter by facing sides, turning half way between the rectangles.
			{
				PointF s = Mid(a, hSideA), e = Mid(b, hSideB);
				float x = (s.X + e.X) / 2;
				result.Add(Route(s, new PointF(x, s.Y), new PointF(x, e.Y), e));
				s = Mid(a, vSideA);
				e = Mid(b, vSideB);
				float y = (s.Y + e.Y) / 2;
				result.Add(Route(s, new PointF(s.X, y), new PointF(e.X, y), e));
			}

			// U: leave and enter by the same side, going round beyond both rectangles.
			for (int side = 0; side < 4; side++)
			{
				PointF s = Mid(a, side), e = Mid(b, side);
				switch (side)
				{
					case 0:
					{
						float y = Math.Min(a.Top, b.Top) - clearance;
						result.Add(Route(s, new PointF(s.X, y), new PointF(e.X, y), e));
						break;
					}
					case 1:
					{
						float y = Math.Max(a.Bottom, b.Bottom) + clearance;
						result.Add(Route(s, new PointF(s.X, y), new PointF(e.X, y), e));
						break;
					}
					case 2:
					{
						float x = Math.Max(a.Right, b.Right) + clearance;
						result.Add(Route(s, new PointF(x, s.Y), new PointF(x, e.Y), e));
						break;
					}
					default:
					{
						float x = Math.Min(a.Left, b.Left) - clearance;
						result.Add(Route(s, new PointF(x, s.Y), new PointF(x, e.Y), e));
						break;
					}
				}
			}
			return result;
		}

		private static List<PointF> Route(params PointF[] points)
		{
			List<PointF> list = new List<PointF>();
			foreach (PointF p in points)
				if (list.Count == 0 || Utilities.Distance(list[list.Count - 1], p) > 0.001f)
					list.Add(p);
			if (list.Count == 1)
				list.Add(list[0]);
			return list;
		}

		private static float Length(List<PointF> route)
		{
			float length = 0;
			for (int i = 1; i < route.Count; i++)
				length += Utilities.Distance(route[i - 1], route[i]);
			return length;
		}

		/// <summary>
		/// Returns whether no segment of the route passes through an obstacle or through the
		/// inside of the link's own nodes.
		/// </summary>
		private static bool IsClear(List<PointF> route, RectangleF from, RectangleF to, List<RectangleF> obstacles)
		{
			for (int i = 1; i < route.Count; i++)
			{
				PointF p = route[i - 1], q = route[i];
				foreach (RectangleF r in obstacles)
					if (SegmentCrossesRect(p, q, r))
						return false;
				if (SegmentCrossesRect(p, q, Shrink(from)) || SegmentCrossesRect(p, q, Shrink(to)))
					return false;
			}
			return true;
		}

		private static RectangleF Shrink(RectangleF r)
		{
			r.Inflate(-0.01f, -0.01f);
			return r;
		}

		/// <summary>
		/// Returns whether an axis-aligned segment has a part strictly inside the rectangle.
		/// </summary>
		private static bool SegmentCrossesRect(PointF p, PointF q, RectangleF r)
		{
			if (r.Width <= 0 || r.Height <= 0)
				return false;
			float left = Math.Min(p.X, q.X), right = Math.Max(p.X, q.X);
			float top = Math.Min(p.Y, q.Y), bottom = Math.Max(p.Y, q.Y);
			return left < r.Right && right > r.Left && top < r.Bottom && bottom > r.Top;
		}
	}
}
