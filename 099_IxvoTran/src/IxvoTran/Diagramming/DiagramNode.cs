using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;
using IxvoTran.Drawing;
using IxvoTran.Json;
#if MAUI
using GdiBrush = IxvoTran.Drawing.Brush;
using GdiPen = IxvoTran.Drawing.Pen;
#else
using GdiBrush = System.Drawing.Brush;
using GdiPen = System.Drawing.Pen;
#endif

namespace IxvoTran.Diagramming
{
	// Joined from 139_IxvoTran/src/Diagramming/Silverlight/DiagramNode.cs (Silverlight copy: the
	// link lists, handles and flags a node starts with), ported to GDI+ (RectangleF bounds, a
	// rotation angle in degrees about the center). The members are those its callers use (the
	// diagram core, connection points, layouts, the WinForms view) and
	// Fluent/DiagramNodeExtensions lists.
	/// <summary>
	/// Base class of the nodes of a diagram: items with bounds that links connect.
	/// </summary>
	public abstract partial class DiagramNode : DiagramItem
	{
		#region Construction

		/// <summary>
		/// Initializes a new node that is not yet part of a diagram.
		/// </summary>
		protected DiagramNode()
			: base()
		{
			Init();
		}

		/// <summary>
		/// Initializes a new node for the specified diagram.
		/// </summary>
		protected DiagramNode(Diagram parent)
			: base(parent)
		{
			Init();
		}

		private void Init()
		{
			outgoingLinks = new DiagramLinkCollection();
			incomingLinks = new DiagramLinkCollection();

			bounds = new RectangleF(0, 0, 30, 20);
			expanded = true;
			enabledHandles =
				AdjustmentHandles.ResizeTopLeft | AdjustmentHandles.ResizeTopRight |
				AdjustmentHandles.ResizeBottomRight | AdjustmentHandles.ResizeBottomLeft |
				AdjustmentHandles.ResizeTopCenter | AdjustmentHandles.ResizeMiddleRight |
				AdjustmentHandles.ResizeBottomCenter | AdjustmentHandles.ResizeMiddleLeft |
				AdjustmentHandles.Move;
			handlesStyle = HandlesStyle.SquareHandles;
			obstacle = true;
			allowOutgoingLinks = true;
			allowIncomingLinks = true;
			constraints = new NodeConstraints();
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return DiagramNodeStyle.DefaultNodeStyle;
		}

		#endregion

		#region Bounds and rotation

		private RectangleF bounds;
		private float rotationAngle;

		/// <summary>
		/// Gets or sets the rectangle of the node, before rotation.
		/// </summary>
		public RectangleF Bounds
		{
			get { return bounds; }
			set { SetBounds(value, true, true); }
		}

		/// <summary>
		/// Moves and resizes the node; with <paramref name="updateLinks"/> set the ends of its
		/// links follow it.
		/// </summary>
		public virtual void SetBounds(RectangleF newBounds, bool updateLinks, bool repaint)
		{
			if (repaint)
				Repaint();
			RectangleF old = bounds;
			bounds = newBounds;
			OnBoundsChanged(old);
			if (updateLinks)
				UpdateLinks();
			if (SubordinateGroup != null)
				SubordinateGroup.UpdateAttachedItems();
			if (repaint)
				Repaint();
		}

		/// <summary>
		/// Moves and resizes the node, without raising events.
		/// </summary>
		public void SetRect(RectangleF newBounds, bool updateLinks)
		{
			SetBounds(newBounds, updateLinks, false);
		}

		/// <summary>
		/// Called when the node's bounds change.
		/// </summary>
		internal virtual void OnBoundsChanged(RectangleF oldBounds)
		{
		}

		internal override RectangleF BoundsStorage
		{
			get { return bounds; }
		}

		/// <summary>
		/// Returns the node's rectangle, before rotation.
		/// </summary>
		public override RectangleF GetBounds()
		{
			return bounds;
		}

		/// <summary>
		/// Returns the node's rectangle moved to the origin.
		/// </summary>
		public RectangleF GetLocalBounds()
		{
			return new RectangleF(0, 0, bounds.Width, bounds.Height);
		}

		/// <summary>
		/// Returns the center of the node.
		/// </summary>
		public virtual PointF GetCenter()
		{
			return InternalUtils.GetCenter(bounds);
		}

