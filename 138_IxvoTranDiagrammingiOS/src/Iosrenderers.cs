/*
 * Connects the diagramming controls to UIKit on iOS. The list renderer puts a gesture recognizer
 * on its table so that touching a row selects it and reports pointer down, move and up to the
 * NodeListView. It also switches table scrolling off between the list's DragStarting and
 * DragComplete events. The diagram renderer forwards raw touches, a long press and pinch zoom to
 * the Diagram, and redraws when the diagram raises Repaint. The menu item, scroll bar and scroll
 * toggle renderers draw their elements through IOSGraphics, and Platform.Init registers the iOS
 * provider with DependencyService.
 */
using System;
using System.ComponentModel;

using Foundation;

using UIKit;

using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

using CoreGraphics;

using IxvoTran.Diagramming.Controls;

using IOSGraphics = IxvoTran.Common.iOS.IOSGraphics;
using IOSTypecast = IxvoTran.Common.iOS.IOSTypecast;
using Platform = IxvoTran.Common.iOS.Platform;

namespace IxvoTran.Diagramming.iOS
{
    /// <summary>
    /// Represents the platform specific renderer for the <see cref="NodeListView"/>.
    /// </summary>
    /// <remarks>
    /// Enables the selection and dragging of items in the associated <see cref="NodeListView"/>.
    /// </remarks>
    public class NodeListViewRenderer : ListViewRenderer
    {
        private UILongPressGestureRecognizer longPress;
        /// <summary>
        /// Set from Dispose so that OnElementChanged, if it runs during disposal, removes the old
        /// handlers and recognizer but adds no new ones.
        /// </summary>
        private bool isDisposing;
        /// <summary>
        /// The recognizer now on the native table, kept so the next element change can detach it
        /// before adding another; without it every change would stack one more recognizer on the
        /// table.
        /// </summary>
        private UIGestureRecognizer tableRecognizer;

        /// <summary>
        /// Initializes the renderer.
        /// </summary>
        public NodeListViewRenderer()
        {
            UserInteractionEnabled = true;
            MultipleTouchEnabled = false;
            longPress = new UILongPressGestureRecognizer(AnalyzeLongPress);
            longPress.NumberOfTouchesRequired = 1;
            longPress.Enabled = true;
            AddGestureRecognizer(longPress);
        }

        /// <summary>
        /// Null whenever the element is a ListView of some other type.
        /// </summary>
        private NodeListView NodeList
        {
            get { return Element as NodeListView; }
        }

        /// <summary>
        /// Called when the long press gesture is recognized.
        /// </summary>
        /// <param name="rec">The gesture recognizer instance.</param>
        [Export("AnalyzeLongPress:")]
        public void AnalyzeLongPress(UILongPressGestureRecognizer rec)
        {
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Must be set before base.Dispose so that any OnElementChanged raised while the base
            // releases the element already sees the flag.
            isDisposing = disposing;
            base.Dispose(disposing);
        }
        
        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);

            var oldList = e.OldElement as NodeListView;
            if (oldList != null)
            {
                oldList.DragStarting -= OnNodeListDragStarting;
                oldList.DragComplete -= OnNodeListDragComplete;
            }

            // Detached before the disposing check so that disposal also takes it off the table.
            if (tableRecognizer != null)
            {
                if (tableRecognizer.View != null)
                    tableRecognizer.View.RemoveGestureRecognizer(tableRecognizer);
                tableRecognizer = null;
            }

            if (isDisposing)
                return;

            // Disable scroll while moving item
            if (Control != null)
            {
                Control.DragInteractionEnabled = true;

                ListViewGestureRecognizer recognizer = new ListViewGestureRecognizer(NodeList, e.NewElement);
                recognizer.Enabled = true;
                Control.AddGestureRecognizer(recognizer);
                tableRecognizer = recognizer;
            }

