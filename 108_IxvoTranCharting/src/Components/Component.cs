/*
 * Base class for the nodes of a layout tree, where each node is measured, then placed by its
 * parent and then drawn. Arrange stores a node's position relative to its parent and its final
 * size. ArrangeInRect is how a parent sizes and places a child inside a rectangle, using the
 * child's alignment, margins and effective size. Setters that change layout call InvalidateLayout,
 * and Invalidate sends repaint rectangles up the parent chain, moving them into each parent's
 * coordinates on the way.
 */
using System;

namespace IxvoTran.Charting.Components {
	public abstract class Component {
		/// <summary>
		/// Width and height hold explicit sizes, and desiredWidth and desiredHeight are used only
		/// when those are null. Either pair may be null.
		/// </summary>
		private double? desiredWidth, desiredHeight;
		private Margins margin = new Margins(0);
		private LayoutAlignment horzAlignment, vertAlignment;
		private Visibility visibility = Visibility.Visible;
		private HitTestVisibility hitVisibility = HitTestVisibility.SelfAndChildren;
		private double actualWidth, actualHeight;
		private double xInParent, yInParent;
		private int gridRow, gridColumn;
		private Component parent;
		private double? width, height;
		private string toolTip;

		public abstract void Measure(
			double maxWidth,
			double maxHeight,
			RenderContext context);

		/// <summary>
		/// The base version only records the placement. x and y are relative to the parent, so
		/// RectInParent, hit testing and the coordinate conversions all depend on this running
		/// first.
		/// </summary>
		public virtual void Arrange(
			double x, double y,
			double w, double h,
			RenderContext context) {
			XInParent = x;
			YInParent = y;
			ActualWidth = w;
			ActualHeight = h;
		}

		public abstract void Draw(RenderContext context);

		/// <summary>
		/// By default the child fills the rectangle minus its margins. An effective width or height
		/// replaces that only when the alignment is not Stretch. For example, with w=100, margins 5
		/// and 5, effective width 40 and Far alignment, cw=40 and cx=x+100-40-5=x+55.
		/// </summary>
		protected void ArrangeInRect(Component child, RenderContext context,
			double x, double y, double w, double h) {
			double cw = w - child.Margin.Width;
			var width = child.GetEffectiveWidth();
			if (width.HasValue) {
				if (child.HorizontalAlignment != LayoutAlignment.Stretch) {
					cw = width.Value;
				}
			}

			double ch = h - child.Margin.Height;
			var height = child.GetEffectiveHeight();
			if (height.HasValue) {
				if (child.VerticalAlignment != LayoutAlignment.Stretch) {
					ch = height.Value;
				}
			}

			double cx = x, cy = y;
			switch (child.HorizontalAlignment) {
				case LayoutAlignment.Near:
					cx += child.Margin.Left;
					break;
				case LayoutAlignment.Center:
					// Centering ignores margins. With w=100 and cw=40, cx=x+30.
					cx += (w / 2 - cw / 2);
					break;
				case LayoutAlignment.Far:
					cx += w - cw - child.Margin.Right;
					break;
				case LayoutAlignment.Stretch:
					cx += child.Margin.Left;
					break;
			}
			switch (child.VerticalAlignment) {
				case LayoutAlignment.Near:
					cy += child.Margin.Top;
					break;
				case LayoutAlignment.Center:
					cy += (h / 2 - ch / 2);
					break;
				case LayoutAlignment.Far:
					cy += h - ch - child.Margin.Bottom;
					break;
				case LayoutAlignment.Stretch:
					cy += child.Margin.Top;
					break;
			}

			child.Arrange(cx, cy, cw, ch, context);
		}

		public virtual ComponentController CreateController(
			RenderContext context) {
			return null;
		}

		public virtual CursorHint GetCursorHint(double x, double y) {
			return CursorHint.Pointer;
		}

		public double? DesiredWidth {
			get { return desiredWidth; }
			set { desiredWidth = value; }
		}

		public double? DesiredHeight {
			get { return desiredHeight; }
			set { desiredHeight = value; }
		}

		public double ActualWidth {
			get { return actualWidth; }
			set { actualWidth = value; }
		}

		public double ActualHeight {
			get { return actualHeight; }
			set { actualHeight = value; }
		}

		public double XInParent {
			get { return xInParent; }
			set { xInParent = value; }
		}

		public double YInParent {
			get { return yInParent; }
			set { yInParent = value; }
		}

		public RectD RectInParent {
			get {
				return new RectD(
					XInParent,
					YInParent,
					ActualWidth,
					ActualHeight);
			}
		}

		public int GridRow {
			get { return gridRow; }
			set {
				// Layout is invalidated only when the parent is a GridPanel, because other parents
				// ignore the grid cell.
				if (gridRow != value) {
					gridRow = value;
					if (Parent is GridPanel) InvalidateLayout();
				}
			}
		}

