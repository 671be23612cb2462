/*
 * Shows the children of a ContainerNode as ItemPresenter elements, reconciled on each measure
 * pass: presenters are created for visible items whose repaint rectangle meets the visible bounds
 * and dropped once they no longer qualify. Container events for child or visibility changes only
 * invalidate measure, so the actual work happens in MeasureOverride. Scroll events from the
 * container keep a pair of ScrollBars in step with its offsets, and user scrolling writes back
 * through SetScrollX and SetScrollY. The scrollbars are extra visual children outside
 * InternalChildren, which is why VisualChildrenCount and GetVisualChild are overridden. itemMap
 * and InternalChildren are kept in step, each item having at most one presenter.
 */
namespace IxvoTran.Diagramming.Wpf;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using IxvoTran.Graphs;
using Size = System.Windows.Size;
using Visibility = System.Windows.Visibility;


/// <include file='Doc/Presenter_doc.xml' path='doc/class[@name="ContainerPresenter"]/*'/>
public class ContainerPresenter : Panel, IDisposable
{
	#region Fields

	/// <summary>
	/// Holds the container node that this element visualizes.
	/// </summary>
	ContainerNode container;

	/// <summary>
	/// Associates diagram items with the presenters that visualize them.
	/// </summary>
	Dictionary<DiagramItem, ItemPresenter> itemMap = new Dictionary<DiagramItem, ItemPresenter>();

	/// <summary>
	/// Both bars are created and destroyed together, so the code tests only vScroll to tell whether
	/// scrollbars exist.
	/// </summary>
	ScrollBar hScroll, vScroll;
	protected bool disposed;
	/// <summary>
	/// Passed to every ItemPresenter created by this panel.
	/// </summary>
	bool lightweight;

	#endregion

	#region Construction

	public ContainerPresenter(ContainerNode container, bool lightweight)
	{
		this.lightweight = lightweight;
		this.container = container;

		// Each subscription here is undone in Dispose(bool); a handler added here but not removed
		// there would keep this presenter referenced by the container.
		container.ChildrenChanged += OnChildrenChanged;
		container.ChildVisibilityChanged += OnChildrenChanged;

		container.ScrollableChanged += OnScrollableChanged;
		container.RequestUpdateScrollbarsVisibility += OnRequestUpdateScrollbarsVisibility;
		container.RequestUpdateScrollbars += OnRequestUpdateScrollbars;
		container.RequestUpdateScrollbarSizes += OnUpdateScorllbarSizes;

		container.ScrollXChanged += OnScrollXChanged;
		container.ScrollYChanged += OnScrollYChanged;


		this.Background = Brushes.Transparent;
		// ClipToBounds follows the container one-way; GetLayoutClip and GetVisibleBounds read the
		// resulting value.
		SetBinding(ClipToBoundsProperty, new System.Windows.Data.Binding("ClipToBounds") { Source = container, Mode = System.Windows.Data.BindingMode.OneWay });

		// Runs the scrollable handler once so bars exist from the start when the container is
		// already scrollable; the handler ignores its arguments.
		OnScrollableChanged(null, null);
	}

	void OnChildrenChanged(object sender, EventArgs e)
	{
		InvalidateMeasure();
	}

	void OnScrollableChanged(object sender, EventArgs e)
	{
		if (container.Scrollable)
		{
			CreateScrollbars();
			container.UpdateScrollbarSizes(hScroll, vScroll);
			container.UpdateScrollbars(hScroll, vScroll);
			InvalidateMeasure();

			// Values are assigned after the container has set up the bars, so they start at its
			// current offsets.
			hScroll.Value = container.ScrollX;
			vScroll.Value = container.ScrollY;
		}
		else
		{
			DestroyScrollbars();
		}
	}

	void OnRequestUpdateScrollbarsVisibility(object sender, EventArgs e)
	{
		// No bars means the container is not scrollable, so the request is ignored.
		if (vScroll == null) return;

		container.UpdateScrollbarsVisibility(hScroll, vScroll);
	}

	void OnRequestUpdateScrollbars(object sender, EventArgs e)
	{
		if (vScroll == null) return;

		container.UpdateScrollbars(hScroll, vScroll);
	}

	void OnUpdateScorllbarSizes(object sender, EventArgs e)
	{
		if (vScroll == null) return;

		container.UpdateScrollbarSizes(hScroll, vScroll);
	}

