/*
 * Pans the diagram's scroll viewer by dragging a pointer over it. OnMouseDown stores an anchor:
 * the pointer id, the pointer position relative to the scroll viewer, and the current scroll
 * offsets. OnMouseMove scrolls so that the content follows the anchored pointer, and OnMouseUp
 * clears the anchor. Mouse or pen input pans at once, while touch input pans only when two touch
 * points are down. SwitchToPinchPanning re-anchors on a new pointer when that condition holds. The
 * behavior starts no drawing interaction and reports that it does not support pan-zoom.
 */
using Windows.Foundation;
using Windows.UI.Xaml.Input;

namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Implements a behavior that enables panning of the <see cref="Diagram" />
    /// with the mouse by dragging it directly on the surface of the control.
    /// </summary>
    public class PanBehavior : BehaviorBase
    {
        /// <inheritdoc />
        public PanBehavior(Diagram d)
            : base(d)
        { }

        /// <inheritdoc />
        protected internal override bool OnMouseDown(PointerRoutedEventArgs e)
        {
            bool handled = base.OnMouseDown(e);

            var scrollViewer = Diagram.scrollViewer;
            if (scrollViewer != null)
            {
                // The anchor is taken only while exactly one touch point is tracked, so a second
                // finger does not replace the first pointer's anchor here.
                if (Diagram.touchPoints.Count == 1)
                {
                    touchId = e.Pointer.PointerId;
                    oldMousePos = e.GetCurrentPoint(scrollViewer).Position;
                    oldPos = new Point(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);
                }

                // A lone touch leaves panning off. When a second touch arrives, panning turns on
                // but stays tied to the first pointer's id, so only that finger's moves scroll.
                if (!IsTouch(e.Pointer) || Diagram.touchPoints.Count == 2)
                    panActive = true;
                else
                    panActive = false;
            }

            return handled;
        }

        internal void SwitchToPinchPanning(PointerRoutedEventArgs e)
        {
            var scrollViewer = Diagram.scrollViewer;
            // This uses the same activation rule as OnMouseDown, but it always replaces the anchor
            // with the given pointer.
            if (scrollViewer != null && (!IsTouch(e.Pointer) || Diagram.touchPoints.Count == 2))
            {
                touchId = e.Pointer.PointerId;
                oldMousePos = e.GetCurrentPoint(scrollViewer).Position;
                oldPos = new Point(scrollViewer.HorizontalOffset, scrollViewer.VerticalOffset);
                panActive = true;
            }
        }

        /// <inheritdoc />
        public override InteractionState StartDraw(PointF point)
        {
            return null;
        }

        /// <inheritdoc />
        protected internal override void OnMouseMove(PointerRoutedEventArgs e)
        {
            // Moves from any other pointer, or moves made before an anchor exists, are ignored.
            if (e.Pointer.PointerId == touchId && panActive && Diagram.scrollViewer != null && oldMousePos != null && oldPos != null)
            {
                Point mouse = e.GetCurrentPoint(Diagram.scrollViewer).Position;
                // New offset = start offset − (current − start pointer). For example, with offset
                // 100, anchor X 50 and current X 30, the result is 120: dragging 20 left scrolls
                // 20 right.
                Diagram.scrollViewer.ScrollToHorizontalOffset(oldPos.Value.X - mouse.X + oldMousePos.Value.X);
                Diagram.scrollViewer.ScrollToVerticalOffset(oldPos.Value.Y - mouse.Y + oldMousePos.Value.Y);
            }
        }

        /// <inheritdoc />
        protected internal override void OnMouseUp(PointerRoutedEventArgs e)
        {
            base.OnMouseUp(e);

            // Clearing the anchor makes OnMouseMove ignore later moves until the next press.
            oldMousePos = null;
            oldPos = null;
            touchId = 0;
            panActive = false;
        }

        /// <inheritdoc />
        public override Windows.UI.Core.CoreCursor SetMouseCursor(PointF point, out bool startInteraction)
        {
            startInteraction = false;
            return Interop.GetCursor();
        }

        internal override bool supportsPanZoom() { return false; }

        Point? oldMousePos;
        Point? oldPos;
        uint touchId;
        bool panActive;
    }

}
