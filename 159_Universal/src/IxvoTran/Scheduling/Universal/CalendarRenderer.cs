/*
 * Hosts a Calendar element on a Win2D CanvasVirtualControl. Repaint requests from the element and
 * size changes never draw directly. Instead they start a 10 ms DispatcherTimer whose ticks
 * invalidate the canvas. The canvas's RegionsInvalidated callback then paints the element through
 * UniversalGraphics and stops the timer. Pointer presses, moves and releases of one tracked
 * pointer are forwarded to the element as touch events, and every pointer event is also fed to a
 * GestureRecognizer that reports holds as long presses. Element.Update is called in draws until
 * the first draw completes.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using Windows.UI.Input;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using Size = Xamarin.Forms.Size;
using Color = Windows.UI.Color;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.ApplicationModel.Core;
using Windows.Foundation;
using Windows.Graphics.Display;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using IxvoTran.Common.Universal;
using IxvoTran.Drawing;
using DateTime = System.DateTime;
using Environment = System.Environment;
using EventHandler = System.EventHandler;
using Math = System.Math;
using Point = Xamarin.Forms.Point;
using Rectangle = Xamarin.Forms.Rectangle;
using GestureRecognizer = Windows.UI.Input.GestureRecognizer;
using VirtualKeyModifiers = Windows.System.VirtualKeyModifiers;


namespace IxvoTran.Scheduling.Universal
{
	public class CalendarRenderer : VisualElementRenderer<Calendar, CanvasVirtualControl>
	{
		bool canceled;
		/// <summary>
		/// Set while DrawRegion runs so that repaint requests raised by painting are dropped
		/// instead of restarting the timer.
		/// </summary>
		bool ignoreInvalidations;

    /// <summary>
    /// Shared tick timer, created on first need by Control_Loaded or Invalidate and stopped at the
    /// end of each draw.
    /// </summary>
    DispatcherTimer timer;
		Rectangle clippingRect = Rectangle.Zero;
    /// <summary>
    /// Marks that no pointer is tracked; it is also the id passed with long presses.
    /// </summary>
    private const int NotInitialized = -1;
    int touchId = NotInitialized;
    bool touchDown;
		Windows.UI.Input.GestureRecognizer gestures;
		/// <summary>
		/// False until the first draw completes; until then Control_Loaded still acts and each draw
		/// calls Element.Update.
		/// </summary>
		bool initializedTouches;

    public CalendarRenderer()
    {
      // Only hold gestures, for touch and mouse, are enabled, so Holding is the one recognizer
      // event used.
      gestures = new GestureRecognizer();
      gestures.GestureSettings =
        GestureSettings.HoldWithMouse |
        GestureSettings.Hold;
      initializedTouches = false;
    }

    /// <summary>
    /// Makes the virtual canvas on the first element and wires its draw, load, size, pointer and
    /// hold handlers; the element's repaints move from the old element to the new one.
    /// </summary>
    protected override void OnElementChanged(ElementChangedEventArgs<Calendar> e)
    {
      base.OnElementChanged(e);

      // Unsubscribing keeps a replaced element from requesting repaints on this renderer.
      if (e.OldElement != null)
        e.OldElement.Repaint -= OnCanvasRegionsInvalidated;

      if (e.NewElement != null)
      {
        // The canvas, its handlers and the Holding subscription are created once, and later
        // elements reuse them.
        if (Control == null)
        {
          var control = new CanvasVirtualControl();
          control.RegionsInvalidated += VirtualCanvas_RegionsInvalidated;
          control.Loaded += Control_Loaded;
          control.SizeChanged += OnSizeChanged;
          control.PointerPressed += OnCanvasPointerPressed;
          control.PointerMoved += OnCanvasPointerMoved;
          control.PointerReleased += OnCanvasPointerReleased;
          control.PointerCanceled += OnCanvasPointerCanceled;
          control.PointerCaptureLost += OnCanvasPointerCanceled;
          control.PointerWheelChanged += OnCanvasPointerWheelChanged;
          gestures.Holding += OnGestureHolding;
          SetNativeControl(control);
        }

        e.NewElement.Repaint += OnCanvasRegionsInvalidated;
      }
    }

    /// <summary>
    /// Does nothing once a draw has completed. While Win2D is not ready to draw, a separate 500 ms
    /// timer flips the clear color between opaque black and opaque white, starting with black. It
    /// stops when the canvas is ready, or at the latest on the fifth tick: counter is tested as
    /// 0,1,2,3,4 and 4 &gt;= 4 stops it.
    /// </summary>
    void Control_Loaded(object sender, RoutedEventArgs e)
    {
      if (Control == null || initializedTouches)
        return;

      if (!initializedTouches && !Control.ReadyToDraw)
      {
        var timer = new DispatcherTimer()
        {
          Interval = TimeSpan.FromMilliseconds(500)
        };
        var colors = new Color[]
        {
          Color.FromArgb(255, 255, 255, 255),
          Color.FromArgb(255, 0, 0, 0)
        };
        bool white = true;
        int counter = 0;
        timer.Tick += (s, args) =>
        {
          white = !white;
          if (white)
            Control.ClearColor = colors[0];
          else
            Control.ClearColor = colors[1];

          if (Control.ReadyToDraw || counter++ >= 4)
            timer.Stop();
        };
        timer.Start();
      }

      // Starting the shared timer guarantees an invalidation, and so a first draw, once the canvas
      // is loaded.
      if (this.timer == null)
				this.timer = CreateTickTimer();

			if (!this.timer.IsEnabled)
				this.timer.Start();
		}

		/// <summary>
		/// The 10 ms timer keeps invalidating the whole canvas every tick until DrawRegion stops
		/// it, so a requested repaint is retried until a draw actually happens.
		/// </summary>
		private DispatcherTimer CreateTickTimer()
		{
			var timer = new DispatcherTimer()
			{
				Interval = TimeSpan.FromMilliseconds(10),
			};

			timer.Tick += this.OnTimerTick;
			return timer;
		}

		private void OnTimerTick(object sender, object e)
		{
			if (this.Control != null)
				this.Control.Invalidate();
		}

		/// <summary>
		/// The long press carries NotInitialized as id, an empty size and zero for the remaining
		/// values; only the hold position is taken from the recognizer.
		/// </summary>
		private void OnGestureHolding(GestureRecognizer sender, HoldingEventArgs args)
    {
      if (Element != null)
        Element.HandleLongPress(NotInitialized, args.Position.ToPoint(),
          new Size(),
          0, 0, 0);
    }

    private void OnCanvasPointerPressed(object sender, PointerRoutedEventArgs e)
    {
      // The pressed pointer becomes the tracked touch when no tracked touch is down; move and up
      // events from other pointers are not forwarded.
      if (e.Pointer.PointerId is uint id && !this.touchDown)
      {
        this.touchId = (int)id;
        this.touchDown = true;
        // Captured, so the release reaches the canvas even when it happens off the canvas.
        Control.CapturePointer(e.Pointer);

        // Position is relative to this renderer, the contact rectangle becomes the touch size, and
        // the timestamp is cast to int.
        PointerPoint point = e.GetCurrentPoint(this);
        Element.HandleTouchDown(touchId, point.Position.ToPoint(),
          new Size(point.Properties.ContactRect.Width, point.Properties.ContactRect.Height),
          (int)point.Timestamp, 0, 0);
      }

      // Every press, tracked or not, goes to the recognizer so it can detect holds; an
      // ArgumentException from it is discarded.
      try
      {
        gestures.ProcessDownEvent(e.GetCurrentPoint(this));
      }
      catch (ArgumentException ae)
      {
      }
    }

    private void OnCanvasPointerMoved(object sender, PointerRoutedEventArgs e)
    {
      // Only the tracked pointer's moves reach the element; a uint id compared with -1 is widened,
      // so it never matches when nothing is tracked.
      if (e.Pointer.PointerId is uint id)
        if (id == touchId)
        {
          PointerPoint point = e.GetCurrentPoint(this);
          this.Element.HandleTouchMove(touchId, point.Position.ToPoint(),
            new Size(point.Properties.ContactRect.Width, point.Properties.ContactRect.Height),
            (int)point.Timestamp, 0, 0);
        }

      // All intermediate points of any pointer are passed to the recognizer.
      gestures.ProcessMoveEvents(e.GetIntermediatePoints(this));
    }

    private void OnCanvasPointerReleased(object sender, PointerRoutedEventArgs e)
    {
      if (e.Pointer.PointerId is uint id)
      {
        if (id == touchId)
        {
          PointerPoint point = e.GetCurrentPoint(this);

          this.Element.HandleTouchUp(touchId, point.Position.ToPoint(),
            new Size(point.Properties.ContactRect.Width, point.Properties.ContactRect.Height),
            (int)point.Timestamp, 0, 0);
          // Tracking is reset only when the tracked pointer is released.
          touchId = NotInitialized;
          touchDown = false;
        }
      }

      // Every release is passed to the recognizer, tracked pointer or not.
      gestures.ProcessUpEvent(e.GetCurrentPoint(this));
    }

    private void OnCanvasPointerCanceled(object sender, PointerRoutedEventArgs e)
    {
      // A tracked pointer that is canceled or loses its capture is released too, so the next
      // press is tracked again.
      if (e.Pointer.PointerId is uint id && id == touchId)
      {
        touchId = NotInitialized;
        touchDown = false;
      }
    }

    private void OnCanvasPointerWheelChanged(object sender, PointerRoutedEventArgs e)
    {
      if (e.Pointer.PointerId is uint id)
      {
        // The wheel pointer becomes the tracked id only while no touch is down, so a touch in
        // progress keeps receiving its moves and release.
        if (!this.touchDown)
          this.touchId = (int)id;

        PointerPoint point = e.GetCurrentPoint(this);
        // The element gets the wheel pointer's own id and the raw MouseWheelDelta, even while a
        // touch keeps the tracked id.
        Element.HandleWheelChange((int)id, point.Position.ToPoint(),
          new Size(point.Properties.ContactRect.Width, point.Properties.ContactRect.Height),
          (int)point.Timestamp,
          point.Properties.MouseWheelDelta);
      }

      try
      {
        gestures.ProcessMouseWheelEvent(e.GetCurrentPoint(this),
          (e.KeyModifiers & VirtualKeyModifiers.Shift) != 0,
          (e.KeyModifiers & VirtualKeyModifiers.Control) != 0);
      }
      catch (ArgumentException ae) { }
    }

    /// <summary>
    /// Both branches end in Invalidate, which redraws the whole canvas whatever rectangle it is
    /// given.
    /// </summary>
    private void OnCanvasRegionsInvalidated(object sender, RepaintEventArgs e)
    {
      Rectangle invalidRect = e.InvalidRect;
      if (invalidRect.IsEmpty)
        this.Invalidate(Rectangle.Zero);
      else
        this.Invalidate(e.InvalidRect);
    }

    private void OnSizeChanged(object sender, SizeChangedEventArgs args)
    {
      this.Invalidate(Rectangle.Zero);
    }

    /// <summary>
    /// Requests a draw by starting the tick timer rather than invalidating the canvas at once.
    /// Requests are dropped while DrawRegion is painting.
    /// </summary>
    void Invalidate(Rectangle region)
    {
			if (this.ignoreInvalidations)
				return;

			if (this.timer == null)
        this.timer = this.CreateTickTimer();

      if (!this.timer.IsEnabled)
        this.timer.Start();
		}

    /// <summary>
    /// Win2D calls this after an invalidation. One session covers the visible region, is disposed
    /// after DrawRegion, and its antialiasing follows the element's EnableAntialiasing.
    /// </summary>
    private void VirtualCanvas_RegionsInvalidated(CanvasVirtualControl sender, Microsoft.Graphics.Canvas.UI.Xaml.CanvasRegionsInvalidatedEventArgs args)
    {
      using (var session = sender.CreateDrawingSession(args.VisibleRegion))
      {
        session.Antialiasing = this.Element.EnableAntialiasing ? CanvasAntialiasing.Antialiased : CanvasAntialiasing.Aliased;

        DrawRegion(args.VisibleRegion.ToRect(), session);
      }
    }

		/// <summary>
		/// Paint always gets the canvas's full actual size as its client rectangle, whatever rect
		/// is passed.
		/// </summary>
		private void DrawRegion(Rectangle rect, CanvasDrawingSession canvasSession = null)
		{
      var canvasCtrl = this.Control;
			if (canvasCtrl == null)
				return;
			this.ignoreInvalidations = true;
      // The shared graphics factory is pointed at this canvas before painting.
      var factory = Xamarin.Forms.DependencyService.Get<IxvoTran.Drawing.IGraphicsFactory>() as IxvoTran.Common.Universal.UniversalGraphicsFactory;
      factory.Canvas = canvasCtrl;
                
      var graphics = new UniversalGraphics(canvasCtrl);
      graphics.Session = canvasSession;
      // Both DPI values come from the view's logical DPI, truncated to int, e.g. 96 at 100%
      // scaling.
      var dpiInfo = DisplayInformation.GetForCurrentView();
      graphics.DpiX = (int)dpiInfo.LogicalDpi;
      graphics.DpiY = (int)dpiInfo.LogicalDpi;
      Rectangle clientRect = new Rectangle(0.0, 0.0,
        canvasCtrl.ActualWidth, canvasCtrl.ActualHeight);
      // Saving before SetTransform and restoring after Paint keeps the element's transform from
      // carrying into the next draw.
      object gState = graphics.Save();
      this.Element.SetTransform(graphics);

      if (!this.initializedTouches)
        this.Element.Update();

      this.Element.Paint(graphics, clientRect);
      graphics.Restore(gState);

			// Stopping the timer ends the 10 ms retry loop; a repaint requested after this starts
			// it again.
			if (this.timer.IsEnabled)
      	this.timer.Stop();
			this.ignoreInvalidations = false;
			this.initializedTouches = true;
		}
  }
}
