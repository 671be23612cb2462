using System;

using System.Drawing;

using System.Windows.Forms;

partial class ReportDesignerPane {
    private System.ComponentModel.IContainer components;
    private ToolStrip toolStrip1;
    private ToolStripButton btnZoomIn;
    private ToolStripButton btnZoomOut;
    private ToolStripSeparator sepToolbar2;
    private ToolStripButton btnPrev;
    private ToolStripTextBox txtPage;
    private ToolStripButton btnNext;
    private ToolStripSeparator sepToolbar1;
    private ToolStripButton btnShowGrid;
    private ToolStripButton btnSnapToGrid;
    private ToolStripLabel lblPage;
    private ToolStripSeparator toolStripSeparator3;
    private ToolStripButton btnPreview;
    private ToolStripLabel txtPageCount;
    private ToolStripButton btnAddPage;
    private ToolStripButton btnRemovePage;
    private Panel traySection;
    private Panel viewSection;
    private Splitter splTray;
    private ToolStripButton btnShowOrdering;
    private ToolStripTextBox txtZoom;

    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportDesignerPane));
        this.toolStrip1 = new System.Windows.Forms.ToolStrip();
        this.btnZoomOut = new System.Windows.Forms.ToolStripButton();
        this.txtZoom = new System.Windows.Forms.ToolStripTextBox();
        this.btnZoomIn = new System.Windows.Forms.ToolStripButton();
        this.sepToolbar2 = new System.Windows.Forms.ToolStripSeparator();
        this.lblPage = new System.Windows.Forms.ToolStripLabel();
        this.btnPrev = new System.Windows.Forms.ToolStripButton();
        this.txtPage = new System.Windows.Forms.ToolStripTextBox();
        this.txtPageCount = new System.Windows.Forms.ToolStripLabel();
        this.btnNext = new System.Windows.Forms.ToolStripButton();
        this.btnAddPage = new System.Windows.Forms.ToolStripButton();
        this.btnRemovePage = new System.Windows.Forms.ToolStripButton();
        this.sepToolbar1 = new System.Windows.Forms.ToolStripSeparator();
        this.btnShowGrid = new System.Windows.Forms.ToolStripButton();
        this.btnSnapToGrid = new System.Windows.Forms.ToolStripButton();
        this.btnShowOrdering = new System.Windows.Forms.ToolStripButton();
        this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
        this.btnPreview = new System.Windows.Forms.ToolStripButton();
        this.traySection = new System.Windows.Forms.Panel();
        this.viewSection = new System.Windows.Forms.Panel();
        this.splTray = new System.Windows.Forms.Splitter();
        this.toolStrip1.SuspendLayout();
        this.SuspendLayout();
        // 
        // toolStrip1
        // 
        this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.btnZoomOut,
        this.txtZoom,
        this.btnZoomIn,
        this.sepToolbar2,
        this.lblPage,
        this.btnPrev,
        this.txtPage,
        this.txtPageCount,
        this.btnNext,
        this.btnAddPage,
        this.btnRemovePage,
        this.sepToolbar1,
        this.btnShowGrid,
        this.btnSnapToGrid,
        this.btnShowOrdering,
        this.toolStripSeparator3,
        this.btnPreview});
        this.toolStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
        this.toolStrip1.Location = new System.Drawing.Point(0, 0);
        this.toolStrip1.Name = "toolStrip1";
        this.toolStrip1.Size = new System.Drawing.Size(385, 25);
        this.toolStrip1.TabIndex = 0;
        // 
        // btnZoomOut
        // 
        this.btnZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnZoomOut.Image = global::IxvoTran.Reporting.Design.Resources.ZoomOut;
        this.btnZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnZoomOut.Name = "btnZoomOut";
        this.btnZoomOut.Size = new System.Drawing.Size(23, 22);
        this.btnZoomOut.Text = "Zoom Out";
        this.btnZoomOut.Click += new System.EventHandler(this.DoZoomOut);
        // 
        // txtZoom
        // 
        this.txtZoom.Name = "txtZoom";
        this.txtZoom.Size = new System.Drawing.Size(44, 25);
        this.txtZoom.Text = "100%";
        this.txtZoom.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.txtZoom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidateZoom);
        // 
        // btnZoomIn
        // 
        this.btnZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnZoomIn.Image = global::IxvoTran.Reporting.Design.Resources.ZoomIn;
        this.btnZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnZoomIn.Name = "btnZoomIn";
        this.btnZoomIn.Size = new System.Drawing.Size(23, 22);
        this.btnZoomIn.Text = "Zoom In";
        this.btnZoomIn.Click += new System.EventHandler(this.DoZoomIn);
        // 
        // sepToolbar2
        // 
        this.sepToolbar2.Name = "sepToolbar2";
        this.sepToolbar2.Size = new System.Drawing.Size(6, 25);
        // 
        // lblPage
        // 
        this.lblPage.Name = "lblPage";
        this.lblPage.Size = new System.Drawing.Size(35, 22);
        this.lblPage.Text = "Page:";
        // 
        // btnPrev
        // 
        this.btnPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnPrev.Image = global::IxvoTran.Reporting.Design.Resources.Left;
        this.btnPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnPrev.Name = "btnPrev";
        this.btnPrev.Size = new System.Drawing.Size(23, 22);
        this.btnPrev.Text = "Previous Page";
        this.btnPrev.Click += new System.EventHandler(this.DoPreviousPage);
        // 
        // txtPage
        // 
        this.txtPage.Name = "txtPage";
        this.txtPage.Size = new System.Drawing.Size(30, 25);
        this.txtPage.Text = "1";
        this.txtPage.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        this.txtPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ValidatePage);
        // 
        // txtPageCount
        // 
        this.txtPageCount.Name = "txtPageCount";
        this.txtPageCount.Size = new System.Drawing.Size(26, 22);
        this.txtPageCount.Text = "of 1";
        // 
        // btnNext
        // 
        this.btnNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnNext.Image = global::IxvoTran.Reporting.Design.Resources.Right;
        this.btnNext.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnNext.Name = "btnNext";
        this.btnNext.Size = new System.Drawing.Size(23, 22);
        this.btnNext.Text = "Next Page";
        this.btnNext.Click += new System.EventHandler(this.DoNextPage);
        // 
        // btnAddPage
        // 
        this.btnAddPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnAddPage.Image = global::IxvoTran.Reporting.Design.Resources.Page;
        this.btnAddPage.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnAddPage.Name = "btnAddPage";
        this.btnAddPage.Size = new System.Drawing.Size(23, 22);
        this.btnAddPage.Text = "Add Page";
        this.btnAddPage.Click += new System.EventHandler(this.DoAddPage);
        // 
        // btnRemovePage
        // 
        this.btnRemovePage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnRemovePage.Image = global::IxvoTran.Reporting.Design.Resources.Delete;
        this.btnRemovePage.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnRemovePage.Name = "btnRemovePage";
        this.btnRemovePage.Size = new System.Drawing.Size(23, 22);
        this.btnRemovePage.Text = "Remove Page";
        this.btnRemovePage.Click += new System.EventHandler(this.DoRemovePage);
        // 
        // sepToolbar1
        // 
        this.sepToolbar1.Name = "sepToolbar1";
        this.sepToolbar1.Size = new System.Drawing.Size(6, 25);
        // 
        // btnShowGrid
        // 
        this.btnShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnShowGrid.Image = global::IxvoTran.Reporting.Design.Resources.Grid;
        this.btnShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnShowGrid.Name = "btnShowGrid";
        this.btnShowGrid.Size = new System.Drawing.Size(23, 22);
        this.btnShowGrid.Text = "Show Grid";
        this.btnShowGrid.Click += new System.EventHandler(this.DoShowGrid);
        // 
        // btnSnapToGrid
        // 
        this.btnSnapToGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnSnapToGrid.Image = global::IxvoTran.Reporting.Design.Resources.SnapToGrid;
        this.btnSnapToGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnSnapToGrid.Name = "btnSnapToGrid";
        this.btnSnapToGrid.Size = new System.Drawing.Size(23, 22);
        this.btnSnapToGrid.Text = "Snap to Grid";
        this.btnSnapToGrid.Click += new System.EventHandler(this.DoSnapToGrid);
        // 
        // btnShowOrdering
        // 
        this.btnShowOrdering.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnShowOrdering.Image = ((System.Drawing.Image)(resources.GetObject("btnShowOrdering.Image")));
        this.btnShowOrdering.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnShowOrdering.Name = "btnShowOrdering";
        this.btnShowOrdering.Size = new System.Drawing.Size(23, 22);
        this.btnShowOrdering.Text = "Show component z-order numbers";
        this.btnShowOrdering.Click += new System.EventHandler(this.DoShowOrdering);
        // 
        // toolStripSeparator3
        // 
        this.toolStripSeparator3.Name = "toolStripSeparator3";
        this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
        this.toolStripSeparator3.Visible = false;
        // 
        // btnPreview
        // 
        this.btnPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        this.btnPreview.Image = global::IxvoTran.Reporting.Design.Resources.Preview;
        this.btnPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
        this.btnPreview.Name = "btnPreview";
        this.btnPreview.Size = new System.Drawing.Size(23, 20);
        this.btnPreview.Text = "Preview Report";
        this.btnPreview.Visible = false;
        this.btnPreview.Click += new System.EventHandler(this.DoPreview);
        // 
        // traySection
        // 
        this.traySection.BackColor = System.Drawing.SystemColors.ControlDark;
        this.traySection.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.traySection.Location = new System.Drawing.Point(0, 285);
        this.traySection.Name = "traySection";
        this.traySection.Padding = new System.Windows.Forms.Padding(1);
        this.traySection.Size = new System.Drawing.Size(385, 60);
        this.traySection.TabIndex = 1;
        this.traySection.Visible = false;
        // 
        // viewSection
        // 
        this.viewSection.Dock = System.Windows.Forms.DockStyle.Fill;
        this.viewSection.Location = new System.Drawing.Point(0, 25);
        this.viewSection.Name = "viewSection";
        this.viewSection.Size = new System.Drawing.Size(385, 257);
        this.viewSection.TabIndex = 2;
        // 
        // splTray
        // 
        this.splTray.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.splTray.Location = new System.Drawing.Point(0, 282);
        this.splTray.Name = "splTray";
        this.splTray.Size = new System.Drawing.Size(385, 3);
        this.splTray.TabIndex = 3;
        this.splTray.TabStop = false;
        this.splTray.Visible = false;
        this.splTray.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.TrayResized);
        // 
        // ReportDesignerPane
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Control;
        this.Controls.Add(this.viewSection);
        this.Controls.Add(this.splTray);
        this.Controls.Add(this.traySection);
        this.Controls.Add(this.toolStrip1);
        this.Name = "PagerView";
        this.Size = new System.Drawing.Size(385, 345);
        this.toolStrip1.ResumeLayout(false);
        this.toolStrip1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
