/*
 * A navigation thumbnail for a Diagram. It renders the diagram into a bitmap scaled by
 * ScaleFactor, dims everything outside the currently visible part, and lets pointer drags on its
 * canvas move that part, which scrolls the diagram. GetTransform maps diagram coordinates to
 * overview pixels, and TransformBounds and InverseTransformBounds build on it. Update recomputes,
 * in order, the fit scale, canvas size, view rectangle, image and dimming, and most event handlers
 * just call it. Turning FitAll on saves the scale, scroll offsets and scrollbar state, and turning
 * it off restores them.
 */
using System;
using System.ComponentModel;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;
using Windows.UI.Xaml.Shapes;
using Brush = Windows.UI.Xaml.Media.Brush;
using Color = Windows.UI.Color;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A small representation of the Diagram and its contents which also serves as a navigation tool.
	/// </summary>
	public class Overview : Grid
	{
		private Canvas canvas;
		private ScrollViewer scrollViewer;
		private DispatcherTimer refreshTimer;
		/// <summary>
		/// The last value of diagram.gvt seen by OnDiagramLayoutUpdated, so dimming is rebuilt only
		/// when that value changes.
		/// </summary>
		private Point lastScrollPosition;
		private Path dimPath;
		private Rectangle trackingRect;
		private Rectangle contentRect;
		/// <summary>
		/// Set by OnDiagramInvalidated and consumed by OnDiagramLayoutUpdated, so re-rendering
		/// waits for the next layout pass.
		/// </summary>
		private bool imageInvalid;
		private Image image;
		private Rect trackingBounds;
		private double scaleFactor;
		private bool fitAll;
		/// <summary>
		/// The four saved values hold the pre-FitAll state while FitAll is on; the ScaleFactor
		/// setter writes into savedScaleFactor during that time.
		/// </summary>
		private bool savedShowScrollbars;
		private double savedScaleFactor;
		private double savedHorizontalOffset;
		private double savedVerticalOffset;
		/// <summary>
		/// viewRect is in overview pixels, diagramViewRect is the same area in diagram coordinates.
		/// </summary>
		private Rect viewRect;
		private Rect diagramViewRect;
		private Diagram diagram;
		private Brush dimBrush;
		private bool showScrollbars;
		/// <summary>
		/// Offsets requested through ScrollTo; they advance even when the scrollbars are hidden and
		/// the ScrollViewer is not moved.
		/// </summary>
		private double scrollX;
		private double scrollY;
		private IDragTool dragTool;
		private DispatcherTimer scrollTimer;
		private bool autoScroll;
		/// <summary>
		/// Per-tick auto-scroll step for each axis, either zero or plus or minus ScrollStep.
		/// </summary>
		private double scrollDeltaX;
		private double scrollDeltaY;
		private Pen trackingRectPen;

		private static readonly Brush defaultDimBrush = new SolidColorBrush(Color.FromArgb(0x96, 0x96, 0x96, 0x96));
		private static readonly Pen defaultTrackingRectPen = new Pen(Brushes.Black, 0.71);

		/// <summary>
		/// Gets or sets whether scrollbars are shown in the overview control.
		/// </summary>
		public bool ShowScrollbars
		{
			get => showScrollbars;
			set
			{
				showScrollbars = value;
				// Scrollbars appear only when requested and FitAll is off, because in FitAll mode
				// the whole diagram fits inside the viewer.
				var visibility = value && !FitAll
					? ScrollBarVisibility.Visible
					: ScrollBarVisibility.Hidden;
				scrollViewer.HorizontalScrollBarVisibility = scrollViewer.VerticalScrollBarVisibility = visibility;
				Update();
			}
		}

		/// <summary>
		/// Gets or sets whether the whole diagram is fitted into the overview control.
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(false)]
		public bool FitAll
		{
			get => fitAll;
			set
			{
				// Returning early keeps a repeated true from overwriting the saved state with
				// fit-mode values.
				if (fitAll == value)
					return;

				fitAll = value;
				if (fitAll)
				{
					// State is saved before ChangeView and ShowScrollbars=false run, because both
					// of those change the values being saved.
					savedShowScrollbars = showScrollbars;
					savedScaleFactor = scaleFactor;
					savedHorizontalOffset = scrollViewer.HorizontalOffset;
					savedVerticalOffset = scrollViewer.VerticalOffset;
					scrollViewer.ChangeView(0, 0, null);
					ShowScrollbars = false;
					FitScale();
				}
				else
				{
					// Restores the values saved when FitAll was switched on; ShowScrollbars then
					// reapplies the visibility and calls Update.
					scaleFactor = savedScaleFactor;
					scrollViewer.ChangeView(savedHorizontalOffset, savedVerticalOffset, null);
					ShowScrollbars = savedShowScrollbars;
				}
				UpdateViewRect();
				Update();
			}
		}

		/// <summary>
		/// Gets the diagram that is displayed in this Overview control.
		/// </summary>
		public Diagram Document => diagram;

		void OnDiagramLoaded(object sender, RoutedEventArgs e)
		{
			// Size changes of the presenter that hosts the diagram change the visible area, so the
			// view rect, canvas and dimming are refreshed.
			var presenter = Utilities.GetParent<ScrollContentPresenter>(diagram);
			if (presenter != null)
				presenter.SizeChanged += OnPresenterSizeChanged;
		}

		private void OnPresenterSizeChanged(object sender, SizeChangedEventArgs e)
		{
			UpdateViewRect();
			UpdateCanvasSize();
			UpdateDimming();
		}

		/// <summary>
		/// Gets or sets the scaling factor applied to the drawing domain.
		/// </summary>
		[Category("Appearance")]
		[DefaultValue(30.0)]
		public double ScaleFactor
		{
			get => scaleFactor;
			set
			{
				// Clamped to the range 1 to 100, so 150 becomes 100 and 0.5 becomes 1.
				var s = value;
				if (s > 100)
					s = 100;

				if (s < 1)
					s = 1;

				// While FitAll is on, the fit scale stays in effect and the value is kept only for
				// when FitAll is switched off.
				if (fitAll)
				{
					savedScaleFactor = s;
					return;
				}

				scaleFactor = s;
				UpdateViewRect();
				Update();
			}
		}

		/// <summary>
		/// Defines the type of pen used to draw the tracking rectangle.
		/// </summary>
		[Category("Appearance")]
		public Pen TrackingRectPen
		{
			get => trackingRectPen;
			set
			{
				if (ReferenceEquals(trackingRectPen, value))
					return;

				trackingRectPen = value;
				Pen.dmf(trackingRect, value);
				Update();
			}
		}

		/// <summary>
		/// Follows the ShouldSerialize/Reset naming pattern that component-model designers find by
		/// reflection; the pen is serialized only when it differs from the default.
		/// </summary>
		bool ShouldSerializeTrackingRectPen()
		{
			return !defaultTrackingRectPen.Equals(TrackingRectPen);
		}

		void ResetTrackingRectPen()
		{
			// Assigns the result of Clone rather than the static default instance itself.
			TrackingRectPen = defaultTrackingRectPen.Clone();
		}

		/// <summary>
		/// Gets or sets the brush for drawing the dimmed part.
		/// </summary>
		[Category("Appearance")]
		public Brush DimBrush
		{
			get => dimBrush;
			set
			{
				if (dimBrush == null || !dimBrush.Equals(value))
				{
					dimBrush = value;
					dimPath.Fill = value;
					Update();
				}
			}
		}

		void OnDiagramLayoutUpdated(object sender, object args)
		{
			if (diagram == null)
				return;

			// Comparing with the last position avoids rebuilding the dim geometry on every layout
			// pass.
			var p = diagram.gvt;
			if (lastScrollPosition != p)
			{
				lastScrollPosition = p;
				UpdateDimming();
			}

			if (imageInvalid)
			{
				// The flag is cleared before RefreshImage, so an invalidation raised during the
				// refresh marks the image again.
				imageInvalid = false;
				RefreshImage();
			}
		}

		void CanvasLeftButtonDown(PointerRoutedEventArgs e)
		{
			if (diagram == null)
				return;

			// Capturing the pointer keeps move and release events coming to the canvas even when
			// the pointer leaves it.
			canvas.CapturePointer(e.Pointer);
			var p = InteropExtensions.dp(e, canvas);
			dragTool = new ViewDrag(this, p);
			// Applying the start point at once moves the view rectangle to the press position
			// without waiting for a move.
			dragTool.MouseMove(p);
		}

		void CanvasLeftButtonUp(PointerRoutedEventArgs e)
		{
			if (dragTool != null)
			{
				var p = InteropExtensions.dp(e, canvas);
				canvas.ReleasePointerCapture(e.Pointer);
				dragTool.MouseUp(p);
				dragTool = null;
			}
			// Releasing the button also ends any auto-scroll that is running.
			scrollTimer?.Stop();
			scrollTimer = null;
		}

		protected void OnMouseWheel(PointerRoutedEventArgs e)
		{
			// The value from ec is divided by 100 and capped at +1 per event, with no cap on the
			// negative side: 250 gives +1, and -250 gives -2.5. The ScaleFactor setter then clamps
			// the result.
			ScaleFactor += Math.Min(1, InteropExtensions.ec(e, this) / 100d);
		}

		protected void OnMouseMove(PointerRoutedEventArgs e)
		{
			var p = InteropExtensions.dp(e, canvas);
			p = ClampPoint(p);
			dragTool?.MouseMove(p);

			if (autoScroll)
				CheckAutoScroll(e);
		}

		private Point ClampPoint(Point p)
		{
			if (!fitAll)
				return p;

			// Only in FitAll mode is the point passed through Utilities.ers together with the
			// diagram's overview rectangle; otherwise the raw point is used.
			var rect = TransformBounds(diagram.Bounds);
			return Utilities.ers(p, rect);
		}

		private void UpdateDimming()
		{
			if (diagram == null)
			{
				dimPath.Data = null;
				trackingRect.Visibility = Visibility.Collapsed;
			}
			else
			{
				// A GeometryGroup fills with the EvenOdd rule by default, so the visible rectangle
				// inside the diagram rectangle stays unfilled and only the area outside it is
				// dimmed.
				var tr = TransformBounds(diagram.Bounds);
				var r1 = new RectangleGeometry {Rect = tr};
				var tr1 = TransformBounds(VisibleDiagramRect);
				var r2 = new RectangleGeometry {Rect = tr1};
				dimPath.Data = new GeometryGroup {Children = {r1, r2}};
				trackingRect.Visibility = Visibility.Visible;
				Utilities.erv(trackingRect, tr1);
			}
		}

		private void OnDiagramChanged(object sender, EventArgs e)
		{
			Update();
		}

		private void OnCanvasSizeChanged(object sender, SizeChangedEventArgs e)
		{
			Update();
		}

		private void OnViewChanged(object sender, EventArgs e)
		{
			Update();
		}

		private void OnDiagramInvalidated(object sender, EventArgs e)
		{
			imageInvalid = true;
		}

		/// <summary>
		/// Redraws the control.
		/// </summary>
		public void Update()
		{
			// FitScale must run first because canvas size, view rect and image all depend on
			// scaleFactor.
			if (fitAll)
				FitScale();

			UpdateCanvasSize();
			UpdateViewRect();
			RefreshImage();
			UpdateDimming();
		}

		private void FitScale()
		{
			if (!fitAll)
				return;

			if (diagram == null)
				return;

			var a = scrollViewer.ActualWidth;
			var b = scrollViewer.ActualHeight;
			// One pixel is taken from each viewer dimension unless it is already below 1, and a
			// size that is not positive skips fitting.
			a -= a < 1 ? 0 : 1;
			b -= b < 1 ? 0 : 1;
			if (a <= 0 || b <= 0)
				return;

			// scaleFactor is set to 100 first so TransformBounds yields the full-scale size. For
			// example, 800x400 bounds in a 201x101 viewer give ratios of 4 and 4, which makes the
			// scale 25. A diagram smaller than the viewer gives a ratio below 1 and is capped at
			// 100. This path skips the setter's lower bound of 1.
			scaleFactor = 100;
			var r = TransformBounds(diagram.Bounds);
			var aW = r.Width / a;
			var aH = r.Height / b;
			var d = Math.Max(aW, aH);
			scaleFactor = Math.Min(100, 100 / d);
		}

		private Rect GetDiagramRect()
		{
			if (diagram == null)
				return new Rect();

			var h = diagram.ActualHeight;
			var w = diagram.ActualWidth;
			return new Rect(0, 0, w, h);
		}

		private void UpdateViewRect()
		{
			if (diagram == null)
				return;
			// The bottom-right corner is capped at the diagram bounds; if the scroll origin is not
			// above and left of it, the previous view rect is kept.
			var br = Utilities.BottomRight(VisibleDiagramRect);
			if (br.X > diagram.Bounds.Right)
				br.X = diagram.Bounds.Right;
			if (br.Y > diagram.Bounds.Bottom)
				br.Y = diagram.Bounds.Bottom;

			if (diagram.ScrollX >= br.X || diagram.ScrollY >= br.Y)
				return;
			diagramViewRect = Utilities.FromLTRB(diagram.ScrollX, diagram.ScrollY, br.X, br.Y);
			viewRect = TransformBounds(diagramViewRect);
		}

		private void ScrollTo(double a, double b)
		{
			var or = new Point(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);
			var cs = RenderSize;

			var rect = new Rect(or, cs);
			// The control's render area at the current offsets, converted to diagram units, gives
			// the visible span dw and dh.
			var gr = InverseTransformBounds(rect);
			var w = diagram.ActualWidth;
			var h = diagram.ActualHeight;
			var dw = gr.Width;
			var dh = gr.Height;

			if (a >= 0)
			{
				// A value is accepted only if it stays within the far edge plus 1, or moves back
				// toward the origin. With w=1000 and dw=300, values up to 701 pass; negative
				// values are ignored.
				if (a <= w - dw + 1 || a < scrollX)
				{
					scrollX = a;
					if (scrollViewer.HorizontalScrollBarVisibility == ScrollBarVisibility.Visible)
						scrollViewer.ChangeView(a, null, null);
				}
			}

			if (b >= 0 && (b <= h - dh + 1 || b < scrollY))
			{
				scrollY = b;
				if (scrollViewer.VerticalScrollBarVisibility == ScrollBarVisibility.Visible)
					scrollViewer.ChangeView(null, b, null);
			}

			Update();
		}

		private void CheckAutoScroll(PointerRoutedEventArgs e)
		{
			var pt = InteropExtensions.dp(e, canvas);
			var ho = scrollViewer.HorizontalOffset;
			var vo = scrollViewer.VerticalOffset;
			var vw = scrollViewer.ViewportWidth;
			var vh = scrollViewer.ViewportHeight;
			// The scroller's visible region in canvas coordinates; a pointer outside it sets a
			// step on each axis it passes, and a pointer inside stops the timer.
			var or = new Rect(ho, vo, vw, vh);
			var rd = Utilities.PointInRect(pt, or);
			if (!rd)
			{
				scrollDeltaX = scrollDeltaY = 0;
				if (pt.X < or.Left)
					scrollDeltaX = -ScrollStep();

				if (pt.Y < or.Top)
					scrollDeltaY = -ScrollStep();

				if (pt.X > or.Right)
					scrollDeltaX = ScrollStep();

				if (pt.Y > or.Bottom)
					scrollDeltaY = ScrollStep();

				// One immediate tick starts the scrolling without waiting for the timer interval.
				OnScrollTimerTick(this, null);
				if (scrollTimer == null)
				{
					scrollTimer = new DispatcherTimer();
					// This TimeSpan constructor counts ticks, so the interval is 100 ticks, which
					// is 10 microseconds.
					scrollTimer.Interval = new TimeSpan(100);
					scrollTimer.Tick += OnScrollTimerTick;
					scrollTimer.Start();
				}
			}
			else
			{
				if (scrollTimer is DispatcherTimer t)
				{
					t.Stop();
					Update();
				}

				scrollTimer = null;
			}
		}

		private void OnScrollTimerTick(object sender, object e)
		{
			// In FitAll mode the whole diagram is already visible, so timer ticks do nothing.
			if (fitAll)
				return;
			var ho = scrollViewer.HorizontalOffset;
			var vo = scrollViewer.VerticalOffset;
			var vw = scrollViewer.ActualWidth;
			var vh = scrollViewer.ActualHeight;
			var gv = new Rect(ho, vo, vw, vh);
			var gr = TransformBounds(diagram.Bounds);
			var h = scrollX;
			var v = scrollY;
			// An axis advances only if the diagram, in overview pixels, is larger than the
			// scroller's size on that axis.
			if (gv.Width < gr.Width)
				h = scrollX + scrollDeltaX;
			if (gv.Height < gr.Height)
				v = scrollY + scrollDeltaY;

			ScrollTo(h, v);
		}

		private void UpdateCanvasSize()
		{
			if (diagram == null)
				return;
			var b = TransformBounds(diagram.Bounds);
			canvas.Width = b.Width;
			canvas.Height = b.Height;
		}

		private int ScrollStep()
		{
			return 4;
		}

		public Brush Background
		{
			get => scrollViewer.Background;
			set => scrollViewer.Background = value;
		}

		private Matrix GetTransform()
		{
			var r = diagram.Bounds;
			// s combines the measure-unit conversion to WPF points, the diagram zoom percentage
			// and scaleFactor. If the conversion gives 1, zoom is 100 and scaleFactor is 30, then
			// s is 0.3. The translation of -r.X*s maps the bounds' left edge to 0: X=50 gives an
			// offset of -15.
			var s = diagram.MeasureUnit.Convert(1, GraphicsUnit.WpfPoint) * diagram.ZoomFactor / 100 * scaleFactor / 100;
			var m = new Matrix(s, 0, 0, s, -r.X * s, -r.Y * s);
			return m;
		}

		private ScaleTransform GetScaleTransform()
		{
			var s = scaleFactor / 100;
			return new ScaleTransform {ScaleX = s, ScaleY = s};
		}

		private Point TransformPoint(Point point)
		{
			return GetTransform().Transform(point);
		}

		private Rect TransformBounds(Rect rect)
		{
			// Only the two corners are transformed; the Rect(Point, Point) constructor orders them
			// into a normalized rectangle.
			var m = GetTransform();
			var rrt = m.Transform(Utilities.TopLeft(rect));
			var rbr = m.Transform(Utilities.BottomRight(rect));
			return new Rect(rrt, rbr);
		}

		private Matrix GetInverseTransform()
		{
			var inverse = Utilities.eqo(GetTransform());
			return inverse;
		}

		private Point InverseTransformPoint(Point point)
		{
			var inverse = GetInverseTransform();
			return inverse.Transform(point);
		}

		private Rect InverseTransformBounds(Rect r)
		{
			var inverse = GetInverseTransform();
			var rrt = inverse.Transform(Utilities.TopLeft(r));
			var rbr = inverse.Transform(Utilities.BottomRight(r));
			return new Rect(rrt, rbr);
		}

		private Rect TransformToSelf(Rect rect)
		{
			return TransformToVisual(this).TransformBounds(rect);
		}

		private Size OverviewExtent
		{
			get
			{
				if (diagram == null)
					return default;

				var r = TransformBounds(diagram.Bounds);
				// Because the transform moves the bounds' top-left corner to the origin, the right
				// and bottom values equal the scaled width and height.
				return new Size(r.Right, r.Bottom);
			}
		}

		/// <summary>
		/// The contract for a pointer drag on the canvas; the canvas handlers create a ViewDrag on
		/// press and release it on button up.
		/// </summary>
		internal interface IDragTool
		{
			void MouseMove(Point p);
			void MouseUp(Point p);
			void Cancel();
			CoreCursor Cursor { get; }
		}

		internal class ViewDrag : IDragTool
		{
			private Point startPoint;
			private Overview overview;

			public ViewDrag(Overview a, Point b)
			{
				overview = a;
				startPoint = b;
			}

			public virtual void MouseMove(Point a)
			{
				// The new rect is built by epo from the pointer and epq of the current ViewRect;
				// the ViewRect setter then clamps it and scrolls the diagram.
				overview.ViewRect = Utilities.epo(a, Utilities.epq(overview.ViewRect));
			}

			public virtual void MouseUp(Point a)
			{
				MouseMove(a);
			}

			public virtual void Cancel()
			{
				// Cancelling replays the press point, putting the view back where the drag began.
				MouseMove(startPoint);
			}

			public virtual CoreCursor Cursor => Interop.fb();
		}

		internal ScrollContentPresenter ScrollPresenter => Utilities.GetParent<ScrollContentPresenter>(diagram);

		private Rect VisibleDiagramRect
		{
			get
			{
				// Without a hosting presenter, or if the calculation throws, the whole diagram
				// counts as visible.
				if (ScrollPresenter == null)
					return diagram.Bounds;

				try
				{
					var r = new Rect(ScrollPresenter.HorizontalOffset, ScrollPresenter.VerticalOffset, ScrollPresenter.ViewportWidth, ScrollPresenter.ViewportHeight);
					return Utilities.ern(Utilities.eqo(diagram.gwe), r);
				}
				catch (Exception)
				{
					return diagram.Bounds;
				}
			}
		}

		internal Rect ViewRect
		{
			get => viewRect;
			set
			{
				// The right and bottom edges are pulled back first, then the left and top edges
				// win, then the size is capped. With bounds 0 to 300 and X=280, W=50, X becomes
				// 250. The rect is then converted to diagram units and clamped again before it is
				// written to ScrollX and ScrollY.
				if (diagram != null)
				{
					var dr = diagram.Bounds;
					var r = TransformBounds(dr);
					viewRect = value;
					if (viewRect.Right > r.Right)
						viewRect.X = r.Right - viewRect.Width;

					if (viewRect.Bottom > r.Bottom)
						viewRect.Y = r.Bottom - viewRect.Height;

					if (viewRect.Left < r.Left)
						viewRect.X = r.Left;

					if (viewRect.Top < r.Top)
						viewRect.Y = r.Top;

					if (viewRect.Width > r.Width)
						viewRect.Width = r.Width;

					if (viewRect.Height > r.Height)
						viewRect.Height = r.Height;

					diagramViewRect = InverseTransformBounds(viewRect);
					if (diagramViewRect.Right > dr.Right)
						diagramViewRect.X = dr.Right - diagramViewRect.Width;

					if (diagramViewRect.Bottom > dr.Bottom)
						diagramViewRect.Y = dr.Bottom - diagramViewRect.Height;

					if (diagramViewRect.Left < dr.Left)
						diagramViewRect.X = dr.Left;

					if (diagramViewRect.Top < dr.Top)
						diagramViewRect.Y = dr.Top;

					diagram.ScrollX = diagramViewRect.X;
					diagram.ScrollY = diagramViewRect.Y;
				}
			}
		}

		internal Rect TrackingBounds
		{
			set => trackingBounds = value;
		}

		void OnImageAreaSizeChanged(object a, SizeChangedEventArgs b)
		{
			// The image and contentRect always follow the new size of the image area.
			image.Width = contentRect.Width = b.NewSize.Width;
			image.Height = contentRect.Height = image.Height = b.NewSize.Height;
			UpdateDimming();
		}

		void OnHostSizeChanged(object a, SizeChangedEventArgs b)
		{
			// Only the fit scale depends on the host size, so other modes ignore the change.
			if (fitAll)
				Update();
		}

		void OnCanvasPointerPressed(object a, PointerRoutedEventArgs b)
		{
			CanvasLeftButtonDown(b);
		}

		void OnCanvasPointerReleased(object a, PointerRoutedEventArgs b)
		{
			CanvasLeftButtonUp(b);
		}

		void OnCanvasPointerWheelChanged(object a, PointerRoutedEventArgs b)
		{
			OnMouseWheel(b);
		}

		void OnCanvasPointerMoved(object a, PointerRoutedEventArgs b)
		{
			OnMouseMove(b);
		}

		private async void RefreshImage()
		{
			if (diagram == null)
			{
				image.Source = null;
				return;
			}

			// A zero-size diagram is skipped, and an ArgumentException from rendering is
			// swallowed; both leave the current image in place.
			if (diagram.ActualWidth == 0 || diagram.ActualHeight == 0)
				return;

			try
			{
				var scale = scaleFactor / 100;
				// The pixel size uses the diagram's actual size times scaleFactor only, so
				// 1000x600 at scale 30 renders as 300x180.
				var w = (int) (diagram.ActualWidth * scale);
				var h = (int) (diagram.ActualHeight * scale);
				RenderTargetBitmap rb = new RenderTargetBitmap();
				// Because the method is async void, Update carries on to UpdateDimming before this
				// render finishes.
				await rb.RenderAsync(diagram, w, h);
				image.Source = rb;
			}
			catch (ArgumentException)
			{
				// ignore
			}
		}

		/// <summary>
		/// Each tick of the refresh timer runs a full Update.
		/// </summary>
		void OnRefreshTick(object a, object b)
		{
			Update();
		}
	}
}
