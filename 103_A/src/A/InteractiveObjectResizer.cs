/*
 * Handles a mouse gesture on one resize handle of an interactive object, selecting the object and
 * handing the drag to an IOP. Start records the first press point and button. Update starts the
 * IOP only once the pointer has left that point with the same button still held, then forwards
 * each move to it. Stop finishes with Click or Unclick, or, when no drag began, selects the object
 * under a left-button release. clickPos, pressedButton and resizer carry this state between calls,
 * and clickPos is cleared on each release.
 */
namespace A {
    using System.Windows;
    using System.Windows.Input;

    using IxvoTran.Spreadsheet.Wpf;

    internal class InteractiveObjectResizer : BOP {
        /// <summary>
        /// Null while no press is pending; only the first press of a gesture sets it.
        /// </summary>
        private Point? clickPos;
        private MouseButton pressedButton;

        private IOP resizer;
        private InteractiveObject obj;
        private int resizerType;

        protected internal InteractiveObjectResizer(WorkbookView view, HBP execs, InteractiveObject obj, int resizerType)
            : base(view, execs) {
            this.obj = obj;
            this.resizerType = resizerType;
        }

        protected internal override void Start(Point point, MouseButton button) {
            base.Start(point, button);

            if (!clickPos.HasValue) {
                clickPos = point;
                pressedButton = button;
            }
        }

        protected internal override void Update(Point point) {
            base.Update(point);
            if (!IsInteracting)
                return;

            if (resizer == null) {
                // A press without movement never creates the IOP, so a plain click reaches Stop
                // with resizer null.
                if (clickPos.HasValue &&
                    point != clickPos.Value) {
                    if (IsButtonPressed(pressedButton)) {
                        if (!View.Selection.ContainsObject(obj)) {
                            this.SelectObject(obj, clickPos.Value);
                        }

                        // SelectObject may decline, as when ObjectCanBeSelected returns false, so
                        // the selection is checked again before resizing.
                        if (!View.Selection.ContainsObject(obj))
                            return;

                        // The IOP is given the whole current selection together with obj.
                        resizer = new IOP(View, WorksheetView,
                           this.obj, this.View.Selection.Objects, resizerType);
                        // Shift is read once when the drag begins; pressing or releasing it later
                        // does not change KeepRatio here.
                        resizer.KeepRatio = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;

                        bool canResize = resizer.Start(clickPos.Value);
                        // When the IOP refuses to start, clickPos is kept, so the next Update with
                        // the button still held tries again.
                        if (resizer.IsCanceled() || !canResize) {
                            OnStop();
                            resizer = null;
                            return;
                        }
                    }
                }
            }

            if (resizer != null) {
                if (resizer.IsCanceled()) {
                    OnStop();
                    resizer = null;
                    return;
                }
                resizer.Resize(point);
            }
        }

        private bool IsButtonPressed(MouseButton pressedButton) {
            switch (pressedButton) {
                case MouseButton.Left:
                    return Mouse.LeftButton == MouseButtonState.Pressed;

                case MouseButton.Middle:
                    return Mouse.MiddleButton == MouseButtonState.Pressed;

                case MouseButton.Right:
                    return Mouse.RightButton == MouseButtonState.Pressed;

                case MouseButton.XButton1:
                    return Mouse.XButton1 == MouseButtonState.Pressed;

                case MouseButton.XButton2:
                    return Mouse.XButton2 == MouseButtonState.Pressed;
            }

            return false;
        }

        protected internal override void Stop(Point point, MouseButton button) {
            base.Stop(point, button);

            if (resizer != null) {
                // Click is sent only for a release of the original button after a real move that
                // the IOP still judges a click; any other release calls Unclick.
                if (pressedButton == button &&
                    resizer.MouseMoved && resizer.IsClick(point))
                    resizer.Click(point);
                else
                    resizer.Unclick();

                resizer = null;
            }
            else if (button == MouseButton.Left) {
                this.SelectObject(point);
            }

            this.clickPos = null;
        }

        private void SelectObject(Point point) {
            var obj = View.GetObjectAt(point.X, point.Y);
            this.SelectObject(obj, point);
        }
        private void SelectObject(InteractiveObject obj, Point point) {
            // A null object, as when nothing lies under the point, is passed on to Toggle or
            // Change without the ObjectCanBeSelected check; Control toggles instead of replacing
            // the selection.
            if (obj == null || View.ObjectCanBeSelected(obj, point)) {
                if ((Keyboard.Modifiers & ModifierKeys.Control) > 0) {
                    View.Selection.Toggle(obj);
                }
                else {
                    View.Selection.Change(obj);
                }
            }
        }

        protected internal override CursorHint AskCursor(Point point) {
            // The IOP's hint wins unless it is DontChange; otherwise the cursor follows
            // resizerType: 0 and 2 diagonal, 1 and 3 counter-diagonal, 4 and 6 vertical, 5 and 7
            // horizontal, 8 move, anything else the base hint.
            if (resizer != null) {
                var hint = resizer.AskCursor(point);
                if (hint != CursorHint.DontChange)
                    return hint;
            }

            if (this.resizerType == 0 ||
                this.resizerType == 2) {
                return CursorHint.DiagonalResize;
            }
            else if (this.resizerType == 1 ||
                this.resizerType == 3) {
                return CursorHint.CounterDiagonalResize;
            }
            else if (this.resizerType == 4 ||
                this.resizerType == 6) {
                return CursorHint.VerticalResize;
            }
            else if (this.resizerType == 5 ||
               this.resizerType == 7) {
                return CursorHint.HorizontalResize;
            }
            else if (this.resizerType == 8) {
                return CursorHint.Move;
            }

            return base.AskCursor(point);
        }

        /// <summary>
        /// Aborts an active resize with Unclick rather than Click before the base stop runs.
        /// </summary>
        protected internal override void Stop() {
            if (resizer != null) {
                resizer.Unclick();
                resizer = null;
            }

            base.Stop();
        }
    }
}
