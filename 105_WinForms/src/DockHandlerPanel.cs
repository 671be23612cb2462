/*
 * Owns nine DockHandler children and shows the subset that HandlerType selects. In
 * DefaultWithMarker mode five handlers form a cross over a rounded gradient plate, and in each of
 * the four WithoutMarker modes a single handler sits at the top-left corner. UpdateHandlers sets
 * visibility and positions; it runs on construction, on a change of type, and on every move or
 * resize. Handlers returns the visible set in a fixed order. Assigning DockControl passes it to
 * every child, so all of them paint with the same colours.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using IxvoTran.UI.WinForms;

/// <summary>
/// Represents first round docking handlers.
/// </summary>
[ToolboxItem(false)]
internal class DockHandlerPanel : Control
{
    #region Private properties

    private DockHandlerType handlersType;
    private DockControl dockControl;
    /// <summary>
    /// Holds all nine handlers and is used only to add them as children and to pass DockControl on,
    /// not to decide which are shown.
    /// </summary>
    private List<DockHandler> containers;

    /// <summary>
    /// Single handlers for the WithoutMarker modes, each shown alone at (0, 0).
    /// </summary>
    private DockHandler dockTop;
    private DockHandler dockLeft;
    private DockHandler dockRight;
    private DockHandler dockBottom;

    /// <summary>
    /// The cross used in DefaultWithMarker mode, with Fill as the centre cell.
    /// </summary>
    private DockHandler dockTopCenter;
    private DockHandler dockLeftCenter;
    private DockHandler dockRightCenter;
    private DockHandler dockBottomCenter;
    private DockHandler dockFillCenter;

    private System.ComponentModel.IContainer components = null;

    #endregion

    public DockHandlerPanel()
    {
        InitializeComponent();

        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        DoubleBuffered = true;

        // Every handler is 30 by 30, and the fixed cross offsets of 35 and 70 and the 15-to-85
        // plate in OnPaint are sized around that.
        dockTop = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Top };
        dockLeft = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Left };
        dockRight = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Right };
        dockBottom = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Bottom };

        dockTopCenter = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Top };
        dockLeftCenter = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Left };
        dockFillCenter = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Fill };
        dockRightCenter = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Right };
        dockBottomCenter = new DockHandler() { Size = new Size(30, 30), DockStyle = DockStyle.Bottom };

        containers = new List<DockHandler>();
        containers.Add(dockRight);
        containers.Add(dockTop);
        containers.Add(dockLeft);
        containers.Add(dockBottom);
        containers.Add(dockFillCenter);

        containers.Add(dockRightCenter);
        containers.Add(dockTopCenter);
        containers.Add(dockLeftCenter);
        containers.Add(dockBottomCenter);

        foreach (DockHandler item in containers)
        {
            // All handlers start hidden, and UpdateHandlers below turns on only the ones the
            // current type needs.
            item.Visible = false;
            Controls.Add(item);
        }

        // This call is needed once here because the HandlerType setter lays out only when the
        // value changes.
        UpdateHandlers();
    }

    protected override void OnLocationChanged(EventArgs e)
    {
        base.OnLocationChanged(e);
        UpdateHandlers();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        UpdateHandlers();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        // Only the cross mode has a background plate. In that mode DockControl must already be
        // set, because its colours are read below without a null check.
        if (handlersType != DockHandlerType.DefaultWithMarker)
            return;

        System.Drawing.Drawing2D.LinearGradientBrush brushDefaultB = new System.Drawing.Drawing2D.LinearGradientBrush(
            new Point(0, 0),
            new Point(0, Height - 1),
            Color.Empty, Color.Empty);

        System.Drawing.Drawing2D.ColorBlend cbB = new System.Drawing.Drawing2D.ColorBlend();
        cbB.Colors = dockControl.DockHandlerColors;
        // This is the same four-stop split gradient the handlers use, so DockHandlerColors needs
        // four entries here too.
        cbB.Positions = new[] { 0f, 0.5f, 0.51f, 1f };

        brushDefaultB.InterpolationColors = cbB;

        Pen penDefaultB = new Pen(dockControl.BorderColor, 1);

        System.Drawing.Drawing2D.GraphicsPath gpDefaultB = new System.Drawing.Drawing2D.GraphicsPath();

        float rad = 20;
        // The plate is drawn in client coordinates from the origin, so it lines up with the
        // handlers wherever the panel sits.
        PointF point = PointF.Empty;
        // w and h are the far right and bottom coordinates, not sizes. With the 15 offset the
        // plate spans 15 to 85 on each axis: a 70-by-70 square behind the middle of a cross whose
        // outer handlers reach 0 and 100.
        float w = 85;
        float h = 85;

        if (rad > 0)
        {
            // rad is the side of each corner arc's bounding box, so the corners curve with a
            // 10-pixel radius.
            gpDefaultB.AddArc(new RectangleF(point.X + 15, point.Y + 15, rad, rad), 180, 90);

            gpDefaultB.AddLine(new PointF(point.X + 15 + rad, point.Y + 15), new PointF(point.X + w - rad, point.Y + 15));
            gpDefaultB.AddArc(new RectangleF(point.X + w - rad, point.Y + 15, rad, rad), 270, 90);

            gpDefaultB.AddLine(new PointF(point.X + w, point.Y + 15 + rad), new PointF(point.X + w, point.Y + h - rad));
            gpDefaultB.AddArc(new RectangleF(point.X + w - rad, point.Y + h - rad, rad, rad), 0, 90);

            gpDefaultB.AddLine(new PointF(point.X + w - rad, point.Y + h), new PointF(point.X + 15 + rad, point.Y + h));
            gpDefaultB.AddArc(new RectangleF(point.X + 15, point.Y + h - rad, rad, rad), 90, 90);

            gpDefaultB.AddLine(new PointF(point.X + 15, point.Y + h - rad), new PointF(point.X + 15, point.Y + 15 + rad));

            gpDefaultB.CloseAllFigures();
        }
        else
        {
            gpDefaultB.AddRectangle(new RectangleF(point.X + 15, point.Y + 15, 70, 70));
        }

        g.FillPath(brushDefaultB, gpDefaultB);
        g.DrawPath(penDefaultB, gpDefaultB);

        gpDefaultB.Dispose();
        brushDefaultB.Dispose();
        penDefaultB.Dispose();
    }

    public DockControl DockControl
    {
        get
        {
            return dockControl;
        }
        set
        {
            if (dockControl == value)
                return;

            dockControl = value;

            // Every child gets the control, hidden or not, so a later change of type can show any
            // of them without another assignment.
            foreach (DockHandler container in containers)
                container.DockControl = dockControl;

            Invalidate();
        }
    }

    internal void UpdateHandlers()
    {
        // Visibility is an exact match on the type, so the handlers shown are exactly those
        // Handlers returns. A type outside the five listed leaves all nine hidden.
        dockTopCenter.Visible = handlersType == DockHandlerType.DefaultWithMarker;
        dockLeftCenter.Visible = handlersType == DockHandlerType.DefaultWithMarker;
        dockRightCenter.Visible = handlersType == DockHandlerType.DefaultWithMarker;
        dockBottomCenter.Visible = handlersType == DockHandlerType.DefaultWithMarker;
        dockFillCenter.Visible = handlersType == DockHandlerType.DefaultWithMarker;

        dockTop.Visible = handlersType == DockHandlerType.DefaultWithoutMarker;
        dockLeft.Visible = handlersType == DockHandlerType.LeftWithoutMarker;
        dockRight.Visible = handlersType == DockHandlerType.RightWithoutMarker;
        dockBottom.Visible = handlersType == DockHandlerType.BottomWithoutMarker;

        if (handlersType == DockHandlerType.DefaultWithMarker)
        {
            // The Left and Right handlers sit on the opposite sides: Left at x=70, Right at x=0.
            // Left's arrow points right, so Left on the right-hand side points outward away from
            // the centre as Top's and Bottom's do, and Right on the left-hand side does the same.
            // The drop side comes from where a handler sits (DockControl.CrossSide).
            this.dockTopCenter.Location = new Point(35, 0);
            this.dockLeftCenter.Location = new Point(70, 35);
            this.dockRightCenter.Location = new Point(0, 35);
            this.dockBottomCenter.Location = new Point(35, 70);
            this.dockFillCenter.Location = new Point(35, 35);
        }
        else
        {
            // In the single modes all four are moved to the corner although only one is visible,
            // so switching between these modes needs no other layout step.
            this.dockTop.Location = new Point(0, 0);
            this.dockLeft.Location = new Point(0, 0);
            this.dockRight.Location = new Point(0, 0);
            this.dockBottom.Location = new Point(0, 0);
        }

        Invalidate();
    }

    public List<DockHandler> Handlers
    {
        get
        {
            // A new list is built on each call in a fixed order (Right, Top, Left, Bottom, Fill in
            // cross mode), so callers may change it without affecting the panel.
            List<DockHandler> vr = new List<DockHandler>();
            if (handlersType == DockHandlerType.DefaultWithMarker)
            {
                vr.Add(this.dockRightCenter);
                vr.Add(this.dockTopCenter);
                vr.Add(this.dockLeftCenter);
                vr.Add(this.dockBottomCenter);
                vr.Add(this.dockFillCenter);
            }
            else if (handlersType == DockHandlerType.DefaultWithoutMarker)
            {
                vr.Add(this.dockTop);
            }
            else if (handlersType == DockHandlerType.LeftWithoutMarker)
            {
                vr.Add(this.dockLeft);
            }
            else if (handlersType == DockHandlerType.RightWithoutMarker)
            {
                vr.Add(this.dockRight);
            }
            else if (handlersType == DockHandlerType.BottomWithoutMarker)
            {
                vr.Add(this.dockBottom);
            }
            return vr;
        }
    }

    public DockHandlerType HandlerType
    {
        get
        {
            return handlersType;
        }
        set
        {
            // Assigning the same value returns early without laying out again.
            if (handlersType == value)
                return;

            handlersType = value;
            UpdateHandlers();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
    }
}
