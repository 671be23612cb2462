/*
 * Hosts the report design surface in a user control: a toolbar for zoom, page navigation, grid,
 * snapping, ordering and preview sits above a ruler linked to a DesignerView, with a component
 * tray below a splitter. The constructor builds the view and tray from a ReportRootDesigner and
 * subscribes to its change events and to the component change service. DetachHandlers is the
 * matching teardown for those subscriptions. Toolbar actions mostly write designer properties,
 * some inside designer transactions, and the designer's change events flow back to refresh the
 * toolbar text and checked states. Services are looked up through the root designer on first use
 * and cached in fields.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxvoTran.Reporting.Design
{
	internal class ReportDesignerEditor : System.Windows.Forms.UserControl
	{
		private ToolStrip toolBar;
		private ToolStripButton toolZoomIn;
		private ToolStripButton toolZoomOut;
		private ToolStripSeparator toolSeparator1;
		private ToolStripButton toolPreviousPage;
		private ToolStripTextBox toolCurrentPage;
		private ToolStripButton toolNextPage;
		private ToolStripSeparator toolSeparator2;
		private ToolStripButton toolToggleGrid;
		private ToolStripButton toolToggleGridSnap;
		private ToolStripLabel toolPage;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton toolPrintPreview;
		private ToolStripLabel toolPageOf;
		private ToolStripButton toolAddPage;
		private ToolStripButton toolDeletePage;
		private System.Windows.Forms.Panel pnlTray;
		private System.Windows.Forms.Panel pnlMain;
		private System.Windows.Forms.Splitter splitter;
		private ToolStripButton toolToggleOrdering;
		private ToolStripTextBox toolZoom;
		/// <summary>
		/// Design surface created in the constructor; zooming and this class's Invalidate overloads
		/// are forwarded to it.
		/// </summary>
		private DesignerView view;
		private ReportRootDesigner rootDesigner;
		/// <summary>
		/// Lists only components that are not ReportItem, Page or Report; see AddComponentToTray.
		/// </summary>
		private ComponentTrayList tray;
		/// <summary>
		/// Service fields stay null until the matching property getter first resolves them.
		/// </summary>
		private IDesignerHost designerHost;
		private Ruler ruler;
		private IComponentChangeService componentChangeService;
		private IPropertyCacheService propertyCacheService;
		private IUIService uiService;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportDesignerEditor));
			this.toolBar = new System.Windows.Forms.ToolStrip();
			this.toolZoomOut = new System.Windows.Forms.ToolStripButton();
			this.toolZoom = new System.Windows.Forms.ToolStripTextBox();
			this.toolZoomIn = new System.Windows.Forms.ToolStripButton();
			this.toolSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolPage = new System.Windows.Forms.ToolStripLabel();
			this.toolPreviousPage = new System.Windows.Forms.ToolStripButton();
			this.toolCurrentPage = new System.Windows.Forms.ToolStripTextBox();
			this.toolPageOf = new System.Windows.Forms.ToolStripLabel();
			this.toolNextPage = new System.Windows.Forms.ToolStripButton();
			this.toolAddPage = new System.Windows.Forms.ToolStripButton();
			this.toolDeletePage = new System.Windows.Forms.ToolStripButton();
			this.toolSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolToggleGrid = new System.Windows.Forms.ToolStripButton();
			this.toolToggleGridSnap = new System.Windows.Forms.ToolStripButton();
			this.toolToggleOrdering = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolPrintPreview = new System.Windows.Forms.ToolStripButton();
			this.pnlTray = new System.Windows.Forms.Panel();
			this.pnlMain = new System.Windows.Forms.Panel();
			this.splitter = new System.Windows.Forms.Splitter();

			this.toolBar.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolBar
			// 
			this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolZoomOut,
            this.toolZoom,
            this.toolZoomIn,
            this.toolSeparator1,
            this.toolPage,
            this.toolPreviousPage,
            this.toolCurrentPage,
            this.toolPageOf,
            this.toolNextPage,
            this.toolAddPage,
            this.toolDeletePage,
            this.toolSeparator2,
            this.toolToggleGrid,
            this.toolToggleGridSnap,
            this.toolToggleOrdering,
            this.toolStripSeparator1,
            this.toolPrintPreview});
			this.toolBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolBar.Location = new System.Drawing.Point(0, 0);
			this.toolBar.Name = "toolBar";
			this.toolBar.Size = new System.Drawing.Size(385, 25);
			this.toolBar.TabIndex = 0;
			// 
			// toolZoomOut
			// 
			this.toolZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolZoomOut.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.ZoomOut));
			this.toolZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolZoomOut.Name = "toolZoomOut";
			this.toolZoomOut.Size = new System.Drawing.Size(23, 22);
			this.toolZoomOut.Text = "Zoom Out";
			this.toolZoomOut.Click += new System.EventHandler(this.toolZoomOut_Click);
			// 
			// toolZoom
			// 
			this.toolZoom.Name = "toolZoom";
			this.toolZoom.Size = new System.Drawing.Size(44, 25);
			this.toolZoom.Text = "100%";
			this.toolZoom.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolZoom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolZoom_KeyPress);
			// 
			// toolZoomIn
			// 
			this.toolZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolZoomIn.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.ZoomIn));
			this.toolZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolZoomIn.Name = "toolZoomIn";
			this.toolZoomIn.Size = new System.Drawing.Size(23, 22);
			this.toolZoomIn.Text = "Zoom In";
			this.toolZoomIn.Click += new System.EventHandler(this.toolZoomIn_Click);
			// 
			// toolSeparator1
			// 
			this.toolSeparator1.Name = "toolSeparator1";
			this.toolSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// toolPage
			// 
			this.toolPage.Name = "toolPage";
			this.toolPage.Size = new System.Drawing.Size(35, 22);
			this.toolPage.Text = "Page:";
			// 
			// toolPreviousPage
			// 
			this.toolPreviousPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolPreviousPage.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.Left));
			this.toolPreviousPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolPreviousPage.Name = "toolPreviousPage";
			this.toolPreviousPage.Size = new System.Drawing.Size(23, 22);
			this.toolPreviousPage.Text = "Previous Page";
			this.toolPreviousPage.Click += new System.EventHandler(this.toolPreviousPage_Click);
			// 
			// toolCurrentPage
			// 
			this.toolCurrentPage.Name = "toolCurrentPage";
			this.toolCurrentPage.Size = new System.Drawing.Size(30, 25);
			this.toolCurrentPage.Text = "1";
			this.toolCurrentPage.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.toolCurrentPage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.toolCurrentPage_KeyPress);
			// 
			// toolPageOf
			// 
			this.toolPageOf.Name = "toolPageOf";
			this.toolPageOf.Size = new System.Drawing.Size(26, 22);
			this.toolPageOf.Text = "of 1";
			// 
			// toolNextPage
			// 
			this.toolNextPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolNextPage.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.Right));
			this.toolNextPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolNextPage.Name = "toolNextPage";
			this.toolNextPage.Size = new System.Drawing.Size(23, 22);
			this.toolNextPage.Text = "Next Page";
			this.toolNextPage.Click += new System.EventHandler(this.toolNextPage_Click);
			// 
			// toolAddPage
			// 
			this.toolAddPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolAddPage.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.Page));
			this.toolAddPage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolAddPage.Name = "toolAddPage";
			this.toolAddPage.Size = new System.Drawing.Size(23, 22);
			this.toolAddPage.Text = "Add Page";
			this.toolAddPage.Click += new System.EventHandler(this.toolAddPage_Click);
			// 
			// toolDeletePage
			// 
			this.toolDeletePage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolDeletePage.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.Delete));
			this.toolDeletePage.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolDeletePage.Name = "toolDeletePage";
			this.toolDeletePage.Size = new System.Drawing.Size(23, 22);
			this.toolDeletePage.Text = "Delete Page";
			this.toolDeletePage.Click += new System.EventHandler(this.toolDeletePage_Click);
			// 
			// toolSeparator2
			// 
			this.toolSeparator2.Name = "toolSeparator2";
			this.toolSeparator2.Size = new System.Drawing.Size(6, 25);
			// 
			// toolToggleGrid
			// 
			this.toolToggleGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolToggleGrid.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.Grid));
			this.toolToggleGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolToggleGrid.Name = "toolToggleGrid";
			this.toolToggleGrid.Size = new System.Drawing.Size(23, 22);
			this.toolToggleGrid.Text = "Toggle Grid";
			this.toolToggleGrid.Click += new System.EventHandler(this.toolToggleGrid_Click);
			// 
			// toolToggleGridSnap
			// 
			this.toolToggleGridSnap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolToggleGridSnap.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.SnapToGrid));
			this.toolToggleGridSnap.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolToggleGridSnap.Name = "toolToggleGridSnap";
			this.toolToggleGridSnap.Size = new System.Drawing.Size(23, 22);
			this.toolToggleGridSnap.Text = "Toggle Grid Snap";
			this.toolToggleGridSnap.Click += new System.EventHandler(this.toolToggleGridSnap_Click);
			// 
			// toolToggleOrdering
			// 

			this.toolToggleOrdering.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolToggleOrdering.Image = ((System.Drawing.Image)(resources.GetObject("toolToggleOrdering.Image")));
			this.toolToggleOrdering.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolToggleOrdering.Name = "toolToggleOrdering";
			this.toolToggleOrdering.Size = new System.Drawing.Size(23, 22);
			this.toolToggleOrdering.Text = "Toggle Ordering";
			this.toolToggleOrdering.Click += new System.EventHandler(this.toolToggleOrdering_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			this.toolStripSeparator1.Visible = false;
			// 
			// toolPrintPreview
			// 
			this.toolPrintPreview.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolPrintPreview.Image = ((System.Drawing.Image)(IxvoTran.Reporting.Design.Resources.Preview));
			this.toolPrintPreview.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolPrintPreview.Name = "toolPrintPreview";
			this.toolPrintPreview.Size = new System.Drawing.Size(23, 20);
			this.toolPrintPreview.Text = "Print Preview";
			this.toolPrintPreview.Visible = false;
			this.toolPrintPreview.Click += new System.EventHandler(this.toolPrintPreview_Click);
			// 
			// pnlTray
			// 
			this.pnlTray.BackColor = System.Drawing.SystemColors.ControlDark;
			this.pnlTray.Dock = DockStyle.Bottom;
			this.pnlTray.Location = new System.Drawing.Point(0, 285);
			this.pnlTray.Name = "pnlTray";
			this.pnlTray.Padding = new Padding(1);
			this.pnlTray.Size = new System.Drawing.Size(385, 60);
			this.pnlTray.TabIndex = 1;
			this.pnlTray.Visible = false;
			// 
			// pnlMain
			// 
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Location = new System.Drawing.Point(0, 25);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(385, 257);
			this.pnlMain.TabIndex = 2;
			// 
			// splitter
			// 
			this.splitter.Dock = DockStyle.Bottom;
			this.splitter.Location = new Point(0, 282);
			this.splitter.Name = "splitter";
			this.splitter.Size = new Size(385, 3);
			this.splitter.TabIndex = 3;
			this.splitter.TabStop = false;
			this.splitter.Visible = false;
			this.splitter.SplitterMoved += new SplitterEventHandler(this.splitter_SplitterMoved);
			//
			// ReportDesignerEditor
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.pnlMain);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.pnlTray);
			this.Controls.Add(this.toolBar);
			this.Name = "ReportDesignerEditor";
			this.Size = new System.Drawing.Size(385, 345);
			this.toolBar.ResumeLayout(false);
			this.toolBar.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public ReportDesignerEditor(ReportRootDesigner rootDesigner)
			: base()
		{
			designerHost = null;
			componentChangeService = null;
			propertyCacheService = null;
			uiService = null;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// create editor controls
			this.rootDesigner = rootDesigner;
			// The view is not added to pnlMain here; it is handed to the ruler through ruler.View,
			// and the ruler is the control placed in pnlMain.
			view = new DesignerView(rootDesigner);
			view.Dock = DockStyle.Fill;
			view.BackColor = SystemColors.Control;

			ruler = new Ruler();
			ruler.Dock = DockStyle.Fill;
			ruler.View = view;
			ruler.ForeColor = SystemColors.Control;
			ruler.MarkColor = SystemColors.ControlDark;
			ruler.BackColor = SystemColors.Window;
			ruler.ScaleSize = 26;
			ruler.ScaleMargin = 4;

			pnlMain.Controls.Add(ruler);
			ruler.BringToFront();

			// Seeds the toggle buttons from the designer so they are correct before any change
			// event fires.
			toolToggleGrid.Checked = rootDesigner.ShowGrid;
			toolToggleGridSnap.Checked = rootDesigner.SnapToGrid;
			toolToggleOrdering.Checked = rootDesigner.ShowOrdering;
			toolBar.GripStyle = ToolStripGripStyle.Hidden;

			// If no Report exists yet, UpdatePageOf leaves the "of 1" text; OnLoadComplete
			// refreshes it after loading.
			UpdatePageOf();
			UpdateCurrentPage();

			// initialize the component tray
			tray = new ComponentTrayList(rootDesigner.Component.Site);
			tray.Dock = DockStyle.Fill;
			pnlTray.Controls.Add(tray);

			// Fills the tray with the components already in the report and shows the tray only if
			// any were added.
			InitializeTray();

			// init component change service
			IComponentChangeService cs = ComponentChangeService;
			cs.ComponentAdded += new ComponentEventHandler(this.OnComponentAdded);
			cs.ComponentRemoved += new ComponentEventHandler(this.OnComponentRemoved);
			cs.ComponentChanged += new ComponentChangedEventHandler(this.OnComponentChanged);

			// register designer events
			rootDesigner.ReportPageChanged += new EventHandler(OnReportPageChanged);
			rootDesigner.ShowGridChanged += new EventHandler(OnShowGridChanged);
			rootDesigner.SnapToGridChanged += new EventHandler(OnSnapToGridChanged);
			rootDesigner.ShowOrderingChanged += new EventHandler(OnShowOrderingChanged);
			rootDesigner.GridSizeChanged += new EventHandler(OnGridSizeChanged);
			rootDesigner.TrayHeightChanged += new EventHandler(OnTrayHeightChanged);
			// LoadComplete is hooked only when a host is available; OnLoadComplete removes this
			// handler itself.
			IDesignerHost dh = DesignerHost;
			if (dh != null)
				dh.LoadComplete += new EventHandler(OnLoadComplete);
		}

		private void OnZoomFactorChanged(object sender, EventArgs e)
		{
			UpdateZoomFactor();
		}

		/// <summary>
		/// Runs after the host finishes loading: refreshes the page count, unhooks itself so it
		/// runs once, then subscribes to zoom notifications, so the zoom box follows outside zoom
		/// changes only after load.
		/// </summary>
		private void OnLoadComplete(object sender, EventArgs e)
		{
			UpdatePageOf();

			IDesignerHost dh = DesignerHost;
			if (dh != null)
				dh.LoadComplete -= new EventHandler(OnLoadComplete);

			INotifyService ns = rootDesigner.ExternalGetService(typeof(INotifyService)) as INotifyService;
			if (ns != null)
				ns.ZoomFactorChanged += new EventHandler(OnZoomFactorChanged);
		}

		/// <summary>
		/// Reverses each subscription made in the constructor and in OnLoadComplete. Removing a
		/// delegate that is no longer attached, such as LoadComplete after load, has no effect.
		/// </summary>
		public void DetachHandlers()
		{
			// detach loadcomlete
			IDesignerHost dh = DesignerHost;
			if (dh != null)
				dh.LoadComplete -= new EventHandler(OnLoadComplete);
			
			// detach component change service events
			IComponentChangeService cs = ComponentChangeService;
			cs.ComponentAdded -= new ComponentEventHandler(this.OnComponentAdded);
			cs.ComponentRemoved -= new ComponentEventHandler(this.OnComponentRemoved);
			cs.ComponentChanged -= new ComponentChangedEventHandler(this.OnComponentChanged);

			// detach designer events
			rootDesigner.ReportPageChanged -= new EventHandler(OnReportPageChanged);
			rootDesigner.ShowGridChanged -= new EventHandler(OnShowGridChanged);
			rootDesigner.SnapToGridChanged -= new EventHandler(OnSnapToGridChanged);
			rootDesigner.ShowOrderingChanged -= new EventHandler(OnShowOrderingChanged);
			rootDesigner.GridSizeChanged -= new EventHandler(OnGridSizeChanged);
			rootDesigner.TrayHeightChanged -= new EventHandler(OnTrayHeightChanged);

			INotifyService ns = rootDesigner.ExternalGetService(typeof(INotifyService)) as INotifyService;
			if (ns != null)
				ns.ZoomFactorChanged -= new EventHandler(OnZoomFactorChanged);
		}

		private void OnReportPageChanged(object sender, EventArgs e)
		{
			// Calls this class's new Invalidate, which also repaints the view.
			Invalidate();
			UpdateCurrentPage();
		}

		private void OnShowGridChanged(object sender, EventArgs e)
		{
			Invalidate();
			UpdateToggleGrid();
		}

		private void OnSnapToGridChanged(object sender, EventArgs e)
		{
			UpdateGridSnap();
		}

		private void OnShowOrderingChanged(object sender, EventArgs e)
		{
			Invalidate();
			UpdateToggleOrdering();
		}

		private void OnGridSizeChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void OnTrayHeightChanged(object sender, EventArgs e)
		{
			// Keeps the panel in step when TrayHeight changes on the designer, including changes
			// written by splitter_SplitterMoved.
			pnlTray.Height = rootDesigner.TrayHeight;
		}

		// update component tray when components are added or removed
		private void OnComponentAdded(object sender, ComponentEventArgs e)
		{
			// Only the new component is pushed to the tray; the page labels are refreshed too,
			// since the added component may be a page.
			AddComponentToTray(e.Component);
			UpdateTray();
			UpdateCurrentPage();
			UpdatePageOf();
		}

		private void OnComponentRemoved(object sender, ComponentEventArgs e)
		{
			// No tray entry is removed here; UpdateTray only re-evaluates visibility from
			// tray.ComponentCount.
			UpdateTray();
			UpdateCurrentPage();
			UpdatePageOf();
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			// Any component change may alter the page count or the current page, so both labels
			// are refreshed.
			UpdateCurrentPage();
			UpdatePageOf();
		}

		private void InitializeTray()
		{
			// Set before the null check so it applies even when there is no report.
			tray.AutoArrange = true;

			Report report = rootDesigner.Report;
			if (report == null)
				return;

			foreach (IComponent component in report.Container.Components)
				AddComponentToTray(component);

			UpdateTray();
		}

		private void AddComponentToTray(IComponent component)
		{
			// Visual report objects are shown on the design surface, so only the remaining
			// components go to the tray.
			if (!(component is ReportItem || component is Page || component is Report))
				tray.AddComponent(component);
		}

		private void UpdateTray()
		{
			// The splitter and tray panel are hidden together when the tray is empty and shown
			// together once it holds a component.
			if (tray.ComponentCount == 0)
			{
				splitter.Visible = false;
				pnlTray.Visible = false;
			}

			if (tray.ComponentCount > 0)
			{
				splitter.Visible = true;
				pnlTray.Visible = true;
			}
		}

		private void UpdateZoomFactor()
		{
			// Converts the factor to a whole percent by truncation, e.g. 1.25 gives "125%" and
			// 0.999 gives "99%".
			int percent = (int)(view.ZoomFactor * 100);
			toolZoom.Text = string.Format("{0}%", percent);
		}

		private void UpdateCurrentPage()
		{
			// ReportPage is zero-based while the box is one-based: page index 0 is shown as "1".
			toolCurrentPage.Text = string.Format("{0}", rootDesigner.ReportPage+1);
		}

		private void UpdatePageOf()
		{
			Report report = rootDesigner.Report;
			if (report != null)
				toolPageOf.Text = string.Format("of {0}", report.Pages.Count);
		}

		private void toolZoomIn_Click(object sender, EventArgs e)
		{
			// The box is refreshed from view.ZoomFactor after the assignment, so it shows whatever
			// value the view holds.
			view.ZoomFactor += 0.1f;
			UpdateZoomFactor();
		}

		private void toolZoomOut_Click(object sender, EventArgs e)
		{
			view.ZoomFactor -= 0.1f;
			UpdateZoomFactor();
		}

		/// <summary>
		/// Reads ReportPage through its property descriptor and writes it back minus one inside a
		/// designer transaction, so the change goes through the host's change tracking. Returns
		/// silently if the host or the descriptor is unavailable.
		/// </summary>
		private void toolPreviousPage_Click(object sender, EventArgs e)
		{
			IDesignerHost dh = DesignerHost;
			if (dh == null)
				return;

			PropertyDescriptor pdCurrentPage = GetProperty(
				rootDesigner,
				"ReportPage");
			if (pdCurrentPage == null)
				return;

			using (DesignerTransaction t = dh.CreateTransaction("Previous page"))
			{
				pdCurrentPage.SetValue(
					rootDesigner,
					(int)pdCurrentPage.GetValue(
						rootDesigner)-1);
				t.Commit();
			}
		}

		/// <summary>
		/// Same as toolPreviousPage_Click, but adds one to ReportPage.
		/// </summary>
		private void toolNextPage_Click(object sender, EventArgs e)
		{
			IDesignerHost dh = DesignerHost;
			if (dh == null)
				return;

			PropertyDescriptor pdCurrentPage = GetProperty(
				rootDesigner,
				"ReportPage");
			if (pdCurrentPage == null)
				return;

			using (DesignerTransaction t = dh.CreateTransaction("Next page"))
			{
				pdCurrentPage.SetValue(
					rootDesigner,
					(int)pdCurrentPage.GetValue(
						rootDesigner)+1);
				t.Commit();
			}
		}

		private void toolAddPage_Click(object sender, EventArgs e)
		{			
			rootDesigner.AddPage();
		}

		/// <summary>
		/// Asks for confirmation first; without a UI service res stays Cancel and nothing is
		/// deleted. Only after OK is the page count checked, so a report always keeps at least one
		/// page.
		/// </summary>
		private void toolDeletePage_Click(object sender, EventArgs e)
		{
			string caption = Reporting.Utilities.GetExecutingAssemblyName();

			IUIService uiService = UIService;

			DialogResult res = DialogResult.Cancel;
			if (uiService != null)
				res = uiService.ShowMessage(
					"Are you sure you want to delete the current page from the report?",
					caption,
					MessageBoxButtons.OKCancel);

			if (res != DialogResult.OK)
				return;

			if (rootDesigner.Report.Pages.Count == 1)
			{
				// uiService is non-null here because res can only be OK when the confirmation
				// dialog was shown.
				uiService.ShowMessage("The page cannot be deleted. A report should have at least one page.", caption);
				return;
			}

			rootDesigner.RemovePage();
		}

		private void toolToggleGrid_Click(object sender, EventArgs e)
		{
			// Only flips the designer property; the button's Checked state follows through
			// ShowGridChanged and UpdateToggleGrid, and the same pattern holds for grid snap and
			// ordering.
			rootDesigner.ShowGrid = !rootDesigner.ShowGrid;
		}

		private void UpdateToggleGrid()
		{
			toolToggleGrid.Checked = rootDesigner.ShowGrid;
		}

		private void toolToggleGridSnap_Click(object sender, EventArgs e)
		{
			rootDesigner.SnapToGrid = !rootDesigner.SnapToGrid;
		}

		private void UpdateGridSnap()
		{
			toolToggleGridSnap.Checked = rootDesigner.SnapToGrid;
		}

		private void toolToggleOrdering_Click(object sender, EventArgs e)
		{
			rootDesigner.ShowOrdering = !rootDesigner.ShowOrdering;
		}

		private void UpdateToggleOrdering()
		{
			toolToggleOrdering.Checked = rootDesigner.ShowOrdering;
		}

		private void toolPrintPreview_Click(object sender, EventArgs e)
		{
			// The report is run before it is handed to the printer, and the printer is disposed
			// after the preview dialog closes. The button is hidden in InitializeComponent.
			ReportPrinter rp = new ReportPrinter();

			rootDesigner.Report.Run();
			rp.Report = rootDesigner.Report;

			using (PrintPreviewDialog pp = new PrintPreviewDialog())
			{
				pp.Document = rp;
				pp.ShowDialog();
			}
			rp.Dispose();
		}

		/// <summary>
		/// Enter applies the text up to the first '%': "150%" and "150" both give 150, i.e. factor
		/// 1.5. Text that fails to parse resets zoom to 1. The box is rewritten either way, so
		/// "150" becomes "150%".
		/// </summary>
		private void toolZoom_KeyPress(object sender, KeyPressEventArgs e)
		{
			// apply new value
			if (e.KeyChar == '\r')
			{
				IDesignerHost dh = DesignerHost;
				if (dh == null)
					return;

				try
				{
					string val = toolZoom.Text;
					int percentIndex = val.IndexOf('%');
					if (percentIndex != -1)
						val = val.Substring(0, percentIndex);

					int percent = int.Parse(val);

					float newFactor = percent / 100f;
					view.ZoomFactor = newFactor;
					view.Focus();
				}
				catch
				{
					view.ZoomFactor = 1f;
				}

				UpdateZoomFactor();
			}
		}

		/// <summary>
		/// Enter converts the one-based text to a zero-based page, e.g. "3" sets ReportPage to 2.
		/// On a parse or set failure the box is restored from the designer. The finally block
		/// commits the transaction whenever it was created, including when the return exits early.
		/// </summary>
		private void toolCurrentPage_KeyPress(object sender, KeyPressEventArgs e)
		{
			// apply new value
			if (e.KeyChar == '\r')
			{
				IDesignerHost dh = DesignerHost;
				if (dh == null)
					return;

				DesignerTransaction t = null;

				try
				{
					int cp = int.Parse(toolCurrentPage.Text)-1;

					PropertyDescriptor pdCurrentPage = GetProperty(
						rootDesigner,
						"ReportPage");
					if (pdCurrentPage == null)
						return;

					t = dh.CreateTransaction("Go to page");				
					pdCurrentPage.SetValue(rootDesigner, cp);

					view.Focus();
				}
				catch
				{
					UpdateCurrentPage();
				}
				finally
				{
					if (t != null)
						t.Commit();
				}
			}
		}

		/// <summary>
		/// Writes the panel height the splitter produced into TrayHeight inside a transaction; the
		/// designer's TrayHeightChanged then sets pnlTray.Height to that same value.
		/// </summary>
		private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			IDesignerHost dh = DesignerHost;
			if (dh == null)
				return;

			PropertyDescriptor pdTrayHeight = GetProperty(rootDesigner, "TrayHeight");
			if (pdTrayHeight == null)
				return;

			using (DesignerTransaction t = dh.CreateTransaction("Resize component tray"))
			{
				pdTrayHeight.SetValue(rootDesigner.Component, pnlTray.Height);
				t.Commit();
			}
		}

		/// <summary>
		/// Hides Control.Invalidate with new, so only calls made through a ReportDesignerEditor
		/// reference also repaint the view.
		/// </summary>
		public new void Invalidate()
		{
			base.Invalidate();
			view.Invalidate();
		}

		public new void Invalidate(Rectangle rc)
		{
			base.Invalidate(rc);
			view.Invalidate(rc);
		}

		/// <summary>
		/// Returns null when no property cache service is available; every caller treats null as a
		/// reason to abort.
		/// </summary>
		private PropertyDescriptor GetProperty(object component, string propertyName)
		{
			IPropertyCacheService pc_service = PropertyCacheService;
			if (pc_service == null)
				return null;

			return pc_service.GetProperty(component, propertyName);
		}

		#region Properties
		public DesignerView View
		{
			get
			{
				return view;
			}
		}

		/// <summary>
		/// True maps to LargeIcon and false to Details; the getter reports true only for LargeIcon.
		/// </summary>
		public bool ShowTrayLargeIcons
		{
			get
			{
				return tray.View == System.Windows.Forms.View.LargeIcon;
			}
			set
			{
				if (value)
					tray.View = System.Windows.Forms.View.LargeIcon;
				else
					tray.View = System.Windows.Forms.View.Details;
			}
		}

		public bool TrayAutoArrange
		{
			get
			{
				return tray.AutoArrange;
			}
			set
			{
				tray.AutoArrange = value;
			}
		}

		public int TrayHeight
		{
			get
			{
				return pnlTray.Height;
			}
			set
			{
				pnlTray.Height = value;
			}
		}

		/// <summary>
		/// If the lookup returns null nothing is cached, so the lookup is retried on the next
		/// access; the other service getters behave the same way.
		/// </summary>
		protected IDesignerHost DesignerHost
		{
			get
			{
				if (designerHost != null)
					return designerHost;

				designerHost = rootDesigner.ExternalGetService(
					typeof(IDesignerHost)) as IDesignerHost;

				return designerHost;
			}
		}

		protected IComponentChangeService ComponentChangeService
		{
			get
			{
				if (componentChangeService != null)
					return componentChangeService;

				componentChangeService = rootDesigner.ExternalGetService(
					typeof(IComponentChangeService)) as IComponentChangeService;

				return componentChangeService;
			}
		}

		protected IPropertyCacheService PropertyCacheService
		{
			get
			{
				if (propertyCacheService != null)
					return propertyCacheService;

				propertyCacheService = rootDesigner.ExternalGetService(
					typeof(IPropertyCacheService)) as IPropertyCacheService;

				return propertyCacheService;
			}
		}

		protected IUIService UIService
		{
			get
			{
				if (uiService != null)
					return uiService;

				uiService = rootDesigner.ExternalGetService(
					typeof(IUIService)) as IUIService;

				return uiService;
			}
		}
		#endregion
	}
}
