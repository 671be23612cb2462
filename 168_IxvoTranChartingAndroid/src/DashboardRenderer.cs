using System;

using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

using IGraphics = IxvoTran.Drawing.IGraphics;
using AndroidGraphics = IxvoTran.Common.Android.AndroidGraphics;

namespace IxvoTran.Charting.Android
{
	/// <summary>
	/// Represents an implementation of the <see cref="Dashboard"/> renderer class
	/// for Android based devices.
	/// </summary>
	/// <remarks>
	/// This class inherit the Xamarin.Forms <see cref="VisualElementRenderer{TElement}"/>
	/// class for implementing the platform specific renderer while
	/// providing optimal user interaction and performances.
	/// </remarks>
	public class DashboardRenderer : VisualElementRenderer<Controls.Dashboard>
	{
		private const int InvalidPointerId = -1;

		private int activePointerId = InvalidPointerId;
		private bool isDisposing;
		private readonly GestureDetector gestureDetector;
		private readonly DashboardGestureListener gestureListener;


		/// <summary>
		/// Initializes a new instance of the <see cref="DashboardRenderer"/> class.
		/// </summary>
		/// <param name="context">The application context.</param>
		public DashboardRenderer(Context context) : base(context)
		{
			// Layout views skip OnDraw by default; clearing that flag lets the dashboard paint
			// itself.
			SetWillNotDraw(false);
			// Software layer, so that the canvas operations the shared graphics layer issues are
			// drawn without hardware acceleration.
			SetLayerType(LayerType.Software, null);

			gestureListener = new DashboardGestureListener();
			gestureDetector = new GestureDetector(context, gestureListener);


			// Global setting shared by all renderers; the most recently created renderer's context
			// wins.
			IxvoTran.Common.Android.AndroidGraphicsFactory.Context = Context;
		}


		/// <summary>
		/// Overrides the OnDraw method for drawing the control content.
		/// </summary>
		/// <param name="canvas">The <see cref="Canvas"/> instance
		/// containing the graphics content.</param>
		protected override void OnDraw(Canvas canvas)
		{
			base.OnDraw(canvas);

			AndroidGraphics graphics = new AndroidGraphics(canvas);
			// Images may load asynchronously; the handler invalidates the view so a later draw
			// shows them.
			graphics.ImageReady += OnImageReady;

			IWindowManager wm = Context.GetSystemService("window").JavaCast<IWindowManager>();
			DisplayMetrics metrics = new DisplayMetrics();

			Display d = wm.DefaultDisplay;
			d.GetMetrics(metrics);

			// The dashboard is drawn at the screen's physical density instead of a fixed DPI.
			graphics.DpiX = (int)metrics.DensityDpi;
			graphics.DpiY = (int)metrics.DensityDpi;

			// When DensityDpi reports the default value, DPI is derived from the scale factor
			// instead; a Density of 2.0 gives 2.0 * 160 = 320 DPI.
			if (metrics.DensityDpi == DisplayMetricsDensity.Default)  // 0
			{
				graphics.DpiX = (metrics.Density * DisplayMetrics.DensityDefault);    // 160
				graphics.DpiY = (metrics.Density * DisplayMetrics.DensityDefault);    // 160
			}

			Xamarin.Forms.Rectangle bounds = new Xamarin.Forms.Rectangle(0, 0, Width, Height);

			// The transform the element applies is undone afterwards, so the canvas state is left
			// as it was found.
			object memento = graphics.Save();

			Element.SetTransform(graphics);
			Element.Paint(graphics, bounds);

			graphics.Restore(memento);
		}


		/// <summary>
		/// Overrides the OnElementChanged method for providing
		/// custom rendering per Element changes.
		/// </summary>
		/// <param name="e">The <see cref="ElementChangedEventArgs{TElement}"/> instance
		/// containing the event data for the occuring Element change.</param>
		protected override void OnElementChanged(ElementChangedEventArgs<Controls.Dashboard> e)
		{
			base.OnElementChanged(e);

			// Skips wiring during disposal, so a torn-down renderer does not subscribe to a new
			// element.
			if (isDisposing == false)
			{
				if (e.OldElement is Controls.Dashboard)
				{
					// Unsubscribing first keeps an old dashboard from invalidating this view, and
					// keeps the touch handlers from being attached twice.
					e.OldElement.Repaint -= OnDiagramRepaint;
					this.Touch -= OnTouch;
					this.GenericMotion -= OnGenericMotion;
				}

				if (e.NewElement is Controls.Dashboard)
				{
					gestureListener.Dashboard = e.NewElement;

					e.NewElement.Repaint += OnDiagramRepaint;
					this.Touch += OnTouch;
					this.GenericMotion += OnGenericMotion;
				}
			}
		}

