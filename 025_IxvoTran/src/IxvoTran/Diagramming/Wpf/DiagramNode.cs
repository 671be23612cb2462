using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	// DiagramNode stands in no WPF copy (139 holds the Silverlight one, 099 the GDI+ port);
	// written from its WPF callers and subclasses: ConnectionPoint and the link routers (the
	// link lists, percent positions, anchor patterns and points, side midpoints and bounds tests
	// that ConnectionPoint calls), the controllers and InteractionState (creation, modification,
	// handles), the presenters (drawing, anchors), FreeFormNode/DiagramNodeAdapter (the
	// overridables) and the fluent extensions (the public properties). The geometry follows
	// 099's GDI+ port.
	/// <summary>
	/// The base class of the diagram nodes.
	/// </summary>
	public class DiagramNode : DiagramItem, InplaceEditable
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the DiagramNode class.
		/// </summary>
		public DiagramNode()
		{
			Init();
		}

		/// <summary>
		/// Initializes a new instance of the DiagramNode class with the default properties of the
		/// specified diagram.
		/// </summary>
		public DiagramNode(Diagram parent)
			: base(parent)
		{
			Init();
		}

		/// <summary>
		/// Initializes a new instance of the DiagramNode class that copies the properties of the
		/// specified node.
		/// </summary>
		public DiagramNode(DiagramNode prototype)
			: base(prototype)
		{
			Init();
			bounds = prototype.bounds;
			rotationAngle = prototype.rotationAngle;
			anchorPattern = prototype.anchorPattern;
			handlesStyle = prototype.handlesStyle;
			enabledHandles = prototype.enabledHandles;
			expandable = prototype.expandable;
			expanded = prototype.expanded;
			obstacle = prototype.obstacle;
			allowIncomingLinks = prototype.allowIncomingLinks;
			allowOutgoingLinks = prototype.allowOutgoingLinks;
			constraints = prototype.constraints.Clone();
		}

		private void Init()
		{
			incomingLinks = new DiagramLinkCollection();
			outgoingLinks = new DiagramLinkCollection();
			constraints = new NodeConstraints();
			handlesStyle = HandlesStyle.SquareHandles;
			enabledHandles = AdjustmentHandles.All;
			expanded = true;
			obstacle = true;
			allowIncomingLinks = true;
			allowOutgoingLinks = true;
			TextAlignment = TextAlignment.Center;
			TextVerticalAlignment = AlignmentY.Center;
			initBaseSize();
		}

		/// <summary>
		/// Records the size the node's elements are scaled against.
		/// </summary>
		internal virtual void initBaseSize()
		{
			baseSize = bounds.Size;
		}

		#endregion

		#region Bounds and geometry

		/// <summary>
		/// Gets or sets the bounding rectangle of the node, in diagram coordinates.
		/// </summary>
		public Rect Bounds
		{
			get { return bounds; }
			set { SetBounds(value, true, true); }
		}

		/// <summary>
		/// Sets the bounds of the node and updates its links.
		/// </summary>
		public void SetBounds(Rect newBounds)
		{
			SetBounds(newBounds, true, true);
		}

		/// <summary>
		/// Sets the bounds of the node; optionally updates its links and redraws it.
		/// </summary>
		public virtual void SetBounds(Rect newBounds, bool updateLinks, bool repaint)
		{
			if (newBounds == bounds)
				return;

			Rect oldBounds = bounds;
			bounds = newBounds;
			bool sizeChanged = oldBounds.Size != newBounds.Size;

			OnUpdateBounds();
			if (sizeChanged)
				OnSizeChanged();

			if (updateLinks)
				UpdateLinks();

			if (subordinateGroupOwner && SubordinateGroup != null)
				SubordinateGroup.UpdateAttachments(oldBounds, newBounds);

			if (Parent != null)
				Parent.RaiseItemPositionChanged(this);

			RaiseTransformUpdated();
			if (repaint)
				Repaint(updateLinks);
		}

		/// <summary>
		/// Called when the bounds of the node change.
		/// </summary>
		protected virtual void OnUpdateBounds()
		{
		}

		/// <summary>
		/// Called when the size of the node changes.
		/// </summary>
		protected internal virtual void OnSizeChanged()
		{
		}

		/// <inheritdoc/>
		public override Rect GetBounds()
		{
			return bounds;
		}

		/// <summary>
		/// Returns the node's bounds in its local coordinates: at the origin, with its size.
		/// </summary>
		public Rect GetLocalBounds()
		{
			return new Rect(bounds.Size);
		}

		/// <summary>
		/// Returns the center of the node, in diagram coordinates.
		/// </summary>
		public virtual Point GetCenter()
		{
			return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
		}

		/// <summary>
		/// Moves the node so that its center is at the specified point.
		/// </summary>
		public void SetCenter(Point center)
		{
			Rect r = bounds;
			r.X = center.X - r.Width / 2;
			r.Y = center.Y - r.Height / 2;
			SetBounds(r, true, true);
		}

		/// <summary>
		/// Gets whether layouts leave the node where it is: ignored by layout or hidden.
		/// </summary>
		internal bool Frozen
		{
			get { return IgnoreLayout || !Visible; }
		}

		/// <summary>
		/// Moves the node so that its top-left corner is at the specified point.
		/// </summary>
		public void Move(double x, double y)
		{
			Rect r = bounds;
			r.X = x;
			r.Y = y;
			SetBounds(r, true, true);
		}

		/// <summary>
		/// Moves the node by the specified offsets.
		/// </summary>
		public void MoveWith(double dx, double dy)
		{
			Rect r = bounds;
			r.Offset(dx, dy);
			SetBounds(r, true, true);
		}

		/// <summary>
		/// Gets or sets the rotation angle of the node, in degrees.
		/// </summary>
		public double RotationAngle
		{
			get { return rotationAngle; }
			set
			{
				if (rotationAngle == value)
					return;
				rotationAngle = value;
				UpdateLinks();
				RaiseTransformUpdated();
				Repaint(true);
			}
		}

		/// <inheritdoc/>
		public override double GetRotationAngle()
		{
			return rotationAngle;
		}

		/// <inheritdoc/>
		public override Rect GetRotatedBounds()
		{
			return GetRotatedBounds(bounds, GetCenter(), rotationAngle);
		}

		/// <summary>
		/// Returns the bounds of the rectangle rotated by the angle around the center.
		/// </summary>
		internal static Rect GetRotatedBounds(Rect rect, Point center, double angle)
		{
			if (angle == 0)
				return rect;

			Point[] corners = { rect.TopLeft, rect.TopRight, rect.BottomRight, rect.BottomLeft };
			double left = double.MaxValue, top = double.MaxValue, right = double.MinValue, bottom = double.MinValue;
			foreach (Point corner in corners)
			{
				Point p = InternalUtils.RotatePointAt(corner, center, angle);
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}
			return new Rect(left, top, right - left, bottom - top);
		}

		/// <summary>
		/// Rotates a diagram point back by the node's angle around its center.
		/// </summary>
		internal Point UnrotateAroundCenter(Point point)
		{
			return rotationAngle == 0 ? point : InternalUtils.RotatePointAt(point, GetCenter(), -rotationAngle);
		}

		/// <summary>
		/// Rotates a diagram point by the node's angle around its center.
		/// </summary>
		internal Point RotateAroundCenter(Point point)
		{
			return rotationAngle == 0 ? point : InternalUtils.RotatePointAt(point, GetCenter(), rotationAngle);
		}

		/// <inheritdoc/>
		public override Point TransformDiagramToItem(Point point)
		{
			point = UnrotateAroundCenter(point);
			return new Point(point.X - bounds.X, point.Y - bounds.Y);
		}

		/// <inheritdoc/>
		public override Point TransformItemToDiagram(Point point)
		{
			return RotateAroundCenter(new Point(point.X + bounds.X, point.Y + bounds.Y));
		}

		/// <summary>
		/// Converts a point in local coordinates to a position relative to the node's size, in
		/// percents.
		/// </summary>
		internal Point LocalToPercent(Point localPoint)
		{
			double x = bounds.Width == 0 ? 50 : localPoint.X * 100 / bounds.Width;
			double y = bounds.Height == 0 ? 50 : localPoint.Y * 100 / bounds.Height;
			return new Point(x, y);
		}

		/// <summary>
		/// Converts a position relative to the node's size, in percents, to diagram coordinates.
		/// </summary>
		internal Point PercentToDiagram(Point relative)
		{
			return TransformItemToDiagram(new Point(
				relative.X * bounds.Width / 100, relative.Y * bounds.Height / 100));
		}

		/// <inheritdoc/>
		public override bool ContainsPoint(Point point)
		{
			Point local = TransformDiagramToItem(point);
			if (!GetLocalBounds().Contains(local))
				return false;
			PointCollection outline = GetLocalOutline();
			if (outline == null || outline.Count < 3)
				return true;
			return new IxvoTran.Geometry2D.Polygon(outline.GetArray()).Contains(local);
		}

		/// <summary>
		/// Returns the outline of the node, in local coordinates; null for a rectangle.
		/// </summary>
		internal virtual PointCollection GetLocalOutline()
		{
			Rect r = GetLocalBounds();
			return new PointCollection(new Point[] { r.TopLeft, r.TopRight, r.BottomRight, r.BottomLeft });
		}

		/// <summary>
		/// Returns the outline of the node, in diagram coordinates.
		/// </summary>
		internal PointCollection GetAdjustedOutline()
		{
			PointCollection outline = GetLocalOutline();
			PointCollection result = new PointCollection(outline.Count);
			for (int i = 0; i < outline.Count; i++)
				result[i] = TransformItemToDiagram(outline[i]);
			return result;
		}

		/// <summary>
		/// Returns the point where the segment between two points, in local coordinates, crosses
		/// the node's outline; the second point if it does not.
		/// </summary>
		public virtual Point GetIntersection(Point segmentStart, Point segmentEnd)
		{
			PointCollection outline = GetLocalOutline();
			Point best = segmentEnd;
			double bestDistance = double.MaxValue;
			for (int i = 0; i < outline.Count; i++)
			{
				Point a = outline[i], b = outline[(i + 1) % outline.Count];
				Point hit;
				if (Utilities.SegmentIntersection(segmentStart, segmentEnd, a, b, out hit))
				{
					double d = Utilities.Distance(segmentStart, hit);
					if (d < bestDistance)
					{
						bestDistance = d;
						best = hit;
					}
				}
			}
			return best;
		}

		/// <summary>
		/// Returns the point where a link end at a point, heading for the next point of the link,
		/// meets the node's outline on the line through both (the layouts move link ends from the
		/// bounding rectangle onto the shape); the point itself when the line misses the outline.
		/// </summary>
		internal Point GetEnterPoint(Point point, Point next)
		{
			Vector direction = point - next;
			if (direction.Length == 0)
				return point;
			direction.Normalize();
			Point beyond = point + direction * (bounds.Width + bounds.Height);
			Point hit = GetIntersection(next, beyond);
			return hit == beyond ? point : hit;
		}

		/// <summary>
		/// Returns the point of the node's outline nearest to the specified point, in diagram
		/// coordinates.
		/// </summary>
		public virtual Point GetNearestBorderPoint(Point point)
		{
			PointCollection outline = GetAdjustedOutline();
			Point best = point;
			double bestDistance = double.MaxValue;
			for (int i = 0; i < outline.Count; i++)
			{
				Point a = outline[i], b = outline[(i + 1) % outline.Count];
				Point p = Utilities.NearestPointOnSegment(point, a, b);
				double d = Utilities.Distance(point, p);
				if (d < bestDistance)
				{
					bestDistance = d;
					best = p;
				}
			}
			return best;
		}

		/// <summary>
		/// Returns whether the bounds of two nodes intersect.
		/// </summary>
		internal static bool BoundsIntersect(DiagramNode first, DiagramNode second)
		{
			if (first == null || second == null)
				return false;
			return first.GetRotatedBounds().IntersectsWith(second.GetRotatedBounds());
		}

		/// <summary>
		/// Returns the middle of the specified side of the node, in local coordinates; with flag
		/// set, the point is taken from the node's anchor pattern when one lies on that side.
		/// </summary>
		internal Point GetSideMidpoint(LinkSide side, bool flag)
		{
			Rect r = GetLocalBounds();
			Point point;
			switch (side)
			{
				case LinkSide.Left: point = new Point(r.Left, r.Top + r.Height / 2); break;
				case LinkSide.Top: point = new Point(r.Left + r.Width / 2, r.Top); break;
				case LinkSide.Right: point = new Point(r.Right, r.Top + r.Height / 2); break;
				default: point = new Point(r.Left + r.Width / 2, r.Bottom); break;
			}

			AnchorPattern pattern = EffectiveAnchorPattern;
			if (flag && pattern != null)
			{
				double best = double.MaxValue;
				foreach (AnchorPoint anchor in pattern.Points)
				{
					Point p = anchor.GetPositionInRect(r);
					double d = Utilities.Distance(p, point);
					if (d < best)
					{
						best = d;
						point = p;
					}
				}
			}
			return point;
		}

		/// <summary>
		/// Scales the node's inner elements by the specified factor after a unit change.
		/// </summary>
		internal virtual void ScaleElements(double factor)
		{
			StrokeThickness *= factor;
		}

		/// <inheritdoc/>
		public override Rect GetRepaintRect(bool includeConnected)
		{
			Rect rect = base.GetRepaintRect(includeConnected);
			if (includeConnected)
				foreach (DiagramLink link in GetAllLinks())
					rect.Union(link.GetRepaintRect(false));
			return rect;
		}

		#endregion

		#region Links

		/// <summary>
		/// Gets the links that end at the node.
		/// </summary>
		public DiagramLinkCollection IncomingLinks
		{
			get { return incomingLinks; }
		}

		/// <summary>
		/// Gets the links that start at the node.
		/// </summary>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return outgoingLinks; }
		}

		/// <summary>Adds an incoming link.</summary>
		internal virtual void AddIncomingLink(DiagramLink link)
		{
			if (!incomingLinks.Contains(link))
				incomingLinks.Add(link, false);
		}

		/// <summary>Adds an outgoing link.</summary>
		internal virtual void AddOutgoingLink(DiagramLink link)
		{
			if (!outgoingLinks.Contains(link))
				outgoingLinks.Add(link, false);
		}

		/// <summary>Removes an incoming link.</summary>
		internal virtual void RemoveIncomingLink(DiagramLink link)
		{
			incomingLinks.Remove(link, false);
		}

		/// <summary>Removes an outgoing link.</summary>
		internal virtual void RemoveOutgoingLink(DiagramLink link)
		{
			outgoingLinks.Remove(link, false);
		}

		/// <summary>
		/// Returns the links that end at the node or at the nodes it holds.
		/// </summary>
		public virtual DiagramLinkCollection GetAllIncomingLinks()
		{
			DiagramLinkCollection result = new DiagramLinkCollection();
			foreach (DiagramLink link in incomingLinks)
				result.Add(link, false);
			return result;
		}

		/// <summary>
		/// Returns the links that start at the node or at the nodes it holds.
		/// </summary>
		public virtual DiagramLinkCollection GetAllOutgoingLinks()
		{
			DiagramLinkCollection result = new DiagramLinkCollection();
			foreach (DiagramLink link in outgoingLinks)
				result.Add(link, false);
			return result;
		}

		/// <summary>
		/// Adds the incoming links of the node, and of the nodes it is drawn for, to a collection.
		/// </summary>
		public void GetAllIncomingLinks(DiagramLinkCollection result)
		{
			foreach (DiagramLink link in GetAllIncomingLinks())
				result.Add(link, false);
		}

		/// <summary>
		/// Adds the outgoing links of the node, and of the nodes it is drawn for, to a collection.
		/// </summary>
		public void GetAllOutgoingLinks(DiagramLinkCollection result)
		{
			foreach (DiagramLink link in GetAllOutgoingLinks())
				result.Add(link, false);
		}

		/// <summary>
		/// Returns all links of the node, incoming first.
		/// </summary>
		public DiagramLinkCollection GetAllLinks()
		{
			DiagramLinkCollection result = GetAllIncomingLinks();
			foreach (DiagramLink link in GetAllOutgoingLinks())
				if (!result.Contains(link))
					result.Add(link, false);
			return result;
		}

		/// <summary>
		/// Gets or sets whether links can end at the node.
		/// </summary>
		public bool AllowIncomingLinks
		{
			get { return allowIncomingLinks; }
			set { allowIncomingLinks = value; }
		}

		/// <summary>
		/// Gets or sets whether links can start at the node.
		/// </summary>
		public bool AllowOutgoingLinks
		{
			get { return allowOutgoingLinks; }
			set { allowOutgoingLinks = value; }
		}

		/// <summary>
		/// Creates the object that keeps where a link is attached to the node.
		/// </summary>
		public virtual ConnectionPoint CreateConnectionPoint(DiagramLink link, Point point, bool incoming)
		{
			return new ConnectionPoint(this, link, incoming);
		}

		/// <summary>
		/// Realigns the ends of the node's links after the node moved.
		/// </summary>
		internal void UpdateLinks()
		{
			if (Parent == null)
				return;
			foreach (DiagramLink link in GetAllLinks())
				link.UpdateFromNodes();
		}

		#endregion

		#region Anchors

		/// <summary>
		/// Gets or sets the anchor pattern of the node.
		/// </summary>
		public AnchorPattern AnchorPattern
		{
			get { return anchorPattern; }
			set
			{
				anchorPattern = value;
				Repaint(false);
			}
		}

		/// <summary>
		/// Gets the anchor pattern the node uses: its own, else its diagram's default.
		/// </summary>
		public virtual AnchorPattern EffectiveAnchorPattern
		{
			get { return anchorPattern; }
		}

		/// <summary>
		/// Returns the anchor pattern with the specified index; nodes have one pattern, tables one
		/// a row.
		/// </summary>
		internal virtual AnchorPattern GetAnchorPattern(int patternIndex)
		{
			return EffectiveAnchorPattern;
		}

		/// <summary>
		/// Returns the anchor point nearest to a diagram point, in diagram coordinates, with its
		/// index; the point itself (and -1) when no anchor point takes the link.
		/// </summary>
		internal virtual Point GetNearestAnchorPoint(Point point, bool borderIfNone, DiagramLink link, bool incoming, ref int index)
		{
			index = -1;
			AnchorPattern pattern = EffectiveAnchorPattern;
			if (pattern == null)
				return point;

			double best = double.MaxValue;
			Point result = point;
			for (int i = 0; i < pattern.Points.Count; i++)
			{
				AnchorPoint anchor = pattern.Points[i];
				if (incoming && !anchor.AllowIncoming || !incoming && !anchor.AllowOutgoing)
					continue;
				Point p = anchor.GetPositionOnNode(this);
				double d = Utilities.Distance(point, p);
				if (d < best)
				{
					best = d;
					result = p;
					index = i;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns whether the node's anchor points are drawn.
		/// </summary>
		internal bool ShouldRenderAnchorPoints(RenderOptions options)
		{
			if (Parent == null || EffectiveAnchorPattern == null || !options.EnableAnchors)
				return false;
			switch (Parent.ShowAnchors)
			{
				case ShowAnchors.Always:
					return true;
				case ShowAnchors.Auto:
					return options.AutoAnchorsNode == this || Selected;
				case ShowAnchors.Selected:
					return Selected;
				default:
					return false;
			}
		}

		/// <summary>
		/// Draws the node's anchor points, in local coordinates.
		/// </summary>
		internal void DrawAnchorPoints(DrawingContext graphics)
		{
			AnchorPattern pattern = EffectiveAnchorPattern;
			if (pattern == null)
				return;

			Rect local = GetLocalBounds();
			double size = Constants.GetMarkSize(MeasureUnit);
			foreach (AnchorPoint anchor in pattern.Points)
				anchor.Draw(graphics, anchor.GetPositionInRect(local), size, MeasureUnit);
		}

		#endregion

		#region Containment and groups

		/// <summary>
		/// Gets the container that holds the node, if any.
		/// </summary>
		public ContainerNode Container
		{
			get { return container; }
			internal set { container = value; }
		}

		/// <inheritdoc/>
		internal override bool TopLevel
		{
			get { return container == null; }
		}

		/// <summary>
		/// Gets the item the node is attached to through a group, if any.
		/// </summary>
		public DiagramItem MasterItem
		{
			get { return MasterGroup != null ? MasterGroup.MainItem : null; }
		}

		/// <summary>
		/// Returns the item at the top of the chain of groups the node is attached to, or the
		/// node itself when it is not attached.
		/// </summary>
		internal DiagramItem GetGroupMaster()
		{
			DiagramItem master = this;
			DiagramNode node = this;
			while (node != null && node.MasterGroup != null && node.MasterGroup.MainItem != null)
			{
				master = node.MasterGroup.MainItem;
				node = master as DiagramNode;
			}
			return master;
		}

		/// <summary>
		/// Attaches the node to another item, so it follows that item's moves.
		/// </summary>
		public bool AttachTo(DiagramItem item, AttachToNode attachType)
		{
			return AttachTo(item, attachType, 0);
		}

		/// <summary>
		/// Attaches the node to another item, with extra data for the attachment kind.
		/// </summary>
		public bool AttachTo(DiagramItem item, AttachToNode attachType, int data)
		{
			if (item == null || item == this || Parent == null)
				return false;

			Group group = GetActualGroup(item);
			subordinateGroupOwner = true;
			return group.InternalAttach(this, attachType, data);
		}

		/// <summary>
		/// Attaches the node to another item with an attachment read from a JSON document.
		/// </summary>
		internal bool AttachTo(DiagramItem item, IxvoTran.Json.Wpf.JsonValue attachment, JsonPersistContext context)
		{
			if (item == null || item == this || Parent == null)
				return false;

			Group group = GetActualGroup(item);
			subordinateGroupOwner = true;
			context.ReadGroupAttachment(group, this, attachment);
			return true;
		}

		/// <summary>
		/// Returns the group whose main item is the specified item, creating it if needed.
		/// </summary>
		internal Group GetActualGroup(DiagramItem item)
		{
			if (item.SubordinateGroup == null)
			{
				Group group = new Group(Parent ?? item.Parent);
				group.SetMainItem(item);
				if (item.Parent != null)
					item.Parent.Groups.Add(group);
			}
			return item.SubordinateGroup;
		}

		/// <summary>
		/// Makes the node an attached node of the group.
		/// </summary>
		internal void AttachToGroup(Group group)
		{
			MasterGroup = group;
		}

		/// <summary>
		/// Detaches the node from the group it is attached to.
		/// </summary>
		public void Detach()
		{
			if (MasterGroup != null)
				MasterGroup.Detach(this);
		}

		#endregion

		#region Expanding

		/// <summary>
		/// Gets or sets whether the node can be expanded and collapsed.
		/// </summary>
		public bool Expandable
		{
			get { return expandable; }
			set
			{
				if (expandable == value)
					return;
				expandable = value;
				if (expandable)
					AddManipulator(new Expander(this));
				else
					for (int i = Manipulators.Count - 1; i >= 0; i--)
						if (Manipulators[i] is Expander)
							RemoveManipulator(Manipulators[i]);
				Repaint(false);
			}
		}

		/// <summary>
		/// Gets or sets whether the node's subtree is shown.
		/// </summary>
		public bool Expanded
		{
			get { return expanded; }
			set
			{
				if (expanded == value)
					return;
				if (value)
					DoExpand();
				else
					DoCollapse();
			}
		}

		internal bool IsExpanded()
		{
			return expanded;
		}

		internal void SetExpandedFlag(bool value)
		{
			expanded = value;
		}

		/// <summary>
		/// Shows the nodes the node's outgoing links lead to.
		/// </summary>
		internal void DoExpand()
		{
			expanded = true;
			SetSubtreeVisible(true, new HashSet<DiagramNode>());
			Repaint(true);
		}

		/// <summary>
		/// Hides the nodes the node's outgoing links lead to.
		/// </summary>
		internal void DoCollapse()
		{
			expanded = false;
			SetSubtreeVisible(false, new HashSet<DiagramNode>());
			Repaint(true);
		}

		private void SetSubtreeVisible(bool visible, HashSet<DiagramNode> visited)
		{
			visited.Add(this);
			foreach (DiagramLink link in outgoingLinks)
			{
				link.Visible = visible;
				DiagramNode child = link.Destination;
				if (child == null || visited.Contains(child))
					continue;
				child.Visible = visible;
				if (!visible || child.expanded)
					child.SetSubtreeVisible(visible, visited);
			}
		}

		#endregion

		#region Handles and interaction

		/// <summary>
		/// Gets or sets which adjustment handles the node shows.
		/// </summary>
		public AdjustmentHandles EnabledHandles
		{
			get { return enabledHandles; }
			set { enabledHandles = value; RaiseAdornerInvalidated(); }
		}

		/// <summary>
		/// Gets or sets how the adjustment handles look.
		/// </summary>
		public HandlesStyle HandlesStyle
		{
			get { return handlesStyle; }
			set { handlesStyle = value; RaiseAdornerInvalidated(); }
		}

		/// <summary>
		/// Gets the constraints of the node's moves and resizes.
		/// </summary>
		public NodeConstraints Constraints
		{
			get { return constraints; }
			set { constraints = value ?? new NodeConstraints(); }
		}

		/// <summary>
		/// Gets or sets whether link routing avoids the node.
		/// </summary>
		public bool Obstacle
		{
			get { return obstacle; }
			set { obstacle = value; }
		}

		/// <summary>
		/// Gets or sets the point of the node aligned to the grid.
		/// </summary>
		public RelativePosition GridAlignPoint
		{
			get { return gridAlignPoint; }
			set { gridAlignPoint = value; }
		}

		private static readonly AdjustmentHandles[] handleOrder =
		{
			AdjustmentHandles.ResizeTopLeft, AdjustmentHandles.ResizeTopRight,
			AdjustmentHandles.ResizeBottomRight, AdjustmentHandles.ResizeBottomLeft,
			AdjustmentHandles.ResizeTopCenter, AdjustmentHandles.ResizeMiddleRight,
			AdjustmentHandles.ResizeBottomCenter, AdjustmentHandles.ResizeMiddleLeft
		};

		/// <summary>
		/// Returns the position of a resize handle, in local coordinates.
		/// </summary>
		internal Point GetHandlePosition(AdjustmentHandles handle)
		{
			Rect r = GetLocalBounds();
			switch (handle)
			{
				case AdjustmentHandles.ResizeTopLeft: return r.TopLeft;
				case AdjustmentHandles.ResizeTopRight: return r.TopRight;
				case AdjustmentHandles.ResizeBottomRight: return r.BottomRight;
				case AdjustmentHandles.ResizeBottomLeft: return r.BottomLeft;
				case AdjustmentHandles.ResizeTopCenter: return new Point(r.Left + r.Width / 2, r.Top);
				case AdjustmentHandles.ResizeMiddleRight: return new Point(r.Right, r.Top + r.Height / 2);
				case AdjustmentHandles.ResizeBottomCenter: return new Point(r.Left + r.Width / 2, r.Bottom);
				case AdjustmentHandles.ResizeMiddleLeft: return new Point(r.Left, r.Top + r.Height / 2);
				case AdjustmentHandles.Rotate: return new Point(r.Left + r.Width / 2, r.Top - Constants.GetMarkSize(MeasureUnit) * 2);
				default: return new Point(r.Left + r.Width / 2, r.Top + r.Height / 2);
			}
		}

		/// <inheritdoc/>
		public override AdjustmentHandle HitTestHandle(Point point, double distance)
		{
			if (Locked)
				return null;

			Point local = TransformDiagramToItem(point);
			if ((enabledHandles & AdjustmentHandles.Rotate) != 0 &&
				Utilities.Distance(local, GetHandlePosition(AdjustmentHandles.Rotate)) <= distance)
				return NodeAdjustmentHandle.Rotate;

			foreach (AdjustmentHandles handle in handleOrder)
			{
				if ((enabledHandles & handle) == 0)
					continue;
				if (Utilities.Distance(local, GetHandlePosition(handle)) <= distance)
					return new NodeAdjustmentHandle((NodeHandleType)handle);
			}

			if ((enabledHandles & AdjustmentHandles.Move) != 0 && GetLocalBounds().Contains(local))
				return NodeAdjustmentHandle.Move;

			return null;
		}

		/// <inheritdoc/>
		public override void DrawHandles(DrawingContext graphics, HandlesVisualStyle style)
		{
			double size = Parent != null ? Parent.AdjustmentHandlesSize : Constants.GetMarkSize(MeasureUnit);
			Rect r = GetLocalBounds();

			Pen dashPen = style.DashPen;
			if (dashPen != null)
				graphics.DrawRectangle(null, dashPen, r);

			if (handlesStyle == HandlesStyle.Invisible)
				return;

			foreach (AdjustmentHandles handle in handleOrder)
			{
				bool enabled = (enabledHandles & handle) != 0;
				if (!enabled && (Parent == null || !Parent.ShowDisabledHandles))
					continue;
				Point p = GetHandlePosition(handle);
				Rect handleRect = new Rect(p.X - size / 2, p.Y - size / 2, size, size);
				graphics.DrawRectangle(enabled ? style.HandleBrush : style.DisabledHandleBrush, style.HandlePen, handleRect);
			}

			if ((enabledHandles & AdjustmentHandles.Rotate) != 0)
			{
				Point p = GetHandlePosition(AdjustmentHandles.Rotate);
				graphics.DrawEllipse(style.HandleBrush, style.HandlePen, p, size / 2, size / 2);
			}
		}

		/// <summary>
		/// Draws what appears between the node and its handles; nothing by default.
		/// </summary>
		internal virtual void DrawBeforeHandles(DrawingContext graphics, RenderOptions options)
		{
		}

		/// <inheritdoc/>
		protected internal override void StartCreate(Point org)
		{
			createOrigin = org;
			SetBounds(new Rect(org, org), false, true);
		}

		/// <inheritdoc/>
		protected internal override void UpdateCreate(Point current)
		{
			SetBounds(new Rect(createOrigin, current), false, true);
		}

		/// <inheritdoc/>
		protected internal override void CompleteCreate(Point end)
		{
			Rect r = new Rect(createOrigin, end);
			double minWidth = Parent != null ? Parent.MinimumNodeSize.Width : Constants.GetMinItemSize(MeasureUnit);
			double minHeight = Parent != null ? Parent.MinimumNodeSize.Height : Constants.GetMinItemSize(MeasureUnit);
			if (r.Width < minWidth)
				r.Width = minWidth;
			if (r.Height < minHeight)
				r.Height = minHeight;
			SetBounds(r, true, true);
			initBaseSize();
		}

		/// <inheritdoc/>
		protected internal override void StartModify(Point org, AdjustmentHandle handle, InteractionState ist)
		{
			base.StartModify(org, handle, ist);
			modifyOrigin = org;
			modifyBounds = bounds;
			modifyAngle = rotationAngle;
			modifyHandle = handle as NodeAdjustmentHandle;
		}

		/// <inheritdoc/>
		protected internal override void UpdateModify(Point current, InteractionState ist)
		{
			if (modifyHandle == null)
				return;

			if (modifyHandle.HandleType == NodeHandleType.Rotate)
			{
				Point center = new Point(modifyBounds.X + modifyBounds.Width / 2, modifyBounds.Y + modifyBounds.Height / 2);
				double angle = Math.Atan2(current.X - center.X, center.Y - current.Y) * 180 / Math.PI;
				double step = Parent != null ? Parent.RotationStep : 0;
				if (step > 0)
					angle = Math.Round(angle / step) * step;
				RotationAngle = angle;
				return;
			}

			double dx = current.X - modifyOrigin.X;
			double dy = current.Y - modifyOrigin.Y;
			if (constraints.MoveDirection == DirectionConstraint.Horizontal)
				dy = 0;
			else if (constraints.MoveDirection == DirectionConstraint.Vertical)
				dx = 0;

			Rect r = modifyBounds;
			if (modifyHandle.HandleType == NodeHandleType.Move)
			{
				r.Offset(dx, dy);
			}
			else
			{
				double left = r.Left, top = r.Top, right = r.Right, bottom = r.Bottom;
				AdjustmentHandles h = modifyHandle.Handle;
				if ((h & AdjustmentHandles.LeftHandles) != 0) left += dx;
				if ((h & AdjustmentHandles.RightHandles) != 0) right += dx;
				if ((h & AdjustmentHandles.TopHandles) != 0) top += dy;
				if ((h & AdjustmentHandles.BottomHandles) != 0) bottom += dy;
				double min = Constants.GetMinItemSize(MeasureUnit);
				if (right - left < min)
				{
					if ((h & AdjustmentHandles.LeftHandles) != 0) left = right - min; else right = left + min;
				}
				if (bottom - top < min)
				{
					if ((h & AdjustmentHandles.TopHandles) != 0) top = bottom - min; else bottom = top + min;
				}
				r = new Rect(left, top, right - left, bottom - top);
				constraints.ApplyTo(ref r);
			}
			SetBounds(r, true, true);
		}

		/// <inheritdoc/>
		protected internal override void CompleteModify(Point end, InteractionState ist)
		{
			base.CompleteModify(end, ist);
			UpdateModify(end, ist);
			modifyHandle = null;
		}

		/// <inheritdoc/>
		internal override void CancelModify(InteractionState ist)
		{
			if (modifyHandle != null)
			{
				rotationAngle = modifyAngle;
				SetBounds(modifyBounds, true, true);
				modifyHandle = null;
			}
			base.CancelModify(ist);
		}

		#endregion

		#region Diagram membership

		/// <summary>
		/// Returns the point of the node's top side at a fraction of its width, in diagram
		/// coordinates.
		/// </summary>
		internal Point GetTopIntr(double fraction)
		{
			Rect r = GetLocalBounds();
			return TransformItemToDiagram(new Point(r.Left + r.Width * fraction, r.Top));
		}

		/// <summary>
		/// Returns the middle of the node's top side, in diagram coordinates.
		/// </summary>
		internal Point GetTopMiddleIntr()
		{
			return GetTopIntr(0.5);
		}

		/// <summary>
		/// Attaches the node to a container so that it keeps its place relative to the sides
		/// the anchor styles name.
		/// </summary>
		public bool AttachTo(DiagramItem item, GroupAnchorStyles anchorStyles)
		{
			AttachToNode corner = AttachToNode.TopLeft;
			bool right = (anchorStyles & GroupAnchorStyles.Right) != 0 && (anchorStyles & GroupAnchorStyles.Left) == 0;
			bool bottom = (anchorStyles & GroupAnchorStyles.Bottom) != 0 && (anchorStyles & GroupAnchorStyles.Top) == 0;
			if (right && bottom)
				corner = AttachToNode.BottomRight;
			else if (right)
				corner = AttachToNode.TopRight;
			else if (bottom)
				corner = AttachToNode.BottomLeft;
			return AttachTo(item, corner);
		}

		/// <summary>
		/// Attaches the node to a group as a copied or loaded attachment.
		/// </summary>
		internal void AddGroup(Group group)
		{
			AttachToGroup(group);
		}

		/// <summary>
		/// Removes the node from the groups and containers it belongs to when it leaves the
		/// diagram; the dispatcher takes the items that must leave the selection too.
		/// </summary>
		internal virtual void RemoveFromDiagram(ItemAction dispatcher)
		{
			if (container != null)
				container.RemoveChild(this);
			if (MasterGroup != null)
				MasterGroup.Detach(this);
			if (SubordinateGroup != null)
				SubordinateGroup.RemoveFromDiagram(dispatcher);
		}

		/// <summary>
		/// Forgets the id under which the node's saved references are resolved.
		/// </summary>
		internal void UnregisterIdRef()
		{
			if (Parent != null)
				Parent.UnregisterIdRef(this);
		}

		/// <summary>
		/// Removes the node from its groups and forgets its references.
		/// </summary>
		internal virtual void Cleanup()
		{
			RemoveFromDiagram(null);
			UnregisterIdRef();
		}

		#endregion

		#region State and persistence

		/// <inheritdoc/>
		protected internal override DiagramItemState CreateState()
		{
			return new DiagramNodeState();
		}

		/// <inheritdoc/>
		protected internal override void SaveState(DiagramItemState state)
		{
			base.SaveState(state);
			DiagramNodeState nodeState = state as DiagramNodeState;
			if (nodeState != null)
			{
				nodeState.Rotation = rotationAngle;
				nodeState.Expanded = expanded;
				nodeState.Container = container;
			}
		}

		/// <inheritdoc/>
		protected internal override void RestoreState(DiagramItemState state)
		{
			DiagramNodeState nodeState = state as DiagramNodeState;
			if (nodeState != null)
			{
				rotationAngle = nodeState.Rotation;
				expanded = nodeState.Expanded;
			}
			SetBounds(state.Bounds, true, true);
		}

		/// <inheritdoc/>
		protected internal override DiagramItemProperties CreateProperties()
		{
			return new DiagramNodeProperties();
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new DiagramNode(this);
		}

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteRect(bounds, "Bounds", xmlElement);
			context.WriteDouble(rotationAngle, "RotationAngle", xmlElement);
			context.WriteBool(expandable, "Expandable", xmlElement);
			context.WriteBool(expanded, "Expanded", xmlElement);
			context.WriteBool(obstacle, "Obstacle", xmlElement);
			context.WriteBool(allowIncomingLinks, "AllowIncomingLinks", xmlElement);
			context.WriteBool(allowOutgoingLinks, "AllowOutgoingLinks", xmlElement);
			context.WriteInt((int)enabledHandles, "EnabledHandles", xmlElement);
			context.WriteInt((int)handlesStyle, "HandlesStyle", xmlElement);
			context.WriteAnchorPattern(anchorPattern, "AnchorPattern", xmlElement);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			bounds = context.ReadRect("Bounds", xmlElement);
			rotationAngle = context.ReadDouble("RotationAngle", xmlElement);
			Expandable = context.ReadBool("Expandable", xmlElement);
			expanded = context.ReadBool("Expanded", xmlElement, true);
			obstacle = context.ReadBool("Obstacle", xmlElement, true);
			allowIncomingLinks = context.ReadBool("AllowIncomingLinks", xmlElement, true);
			allowOutgoingLinks = context.ReadBool("AllowOutgoingLinks", xmlElement, true);
			enabledHandles = (AdjustmentHandles)context.ReadInt("EnabledHandles", xmlElement, (int)AdjustmentHandles.All);
			handlesStyle = (HandlesStyle)context.ReadInt("HandlesStyle", xmlElement, (int)HandlesStyle.SquareHandles);
			anchorPattern = context.ReadAnchorPattern("AnchorPattern", xmlElement);
			initBaseSize();
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("bounds", context.WriteRect(bounds));
			obj.Add("rotationAngle", rotationAngle);
			obj.Add("expandable", expandable);
			obj.Add("expanded", expanded);
			obj.Add("obstacle", obstacle);
			obj.Add("allowIncomingLinks", allowIncomingLinks);
			obj.Add("allowOutgoingLinks", allowOutgoingLinks);
			obj.Add("enabledHandles", (int)enabledHandles);
			obj.Add("handlesStyle", (int)handlesStyle);
			obj.Add("anchorPattern", context.WriteAnchorPattern(anchorPattern));
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("bounds") != null)
				bounds = context.ReadRect(obj["bounds"]);
			if (obj.GetValue("rotationAngle") != null)
				rotationAngle = (double)obj["rotationAngle"];
			if (obj.GetValue("expandable") != null)
				Expandable = (bool)obj["expandable"];
			if (obj.GetValue("expanded") != null)
				expanded = (bool)obj["expanded"];
			if (obj.GetValue("obstacle") != null)
				obstacle = (bool)obj["obstacle"];
			if (obj.GetValue("allowIncomingLinks") != null)
				allowIncomingLinks = (bool)obj["allowIncomingLinks"];
			if (obj.GetValue("allowOutgoingLinks") != null)
				allowOutgoingLinks = (bool)obj["allowOutgoingLinks"];
			if (obj.GetValue("enabledHandles") != null)
				enabledHandles = (AdjustmentHandles)(int)obj["enabledHandles"];
			if (obj.GetValue("handlesStyle") != null)
				handlesStyle = (HandlesStyle)(int)obj["handlesStyle"];
			anchorPattern = context.ReadAnchorPattern(obj["anchorPattern"]);
			initBaseSize();
		}

		#endregion

		#region Fields

		private Rect bounds;
		private double rotationAngle;
		internal Size baseSize;
		private DiagramLinkCollection incomingLinks;
		private DiagramLinkCollection outgoingLinks;
		private AnchorPattern anchorPattern;
		internal HandlesStyle handlesStyle;
		private AdjustmentHandles enabledHandles;
		private NodeConstraints constraints;
		private RelativePosition gridAlignPoint;
		private ContainerNode container;
		private bool expandable;
		private bool expanded;
		private bool obstacle;
		private bool allowIncomingLinks;
		private bool allowOutgoingLinks;
		private bool subordinateGroupOwner;
		private Point createOrigin;
		private Point modifyOrigin;
		private Rect modifyBounds;
		private double modifyAngle;
		private NodeAdjustmentHandle modifyHandle;

		#endregion

		#region InplaceEditable implementation

		// A node's text is edited in place over its bounds (the exporters read it through
		// GetTextToEdit).
		string InplaceEditable.GetTextToEdit()
		{
			return Text;
		}

		void InplaceEditable.SetEditedText(string newText)
		{
			Text = newText;
		}

		Rect InplaceEditable.GetEditRect(Point mousePosition)
		{
			return Bounds;
		}

		DiagramItem InplaceEditable.GetDiagramItem()
		{
			return this;
		}

		#endregion
	}
}
