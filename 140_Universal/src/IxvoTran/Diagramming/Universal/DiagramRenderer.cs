/*
 * Draws a Xamarin.Forms Diagram onto a Win2D CanvasVirtualControl on UWP and passes pointer,
 * hold-gesture and drag-and-drop input back to the diagram. Repaint requests from the diagram and
 * size changes go through Clear, which starts a 20 ms dispatcher timer whose ticks call Invalidate
 * on the control. The control then raises RegionsInvalidated, and Draw paints the visible region
 * and stops the timer. canvasInvalidated is true only while Draw runs, so Clear does nothing
 * during a paint. Pointer events go to the diagram first, then to a GestureRecognizer that raises
 * hold gestures.
 */
using IxvoTran.Common.Universal;
using IxvoTran.Diagramming.Controls;
using IxvoTran.Drawing;
using Microsoft.Graphics.Canvas.UI.Xaml;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Devices.Input;
using Windows.Graphics.Display;
using Windows.UI;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using MFDrawing = IxvoTran.Drawing;
using NativePoint = Windows.Foundation.Point;
using NativeRect = Windows.Foundation.Rect;
using NativeSize = Windows.Foundation.Size;

namespace IxvoTran.Diagramming.Universal
{
    public class DiagramRenderer : VisualElementRenderer<Diagram, CanvasVirtualControl>
    {
        /// <summary>
        /// Set when a hold gesture starts, and cleared when it ends or when a pointer is released
        /// or cancelled.
        /// </summary>
        bool draggingGesture;
        /// <summary>
        /// True only between the start and end of Draw; Clear checks it so a repaint requested
        /// during drawing is ignored.
        /// </summary>
        bool canvasInvalidated;
        bool invalidatePending;
        GestureRecognizer gestureRecognizer;
        /// <summary>
        /// Created on first need by OnControlLoaded or Clear, and stopped at the end of each
        /// completed Draw.
        /// </summary>
        DispatcherTimer invalidateTimer;
        /// <summary>
        /// Becomes true after the first completed Draw, after which OnControlLoaded returns at
        /// once.
        /// </summary>
        bool isCanvasFirstDraw = false;
        Rectangle clearRect = Rectangle.Zero;
        double currentZoomFactor = 100.0;

        public DiagramRenderer()
            : base()
        {
            // Only hold detection is enabled, for touch and for mouse, so Holding is the gesture
            // event this recognizer raises.
            this.gestureRecognizer = new GestureRecognizer();
            this.gestureRecognizer.GestureSettings =
                GestureSettings.Hold |
                GestureSettings.HoldWithMouse;
            this.isCanvasFirstDraw = false;
        }

        /// <summary>
        /// Creates the Win2D virtual control the diagram is drawn on and wires its drawing,
        /// loading, sizing, pointer and drop events, the hold gesture, and the diagram's repaint
        /// requests.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Diagram> e)
        {
            base.OnElementChanged(e);

            // Unsubscribing the replaced diagram keeps its repaint requests from reaching this
            // renderer.
            if (e.OldElement != null)
                e.OldElement.Repaint -= OnViewportChanged;

            if (e.NewElement != null)
            {
                // The native control and its handlers are created only once; later element changes
                // reuse them and only move the Repaint subscription.
                if (this.Control == null)
                {
                    var control = new CanvasVirtualControl();
                    control.RegionsInvalidated += OnCanvasRegionsInvalidated;
                    control.Loaded += OnControlLoaded;
                    control.SizeChanged += OnSizeChanged;
                    control.PointerPressed += OnPointerPressed;
                    control.PointerMoved += OnPointerMoved;
                    control.PointerReleased += OnPointerReleased;
                    control.PointerCanceled += OnPointerCanceled;
                    control.DragOver += OnDragOver;
                    control.Drop += OnDrop;
                    this.gestureRecognizer.Holding += OnGestureHolding;
                    SetNativeControl(control);
                }

                e.NewElement.Repaint += OnViewportChanged;
            }
        }

