using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents an oriented connection between two diagram nodes: a polyline, Bézier, spline or
	/// cascading (orthogonal) path of control points, with arrowheads at its ends and optional
	/// shapes in the middle of its segments. The ends are kept by ConnectionPoint objects the
	/// nodes create; the path shapes are drawn and edited by the LinkShapeBase classes. Written
	/// from its callers (the diagram, the link shapes, the controllers, the routers, the XML and
	/// JSON persistence, the fluent extensions).
	/// </summary>
	public class DiagramLink : DiagramItem
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the DiagramLink class.
		/// </summary>
		public DiagramLink()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the DiagramLink class with the defaults of a diagram.
		/// </summary>
		public DiagramLink(Diagram parent)
			: base(parent)
		{
			points = new PointCollection(2);
			if (parent != null)
			{
				shape = parent.LinkShape;
				segmentCount = Math.Max(1, parent.LinkSegments);
				headShape = parent.LinkHeadShape;
				baseShape = parent.LinkBaseShape;
				intermediateShape = parent.LinkIntermediateShape;
				headShapeSize = parent.LinkHeadShapeSize;
				baseShapeSize = parent.LinkBaseShapeSize;
				intermediateShapeSize = parent.LinkIntermediateShapeSize;
				autoRoute = parent.RouteLinks;
				dynamic = parent.DynamicLinks;
				points = new PointCollection(PointCountFor(shape, segmentCount));
			}
		}

		/// <summary>
		/// Initializes a new link of a diagram between two nodes.
		/// </summary>
		public DiagramLink(Diagram parent, DiagramNode origin, DiagramNode destination)
			: this(parent)
		{
			ConnectTo(origin ?? GetDummyNode(), destination ?? GetDummyNode());
		}

		/// <summary>
		/// Initializes a new unconnected link of a diagram between two points.
		/// </summary>
		public DiagramLink(Diagram parent, Point start, Point end)
			: this(parent)
		{
			DiagramNode dummy = GetDummyNode();
			originConnection = dummy.CreateConnectionPoint(this, start, false);
			destinationConnection = dummy.CreateConnectionPoint(this, end, true);
			SetEnds(start, end);
			UpdateFromPoints(false, true);
		}

		/// <summary>
		/// Initializes a new instance of the DiagramLink class with the properties of another link.
		/// </summary>
		public DiagramLink(DiagramLink prototype)
			: base(prototype)
		{
			points = prototype.points.Clone();
			segmentCount = prototype.segmentCount;
			shape = prototype.shape;
			headShape = prototype.headShape;
			baseShape = prototype.baseShape;
			intermediateShape = prototype.intermediateShape;
			headShapeSize = prototype.headShapeSize;
			baseShapeSize = prototype.baseShapeSize;
			intermediateShapeSize = prototype.intermediateShapeSize;
			headPen = prototype.headPen;
			headStroke = prototype.headStroke;
			headStrokeThickness = prototype.headStrokeThickness;
			headStrokeDashStyle = prototype.headStrokeDashStyle;
			autoRoute = prototype.autoRoute;
			retainForm = prototype.retainForm;
			dynamic = prototype.dynamic;
			drawCrossings = prototype.drawCrossings;
			allowMoveStart = prototype.allowMoveStart;
			allowMoveEnd = prototype.allowMoveEnd;
			autoSnapToNode = prototype.autoSnapToNode;
			cascadeOrientation = prototype.cascadeOrientation;
			cascadeStartHorizontal = prototype.cascadeStartHorizontal;
			textStyle = prototype.textStyle;
			handlesStyle = prototype.handlesStyle;
			customDraw = prototype.customDraw;
			originAnchor = prototype.originAnchor;
			destinationAnchor = prototype.destinationAnchor;
			originIndex = prototype.originIndex;
			destinationIndex = prototype.destinationIndex;
			originConnection = prototype.originConnection;
			destinationConnection = prototype.destinationConnection;
		}

		/// <summary>
		/// Initializes a new link with the properties of another link, between two nodes.
		/// </summary>
		public DiagramLink(DiagramLink prototype, DiagramNode origin, DiagramNode destination)
			: this(prototype)
		{
			ConnectTo(origin ?? GetDummyNode(), destination ?? GetDummyNode());
		}

		/// <summary>
		/// Creates a copy of the link; the copy keeps the original's connections until the diagram
		/// reconnects it.
		/// </summary>
		public override DiagramItem Clone(bool clipboard)
		{
			return new DiagramLink(this);
		}

		/// <summary>
		/// Returns the diagram's placeholder node for unconnected ends, or one of the link's own
		/// when the link is in no diagram.
		/// </summary>
		internal DiagramNode GetDummyNode()
		{
			if (Parent != null && Parent.Dummy != null)
				return Parent.Dummy;
			if (ownDummy == null)
				ownDummy = new DummyNode(Parent);
			return ownDummy;
		}

		#endregion

		#region Points

		/// <summary>
		/// Returns the number of control points a path shape needs for a number of segments.
		/// </summary>
		internal static int PointCountFor(LinkShape shape, int segments)
		{
			segments = Math.Max(1, segments);
			return shape == LinkShape.Bezier ? 3 * segments + 1 : segments + 1;
		}

		/// <summary>
		/// Returns the number of segments a number of control points gives for a path shape.
		/// </summary>
		internal static int SegmentsFor(LinkShape shape, int pointCount)
		{
			if (pointCount < 2)
				return 1;
			return shape == LinkShape.Bezier ? Math.Max(1, (pointCount - 1) / 3) : pointCount - 1;
		}

		/// <summary>
		/// Gets or sets the control points of the link, its ends included.
		/// </summary>
		public PointCollection Points
		{
			get { return points; }
			set
			{
				if (value == null || value.Count < 2)
					return;
				points = value;
				segmentCount = SegmentsFor(shape, points.Count);
				UpdateFromPoints();
			}
		}

		/// <summary>
		/// Gets the control points of the link, its ends included.
		/// </summary>
		public PointCollection ControlPoints
		{
			get { return points; }
		}

		/// <summary>
		/// Gets or sets the first point of the link.
		/// </summary>
		public Point StartPoint
		{
			get { return points.Count > 0 ? points[0] : new Point(); }
			set
			{
				if (points.Count == 0)
					return;
				points[0] = value;
				UpdateFromPoints();
			}
		}

		/// <summary>
		/// Gets or sets the last point of the link.
		/// </summary>
		public Point EndPoint
		{
			get { return points.Count > 0 ? points[points.Count - 1] : new Point(); }
			set
			{
				if (points.Count == 0)
					return;
				points[points.Count - 1] = value;
				UpdateFromPoints();
			}
		}

		/// <summary>
		/// Gets or sets the number of segments of the link.
		/// </summary>
		public int SegmentCount
		{
			get { return segmentCount; }
			set { SetSegments(value); UpdateFromPoints(); }
		}

		/// <summary>
		/// Changes the number of segments, keeping the ends and spreading the inner points evenly.
		/// </summary>
		internal void SetSegments(int segments)
		{
			segments = Math.Max(1, segments);
			int count = PointCountFor(shape, segments);
			Point start = StartPoint;
			Point end = EndPoint;
			PointCollection newPoints = new PointCollection(count);
			newPoints[0] = start;
			newPoints[count - 1] = end;
			points = newPoints;
			segmentCount = segments;
			if (IsSelfLoop && originConnection != null && originConnection.Node != null &&
				!(originConnection.Node is DummyNode))
				ShapeImpl.ResetSelfLoopPoints(this, false);
			else
				ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
		}

		/// <summary>
		/// Gets or sets the kind of path of the link.
		/// </summary>
		public LinkShape Shape
		{
			get { return shape; }
			set
			{
				if (shape == value)
					return;
				shape = value;
				SetSegments(segmentCount);
				UpdateFromPoints();
			}
		}

		/// <summary>
		/// Replaces the path shape and the points of the link, without arranging the points.
		/// </summary>
		internal void ReplaceShapeAndPoints(LinkShape newShape, PointCollection newPoints)
		{
			shape = newShape;
			points = newPoints;
			segmentCount = SegmentsFor(newShape, newPoints.Count);
			UpdateFromPoints(false, true);
		}

		/// <summary>
		/// Replaces the path shape and the points of the link.
		/// </summary>
		public void SetPoints(LinkShape newShape, PointCollection newPoints)
		{
			ReplaceShapeAndPoints(newShape, newPoints);
		}

		/// <summary>
		/// Replaces the path shape and the points of the link (the routers' form).
		/// </summary>
		internal void SetPoints(LinkShape newShape, List<Point> newPoints)
		{
			SetPoints(newShape, new PointCollection(newPoints));
		}

		/// <summary>
		/// Replaces the control points of the link after its shape changed, keeping the indices
		/// of the anchor points its ends are bound to.
		/// </summary>
		internal void SetControlPointsPreservedIndex(PointCollection newPoints)
		{
			int origin = originAnchor;
			int destination = destinationAnchor;
			points = newPoints;
			segmentCount = SegmentsFor(shape, newPoints.Count);
			originAnchor = origin;
			destinationAnchor = destination;
			UpdateFromPoints(false, false);
		}

		/// <summary>
		/// Gives the link the route of another link between the same nodes (the layouts route
		/// one link of such a pair): its shape and points, reversed when it runs the other way.
		/// </summary>
		internal void AdaptTo(DiagramLink link)
		{
			PointCollection route = link.points.Clone();
			if (link.Origin == Destination && link.Destination == Origin && Origin != Destination)
				route = Reversed(route);
			ReplaceShapeAndPoints(link.shape, route);
		}

		/// <summary>
		/// Puts the route's points back in the link's direction when they run from its
		/// destination to its origin.
		/// </summary>
		internal void ReverseRouteSegments()
		{
			if (Origin == null || Destination == null || Origin == Destination || points.Count < 2)
				return;
			Point origin = Origin.GetCenter();
			Point destination = Destination.GetCenter();
			Point first = points[0];
			Point last = points[points.Count - 1];
			if ((first - destination).Length + (last - origin).Length < (first - origin).Length + (last - destination).Length)
				points = Reversed(points);
		}

		private static PointCollection Reversed(PointCollection route)
		{
			PointCollection result = new PointCollection(route.Count);
			for (int i = route.Count - 1; i >= 0; i--)
				result.Add(route[i]);
			return result;
		}

		/// <summary>
		/// Lays the link between its nodes again, its ends placed as the anchoring says (the
		/// layouts call it for the links they did not arrange).
		/// </summary>
		internal void RouteForAnchoringStyle(Anchoring anchoring)
		{
			ShapeImpl.ArrangePointsEvenly(this, anchoring);
			UpdateFromPoints(false, true);
		}

		/// <summary>
		/// Gets whether the user moved an inner segment of the cascading link, which the
		/// layouts then keep.
		/// </summary>
		internal bool IsMidSegmentMoved()
		{
			return midSegmentMoved && shape == LinkShape.Cascading;
		}

		/// <summary>
		/// Raises the diagram's LinkRouted event for the link.
		/// </summary>
		internal void RaiseRouted()
		{
			if (Parent != null)
				Parent.RaiseLinkRouted(this);
		}

		/// <summary>
		/// Sets the first and last points of the link, keeping the inner points.
		/// </summary>
		private void SetEnds(Point start, Point end)
		{
			points[0] = start;
			points[points.Count - 1] = end;
			ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
		}

		/// <summary>
		/// Spreads the control points evenly between the ends, or puts them back in their default
		/// form for self-loops and cascading links.
		/// </summary>
		internal void SetControlPoints(bool keepEnds)
		{
			if (IsSelfLoop && originConnection.Node != null && !(originConnection.Node is DummyNode))
				ShapeImpl.ResetSelfLoopPoints(this, false);
			else
				ShapeImpl.ArrangePointsEvenly(this, keepEnds ? Anchoring.Keep : Anchoring.Reassign);
		}

		/// <summary>
		/// Fills the control points when the link has fewer than its segments need.
		/// </summary>
		internal void EnsurePoints()
		{
			int count = PointCountFor(shape, segmentCount);
			if (points.Count == count)
				return;
			Point start = StartPoint;
			Point end = EndPoint;
			points = new PointCollection(count);
			points[0] = start;
			points[count - 1] = end;
			ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
		}

		/// <summary>
		/// Gets whether both ends of the link are connected to the same node.
		/// </summary>
		internal bool IsSelfLoop
		{
			get
			{
				return originConnection != null && destinationConnection != null &&
					originConnection.Node != null && originConnection.Node == destinationConnection.Node &&
					!(originConnection.Node is DummyNode);
			}
		}

		/// <summary>
		/// Gets the object that draws and edits the link's kind of path.
		/// </summary>
		internal LinkShapeBase ShapeImpl
		{
			get
			{
				switch (shape)
				{
					case LinkShape.Bezier: return BezierLinkShape.Instance;
					case LinkShape.Cascading: return CascadingLinkShape.Instance;
					case LinkShape.Spline: return SplineLinkShape.Instance;
					default: return PolylineLinkShape.Instance;
				}
			}
		}

		#endregion

		#region Cascading

		/// <summary>
		/// Gets or sets the orientation of the first segment of cascading links.
		/// </summary>
		public Orientation CascadeOrientation
		{
			get { return cascadeOrientation; }
			set
			{
				cascadeOrientation = value;
				if (shape == LinkShape.Cascading)
				{
					ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
					UpdateFromPoints();
				}
			}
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
		/// Gets whether the last segment of a cascading link is horizontal: segments alternate,
		/// so it is when the segment count is odd and the first is.
		/// </summary>
		internal bool CascadeEndHorizontal
		{
			get { return (points.Count % 2 == 0) == cascadeStartHorizontal; }
		}

		#endregion

		#region Connections

		/// <summary>
		/// Gets or sets the node the link starts from.
		/// </summary>
		public DiagramNode Origin
		{
			get { return originConnection != null ? originConnection.Node : null; }
			set
			{
				if (value == null)
					value = GetDummyNode();
				if (originConnection != null && originConnection.Node == value)
					return;
				SetOrigin(value, StartPoint);
			}
		}

		/// <summary>
		/// Gets or sets the node the link ends at.
		/// </summary>
		public DiagramNode Destination
		{
			get { return destinationConnection != null ? destinationConnection.Node : null; }
			set
			{
				if (value == null)
					value = GetDummyNode();
				if (destinationConnection != null && destinationConnection.Node == value)
					return;
				SetDestination(value, EndPoint);
			}
		}

		/// <summary>
		/// Gets or sets the connection of the link's start to its origin node.
		/// </summary>
		public ConnectionPoint OriginConnection
		{
			get { return originConnection; }
			set
			{
				if (originConnection != null && IsAdded)
					originConnection.RemoveLinkFromNode();
				originConnection = value;
				if (originConnection != null && IsAdded)
					originConnection.AddLinkToNode();
			}
		}

		/// <summary>
		/// Gets or sets the connection of the link's end to its destination node.
		/// </summary>
		public ConnectionPoint DestinationConnection
		{
			get { return destinationConnection; }
			set
			{
				if (destinationConnection != null && IsAdded)
					destinationConnection.RemoveLinkFromNode();
				destinationConnection = value;
				if (destinationConnection != null && IsAdded)
					destinationConnection.AddLinkToNode();
			}
		}

		internal ConnectionPoint GetOriginConnection() { return originConnection; }
		internal ConnectionPoint GetDestinationConnection() { return destinationConnection; }
		internal void SetOriginConnection(ConnectionPoint connection) { originConnection = connection; }
		internal void SetDestinationConnection(ConnectionPoint connection) { destinationConnection = connection; }
		internal ConnectionPoint GetOriginPointer() { return originConnection; }
		internal ConnectionPoint GetDestinationPointer() { return destinationConnection; }
		internal void SetOriginPointer(ConnectionPoint connection) { originConnection = connection; }
		internal void SetDestinationPointer(ConnectionPoint connection) { destinationConnection = connection; }

		/// <summary>
		/// Gets whether both ends of the link are connected to nodes.
		/// </summary>
		public bool IsConnected
		{
			get
			{
				return Origin != null && Destination != null &&
					!(Origin is DummyNode) && !(Destination is DummyNode);
			}
		}

		/// <summary>
		/// Connects the link to its end nodes, placing its ends on the nodes' borders.
		/// </summary>
		private void ConnectTo(DiagramNode origin, DiagramNode destination)
		{
			originConnection = origin.CreateConnectionPoint(this, origin.GetCenter(), false);
			destinationConnection = destination.CreateConnectionPoint(this, destination.GetCenter(), true);
			Point start = originConnection.GetInitialPoint();
			Point end = destinationConnection.GetInitialPoint();
			points[0] = start;
			points[points.Count - 1] = end;
			if (IsSelfLoop)
				ShapeImpl.ResetSelfLoopPoints(this, true);
			else
			{
				ShapeImpl.ArrangePointsEvenly(this, Anchoring.Reassign);
				ClipEndsToNodes();
			}
			UpdateFromPoints(false, true);
		}

		private void SetOrigin(DiagramNode node, Point point)
		{
			SetEnd(node, point, false);
		}

		private void SetDestination(DiagramNode node, Point point)
		{
			SetEnd(node, point, true);
		}

		/// <summary>
		/// Connects one end of the link to the node at the point; when the other end is connected
		/// too, the end is placed on the node and the inner points are arranged again.
		/// </summary>
		private void SetEnd(DiagramNode node, Point point, bool destination)
		{
			ConnectionPoint old = destination ? destinationConnection : originConnection;
			if (old != null && IsAdded)
				old.RemoveLinkFromNode();
			ConnectionPoint connection = node.CreateConnectionPoint(this, point, destination);
			if (destination)
				destinationConnection = connection;
			else
				originConnection = connection;
			if (IsAdded)
				connection.AddLinkToNode();
			ConnectionPoint other = destination ? originConnection : destinationConnection;
			if (other != null && !(node is DummyNode))
			{
				points[destination ? points.Count - 1 : 0] = connection.GetInitialPoint();
				if (IsSelfLoop)
					ShapeImpl.ResetSelfLoopPoints(this, false);
				else
				{
					ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
					ClipEndsToNodes();
				}
			}
			UpdateFromPoints(false, true);
		}

		/// <summary>
		/// Moves the ends of the link from the nodes' centers to their outlines, or to their
		/// nearest anchor points.
		/// </summary>
		private void ClipEndsToNodes()
		{
			if (points.Count < 2)
				return;
			if (originConnection != null && !(originConnection is DummyConnectionPoint) && originConnection.Node != null)
			{
				int index = -1;
				Point p = originConnection.Node.EffectiveAnchorPattern != null ?
					originConnection.Node.GetNearestAnchorPoint(points[0], true, this, false, ref index) : points[0];
				if (index >= 0)
				{
					originAnchor = index;
					points[0] = p;
				}
				else if (originConnection.CalculateIntersections())
					points[0] = originConnection.GetIntersection(originConnection.GetInitialPoint(), points[1]);
			}
			if (destinationConnection != null && !(destinationConnection is DummyConnectionPoint) && destinationConnection.Node != null)
			{
				int last = points.Count - 1;
				int index = -1;
				Point p = destinationConnection.Node.EffectiveAnchorPattern != null ?
					destinationConnection.Node.GetNearestAnchorPoint(points[last], true, this, true, ref index) : points[last];
				if (index >= 0)
				{
					destinationAnchor = index;
					points[last] = p;
				}
				else if (destinationConnection.CalculateIntersections())
					points[last] = destinationConnection.GetIntersection(destinationConnection.GetInitialPoint(), points[last - 1]);
			}
			if (shape == LinkShape.Cascading)
				ShapeImpl.UpdateRelatedToEndPoints(this);
		}

		/// <summary>
		/// Returns the node at the other end of the link.
		/// </summary>
		public DiagramNode GetOtherEnd(DiagramNode node)
		{
			return node == Origin ? Destination : Origin;
		}

		/// <summary>
		/// Gets or sets the index of the origin's anchor point the link starts from; -1 for none.
		/// </summary>
		public int OriginAnchor
		{
			get { return originAnchor; }
			set
			{
				SetOriginAnchor(value);
				if (originConnection != null && value >= 0)
				{
					points[0] = originConnection.GetAnchorPos(value);
					UpdateFromPoints(false, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the index of the destination's anchor point the link ends at; -1 for none.
		/// </summary>
		public int DestinationAnchor
		{
			get { return destinationAnchor; }
			set
			{
				SetDestinationAnchor(value);
				if (destinationConnection != null && value >= 0)
				{
					points[points.Count - 1] = destinationConnection.GetAnchorPos(value);
					UpdateFromPoints(false, true);
				}
			}
		}

		internal void SetOriginAnchor(int value) { originAnchor = value; }
		internal void SetDestinationAnchor(int value) { destinationAnchor = value; }

		/// <summary>
		/// Gets or sets the index of the origin's anchor pattern (table row) the link starts from.
		/// </summary>
		public int OriginIndex
		{
			get { return originIndex; }
			set { originIndex = value; }
		}

		/// <summary>
		/// Gets or sets the index of the destination's anchor pattern (table row) the link ends at.
		/// </summary>
		public int DestinationIndex
		{
			get { return destinationIndex; }
			set { destinationIndex = value; }
		}

		/// <summary>
		/// Gets or sets whether the start of the link can be moved to another node.
		/// </summary>
		public bool AllowMoveStart
		{
			get { return allowMoveStart; }
			set { allowMoveStart = value; }
		}

		/// <summary>
		/// Gets or sets whether the end of the link can be moved to another node.
		/// </summary>
		public bool AllowMoveEnd
		{
			get { return allowMoveEnd; }
			set { allowMoveEnd = value; }
		}

		/// <summary>
		/// Gets or sets whether a dragged end connects to the node under it.
		/// </summary>
		public bool AutoSnapToNode
		{
			get { return autoSnapToNode; }
			set { autoSnapToNode = value; }
		}

		/// <summary>
		/// Gets or sets whether the link keeps the shape of its path when its nodes move.
		/// </summary>
		public bool RetainForm
		{
			get { return retainForm; }
			set { retainForm = value; }
		}

		/// <summary>
		/// Gets or sets whether the ends of the link slide along the node outlines, pointing to
		/// each other, when the nodes move.
		/// </summary>
		public bool Dynamic
		{
			get { return dynamic; }
			set { dynamic = value; }
		}

		/// <summary>
		/// Gets or sets whether the link is routed around nodes when its nodes move.
		/// </summary>
		public bool AutoRoute
		{
			get { return autoRoute; }
			set
			{
				autoRoute = value;
				if (value && Parent != null)
					Route();
			}
		}

		/// <summary>
		/// Sets AutoRoute without routing the link (the layouts switch routing off while they
		/// write points).
		/// </summary>
		internal bool SilentAutoRoute
		{
			set { autoRoute = value; }
		}

		#endregion

		#region Updates

		/// <summary>
		/// Updates the link after its points changed.
		/// </summary>
		public void UpdateFromPoints()
		{
			UpdateFromPoints(true, true);
		}

		/// <summary>
		/// Updates the link after its points changed, and the attached nodes when updateGroups.
		/// </summary>
		public void UpdateFromPoints(bool updateGroups)
		{
			UpdateFromPoints(updateGroups, true);
		}

		/// <summary>
		/// Updates the link after its points changed: the relative positions of its ends in the
		/// nodes, its bounds, its crossings and its attached nodes.
		/// </summary>
		public void UpdateFromPoints(bool updateGroups, bool updateEnds)
		{
			UpdateFromPoints(updateGroups, updateEnds, true);
		}

		/// <summary>
		/// Updates the link after its points changed; invalidate repaints it.
		/// </summary>
		internal void UpdateFromPoints(bool updateGroups, bool updateEnds, bool invalidate)
		{
			segmentCount = SegmentsFor(shape, points.Count);
			if (updateEnds)
			{
				if (originConnection != null)
					originConnection.SaveEndRelative();
				if (destinationConnection != null)
					destinationConnection.SaveEndRelative();
			}
			ResetCrossings();
			if (updateGroups && SubordinateGroup != null)
				SubordinateGroup.UpdateAttachments();
			if (Parent != null)
				Parent.RaiseItemPositionChanged(this);
			if (invalidate)
			{
				RaiseTransformUpdated();
				Repaint(false);
			}
		}

		/// <summary>
		/// Moves the ends of the link with its nodes after they moved or changed size.
		/// </summary>
		internal void UpdateFromNodes()
		{
			UpdateFromNodes(true);
		}

		/// <summary>
		/// Moves the ends of the link with its nodes; the attached nodes follow when updateGroups.
		/// </summary>
		internal void UpdateFromNodes(bool updateGroups)
		{
			if (originConnection == null || destinationConnection == null || points.Count < 2)
				return;
			if (autoRoute && Parent != null && Parent.LinkRouter != null && !updatingFromNodes)
			{
				updatingFromNodes = true;
				try
				{
					Route();
				}
				finally
				{
					updatingFromNodes = false;
				}
				return;
			}

			Point oldStart = points[0];
			Point oldEnd = points[points.Count - 1];
			Point start = originConnection.GetRealignedEndPoint();
			Point end = destinationConnection.GetRealignedEndPoint();

			if (IsSelfLoop && !retainForm)
			{
				ShapeImpl.ResetSelfLoopPoints(this, false);
			}
			else if (retainForm || shape == LinkShape.Cascading)
			{
				Vector startDelta = start - oldStart;
				Vector endDelta = end - oldEnd;
				int last = points.Count - 1;
				for (int i = 1; i < last; i++)
				{
					double t = (double)i / last;
					points[i] = points[i] + startDelta * (1 - t) + endDelta * t;
				}
				points[0] = start;
				points[last] = end;
				if (shape == LinkShape.Cascading)
					ShapeImpl.UpdateRelatedToEndPoints(this);
			}
			else
			{
				points[0] = start;
				points[points.Count - 1] = end;
				if (segmentCount == 1 || shape == LinkShape.Bezier && segmentCount == 1)
					ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
			}

			if (dynamic && !IsSelfLoop)
			{
				ClipEndsToNodes();
			}

			UpdateFromPoints(updateGroups, false);
		}

		/// <summary>
		/// Routes the link around the nodes with the diagram's link router.
		/// </summary>
		public void Route()
		{
			if (Parent == null || Parent.LinkRouter == null || originConnection == null || destinationConnection == null)
				return;
			if (Parent.LinkRouter.RouteLink(this, originConnection, destinationConnection, false))
				UpdateFromPoints(true, true);
		}

		/// <summary>
		/// Forgets the segment data cached for a link that was just put in the diagram.
		/// </summary>
		internal void ResetOriginSegment()
		{
			crossings = null;
		}

		/// <summary>
		/// Forgets the crossings of the link with other links, so they are found again.
		/// </summary>
		internal void ResetCrossings()
		{
			crossings = null;
		}

		#endregion

		#region Crossings

		/// <summary>
		/// The places where a link crosses links drawn below it: for each segment, the segment's
		/// start, the pairs of points around each crossing and the segment's end.
		/// </summary>
		internal class Crossings
		{
			/// <summary>The points of the link the crossings were found for.</summary>
			public PointCollection FilteredPoints;

			/// <summary>A PointCollection for each segment of FilteredPoints.</summary>
			public ArrayList SegmentCrossings = new ArrayList();
		}

		/// <summary>
		/// Gets or sets whether the link is drawn with hops or breaks where it crosses other
		/// links.
		/// </summary>
		public bool DrawCrossings
		{
			get { return drawCrossings; }
			set { drawCrossings = value; Repaint(false); }
		}

		/// <summary>
		/// Returns where the link crosses the links below it in z-order.
		/// </summary>
		internal Crossings GetCrossings()
		{
			if (crossings != null)
				return crossings;

			Crossings result = new Crossings();
			PointCollection polyline = ShapeImpl.ConvertToPolyline(this).Clone();
			result.FilteredPoints = polyline;
			double radius = Parent != null ? Parent.CrossingRadius : 0;

			List<DiagramLink> below = new List<DiagramLink>();
			if (Parent != null)
			{
				foreach (DiagramLink other in Parent.Links)
					if (other != this && other.Visible && other.ZIndex < ZIndex)
						below.Add(other);
			}

			for (int i = 0; i < polyline.Count - 1; i++)
			{
				Point a = polyline[i];
				Point b = polyline[i + 1];
				double length = Utilities.Distance(a, b);
				List<double> hits = new List<double>();
				foreach (DiagramLink other in below)
				{
					PointCollection otherPoints = other.ShapeImpl.ConvertToPolyline(other);
					for (int j = 0; j < otherPoints.Count - 1; j++)
					{
						Point hit;
						if (Utilities.SegmentIntersection(a, b, otherPoints[j], otherPoints[j + 1], out hit))
						{
							double d = Utilities.Distance(a, hit);
							if (d > radius && d < length - radius)
								hits.Add(d);
						}
					}
				}
				hits.Sort();

				PointCollection segment = new PointCollection(0);
				segment.Add(a);
				double lastEnd = 0;
				foreach (double d in hits)
				{
					if (d - radius < lastEnd)
						continue;
					segment.Add(PointAt(a, b, d - radius));
					segment.Add(PointAt(a, b, d + radius));
					lastEnd = d + radius;
				}
				segment.Add(b);
				result.SegmentCrossings.Add(segment);
			}

			crossings = result;
			return result;
		}

		private static Point PointAt(Point a, Point b, double distance)
		{
			double length = Utilities.Distance(a, b);
			if (length == 0)
				return a;
			return a + (b - a) * (distance / length);
		}

		#endregion

		#region Arrowheads

		/// <summary>
		/// Gets or sets the shape drawn at the end of the link.
		/// </summary>
		public Shape HeadShape
		{
			get { return headShape; }
			set { headShape = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the shape drawn at the start of the link.
		/// </summary>
		public Shape BaseShape
		{
			get { return baseShape; }
			set { baseShape = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the shape drawn in the middle of each segment.
		/// </summary>
		public Shape IntermediateShape
		{
			get { return intermediateShape; }
			set { intermediateShape = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the size of the head shape.
		/// </summary>
		public double HeadShapeSize
		{
			get { return headShapeSize; }
			set { headShapeSize = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the size of the base shape.
		/// </summary>
		public double BaseShapeSize
		{
			get { return baseShapeSize; }
			set { baseShapeSize = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the size of the intermediate shapes.
		/// </summary>
		public double IntermediateShapeSize
		{
			get { return intermediateShapeSize; }
			set { intermediateShapeSize = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the pen of the arrowheads; null builds one from the HeadStroke properties.
		/// </summary>
		public Pen HeadPen
		{
			get { return headPen; }
			set { headPen = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the brush of the arrowheads' outline; null uses the link's stroke.
		/// </summary>
		public Brush HeadStroke
		{
			get { return headStroke; }
			set { SetValue(HeadStrokeProperty, value); }
		}

		/// <summary>Identifies the HeadStroke dependency property (styles set it).</summary>
		public static readonly DependencyProperty HeadStrokeProperty = DependencyProperty.Register(
			"HeadStroke", typeof(Brush), typeof(DiagramLink),
			new PropertyMetadata(null, OnHeadStrokeChanged));

		private static void OnHeadStrokeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramLink link = (DiagramLink)d;
			link.headStroke = (Brush)e.NewValue;
			link.Repaint(false);
		}

		/// <summary>
		/// Gets or sets the thickness of the arrowheads' outline; 0 uses the link's.
		/// </summary>
		public double HeadStrokeThickness
		{
			get { return headStrokeThickness; }
			set { headStrokeThickness = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets the dash style of the arrowheads' outline.
		/// </summary>
		public DashStyle HeadStrokeDashStyle
		{
			get { return headStrokeDashStyle; }
			set { headStrokeDashStyle = value; Repaint(false); }
		}

		/// <summary>
		/// Returns the pen the arrowheads are drawn with.
		/// </summary>
		internal Pen GetHeadPen()
		{
			if (headPen != null)
				return headPen;
			Pen pen = CreatePen();
			if (headStroke != null || headStrokeThickness > 0 || headStrokeDashStyle != null)
			{
				pen = pen.Clone();
				if (headStroke != null)
					pen.Brush = headStroke;
				if (headStrokeThickness > 0)
					pen.Thickness = headStrokeThickness;
				if (headStrokeDashStyle != null)
					pen.DashStyle = headStrokeDashStyle;
			}
			else
				pen.DashStyle = DashStyles.Solid;
			return pen;
		}

		/// <summary>
		/// Draws an arrowhead shape: the shape's point given in percent (50, 0 is the middle of
		/// its top side) is put at the tip, and the shape turned to point from the other point
		/// to the tip, scaled to the size.
		/// </summary>
		internal static void DrawArrowhead(DrawingContext graphics, Pen pen, Brush brush, Shape shape,
			Point shapePoint, Point tip, Point from, double size)
		{
			if (shape == null || size <= 0)
				return;
			Vector direction = tip - from;
			double angle = direction.Length == 0 ? 0 : Math.Atan2(direction.Y, direction.X) * 180 / Math.PI;
			// the shape's top side points up (-Y); turn it to point along the direction
			double rotation = angle + 90;
			Rect rect = new Rect(-shapePoint.X * size / 100, -shapePoint.Y * size / 100, size, size);
			PathGeometry geometry = shape.CreateGeometry(rect, 0);
			TransformGroup transform = new TransformGroup();
			transform.Children.Add(new RotateTransform(rotation));
			transform.Children.Add(new TranslateTransform(tip.X, tip.Y));
			graphics.PushTransform(transform);
			graphics.DrawGeometry(brush, pen, geometry);
			shape.DrawDecorations(graphics, pen, rect, 0);
			graphics.Pop();
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Gets or sets how the text of the link is placed.
		/// </summary>
		public LinkTextStyle TextStyle
		{
			get { return textStyle; }
			set { textStyle = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets how the selection handles of the link look.
		/// </summary>
		public HandlesStyle HandlesStyle
		{
			get { return handlesStyle; }
			set { handlesStyle = value; Repaint(false); }
		}

		/// <summary>
		/// Gets or sets whether the link is drawn by the DrawLink event.
		/// </summary>
		public CustomDraw CustomDraw
		{
			get { return customDraw; }
			set { customDraw = value; Repaint(false); }
		}

		#endregion

		#region Geometry

		/// <summary>
		/// Returns the bounding rectangle of the link's control points.
		/// </summary>
		public override Rect GetBounds()
		{
			if (points.Count == 0)
				return Rect.Empty;
			return ShapeImpl.GetBounds(this, false);
		}

		/// <summary>
		/// Returns the rectangle that must be redrawn when the link changes, arrowheads and text
		/// included.
		/// </summary>
		public override Rect GetRepaintRect(bool includeConnected)
		{
			Rect rect = ShapeImpl.GetBounds(this, true);
			double inflate = Math.Max(headShapeSize, Math.Max(baseShapeSize, intermediateShapeSize)) +
				Constants.GetInflation(MeasureUnit);
			rect.Inflate(inflate, inflate);
			return rect;
		}

		/// <summary>
		/// Returns the distance of a point to the link's path.
		/// </summary>
		public double DistanceToPoint(Point point)
		{
			return ShapeImpl.DistanceToLink(this, point);
		}

		/// <summary>
		/// Returns whether the point lies on the link, within the diagram's hit distance.
		/// </summary>
		public override bool ContainsPoint(Point point)
		{
			double distance = Parent != null ? Parent.LinkHitDistance : 0;
			if (distance <= 0)
				distance = Constants.GetLineHitTest(MeasureUnit);
			return DistanceToPoint(point) <= Math.Max(distance, StrokeThickness / 2);
		}

		/// <summary>
		/// Returns whether the link's path intersects the rectangle.
		/// </summary>
		public bool Intersects(Rect rect)
		{
			return Utilities.PolylineIntersectsRect(rect, ShapeImpl.ConvertToPolyline(this));
		}

		/// <summary>
		/// Returns whether the link crosses the bounds of a node.
		/// </summary>
		public bool Intersects(DiagramNode node)
		{
			return Intersects(node.Bounds);
		}

		/// <summary>
		/// Returns the middle of the link's longest segment, where its text is drawn.
		/// </summary>
		internal Point GetTextPosition(out double angle)
		{
			angle = 0;
			int best = 0;
			double bestLength = -1;
			for (int i = 0; i < segmentCount; i++)
			{
				double length = ShapeImpl.SegmentLength(this, SegmentStartIndex(i));
				if (length > bestLength)
				{
					bestLength = length;
					best = i;
				}
			}
			if (textStyle == LinkTextStyle.Center)
				best = (segmentCount - 1) / 2;
			int index = SegmentStartIndex(best);
			Point center = ShapeImpl.SegmentCenter(this, index);
			if (textStyle == LinkTextStyle.Rotate || textStyle == LinkTextStyle.Follow)
			{
				Point a = points[index];
				Point b = points[Math.Min(index + (shape == LinkShape.Bezier ? 3 : 1), points.Count - 1)];
				angle = Math.Atan2(b.Y - a.Y, b.X - a.X) * 180 / Math.PI;
				if (angle > 90)
					angle -= 180;
				else if (angle < -90)
					angle += 180;
			}
			return center;
		}

		private int SegmentStartIndex(int segment)
		{
			return shape == LinkShape.Bezier ? 3 * segment : segment;
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Draws the link; the presenter places it at the link's bounds, so the path is moved
		/// back to diagram coordinates.
		/// </summary>
		public override void Draw(DrawingContext graphics, RenderOptions options)
		{
			Rect bounds = GetBounds();
			if (bounds.IsEmpty)
				return;
			graphics.PushTransform(new TranslateTransform(-bounds.X, -bounds.Y));
			DrawLocal(graphics, options);
			graphics.Pop();
		}

		/// <summary>
		/// Draws the link in diagram coordinates.
		/// </summary>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			if (points.Count < 2)
				return;

			if (customDraw == CustomDraw.Full && Parent != null)
			{
				Parent.RaiseDrawLink(new DrawLinkEventArgs(this, graphics, GetBounds()));
				return;
			}

			Pen pen = CreatePen();
			LinkShapeBase impl = ShapeImpl;
			impl.Draw(this, points, graphics, pen);

			Pen headPen = GetHeadPen();
			Brush fill = Brush;
			int last = points.Count - 1;
			DrawArrowhead(graphics, headPen, fill, headShape, new Point(50, 0), points[last], points[last - 1], headShapeSize);
			DrawArrowhead(graphics, headPen, fill, baseShape, new Point(50, 0), points[0], points[1], baseShapeSize);
			if (intermediateShape != null)
			{
				for (int i = 0; i < segmentCount; i++)
					impl.DrawIntermediateShape(graphics, intermediateShape, intermediateShapeSize, this,
						points, SegmentStartIndex(i), headPen, fill);
			}

			string text = Text;
			if (!string.IsNullOrEmpty(text) && Parent != null)
			{
				double angle;
				Point center = GetTextPosition(out angle);
				Size size = Diagram.MeasureTextStatic(text, this, double.MaxValue, MeasureUnit);
				Rect textRect = new Rect(center.X - size.Width / 2, center.Y - size.Height / 2, size.Width, size.Height);
				if (angle != 0)
					graphics.PushTransform(new RotateTransform(angle, center.X, center.Y));
				Parent.DrawStyledText(graphics, text, this, textRect);
				if (angle != 0)
					graphics.Pop();
			}

			if (customDraw != CustomDraw.None && customDraw != CustomDraw.Full && Parent != null)
				Parent.RaiseDrawLink(new DrawLinkEventArgs(this, graphics, GetBounds()));
		}

		/// <summary>
		/// Draws the handles of the link's control points.
		/// </summary>
		public override void DrawHandles(DrawingContext graphics, HandlesVisualStyle style)
		{
			if (handlesStyle == HandlesStyle.Invisible)
				return;
			Rect bounds = GetBounds();
			double size = Parent != null ? Parent.AdjustmentHandlesSize : Constants.GetMarkSize(MeasureUnit);
			graphics.PushTransform(new TranslateTransform(-bounds.X, -bounds.Y));
			LinkShapeBase impl = ShapeImpl;
			for (int i = 0; i < points.Count; i++)
			{
				Point p = points[i];
				Rect rc = new Rect(p.X - size / 2, p.Y - size / 2, size, size);
				impl.DrawHandle(graphics, style.HandleBrush, style.HandlePen, rc, i);
			}
			graphics.Pop();
		}

		#endregion

		#region Interaction

		/// <summary>
		/// Returns the handle of the control point at the point, or null.
		/// </summary>
		public override AdjustmentHandle HitTestHandle(Point point, double distance)
		{
			if (Locked)
				return null;
			for (int i = points.Count - 1; i >= 0; i--)
			{
				if (Utilities.Distance(point, points[i]) <= distance)
					return new LinkAdjustmentHandle(i);
			}
			int segment = 0;
			if (ShapeImpl.DistanceToLink(this, point, ref segment) <= distance && !autoRoute)
				return new LinkAdjustmentHandle(-1);
			return null;
		}

		/// <summary>Called when the user starts drawing the link.</summary>
		protected internal override void StartCreate(Point org)
		{
			if (originConnection == null)
				originConnection = GetDummyNode().CreateConnectionPoint(this, org, false);
			points = new PointCollection(PointCountFor(shape, segmentCount));
			for (int i = 0; i < points.Count; i++)
				points[i] = org;
			destinationConnection = GetDummyNode().CreateConnectionPoint(this, org, true);
			createTarget = null;
		}

		/// <summary>Called while the user draws the link.</summary>
		protected internal override void UpdateCreate(Point current)
		{
			createTarget = FindTarget(current, true);
			points[points.Count - 1] = current;
			if (originConnection != null && !(originConnection.Node is DummyNode) && Origin != createTarget)
			{
				points[0] = originConnection.GetInitialPoint();
				if (originConnection.CalculateIntersections() && !originConnection.Node.ContainsPoint(current))
					points[0] = originConnection.GetIntersection(points[0], current);
			}
			ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
			ResetCrossings();
			RaiseTransformUpdated();
			Repaint(false);
		}

		/// <summary>Called when the user finishes drawing the link.</summary>
		protected internal override void CompleteCreate(Point end)
		{
			DiagramNode target = FindTarget(end, true);
			points[points.Count - 1] = end;
			if (target != null)
			{
				destinationConnection = target.CreateConnectionPoint(this, end, true);
				if (IsSelfLoop)
					ShapeImpl.ResetSelfLoopPoints(this, true);
				else
				{
					ShapeImpl.ArrangePointsEvenly(this, Anchoring.Keep);
					ClipEndsToNodes();
				}
			}
			else
			{
				destinationConnection = GetDummyNode().CreateConnectionPoint(this, end, true);
			}
			UpdateFromPoints(false, true);
			if (autoRoute)
				Route();
		}

		/// <summary>Returns whether the link can be created ending at the point.</summary>
		protected internal override bool AllowCreate(Point current, InteractionState ist)
		{
			Diagram diagram = Parent;
			if (diagram == null)
				return true;
			DiagramNode target = FindTarget(current, true);
			bool originIsNode = originConnection != null && !(originConnection.Node is DummyNode);
			if ((target == null || !originIsNode) && !diagram.AllowUnconnectedLinks)
				return false;
			if (target != null && target == Origin && !diagram.AllowSelfLoops)
				return false;
			return true;
		}

		/// <summary>
		/// Returns the node under the point that can take the link's end, or null.
		/// </summary>
		private DiagramNode FindTarget(Point point, bool incoming)
		{
			if (Parent == null)
				return null;
			DiagramNode found = null;
			foreach (DiagramNode node in Parent.GetNodesAt(point, 0))
			{
				if (node is DummyNode || !node.Visible || node.Locked && false)
					continue;
				if (incoming ? !node.AllowIncomingLinks : !node.AllowOutgoingLinks)
					continue;
				found = node;
				break;
			}
			return found;
		}

		/// <summary>Called when the user starts moving a control point of the link.</summary>
		protected internal override void StartModify(Point org, AdjustmentHandle handle, InteractionState ist)
		{
			base.StartModify(org, handle, ist);
			modifyStart = org;
			modifyPoints = points.Clone();
			modifyIndex = handle != null ? handle.GetPointIndex() : -1;
			modifyHandle = handle;
			if (modifyIndex == -1 && ist != null && ist.AdjustmentHandle == null)
				modifyIndex = -1;
			modifyOrigin = originConnection;
			modifyDestination = destinationConnection;
			modifyOriginAnchor = originAnchor;
			modifyDestinationAnchor = destinationAnchor;
			modifyCascadeStart = cascadeStartHorizontal;
			modifyDX = modifyDY = 0;

			// dragging a segment of a polyline splits it at the point when allowed
			if (modifyIndex == -1 && Parent != null && Parent.AllowSplitLinks && shape != LinkShape.Cascading)
			{
				int segment = 0;
				ShapeImpl.DistanceToLink(this, org, ref segment);
				int inserted = ShapeImpl.SplitLinkSegment(this, segment, org);
				if (inserted > 0)
				{
					modifyIndex = inserted;
					modifyPoints = points.Clone();
					if (ist != null)
						ist.SetHandleIndex(new LinkAdjustmentHandle(inserted));
					Parent.RaiseLinkSplit(this);
				}
			}
		}

		/// <summary>Called while the user moves a control point of the link.</summary>
		protected internal override void UpdateModify(Point current, InteractionState ist)
		{
			int last = points.Count - 1;
			if (modifyIndex < 0 || modifyIndex > last)
			{
				// the whole link moves
				Vector delta = current - modifyStart;
				for (int i = 0; i <= last && i < modifyPoints.Count; i++)
					points[i] = modifyPoints[i] + delta;
				UpdateFromPoints(false, false);
				return;
			}

			Point previous = points[modifyIndex];
			modifyDX = current.X - previous.X;
			modifyDY = current.Y - previous.Y;

			if (modifyIndex == 0 || modifyIndex == last)
			{
				bool start = modifyIndex == 0;
				if (start ? !allowMoveStart : !allowMoveEnd)
					return;
				points[modifyIndex] = current;
				ShapeImpl.UpdateRelatedPoints(this, modifyIndex, current, ist);
				ShapeImpl.UpdateRelatedToEndPoints(this);
			}
			else
			{
				if (!ShapeImpl.AllowInnerPointModification(this, modifyIndex))
					return;
				points[modifyIndex] = current;
				ShapeImpl.UpdateRelatedPoints(this, modifyIndex, current, ist);
			}
			UpdateFromPoints(false, false);
		}

		/// <summary>Called when the user finishes moving a control point of the link.</summary>
		protected internal override void CompleteModify(Point end, InteractionState ist)
		{
			UpdateModify(end, ist);
			int last = points.Count - 1;
			if (shape == LinkShape.Cascading && modifyIndex > 0 && modifyIndex < last)
				midSegmentMoved = true;
			if (modifyIndex == 0 || modifyIndex == last)
			{
				bool incoming = modifyIndex == last;
				DiagramNode target = FindTarget(points[modifyIndex], incoming);
				ConnectionPoint current = incoming ? destinationConnection : originConnection;
				if (target == null)
					target = GetDummyNode();
				if (current == null || current.LinkChanges(target, points[modifyIndex]))
				{
					if (current != null && IsAdded)
						current.RemoveLinkFromNode();
					ConnectionPoint connection = target.CreateConnectionPoint(this, points[modifyIndex], incoming);
					if (incoming)
						destinationConnection = connection;
					else
						originConnection = connection;
					if (IsAdded)
						connection.AddLinkToNode();
				}
				ConnectionPoint finalConnection = incoming ? destinationConnection : originConnection;
				if (!(finalConnection is DummyConnectionPoint))
				{
					int anchor = -1;
					points[modifyIndex] = finalConnection.Node.GetNearestAnchorPoint(points[modifyIndex], true, this, incoming, ref anchor);
					if (anchor != (incoming ? destinationAnchor : originAnchor) && Parent != null)
						Parent.RaiseAnchorChanged(this, finalConnection.Node, anchor, incoming);
					if (incoming)
						destinationAnchor = anchor;
					else
						originAnchor = anchor;
				}
			}
			else if (modifyIndex > 0 && Parent != null && Parent.AllowSplitLinks)
			{
				ShapeImpl.MergeLinkSegments(this, modifyIndex);
			}
			UpdateFromPoints(true, true);
			if (autoRoute)
				Route();
		}

		/// <summary>Restores the link as it was before the modification started.</summary>
		internal override void CancelModify(InteractionState ist)
		{
			if (modifyPoints != null)
			{
				points = modifyPoints;
				originConnection = modifyOrigin;
				destinationConnection = modifyDestination;
				originAnchor = modifyOriginAnchor;
				destinationAnchor = modifyDestinationAnchor;
				cascadeStartHorizontal = modifyCascadeStart;
				modifyPoints = null;
				UpdateFromPoints(true, true);
			}
			base.CancelModify(ist);
		}

		/// <summary>
		/// Called by the diagram when the link is put in it: the end nodes list the link.
		/// </summary>
		protected internal override void OnAdd()
		{
			base.OnAdd();
			if (originConnection != null)
				originConnection.AddLinkToNode();
			if (destinationConnection != null)
				destinationConnection.AddLinkToNode();
		}

		#endregion

		#region State

		/// <inheritdoc/>
		protected internal override DiagramItemState CreateState()
		{
			return new DiagramLinkState();
		}

		/// <inheritdoc/>
		protected internal override void SaveState(DiagramItemState state)
		{
			base.SaveState(state);
			DiagramLinkState s = (DiagramLinkState)state;
			s.Points = points.Clone();
			s.Shape = shape;
			s.OriginConnection = originConnection;
			s.DestinationConnection = destinationConnection;
			s.OriginAnchor = originAnchor;
			s.DestinationAnchor = destinationAnchor;
			s.CascadeStartHorizontal = cascadeStartHorizontal;
			s.OriginRelative = originConnection != null ? originConnection.RelativePosition : new Point();
			s.DestinationRelative = destinationConnection != null ? destinationConnection.RelativePosition : new Point();
		}

		/// <inheritdoc/>
		protected internal override void RestoreState(DiagramItemState state)
		{
			base.RestoreState(state);
			DiagramLinkState s = state as DiagramLinkState;
			if (s == null)
				return;
			if (originConnection != s.OriginConnection)
			{
				if (originConnection != null && IsAdded)
					originConnection.RemoveLinkFromNode();
				originConnection = s.OriginConnection;
				if (originConnection != null && IsAdded)
					originConnection.AddLinkToNode();
			}
			if (destinationConnection != s.DestinationConnection)
			{
				if (destinationConnection != null && IsAdded)
					destinationConnection.RemoveLinkFromNode();
				destinationConnection = s.DestinationConnection;
				if (destinationConnection != null && IsAdded)
					destinationConnection.AddLinkToNode();
			}
			shape = s.Shape;
			points = s.Points.Clone();
			originAnchor = s.OriginAnchor;
			destinationAnchor = s.DestinationAnchor;
			cascadeStartHorizontal = s.CascadeStartHorizontal;
			UpdateFromPoints(true, false);
			if (originConnection != null)
				originConnection.RelativePosition = s.OriginRelative;
			if (destinationConnection != null)
				destinationConnection.RelativePosition = s.DestinationRelative;
		}

		#endregion

		#region Persistence

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteEnum(shape, "Shape", xmlElement);
			context.WritePointCoordinates(points, "Points", xmlElement);
			context.WriteItemReference(Origin is DummyNode ? null : Origin, "Origin", xmlElement);
			context.WriteItemReference(Destination is DummyNode ? null : Destination, "Destination", xmlElement);
			context.WriteInt(originAnchor, "OriginAnchor", xmlElement);
			context.WriteInt(destinationAnchor, "DestinationAnchor", xmlElement);
			context.WriteInt(originIndex, "OriginIndex", xmlElement);
			context.WriteInt(destinationIndex, "DestinationIndex", xmlElement);
			context.WriteBool(autoRoute, "AutoRoute", xmlElement);
			context.WriteBool(retainForm, "RetainForm", xmlElement);
			context.WriteBool(dynamic, "Dynamic", xmlElement);
			context.WriteBool(cascadeStartHorizontal, "CascadeStartHorizontal", xmlElement);
			context.WriteEnum(cascadeOrientation, "CascadeOrientation", xmlElement);
			context.WriteEnum(textStyle, "TextStyle", xmlElement);
			context.WriteDouble(headShapeSize, "HeadShapeSize", xmlElement);
			context.WriteDouble(baseShapeSize, "BaseShapeSize", xmlElement);
			context.WriteDouble(intermediateShapeSize, "IntermediateShapeSize", xmlElement);
			WriteShape(headShape, "HeadShape", xmlElement, context);
			WriteShape(baseShape, "BaseShape", xmlElement, context);
			WriteShape(intermediateShape, "IntermediateShape", xmlElement, context);
			if (headStroke != null)
				context.WriteBrush(headStroke, "HeadStroke", xmlElement);
			context.WriteDouble(headStrokeThickness, "HeadStrokeThickness", xmlElement);
		}

		private static void WriteShape(Shape shape, string name, XmlElement parent, XmlPersistContext context)
		{
			if (shape == null)
				return;
			shape.SaveToXml(context.AddChildElement(name, parent), context);
		}

		private static Shape ReadShape(string name, XmlElement parent, XmlPersistContext context)
		{
			XmlElement element = context.SelectNode(parent, name);
			return element != null ? IxvoTran.Diagramming.Wpf.Shape.LoadFromXml(element, context) : null;
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			shape = (LinkShape)context.ReadEnum("Shape", xmlElement, LinkShape.Polyline);
			PointCollection loaded = context.ReadPointCollection("Points", xmlElement);
			if (loaded != null && loaded.Count >= 2)
				points = loaded;
			segmentCount = SegmentsFor(shape, points.Count);

			XmlElement originElement = context.SelectNode(xmlElement, "Origin");
			XmlElement destinationElement = context.SelectNode(xmlElement, "Destination");
			DiagramNode origin = originElement != null ? context.ReadItemReference(originElement) as DiagramNode : null;
			DiagramNode destination = destinationElement != null ? context.ReadItemReference(destinationElement) as DiagramNode : null;
			originConnection = (origin ?? GetDummyNode()).CreateConnectionPoint(this, StartPoint, false);
			destinationConnection = (destination ?? GetDummyNode()).CreateConnectionPoint(this, EndPoint, true);

			originAnchor = context.ReadInt("OriginAnchor", xmlElement, -1);
			destinationAnchor = context.ReadInt("DestinationAnchor", xmlElement, -1);
			originIndex = context.ReadInt("OriginIndex", xmlElement, -1);
			destinationIndex = context.ReadInt("DestinationIndex", xmlElement, -1);
			autoRoute = context.ReadBool("AutoRoute", xmlElement, false);
			retainForm = context.ReadBool("RetainForm", xmlElement, false);
			dynamic = context.ReadBool("Dynamic", xmlElement, false);
			cascadeStartHorizontal = context.ReadBool("CascadeStartHorizontal", xmlElement, true);
			cascadeOrientation = (Orientation)context.ReadEnum("CascadeOrientation", xmlElement, Orientation.Auto);
			textStyle = (LinkTextStyle)context.ReadEnum("TextStyle", xmlElement, LinkTextStyle.Center);
			headShapeSize = context.ReadDouble("HeadShapeSize", xmlElement, headShapeSize);
			baseShapeSize = context.ReadDouble("BaseShapeSize", xmlElement, baseShapeSize);
			intermediateShapeSize = context.ReadDouble("IntermediateShapeSize", xmlElement, intermediateShapeSize);
			headShape = ReadShape("HeadShape", xmlElement, context);
			baseShape = ReadShape("BaseShape", xmlElement, context);
			intermediateShape = ReadShape("IntermediateShape", xmlElement, context);
			if (context.SelectNode(xmlElement, "HeadStroke") != null)
				headStroke = context.ReadBrush("HeadStroke", xmlElement);
			headStrokeThickness = context.ReadDouble("HeadStrokeThickness", xmlElement, 0);
			UpdateFromPoints(false, true);
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj["shape"] = context.WriteEnum(shape);
			obj["segmentCount"] = new JsonValue(segmentCount);
			obj["autoRoute"] = new JsonValue(autoRoute);
			obj["retainForm"] = new JsonValue(retainForm);
			obj["dynamic"] = new JsonValue(dynamic);
			obj["cascadeStartHorizontal"] = new JsonValue(cascadeStartHorizontal);
			obj["headShapeSize"] = new JsonValue(headShapeSize);
			obj["baseShapeSize"] = new JsonValue(baseShapeSize);
			obj["intermediateShapeSize"] = new JsonValue(intermediateShapeSize);
			if (headShape != null)
				obj["headShape"] = context.WriteShape(headShape);
			if (baseShape != null)
				obj["baseShape"] = context.WriteShape(baseShape);
			if (intermediateShape != null)
				obj["intermediateShape"] = context.WriteShape(intermediateShape);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("autoRoute") != null)
				autoRoute = (bool)obj.GetValue("autoRoute");
			if (obj.GetValue("retainForm") != null)
				retainForm = (bool)obj.GetValue("retainForm");
			if (obj.GetValue("dynamic") != null)
				dynamic = (bool)obj.GetValue("dynamic");
			if (obj.GetValue("cascadeStartHorizontal") != null)
				cascadeStartHorizontal = (bool)obj.GetValue("cascadeStartHorizontal");
			if (obj.GetValue("headShapeSize") != null)
				headShapeSize = (double)obj.GetValue("headShapeSize");
			if (obj.GetValue("baseShapeSize") != null)
				baseShapeSize = (double)obj.GetValue("baseShapeSize");
			if (obj.GetValue("intermediateShapeSize") != null)
				intermediateShapeSize = (double)obj.GetValue("intermediateShapeSize");
			if (obj.GetValue("headShape") != null)
				headShape = context.ReadShape(obj.GetValue("headShape"));
			if (obj.GetValue("baseShape") != null)
				baseShape = context.ReadShape(obj.GetValue("baseShape"));
			if (obj.GetValue("intermediateShape") != null)
				intermediateShape = context.ReadShape(obj.GetValue("intermediateShape"));
		}

		#endregion

		#region Fields

		private PointCollection points;
		private int segmentCount = 1;
		private LinkShape shape = LinkShape.Polyline;
		private ConnectionPoint originConnection;
		private ConnectionPoint destinationConnection;
		private DiagramNode ownDummy;
		private int originAnchor = -1;
		private int destinationAnchor = -1;
		private int originIndex = -1;
		private int destinationIndex = -1;
		private Shape headShape;
		private Shape baseShape;
		private Shape intermediateShape;
		private double headShapeSize = 5;
		private double baseShapeSize = 5;
		private double intermediateShapeSize = 5;
		private Pen headPen;
		private Brush headStroke;
		private double headStrokeThickness;
		private DashStyle headStrokeDashStyle;
		private bool autoRoute;
		private bool midSegmentMoved;
		private bool retainForm;
		private bool dynamic;
		private bool drawCrossings = true;
		private bool allowMoveStart = true;
		private bool allowMoveEnd = true;
		private bool autoSnapToNode;
		private Orientation cascadeOrientation = Orientation.Auto;
		private bool cascadeStartHorizontal = true;
		private LinkTextStyle textStyle = LinkTextStyle.Center;
		private HandlesStyle handlesStyle = HandlesStyle.SquareHandles;
		private CustomDraw customDraw = CustomDraw.None;
		private Crossings crossings;
		private DiagramNode createTarget;
		private bool updatingFromNodes;

		// the modification in progress, read by the link shapes
		internal int modifyIndex = -1;
		internal AdjustmentHandle modifyHandle;
		internal double modifyDX;
		internal double modifyDY;
		private Point modifyStart;
		private PointCollection modifyPoints;
		private ConnectionPoint modifyOrigin;
		private ConnectionPoint modifyDestination;
		private int modifyOriginAnchor;
		private int modifyDestinationAnchor;
		private bool modifyCascadeStart;

		#endregion
	}

	/// <summary>
	/// Holds the state of a link an undoable command restores: its points, ends and anchors.
	/// </summary>
	public class DiagramLinkState : DiagramItemState
	{
		internal PointCollection Points;
		internal LinkShape Shape;
		internal ConnectionPoint OriginConnection;
		internal ConnectionPoint DestinationConnection;
		internal int OriginAnchor;
		internal int DestinationAnchor;
		internal bool CascadeStartHorizontal;
		internal Point OriginRelative;
		internal Point DestinationRelative;
	}

	/// <summary>
	/// Copies connection points for links copied by the diagram.
	/// </summary>
	internal static class ConnectionPointCopies
	{
		/// <summary>
		/// Returns a connection of the copied link to the node, at the same relative position.
		/// </summary>
		internal static ConnectionPoint CloneFor(this ConnectionPoint connection, DiagramLink link, DiagramNode node)
		{
			if (node is DummyNode || connection is DummyConnectionPoint)
			{
				bool incoming = connection.Link != null && connection.Link.GetDestinationConnection() == connection;
				Point p = incoming ? link.EndPoint : link.StartPoint;
				ConnectionPoint dummy = node.CreateConnectionPoint(link, p, incoming);
				dummy.RelativePosition = connection.RelativePosition;
				return dummy;
			}
			return connection.CopyForNode(link, node);
		}

		/// <summary>
		/// Returns a connection of a pasted link to the copied node.
		/// </summary>
		internal static ConnectionPoint FinishClone(this ConnectionPoint connection, DiagramLink link, DiagramNode node)
		{
			return CloneFor(connection, link, node);
		}
	}
}
