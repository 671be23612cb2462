/*
 * Hosts a dashboard element on a Win2D CanvasVirtualControl on UWP. Repaint requests from the
 * element, size changes and loading start a 10 ms timer that invalidates the canvas until Win2D
 * raises RegionsInvalidated; DrawRegions then paints the element through a UniversalGraphics and
 * stops the timer. Presses, moves and releases of one tracked pointer go to the element's touch
 * handlers, and pointer input is also fed to a gesture recognizer set for hold gestures. While the
 * canvas is not yet ready on first load, its clear color blinks between two colors.
 */
#nullable disable

namespace IxvoTran.Charting.Universal
{
	using System;

	using Windows.UI;
	using Windows.UI.Xaml;
	using Windows.UI.Input;
	using Windows.UI.Xaml.Input;
	using Windows.UI.Core;

	using Microsoft.Graphics.Canvas;
	using Microsoft.Graphics.Canvas.UI;
	using Microsoft.Graphics.Canvas.UI.Xaml;

	using Xamarin.Forms;
	using Xamarin.Forms.Platform.UWP;

	using IxvoTran.Common.Universal;
	using IxvoTran.Drawing;
	using IxvoTran.Charting.Controls;

	// manages control lifetime and invalidation

	public class DashboardRenderer : VisualElementRenderer<Controls.Dashboard, CanvasVirtualControl>
	{
		/// <summary>
		/// The gesture recognizer is set for hold gestures from touch and mouse only;
		/// canvasInitialized starts false so the first Loaded may run the startup blink.
		/// </summary>
		public DashboardRenderer()
		{
			gestureRecognizer = new Windows.UI.Input.GestureRecognizer();
			gestureRecognizer.GestureSettings =
				GestureSettings.Hold |
				GestureSettings.HoldWithMouse;

			canvasInitialized = false;
		}

		/// <summary>
		/// Creates the Win2D virtual control the dashboard is drawn on and wires its drawing,
		/// loading, sizing and pointer events, and the dashboard's repaint requests.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<Controls.Dashboard> e)
		{
			base.OnElementChanged(e);

			// Detaching the old element's Repaint keeps a replaced element from invalidating this
			// renderer.
			if (e.OldElement != null)
				e.OldElement.Repaint -= ElementInvalidated;

			if (e.NewElement != null)
			{
				// The native control is created once; later element changes reuse it and its
				// handlers.
				if (this.Control == null)
				{
					var control = new CanvasVirtualControl();
					control.RegionsInvalidated += OnRegionsInvalidated;
					control.Loaded += ControlLoaded;
					control.SizeChanged += ControlSizeChanged;
					control.PointerPressed += ControlPointerPressed;
					control.PointerMoved += ControlPointerMoved;
					control.PointerReleased += ControlPointerReleased;
					SetNativeControl(control);
				}

				e.NewElement.Repaint += ElementInvalidated;
			}
		}

		private void ControlLoaded(object sender, RoutedEventArgs e)
		{
            // The blink runs only if nothing has been drawn yet and Win2D is not ready to draw.
            if (this.Control != null
                && false == canvasInitialized
                && false == this.Control.ReadyToDraw)
            {
                var colorSwitcher = new DispatcherTimer();
                colorSwitcher.Interval = new TimeSpan(0, 0, 0, 0, 500);

                var colors = new global::Windows.UI.Color[]
                {
                    Windows.UI.Color.FromArgb(255, 255, 255, 255),
                    Windows.UI.Color.FromArgb(255, 0, 0, 0)
                };

                bool initClr = true;
                int count = 0;
                // Each 500 ms tick flips initClr and picks a color: starting from true, tick 1
                // gives black, tick 2 white, and so on; it stops after 4 ticks (about 2 s) or as
                // soon as the control is ready.
                colorSwitcher.Tick += (object timerSender, object args) =>
                {
                    if (!this.Control.ReadyToDraw)
                    {
                        this.Control.ClearColor =
                            (initClr = !initClr)
                                ? colors[0]
                                : colors[1];

                        if (++count >= 4)
                            colorSwitcher.Stop();
                    }
                    else
                        colorSwitcher.Stop();
                };

                colorSwitcher.Start();
            }

			// Starting the invalidation timer on load asks for a first frame even before any
			// Repaint arrives.
			if (this.timer == null)
				this.timer = CreateInvalidationTimer();

			if (false == this.timer.IsEnabled)
				this.timer.Start();
		}

		private DispatcherTimer CreateInvalidationTimer()
		{
			var timer = new DispatcherTimer()
			{
				Interval = new System.TimeSpan(0, 0, 0, 0, 10)
			};
			// Invalidate repeats every 10 ms until DrawRegions stops the timer.
			timer.Tick += (sender, e) =>
			{
				if (this.Control != null)
				{
					this.Control.Invalidate();
				}
			};

			return timer;
		}

		private void ControlPointerPressed(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			// The most recently pressed pointer becomes the tracked one, replacing any earlier
			// one.
			this.pointerId = (int)e.Pointer.PointerId;

			PointerPoint ppt = e.GetCurrentPoint(this);
			// The position is relative to this renderer, the size is the contact rectangle, and
			// the last two arguments are always zero.
			this.Element.HandleTouchDown(this.pointerId,
												ppt.Position.ToPoint(),
												new Xamarin.Forms.Size(ppt.Properties.ContactRect.Width, ppt.Properties.ContactRect.Height),
												(int)ppt.Timestamp, (int)0, (int)0);

			try
			{
				// An ArgumentException from the recognizer is swallowed, so the press still
				// reaches the element.
				this.gestureRecognizer.ProcessDownEvent(ppt);
			}
			catch (ArgumentException e_)
			{
			}
		}

