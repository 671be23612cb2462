/*
 * Hosts one diagram item in the visual tree with up to three child visuals: a renderer the item
 * creates, an overlay for container, tree view and table nodes, and an adorner. The constructor
 * subscribes to the item's invalidation, transform and template events, and OnRemove removes those
 * subscriptions along with the bindings and children that were set up, so the two must stay
 * paired. When the item supplies no renderer, OnRender draws the item, its labels, handles and
 * anchor points itself. DoArrange places the view from the item's bounds and rotation angle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Renders a diagram item.
	/// </summary>
	internal class ItemView : UIElement
	{
		/// <summary>
		/// Lets the view carry a ContextMenu value, so the renderer-less path can bind the item's
		/// menu onto the view itself.
		/// </summary>
		private static readonly DependencyProperty ContextMenuProperty = ContextMenuService.ContextMenuProperty.AddOwner(typeof(ItemView));

		private FrameworkElement renderer;
		private AdornerVisual adorner;
		internal FrameworkElement uiOverlay;

		private bool lightweight;

		/// <summary>
		/// Initializes this view object with a diagram item.
		/// </summary>
		/// <param name="item">The diagram item to visualize.</param>
		/// <param name="activeView">Whether this is the active view in the diagram.</param>
		/// <param name="lightweight">Whether this is a lightweight view.</param>
		/// <remarks>
		/// The two arguments effect if a lightweight UIElement or
		/// no UIELement at all will be created by the diagram item
		/// for this view.
		/// 
		/// Setting activeView to true and lightweight to false will
		/// cause a DrawingVisual-derived visual element to be created.
		/// Setting lightweight to true will result in null. All other
		/// settings are invalid.
		/// </remarks>
		internal ItemView(DiagramItem item, bool activeView, bool lightweight)
		{
			this.lightweight = lightweight;

			Item = item;
			item.VisualInvalidated += OnVisualInvalidated;
			item.AdornerInvalidated += OnAdornerInvalidated;
			item.TransformUpdated += OnTransformUpdated;
			item.TemplateInvalidated += OnTemplateInvalidated;

			CreateRenderer(activeView);

			// Each type check overwrites uiOverlay, so an item matching more than one of these
			// types keeps the last assignment.
			ContainerNode container = item as ContainerNode;
			if (container != null)
			{
				uiOverlay = new ContainerPresenter(container, lightweight);
			}

			TreeViewNode treeView = item as TreeViewNode;
			if (treeView != null)
			{
				uiOverlay = new TreeViewOverlay(treeView);
			}

			TableNode table = item as TableNode;
			if (table != null)
			{
				uiOverlay = new TableOverlay(table);
			}

            // The overlay's AllowDrop follows this view's, which in turn follows the visual
            // parent's once OnVisualParentChanged runs.
            if (uiOverlay != null)
            {
                base.AddVisualChild(uiOverlay);
                Utilities.Bind(uiOverlay, AllowDropProperty, this, AllowDropProperty);
            }

            // In lightweight mode without a renderer no adorner is made, and OnRender draws the
            // handles instead.
            CreateAdorner();
        }

        /// <summary>
        /// Delete existing renderer and create a new one.
        /// </summary>
        internal void ResetRenderer(bool activeView)
		{
			// The old renderer's bindings and context menu handler are removed here.
			if (renderer != null)
			{
				// Teardown mirrors CreateRenderer: the handler, visual child and bindings of the
				// old renderer go before a new one is requested.
				renderer.ContextMenuOpening -= OnContextMenuOpening;
				RemoveVisualChild(renderer);
				BindingOperations.ClearAllBindings(renderer);
				(renderer as ItemRenderer)?.OnRemove();
			}
			else if (DevFlags.SetLightweightPresenterBindings)
			{
				// With no renderer the handler was attached to the view itself; a new delegate
				// instance still matches because delegate equality compares target and method.
				RemoveHandler(ContextMenuService.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpening));
			}

			CreateRenderer(activeView);

			// A fresh renderer has not been through layout, so it is arranged at the view's
			// current size right away.
			if (renderer != null)
			{
				Rect rect = new Rect(RenderSize);
				renderer.Arrange(rect);
			}

			// A view that started without a renderer has no adorner, so one is created once a
			// renderer exists.
			if (renderer != null && adorner == null)
				CreateAdorner();
		}

		/// <summary>
		/// Asks the item to create a renderer for it and
		/// will call resync if one is created
		/// </summary>
		private void CreateRenderer(bool activeView)
		{
			// A null result selects the path where this view draws the item in OnRender.
			renderer = Item.CreateRenderer(activeView, lightweight);
			if (renderer != null)
			{
				Utilities.Bind(renderer, OpacityProperty, Item, OpacityProperty);
				Utilities.Bind(renderer, EffectProperty, Item, EffectProperty);
				Utilities.Bind(renderer, AllowDropProperty, this, AllowDropProperty);
				Utilities.Bind(renderer, FrameworkElement.ContextMenuProperty, Item, FrameworkElement.ContextMenuProperty);
				// The item's Transform drives the renderer's RenderTransform, while rotation is
				// applied to the whole view in DoArrange.
				Utilities.Bind(renderer, RenderTransformProperty, Item, DiagramItem.TransformProperty);

				AddVisualChild(renderer);
				renderer.ContextMenuOpening += OnContextMenuOpening;
			}
			else if (DevFlags.SetLightweightPresenterBindings)
			{
				// Without a renderer, the same properties are bound onto the view itself, but only
				// when the dev flag is set.
				Utilities.Bind(this, OpacityProperty, Item, OpacityProperty);
				Utilities.Bind(this, EffectProperty, Item, EffectProperty);
				Utilities.Bind(this, ContextMenuProperty, Item, ContextMenuProperty);
				AddHandler(ContextMenuService.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpening));
			}
		}

		private void CreateAdorner()
		{
			if (lightweight && renderer == null)
				return;

			adorner = new AdornerVisual(Item, false, false);
			AddVisualChild(adorner);
			Utilities.Bind(adorner, AllowDropProperty, this, AllowDropProperty);
		}
		
		/// <summary>
		/// Raises the NodeMenuOpening / LinkMenuOpening event.
		/// </summary>
		private void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
		{
			DiagramNode node = Item as DiagramNode;
			if (node != null)
			{
				if (node.ContextMenu != null)
					Diagram.SetDiagramItem(node.ContextMenu, node);

				NodeValidationEventArgs args = new NodeValidationEventArgs(node);
                node.Parent?.RaiseNodeMenuOpening(args);
				// A handler that sets Cancel marks the WPF event handled, which keeps the menu
				// from opening.
				e.Handled = args.Cancel;

				return;
			}

			DiagramLink link = Item as DiagramLink;
			if (link != null)
			{
				if (link.ContextMenu != null)
					Diagram.SetDiagramItem(link.ContextMenu, link);

				LinkValidationEventArgs args = new LinkValidationEventArgs(link);
                link.Parent?.RaiseLinkMenuOpening(args);
				e.Handled = args.Cancel;
			}
		}

		/// <summary>
		/// Sets the parent of this object.
		/// </summary>
		override protected void OnVisualParentChanged(DependencyObject oldParent)
		{
			base.OnVisualParentChanged(oldParent);

			UIElement parent = VisualParent as UIElement;
			if (parent != null)
				Utilities.Bind(this, AllowDropProperty, parent, AllowDropProperty);
		}

		internal void OnRemove()
		{
			if (renderer != null)
			{
				renderer.ContextMenuOpening -= OnContextMenuOpening;
			}
			else if (DevFlags.SetLightweightPresenterBindings)
			{
				RemoveHandler(ContextMenuService.ContextMenuOpeningEvent, new ContextMenuEventHandler(OnContextMenuOpening));
			}

			// Detaching from the item's events keeps the item from holding a reference to this
			// removed view.
			Item.VisualInvalidated -= OnVisualInvalidated;
			Item.AdornerInvalidated -= OnAdornerInvalidated;
			Item.TransformUpdated -= OnTransformUpdated;
			Item.TemplateInvalidated -= OnTemplateInvalidated;

			ContainerPresenter mycont = this.ContainerPresenter;
			if (mycont != null)
				mycont.Dispose();

			if (uiOverlay != null)
			{
				RemoveVisualChild(uiOverlay);
				BindingOperations.ClearAllBindings(uiOverlay);
				uiOverlay = null;
			}

			if (adorner != null)
			{
				RemoveVisualChild(adorner);
				BindingOperations.ClearAllBindings(adorner);
				adorner = null;
			}

			if (renderer != null)
			{
				RemoveVisualChild(renderer);
				BindingOperations.ClearAllBindings(renderer);

				ItemRenderer itemRenderer = renderer as ItemRenderer;
				itemRenderer?.OnRemove();
			}

			BindingOperations.ClearAllBindings(this);
		}

		internal void ActiveStateChanged(bool activeView)
		{
            // Only container overlays react to a change of active view.
            ContainerPresenter?.ActiveStateChanged(activeView);
        }

		private void OnVisualInvalidated(object sender, EventArgs e)
		{
			// Redraws whichever visual paints the item: the renderer if present, otherwise this
			// view through OnRender.
			if (renderer == null)
				InvalidateVisual();
			else
				renderer.InvalidateVisual();
		}

		private void OnAdornerInvalidated(object sender, EventArgs e)
		{
			if (adorner == null)
				InvalidateVisual();
			else
				adorner.InvalidateVisual();
		}

		private void OnTransformUpdated(object sender, EventArgs e)
		{
			// Item bounds are in diagram coordinates; a top-level view is shifted by the negative
			// scroll offset, and a view inside a container by the container's top-left, so it
			// lands in its parent's coordinates.
			if (VisualParent is DiagramPresenter presenter)
				DoArrange(-presenter.ScrollX, -presenter.ScrollY, true);
			else if (VisualParent is ContainerPresenter containerPresenter)
			{
				ContainerNode container = containerPresenter.Container;
				DoArrange(-container.bounds.Left, -container.bounds.Top, true);
			}

			uiOverlay?.InvalidateMeasure();
        }

		private void OnTemplateInvalidated(object sender, EventArgs e)
		{
			// The new renderer takes the active state of the hosting presenter; any other parent
			// counts as inactive.
			ResetRenderer(IsActiveView());
		}

		private bool IsActiveView()
		{
			if (VisualParent is DiagramPresenter presenter) return presenter.IsActiveView();

			if (VisualParent is ContainerPresenter container) return container.IsActiveView();

			return false;
		}

		internal void DoArrange(double offsetX, double offsetY, bool measure = false)
		{
			// Example: bounds at (50,60) of size 100x40 with offsets -10,-20 give (40,40); a
			// 30-degree angle then rotates the view about its local center (50,20).
			Rect rect = Item.GetBounds();
			rect.X += offsetX;
			rect.Y += offsetY;

			if (measure)
                Measure(rect.Size);

            Arrange(rect);

            double angle = Item.GetRotationAngle();

			if (angle != 0)
			{
				Point center = Utilities.GetCenter(new Rect(rect.Size));

				base.RenderTransform = new RotateTransform(
						angle, center.X, center.Y);

				// The overlay gets the opposite rotation about the same center, cancelling the
				// view's rotation so the overlay's content stays upright.
				if (uiOverlay != null)
					uiOverlay.RenderTransform = new RotateTransform(
						-angle, center.X, center.Y);
			}
			else	//already normally positioned
			{
				RenderTransform = null;

				if (uiOverlay != null)
					uiOverlay.RenderTransform = null;
			}

			Item.RenderSize = rect.Size;	//forces resync of renderer
		}

		protected override Visual GetVisualChild(int index)
		{
			// Indices go renderer, overlay, adorner, skipping absent ones, and must agree with
			// VisualChildrenCount; the adorner, last, draws on top.
			int start = 0;
			if (renderer != null)
			{
				if (index == start)
					return renderer;
				start++;
			}

			if (uiOverlay != null)
			{
				if (index == start)
					return uiOverlay;
                start++;
            }

            return adorner;
		}

		protected override int VisualChildrenCount
		{
			get
			{
				int count = 0;
				if (renderer != null)
					count++;
				if (uiOverlay != null)
					count++;
				if (adorner != null)
					count++;

				return count;
			}
		}

		protected override Size MeasureCore(Size availableSize)
		{
			renderer?.Measure(availableSize);
            uiOverlay?.Measure(availableSize);
            adorner?.Measure(availableSize);

            return base.MeasureCore(availableSize);
		}

		protected override void ArrangeCore(Rect finalRect)
		{
			// Each child fills the view's local rectangle at the origin; the view's own position
			// comes from DoArrange.
			Rect r = new Rect(finalRect.Size);
            renderer?.Arrange(r);
			uiOverlay?.Arrange(r);
			adorner?.Arrange(r);

			base.ArrangeCore(finalRect);
			Item.RenderSize = finalRect.Size;	//forces resync of renderer
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			base.OnRender(drawingContext);

			// Only the renderer-less path draws here; otherwise the renderer and adorner paint the
			// item.
			if (renderer == null)
			{
				DiagramItem item = Item;
				Diagram d = item.Parent;
				// With no parent diagram, default options with anchors enabled are used, and the
				// handle block below is skipped.
				RenderOptions options = d != null ? d.RenderOptions : new RenderOptions 
                    { 
                        EnableAnchors = true
                    };

				// The transform wraps only the item body; labels, handles, manipulators and anchor
				// points are drawn without it.
				if (item.Transform != null)
					drawingContext.PushTransform(item.Transform);
				item.Draw(drawingContext, options);
				if (item.Transform != null)
					drawingContext.Pop();

				DiagramNode node = item as DiagramNode;
				node?.DrawLabels(drawingContext, options);

				// Handles show for a selected item or the diagram's auto-handles item, and during
				// a modification only if ShowHandlesOnDrag is set; the active item uses its own
				// handle style.
				if (d != null && (item.Selected || item == d.AutoHandlesItem) && (d.ShowHandlesOnDrag || !d.IsModifying))
				{
					var style =
						item == d.ActiveItem ?
						d.ActiveItemHandlesStyle :
						d.SelectedItemHandlesStyle;

					item.DrawHandles(drawingContext, style);
				}

				item.DrawManipulators(drawingContext, false);

				if (node != null && node.ShouldRenderAnchorPoints(options))
					node.DrawAnchorPoints(drawingContext);
			}
		}

		internal DiagramItem Item { get; set; }

		/// <summary>
		/// Null when the overlay is absent or is a tree view or table overlay.
		/// </summary>
		internal ContainerPresenter ContainerPresenter
		{
			get { return uiOverlay as ContainerPresenter; }
		}
    }
}
