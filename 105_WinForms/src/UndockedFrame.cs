/*
 * Hosts dock panels in a floating, self-painted frame with a title bar, buttons, borders and edge
 * resizing, with a ShadowForm that follows it. DockSize is the single source of geometry: the
 * title bar, content area, client size and shadow bounds are all derived from it with fixed pixel
 * offsets. A left press on the frame picks a title-bar button, a title-strip action or a resize
 * edge; mouse moves then show resize cursors or apply the new size; release raises the button
 * click and clears all press state. Activation changes, resizing and layout each notify
 * dockControl and repaint.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using IxvoTran.UI.WinForms;

internal class UndockedFrame : Form
{
    /// <summary>
    /// Created and shown in the constructor, kept 5 pixels right of and below the frame, and closed
    /// in OnClosing.
    /// </summary>
    internal ShadowForm Shadow;

    private DockControl dockControl;
    /// <summary>
    /// Size of the hosted content area, from which every other rectangle in the frame is computed.
    /// </summary>
    private Size dockSize;

    /// <summary>
    /// Set on activation and cleared on deactivation; chooses between active and inactive header
    /// colors.
    /// </summary>
    internal bool IsActive;
    /// <summary>
    /// True from a press on a title-bar button until release or mouse leave; while set, mouse moves
    /// neither resize nor change the cursor.
    /// </summary>
    private bool buttonPressed;
    /// <summary>
    /// The else-if chain in OnMouseDown sets at most one of these five direction flags per press,
    /// and resizing stays true only if one was set.
    /// </summary>
    private bool resizeBottomRight;
    private bool resizeBottomLeft;
    private bool resizeRight;
    private bool resizeLeft;
    private bool resizeBottom;
    private bool resizing;

    /// <summary>
    /// Screen point of the frame's top-right corner at press time, used as the fixed anchor when
    /// dragging a left edge.
    /// </summary>
    private Point ptRight;
    /// <summary>
    /// Press position minus DockSize, so a later size is cursor minus this offset and keeps the
    /// grab point under the pointer.
    /// </summary>
    private Point ptRelative;
    /// <summary>
    /// Client position of the press, subtracted from screen cursor positions while dragging a left
    /// edge.
    /// </summary>
    private Point ptAbsolute;

    /// <summary>
    /// Drives the shadow fade-in; started in OnShown and stopped once the shadow reaches full
    /// opacity.
    /// </summary>
    private Timer dockWindowTimer;

    /// <summary>
    /// Button under a left press, drawn Pushed and the only button that may raise a click on
    /// release.
    /// </summary>
    private TitleBarButton activeButton;
    /// <summary>
    /// Button drawn in the hover (Checked) state when set; cleared by ClearResizeState.
    /// </summary>
    private TitleBarButton hotButton;

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// InitializeComponent runs first so the borderless, manual-position settings are in place
    /// before styles are applied and the shadow is created. Showing the shadow with dockControl's
    /// form as owner makes it an owned window of that form.
    /// </summary>
    public UndockedFrame(DockControl dockControl)
    {
        InitializeComponent();

        this.dockControl = dockControl;

        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        Shadow = new ShadowForm();
        Shadow.Show(this.dockControl.FindForm());

        dockWindowTimer = new Timer();
        dockWindowTimer.Tick += new EventHandler(dockWindowTimer_Tick);
        dockWindowTimer.Interval = 1;
    }

    /// <summary>
    /// Form.Opacity is clamped to the 0–1 range, so the first tick already reaches 1.0 and stops
    /// the timer.
    /// </summary>
    void dockWindowTimer_Tick(object sender, EventArgs e)
    {
        Shadow.Opacity += 1.0;

        if (Shadow.Opacity == 1.0)
            dockWindowTimer.Enabled = false;
    }

    protected override bool ShowWithoutActivation
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Borders fill the whole window background, so they must come before the title text and
    /// buttons, which are drawn on top.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        Graphics graphics = e.Graphics;
        graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        DrawBorders(graphics);
        DrawTitleText(graphics);
        DrawButtons(graphics);
    }

    /// <summary>
    /// dockControl is told which frame became active before the repaint switches to the active
    /// header colors.
    /// </summary>
    protected override void OnActivated(EventArgs e)
    {
        base.OnActivated(e);

        IsActive = true;

        dockControl.DockWindowActivated(this);

        Invalidate();
    }

    protected override void OnDeactivate(EventArgs e)
    {
        base.OnDeactivate(e);

        IsActive = false;

        Invalidate();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);

        UpdateLayout();
    }

    /// <summary>
    /// Shadow is null until the constructor assigns it after InitializeComponent, so earlier
    /// location changes are ignored.
    /// </summary>
    protected override void OnLocationChanged(EventArgs e)
    {
        base.OnLocationChanged(e);

        if (Shadow == null)
            return;

        // For DockSize 200×150 the frame is 213×181 and the shadow becomes (X+5, Y+5, 203, 171);
        // UpdateLayout uses the same formula.
        Size newSize = new Size(this.DockSize.Width + 13, this.DockSize.Height + 31);
        Rectangle newBounds = new Rectangle(Location.X + 5, Location.Y + 5, newSize.Width - 10, newSize.Height - 10);
        Shadow.Bounds = newBounds;
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);

        if (Shadow == null)
            return;

        // The shadow is placed before the fade starts so it never appears at a stale position.
        Shadow.Location = new Point(this.Location.X + 5, this.Location.Y + 5);

        dockWindowTimer.Enabled = true;
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
        base.OnControlAdded(e);

        UpdateLayout();
    }

    /// <summary>
    /// Leaving the frame cancels any button press or resize and restores the arrow cursor.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        ClearResizeState();

        Invalidate();
    }

    private void ClearResizeState()
    {
        resizeBottomRight = false;
        resizeBottomLeft = false;
        resizeLeft = false;
        resizeRight = false;
        resizeBottom = false;

        resizing = false;
        buttonPressed = false;

        Cursor = Cursors.Arrow;

        activeButton = null;
        hotButton = null;
    }

    /// <summary>
    /// A left press inside a button's bounds only arms that button; a press on the title strip (y ≤
    /// 25) goes to dockControl; anywhere else starts a resize if the point lies in an edge band.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        Point cursorPosition = new Point(e.X, e.Y);

        if (e.Button == MouseButtons.Left)
        {
            buttonPressed = false;
            this.activeButton = null;
            List<TitleBarButton> buttons = dockControl.UndockedTitleBarButtons;

            for (int i = 0; i < buttons.Count; ++i)
            {
                if (GetTitleBarButtonBounds(buttons[i], i).Contains(cursorPosition))
                {
                    this.activeButton = buttons[i];
                    buttonPressed = true;
                }
            }

            if (!buttonPressed)
            {
                if (e.Y <= 25)
                    dockControl.DockWindowSelected(this);
                else
                {
                    // With DockSize 200×150 and a press at (210,178), ptRelative is (10,28); a
                    // later move to (250,200) yields a size of 240×172.
                    ptRelative = new Point(cursorPosition.X - this.DockSize.Width, cursorPosition.Y - this.DockSize.Height);
                    ptAbsolute = cursorPosition;
                    ptRight = PointToScreen(new Point(this.Width, 0));
                    resizing = true;

                    // Edge bands are 10 pixels wide; the side bands start at y=26 so they stay
                    // below the title bar, and corners are tested first so they win where bands
                    // overlap.
                    int resizeArea = 10;
                    Rectangle bottomRightRect = new Rectangle(this.Width - resizeArea, this.Height - resizeArea, resizeArea, resizeArea);
                    Rectangle bottomLeftRect = new Rectangle(0, this.Height - resizeArea, resizeArea, resizeArea);
                    Rectangle leftRect = new Rectangle(0, 26, resizeArea, this.Height);
                    Rectangle rightRect = new Rectangle(this.Width - resizeArea, 26, resizeArea, this.Height);
                    Rectangle bottomRect = new Rectangle(0, this.Height - resizeArea, this.Width, resizeArea);

                    if (bottomRightRect.Contains(cursorPosition))
                        resizeBottomRight = true;
                    else if (bottomLeftRect.Contains(cursorPosition))
                        resizeBottomLeft = true;
                    else if (leftRect.Contains(cursorPosition))
                        resizeLeft = true;
                    else if (rightRect.Contains(cursorPosition))
                        resizeRight = true;
                    else if (bottomRect.Contains(cursorPosition))
                        resizeBottom = true;
                    else
                        resizing = false;
                }
            }
        }
        else if (e.Button == MouseButtons.Right)
        {
            // A right click on the title strip opens the context menu of the floating window that
            // holds focus, or of the first one otherwise.
            if (e.Y <= 25)
            {
                List<DockWindow> windows = new List<DockWindow>();
                dockControl.GetFloatingDockWindows(this, windows);

                DockWindow window = null;
                foreach (DockWindow w in windows)
                {
                    if (w.ContainsFocus)
                    {
                        window = w;
                        break;
                    }
                }

                if (window == null)
                    window = windows[0];

                // The click is mapped through screen coordinates because the menu is positioned
                // relative to the chosen window, not to the frame.
                Point screenCoords = PointToScreen(cursorPosition);
                Point clientCoords = window.PointToClient(screenCoords);

                window.ShowContextMenu(null, clientCoords);
            }
        }

        // Repaint so button states reflect the press.
        Invalidate();
    }

    /// <summary>
    /// When idle, the cursor shape previews the resize that a press at this point would start,
    /// using the same bands and order as OnMouseDown.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        Point cursorPosition = new Point(e.X, e.Y);

        if (!buttonPressed)
        {
            if (!resizing)
            {
                int resizeArea = 10;
                Rectangle bottomRightRect = new Rectangle(this.Width - resizeArea, this.Height - resizeArea, resizeArea, resizeArea);
                Rectangle bottomLeftRect = new Rectangle(0, this.Height - resizeArea, resizeArea, resizeArea);
                Rectangle leftRect = new Rectangle(0, 26, resizeArea, this.Height);
                Rectangle rightRect = new Rectangle(this.Width - resizeArea, 26, resizeArea, this.Height);
                Rectangle bottomRect = new Rectangle(0, this.Height - resizeArea, this.Width, resizeArea);

                if (bottomRightRect.Contains(cursorPosition))
                    Cursor = Cursors.SizeNWSE;
                else if (bottomLeftRect.Contains(cursorPosition))
                    Cursor = Cursors.SizeNESW;
                else if (leftRect.Contains(cursorPosition))
                    Cursor = Cursors.SizeWE;
                else if (rightRect.Contains(cursorPosition))
                    Cursor = Cursors.SizeWE;
                else if (bottomRect.Contains(cursorPosition))
                    Cursor = Cursors.SizeNS;
                else
                    Cursor = Cursors.Arrow;
            }
        }

        // Right and bottom edges use client coordinates clamped to dockControl.MinWindowSize; left
        // edges use the screen cursor, because the frame moves during the drag and its client
        // coordinates shift with it.
        if (resizing)
        {
            Point cursor = Control.MousePosition;

            if (resizeBottomRight)
                this.DockSize = new Size(Math.Max(dockControl.MinWindowSize, cursorPosition.X - ptRelative.X), Math.Max(dockControl.MinWindowSize, cursorPosition.Y - ptRelative.Y));
            if (resizeRight)
                this.DockSize = new Size(Math.Max(dockControl.MinWindowSize, cursorPosition.X - ptRelative.X), this.DockSize.Height);
            if (resizeBottom)
                this.DockSize = new Size(this.DockSize.Width, Math.Max(dockControl.MinWindowSize, cursorPosition.Y - ptRelative.Y));

            if (resizeLeft)
            {
                // newX is kept at least MinWindowSize left of the anchored right edge, so dragging
                // far right stops shrinking the frame.
                int newX = Math.Min(ptRight.X - dockControl.MinWindowSize, cursor.X - ptAbsolute.X);
                int dockWidth = ptRight.X - newX - ptAbsolute.X;

                this.DockSize = new Size(dockWidth - 11, this.DockSize.Height);
                // Moving the frame to newX while sizing it to DockSize plus (13,31) keeps the
                // right edge near its anchored position.
                Bounds = new Rectangle(new Point(newX, base.Location.Y), new Size(this.DockSize.Width + 13, this.DockSize.Height + 31));
            }
            else if (resizeBottomLeft)
            {
                int newHeight = Math.Max(dockControl.MinWindowSize, cursorPosition.Y - ptRelative.Y);
                int newX = Math.Min(ptRight.X - dockControl.MinWindowSize, cursor.X - ptAbsolute.X);
                int dockWidth = ptRight.X - newX;

                this.DockSize = new Size(dockWidth - 13, newHeight);
                Bounds = new Rectangle(new Point(newX, base.Location.Y), new Size(this.DockSize.Width + 13, this.DockSize.Height + 31));
            }

            // Layout is reapplied before dockControl is notified, and Refresh then repaints
            // immediately so the frame tracks the pointer.
            UpdateLayout();
            dockControl.DockWindowDocked(this);
            this.Refresh();
        }

        if (!Capture)
            Invalidate();
    }

    /// <summary>
    /// A click is raised only when release happens inside the same button that was pressed;
    /// dragging off the button before releasing cancels it.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        if (buttonPressed)
        {
            List<TitleBarButton> buttons = dockControl.UndockedTitleBarButtons;

            for (int i = 0; i < buttons.Count; ++i)
            {
                TitleBarButton button = buttons[i];
                if (this.activeButton == button)
                {
                    Rectangle buttonBounds = GetTitleBarButtonBounds(button, i);
                    if (buttonBounds.Contains(e.Location))
                        button.RaiseClick(new TitleBarButtonEventArgs(this, buttonBounds, e));
                }
            }
        }

        // Every release ends any resize or button press.
        ClearResizeState();
        Invalidate();
    }

    /// <summary>
    /// The shadow is owned separately, so it is closed here to avoid leaving it on screen.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e)
    {
        base.OnClosing(e);

        if (Shadow != null)
            Shadow.Close();
    }

    /// <summary>
    /// The whole window is filled with the header end color and the title bar is overlaid with the
    /// vertical gradient. The light content area and the two outlines are drawn last. Nothing is
    /// drawn when the computed window area is empty.
    /// </summary>
    private void DrawBorders(Graphics g)
    {
        Rectangle windowRect = GetTotalDockWindowRect();
        if (windowRect.Width < 1 || windowRect.Height < 1) return;

        Rectangle titlebarRect = GetTitleBarRect();
        Rectangle dockItemRect = GetDockItemRect();

        Color startColor = IsActive ? dockControl.HeaderStartColor : dockControl.InactiveHeaderStartColor;
        Color endColor = IsActive ? dockControl.HeaderEndColor : dockControl.InactiveHeaderEndColor;
        System.Drawing.Drawing2D.LinearGradientBrush gradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(titlebarRect, startColor, endColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
        SolidBrush titlebarBrush = new SolidBrush(endColor);

        SolidBrush dockItemBrush = new SolidBrush(Color.FromArgb(255, 240, 240, 240));

        Pen titlebarPen = new Pen(dockControl.BorderColor, 1);
        Pen dockItemPen = new Pen(Color.FromArgb(255, 88, 88, 88), 1);

        g.FillRectangle(titlebarBrush, windowRect);
        g.FillRectangle(gradientBrush, titlebarRect);
        g.FillRectangle(dockItemBrush, dockItemRect);

        g.DrawRectangle(titlebarPen, windowRect);
        g.DrawRectangle(dockItemPen, dockItemRect);

        gradientBrush.Dispose();
        titlebarBrush.Dispose();
        dockItemBrush.Dispose();
        titlebarPen.Dispose();
        dockItemPen.Dispose();
    }

    /// <summary>
    /// Draws the header of the selected item of the first child, but only when that child is a
    /// DockWindow. The text is indented 4 pixels, kept off the rightmost 30 pixels, centered
    /// vertically, and trimmed with an ellipsis on one line. Its color follows ContainsFocus.
    /// </summary>
    private void DrawTitleText(Graphics g)
    {
        if (Controls.Count == 0)
            return;

        if (!(Controls[0] is DockWindow))
            return;

        DockWindow window = Controls[0] as DockWindow;

        Rectangle r = GetTitleBarRect();

        r.Width -= 30;

        if (r.Height <= 0 || r.Width <= 0) return;

        Brush brush = ContainsFocus ? new SolidBrush(dockControl.ForeColor) : new SolidBrush(dockControl.InactiveForeColor);

        r.X += 4;

        StringFormat format = new StringFormat();
        format.Alignment = StringAlignment.Near;
        format.LineAlignment = StringAlignment.Center;
        format.Trimming = StringTrimming.EllipsisCharacter;
        format.FormatFlags = StringFormatFlags.NoWrap;

        g.DrawString(window.Items[window.SelectedIndex].Header, dockControl.Font, brush, r, format);

        format.Dispose();
        brush.Dispose();
    }

    /// <summary>
    /// Pushed is checked after Checked, so a pressed button shows as pushed even when it is also
    /// the hover button.
    /// </summary>
    private ButtonState GetTitleBarButtonState(TitleBarButton button)
    {
        ButtonState state = ButtonState.Normal;

        if (button == this.hotButton) state = ButtonState.Checked;
        if (button == this.activeButton) state = ButtonState.Pushed;

        return state;
    }

    private void DrawButtons(Graphics g)
    {
        List<TitleBarButton> buttons = dockControl.UndockedTitleBarButtons;

        for (int i = 0; i < buttons.Count; ++i)
        {
            TitleBarButton button = buttons[i];

            // compute button bounding rectangle
            Rectangle buttonRect = GetTitleBarButtonBounds(button, i);

            // retrieve the button state (up, down, etc)
            ButtonState state = GetTitleBarButtonState(button);

            // create brushes using the button state and rectangle
            Brush brush = GetTitleBarButtonBrush(state, buttonRect);
            Pen pen = GetTitleBarButtonPen(state);

            // draw the button background and border
            g.FillRectangle(brush, buttonRect);
            g.DrawRectangle(pen, buttonRect);
            brush.Dispose();
            pen.Dispose();

            // let the user handle the drawing of the contents
            button.PaintButton(this, g, buttonRect);
        }
    }

    /// <summary>
    /// Buttons are packed against the title bar's right edge with a 2-pixel gap after each. For
    /// DockSize width 200 (right edge 212) and two 16-pixel buttons, the offset is 36, so button 0
    /// starts at x=176 and button 1 at x=194.
    /// </summary>
    private Rectangle GetTitleBarButtonBounds(TitleBarButton titleBarButton, int index)
    {
        Rectangle buttonsRect = GetTitleBarRect();

        if (buttonsRect.Height < 0)
            return Rectangle.Empty;

        // Centers the button vertically; with a 25-pixel bar and a 16-pixel button, Y = 12 − 8 =
        // 4.
        int buttonY = buttonsRect.Y + (buttonsRect.Height / 2) - titleBarButton.Height / 2;

        int offset = 0;
        List<TitleBarButton> buttons = dockControl.UndockedTitleBarButtons;

        for (int i = 0; i < buttons.Count; ++i)
        {
            offset += buttons[i].Width;
            offset += 2;
        }

        int buttonX = buttonsRect.Right - offset;

        for (int i = 0; i < index; ++i)
        {
            buttonX += buttons[i].Width;
            buttonX += 2;
        }

        return new Rectangle(
            buttonX,
            buttonY,
            titleBarButton.Width,
            titleBarButton.Height);
    }

    /// <summary>
    /// Gives a 16×16 square whose right side sits 4 pixels inside the title bar's right edge,
    /// centered vertically, or an empty rectangle when the bar has no height.
    /// </summary>
    private Rectangle GetTitleBarTextBControlBounds()
    {
        Rectangle textRect = GetTitleBarRect();

        if (textRect.Height <= 0)
            return Rectangle.Empty;

        int buttonWidth = 16;
        int buttonHeight = 16;
        int buttonX = textRect.Right - (16 + 4);
        int buttonY = textRect.Y + textRect.Height / 2 - buttonHeight / 2;

        return new Rectangle(
            buttonX,
            buttonY,
            buttonWidth,
            buttonHeight);
    }

    /// <summary>
    /// Normal uses a transparent gradient so the title bar shows through; Checked uses the hover
    /// colors and Pushed the content colors. GetTitleBarButtonState only returns these three
    /// states.
    /// </summary>
    private Brush GetTitleBarButtonBrush(ButtonState state, Rectangle rect)
    {
        Brush result = null;

        if (state == ButtonState.Normal)
            result = new System.Drawing.Drawing2D.LinearGradientBrush(rect, Color.Transparent, Color.Transparent, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

        if (state == ButtonState.Checked)
            result = new System.Drawing.Drawing2D.LinearGradientBrush(rect, dockControl.HoverStartColor, dockControl.HoverEndColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

        if (state == ButtonState.Pushed)
            result = new System.Drawing.Drawing2D.LinearGradientBrush(rect, dockControl.ContentStartColor, dockControl.ContentEndColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

        return result;
    }

    private Pen GetTitleBarButtonPen(ButtonState state)
    {
        Pen result = null;

        if (state == ButtonState.Normal)
            result = new Pen(Color.Transparent);

        if (state == ButtonState.Checked)
            result = new Pen(dockControl.HoverBorderColor);

        if (state == ButtonState.Pushed)
            result = new Pen(dockControl.BorderColor);

        return result;
    }

    /// <summary>
    /// The title bar is 25 pixels tall and spans DockSize.Width plus 12, which covers the 6-pixel
    /// margins on each side of the content area.
    /// </summary>
    private Rectangle GetTitleBarRect()
    {
        return new Rectangle(0, 0, this.DockSize.Width + 12, 25);
    }

    private Rectangle GetTotalDockWindowRect()
    {
        // Outline rectangle of the whole frame; ClientSize is one pixel larger each way because
        // DrawRectangle covers Width+1 by Height+1 pixels.
        return new Rectangle(0, 0, this.DockSize.Width + 12, this.DockSize.Height + 30);
    }

    private Rectangle GetDockItemRect()
    {
        // The content area starts 6 pixels in and 24 down, overlapping the title bar's last row.
        return new Rectangle(6, 24, this.DockSize.Width, this.DockSize.Height);
    }

    /// <summary>
    /// Sizes the shadow and the client area from DockSize, then places each DockPanel child 2
    /// pixels inside the content area and 3 pixels smaller. For DockSize 200×150 the content area
    /// is (6,24,200,150) and the panel becomes (8,26,197,147). Docking is switched off so the
    /// manual bounds hold.
    /// </summary>
    public void UpdateLayout()
    {
        Size newSize = new Size(this.DockSize.Width + 13, this.DockSize.Height + 31);
        Rectangle newBounds = new Rectangle(Location.X + 5, Location.Y + 5, newSize.Width - 10, newSize.Height - 10);

        if (Shadow != null)
            Shadow.Bounds = newBounds;

        ClientSize = newSize;

        foreach (Control c in this.Controls)
        {
            if (c is DockPanel)
            {
                Rectangle panelBounds = GetDockItemRect();
                panelBounds.X += 2;
                panelBounds.Y += 2;
                panelBounds.Width -= 3;
                panelBounds.Height -= 3;

                (c as DockPanel).Dock = DockStyle.None;
                (c as DockPanel).Bounds = panelBounds;

                (c as DockPanel).TempSize = panelBounds.Size;
                (c as DockPanel).TempMeasureSize = panelBounds.Size;

                (c as DockPanel).OnLayoutRefresh();

                if (c is DockWindow)
                    (c as DockWindow).DockStyle = DockStyle.None;
            }
        }

        Invalidate();
    }

    /// <summary>
    /// Setting the same instance again is a no-op.
    /// </summary>
    public DockControl DockControl
    {
        get { return dockControl; }
        set
        {
            if (dockControl == value) return;
            dockControl = value;
        }
    }

    /// <summary>
    /// The setter pushes a new size to every child and to the selected item of each DockWindow
    /// child. The foreach casts every child to DockPanel, so all children must be DockPanels.
    /// Layout is not reapplied here; callers such as OnMouseMove call UpdateLayout afterwards.
    /// </summary>
    public Size DockSize
    {
        get { return dockSize; }
        set
        {
            if (dockSize == value) return;
            dockSize = value;

            foreach (DockPanel panel in this.Controls)
            {
                panel.DockSize = dockSize;

                if (panel is DockWindow)
                {
                    DockWindow window = panel as DockWindow;
                    window.Items[window.SelectedIndex].Size = dockSize;
                }
            }
        }
    }

    /// <summary>
    /// Exposes the shadow fade timer to other types in the assembly.
    /// </summary>
    internal Timer Timer
    {
        get { return dockWindowTimer; }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer setup: no system border, manual placement and no taskbar entry, so the frame draws
    /// its own chrome and is positioned by code.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // UndockedFrame
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(284, 262);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "_";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "_";
        this.ResumeLayout(false);

    }
}