		/// <summary>
		/// Gets or sets the angle, in degrees, the node is rotated by about its center.
		/// </summary>
		public float RotationAngle
		{
			get { return rotationAngle; }
			set
			{
				if (rotationAngle == value)
					return;
				Repaint();
				float oldAngle = rotationAngle;
				rotationAngle = value;
				OnRotationChanged();
				UpdateLinks();
				if (SubordinateGroup != null)
					SubordinateGroup.OnMasterRotated(value - oldAngle);
				Repaint();
			}
		}

		/// <summary>
		/// Called when the rotation angle changes.
		/// </summary>
		internal virtual void OnRotationChanged()
		{
		}

		/// <summary>
		/// Returns the node's rotation angle in degrees.
		/// </summary>
		public float GetRotationAngle()
		{
			return rotationAngle;
		}

		/// <summary>
		/// Returns the rectangle that bounds the rotated node.
		/// </summary>
		public RectangleF GetRotatedBounds()
		{
			return GetRotatedBounds(bounds, GetCenter(), rotationAngle);
		}

		/// <summary>
		/// Returns the rectangle that bounds a rectangle rotated by the specified angle about a
		/// point.
		/// </summary>
		public static RectangleF GetRotatedBounds(RectangleF rect, PointF center, float angle)
		{
			if (angle == 0)
				return rect;
			PointF[] corners = InternalUtils.RectangleToPoints(rect);
			InternalUtils.RotatePoints(corners, center, angle);
			float left = float.MaxValue, top = float.MaxValue, right = float.MinValue, bottom = float.MinValue;
			foreach (PointF p in corners)
			{
				left = Math.Min(left, p.X);
				top = Math.Min(top, p.Y);
				right = Math.Max(right, p.X);
				bottom = Math.Max(bottom, p.Y);
			}
			return RectangleF.FromLTRB(left, top, right, bottom);
		}

		/// <summary>
		/// Maps a point of the diagram into the node's unrotated frame.
		/// </summary>
		public PointF GetRelativePos(PointF point)
		{
			return InternalUtils.RotatePoint(point, GetCenter(), -rotationAngle);
		}

		/// <summary>
		/// Maps a point of the node's unrotated frame into the diagram.
		/// </summary>
		public PointF GetAbsolutePos(PointF point)
		{
			return InternalUtils.RotatePoint(point, GetCenter(), rotationAngle);
		}

		/// <summary>
		/// Maps a point of the diagram into the node's unrotated frame.
		/// </summary>
		public PointF PointToNode(PointF point)
		{
			return GetRelativePos(point);
		}

		/// <summary>
		/// Maps a point of the diagram into the node's unrotated frame.
		/// </summary>
		internal PointF TransformPointToNodeCoordinates(PointF point)
		{
			return GetRelativePos(point);
		}

		/// <summary>
		/// Returns half the extent of the node's shadow.
		/// </summary>
		public float GetHalfShadowSize()
		{
			return Math.Max(Math.Abs(ShadowOffsetX), Math.Abs(ShadowOffsetY)) / 2;
		}

		public override RectangleF GetRepaintRect(bool includeConnected)
		{
			RectangleF rect = base.GetRepaintRect(includeConnected);
			if (rotationAngle != 0)
				rect = RectangleF.Union(rect, GetRotatedBounds(rect, GetCenter(), rotationAngle));

			if (includeConnected)
				foreach (DiagramLink link in GetAllLinks())
					rect = RectangleF.Union(rect, link.GetRepaintRect(false));
			return rect;
		}

		#endregion

		#region Outline

		/// <summary>
		/// Returns true when the point lies in the node.
		/// </summary>
		public override bool ContainsPoint(PointF point)
		{
			return bounds.Contains(GetRelativePos(point));
		}

		/// <summary>
		/// Returns the outline of the node as a polygon in diagram coordinates.
		/// </summary>
		internal virtual PointF[] GetOutline()
		{
			PointF[] corners = InternalUtils.RectangleToPoints(bounds);
			InternalUtils.RotatePoints(corners, GetCenter(), rotationAngle);
			return corners;
		}

