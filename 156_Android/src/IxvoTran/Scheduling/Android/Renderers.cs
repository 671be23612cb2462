/*
 * Android renderers for the scheduling controls. CalendarRenderer paints its Calendar through an
 * AndroidGraphics wrapper around the canvas, with DPI taken from the display metrics. It tracks
 * the finger that began a touch and forwards that finger's down, move and up to the element. Every
 * touch also goes to a GestureDetector whose listener reports long presses. Repaint requests from
 * the element, and images that finish loading, both lead to Invalidate and a fresh OnDraw. The
 * other renderers draw arrow icons on navigation buttons chosen by Tag, map editor font, colour,
 * alignment and focus onto the native text view, draw menu buttons as a circle with a half-size
 * image, and let scroll bars paint themselves.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Java.Interop;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using MfCommon = IxvoTran.Common;
using MfCommonDroid = IxvoTran.Common.Android;
using MfDrawing = IxvoTran.Drawing;
using AndroidView = Android.Views.View;
using ScrollView = Xamarin.Forms.ScrollView;
using TypefaceStyle = Android.Graphics.TypefaceStyle;
using DisplayMetrics = Android.Util.DisplayMetrics;
using DisplayMetricsDensity = Android.Util.DisplayMetricsDensity;

namespace IxvoTran.Scheduling.Android
{
    /// <summary>
    /// An Image that also carries the sizes, pen and brush which MenuButtonRenderer reads when it
    /// paints the circle behind the picture.
    /// </summary>
    class AndroidMenuButton : Xamarin.Forms.Image, IMenuButton
    {
        public AndroidMenuButton(Xamarin.Forms.ImageSource image, Size imageSize, Size buttonSize, MfDrawing.Pen stroke, MfDrawing.Brush fillBrush)
        {
            Image = image;
            ImageSize = imageSize;
            ButtonSize = buttonSize;
            Stroke = stroke;
            FillBrush = fillBrush;
        }

        public Size ImageSize { get; set; }

        /// <summary>
        /// Reads and writes the base Source, so changing the menu image changes what base.Draw
        /// renders in MenuButtonRenderer.
        /// </summary>
        public Xamarin.Forms.ImageSource Image 
        {
            get { return Source; }
            set { Source = value; }
        }

        public Size ButtonSize { get; set; }
        public MfDrawing.Pen Stroke { get; set; }
        public MfDrawing.Brush FillBrush { get; set; }

        /// <summary>
        /// Exposes the element's layout bounds through the IMenuButton interface.
        /// </summary>
        public Xamarin.Forms.Rectangle Bounds 
        {
            get { return base.Bounds; }
        }

        public event EventHandler<MenuButtonEventArgs> Clicked;

        /// <summary>
        /// Routes through the overridable OnClicked, so subclasses can intercept clicks before
        /// handlers see them.
        /// </summary>
        public void RaiseClicked(MenuButtonEventArgs e)
        {
            OnClicked(e);
        }

        public virtual void OnClicked(MenuButtonEventArgs e)
        {
            // With no subscribers, the click is dropped without error.
            if (Clicked != null)
                Clicked(this, e);
        }
    }

    /// <summary>
    /// Gesture callbacks for a Calendar. Long presses are forwarded to it, and flings are consumed
    /// while a Calendar is attached.
    /// </summary>
    class CalendarGestureListener : GestureDetector.SimpleOnGestureListener
    {
        public Calendar Calendar { get; set; }

        public override void OnLongPress(MotionEvent e)
        {
            if (Calendar != null)
            {
                // Extracts the pointer index from the action bits. For example, action 0x0105
                // masked with 0xFF00 gives 0x0100, and shifting right by 8 gives index 1.
                var index = ((int)e.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;
                int pointerId = e.GetPointerId(index);
                // Android reports one normalized contact size, so it is used for both width and
                // height.
                var size = e.GetSize(index);

                this.Calendar.HandleLongPress(pointerId, 
                    new Point(e.GetX(), e.GetY()), 
                    new Size(size, size), (int)e.EventTime, 
                    (int)e.ActionMasked,
                    (int)e.Flags
                );
            }

            // The base handler still runs after the Calendar has been told.
            base.OnLongPress(e);
        }

        public override bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (Calendar != null)
            {
                // Returning true marks the fling as handled without passing anything to the
                // Calendar.
                return true;
            }

            return base.OnFling(e1, e2, velocityX, velocityY);
        }
    }

    public class CalendarRenderer : VisualElementRenderer<Calendar>
    {
        //  needed to determine which finger triggered the touch event
        const int InvalidPointerId = -1;
        /// <summary>
        /// Set from Dispose. Event handlers check it so they don't resubscribe or invalidate a view
        /// that is being torn down.
        /// </summary>
        bool isDisposing;

        readonly GestureDetector gestureDetector;
        readonly CalendarGestureListener gestureListener;

        /// <summary>
        /// Id of the finger that started the current touch. Only that finger's move and up events
        /// reach the element, and it is reset to -1 when a touch ends.
        /// </summary>
        int activePointerId = InvalidPointerId;
        
        public CalendarRenderer(Context context) : base(context)
        {
            // Lets OnDraw run for this view, and renders on a software layer so that all drawing
            // goes to a software canvas.
            this.SetWillNotDraw(false);
            this.SetLayerType(LayerType.Software, null);
            this.gestureListener = new CalendarGestureListener();
            this.gestureDetector = new GestureDetector(context, this.gestureListener);
            
            // This member is reached through the type name, so each new renderer replaces the
            // context set by earlier ones.
            MfCommonDroid.AndroidGraphicsFactory.Context = this.Context;
        }

        protected override void OnDraw(global::Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);

            // A new wrapper is made on every draw. Its ImageReady event leads to one Invalidate,
            // so images that finish loading after this pass are shown on the next OnDraw.
            var graphics = new MfCommonDroid.AndroidGraphics(canvas);
            graphics.ImageReady += OnImageReady;

            var windowManager = this.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            DisplayMetrics metrics = new DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(metrics);

            // Uses the physical density class as DPI, for example 480 on an xxhdpi screen.
            graphics.DpiX = (int)metrics.DensityDpi;
            graphics.DpiY = (int)metrics.DensityDpi;

            // sometimes DensityDpi returns 0 in the emulator
            if (metrics.DensityDpi == DisplayMetricsDensity.None)
            {
                // Falls back to the scale factor times the 160 dpi baseline, so a Density of 2.0
                // gives 320.
                graphics.DpiX = metrics.Density * 160;
                graphics.DpiY = metrics.Density * 160;
            }

            // Painting area in device pixels, covering the whole view.
            var bounds = new Rectangle(0, 0, this.Width, this.Height);
            // Save and Restore bracket the element's transform, so it doesn't carry over into
            // later drawing on the same canvas.
            var graphicsState = graphics.Save();

            this.Element.SetTransform(graphics);
            this.Element.Paint(graphics, bounds);

            graphics.Restore(graphicsState);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Calendar> e)
        {
            base.OnElementChanged(e);

            // Once disposal has begun, the old element is not detached and the new one is not
            // wired up.
            if (isDisposing)
            {
                return;
            }

            if (e.OldElement != null)
            {
                // Removes the old handlers so that wiring a new element later doesn't deliver each
                // touch or repaint twice.
                e.OldElement.Repaint -= OnDiagramRepaint;

                this.Touch -= OnTouch;
                this.GenericMotion -= OnGenericMotion;
            }

            if (e.NewElement != null)
            {
                // The gesture listener reports long presses to whichever Calendar was attached
                // most recently.
                this.gestureListener.Calendar = e.NewElement;
                e.NewElement.Repaint += OnDiagramRepaint;

                this.Touch += OnTouch;
                this.GenericMotion += OnGenericMotion;
            }
        }

        void OnImageReady(object sender, EventArgs e)
        {
            if (isDisposing)
            {
                return;
            }

            (sender as MfCommonDroid.AndroidGraphics).ImageReady -= OnImageReady;
            this.Invalidate();
        }

        void OnDiagramRepaint(object sender, RepaintEventArgs e)
        {
            if (isDisposing)
            {
                return;
            }

            this.Invalidate();
        }

        void OnGenericMotion(object sender, AndroidView.GenericMotionEventArgs e)
        {
            // Non-touch motion, such as mouse or hover input, only feeds the gesture detector and
            // never reaches the element's touch handlers.
            gestureDetector.OnTouchEvent(e.Event);
        }

        void OnTouch(object sender, TouchEventArgs e)
        {
            var evt = e.Event;
            if (null != evt) {
                var action = evt.Action;
                switch (action) 
                {
                    case MotionEventActions.Down:
                        // A Down always belongs to the first finger at index 0, and that finger
                        // becomes the tracked pointer.
                        this.activePointerId = evt.GetPointerId(0);

                    // Maps the id back to its index, which is 0 for a Down.
                    var index = evt.FindPointerIndex(this.activePointerId);
                    var dsize = evt.GetSize(index);
                    this.Element.HandleTouchDown(this.activePointerId, 
                        new Point(evt.GetX(), evt.GetY()), 
                        new Size(dsize, dsize),  
                        (int)evt.EventTime,
                        (int)evt.ActionMasked, 
                        (int)evt.Flags);
                        break;

                    case MotionEventActions.Cancel:
                    case MotionEventActions.Up:
                    case MotionEventActions.PointerUp:
                        // For Up and Cancel the index bits are zero, so the index is 0.
                        var pointerIndex = ((int) evt.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;
                        // Lifting any finger other than the tracked one sends no touch-up to the
                        // element.
                        if (evt.GetPointerId(pointerIndex) == this.activePointerId) 
                        {
                            var dsize2 = evt.GetSize(pointerIndex);
                            this.Element.HandleTouchUp(this.activePointerId, 
                                new Point(evt.GetX(pointerIndex), evt.GetY(pointerIndex)), 
                                new Size(dsize2, dsize2), 
                                (int)evt.EventTime,
                                (int)evt.ActionMasked, 
                                (int)evt.Flags
                            );
                        }
                        // Tracking ends after any Up, Cancel or PointerUp, even when the finger
                        // that lifted was not the tracked one, so later moves are ignored until
                        // the next Down.
                        this.activePointerId = InvalidPointerId;
                        break;

                    case MotionEventActions.Move:
                        // Move actions carry no index bits, so this is always index 0. Moves are
                        // forwarded only while the first finger is the tracked one.
                        var pointerIndex2 = ((int)evt.Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;
                        if (evt.GetPointerId(pointerIndex2) == this.activePointerId) 
                        {
                            var dsize3 = evt.GetSize(pointerIndex2);
                            this.Element.HandleTouchMove(this.activePointerId, 
                                new Point(evt.GetX(pointerIndex2), evt.GetY(pointerIndex2)), 
                                new Size(dsize3, dsize3),
                                (int)evt.EventTime, 
                                (int)evt.ActionMasked, 
                                (int)evt.Flags
                            );
                        }
                        break;
                }
            }

            // Every event, including actions the switch doesn't handle, goes to the gesture
            // detector after the element's handlers, so long-press timing sees the full stream.
            this.gestureDetector.OnTouchEvent(evt);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag is set before the base dispose runs, so callbacks that arrive during or
            // after disposal return early.
            isDisposing = disposing;
            if (disposing && this.Element != null)
                this.Element.Repaint -= OnDiagramRepaint;
            base.Dispose(disposing);
        }
    }    

    public class CalendarButtonRenderer : ButtonRenderer
    {
        /// <summary>
        /// Each property change copies the element's Padding to the native view, truncating to
        /// whole pixels, so 4.7 becomes 4.
        /// </summary>
        protected override void OnElementPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Direct cast, so this renderer must only be used with CalendarButton elements, or an
            // InvalidCastException is thrown.
            var button = (CalendarButton)this.Element;
            ((AndroidView)this.Control).SetPadding(
                (int)button.Padding.Left,
                (int)button.Padding.Top,
                (int)button.Padding.Right,
                (int)button.Padding.Bottom);
        }

        public CalendarButtonRenderer(Context context) : base(context)
        {
            this.SetWillNotDraw(false);
            this.SetLayerType(LayerType.Software, null);            
        }
        
        protected override void OnDraw(global::Android.Graphics.Canvas canvas)
        {
            base.OnDraw(canvas);

            var graphics = new MfCommonDroid.AndroidGraphics(canvas);

            var x = Width / 2;
            var y = Height / 2;
            var w = 0d;
            var h = 0d;

            // A zero-size rectangle at the view centre inflated by 4 and 8 becomes an 8×16 icon
            // box. In a 40×40 view that box is at (16, 12).
            var rc = new Rectangle(x, y, w, h).Inflate(4, 8);
            // Tags that match none of these cases draw no icon over the base button.
            switch (((CalendarButton)this.Element).Tag)
            {
                case "Previous":
                    MfDrawing.IconPainter.DrawLeftArrow(graphics, rc);
                    break;
                case "Next":
                    MfDrawing.IconPainter.DrawRightArrow(graphics, rc);
                    break;
                case "DecrementView":
                    // Shifting left by 2 and then right by 4 places two arrows 4 pixels apart,
                    // balanced 2 pixels either side of centre.
                    rc = rc.Offset(-2, 0);
                    MfDrawing.IconPainter.DrawLeftArrow(graphics, rc);
                    rc = rc.Offset(4, 0);
                    MfDrawing.IconPainter.DrawLeftArrow(graphics, rc);                    
                    break;
                case "IncrementView":
                    rc = rc.Offset(-2, 0);
                    MfDrawing.IconPainter.DrawRightArrow(graphics, rc);
                    rc = rc.Offset(4, 0);
                    MfDrawing.IconPainter.DrawRightArrow(graphics, rc);
                    break;
            }
        }
    }

    public class DefaultItemEditorRenderer : EditorRenderer
    {
        public DefaultItemEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            // Only DefaultItemEditor elements get this styling. Other editors keep the base
            // renderer's look.
            var element = this.Element as DefaultItemEditor;
            if (element == null)
                return;

            TypefaceStyle style = TypefaceStyle.Normal;
            // Attributes are compared exactly. Bold and Italic together give BoldItalic, and any
            // other combination falls back to Normal.
            if (element.Font.FontAttributes == (FontAttributes.Bold | FontAttributes.Italic))
                style = TypefaceStyle.BoldItalic;
            else if (element.Font.FontAttributes == FontAttributes.Bold)
                style = TypefaceStyle.Bold;
            else if (element.Font.FontAttributes == FontAttributes.Italic)
                style = TypefaceStyle.Italic;

            // Left is the default for any alignment that is neither Center nor Right.
            GravityFlags gravity = GravityFlags.Left;
            if (element.TextAlignment == MfDrawing.HorizontalAlignment.Center)
                gravity = GravityFlags.CenterHorizontal;
            if (element.TextAlignment == MfDrawing.HorizontalAlignment.Right)
                gravity = GravityFlags.Right;

            // Fixed 2-pixel padding on every side, independent of the element.
            Control.SetPadding(2, 2, 2, 2);
            Control.SetTextColor(element.ForegroundColor.ToAndroid());
            Control.SetTypeface(global::Android.Graphics.Typeface.Create(element.Font.FontFamily, style), style);
            // Size is set in scaled pixels, so it follows the user's system font-size setting.
            Control.SetTextSize(global::Android.Util.ComplexUnitType.Sp, (float)element.Font.FontSize);
            Control.Gravity = gravity;   
        }

        protected override void OnElementPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            var element = this.Element as DefaultItemEditor;
            if (element == null)
                return;

            // Only these property names restyle the control, and they are matched as plain
            // strings.
            switch (e.PropertyName)
            {
                case "ForegroundColor":
                    Control.SetTextColor(element.ForegroundColor.ToAndroid());
                    break;
                case "Font":
                    TypefaceStyle style = TypefaceStyle.Normal;
                    if (element.Font.FontAttributes == (FontAttributes.Bold | FontAttributes.Italic))
                        style = TypefaceStyle.BoldItalic;
                    else if (element.Font.FontAttributes == FontAttributes.Bold)
                        style = TypefaceStyle.Bold;
                    else if (element.Font.FontAttributes == FontAttributes.Italic)
                        style = TypefaceStyle.Italic;

                    Control.SetTypeface(global::Android.Graphics.Typeface.Create(element.Font.FontFamily, style), style);
                    Control.SetTextSize(global::Android.Util.ComplexUnitType.Sp, (float)element.Font.FontSize);
                    break;
                case "TextAlignment":
                    var gravity = GravityFlags.Left;
                    if (element.TextAlignment == MfDrawing.HorizontalAlignment.Center)
                        gravity = GravityFlags.CenterHorizontal;
                    if (element.TextAlignment == MfDrawing.HorizontalAlignment.Right)
                        gravity = GravityFlags.Right;

                    Control.Gravity = gravity;
                    break;
                case "IsFocused":
                    var imm = (InputMethodManager)this.Context.GetSystemService(global::Android.Content.Context.InputMethodService);
                    // Focus shows the soft keyboard for this control with the implicit flag, and
                    // losing focus hides it through this view's window token.
                    if (element.IsFocused)
                        imm.ShowSoftInput(Control, ShowFlags.Implicit);
                    else
                        imm.HideSoftInputFromWindow(this.WindowToken, 0);
                    break;
            }
        }
    }

    class MenuButtonRenderer : ImageRenderer
    {
        public MenuButtonRenderer(Context context) : base(context)
        {
            this.SetWillNotDraw(false);
            this.SetLayerType(LayerType.Software, null);
        }

        /// <summary>
        /// Draws the circular background first and then the base image, scaled to half size about
        /// the centre.
        /// </summary>
        public override void Draw(global::Android.Graphics.Canvas canvas)
        {
            var b = this.Element as IMenuButton;
            // Without an IMenuButton element nothing is drawn, and the canvas is left as it is.
            if (null == b)
                return;

            // The first Save and Restore isolate the background drawing from the image transform
            // that follows.
            canvas.Save();

            var graphics = new MfCommonDroid.AndroidGraphics(canvas);
            graphics.ImageReady += OnImageReady;

            var windowManager = this.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();

            DisplayMetrics metrics = new DisplayMetrics();
            windowManager.DefaultDisplay.GetMetrics(metrics);

            graphics.DpiX = (int)metrics.DensityDpi;
            graphics.DpiY = (int)metrics.DensityDpi;

            // sometimes DensityDpi returns 0 in the emulator
            if (metrics.DensityDpi == DisplayMetricsDensity.None)
            {
                graphics.DpiX = metrics.Density * 160;
                graphics.DpiY = metrics.Density * 160;
            }

            // The fill and then the outline span the whole canvas, so the circle touches every
            // edge.
            graphics.FillEllipse(b.FillBrush, 0, 0, canvas.Width, canvas.Height);
            graphics.DrawEllipse(b.Stroke, 0, 0, canvas.Width, canvas.Height);

            canvas.Restore();
            canvas.Save();
            // Moving to the centre, scaling by 0.5 and moving back shrinks about the centre. On a
            // 100×100 canvas the image then covers 25 to 75 on each axis.
            canvas.Translate(canvas.Width / 2, canvas.Height / 2);
            canvas.Scale(0.5f, 0.5f);
            canvas.Translate(-canvas.Width / 2, -canvas.Height / 2);

            // The base Image renders inside the half-scale transform on top of the circle.
            base.Draw(canvas);

            canvas.Restore();
        }

        void OnImageReady(object sender, EventArgs e)
        {
            (sender as MfCommonDroid.AndroidGraphics).ImageReady -= OnImageReady;
            this.Invalidate();
        }
    }

    class ScrollBarViewRenderer : VisualElementRenderer<ScrollBarView>
    {
        public ScrollBarViewRenderer(Context context) : base(context)
        {
            this.SetWillNotDraw(false);
            this.SetLayerType(LayerType.Software, null);
        }

        /// <summary>
        /// The element paints itself across the full canvas first, and then the base view draws on
        /// top of it.
        /// </summary>
        public override void Draw(global::Android.Graphics.Canvas canvas)
        {
            canvas.Save();

            var graphics = new MfCommonDroid.AndroidGraphics(canvas);

            var x = 0d;
            var y = 0d;
            var w = (double)canvas.Width;
            var h = (double)canvas.Height;
            var rc = new Rectangle(x, y, w, h);
            Element.Draw(graphics, rc);
            canvas.Restore();

            base.Draw(canvas);
        }

        protected override void OnElementPropertyChanged(object sender, global::System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Any element property change triggers a redraw, because the element's own Draw
            // decides what is shown.
            this.Invalidate();
        }
    }
}