		private void OnImageReady(object sender, EventArgs e)
		{
			if (isDisposing == false)
			{
				(sender as AndroidGraphics).ImageReady -= OnImageReady;
				// Redraws once the image is available; the handler was removed above, so each
				// graphics instance triggers at most one redraw.
				this.Invalidate();
			}
		}

		private void OnDiagramRepaint(object sender, Controls.RepaintEventArgs e)
		{
			if (isDisposing == false)
				this.Invalidate();
		}

		private void OnGenericMotion(object sender, GenericMotionEventArgs e)
		{
			gestureDetector.OnTouchEvent(e.Event);
		}

		private void OnTouch(object sender, TouchEventArgs e)
		{
			MotionEvent motionEvent = e.Event;

			switch (motionEvent.Action)
			{
				case MotionEventActions.Down:
				{
					// Only the first pointer down is tracked; further fingers (PointerDown) are
					// not passed to the dashboard.
					activePointerId = motionEvent.GetPointerId(0);

					int pointerIndex = motionEvent.FindPointerIndex(activePointerId);
					float size = motionEvent.GetSize(pointerIndex);

					Element.HandleTouchDown(activePointerId,
						new Xamarin.Forms.Point(motionEvent.GetX(), motionEvent.GetY()),
						new Xamarin.Forms.Size(size, size),
						(int)motionEvent.EventTime,
						(int)motionEvent.ActionMasked,
						(int)motionEvent.Flags);

					break;
				}

				case MotionEventActions.Cancel:
				case MotionEventActions.Up:
				case MotionEventActions.PointerUp:
				{
					// Chooses the pointer that was lifted. For a plain Up this is always index 0.
					int tempPointerIndex = ((int)motionEvent.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;

					if (motionEvent.GetPointerId(tempPointerIndex) == activePointerId)
					{
						float size = motionEvent.GetSize(tempPointerIndex);

						Element.HandleTouchUp(activePointerId,
							new Xamarin.Forms.Point(motionEvent.GetX(tempPointerIndex), motionEvent.GetY(tempPointerIndex)),
							new Xamarin.Forms.Size(size, size),
							(int)motionEvent.EventTime,
							(int)motionEvent.ActionMasked,
							(int)motionEvent.Flags);
					}

					// Reset even when a different pointer was lifted, so after any release no
					// pointer is tracked until the next Down.
					activePointerId = InvalidPointerId;

					break;
				}

				case MotionEventActions.Move:
				{
					// A Move carries no pointer index, so this is always 0, and moves are passed
					// on only while the first pointer is the tracked one.
					int tempPointerIndex = ((int)motionEvent.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;

					if (motionEvent.GetPointerId(tempPointerIndex) == activePointerId)
					{
						float size = motionEvent.GetSize(tempPointerIndex);

						Element.HandleTouchMove(activePointerId,
							new Xamarin.Forms.Point(motionEvent.GetX(tempPointerIndex), motionEvent.GetY(tempPointerIndex)),
							new Xamarin.Forms.Size(size, size),
							(int)motionEvent.EventTime,
							(int)motionEvent.ActionMasked,
							(int)motionEvent.Flags);
					}

					break;
				}
			}

			// Forward all events to the GestureDetector for long tap
			gestureDetector.OnTouchEvent(motionEvent);
		}


		/// <summary>
		/// Overrides the dispose method for releasing unmanaged/managed resources.
		/// </summary>
		/// <param name="disposing">This parameter is set to true if managed resources
		/// should also be disposed.</param>
		protected override void Dispose(bool disposing)
		{
			// Set before base disposal, so that callbacks fired during teardown do not invalidate
			// the view.
			isDisposing = disposing;
			if (disposing && Element != null)
			{
				Element.Repaint -= OnDiagramRepaint;
				this.Touch -= OnTouch;
				this.GenericMotion -= OnGenericMotion;
			}
			base.Dispose(disposing);
		}
	}
}