		/// <summary>
		/// Returns the point of the node's top outline at a fraction of its width (0 at the left
		/// side, 1 at the right), where a vertical line from above meets the outline. Written from
		/// its caller CascadeLinkRouter, which starts and ends the legs of a self-loop there.
		/// </summary>
		internal PointF GetPoint(float fraction)
		{
			RectangleF b = bounds;
			float x = b.Left + b.Width * fraction;
			PointF above = GetAbsolutePos(new PointF(x, b.Top - b.Height));
			PointF middle = GetAbsolutePos(new PointF(x, b.Top + b.Height / 2));
			return GetIntersection(above, middle);
		}

		/// <summary>
		/// Returns where the segment from segmentStart to segmentEnd crosses the node's outline,
		/// or segmentEnd when it does not.
		/// </summary>
		public virtual PointF GetIntersection(PointF segmentStart, PointF segmentEnd)
		{
			PointF[] outline = GetOutline();
			PointF best = segmentEnd;
			float bestDistance = float.MaxValue;
			for (int i = 0; i < outline.Length; i++)
			{
				PointF a = outline[i], b = outline[(i + 1) % outline.Length];
				PointF hit;
				if (SegmentIntersection(segmentStart, segmentEnd, a, b, out hit))
				{
					float d = Utilities.Distance(segmentStart, hit);
					if (d < bestDistance)
					{
						bestDistance = d;
						best = hit;
					}
				}
			}
			return best;
		}

		private static bool SegmentIntersection(PointF p1, PointF p2, PointF p3, PointF p4, out PointF hit)
		{
			hit = PointF.Empty;
			float d = (p2.X - p1.X) * (p4.Y - p3.Y) - (p2.Y - p1.Y) * (p4.X - p3.X);
			if (d == 0)
				return false;
			float t = ((p3.X - p1.X) * (p4.Y - p3.Y) - (p3.Y - p1.Y) * (p4.X - p3.X)) / d;
			float u = ((p3.X - p1.X) * (p2.Y - p1.Y) - (p3.Y - p1.Y) * (p2.X - p1.X)) / d;
			if (t < 0 || t > 1 || u < 0 || u > 1)
				return false;
			hit = new PointF(p1.X + t * (p2.X - p1.X), p1.Y + t * (p2.Y - p1.Y));
			return true;
		}