        private void OnControlLoaded(object sender, RoutedEventArgs e)
        {
            var canvas = Control;
            if (canvas == null || this.isCanvasFirstDraw)
                return;

            // While Win2D is not ready, the clear color alternates between white and black every
            // 500 ms as a visible placeholder.
            if (!this.isCanvasFirstDraw && !Control.ReadyToDraw)
            {
                var timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(500);

                var flashColors = new Windows.UI.Color[]
                {
                    Windows.UI.Color.FromArgb(255,255,255,255),
                    Windows.UI.Color.FromArgb(255,0,0,0) };
                var useWhiteColor = true;
                var flashCount = 0;
                timer.Tick += (_, __) =>
                {
                    if (this.Control == null)
                    {
                        timer.Stop();
                        timer = null;
                        return;
                    }

                    if (!this.Control.ReadyToDraw)
                    {
                        Control.ClearColor = useWhiteColor ? flashColors[0] : flashColors[1];
                        useWhiteColor = !useWhiteColor;
                    }

                    // flashCount is compared before incrementing, so ticks one to four see 0 to 3
                    // and continue, and the fifth sees 4 and stops, giving at most five ticks
                    // (about 2.5 s).
                    if (this.Control.ReadyToDraw || flashCount++ >= 4)
                    {
                        timer.Stop();
                        timer = null;
                    }
                };
                timer.Start();
            }
            
            // Starting the invalidation timer keeps calling Invalidate until the first Draw
            // succeeds and stops it.
            if (this.invalidateTimer == null)
            {
                this.invalidateTimer = CreateInvalidationTimer();
            }

            if (!this.invalidateTimer.IsEnabled)
                this.invalidateTimer.Start();
        }

        private DispatcherTimer CreateInvalidationTimer()
        {
            var timer = new DispatcherTimer();
            // Every 20 ms tick calls Invalidate until Draw stops the timer.
            timer.Interval = TimeSpan.FromMilliseconds(20);
            timer.Tick += InvalidationTimer_Tick;

            return timer;
        }

        private void InvalidationTimer_Tick(object sender, object e)
        {
            if (this.Control != null)
                this.Control.Invalidate();
        }

        private void OnGestureHolding(GestureRecognizer sender, HoldingEventArgs args)
        {
            if (this.Element != null)
            {
                // The diagram receives a long press with pointer id -1, an empty contact size and
                // timestamp 0, since the recognizer's event carries only a position.
                if (args.HoldingState == Windows.UI.Input.HoldingState.Started)
                {
                    draggingGesture = true;
                    this.Element.HandleLongPress(
                        -1, args.Position.ToPoint(), new Size(), 0);
                }
                else
                    draggingGesture = false;
            }
            else draggingGesture = false;
        }

        private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
        {
            // Capture keeps move and release events coming to this control after the pointer
            // leaves it.
            CapturePointer(e.Pointer);

            int id = (int)e.Pointer.PointerId;
            PointerPoint point = e.GetCurrentPoint(this);
            NativeRect bounds = point.Properties.ContactRect;
            Size size = new Size(bounds.Width, bounds.Height);

            // Mouse and pen presses go to HandleMouseDown; only touch presses go to
            // HandleTouchDown.
            if (e.Pointer.PointerDeviceType != PointerDeviceType.Touch)
                this.Element.HandleMouseDown(
                    id, point.Position.ToPoint(), size, (int)point.Timestamp);
            else
                this.Element.HandleTouchDown(
                    id, point.Position.ToPoint(), size, (int)point.Timestamp);

            // An ArgumentException from the recognizer is ignored, so the press already sent to
            // the diagram still counts.
            try
            {
                this.gestureRecognizer.ProcessDownEvent(point);
            }
            catch (ArgumentException)
            { }
        }

        private void OnPointerMoved(object sender, PointerRoutedEventArgs e)
        {
            int id = (int)e.Pointer.PointerId;
            PointerPoint point = e.GetCurrentPoint(this);

            NativeRect bounds = point.Properties.ContactRect;
            Size size = new Size(bounds.Width, bounds.Height);

            // Moves from every device type are reported as touch moves; the recognizer gets the
            // intermediate points, and any exception it throws is ignored.
            this.Element.HandleTouchMove(
                id, point.Position.ToPoint(), size, (int)point.Timestamp);

            try
            {
                this.gestureRecognizer.ProcessMoveEvents(e.GetIntermediatePoints(this));
            }
            catch
            { }
        }