	void OnScrollXChanged(object sender, EventArgs e)
	{
		if (hScroll != null)
		{
			hScroll.Value = container.ScrollX;
		}
	}

	void OnScrollYChanged(object sender, EventArgs e)
	{
		if (vScroll != null)
		{
			vScroll.Value = container.ScrollY;
		}
	}

	#endregion

	#region Properties

	/// <summary>
	/// Gets the container node associated with this presenter.
	/// </summary>
	public ContainerNode Container
	{
		get { return container; }
	}

	#endregion

	#region Layout

	protected override Size MeasureOverride(Size constraint)
	{
		// Presenters are added, then stale ones removed, before the base measure, so the base pass
		// measures only the current set.
		CreateVisuals();
		UpdateVisuals();

		var area = constraint;
		// Bars get the constraint minus the caption height, floored at zero: a height of 100 with
		// a caption of 120 measures them with height 0.
		area.Height = Math.Max(0, area.Height - container.CaptionHeight);

		if (vScroll != null) vScroll.Measure(area);
		if (hScroll != null) hScroll.Measure(area);

		return base.MeasureOverride(constraint);
	}

	protected override Size ArrangeOverride(Size finalSize)
	{
		base.ArrangeOverride(finalSize);

		// The cast requires every InternalChildren entry to be an ItemPresenter; each is placed
		// offset by the negated automation origin.
		foreach (var visual in this.InternalChildren)
		{
			((ItemPresenter)visual).ArrangeAt(
				-container.AutomationOrigin.Left,
				-container.AutomationOrigin.Top,
				false);
		}

		if (vScroll != null)
		{
			var vRect = container.GetScrollBarVRect();
			// The container supplies the bar's position and height; the width comes from the bar's
			// own measure.
			vRect.Width = vScroll.DesiredSize.Width;
			vScroll.Arrange(vRect);
		}

		if (hScroll != null)
		{
			var hRect = container.GetScrollBarHRect();
			hRect.Height = hScroll.DesiredSize.Height;

			// The horizontal bar is shortened by the vertical bar's width so the two do not
			// overlap at the corner: 200 wide with a 17-wide vertical bar becomes 183.
			if (vScroll != null && hRect.Width > vScroll.ActualWidth) 
			{
				 hRect.Width -= vScroll.ActualWidth; 
			}

			hScroll.Arrange(hRect);
		}

		return finalSize;
	}

	#endregion

	#region Visualizing

	/// <summary>
	/// Yields items in the container's ZOrder sequence, so presenters are created in that order.
	/// </summary>
	IEnumerable<DiagramItem> EnumerateItems()
	{
		var iterator = container.ZOrder.GetEnumerator();
		while (iterator.MoveNext())
		{
			DiagramItem item = iterator.Current;
			yield return item;
		}
	}

	/// <summary>
	/// Walks up the visual tree starting at this element; returns null when no DiagramPresenter is
	/// an ancestor.
	/// </summary>
	DiagramPresenter FindAncestorPresenter()
	{
		DependencyObject parent = this;
		while (parent != null)
		{
			if (parent is DiagramPresenter)
				return parent as DiagramPresenter;

			parent = VisualTreeHelper.GetParent(parent);
		}

		return null;
	}

	internal bool IsInteractive()
	{
		DiagramPresenter presenter = FindAncestorPresenter();
		return presenter != null && presenter.IsActiveView();
	}

	internal DiagramView GetDiagramView()
	{
		var presenter = FindAncestorPresenter();
		return presenter != null
			? presenter.DiagramView
			: null;
	}

	/// <summary>
	/// Starts from the container's rotated bounds; when hosted in an ItemPresenter directly under a
	/// DiagramPresenter, narrows to the viewport if clipping, else uses the viewport alone. With no
	/// overlap Rect.Intersect gives an empty rect, which intersects nothing, so no presenters are
	/// created.
	/// </summary>
	internal Rect GetVisibleBounds()
	{
		var rect = container.GetRotatedBounds();

		var wrapper = VisualParent as ItemPresenter;
		if (wrapper != null)
		{
			var parent = VisualTreeHelper.GetParent(wrapper) as DiagramPresenter;
			if (parent != null)
			{
				var bounds = parent.ComputeViewport();
				if (ClipToBounds)
				{
					rect = Rect.Intersect(rect, bounds);
				}
				else
				{
					rect = bounds;
				}
			}
		}

		return rect;
	}

