/*
 * Draws a ScrollToggleView on a Win2D virtual canvas and flips the view's active state on each
 * pointer press. Element property changes invalidate the canvas. Loading or resizing the canvas
 * starts a 20 ms timer that keeps invalidating it until DrawSession completes a draw and stops the
 * timer. If the canvas is not ready when it loads, a second timer alternates its clear color for a
 * few ticks. The firstDraw flag is set after the first completed draw, so later Loaded events
 * return at once.
 */
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.UI.Xaml;
using System;
using System.ComponentModel;
using Windows.UI.Xaml.Input;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using IxvoTran.Diagramming.Universal;
using IxvoTran.Common.Universal;

namespace IxvoTran.Diagramming.Universal
{
	public class ScrollToggleViewRenderer : VisualElementRenderer<ScrollToggleView, CanvasVirtualControl>
	{
		bool initialDraw;

		/// <summary>
		/// Created lazily and reused, so at most one invalidation timer exists per renderer.
		/// </summary>
		Windows.UI.Xaml.DispatcherTimer blinkTimer;

		/// <summary>
		/// Starts false and is set to true by DrawSession after each completed draw.
		/// </summary>
		bool firstDraw;


		public ScrollToggleViewRenderer()
			: base()
		{
			firstDraw = false;
		}

		/// <summary>
		/// Creates the Win2D virtual control the toggle is drawn on and wires its drawing, loading,
		/// sizing and pointer events.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<ScrollToggleView> e)
		{
			base.OnElementChanged(e);

			if (e.NewElement != null && Control == null)
			{
				var control = new CanvasVirtualControl();
				control.RegionsInvalidated += DrawView;
				control.Loaded += StartAnimation;
				control.SizeChanged += OnSizeChanged;
				control.PointerPressed += PointerPressed;
				SetNativeControl(control);
			}
		}

		void StartAnimation(object s, Windows.UI.Xaml.RoutedEventArgs e)
		{
			if (Control == null || firstDraw)
				return;

			// The short-lived timer runs only when the canvas cannot draw yet. The invalidation
			// timer below starts in either case.
			if (!Control.ReadyToDraw)
			{
				Windows.UI.Color[] colors =
					new Windows.UI.Color[] {
						Windows.UI.Color.FromArgb(0xff, 0xff, 0xff, 0xff),
						Windows.UI.Color.FromArgb(0xff, 0x00, 0x00, 0x00)
					};

				var timer = new Windows.UI.Xaml.DispatcherTimer();
				timer.Interval = new TimeSpan(0, 0, 0, 0, 500);

				bool currIndex = true;
				int ticks = 0;

				timer.Tick += delegate
				{
					if (Control == null)
					{
						timer.Stop();
						timer = null;
						return;
					}

					if (!Control.ReadyToDraw)
					{
						Control.ClearColor = currIndex ? colors[0] : colors[1];
						currIndex = !currIndex;
					}

					// Post-increment means the check fails while ticks is 0 through 3 and passes
					// at 4, so the timer stops after at most five ticks (about 2.5 s), or earlier
					// once the canvas is ready.
					if (Control.ReadyToDraw || ticks++ >= 4)
					{
						timer.Stop();
						timer = null;
					}
				};

				timer.Start();
			}

			if (blinkTimer == null)
				blinkTimer = createTimer();

			if (!blinkTimer.IsEnabled)
				blinkTimer.Start();
		}

		Windows.UI.Xaml.DispatcherTimer createTimer()
		{
			var blinkTimer = new Windows.UI.Xaml.DispatcherTimer();
			// A 20 ms interval gives about 50 invalidations per second until a draw stops the
			// timer.
			blinkTimer.Interval = TimeSpan.FromMilliseconds(20);
			blinkTimer.Tick += delegate { if (Control != null) Control.Invalidate(); };
			return blinkTimer;
		}


		void PointerPressed(object s, PointerRoutedEventArgs e)
		{
			// Any press anywhere on the control toggles the state. The position is not checked.
			if (Element != null)
				Element.IsActive = !Element.IsActive;
		}


		/// <summary>
		/// The bounds argument is ignored. The method only makes sure the invalidation timer exists
		/// and is running.
		/// </summary>
		private void resume(Rectangle bounds)
		{
			var timer = blinkTimer;

			if (timer == null)
				timer = blinkTimer = createTimer();

			if (!blinkTimer.IsEnabled)
				blinkTimer.Start();
		}

		private void DrawView(CanvasVirtualControl sender, CanvasRegionsInvalidatedEventArgs args)
		{
			using (var d = sender.CreateDrawingSession(args.VisibleRegion))
			{
				DrawSession(d);
			}
		}

		private void OnSizeChanged(object sender, Windows.UI.Xaml.SizeChangedEventArgs e)
		{

			resume(Rectangle.Zero);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (Control != null)
				Control.Invalidate();
		}



		private void DrawSession(CanvasDrawingSession e = null)
		{
			if (Control != null)
			{
				// The factory must be a UniversalGraphicsFactory, or the next line fails. Its
				// Canvas is shared state that every renderer sets to its own control before
				// drawing.
				var factory = Xamarin.Forms.DependencyService.Get<IxvoTran.Drawing.IGraphicsFactory>() as IxvoTran.Common.Universal.UniversalGraphicsFactory;
				factory.Canvas = Control;
				var gr = new IxvoTran.Common.Universal.UniversalGraphics((ICanvasResourceCreator)Control);
				gr.Session = e;
				var info = Windows.Graphics.Display.DisplayInformation.GetForCurrentView();
				gr.DpiX = (int)info.LogicalDpi;
				gr.DpiY = (int)info.LogicalDpi;

				// The bounds cover the whole control from its origin, even though the session is
				// limited to the visible region.
				Rectangle bounds = new Rectangle(0, 0, Control.ActualWidth, Control.ActualHeight);

				// Save and Restore around Element.Draw keep the element's changes to the graphics
				// state from lasting past this draw.
				object state = gr.Save();

				Element.Draw(gr, bounds);

				gr.Restore(state);

				// A completed draw ends the repeated invalidation started by StartAnimation,
				// resume or a resize.
				if (blinkTimer != null && blinkTimer.IsEnabled)
				{
					blinkTimer.Stop();
				}

				firstDraw = true;
			}
		}
	}
}