            // Scrolling is turned off for the duration of a drag so moving an item out of the list
            // does not scroll the list instead. The handlers are removed when the element
            // changes.
            if (e.NewElement != null)
            {
                NodeList.DragStarting += OnNodeListDragStarting;

                NodeList.DragComplete += OnNodeListDragComplete;
            }
        }

        private void OnNodeListDragStarting(object sender, EventArgs args)
        {
            Control.ScrollEnabled = false;
        }

        private void OnNodeListDragComplete(object sender, EventArgs args)
        {
            Control.ScrollEnabled = true;
        }

        /// <summary>
        /// Never sets a recognized state of its own; it only overrides the touch callbacks to turn
        /// table touches into the node list's pointer calls, using points in the table's coordinate
        /// space.
        /// </summary>
        class ListViewGestureRecognizer : UIGestureRecognizer
        {
            private NodeListView nodeList;
            private ListView listView;

            public ListViewGestureRecognizer(NodeListView nodeList, ListView listView)
            {
                this.nodeList = nodeList;
                this.listView = listView;
            }

            public override void TouchesBegan(NSSet touches, UIEvent evt)
            {
                base.TouchesBegan(touches, evt);
                // Only one touch from the set is used, even if several began together.
                var t = touches.AnyObject as UITouch;
                var position = new Size(0, 0);
                CGPoint p = new CGPoint();

                if (t != null)
                {
                    p = t.LocationInView(View);
                    // View is the table this recognizer was added to; a point below the last row
                    // gives no index path, and then neither selection nor pointer down happens.
                    var indexPath = (View as UITableView).IndexPathForRowAtPoint(p);
                    if (indexPath == null) return;

                    (View as UITableView).SelectRow(indexPath, true, UITableViewScrollPosition.None);
                    nodeList.SelectedItem = nodeList.GetItemAt(indexPath.Row);

                    nodeList.HandlePointerDown(this, IOSTypecast.ToPoint(p));
                }
            }

            public override void TouchesMoved(NSSet touches, UIEvent evt)
            {
                base.TouchesMoved(touches, evt);

                // Moves are forwarded only when exactly one touch moved in this event; a move with
                // two or more fingers is ignored.
                bool s = touches.Count == 1;

                if (s)
                {
                    var t = touches.AnyObject as UITouch;

                    if (t != null)
                    {
                        var position = new Size(0, 0);

                        CGPoint p = t.LocationInView(View);
                        nodeList.HandlePointerMove(this, IOSTypecast.ToPoint(p));
                    }
                }
            }

            public override void TouchesEnded(NSSet touches, UIEvent evt)
            {
                base.TouchesEnded(touches, evt);
                // Ended is forwarded even when no pointer down was sent because the touch began
                // outside every row.
                var t = touches.AnyObject as UITouch;

                if (t != null)
                {
                    var position = new Size(0, 0);

                    CGPoint p = t.LocationInView(View);
                    nodeList.HandlePointerUp(this, IOSTypecast.ToPoint(p), 1);
                }
            }

            /// <summary>
            /// A cancelled touch is reported the same way as a lift, through HandlePointerUp with
            /// the same last argument 1, so the node list has no separate cancel path.
            /// </summary>
            public override void TouchesCancelled(NSSet touches, UIEvent evt)
            {
                base.TouchesCancelled(touches, evt);
                var t = touches.AnyObject as UITouch;

                if (t != null)
                {
                    var position = new Size(0, 0);

                    CGPoint p = t.LocationInView(View);
                    nodeList.HandlePointerUp(this, IOSTypecast.ToPoint(p), 1);
                }
            }
        }


    }

    public class IOSMenuItemRenderer : ViewRenderer
    {

        public IOSMenuItemRenderer() :  base()
        {
        }

        /// <summary>
        /// Menu items ask for exactly their ItemSize; any other element asks for all the space
        /// offered, so constraints of 300 by 200 give a request of 300 by 200.
        /// </summary>
        public override SizeRequest GetDesiredSize(double widthConstraint, double heightConstraint)
        {
            
            var c = Element as IMenuItem;
            return c != null ? new SizeRequest(c.ItemSize) : new SizeRequest(new Size(widthConstraint, heightConstraint));
        }

        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<View> e)
        {
            base.OnElementChanged(e);

            // The handler moves with the element, so an old item that changes no longer repaints
            // this renderer.
            if (e.OldElement != null)
                e.OldElement.PropertyChanged -= OnPropertyChanged;

            if (e.NewElement != null)
                e.NewElement.PropertyChanged += OnPropertyChanged;
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Any property change of the element, not only the drawn ones, schedules a full
            // redraw.
            SetNeedsDisplay();
        }

        public override void Draw(CGRect rect)
        {
            using (var context = UIGraphics.GetCurrentContext())
            {
                var g = new IOSGraphics(context);

                object state = g.Save();
                var c = Element as IMenuItem;
                if (c == null)
                    return;

                // The circle is inset 5 on every side, hence the 10 taken off each size, and the
                // image gets the middle half: for an ItemSize of 40 by 40 the ellipse is at 5,5
                // sized 30 by 30 and the image box at 10,10 sized 20 by 20.
                g.FillEllipse(c.FillBrush, 5, 5, c.ItemSize.Width - 10, c.ItemSize.Height - 10);
                // Only the color is taken from StrokeColor; the outline is drawn 1 unit wide
                // whatever the pen's own width.
                g.DrawEllipse(new Drawing.Pen(c.StrokeColor.Color, 1), 5, 5, c.ItemSize.Width - 10, c.ItemSize.Height - 10);

                double width = c.ItemSize.Width - c.ItemSize.Width / 2,
               x = c.ItemSize.Width / 4,
               height = c.ItemSize.Height - c.ItemSize.Height / 2,
               y = c.ItemSize.Height / 4;

                g.DrawImage(c.Image, new Rectangle(x, y, width, height), Drawing.ImageAlignment.Center);
                g.Restore(state);

                base.Draw(rect);
            }
        }
    }

    /// <summary>
    /// Represents the platform-specific renderer for the <see cref="Diagram"/>.
    /// </summary>
    /// <remarks>
    /// Enables touch events dispatching to the <see cref="Diagram"/> instance.
    /// </remarks>
    public class DiagramRenderer : VisualElementRenderer<Diagram>
    {
        /// <summary>
        /// Added to this view in the constructor; its state is also read by TouchesCancelled.
        /// </summary>
        UILongPressGestureRecognizer longPress;
        bool isDisposing;
        /// <summary>
        /// Zoom factor at the start of the current pinch, so each update scales from that start
        /// rather than compounding on the previous update.
        /// </summary>
        double savedZoom = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="DiagramRenderer"/> class.
        /// </summary>
        public DiagramRenderer()
        {
            UserInteractionEnabled = true;
            MultipleTouchEnabled = true;
            longPress = new UILongPressGestureRecognizer(AnalyzeLongPress);
            longPress.NumberOfTouchesRequired = 1;
            longPress.Enabled = true;
            AddGestureRecognizer(longPress);
        }

        /// <summary>
        /// Called when the long press gesture is recognized.
        /// </summary>
        /// <param name="rec">The gesture recognizer instance.</param>
        [Export("AnalyzeLongPress:")]
        public void AnalyzeLongPress(UILongPressGestureRecognizer rec)
        {
            // Began, Changed and Ended are forwarded and Cancelled is reported as a touch cancel;
            // other states such as Failed send nothing to the diagram.
            if (rec.State == UIGestureRecognizerState.Began)
            {
                CGPoint p = rec.LocationOfTouch(0, this);
               // The same constant goes in as the touch id in every long-press call, so the
               // diagram sees one pointer for the whole gesture.
               base.Element.HandleLongPress(22, IOSTypecast.ToPoint(p), new Size(0, 0), 0, 0, 0);
            }

            if (rec.State == UIGestureRecognizerState.Changed)
            {
                CGPoint p = rec.LocationOfTouch(0, this);
                base.Element.HandleTouchMove(22, IOSTypecast.ToPoint(p), new Size(0, 0), 0, 0, 0);
            }


            if (rec.State == UIGestureRecognizerState.Ended)
            {
                // Ended and Cancelled take the gesture's overall location instead of the first
                // touch by index, which needs a touch the recognizer is still tracking.
                CGPoint p = rec.LocationInView(this);
                base.Element.HandleTouchUp(22, IOSTypecast.ToPoint(p), new Size(0, 0), 0, 0, 0);
            }

            if (rec.State == UIGestureRecognizerState.Cancelled)
            {
                CGPoint p = rec.LocationInView(this);
                base.Element.HandleTouchCancel(22, IOSTypecast.ToPoint(p), new Size(0, 0), 0, 0, 0);
            }
        }

        /// <summary>
        /// Called when the pinch-out gesture is recognized.
        /// </summary>
        /// <param name="rec">The gesture recognizer instance.</param>
        [Export("AnalyzePinch:")]
        public void AnalyzePinch(UIPinchGestureRecognizer rec)
        {
            if (Element == null)
                return;
            UIGestureRecognizerState state = rec.State;

            if (state == UIGestureRecognizerState.Began
                )
            {
                // Saved only on Began; the recognizer's Scale is relative to the start of the
                // gesture, so scale times the saved zoom gives the absolute factor.
                this.savedZoom = this.Element.ZoomFactor;
            }

            nfloat s = rec.Scale;
            // Clamped to at least 10: with a saved zoom of 100, a scale of 1.5 gives 150 and a
            // scale of 0.05 gives 5, which is raised to 10.
            this.Element.ZoomFactor = System.Math.Max(10, (double)s * this.savedZoom);

            // Once the factor differs from where the pinch started, any drag in progress is
            // cancelled; a pinch that leaves the factor unchanged keeps it.
            if (this.Element.ZoomFactor != this.savedZoom)
                this.Element.CancelDrag();
        }

        /// <inheritdoc />
        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            base.TouchesBegan(touches, evt);

            UITouch[] touchesArray = touches.ToArray<UITouch>();

            for (int i = 0; i < touchesArray.Length; i++)
            {
                UITouch t = touchesArray[i];
                // A UITouch object stays the same from began to ended, so its native handle serves
                // as the id that ties together the down, move and up events of each finger;
                // unchecked keeps only the low 32 bits of a 64-bit handle.
                int touchId = unchecked((int)t.Handle.ToInt64());
                Size delta = new Size(0, 0);
                // Points are taken in the coordinates of the view that was touched, which need not
                // be this renderer.
                CGPoint point = t.LocationInView(t.View);
                Element.HandleTouchDown(touchId, IOSTypecast.ToPoint(point), delta, 0, 0, 0);
            }
        }

        /// <inheritdoc />
        public override void TouchesMoved(NSSet touches, UIEvent evt)
        {
            base.TouchesMoved(touches, evt);

            UITouch[] touchesArray = touches.ToArray<UITouch>();

            for (int i = 0; i < touchesArray.Length; i++)
            {
                UITouch t = touchesArray[i];
                int touchId = unchecked((int)t.Handle.ToInt64());
                Size delta = new Size(0, 0);
                CGPoint point = t.LocationInView(t.View);
                Element.HandleTouchMove(touchId, IOSTypecast.ToPoint(point), delta, 0, 0, 0);
            }
        }
        /// <inheritdoc />
        public override void TouchesEnded(NSSet touches, UIEvent evt)
        {
            base.TouchesEnded(touches, evt);

            UITouch[] touchesArray = touches.ToArray<UITouch>();

            for (int i = 0; i < touchesArray.Length; i++)
            {
                UITouch t = touchesArray[i];
                int touchId = unchecked((int)t.Handle.ToInt64());
                Size delta = new Size(0, 0);
                CGPoint point = t.LocationInView(t.View);
                Element.HandleTouchUp(touchId, IOSTypecast.ToPoint(point), delta, 0, 0, 0);
            }
        }

        /// <inheritdoc />
       public override void TouchesCancelled(NSSet touches, UIEvent evt)
      {
            // When a gesture recognizer recognizes, UIKit cancels the view's raw touches; while
            // the long press has just begun that cancel is dropped, base call included, so the
            // diagram is not told to cancel the touch the long press is now reporting.
            if ((longPress != null && longPress.State == UIGestureRecognizerState.Began) == true)
                return;

            base.TouchesCancelled(touches, evt);

            UITouch[] touchesArray = touches.ToArray<UITouch>();

            for (int i = 0; i < touchesArray.Length; i++)
            {
                UITouch t = touchesArray[i];
                int touchId = unchecked((int)t.Handle.ToInt64());
                Size delta = new Size(0, 0);
                CGPoint point = t.LocationInView(t.View);
                Element.HandleTouchCancel(touchId, IOSTypecast.ToPoint(point), delta, 0, 0, 0);
            }
        }

        /// <inheritdoc />
        protected override void OnElementChanged(ElementChangedEventArgs<Diagram> e)
        {            
            base.OnElementChanged(e);

            // Returns before unhooking the old element, which is why Dispose removes the Repaint
            // handler itself.
            if (isDisposing)
                return;

            if (e.OldElement != null)
                e.OldElement.Repaint -= OnDiagramRepaint;

            if (e.NewElement != null)
                e.NewElement.Repaint += OnDiagramRepaint;
        }

        private void OnDiagramRepaint(object sender, RepaintEventArgs e)
        {
            if (isDisposing)
                return;
            
            // An empty invalid rect redraws the whole view; otherwise only that area, converted to
            // a CGRect, is marked for redraw.
            if (e.InvalidRect.IsEmpty)
                SetNeedsDisplay();
            else
                SetNeedsDisplayInRect(IOSTypecast.ToCGRect(e.InvalidRect));
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            isDisposing = disposing;
            // Unsubscribed here because OnElementChanged skips every handler change once
            // isDisposing is set.
            if (disposing && Element != null)
                Element.Repaint -= OnDiagramRepaint;

            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Represents the iOS specific renderer for the <see cref="ScrollBarView"/> view.
    /// </summary>
    public class ScrollBarViewRenderer : VisualElementRenderer<ScrollBarView>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollBarViewRenderer"/> class.
        /// Initialize the current instance with the default settings.
        /// </summary>
        public ScrollBarViewRenderer() : base()
        {
        }

        /// <inheritdoc />
        public override void Draw(CGRect rect)
        {
            base.Draw(rect);
            using (var context = UIGraphics.GetCurrentContext())
            {
                // Saving and restoring the context keeps state set by the element's drawing from
                // leaking into later drawing in the same context.
                context.SaveState();
                var g = new IOSGraphics(context);
                // The element draws from the origin with the size of the rect passed to Draw
                // rather than the view bounds; for a full redraw the two are the same.
                Element.Draw(g, new Rectangle(0, 0, rect.Width, rect.Height));
                context.RestoreState();
            }
        }

        /// <inheritdoc/>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            // Every element property change repaints the whole bar.
            this.SetNeedsDisplay();
        }
    }

    /// <summary>
    /// Represents the iOS specific renderer for the <see cref="ScrollToggleView"/> view.
    /// </summary>
    public class ScrollToggleViewRenderer : VisualElementRenderer<ScrollToggleView>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollToggleViewRenderer"/> class.
        /// Initialize the current instance with the default settings.
        /// </summary>
        public ScrollToggleViewRenderer() : base()
        {
        }

        /// <inheritdoc/>
        public override void Draw(CoreGraphics.CGRect rect)
        {
            base.Draw(rect);
            using (var context = UIGraphics.GetCurrentContext())
            {
                context.SaveState();
                var g = new IOSGraphics(context);
                Element.Draw(g, new Rectangle(0, 0, rect.Width, rect.Height));
                context.RestoreState();
            }
        }

        /// <inheritdoc/>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            this.SetNeedsDisplay();
        }

        /// <inheritdoc/>
        public override void TouchesBegan(NSSet touches, UIEvent evt)
        {
            // Any touch flips IsActive once at touch-down without calling base; base sees the
            // event only when the set holds no UITouch.
            if (touches.AnyObject is UITouch)
                Element.IsActive = !Element.IsActive;
            else
                base.TouchesBegan(touches, evt);
        }
    }

    /// <summary>
    /// Provides the iOS rendering code for platform-specific components.
    /// </summary>
    public static class Platform
    {
        /// <summary>
        /// Gets a value indicating whether the iOS rendering capabilities have been enabled.
        /// </summary>
        public static bool Initialized { get; private set; }

        /// <summary>
        /// Enables the iOS rendering code for platform-specific Diagramming components.
        /// </summary>
        public static void Init()
        {
            // Initialized is set before the common iOS layer starts, and the registration lets
            // DependencyService resolve IDiagramPlatformProvider to IOSDiagramPlatformProvider,
            // the source of IOSMenuItem instances.
            Initialized = true;
            Common.iOS.Platform.Init();
            DependencyService.Register<IDiagramPlatformProvider, IOSDiagramPlatformProvider>();
        }
    }
}
