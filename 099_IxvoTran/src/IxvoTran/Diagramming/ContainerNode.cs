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
	// Joined from 139_IxvoTran/src/Diagramming/ContainerNode.cs (Silverlight copy: the child
	// collection, AddToContainer/Remove, the cycle check, restoring children from state), ported
	// to GDI+ with the WinForms surface its callers use: the caption bar, folding, AutoGrow and
	// AutoShrink (Fluent/ContainerNodeExtensions, PagedContainerNode, routing, RoutingGrid,
	// ConnectorRouter2, ShapeConnectionPoint, PredicateExpression).
	/// <summary>
	/// A node that holds other nodes. Its children move with it; a folded container hides them
	/// and shows only its caption.
	/// </summary>
	public class ContainerNode : DiagramNode
	{
		#region Construction

		/// <summary>
		/// Initializes a new container that is not yet part of a diagram.
		/// </summary>
		public ContainerNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new container with the container defaults of the specified diagram.
		/// </summary>
		public ContainerNode(Diagram parent)
			: base(parent)
		{
			children = new DiagramNodeCollection();
			captionFormat = new StringFormat();
			captionFormat.Alignment = StringAlignment.Center;
			captionFormat.LineAlignment = StringAlignment.Center;
			caption = "";
			captionHeight = 6;
			margin = 2;
			minimumSize = new SizeF(10, 10);
			foldedSize = SizeF.Empty;
			allowAddChildren = true;
			allowRemoveChildren = true;
			autoGrow = true;
			HandlesStyle = HandlesStyle.DashFrame;

			if (parent != null)
			{
				caption = parent.ContainerCaption ?? "";
				captionHeight = parent.ContainerCaptionHeight;
				margin = parent.ContainerMargin;
				minimumSize = parent.ContainerMinimumSize;
				foldable = parent.ContainersFoldable;
				highlightPen = parent.ContainerHighlightPen;
				foldedSize = parent.FoldedContainerSize;
				HandlesStyle = parent.ContainerHandlesStyle;
			}
			SetBounds(new RectangleF(0, 0, 50, 40), false, false);
		}

		/// <summary>
		/// Initializes a new container with the settings of the prototype; the children stay
		/// with the prototype.
		/// </summary>
		public ContainerNode(ContainerNode prototype)
			: base(prototype.Parent)
		{
			children = new DiagramNodeCollection();
			caption = prototype.caption;
			captionFormat = (StringFormat)prototype.captionFormat.Clone();
			captionHeight = prototype.captionHeight;
			captionBrush = prototype.captionBrush;
			captionBackBrush = prototype.captionBackBrush;
			shape = prototype.shape;
			highlightPen = prototype.highlightPen;
			margin = prototype.margin;
			minimumSize = prototype.minimumSize;
			folded = prototype.folded;
			foldable = prototype.foldable;
			autoGrow = prototype.autoGrow;
			autoShrink = prototype.autoShrink;
			unfoldedSize = prototype.unfoldedSize;
			foldedSize = prototype.foldedSize;
			foldIconSize = prototype.foldIconSize;
			allowAddChildren = prototype.allowAddChildren;
			allowRemoveChildren = prototype.allowRemoveChildren;
			clipChildren = prototype.clipChildren;
			autoDeleteChildren = prototype.autoDeleteChildren;
			Brush = prototype.Brush;
			Pen = prototype.Pen;
			TextBrush = prototype.TextBrush;
			Font = prototype.Font;
			Style = prototype.Style;
			HandlesStyle = prototype.HandlesStyle;
			SetBounds(prototype.Bounds, false, false);
		}

		internal override DiagramItemStyle GetDefaultStyle()
		{
			return ContainerNodeStyle.DefaultContainerNodeStyle;
		}

		#endregion

		#region Children

		private DiagramNodeCollection children;

		/// <summary>
		/// Gets the nodes the container holds.
		/// </summary>
		public DiagramNodeCollection Children
		{
			get { return children; }
		}

		/// <summary>
		/// Adds a node to the container; a node that another container holds moves here. A
		/// container that holds this one, or the container itself, cannot be added.
		/// </summary>
		public bool Add(DiagramNode node)
		{
			if (node == null || node == this || children.Contains(node))
				return false;
			ContainerNode container = node as ContainerNode;
			if (container != null && container.ContainsRecursively(this))
				return false;

			if (node.Container != null)
				node.Container.Remove(node);

			children.Add(node);
			node.container = this;
			if (node.ZIndex <= ZIndex && Parent != null)
				node.ZIndex = ZIndex + 1;
			OnNodeAdded(node);
			if (folded)
				node.Visible = false;
			if (autoGrow)
				UpdateBounds();
			if (Parent != null)
				Parent.RaiseContainerChildAdded(this, node);
			Repaint();
			return true;
		}

		/// <summary>
		/// Takes a node out of the container.
		/// </summary>
		public void Remove(DiagramNode node)
		{
			if (node == null || !children.Contains(node))
				return;
			children.Remove(node);
			node.container = null;
			OnNodeRemoved(node);
			if (folded)
				node.Visible = true;
			if (autoShrink)
				UpdateBounds();
			if (Parent != null)
				Parent.RaiseContainerChildRemoved(this, node);
			Repaint();
		}

		/// <summary>
		/// Returns true when the node is a child of this container or of a container it holds.
		/// </summary>
		public bool ContainsRecursively(DiagramNode node)
		{
			foreach (DiagramNode child in children)
			{
				if (child == node)
					return true;
				ContainerNode container = child as ContainerNode;
				if (container != null && container.ContainsRecursively(node))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Called after a node was added to the container.
		/// </summary>
		internal virtual void OnNodeAdded(DiagramNode node)
		{
		}

		/// <summary>
		/// Called after a node was taken out of the container.
		/// </summary>
		internal virtual void OnNodeRemoved(DiagramNode node)
		{
		}

		/// <summary>
		/// Returns whether an item is on the shown page of the container; a plain container has
		/// one page that holds everything.
		/// </summary>
		internal virtual bool IsItemOnPage(DiagramItem item)
		{
			return true;
		}

		/// <summary>
		/// Returns whether a child is hidden: the children of a folded container are.
		/// </summary>
		internal virtual bool IsNodeHidden(DiagramNode n)
		{
			return folded;
		}

		/// <summary>
		/// Marks the links the container's pages hold; a plain container has none.
		/// </summary>
		internal virtual void MarkPageLinks(Dictionary<DiagramLink, int> flags)
		{
		}

		/// <summary>
		/// Returns the container that stands for a node in a link's route: the outermost folded
		/// container that holds the node, or the node's own container when it is folded; null
		/// when no folded container holds the node.
		/// </summary>
		public static ContainerNode GetEffectiveContainer(DiagramNode node, DiagramLink link)
		{
			ContainerNode result = null;
			for (ContainerNode c = node != null ? node.Container : null; c != null; c = c.Container)
			{
				if (c.Folded || c.IsNodeHidden(node))
					result = c;
			}
			return result;
		}

		/// <summary>
		/// Gets or sets whether removing a page or the container deletes its children from the
		/// diagram too.
		/// </summary>
		public bool AutoDeleteChildren
		{
			get { return autoDeleteChildren; }
			set { autoDeleteChildren = value; }
		}

		private bool autoDeleteChildren;

		/// <summary>
		/// Grows the container to fit its children (with AutoGrow) or shrinks it to them (with
		/// AutoShrink), keeping its caption and margin.
		/// </summary>
		public void UpdateBounds()
		{
			if (folded || children.Count == 0)
				return;

			RectangleF content = RectangleF.Empty;
			foreach (DiagramNode child in children)
			{
				if (!IsItemOnPage(child))
					continue;
				RectangleF r = child.GetRotatedBounds();
				content = content.IsEmpty ? r : RectangleF.Union(content, r);
			}
			if (content.IsEmpty)
				return;

			content.Inflate(margin, margin);
			content.Y -= captionHeight;
			content.Height += captionHeight;

			RectangleF bounds = Bounds;
			RectangleF result = bounds;
			if (autoShrink)
				result = content;
			else if (autoGrow)
				result = RectangleF.Union(bounds, content);

			result.Width = Math.Max(result.Width, minimumSize.Width);
			result.Height = Math.Max(result.Height, minimumSize.Height);
			if (result != bounds)
			{
				updatingBounds = true;
				SetBounds(result, true, true);
				updatingBounds = false;
				if (Container != null)
					Container.OnChildModified(this);
			}
		}

		private bool updatingBounds;

		/// <summary>
		/// Called when a child moved or resized, so that the container can grow around it.
		/// </summary>
		internal void OnChildModified(DiagramNode child)
		{
			if (autoGrow || autoShrink)
				UpdateBounds();
		}

		/// <summary>
		/// Moves the children with the container when it moves.
		/// </summary>
		internal override void OnBoundsChanged(RectangleF oldBounds)
		{
			base.OnBoundsChanged(oldBounds);
			if (updatingBounds || children == null)
				return;

			RectangleF bounds = Bounds;
			float dx = bounds.X - oldBounds.X, dy = bounds.Y - oldBounds.Y;
			if ((dx != 0 || dy != 0) && bounds.Size == oldBounds.Size)
			{
				foreach (DiagramNode child in children)
				{
					RectangleF r = child.Bounds;
					r.Offset(dx, dy);
					child.SetBounds(r, true, false);
				}
			}
		}

		/// <summary>
		/// Arranges the children again; a plain container keeps them where they are and only
		/// updates its own bounds.
		/// </summary>
		internal virtual void ApplyLayout()
		{
			UpdateBounds();
			Repaint();
		}

		#endregion

		#region Caption and appearance

		private string caption;
		private StringFormat captionFormat;
		private float captionHeight;
		private IxvoTran.Drawing.Brush captionBrush;
		private IxvoTran.Drawing.Brush captionBackBrush;
		private SimpleShape shape;
		private IxvoTran.Drawing.Pen highlightPen;
		private float margin;
		private SizeF minimumSize;
		private bool folded;
		private bool foldable;
		private bool autoGrow;
		private bool autoShrink;
		private SizeF unfoldedSize;
		private SizeF foldedSize;
		private float? foldIconSize;
		private bool allowAddChildren;
		private bool allowRemoveChildren;
		private bool clipChildren;

		/// <summary>
		/// Gets or sets the text shown in the caption bar.
		/// </summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value ?? ""; Repaint(); }
		}

		/// <summary>
		/// Gets or sets how the caption text is aligned.
		/// </summary>
		public StringFormat CaptionFormat
		{
			get { return captionFormat; }
			set { captionFormat = value ?? new StringFormat(); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the height of the caption bar.
		/// </summary>
		public float CaptionHeight
		{
			get { return captionHeight; }
			set { captionHeight = Math.Max(0, value); Repaint(); }
		}

		/// <summary>
		/// Gets or sets the brush of the caption text; null takes the text brush.
		/// </summary>
		public IxvoTran.Drawing.Brush CaptionBrush
		{
			get { return captionBrush; }
			set { captionBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets the brush of the caption text: CaptionBrush, or the node's text brush (as
		/// TableNode's).
		/// </summary>
		[Browsable(false)]
		public IxvoTran.Drawing.Brush EffectiveCaptionBrush
		{
			get { return captionBrush ?? EffectiveTextBrush; }
		}

		/// <summary>
		/// Returns the container that holds the node, or null (025's copy).
		/// </summary>
		public static ContainerNode GetContainer(DiagramNode node)
		{
			return node != null ? node.Container : null;
		}

		/// <summary>
		/// Gets or sets the brush the caption bar is filled with; null leaves it unfilled.
		/// </summary>
		public IxvoTran.Drawing.Brush CaptionBackBrush
		{
			get { return captionBackBrush; }
			set { captionBackBrush = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the shape of the container's frame.
		/// </summary>
		public SimpleShape Shape
		{
			get { return shape; }
			set { shape = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets the pen the frame is drawn with while nodes are dragged over the
		/// container.
		/// </summary>
		public IxvoTran.Drawing.Pen HighlightPen
		{
			get { return highlightPen; }
			set { highlightPen = value; }
		}

		/// <summary>
		/// Gets or sets the space left between the children and the frame.
		/// </summary>
		public float Margin
		{
			get { return margin; }
			set { margin = value; if (autoGrow || autoShrink) UpdateBounds(); }
		}

		/// <summary>
		/// Gets or sets the size the container does not shrink below.
		/// </summary>
		public SizeF MinimumSize
		{
			get { return minimumSize; }
			set { minimumSize = value; }
		}

		/// <summary>
		/// Gets or sets whether the container grows when children move out of it.
		/// </summary>
		public bool AutoGrow
		{
			get { return autoGrow; }
			set { autoGrow = value; }
		}

		/// <summary>
		/// Gets or sets whether the container shrinks to fit its children.
		/// </summary>
		public bool AutoShrink
		{
			get { return autoShrink; }
			set { autoShrink = value; if (autoShrink) UpdateBounds(); }
		}

		/// <summary>
		/// Gets or sets whether the user can drop nodes into the container.
		/// </summary>
		public bool AllowAddChildren
		{
			get { return allowAddChildren; }
			set { allowAddChildren = value; }
		}

		/// <summary>
		/// Gets or sets whether the user can drag children out of the container.
		/// </summary>
		public bool AllowRemoveChildren
		{
			get { return allowRemoveChildren; }
			set { allowRemoveChildren = value; }
		}

		/// <summary>
		/// Gets or sets whether the children are clipped to the container's frame.
		/// </summary>
		public bool ClipChildren
		{
			get { return clipChildren; }
			set { clipChildren = value; Repaint(); }
		}

		/// <summary>
		/// Returns the rectangle of the caption text.
		/// </summary>
		internal virtual RectangleF GetTextBounds()
		{
			RectangleF bounds = Bounds;
			RectangleF rect = new RectangleF(bounds.X, bounds.Y, bounds.Width, Math.Min(captionHeight, bounds.Height));
			Thickness padding = TextPadding;
			rect.X += ScaledTextMargin(padding.Left);
			rect.Width = Math.Max(0, rect.Width - ScaledTextMargin(padding.Left) - ScaledTextMargin(padding.Right));
			if (foldable)
				rect.Width = Math.Max(0, rect.Width - GetFoldIconSize() - ScaledTextMargin(1));
			return rect;
		}

		/// <summary>
		/// Returns the bounds of the icons shown in the caption about a point; a plain container
		/// shows the fold icon at the right of its caption.
		/// </summary>
		internal virtual RectangleF GetNodeCaptionIconBounds(PointF center)
		{
			RectangleF bounds = Bounds;
			float size = GetFoldIconSize();
			return new RectangleF(bounds.Right - size - ScaledTextMargin(1),
				bounds.Y + (Math.Min(captionHeight, bounds.Height) - size) / 2, size, size);
		}

		/// <summary>
		/// Returns a text margin given in millimeters in the diagram's unit.
		/// </summary>
		internal float ScaledTextMargin(float margin)
		{
			return margin * Constants.GetMillimeter(MeasureUnit);
		}

		#endregion

		#region Folding

		/// <summary>
		/// Gets or sets whether the user can fold the container.
		/// </summary>
		public bool Foldable
		{
			get { return foldable; }
			set { foldable = value; Repaint(); }
		}

		/// <summary>
		/// Gets or sets whether the container is folded: its children are hidden and it shrinks
		/// to its caption.
		/// </summary>
		public bool Folded
		{
			get { return folded; }
			set
			{
				if (folded == value)
					return;
				Repaint();
				if (value)
				{
					unfoldedSize = Bounds.Size;
					folded = true;
					foreach (DiagramNode child in children)
						SetSubtreeVisible(child, false);
					RectangleF bounds = Bounds;
					SizeF size = foldedSize.IsEmpty ?
						new SizeF(bounds.Width, Math.Max(captionHeight, 1)) : foldedSize;
					updatingBounds = true;
					SetBounds(new RectangleF(bounds.Location, size), true, true);
					updatingBounds = false;
				}
				else
				{
					folded = false;
					RectangleF bounds = Bounds;
					updatingBounds = true;
					if (!unfoldedSize.IsEmpty)
						SetBounds(new RectangleF(bounds.Location, unfoldedSize), true, true);
					updatingBounds = false;
					foreach (DiagramNode child in children)
						SetSubtreeVisible(child, IsItemOnPage(child));
				}
				foreach (DiagramNode child in children)
					child.UpdateLinks();
				if (Parent != null)
					Parent.RaiseContainerFolded(this);
				Repaint();
			}
		}

		private static void SetSubtreeVisible(DiagramNode node, bool visible)
		{
			node.Visible = visible;
			foreach (DiagramLink link in node.GetAllLinks())
			{
				DiagramNode other = link.Origin == node ? link.Destination : link.Origin;
				bool otherHidden = other != null && !other.Visible;
				link.Visible = visible && !otherHidden;
			}
			ContainerNode container = node as ContainerNode;
			if (container != null && !container.folded)
				foreach (DiagramNode child in container.children)
					SetSubtreeVisible(child, visible);
		}

		/// <summary>
		/// Gets or sets the size the container gets back when unfolded.
		/// </summary>
		public SizeF UnfoldedSize
		{
			get { return unfoldedSize; }
			set { unfoldedSize = value; }
		}

		/// <summary>
		/// Gets or sets the size of the folded container; an empty size keeps its width and
		/// takes the caption's height.
		/// </summary>
		public SizeF FoldedSize
		{
			get { return foldedSize; }
			set { foldedSize = value; }
		}

		/// <summary>
		/// Gets or sets the size of the fold icon; null takes it from the caption's height.
		/// </summary>
		public float? FoldIconSize
		{
			get { return foldIconSize; }
			set { foldIconSize = value; Repaint(); }
		}

		internal float GetFoldIconSize()
		{
			if (foldIconSize.HasValue)
				return foldIconSize.Value;
			return Math.Max(0, Math.Min(captionHeight, Bounds.Height) - 2 * ScaledTextMargin(0.5f));
		}

		/// <summary>
		/// Folds or unfolds the container when the point lies on its fold icon.
		/// </summary>
		internal bool HitTestFoldIcon(PointF point)
		{
			if (!foldable)
				return false;
			return GetNodeCaptionIconBounds(point).Contains(GetRelativePos(point));
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Returns the outline of the container's frame in diagram coordinates.
		/// </summary>
		internal GraphicsPath GetOutlinePath()
		{
			GraphicsPath path = CreateFramePath(shape, Bounds);
			if (RotationAngle != 0)
				using (Matrix m = new Matrix())
				{
					m.RotateAt(RotationAngle, GetCenter());
					path.Transform(m);
				}
			return path;
		}

		public override void Draw(IGraphics graphics, RenderOptions options)
		{
			RectangleF bounds = Bounds;
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}

			using (GraphicsPath frame = CreateFramePath(shape, bounds))
			{
				if (options.EnableInterior)
				{
					IxvoTran.Drawing.Brush fill = EffectiveBrush;
					if (fill != null)
						using (GdiBrush brush = fill.CreateGdiBrush(bounds))
							graphics.FillPath(brush, frame);
				}

				RectangleF captionRect = new RectangleF(bounds.X, bounds.Y, bounds.Width,
					Math.Min(captionHeight, bounds.Height));
				if (captionBackBrush != null && captionRect.Height > 0 && options.EnableInterior)
				{
					var clipState = graphics.Save();
					graphics.SetClip(frame, CombineMode.Intersect);
					using (GdiBrush brush = captionBackBrush.CreateGdiBrush(captionRect))
						graphics.FillRectangle(brush, captionRect);
					graphics.Restore(clipState);
				}

				if (caption.Length > 0 && captionRect.Height > 0 && options.EnableText)
				{
					RectangleF textRect = GetTextBounds();
					IxvoTran.Drawing.Brush textBrush = EffectiveCaptionBrush;
					using (GdiBrush brush = textBrush.CreateGdiBrush(textRect))
						graphics.DrawString(caption, EffectiveFont, brush, textRect, captionFormat);
				}

				IxvoTran.Drawing.Pen framePen = highlighted && highlightPen != null ? highlightPen : EffectivePen;
				using (GdiPen pen = framePen.CreateGdiPen(graphics))
				{
					if (captionRect.Height > 0 && captionRect.Height < bounds.Height)
						graphics.DrawLine(pen, bounds.Left, captionRect.Bottom, bounds.Right, captionRect.Bottom);
					graphics.DrawPath(pen, frame);
				}

				if (foldable)
					DrawFoldIcon(graphics);
			}
			graphics.Restore(state);
		}

		/// <summary>
		/// Draws the fold icon: through the FoldIconRenderer when one is set, else a box with a
		/// minus (unfolded) or plus (folded) sign.
		/// </summary>
		private void DrawFoldIcon(IGraphics graphics)
		{
			RectangleF icon = GetNodeCaptionIconBounds(GetCenter());
			if (icon.Width <= 0 || icon.Height <= 0)
				return;
			FoldIconRenderer renderer = Renderers.FoldIconRenderer;
			if (renderer != null && renderer.DrawIcon(this, graphics, icon))
				return;

			using (GdiPen pen = new GdiPen(Color.Black, 0))
			{
				graphics.DrawRectangle(pen, icon.X, icon.Y, icon.Width, icon.Height);
				float my = icon.Y + icon.Height / 2, mx = icon.X + icon.Width / 2;
				float inset = icon.Width / 4;
				graphics.DrawLine(pen, icon.Left + inset, my, icon.Right - inset, my);
				if (folded)
					graphics.DrawLine(pen, mx, icon.Top + inset, mx, icon.Bottom - inset);
			}
		}

		private bool highlighted;

		/// <summary>
		/// Gets or sets whether the frame is drawn with the highlight pen, as while nodes are
		/// dragged over the container.
		/// </summary>
		internal bool Highlighted
		{
			get { return highlighted; }
			set { highlighted = value; Repaint(); }
		}

		public override void DrawShadow(IGraphics graphics, RenderOptions options)
		{
			if (!options.EnableShadows || (ShadowOffsetX == 0 && ShadowOffsetY == 0))
				return;
			RectangleF bounds = Bounds;
			bounds.Offset(ShadowOffsetX, ShadowOffsetY);
			var state = graphics.Save();
			if (RotationAngle != 0)
			{
				PointF c = GetCenter();
				graphics.TranslateTransform(c.X, c.Y);
				graphics.RotateTransform(RotationAngle);
				graphics.TranslateTransform(-c.X, -c.Y);
			}
			using (GraphicsPath path = CreateFramePath(shape, bounds))
			using (GdiBrush brush = EffectiveShadowBrush.CreateGdiBrush(bounds))
				graphics.FillPath(brush, path);
			graphics.Restore(state);
		}

		#endregion

		#region State (undo)

		internal override DiagramNodeState CreateNodeState()
		{
			return new ContainerNodeState();
		}

		public override DiagramItemState SaveState()
		{
			ContainerNodeState state = (ContainerNodeState)base.SaveState();
			state.children = children.ToArray();
			return state;
		}

		public override void RestoreState(DiagramItemState state)
		{
			ContainerNodeState containerState = state as ContainerNodeState;
			if (containerState != null && containerState.children != null)
			{
				foreach (DiagramNode child in children)
					child.container = null;
				children.Clear();
				foreach (DiagramNode child in containerState.children)
				{
					children.Add(child);
					child.container = this;
				}
			}
			updatingBounds = true;
			base.RestoreState(state);
			updatingBounds = false;
		}

		#endregion

		#region Cloning

		public override DiagramItem Clone(bool clipboard)
		{
			ContainerNode copy = (ContainerNode)base.Clone(clipboard);
			copy.children = new DiagramNodeCollection();
			copy.captionFormat = (StringFormat)captionFormat.Clone();
			return copy;
		}

		#endregion

		#region Persistence

		internal override int GetClassId()
		{
			return 4;
		}

		protected internal override void SaveTo(BinaryWriter writer, PersistContext context)
		{
			base.SaveTo(writer, context);
			writer.Write(caption);
			context.SaveStringFormat(captionFormat);
			writer.Write(captionHeight);
			context.SaveBrush(captionBrush);
			context.SaveBrush(captionBackBrush);
			writer.Write((int)shape);
			context.SavePen(highlightPen);
			writer.Write(margin);
			context.SaveSizeF(minimumSize);
			writer.Write(folded);
			writer.Write(foldable);
			writer.Write(autoGrow);
			writer.Write(autoShrink);
			context.SaveSizeF(unfoldedSize);
			context.SaveSizeF(foldedSize);
			writer.Write(foldIconSize.HasValue);
			writer.Write(foldIconSize.HasValue ? foldIconSize.Value : 0f);
			writer.Write(allowAddChildren);
			writer.Write(allowRemoveChildren);
			writer.Write(clipChildren);
			writer.Write(autoDeleteChildren);
			writer.Write(children.Count);
			for (int i = 0; i < children.Count; i++)
				context.SaveReference(this, children[i], 100 + i);
		}

		protected internal override void LoadFrom(BinaryReader reader, PersistContext context)
		{
			base.LoadFrom(reader, context);
			caption = reader.ReadString();
			captionFormat = context.LoadStringFormat() ?? captionFormat;
			captionHeight = reader.ReadSingle();
			captionBrush = context.LoadBrush();
			captionBackBrush = context.LoadBrush();
			shape = (SimpleShape)reader.ReadInt32();
			highlightPen = context.LoadPen();
			margin = reader.ReadSingle();
			minimumSize = context.LoadSizeF();
			folded = reader.ReadBoolean();
			foldable = reader.ReadBoolean();
			autoGrow = reader.ReadBoolean();
			autoShrink = reader.ReadBoolean();
			unfoldedSize = context.LoadSizeF();
			foldedSize = context.LoadSizeF();
			bool hasIconSize = reader.ReadBoolean();
			float iconSize = reader.ReadSingle();
			foldIconSize = hasIconSize ? (float?)iconSize : null;
			allowAddChildren = reader.ReadBoolean();
			allowRemoveChildren = reader.ReadBoolean();
			clipChildren = reader.ReadBoolean();
			autoDeleteChildren = reader.ReadBoolean();
			int count = reader.ReadInt32();
			children.Clear();
			for (int i = 0; i < count; i++)
				context.LoadReference(this);
		}

		internal override void SetReference(int refId, object target)
		{
			if (refId >= 100)
			{
				DiagramNode child = target as DiagramNode;
				if (child != null && !children.Contains(child))
				{
					children.Add(child);
					child.container = this;
				}
				return;
			}
			base.SetReference(refId, target);
		}

		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(caption, "Caption", xmlElement);
			context.WriteStringFormat(captionFormat, "CaptionFormat", xmlElement);
			context.WriteFloat(captionHeight, "CaptionHeight", xmlElement);
			context.WriteBrush(captionBrush, "CaptionBrush", xmlElement);
			context.WriteBrush(captionBackBrush, "CaptionBackBrush", xmlElement);
			context.WriteEnum(shape, "Shape", xmlElement);
			context.WriteFloat(margin, "Margin", xmlElement);
			context.WriteBool(folded, "Folded", xmlElement);
			context.WriteBool(foldable, "Foldable", xmlElement);
			context.WriteBool(autoGrow, "AutoGrow", xmlElement);
			context.WriteBool(autoShrink, "AutoShrink", xmlElement);
			context.WriteSizeF(unfoldedSize, "UnfoldedSize", xmlElement);
			context.WriteBool(allowAddChildren, "AllowAddChildren", xmlElement);
			context.WriteBool(allowRemoveChildren, "AllowRemoveChildren", xmlElement);
			context.WriteBool(clipChildren, "ClipChildren", xmlElement);
			XmlElement childrenElement = context.AddChildElement("Children", xmlElement);
			foreach (DiagramNode child in children)
				context.WriteItemReference(child, "Child", childrenElement);
		}

		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			caption = context.ReadString("Caption", xmlElement) ?? "";
			captionFormat = context.ReadStringFormat("CaptionFormat", xmlElement) ?? captionFormat;
			captionHeight = context.ReadFloat("CaptionHeight", xmlElement);
			captionBrush = context.ReadBrush("CaptionBrush", xmlElement);
			captionBackBrush = context.ReadBrush("CaptionBackBrush", xmlElement);
			shape = (SimpleShape)context.ReadEnum("Shape", xmlElement, SimpleShape.Rectangle);
			margin = context.ReadFloat("Margin", xmlElement);
			folded = context.ReadBool("Folded", xmlElement);
			foldable = context.ReadBool("Foldable", xmlElement);
			autoGrow = context.ReadBool("AutoGrow", xmlElement, true);
			autoShrink = context.ReadBool("AutoShrink", xmlElement);
			unfoldedSize = context.ReadSizeF("UnfoldedSize", xmlElement);
			allowAddChildren = context.ReadBool("AllowAddChildren", xmlElement, true);
			allowRemoveChildren = context.ReadBool("AllowRemoveChildren", xmlElement, true);
			clipChildren = context.ReadBool("ClipChildren", xmlElement);
			children.Clear();
			XmlElement childrenElement = context.SelectNode(xmlElement, "Children");
			if (childrenElement != null)
				foreach (XmlElement element in context.SelectNodes(childrenElement, "Child"))
				{
					DiagramNode child = context.ReadItemReference(element) as DiagramNode;
					if (child != null)
					{
						children.Add(child);
						child.container = this;
					}
				}
		}

		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj.Add("caption", caption);
			obj.Add("captionHeight", captionHeight);
			obj.Add("folded", folded);
			obj.Add("foldable", foldable);
			obj.Add("autoGrow", autoGrow);
			obj.Add("autoShrink", autoShrink);
			System.Collections.ArrayList ids = new System.Collections.ArrayList();
			foreach (DiagramNode child in children)
				ids.Add(context.WriteItemId(child));
			obj.Add("children", new JsonValue(ids));
		}

		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("caption") != null)
				caption = (string)obj["caption"];
			if (obj.GetValue("captionHeight") != null)
				captionHeight = (float)(double)obj["captionHeight"];
			if (obj.GetValue("folded") != null)
				folded = (bool)obj["folded"];
			if (obj.GetValue("foldable") != null)
				foldable = (bool)obj["foldable"];
			if (obj.GetValue("autoGrow") != null)
				autoGrow = (bool)obj["autoGrow"];
			if (obj.GetValue("autoShrink") != null)
				autoShrink = (bool)obj["autoShrink"];
			children.Clear();
			if (obj.GetValue("children") != null)
				foreach (int id in context.ReadIntArray(obj["children"]))
				{
					DiagramNode child = context.ReadItemId(id) as DiagramNode;
					if (child != null)
					{
						children.Add(child);
						child.container = this;
					}
				}
		}

		#endregion
	}
}
