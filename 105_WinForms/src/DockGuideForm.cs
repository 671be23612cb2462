/*
 * Hosts one full-size DockHandlerPanel in a borderless form that is kept out of the taskbar, and
 * keys its white background out as transparent so the handlers the panel draws stand out. Its
 * DockControl and HandlerType setters pass their values on to the panel. Any move or resize of the
 * form makes the panel lay out its handlers again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using IxvoTran.UI.WinForms;

/// <summary>
/// Provides a first round of docking handlers.
/// </summary>
internal class DockGuideForm : Form
{
    public DockGuideForm(DockControl param)
    {
        // This must run before DockControl is assigned below, because that setter writes to the
        // panel created here.
        InitializeComponent();

        Opacity = 1.0d;
        DockControl = param;

        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.ResizeRedraw, true);
        SetStyle(ControlStyles.SupportsTransparentBackColor, true);

        DoubleBuffered = true;
    }

    protected override void OnLocationChanged(EventArgs e)
    {
        base.OnLocationChanged(e);
        Handler.UpdateHandlers();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        // Handler is created in InitializeComponent before ClientSize is set, so it already exists
        // when this fires during construction.
        Handler.UpdateHandlers();
    }

    public List<DockHandler> Handlers
    {
        get
        {
            return Handler.Handlers;
        }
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
            Handler.DockControl = dockControl;
        }
    }
    public DockHandlerType HandlerType
    {
        get
        {
            return handlerType;
        }
        set
        {
            if (handlerType == value)
                return;

            handlerType = value;
            Handler.HandlerType = handlerType;
        }
    }

    #region private properties
    private DockControl dockControl;
    /// <summary>
    /// This starts equal to the panel's initial type set in InitializeComponent, and the two stay
    /// in step only through the HandlerType setter.
    /// </summary>
    private DockHandlerType handlerType = DockHandlerType.RightWithoutMarker;
    #endregion
    #region Windows Form Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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

    // create control
    private DockHandlerPanel Handler;

    private void InitializeComponent()
    {
        //create control
        Handler = new DockHandlerPanel();

        // initialize control
        this.SuspendLayout();
        Handler.BackColor = Color.FromArgb(1, 255, 255, 255);
        Handler.Dock = DockStyle.Fill;
        Handler.HandlerType = DockHandlerType.RightWithoutMarker;
        Handler.Location = new System.Drawing.Point(0, 0);
        Handler.Name = "Marker";
        Handler.Size = new System.Drawing.Size(30, 30);
        Handler.TabIndex = 0;

        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = Color.White;
        this.ClientSize = new System.Drawing.Size(335, 318);
        this.Controls.Add(Handler);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
        this.Name = "Marker";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Text = "Marker";
        this.TransparencyKey = Color.White;
        this.ResumeLayout(false);
    }
    #endregion
}
