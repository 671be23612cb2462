using System;
using System.Collections.Generic;
using System.Drawing;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// The part of DiagramLink that the grid router drives (GridRouter: PrepareRouting,
	/// CreateRouteRequest, IRouteProvider.RouteLinkPoints, UpdateGeometry, CompleteRouting), the
	/// branch marks DrawBranchIndicatorEventArgs reports, and the link's labels. Written from
	/// those callers: a route is found by RouteFinder on a RoutingGrid of cells of the routing
	/// options' grid size laid over the link's nodes and their surroundings, where the nodes
	/// are walls; the cells of the found path become the link's points.
	/// </summary>
	public partial class DiagramLink : IRouteProvider
	{
		#region Routing

		private RouteRequest lastRoute;
		private PointF routeEnd;

		/// <summary>
		/// Places the link's ends on its nodes before it is routed: at their anchor points when
		/// the options keep anchoring, else at the nodes' centers.
		/// </summary>
		internal void PrepareRouting(RoutingOptions options, bool nowCreating,
			ConnectionPoint originConnection, ConnectionPoint destinationConnection)
		{
			if (points.Count < 2)
				return;
			if (originConnection != null && !originConnection.IsFloating())
				points[0] = options.Anchoring == Anchoring.Keep && OriginAnchor != -1 ?
					originConnection.GetAnchorPos(OriginAnchor) : originConnection.GetInitialPoint();
			if (destinationConnection != null && !destinationConnection.IsFloating())
				points[points.Count - 1] = options.Anchoring == Anchoring.Keep && DestinationAnchor != -1 ?
					destinationConnection.GetAnchorPos(DestinationAnchor) : destinationConnection.GetInitialPoint();
		}

		/// <summary>
		/// Returns the side of a node's rectangle a point is nearest to, in RouteFinder's terms:
		/// 0 top, 1 bottom, 2 right, 3 left.
		/// </summary>
		private static int GetSide(RectangleF rect, PointF point)
		{
			float top = Math.Abs(point.Y - rect.Top), bottom = Math.Abs(rect.Bottom - point.Y);
			float left = Math.Abs(point.X - rect.Left), right = Math.Abs(rect.Right - point.X);
			float min = Math.Min(Math.Min(top, bottom), Math.Min(left, right));
			if (min == top) return 0;
			if (min == bottom) return 1;
			if (min == right) return 2;
			return 3;
		}

		/// <summary>
		/// Returns the point where a segment from a node's center to <paramref name="toward"/>
		/// leaves the node's rectangle, so that a route starts on the node's border.
		/// </summary>
		private static PointF GetBorderPoint(DiagramNode node, PointF toward)
		{
			RectangleF r = node.GetRotatedBounds();
			PointF c = new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);
			float dx = toward.X - c.X, dy = toward.Y - c.Y;
			if (dx == 0 && dy == 0)
				return new PointF(c.X, r.Top);
			float tx = dx != 0 ? (r.Width / 2) / Math.Abs(dx) : float.MaxValue;
			float ty = dy != 0 ? (r.Height / 2) / Math.Abs(dy) : float.MaxValue;
			float t = Math.Min(tx, ty);
			return new PointF(c.X + dx * t, c.Y + dy * t);
		}

		/// <summary>
		/// Creates the request RouteFinder finds a route for: the routing grid over the link's
		/// surroundings, the start and end cells and the sides the route leaves and enters them
		/// by. <paramref name="grid"/> reuses a grid made for the same link.
		/// </summary>
		internal RouteRequest CreateRouteRequest(ConnectionPoint originConnection, PointF originPoint,
			ConnectionPoint destinationConnection, PointF destinationPoint, bool initialize,
			DiagramItemCollection items, RoutingGrid grid)
		{
			Diagram diagram = Parent;
			if (diagram == null)
				return null;
			RoutingOptions options = diagram.RoutingOptions;
			float gridSize = Math.Max(options.GridSize, 0.01f);

			DiagramNode origin = originConnection != null ? originConnection.Node : null;
			DiagramNode destination = destinationConnection != null ? destinationConnection.Node : null;

			// A route starts and ends on the nodes' borders, on the side facing the other end.
			PointF start = origin != null && origin.GetRotatedBounds().Contains(originPoint) ?
				GetBorderPoint(origin, destination != null ? destination.GetCenter() : destinationPoint) : originPoint;
			PointF end = destination != null && destination.GetRotatedBounds().Contains(destinationPoint) ?
				GetBorderPoint(destination, origin != null ? origin.GetCenter() : originPoint) : destinationPoint;

			// The grid covers the diagram's content and the ends, with room around them for
			// detours.
			RectangleF area = RectangleF.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y),
				Math.Max(start.X, end.X), Math.Max(start.Y, end.Y));
			foreach (DiagramNode node in diagram.Nodes)
				if (node.Visible && node.Obstacle)
					area = RectangleF.Union(area, node.GetRotatedBounds());
			float margin = gridSize * 8;
			area.Inflate(margin, margin);

			int columns = (int)Math.Ceiling(area.Width / gridSize) + 1;
			int rows = (int)Math.Ceiling(area.Height / gridSize) + 1;
			if ((long)columns * rows > 4000000)
				return null;

			if (grid == null)
			{
				grid = new RoutingGrid(diagram);
				grid.Initialize(columns, rows, area, this, items);
			}

			RouteRequest request = new RouteRequest();
			request.Grid = grid;
			request.Options = options;
			request.Bounds = area;
			request.Anchor = start;
			request.Offset = area.Location;
			request.Source = ToCell(start, area, gridSize, columns, rows);
			request.Target = ToCell(end, area, gridSize, columns, rows);
			request.StartDirection = origin != null ? GetSide(origin.GetRotatedBounds(), start) : 0;
			request.TargetDirection = destination != null ? GetSide(destination.GetRotatedBounds(), end) : 0;
			int lengthCost = Math.Max(1, (int)options.LengthCost);
			request.Heuristic = (a, b) => (Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y)) * lengthCost;
			routeEnd = end;
			lastRoute = request;
			return request;
		}

		private static Point ToCell(PointF point, RectangleF area, float gridSize, int columns, int rows)
		{
			int x = (int)((point.X - area.Left) / gridSize);
			int y = (int)((point.Y - area.Top) / gridSize);
			return new Point(Math.Max(1, Math.Min(columns - 2, x)), Math.Max(1, Math.Min(rows - 2, y)));
		}

		RouteRequest IRouteProvider.GetRouter()
		{
			return lastRoute;
		}

		/// <summary>
		/// Turns the cells of a found route into the link's points: a polyline through the cells
		/// where the route turns, starting and ending on the nodes' borders.
		/// </summary>
		void IRouteProvider.RouteLinkPoints(List<Point> cells, RouteRequest request, PointList unused)
		{
			if (cells == null || cells.Count == 0 || request == null)
				return;

			float gridSize = Math.Max(request.Options.GridSize, 0.01f);
			List<PointF> centers = new List<PointF>();
			foreach (Point cell in cells)
				centers.Add(new PointF(request.Bounds.Left + (cell.X + 0.5f) * gridSize,
					request.Bounds.Top + (cell.Y + 0.5f) * gridSize));
			if (centers.Count > 1 && IsNearer(centers[centers.Count - 1], request.Anchor, centers[0]))
				centers.Reverse();

			// Keep the cells where the route turns.
			List<PointF> corners = new List<PointF>();
			corners.Add(centers[0]);
			for (int i = 1; i < centers.Count - 1; i++)
			{
				PointF a = corners[corners.Count - 1], b = centers[i], c = centers[i + 1];
				bool sameX = Math.Abs(a.X - b.X) < 0.001f && Math.Abs(b.X - c.X) < 0.001f;
				bool sameY = Math.Abs(a.Y - b.Y) < 0.001f && Math.Abs(b.Y - c.Y) < 0.001f;
				if (!sameX && !sameY)
					corners.Add(b);
			}
			if (centers.Count > 1)
				corners.Add(centers[centers.Count - 1]);

			// The ends go onto the nodes' borders; their neighbours keep the segments straight.
			PointF start = request.Anchor, end = routeEnd;
			if (corners.Count == 1)
				corners.Add(corners[0]);
			AlignEnd(corners, 0, 1, start);
			AlignEnd(corners, corners.Count - 1, corners.Count - 2, end);

			PointCollection newPoints = new PointCollection(0);
			foreach (PointF p in corners)
				if (newPoints.Count == 0 || newPoints[newPoints.Count - 1] != p)
					newPoints.Add(p);
			if (newPoints.Count < 2)
				newPoints.Add(end);
			Repaint();
			SilentSetShape(shape == LinkShape.Bezier ? LinkShape.Polyline : shape, newPoints);
			if (shape == LinkShape.Cascading)
				shape = LinkShape.Polyline;
			request.ResultLength = cells.Count;
		}

		private static bool IsNearer(PointF candidate, PointF target, PointF other)
		{
			return Utilities.Distance(candidate, target) < Utilities.Distance(other, target);
		}

		private static void AlignEnd(List<PointF> corners, int endIndex, int neighbourIndex, PointF endPoint)
		{
			PointF old = corners[endIndex];
			PointF next = corners[neighbourIndex];
			bool vertical = Math.Abs(old.X - next.X) < 0.001f;
			corners[endIndex] = endPoint;
			if (neighbourIndex != endIndex && corners.Count > 2)
				corners[neighbourIndex] = vertical ? new PointF(endPoint.X, next.Y) : new PointF(next.X, endPoint.Y);
		}

		/// <summary>
		/// Updates what depends on the link's points after routing: its relative end positions on
		/// its nodes, attached items and the picture.
		/// </summary>
		internal void UpdateGeometry(bool updateEnds, bool updateGroups, bool repaint)
		{
			if (updateEnds)
			{
				if (originConnection != null && !originConnection.IsFloating())
					originConnection.SaveEndRelative();
				if (destinationConnection != null && !destinationConnection.IsFloating())
					destinationConnection.SaveEndRelative();
			}
			UpdateFromPoints(updateGroups);
			if (repaint)
				Repaint();
		}

		/// <summary>
		/// Raises LinkRouted after the link was routed.
		/// </summary>
		internal void CompleteRouting()
		{
			if (Parent != null)
				Parent.RaiseLinkRouted(this);
		}

		#endregion

		#region Branch marks

		/// <summary>
		/// Where a link branches off or merges into another one: the point and the directions of
		/// the two links there.
		/// </summary>
		internal struct BranchIndicatorInfo
		{
			public PointF Position;
			public Vector From;
			public Vector To;
			public bool Merge;
		}

		#endregion

		#region Labels

		private List<LinkLabel> labels;

		/// <summary>
		/// Gets the labels of the link.
		/// </summary>
		public List<LinkLabel> Labels
		{
			get
			{
				if (labels == null)
					labels = new List<LinkLabel>();
				return labels;
			}
		}

#if XAMARIN
		/// <summary>
		/// Returns the label found at a point, or null (joined from 139's DiagramLink, for the
		/// Xamarin.Forms RadialMenu).
		/// </summary>
		public LinkLabel LabelFromPoint(PointF point)
		{
			if (labels == null)
				return null;
			foreach (LinkLabel label in labels)
				if (label.GetContentBounds().Contains(point))
					return label;
			return null;
		}

#endif
		/// <summary>
		/// Adds a label with the specified text in the middle of the link.
		/// </summary>
		public LinkLabel AddLabel(string text)
		{
			LinkLabel label = new LinkLabel(this, text);
			Labels.Add(label);
			Repaint();
			return label;
		}

		/// <summary>
		/// Adds a label to the link (the web converters add the labels they read this way).
		/// </summary>
		public void AddLabel(LinkLabel label)
		{
			label.Link = this;
			Labels.Add(label);
			Repaint();
		}

		/// <summary>
		/// Draws the link's labels.
		/// </summary>
		internal void DrawLabels(IxvoTran.Drawing.IGraphics graphics)
		{
			if (labels == null)
				return;
			foreach (LinkLabel label in labels)
				label.Draw(graphics);
		}

		#endregion
	}
}
