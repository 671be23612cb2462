/*
 * A WPF panel that displays one diagram, scrolls it and passes pointer input to the active
 * DiagramView. Diagram events and scroll changes only invalidate measure or visuals.
 * MeasureOverride then arranges the diagram, updates the scroll extent and viewport, creates an
 * ItemPresenter child for each visible item that lacks one, removes presenters that fell out of
 * view and refreshes Z-order. ArrangeOverride shifts children by the scroll position, OnRender
 * draws the grid, and the IScrollInfo members map pixel offsets to ScrollX/ScrollY in diagram
 * units. Several flags (m_updatingScroll, suppressInvalidation, m_mouseDown/m_mouseUp,
 * m_updateLabels) are shared between these paths to stop re-entrant invalidation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using IxvoTran.Common.Wpf;
using IxvoTran.Diagramming.Wpf.Layout;
using IxvoTran.Licensing;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// InternalChildren hold only ItemPresenter objects, because ArrangeOverride and
	/// UpdatePresenterPositions cast every child to that type. The foreground layer and watermark
	/// are extra visual children kept outside InternalChildren, so clearing the panel keeps them.
	/// </summary>
	public class DiagramPresenter : Panel, IScrollInfo, IForegroundProvider, IDisposable
	{
		#region Construction

		public DiagramPresenter()
		{
			// A non-null brush makes empty areas of the panel hit-testable, so mouse events arrive
			// even where no item is drawn.
			Background = Brushes.Transparent;

			ForegroundLayer = new DiagramLaneLayer(null, true);
			// Added as a raw visual child, so GetVisualChild must expose it at the index just
			// after the panel's own children.
			AddVisualChild(ForegroundLayer);
			MouseLeave += (sender, e) =>
			{
				// Leaving the panel hides any tooltip and reports a null pointer position to the
				// diagram.
				m_diagram?.UpdateToolTip(this, null);
				m_diagram?.RaisePointerMoved(null);
			};

			// Cached once; in design mode MeasureOverride never creates the license watermark.
			m_designMode = DesignerProperties.GetIsInDesignMode(this);
		}

		#endregion

		#region Properties

		protected bool disposed;
		bool m_updateVisualOrder;
		bool m_updateLabels;
		/// <summary>
		/// m_mouseDown and m_mouseUp are true only while a press or release is being delivered;
		/// OnPreviewMouseMove drops moves during that window.
		/// </summary>
		bool m_mouseDown;
		bool m_mouseUp;
		/// <summary>
		/// True while this class writes ScrollX/ScrollY itself, so OnIndirectScrollChanged skips
		/// the extra scroll-owner and measure invalidation those writes would otherwise cause.
		/// </summary>
		bool m_updatingScroll;
		bool m_designMode;
		LicenseWatermark m_signature;
		ReleaseDateAttribute m_releaseDate;
		InputDispatcher m_multitouchManager = new InputDispatcher();
		/// <summary>
		/// Set while MeasureOverride notifies the diagram of a viewport change; item events raised
		/// during that call then neither invalidate measure nor add presenters.
		/// </summary>
		internal bool suppressInvalidation;

		DiagramView m_activeView;
		internal DiagramView DiagramView
		{
			get { return m_activeView; }
			set
			{
				m_activeView = value;
				// The input dispatcher is kept pointed at the same view, so touch input and mouse
				// input reach one target.
				m_multitouchManager.DiagramView = m_activeView;
			}
		}

		Diagram m_diagram;
		/// <summary>
		/// Gets or sets the diagram being displayed.
		/// </summary>
		public Diagram Diagram
		{
			get { return m_diagram; }
			set
			{
				// Assigning the same diagram again does nothing, which avoids clearing all
				// presenters for no change.
				if (m_diagram != value)
				{
					// Remove events from old diagram
					DetachDiagramEvents();

					m_diagram = value;

					// Attach events to new diagram
					AttachDiagramEvents();

					// Rebuild item presenter dictionary
					m_itemPresenters.Clear();

					// Remove old presenters from presenter's visual tree
					InternalChildren.Clear();

					// Rebuilds the scale transform, because the new diagram's measure unit can
					// change CoordinateMultiplier even at the same zoom.
					OnZoomFactorChanged();

					// update presenter of the foreground layer
					ForegroundLayer.Diagram = m_diagram;
					ForegroundLayer.InvalidateVisual();

					// A presenter attached to a diagram with no active view claims that role at
					// once.
					if (m_diagram.ActiveView == null)
						ActivateView();
				}
			}
		}

		/// <summary>
		/// Connects any event handlers from presenter to its diagram bound.
		/// </summary>
		private void AttachDiagramEvents()
		{
			m_diagram.BackgroundInvalidated += OnContentInvalidated;
			m_diagram.ForegroundInvalidated += OnForegroundInvalidated;
			m_diagram.MeasureUnitChanged += OnMeasureUnitChanged;
			m_diagram.VisualOrderInvalidated += OnVisualOrderInvalidated;
			m_diagram.BoundsChanged += OnDiagramSizeChanged;
			m_diagram.MeasureInvalidated += OnDiagramSizeChanged;
			m_diagram.ItemPositionChanged += OnItemPositionChanged;
			m_diagram.ItemAdded += OnItemsChanged;
			m_diagram.PostItemRemoved += OnItemsChanged;
			m_diagram.ItemRemoved += OnItemsChanged;
			m_diagram.ItemVisibilityChanged += OnItemsChanged;
			m_diagram.TransientItemAdded += OnItemsChanged;
			m_diagram.TransientItemRemoved += OnItemsChanged;
			m_diagram.ActiveViewChanged += OnActiveViewChanged;
		}

		/// <summary>
		/// Disconnects any event handlers from presenter to its diagram bound.
		/// </summary>
		private void DetachDiagramEvents()
		{
			// The null guard lets both the Diagram setter and Dispose call this more than once.
			if (m_diagram != null)
			{
				m_diagram.BackgroundInvalidated -= OnContentInvalidated;
				m_diagram.ForegroundInvalidated -= OnForegroundInvalidated;
				m_diagram.MeasureUnitChanged -= OnMeasureUnitChanged;
				m_diagram.VisualOrderInvalidated -= OnVisualOrderInvalidated;
				m_diagram.BoundsChanged -= OnDiagramSizeChanged;
				m_diagram.MeasureInvalidated -= OnDiagramSizeChanged;
				m_diagram.ItemPositionChanged -= OnItemPositionChanged;
				m_diagram.ItemAdded -= OnItemsChanged;
				m_diagram.PostItemRemoved -= OnItemsChanged;
				m_diagram.ItemRemoved -= OnItemsChanged;
				m_diagram.ItemVisibilityChanged -= OnItemsChanged;
				m_diagram.TransientItemAdded -= OnItemsChanged;
				m_diagram.TransientItemRemoved -= OnItemsChanged;
				m_diagram.ActiveViewChanged -= OnActiveViewChanged;

				// The active-view role is cleared only if this presenter holds it, so another
				// view's role is left alone.
				if (m_diagram.ActiveView == this)
					m_diagram.ActiveView = null;

				m_diagram = null;
			}
		}

		/// <summary>
		/// Releases the resources held by this <see cref="DiagramPresenter"/> instance.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the resources held by this <b>DiagramPresenter</b> instance.
		/// </summary>
		/// <param name="disposing"><b>True</b> to release managed resources and system
		/// resources, <b>false</b> to release only system resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Cleanup runs on the first call only; later calls just set the flag again.
			if (!disposed)
			{
				if (disposing)
				{
					DetachDiagramEvents();

					// Each presenter gets OnRemove before the dictionary and the child list are
					// emptied.
					foreach (ItemPresenter presenter in m_itemPresenters.Values)
						presenter.OnRemove();

					m_itemPresenters.Clear();

					InternalChildren.Clear();

					ItemPresenterEventArgs.Release();
				}
			}

			disposed = true;
		}

		bool m_readOnly;
		/// <summary>
		/// Specifies whether to ignore user events.
		/// </summary>
		public bool ReadOnly
		{
			get { return m_readOnly; }
			set { m_readOnly = value; }
		}

		RenderOptions m_renderOptions = new RenderOptions();
		/// <summary>
		/// Specifies rendering options.
		/// </summary>
		public RenderOptions RenderOptions
		{
			get { return m_renderOptions; }
			set { m_renderOptions = value; }
		}

		Dictionary<DiagramItem, ItemPresenter> m_itemPresenters = new Dictionary<DiagramItem, ItemPresenter>();

		/// <summary>
		/// A moved item that is owned or transient goes to AddItemPresenter, which checks
		/// visibility and the viewport, so an item dragged into view gets a presenter without
		/// waiting for the next measure pass. Items that already have a presenter are skipped
		/// there.
		/// </summary>
		private void OnItemPositionChanged(object sender, ItemEventArgs e)
		{
			if (suppressInvalidation)
				return;

			DiagramItem item = (DiagramItem)e.Item;
			if (item.IsOwned || Diagram.transientItems.Contains(item))
				AddItemPresenter(item);
		}

		private void OnDiagramSizeChanged(object sender, EventArgs e)
		{
			// A change in bounds alters the extent and viewport computed in MeasureOverride and
			// the area the grid covers, so both measure and render are invalidated.
			InvalidateMeasure();	// D2449
			InvalidateVisual();		// D5167
		}

		private void OnItemsChanged(object sender, ItemEventArgs e)
		{
			if (suppressInvalidation)
				return;

			// Adding, removing or hiding an item only schedules measure; MeasureOverride then
			// rebuilds the presenter list against the current viewport.
			InvalidateMeasure();
		}

		bool m_lightweight;
		/// <summary>
		/// True if presenters should create lightweight UI elements.
		/// </summary>
		public bool LightweightPresenters
		{
			get { return m_lightweight; }
			set { m_lightweight = value; }
		}

		private static void OnIndirectScrollChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var p = d as DiagramPresenter;
			p?.OnIndirectScrollChanged();
		}

		/// <summary>
		/// Runs for any ScrollX/ScrollY change. The grid and the foreground layer always follow at
		/// once; the scroll owner and measure are invalidated only when the change came from
		/// outside, since UpdateScrollingInfo and the Set*Offset methods do that themselves.
		/// </summary>
		private void OnIndirectScrollChanged()
		{
			InvalidateVisual();
			UpdateForegroundLayerRefPoint();

			if (!m_updatingScroll)
			{
				ScrollOwner?.InvalidateScrollInfo();
				InvalidateMeasure();
			}
		}

		/// <summary>Identifies the ScrollX dependency property.</summary>
		public static DependencyProperty ScrollXProperty =
			DiagramView.ScrollXProperty.AddOwner(typeof(DiagramPresenter),
			new PropertyMetadata(0d, OnIndirectScrollChanged));

		/// <summary>Gets or sets the horizontal scroll position.</summary>
		public double ScrollX
		{
			get { return (double)GetValue(ScrollXProperty); }
			set { SetValue(ScrollXProperty, value); }
		}

		/// <summary>Identifies the ScrollY dependency property.</summary>
		public static DependencyProperty ScrollYProperty =
			DiagramView.ScrollYProperty.AddOwner(typeof(DiagramPresenter),
			new PropertyMetadata(0d, OnIndirectScrollChanged));

		/// <summary>Gets or sets the vertical scroll position.</summary>
		public double ScrollY
		{
			get { return (double)GetValue(ScrollYProperty); }
			set { SetValue(ScrollYProperty, value); }
		}

		/// <summary>
		/// Identifies the ScrollClickDelta dependency property.
		/// </summary>
		public static DependencyProperty ScrollClickDeltaProperty =
			DiagramView.ScrollClickDeltaProperty.AddOwner(typeof(DiagramPresenter));

		/// <summary>
		/// Gets or sets the distance scrolled by a line scroll.
		/// </summary>
		public double ScrollClickDelta
		{
			get { return (double)GetValue(ScrollClickDeltaProperty); }
			set { SetValue(ScrollClickDeltaProperty, value); }
		}

		/// <summary>
		/// Identifies the ScrollWheelDelta dependency property.
		/// </summary>
		public static DependencyProperty ScrollWheelDeltaProperty =
			DiagramView.ScrollWheelDeltaProperty.AddOwner(typeof(DiagramPresenter));

		/// <summary>
		/// Gets or sets the distance scrolled by a mouse wheel step.
		/// </summary>
		public double ScrollWheelDelta
		{
			get { return (double)GetValue(ScrollWheelDeltaProperty); }
			set { SetValue(ScrollWheelDeltaProperty, value); }
		}

		/// <summary>
		/// Identifies the ZoomFactor dependency property.
		/// </summary>
		public static DependencyProperty ZoomFactorProperty =
			DiagramView.ZoomFactorProperty.AddOwner(typeof(DiagramPresenter),
			new PropertyMetadata(100.0, OnZoomFactorChanged));

		/// <summary>
		/// Gets or sets the zoom level in percent.
		/// </summary>
		public double ZoomFactor
		{
			get { return (double)GetValue(ZoomFactorProperty); }
			set { SetValue(ZoomFactorProperty, value); }
		}

		private static void OnZoomFactorChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			DiagramPresenter p = d as DiagramPresenter;
			if (p != null)
			{
				p.OnZoomFactorChanged();
				// Rebuilds the transform before raising ZoomFactorChanged, so handlers see the new
				// scale already applied.
				p.ZoomFactorChanged?.Invoke(p, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Triggered when the value of the ZoomFactor property changes.
		/// </summary>
		public event EventHandler ZoomFactorChanged;

		#endregion

		#region Methods

		Rect IForegroundProvider.GetForegroundBounds()
		{
			return ComputeViewport();
		}

		DiagramLaneLayer IForegroundProvider.ForegroundLayer
		{
			get { return ForegroundLayer; }
		}

		private void OnZoomFactorChanged()
		{
			// For example, ZoomFactor 150 with a measure unit that converts 1 unit to 1.0 WPF
			// point gives a 1.5 scale on both axes.
			double d = CoordinateMultiplier;

			ScaleTransform st = new ScaleTransform(d, d);
			// Scaling the whole panel through RenderTransform means presenters and the grid are
			// laid out in diagram units and scaled only at render time.
			RenderTransform = st;

			InvalidateMeasure();

			// The watermark sits inside the scaled panel, so it is redrawn for the new scale.
			if (m_signature != null)
				m_signature.InvalidateVisual();
		}

		private void OnContentInvalidated(object sender, EventArgs e)
		{
			InvalidateVisual();
		}

		private void OnForegroundInvalidated(object sender, EventArgs e)
		{
			ForegroundLayer.InvalidateVisual();
		}

		/// <summary>
		/// ScrollX/ScrollY are the diagram coordinates of the top-left visible point, so the layer
		/// is moved by their negation, as ArrangeOverride also does.
		/// </summary>
		private void UpdateForegroundLayerRefPoint()
		{
			ForegroundLayer.LaneOffsetX = ScrollX;
			ForegroundLayer.LaneOffsetY = ScrollY;
			ForegroundLayer.RenderTransform = new TranslateTransform(-ScrollX, -ScrollY);
			ForegroundLayer.InvalidateVisual();
		}

		private void OnMeasureUnitChanged(object sender, EventArgs e)
		{
			// A unit change alters CoordinateMultiplier, so the same rescale path as a zoom change
			// is used.
			OnZoomFactorChanged();
		}

		private void OnVisualOrderInvalidated(object sender, EventArgs e)
		{
			// The flag is consumed and cleared by the next MeasureOverride, which reassigns
			// Z-indices to existing presenters.
			m_updateVisualOrder = true;
			InvalidateMeasure();
		}

		private double CoordinateMultiplier
		{
			// The zoom percent times the size of one diagram unit in WPF points. For example,
			// ZoomFactor 200 and a unit of 1.0 point gives 2.0.
			get { return (ZoomFactor / 100.0) * m_diagram.MeasureUnit.Convert(1.0, GraphicsUnit.WpfPoint); }
		}

		internal UIElement GetItemPresenter(DiagramItem item)
		{
			// Returns null for items without a presenter, such as hidden items or ones outside the
			// viewport under virtualization.
			if (m_itemPresenters.ContainsKey(item))
				return m_itemPresenters[item];
			else
				return null;
		}

		protected override Size MeasureOverride(Size constraint)
		{
			if (m_diagram == null)
				return base.MeasureOverride(constraint);

			// Arranging first makes Diagram.Bounds current before it is used for the extent.
			m_diagram.ArrangeAll();

			// For example, bounds of 500x300 units at multiplier 2 give a 1000x600 pixel document;
			// with an 800 by infinity constraint the viewport becomes 800x600. That viewport is
			// also the size this panel asks for.
			double zoom = CoordinateMultiplier;
			Size DocumentSize = this.Diagram.Bounds.Size;
			DocumentSize.Width *= zoom;
			DocumentSize.Height *= zoom;
			double width = Math.Min(constraint.Width, DocumentSize.Width);
			double height = Math.Min(constraint.Height, DocumentSize.Height);
			Size viewport = new Size(width, height);

			UpdateScrollingInfo(viewport, DocumentSize);

			// While layout is pending, the diagram is told what area is visible;
			// suppressInvalidation keeps the item events raised by those calls from re-entering
			// measure.
			if (m_diagram.LayoutPending)
			{
				suppressInvalidation = true;

				Rect vp = ComputeViewport();

				m_diagram.LastViewport = vp;

				m_diagram.OnViewportChanging(vp);
				m_diagram.OnViewportChanged(vp);

				suppressInvalidation = false;
			}

			// Presenters are added before positions are checked, so new presenters pass the same
			// removal test within this pass.
			UpdatePresenterList();
			UpdatePresenterPositions();

			if (m_updateVisualOrder)
			{
				foreach (ItemPresenter presenter in InternalChildren)
				{
					// selections are assigned highest zIndex, which should be kept
					DiagramItem item = presenter.Item;
					// Selections are left out, so they keep the int.MaxValue index given when
					// their presenter was created.
					if (!(item is Selection))
						SetZIndex(presenter, item.VisualZIndex);
				}

				m_updateVisualOrder = false;
			}

			ForegroundLayer.Measure(constraint);

			// The watermark is created when the license check fails outside the designer, and
			// removed on a later pass once the check succeeds.
			if (m_signature == null)
			{
				if (!IsLicensed && !m_designMode)
				{
					m_signature = new LicenseWatermark();
					AddVisualChild(m_signature);
					m_signature.Measure(constraint);
				}
			}
			else if (IsLicensed)
			{
				RemoveVisualChild(m_signature);
				m_signature = null;
			}

			// The base result is discarded; the computed viewport is returned as the desired size.
			base.MeasureOverride(constraint);
			return viewport;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			if (m_diagram == null)
				return base.ArrangeOverride(finalSize);

			double dx = ScrollX;
			double dy = ScrollY;
			foreach (ItemPresenter presenter in InternalChildren)
				presenter.ArrangeAt(-dx, -dy, false);

			// Same translation as UpdateForegroundLayerRefPoint, reapplied on every arrange pass.
			ForegroundLayer.RenderTransform = new TranslateTransform(-ScrollX, -ScrollY);
			ForegroundLayer.Arrange(new Rect(finalSize));

			if (m_signature != null)
				m_signature.Arrange(new Rect(new Point(), m_signature.DesiredSize));

			return finalSize;
		}

		private IEnumerable<DiagramItem> GetVisibleItems(Rect viewport)
		{
			// The iterator is lazy, so m_updateLabels changes while the caller enumerates. It is
			// false while top-level items and the selection are yielded, and true once transient
			// items start; UpdatePresenterList reads it at each step.
			m_updateLabels = false;

			// D4223 - items must be added in Z-order
			foreach (DiagramItem item in Diagram.GetItemsInRect(viewport))
			{
				if (!item.TopLevel)
					continue;
				yield return item;
			}

			// Selection is never in Items collection, add it manually
			Rect selectionBounds = m_diagram.Selection.Bounds;
			// A selection with zero width or height has nothing to draw and gets no presenter.
			if (selectionBounds.Width != 0 &&
				selectionBounds.Height != 0 &&
				selectionBounds.IntersectsWith(viewport))
			{
				yield return m_diagram.Selection;
			}

			m_updateLabels = true;
			// Transient items are yielded only when their repaint rectangle meets the viewport.
			foreach (DiagramItem label in Diagram.transientItems.Where(IsInactive))
			{
				if (!viewport.IntersectsWith(label.GetRepaintRect(false)))
					continue;
				yield return label;
			}
		}

		/// <summary>
		/// Used when virtualization is off. It yields the same three groups, in the same order and
		/// with the same m_updateLabels switching, but without any viewport test.
		/// </summary>
		private IEnumerable<DiagramItem> GetAllItems()
		{
			m_updateLabels = false;

			// D4223 - items must be added in Z-order
			foreach (DiagramItem item in m_diagram.Items)
			{
				if (!item.TopLevel)
					continue;
				yield return item;
			}

			// Selection is never in Items collection, add it manually
			if (m_diagram.Selection.Bounds.Width != 0 &&
				m_diagram.Selection.Bounds.Height != 0)
			{
				yield return m_diagram.Selection;
			}

			// D6381 - show LinkLabels that do not belong to links
			m_updateLabels = true;
			foreach (var label in Diagram.transientItems.Where(IsActive))
				yield return label;
		}

		internal Rect ComputeViewport()
		{
			// Converts the pixel viewport into diagram units. For example, an 800x600 viewport at
			// multiplier 2 with scroll (10,20) gives Rect(10,20,400,300). Before the first measure
			// the viewport size is 0x0, so the rectangle has no area.
			double csc = CoordinateMultiplier;

			double x = ScrollX;
			double y = ScrollY;
			double w = ViewportSize.Width / csc;
			double h = ViewportSize.Height / csc;

			return new Rect(x, y, w, h);
		}

		internal void AddItemPresenter(DiagramItem item)
		{
			bool displayHandles = IsActiveView();
			// With no active view the lifted comparison is false, so virtualization stays on.
			bool skipVirt = m_activeView?.EnableVirtualization == false;

			Rect vp = ComputeViewport();

			if (item.Visibility != Visibility.Visible)
				return;

			// An item that already has a presenter is skipped, so repeated position events never
			// create duplicates.
			if (m_itemPresenters.ContainsKey(item) == false)
			{
				if (skipVirt || vp.IntersectsWith(item.GetRepaintRect(false)))
				{
					ItemPresenter presenter = new ItemPresenter(item, displayHandles, m_lightweight);

					// D4223 - selection always front-most
					if (item is Selection)
						SetZIndex(presenter, int.MaxValue);
					else if (Diagram.transientItems.Contains(item))
						SetZIndex(presenter, int.MaxValue - 1);
					else
						SetZIndex(presenter, item.VisualZIndex);

					m_itemPresenters[item] = presenter;
					InternalChildren.Add(presenter);

					// The view is notified only after the presenter is in the visual tree and the
					// dictionary.
					if (m_activeView != null && m_activeView.CanCreateItemPresenter())
						m_activeView.OnItemPresenterCreated(
							ItemPresenterEventArgs.Acquire(presenter, presenter.Renderer, item));
				}
			}
		}

		private void UpdatePresenterList()
		{
			// Add new presenters
			bool displayHandles = IsActiveView();

			bool skipVirt = m_activeView?.EnableVirtualization == false;

			Rect viewport = ComputeViewport();

			IEnumerable<DiagramItem> itemsList = GetVisibleItems(viewport);

			// Enumeration is lazy in both cases, so no item work is done until the loop below.
			if (skipVirt)
				itemsList = GetAllItems();
			bool lightweight = m_lightweight;

			foreach (DiagramItem item in itemsList)
			{
				if (item.Visibility != Visibility.Visible)
					continue;

				if (m_itemPresenters.ContainsKey(item) == false)
				{
					ItemPresenter pres = new ItemPresenter(item, displayHandles, lightweight);

					// D4223 - selection always front-most
					if (item is Selection)
						SetZIndex(pres, int.MaxValue);
					else if (m_updateLabels)
						SetZIndex(pres, int.MaxValue - 1);
					else
						SetZIndex(pres, item.VisualZIndex);

					m_itemPresenters[item] = pres;
					InternalChildren.Add(pres);

					if (m_activeView != null && m_activeView.CanCreateItemPresenter())
						m_activeView.OnItemPresenterCreated(
							ItemPresenterEventArgs.Acquire(pres, pres.Renderer, item));
				}
			}
		}

		private void UpdatePresenterPositions()
		{
			bool skipVirt = DiagramView?.EnableVirtualization == false;
			Rect vp = ComputeViewport();

			// Walking backwards keeps RemoveAt from shifting the indices of children not yet
			// visited.
			for (int i = InternalChildren.Count - 1; i >= 0; i--)
			{
				ItemPresenter presenter = (ItemPresenter)InternalChildren[i];
				DiagramItem item = presenter.Item;

				// A presenter is removed when its item is hidden, lies outside the viewport while
				// virtualizing, is nested rather than top-level, or is not owned. Transient items
				// are exempt from the last two tests.
				if (item.Visibility != Visibility.Visible ||
					skipVirt == false && !vp.IntersectsWith(item.GetRepaintRect(false)) ||
					(!item.TopLevel && !Diagram.transientItems.Contains(item) ||		// D3979
					(!item.IsOwned && !Diagram.transientItems.Contains(item))))		// D6381
				{
					// The view is told before the presenter leaves the tree, so it can still reach
					// the presenter and its renderer.
					if (DiagramView != null && DiagramView.CanRemoveItemPresenter())
						DiagramView.OnItemPresenterRemoving(
							ItemPresenterEventArgs.Acquire(presenter, presenter.Renderer, item));

					m_itemPresenters.Remove(item);
					InternalChildren.RemoveAt(i);
					presenter.OnRemove();
				}
				else
				{
					// Kept presenters with an overlay are re-measured, so overlays follow shapes
					// whose size changes automatically.
					if (presenter.uiOverlay != null)
					{
						// trigger re-arrange of overlay,
						// to handle auto-sized shapes change their bounds
						presenter.uiOverlay.InvalidateMeasure();
					}
				}
			}
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			if (m_diagram == null)
				return;

			drawingContext.PushTransform(new TranslateTransform(-ScrollX, -ScrollY));

			// A viewport is passed to the grid only when virtualization is explicitly on;
			// otherwise null is passed, including when there is no view.
			Rect? viewport = m_activeView?.EnableVirtualization == true
				? ComputeViewport()
				: (Rect?)null;

			// The grid draws in diagram units; the pushed translation applies the scroll, and the
			// panel's transform applies the zoom.
			m_diagram.gridLayer.Render(drawingContext, ScrollX, ScrollY, viewport);

			drawingContext.Pop();
		}

		protected override int VisualChildrenCount
		{
			// For example, five presenters with a watermark give 7: indices 0-4 are presenters, 5
			// is the foreground layer and 6 is the watermark.
			get { return base.VisualChildrenCount + (m_signature == null ? 1 : 2); }
		}

		protected override Visual GetVisualChild(int index)
		{
			if (index == base.VisualChildrenCount + 1)
				return m_signature;

			if (index == base.VisualChildrenCount)
				return ForegroundLayer;

			return base.GetVisualChild(index);
		}

		/// <summary>
		/// GetPosition on this panel already returns coordinates in its own space before its scale
		/// transform, so only the scroll offset is added. For example, (30,40) with scroll
		/// (100,200) becomes (130,240).
		/// </summary>
		private Point ConvertPoint(Point p)
		{
			int midinc = 1; // zoom-nonspecific

			p.X = ScrollX + (midinc * p.X);
			p.Y = ScrollY + (midinc * p.Y);
			return p;
		}

		private void OnActiveViewChanged(object sender, EventArgs e)
		{
			// Events from other diagrams are ignored; when another presenter takes the active
			// role, this one refreshes its handles.
			if (m_diagram == sender)
				if (!IsActiveView())
					Deactivate();
		}

		internal void ActivateView()
		{
			if (!IsActiveView())
			{
				// The role is set before Activate so IsActiveView is already true when handle
				// visibility is recomputed.
				m_diagram.ActiveView = this;
				Activate();
			}
		}

		private void Deactivate()
		{
			// Activate reads IsActiveView itself, so calling it once this presenter has lost the
			// role turns handle display off.
			Activate();
		}

		private void Activate()
		{
			// Only when ControlNode.m_ControlsPersist is set do control nodes get their renderer
			// reset and containers pass the handle state down to children.
			if (ControlNode.m_ControlsPersist)
			{
				bool displayHandles = IsActiveView();

				foreach (KeyValuePair<DiagramItem, ItemPresenter> kvp in m_itemPresenters)
				{
					ItemPresenter presenter = kvp.Value;
					if (kvp.Key is ControlNode)
						presenter.ResetRenderer(displayHandles);

					if (kvp.Key is ContainerNode)
						presenter.PropagateState(displayHandles);
				}
			}
		}

		public void InvalidateViews()
		{
			// Children that are not ItemPresenter are skipped by the as-cast.
			foreach (UIElement element in InternalChildren)
			{
				ItemPresenter ip = element as ItemPresenter;
				if (ip != null)
					InvalidatePresenter(ip);
			}

			InvalidateVisual();
		}

		/// <summary>
		/// Recurses through nested container presenters, so items inside containers at any depth
		/// are redrawn too.
		/// </summary>
		private void InvalidatePresenter(ItemPresenter ip)
		{
			ip.InvalidateVisual();

			if (ip.Renderer != null)
				ip.Renderer.InvalidateVisual();

			if (ip.ContainerPresenter != null)
			{
				foreach (UIElement child in ip.ContainerPresenter.Children)
				{
					ItemPresenter childPresenter = child as ItemPresenter;
					if (childPresenter != null)
						InvalidatePresenter(childPresenter);
				}

				ip.ContainerPresenter.InvalidateVisual();
			}
		}

		internal bool IsActiveView()
		{
			return m_diagram.ActiveView == this;
		}

		/// <summary>
		/// Walks up from the hit element. It answers true at the first Control that is not a
		/// ControlNode with MouseInputMode.HandledByDiagram, and false on reaching this panel, a
		/// ContainerPresenter or the tree root. Non-visual elements are followed through their
		/// logical parent.
		/// </summary>
		private bool IsInputSpecial(DependencyObject source)
		{
			if (source == null)
				return false;

			if (source is DiagramPresenter)
				return false;

			if (source is ContainerPresenter)
				return false;

			if (source is Control)
			{
				ControlNode cd = Diagram.GetDiagramItem(source) as ControlNode;
				if (cd != null && cd.MouseInputMode == MouseInputMode.HandledByDiagram)
					return false;

				return true;
			}

			if ((source is Visual) ||
				(source is Visual3D))
			{
				DependencyObject parent = VisualTreeHelper.GetParent(source);
				return IsInputSpecial(parent);
			}
			else
			{
				DependencyObject parent = LogicalTreeHelper.GetParent(source);
				return IsInputSpecial(parent);
			}
		}

		protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
		{
			Point diagramPoint = ConvertPoint(e.GetPosition(this));

			// Points the view marks as special go to the normal WPF route untouched, before
			// read-only or stylus checks.
			if (DiagramView != null && DiagramView.IsEventSpecial(diagramPoint))
			{
				// D4258, D5926, D6135 - re-raise events in cases when the
				// view is active for the user but has lost Z-order, so
				// we need to hook DiagramView taps, but still would like
				// to receive bubbled events from the root container control
				base.OnPreviewMouseDown(e);
				return;
			}

			// D4696, D5029
			if (IsInputSpecial(e.OriginalSource as DependencyObject))
			{
				base.OnPreviewMouseDown(e);
				return;
			}

			if (m_readOnly)
				return;

			// Mouse events promoted from a stylus or touch device are ignored here; touch is
			// handled by the touch overrides.
			if (e.StylusDevice != null)
				return;

			ActivateView();

			// Until the finally block clears this, OnPreviewMouseMove ignores moves raised during
			// delivery.
			m_mouseDown = true;

			try
			{
				// TargetView marks this presenter as the one receiving the gesture; mouse-up
				// clears it.
				m_diagram.TargetView = this;

				if (DiagramView != null)
				{
					DiagramView.DeliverMouseDown(e, diagramPoint);

					// D5751
					if (Keyboard.FocusedElement != DiagramView.GetKeyboardReceiver())
					{
						DiagramView?.Focus();

						if (Mouse.Captured == null)
						{
							// Capture is taken only when a drag-drop session is active and nothing
							// else holds capture, so later moves and the release still arrive
							// here.
							if (DiagramView.DragDropSession != null)
								CaptureMouse();
						}
					}
				}
			}
			catch (SecurityException)
			{
			}
			finally
			{
				m_mouseDown = false;
			}
		}

		protected override void OnPreviewMouseMove(MouseEventArgs e)
		{
			Point diagramPoint = ConvertPoint(e.GetPosition(this));

			if (DiagramView != null && DiagramView.IsEventSpecial(diagramPoint))
			{
				// D4258, D5926 - re-raise events in cases when the
				// view is active for the user but has lost Z-order, so
				// we need to hook DiagramView taps, but still would like
				// to receive bubbled events from the root container control
				base.OnPreviewMouseMove(e);
				return;
			}

			if (m_readOnly)
				return;

			if (e.StylusDevice != null)
				return;

			// D3838 - We do not need to wait for all handlers on this
			// event to finish. Orientation handles are resized in the
			// previewmousedown event, as there is a pre-drag action, we
			// begin the drag before the mouse moves.
			if (m_mouseDown || m_mouseUp)
				return;

			DiagramView?.DeliverMouseMove(e, diagramPoint);
			// The tooltip follows the pointer only when no element holds mouse capture; during a
			// capture null is passed.
			m_diagram?.UpdateToolTip(this, Mouse.Captured == null ? diagramPoint : (Point?)null);
		}

		protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
		{
			Point diagramPoint = ConvertPoint(e.GetPosition(this));

			if (DiagramView != null && DiagramView.IsEventSpecial(diagramPoint))
			{
				// D4258, D5926 - re-raise events in cases when the
				// view is active for the user but has lost Z-order, so
				// we need to hook DiagramView taps, but still would like
				// to receive bubbled events from the root container control
				base.OnPreviewMouseUp(e);
				return;
			}

			if (m_readOnly)
				return;

			if (e.StylusDevice != null)
				return;

			m_mouseUp = true;

			try
			{
				// Releases only a capture this panel owns, such as one taken during a drag in
				// OnPreviewMouseDown.
				if (Mouse.Captured == this)
					ReleaseMouseCapture();

				DiagramView?.DeliverMouseUp(e, diagramPoint);

				// Cleared after delivery so the view's release handling still sees this presenter
				// as the target.
				m_diagram.TargetView = null;
			}
			finally
			{
				m_mouseUp = false;
			}
		}

		protected override void OnPreviewTouchDown(TouchEventArgs e)
		{
			if (m_readOnly)
				return;

			// The base handler runs first, before this presenter marks the event handled.
			base.OnPreviewTouchDown(e);

			ActivateView();

			if (DiagramView?.EnableMultiTouch == true)
			{
				// The touch position is taken relative to the view and converted to diagram
				// coordinates; the dispatcher gets both, keyed by touch device id.
				TouchPoint tp = e.GetTouchPoint(m_activeView);
				var point = m_activeView.ViewToDiagram(tp.Position);
				m_multitouchManager.OnPointerDown(e.TouchDevice.Id, point, tp.Position);

				// traps other strokes that happen to match
				// the shapes available in Diagram.ShapeStrokes
				e.Handled = true;
				// Capturing the device routes that finger's moves and lift back here even outside
				// the panel.
				CaptureTouch(e.TouchDevice);
			}
		}

		protected override void OnPreviewTouchMove(TouchEventArgs e)
		{
			if (m_readOnly)
				return;

			base.OnPreviewTouchMove(e);

			if (DiagramView?.EnableMultiTouch == true)
			{
				TouchPoint tp = e.GetTouchPoint(m_activeView);
				var point = m_activeView.ViewToDiagram(tp.Position);
				// Without multi-touch on the view, touch moves reach neither the dispatcher nor
				// this handler's capture logic.
				m_multitouchManager.OnPointerMove(e.TouchDevice.Id, point, tp.Position);

				// traps other strokes that happen to match
				// the shapes available in Diagram.ShapeStrokes
				e.Handled = true;
			}
		}

		protected override void OnPreviewTouchUp(TouchEventArgs e)
		{
			if (m_readOnly)
				return;

			base.OnPreviewTouchUp(e);

			if (DiagramView?.EnableMultiTouch == true)
			{
				TouchPoint tp = e.GetTouchPoint(m_activeView);
				var point = m_activeView.ViewToDiagram(tp.Position);
				m_multitouchManager.OnPointerUp(e.TouchDevice.Id, point, tp.Position);

				// traps other strokes that happen to match
				// the shapes available in Diagram.ShapeStrokes
				e.Handled = true;
				// Releases the capture taken on touch-down for the same device.
				ReleaseTouchCapture(e.TouchDevice);
			}
		}

		DiagramLaneLayer m_foregroundLayer;
		internal DiagramLaneLayer ForegroundLayer
		{
			get { return m_foregroundLayer; }
			set { m_foregroundLayer = value; }
		}
		#endregion

		// IScrollInfo implementation
		#region IScrollInfo Members

		private void UpdateScrollingInfo(Size viewport, Size doc)
		{
			// Set for the whole method, so the ScrollX/ScrollY writes below don't invalidate
			// measure again from inside MeasureOverride.
			m_updatingScroll = true;

			bool changed = false;

			if (doc != Extent)
			{
				Extent = doc;
				changed = true;
			}

			if (viewport != ViewportSize)
			{
				ViewportSize = viewport;
				changed = true;
			}

			// Ensure scroll starts within the diagram bounds
			if (ScrollX < Diagram.Bounds.Left)
			{
				// Scroll positions left of or above the diagram's bounds are pulled back to the
				// edge.
				ScrollX = Diagram.Bounds.Left;
				changed = true;
			}

			if (ScrollY < Diagram.Bounds.Top)
			{
				ScrollY = Diagram.Bounds.Top;
				changed = true;
			}

			double zoom = CoordinateMultiplier;

			// Fix for loosing precision when max size is set
			// If we are at the edges of the diagram, we want the fit to be exact
			if (ViewportWidth != 0 && HorizontalOffset != 0
				&& HorizontalOffset + ViewportWidth + 1 >= ExtentWidth)
			{
				// Within one pixel of the far edge, the position snaps exactly to the end. For
				// example, doc width 1000, viewport 800, zoom 2 and left 0 give ScrollX = 100.
				ScrollX = Diagram.Bounds.Left + ((doc.Width - viewport.Width) / zoom);
				changed = true;
			}

			if (ViewportHeight != 0 && VerticalOffset != 0
				&& VerticalOffset + ViewportHeight + 1 >= ExtentHeight)
			{
				ScrollY = Diagram.Bounds.Top + ((doc.Height - viewport.Height) / zoom);
				changed = true;
			}


			// The scroll owner is told only when the extent, the viewport or the position actually
			// changed.
			if (changed)
				ScrollOwner?.InvalidateScrollInfo();

			m_updatingScroll = false;
		}

		ScrollViewer m_scrollOwner;
		public ScrollViewer ScrollOwner
		{
			get { return m_scrollOwner; }
			set { m_scrollOwner = value; }
		}

		public void SetHorizontalOffset(double offset)
		{
			m_updatingScroll = true;

			// Offsets are in pixels. A negative offset, or content that fits the viewport, gives
			// 0; going past the end is clamped. For example, extent 1000, viewport 800 and offset
			// 300 give 200.
			if (offset < 0.0 || (ViewportSize.Width) >= (ExtentWidth))
			{
				offset = 0.0;
			}
			else if (offset + ViewportSize.Width >= ExtentWidth)
			{
				offset = ExtentWidth - ViewportSize.Width;
			}

			double zoom = CoordinateMultiplier;

			// The pixel offset is turned back into diagram units: with left 0 and zoom 2, offset
			// 200 gives ScrollX 100.
			ScrollX = Diagram.Bounds.Left + offset / zoom;

			ScrollOwner?.InvalidateScrollInfo();
			InvalidateMeasure();

			// While layout is pending, another arrange pass is queued at render priority, after
			// the measure invalidated above.
			if (m_diagram?.LayoutPending == true)
				Dispatcher.BeginInvoke(
					DispatcherPriority.Render,
					new System.Action(InvalidateArrange));

			m_updatingScroll = false;
		}

		public void SetVerticalOffset(double offset)
		{
			m_updatingScroll = true;
			// Same clamping as SetHorizontalOffset, applied to height and the vertical extent.
			if (offset < 0.0 || (ViewportSize.Height) >= (ExtentHeight))
			{
				offset = 0.0;
			}
			else if (offset + ViewportSize.Height >= ExtentHeight)
			{
				offset = ExtentHeight - ViewportSize.Height;
			}

			double zoom = CoordinateMultiplier;

			ScrollY = Diagram.Bounds.Top + offset / zoom;

			ScrollOwner?.InvalidateScrollInfo();
			InvalidateMeasure();

			if (m_diagram?.LayoutPending == true)
				Dispatcher.BeginInvoke(
					DispatcherPriority.Render,
					new System.Action(InvalidateArrange));

			m_updatingScroll = false;
		}

		private void SetVerticalOffsetDiff(double diff)
		{
			// Relative moves go through SetVerticalOffset, so the clamping always applies.
			SetVerticalOffset(VerticalOffset + diff);
		}

		private void SetHorizontalOffsetDiff(double diff)
		{
			SetHorizontalOffset(HorizontalOffset + diff);
		}

		public double HorizontalOffset
		{
			get
			{
				double zoom = CoordinateMultiplier;
				// The pixel distance of the scroll position from the diagram's left edge: ScrollX
				// 100 with left 0 at zoom 2 gives 200.
				return ((ScrollX - this.Diagram.Bounds.Left) * zoom);
			}
		}

		public double VerticalOffset
		{
			get
			{
				double zoom = CoordinateMultiplier;
				// The vertical counterpart, measured from the diagram's top edge.
				return ((ScrollY - this.Diagram.Bounds.Top) * zoom);
			}
		}

		bool m_canScrollVertically;
		public bool CanVerticallyScroll
		{
			get { return m_canScrollVertically; }
			set { m_canScrollVertically = value; }
		}

		bool m_canScrollHorizontally;
		public bool CanHorizontallyScroll
		{
			get { return m_canScrollHorizontally; }
			set { m_canScrollHorizontally = value; }
		}

		public double ExtentWidth
		{
			// The extent is the zoomed document size stored by UpdateScrollingInfo, in pixels.
			get { return Extent.Width; }
		}

		public double ExtentHeight
		{
			get { return Extent.Height; }
		}

		Size m_extent = new Size(0, 0);
		private Size Extent
		{
			get { return m_extent; }
			set { m_extent = value; }
		}

		public double ViewportWidth
		{
			// The viewport is the constraint-capped size stored by UpdateScrollingInfo.
			get { return ViewportSize.Width; }
		}

		public double ViewportHeight
		{
			get { return ViewportSize.Height; }
		}

		Size m_ViewportSize = new Size(0, 0);
		private Size ViewportSize
		{
			get { return m_ViewportSize; }
			set { m_ViewportSize = value; }
		}

		public Rect MakeVisible(Visual visual, Rect rectangle)
		{
			// Returns the rectangle unchanged and does not scroll.
			return rectangle;
		}

		public void LineLeft()
		{
			// Line steps are taken in pixel offsets, so at a larger zoom they cover fewer diagram
			// units.
			SetHorizontalOffsetDiff(-ScrollClickDelta);
		}

		public void LineUp()
		{
			SetVerticalOffsetDiff(-ScrollClickDelta);
		}

		public void LineRight()
		{
			SetHorizontalOffsetDiff(ScrollClickDelta);
		}

		public void LineDown()
		{
			SetVerticalOffsetDiff(ScrollClickDelta);
		}

		public void PageLeft()
		{
			// A page step is one viewport width in pixels.
			SetHorizontalOffsetDiff(-ViewportWidth);
		}

		public void PageUp()
		{
			SetVerticalOffsetDiff(-ViewportHeight);
		}

		public void PageRight()
		{
			SetHorizontalOffsetDiff(ViewportWidth);
		}

		public void PageDown()
		{
			SetVerticalOffsetDiff(ViewportHeight);
		}

		public void MouseWheelLeft()
		{
			// Wheel steps use ScrollWheelDelta, separate from the line step size.
			SetHorizontalOffsetDiff(-ScrollWheelDelta);
		}

		public void MouseWheelUp()
		{
			SetVerticalOffsetDiff(-ScrollWheelDelta);
		}

		public void MouseWheelRight()
		{
			SetHorizontalOffsetDiff(ScrollWheelDelta);
		}

		public void MouseWheelDown()
		{
			SetVerticalOffsetDiff(ScrollWheelDelta);
		}
		#endregion

		#region Animation

		bool IsInactive(DiagramItem item)
		{
			// Filters the selection out of the transient items yielded by GetVisibleItems, since
			// the selection is yielded on its own.
			return item != m_diagram.Selection;
		}

		bool IsActive(DiagramItem item)
		{
			// Filters the selection out of the transient items yielded by GetAllItems.
			return item != m_diagram.Selection;
		}
		#endregion

		internal bool IsLicensed
		{
			get
			{
				// The release date attribute is read from the executing assembly on first use and
				// cached; the license check itself runs on every read, including each measure
				// pass.
				if (m_releaseDate == null)
				{
					var attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(
						typeof(IxvoTran.Licensing.ReleaseDateAttribute), false);
					m_releaseDate = (ReleaseDateAttribute)attributes[0];
				}

				// The result is true only when the check returns KeyValidity.Valid; any other
				// result keeps the watermark.
				return IxvoTran.Licensing.LicenseManager.CheckLicense(
						m_releaseDate.ToDateTime(),
						ResourceStrings.GetString(38652),
						ResourceStrings.GetString(38657),
						ResourceStrings.GetString(38878)) == KeyValidity.Valid;
			}
		}
	}
}
