/*
 * Shows a scaled, read-only copy of a DiagramView's diagram with a dimmed area and a tracking
 * rectangle marking the part the view currently shows. Dragging that rectangle scrolls the view,
 * and in scale modes other than CombinedScales dragging its corner grip changes the view's zoom.
 * The Overview control hosts a DiagramPresenter in the template's PART_Viewer and an
 * OverviewSurface in PART_Overlay, and keeps the two scrolled together. Events from the
 * DiagramView and its diagram lead to OverviewSurface.UpdateOverview. That method recomputes the
 * scale, size, centering offsets and tracking rectangle through one shared diagram-to-overview
 * transform, then pushes the zoom and offsets to the presenter. Nothing is updated until
 * OnApplyTemplate has handed the surface its ScrollViewer.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Represents an overview control for WPF diagrams.
	/// </summary>
	public class Overview : Control
	{
		/// <summary>
		/// Identifies the DisplayText dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayTextProperty;

		/// <summary>
		/// Identifies the DisplayImages dependency property.
		/// </summary>
		public static readonly DependencyProperty DisplayImagesProperty;

		/// <summary>
		/// Read-only presenter shown in PART_Viewer; ResetPresenter replaces it whenever the view
		/// or its diagram changes.
		/// </summary>
		private DiagramPresenter _presenter;
		/// <summary>
		/// Hosts the presenter; OnScrollChanged copies the overlay's offsets onto it so the
		/// rendered diagram stays under the drawn rectangle.
		/// </summary>
		internal ScrollViewer presenterScrollViewer;
		/// <summary>
		/// Hosts the OverviewSurface; its scroll offsets drive both viewers.
		/// </summary>
		internal ScrollViewer scrollOverlay;
		internal Canvas overlayCanvas;
		internal OverviewSurface overviewSurface;

		/// <summary>
		/// Initializes a new instance of the <see cref="Overview"/> class.
		/// </summary>
		public Overview()
		{
			UseLayoutRounding = true;
			Background = Brushes.Gray;

			// Created in the constructor rather than in OnApplyTemplate, so the properties that
			// delegate to it (ScaleMode, ScaleFactor, pens, brushes) can be set before a template
			// exists.
			overviewSurface = new OverviewSurface(this);
			overviewSurface.Margin = new Thickness(0);

			// Loaded replays the size handler once so the surface gets its first size even if no
			// size change follows.
			Loaded += OnContainerLoaded;
			SizeChanged += OnContainerSizeChanged;
		}

		/// <summary>
		/// This member overrides <see cref="FrameworkElement.OnApplyTemplate"/>.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template must supply PART_Viewer, PART_Overlay and PART_ContainerCanvas of these
			// exact types; the casts and the uses that follow depend on them.
			presenterScrollViewer = (ScrollViewer)GetTemplateChild("PART_Viewer");
			// A presenter assigned before the template was applied is placed here; the
			// DiagramPresenter setter covers the other order.
			if (_presenter != null)
				presenterScrollViewer.Content = _presenter;

			scrollOverlay = (ScrollViewer)GetTemplateChild("PART_Overlay");
			scrollOverlay.Content = overviewSurface;
			scrollOverlay.ScrollChanged += OnScrollChanged;

			// Until this assignment UpdateOverview returns at once, so this is the point where the
			// overview starts updating.
			overviewSurface.ScrollViewer = scrollOverlay;
		
			overlayCanvas = (Canvas)GetTemplateChild("PART_ContainerCanvas");
			// The ScaleMode setter skips ApplyScaleMode while the surface has no ScrollViewer, so
			// the current mode is applied here once it has one.
			overviewSurface.ApplyScaleMode();
		}

		private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
		{
			// Keeps the presenter scrolled exactly like the overlay, so the diagram image and the
			// rectangle drawn over it line up.
			presenterScrollViewer.ScrollToHorizontalOffset(scrollOverlay.HorizontalOffset);
			presenterScrollViewer.ScrollToVerticalOffset(scrollOverlay.VerticalOffset);
		}

		/// <summary>
		/// Scrolls the preview to a specific diagram point.
		/// </summary>
		/// <param name="diagramPoint">The diagram point to scroll to.</param>
		public void ScrollTo(Point diagramPoint)
		{
			// Maps the diagram point into overview pixels through the surface transform;
			// ScrollDiagramTo may still refuse an axis whose offset is out of range.
			var point = overviewSurface.ConvertToOverviewPoint(diagramPoint);

			overviewSurface.ScrollDiagramTo(point.X, point.Y);
		}

		/// <summary>
		/// Invoked when this object's size changed.
		/// </summary>
		private void OnContainerSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// In CombinedScales the surface fills the control and the diagram is fitted to it; in
			// the other modes the surface takes the scaled diagram's size, so the overlay can
			// scroll over it.
			if (overviewSurface.ScaleMode == ScaleMode.CombinedScales)
			{
				// A zero size occurs before the first layout; skipping it keeps a zero viewport
				// out of the fit calculation.
				if (RenderSize.Width == 0 || RenderSize.Height == 0)
					return;

				overviewSurface.Height = RenderSize.Height;
				overviewSurface.Width = RenderSize.Width;

				overviewSurface.UpdateOverview();
			}
			else
			{
				// OverviewSize uses the right and bottom edges of the scaled diagram, so any
				// centering offset is included in the size.
				overviewSurface.Width = overviewSurface.OverviewSize.Width;
				overviewSurface.Height = overviewSurface.OverviewSize.Height;
			}
		}

		/// <summary>
		/// Invoked when this object is first loaded.
		/// </summary>
		private void OnContainerLoaded(object sender, RoutedEventArgs e)
		{
			// Both arguments are null; the size handler reads neither.
			OnContainerSizeChanged(null, null);
		}
		/// <summary>
		/// Gets or sets a value indicating whether the overview displays the text in the diagram.
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool DisplayText
		{
			get { return (bool)GetValue(DisplayTextProperty); }
			set { SetValue(DisplayTextProperty, value); }
		}

		private static void OnDisplayTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var diagram = (Overview)d;
			// m_rendOptions is the same object handed to each presenter in ResetPresenter, so
			// changing the flag and invalidating the views is enough to redraw without text.
			diagram.m_rendOptions.EnableText = (bool)e.NewValue;

			if (diagram._presenter != null)
				diagram._presenter.InvalidateViews();
		}

		/// <summary>
		/// Gets or sets a value indicating whether the overview displays the images in the diagram.
		/// </summary>
		[Category("Appearance"), DefaultValue(true)]
		public bool DisplayImages
		{
			get { return (bool)GetValue(DisplayImagesProperty); }
			set { SetValue(DisplayImagesProperty, value); }
		}

		private static void OnDisplayImagesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var diagram = (Overview)d;
			// Same shared-options path as DisplayText, for images.
			diagram.m_rendOptions.EnableImages = (bool)e.NewValue;

			if (diagram._presenter != null)
				diagram._presenter.InvalidateViews();
		}

		/// <summary>
		/// Called when the content of the displayed diagram changes. Can be overridden in derived classes.
		/// </summary>
		internal virtual void InvalidateOverviewContent()
		{
		}

		/// <summary>
		/// Called after the overview has been updated. Can be overridden in derived classes.
		/// </summary>
		internal virtual void NotifyOverviewUpdated()
		{
		}

		/// <summary>
		/// Adds and removes the vertical and horizontal scrollbars of the overview panel.
		/// </summary>
		public bool ShowScrollbars
		{
			// The surface setter changes scrollbar visibility on the overlay and on the
			// presenter's viewer together.
			get { return overviewSurface.ShowScrollbars; }
			set { overviewSurface.ShowScrollbars = value; }
		}
		/// <summary>
		/// Gets or sets how the overview scales its content. When a value of
		/// <see cref="ScaleMode.CombinedScales"/> is used, the overview content is fitted
		/// to the size of the control while the visible area is tracked.
		/// </summary>
		[Category("Behavior"), DefaultValue(ScaleMode.CombinedScales)]
		public ScaleMode ScaleMode
		{
			get { return overviewSurface.ScaleMode; }
			set { overviewSurface.ScaleMode = value; }
		}

		/// <summary>
		/// Gets or sets whether the overview displays a scroll overlay which allows to resize the
		/// canvas by dragging its content.
		/// </summary>
		public bool AllowZoom
		{
			get { return overviewSurface.AllowZoom; }
			set { overviewSurface.AllowZoom = value; }
		}

		/// <summary>
		/// Setting the same presenter does nothing. Otherwise its margin is reset, it goes into the
		/// viewer if the template is already applied, and Reposition applies the current overview
		/// zoom and centering offsets to it.
		/// </summary>
		internal DiagramPresenter DiagramPresenter
		{
			get { return _presenter; }
			set
			{
				if (_presenter == value) return;

				_presenter = value;
				_presenter.Margin = new Thickness(0);

				if (presenterScrollViewer != null)
					presenterScrollViewer.Content = _presenter;

				Reposition();
			}
		}

		private void ResetPresenter()
		{
			// A fresh lightweight, read-only presenter is built each time; it needs DiagramView to
			// be set, because it takes that view's Diagram.
			var presenter = new DiagramPresenter();
			presenter.LightweightPresenters = true;
			presenter.ReadOnly = true;
			presenter.Diagram = DiagramView.Diagram;
			// Both the property and the attached value point at the one shared m_rendOptions, so
			// the DisplayText and DisplayImages handlers reach every presenter built here.
			presenter.RenderOptions = m_rendOptions;

			RenderOptionsAttached.SetActiveOptions(presenter, m_rendOptions);

			DiagramPresenter = presenter;
		}

		private void Reposition()
		{
			// Presenter zoom equals the surface's ScaleFactor and its margin equals the surface's
			// centering offsets. The diagram is thus drawn where the surface transform places it;
			// UpdateOverview calls this after each refresh.
			if (_presenter != null)
			{
				_presenter.ZoomFactor = overviewSurface.ScaleFactor;
				_presenter.Margin = new Thickness(overviewSurface.offsetX, overviewSurface.offsetY, 0, 0);
			}
		}

		/// <summary>
		/// Identifies the DiagramView dependency property.
		/// </summary>
		public static DependencyProperty DiagramViewProperty;

		/// <summary>
		/// Initializes the Overview class.
		/// </summary>
		static Overview()
		{
			// Both display flags default to true, matching their DefaultValue attributes, and
			// their callbacks update the shared render options.
			DisplayTextProperty = DependencyProperty.Register("DisplayText", typeof(bool), typeof(Overview),
				new PropertyMetadata(true, OnDisplayTextChanged));
			DisplayImagesProperty = DependencyProperty.Register("DisplayImages", typeof(bool), typeof(Overview),
				new PropertyMetadata(true, OnDisplayImagesChanged));

			DiagramViewProperty = DependencyProperty.Register("DiagramView", typeof(DiagramView),
				typeof(Overview), new PropertyMetadata(null, OnDiagramViewPropertyChanged)
					);

			// Points the default style key at Overview so the theme style supplies the template
			// with the PART_ names read in OnApplyTemplate.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(Overview),
				new FrameworkPropertyMetadata(typeof(Overview)));
		}

		private static void OnDiagramViewPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var diagram = (Overview)d;

			diagram.OnDiagramViewChanged(
				(DiagramView)e.OldValue,
				(DiagramView)e.NewValue
				);
		}

		private void UnsubscribeDiagramView(DiagramView diag)
		{
			// Null-safe, so it can be called with the surface's view before any view was ever set.
			if (diag == null) return;

			diag.DiagramChanged -= Owner_DiagramChanged;
			diag.SizeChanged -= Owner_SizeChanged;
			diag.ScrollChanged -= Owner_ScrollChanged;
			diag.ZoomFactorChanged -= Owner_ScaleChanged;
		}

		private void SubscribeDiagramView(DiagramView diag)
		{
			if (diag == null) return;

			diag.DiagramChanged += Owner_DiagramChanged;
			diag.SizeChanged += Owner_SizeChanged;
			diag.ScrollChanged += Owner_ScrollChanged;
			diag.ZoomFactorChanged += Owner_ScaleChanged;
		}

		/// <summary>
		/// One options object per overview, marked for the overview render target and shared with
		/// every presenter this control builds.
		/// </summary>
		private RenderOptions m_rendOptions = new RenderOptions()
		{
			RenderTarget = RenderTarget.Overview
		};

		/// <summary>
		/// Gets or sets the DiagramView instance which content to display in the overview control.
		/// </summary>
		[Description("The DiagramView instance whose content to display in the overview control.")]
		public DiagramView DiagramView
		{
			get { return (DiagramView)GetValue(DiagramViewProperty); }
			set { SetValue(DiagramViewProperty, value); }
		}

		private void OnDiagramViewChanged(DiagramView oldDiagram, DiagramView newDiagram)
		{
			// The surface holds the last view set on it, which stays there after a change to
			// null, so it is compared and unsubscribed instead of oldDiagram.
			var diag = overviewSurface.DiagramView;

			// The oldDiagram check lets a view be set again after a change to null: the handlers
			// were removed on that change, so they must be added again even though the surface
			// still holds the same view.
			if (diag == newDiagram && oldDiagram != null) return;
			UnsubscribeDiagramView(diag);

			// On null the overview keeps showing the last diagram but no longer follows the view's
			// events.
			if (newDiagram == null) return;
			overviewSurface.DiagramView = newDiagram;
			ResetPresenter();

			SubscribeDiagramView(newDiagram);
			overviewSurface.UpdateOverview();
		}

		private void Owner_DiagramChanged(object sender, EventArgs e)
		{
			// The view switched diagrams: the diagram handlers are moved to the new diagram before
			// the presenter is rebuilt and the overview refreshed.
			overviewSurface.DetachDiagram();
			overviewSurface.diagram = DiagramView.Diagram;
			overviewSurface.AttachDiagram();
			ResetPresenter();
			overviewSurface.UpdateOverview();
		}

		private void Owner_ScrollChanged(object sender, EventArgs e)
		{
			// While a mouse button is held on the surface, view scroll changes are ignored; the
			// drag itself is setting the view's scroll position through the Viewport setter.
			if (overviewSurface.isInteracting)
				return;

			overviewSurface.UpdateOverview();
		}

		private void Owner_ScaleChanged(object sender, EventArgs e)
		{
			// Zoom changes are ignored during a drag too; the grip drag sets the view's ZoomFactor
			// itself.
			if (overviewSurface.isInteracting)
				return;

			overviewSurface.UpdateOverview();
		}

		private void Owner_SizeChanged(object sender, EventArgs e)
		{
			// Size changes are not filtered by isInteracting, unlike scroll and zoom changes.
			overviewSurface.UpdateOverview();
		}

		/// <summary>
		/// Gets or sets the zoom factor disered for the viewing area of the overview canvas.
		/// </summary>
		[Category("Appearance"), DefaultValue(30d)]
		public double ScaleFactor
		{
			// In CombinedScales the surface only stores the value for later, because the fitted
			// factor takes precedence there.
			get { return overviewSurface.ScaleFactor; }
			set { overviewSurface.ScaleFactor = value; }
		}

		/// <summary>
		/// Gets or sets the <see cref="System.Windows.Media.Pen"/> used to render the 
		/// diagram identification rectangle of the <see cref="Overview"/> control.
		/// </summary>
		[Category("Appearance")]
		public Pen TrackingRectPen
		{
			get { return overviewSurface.TrackingRectPen; }
			set { overviewSurface.TrackingRectPen = value; }
		}

		/// <summary>
		/// Gets or sets the Brush used dim the area outside the diagram identification rectangle of the
		/// <see cref="Overview"/> control.
		/// </summary>
		[Category("Appearance"), DefaultValue(typeof(Brush), "35, 0, 0, 0")]
		public Brush DimBrush
		{
			get { return overviewSurface.DimBrush; }
			set { overviewSurface.DimBrush = value; }
		}

		/// <summary>
		/// Represents the canvas that contains the overview graph.
		/// </summary>
		internal class OverviewSurface : Control
		{
			/// <summary>
			/// Owner, used for Reposition, the notification hooks and the presenter viewer's
			/// scrollbars.
			/// </summary>
			private Overview _owner;

			/// <summary>
			/// Diagram whose events are attached; set from the view's Diagram by the DiagramView
			/// setter or by the owner when the view changes diagrams.
			/// </summary>
			internal Diagram diagram;
			private DiagramView DiagramView_;
			/// <summary>
			/// True from any mouse press on the surface until the next mouse release.
			/// </summary>
			internal bool isInteracting;
			private ScrollViewer scrollViewer;
			/// <summary>
			/// Centering translation in overview pixels, applied last in getTransform and also used
			/// as the presenter margin.
			/// </summary>
			internal double offsetX;
			internal double offsetY;
			Point _prevMousePosition = new Point(0, 0);
			/// <summary>
			/// Overview pixels added to the overlay's scroll offset on each auto-scroll tick.
			/// </summary>
			double ScrollSpeed = 4.0;
			private Pen _trackingRectPen;
			/// <summary>
			/// Overview scale as a percentage: 30 draws the diagram at 30% of the view's zoomed
			/// size (or of its unzoomed size in FixedScale).
			/// </summary>
			double _scaleFactor = 30;
			bool _showScrollbars = true;
			bool _scrollOnDrag = true;
			private Brush _dimBrush;
			private ScaleMode _scaleMode = ScaleMode.CombinedScales;
			/// <summary>
			/// These saved values are restored when ApplyScaleMode leaves CombinedScales.
			/// </summary>
			double _scaleFactorSave = 30;
			bool _showScrollbarsSave = true;
			double _horScrollSave;
			double _vertScrollSave;
			/// <summary>
			/// Last offsets accepted by ScrollDiagramTo; Timer_Click steps from these, not from the
			/// viewer's live offsets.
			/// </summary>
			double m_horOffset;
			double m_vertOffset;
			Rect scrollRectPrev; // visible area in diagram coordinates
			bool _allowZoom;
			/// <summary>
			/// Active drag; set on a left press and cleared on release or on a right-button cancel.
			/// </summary>
			IOverviewDragger _mouseHelper;
			/// <summary>
			/// Exists only while edge auto-scrolling runs.
			/// </summary>
			DispatcherTimer _timer;
			Vector _offsetter;
			/// <summary>
			/// Tracking rectangle in overview pixels, used for hit tests, the grip position and the
			/// drag.
			/// </summary>
			private Rect _rboundsTrackingRect;

			/// <summary>
			/// Initializes a new instance of the <see cref="OverviewSurface"/> class.
			/// </summary>
			/// <param name="owner">The owner.</param>
			public OverviewSurface(Overview owner)
			{
				_owner = owner;
				System.Windows.Media.Color fillBrushColor = System.Windows.Media.Color.FromArgb(
					150, 150, 150, 150);
				// Default dim brush is a partly transparent gray.
				_dimBrush = new SolidColorBrush(fillBrushColor);
				_trackingRectPen = new Pen(Brushes.Black, 0.71);
				// Goes through the property so the visual is invalidated.
				AllowZoom = true;

				Loaded += OverviewCanvas_Loaded;
				SizeChanged += OverviewCanvas_SizeChanged;
			}

			private void OverviewCanvas_SizeChanged(object sender, SizeChangedEventArgs e)
			{
				// Surface size changes alter the fit and the centering, so the whole overview is
				// recomputed.
				UpdateOverview();
			}

			private void OverviewCanvas_Loaded(object sender, RoutedEventArgs e)
			{
			}

			/// <summary>
			/// This member overrides <see cref="UIElement.OnMouseDown"/>.
			/// </summary>
			protected override void OnMouseDown(MouseButtonEventArgs mouseEvent)
			{
				// Set for any button; only OnMouseUp clears it.
				isInteracting = true;

				base.OnMouseDown(mouseEvent);

				if (mouseEvent.LeftButton == MouseButtonState.Pressed)
				{
					// Capture keeps delivering moves and the release when the pointer leaves the
					// surface during a drag.
					this.CaptureMouse();

					Point clickPoint = Mouse.GetPosition(this);

					// A press outside the rectangle first recenters it on the click point (the
					// Viewport setter clamps it and scrolls the view), so the drag starts from
					// there.
					if (!_rboundsTrackingRect.Contains(clickPoint))
					{
						Viewport = Utilities.RectangleCenteredAt(clickPoint,
							_rboundsTrackingRect.Size);
					}

					// The grip is live only with AllowZoom, outside CombinedScales, and when the
					// press falls inside the 12x12 square at the rectangle's bottom-right corner
					// as it stands after any recentering.
					var allowScaling = _allowZoom &&
						_scaleMode != ScaleMode.CombinedScales &&
						getScalerRect().Contains(clickPoint);

					_mouseHelper = new OverviewDragger(this, clickPoint.X, clickPoint.Y, allowScaling);
				}
				else if (mouseEvent.RightButton == MouseButtonState.Pressed)
				{
					// A right press during a drag cancels it: Cancel moves the rectangle back to
					// where the drag started.
					if (_mouseHelper != null)
					{
						_mouseHelper.Cancel();
						_mouseHelper = null;
					}
				}
			}

			/// <summary>
			/// This member overrides <see cref="UIElement.OnMouseMove"/>.
			/// </summary>
			protected override void OnMouseMove(MouseEventArgs mouseEvent)
			{
				base.OnMouseMove(mouseEvent);

				// get current mouse position
				Point clickPointScreen = Mouse.GetPosition(this);
				_prevMousePosition = PointToScreen(clickPointScreen);

				Point clickPoint = clickPointScreen;
				// In CombinedScales the pointer is clamped to the drawn diagram bounds before it
				// is used for the cursor and the drag.
				clickPoint = getCleanedPoint(clickPointScreen);

				System.Windows.Input.Cursor cursorTouse = System.Windows.Input.Cursors.Arrow;
				// A drag's own cursor wins; otherwise the hand shows only over the tracking
				// rectangle.
				if (_mouseHelper != null)
				{
					cursorTouse = _mouseHelper.Cursor;
				}
				else if (_rboundsTrackingRect.Contains(clickPoint.X, clickPoint.Y))
				{
					cursorTouse = System.Windows.Input.Cursors.Hand;
				}
				this.Cursor = cursorTouse;

				// Each move applies the delta since the previous move.
				if (_mouseHelper != null)
					_mouseHelper.Move(clickPoint.X, clickPoint.Y);

				if (_scrollOnDrag)
				{
					// Runs on every move; it starts auto-scrolling only during a drag and
					// otherwise stops any running timer.
					scroll(mouseEvent);
				}
			}

			/// <summary>
			/// This member overrides <see cref="UIElement.OnMouseUp"/>.
			/// </summary>
			protected override void OnMouseUp(MouseButtonEventArgs mouseEvent)
			{
				base.OnMouseUp(mouseEvent);

				if (_mouseHelper != null)
				{
					Point clickPoint = Mouse.GetPosition(this);

					ReleaseMouseCapture();

					// Applies the release point as a last move before the drag is dropped.
					_mouseHelper.Finish(clickPoint.X, clickPoint.Y);
					_mouseHelper = null;
				}

				// Releasing the mouse always stops auto-scrolling.
				if (_timer != null)
				{
					_timer.IsEnabled = false;
					_timer = null;
				}

				isInteracting = false;
			}

			protected override void OnMouseWheel(MouseWheelEventArgs e)
			{
				// e.Delta / 100 is integer division: a 120 notch adds 1, a 60 delta adds 0, and a
				// -240 delta adds -2, since Math.Min caps only upward steps. The setter then keeps
				// the value at least 1.
				ScaleFactor += Math.Min(1, e.Delta / 100);
				base.OnMouseWheel(e);
			}

			private Point getCleanedPoint(Point currPoint)
			{
				// Only CombinedScales clamps; other modes return the point unchanged.
				if (_scaleMode != ScaleMode.CombinedScales)
					return currPoint;

				// The comparison is done in screen coordinates, so the border corners are
				// converted the same way and the clamped point is converted back at the end.
				Point clickPoint = this.PointToScreen(currPoint);
				Point cleanedPoint = clickPoint;

				Rect bounds = diagram.Bounds;

				Rect rboundsVisual = ConvertToOverviewRect(bounds);
				Point topLeftBorder = PointToScreen(rboundsVisual.TopLeft);
				Point bottomRightBorder = PointToScreen(rboundsVisual.BottomRight);

				// A point already inside the scaled diagram bounds is returned unchanged.
				if (rboundsVisual.Contains(currPoint))
					return currPoint;

				else
				{
					if (clickPoint.X < topLeftBorder.X)
						cleanedPoint.X = topLeftBorder.X;

					if (clickPoint.X > bottomRightBorder.X)
						cleanedPoint.X = bottomRightBorder.X;

					if (clickPoint.Y < topLeftBorder.Y)
						cleanedPoint.Y = topLeftBorder.Y;

					if (clickPoint.Y > bottomRightBorder.Y)
						cleanedPoint.Y = bottomRightBorder.Y;

					return PointFromScreen(cleanedPoint);
				}
			}
			/// <summary>
			/// This member overrides <see cref="UIElement.OnRender"/>.
			/// </summary>
			protected override void OnRender(DrawingContext drawingContext)
			{
				if (diagram != null)
				{
					// The dim covers the scaled diagram minus the view's visible rectangle. The
					// outline uses the view's full viewport, not the clamped _rboundsTrackingRect
					// used for hit tests, so it can reach past the diagram.
					Rect rboundsVisual = ConvertToOverviewRect(diagram.Bounds);
					Rect rboundsScrolled = ConvertToOverviewRect(DiagramVisibleRect);

					RectangleGeometry r1 = new RectangleGeometry(rboundsScrolled);
					CombinedGeometry combinedGeometry = new CombinedGeometry()
					{
						GeometryCombineMode = GeometryCombineMode.Exclude,
						Geometry1 = new RectangleGeometry(rboundsVisual),
						Geometry2 = r1
					};

					// Dimmed area first, then the outline on top with a transparent fill.
					drawingContext.DrawGeometry(_dimBrush, null, combinedGeometry);
					drawingContext.DrawGeometry(System.Windows.Media.Brushes.Transparent, TrackingRectPen, r1);

					if (_allowZoom && _scaleMode != ScaleMode.CombinedScales)
					{
						// The grip is drawn on the tracking rectangle, which the press test also
						// uses. Its three diagonals sit at 0, 1/3 and 2/3 of the
						// 12x12 square.
						Rect scalerRect = getScalerRect();
						drawingContext.DrawLine(TrackingRectPen, scalerRect.TopRight, scalerRect.BottomLeft);
						drawingContext.DrawLine(TrackingRectPen, new Point(scalerRect.TopRight.X, scalerRect.TopRight.Y + (scalerRect.Height / 3)), new Point(scalerRect.BottomLeft.X + (scalerRect.Width / 3), scalerRect.BottomLeft.Y));
						drawingContext.DrawLine(TrackingRectPen, new Point(scalerRect.TopRight.X, scalerRect.TopRight.Y + (2 * (scalerRect.Height / 3))), new Point(scalerRect.BottomLeft.X + (2 * (scalerRect.Width / 3)), scalerRect.BottomLeft.Y));
					}
				}
			}

			private void Owner_Diagram_LayoutChanged(object sender, EventArgs e)
			{
				UpdateOverview();
			}

			/// <summary>
			/// Refreshes the canvas.
			/// </summary>
			public void UpdateOverview()
			{
				// Runs in a set order: fit the scale (CombinedScales), size the surface, compute
				// centering offsets, rebuild the tracking rectangle, redraw, then move the
				// presenter. Each later step reads the _scaleFactor and offsets set by the earlier
				// ones.
				if (scrollViewer == null)
					return;

				UpdateFitScale();
				Resize();
				ChangePositionTrackRect();
				ScrollOffsetTrackRect();
				InvalidateVisual();

				_owner.Reposition();
				_owner.NotifyOverviewUpdated();
			}

			/// <summary>
			/// Defaults to the current tracking rectangle. Example: a rectangle at (50,40) of size
			/// 100x60 gives a grip at (138,88) of size 12x12.
			/// </summary>
			private Rect getScalerRect(Rect? visibleBounds = null)
			{
				var vrect = (visibleBounds != null) ? (Rect)visibleBounds : Viewport;
				Rect rect = new Rect();

				rect.Width = 12;
				rect.Height = 12;
				rect.X = vrect.X + vrect.Width - rect.Width;
				rect.Y = vrect.Y + vrect.Height - rect.Height;

				return rect;
			}

			/// <summary>
			/// Fits the scale factor so that the whole diagram fits in the visible area.
			/// </summary>
			public void UpdateFitScale()
			{
				// Only CombinedScales fits; the other modes keep the user's factor.
				if (_scaleMode != ScaleMode.CombinedScales)
					return;

				if (diagram == null)
					return;

				Rect rboundsVisual = new Rect(0, 0, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);
				// scroll bar will not be removed, so we adjust the visual bounds appropriately
				rboundsVisual.Width -= (rboundsVisual.Width < 1) ? 0 : 1;
				rboundsVisual.Height -= (rboundsVisual.Height < 1) ? 0 : 1;

				if (rboundsVisual.Width <= 0 || rboundsVisual.Height <= 0)
					return;

				// The factor is set to 100 before measuring so the ratios below come out as plain
				// multiples. Example: a diagram measuring 2000x1000 and a 400x300 viewport give 5
				// and 3.33; the larger wins, so the factor is 100/5 = 20 and the diagram fits as
				// 400x200.
				_scaleFactor = 100;

				var r = ConvertToOverviewRect(diagram.Bounds);
				double resH = r.Width / rboundsVisual.Width;  // The Scale factor that we will use if we fix on Horizontal
				double rvis = r.Height / rboundsVisual.Height; // The Scale Factor that we will use if we fix on vertical
				double s = Math.Max(resH, rvis); // The best scaling fit
				_scaleFactor = 100 / s;
			}

			/// <summary>
			/// Computes only the centering offsets. On each axis where the scaled diagram is
			/// smaller than the viewport it is centered; otherwise that offset stays 0.
			/// </summary>
			private void ChangePositionTrackRect()
			{
				if (diagram == null) return;

				Rect rboundsVisual = new Rect(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);
				var bounds = diagram.Bounds;
				if (_showScrollbars)
				{
					if (_scaleMode != ScaleMode.CombinedScales)
					{
						// scroll bar will not be removed, so we adjust the visual bounds appropriately
						if (rboundsVisual.Width > SystemParameters.ScrollWidth)
							rboundsVisual.Width -= SystemParameters.ScrollWidth;
						if (rboundsVisual.Height > SystemParameters.ScrollHeight)
							rboundsVisual.Height -= SystemParameters.ScrollHeight;
					}
				}

				// Offsets are zeroed before measuring, because ConvertToOverviewRect applies them.
				offsetY = offsetX = 0;

				Rect rect = ConvertToOverviewRect(bounds);
				Point diff = new Point();
				// Example: a 400-pixel viewport and a 300-pixel-wide diagram at Left 0 give diff
				// 50 and offsetX 50.
				diff.X = (rboundsVisual.Width - rect.Width) / 2.0;
				diff.Y = (rboundsVisual.Height - rect.Height) / 2.0;

				if (rect.Width < rboundsVisual.Width) {  // content is smaller than visible
					offsetX = diff.X - rect.Left;
				}

				if (rect.Height < rboundsVisual.Height) {
					offsetY = diff.Y - rect.Top;
				}
			}

			/// <summary>
			/// Builds the tracking rectangle from the view's scroll position to the bottom-right of
			/// its viewport, clipped to the diagram's right and bottom edges. If that corner is not
			/// below and right of the scroll position, the previous rectangle is kept.
			/// </summary>
			private void ScrollOffsetTrackRect()
			{
				if (diagram == null) return;
				Rect rboundsDiagramVisual = DiagramVisibleRect;
				Point diagramOver = rboundsDiagramVisual.BottomRight;

				if ((diagramOver.X > diagram.Bounds.Right))
					diagramOver.X = diagram.Bounds.Right;
				if ((diagramOver.Y > diagram.Bounds.Bottom))
					diagramOver.Y = diagram.Bounds.Bottom;

				// Scrolling offset
				if (DiagramView != null)
				{
					if (
						DiagramView.ScrollX < diagramOver.X &&
						DiagramView.ScrollY < diagramOver.Y)
					{
						scrollRectPrev = Utilities.FromLTRB(DiagramView.ScrollX, DiagramView.ScrollY, diagramOver.X, diagramOver.Y);
						_rboundsTrackingRect = ConvertToOverviewRect(scrollRectPrev);
					}
				}
			}
			#region Action methods
			/// <summary>
			/// Offsets are in overview pixels. The limit starts from the diagram's render size and
			/// is replaced by its bounds converted to WPF points when a view is set.
			/// </summary>
			internal void ScrollDiagramTo(double hOffset, double vOffset)
			{
				var diagramBounds = diagram.RenderSize.Width;
				double diagramHeight = diagram.RenderSize.Height;
				if (DiagramView != null)
				{
					var diagramSize = diagram.MeasureUnit.Convert(diagram.Bounds, GraphicsUnit.WpfPoint);
					diagramBounds = diagramSize.Width;
					diagramHeight = diagramSize.Height;
				}

				// An axis is accepted if its offset is non-negative and either fits within the
				// limit minus the viewport or moves back toward zero. Example: with a limit of
				// 1000 and a viewport of 300, 700 is accepted; 750 is accepted only when the last
				// accepted offset was above 750.
				if (
					hOffset >= 0 &&
					(
					hOffset <= diagramBounds - scrollViewer.ViewportWidth ||
					hOffset < m_horOffset
					)
					)
				{
					m_horOffset = hOffset;
					scrollViewer.ScrollToHorizontalOffset(hOffset);
				}

				if (
					vOffset >= 0 &&
					(
					vOffset <= diagramHeight - scrollViewer.ViewportHeight ||
					vOffset < m_vertOffset
					)
					)
				{
					m_vertOffset = vOffset;
					scrollViewer.ScrollToVerticalOffset(vOffset);
				}

				UpdateOverview();
			}

			/// <summary>
			/// Compares the tracking rectangle with the overlay's visible area and picks a
			/// direction per axis. It is -1 or +1 only when the rectangle sticks out on exactly one
			/// side, and 0 when it sticks out on neither or both.
			/// </summary>
			private void scroll(MouseEventArgs mouseEvent)
			{
				Point screenPoint = Mouse.GetPosition(this);

				Rect rectangle = ConvertToOverviewRect(DiagramVisibleRect);

				var rboundsVisual = new Rect(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset, scrollViewer.ViewportWidth, scrollViewer.ViewportHeight);

				var xl = rectangle.Left < rboundsVisual.Left;
				var xr = rboundsVisual.Right < rectangle.Right;
				// Example: rectangle 10..200 and visible 20..320 give xl true and xr false, so dx
				// is -1 and each tick steps -4 pixels.
				var dx = xl == xr ? 0 : xl ? -1 : 1;
				var yt = rectangle.Top < rboundsVisual.Top;
				var yb = rboundsVisual.Bottom < rectangle.Bottom;
				var dy = yt == yb ? 0 : yt ? -1 : 1;
				var offsetter = new Vector(dx, dy);

				if (_mouseHelper != null && offsetter.LengthSquared > 0)
				{
					_offsetter = ScrollSpeed * offsetter;
					// One step is taken at once, then a timer repeats it while the drag keeps the
					// rectangle over an edge.
					Timer_Click(this, null);
					if (_timer == null)
					{
						_timer = new DispatcherTimer();
						_timer.Interval = TimeSpan.FromTicks(TimeSpan.TicksPerMillisecond); // 1ms
						_timer.Tick += new EventHandler(Timer_Click);
						_timer.IsEnabled = true;
					}
				}
				else
				{
					// Leaving the edge stops the timer and refreshes once, since scroll and zoom
					// updates from the view were skipped during the drag.
					if (_timer != null)
					{
						_timer.IsEnabled = false;
						UpdateOverview();
						_timer = null;
					}
				}
			}

			private void Timer_Click(object sender, EventArgs e)
			{
				// In CombinedScales the whole diagram is already shown, so there is nothing to
				// scroll.
				if (_scaleMode == ScaleMode.CombinedScales) return;
				var rboundsTrack = ConvertToOverviewRect(diagram.Bounds);

				double newX = m_horOffset;
				double newY = m_vertOffset;
				// Only an axis on which the scaled diagram is larger than the overlay's viewport
				// moves; ScrollDiagramTo may still reject the step.
				if (scrollViewer.ViewportWidth < rboundsTrack.Width)
					newX = m_horOffset + _offsetter.X;
				if (scrollViewer.ViewportHeight < rboundsTrack.Height)
					newY = m_vertOffset + _offsetter.Y;

				ScrollDiagramTo(newX, newY);
			}
			#endregion

			private void Resize()
			{
				if (diagram == null) return;
				// CombinedScales fills the hosting viewer; the other modes size the surface to the
				// scaled diagram so the overlay's scroll range covers it.
				if (_scaleMode == ScaleMode.CombinedScales)
				{
					Width = scrollViewer.RenderSize.Width;
					Height = scrollViewer.RenderSize.Height;
					return;
				}
				Rect rboundsOverview = ConvertToOverviewRect(diagram.Bounds);
				Width = rboundsOverview.Width;
				Height = rboundsOverview.Height;
			}

			private System.Windows.Media.Matrix getTransform()
			{
				// WPF Matrix Translate and Scale append, so the steps run in order. The bounds'
				// top-left moves to the origin, units become WPF points, the view's zoom
				// percentage applies (except in FixedScale), the overview percentage applies, and
				// centering shifts last.
				Rect rectDiagram = diagram.Bounds;
				var tentativeZoom = diagram.MeasureUnit.Convert(1, GraphicsUnit.WpfPoint);

				System.Windows.Media.Matrix transform = new System.Windows.Media.Matrix();

				transform.Translate(-rectDiagram.X, -rectDiagram.Y);
				transform.Scale(tentativeZoom, tentativeZoom);

				var zoom = DiagramView.ZoomFactor / 100.0;
				if (_scaleMode != ScaleMode.FixedScale)
					transform.Scale(zoom, zoom);

				// Example: with bounds X 10, a point at X 110, a unit factor 1, view zoom 200 and
				// scale 30, X becomes (110-10)*1*2*0.3 = 60 plus offsetX.
				zoom = _scaleFactor / 100.0;
				transform.Scale(zoom, zoom);

				transform.Translate(offsetX, offsetY);

				return transform;
			}

			/// <summary>
			/// Gets the transformed point.
			/// </summary>
			/// <param name="point">The point.</param>
			/// <returns></returns>
			internal Point ConvertToOverviewPoint(Point point)
			{
				var transform = getTransform();

				return transform.Transform(point);
			}

			internal Rect ConvertToOverviewRect(Rect rect)
			{
				var transform = getTransform();

				// The Rect constructor normalizes the two transformed corners into a rectangle.
				return new Rect(
					transform.Transform(rect.TopLeft),
					transform.Transform(rect.BottomRight));
			}

			private System.Windows.Media.Matrix getInvertedMatrix()
			{
				// Inverse of getTransform, mapping overview pixels back to diagram coordinates.
				var transform = getTransform();
				transform.Invert();

				return transform;
			}

			private Point getDiagramPoint(Point point)
			{
				var invertedMatrix = getInvertedMatrix();

				return invertedMatrix.Transform(point);
			}

			private Rect getDiagramRect(Rect rect)
			{
				var invertedMatrix = getInvertedMatrix();

				// Used by the Viewport setter to turn the tracking rectangle back into the view's
				// scroll position.
				return new Rect(
					invertedMatrix.Transform(rect.TopLeft),
					invertedMatrix.Transform(rect.BottomRight));
			}

			public Rect ConvertFromVisual(Rect rect)
			{
				var generalTransform = this.TransformToDescendant(this);
				return new Rect(
					generalTransform.Transform(rect.TopLeft),
					generalTransform.Transform(rect.BottomRight));
			}
			/// <summary>
			/// Gets or sets whether the overview displays a scroll overlay which allows to resize the
			/// canvas by dragging its content.
			/// </summary>
			public bool AllowZoom
			{
				get { return _allowZoom; }
				set
				{
					// Only a redraw is needed, since the grip is drawn in OnRender and tested on
					// press.
					if (_allowZoom != value)
					{
						_allowZoom = value;
						this.InvalidateVisual();
					}
				}
			}

			/// <summary>
			/// Gets the required size of this control.
			/// </summary>
			public Size OverviewSize
			{
				get
				{
					if (diagram == null)
						return new Size(0.0, 0.0);

					// Returns the right and bottom edges rather than the width and height, so the
					// centering offsets are included.
					Rect rectDiagram = diagram.Bounds;
					var visualRect = ConvertToOverviewRect(rectDiagram);
					return new Size(visualRect.Right, visualRect.Bottom);
				}
			}
			/// <summary>
			/// Gets the DiagramView associated to the presenter and sets new visuals after change.
			/// </summary>
			public DiagramView DiagramView
			{
				get { return DiagramView_; }
				set
				{
					// Assigning the same view does nothing; a new one moves the diagram handlers
					// from the old diagram to the new view's diagram before refreshing.
					if (DiagramView_ == value) return;

					DiagramView_ = value;

					DetachDiagram();
					diagram = DiagramView_.Diagram;
					AttachDiagram();
					UpdateOverview();
				}
			}

			internal void DetachDiagram()
			{
				// Removes exactly the handlers AttachDiagram adds; it must run before diagram is
				// replaced, or the old diagram keeps calling this surface.
				if (diagram != null)
				{
					diagram.BoundsChanged -= Owner_Diagram_LayoutChanged;
					diagram.EndLoad -= Owner_Diagram_LayoutChanged;
					diagram.ItemPositionChanged -= Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
					diagram.ItemAdded -= Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
					diagram.PostItemRemoved -= Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
					diagram.ItemPropertyChanged -= Owner_Diagram_ItemsPropertyChanged_SearchResults;    // search results changed
					diagram.Bookmarks.CollectionChanged -= Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
				}
			}

			internal void AttachDiagram()
			{
				if (diagram != null)
				{
					// Bounds and load changes refresh the whole overview; item, bookmark and
					// search changes only notify the owner that content changed.
					diagram.BoundsChanged += Owner_Diagram_LayoutChanged;
					diagram.EndLoad += Owner_Diagram_LayoutChanged;
					diagram.ItemPositionChanged += Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
					diagram.ItemAdded += Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
					diagram.PostItemRemoved += Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
					diagram.ItemPropertyChanged += Owner_Diagram_ItemsPropertyChanged_SearchResults;    // search results changed
					diagram.Bookmarks.CollectionChanged += Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged;
				}
			}

			private void Owner_Diagram_ItemsPropertyChanged_SearchResults(object sender, ItemPropertyChangedEventArgs e)
			{
				// Of all item property changes, only the SearchResults property reaches the owner.
				if (e.PropertyName == "SearchResults")
					_owner.InvalidateOverviewContent();
			}

			private void Owner_Diagram_ItemAdded_ItemPositionChanged_ItemRemoved_Search_Onlyafter_ItemsPropertyChanged(object sender, EventArgs e)
			{
				_owner.InvalidateOverviewContent();
			}

			private Rect DiagramVisibleRect
			{
				get
				{
					// Without a view, the visible area is Rect.Empty.
					if (DiagramView != null)
						return DiagramView.Viewport;
					return Rect.Empty;
				}
			}
			/// <summary>
			/// Sets the ScrollViewer that hosts this canvas.
			/// </summary>
			internal ScrollViewer ScrollViewer
			{
				// Set by OnApplyTemplate; while it is null, UpdateOverview returns and ScaleMode
				// changes are not applied.
				set { scrollViewer = value; }
			}

			/// <summary>
			/// Gets or sets the scale mode of the canvas binding.
			/// </summary>
			internal ScaleMode ScaleMode
			{
				get { return _scaleMode; }
				set
				{
					// Setting the same mode does nothing, so ApplyScaleMode runs only on a real
					// change or from OnApplyTemplate.
					if (_scaleMode == value) return;

					_scaleMode = value;

					if (scrollViewer != null)
						ApplyScaleMode();
				}
			}

			/// <summary>
			/// Switches the scaling mode.
			/// </summary>
			internal void ApplyScaleMode()
			{
				// Entering CombinedScales saves the scrollbar flag, scale factor and offsets,
				// scrolls to the origin, hides the scrollbars and fits. Any other mode restores
				// the saved values, then the offsets, tracking rectangle and view are recomputed.
				if (_scaleMode == ScaleMode.CombinedScales)
				{
					_showScrollbarsSave = _showScrollbars;
					_scaleFactorSave = _scaleFactor;
					_horScrollSave = scrollViewer.HorizontalOffset;
					_vertScrollSave = scrollViewer.VerticalOffset;
					scrollViewer.ScrollToHorizontalOffset(0);
					scrollViewer.ScrollToVerticalOffset(0);

					ShowScrollbars = false;
					UpdateFitScale();
				}
				else
				{
					_scaleFactor = _scaleFactorSave;
					scrollViewer.ScrollToHorizontalOffset(_horScrollSave);
					scrollViewer.ScrollToVerticalOffset(_vertScrollSave);

					ShowScrollbars = _showScrollbarsSave;
				}
				ChangePositionTrackRect();
				ScrollOffsetTrackRect();
				UpdateOverview();
			}

			/// <summary>
			/// Gets or sets whether the scrollbars of the overview are shown.
			/// </summary>
			public bool ShowScrollbars
			{
				get { return _showScrollbars; }
				set
				{
					_showScrollbars = value;

					if (scrollViewer != null)
					{
						// Shown scrollbars are honoured only outside CombinedScales. Both viewers
						// always get the same visibility; Hidden, unlike Disabled, still allows
						// programmatic scrolling.
						if (value)
						{
							if (_scaleMode != ScaleMode.CombinedScales)
							{
								scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
								scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;

								_owner.presenterScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Visible;
								_owner.presenterScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Visible;
							}
							else
							{
								scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
								scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;

								_owner.presenterScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
								_owner.presenterScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
							}
						}
						else
						{
							scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
							scrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;

							_owner.presenterScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
							_owner.presenterScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
						}
					}

					this.UpdateOverview();
				}
			}

			/// <summary>
			/// Gets or sets the zoom factor disered for the viewing area of the overview canvas.
			/// </summary>
			public double ScaleFactor
			{
				get { return _scaleFactor; }
				set
				{
					// Values below 1 are raised to 1, so 0.5 becomes 1.
					double zoom = value;
					if (zoom < 1) zoom = 1;

					// In CombinedScales the value only replaces the saved factor that
					// ApplyScaleMode restores when leaving that mode.
					if (this.ScaleMode == ScaleMode.CombinedScales)
					{
						_scaleFactorSave = zoom;
						return;
					}

					_scaleFactor = zoom;

					ChangePositionTrackRect();
					ScrollOffsetTrackRect();
					this.UpdateOverview();
				}
			}

			/// <summary>
			/// Gets or sets the Pen used to render the diagram identification rectangle.
			/// </summary>
			public Pen TrackingRectPen
			{
				get { return _trackingRectPen; }
				set
				{
					// The same pen does nothing; a different one refreshes the overview so it is
					// redrawn.
					if (_trackingRectPen == value) return;

					_trackingRectPen = value;
					this.UpdateOverview();
				}
			}

			/// <summary>
			/// Gets or sets the actual background color of the control.
			/// </summary>
			new public Brush Background
			{
				get { return base.Background; }
				set
				{
					// Hides the base property so that assigning through this type also forces a
					// redraw.
					base.Background = value;
					InvalidateVisual();
				}
			}

			/// <summary>
			/// Gets or sets the Brush used dim the area outside the diagram identification rectangle.
			/// </summary>
			public Brush DimBrush
			{
				get { return _dimBrush; }
				set
				{
					// An equal brush is ignored; a new one triggers a full refresh.
					if (_dimBrush.Equals(value)) return;

					_dimBrush = value;
					UpdateOverview();
				}
			}

			/// <summary>
			/// Gets or sets the identification rectangle in overview coordinates.
			/// </summary>
			internal Rect Viewport
			{
				get { return _rboundsTrackingRect; }
				set
				{
					// Without a diagram the rectangle is left unchanged.
					if (diagram == null)
						return;

					var rboundsDiagram = diagram.Bounds;
					Rect rboundsOverview = ConvertToOverviewRect(rboundsDiagram);
					_rboundsTrackingRect = value;

					// The rectangle is clamped in overview pixels first: it shifts left or up when
					// past the right or bottom, then right or down when past the left or top, then
					// shrinks to fit. Example: bounds 0..200 and a rectangle at 180 of width 50
					// move to 150.
					if (_rboundsTrackingRect.Right > rboundsOverview.Right)
						_rboundsTrackingRect.X = rboundsOverview.Right - _rboundsTrackingRect.Width;
					if (_rboundsTrackingRect.Bottom > rboundsOverview.Bottom)
						_rboundsTrackingRect.Y = rboundsOverview.Bottom - _rboundsTrackingRect.Height;

					if (_rboundsTrackingRect.Left < rboundsOverview.Left)
						_rboundsTrackingRect.X = rboundsOverview.Left;
					if (_rboundsTrackingRect.Top < rboundsOverview.Top)
						_rboundsTrackingRect.Y = rboundsOverview.Top;

					if (_rboundsTrackingRect.Width > rboundsOverview.Width)
						_rboundsTrackingRect.Width = rboundsOverview.Width;
					if (_rboundsTrackingRect.Height > rboundsOverview.Height)
						_rboundsTrackingRect.Height = rboundsOverview.Height;

					// The clamped rectangle is converted to diagram coordinates and clamped again
					// there, since rounding in the inverse can push it outside the bounds.
					scrollRectPrev = getDiagramRect(_rboundsTrackingRect);

					if (scrollRectPrev.Right > rboundsDiagram.Right)
						scrollRectPrev.X = rboundsDiagram.Right - scrollRectPrev.Width;
					if (scrollRectPrev.Bottom > rboundsDiagram.Bottom)
						scrollRectPrev.Y = rboundsDiagram.Bottom - scrollRectPrev.Height;

					if (scrollRectPrev.Left < rboundsDiagram.Left)
						scrollRectPrev.X = rboundsDiagram.Left;
					if (scrollRectPrev.Top < rboundsDiagram.Top)
						scrollRectPrev.Y = rboundsDiagram.Top;

					if (DiagramView != null)
					{
						// Writing the view's scroll position is what makes dragging in the
						// overview scroll the diagram view.
						DiagramView.ScrollX = scrollRectPrev.X;
						DiagramView.ScrollY = scrollRectPrev.Y;
					}

					this.InvalidateVisual();
				}
			}

			/// <summary>
			/// Sets the container bounds.
			/// </summary>
			/// <value>The container bounds.</value>
			internal Rect ContainerBounds
			{
				set { _containerBounds = value; }
			}
			private Rect _containerBounds;

			/// <summary>
			/// Tracks the press point (_x1,_y1) and the last applied point (_x2,_y2); each Move
			/// applies only the delta since the last applied point.
			/// </summary>
			internal class OverviewDragger : IOverviewDragger
			{
				private bool _zooming = false;
				private double _x1;
				private double _y1;
				private double _x2;
				private double _y2;
				private OverviewSurface _container;

				public OverviewDragger(OverviewSurface container, double x, double y, bool canScale)
				{
					_container = container;
					_x2 = _x1 = x;
					_y2 = _y1 = y;
					Zooming = canScale;
				}

				public virtual void Move(double x, double y)
				{
					var offsetX = x - _x2;
					var offsetY = y - _y2;

					if (_zooming)
					{
						var rboundsVirtual = _container.Viewport;
						// The aspect ratio is taken before resizing so the height follows the
						// width.
						var aspectRatio = _container.Viewport.Width / _container.Viewport.Height;

						// A width at or below 30 pixels is refused before _x2 is updated, so the
						// delta keeps building from the last accepted point.
						if (rboundsVirtual.Width + offsetX <= 30) return;

						rboundsVirtual.Width += offsetX;
						rboundsVirtual.Height = rboundsVirtual.Width / aspectRatio;

						// Old width over new width scales the view's zoom. Example: 100 to 125
						// gives 0.8, so zoom 150 becomes 120; a wider rectangle means less zoom.
						var invZoom = _container.Viewport.Width / rboundsVirtual.Width;
						if (_container.DiagramView != null)
							_container.DiagramView.ZoomFactor =
								_container.DiagramView.ZoomFactor * invZoom;

						// The zoom is set before the rectangle; the resulting zoom event is
						// skipped while isInteracting is true.
						_container.Viewport = rboundsVirtual;
					}
					else
					{
						var newViewport = _container.Viewport;
						// Panning shifts the rectangle by the delta; the Viewport setter clamps it
						// and scrolls the view.
						newViewport.Offset(offsetX, offsetY);
						_container.Viewport = newViewport;
					}

					_x2 = x;
					_y2 = y;
				}

				public virtual void Finish(double x, double y)
				{
					// The release point is applied as a last move; if the final move event already
					// reached it, the delta is zero.
					Move(x, y);
				}

				public virtual void Cancel()
				{
					// Moving back to the press point reverses the drag's total delta, subject to
					// the same 30-pixel width limit when zooming.
					Move(_x1, _y1);
				}

				public virtual Cursor Cursor
				{
					get { return System.Windows.Input.Cursors.Hand; }
				}

				/// <summary>
				/// Fixed at construction from the grip test in OnMouseDown.
				/// </summary>
				public bool Zooming
				{
					get
					{
						return _zooming;
					}
					set
					{
						_zooming = value;
					}
				}
			}

			/// <summary>
			/// Contract the surface uses for an active drag: Move during the drag, Finish on
			/// release, Cancel on a right press, and Cursor while it is active.
			/// </summary>
			internal interface IOverviewDragger
			{
				void Move(double x, double y);

				void Finish(double x, double y);

				void Cancel();

				Cursor Cursor
				{
					get;
				}
			}
		}
	}
}