		/// <summary>
		/// Returns the point of the node's outline nearest to the specified point.
		/// </summary>
		public virtual PointF GetNearestBorderPoint(PointF point)
		{
			PointF[] outline = GetOutline();
			PointF best = point;
			float bestDistance = float.MaxValue;
			for (int i = 0; i < outline.Length; i++)
			{
				PointF a = outline[i], b = outline[(i + 1) % outline.Length];
				float dx = b.X - a.X, dy = b.Y - a.Y;
				float len2 = dx * dx + dy * dy;
				float t = len2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((point.X - a.X) * dx + (point.Y - a.Y) * dy) / len2));
				PointF p = new PointF(a.X + t * dx, a.Y + t * dy);
				float d = Utilities.Distance(point, p);
				if (d < bestDistance)
				{
					bestDistance = d;
					best = p;
				}
			}
			return best;
		}

		/// <summary>
		/// Returns the middle of the node's side a link end prefers: the left side for an origin
		/// or a left preference, the right side otherwise.
		/// </summary>
		internal virtual PointF GetPointOnBorder(Priority which)
		{
			float cy = bounds.Y + bounds.Height / 2;
			float x = (which == Priority.Origin || which == Priority.Left) ? bounds.Left : bounds.Right;
			return GetAbsolutePos(new PointF(x, cy));
		}

		#endregion

		#region Links

		private DiagramLinkCollection incomingLinks;
		private DiagramLinkCollection outgoingLinks;
		private bool allowIncomingLinks;
		private bool allowOutgoingLinks;

		/// <summary>
		/// Gets the links that end at this node.
		/// </summary>
		public DiagramLinkCollection IncomingLinks
		{
			get { return incomingLinks; }
			set { incomingLinks = value ?? new DiagramLinkCollection(); }
		}

		/// <summary>
		/// Gets the links that start at this node.
		/// </summary>
		public DiagramLinkCollection OutgoingLinks
		{
			get { return outgoingLinks; }
			set { outgoingLinks = value ?? new DiagramLinkCollection(); }
		}

		/// <summary>
		/// Gets or sets whether links may end at this node.
		/// </summary>
		public bool AllowIncomingLinks
		{
			get { return allowIncomingLinks; }
			set { allowIncomingLinks = value; }
		}

		/// <summary>
		/// Gets or sets whether links may start at this node.
		/// </summary>
		public bool AllowOutgoingLinks
		{
			get { return allowOutgoingLinks; }
			set { allowOutgoingLinks = value; }
		}

		/// <summary>
		/// Returns true when links may start at (<paramref name="outgoing"/> set) or end at the
		/// node.
		/// </summary>
		public bool AcceptLinks(bool outgoing)
		{
			return !Locked && (outgoing ? allowOutgoingLinks : allowIncomingLinks);
		}

		internal virtual void AddIncomingLink(DiagramLink link)
		{
			if (!incomingLinks.Contains(link))
				incomingLinks.Add(link);
		}

		internal virtual void AddOutgoingLink(DiagramLink link)
		{
			if (!outgoingLinks.Contains(link))
				outgoingLinks.Add(link);
		}

		internal virtual void RemoveIncomingLink(DiagramLink link)
		{
			incomingLinks.Remove(link);
		}

		internal virtual void RemoveOutgoingLink(DiagramLink link)
		{
			outgoingLinks.Remove(link);
		}

		/// <summary>
		/// Returns the links that end at the node or at one of its parts (table rows and the like).
		/// </summary>
		public virtual List<DiagramLink> GetAllIncomingLinks()
		{
			return new List<DiagramLink>(incomingLinks);
		}

		/// <summary>
		/// Returns the links that start at the node or at one of its parts.
		/// </summary>
		public virtual List<DiagramLink> GetAllOutgoingLinks()
		{
			return new List<DiagramLink>(outgoingLinks);
		}

		/// <summary>
		/// Returns the links that start or end at the node, each once.
		/// </summary>
		public List<DiagramLink> GetAllLinks()
		{
			List<DiagramLink> result = GetAllOutgoingLinks();
			foreach (DiagramLink link in GetAllIncomingLinks())
				if (!result.Contains(link))
					result.Add(link);
			return result;
		}

		/// <summary>
		/// Creates the connection point a link gets when it is attached to the node at the
		/// specified point.
		/// </summary>
		public virtual ConnectionPoint CreateConnectionPoint(DiagramLink link, PointF pt, bool incoming)
		{
			return new ConnectionPoint(this, link, incoming);
		}

		/// <summary>
		/// Moves the ends of the node's links after the node moved, resized or rotated.
		/// </summary>
		internal void UpdateLinks()
		{
			foreach (DiagramLink link in GetAllLinks())
				link.UpdatePosFromOrgAndDest();
		}

		#endregion

		#region Flags

		private bool obstacle;
		private bool expandable;
		private bool expanded;
		private AdjustmentHandles enabledHandles;
		private HandlesStyle handlesStyle;
		private AnchorPattern anchorPattern;
		private NodeConstraints constraints;
		internal ContainerNode container;

		/// <summary>
		/// Gets or sets whether link routing avoids the node.
		/// </summary>
		public bool Obstacle
		{
			get { return obstacle; }
			set { obstacle = value; }
		}

		/// <summary>
		/// Gets or sets whether the node shows a button that folds its subtree.
		/// </summary>
		public bool Expandable
		{
			get { return expandable; }
			set { expandable = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the node's subtree is shown.
		/// </summary>
		public bool Expanded
		{
			get { return expanded; }
			set { expanded = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets which handles the user may drag.
		/// </summary>
		public AdjustmentHandles EnabledHandles
		{
			get { return enabledHandles; }
			set { enabledHandles = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how the handles of the selected node look and behave.
		/// </summary>
		public HandlesStyle HandlesStyle
		{
			get { return handlesStyle; }
			set { handlesStyle = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the anchor points links attach to, or null.
		/// </summary>
		public AnchorPattern AnchorPattern
		{
			get { return anchorPattern; }
			set { anchorPattern = value; UpdateLinks(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets how the user may move the node.
		/// </summary>
		public NodeConstraints Constraints
		{
			get { return constraints; }
			set { constraints = value ?? new NodeConstraints(); }
		}

		/// <summary>
		/// Gets the container node that holds this node, or null.
		/// </summary>
		[Browsable(false)]
		public ContainerNode Container
		{
			get { return container; }
		}

		/// <summary>
		/// Gets the master of the group the node is attached to, or null.
		/// </summary>
		[Browsable(false)]
		public DiagramItem MasterItem
		{
			get { return MasterGroup != null ? MasterGroup.MainItem : null; }
		}

		/// <summary>
		/// Gets or sets how the node's text is aligned; nodes that lay out their own text
		/// (ShapeNode, TreeViewNode) override it with their own.
		/// </summary>
		public virtual StringFormat TextFormat
		{
			get { return textFormat ?? StringFormat.GenericDefault; }
			set { textFormat = value; Repaint(); }
		}

		private StringFormat textFormat;

		/// <summary>
		/// Attaches the node to the specified master node at the specified point of its bounds,
		/// through the master's subordinate group, so that the node follows the master.
		/// </summary>
		public bool AttachTo(DiagramNode node, AttachToNode attachType)
		{
			if (node == null)
				return false;

			Group group = node.SubordinateGroup ?? new Group(node.Parent, node);
			switch (attachType)
			{
				case AttachToNode.TopLeft:
					return group.AttachToCorner(this, 0);
				case AttachToNode.TopRight:
					return group.AttachToCorner(this, 1);
				case AttachToNode.BottomRight:
					return group.AttachToCorner(this, 2);
				case AttachToNode.BottomLeft:
					return group.AttachToCorner(this, 3);
				case AttachToNode.TopCenter:
					return group.AttachToSideMiddle(this, 0);
				case AttachToNode.MiddleRight:
					return group.AttachToSideMiddle(this, 1);
				case AttachToNode.BottomCenter:
					return group.AttachToSideMiddle(this, 2);
				case AttachToNode.MiddleLeft:
					return group.AttachToSideMiddle(this, 3);
			}

			// Proportional: the node keeps its place and size in percents of the master's bounds.
			RectangleF master = node.Bounds;
			if (master.Width == 0 || master.Height == 0)
				return false;
			return group.AttachProportional(this,
				(bounds.X - master.X) * 100 / master.Width, (bounds.Y - master.Y) * 100 / master.Height,
				bounds.Width * 100 / master.Width, bounds.Height * 100 / master.Height);
		}

		#endregion

		#region Handles

		/// <summary>
		/// Returns the position of a node handle (its index, see NodeAdjustmentHandle.GetIndex) in
		/// the node's unrotated frame.
		/// </summary>
		private PointF GetHandlePosition(int index)
		{
			RectangleF r = bounds;
			float cx = r.X + r.Width / 2, cy = r.Y + r.Height / 2;
			switch (index)
			{
				case 0: return new PointF(r.Left, r.Top);
				case 1: return new PointF(r.Right, r.Top);
				case 2: return new PointF(r.Right, r.Bottom);
				case 3: return new PointF(r.Left, r.Bottom);
				case 4: return new PointF(cx, r.Top);
				case 5: return new PointF(r.Right, cy);
				case 6: return new PointF(cx, r.Bottom);
				case 7: return new PointF(r.Left, cy);
				default: return new PointF(cx, cy);
			}
		}

		/// <summary>
		/// Returns the enabled resize handle within the distance of the point, the move handle
		/// when the point lies in the node, or null.
		/// </summary>
		public override AdjustmentHandle HitTestHandle(PointF point, float distance)
		{
			PointF local = GetRelativePos(point);
			NodeAdjustmentHandle[] resize =
			{
				NodeAdjustmentHandle.ResizeTopLeft, NodeAdjustmentHandle.ResizeTopRight,
				NodeAdjustmentHandle.ResizeBottomRight, NodeAdjustmentHandle.ResizeBottomLeft,
				NodeAdjustmentHandle.ResizeTopCenter, NodeAdjustmentHandle.ResizeMiddleRight,
				NodeAdjustmentHandle.ResizeBottomCenter, NodeAdjustmentHandle.ResizeMiddleLeft
			};
			for (int i = 0; i < resize.Length; i++)
			{
				if ((enabledHandles & resize[i].Handle) == 0)
					continue;
				PointF h = GetHandlePosition(i);
				if (Math.Abs(local.X - h.X) <= distance && Math.Abs(local.Y - h.Y) <= distance)
					return resize[i];
			}

			if ((enabledHandles & AdjustmentHandles.Move) != 0 && bounds.Contains(local))
				return NodeAdjustmentHandle.Move;
			return null;
		}

		/// <summary>
		/// Draws the enabled resize handles of the node and the dashed frame around it.
		/// </summary>
		public override void DrawHandles(IGraphics graphics, HandlesVisualStyle style, RenderOptions options)
		{
			if (!ShowsHandles())
				return;

			float size = Parent != null ? Parent.AdjustmentHandlesSize : 2;
			var state = graphics.Save();
			if (rotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(rotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			if (style != null && style.HatchBrush != null && handlesStyle == HandlesStyle.HatchFrame)
			{
				using (GdiBrush hatch = style.HatchBrush.CreateGdiBrush(bounds))
				using (GdiPen frame = new GdiPen(hatch, size / 2))
					graphics.DrawRectangle(frame, bounds.X, bounds.Y, bounds.Width, bounds.Height);
			}
			else if (style != null && style.DashPen != null)
				using (GdiPen frame = style.DashPen.CreateGdiPen())
					graphics.DrawRectangle(frame, bounds.X, bounds.Y, bounds.Width, bounds.Height);

			bool patterned = handlesStyle == HandlesStyle.HatchHandles || handlesStyle == HandlesStyle.HatchHandles2 ||
				handlesStyle == HandlesStyle.HatchHandles3;
			IxvoTran.Drawing.Brush fill = style != null && patterned && style.PatternBrush != null ? style.PatternBrush :
				style != null && style.HandleBrush != null ? style.HandleBrush : new IxvoTran.Drawing.SolidBrush(Color.White);
			IxvoTran.Drawing.Pen outline = style != null && style.HandlePen != null ?
				style.HandlePen : new IxvoTran.Drawing.Pen(Color.Black, 0);
			using (GdiPen pen = outline.CreateGdiPen())
			{
				for (int i = 0; i < 8; i++)
				{
					if ((enabledHandles & (AdjustmentHandles)(1 << i)) == 0)
						continue;
					PointF h = GetHandlePosition(i);
					RectangleF r = new RectangleF(h.X - size / 2, h.Y - size / 2, size, size);
					using (GdiBrush brush = fill.CreateGdiBrush(r))
						graphics.FillRectangle(brush, r);
					graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
				}
			}
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws the node with the top-left corner of its bounds at the origin of the graphics
		/// surface (the exporters draw each node into a surface of its own).
		/// </summary>
		public virtual void DrawLocal(IGraphics graphics, RenderOptions options)
		{
			var state = graphics.Save();
			graphics.TranslateTransform(-bounds.X, -bounds.Y);
			Draw(graphics, options);
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws the shadow of the node's bounds (nodes drawn as plain rectangles).
		/// </summary>
		internal void DrawBoundsShadow(IGraphics graphics, RenderOptions options)
		{
			if (!options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;
			RectangleF bounds = Bounds;
			bounds.Offset(ShadowOffsetX, ShadowOffsetY);
			using (GdiBrush brush = EffectiveShadowBrush.CreateGdiBrush(bounds))
				graphics.FillRectangle(brush, bounds);
		}

		/// <summary>
		/// Returns the outline of a frame of the given shape (a rectangle, or a rectangle with
		/// rounded corners) around a rectangle; ContainerNode, TableNode and TreeViewNode draw
		/// their frames and shadows along it.
		/// </summary>
		internal GraphicsPath CreateFramePath(SimpleShape shape, RectangleF rect)
		{
			GraphicsPath path = new GraphicsPath();
			if (shape == SimpleShape.RoundedRectangle && rect.Width > 0 && rect.Height > 0)
			{
				float arc = Parent != null ?
					Constants.GetRoundRectArc(Parent.MeasureUnit, Parent.RoundRectFactor) : 4;
				arc = Math.Min(arc, Math.Min(rect.Width, rect.Height) / 2);
				if (arc > 0)
				{
					float d = arc * 2;
					path.AddArc(rect.X, rect.Y, d, d, 180, 90);
					path.AddArc(rect.Right - d, rect.Y, d, d, 270, 90);
					path.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
					path.AddArc(rect.X, rect.Bottom - d, d, d, 90, 90);
					path.CloseFigure();
					return path;
				}
			}
			path.AddRectangle(rect);
			return path;
		}

		#endregion

		#region State and properties (undo)

		/// <summary>
		/// Creates the empty state record that SaveState fills; derived nodes return a record
		/// with room for their own state.
		/// </summary>
		internal virtual DiagramNodeState CreateNodeState()
		{
			return new DiagramNodeState();
		}

		public override DiagramItemState SaveState()
		{
			DiagramNodeState state = CreateNodeState();
			SaveState(state);
			state.bounds = bounds;
			state.anchorPattern = anchorPattern;
			state.expanded = expanded;
			state.expandable = expandable;
			state.enabledHandles = enabledHandles;
			state.obstacle = obstacle;
			state.allowIncomingLinks = allowIncomingLinks;
			state.allowOutgoingLinks = allowOutgoingLinks;
			state.constraints = constraints.Clone();
			state.rotationAngle = rotationAngle;
			return state;
		}

		public override void RestoreState(DiagramItemState state)
		{
			base.RestoreState(state);
			DiagramNodeState nodeState = state as DiagramNodeState;
			if (nodeState == null)
				return;
			anchorPattern = nodeState.anchorPattern;
			expanded = nodeState.expanded;
			expandable = nodeState.expandable;
			enabledHandles = nodeState.enabledHandles;
			obstacle = nodeState.obstacle;
			allowIncomingLinks = nodeState.allowIncomingLinks;
			allowOutgoingLinks = nodeState.allowOutgoingLinks;
			constraints = nodeState.constraints;
			rotationAngle = nodeState.rotationAngle;
			SetBounds(nodeState.bounds, true, true);
		}

		internal override DiagramItemProperties CreateProperties()
		{
			return new DiagramNodeProperties();
		}

		internal override void SaveProperties(DiagramItemProperties props)
		{
			base.SaveProperties(props);
			DiagramNodeProperties p = (DiagramNodeProperties)props;
			p.Bounds = bounds;
			p.RotationAngle = rotationAngle;
			p.Expanded = expanded;
			p.Expandable = expandable;
			p.Obstacle = obstacle;
			p.AllowIncomingLinks = allowIncomingLinks;
			p.AllowOutgoingLinks = allowOutgoingLinks;
			p.EnabledHandles = enabledHandles;
			p.AnchorPattern = anchorPattern;
			p.HandlesStyle = handlesStyle;
		}

		internal override void RestoreProperties(DiagramItemProperties props)
		{
			DiagramNodeProperties p = (DiagramNodeProperties)props;
			rotationAngle = p.RotationAngle;
			expanded = p.Expanded;
			expandable = p.Expandable;
			obstacle = p.Obstacle;
			allowIncomingLinks = p.AllowIncomingLinks;
			allowOutgoingLinks = p.AllowOutgoingLinks;
			enabledHandles = p.EnabledHandles;
			anchorPattern = p.AnchorPattern;
			handlesStyle = p.HandlesStyle;
			SetBounds(p.Bounds, true, false);
			base.RestoreProperties(props);
		}

		#endregion

		#region Cloning

		public override DiagramItem Clone(bool clipboard)
		{
			DiagramNode copy = (DiagramNode)base.Clone(clipboard);
			copy.incomingLinks = new DiagramLinkCollection();
			copy.outgoingLinks = new DiagramLinkCollection();
			copy.constraints = constraints.Clone();
			copy.container = null;
			copy.effects = effects != null ? new List<NodeEffect>(effects) : null;
			copy.labels = null;
			return copy;
		}

		#endregion

		#region Persistence

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			context.SaveRectF(bounds);
			writer.Write(rotationAngle);
			writer.Write(obstacle);
			writer.Write(expandable);
			writer.Write(expanded);
			writer.Write((int)enabledHandles);
			writer.Write((int)handlesStyle);
			writer.Write(allowIncomingLinks);
			writer.Write(allowOutgoingLinks);
			writer.Write((int)constraints.MoveDirection);
			context.SaveAnchorPattern(anchorPattern);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			bounds = context.LoadRectF();
			rotationAngle = reader.ReadSingle();
			obstacle = reader.ReadBoolean();
			expandable = reader.ReadBoolean();
			expanded = reader.ReadBoolean();
			enabledHandles = (AdjustmentHandles)reader.ReadInt32();
			handlesStyle = (HandlesStyle)reader.ReadInt32();
			allowIncomingLinks = reader.ReadBoolean();
			allowOutgoingLinks = reader.ReadBoolean();
			constraints.MoveDirection = (DirectionConstraint)reader.ReadInt32();
			anchorPattern = context.LoadAnchorPattern();
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteRectangleF(bounds, "Bounds", xmlElement);
			context.WriteFloat(rotationAngle, "RotationAngle", xmlElement);
			context.WriteBool(obstacle, "Obstacle", xmlElement);
			context.WriteBool(expandable, "Expandable", xmlElement);
			context.WriteBool(expanded, "Expanded", xmlElement);
			context.WriteEnum(enabledHandles, "EnabledHandles", xmlElement);
			context.WriteEnum(handlesStyle, "HandlesStyle", xmlElement);
			context.WriteBool(allowIncomingLinks, "AllowIncomingLinks", xmlElement);
			context.WriteBool(allowOutgoingLinks, "AllowOutgoingLinks", xmlElement);
			context.WriteEnum(constraints.MoveDirection, "MoveDirection", xmlElement);
			if (anchorPattern != null && anchorPattern.Id != "")
				context.WriteString(anchorPattern.Id, "AnchorPattern", xmlElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			bounds = context.ReadRectangleF("Bounds", xmlElement);
			rotationAngle = context.ReadFloat("RotationAngle", xmlElement);
			obstacle = context.ReadBool("Obstacle", xmlElement, true);
			expandable = context.ReadBool("Expandable", xmlElement);
			expanded = context.ReadBool("Expanded", xmlElement, true);
			enabledHandles = (AdjustmentHandles)context.ReadEnum("EnabledHandles", xmlElement, enabledHandles);
			handlesStyle = (HandlesStyle)context.ReadEnum("HandlesStyle", xmlElement, handlesStyle);
			allowIncomingLinks = context.ReadBool("AllowIncomingLinks", xmlElement, true);
			allowOutgoingLinks = context.ReadBool("AllowOutgoingLinks", xmlElement, true);
			constraints.MoveDirection = (DirectionConstraint)context.ReadEnum("MoveDirection", xmlElement, DirectionConstraint.None);
			if (context.SelectNode(xmlElement, "AnchorPattern") != null)
				anchorPattern = AnchorPattern.FromId(context.ReadString("AnchorPattern", xmlElement));
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("bounds", context.WriteRectangleF(bounds));
			obj.Add("rotationAngle", rotationAngle);
			obj.Add("obstacle", obstacle);
			obj.Add("expandable", expandable);
			obj.Add("expanded", expanded);
			obj.Add("enabledHandles", (int)enabledHandles);
			obj.Add("allowIncomingLinks", allowIncomingLinks);
			obj.Add("allowOutgoingLinks", allowOutgoingLinks);
			if (anchorPattern != null && anchorPattern.Id != "")
				obj.Add("anchorPattern", anchorPattern.Id);
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("bounds") != null)
				bounds = context.ReadRectangleF(obj["bounds"]);
			if (obj.GetValue("rotationAngle") != null)
				rotationAngle = (float)(double)obj["rotationAngle"];
			if (obj.GetValue("obstacle") != null)
				obstacle = (bool)obj["obstacle"];
			if (obj.GetValue("expandable") != null)
				expandable = (bool)obj["expandable"];
			if (obj.GetValue("expanded") != null)
				expanded = (bool)obj["expanded"];
			if (obj.GetValue("enabledHandles") != null)
				enabledHandles = (AdjustmentHandles)(int)obj["enabledHandles"];
			if (obj.GetValue("allowIncomingLinks") != null)
				allowIncomingLinks = (bool)obj["allowIncomingLinks"];
			if (obj.GetValue("allowOutgoingLinks") != null)
				allowOutgoingLinks = (bool)obj["allowOutgoingLinks"];
			if (obj.GetValue("anchorPattern") != null)
				anchorPattern = AnchorPattern.FromId((string)obj["anchorPattern"]);
		}

		#endregion
	}
}