		private void ControlPointerMoved(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
			if ((int)e.Pointer.PointerId == this.pointerId)
			{
				PointerPoint ppt = e.GetCurrentPoint(this);
				this.Element.HandleTouchMove(this.pointerId,
													ppt.Position.ToPoint(),
													new Xamarin.Forms.Size(ppt.Properties.ContactRect.Width, ppt.Properties.ContactRect.Height),
													(int)ppt.Timestamp, (int)0, (int)0);
			}

			// Intermediate points go to the recognizer for every pointer, tracked or not.
			this.gestureRecognizer.ProcessMoveEvents(e.GetIntermediatePoints(this));
		}

		private void ControlPointerReleased(object sender, Windows.UI.Xaml.Input.PointerRoutedEventArgs e)
		{
            if ((int)e.Pointer.PointerId == this.pointerId)
            {
                PointerPoint ppt = e.GetCurrentPoint(this);
                this.Element.HandleTouchUp(this.pointerId,
													ppt.Position.ToPoint(),
													new Xamarin.Forms.Size(ppt.Properties.ContactRect.Width, ppt.Properties.ContactRect.Height),
													(int)ppt.Timestamp, (int)0, (int)0);
                // Resetting to NoPointer ignores further moves until the next press.
                this.pointerId = -1;
            }

			this.gestureRecognizer.ProcessUpEvent(e.GetCurrentPoint(this));
		}

		private void ElementInvalidated(object sender, RepaintEventArgs e)
		{
			Xamarin.Forms.Rectangle r = e.InvalidRect;
			// An empty rectangle is passed on as Rectangle.Zero.
			if (r.IsEmpty)
			{
				Invalidate(Xamarin.Forms.Rectangle.Zero);
				return;
			}

			Invalidate(e.InvalidRect);
		}

		private void ControlSizeChanged(object sender, SizeChangedEventArgs e)
		{
			// A resize asks for a full redraw through the same timer.
			Invalidate(Xamarin.Forms.Rectangle.Zero);
		}

		/// <summary>
		/// Lazily creates and starts the invalidation timer; requests made while a draw is running
		/// are dropped.
		/// </summary>
		private void Invalidate(Xamarin.Forms.Rectangle rect)
		{
			if (drawRequestedByFramework)
				return;

			if (this.timer == null)
				this.timer = CreateInvalidationTimer();

			if (false == this.timer.IsEnabled)
				this.timer.Start();
		}

        private void OnRegionsInvalidated(CanvasVirtualControl sender, CanvasRegionsInvalidatedEventArgs args)
		{
			// The drawing session covers only the visible region and is disposed after painting.
			using (var cds = sender.CreateDrawingSession(args.VisibleRegion))
			{
                DrawRegions(args.VisibleRegion.ToRect(), cds);
			}
        }

        /// <summary>
        /// Paints the whole control, not just the given region: an 800 by 600 canvas gives
        /// activeRect (0, 0, 800, 600).
        /// </summary>
        private void DrawRegions(Xamarin.Forms.Rectangle rect, global::Microsoft.Graphics.Canvas.CanvasDrawingSession cds = null)
        {
            var canvas = this.Control;
            if (canvas == null)
                return;

            double x = 0d, y = 0d;
            double w = canvas.ActualWidth, h = canvas.ActualHeight;

            var activeRect = new Xamarin.Forms.Rectangle(x, y, w, h);

            // While this is set, Invalidate calls raised from inside Paint return without starting
            // the timer.
            drawRequestedByFramework = true;

            // The shared graphics factory from DependencyService is pointed at this canvas before
            // painting.
            var agf = Xamarin.Forms.DependencyService.Get<IGraphicsFactory>() as UniversalGraphicsFactory;
            agf.Canvas = canvas;

            var g = new UniversalGraphics(canvas);
            g.Session = cds;

            var displayInfo = global::Windows.Graphics.Display.DisplayInformation.GetForCurrentView();
            // Both DPI axes use the view's logical DPI, truncated to int.
            g.DpiX = (int)displayInfo.LogicalDpi;
            g.DpiY = (int)displayInfo.LogicalDpi;

            // Save and Restore keep the element's transform from outlasting this paint.
            var s = g.Save();
            this.Element.SetTransform(g);
            this.Element.Paint(g, activeRect);
            g.Restore(s);

            // A frame was drawn, so polling stops until the next request.
            if (timer.IsEnabled)
                this.timer.Stop();

            drawRequestedByFramework = false;
            // Marks the canvas as drawn, so a later Loaded skips the blink.
            canvasInitialized = true;

            // Clip layers left open by painting are popped and disposed.
            while (g.ActiveClipLayers.Count > 0)
            {
                var clip = g.ActiveClipLayers.Pop();
                clip.Dispose();
            }
        }

		private bool drawRequestedByFramework;
		private DispatcherTimer timer;
		private const int NoPointer = -1;
		private Windows.UI.Input.GestureRecognizer gestureRecognizer;
		private bool canvasInitialized;
		/// <summary>
		/// NoPointer (-1) means no pointer is being tracked.
		/// </summary>
		private int pointerId = NoPointer;
    }
}