        private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
        {
            var pointer = e.Pointer;

            ReleasePointerCapture(pointer);
            this.draggingGesture = false;

            do
            {
                PointerPoint point = e.GetCurrentPoint(this);

                NativeRect bounds = point.Properties.ContactRect;
                Size size = new Size(bounds.Width, bounds.Height);

                int flags = 0;
                // flags is 1 for a right-button release and 0 otherwise, so the diagram can tell a
                // right click from a normal release.
                if (point.Properties.PointerUpdateKind == PointerUpdateKind.RightButtonReleased)
                    flags = 1;

                int id = (int)e.Pointer.PointerId;
                this.Element.HandleTouchUp(id,
                    point.Position.ToPoint(), size, (int)point.Timestamp, 0, flags);

            }
            while (false);

            // The up event is passed to the recognizer after the diagram's handling so the hold
            // gesture can end.
            this.gestureRecognizer.ProcessUpEvent(e.GetCurrentPoint(this));
        }

        /// <summary>
        /// A cancelled pointer is handled exactly as a release: capture freed, drag flag cleared
        /// and a touch-up sent.
        /// </summary>
        private void OnPointerCanceled(object sender, PointerRoutedEventArgs e)
        {
            var pointer = e.Pointer;

            ReleasePointerCapture(pointer);
            this.draggingGesture = false;

            do
            {
                PointerPoint point = e.GetCurrentPoint(this);

                NativeRect bounds = point.Properties.ContactRect;
                Size size = new Size(bounds.Width, bounds.Height);

                int flags = 0;
                if (point.Properties.PointerUpdateKind == PointerUpdateKind.RightButtonReleased)
                    flags = 1;

                int id = (int)e.Pointer.PointerId;
                this.Element.HandleTouchUp(id,
                    point.Position.ToPoint(), size, (int)point.Timestamp, 0, flags);

            }
            while (false);

            this.gestureRecognizer.ProcessUpEvent(e.GetCurrentPoint(this));
        }

        private void OnManipulationUpdated(
            GestureRecognizer sender, ManipulationUpdatedEventArgs args)
        {
            if (this.Element == null)
                return;

            // The gesture scale multiplies the current zoom with a floor of 10: zoom 100 with
            // scale 1.2 gives 120, and scale 0.05 gives 5, raised to 10.
            var oldZoom = this.Element.ZoomFactor;
            currentZoomFactor = oldZoom;
            this.Element.ZoomFactor = Math.Max(
                10, args.Delta.Scale * currentZoomFactor);

            // A zoom change cancels any drag in progress.
            if (this.Element.ZoomFactor != currentZoomFactor)
                this.Element.CancelDrag();
        }

        private void OnViewportChanged(object sender, RepaintEventArgs e)
        {
            Rectangle invalidRect = e.InvalidRect;

            // An empty invalid rectangle is turned into Rectangle.Zero before a repaint is
            // scheduled.
            if (invalidRect.IsEmpty)
            {
                this.Clear(Rectangle.Zero);
            }
            else
                this.Clear(e.InvalidRect);
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Clear(Rectangle.Zero);
        }

        /// <summary>
        /// Schedules a repaint through the invalidation timer rather than drawing directly, and
        /// does nothing while Draw is running.
        /// </summary>
        private void Clear(Rectangle clearRect)
        {
            if (canvasInvalidated)
                return;

            if (this.invalidateTimer == null)
            {
                this.invalidateTimer = CreateInvalidationTimer();
            }

            if (!this.invalidateTimer.IsEnabled)
            {
                this.invalidateTimer.Start();
            }
        }

