/*
 * Draws a scroll bar through the shared ScrollBarView and turns pointer input into scrolling.
 * Hovering shows the bar and leaving fades it out. Dragging the thumb passes the pointer's offset
 * within the thumb, along with its grab offset, to ScrollThumb. Tapping outside the thumb steps
 * the value by 10 toward the tap. On API 26 and later a drag requests pointer capture, and the
 * captured relative movements are added up into an absolute position so the drag continues past
 * the view's edges.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AGfx = IxvoTran.Common.Android.AndroidGraphics;
using AColor = global::Android.Graphics.Color;
using AGfxFact = IxvoTran.Common.Android.AndroidGraphicsFactory;
using AGfxFound = IxvoTran.Common.Android.AndroidUtilities;
using APen = IxvoTran.Drawing.Pen;
using ABrush = IxvoTran.Drawing.Brush;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using IxvoTran.Diagramming;
using IxvoTran.Common.Android;
using Point = Xamarin.Forms.Point;

namespace IxvoTran.Diagramming.Android
{
    class ScrollBarViewRenderer : VisualElementRenderer<ScrollBarView>
    {
        /// <summary>
        /// Id of the finger that pressed the thumb, or -1 when none is tracked.
        /// </summary>
        int activePointerId = -1;
        bool thumbPressed;
        bool pointerCaptureRequested;
        bool isDisposing = false;

        /// <summary>
        /// pointerRelative is the grab offset inside the thumb, fixed at press. pointer is the
        /// current offset from the thumb's latest position. pointerAbsolute is the view-space
        /// position that captured deltas are added to.
        /// </summary>
        Point pointerRelative = Point.Zero;
        Point pointer = Point.Zero;
        Point pointerAbsolute = Point.Zero;

        public ScrollBarViewRenderer(Context context) : base(context)
        {
            this.SetWillNotDraw(false);
            this.SetLayerType(LayerType.Software, null);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<ScrollBarView> e)
        {
            if (e.OldElement != null)
            {
                this.Touch -= OnTouch;
            }

            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                this.Touch += OnTouch;
            }
        }

        void OnTouch(object sender, TouchEventArgs e)
        {
            switch (e.Event.Action)
            {
                case MotionEventActions.HoverEnter:
                    // Both hover cases use the same animation name, so entering cancels a running
                    // fade before the bar is made fully opaque.
                    this.Element.AbortAnimation(this.Element.IsHorizontal ? "ScrollBarViewHorizontalPresent" : "ScrollBarViewVerticalPresent");
                    this.Element.Opacity = 1;
                    break;

                case MotionEventActions.HoverExit:
                    // Fades opacity from 1 to 0 over 500 ms, in steps of 16 ms.
                    this.Element.Animate(
                        this.Element.IsHorizontal ? "ScrollBarViewHorizontalPresent" : "ScrollBarViewVerticalPresent",
                        new Animation(v => this.Element.Opacity = v, 1, 0),
                        16,
                        500);
                    break;

                case MotionEventActions.Down:
                {
                    this.activePointerId = e.Event.GetPointerId(0);
                    Point mousePos = new Point(e.Event.GetX(), e.Event.GetY());

                    // A press outside the thumb still records the pointer but does not start a
                    // drag. Its release is then treated as a page step.
                    if (!this.Element.ThumbContainsPoint(mousePos))
                        break;

                    Rectangle rect = this.Element.GetThumbRect();
                    this.thumbPressed = true;
                    // Both offsets start equal, so the first ScrollThumb call sees no movement
                    // relative to the grab point.
                    this.pointerRelative = new Point(mousePos.X - rect.X, mousePos.Y - rect.Y);
                    this.pointer = new Point(mousePos.X - rect.X, mousePos.Y - rect.Y);
                    break;
                }

                case MotionEventActions.Move:
                {
                    if (!this.thumbPressed)
                        break;

                    int index = e.Event.GetPointerId(0);

                    // If we don't have a valid active finger, we can exit here.
                    if (index != this.activePointerId)
                        break;

                    Point mousePos = new Point(e.Event.GetX(), e.Event.GetY());
                    Rectangle rect = this.Element.GetThumbRect();

                    this.pointer = new Point(mousePos.X - rect.X, mousePos.Y - rect.Y);
                    this.pointerAbsolute = mousePos;

                    // Capture is requested once per drag. Later events then arrive through
                    // OnCapturedPointerEvent as relative movement.
                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 26 && !this.pointerCaptureRequested)
                    {
                        this.pointerCaptureRequested = true;
                        this.RequestPointerCapture();
                    }

                    this.Element.ScrollThumb(this.pointer, this.pointerRelative);
                    break;
                }

                case MotionEventActions.PointerUp:
                case MotionEventActions.Up:
                {
                    if (!this.thumbPressed)
                    {
                        Point mousePos = new Point(e.Event.GetX(), e.Event.GetY());
                        Rectangle rect = this.Element.GetThumbRect();
                        double newValue = this.Element.Value;

                        // A tap before the thumb subtracts 10, and a tap after it adds 10. The
                        // result is clamped to the range. For example, with Value 5 and Minimum 0,
                        // a tap before the thumb yields -5, which clamps to 0.
                        if ((this.Element.IsHorizontal && mousePos.X < rect.X) ||
                            (!this.Element.IsHorizontal && mousePos.Y < rect.Y))
                            newValue = this.Element.Value - 10;
                        else if ((this.Element.IsHorizontal && mousePos.X > rect.Right) ||
                                (!this.Element.IsHorizontal && mousePos.Y > rect.Bottom))
                            newValue = this.Element.Value + 10;

                        if (newValue > this.Element.Maximum)
                            newValue = this.Element.Maximum;
                        if (newValue < this.Element.Minimum)
                            newValue = this.Element.Minimum;
                        if (newValue != this.Element.Value)
                            this.Element.UpdateScroll(newValue);
                    }

                    // Every release clears the drag state, so the next press starts fresh.
                    this.activePointerId = -1;
                    this.thumbPressed = false;
                    this.pointerCaptureRequested = false;

                    if ((int)global::Android.OS.Build.VERSION.SdkInt >= 26)
                        ReleasePointerCapture();
                    break;
                }
            }
        }

        /// <summary>
        /// Hover events are routed through the touch handler so the fade-in and fade-out logic
        /// lives in one place. The synthetic args are already marked handled.
        /// </summary>
        public override bool OnHoverEvent(MotionEvent e)
        {
            if (this.Element != null)
                OnTouch(this, new TouchEventArgs(true, e));
            return base.OnHoverEvent(e);
        }

        public override bool OnCapturedPointerEvent(MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Move:
                    if (this.thumbPressed && this.Element != null)
                    {
                        // Captured mouse events report movement relative to the last position.
                        this.pointerAbsolute = new Point(this.pointerAbsolute.X + e.GetX(), this.pointerAbsolute.Y + e.GetY());
                        Rectangle rect = this.Element.GetThumbRect();
                        this.pointer = new Point(this.pointerAbsolute.X - rect.X, this.pointerAbsolute.Y - rect.Y);
                        this.Element.ScrollThumb(this.pointer, this.pointerRelative);
                    }
                    return true;

                case MotionEventActions.Up:
                // Ending the press, whether by a lift or a button release, leaves capture and
                // resets the drag state just as a normal up does.
                case MotionEventActions.ButtonRelease:
                    this.activePointerId = -1;
                    this.thumbPressed = false;
                    this.pointerCaptureRequested = false;
                    ReleasePointerCapture();
                    return true;
            }
            return base.OnCapturedPointerEvent(e);
        }

        /// <summary>
        /// Any property change on the element, such as Value or Opacity, triggers a full redraw.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            this.Invalidate();
        }

        public override void Draw(Canvas canvas)
        {
            int saveCount = canvas.Save();
            AGfx gfx = new AGfx(canvas);

            double left = 0;
            double top = 0;
            // The element draws into the whole canvas, with its origin at the top-left.
            double width = (double)canvas.Width;
            double height = (double)canvas.Height;
            Rectangle bounds = new Rectangle(left, top, width, height);

            this.Element.Draw(gfx, bounds);

            canvas.Restore();

            base.Draw(canvas);
        }

        protected override void Dispose(bool disposing)
        {
            this.isDisposing = disposing;
            base.Dispose(disposing);
        }
    }
}
