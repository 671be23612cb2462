/*
 * Hosts a report design surface in a pane with a toolbar, a vertical ruler and a bottom tray that
 * lists the report's non-visual components. The constructor builds the surface and ruler, seeds
 * the toolbar toggles from the root designer, fills the tray, and subscribes to the component
 * change service and to the root's change events. Detach removes those subscriptions along with
 * the zoom notifier one. Toolbar actions write to the root designer, either directly or through
 * cached property descriptors inside designer transactions. The root's change events then flow
 * back to refresh buttons, labels and painting. Services are looked up through the root on first
 * use and kept in fields.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;


using System.Drawing;

using System.Security.Permissions;
using System.Windows.Forms;


using System.Windows.Forms.Design;

using IxvoTran.Reporting;
using IxvoTran.Reporting.Design;

[ToolboxItem(false)]
partial class ReportDesignerPane : System.Windows.Forms.UserControl
{
    private ReportDesignSurface pages;
    private ReportRootDesigner root;
    /// <summary>
    /// Tray list holding the components that AddTrayItem lets through; its ComponentCount drives
    /// whether the tray and splitter are shown.
    /// </summary>
    private ComponentListView pager;
    /// <summary>
    /// These service fields start null and are filled on first use by the protected properties at
    /// the end of the class. A null lookup result is not kept, so the lookup is tried again on the
    /// next access.
    /// </summary>
    private IDesignerHost host;
    private Ruler verticalRuler;
    private IComponentChangeService changeSvc;
    private PropertyCache cacheSvc;
    private IUIService uiService;

    public ReportDesignerPane(ReportRootDesigner prd)
    {
        this.host = null;
        this.changeSvc = null;
        cacheSvc = null;
        uiService = null;

        // Must run before the lines below, which use viewSection, traySection and the toolbar
        // buttons that it creates.
        InitializeComponent();

        root = prd;
        pages = new ReportDesignSurface(prd);
        pages.Dock = DockStyle.Fill;
        pages.BackColor = SystemColors.Control;

        verticalRuler = new Ruler();
        verticalRuler.Dock = DockStyle.Fill;
        verticalRuler.View = pages;
        verticalRuler.ForeColor = SystemColors.Control;
        verticalRuler.MarkColor = SystemColors.ControlDark;
        verticalRuler.BackColor = SystemColors.Window;
        verticalRuler.ScaleSize = 26;
        verticalRuler.ScaleMargin = 4;
        viewSection.Controls.Add(verticalRuler);
        verticalRuler.BringToFront();

        // Toggle states are seeded once here; after this they follow the root through the
        // ShowGridChanged, SnapToGridChanged and ShowOrderingChanged handlers.
        btnShowGrid.Checked = prd.ShowGrid;
        btnSnapToGrid.Checked = prd.SnapToGrid;
        btnShowOrdering.Checked = prd.ShowOrdering;

        toolStrip1.GripStyle = ToolStripGripStyle.Hidden;

        // If root.Report is still null, ReportsAdded changes nothing and the count label keeps its
        // default text "of 1"; OnLoadComplete fills it in again later.
        ReportsAdded();
        ReportenPagesAdded();

        pager = new ComponentListView(prd.Component.Site);
        pager.Dock = DockStyle.Fill;
        traySection.Controls.Add(pager);

        PopulateReportComponents();

        // The getter also stores the service in the changeSvc field; this local just shortens the
        // three lines that follow.
        IComponentChangeService changeSvc = ComponentChangeService;
        changeSvc.ComponentAdded += ComponentAdded;
        changeSvc.ComponentRemoved += ComponentRemoved;
        changeSvc.ComponentChanged += ComponentChanged;

        prd.ReportPageChanged += ReportPageChanged;
        prd.ShowGridChanged += ShowGridChanged;
        prd.SnapToGridChanged += SnapToGridChanged;
        prd.ShowOrderingChanged += ShowOrderingChanged;
        prd.GridSizeChanged += GridSizeChanged;
        prd.TrayHeightChanged += TrayHeightChanged;

        // Deferred refresh: once the host finishes loading, OnLoadComplete updates the page count
        // and then removes itself from the event.
        IDesignerHost host = DesignerHost;
        if (host != null)
            host.LoadComplete += OnLoadComplete;

    }

    void ZoomFactorChanged(object sender, EventArgs e)
    {
        UpdateZoomLabel();
    }

    /// <summary>
    /// Runs at most once per subscription, because it unsubscribes itself. The zoom notifier is
    /// only hooked here, so outside zoom changes update the label only after loading has completed.
    /// </summary>
    void OnLoadComplete(object sender, EventArgs e)
    {
        ReportsAdded();

        IDesignerHost host = DesignerHost;
        if (host != null)
            host.LoadComplete -= OnLoadComplete;

        ViewNotifier notifier = this.root.GetServiceInstance(typeof(ViewNotifier)) as ViewNotifier;
        if (notifier != null)
            notifier.ZoomFactorChanged += this.ZoomFactorChanged;
    }

    /// <summary>
    /// Reverses every subscription made by the constructor and OnLoadComplete, so the root and the
    /// services stop calling into this pane. Removing a LoadComplete handler that already removed
    /// itself has no effect.
    /// </summary>
    public void Detach()
    {
        IDesignerHost host = DesignerHost;
        if (host != null)
            host.LoadComplete -= OnLoadComplete;

        IComponentChangeService changeSvc = ComponentChangeService;
        changeSvc.ComponentAdded -= ComponentAdded;
        changeSvc.ComponentRemoved -= ComponentRemoved;
        changeSvc.ComponentChanged -= ComponentChanged;

        root.ReportPageChanged -= ReportPageChanged;
        root.ShowGridChanged -= ShowGridChanged;
        root.SnapToGridChanged -= SnapToGridChanged;
        root.ShowOrderingChanged -= ShowOrderingChanged;
        root.GridSizeChanged -= GridSizeChanged;
        root.TrayHeightChanged -= TrayHeightChanged;

        ViewNotifier notifier = this.root.GetServiceInstance(typeof(ViewNotifier)) as ViewNotifier;
        if (notifier != null)
            notifier.ZoomFactorChanged -= this.ZoomFactorChanged;
    }

    private void ReportPageChanged(object sender, EventArgs e)
    {
        InvalidateAll();
        ReportenPagesAdded();
    }

    private void ShowGridChanged(object sender, EventArgs e)
    {
        InvalidateAll();
        SyncShowGrid();
    }

    private void SnapToGridChanged(object sender, EventArgs e)
    {
        SyncSnapToGrid();
    }

    private void ShowOrderingChanged(object sender, EventArgs e)
    {
        InvalidateAll();
        SyncShowOrdering();
    }

    private void GridSizeChanged(object sender, EventArgs e)
    {
        InvalidateAll();
    }

    /// <summary>
    /// Applies the root's stored height to the tray; TrayResized carries changes the other way,
    /// from the splitter to the root.
    /// </summary>
    private void TrayHeightChanged(object sender, EventArgs e)
    {
        traySection.Height = root.TrayHeight;
    }

    /// <summary>
    /// Only components that pass AddTrayItem's filter reach the tray. The page labels are refreshed
    /// too, because the added component may be a page.
    /// </summary>
    private void ComponentAdded(object sender, ComponentEventArgs e)
    {
        AddTrayItem(e.Component);
        UpdateTrayVisibility();

        ReportenPagesAdded();
        ReportsAdded();
    }

    private void ComponentRemoved(object sender, ComponentEventArgs e)
    {
        UpdateTrayVisibility();

        ReportenPagesAdded();
        ReportsAdded();
    }

    private void ComponentChanged(object sender, ComponentChangedEventArgs e)
    {
        ReportenPagesAdded();
        ReportsAdded();
    }

    /// <summary>
    /// Auto-arrange is turned on before any items are added. With no report, the method returns
    /// before the tray's visibility is touched.
    /// </summary>
    private void PopulateReportComponents()
    {
        pager.AutoArrange = true;

        Report report = root.Report;
        if (report == null)
            return;

        // Fill tray with report components
        foreach (IComponent component in report.Container.Components)
            AddTrayItem(component);

        UpdateTrayVisibility();
    }

    /// <summary>
    /// Report items, pages and the report itself are filtered out, so the tray receives only the
    /// other components.
    /// </summary>
    private void AddTrayItem(IComponent component)
    {
        if ((component is ReportItem) == false)
            if ((component is Page) == false)
                if ((component is Report) == false)
                    pager.AddComponent(component);
    }

    /// <summary>
    /// The splitter and the tray are always switched together, so the splitter never shows without
    /// a tray beneath it.
    /// </summary>
    private void UpdateTrayVisibility()
    {
        if (pager.ComponentCount == 0)
        {
            splTray.Visible = false;
            traySection.Visible = false;
        }
        if (pager.ComponentCount > 0)
        {
            splTray.Visible = true;
            traySection.Visible = true;
        }
    }

    /// <summary>
    /// The cast truncates toward zero, so a ZoomFactor of 1.259 becomes 125 before FormatZoom is
    /// applied.
    /// </summary>
    private void UpdateZoomLabel()
    {
        int pct = (int)(pages.ZoomFactor * 100);
        txtZoom.Text = string.Format(Res.GetString("FormatZoom"), pct);
    }

    /// <summary>
    /// ReportPage is zero-based but is shown one-based: an index of 0 is formatted as page 1.
    /// </summary>
    private void ReportenPagesAdded()
    {
        txtPage.Text = string.Format(Res.GetString("FormatPage"), root.ReportPage + 1);
    }

    /// <summary>
    /// Left unchanged when there is no report yet; with 3 pages, the number 3 is passed to
    /// FormatPageOf.
    /// </summary>
    private void ReportsAdded()
    {
        Report report = root.Report;
        if (report != null)
            txtPageCount.Text = string.Format(Res.GetString("FormatPageOf"), report.Pages.Count);
    }

    /// <summary>
    /// Steps by 0.1, which is ten percentage points. The label is rebuilt from the surface's value
    /// after its setter has run.
    /// </summary>
    private void DoZoomIn(object sender, EventArgs e)
    {
        pages.ZoomFactor += 0.1f;
        UpdateZoomLabel();
    }

    private void DoZoomOut(object sender, EventArgs e)
    {
        pages.ZoomFactor -= 0.1f;
        UpdateZoomLabel();
    }

    /// <summary>
    /// The change goes through the property descriptor inside a designer transaction, so it is
    /// recorded as one designer change named ChangeReportPage. This method does no range check, so
    /// at index 0 it passes -1 to the root's setter.
    /// </summary>
    private void DoPreviousPage(object sender, EventArgs e)
    {
        IDesignerHost host = this.DesignerHost;
        if (host == null)
            return;

        PropertyDescriptor pReportPage = GetProperty(root, "ReportPage");
        if (pReportPage == null)
            return;

        using (DesignerTransaction dt = host.CreateTransaction("ChangeReportPage"))
        {
            pReportPage.SetValue(root, (int)pReportPage.GetValue(root) - 1);
            dt.Commit();
        }
    }

    /// <summary>
    /// Mirrors DoPreviousPage with +1, and also leaves the range to the root's setter.
    /// </summary>
    private void DoNextPage(object sender, EventArgs e)
    {
        IDesignerHost host = this.DesignerHost;
        if (host == null)
            return;

        PropertyDescriptor pReportPage = GetProperty(root, "ReportPage");
        if (pReportPage == null)
            return;

        using (DesignerTransaction dt = host.CreateTransaction("ChangeReportPage"))
        {
            pReportPage.SetValue(root, (int)pReportPage.GetValue(root) + 1);
            dt.Commit();
        }
    }

    private void DoAddPage(object sender, EventArgs e)
    {
        root.AddPage();
    }

    /// <summary>
    /// The user must confirm first; if no UI service is available, result stays Cancel and nothing
    /// is removed. The last-page check only happens after the user confirms.
    /// </summary>
    private void DoRemovePage(object sender, EventArgs e)
    {
        string caption = DrawingHelpers.GetProductName();
        IUIService uiService = UIService;
        DialogResult result = DialogResult.Cancel;
        if (uiService != null)
            result = uiService.ShowMessage(Res.GetString("Confirm_DeletePage"), caption, MessageBoxButtons.OKCancel);

        if (result != DialogResult.OK)
            return;

        if (root.Report.Pages.Count == 1)
        {
            uiService.ShowMessage(Res.GetString("Error_CantRemoveLastPage"), caption);
            return;
        }

        root.RemovePage();
    }

    /// <summary>
    /// Only flips the root's value; the button's checked state is updated later through the root's
    /// ShowGridChanged event and SyncShowGrid.
    /// </summary>
    private void DoShowGrid(object sender, EventArgs e)
    {
        root.ShowGrid = !root.ShowGrid;
    }

    private void SyncShowGrid()
    {
        btnShowGrid.Checked = root.ShowGrid;
    }

    private void DoSnapToGrid(object sender, EventArgs e)
    {
        root.SnapToGrid = !root.SnapToGrid;
    }

    private void SyncSnapToGrid()
    {
        btnSnapToGrid.Checked = root.SnapToGrid;
    }

    private void DoShowOrdering(object sender, EventArgs e)
    {
        root.ShowOrdering = !root.ShowOrdering;
    }

    private void SyncShowOrdering()
    {
        btnShowOrdering.Checked = root.ShowOrdering;
    }

    /// <summary>
    /// The report is run before it is given to the print document. The document and the dialog are
    /// both disposed when the preview closes.
    /// </summary>
    private void DoPreview(object sender, EventArgs e)
    {
        using (ReportPrintDocument prtDoc = new ReportPrintDocument())
        {
            root.Report.Run();
            prtDoc.Report = root.Report;
            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = prtDoc;
                preview.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Acts only on Enter; other keys edit the text normally. Text is cut at the first '%', so
    /// "150%" becomes 150 and gives a ZoomFactor of 1.5. Any parse failure resets the zoom to 1,
    /// and in both cases the label is rewritten in the standard format.
    /// </summary>
    private void ValidateZoom(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            if (DesignerHost == null)
                return;

            try
            {
                string s = txtZoom.Text;
                int pctIndex = s.IndexOf('%');
                if (pctIndex != -1)
                    s = s.Substring(0, pctIndex);

                pages.ZoomFactor = int.Parse(s) / 100f;
                pages.Focus();
            }
            catch
            {
                pages.ZoomFactor = 1;
            }

            UpdateZoomLabel();
        }
    }

    /// <summary>
    /// Enter parses the one-based text, so "3" becomes index 2. If parsing fails, the catch block
    /// restores the label from root.ReportPage. A transaction that was created is committed in the
    /// finally block, even when SetValue throws.
    /// </summary>
    private void ValidatePage(object sender, KeyPressEventArgs e)
    {
        if (e.KeyChar == '\r')
        {
            IDesignerHost host = DesignerHost;
            if (host == null)
                return;

            DesignerTransaction dt = null;
            try
            {
                int pageIndex = int.Parse(txtPage.Text) - 1;

                PropertyDescriptor pReportPage = GetProperty(root, "ReportPage");
                if (pReportPage == null)
                    return;

                dt = host.CreateTransaction("ChangeReportPage");
                pReportPage.SetValue(root, pageIndex);
                pages.Focus();
            }
            catch
            {
                ReportenPagesAdded();
            }
            finally
            {
                if (dt != null)
                    dt.Commit();
            }
        }
    }

    /// <summary>
    /// Writes the tray's new height to the root's TrayHeight inside a transaction. The root's
    /// TrayHeightChanged event then applies that same height back to the tray.
    /// </summary>
    private void TrayResized(object sender, SplitterEventArgs e)
    {

        IDesignerHost host = DesignerHost;
        if (host == null)
            return;

        PropertyDescriptor pTrayHeight = GetProperty(root, "TrayHeight");
        if (pTrayHeight == null)
            return;


        using (DesignerTransaction dt = host.CreateTransaction("ChangeTrayHeight"))
        {
            pTrayHeight.SetValue(root.Component, this.traySection.Height);
            dt.Commit();
        }
    }

    public void InvalidateAll()
    {
        base.Invalidate();
        pages.Invalidate();
    }

    /// <summary>
    /// The same rectangle is passed to the pane and to the surface without any coordinate
    /// translation.
    /// </summary>
    public void InvalidateRegion(Rectangle rect)
    {
        base.Invalidate(rect);
        pages.Invalidate(rect);
    }

    /// <summary>
    /// Returns null when no PropertyCache service is found; every caller then returns without
    /// making a change.
    /// </summary>
    private PropertyDescriptor GetProperty(object component, string name)
    {
        PropertyCache cache = PropertyCacheService;
        if (cache == null)
            return null;

        return cache.GetProperty(component, name);
    }

    public ReportDesignSurface View
    {
        get { return pages; }
    }

    /// <summary>
    /// Any false value selects the Details view, so the getter reports true only for LargeIcon.
    /// </summary>
    public bool ShowTrayLargeIcons
    {
        get
        {
            return pager.View == System.Windows.Forms.View.LargeIcon;
        }
        set
        {
            if (value)
            {
                pager.View = System.Windows.Forms.View.LargeIcon;
                return;
            }
            pager.View = System.Windows.Forms.View.Details;
        }
    }

    public bool TrayAutoArrange
    {
        get { return pager.AutoArrange; }
        set { pager.AutoArrange = value; }
    }

    public int TrayHeight
    {
        get { return traySection.Height; }
        set { traySection.Height = value; }
    }

    protected IDesignerHost DesignerHost
    {
        get
        {
            if (host != null)
                return host;

            host = root.GetServiceInstance(typeof(IDesignerHost)) as IDesignerHost;
            return host;
        }
    }

    protected IComponentChangeService ComponentChangeService
    {
        get
        {
            if (changeSvc != null)
                return changeSvc;

            changeSvc = root.GetServiceInstance(typeof(IComponentChangeService)) as IComponentChangeService;
            return changeSvc;
        }
    }

    protected PropertyCache PropertyCacheService
    {
        get
        {
            if (cacheSvc != null)
                return cacheSvc;

            cacheSvc = root.GetServiceInstance(typeof(PropertyCache)) as PropertyCache;
            return cacheSvc;
        }
    }

    protected IUIService UIService
    {
        get
        {
            if (uiService != null)
                return uiService;

            uiService = root.GetServiceInstance(typeof(IUIService)) as IUIService;
            return uiService;
        }
    }

}