		public int GridColumn {
			get { return gridColumn; }
			set {
				if (gridColumn != value) {
					gridColumn = value;
					if (Parent is GridPanel) InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// A null argument counts as absent, not as zero. Add(null, 3) gives 3, and it gives null
		/// only when both arguments are null. Max works the same way.
		/// </summary>
		protected double? Add(double? value1, double? value2) {
			if (!value1.HasValue) return value2;
			if (!value2.HasValue) return value1;
			return value1.Value + value2.Value;
		}

		protected double? Max(double? value1, double? value2) {
			if (!value1.HasValue) return value2;
			if (!value2.HasValue) return value1;
			return Math.Max(value1.Value, value2.Value);
		}

		public virtual void Visit(ComponentVisitor visitor) { }

		/// <summary>
		/// x and y are in this component's own coordinates. The comparisons are strict, so points
		/// on the edges, such as x=0, do not hit. The base version can return only this component
		/// or null.
		/// </summary>
		public virtual Component HitTest(double x, double y) {
			if (visibility != Visibility.Visible) return null;
			if (HitTestVisibility == HitTestVisibility.Hidden) return null;
			if (x > 0 && y > 0 &&
				x < ActualWidth && y < ActualHeight) {
				return this;
			}
			return null;
		}

		internal Component Parent {
			get { return parent; }
			set { parent = value; }
		}

		internal PointD LocalToParent(PointD a) {
			a.X += XInParent;
			a.Y += YInParent;
			return a;
		}

		internal PointD ParentToLocal(PointD a) {
			a.X -= XInParent;
			a.Y -= YInParent;
			return a;
		}

		/// <summary>
		/// Every component's offset is added, the topmost one's own XInParent and YInParent
		/// included. For example, a child at (10,5) inside a root at (0,0) maps local (1,1) to
		/// (11,6).
		/// </summary>
		public PointD LocalToRoot(PointD point) {
			Component comp = this;
			while (comp != null) {
				point = comp.LocalToParent(point);
				comp = comp.Parent;
			}
			return point;
		}

		/// <summary>
		/// This subtracts the same offsets that LocalToRoot adds, so the two are inverses.
		/// </summary>
		public PointD RootToLocal(PointD point) {
			Component comp = this;
			while (comp != null) {
				point = comp.ParentToLocal(point);
				comp = comp.Parent;
			}
			return point;
		}

		/// <summary>
		/// The base version only forwards the request upward. A component with no parent drops it
		/// unless a subclass overrides this.
		/// </summary>
		public virtual void InvalidateLayout() {
			if (Parent != null) Parent.InvalidateLayout();
		}

		public void Invalidate() {
			Invalidate(new RectD(0, 0, ActualWidth, ActualHeight));
		}

		/// <summary>
		/// At each level the rectangle's location is shifted by that component's offset, so it
		/// reaches the parent in the parent's coordinates. Its size is unchanged.
		/// </summary>
		public virtual void Invalidate(RectD rect) {
			if (Parent != null) {
				rect.Location = LocalToParent(rect.Location);
				Parent.Invalidate(rect);
			}
		}

		public LayoutAlignment HorizontalAlignment {
			get { return horzAlignment; }
			set {
				if (horzAlignment == value) return;
				horzAlignment = value;
				InvalidateLayout();
			}
		}

		public LayoutAlignment VerticalAlignment {
			get { return vertAlignment; }
			set {
				if (vertAlignment == value) return;
				vertAlignment = value;
				InvalidateLayout();
			}
		}

		public Margins Margin {
			get { return margin; }
			set {
				if (margin != value) {
					margin = value;
					InvalidateLayout();
				}
			}
		}

		public Visibility Visibility {
			get { return visibility; }
			set {
				if (visibility != value) {
					visibility = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// HitTest compares this only against Hidden, and changing it does not trigger a relayout.
		/// </summary>
		public HitTestVisibility HitTestVisibility {
			get { return hitVisibility; }
			set {
				if (hitVisibility != value) {
					hitVisibility = value;
				}
			}
		}

		public string ToolTip {
			get { return toolTip; }
			set { toolTip = value; }
		}

		public double? Width {
			get { return width; }

			set {
				if (width != value) {
					width = value;
					InvalidateLayout();
				}
			}
		}

		public double? Height {
			get { return height; }

			set {
				if (height != value) {
					height = value;
					InvalidateLayout();
				}
			}
		}

		/// <summary>
		/// This is the outer size, the effective width plus the horizontal margins. It is null when
		/// neither Width nor DesiredWidth is set.
		/// </summary>
		internal double? GetOuterDesiredWidth() {
			var width = GetEffectiveWidth();
			if (width == null) return null;

			return width.Value + Margin.Width;
		}

		internal double? GetOuterDesiredHeight() {
			var height = GetEffectiveHeight();
			if (height == null) return null;

			return height.Value + Margin.Height;
		}

		/// <summary>
		/// An explicit Width takes precedence over DesiredWidth.
		/// </summary>
		internal double? GetEffectiveWidth() {
			if (width == null) return DesiredWidth;
			return width;
		}

		internal double? GetEffectiveHeight() {
			if (height == null) return DesiredHeight;
			return height;
		}
	}
}
