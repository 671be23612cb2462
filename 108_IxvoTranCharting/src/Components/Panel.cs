using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections.Specialized;
using IxvoTran.Drawing;

namespace IxvoTran.Charting.Components
{
	/// <summary>
	/// Places child <see cref="Component"/>s in specific ways - e.g. a grid.
	/// </summary>
	public abstract class Panel : Component
	{
		private ObservableCollection<Component> children;
		private RootControl parentControl;

		/// <summary>
		/// Initializes a new instance of the <see cref="Panel"/> class.
		/// </summary>
		public Panel()
		{
			Children = new ObservableCollection<Component>();
			Children.CollectionChanged += new NotifyCollectionChangedEventHandler(
				OnChildrenChanged);
		}

		/// <inheritdoc/>
		public override void Draw(RenderContext context)
		{
			IGraphics g = context.Graphics;
			RectD clip = context.GetClipRect(this);

			foreach (var c in Children)
			{
				// Children outside the clip rect are skipped before the visibility check, so
				// nothing is drawn for them.
				if (c.RectInParent.Intersects(clip))
				{
					if (c.Visibility == Visibility.Visible)
					{
						// Each child draws in its own coordinates, with the transform restored
						// after every child.
						var gs = g.Save();
						g.TranslateTransform(
							(float)c.XInParent, (float)c.YInParent);

						c.Draw(context);

						g.Restore(gs);
					}
				}
			}
		}

		/// <inheritdoc/>
		public override void Measure(double maxWidth, double maxHeight,
			RenderContext context)
		{
			foreach (var c in Children)
			{
				// Measuring reattaches every child to this panel, including children added
				// directly to the collection.
				c.Parent = this;
			}
		}

		/// <summary>
		/// Gets the child components.
		/// </summary>
		public ObservableCollection<Component> Children
		{
			get { return children; }
			private set { children = value; }
		}

		/// <inheritdoc/>
		public override void Visit(ComponentVisitor visitor)
		{
			visitor.VisitPanel(this);

			foreach (var c in Children)
			{
				c.Visit(visitor);
			}
		}

		/// <inheritdoc/>
		public override Component HitTest(double x, double y)
		{
			// A point outside the panel's own bounds never reaches the children.
			if (base.HitTest(x, y) == null)
				return null;
			Component result;
			// Children are tested last-to-first, so the child drawn on top wins the hit.
			foreach (var c in Children.Reverse())
			{
				result = c.HitTest(x - c.XInParent, y - c.YInParent);
				if (result != null)
					return result;
			}

			// The panel itself counts as hit only with SelfAndChildren; otherwise points in gaps
			// between children pass through.
			if (HitTestVisibility == HitTestVisibility.SelfAndChildren)
				return this;

			return null;
		}

		/// <summary>
		/// Gets the <see cref="RootControl"/> this component is contained in. 
		/// </summary>
		public RootControl ParentControl
		{
			get { return parentControl; }
			set { parentControl = value; }
		}

		/// <summary>
		/// Forwards the invalidation to the <see cref="RootControl"/>.
		/// </summary>
		public override void Invalidate(RectD rect)
		{
			// Repaint requests reach the host control only when this panel is attached to one.
			base.Invalidate(rect);
			if (ParentControl != null)
				ParentControl.Invalidate(rect, this);
		}

		/// <summary>
		/// Forwards the invalidation to the <see cref="RootControl"/>.
		/// </summary>
		public override void InvalidateLayout()
		{
			base.InvalidateLayout();
			if (ParentControl != null)
				ParentControl.InvalidateLayout(this);
		}

		/// <summary>
		/// Invalidates the layout when the child collection changes.
		/// </summary>
		private void OnChildrenChanged(object o, NotifyCollectionChangedEventArgs e)
		{
			// Any add, remove or replace in Children triggers a new layout pass.
			InvalidateLayout();
		}

		internal DesiredSize MeasureChild(
			Component c, double maxWidth, double maxHeight, 
			RenderContext context)
		{
			c.Measure(maxWidth, maxHeight, context);
			return new DesiredSize(
				c.GetOuterDesiredWidth(), c.GetOuterDesiredHeight());
		}
	}
}