	void CreateVisuals()
	{
		var interactive = IsInteractive();
		var clip = GetVisibleBounds();
		var view = GetDiagramView();

		foreach (var item in EnumerateItems())
		{
			if (item.Visibility != Visibility.Visible)
				continue;

			// A presenter is made only for an unmapped, non-standalone item not pending removal in
			// ControlsToRemove whose repaint rect meets the clip.
			if (!itemMap.ContainsKey(item) &&
				!item.Standalone &&
				!ContainerNode.ControlsToRemove.Contains(item) &&
				clip.IntersectsWith(item.GetRepaintRect(false)))
			{
				var ip = new ItemPresenter(item, interactive, lightweight);
				Panel.SetZIndex(ip, item.VisualZIndex);

				itemMap[item] = ip;
				this.InternalChildren.Add(ip);

				// Event arguments are acquired only when a handler is subscribed.
				if (view != null && view.IsCreateItemPresenterSubscribed())
				{
					view.RaiseCreateItemPresenter(
						ItemPresenterEventArgs.Acquire(ip, ip.Renderer, item));
				}
			}
		}
	}

	void UpdateVisuals()
	{
		var clip = GetVisibleBounds();
		var view = GetDiagramView();

		// Walks backward so RemoveAt(i) never shifts entries not yet visited.
		for (int i = InternalChildren.Count - 1; i >= 0; i--)
		{
			ItemPresenter ip = (ItemPresenter)InternalChildren[i];
			DiagramItem item = ip.Item;

			// Mirrors the creation test, so an item leaving the clip loses its presenter and gets
			// a new one when it comes back into view.
			if (item.Visibility != Visibility.Visible || 
				item.Standalone ||
				!clip.IntersectsWith(item.GetRepaintRect(false)) ||
				ContainerNode.ControlsToRemove.Contains(item))
			{
				// Handlers are told while the presenter is still a child and still mapped.
				if (view != null && view.IsRemoveItemPresenterSubscribed())
				{
					view.RaiseRemoveItemPresenter(
						ItemPresenterEventArgs.Acquire(ip, ip.Renderer, item));
				}
				
				itemMap.Remove(item);
				InternalChildren.RemoveAt(i);
				ip.OnRemove();
			}
		}
	}

	protected override Geometry GetLayoutClip(Size layoutSlotSize)
	{
		// Without clipping no layout clip is returned; otherwise the clip is the content
		// rectangle, rotated about its centre when RotationAngle is nonzero.
		if (!ClipToBounds)
			return null;

		var origin = container.AutomationOrigin;
		var content = container.ContentRectLocal;
		var clip = new RectangleGeometry(content);

		var angle = container.RotationAngle;

		if (angle != 0)
		{
			var point = Utilities.GetRectCenter(content);
			clip.Transform = new RotateTransform(angle, point.X, point.Y);
		}

		return clip;
	}

	/// <summary>
	/// Goes over the item presenters and tells them to, or not, update their renderers.
	/// </summary>
	/// <param name="updateLightweight">Whether to update the renderers if lightweight.</param>
	internal void UpdateRenderers(bool updateLightweight)
	{
		// When the static ControlNode.Resolve flag is off, renderers are left untouched.
		if (!ControlNode.Resolve)
			return;

		foreach (var kvp in itemMap)
		{
			var presenter = kvp.Value;
			// Control nodes reset their renderer and container nodes pass the state on; the two
			// tests are independent.
			if (kvp.Key is ControlNode)
			{
				presenter.ResetRenderer(updateLightweight);
			}

			if (kvp.Key is ContainerNode)
			{
				presenter.PropagateState(updateLightweight);
			}
		}
	}

	#endregion

	#region Visual Tree

	protected override int VisualChildrenCount
	{
		get
		{
			// Two extra children, vertical then horizontal, exist only while scrollbars do.
			return base.VisualChildrenCount + (vScroll != null ? 2 : 0);
		}
	}

	protected override Visual GetVisualChild(int index)
	{
		if (index < base.VisualChildrenCount)
		{
			return base.GetVisualChild(index);
		}
		else
		{
			// Indexes past the panel's own children map to vScroll at 0 and hScroll at 1; anything
			// else throws.
			index -= base.VisualChildrenCount;
			if (index == 0)
			{
				if (vScroll != null) return vScroll;
			}

			if (index == 1)
			{
				if (hScroll != null) return hScroll;
			}

			throw new ArgumentOutOfRangeException();
		}
	}

