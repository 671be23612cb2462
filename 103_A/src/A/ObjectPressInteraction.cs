/*
 * Handles a press on an InteractiveObject in a worksheet view. Mouse down records the first press
 * point and button. The first move away from that point with the same button still held selects
 * the target if needed and starts an OGZ drag over the selected objects from the given handle;
 * later moves feed that drag, and mouse up or SZ ends it. A left release with no drag hit-tests
 * and updates the selection instead.
 */
using System.Windows;
using System.Windows.Input;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    internal class ObjectPressInteraction : VWA
    {
        private Point? pressPoint;

        private MouseButton pressButton;

        private OGZ interaction;

        private InteractiveObject target;

        private int handle;

        protected internal ObjectPressInteraction(WorkbookView view, WorksheetViewControl context, InteractiveObject target, int handle)
            : base(view, context)
        {
            this.target = target;
            this.handle = handle;
        }

        /// <summary>
        /// Only the first press of a gesture is recorded; later presses are ignored until BZ clears
        /// pressPoint.
        /// </summary>
        protected internal override void UZ(Point point, MouseButton button)
        {
            base.UZ(point, button);
            if (!pressPoint.HasValue)
            {
                pressPoint = new Point?(point);
                pressButton = button;
            }
        }

        protected internal override void RZ(Point point)
        {
            base.RZ(point);
            if (!IsInteracting)
            {
                return;
            }
            if (interaction == null)
            {
                if (pressPoint.HasValue)
                {
                    if (point != pressPoint.Value)
                    {
                        if (IsButtonPressed(pressButton))
                        {
                            // If UpdateSelection declines because View.XB is false, the target
                            // stays unselected and no drag starts.
                            if (!View.Selection.ContainsObject(target))
                            {
                                UpdateSelection(target, pressPoint.Value);
                            }
                            if (!View.Selection.ContainsObject(target))
                            {
                                return;
                            }
                            // The drag covers the whole selection, and Shift sets KeepRatio. If
                            // PA() holds at once or XA fails to start, PZ() is called and the drag
                            // is dropped.
                            interaction = new OGZ(View, WorksheetView, target, View.Selection.Objects, handle);
                            interaction.KeepRatio = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
                            bool started = interaction.XA(pressPoint.Value);
                            if (interaction.PA() || !started)
                            {
                                PZ();
                                interaction = null;
                                return;
                            }
                        }
                    }
                }
            }
            // Also reached right after the drag is created, so the first qualifying move already
            // goes to GA.
            if (interaction != null)
            {
                if (interaction.PA())
                {
                    PZ();
                    interaction = null;
                    return;
                }
                interaction.GA(point);
            }
        }

        private bool IsButtonPressed(MouseButton button)
        {
            switch (button)
            {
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
                default:
                    return false;
            }
        }

        protected internal override void BZ(Point point, MouseButton button)
        {
            base.BZ(point, button);
            if (interaction != null)
            {
                // UA() ends the drag when a different button is released, the pointer never moved
                // or VA rejects the point; otherwise OA(point) finishes it there.
                bool buttonChanged = pressButton != button;
                if (buttonChanged || !interaction.MouseMoved || !interaction.VA(point))
                {
                    interaction.UA();
                }
                else
                {
                    interaction.OA(point);
                }
                interaction = null;
            }
            else
            {
                if (button == MouseButton.Left)
                {
                    SelectAt(point);
                }
            }
            // Cleared in every case so that the next press starts a new gesture.
            pressPoint = default(Point?);
        }

        private void SelectAt(Point point)
        {
            InteractiveObject hit = View.CO(point.X, point.Y);
            UpdateSelection(hit, point);
        }

        private void UpdateSelection(InteractiveObject item, Point point)
        {
            // A null hit skips the XB check and reaches Toggle or Change; Ctrl selects Toggle.
            if (item == null || View.XB(item, point))
            {
                if ((Keyboard.Modifiers & ModifierKeys.Control) != 0)
                {
                    View.Selection.Toggle(item);
                }
                else
                {
                    View.Selection.Change(item);
                }
            }
        }

        protected internal override CursorHint HZ(Point point)
        {
            if (interaction != null)
            {
                CursorHint hint = interaction.EA(point);
                if (hint != CursorHint.DontChange)
                {
                    return hint;
                }
            }
            // Without an active hint, the handle picks the cursor: 0/2 diagonal, 1/3
            // counter-diagonal, 4/6 vertical, 5/7 horizontal, 8 move, and any other value the base
            // hint.
            if (handle == 0 || handle == 2)
            {
                return CursorHint.DiagonalResize;
            }
            if (handle == 1 || handle == 3)
            {
                return CursorHint.CounterDiagonalResize;
            }
            if (handle == 4 || handle == 6)
            {
                return CursorHint.VerticalResize;
            }
            if (handle == 5 || handle == 7)
            {
                return CursorHint.HorizontalResize;
            }
            if (handle == 8)
            {
                return CursorHint.Move;
            }
            return base.HZ(point);
        }

        protected internal override void SZ()
        {
            if (interaction != null)
            {
                interaction.UA();
                interaction = null;
            }
            base.SZ();
        }
    }
}
