/*
 * Hosts the on-screen keyboard in a borderless, topmost tool window that never takes activation,
 * so the target control's form keeps focus while keys are clicked. The extender calls ShowAt with
 * settings it has already resolved for a control. ShowAt makes that control's form the popup's
 * owner, configures the keyboard and rebuilds its layout, then PositionAt sizes and places the
 * window before ShowWindow displays it. Non-activation depends on three pieces together: the
 * WS_EX_NOACTIVATE style in CreateParams, ShowWithoutActivation, and answering WM_MOUSEACTIVATE
 * with MA_NOACTIVATE in both the popup and its close button. The close button and the Esc key both
 * go back through the extender's Hide, which calls HidePopup.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// A lightweight popup window that hosts a VirtualKeyboard.
    /// Uses a non-activating popup window owned by the active form so it never pushes
    /// the main window behind other applications. Positioned relative to
    /// the target control.
    /// </summary>
    public partial class VirtualKeyboardExtender
    {
        /// <summary>
        /// The extender creates one instance of this form in EnsureDialog and reuses it for every
        /// target control. It keeps a reference back to the extender so that Esc and the close
        /// button can clear the extender's current target as well as hiding the window.
        /// </summary>
        private class KeyboardPopup : Form
        {
            /// <summary>
            /// These are Win32 values passed to ShowWindow and SetWindowPos, or returned for
            /// WM_MOUSEACTIVATE.
            /// </summary>
            private const int SW_SHOWNOACTIVATE = 4;
            private const int SW_HIDE = 0;
            private const uint SWP_NOACTIVATE = 0x0010;
            /// <summary>
            /// Passed as the insert-after handle so that every reposition through SetWindowPos also
            /// keeps the popup in the topmost band.
            /// </summary>
            private static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
            private const int WM_MOUSEACTIVATE = 0x0021;
            private const int MA_NOACTIVATE = 3;

            [DllImport("user32.dll", SetLastError = true)]
            private static extern bool SetWindowPos(
                IntPtr hWnd, IntPtr hWndInsertAfter,
                int X, int Y, int cx, int cy, uint uFlags);

            [DllImport("user32.dll")]
            private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

            private readonly VirtualKeyboardExtender extender;
            private readonly VirtualKeyboard keyboard;
            private readonly CloseButton closeButton;
            /// <summary>
            /// The form that owns the popup. CreateParams reads it, so a change only takes effect
            /// when the handle is created or recreated.
            /// </summary>
            private Form activeForm;

            public KeyboardPopup(VirtualKeyboardExtender extender)
            {
                this.extender = extender;

                // Borderless popup
                SetStyle(ControlStyles.Selectable, false);
                FormBorderStyle = FormBorderStyle.None;
                // Manual start position keeps WinForms from overriding the Bounds that PositionAt
                // stores before the window is first shown.
                StartPosition = FormStartPosition.Manual;
                ShowInTaskbar = false;
                BackColor = Color.FromArgb(180, 180, 180);
                // The one-pixel padding around the docked keyboard lets BackColor show as a
                // border; PositionAt adds 2 to each keyboard dimension to make room for it.
                Padding = new Padding(1);

                keyboard = new VirtualKeyboard
                {
                    Dock = DockStyle.Fill,
                    PreventActivation = true,
                    AutoReleaseModifierKeys = true,
                    AutoFill = true,
                };
                // Every key press passes through OnKeyPressed, which only acts on Esc.
                keyboard.KeyPressed += (s, e) => OnKeyPressed(e);
                Controls.Add(keyboard);

                closeButton = new CloseButton();
                // Goes through the extender rather than calling HidePopup directly, so the
                // extender's current target is cleared too.
                closeButton.Click += (s, e) => extender.Hide();
                Controls.Add(closeButton);
                // Raises the close button above the docked keyboard in z-order so it stays
                // clickable over the keyboard's top-right corner.
                closeButton.BringToFront();
            }

            private void OnKeyPressed(VirtualKeyEventArgs e)
            {
                // Key can be null, so it is checked before the comparison. When CloseOnEscape is
                // false, nothing happens here.
                if (extender.CloseOnEscape && e.Key != null && e.Key.Equals(Key.Esc))
                {
                    extender.Hide();
                }
            }

            public void AttachToForm(Form form)
            {
                // Only a different form forces RecreateHandle, because the owner is set through
                // CreateParams.Parent and an existing window does not pick up the change. Passing
                // the same form again does nothing.
                if (activeForm != form)
                {
                    activeForm = form;
                    if (IsHandleCreated) RecreateHandle();
                }
            }

            /// <summary>
            /// Keeps WinForms from activating the window when Visible is set to true, matching the
            /// SW_SHOWNOACTIVATE call in ShowAt.
            /// </summary>
            protected override bool ShowWithoutActivation => true;

            protected override CreateParams CreateParams
            {
                get
                {
                    // The style is replaced outright, not OR-ed, so the window is a bare popup
                    // with no caption or frame. The extended styles add topmost, tool window (no
                    // taskbar or Alt+Tab entry) and no-activate.
                    CreateParams cp = base.CreateParams;
                    // WS_POPUP | WS_CLIPSIBLINGS | WS_CLIPCHILDREN
                    cp.Style = unchecked((int)(0x80000000u | 0x04000000u | 0x02000000u));
                    cp.ExStyle |= 0x00000008 /* WS_EX_TOPMOST */ | 0x00000080 /* WS_EX_TOOLWINDOW */ | 0x08000000 /* WS_EX_NOACTIVATE */;
                    // For a WS_POPUP window, the Parent in CreateParams becomes the owner window.
                    // It is applied only when the form already has a handle.
                    if (activeForm != null && activeForm.IsHandleCreated)
                    {
                        cp.Parent = activeForm.Handle;
                    }
                    return cp;
                }
            }

            protected override void WndProc(ref Message m)
            {
                // Returning without calling base.WndProc is required here, because the default
                // handling would activate the popup and take activation away from the target's
                // form.
                if (m.Msg == WM_MOUSEACTIVATE)
                {
                    // Let the click through but don't give us focus
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;
                }
                base.WndProc(ref m);
            }

            /// <summary>
            /// Calling this while the popup is already visible reconfigures and moves it without
            /// showing it again. The order matters: the layout is rebuilt before positioning,
            /// because the popup's size comes from that layout.
            /// </summary>
            public void ShowAt(
                Control control,
                KeyboardMode mode,
                KeyboardLayout customLayout,
                PopupPlacement placement,
                Theme theme,
                bool autoRelease,
                bool showClose)
            {
                // FindForm returns null for a control that is not on a form. In that case the
                // popup gets no owner, and the keyboard sends input to the control's own handle.
                Form form = control.FindForm();
                AttachToForm(form);

                keyboard.AttachedWindow = form != null
                    ? form.Handle
                    : control.Handle;
                keyboard.AutoReleaseModifierKeys = autoRelease;
                keyboard.Theme = theme;

                // Password mode is on only for a TextBox that uses the system password character
                // or has a PasswordChar other than '\0'. Every other input control gets false.
                var textbox = control as TextBox;
                keyboard.PasswordMode = textbox != null &&
                    (textbox.UseSystemPasswordChar || textbox.PasswordChar != '\0');

                // A custom layout takes precedence and Mode is left untouched. Clearing
                // TemplateLayout in the other branch stops an earlier target's custom layout from
                // carrying over.
                if (customLayout != null)
                {
                    keyboard.TemplateLayout = customLayout;
                }
                else
                {
                    keyboard.TemplateLayout = null;
                    keyboard.Mode = mode;
                }

                // Must run before PositionAt, which sizes the popup from keyboard.CurrentLayout.
                keyboard.ForceUpdateLayout();

                closeButton.Visible = showClose;

                // Position relative to target
                PositionAt(control, placement);

                // Use ShowWindow(SW_SHOWNOACTIVATE) so the main window is never pushed back
                if (!this.Visible)
                {
                    // The handle is created first so ShowWindow has a real window to show. Setting
                    // Visible afterwards brings WinForms' state in line with the window that is
                    // already shown.
                    if (!IsHandleCreated)
                        this.CreateHandle();
                    ShowWindow(Handle, SW_SHOWNOACTIVATE);
                    this.Visible = true;
                }
            }

            /// <summary>
            /// Clears Visible after SW_HIDE so that IsPopupVisible and the extender's Visible
            /// checks report false.
            /// </summary>
            public void HidePopup()
            {
                if (IsHandleCreated)
                    ShowWindow(Handle, SW_HIDE);
                this.Visible = false;
            }

            /// <summary>
            /// Computes the popup rectangle in screen coordinates in three steps. It takes the
            /// keyboard size plus a one-pixel border on each side, picks a preferred spot from the
            /// placement, and then clamps the result to the working area of the screen that holds
            /// the target.
            /// </summary>
            public void PositionAt(Control target, PopupPlacement placement)
            {
                if (target == null || target.IsDisposed) return;

                var layout = keyboard.CurrentLayout;
                // With no layout, the size falls back to 600×250. A layout 400.3 wide gives
                // kbWidth 401 and w 403.
                int kbWidth = layout != null ? (int)Math.Ceiling(layout.Width) : 600;
                int kbHeight = layout != null ? (int)Math.Ceiling(layout.Height) : 250;
                int w = kbWidth + 2;
                int h = kbHeight + 2;

                Point targetScreenPos = target.PointToScreen(Point.Empty);
                Rectangle targetRect = new Rectangle(targetScreenPos, target.Size);
                Rectangle screenRect = Screen.FromControl(target).WorkingArea;

                // These starting values match Bottom, so a placement the switch does not handle
                // ends up just below the target.
                int popupX = targetRect.Left;
                int popupY = targetRect.Bottom + 4;
                const int gap = 4;

                Form targetForm = target.FindForm();

                switch (placement)
                {
                    case PopupPlacement.Bottom:
                        popupX = targetRect.Left;
                        popupY = targetRect.Bottom + gap;
                        // The popup flips above the target only when below would overflow and
                        // above fits. Example with target Top 700, Bottom 760, h 252 and screen
                        // 0–1000: 764 + 252 > 1000, and 700 − 252 − 4 = 444 ≥ 0, so popupY becomes
                        // 444.
                        if (popupY + h > screenRect.Bottom && targetRect.Top - h - gap >= screenRect.Top)
                            popupY = targetRect.Top - h - gap;
                        break;
                    case PopupPlacement.Top:
                        popupX = targetRect.Left;
                        popupY = targetRect.Top - h - gap;
                        // This mirrors Bottom: the popup moves below the target only when above is
                        // off-screen and below fits.
                        if (popupY < screenRect.Top && targetRect.Bottom + h + gap <= screenRect.Bottom)
                            popupY = targetRect.Bottom + gap;
                        break;
                    // Left and Right have no flip. The clamp below pulls the popup back on screen,
                    // where it may then overlap the target.
                    case PopupPlacement.Left:
                        popupX = targetRect.Left - w - gap;
                        popupY = targetRect.Top;
                        break;
                    case PopupPlacement.Right:
                        popupX = targetRect.Right + gap;
                        popupY = targetRect.Top;
                        break;
                    case PopupPlacement.FormBottom:
                        // Centers the popup horizontally on the form, 10 pixels above its bottom
                        // edge. For example, form Left 100, Width 800 and w 602 give popupX = 100
                        // + 99 = 199. Without a form, the Bottom-like starting values remain.
                        if (targetForm != null)
                        {
                            popupX = targetForm.Left + (targetForm.Width - w) / 2;
                            popupY = targetForm.Bottom - h - 10;
                        }
                        break;
                    case PopupPlacement.ScreenBottom:
                        // Same centering as FormBottom, but relative to the screen's working area.
                        popupX = screenRect.Left + (screenRect.Width - w) / 2;
                        popupY = screenRect.Bottom - h - 10;
                        break;
                }

                // Clamp to screen
                if (popupX + w > screenRect.Right) popupX = screenRect.Right - w;
                // The right and bottom checks run before the left and top checks. A popup larger
                // than the working area therefore ends up aligned to the left and top edges.
                if (popupX < screenRect.Left) popupX = screenRect.Left;
                if (popupY + h > screenRect.Bottom) popupY = screenRect.Bottom - h;
                if (popupY < screenRect.Top) popupY = screenRect.Top;

                if (IsHandleCreated)
                {
                    // Once a window exists, SetWindowPos moves and resizes it without activating
                    // it and re-asserts topmost. Before that, Bounds is only stored for use when
                    // the window is created.
                    SetWindowPos(Handle, HWND_TOPMOST, popupX, popupY, w, h, SWP_NOACTIVATE);
                }
                else
                {
                    this.Bounds = new Rectangle(popupX, popupY, w, h);
                }

                // The button is neither docked nor anchored, so it is re-placed after every
                // resize, 4 pixels in from the top-right corner of the new width.
                closeButton.Location = new Point(this.Width - closeButton.Width - 4, 4);
                closeButton.BringToFront();
            }

            /// <inheritdoc />
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    keyboard?.Dispose();
                    closeButton?.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        // ----------------------------------------------------------------
        //  Custom Close Button
        // ----------------------------------------------------------------

        private class CloseButton : Control
        {
            /// <summary>
            /// Uses the same no-activate answer as the popup, so clicking the button does not take
            /// activation from the target's form before Click hides the popup.
            /// </summary>
            private const int WM_MOUSEACTIVATE = 0x0021;
            private const int MA_NOACTIVATE = 3;

            private bool isHovered;

            public CloseButton()
            {
                // Not selectable, so it never takes focus. User painting with double buffering
                // lets OnPaint draw the whole button without flicker.
                SetStyle(ControlStyles.Selectable, false);
                SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
                Size = new Size(20, 20);
                Cursor = Cursors.Hand;
            }

            protected override void OnMouseEnter(EventArgs e)
            {
                base.OnMouseEnter(e);
                // The hover state only changes colors; Invalidate repaints the button with the new
                // state.
                isHovered = true;
                Invalidate();
            }

            protected override void OnMouseLeave(EventArgs e)
            {
                base.OnMouseLeave(e);
                isHovered = false;
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                // Background
                using (var bgBrush = new SolidBrush(isHovered
                    ? Color.FromArgb(232, 17, 35)
                    : Color.FromArgb(220, 240, 240, 240)))
                {
                    g.FillRectangle(bgBrush, ClientRectangle);
                }

                // X symbol
                using (var pen = new Pen(isHovered ? Color.White : Color.FromArgb(120, 120, 120), 1.6f))
                {
                    // The X is drawn at fixed coordinates, 5 to 14 on both axes, which fit the
                    // 20×20 size set in the constructor.
                    g.DrawLine(pen, 5, 5, 14, 14);
                    g.DrawLine(pen, 14, 5, 5, 14);
                }

                // Thin border
                using (var borderPen = new Pen(Color.FromArgb(180, 180, 180), 1))
                {
                    // Using Width − 1 and Height − 1 keeps the one-pixel border inside the client
                    // area.
                    g.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
                }
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == WM_MOUSEACTIVATE)
                {
                    m.Result = (IntPtr)MA_NOACTIVATE;
                    return;
                }
                base.WndProc(ref m);
            }
        }
    }
}
