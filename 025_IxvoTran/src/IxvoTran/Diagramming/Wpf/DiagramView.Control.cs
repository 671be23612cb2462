using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using IxvoTran.Diagramming.Wpf.Behaviors;
using IxvoTran.Diagramming.Wpf.Controllers;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// The control that shows a diagram and lets the user edit it: a scroll viewer around a
	/// DiagramPresenter, the scroll and zoom properties the presenter shares, and the mouse input
	/// the presenter delivers, which the current behavior turns into controllers. Touch input
	/// goes through the presenter's InputDispatcher, which asks the same behavior. Written from
	/// its callers (DiagramPresenter, InputDispatcher, ContainerPresenter, ItemPresenter, the
	/// controllers, Overview).
	/// </summary>
	public class DiagramView : Control
	{
		#region Dependency properties

		/// <summary>Identifies the ScrollX dependency property.</summary>
		public static readonly DependencyProperty ScrollXProperty = DependencyProperty.Register(
			"ScrollX", typeof(double), typeof(DiagramView), new PropertyMetadata(0.0, OnScrollChanged));

		/// <summary>Identifies the ScrollY dependency property.</summary>
		public static readonly DependencyProperty ScrollYProperty = DependencyProperty.Register(
			"ScrollY", typeof(double), typeof(DiagramView), new PropertyMetadata(0.0, OnScrollChanged));

		/// <summary>Identifies the ScrollClickDelta dependency property.</summary>
		public static readonly DependencyProperty ScrollClickDeltaProperty = DependencyProperty.Register(
			"ScrollClickDelta", typeof(double), typeof(DiagramView), new PropertyMetadata(16.0));

		/// <summary>Identifies the ScrollWheelDelta dependency property.</summary>
		public static readonly DependencyProperty ScrollWheelDeltaProperty = DependencyProperty.Register(
			"ScrollWheelDelta", typeof(double), typeof(DiagramView), new PropertyMetadata(48.0));

		/// <summary>Identifies the ZoomFactor dependency property.</summary>
		public static readonly DependencyProperty ZoomFactorProperty = DependencyProperty.Register(
			"ZoomFactor", typeof(double), typeof(DiagramView), new PropertyMetadata(100.0, OnZoomChanged, CoerceZoom));

		/// <summary>Identifies the Diagram dependency property.</summary>
		public static readonly DependencyProperty DiagramProperty = DependencyProperty.Register(
			"Diagram", typeof(Diagram), typeof(DiagramView), new PropertyMetadata(null, OnDiagramChanged));

		/// <summary>Identifies the attached IsEditor property, set on in-place editors.</summary>
		public static readonly DependencyProperty IsEditorProperty = DependencyProperty.RegisterAttached(
			"IsEditor", typeof(bool), typeof(DiagramView), new PropertyMetadata(false));

		/// <summary>Returns whether the control is an in-place editor of the view.</summary>
		public static bool GetIsEditor(DependencyObject control)
		{
			return (bool)control.GetValue(IsEditorProperty);
		}

		/// <summary>Sets whether the control is an in-place editor of the view.</summary>
		public static void SetIsEditor(DependencyObject control, bool value)
		{
			control.SetValue(IsEditorProperty, value);
		}

		private static void OnScrollChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView view = (DiagramView)d;
			EventHandler handler = view.ScrollChanged;
			if (handler != null)
				handler(view, EventArgs.Empty);
		}

		private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView view = (DiagramView)d;
			EventHandler handler = view.ZoomFactorChanged;
			if (handler != null)
				handler(view, EventArgs.Empty);
		}

		private static object CoerceZoom(DependencyObject d, object value)
		{
			double zoom = (double)value;
			if (double.IsNaN(zoom) || zoom <= 0)
				return 1.0;
			return Math.Min(Math.Max(zoom, 1), 5000);
		}

		private static void OnDiagramChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			DiagramView view = (DiagramView)d;
			view.presenter.Diagram = e.NewValue as Diagram;
			EventHandler handler = view.DiagramChanged;
			if (handler != null)
				handler(view, EventArgs.Empty);
		}

		#endregion

		#region Construction and visual tree

		/// <summary>
		/// Initializes a new instance of the DiagramView class, showing a new diagram.
		/// </summary>
		public DiagramView()
			: this(new Diagram())
		{
		}

		/// <summary>
		/// Initializes a new instance of the DiagramView class, showing a diagram.
		/// </summary>
		public DiagramView(Diagram diagram)
		{
			Focusable = true;
			presenter = new DiagramPresenter();
			presenter.DiagramView = this;
			Utilities.BindTwoWay(presenter, DiagramPresenter.ScrollXProperty, this, ScrollXProperty);
			Utilities.BindTwoWay(presenter, DiagramPresenter.ScrollYProperty, this, ScrollYProperty);
			Utilities.BindTwoWay(presenter, DiagramPresenter.ZoomFactorProperty, this, ZoomFactorProperty);
			Utilities.BindTwoWay(presenter, DiagramPresenter.ScrollClickDeltaProperty, this, ScrollClickDeltaProperty);
			Utilities.BindTwoWay(presenter, DiagramPresenter.ScrollWheelDeltaProperty, this, ScrollWheelDeltaProperty);

			scrollViewer = new ScrollViewer();
			scrollViewer.CanContentScroll = true;
			scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
			scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
			scrollViewer.Content = presenter;
			AddVisualChild(scrollViewer);
			AddLogicalChild(scrollViewer);

			behavior = new LinkShapesBehavior(this);
			Diagram = diagram;
		}

		/// <inheritdoc/>
		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		/// <inheritdoc/>
		protected override Visual GetVisualChild(int index)
		{
			if (index != 0)
				throw new ArgumentOutOfRangeException("index");
			return scrollViewer;
		}

		/// <inheritdoc/>
		protected override Size MeasureOverride(Size constraint)
		{
			scrollViewer.Measure(constraint);
			return scrollViewer.DesiredSize;
		}

		/// <inheritdoc/>
		protected override Size ArrangeOverride(Size arrangeBounds)
		{
			scrollViewer.Arrange(new Rect(arrangeBounds));
			return arrangeBounds;
		}

		#endregion

		#region Properties

		/// <summary>Gets or sets the diagram the view shows.</summary>
		public Diagram Diagram
		{
			get { return (Diagram)GetValue(DiagramProperty); }
			set { SetValue(DiagramProperty, value); }
		}

		/// <summary>Gets the presenter that draws the diagram.</summary>
		internal DiagramPresenter Presenter
		{
			get { return presenter; }
		}

		/// <summary>Gets or sets the horizontal scroll position, in the diagram's unit.</summary>
		public double ScrollX
		{
			get { return (double)GetValue(ScrollXProperty); }
			set { SetValue(ScrollXProperty, value); }
		}

		/// <summary>Gets or sets the vertical scroll position, in the diagram's unit.</summary>
		public double ScrollY
		{
			get { return (double)GetValue(ScrollYProperty); }
			set { SetValue(ScrollYProperty, value); }
		}

		/// <summary>Gets or sets the zoom level, in percent.</summary>
		public double ZoomFactor
		{
			get { return (double)GetValue(ZoomFactorProperty); }
			set { SetValue(ZoomFactorProperty, value); }
		}

		/// <summary>Gets or sets the distance a line scroll moves the view.</summary>
		public double ScrollClickDelta
		{
			get { return (double)GetValue(ScrollClickDeltaProperty); }
			set { SetValue(ScrollClickDeltaProperty, value); }
		}

		/// <summary>Gets or sets the distance a mouse wheel step moves the view.</summary>
		public double ScrollWheelDelta
		{
			get { return (double)GetValue(ScrollWheelDeltaProperty); }
			set { SetValue(ScrollWheelDeltaProperty, value); }
		}

		/// <summary>Scrolls the view to a position in the diagram.</summary>
		public void ScrollTo(double x, double y)
		{
			ScrollX = x;
			ScrollY = y;
		}

		/// <summary>Gets the visible part of the diagram, in the diagram's unit.</summary>
		public Rect Viewport
		{
			get { return presenter.ComputeViewport(); }
		}

		/// <summary>Converts a point of the view to the diagram's coordinates.</summary>
		public Point ViewToDiagram(Point point)
		{
			Point p = TranslatePoint(point, presenter);
			double scale = presenter.Diagram != null ?
				GraphicsUnit.WpfPoint.Convert(1, presenter.Diagram.MeasureUnit) * 100 / ZoomFactor : 100 / ZoomFactor;
			return new Point(p.X * scale + ScrollX, p.Y * scale + ScrollY);
		}

		/// <summary>Scrolls and zooms the view to show a rectangle of the diagram.</summary>
		public void ZoomToRect(Rect rect)
		{
			if (rect.IsEmpty || rect.Width <= 0 || rect.Height <= 0 || ActualWidth <= 0 || ActualHeight <= 0)
				return;
			double unit = Diagram != null ? GraphicsUnit.WpfPoint.Convert(1, Diagram.MeasureUnit) : 1;
			double zoomX = ActualWidth * unit / rect.Width * 100;
			double zoomY = ActualHeight * unit / rect.Height * 100;
			ZoomFactor = Math.Min(zoomX, zoomY);
			ScrollTo(rect.X, rect.Y);
		}

		/// <summary>Gets or sets what the mouse does in the view.</summary>
		public BehaviorBase Behavior
		{
			get { return behavior; }
			set { behavior = value ?? new LinkShapesBehavior(this); }
		}

		/// <summary>Returns the behavior the input is handled with.</summary>
		internal BehaviorBase CurrentBehavior()
		{
			return behavior;
		}

		/// <summary>Gets or sets whether only the items in the viewport get presenters.</summary>
		public bool EnableVirtualization { get; set; } = true;

		/// <summary>Gets or sets whether touch input is handled.</summary>
		public bool EnableMultiTouch { get; set; } = true;

		/// <summary>Gets or sets whether two fingers zoom the view.</summary>
		public bool MultiTouchZoom { get; set; } = true;

		/// <summary>Gets or sets whether two fingers resize and rotate nodes.</summary>
		public bool MultiTouchModify { get; set; } = true;

		/// <summary>Gets or sets whether several fingers can draw at once.</summary>
		public bool MultiTouchDraw { get; set; } = true;

		/// <summary>Gets or sets the longest time, in milliseconds, between the taps of a gesture.</summary>
		public double TouchGestureInterval { get; set; } = 300;

		/// <summary>Gets or sets the longest distance between the taps of a gesture.</summary>
		public double TouchGestureDistance { get; set; } = 20;

		/// <summary>Gets the node whose anchor points are shown while a link is drawn near it.</summary>
		internal DiagramNode AutoAnchorsNode { get; set; }

		/// <summary>Gets the item whose handles are shown while the pointer is over it.</summary>
		internal DiagramItem AutoHandlesItem { get; set; }

		/// <summary>Gets or sets where the magnifier is shown, or null when it is hidden.</summary>
		internal Point? MagnifierPosition { get; set; }

		/// <summary>Gets the drag-and-drop session in progress, or null.</summary>
		internal object DragDropSession { get; set; }

		/// <summary>Returns the element that gets the keyboard focus for the view.</summary>
		internal IInputElement GetKeyboardReceiver()
		{
			return this;
		}

		/// <summary>
		/// Returns whether input at the point belongs to an element over the diagram (an in-place
		/// editor) rather than to the diagram.
		/// </summary>
		internal bool IsEventSpecial(Point diagramPoint)
		{
			return false;
		}

		/// <summary>Raised when the view shows another diagram.</summary>
		public event EventHandler DiagramChanged;

		/// <summary>Raised when the view scrolls.</summary>
		public event EventHandler ScrollChanged;

		/// <summary>Raised when the zoom level changes.</summary>
		public event EventHandler ZoomFactorChanged;

		#endregion

		#region Item presenters

		/// <summary>Raised when a presenter is created for an item.</summary>
		public event EventHandler<ItemPresenterEventArgs> CreateItemPresenter;

		/// <summary>Raised before the presenter of an item is removed.</summary>
		public event EventHandler<ItemPresenterEventArgs> RemoveItemPresenter;

		internal bool CanCreateItemPresenter()
		{
			return CreateItemPresenter != null;
		}

		internal bool CanRemoveItemPresenter()
		{
			return RemoveItemPresenter != null;
		}

		internal bool IsCreateItemPresenterSubscribed()
		{
			return CreateItemPresenter != null;
		}

		internal bool IsRemoveItemPresenterSubscribed()
		{
			return RemoveItemPresenter != null;
		}

		internal void OnItemPresenterCreated(ItemPresenterEventArgs e)
		{
			RaiseCreateItemPresenter(e);
		}

		internal void OnItemPresenterRemoving(ItemPresenterEventArgs e)
		{
			RaiseRemoveItemPresenter(e);
		}

		internal void RaiseCreateItemPresenter(ItemPresenterEventArgs e)
		{
			EventHandler<ItemPresenterEventArgs> handler = CreateItemPresenter;
			if (handler != null)
				handler(this, e);
		}

		internal void RaiseRemoveItemPresenter(ItemPresenterEventArgs e)
		{
			EventHandler<ItemPresenterEventArgs> handler = RemoveItemPresenter;
			if (handler != null)
				handler(this, e);
		}

		#endregion

		#region Mouse input

		/// <summary>
		/// Records a press; the controller the behavior chooses for the left button starts once
		/// the pointer is dragged, as in InputDispatcher. The second press of a double click of
		/// the left button raises the double-click events; the right button raises the click
		/// events only.
		/// </summary>
		internal void DeliverMouseDown(MouseButtonEventArgs e, Point diagramPoint)
		{
			Diagram diagram = Diagram;
			if (diagram == null)
				return;
			if (controller != null)
			{
				controller.OnCancel(new System.Collections.Generic.List<PointerInfo> { pointer });
				controller = null;
			}
			// the press of a double click raises no click or drag of its own
			pointer = e.ClickCount == 2 ? null : new PointerInfo(0, diagramPoint, e.GetPosition(this));
			if (e.ChangedButton != System.Windows.Input.MouseButton.Left)
				return;

			if (pointer == null)
				diagram.RaiseClicked(diagram.GetItemAt(diagramPoint, false), diagramPoint, MouseButton.Left, true);
			e.Handled = true;
		}

		/// <summary>
		/// Starts the controller for a left-button drag longer than 2 points, moves the controller
		/// in progress, or raises the pointer events and shows the cursor the behavior chooses.
		/// </summary>
		internal void DeliverMouseMove(MouseEventArgs e, Point diagramPoint)
		{
			Diagram diagram = Diagram;
			if (diagram == null)
				return;
			if (controller == null && pointer != null && e.LeftButton == MouseButtonState.Pressed &&
				Utilities.Distance(pointer.StartDevicePoint, e.GetPosition(this)) > 2)
			{
				controller = behavior.SelectController(behavior.CreateInputState(pointer.StartPoint, 0));
				if (controller != null)
				{
					presenter.CaptureMouse();
					controller.OnPointerDown(new System.Collections.Generic.List<PointerInfo> { pointer });
				}
			}
			if (controller != null && pointer != null)
			{
				pointer.CurrentPoint = diagramPoint;
				pointer.CurrentDevicePoint = e.GetPosition(this);
				controller.OnPointerMove(new System.Collections.Generic.List<PointerInfo> { pointer });
				return;
			}
			InputState state = behavior.CreateInputState(diagramPoint, 0);
			diagram.RaisePointerMoved(state.PointedItem);
			Cursor = diagram.GetCursor(behavior.SelectMouseCursor(state));
		}

		/// <summary>
		/// Completes the controller in progress; a left press that started none selects the item
		/// under the pointer and raises the click events, a right one raises them only.
		/// </summary>
		internal void DeliverMouseUp(MouseButtonEventArgs e, Point diagramPoint)
		{
			if (controller != null && pointer != null)
			{
				pointer.CurrentPoint = diagramPoint;
				pointer.CurrentDevicePoint = e.GetPosition(this);
				PointerController finished = controller;
				controller = null;
				finished.OnPointerUp(new System.Collections.Generic.List<PointerInfo> { pointer });
			}
			else if (pointer != null && e.ChangedButton == System.Windows.Input.MouseButton.Left)
				behavior.SelectItemAt(diagramPoint, true);
			else if (pointer != null && e.ChangedButton == System.Windows.Input.MouseButton.Right && Diagram != null)
				Diagram.RaiseClicked(Diagram.GetItemAt(diagramPoint, false), diagramPoint, MouseButton.Right, false);
			pointer = null;
			if (Diagram != null)
				Diagram.Invalidate();
		}

		/// <summary>
		/// Cancels the controller in progress when the user presses Escape.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (e.Key == Key.Escape && controller != null)
			{
				controller.OnCancel(new System.Collections.Generic.List<PointerInfo> { pointer });
				controller = null;
				pointer = null;
				presenter.ReleaseMouseCapture();
				e.Handled = true;
			}
			else if (e.Key == Key.Delete && Diagram != null)
			{
				foreach (DiagramItem item in Diagram.Selection.Items.ToArray())
					if (Diagram.ValidateDelete(item))
						Diagram.Items.Remove(item);
				e.Handled = true;
			}
		}

		#endregion

		#region Fields

		private readonly DiagramPresenter presenter;
		private readonly ScrollViewer scrollViewer;
		private BehaviorBase behavior;
		private PointerController controller;
		private PointerInfo pointer;

		#endregion
	}
}
