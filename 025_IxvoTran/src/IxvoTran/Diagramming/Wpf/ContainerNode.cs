using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Xml;
using IxvoTran.Json.Wpf;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// A node that holds other nodes: a captioned frame whose children move with it, which can
	/// be folded to its caption, grow to fit its children and scroll them. The children are drawn
	/// by a ContainerPresenter over the container's own presenter. Written from its callers
	/// (the diagram, ContainerPresenter, the manipulators, the connection points, the
	/// persistence, the fluent extensions).
	/// </summary>
	public class ContainerNode : DiagramNode
	{
		#region Construction

		/// <summary>
		/// Initializes a new instance of the ContainerNode class.
		/// </summary>
		public ContainerNode()
			: this((Diagram)null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the ContainerNode class with the defaults of a diagram.
		/// </summary>
		public ContainerNode(Diagram parent)
			: base(parent)
		{
			children = new DiagramNodeCollection(false);
			if (parent != null)
			{
				captionHeight = parent.ContainerCaptionHeight;
				margin = parent.ContainerMargin;
				minimumSize = parent.ContainerMinimumSize;
			}
			AddManipulator(new FoldIconManipulator(this));
		}

		/// <summary>
		/// Initializes a new instance of the ContainerNode class with the properties of another
		/// container; the children are not copied.
		/// </summary>
		public ContainerNode(ContainerNode prototype)
			: base(prototype)
		{
			children = new DiagramNodeCollection(false);
			caption = prototype.caption;
			captionBrush = prototype.captionBrush;
			captionBackBrush = prototype.captionBackBrush;
			captionHeight = prototype.captionHeight;
			captionFormat = prototype.captionFormat;
			folded = prototype.folded;
			foldable = prototype.foldable;
			autoShrink = prototype.autoShrink;
			autoDeleteChildren = prototype.autoDeleteChildren;
			shape = prototype.shape;
			cornerRadius = prototype.cornerRadius;
			allowAddChildren = prototype.allowAddChildren;
			allowRemoveChildren = prototype.allowRemoveChildren;
			highlightPen = prototype.highlightPen;
			margin = prototype.margin;
			minimumSize = prototype.minimumSize;
			unfoldedSize = prototype.unfoldedSize;
			scrollable = prototype.scrollable;
			ignoreRotation = prototype.ignoreRotation;
			foldIconSize = prototype.foldIconSize;
			AddManipulator(new FoldIconManipulator(this));
		}

		/// <inheritdoc/>
		public override DiagramItem Clone(bool clipboard)
		{
			return new ContainerNode(this);
		}

		#endregion

		#region Static helpers

		/// <summary>
		/// Whether the children of containers are drawn above the other items.
		/// </summary>
		internal static bool bringChildrenOnTop = true;

		/// <summary>
		/// The hosted controls whose presenters are being removed; the presenters skip them.
		/// </summary>
		internal static readonly HashSet<DiagramItem> ControlsToRemove = new HashSet<DiagramItem>();

		/// <summary>
		/// Returns the container that holds the node, or null.
		/// </summary>
		public static ContainerNode GetContainer(DiagramNode node)
		{
			return node != null ? node.Container : null;
		}

		/// <summary>
		/// Returns the outermost folded container that hides the node from the link: the link
		/// is drawn to that container instead. Null when no container hides the node, or when the
		/// link's other end is in the same container.
		/// </summary>
		public static ContainerNode GetFoldedContainer(DiagramNode node, DiagramLink link)
		{
			ContainerNode result = null;
			for (ContainerNode c = GetContainer(node); c != null; c = c.Container)
			{
				if (!c.Folded)
					continue;
				if (link != null)
				{
					DiagramNode other = link.Origin == node ? link.Destination : link.Origin;
					if (other != null && c.IsAncestorOf(other))
						continue;
				}
				result = c;
			}
			return result;
		}

		/// <summary>
		/// Returns the container that hides the node from the link (folded), or null.
		/// </summary>
		public static ContainerNode GetHidingContainer(DiagramNode node, DiagramLink link)
		{
			return GetFoldedContainer(node, link);
		}

		/// <summary>
		/// Returns whether the node is a child of this container or of a container inside it.
		/// </summary>
		public bool IsAncestorOf(DiagramNode node)
		{
			for (ContainerNode c = GetContainer(node); c != null; c = c.Container)
				if (c == this)
					return true;
			return false;
		}

		#endregion

		#region Children

		/// <summary>Gets the child nodes of the container.</summary>
		public ReadOnlyDiagramNodeCollection Children
		{
			get { return new ReadOnlyDiagramNodeCollection(children); }
		}

		/// <summary>Returns the list the children are kept in.</summary>
		internal DiagramNodeCollection GetChildren()
		{
			return children;
		}

		/// <summary>Returns the list the children are kept in.</summary>
		internal DiagramNodeCollection GetChildrenList()
		{
			return children;
		}

		/// <summary>
		/// Gets the children and the links between them, in z-order, as the presenter draws them.
		/// </summary>
		internal IEnumerable<DiagramItem> ZOrder
		{
			get
			{
				List<DiagramItem> items = new List<DiagramItem>();
				foreach (DiagramNode child in children)
					items.Add(child);
				foreach (DiagramNode child in children)
					foreach (DiagramLink link in child.OutgoingLinks)
						if (IsAncestorOf(link.Destination) && !items.Contains(link))
							items.Add(link);
				items.Sort((a, b) => a.ZIndex.CompareTo(b.ZIndex));
				return items;
			}
		}

		/// <summary>Raised when a child is added or removed.</summary>
		internal event EventHandler ChildrenChanged;

		/// <summary>Raised when a child is shown or hidden.</summary>
		internal event EventHandler ChildVisibilityChanged;

		/// <summary>
		/// Adds a node to the container; returns false when the ContainerChildAdding handler or
		/// AllowAddChildren refuses it.
		/// </summary>
		public bool Add(DiagramNode node)
		{
			if (node == null || node == this || children.Contains(node) || node is ContainerNode && ((ContainerNode)node).IsAncestorOf(this))
				return false;
			if (!allowAddChildren)
				return false;
			if (Parent != null)
			{
				ContainerChildEventArgs e = new ContainerChildEventArgs(this, node);
				Parent.RaiseContainerChildAdding(e);
				if (e.Cancel)
					return false;
			}
			Insert(node);
			if (Parent != null)
				Parent.RaiseContainerChildAdded(new ContainerChildEventArgs(this, node));
			return true;
		}

		/// <summary>
		/// Puts a node in the container without raising events.
		/// </summary>
		internal void Insert(DiagramNode node)
		{
			if (node.Container != null && node.Container != this)
				node.Container.RemoveChild(node);
			if (!children.Contains(node))
				children.Add(node, false);
			node.Container = this;
			node.Visibility = folded ? Visibility.Hidden : Visibility.Visible;
			if (autoShrink || !Bounds.Contains(node.GetBounds()))
				UpdateBounds();
			if (bringChildrenOnTop && Parent != null)
				Parent.InvalidateZOrder();
			OnChildInserted(node);
			RaiseChildrenChanged();
		}

		/// <summary>Called after a node was put in the container.</summary>
		internal virtual void OnChildInserted(DiagramNode node)
		{
		}

		/// <summary>Called after a node was taken out of the container.</summary>
		internal virtual void OnChildRemoved(DiagramNode node)
		{
		}

		/// <summary>
		/// Removes a node from the container; returns false when the ContainerChildRemoving
		/// handler or AllowRemoveChildren refuses it.
		/// </summary>
		public bool Remove(DiagramNode node)
		{
			if (node == null || !children.Contains(node) || !allowRemoveChildren)
				return false;
			if (Parent != null)
			{
				ContainerChildEventArgs e = new ContainerChildEventArgs(this, node);
				Parent.RaiseContainerChildRemoving(e);
				if (e.Cancel)
					return false;
			}
			RemoveChild(node);
			if (Parent != null)
				Parent.RaiseContainerChildRemoved(new ContainerChildEventArgs(this, node));
			return true;
		}

		/// <summary>
		/// Takes a node out of the container without raising events.
		/// </summary>
		internal void RemoveChild(DiagramNode node)
		{
			if (!children.Remove(node, false))
				return;
			if (node.Container == this)
				node.Container = null;
			node.Visibility = Visibility.Visible;
			if (autoShrink)
				UpdateBounds();
			OnChildRemoved(node);
			RaiseChildrenChanged();
		}

		private void RaiseChildrenChanged()
		{
			UpdateScrollbarsState();
			EventHandler handler = ChildrenChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
			Repaint(false);
		}

		/// <summary>
		/// Tells the presenter that a child was shown or hidden.
		/// </summary>
		internal void OnChildVisibilityChanged()
		{
			EventHandler handler = ChildVisibilityChanged;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		/// <summary>
		/// Gets or sets whether the children are deleted with the container.
		/// </summary>
		public bool AutoDeleteChildren
		{
			get { return autoDeleteChildren; }
			set { autoDeleteChildren = value; }
		}

		/// <summary>Gets or sets whether nodes can be dropped into the container.</summary>
		public bool AllowAddChildren
		{
			get { return allowAddChildren; }
			set { allowAddChildren = value; }
		}

		/// <summary>Gets or sets whether children can be dragged out of the container.</summary>
		public bool AllowRemoveChildren
		{
			get { return allowRemoveChildren; }
			set { allowRemoveChildren = value; }
		}

		/// <summary>
		/// Returns the bounds of the children, in diagram coordinates; empty without children.
		/// </summary>
		internal Rect GetChildrenBounds()
		{
			Rect r = Rect.Empty;
			foreach (DiagramNode child in children)
				r.Union(child.GetRotatedBounds());
			return r;
		}

		/// <summary>
		/// Grows the container to hold its children (and shrinks it to them with AutoShrink).
		/// </summary>
		internal void UpdateBounds()
		{
			if (folded || updatingBounds || scrollable)
				return;
			Rect content = GetChildrenBounds();
			if (content.IsEmpty)
				return;
			content.Inflate(margin, margin);
			Rect b = Bounds;
			Rect newBounds;
			if (autoShrink)
			{
				newBounds = new Rect(content.X, content.Y - EffectiveCaptionHeight, content.Width, content.Height + EffectiveCaptionHeight);
			}
			else
			{
				double left = Math.Min(b.Left, content.Left);
				double top = Math.Min(b.Top, content.Top - EffectiveCaptionHeight);
				double right = Math.Max(b.Right, content.Right);
				double bottom = Math.Max(b.Bottom, content.Bottom);
				newBounds = new Rect(left, top, right - left, bottom - top);
			}
			newBounds.Width = Math.Max(newBounds.Width, minimumSize.Width);
			newBounds.Height = Math.Max(newBounds.Height, minimumSize.Height);
			if (newBounds == b)
				return;
			updatingBounds = true;
			try
			{
				base.SetBounds(newBounds, true, true);
			}
			finally
			{
				updatingBounds = false;
			}
		}

		/// <summary>
		/// Moves the children with the container when it is moved.
		/// </summary>
		public override void SetBounds(Rect newBounds, bool updateLinks, bool repaint)
		{
			Rect old = Bounds;
			base.SetBounds(newBounds, updateLinks, repaint);
			if (updatingBounds || folded)
				return;
			double dx = newBounds.X - old.X;
			double dy = newBounds.Y - old.Y;
			if ((dx != 0 || dy != 0) && newBounds.Size == old.Size)
			{
				updatingBounds = true;
				try
				{
					foreach (DiagramNode child in children)
					{
						Rect cb = child.Bounds;
						cb.Offset(dx, dy);
						child.SetBounds(cb, true, repaint);
					}
				}
				finally
				{
					updatingBounds = false;
				}
			}
			UpdateScrollbarsState();
		}

		#endregion

		#region Folding

		/// <summary>
		/// Gets or sets whether the container is folded to its caption, hiding its children.
		/// </summary>
		public bool Folded
		{
			get { return folded; }
			set
			{
				if (folded == value || !foldable && value)
					return;
				folded = value;
				Rect b = Bounds;
				if (folded)
				{
					unfoldedSize = b.Size;
					updatingBounds = true;
					base.SetBounds(new Rect(b.X, b.Y, b.Width, EffectiveCaptionHeight), true, true);
					updatingBounds = false;
				}
				else
				{
					updatingBounds = true;
					base.SetBounds(new Rect(b.Location, unfoldedSize.IsEmpty ? b.Size : unfoldedSize), true, true);
					updatingBounds = false;
				}
				foreach (DiagramNode child in children)
				{
					child.Visibility = folded ? Visibility.Hidden : Visibility.Visible;
					child.UpdateLinks();
				}
				OnChildVisibilityChanged();
				if (Parent != null)
				{
					if (folded)
						Parent.RaiseContainerFolded(this);
					else
						Parent.RaiseContainerUnfolded(this);
				}
			}
		}

		/// <summary>Gets or sets whether the container can be folded.</summary>
		public bool Foldable
		{
			get { return foldable; }
			set { foldable = value; Repaint(false); }
		}

		/// <summary>Gets or sets whether the container shrinks to fit its children.</summary>
		public bool AutoShrink
		{
			get { return autoShrink; }
			set { autoShrink = value; if (value) UpdateBounds(); }
		}

		/// <summary>Gets or sets the size of the fold icon; null uses the caption height.</summary>
		public double? FoldIconSize
		{
			get { return foldIconSize; }
			set { foldIconSize = value; Repaint(false); }
		}

		#endregion

		#region Caption and appearance

		/// <summary>Gets or sets the caption text.</summary>
		public string Caption
		{
			get { return caption; }
			set { caption = value; Repaint(false); }
		}

		/// <summary>Gets or sets the brush of the caption text.</summary>
		public Brush CaptionBrush
		{
			get { return captionBrush; }
			set { captionBrush = value; Repaint(false); }
		}

		/// <summary>Gets or sets the brush of the caption bar.</summary>
		public Brush CaptionBackBrush
		{
			get { return captionBackBrush; }
			set { captionBackBrush = value; Repaint(false); }
		}

		/// <summary>Gets or sets the height of the caption bar.</summary>
		public double CaptionHeight
		{
			get { return captionHeight; }
			set { captionHeight = value; Repaint(false); }
		}

		/// <summary>Gets the height of the caption bar as drawn: none without a caption bar.</summary>
		internal double EffectiveCaptionHeight
		{
			get { return captionHeight; }
		}

		/// <summary>Gets or sets how the caption text is aligned.</summary>
		public StringFormat CaptionFormat
		{
			get { return captionFormat; }
			set { captionFormat = value; Repaint(false); }
		}

		/// <summary>Gets or sets the outline of the container.</summary>
		public SimpleShape Shape
		{
			get { return shape; }
			set { shape = value; Repaint(false); }
		}

		/// <summary>Gets or sets the radius of the corners of a rounded container.</summary>
		public double CornerRadius
		{
			get { return cornerRadius; }
			set { cornerRadius = value; Repaint(false); }
		}

		/// <summary>Gets or sets the pen the container is outlined with while a node is dragged over it.</summary>
		public Pen HighlightPen
		{
			get { return highlightPen; }
			set { highlightPen = value; }
		}

		/// <summary>Gets or sets the space between the children and the container's frame.</summary>
		public double Margin
		{
			get { return margin; }
			set { margin = value; UpdateBounds(); }
		}

		/// <summary>Gets or sets the smallest size of the container.</summary>
		public Size MinimumSize
		{
			get { return minimumSize; }
			set { minimumSize = value; UpdateBounds(); }
		}

		/// <summary>Gets or sets whether the container ignores the rotation of nodes anchored to it.</summary>
		public bool IgnoreRotation
		{
			get { return ignoreRotation; }
			set { ignoreRotation = value; }
		}

		/// <summary>Returns the caption bar, in local coordinates.</summary>
		internal Rect GetCaptionRect()
		{
			Rect local = GetLocalBounds();
			return new Rect(local.X, local.Y, local.Width, Math.Min(local.Height, EffectiveCaptionHeight));
		}

		/// <summary>Gets the area the children are shown in, in local coordinates.</summary>
		internal Rect ContentRectLocal
		{
			get
			{
				Rect local = GetLocalBounds();
				double top = Math.Min(local.Height, EffectiveCaptionHeight);
				return new Rect(local.X, local.Y + top, local.Width, Math.Max(0, local.Height - top));
			}
		}

		/// <summary>
		/// Gets the diagram point drawn at the top left of the presenter of the children: the
		/// container's corner moved by the scroll position.
		/// </summary>
		internal Thickness AutomationOrigin
		{
			get
			{
				Rect b = Bounds;
				return new Thickness(b.X + scrollX, b.Y + scrollY, 0, 0);
			}
		}

		/// <summary>
		/// Returns the rectangle whose top left the children's presenters are placed against.
		/// </summary>
		internal Rect CalcItemsBounds()
		{
			Rect b = Bounds;
			return new Rect(b.X + scrollX, b.Y + scrollY, b.Width, b.Height);
		}

		/// <summary>Returns the outline of the container, in local coordinates.</summary>
		private Geometry GetOutline()
		{
			Rect local = GetLocalBounds();
			if (shape == SimpleShape.RoundedRectangle)
				return new RectangleGeometry(local, cornerRadius, cornerRadius);
			return new RectangleGeometry(local);
		}

		/// <summary>
		/// Draws the frame and caption of the container; the children are drawn by their own
		/// presenters.
		/// </summary>
		public override void DrawLocal(DrawingContext graphics, RenderOptions options)
		{
			Geometry outline = GetOutline();
			Pen pen = CreatePen();
			graphics.DrawGeometry(Brush, null, outline);
			Rect captionRect = GetCaptionRect();
			if (captionBackBrush != null && captionRect.Height > 0)
			{
				graphics.PushClip(outline);
				graphics.DrawRectangle(captionBackBrush, null, captionRect);
				graphics.Pop();
			}
			graphics.DrawGeometry(null, pen, outline);
			if (captionRect.Height > 0 && !folded)
				graphics.DrawLine(pen, captionRect.BottomLeft, captionRect.BottomRight);

			if (!string.IsNullOrEmpty(caption) && Parent != null)
			{
				Rect textRect = captionRect;
				double icon = foldable ? (foldIconSize ?? EffectiveCaptionHeight) : 0;
				textRect.Width = Math.Max(0, textRect.Width - icon);
				Brush oldBrush = TextBrush;
				if (captionBrush != null)
					TextBrush = captionBrush;
				Parent.DrawStyledText(graphics, caption, this, textRect);
				if (captionBrush != null)
					TextBrush = oldBrush;
			}
		}

		/// <summary>
		/// Returns whether the point lies inside the container's frame.
		/// </summary>
		public override bool ContainsPoint(Point point)
		{
			Point local = TransformDiagramToItem(point);
			return GetLocalBounds().Contains(local);
		}

		#endregion

		#region Scrolling

		/// <summary>Gets or sets whether the children can be scrolled inside the container.</summary>
		public bool Scrollable
		{
			get { return scrollable; }
			set
			{
				if (scrollable == value)
					return;
				scrollable = value;
				EventHandler handler = ScrollableChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
				UpdateScrollbarsState();
			}
		}

		/// <summary>Gets or sets whether moving a scroll bar scrolls the children.</summary>
		public bool AllowScrollBarScroll
		{
			get { return allowScrollBarScroll; }
			set { allowScrollBarScroll = value; }
		}

		/// <summary>Gets or sets the horizontal scroll position.</summary>
		public double ScrollX
		{
			get { return scrollX; }
			set { SetScrollX(value, true); }
		}

		/// <summary>Gets or sets the vertical scroll position.</summary>
		public double ScrollY
		{
			get { return scrollY; }
			set { SetScrollY(value, true); }
		}

		/// <summary>Sets the horizontal scroll position; notify tells the presenter.</summary>
		internal void SetScrollX(double value, bool notify)
		{
			if (scrollX == value)
				return;
			scrollX = value;
			if (notify && ScrollXChanged != null)
				ScrollXChanged(this, EventArgs.Empty);
			RaiseChildrenChanged();
		}

		/// <summary>Sets the vertical scroll position; notify tells the presenter.</summary>
		internal void SetScrollY(double value, bool notify)
		{
			if (scrollY == value)
				return;
			scrollY = value;
			if (notify && ScrollYChanged != null)
				ScrollYChanged(this, EventArgs.Empty);
			RaiseChildrenChanged();
		}

		internal event EventHandler ScrollableChanged;
		internal event EventHandler RequestUpdateScrollbarsVisibility;
		internal event EventHandler RequestUpdateScrollbars;
		internal event EventHandler RequestUpdateScrollbarSizes;
		internal event EventHandler ScrollXChanged;
		internal event EventHandler ScrollYChanged;

		private void UpdateScrollbarsState()
		{
			if (!scrollable)
				return;
			if (RequestUpdateScrollbarSizes != null)
				RequestUpdateScrollbarSizes(this, EventArgs.Empty);
			if (RequestUpdateScrollbars != null)
				RequestUpdateScrollbars(this, EventArgs.Empty);
			if (RequestUpdateScrollbarsVisibility != null)
				RequestUpdateScrollbarsVisibility(this, EventArgs.Empty);
		}

		/// <summary>Gets the thickness of the scroll bars, in the diagram's unit.</summary>
		private double ScrollBarSize
		{
			get { return GraphicsUnit.WpfPoint.Convert(SystemParameters.VerticalScrollBarWidth, MeasureUnit); }
		}

		/// <summary>Returns the vertical scroll bar's place, in local coordinates.</summary>
		internal Rect GetScrollBarVRect()
		{
			Rect content = ContentRectLocal;
			double size = ScrollBarSize;
			return new Rect(Math.Max(0, content.Right - size), content.Top, size, content.Height);
		}

		/// <summary>Returns the horizontal scroll bar's place, in local coordinates.</summary>
		internal Rect GetScrollBarHRect()
		{
			Rect content = ContentRectLocal;
			double size = ScrollBarSize;
			return new Rect(content.Left, Math.Max(content.Top, content.Bottom - size), content.Width, size);
		}

		/// <summary>Returns the vertical scroll bar's place, in diagram coordinates.</summary>
		internal Rect GetVScrollBarRect()
		{
			Rect r = GetScrollBarVRect();
			r.Offset(Bounds.X, Bounds.Y);
			return r;
		}

		/// <summary>Returns the horizontal scroll bar's place, in diagram coordinates.</summary>
		internal Rect GetHScrollBarRect()
		{
			Rect r = GetScrollBarHRect();
			r.Offset(Bounds.X, Bounds.Y);
			return r;
		}

		/// <summary>Returns the area redrawn when the vertical scroll bar changes.</summary>
		internal Rect VScrollBarRepaintRect()
		{
			return GetVScrollBarRect();
		}

		/// <summary>Returns the area redrawn when the horizontal scroll bar changes.</summary>
		internal Rect HScrollBarRepaintRect()
		{
			return GetHScrollBarRect();
		}

		/// <summary>Gets the vertical scroll bar while the container is scrollable.</summary>
		internal ScrollBar VScrollBar { get; private set; }

		/// <summary>Gets the horizontal scroll bar while the container is scrollable.</summary>
		internal ScrollBar HScrollBar { get; private set; }

		/// <summary>Sets the range and page size of the scroll bars from the children's extent.</summary>
		internal void UpdateScrollbars(ScrollBar hScroll, ScrollBar vScroll)
		{
			HScrollBar = hScroll;
			VScrollBar = vScroll;
			Rect content = ContentRectLocal;
			Rect children = GetChildrenBounds();
			if (children.IsEmpty)
				children = new Rect(Bounds.X, Bounds.Y + content.Top, 0, 0);
			double extentX = Math.Max(0, children.Right - Bounds.X - content.Width);
			double extentY = Math.Max(0, children.Bottom - Bounds.Y - content.Bottom);
			hScroll.Minimum = Math.Min(0, children.Left - Bounds.X);
			hScroll.Maximum = extentX;
			hScroll.ViewportSize = content.Width;
			vScroll.Minimum = Math.Min(0, children.Top - Bounds.Y - content.Top);
			vScroll.Maximum = extentY;
			vScroll.ViewportSize = content.Height;
		}

		/// <summary>Sets the sizes of the scroll bars.</summary>
		internal void UpdateScrollbarSizes(ScrollBar hScroll, ScrollBar vScroll)
		{
			HScrollBar = hScroll;
			VScrollBar = vScroll;
			double pixel = SystemParameters.VerticalScrollBarWidth;
			vScroll.Width = pixel;
			hScroll.Height = pixel;
		}

		/// <summary>Shows the scroll bars when the children do not fit.</summary>
		internal void UpdateScrollbarsVisibility(ScrollBar hScroll, ScrollBar vScroll)
		{
			bool show = scrollable && !folded;
			hScroll.Visibility = show && hScroll.Maximum > hScroll.Minimum ? Visibility.Visible : Visibility.Collapsed;
			vScroll.Visibility = show && vScroll.Maximum > vScroll.Minimum ? Visibility.Visible : Visibility.Collapsed;
		}

		/// <summary>Called when the user starts dragging a scroll bar thumb.</summary>
		internal void OnScrollBarThumbDragStarted()
		{
			draggingThumb = true;
		}

		/// <summary>Called when the user stops dragging a scroll bar thumb.</summary>
		internal void OnScrollBarThumbDragFinished()
		{
			draggingThumb = false;
			Repaint(false);
		}

		#endregion

		#region Removal

		/// <summary>
		/// Takes the container out of its groups and deletes its children with it when
		/// AutoDeleteChildren is set, else frees them.
		/// </summary>
		internal override void RemoveFromDiagram(ItemAction dispatcher)
		{
			base.RemoveFromDiagram(dispatcher);
			foreach (DiagramNode child in children.ToArray())
			{
				if (autoDeleteChildren && Parent != null && child.Parent == Parent)
				{
					if (dispatcher != null)
						dispatcher.Apply(child);
					Parent.TryDeleteItem(child);
				}
				else
					child.Container = null;
			}
			if (!autoDeleteChildren)
				children.Clear(false);
		}

		#endregion

		#region Persistence

		/// <inheritdoc/>
		protected internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.SaveToXml(xmlElement, context);
			context.WriteString(caption ?? "", "Caption", xmlElement);
			context.WriteDouble(captionHeight, "CaptionHeight", xmlElement);
			context.WriteBool(folded, "Folded", xmlElement);
			context.WriteBool(foldable, "Foldable", xmlElement);
			context.WriteBool(autoShrink, "AutoShrink", xmlElement);
			context.WriteBool(autoDeleteChildren, "AutoDeleteChildren", xmlElement);
			context.WriteBool(allowAddChildren, "AllowAddChildren", xmlElement);
			context.WriteBool(allowRemoveChildren, "AllowRemoveChildren", xmlElement);
			context.WriteBool(scrollable, "Scrollable", xmlElement);
			context.WriteEnum(shape, "Shape", xmlElement);
			context.WriteDouble(cornerRadius, "CornerRadius", xmlElement);
			context.WriteDouble(margin, "Margin", xmlElement);
			context.WriteSizeF(minimumSize, "MinimumSize", xmlElement);
			context.WriteSizeF(unfoldedSize, "UnfoldedSize", xmlElement);
			if (captionBrush != null)
				context.WriteBrush(captionBrush, "CaptionBrush", xmlElement);
			if (captionBackBrush != null)
				context.WriteBrush(captionBackBrush, "CaptionBackBrush", xmlElement);
			XmlElement childrenElement = context.AddChildElement("Children", xmlElement);
			foreach (DiagramNode child in children)
				context.WriteItemReference(child, "Child", childrenElement);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
		{
			base.LoadFromXml(xmlElement, context);
			caption = context.ReadString("Caption", xmlElement);
			captionHeight = context.ReadDouble("CaptionHeight", xmlElement, captionHeight);
			folded = context.ReadBool("Folded", xmlElement, false);
			foldable = context.ReadBool("Foldable", xmlElement, true);
			autoShrink = context.ReadBool("AutoShrink", xmlElement, false);
			autoDeleteChildren = context.ReadBool("AutoDeleteChildren", xmlElement, true);
			allowAddChildren = context.ReadBool("AllowAddChildren", xmlElement, true);
			allowRemoveChildren = context.ReadBool("AllowRemoveChildren", xmlElement, true);
			scrollable = context.ReadBool("Scrollable", xmlElement, false);
			shape = (SimpleShape)context.ReadEnum("Shape", xmlElement, SimpleShape.Rectangle);
			cornerRadius = context.ReadDouble("CornerRadius", xmlElement, cornerRadius);
			margin = context.ReadDouble("Margin", xmlElement, margin);
			if (context.SelectNode(xmlElement, "MinimumSize") != null)
				minimumSize = context.ReadSizeF("MinimumSize", xmlElement);
			if (context.SelectNode(xmlElement, "UnfoldedSize") != null)
				unfoldedSize = context.ReadSizeF("UnfoldedSize", xmlElement);
			if (context.SelectNode(xmlElement, "CaptionBrush") != null)
				captionBrush = context.ReadBrush("CaptionBrush", xmlElement);
			if (context.SelectNode(xmlElement, "CaptionBackBrush") != null)
				captionBackBrush = context.ReadBrush("CaptionBackBrush", xmlElement);
			XmlElement childrenElement = context.SelectNode(xmlElement, "Children");
			if (childrenElement != null)
			{
				foreach (XmlNode childNode in childrenElement.ChildNodes)
				{
					XmlElement childElement = childNode as XmlElement;
					DiagramNode child = childElement != null ? context.ReadItemReference(childElement) as DiagramNode : null;
					if (child != null && !children.Contains(child))
					{
						children.Add(child, false);
						child.Container = this;
					}
				}
			}
		}

		/// <inheritdoc/>
		protected internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
		{
			base.SaveToJson(obj, context);
			obj["caption"] = new JsonValue(caption ?? "");
			obj["captionHeight"] = new JsonValue(captionHeight);
			obj["folded"] = new JsonValue(folded);
			obj["foldable"] = new JsonValue(foldable);
			obj["autoShrink"] = new JsonValue(autoShrink);
			obj["scrollable"] = new JsonValue(scrollable);
			obj["margin"] = new JsonValue(margin);
		}

		/// <inheritdoc/>
		protected internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
		{
			base.LoadFromJson(obj, context);
			if (obj.GetValue("caption") != null)
				caption = obj.GetValue("caption").ToString();
			if (obj.GetValue("captionHeight") != null)
				captionHeight = (double)obj.GetValue("captionHeight");
			if (obj.GetValue("folded") != null)
				folded = (bool)obj.GetValue("folded");
			if (obj.GetValue("foldable") != null)
				foldable = (bool)obj.GetValue("foldable");
			if (obj.GetValue("autoShrink") != null)
				autoShrink = (bool)obj.GetValue("autoShrink");
			if (obj.GetValue("scrollable") != null)
				scrollable = (bool)obj.GetValue("scrollable");
			if (obj.GetValue("margin") != null)
				margin = (double)obj.GetValue("margin");
		}

		#endregion

		#region Fields

		private readonly DiagramNodeCollection children;
		private string caption;
		private Brush captionBrush;
		private Brush captionBackBrush;
		private double captionHeight = 19;
		private StringFormat captionFormat;
		private bool folded;
		private bool foldable = true;
		private bool autoShrink;
		private bool autoDeleteChildren = true;
		private SimpleShape shape = SimpleShape.Rectangle;
		private double cornerRadius = 5;
		private bool allowAddChildren = true;
		private bool allowRemoveChildren = true;
		private Pen highlightPen;
		private double margin = 4;
		private Size minimumSize = new Size(20, 20);
		private Size unfoldedSize = Size.Empty;
		private bool scrollable;
		private bool allowScrollBarScroll = true;
		private double scrollX;
		private double scrollY;
		private bool ignoreRotation;
		private double? foldIconSize;
		private bool updatingBounds;
		private bool draggingThumb;

		#endregion
	}
}
