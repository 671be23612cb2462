/*
 * Draws one drop target whose look depends on DockStyle: Fill gives a page shape with a small tab
 * at the bottom-left, None gives a rounded plate, and Top, Left, Right or Bottom give a rounded
 * plate with a triangular arrow. Every colour except the arrow's and the tab's comes from the
 * assigned DockControl, so nothing is painted until one is set. Mouse enter and leave flip
 * IsMouseOver, which swaps the normal gradient and border for the hover ones. Each property setter
 * invalidates, so the next paint picks up the change.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvoTran.UI.WinForms;

[ToolboxItem(false)]
internal class DockHandler : Control
{
    #region Private properties

    private DockControl dockControl;
    private float cornerRadius;
    private DockStyle dockStyle;
    /// <summary>
    /// This is set only by mouse enter and leave, and it selects the hover colours in OnPaint.
    /// </summary>
    private bool isMouseOver;

    private System.ComponentModel.IContainer components = null;

    #endregion

    public DockHandler()
    {
        InitializeComponent();

        cornerRadius = 8;
        dockStyle = DockStyle.Top;

        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        BackColor = Color.Transparent;
    }

    protected override void OnMouseEnter(EventArgs e)
    {
        base.OnMouseEnter(e);
        IsMouseOver = true;
    }
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        IsMouseOver = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        // draw container
        if (dockControl == null)
            return;

        Graphics g = e.Graphics;
        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

        System.Drawing.Drawing2D.LinearGradientBrush brush = null;
        Pen pen = null;

        if (isMouseOver)
        {
            // The gradient runs vertically over the full height. With positions 0, 0.5, 0.51 and 1
            // the colours go from start to end over the top half, then jump back and return from
            // end to start, giving a mirrored band with a sharp step at the middle.
            brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                new Point(0, 0),
                new Point(0, Height - 1),
                Color.Empty, Color.Empty);

            System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend();
            Color[] cols = { dockControl.HoverStartColor, dockControl.HoverEndColor, dockControl.HoverEndColor, dockControl.HoverStartColor };
            cb.Colors = cols;
            cb.Positions = new[] { 0f, 0.5f, 0.51f, 1f };

            brush.InterpolationColors = cb;

            pen = new Pen(dockControl.HoverBorderColor, 1);

        }
        else
        {
            brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                new Point(0, 0),
                new Point(0, Height - 1),
                Color.Empty, Color.Empty);

            System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend();
            // DockHandlerColors must hold exactly four colours to match the four positions, since
            // GDI+ rejects a ColorBlend whose two arrays differ in length.
            cb.Colors = dockControl.DockHandlerColors;
            cb.Positions = new[] { 0f, 0.5f, 0.51f, 1f };

            brush.InterpolationColors = cb;

            pen = new Pen(dockControl.BorderColor, 1);

        }

        System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

        // Fill draws a page outline: the top corners are rounded with a 4-pixel box, the right
        // edge stops 3 pixels above the bottom, and the outline then steps down at one third of
        // the width to the bottom edge.
        if (dockStyle == DockStyle.Fill)
        {
            float rad = 4;
            gp.AddArc(new RectangleF(0, 0, rad, rad), 180, 90);
            gp.AddLine(new PointF(rad, 0), new PointF(Width - 1 - rad, 0));
            gp.AddArc(new RectangleF(Width - 1 - rad, 0, rad, rad), 270, 90);

            gp.AddLine(new PointF(Width - 1, rad), new PointF(Width - 1, Height - 1 - 3));
            gp.AddLine(new PointF(Width - 1, Height - 1 - 3), new PointF(Width / 3, Height - 1 - 3));
            // Width / 3 is integer division, so for Width 30 the outline steps from (10, 26) down
            // to (9, 29) and runs to (0, 29), leaving the lower-left tab that gp1 fills.
            gp.AddLine(new PointF(Width / 3 - 1, Height - 1), new PointF(0, Height - 1));

            gp.CloseAllFigures();

            System.Drawing.Drawing2D.GraphicsPath gp1 = new System.Drawing.Drawing2D.GraphicsPath();
            // The tab is filled near-white and outlined before the main body, so the body's fill
            // and border are painted over it where they overlap.
            SolidBrush br1 = new SolidBrush(Color.FromArgb(255, 254, 254, 254));

            // For Height 30 the tab covers an 18-by-3 strip at y 26 plus a sloped wedge from x 18
            // to 27.
            gp1.AddRectangle(new RectangleF(0, Height - 4, 18, 3));
            gp1.AddLine(new PointF(18, Height - 4), new PointF(18, Height - 1));
            gp1.AddLine(new PointF(18, Height - 1), new PointF(26, Height - 1));
            gp1.AddLine(new PointF(26, Height - 1), new PointF(27, Height - 4));
            gp1.AddLine(new PointF(27, Height - 4), new PointF(18, Height - 4));

            gp1.CloseAllFigures();

            g.FillPath(br1, gp1);
            g.DrawPath(pen, gp1);

            gp1.Dispose();
            br1.Dispose();

            g.FillPath(brush, gp);
            g.DrawPath(pen, gp);
        }
        else
        {
            // CornerRadius is used as the side of each arc's bounding box, so the visible curve
            // spans half of it. A radius of zero or less falls back to a square-cornered
            // rectangle.
            float rad = CornerRadius;
            if (rad > 0)
            {
                gp.AddArc(new RectangleF(0, 0, rad, rad), 180, 90);

                gp.AddLine(new PointF(rad, 0), new PointF(Width - 1 - rad, 0));
                gp.AddArc(new RectangleF(Width - 1 - rad, 0, rad, rad), 270, 90);

                gp.AddLine(new PointF(Width - 1, rad), new PointF(Width - 1, Height - 1 - rad));
                gp.AddArc(new RectangleF(Width - 1 - rad, Height - 1 - rad, rad, rad), 0, 90);

                gp.AddLine(new PointF(Width - 1 - rad, Height - 1), new PointF(rad, Height - 1));
                gp.AddArc(new RectangleF(0, Height - 1 - rad, rad, rad), 90, 90);

                gp.AddLine(new PointF(0, Height - 1 - rad), new PointF(0, rad));

                gp.CloseAllFigures();
            }
            else
            {
                gp.AddRectangle(new Rectangle(0, 0, Width - 1, Height - 1));
            }

            g.FillPath(brush, gp);
            g.DrawPath(pen, gp);

            // None draws only the plate. Every other DockStyle that reaches here gets one
            // triangle, 6 pixels long and 12 wide, set 5 to 11 pixels from the centre.
            if (dockStyle != DockStyle.None)
            {
                System.Drawing.Drawing2D.GraphicsPath arrowPath = new System.Drawing.Drawing2D.GraphicsPath();
                SolidBrush arrowFill = new SolidBrush(Color.FromArgb(255, 131, 145, 196));
                Pen arrowOutline = new Pen(Color.FromArgb(255, 254, 254, 254));
                arrowOutline.Alignment = System.Drawing.Drawing2D.PenAlignment.Outset;

                // Right's apex is nearer the centre than its base, so it points left. For a
                // 30-by-30 handler its points are (26, 9), (20, 15) and (26, 21).
                if (dockStyle == DockStyle.Right)
                {
                    arrowPath.AddLine(new PointF(Width / 2 + 11, Height / 2 - 6), new PointF(Width / 2 + 5, Height / 2));
                    arrowPath.AddLine(new PointF(Width / 2 + 5, Height / 2), new PointF(Width / 2 + 11, Height / 2 + 6));
                    arrowPath.AddLine(new PointF(Width / 2 + 11, Height / 2 + 6), new PointF(Width / 2 + 11, Height / 2 - 6));
                }

                // Top's triangle sits below the centre and points up. Left's sits left of the
                // centre and points right, and Bottom's sits above it and points down.
                if (dockStyle == DockStyle.Top)
                {
                    arrowPath.AddLine(new PointF(Width / 2 - 6, Height / 2 + 11), new PointF(Width / 2, Height / 2 + 5));
                    arrowPath.AddLine(new PointF(Width / 2, Height / 2 + 5), new PointF(Width / 2 + 6, Height / 2 + 11));
                    arrowPath.AddLine(new PointF(Width / 2 + 6, Height / 2 + 11), new PointF(Width / 2 - 6, Height / 2 + 11));
                }

                if (dockStyle == DockStyle.Left)
                {
                    arrowPath.AddLine(new PointF(Width / 2 - 11, Height / 2 - 6), new PointF(Width / 2 - 5, Height / 2));
                    arrowPath.AddLine(new PointF(Width / 2 - 5, Height / 2), new PointF(Width / 2 - 11, Height / 2 + 6));
                    arrowPath.AddLine(new PointF(Width / 2 - 11, Height / 2 + 6), new PointF(Width / 2 - 11, Height / 2 - 6));
                }

                if (dockStyle == DockStyle.Bottom)
                {
                    arrowPath.AddLine(new PointF(Width / 2 - 6, Height / 2 - 11), new PointF(Width / 2, Height / 2 - 5));
                    arrowPath.AddLine(new PointF(Width / 2, Height / 2 - 5), new PointF(Width / 2 + 6, Height / 2 - 11));
                    arrowPath.AddLine(new PointF(Width / 2 + 6, Height / 2 - 11), new PointF(Width / 2 - 6, Height / 2 - 11));
                }

                g.FillPath(arrowFill, arrowPath);
                g.DrawPath(arrowOutline, arrowPath);

                arrowPath.Dispose();
                arrowFill.Dispose();
                arrowOutline.Dispose();
            }
        }

        // All GDI objects are created for each paint and released here, after both branches have
        // used the shared pen and brush.
        gp.Dispose();
        brush.Dispose();
        pen.Dispose();
    }

    public DockControl DockControl
    {
        get
        {
            return dockControl;
        }
        set
        {
            // Assigning the same DockControl again does not repaint.
            if (dockControl == value)
                return;

            dockControl = value;
            Invalidate();
        }
    }

    public float CornerRadius
    {
        get
        {
            return cornerRadius;
        }
        set
        {
            // Unlike DockControl and IsMouseOver, CornerRadius and DockStyle repaint even when the
            // value is unchanged.
            cornerRadius = value;
            Invalidate();
        }
    }

    public DockStyle DockStyle
    {
        get
        {
            return dockStyle;
        }
        set
        {
            dockStyle = value;
            Invalidate();
        }

    }

    public bool IsMouseOver
    {
        get
        {
            return isMouseOver;
        }
        set
        {
            // Repeated enter or leave notifications for the same state cause no extra repaint.
            if (isMouseOver == value)
                return;

            isMouseOver = value;
            Invalidate();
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
