using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if !MAUI
using Brush = System.Drawing.Brush;
using Pen = System.Drawing.Pen;
#endif
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/DiagramLink.cs (Silverlight copy: the ends kept as
	// connection points, the point list, the arrowheads and the segment count a link starts
	// with), ported to GDI+. The WinForms link hands its shape-specific work (bounds, drawing the
	// line, hit distance, point editing) to the LinkBehavior of its shape: StraightLinkBehavior,
	// BezierLinkBehavior, CurvedLinkBehavior and CascadeLinkRouter of the root files. The members
	// are those its callers use and Fluent/DiagramLinkExtensions lists; routing-specific ones
	// (CreateRouteRequest, PrepareRouting, CompleteRouting, UpdateGeometry) are still to be
	// written from GridRouter.
	/// <summary>
	/// Represents an oriented connection between two diagram nodes.
	/// </summary>
	public partial class DiagramLink : DiagramItem
	{
		#region Construction

		/// <summary>
		/// Initializes a new link to be added to a diagram later.
		/// </summary>
		public DiagramLink()
			: base()
		{
			Init();
		}

		/// <summary>
		/// Initializes a new link for the specified diagram, not yet connected.
		/// </summary>
		public DiagramLink(Diagram parent)
			: base(parent)
		{
			Init();
		}

		/// <summary>
		/// Initializes a new link between two nodes.
		/// </summary>
		public DiagramLink(Diagram parent, DiagramNode origin, DiagramNode destination)
			: base(parent)
		{
			Init();
			SetOriginConnection(origin.CreateConnectionPoint(this, origin.GetCenter(), false));
			SetDestinationConnection(destination.CreateConnectionPoint(this, destination.GetCenter(), true));
			UpdatePosFromOrgAndDest();
		}

		/// <summary>
		/// Initializes a new link from a node to a point that is not on a node.
		/// </summary>
		public DiagramLink(Diagram parent, DiagramNode origin, PointF endPoint)
			: base(parent)
		{
			Init();
			SetOriginConnection(origin.CreateConnectionPoint(this, origin.GetCenter(), false));
			SetDestinationConnection(new FixedConnectionPoint(this, true, endPoint));
			UpdatePosFromOrgAndDest();
		}

		/// <summary>
		/// Initializes a new link from a point that is not on a node to a node.
		/// </summary>
		public DiagramLink(Diagram parent, PointF startPoint, DiagramNode destination)
			: base(parent)
		{
			Init();
			SetOriginConnection(new FixedConnectionPoint(this, false, startPoint));
			SetDestinationConnection(destination.CreateConnectionPoint(this, destination.GetCenter(), true));
			UpdatePosFromOrgAndDest();
		}

		/// <summary>
		/// Initializes a new link between two points that are not on nodes.
		/// </summary>
		public DiagramLink(Diagram parent, PointF startPoint, PointF endPoint)
			: base(parent)
		{
			Init();
			SetOriginConnection(new FixedConnectionPoint(this, false, startPoint));
			SetDestinationConnection(new FixedConnectionPoint(this, true, endPoint));
			UpdatePosFromOrgAndDest();
		}

		private void Init()
		{
			shape = LinkShape.Polyline;
			points = new PointCollection(2);
			segmentCount = 1;
			headShape = ArrowHeads.Arrow;
			baseShape = ArrowHeads.None;
			intermediateShape = ArrowHeads.None;
			headShapeSize = baseShapeSize = intermediateShapeSize = 5;
			allowMoveStart = allowMoveEnd = true;
			cascadeOrientation = Orientation.Auto;
			cascadeStartHorizontal = true;
			textStyle = LinkTextStyle.Center;
			drawCrossings = true;
			adjustmentHandleIndex = -1;
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return DiagramLinkStyle.DefaultLinkStyle;
		}

		#endregion

		#region Ends

		private ConnectionPoint originConnection;
		private ConnectionPoint destinationConnection;

		/// <summary>
		/// Gets or sets the end of the link at its origin.
		/// </summary>
		public ConnectionPoint OriginConnection
		{
			get { return originConnection; }
			set { SetOriginConnection(value); UpdatePosFromOrgAndDest(); }
		}

		/// <summary>
		/// Gets or sets the end of the link at its destination.
		/// </summary>
		public ConnectionPoint DestinationConnection
		{
			get { return destinationConnection; }
			set { SetDestinationConnection(value); UpdatePosFromOrgAndDest(); }
		}

		/// <summary>
		/// Replaces the origin end, moving the link from the old origin node to the new one.
		/// </summary>
		internal void ReplaceOriginConnection(ConnectionPoint connection)
		{
			SetOriginConnection(connection);
		}

		/// <summary>
		/// Replaces the destination end, moving the link from the old destination node to the new
		/// one.
		/// </summary>
		internal void ReplaceDestinationConnection(ConnectionPoint connection)
		{
			SetDestinationConnection(connection);
		}

		/// <summary>
		/// Sets both ends of the link at once and places the link between them (the web view
		/// connects the links the client draws this way).
		/// </summary>
		public void SetOrgAndDest(ConnectionPoint origin, ConnectionPoint destination)
		{
			SetOriginConnection(origin);
			SetDestinationConnection(destination);
			UpdatePosFromOrgAndDest();
		}

		private void SetOriginConnection(ConnectionPoint connection)
		{
			if (originConnection != null && originConnection.Node != null)
				originConnection.RemoveLinkFromNode();
			originConnection = connection;
			if (originConnection != null && originConnection.Node != null)
				originConnection.AddLinkToNode();
		}

		private void SetDestinationConnection(ConnectionPoint connection)
		{
			if (destinationConnection != null && destinationConnection.Node != null)
				destinationConnection.RemoveLinkFromNode();
			destinationConnection = connection;
			if (destinationConnection != null && destinationConnection.Node != null)
				destinationConnection.AddLinkToNode();
		}

		/// <summary>
		/// Gets or sets the node the link starts at, or null.
		/// </summary>
		public DiagramNode Origin
		{
			get { return originConnection != null ? originConnection.Node : null; }
			set
			{
				OriginConnection = value != null ?
					value.CreateConnectionPoint(this, StartPoint, false) :
					new FixedConnectionPoint(this, false, StartPoint);
			}
		}

		/// <summary>
		/// Gets or sets the node the link ends at, or null.
		/// </summary>
		public DiagramNode Destination
		{
			get { return destinationConnection != null ? destinationConnection.Node : null; }
			set
			{
				DestinationConnection = value != null ?
					value.CreateConnectionPoint(this, EndPoint, true) :
					new FixedConnectionPoint(this, true, EndPoint);
			}
		}

		/// <summary>
		/// Returns the node of an end that stands at a fixed point (FixedConnectionPoint.Node):
		/// none, so Origin and Destination read null for such an end. Reading Origin here would
		/// call back into FixedConnectionPoint.Node without end.
		/// </summary>
		internal DiagramNode GetNode()
		{
			return null;
		}

		/// <summary>
		/// Gets whether the link starts and ends at the same node.
		/// </summary>
		public bool IsReflexive
		{
			get { return Origin != null && Origin == Destination; }
		}

		/// <summary>
		/// Gets or sets the index of the anchor point the link starts at, or -1.
		/// </summary>
		public int OriginAnchor
		{
			get { return originConnection != null ? originConnection.AnchorPointIndex : -1; }
			set { SetOriginAnchorIndex(value); UpdatePosFromOrgAndDest(); }
		}

		/// <summary>
		/// Gets or sets the index of the anchor point the link ends at, or -1.
		/// </summary>
		public int DestinationAnchor
		{
			get { return destinationConnection != null ? destinationConnection.AnchorPointIndex : -1; }
			set { SetDestinationAnchorIndex(value); UpdatePosFromOrgAndDest(); }
		}

		internal void SetOriginAnchorIndex(int index)
		{
			if (originConnection != null)
				originConnection.AnchorPointIndex = index;
		}

		internal void SetDestinationAnchorIndex(int index)
		{
			if (destinationConnection != null)
				destinationConnection.AnchorPointIndex = index;
		}

		/// <summary>
		/// Gets or sets the table row the link starts at, or -1.
		/// </summary>
		public int OriginIndex
		{
			get { return originConnection != null ? originConnection.Row : -1; }
			set { if (originConnection != null) originConnection.Row = value; UpdatePosFromOrgAndDest(); }
		}

		/// <summary>
		/// Gets or sets the table row the link ends at, or -1.
		/// </summary>
		public int DestinationIndex
		{
			get { return destinationConnection != null ? destinationConnection.Row : -1; }
			set { if (destinationConnection != null) destinationConnection.Row = value; UpdatePosFromOrgAndDest(); }
		}

		/// <summary>
		/// Gets the point the link was started at.
		/// </summary>
		internal PointF OriginPoint
		{
			get { return StartPoint; }
		}

		/// <summary>
		/// Gets the point the link's end was dropped at.
		/// </summary>
		internal PointF DropPoint
		{
			get { return EndPoint; }
		}

		/// <summary>
		/// Places the ends of the link at its nodes again after a node moved.
		/// </summary>
		internal void UpdatePosFromOrgAndDest()
		{
			if (originConnection == null || destinationConnection == null)
				return;

			Repaint();
			PointF start = originConnection.GetEndPoint();
			PointF end = destinationConnection.GetEndPoint();

			if (points.Count < 2)
				ResetPoints(start, end);

			if (!retainForm || IsReflexive)
			{
				// The ends are clipped at the nodes' outlines along the line between their initial
				// points, and the inner points are spread evenly between them.
				PointF from = originConnection.GetInitialPoint();
				PointF to = destinationConnection.GetInitialPoint();
				if (originConnection.AnchorPointIndex == -1 && originConnection.CalculateIntersections())
					start = originConnection.GetIntersection(from, to);
				if (destinationConnection.AnchorPointIndex == -1 && destinationConnection.CalculateIntersections())
					end = destinationConnection.GetIntersection(to, from);
				ResetPoints(start, end);
				if (IsReflexive)
					Behavior.ResetSelfLoopPoints(this, false);
			}
			else
			{
				points[0] = start;
				points[points.Count - 1] = end;
			}
			UpdateFromPoints(false);
		}

		/// <summary>
		/// Places the points of the link evenly on the straight line from start to end.
		/// </summary>
		private void ResetPoints(PointF start, PointF end)
		{
			int count = PointCountFor(shape, segmentCount);
			if (points.Count != count)
				points = new PointCollection(count);
			points[0] = start;
			points[count - 1] = end;
			Behavior.DistributePoints(this, Anchoring.Ignore);
		}

		private static int PointCountFor(LinkShape shape, int segments)
		{
			return shape == LinkShape.Bezier ? segments * 3 + 1 : segments + 1;
		}

		#endregion

		#region Points and shape

		private PointCollection points;
		private LinkShape shape;
		private int segmentCount;
		private bool dynamic;
		private bool autoRoute;
		private bool retainForm;
		private Orientation cascadeOrientation;
		private bool cascadeStartHorizontal;
		internal int adjustmentHandleIndex;
		internal float deltaX;
		internal float deltaY;

		/// <summary>
		/// Gets or sets the points of the link: its ends and its control points.
		/// </summary>
		public PointCollection Points
		{
			get { return points; }
			set { Repaint(); points = value; UpdateFromPoints(); }
		}

		/// <summary>
		/// Gets the points of the link.
		/// </summary>
		[Browsable(false)]
		public PointCollection ControlPoints
		{
			get { return points; }
		}

		/// <summary>
		/// Gets or sets the first point of the link.
		/// </summary>
		public PointF StartPoint
		{
			get { return points.Count > 0 ? points[0] : PointF.Empty; }
			set { Repaint(); points[0] = value; UpdateFromPoints(false); }
		}

		/// <summary>
		/// Gets or sets the last point of the link.
		/// </summary>
		public PointF EndPoint
		{
			get { return points.Count > 0 ? points[points.Count - 1] : PointF.Empty; }
			set { Repaint(); points[points.Count - 1] = value; UpdateFromPoints(false); }
		}

		/// <summary>
		/// Gets or sets how the link's points are joined: straight segments, Bézier curves, a
		/// spline or horizontal and vertical segments.
		/// </summary>
		public LinkShape Shape
		{
			get { return shape; }
			set
			{
				if (shape == value)
					return;
				PointF start = StartPoint, end = EndPoint;
				shape = value;
				if (shape == LinkShape.Cascading && segmentCount < 2)
					segmentCount = 3;
				Repaint();
				ResetPoints(start, end);
				UpdateFromPoints();
			}
		}

		/// <summary>
		/// Sets the shape and the points together, without the updates the Shape setter makes.
		/// </summary>
		internal void SilentSetShape(LinkShape newShape, PointCollection newPoints)
		{
			shape = newShape;
			points = newPoints;
			segmentCount = shape == LinkShape.Bezier ? (points.Count - 1) / 3 : points.Count - 1;
		}

		/// <summary>
		/// Gets or sets the number of segments; the points are spread evenly again.
		/// </summary>
		public int SegmentCount
		{
			get { return segmentCount; }
			set
			{
				if (value < 1 || value == segmentCount)
					return;
				PointF start = StartPoint, end = EndPoint;
				segmentCount = value;
				Repaint();
				ResetPoints(start, end);
				UpdateFromPoints();
			}
		}

		/// <summary>
		/// Sets the number of segments to match points set directly.
		/// </summary>
		internal short InternalSegmentCount
		{
			set { segmentCount = value; }
		}

		/// <summary>
		/// Inserts points before the last one, adding that many segments.
		/// </summary>
		internal void InsertPointRange(int count)
		{
			for (int i = 0; i < count; i++)
				points.Insert(points.Count - 1, points[points.Count - 1]);
			segmentCount = shape == LinkShape.Bezier ? (points.Count - 1) / 3 : points.Count - 1;
		}

		/// <summary>
		/// Gets or sets whether the link's ends move along the nodes' outlines toward each other.
		/// </summary>
		public bool Dynamic
		{
			get { return dynamic; }
			set { dynamic = value; }
		}

		/// <summary>
		/// Gets or sets whether the link is routed around obstacles when its nodes move.
		/// </summary>
		public bool AutoRoute
		{
			get { return autoRoute; }
			set { autoRoute = value; }
		}

		/// <summary>
		/// Gets or sets whether the link keeps its inner points when its nodes move.
		/// </summary>
		public bool RetainForm
		{
			get { return retainForm; }
			set { retainForm = value; }
		}

		/// <summary>
		/// Gets or sets the orientation of the first segment of a cascading link.
		/// </summary>
		public Orientation CascadeOrientation
		{
			get { return cascadeOrientation; }
			set { cascadeOrientation = value; }
		}

		/// <summary>
		/// Gets or sets whether the first segment of a cascading link is horizontal.
		/// </summary>
		internal bool CascadeStartHorizontal
		{
			get { return cascadeStartHorizontal; }
			set { cascadeStartHorizontal = value; }
		}

		/// <summary>
		/// Gets whether the last segment of a cascading link is horizontal.
		/// </summary>
		internal bool CascadeEndHorizontal
		{
			get { return (segmentCount % 2 == 1) == cascadeStartHorizontal; }
		}

		/// <summary>
		/// Gets the behavior that implements the link's shape.
		/// </summary>
		internal LinkBehavior Behavior
		{
			get
			{
				switch (shape)
				{
					case LinkShape.Bezier: return BezierLinkBehavior.Instance;
					case LinkShape.Spline: return CurvedLinkBehavior.Instance;
					case LinkShape.Cascading: return CascadeLinkRouter.Instance;
					default: return StraightLinkBehavior.Instance;
				}
			}
		}

		/// <summary>
		/// Recomputes what depends on the points after they were changed, and repaints.
		/// </summary>
		public void UpdateFromPoints()
		{
			UpdateFromPoints(true);
		}

		/// <summary>
		/// Recomputes what depends on the points after they were changed (the segment count
		/// among them); with <paramref name="updateGroups"/> set, items attached to the link follow it.
		/// </summary>
		public void UpdateFromPoints(bool updateGroups)
		{
			if (points.Count > 1)
			{
				deltaX = points[1].X - points[0].X;
				deltaY = points[1].Y - points[0].Y;
				segmentCount = shape == LinkShape.Bezier ? (points.Count - 1) / 3 : points.Count - 1;
			}
			if (updateGroups && SubordinateGroup != null)
				SubordinateGroup.UpdateAttachedItems();
			Repaint();
		}

		/// <summary>
		/// Spreads the inner points of the link evenly between its ends.
		/// </summary>
		public void AdjustLink(Anchoring anchoring)
		{
			Behavior.DistributePoints(this, anchoring);
			UpdateFromPoints();
		}

		/// <summary>
		/// Routes the link around obstacles with the diagram's link router.
		/// </summary>
		public void Route()
		{
			if (Parent != null && Parent.LinkRouter != null)
				Parent.LinkRouter.RouteLink(this, originConnection, destinationConnection, false);
		}

		#endregion

		#region Arrowheads

		private Shape headShape;
		private Shape baseShape;
		private Shape intermediateShape;
		private float headShapeSize;
		private float baseShapeSize;
		private float intermediateShapeSize;
		private IxvoTran.Drawing.Pen headPen;
		private IxvoTran.Drawing.Brush headBrush;
		private IxvoTran.Drawing.Brush baseBrush;
		private IxvoTran.Drawing.Brush intermediateBrush;

		/// <summary>
		/// Gets or sets the shape drawn at the end of the link, or null.
		/// </summary>
		public Shape HeadShape
		{
			get { return headShape; }
			set { headShape = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the shape drawn at the start of the link, or null.
		/// </summary>
		public Shape BaseShape
		{
			get { return baseShape; }
			set { baseShape = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the shape drawn in the middle of each segment, or null.
		/// </summary>
		public Shape IntermediateShape
		{
			get { return intermediateShape; }
			set { intermediateShape = value; Repaint(); }
		}

		public float HeadShapeSize
		{
			get { return headShapeSize; }
			set { headShapeSize = value; Repaint(); }
		}

		public float BaseShapeSize
		{
			get { return baseShapeSize; }
			set { baseShapeSize = value; Repaint(); }
		}

		public float IntermediateShapeSize
		{
			get { return intermediateShapeSize; }
			set { intermediateShapeSize = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the pen the arrowheads are outlined with; null uses the link's pen.
		/// </summary>
		public IxvoTran.Drawing.Pen HeadPen
		{
			get { return headPen; }
			set { headPen = value; Repaint(); }
		}

		public IxvoTran.Drawing.Brush HeadBrush
		{
			get { return headBrush; }
			set { headBrush = value; Repaint(); }
		}

		public IxvoTran.Drawing.Brush BaseBrush
		{
			get { return baseBrush; }
			set { baseBrush = value; Repaint(); }
		}

		public IxvoTran.Drawing.Brush IntermediateBrush
		{
			get { return intermediateBrush; }
			set { intermediateBrush = value; Repaint(); }
		}

		/// <summary>
		/// Draws an arrowhead shape whose tip is at <paramref name="tip"/>, pointing away from
		/// <paramref name="from"/>, with the specified size.
		/// </summary>
		internal static void DrawSegmentShape(IGraphics g, Pen pen,
			IxvoTran.Drawing.Brush fill, Brush gdiFill, Shape shape,
			PointF tip, PointF from, float size, bool highQuality)
		{
			if (shape == null || size <= 0)
				return;

			float dx = tip.X - from.X, dy = tip.Y - from.Y;
			if (dx == 0 && dy == 0)
				return;

			// Arrowheads point up in their rectangle, tip at the top center; the rectangle is
			// rotated so that up points along from -> tip.
			float angle = (float)(Math.Atan2(dy, dx) * 180 / Math.PI) + 90;
			RectangleF rect = new RectangleF(-size / 2, 0, size, size);
			using (GraphicsPath path = shape.CreatePath(rect, 0))
			using (Matrix m = new Matrix())
			{
				m.Translate(tip.X, tip.Y);
				m.Rotate(angle);
				path.Transform(m);

				var smoothing = g.SmoothingMode;
				if (highQuality)
					g.SmoothingMode = SmoothingMode.AntiAlias;
				if (gdiFill != null)
					g.FillPath(gdiFill, path);
				else if (fill != null)
					using (GdiBrush b = fill.CreateGdiBrush(path.GetBounds()))
						g.FillPath(b, path);
				if (pen != null)
					g.DrawPath(pen, path);
				g.SmoothingMode = smoothing;
			}
		}

		/// <summary>
		/// Draws the intermediate shape of a segment at <paramref name="middle"/>, pointing away
		/// from <paramref name="start"/>, with the specified size.
		/// </summary>
		internal static void DrawString(IGraphics g, Pen pen, IxvoTran.Drawing.Brush brush,
			Brush textBrush, Shape shape, PointF middle, PointF start, float size,
			bool rightTextAlign)
		{
			DrawSegmentShape(g, pen, brush, null, shape, middle, start, size, true);
		}

		#endregion

		#region Text and other settings

		private LinkTextStyle textStyle;
		private bool allowMoveStart;
		private bool allowMoveEnd;
		private bool drawCrossings;
		private float crossingRadius;
		private CustomDraw customDraw;
		private bool autoSnapToNode;

		/// <summary>
		/// Gets or sets where the link's text is drawn.
		/// </summary>
		public LinkTextStyle TextStyle
		{
			get { return textStyle; }
			set { textStyle = value; Repaint(); }
		}

		private StringAlignment textAlignment = StringAlignment.Center;
		private HandlesStyle handlesStyle = HandlesStyle.SquareHandles;

		/// <summary>
		/// Gets or sets the horizontal alignment of the link's text about the point it is drawn
		/// at.
		/// </summary>
		public StringAlignment TextAlignment
		{
			get { return textAlignment; }
			set { textAlignment = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how the handles of the selected link look; with
		/// <see cref="IxvoTran.Diagramming.HandlesStyle.Invisible"/> none are drawn.
		/// </summary>
		public HandlesStyle HandlesStyle
		{
			get { return handlesStyle; }
			set { handlesStyle = value; Repaint(); }
		}

		public bool AllowMoveStart
		{
			get { return allowMoveStart; }
			set { allowMoveStart = value; }
		}

		public bool AllowMoveEnd
		{
			get { return allowMoveEnd; }
			set { allowMoveEnd = value; }
		}

		/// <summary>
		/// Gets or sets whether the link is drawn with the diagram's crossing decorations.
		/// </summary>
		public bool DrawCrossings
		{
			get { return drawCrossings; }
			set { drawCrossings = value; Repaint(); }
		}

		public float CrossingRadius
		{
			get { return crossingRadius; }
			set { crossingRadius = value; Repaint(); }
		}

		public CustomDraw CustomDraw
		{
			get { return customDraw; }
			set { customDraw = value; Repaint(); }
		}

		public bool AutoSnapToNode
		{
			get { return autoSnapToNode; }
			set { autoSnapToNode = value; }
		}

		/// <summary>
		/// Recomputes where the link crosses other links.
		/// </summary>
		internal void UpdateIntersections()
		{
			Repaint();
		}

		#endregion

		#region Geometry and hit testing

		public override RectangleF GetBounds()
		{
			return points.Count > 0 ? Behavior.GetBounds(this, false) : RectangleF.Empty;
		}

		/// <summary>
		/// Returns the link's bounds, widened by its pen when withPen is set.
		/// </summary>
		public RectangleF GetBounds(bool withPen)
		{
			return points.Count > 0 ? Behavior.GetBounds(this, withPen) : RectangleF.Empty;
		}

		public override RectangleF GetRepaintRect(bool includeConnected)
		{
			RectangleF rect = base.GetRepaintRect(includeConnected);
			float pad = Math.Max(headShapeSize, Math.Max(baseShapeSize, intermediateShapeSize));
			rect.Inflate(pad, pad);
			return rect;
		}

		/// <summary>
		/// Returns true when the point lies within the diagram's link hit distance of the link.
		/// </summary>
		public override bool ContainsPoint(PointF point)
		{
			float distance = Parent != null ? Parent.LinkHitDistance : 1;
			return Behavior.GetDistanceToLink(this, point) <= Math.Max(distance, EffectivePenWidth / 2);
		}

		/// <summary>
		/// Returns the handle of the point within the distance of the specified point, or null.
		/// </summary>
		public override AdjustmentHandle HitTestHandle(PointF point, float distance)
		{
			for (int i = 0; i < points.Count; i++)
			{
				if (!Behavior.IsAnchorVisible(this, i))
					continue;
				PointF p = points[i];
				if (Math.Abs(point.X - p.X) <= distance && Math.Abs(point.Y - p.Y) <= distance)
					return new LinkAdjustmentHandle(i);
			}
			return null;
		}

		#endregion

		#region Drawing

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			if (points.Count < 2)
				return;

			IxvoTran.Drawing.Pen linkPen = EffectivePen;
			using (GdiPen pen = linkPen.CreateGdiPen(graphics))
			{
				Behavior.DrawLink(this, points, graphics, pen);

				IxvoTran.Drawing.Pen arrowPen = headPen ?? linkPen;
				using (GdiPen hp = arrowPen.CreateGdiPen(graphics))
				{
					IxvoTran.Drawing.Brush fill = EffectiveBrush;
					DrawSegmentShape(graphics, hp, headBrush ?? fill, null, headShape,
						points[points.Count - 1], points[points.Count - 2], headShapeSize, true);
					DrawSegmentShape(graphics, hp, baseBrush ?? fill, null, baseShape,
						points[0], points[1], baseShapeSize, true);
					if (intermediateShape != null)
						for (int i = 0; i < segmentCount; i++)
							Behavior.DrawSegmentArrow(graphics, intermediateShape, intermediateShapeSize,
								this, points, i, hp,
								intermediateBrush ?? fill, null, false);
				}
			}

			if (options.EnableText && text.Length > 0)
				DrawText(graphics);
			if (options.EnableText)
				DrawLabels(graphics);
		}

		/// <summary>
		/// Draws the text at the middle of the link's middle segment.
		/// </summary>
		private void DrawText(IGraphics graphics)
		{
			int segment = segmentCount / 2;
			PointF middle = Behavior.GetSegmentMidpoint(this, segment);
			using (GdiBrush brush = EffectiveTextBrush.CreateGdiBrush(GetBounds()))
			using (StringFormat format = new StringFormat())
			{
				format.Alignment = textAlignment;
				format.LineAlignment = textStyle == LinkTextStyle.Center ? StringAlignment.Center : StringAlignment.Far;
				graphics.DrawString(text, EffectiveFont, brush, middle, format);
			}
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (points.Count < 2 || !options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;

			PointCollection shifted = new PointCollection(0);
			foreach (PointF p in points.GetArray())
				shifted.Add(new PointF(p.X + ShadowOffsetX, p.Y + ShadowOffsetY));
			using (GdiBrush brush = EffectiveShadowBrush.CreateGdiBrush(GetBounds()))
			using (GdiPen pen = new GdiPen(brush, EffectivePenWidth))
				graphics.DrawLines(pen, shifted.GetArray());
		}

		public override void DrawHandles(IGraphics graphics, HandlesVisualStyle style, RenderOptions options)
		{
			if (!ShowsHandles() || handlesStyle == HandlesStyle.Invisible)
				return;
			float size = Parent != null ? Parent.AdjustmentHandlesSize : 2;
			IxvoTran.Drawing.Brush fill = style != null && style.HandleBrush != null ?
				style.HandleBrush : new IxvoTran.Drawing.SolidBrush(Color.White);
			IxvoTran.Drawing.Pen outline = style != null && style.HandlePen != null ?
				style.HandlePen : new IxvoTran.Drawing.Pen(Color.Black, 0);
			using (GdiPen pen = outline.CreateGdiPen())
			{
				for (int i = 0; i < points.Count; i++)
				{
					if (!Behavior.IsAnchorVisible(this, i))
						continue;
					RectangleF r = new RectangleF(points[i].X - size / 2, points[i].Y - size / 2, size, size);
					IxvoTran.Drawing.Brush pointFill = i > 0 && i < points.Count - 1 && style != null &&
						style.ControlPointBrush != null ? style.ControlPointBrush : fill;
					using (GdiBrush brush = pointFill.CreateGdiBrush(r))
						Behavior.DrawBox(graphics, brush, pen, r, i);
				}
			}
		}

		#endregion

		#region State and properties (undo)

		public override DiagramItemState SaveState()
		{
			DiagramLinkState state = new DiagramLinkState();
			SaveState(state);
			state.RoutePoints = points.Clone();
			state.ShapeObject = shape;
			state.OriginPoint = originConnection;
			state.OriginIndex = OriginIndex;
			state.DestinationPoint = destinationConnection;
			state.DestinationIndex = DestinationIndex;
			state.StartPoint = StartPoint;
			state.EndPoint = EndPoint;
			return state;
		}

		public override void RestoreState(DiagramItemState state)
		{
			base.RestoreState(state);
			DiagramLinkState linkState = state as DiagramLinkState;
			if (linkState == null)
				return;
			Repaint();
			SetOriginConnection(linkState.OriginPoint);
			SetDestinationConnection(linkState.DestinationPoint);
			SilentSetShape(linkState.ShapeObject, linkState.RoutePoints.Clone());
			UpdateFromPoints();
		}

		internal override DiagramItemProperties CreateProperties()
		{
			return new DiagramLinkProperties();
		}

		internal override void SaveProperties(DiagramItemProperties props)
		{
			base.SaveProperties(props);
			DiagramLinkProperties p = (DiagramLinkProperties)props;
			p.AllowMoveStart = allowMoveStart;
			p.AllowMoveEnd = allowMoveEnd;
			p.HeadShape = headShape;
			p.BaseShape = baseShape;
			p.IntermediateShape = intermediateShape;
			p.AutoRoute = autoRoute;
			p.Dynamic = dynamic;
			p.HeadShapeSize = headShapeSize;
			p.BaseShapeSize = baseShapeSize;
			p.IntermediateShapeSize = intermediateShapeSize;
			p.CascadeOrientation = cascadeOrientation;
			p.RetainForm = retainForm;
			p.TextStyle = textStyle;
			p.DrawCrossings = drawCrossings;
			p.CrossingRadius = crossingRadius;
			p.Text = text;
		}

		internal override void RestoreProperties(DiagramItemProperties props)
		{
			DiagramLinkProperties p = (DiagramLinkProperties)props;
			allowMoveStart = p.AllowMoveStart;
			allowMoveEnd = p.AllowMoveEnd;
			headShape = p.HeadShape;
			baseShape = p.BaseShape;
			intermediateShape = p.IntermediateShape;
			autoRoute = p.AutoRoute;
			dynamic = p.Dynamic;
			headShapeSize = p.HeadShapeSize;
			baseShapeSize = p.BaseShapeSize;
			intermediateShapeSize = p.IntermediateShapeSize;
			cascadeOrientation = p.CascadeOrientation;
			retainForm = p.RetainForm;
			textStyle = p.TextStyle;
			drawCrossings = p.DrawCrossings;
			crossingRadius = p.CrossingRadius;
			text = p.Text ?? "";
			base.RestoreProperties(props);
		}

		#endregion

		#region Cloning

		public override DiagramItem Clone(bool clipboard)
		{
			DiagramLink copy = (DiagramLink)base.Clone(clipboard);
			copy.points = points.Clone();
			copy.originConnection = null;
			copy.destinationConnection = null;
			return copy;
		}

		/// <summary>
		/// Attaches a copy made by Clone to copies of the link's nodes.
		/// </summary>
		internal void AttachClone(DiagramLink copy, DiagramNode origin, DiagramNode destination)
		{
			copy.SetOriginConnection(origin != null ?
				originConnection.Clone(copy, origin) : new FixedConnectionPoint(copy, false, StartPoint));
			copy.SetDestinationConnection(destination != null ?
				destinationConnection.Clone(copy, destination) : new FixedConnectionPoint(copy, true, EndPoint));
		}

		#endregion

		#region Persistence

		internal override int GetClassId()
		{
			return 2;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write((int)shape);
			writer.Write(segmentCount);
			context.SavePtfArray(points.GetArray());
			context.SaveShape(headShape);
			context.SaveShape(baseShape);
			context.SaveShape(intermediateShape);
			writer.Write(headShapeSize);
			writer.Write(baseShapeSize);
			writer.Write(intermediateShapeSize);
			context.SavePen(headPen);
			writer.Write(text);
			writer.Write((int)textStyle);
			writer.Write(dynamic);
			writer.Write(autoRoute);
			writer.Write(retainForm);
			writer.Write((int)cascadeOrientation);
			writer.Write(allowMoveStart);
			writer.Write(allowMoveEnd);
			writer.Write(drawCrossings);
			context.SaveObject(originConnection);
			context.SaveObject(destinationConnection);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			shape = (LinkShape)reader.ReadInt32();
			segmentCount = reader.ReadInt32();
			points = new PointCollection(context.loadPtfArray());
			headShape = context.LoadShape();
			baseShape = context.LoadShape();
			intermediateShape = context.LoadShape();
			headShapeSize = reader.ReadSingle();
			baseShapeSize = reader.ReadSingle();
			intermediateShapeSize = reader.ReadSingle();
			headPen = context.LoadPen();
			text = reader.ReadString();
			textStyle = (LinkTextStyle)reader.ReadInt32();
			dynamic = reader.ReadBoolean();
			autoRoute = reader.ReadBoolean();
			retainForm = reader.ReadBoolean();
			cascadeOrientation = (Orientation)reader.ReadInt32();
			allowMoveStart = reader.ReadBoolean();
			allowMoveEnd = reader.ReadBoolean();
			drawCrossings = reader.ReadBoolean();
			originConnection = (ConnectionPoint)context.LoadObject();
			destinationConnection = (ConnectionPoint)context.LoadObject();
		}

		/// <summary>
		/// Adds the link to its nodes' link lists once the whole diagram has been loaded.
		/// </summary>
		internal override void OnLoad()
		{
			base.OnLoad();
			if (originConnection != null && originConnection.Node != null)
				originConnection.AddLinkToNode();
			if (destinationConnection != null && destinationConnection.Node != null)
				destinationConnection.AddLinkToNode();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(shape, "Shape", xmlElement);
			context.WriteInt(segmentCount, "SegmentCount", xmlElement);
			XmlElement pointsElement = context.AddChildElement("Points", xmlElement);
			foreach (PointF p in points.GetArray())
				context.WritePointF(p, "Point", pointsElement);
			context.WriteString(headShape != null ? headShape.Id : "", "HeadShape", xmlElement);
			context.WriteString(baseShape != null ? baseShape.Id : "", "BaseShape", xmlElement);
			context.WriteString(intermediateShape != null ? intermediateShape.Id : "", "IntermediateShape", xmlElement);
			context.WriteFloat(headShapeSize, "HeadShapeSize", xmlElement);
			context.WriteFloat(baseShapeSize, "BaseShapeSize", xmlElement);
			context.WriteFloat(intermediateShapeSize, "IntermediateShapeSize", xmlElement);
			context.WriteString(text, "Text", xmlElement);
			context.WriteEnum(textStyle, "TextStyle", xmlElement);
			context.WriteEnum(textAlignment, "TextAlignment", xmlElement);
			context.WriteEnum(handlesStyle, "HandlesStyle", xmlElement);
			context.WriteBool(dynamic, "Dynamic", xmlElement);
			context.WriteBool(autoRoute, "AutoRoute", xmlElement);
			context.WriteBool(retainForm, "RetainForm", xmlElement);
			context.WriteItemReference(Origin, "Origin", xmlElement);
			context.WriteItemReference(Destination, "Destination", xmlElement);
			context.WriteInt(OriginAnchor, "OriginAnchor", xmlElement);
			context.WriteInt(DestinationAnchor, "DestinationAnchor", xmlElement);
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("shape", (int)shape);
			obj.Add("segmentCount", segmentCount);
			System.Collections.ArrayList coordinates = new System.Collections.ArrayList();
			foreach (PointF p in points.GetArray())
			{
				coordinates.Add((double)p.X);
				coordinates.Add((double)p.Y);
			}
			obj.Add("points", new JsonValue(coordinates));
			if (headShape != null)
				obj.Add("headShape", headShape.Id);
			if (baseShape != null)
				obj.Add("baseShape", baseShape.Id);
			if (intermediateShape != null)
				obj.Add("intermediateShape", intermediateShape.Id);
			obj.Add("headShapeSize", headShapeSize);
			obj.Add("baseShapeSize", baseShapeSize);
			obj.Add("intermediateShapeSize", intermediateShapeSize);
			if (text != null)
				obj.Add("text", text);
			obj.Add("textStyle", (int)textStyle);
			obj.Add("textAlignment", (int)textAlignment);
			obj.Add("dynamic", dynamic);
			obj.Add("autoRoute", autoRoute);
			obj.Add("retainForm", retainForm);
			// The ends are saved as the numbers their nodes are saved under; a loose end has none.
			if (Origin != null)
				obj.Add("origin", context.WriteItemId(Origin));
			if (Destination != null)
				obj.Add("destination", context.WriteItemId(Destination));
			obj.Add("originAnchor", OriginAnchor);
			obj.Add("destinationAnchor", DestinationAnchor);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("shape") != null)
				shape = (LinkShape)(int)obj["shape"];
			if (obj.GetValue("segmentCount") != null)
				segmentCount = (int)obj["segmentCount"];
			if (obj.GetValue("points") != null)
			{
				System.Collections.ArrayList coordinates = obj["points"].ToArrayList();
				PointCollection loaded = new PointCollection(0);
				for (int i = 0; i + 1 < coordinates.Count; i += 2)
					loaded.Add(new PointF(JsonPersistContext.ToSingle(coordinates[i]), JsonPersistContext.ToSingle(coordinates[i + 1])));
				points = loaded;
			}
			headShape = obj.GetValue("headShape") != null ? IxvoTran.Diagramming.Shape.FromId((string)obj["headShape"]) : null;
			baseShape = obj.GetValue("baseShape") != null ? IxvoTran.Diagramming.Shape.FromId((string)obj["baseShape"]) : null;
			intermediateShape = obj.GetValue("intermediateShape") != null ? IxvoTran.Diagramming.Shape.FromId((string)obj["intermediateShape"]) : null;
			if (obj.GetValue("headShapeSize") != null)
				headShapeSize = (float)obj["headShapeSize"];
			if (obj.GetValue("baseShapeSize") != null)
				baseShapeSize = (float)obj["baseShapeSize"];
			if (obj.GetValue("intermediateShapeSize") != null)
				intermediateShapeSize = (float)obj["intermediateShapeSize"];
			text = obj.GetValue("text") != null ? (string)obj["text"] : "";
			if (obj.GetValue("textStyle") != null)
				textStyle = (LinkTextStyle)(int)obj["textStyle"];
			if (obj.GetValue("textAlignment") != null)
				textAlignment = (StringAlignment)(int)obj["textAlignment"];
			if (obj.GetValue("dynamic") != null)
				dynamic = (bool)obj["dynamic"];
			if (obj.GetValue("autoRoute") != null)
				autoRoute = (bool)obj["autoRoute"];
			if (obj.GetValue("retainForm") != null)
				retainForm = (bool)obj["retainForm"];

			DiagramNode origin = obj.GetValue("origin") != null ? context.ReadItemId((int)obj["origin"]) as DiagramNode : null;
			DiagramNode destination = obj.GetValue("destination") != null ? context.ReadItemId((int)obj["destination"]) as DiagramNode : null;
			SetOriginConnection(origin != null ?
				origin.CreateConnectionPoint(this, StartPoint, false) : new FixedConnectionPoint(this, false, StartPoint));
			SetDestinationConnection(destination != null ?
				destination.CreateConnectionPoint(this, EndPoint, true) : new FixedConnectionPoint(this, true, EndPoint));
			if (obj.GetValue("originAnchor") != null)
				SetOriginAnchorIndex((int)obj["originAnchor"]);
			if (obj.GetValue("destinationAnchor") != null)
				SetDestinationAnchorIndex((int)obj["destinationAnchor"]);
			if (originConnection != null) originConnection.SaveEndRelative();
			if (destinationConnection != null) destinationConnection.SaveEndRelative();
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			shape = (LinkShape)context.ReadEnum("Shape", xmlElement, LinkShape.Polyline);
			segmentCount = context.ReadInt("SegmentCount", xmlElement);
			PointCollection loaded = new PointCollection(0);
			XmlElement pointsElement = context.SelectNode(xmlElement, "Points");
			if (pointsElement != null)
				foreach (XmlNode node in context.SelectNodes(pointsElement, "Point"))
					loaded.Add(context.ReadPointF((XmlElement)node));
			points = loaded;
			headShape = IxvoTran.Diagramming.Shape.FromId(context.ReadString("HeadShape", xmlElement));
			baseShape = IxvoTran.Diagramming.Shape.FromId(context.ReadString("BaseShape", xmlElement));
			intermediateShape = IxvoTran.Diagramming.Shape.FromId(context.ReadString("IntermediateShape", xmlElement));
			headShapeSize = context.ReadFloat("HeadShapeSize", xmlElement);
			baseShapeSize = context.ReadFloat("BaseShapeSize", xmlElement);
			intermediateShapeSize = context.ReadFloat("IntermediateShapeSize", xmlElement);
			text = context.ReadString("Text", xmlElement);
			textStyle = (LinkTextStyle)context.ReadEnum("TextStyle", xmlElement, LinkTextStyle.Center);
			textAlignment = (StringAlignment)context.ReadEnum("TextAlignment", xmlElement, StringAlignment.Center);
			handlesStyle = (HandlesStyle)context.ReadEnum("HandlesStyle", xmlElement, HandlesStyle.SquareHandles);
			dynamic = context.ReadBool("Dynamic", xmlElement);
			autoRoute = context.ReadBool("AutoRoute", xmlElement);
			retainForm = context.ReadBool("RetainForm", xmlElement);

			DiagramNode origin = context.ReadItemReference(context.SelectNode(xmlElement, "Origin")) as DiagramNode;
			DiagramNode destination = context.ReadItemReference(context.SelectNode(xmlElement, "Destination")) as DiagramNode;
			SetOriginConnection(origin != null ?
				origin.CreateConnectionPoint(this, StartPoint, false) : new FixedConnectionPoint(this, false, StartPoint));
			SetDestinationConnection(destination != null ?
				destination.CreateConnectionPoint(this, EndPoint, true) : new FixedConnectionPoint(this, true, EndPoint));
			SetOriginAnchorIndex(context.ReadInt("OriginAnchor", xmlElement));
			SetDestinationAnchorIndex(context.ReadInt("DestinationAnchor", xmlElement));
			if (originConnection != null) originConnection.SaveEndRelative();
			if (destinationConnection != null) destinationConnection.SaveEndRelative();
		}

		#endregion
	}
}
