/*
 * Drives the mouse gesture over a single interactive object on the grid: a plain click selects it,
 * and a press-and-drag starts a resize or move. OnMouseDown records the press point and buttons.
 * The first qualifying OnMouseMove selects the object if needed and creates an InteractionState
 * over all selected objects; later moves update it. OnMouseUp completes or cancels that state. The
 * resize field being non-null marks a drag in progress, and every path that ends the drag resets
 * it to null and repaints the affected area.
 */
using System.Drawing;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
    internal class ObjectInteraction : Interaction
    {
        /// <summary>
        /// Null when no press is pending; it is set only by the first press, so a second button
        /// pressed mid-gesture does not move the anchor.
        /// </summary>
        private Point? ptDown;
        private MouseButtons mouseButtons;
        /// <summary>
        /// Null until a drag actually starts in OnMouseMove, and reset to null when the drag
        /// completes, cancels or is refused.
        /// </summary>
        private InteractionState resize;
        private InteractiveObject resizedObject;
        private int editAction;
        /// <summary>
        /// Chooses the cursor shape in DecideCursor and is passed, together with editAction, to
        /// InteractionState.
        /// </summary>
        private int resizeAction;

        /// <summary>
        /// Constructor used with object resize interaction.
        /// </summary>
        protected internal ObjectInteraction(GridView view, InteractiveObject interactiveObject, int resizeAction, int editAction)
            : base(view)
        {
            resizedObject = interactiveObject;
            this.editAction = editAction;
            this.resizeAction = resizeAction;
        }

        /// <summary>
        /// Handles the BeginInteractionEvent.
        /// </summary>
        protected internal override void OnMouseDown(Point pt, MouseButtons buttons)
        {
            base.OnMouseDown(pt, buttons);

            // Only the first press is recorded, so the drag origin and button set stay fixed until
            // OnMouseUp clears ptDown.
            if (ptDown == null)
            {
                ptDown = pt;
                mouseButtons = buttons;
            }
        }

        protected internal override void OnMouseMove(Point pt)
        {
            base.OnMouseMove(pt);

            if (!IsInteracting)
                return;

            // A drag begins only when the pointer has moved away from the press point while one of
            // the originally pressed buttons is still held, which is read from the live
            // Control.MouseButtons state.
            if (resize == null &&
                ptDown != null && pt != ptDown.Value &&
                (mouseButtons & Control.MouseButtons) != 0)
            {
                // Dragging an unselected object selects it first, subject to the ObjectSelecting
                // event raised in SelectObject.
                if (!View.Selection.ContainsObject(resizedObject))
                {
                    Rectangle invalidRect = SelectObject(resizedObject, ptDown.Value);
                    View.Invalidate(invalidRect);
                }

                // if after SelectObject the object is not selected, the gesture was not allowed
                if (!View.Selection.ContainsObject(resizedObject))
                    return;

                // The state covers every selected object, not just this one. Shift held at drag
                // start locks the aspect ratio for the whole drag.
                resize = new InteractionState(View, resizedObject, View.Selection.Objects, resizeAction, editAction);
                resize.KeepRatio = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
                var start = resize.Start(ptDown.Value);

                // If the drag is refused at start, the interaction ends without any update.
                // Otherwise control falls through, so this same move already updates the state to
                // pt.
                if (resize.ShouldCancelDrag() || !start)
                {
                    EndInteraction();
                    resize = null;
                    return;
                }
            }

            if (resize != null)
            {
                // A cancellation can also arrive mid-drag, and the last affected area is repainted
                // before the state is dropped.
                if (resize.ShouldCancelDrag())
                {
                    EndInteraction();
                    View.Invalidate(resize.InvalidRect);
                    resize = null;
                    return;
                }

                resize.Update(pt);
                View.Invalidate(resize.InvalidRect);
            }
        }

        /// <summary>
        /// Handles the EndInteractionEvent.
        /// </summary>
        protected internal override void OnMouseUp(Point pt, MouseButtons buttons)
        {
            base.OnMouseUp(pt, buttons);

            if (resize != null)
            {
                var invalidRect = resize.InvalidRect;
                // The change is discarded if the released buttons differ from those pressed, if
                // the pointer never moved, or if pt is not an allowed end point. Otherwise it is
                // committed.
                if (mouseButtons != buttons || !resize.MouseMoved || !resize.IsAllowed(pt))
                    resize.Cancel();
                else
                {
                    resize.Complete(pt);
                    // Re-read after Complete, because completing may change the area that needs
                    // repainting.
                    invalidRect = resize.InvalidRect;
                }

                View.Invalidate(invalidRect);
                resize = null;
            }
            else if (buttons == MouseButtons.Left)
            {
                var invalidRect = SelectObject(pt);
                View.Invalidate(invalidRect);
            }

            // Clearing the anchor lets the next press start a fresh gesture.
            ptDown = null;
        }

        #region Object selection

        private Rectangle SelectObject(Point pt)
        {
            // The hit test may find nothing, in which case obj is null.
            InteractiveObject obj = View.GetObjectAt(pt.X, pt.Y);
            return SelectObject(obj, pt);
        }

        private Rectangle SelectObject(InteractiveObject obj, Point pt)
        {
            // A null object skips the selecting event; otherwise the event result decides whether
            // the selection changes.
            if (obj == null || View.RaiseObjectSelecting(obj, pt))
            {
                var invalidRect = View.GetObjectSelectionRepaintRect();
                // Ctrl toggles the object in the current selection; without Ctrl, Change is called
                // on the selection with the object.
                if ((Control.ModifierKeys & Keys.Control) != 0)
                    View.Selection.Toggle(obj);
                else
                    View.Selection.Change(obj);

                // The union covers both the old and the new selection areas, so handles removed
                // and added are both repainted.
                return Rectangle.Union(invalidRect, View.GetObjectSelectionRepaintRect());
            }
            else
                return Rectangle.Empty;
        }

        #endregion

        /// <summary>
        /// Handles the GetInteractionCursorEvent.
        /// </summary>
        protected internal override CursorHint DecideCursor(Point pt)
        {
            // While dragging, the interaction state's cursor takes precedence unless it returns
            // DontChange.
            if (resize != null)
            {
                var resizeCursor = resize.ValidateAndSetCursor(pt);
                if (resizeCursor != CursorHint.DontChange)
                    return resizeCursor;
            }

            // Pairs of action codes share a cursor: 0 and 2 give DiagonalResize, 1 and 3
            // CounterDiagonalResize, 4 and 6 VerticalResize, 5 and 7 HorizontalResize, and 8 Move.
            // Any other value defers to the base class.
            switch (resizeAction)
            {
                case 0:
                case 2: return CursorHint.DiagonalResize;
                case 1:
                case 3: return CursorHint.CounterDiagonalResize;
                case 4:
                case 6: return CursorHint.VerticalResize;
                case 5:
                case 7: return CursorHint.HorizontalResize;
                case 8: return CursorHint.Move;
                default: return base.DecideCursor(pt);
            }
        }

        /// <summary>
        /// Handles the CancelInteractionEvent.
        /// </summary>
        protected internal override void CancelInteraction()
        {
            // Rolls back an active drag and repaints its area before the base class ends the
            // interaction.
            if (resize != null)
            {
                resize.Cancel();
                View.Invalidate(resize.InvalidRect);
                resize = null;
            }

            base.CancelInteraction();
        }
    }
}
