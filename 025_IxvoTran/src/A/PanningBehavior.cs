/*
 * Drag-to-scroll behavior for a diagram. Mouse down records the pointer position and the scroll
 * offsets, and each move resets the scroller offsets so the content follows the pointer. Mouse up
 * can start a TW animation from the samples gathered in velocityTracker. With modifyItems set, the
 * base behavior also runs and adjustment handles keep their cursors and Modify interactions.
 * Panning then waits until StartDrawCommon has run for the current press.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Diagramming.Wpf.Behaviors;

namespace A
{
    internal class PanningBehavior : BehaviorBase, ZW
    {
        /// <summary>
        /// The press position is kept in scroller coordinates, which do not shift as the offsets
        /// change the way document coordinates do.
        /// </summary>
        private Point startPoint;
        private Point startOffset;
        private ScrollContentPresenter scroller;
        private KW velocityTracker;
        private Point lastPoint;
        /// <summary>
        /// Time of the previous sample in DateTime ticks (100 ns units). It is paired with
        /// lastPoint to give per-move displacement and elapsed time.
        /// </summary>
        private double lastTicks;
        private TW animation;
        private bool modifyItems;
        /// <summary>
        /// Reset on each press and set by StartDrawCommon. With modifyItems set, moves pan only
        /// once this is true.
        /// </summary>
        private bool drawStarted;
        private bool enableAnimation;

        internal PanningBehavior(
            Diagram diagram, bool enableAnimation, bool modifyItems)
            : base(diagram)
        {
            scroller = diagram.Scroller;
            EnableAnimation = enableAnimation;
            velocityTracker = new KW();
            this.modifyItems = modifyItems;
        }

        protected internal override void OnMouseDown(
            Point mousePosition, MouseButton mouseButton)
        {
            if(scroller == null)
                scroller = Diagram.Scroller;
            drawStarted = false;
            if(modifyItems)
                base.OnMouseDown(mousePosition, mouseButton);

            startPoint = Diagram.DocumentPlane.TransformToVisual(
                scroller).Transform(mousePosition);
            startOffset = new Point(
                scroller.HorizontalOffset, scroller.VerticalOffset);
            if(!modifyItems)
                Diagram.Cursor = Diagram.PanCursor;
            // Clears the previous gesture's samples and drops the earlier animation reference, so
            // Animation returns null until the next release.
            velocityTracker.Reset();
            animation = null;
            lastPoint = startPoint;
            lastTicks = DateTime.Now.Ticks;
        }

        protected internal override void OnMouseMove(Point mousePosition)
        {
            if(modifyItems)
            {
                base.OnMouseMove(mousePosition);
                // Panning is skipped while the base behavior has an interaction in progress.
                if(Diagram.Interaction != null)
                    return;
                else if(!drawStarted)
                    return;
            }

            if(Diagram.Cursor != Diagram.PanCursor)
                Diagram.Cursor = Diagram.PanCursor;

            Point pt = Diagram.DocumentPlane.TransformToVisual(
                scroller).Transform(mousePosition);

            // New offset = start offset − pointer travel. From offset (100, 50), pressing at (200,
            // 200) and moving to (180, 230) gives (120, 20), so the content follows the pointer.
            scroller.SetHorizontalOffset(startOffset.X - pt.X + startPoint.X);
            scroller.SetVerticalOffset(startOffset.Y - pt.Y + startPoint.Y);

            long ticks = DateTime.Now.Ticks;
            Vector posDiff = new Vector(pt.X - lastPoint.X, pt.Y - lastPoint.Y);
            double timeDiff = (double)(ticks - lastTicks);
            lastPoint = pt;
            lastTicks = ticks;

            // Passes the displacement since the previous move and the elapsed ticks to
            // velocityTracker.O.
            velocityTracker.O(posDiff, timeDiff);
        }

        protected internal override void OnMouseUp(
            Point mousePosition, MouseButton mouseButton)
        {
            if(modifyItems)
                base.OnMouseUp(mousePosition, mouseButton);
            // The cursor is reset on every release, before any animation starts.
            Diagram.Cursor = Diagram.XK(CursorHint.Pointer);
            if(EnableAnimation)
            {
                if(velocityTracker.CanCalculate)
                {
                    Point pt = Diagram.DocumentPlane.TransformToVisual(
                        scroller).Transform(mousePosition);

                    // Adds the last stretch up to the release point before W() is read. A
                    // zero-length result starts no animation.
                    velocityTracker.O(new Vector(pt.X - lastPoint.X, pt.Y - lastPoint.Y),
                        (double)(DateTime.Now.Ticks - lastTicks));
                    Vector v = velocityTracker.W();

                    if(v.Length > 0)
                    {
                        animation = new TW(this, v);
                        animation.W();
                    }
                }
            }
        }

        protected internal override InteractionState StartDrawCommon(
            Point point, MouseButton button)
        {
            drawStarted = true;
            return base.StartDrawCommon(point, button);
        }

        public override InteractionState StartDraw(Point point)
        {
            // A Modify interaction starts only when the active item is interactive and one of its
            // handles is hit. Otherwise null starts none.
            if(modifyItems)
            {
                DiagramItem item = Diagram.ActiveItem;
                AdjustmentHandle ah =
                    (item != null && Diagram.IsItemInteractive(item)) ?
                    item.HitTestHandle(point) : null;
                if(ah != null)
                    return new InteractionState(
                        item, ah, IxvoTran.Diagramming.Wpf.Action.Modify);
            }
            return null;
        }

        public override CursorHint SetMouseCursor(
            Point point, out bool startInteraction)
        {
            // Checks run in priority order: MV, then the selection, then the active item, then the
            // auto-handles item. The first hit sets the cursor and keeps startInteraction true,
            // and with no hit it ends up false.
            if(modifyItems)
            {
                startInteraction = true;

                // Check the action handle of the current item
                if(MV(point))
                    return CurrentCursor;

                // Check the selection handles
                AdjustmentHandle ah = Diagram.Selection.HitTestHandle(point);
                if(ah != null)
                {
                    SetModfCursor(point, ah, false, false);
                    return CurrentCursor;
                }

                // Check the action handle of the current item
                ah = Diagram.ActiveItem != null ?
                    Diagram.ActiveItem.HitTestHandle(point) : null;
                if(ah != null)
                {
                    SetModfCursor(point, ah, true, false);
                    return CurrentCursor;
                }

                // Check the action handle of the auto handles item
                ah = Diagram.AutoHandlesItem != null?
                    Diagram.AutoHandlesItem.HitTestHandle(point) : null;
                if(ah != null)
                {
                    SetModfCursor(point, ah, false, true);
                    return CurrentCursor;
                }
            }

            CurrentCursor = CursorHint.Pointer;
            startInteraction = false;
            return CurrentCursor;
        }

        /// <summary>
        /// Moves the offsets opposite to V. This matches OnMouseMove, where pointer travel to the
        /// right lowers the horizontal offset.
        /// </summary>
        void ZW.LV(Vector V)
        {
            scroller.SetHorizontalOffset(scroller.HorizontalOffset - V.X);
            scroller.SetVerticalOffset(scroller.VerticalOffset - V.Y);
        }

        internal override bool AV()
        {
            return false;
        }

        internal override TW Animation
        {
            get { return animation; }
        }

        public bool EnableAnimation
        {
            get { return enableAnimation; }
            set { enableAnimation = value; }
        }
    }
}