	void CreateScrollbars()
	{
		// Guards against creating a second pair when the scrollable state is reported again.
		if (vScroll != null) return;

		vScroll = new ScrollBar();
		vScroll.Orientation = System.Windows.Controls.Orientation.Vertical;
		vScroll.Visibility = Visibility.Visible;
		AddVisualChild(vScroll);

		hScroll = new ScrollBar();
		hScroll.Orientation = System.Windows.Controls.Orientation.Horizontal;
		hScroll.Visibility = System.Windows.Visibility.Visible;
		AddVisualChild(hScroll);

		// The factor converting one WPF point into the container's measure unit scales both bars,
		// so they render in the same unit as the diagram.
		var scale = GraphicsUnit.WpfPoint.Convert(1.0, container.MeasureUnit);
		vScroll.RenderTransform = new ScaleTransform(scale, scale);
		hScroll.RenderTransform = new ScaleTransform(scale, scale);

		SubscribeScrollbars();
	}

	void SubscribeScrollbars()
	{
		if (vScroll == null) return;

		vScroll.Scroll += OnScroll;
		vScroll.PreviewMouseDown += OnScrollBarThumbDragStarted;
		vScroll.PreviewMouseUp += OnScrollBarThumbDragFinished;

		hScroll.Scroll += OnScroll;
		hScroll.PreviewMouseDown += OnScrollBarThumbDragStarted;
		hScroll.PreviewMouseUp += OnScrollBarThumbDragFinished;
	}

	void UnsubscribeScrollbars()
	{
		if (vScroll == null) return;

		vScroll.Scroll -= OnScroll;
		vScroll.PreviewMouseDown -= OnScrollBarThumbDragStarted;
		vScroll.PreviewMouseUp -= OnScrollBarThumbDragFinished;

		hScroll.Scroll -= OnScroll;
		hScroll.PreviewMouseDown -= OnScrollBarThumbDragStarted;
		hScroll.PreviewMouseUp -= OnScrollBarThumbDragFinished;
	}

	void OnScrollBarThumbDragStarted(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		container.OnScrollBarThumbDragStarted();
	}

	void OnScrollBarThumbDragFinished(object sender, System.Windows.Input.MouseButtonEventArgs e)
	{
		container.OnScrollBarThumbDragFinished();
	}

	void OnScroll(object sender, ScrollEventArgs e)
	{
		// When the container disallows scrollbar scrolling, the bar's event leaves the offsets
		// unchanged.
		if (!container.AllowScrollBarScroll)
			return;

		if (sender == vScroll)
		{
			container.SetScrollY(e.NewValue, true);
		}

		if (sender == hScroll)
		{
			container.SetScrollX(e.NewValue, true);
		}
	}

	void DestroyScrollbars()
	{
		// Does nothing when no bars exist, so it is safe to call from both OnScrollableChanged and
		// Dispose.
		if (vScroll == null) return;

		// Handlers are detached before the bars leave the visual tree and the fields are nulled.
		UnsubscribeScrollbars();

		RemoveVisualChild(vScroll);
		RemoveVisualChild(hScroll);

		vScroll = null;
		hScroll = null;
	}

	#endregion

	#region IDisposable Pattern

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	/// <include file='Doc/Element_doc.xml' path='doc/method[@name="Dispose"]/*' />
	protected virtual void Dispose(bool disposing)
	{
		// A repeated call skips cleanup, so handlers and presenters are released only once.
		if (!disposed)
		{
			if (disposing)
			{
				container.ChildrenChanged -= OnChildrenChanged;
				container.ChildVisibilityChanged -= OnChildrenChanged;

				container.ScrollableChanged -= OnScrollableChanged;
				container.RequestUpdateScrollbarsVisibility -= OnRequestUpdateScrollbarsVisibility;
				container.RequestUpdateScrollbars -= OnRequestUpdateScrollbars;
				container.RequestUpdateScrollbarSizes -= OnUpdateScorllbarSizes;

				container.ScrollXChanged -= OnScrollXChanged;
				container.ScrollYChanged -= OnScrollYChanged;

				// Each presenter gets OnRemove before both collections are cleared, without
				// raising the view's remove event.
				for (int i = InternalChildren.Count - 1; i >= 0; i--)
				{
					((ItemPresenter)InternalChildren[i]).OnRemove();
				}

				InternalChildren.Clear();
				itemMap.Clear();
				DestroyScrollbars();
			}
		}

		// Set whether or not managed cleanup ran.
		disposed = true;
	}

	#endregion
}