        private void OnCanvasRegionsInvalidated(CanvasVirtualControl sender, CanvasRegionsInvalidatedEventArgs args)
        {
            // The session covers only the visible region and is disposed by the using block before
            // the handler returns.
            using (var session = sender.CreateDrawingSession(args.VisibleRegion))
            {
                this.Draw(args.VisibleRegion.ToRect(), session);
            }
        }

        /// <summary>
        /// Paints the whole diagram through a new UniversalGraphics wrapper at the display's
        /// logical DPI, then clears the repaint state.
        /// </summary>
        private void Draw(Rectangle clear, Microsoft.Graphics.Canvas.CanvasDrawingSession session = null)
        {
            var canvas = this.Control;
            if (canvas == null)
                return;

            // The control's full bounds in device units; they become the XAML clip and, once
            // converted, the diagram's visible area.
            var rect = new Rectangle(0, 0, canvas.ActualWidth, canvas.ActualHeight);

            canvasInvalidated = true;

            // Points the UniversalGraphicsFactory registered with DependencyService at this
            // canvas, so graphics it creates draw onto the same control.
            var instance = DependencyService.Get<IGraphicsFactory>() as UniversalGraphicsFactory;
            instance.Canvas = canvas;

            var g = new UniversalGraphics(canvas);
            g.ImageReady += ImageLoaded;
            g.Session = session;
            var info = DisplayInformation.GetForCurrentView();
            g.DpiX = (int)info.LogicalDpi;
            g.DpiY = (int)info.LogicalDpi;

            // The saved state is restored after Element.Draw, undoing the transform set by
            // SetTransform.
            var state = g.Save();

            this.Element.SetTransform(g);

            canvas.Clip = new Windows.UI.Xaml.Media.RectangleGeometry()
            {
                Rect = rect.ToNativeRect()
            };

            // This conversion comes after SetTransform so it uses the transform the diagram has
            // just applied to g.
            rect = Utilities.DeviceToDoc(g, rect);

            this.Element.Draw(g, new RenderOptions()
            {
                VisibleRect = rect,
                EnableEffects = true,
                EnableAnchors = true
            }, rect);
            g.Restore(state);

            // Stopping the timer here ends repeated invalidation once a paint has completed.
            if (this.invalidateTimer != null && this.invalidateTimer.IsEnabled)
                this.invalidateTimer.Stop();

            canvasInvalidated = false;
            isCanvasFirstDraw = true;

            // Clip layers still open after drawing are popped and disposed so none outlive this
            // drawing session.
            while(g.ActiveClipLayers.Count > 0)
            {
                g.ActiveClipLayers.Pop().Dispose();
            }

        }

        /// <summary>
        /// Each Draw creates a new graphics object, so this handler unsubscribes from the one that
        /// raised it and then invalidates so the loaded image appears.
        /// </summary>
        private void ImageLoaded(object sender, EventArgs e)
        {
            (sender as UniversalGraphics).ImageReady -= ImageLoaded;
            this.Control?.Invalidate();
        }

        private void OnDragOver(object sender, Windows.UI.Xaml.DragEventArgs e)
        {
            // The drop is accepted as a copy only while the diagram reports a drag in progress.
            if (this.Element.IsDragging)
                e.AcceptedOperation = Windows.ApplicationModel.DataTransfer.DataPackageOperation.Copy;
        }

        private async void OnDrop(object sender, Windows.UI.Xaml.DragEventArgs e)
        {
            // A drop is handled only when the data package carries a "data" property holding a
            // DraggedNode whose parent is a NodeListView; that list view gets the drop position
            // relative to this renderer.
            if (this.Element.IsDragging)
            {
                object data = null;
                if (e.DataView.Properties.TryGetValue("data", out data))
                {
                    var text = await e.DataView.GetTextAsync();

                    uint.Parse(text);

                    var dragSource = data as DraggedNode;
                    if (dragSource != null)
                    {
                        var listView = dragSource.Parent as NodeListView;
                        if (listView != null)
                        {
                            listView.DoDragDrop(dragSource, e.GetPosition(this).ToPoint());
                            e.Handled = true;
                        }
                    }
                }

                data = null;
            }
        }


    }
}
