/*
 * Bridges a Diagram element to an Android view. Each Draw builds a graphics wrapper over the
 * canvas, gives it the screen density, lets the diagram set its transform, and asks it to paint
 * the visible part in document coordinates. Raw touch events are split by pointer and forwarded as
 * down, move, up and cancel calls. Every touch is also fed to a gesture detector, whose listener
 * turns long presses into diagram calls. Repaint events and finished image loads both lead to
 * Invalidate, and both are ignored once disposal has begun.
 */
using Android.Content;
using Android.Graphics;
using System;
using Android.Views;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Common.Android;
using Android.Util;
using AGfxFact = IxvoTran.Common.Android.AndroidGraphicsFactory;
using ADisplay = Android.Views.Display;
using IxvoTran.Drawing;
using WindowManager = Android.Views.IWindowManager;
using AGfx = IxvoTran.Common.Android.AndroidGraphics;
using Point = Xamarin.Forms.Point;
using Size = Xamarin.Forms.Size;

namespace IxvoTran.Diagramming.Android
{
	public class DiagramRenderer : VisualElementRenderer<Diagram>
	{
		/// <summary>
		/// Set in Dispose and checked by the callbacks so that late repaint or image events do not
		/// invalidate a view being torn down.
		/// </summary>
		bool isDisposing;
		GestureDetector gestureDetector;
		DiagramGestureListener gestureListener;

		public DiagramRenderer(Context context) : base(context)
		{
			// Custom views skip OnDraw by default, so drawing must be re-enabled for Draw to paint
			// the diagram. Software layering routes all drawing through the CPU canvas the wrapper
			// draws on.
			this.SetWillNotDraw(false);
			this.SetLayerType (LayerType.Software, null);
			gestureListener = new DiagramGestureListener();
			gestureDetector = new GestureDetector(context, gestureListener);

			// The shared graphics factory gets this renderer's context, so diagram code can create
			// Android graphics objects outside a Draw call.
			AGfxFact.Context = context;
		}	
		
		/// <summary>
		/// A fresh wrapper is made per frame. If it fires ImageReady because an image finished
		/// loading, the view is redrawn so that image appears.
		/// </summary>
		public override void Draw(Canvas canvas)
		{
			int saveCount = canvas.Save();

			AGfx gfx = new AGfx(canvas);
			gfx.ImageReady += OnImageReady;

			WindowManager wm = Context.GetSystemService(Context.WindowService).JavaCast<WindowManager>();
			DisplayMetrics metrics = new DisplayMetrics();
			ADisplay display = wm.DefaultDisplay;


#pragma warning disable CS0618 // Type or member is obsolete
			display.GetMetrics (metrics);
#pragma warning restore CS0618 // Type or member is obsolete

#pragma warning disable CS0618 // Type or member is obsolete
			// DPI comes from the display's density bucket. When that reports zero, it is derived
			// from the scale factor against the 160 dpi baseline. For example, Density 2.0 gives
			// 320.
			gfx.DpiX = (int)metrics.DensityDpi;
			gfx.DpiY = (int)metrics.DensityDpi;
#pragma warning restore CS0618 // Type or member is obsolete
#pragma warning disable CS0618 // Type or member is obsolete
			if (metrics.DensityDpi == 0)
			{
				gfx.DpiX = (metrics.Density * 160.0f);
				gfx.DpiY = (metrics.Density * 160.0f);
			}
#pragma warning restore CS0618 // Type or member is obsolete


			// The diagram sets its zoom and scroll transform before the canvas rectangle is
			// converted. The conversion then yields the document-space area actually on screen,
			// which becomes both the clip for drawing and the visible rectangle in the options.
			Element.SetTransform(gfx);
			Xamarin.Forms.Rectangle bounds = new Xamarin.Forms.Rectangle(0, 0, canvas.Width, canvas.Height);
			bounds = IxvoTran.Utilities.DeviceToDoc(gfx, bounds);

			IxvoTran.Diagramming.RenderOptions options = new RenderOptions();
			options.VisibleRect = bounds;
			options.EnableEffects = true;
			options.EnableAnchors = true;

			Element.Draw (gfx, options, bounds);

			canvas.Restore ();

			// The base view draws after the diagram and after the canvas state is restored, so the
			// diagram's transform does not affect it.
			base.Draw(canvas);
		}

		/// <summary>
		/// Each wrapper notifies at most once: the handler unsubscribes before requesting a redraw,
		/// and the redraw creates a new wrapper.
		/// </summary>
		void OnImageReady(object sender, EventArgs e)
		{
			if (isDisposing)
				return;

			(sender as AndroidGraphics).ImageReady -= OnImageReady;
			this.Invalidate();
		}

		/// <summary>
		/// The base handler runs first. Handlers move from the old element to the new one, so touch
		/// and repaint events are not attached twice when the element is swapped.
		/// </summary>
		protected override void OnElementChanged(ElementChangedEventArgs<Diagram> e)
		{
            base.OnElementChanged(e);

			if (isDisposing)
				return;

            if (e.OldElement != null)
            {
                e.OldElement.Repaint -= OnDiagramRepaint;
                this.Touch -= OnTouch;
                this.GenericMotion -= OnGenericMotion;
            }

            if (e.NewElement != null)
            {
                // The long-press listener targets whichever diagram is current.
                gestureListener.Diagram = e.NewElement;

                e.NewElement.Repaint += OnDiagramRepaint;
                this.Touch += OnTouch;
                this.GenericMotion += OnGenericMotion;
            }
        }

