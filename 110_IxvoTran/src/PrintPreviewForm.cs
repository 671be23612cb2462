/// <summary>
/// Shows a print preview window for a calendar: a toolbar controls a PrintPreviewControl's zoom,
/// page grid and paging, and edits the calendar's PrintOptions for orientation, fit-to-page and
/// scale. The constructor applies the custom icons and the per-key tooltip and menu texts found in
/// those options. Each toolbar item's click is wired in InitializeComponent to one of the handlers
/// below. Handlers that change Landscape, FitToPage or Scale write the new value back into
/// PrintOptions, invalidate the preview so its pages are rendered again, jump back to the first
/// page, and refresh the scale checkmarks and the window title. The caller sets Document, which
/// also reapplies the stored orientation; printing and orientation changes both read
/// previewControl.Document.
/// </summary>
internal class PrintPreviewForm : System.Windows.Forms.Form {
    /// <summary>
    /// Image list positions for the orientation button. SetLandscape shows the portrait image while
    /// the document is landscape and the landscape image while it is portrait, so the button
    /// pictures the orientation a click would switch to.
    /// </summary>
    private const int PortraitImageIndex = 11;
    private const int LandscapeImageIndex = 12;
    /// <summary>
    /// Shared print settings. The handlers both read and write Landscape, FitToPage and Scale here,
    /// so changes made in the preview stay in the calendar's options after the form closes.
    /// </summary>
    private IxvoTran.Scheduling.WinForms.Calendar calendar;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PrintPreviewControl previewControl;
    private System.Windows.Forms.ImageList imageList;
    private System.Windows.Forms.ToolStrip toolStrip;
    private System.Windows.Forms.ToolStripButton printButton;
    private System.Windows.Forms.ToolStripSplitButton zoomButton;
    private System.Windows.Forms.ToolStripSeparator separator1;
    private System.Windows.Forms.ToolStripButton onePageButton;
    private System.Windows.Forms.ToolStripButton twoPagesButton;
    private System.Windows.Forms.ToolStripButton threePagesButton;
    private System.Windows.Forms.ToolStripButton fourPagesButton;
    private System.Windows.Forms.ToolStripButton sixPagesButton;
    private System.Windows.Forms.ToolStripSeparator separator2;
    private System.Windows.Forms.ToolStripButton firstPageButton;
    private System.Windows.Forms.ToolStripButton prevPageButton;
    private System.Windows.Forms.ToolStripTextBox pageTextBox;
    private System.Windows.Forms.ToolStripButton nextPageButton;
    private System.Windows.Forms.ToolStripButton lastPageButton;
    private System.Windows.Forms.ToolStripSeparator separator3;
    private System.Windows.Forms.ToolStripSplitButton scaleButton;
    private System.Windows.Forms.ToolStripButton orientationButton;
    private System.Windows.Forms.ToolStripMenuItem zoomAutoItem;
    private System.Windows.Forms.ToolStripMenuItem zoom500Item;
    private System.Windows.Forms.ToolStripMenuItem zoom200Item;
    private System.Windows.Forms.ToolStripMenuItem zoom150Item;
    private System.Windows.Forms.ToolStripMenuItem zoom100Item;
    private System.Windows.Forms.ToolStripMenuItem zoom75Item;
    private System.Windows.Forms.ToolStripMenuItem zoom50Item;
    private System.Windows.Forms.ToolStripMenuItem zoom25Item;
    private System.Windows.Forms.ToolStripMenuItem zoom10Item;
    private System.Windows.Forms.ToolStripMenuItem originalSizeItem;
    private System.Windows.Forms.ToolStripMenuItem fitToPageItem;
    private System.Windows.Forms.ToolStripSeparator scaleSeparator;
    private System.Windows.Forms.ToolStripMenuItem halveSizeItem;
    private System.Windows.Forms.ToolStripMenuItem doubleSizeItem;
    private System.Windows.Forms.ToolStripMenuItem decreaseSizeItem;
    private System.Windows.Forms.ToolStripMenuItem increaseSizeItem;
    public PrintPreviewForm(IxvoTran.Scheduling.WinForms.Calendar calendar, string title) {
        InitializeComponent();
        this.calendar = calendar;
        this.Text = title;
        originalSizeItem.Checked = false;
        fitToPageItem.Checked = false;
        // When custom icons are used, the whole toolbar image list is replaced. The fixed indices
        // assigned below (0 through 13) are then looked up in the custom list, so its images must
        // follow the same order as the built-in one.
        if (calendar.PrintOptions.UseCustomPreviewIcons) {
            toolStrip.ImageList = calendar.PrintOptions.CustomPreviewIcons;
        } else {
            toolStrip.ImageList = imageList;
        }
        printButton.ImageIndex = 0;
        zoomButton.ImageIndex = 1;
        onePageButton.ImageIndex = 2;
        twoPagesButton.ImageIndex = 3;
        threePagesButton.ImageIndex = 4;
        fourPagesButton.ImageIndex = 5;
        sixPagesButton.ImageIndex = 6;
        firstPageButton.ImageIndex = 7;
        prevPageButton.ImageIndex = 8;
        nextPageButton.ImageIndex = 9;
        lastPageButton.ImageIndex = 10;
        scaleButton.ImageIndex = 13;
        orientationButton.ImageIndex = PortraitImageIndex;
        // Each lookup writes into this variable, but a control is updated only when TryGetValue
        // returns true. Keys with no custom entry leave the designer's default text in place.
        string text = "";
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.Print, out text)) {
            printButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.Zoom, out text)) {
            zoomButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.OnePage, out text)) {
            onePageButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.TwoPages, out text)) {
            twoPagesButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.ThreePages, out text)) {
            threePagesButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.FourPages, out text)) {
            fourPagesButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.SixPages, out text)) {
            sixPagesButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.FirstPage, out text)) {
            firstPageButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.PrevPage, out text)) {
            prevPageButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.NextPage, out text)) {
            nextPageButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.LastPage, out text)) {
            lastPageButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.Scale, out text)) {
            scaleButton.ToolTipText = text;
        }
        // The initial tooltip uses the Portrait text. SetLandscape overwrites both the tooltip and
        // the image as soon as Document is assigned.
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.Portrait, out text)) {
            orientationButton.ToolTipText = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.Auto, out text)) {
            zoomAutoItem.Text = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.OriginalSize, out text)) {
            originalSizeItem.Text = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.FitToPage, out text)) {
            fitToPageItem.Text = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.HalveSize, out text)) {
            halveSizeItem.Text = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.DoubleSize, out text)) {
            doubleSizeItem.Text = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.DecreaseSize, out text)) {
            decreaseSizeItem.Text = text;
        }
        if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.IncreaseSize, out text)) {
            increaseSizeItem.Text = text;
        }
        // The starting checkmark comes from FitToPage alone: Original size is checked whenever
        // fit-to-page is off. Scale is not consulted here, unlike UpdateScaleChecks.
        if (this.calendar.PrintOptions.FitToPage) {
            fitToPageItem.Checked = true;
            return;
        }
        originalSizeItem.Checked = true;
    }
    /// <summary>
    /// Makes the zoom menu behave like a radio group by clearing every zoom item and then checking
    /// the chosen one. A zoom of 0 means automatic fit; any positive value is an explicit factor,
    /// for example 0.75 for 75%.
    /// </summary>
    private void SetZoom(double zoom, System.Windows.Forms.ToolStripMenuItem item) {
        zoomAutoItem.Checked = false;
        zoom500Item.Checked = false;
        zoom200Item.Checked = false;
        zoom150Item.Checked = false;
        zoom100Item.Checked = false;
        zoom75Item.Checked = false;
        zoom50Item.Checked = false;
        zoom25Item.Checked = false;
        zoom10Item.Checked = false;
        item.Checked = true;
        // AutoZoom is switched off before Zoom is assigned for positive values. A zero zoom turns
        // auto mode on and leaves the previous Zoom value untouched.
        previewControl.AutoZoom = zoom == 0d;
        if (zoom > 0d) {
            previewControl.Zoom = zoom;
        }
    }
    private void OnZoom10Click(object sender, System.EventArgs e) {
        // The clicked menu item arrives as sender, so the item that gets checked is whichever one
        // raised the event.
        SetZoom(0.1, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoom25Click(object sender, System.EventArgs e) {
        SetZoom(0.25, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoom50Click(object sender, System.EventArgs e) {
        SetZoom(0.5, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoom75Click(object sender, System.EventArgs e) {
        SetZoom(0.75, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoom100Click(object sender, System.EventArgs e) {
        SetZoom(1d, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoom150Click(object sender, System.EventArgs e) {
        SetZoom(1.5, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoom200Click(object sender, System.EventArgs e) {
        SetZoom(2d, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoom500Click(object sender, System.EventArgs e) {
        SetZoom(5d, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    private void OnZoomAutoClick(object sender, System.EventArgs e) {
        SetZoom(0d, sender as System.Windows.Forms.ToolStripMenuItem);
    }
    /// <summary>
    /// Keeps three things in step: the stored option, the document's default page settings and the
    /// toggle button's image and tooltip. Custom texts take priority over the built-in resource
    /// strings.
    /// </summary>
    private void SetLandscape(bool landscape) {
        System.Drawing.Printing.PrintDocument document = previewControl.Document;
        calendar.PrintOptions.Landscape = landscape;
        document.DefaultPageSettings.Landscape = landscape;
        if (landscape) {
            string portraitText = "";
            if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.Portrait, out portraitText)) {
                orientationButton.ToolTipText = portraitText;
            } else {
                orientationButton.ToolTipText = StringResources.GetString(18308);
            }
            orientationButton.ImageIndex = PortraitImageIndex;
        } else {
            string landscapeText = "";
            if (calendar.PrintOptions.CustomPreviewTexts.TryGetValue(IxvoTran.Scheduling.WinForms.PreviewTextKey.Landscape, out landscapeText)) {
                orientationButton.ToolTipText = landscapeText;
            } else {
                orientationButton.ToolTipText = StringResources.GetString(18343);
            }
            orientationButton.ImageIndex = LandscapeImageIndex;
        }
        // The preview caches rendered pages, so it must be invalidated before the new orientation
        // appears.
        previewControl.InvalidatePreview();
    }
    /// <summary>
    /// Both scale items are cleared first. Fit to page wins when it is set. Otherwise Original size
    /// is checked only for an exact scale of 1, so after halving, doubling or stepping, neither
    /// item stays checked.
    /// </summary>
    private void UpdateScaleChecks() {
        originalSizeItem.Checked = false;
        fitToPageItem.Checked = false;
        if (calendar.PrintOptions.FitToPage) {
            fitToPageItem.Checked = true;
            return;
        }
        if (calendar.PrintOptions.Scale == 1f) {
            originalSizeItem.Checked = true;
        }
    }
    /// <summary>
    /// Builds the title from DocumentName, not from the title passed to the constructor, and adds a
    /// suffix only when fit-to-page is on or the scale is not 1. The percentage is truncated to an
    /// int: a scale of 0.75 gives 75, and 2 gives 200.
    /// </summary>
    private void UpdateTitle() {
        string title = calendar.PrintOptions.DocumentName;
        if (calendar.PrintOptions.FitToPage) {
            title += StringResources.GetString(18349);
        } else if (calendar.PrintOptions.Scale != 1f) {
            int percent = (int)(calendar.PrintOptions.Scale * 100f);
            title = title + StringResources.GetString(18240) + percent.ToString() + StringResources.GetString(18253);
        }
        this.Text = title;
    }
    /// <summary>
    /// Stores the flag and then refreshes the preview, the checkmarks and the title.
    /// UpdateScaleChecks and UpdateTitle read the options, so they must run after the assignment.
    /// </summary>
    private void SetFitToPage(bool fitToPage) {
        calendar.PrintOptions.FitToPage = fitToPage;
        previewControl.InvalidatePreview();
        UpdateScaleChecks();
        UpdateTitle();
    }
    private void OnPrintClick(object sender, System.EventArgs e) {
        // Prints through the same document the preview renders, which already carries the
        // orientation set by SetLandscape.
        previewControl.Document.Print();
    }
    private void OnZoomButtonClick(object sender, System.EventArgs e) {
        // Clicking the main part of the zoom split button, rather than its menu, always returns to
        // automatic zoom.
        SetZoom(0d, zoomAutoItem);
    }
    private void OnOnePageClick(object sender, System.EventArgs e) {
        // The preview grid is Columns by Rows: one page here, 2 by 1 for two pages, 3 by 1 for
        // three, 2 by 2 for four and 3 by 2 for six.
        previewControl.Columns = 1;
        previewControl.Rows = 1;
    }
    private void OnTwoPagesClick(object sender, System.EventArgs e) {
        previewControl.Columns = 2;
        previewControl.Rows = 1;
    }
    private void OnThreePagesClick(object sender, System.EventArgs e) {
        previewControl.Columns = 3;
        previewControl.Rows = 1;
    }
    private void OnFourPagesClick(object sender, System.EventArgs e) {
        previewControl.Columns = 2;
        previewControl.Rows = 2;
    }
    private void OnSixPagesClick(object sender, System.EventArgs e) {
        previewControl.Columns = 3;
        previewControl.Rows = 2;
    }
    private void OnFirstPageClick(object sender, System.EventArgs e) {
        previewControl.StartPage = 0;
        // StartPage is zero-based, while the read-only page box shows it one-based.
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
    }
    private void OnPrevPageClick(object sender, System.EventArgs e) {
        // The guard stops at the first page, so StartPage is never decremented below zero.
        if (previewControl.StartPage > 0) {
            previewControl.StartPage -= 1;
            pageTextBox.Text = (previewControl.StartPage + 1).ToString();
        }
    }
    private void OnNextPageClick(object sender, System.EventArgs e) {
        // The previous start page is kept so it can be restored if the control rejects the new
        // value with ArgumentOutOfRangeException. The page box is written only after the
        // assignment succeeds.
        int startPage = previewControl.StartPage;
        try {
            previewControl.StartPage += 1;
            pageTextBox.Text = (previewControl.StartPage + 1).ToString();
        } catch (System.ArgumentOutOfRangeException) {
            previewControl.StartPage = startPage;
        }
    }
    private void OnLastPageClick(object sender, System.EventArgs e) {
        int startPage = previewControl.StartPage;
        try {
            // Asks for the largest possible page and leaves the clamping to the control. The page
            // box shows the value read back from StartPage, not the value assigned.
            previewControl.StartPage = int.MaxValue;
            pageTextBox.Text = (previewControl.StartPage + 1).ToString();
        } catch (System.ArgumentOutOfRangeException) {
            previewControl.StartPage = startPage;
        }
    }
    private void OnScaleButtonClick(object sender, System.EventArgs e) {
        // The main part of the scale split button only turns fit-to-page off and keeps the current
        // Scale.
        SetFitToPage(false);
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
    }
    private void OnOrientationClick(object sender, System.EventArgs e) {
        SetLandscape(!calendar.PrintOptions.Landscape);
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
    }
    protected override void OnLoad(System.EventArgs e) {
        base.OnLoad(e);
        // Automatic zoom is applied once the form has loaded, overriding the fixed zoom of 1 set
        // in InitializeComponent.
        SetZoom(0d, zoomAutoItem);
    }
    private void OnOriginalSizeClick(object sender, System.EventArgs e) {
        // Scale is reset before SetFitToPage runs, so the checkmark and title it refreshes already
        // show original size.
        calendar.PrintOptions.Scale = 1f;
        SetFitToPage(false);
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
    }
    private void OnFitToPageClick(object sender, System.EventArgs e) {
        SetFitToPage(true);
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
    }
    /// <summary>
    /// Halves the scale with a floor of 0.1: 0.3 becomes 0.15, and 0.15 would become 0.075, which
    /// is raised to 0.1. This handler and the three stepping handlers below leave FitToPage
    /// unchanged, so while fit-to-page is on, the checkmarks and title keep showing fit to page.
    /// </summary>
    private void OnHalveSizeClick(object sender, System.EventArgs e) {
        float scale = calendar.PrintOptions.Scale;
        scale /= 2f;
        if (scale < 0.1f) {
            scale = 0.1f;
        }
        calendar.PrintOptions.Scale = scale;
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
        previewControl.InvalidatePreview();
        UpdateScaleChecks();
        UpdateTitle();
    }
    private void OnDoubleSizeClick(object sender, System.EventArgs e) {
        float scale = calendar.PrintOptions.Scale;
        // Doubling is capped at 10: 6 becomes 12, which is clamped to 10.
        scale *= 2f;
        if (scale > 10f) {
            scale = 10f;
        }
        calendar.PrintOptions.Scale = scale;
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
        previewControl.InvalidatePreview();
        UpdateScaleChecks();
        UpdateTitle();
    }
    private void OnDecreaseSizeClick(object sender, System.EventArgs e) {
        float scale = calendar.PrintOptions.Scale;
        // Steps down by 0.1 with the same floor of 0.1, so repeated clicks stop at 10%.
        scale -= 0.1f;
        if (scale < 0.1f) {
            scale = 0.1f;
        }
        calendar.PrintOptions.Scale = scale;
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
        previewControl.InvalidatePreview();
        UpdateScaleChecks();
        UpdateTitle();
    }
    private void OnIncreaseSizeClick(object sender, System.EventArgs e) {
        float scale = calendar.PrintOptions.Scale;
        // Steps up by 0.1 with the same ceiling of 10 that doubling uses.
        scale += 0.1f;
        if (scale > 10f) {
            scale = 10f;
        }
        calendar.PrintOptions.Scale = scale;
        previewControl.StartPage = 0;
        pageTextBox.Text = (previewControl.StartPage + 1).ToString();
        previewControl.InvalidatePreview();
        UpdateScaleChecks();
        UpdateTitle();
    }
    public System.Drawing.Printing.PrintDocument Document {
        get {
            return previewControl.Document;
        }
        set {
            // The new document receives the orientation stored in PrintOptions, and the toggle
            // button's image and tooltip are synced to it. The assignment must come first because
            // SetLandscape reads previewControl.Document.
            previewControl.Document = value;
            SetLandscape(calendar.PrintOptions.Landscape);
        }
    }
    public bool UseAntiAlias {
        get {
            return previewControl.UseAntiAlias;
        }
        set {
            previewControl.UseAntiAlias = value;
        }
    }
    /// <summary>
    /// Disposes the designer container, which owns the image list, when called from Dispose rather
    /// than a finalizer.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing) {
            if (components != null) {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Builds the toolbar in this order: print, zoom, page-grid buttons, navigation around the
    /// read-only page box, then scale and orientation. It loads each button's image from the form's
    /// resources and hooks every click to its handler. Automatic zoom starts checked in the menu
    /// while the preview itself starts at a fixed zoom of 1 until OnLoad runs.
    /// </summary>
    private void InitializeComponent() {
        components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewForm));
        imageList = new System.Windows.Forms.ImageList(components);
        previewControl = new System.Windows.Forms.PrintPreviewControl();
        toolStrip = new System.Windows.Forms.ToolStrip();
        printButton = new System.Windows.Forms.ToolStripButton();
        zoomButton = new System.Windows.Forms.ToolStripSplitButton();
        zoomAutoItem = new System.Windows.Forms.ToolStripMenuItem();
        zoom500Item = new System.Windows.Forms.ToolStripMenuItem();
        zoom200Item = new System.Windows.Forms.ToolStripMenuItem();
        zoom150Item = new System.Windows.Forms.ToolStripMenuItem();
        zoom100Item = new System.Windows.Forms.ToolStripMenuItem();
        zoom75Item = new System.Windows.Forms.ToolStripMenuItem();
        zoom50Item = new System.Windows.Forms.ToolStripMenuItem();
        zoom25Item = new System.Windows.Forms.ToolStripMenuItem();
        zoom10Item = new System.Windows.Forms.ToolStripMenuItem();
        separator1 = new System.Windows.Forms.ToolStripSeparator();
        onePageButton = new System.Windows.Forms.ToolStripButton();
        twoPagesButton = new System.Windows.Forms.ToolStripButton();
        threePagesButton = new System.Windows.Forms.ToolStripButton();
        fourPagesButton = new System.Windows.Forms.ToolStripButton();
        sixPagesButton = new System.Windows.Forms.ToolStripButton();
        separator2 = new System.Windows.Forms.ToolStripSeparator();
        firstPageButton = new System.Windows.Forms.ToolStripButton();
        prevPageButton = new System.Windows.Forms.ToolStripButton();
        pageTextBox = new System.Windows.Forms.ToolStripTextBox();
        nextPageButton = new System.Windows.Forms.ToolStripButton();
        lastPageButton = new System.Windows.Forms.ToolStripButton();
        separator3 = new System.Windows.Forms.ToolStripSeparator();
        scaleButton = new System.Windows.Forms.ToolStripSplitButton();
        originalSizeItem = new System.Windows.Forms.ToolStripMenuItem();
        fitToPageItem = new System.Windows.Forms.ToolStripMenuItem();
        scaleSeparator = new System.Windows.Forms.ToolStripSeparator();
        halveSizeItem = new System.Windows.Forms.ToolStripMenuItem();
        doubleSizeItem = new System.Windows.Forms.ToolStripMenuItem();
        decreaseSizeItem = new System.Windows.Forms.ToolStripMenuItem();
        increaseSizeItem = new System.Windows.Forms.ToolStripMenuItem();
        orientationButton = new System.Windows.Forms.ToolStripButton();
        toolStrip.SuspendLayout();
        base.SuspendLayout();
        imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject(StringResources.GetString(18250));
        imageList.TransparentColor = System.Drawing.Color.FromArgb(212, 208, 200);
        imageList.Images.SetKeyName(0, "");
        imageList.Images.SetKeyName(1, "");
        imageList.Images.SetKeyName(2, "");
        imageList.Images.SetKeyName(3, "");
        imageList.Images.SetKeyName(4, "");
        imageList.Images.SetKeyName(5, "");
        imageList.Images.SetKeyName(6, "");
        imageList.Images.SetKeyName(7, "");
        imageList.Images.SetKeyName(8, "");
        imageList.Images.SetKeyName(9, "");
        imageList.Images.SetKeyName(10, "");
        imageList.Images.SetKeyName(11, "");
        imageList.Images.SetKeyName(12, "");
        imageList.Images.SetKeyName(13, "");
        previewControl.AutoZoom = false;
        previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
        previewControl.Location = new System.Drawing.Point(0, 34);
        previewControl.Name = StringResources.GetString(18200);
        previewControl.Size = new System.Drawing.Size(640, 388);
        previewControl.TabIndex = 1;
        previewControl.Zoom = 1d;
        toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[]{printButton, zoomButton, separator1, onePageButton, twoPagesButton, threePagesButton, fourPagesButton, sixPagesButton, separator2, firstPageButton, prevPageButton, pageTextBox, nextPageButton, lastPageButton, separator3, scaleButton, orientationButton});
        toolStrip.Location = new System.Drawing.Point(0, 0);
        toolStrip.Name = StringResources.GetString(18213);
        toolStrip.Size = new System.Drawing.Size(640, 34);
        toolStrip.TabIndex = 0;
        printButton.AutoSize = false;
        printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        printButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(18130));
        printButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        printButton.Name = StringResources.GetString(18169);
        printButton.Size = new System.Drawing.Size(31, 31);
        printButton.ToolTipText = StringResources.GetString(18074);
        printButton.Click += new System.EventHandler(OnPrintClick);
        zoomButton.AutoSize = false;
        zoomButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        zoomButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{zoomAutoItem, zoom500Item, zoom200Item, zoom150Item, zoom100Item, zoom75Item, zoom50Item, zoom25Item, zoom10Item});
        zoomButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(18090));
        zoomButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        zoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        zoomButton.Name = StringResources.GetString(16747);
        zoomButton.Size = new System.Drawing.Size(41, 31);
        zoomButton.ToolTipText = StringResources.GetString(16532);
        zoomButton.ButtonClick += new System.EventHandler(OnZoomButtonClick);
        zoomAutoItem.Checked = true;
        zoomAutoItem.CheckState = System.Windows.Forms.CheckState.Checked;
        zoomAutoItem.Name = StringResources.GetString(16514);
        zoomAutoItem.Size = new System.Drawing.Size(102, 22);
        zoomAutoItem.Text = StringResources.GetString(17366);
        zoomAutoItem.Click += new System.EventHandler(OnZoomAutoClick);
        zoom500Item.Name = StringResources.GetString(17361);
        zoom500Item.Size = new System.Drawing.Size(102, 22);
        zoom500Item.Text = StringResources.GetString(17368);
        zoom500Item.Click += new System.EventHandler(OnZoom500Click);
        zoom200Item.Name = StringResources.GetString(17347);
        zoom200Item.Size = new System.Drawing.Size(102, 22);
        zoom200Item.Text = StringResources.GetString(17354);
        zoom200Item.Click += new System.EventHandler(OnZoom200Click);
        zoom150Item.Name = StringResources.GetString(17397);
        zoom150Item.Size = new System.Drawing.Size(102, 22);
        zoom150Item.Text = StringResources.GetString(17378);
        zoom150Item.Click += new System.EventHandler(OnZoom150Click);
        zoom100Item.Name = StringResources.GetString(17303);
        zoom100Item.Size = new System.Drawing.Size(102, 22);
        zoom100Item.Text = StringResources.GetString(16906);
        zoom100Item.Click += new System.EventHandler(OnZoom100Click);
        zoom75Item.Name = StringResources.GetString(16949);
        zoom75Item.Size = new System.Drawing.Size(102, 22);
        zoom75Item.Text = StringResources.GetString(19804);
        zoom75Item.Click += new System.EventHandler(OnZoom75Click);
        zoom50Item.Name = StringResources.GetString(19743);
        zoom50Item.Size = new System.Drawing.Size(102, 22);
        zoom50Item.Text = StringResources.GetString(20164);
        zoom50Item.Click += new System.EventHandler(OnZoom50Click);
        zoom25Item.Name = StringResources.GetString(20209);
        zoom25Item.Size = new System.Drawing.Size(102, 22);
        zoom25Item.Text = StringResources.GetString(29835);
        zoom25Item.Click += new System.EventHandler(OnZoom25Click);
        zoom10Item.Name = StringResources.GetString(29879);
        zoom10Item.Size = new System.Drawing.Size(102, 22);
        zoom10Item.Text = StringResources.GetString(29858);
        zoom10Item.Click += new System.EventHandler(OnZoom10Click);
        separator1.Name = StringResources.GetString(29766);
        separator1.Size = new System.Drawing.Size(6, 34);
        onePageButton.AutoSize = false;
        onePageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        onePageButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(30680));
        onePageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        onePageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        onePageButton.Name = StringResources.GetString(30621);
        onePageButton.Size = new System.Drawing.Size(31, 31);
        onePageButton.ToolTipText = StringResources.GetString(30644);
        onePageButton.Click += new System.EventHandler(OnOnePageClick);
        twoPagesButton.AutoSize = false;
        twoPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        twoPagesButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(30635));
        twoPagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        twoPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        twoPagesButton.Name = StringResources.GetString(30529);
        twoPagesButton.Size = new System.Drawing.Size(31, 31);
        twoPagesButton.ToolTipText = StringResources.GetString(30561);
        twoPagesButton.Click += new System.EventHandler(OnTwoPagesClick);
        threePagesButton.AutoSize = false;
        threePagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        threePagesButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(30481));
        threePagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        threePagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        threePagesButton.Name = StringResources.GetString(30526);
        threePagesButton.Size = new System.Drawing.Size(31, 31);
        threePagesButton.ToolTipText = StringResources.GetString(30420);
        threePagesButton.Click += new System.EventHandler(OnThreePagesClick);
        fourPagesButton.AutoSize = false;
        fourPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        fourPagesButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(30463));
        fourPagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        fourPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        fourPagesButton.Name = StringResources.GetString(31846);
        fourPagesButton.Size = new System.Drawing.Size(31, 31);
        fourPagesButton.ToolTipText = StringResources.GetString(31749);
        fourPagesButton.Click += new System.EventHandler(OnFourPagesClick);
        sixPagesButton.AutoSize = false;
        sixPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        sixPagesButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(31781));
        sixPagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        sixPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        sixPagesButton.Name = StringResources.GetString(32718);
        sixPagesButton.Size = new System.Drawing.Size(31, 31);
        sixPagesButton.ToolTipText = StringResources.GetString(32661);
        sixPagesButton.Click += new System.EventHandler(OnSixPagesClick);
        separator2.Name = StringResources.GetString(32667);
        separator2.Size = new System.Drawing.Size(6, 34);
        firstPageButton.AutoSize = false;
        firstPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        firstPageButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(32649));
        firstPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        firstPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        firstPageButton.Name = StringResources.GetString(32601);
        firstPageButton.Size = new System.Drawing.Size(31, 31);
        firstPageButton.ToolTipText = StringResources.GetString(32623);
        firstPageButton.Click += new System.EventHandler(OnFirstPageClick);
        prevPageButton.AutoSize = false;
        prevPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        prevPageButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(32574));
        prevPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        prevPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        prevPageButton.Name = StringResources.GetString(32473);
        prevPageButton.Size = new System.Drawing.Size(31, 31);
        prevPageButton.ToolTipText = StringResources.GetString(32490);
        prevPageButton.Click += new System.EventHandler(OnPrevPageClick);
        pageTextBox.BackColor = System.Drawing.SystemColors.MenuBar;
        pageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        pageTextBox.Name = StringResources.GetString(32425);
        pageTextBox.ReadOnly = true;
        pageTextBox.Size = new System.Drawing.Size(30, 34);
        pageTextBox.Text = StringResources.GetString(32329);
        pageTextBox.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        nextPageButton.AutoSize = false;
        nextPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        nextPageButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(32369));
        nextPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        nextPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        nextPageButton.Name = StringResources.GetString(32274);
        nextPageButton.Size = new System.Drawing.Size(31, 31);
        nextPageButton.ToolTipText = StringResources.GetString(31551);
        nextPageButton.Click += new System.EventHandler(OnNextPageClick);
        lastPageButton.AutoSize = false;
        lastPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        lastPageButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(31442));
        lastPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        lastPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        lastPageButton.Name = StringResources.GetString(31481);
        lastPageButton.Size = new System.Drawing.Size(31, 31);
        lastPageButton.ToolTipText = StringResources.GetString(31391);
        lastPageButton.Click += new System.EventHandler(OnLastPageClick);
        separator3.Name = StringResources.GetString(31371);
        separator3.Size = new System.Drawing.Size(6, 34);
        scaleButton.AutoSize = false;
        scaleButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        scaleButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]{originalSizeItem, fitToPageItem, scaleSeparator, halveSizeItem, doubleSizeItem, decreaseSizeItem, increaseSizeItem});
        scaleButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(31395));
        scaleButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        scaleButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        scaleButton.Name = StringResources.GetString(25010);
        scaleButton.Size = new System.Drawing.Size(41, 31);
        scaleButton.ButtonClick += new System.EventHandler(OnScaleButtonClick);
        originalSizeItem.Name = StringResources.GetString(25003);
        originalSizeItem.Size = new System.Drawing.Size(144, 22);
        originalSizeItem.Text = StringResources.GetString(24905);
        originalSizeItem.Click += new System.EventHandler(OnOriginalSizeClick);
        fitToPageItem.Name = StringResources.GetString(24954);
        fitToPageItem.Size = new System.Drawing.Size(144, 22);
        fitToPageItem.Text = StringResources.GetString(25325);
        fitToPageItem.Click += new System.EventHandler(OnFitToPageClick);
        scaleSeparator.Name = StringResources.GetString(25243);
        scaleSeparator.Size = new System.Drawing.Size(141, 6);
        halveSizeItem.Name = StringResources.GetString(25217);
        halveSizeItem.Size = new System.Drawing.Size(144, 22);
        halveSizeItem.Text = StringResources.GetString(25274);
        halveSizeItem.Click += new System.EventHandler(OnHalveSizeClick);
        doubleSizeItem.Name = StringResources.GetString(28320);
        doubleSizeItem.Size = new System.Drawing.Size(144, 22);
        doubleSizeItem.Text = StringResources.GetString(28251);
        doubleSizeItem.Click += new System.EventHandler(OnDoubleSizeClick);
        decreaseSizeItem.Name = StringResources.GetString(28274);
        decreaseSizeItem.Size = new System.Drawing.Size(144, 22);
        decreaseSizeItem.Text = StringResources.GetString(28184);
        decreaseSizeItem.Click += new System.EventHandler(OnDecreaseSizeClick);
        increaseSizeItem.Name = StringResources.GetString(28218);
        increaseSizeItem.Size = new System.Drawing.Size(144, 22);
        increaseSizeItem.Text = StringResources.GetString(28200);
        increaseSizeItem.Click += new System.EventHandler(OnIncreaseSizeClick);
        orientationButton.AutoSize = false;
        orientationButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
        orientationButton.Image = (System.Drawing.Image)resources.GetObject(StringResources.GetString(27097));
        orientationButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        orientationButton.ImageTransparentColor = System.Drawing.Color.Magenta;
        orientationButton.Name = StringResources.GetString(27105);
        orientationButton.Size = new System.Drawing.Size(31, 31);
        orientationButton.Click += new System.EventHandler(OnOrientationClick);
        AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        base.ClientSize = new System.Drawing.Size(640, 422);
        base.Controls.Add(previewControl);
        base.Controls.Add(toolStrip);
        this.MinimumSize = new System.Drawing.Size(584, 392);
        base.Name = StringResources.GetString(27016);
        this.Text = StringResources.GetString(32329);
        toolStrip.ResumeLayout(false);
        toolStrip.PerformLayout();
        base.ResumeLayout(false);
        base.PerformLayout();
    }
}
