/*
 * A borderless popup form that does not take activation slides an auto-hidden dock window out from
 * one edge of the dock control's root panel and back again. Whenever the window's items change, it
 * computes the target screen rectangle finalBounds from the first item's size and the dock style.
 * It then docks the inner window and a splitter toward the side away from that edge. ShowAutoHide
 * collapses the form onto the edge and starts a timer that grows it toward finalBounds. BeginHide
 * runs the same timer to shrink it until it hides. The useTimer flag sets the direction and is
 * shared by the timer and IsShowing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Collections.Specialized;

using IxvoTran.UI.WinForms;

class DockHostForm : Form
{
    private DockControl dockControl;
    private IxvoTran.UI.WinForms.DockWindow dockWindow;
    private Timer timer;
    /// <summary>
    /// The screen rectangle of the fully shown popup. Items_CollectionChanged and ApplyDockLayout
    /// set it, and ShowAutoHide and the timer read it.
    /// </summary>
    private Rectangle finalBounds;
    /// <summary>
    /// Animation direction: true grows toward finalBounds, and false shrinks and hides. IsShowing
    /// reads and writes it.
    /// </summary>
    private bool useTimer = false;
    /// <summary>
    /// Exposed as IsFirstAutoHide. The timer clears it when the form finishes hiding.
    /// </summary>
    private bool firstAutoHide = false;

    /// <summary>
    /// Its thickness is SplitterSize, and the dock window is made that much smaller so both fit
    /// inside finalBounds.
    /// </summary>
    private Splitter autoHideSplitter;
    
    public DockHostForm(DockControl dockControl)
        :base()
    {
        InitializeComponent();

        this.dockControl = dockControl;
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        timer = new Timer();
        timer.Tick += new EventHandler(timer_Tick);
        // Each tick moves an edge by 15 pixels, so the slide speed depends on how often ticks
        // actually arrive.
        timer.Interval = 1;

        autoHideSplitter = new Splitter();
        autoHideSplitter.BackColor = SystemColors.Control;
        autoHideSplitter.Paint += new PaintEventHandler(autoHideSplitter_Paint);
        autoHideSplitter.MouseDown += new MouseEventHandler(autoHideSplitter_MouseDown);
        Controls.Add(autoHideSplitter);

        dockWindow = new IxvoTran.UI.WinForms.DockWindow(dockControl);

        Controls.Add(dockWindow);
        // Re-laying out on every item change keeps finalBounds and the docking sides in step with
        // the first item and the current style.
        dockWindow.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
    }

    void autoHideSplitter_MouseDown(object sender, MouseEventArgs e)
    {
        // Pressing the splitter sets both flags on the shared dock control.
        dockControl.AutoHideSplitterDown = true;
        dockControl.SuspendAutoHide = true;
    }

    /// <summary>
    /// Moves the form without resizing it to where the first item's window would sit against the
    /// root panel. Left and top use the panel's top-left corner, while right and bottom subtract
    /// the item size. For example, a panel at screen (100,50) of size 800x600 with style Right and
    /// item width 220 gives (680,50). Any other style leaves p at the screen origin.
    /// </summary>
    internal void SetStartLocation()
    {
        if (dockWindow.Items.Count == 0)
            return;

        DockItem item = dockWindow.Items[0];

        // An empty item size falls back to 220x320.
        Size size = item.Size.IsEmpty ? new Size(220, 320) : item.Size;

        DockStyle style = dockWindow.DockStyle;

        Rectangle controlRect = new Rectangle(
            dockControl.RootPanel.PointToScreen(new Point(0,0)),
            dockControl.RootPanel.Size);

        Point p = Point.Empty;

        if (style == DockStyle.Left)
            p = controlRect.Location;
        if (style == DockStyle.Top)
            p = controlRect.Location;
        if (style == DockStyle.Right)
            p = new Point(controlRect.Right - size.Width, controlRect.Y);
        if (style == DockStyle.Bottom)
            p = new Point(controlRect.X, controlRect.Bottom - size.Height);

        Location = p;
    }

    /// <summary>
    /// Recomputes finalBounds like Items_CollectionChanged but leaves the docking sides alone. It
    /// sizes the window to finalBounds less the splitter thickness across the docked axis, jumps
    /// the form straight there and asks the window to refresh. For Top with item height 320 and
    /// SplitterSize 4, the window is 316 high. For a style other than the four edges, finalBounds
    /// keeps its previous value.
    /// </summary>
    internal void ApplyDockLayout()
    {
        if (dockWindow.Items.Count == 0)
            return;

        DockItem item = dockWindow.Items[0];

        Size size = item.Size.IsEmpty ? new Size(220, 320) : item.Size;

        DockStyle style = dockWindow.DockStyle;
        Rectangle controlRect = new Rectangle(
            dockControl.RootPanel.PointToScreen(new Point(0, 0)),
            dockControl.RootPanel.Size);

        if (style == DockStyle.Left)
            finalBounds = new Rectangle(controlRect.Location, new Size(size.Width, controlRect.Height));
        if (style == DockStyle.Top)
            finalBounds = new Rectangle(controlRect.Location, new Size(controlRect.Width, size.Height));
        if (style == DockStyle.Right)
            finalBounds = new Rectangle(new Point(controlRect.Right - size.Width, controlRect.Y), new Size(size.Width, controlRect.Height));
        if (style == DockStyle.Bottom)
            finalBounds = new Rectangle(new Point(controlRect.X, controlRect.Bottom - size.Height), new Size(controlRect.Width, size.Height));

        if (style == DockStyle.Left || style == DockStyle.Right)
            dockWindow.Size = new Size(finalBounds.Size.Width - dockControl.SplitterSize, finalBounds.Size.Height);
        else
            dockWindow.Size = new Size(finalBounds.Size.Width, finalBounds.Size.Height - dockControl.SplitterSize);

        Bounds = finalBounds;
        dockWindow.OnLayoutRefresh();
    }

    /// <summary>
    /// Fills the splitter flat and draws one edge line: white for left or top docking, and grey for
    /// right or bottom docking, plus a dark shadow on the outermost pixel. With z = 4, a
    /// right-docked splitter gets grey at x 2 and shadow at x 3.
    /// </summary>
    void autoHideSplitter_Paint(object sender, PaintEventArgs e)
    {
        Point p1 = Point.Empty;
        Point p2 = Point.Empty;
        int z = dockControl.SplitterSize;
        if (autoHideSplitter.Dock == DockStyle.Left)
        {
            p1 = new Point(1, 0);
            p2 = new Point(1, autoHideSplitter.Height - 1);
        }
        if (autoHideSplitter.Dock == DockStyle.Top)
        {
            p1 = new Point(0, 1);
            p2 = new Point(autoHideSplitter.Width - 1, 1);
        }
        if (autoHideSplitter.Dock == DockStyle.Right)
        {
            p1 = new Point(z-2, 0);
            p2 = new Point(z-2, autoHideSplitter.Height -1 );
        }
        if (autoHideSplitter.Dock == DockStyle.Bottom)
        {
            p1 = new Point(0, z - 2);
            p2 = new Point(autoHideSplitter.Width - 1, z - 2);
        }

        // Pens and the brush are created on each paint and disposed at the end.
        Pen edgePen = (autoHideSplitter.Dock == DockStyle.Left || autoHideSplitter.Dock == DockStyle.Top) ?
            new Pen(Color.FromArgb(255, 255, 255, 255), 1) : new Pen(Color.FromArgb(255, 160, 160, 160),1);
        Pen shadowPen = new Pen(Color.FromArgb(255, 30, 30, 30), 1);
        Brush brush = new SolidBrush(Color.FromArgb(255, 240, 240, 240));

        e.Graphics.FillRectangle(brush, new Rectangle(0, 0, autoHideSplitter.Width, autoHideSplitter.Height));
        e.Graphics.DrawLine(edgePen, p1, p2);
        if(autoHideSplitter.Dock == DockStyle.Right)
            e.Graphics.DrawLine(shadowPen, new Point(z-1,0), new Point(z-1, autoHideSplitter.Height-1));
        if (autoHideSplitter.Dock == DockStyle.Bottom)
            e.Graphics.DrawLine(shadowPen, new Point(0, z - 1), new Point(autoHideSplitter.Width - 1, z - 1));
        edgePen.Dispose();
        shadowPen.Dispose();
        brush.Dispose();
    }

    /// <summary>
    /// Each tick moves the form's free edge 15 pixels. For right and bottom, Left or Top also moves
    /// so the far edge stays fixed. For Right with finalBounds at X 680 and width 220, the form
    /// starts at left 900 with width 0. Fourteen ticks reach 690/210, and the fifteenth clamps to
    /// 680/220.
    /// </summary>
    void timer_Tick(object sender, EventArgs e)
    {
        DockStyle style = dockWindow.DockStyle;
        int vstep = 15;
        int hstep = 15;

        if (useTimer)
        {
            if (style == DockStyle.Left)
                Width = Math.Min(Width + vstep, finalBounds.Width);
            if (style == DockStyle.Top)
                Height = Math.Min(Height + hstep, finalBounds.Height);
            if (style == DockStyle.Right)
            {
                int left = Math.Max(Left - vstep, finalBounds.Left);
                int width = Math.Min(Width + vstep, finalBounds.Width);
                Bounds = new Rectangle(left, Bounds.Top, width, Bounds.Height);
            }
            if (style == DockStyle.Bottom)
            {
                int top = Math.Max(Top - hstep, finalBounds.Top);
                int height = Math.Min(Height + hstep, finalBounds.Height);
                Bounds = new Rectangle(Bounds.Left, top, Bounds.Width, height);
            }

            // The Min and Max clamps land exactly on finalBounds, so exact equality ends the show
            // animation.
            if (Bounds == finalBounds)
                timer.Enabled = false;
        }
        else
        {
            // When hiding, the form shrinks toward its docked edge. Right and bottom move Left or
            // Top forward by the same 15 pixels.
            if (style == DockStyle.Left)
                Width = Math.Max(Width - vstep, 0);
            if (style == DockStyle.Top)
                Height = Math.Max(Height - hstep, 0);
            if (style == DockStyle.Right)
            {
                int left = Math.Min(Left + hstep, finalBounds.Right);
                int width = Math.Max(Width - vstep, 0);
                Bounds = new Rectangle(left, Bounds.Top, width, Bounds.Height);
            }

            if (style == DockStyle.Bottom)
            {
                int top = Math.Min(Top + vstep, finalBounds.Bottom);
                int height = Math.Max(Height - hstep, 0);
                Bounds = new Rectangle(Bounds.Left, top, Bounds.Width, height);
            }
            
            // The check covers both dimensions for every style, so the form hides once either is 2
            // pixels or less, and the timer stops.
            if (Height <= 2 || Width <= 2)
            {
                timer.Enabled = false;
                firstAutoHide = false;
                Hide();
            }
        }
    }

    protected override bool ShowWithoutActivation
    {
        // Showing the popup leaves the currently active window active.
        get { return true; }
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
    }

    /// <summary>
    /// finalBounds is measured against the root panel's current screen position. The window docks
    /// to the side opposite the style, so a Left popup holds its window on the right. For Left with
    /// item width 220, panel height 600 and SplitterSize 4, finalBounds is 220x600 and the window
    /// is 216x600.
    /// </summary>
    void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        if (dockWindow == null || dockWindow.Items.Count == 0)
            return;

        DockItem item = dockWindow.Items[0];

        Size size = item.Size.IsEmpty ? new Size(220, 320) : item.Size;

        DockStyle style = dockWindow.DockStyle;

        Rectangle controlRect = new Rectangle(
            dockControl.RootPanel.PointToScreen(new Point(0, 0)),
            dockControl.RootPanel.Size);

        if (style == DockStyle.Left)
        {
            finalBounds = new Rectangle(controlRect.Location, new Size(size.Width, controlRect.Height));
            dockWindow.Dock = DockStyle.Right;
        }
        if (style == DockStyle.Top)
        {
            finalBounds = new Rectangle(controlRect.Location, new Size(controlRect.Width, size.Height));
            dockWindow.Dock = DockStyle.Bottom;
        }
        if (style == DockStyle.Right)
        {
            finalBounds = new Rectangle(new Point(controlRect.Right - size.Width, controlRect.Y), new Size(size.Width, controlRect.Height));
            dockWindow.Dock = DockStyle.Left;
        }
        if (style == DockStyle.Bottom)
        {
            finalBounds = new Rectangle(new Point(controlRect.X, controlRect.Bottom - size.Height), new Size(controlRect.Width, size.Height));
            dockWindow.Dock = DockStyle.Top;
        }

        // The splitter shares the window's side. SendToBack makes it dock first, so it takes the
        // outermost strip and the window sits just inside it.
        autoHideSplitter.Dock = dockWindow.Dock;
        // Docking stretches the splitter along the edge, so only the thickness across it matters.
        autoHideSplitter.Size = new Size(dockControl.SplitterSize,dockControl.SplitterSize);
        autoHideSplitter.Visible = true;
        autoHideSplitter.SendToBack();
        dockWindow.Size = finalBounds.Size;
        if (style == DockStyle.Left || style == DockStyle.Right)
            dockWindow.Width -= dockControl.SplitterSize;
        else
            dockWindow.Height -= dockControl.SplitterSize;

        // The form jumps to its full bounds here, and ShowAutoHide later collapses it before
        // animating.
        Bounds = finalBounds;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
    }

    internal DockWindow DockWindow
    {
        get { return dockWindow; }
    }

    /// <summary>
    /// Collapses the form to a zero-thickness strip on its docked edge of finalBounds, with right
    /// and bottom starting at the far edge. It then shows the form owned by parent and starts
    /// growing it. finalBounds must already have been computed.
    /// </summary>
    public void ShowAutoHide(Form parent)
    {
        DockStyle style = dockWindow.DockStyle;

        if (style == DockStyle.Left)
            Bounds = new Rectangle(finalBounds.Location, new Size(0, finalBounds.Height));
        if (style == DockStyle.Top)
            Bounds = new Rectangle(finalBounds.Location, new Size(finalBounds.Width, 0));
        if (style == DockStyle.Right)
            Bounds = new Rectangle(new Point(finalBounds.Right, finalBounds.Y), new Size(0, finalBounds.Height));
        if (style == DockStyle.Bottom)
            Bounds = new Rectangle(new Point(finalBounds.X, finalBounds.Bottom), new Size(finalBounds.Width, 0));

        Show(parent);
        useTimer = true;
        timer.Enabled = true;
    }

    /// <summary>
    /// Reverses direction from the current bounds, and the timer hides the form once it has shrunk.
    /// </summary>
    public void BeginHide()
    {
        useTimer = false;
        timer.Enabled = true;
    }

    /// <summary>
    /// Setting this changes only the direction flag and does not start or stop the timer.
    /// </summary>
    public bool IsShowing
    {
        get { return useTimer; }
        set { useTimer = value; }
    }

    public bool IsFirstAutoHide
    {
        get { return firstAutoHide; }
        set { firstAutoHide = value; }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            // The timer is not held in components, so it is stopped and disposed separately.
            if (timer != null)
            {
                timer.Enabled = false;
                timer.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        this.SuspendLayout();
        // 
        // DockForm
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(284, 262);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "DockForm";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "DockForm";
        this.ResumeLayout(false);

    }

    private System.ComponentModel.IContainer components;
    #endregion
}