        void OnTouch(object sender, TouchEventArgs e)
        {
            // ActionMasked strips the pointer index bits, so secondary-finger down and up events
            // reach the same cases as the first finger.
            switch (e.Event.ActionMasked)
            {
                // mouse down
                case MotionEventActions.Down:
                case MotionEventActions.PointerDown:
                    // For down and up events, ActionIndex names the pointer that changed. Its
                    // stable pointer id is what the diagram uses to match later moves and ups.
                    int pid = e.Event.ActionIndex;
                    var pointerId = e.Event.GetPointerId(pid);
                    // The touch size is passed as both width and height of the contact area.
                    var size = e.Event.GetSize(pid);

                    Element.HandleTouchDown(
                        pointerId,
                        new Xamarin.Forms.Point(e.Event.GetX(pid), e.Event.GetY(pid)),
                        new Xamarin.Forms.Size(size, size),
                        (int)e.Event.EventTime,
                        (int)e.Event.ActionMasked,
                        (int)e.Event.Flags);

                    e.Handled = true;
                    break;

                // mouse move
                case MotionEventActions.Move:
                    // One move event carries the positions of every finger that is down, so each
                    // pointer is reported separately under its own id.
                    for (int i = 0; i < e.Event.PointerCount; i++)
                    {
                        var id = e.Event.GetPointerId(i);
                        var pressure = e.Event.GetSize(i);

                        Element.HandleTouchMove(
                            id,
                            new Xamarin.Forms.Point(e.Event.GetX(i), e.Event.GetY(i)),
                            new Size(pressure, pressure),
                            (int)e.Event.EventTime,
                            (int)e.Event.ActionMasked,
                            (int)e.Event.Flags);
                    }
                    e.Handled = true;
                    break;

                // mouse up
                case MotionEventActions.Up:
                case MotionEventActions.PointerUp:
                    var pid1 = e.Event.ActionIndex;
                    var pointerId1 = e.Event.GetPointerId(pid1);
                    var pressure1 = e.Event.GetSize(pid1);

                    Element.HandleTouchUp(
                        pointerId1,
                        new Xamarin.Forms.Point(e.Event.GetX(pid1), e.Event.GetY(pid1)),
                        new Size(pressure1, pressure1),
                        (int)e.Event.EventTime,
                        (int)e.Event.ActionMasked,
                        0);

                    e.Handled = true;
                    break;

                case MotionEventActions.Cancel:
                    var pid2 = e.Event.ActionIndex;
                    var pointerId2 = e.Event.GetPointerId(pid2);
                    var pressure2 = e.Event.GetSize(pid2);
                    Element.HandleTouchCancel(
                        pointerId2,
                        new Xamarin.Forms.Point(e.Event.GetX(pid2), e.Event.GetY(pid2)),
                        new Size(pressure2, pressure2),
                        (int)e.Event.EventTime,
                        (int)e.Event.ActionMasked,
                        0);

                    e.Handled = true;
                    break;
            }

            // Every touch, handled or not, also reaches the gesture detector, which is the only
            // route by which long presses are detected.
            this.gestureDetector.OnTouchEvent(e.Event);
        }

        /// <summary>
        /// Generic motion events, such as mouse or stylus movement, only reach the gesture
        /// detector, not the diagram's touch handlers.
        /// </summary>
        void OnGenericMotion(object sender, GenericMotionEventArgs e)
        {
            this.gestureDetector.OnTouchEvent(e.Event);
        }

		void OnDiagramRepaint(object sender, RepaintEventArgs e)
		{
			if (isDisposing)
				return;

			Invalidate ();
		}

		/// <summary>
		/// The repaint handler is detached from the element here. The isDisposing flag covers
		/// events that are already queued.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this.isDisposing = disposing;
			if (disposing && Element != null)
				Element.Repaint -= OnDiagramRepaint;
			base.Dispose(disposing);
		}

        /// <summary>
        /// Multiplies the diagram's zoom by the pinch scale on each step, and cancels any drag in
        /// progress when the zoom actually changed.
        /// </summary>
        class ScaleListener : ScaleGestureDetector.SimpleOnScaleGestureListener
        {
            readonly DiagramRenderer view;
            double savedZoom;

            public ScaleListener(DiagramRenderer view)
            {
                this.view = view;
            }

            public override bool OnScale(ScaleGestureDetector detector)
            {
                var diagram = view.Element;
                if (diagram == null)
                    return false;
                savedZoom = view.Element.ZoomFactor;
                view.Element.ZoomFactor *= detector.ScaleFactor;
                if (savedZoom != view.Element.ZoomFactor)
                    view.Element.CancelDrag();

                return true;
            }
        }
	}

	/// <summary>
	/// Turns the gesture detector's long-press callback into a long-press call on the assigned
	/// diagram. It does nothing while no diagram is set.
	/// </summary>
	class DiagramGestureListener : GestureDetector.SimpleOnGestureListener
	{
		public Diagram Diagram { get; set; }

		public override void OnLongPress(MotionEvent e)
		{
			if (Diagram != null)
			{
				// The pointer index is taken from the action's index bits. For example, index bits
				// of 1 select the second finger's id and size. The coordinates come from the first
				// pointer.
				int index = ((int)e.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;

                var pressure = e.GetSize(index);
                Diagram.HandleLongPress(e.GetPointerId(index), new Point (e.GetX(), e.GetY()), new Size(pressure, pressure), (int)e.EventTime, (int)e.ActionMasked, (int)e.Flags);
            }

			base.OnLongPress(e);
		}
	}
}
