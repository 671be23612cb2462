/// <summary>
/// A print preview window that shows a PrintDocument in a PrintPreviewControl under a toolbar for
/// printing, zooming, page grids, paging, fit-to-width and orientation. The constructor reads the
/// report's options to choose the icon list, replace tooltips with custom texts, and set the
/// fit-to-width button, while assigning Document applies the stored orientation to the new
/// document. Every zoom command goes through SetZoom, which keeps exactly one zoom menu item
/// checked. Orientation and fit-to-width clicks write back into report.Options, redraw the preview
/// and return to the first page, keeping the page box in step.
/// </summary>
internal class PrintPreviewForm : System.Windows.Forms.Form
{
	/// <summary>
	/// Orientation icons. SetLandscape shows the icon and tooltip of the orientation a click would
	/// switch to, so landscape mode shows the portrait icon.
	/// </summary>
	private const int PortraitImageIndex = 11;
	private const int LandscapeImageIndex = 12;
	/// <summary>
	/// Shared with the caller: Landscape and AbsoluteColumnWidth in its Options are changed by this
	/// form, and the preview re-renders from them.
	/// </summary>
	private IxvoTran.Scheduling.Reporting.Report report;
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
	private System.Windows.Forms.ToolStripButton previousPageButton;
	private System.Windows.Forms.ToolStripTextBox pageTextBox;
	private System.Windows.Forms.ToolStripButton nextPageButton;
	private System.Windows.Forms.ToolStripButton lastPageButton;
	private System.Windows.Forms.ToolStripSeparator separator3;
	private System.Windows.Forms.ToolStripButton fitToWidthButton;
	private System.Windows.Forms.ToolStripButton orientationButton;
	private System.Windows.Forms.ToolStripMenuItem autoZoomItem;
	private System.Windows.Forms.ToolStripMenuItem zoom500Item;
	private System.Windows.Forms.ToolStripMenuItem zoom200Item;
	private System.Windows.Forms.ToolStripMenuItem zoom150Item;
	private System.Windows.Forms.ToolStripMenuItem zoom100Item;
	private System.Windows.Forms.ToolStripMenuItem zoom75Item;
	private System.Windows.Forms.ToolStripMenuItem zoom50Item;
	private System.Windows.Forms.ToolStripMenuItem zoom25Item;
	private System.Windows.Forms.ToolStripMenuItem zoom10Item;

	public PrintPreviewForm(IxvoTran.Scheduling.Reporting.Report report, string title)
	{
		InitializeComponent();
		this.report = report;
		Text = title;
		// The fit-to-width button's check state is always the inverse of AbsoluteColumnWidth;
		// ToggleAbsoluteColumnWidth keeps the same rule.
		if (this.report.Options.AbsoluteColumnWidth)
		{
			fitToWidthButton.Checked = false;
		}
		else
		{
			fitToWidthButton.Checked = true;
		}

		// The indices assigned below are looked up in whichever list is chosen here, so a custom
		// list needs its images in the same positions.
		if (report.Options.UseCustomPreviewIcons)
		{
			toolStrip.ImageList = report.Options.CustomPreviewIcons;
		}
		else
		{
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
		previousPageButton.ImageIndex = 8;
		nextPageButton.ImageIndex = 9;
		lastPageButton.ImageIndex = 10;
		// Index 13 follows 11 and 12, which are reserved for the two orientation icons.
		fitToWidthButton.ImageIndex = 13;
		// Provisional icon; SetLandscape replaces it once a document is assigned.
		orientationButton.ImageIndex = PortraitImageIndex;

		// Each lookup replaces the designer tooltip only when its key is present; otherwise the
		// designer text stays. The same variable is reused as the out target.
		string text = "";
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.PrintText, out text))
		{
			printButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.ZoomText, out text))
		{
			zoomButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.OneColText, out text))
		{
			onePageButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.TwoColText, out text))
		{
			twoPagesButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.ThreeColText, out text))
		{
			threePagesButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.FourPagesText, out text))
		{
			fourPagesButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.SixPagesText, out text))
		{
			sixPagesButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.FirstPageText, out text))
		{
			firstPageButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.PreviousPageText, out text))
		{
			previousPageButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.NextPageText, out text))
		{
			nextPageButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.LastPageText, out text))
		{
			lastPageButton.ToolTipText = text;
		}
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.FitToWidthText, out text))
		{
			fitToWidthButton.ToolTipText = text;
		}
		// PortraitText is only a starting tooltip; SetLandscape later picks the portrait or
		// landscape text from the current orientation.
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.PortraitText, out text))
		{
			orientationButton.ToolTipText = text;
		}
		// AutoText renames the auto zoom menu item itself, not a tooltip.
		if (report.Options.CustomPreviewTexts.TryGetValue(
			IxvoTran.Scheduling.WinForms.PreviewTextKey.AutoText, out text))
		{
			autoZoomItem.Text = text;
		}
	}

	/// <summary>
	/// A zoom of 0 means auto zoom: SetZoom(0, autoZoomItem) sets AutoZoom true and leaves Zoom
	/// unchanged, while SetZoom(0.5, zoom50Item) sets AutoZoom false and Zoom 0.5. All nine items
	/// are unchecked first, so only the passed item ends up checked.
	/// </summary>
	private void SetZoom(double zoom, System.Windows.Forms.ToolStripMenuItem item)
	{
		autoZoomItem.Checked = false;
		zoom500Item.Checked = false;
		zoom200Item.Checked = false;
		zoom150Item.Checked = false;
		zoom100Item.Checked = false;
		zoom75Item.Checked = false;
		zoom50Item.Checked = false;
		zoom25Item.Checked = false;
		zoom10Item.Checked = false;
		item.Checked = true;
		// A negative value would turn auto zoom off without changing Zoom.
		previewControl.AutoZoom = (zoom == 0);
		if (zoom > 0)
		{
			previewControl.Zoom = zoom;
		}
	}

	private void OnZoom10Click(object sender, System.EventArgs e)
	{
		SetZoom(0.1, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnZoom25Click(object sender, System.EventArgs e)
	{
		SetZoom(0.25, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnZoom50Click(object sender, System.EventArgs e)
	{
		SetZoom(0.5, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnZoom75Click(object sender, System.EventArgs e)
	{
		SetZoom(0.75, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnZoom100Click(object sender, System.EventArgs e)
	{
		SetZoom(1, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnZoom150Click(object sender, System.EventArgs e)
	{
		SetZoom(1.5, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnZoom200Click(object sender, System.EventArgs e)
	{
		SetZoom(2, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnZoom500Click(object sender, System.EventArgs e)
	{
		SetZoom(5, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	private void OnAutoZoomClick(object sender, System.EventArgs e)
	{
		SetZoom(0, sender as System.Windows.Forms.ToolStripMenuItem);
	}

	/// <summary>
	/// Writes the orientation to both the report options and the document's default page settings,
	/// so later renders and prints agree. It then sets the button to offer the opposite
	/// orientation, falling back to built-in strings when no custom text exists.
	/// </summary>
	private void SetLandscape(bool landscape)
	{
		System.Drawing.Printing.PrintDocument document = previewControl.Document;
		report.Options.Landscape = landscape;
		document.DefaultPageSettings.Landscape = landscape;

		if (landscape)
		{
			string portraitText = "";
			if (report.Options.CustomPreviewTexts.TryGetValue(
				IxvoTran.Scheduling.WinForms.PreviewTextKey.PortraitText, out portraitText))
			{
				orientationButton.ToolTipText = portraitText;
			}
			else
			{
				orientationButton.ToolTipText = StringLookup.GetString(29935);
			}
			orientationButton.ImageIndex = PortraitImageIndex;
		}
		else
		{
			string landscapeText = "";
			if (report.Options.CustomPreviewTexts.TryGetValue(
				IxvoTran.Scheduling.WinForms.PreviewTextKey.LandscapeText, out landscapeText))
			{
				orientationButton.ToolTipText = landscapeText;
			}
			else
			{
				orientationButton.ToolTipText = StringLookup.GetString(30423);
			}
			orientationButton.ImageIndex = LandscapeImageIndex;
		}
		// Forces the preview to regenerate its pages with the new page settings.
		previewControl.InvalidatePreview();
	}

	/// <summary>
	/// Flips the stored width mode, keeps the button's inverse check state, and re-renders so page
	/// breaks reflect the new width.
	/// </summary>
	private void ToggleAbsoluteColumnWidth()
	{
		report.Options.AbsoluteColumnWidth = !report.Options.AbsoluteColumnWidth;

		if (report.Options.AbsoluteColumnWidth)
		{
			fitToWidthButton.Checked = false;
		}
		else
		{
			fitToWidthButton.Checked = true;
		}
		
		previewControl.InvalidatePreview();
	}

	private void OnPrintClick(object sender, System.EventArgs e)
	{
		previewControl.Document.Print();
	}

	private void OnZoomButtonClick(object sender, System.EventArgs e)
	{
		SetZoom(0, autoZoomItem);
	}

	private void OnOnePageClick(object sender, System.EventArgs e)
	{
		previewControl.Columns = 1;
		previewControl.Rows = 1;
	}

	private void OnTwoPagesClick(object sender, System.EventArgs e)
	{
		previewControl.Columns = 2;
		previewControl.Rows = 1;
	}

	private void OnThreePagesClick(object sender, System.EventArgs e)
	{
		previewControl.Columns = 3;
		previewControl.Rows = 1;
	}

	private void OnFourPagesClick(object sender, System.EventArgs e)
	{
		previewControl.Columns = 2;
		previewControl.Rows = 2;
	}

	private void OnSixPagesClick(object sender, System.EventArgs e)
	{
		previewControl.Columns = 3;
		previewControl.Rows = 2;
	}

	private void OnFirstPageClick(object sender, System.EventArgs e)
	{
		previewControl.StartPage = 0;
		// The text box shows a 1-based page number, while StartPage is 0-based.
		pageTextBox.Text = (previewControl.StartPage + 1).ToString();
	}

	private void OnPreviousPageClick(object sender, System.EventArgs e)
	{
		// The guard keeps StartPage from going below 0.
		if (previewControl.StartPage > 0)
		{
			previewControl.StartPage -= 1;
			pageTextBox.Text = (previewControl.StartPage + 1).ToString();
		}
	}

	private void OnNextPageClick(object sender, System.EventArgs e)
	{
		// The current page is saved so that, if the control rejects the new value with
		// ArgumentOutOfRangeException, the view is put back where it was.
		int startPage = previewControl.StartPage;
		try
		{
			previewControl.StartPage += 1;
			pageTextBox.Text = (previewControl.StartPage + 1).ToString();
		}
		catch (System.ArgumentOutOfRangeException)
		{
			previewControl.StartPage = startPage;
		}
	}

	private void OnLastPageClick(object sender, System.EventArgs e)
	{
		int startPage = previewControl.StartPage;
		try
		{
			// Int32.MaxValue asks for the furthest start page; the text box reads back the
			// StartPage the control actually holds, not MaxValue.
			previewControl.StartPage = System.Int32.MaxValue;
			pageTextBox.Text = (previewControl.StartPage + 1).ToString();
		}
		catch (System.ArgumentOutOfRangeException)
		{
			previewControl.StartPage = startPage;
		}
	}

	private void OnFitToWidthClick(object sender, System.EventArgs e)
	{
		ToggleAbsoluteColumnWidth();
		// Changing the width mode can change the page count, so the view returns to page 1.
		previewControl.StartPage = 0;
		pageTextBox.Text = (previewControl.StartPage + 1).ToString();
	}

	private void OnOrientationClick(object sender, System.EventArgs e)
	{
		// Toggles from the stored option rather than the button state, so the report remains the
		// source of truth.
		SetLandscape(!report.Options.Landscape);
		previewControl.StartPage = 0;
		pageTextBox.Text = (previewControl.StartPage + 1).ToString();
	}

	protected override void OnLoad(System.EventArgs e)
	{
		base.OnLoad(e);
		// Auto zoom replaces the designer's fixed Zoom of 1 once the form loads.
		SetZoom(0, autoZoomItem);
	}

	public System.Drawing.Printing.PrintDocument Document
	{
		get
		{
			return previewControl.Document;
		}

		set
		{
			// Each newly assigned document receives the report's stored orientation and an updated
			// orientation button; the constructor must have set report first.
			previewControl.Document = value;
			SetLandscape(report.Options.Landscape);
		}
	}

	public bool UseAntiAlias
	{
		get
		{
			return previewControl.UseAntiAlias;
		}

		set
		{
			previewControl.UseAntiAlias = value;
		}
	}

	protected override void Dispose(bool disposing)
	{
		// Only on explicit disposal are the designer-owned components, such as the image list,
		// released.
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	#region Windows Form Designer generated code

	/// <summary>
	/// Designer layout: creates the preview control, toolbar, zoom drop-down and click handlers,
	/// and gives each button a resource image. The constructor later sets ImageIndex against the
	/// strip's ImageList, and previewControl is added before toolStrip so that its fill docking
	/// leaves room for the strip.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewForm));
		imageList = new System.Windows.Forms.ImageList(components);
		previewControl = new System.Windows.Forms.PrintPreviewControl();
		toolStrip = new System.Windows.Forms.ToolStrip();
		printButton = new System.Windows.Forms.ToolStripButton();
		zoomButton = new System.Windows.Forms.ToolStripSplitButton();
		autoZoomItem = new System.Windows.Forms.ToolStripMenuItem();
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
		previousPageButton = new System.Windows.Forms.ToolStripButton();
		pageTextBox = new System.Windows.Forms.ToolStripTextBox();
		nextPageButton = new System.Windows.Forms.ToolStripButton();
		lastPageButton = new System.Windows.Forms.ToolStripButton();
		separator3 = new System.Windows.Forms.ToolStripSeparator();
		fitToWidthButton = new System.Windows.Forms.ToolStripButton();
		orientationButton = new System.Windows.Forms.ToolStripButton();
		toolStrip.SuspendLayout();
		SuspendLayout();
		// 
		// imageList
		// 
		imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject(StringLookup.GetString(30367))));
		imageList.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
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
		// 
		// previewControl
		// 
		previewControl.AutoZoom = false;
		previewControl.Dock = System.Windows.Forms.DockStyle.Fill;
		previewControl.Location = new System.Drawing.Point(0, 34);
		previewControl.Name = StringLookup.GetString(30392);
		previewControl.Size = new System.Drawing.Size(640, 388);
		previewControl.TabIndex = 12;
		previewControl.Zoom = 1;
		// 
		// toolStrip
		// 
		toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        printButton,
        zoomButton,
        separator1,
        onePageButton,
        twoPagesButton,
        threePagesButton,
        fourPagesButton,
        sixPagesButton,
        separator2,
        firstPageButton,
        previousPageButton,
        pageTextBox,
        nextPageButton,
        lastPageButton,
        separator3,
        fitToWidthButton,
        orientationButton});
		toolStrip.Location = new System.Drawing.Point(0, 0);
		toolStrip.Name = StringLookup.GetString(30557);
		toolStrip.Size = new System.Drawing.Size(640, 34);
		toolStrip.TabIndex = 0;
		// 
		// printButton
		// 
		printButton.AutoSize = false;
		printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		printButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(30574))));
		printButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		printButton.Name = StringLookup.GetString(30580);
		printButton.Size = new System.Drawing.Size(31, 31);
		printButton.ToolTipText = StringLookup.GetString(30483);
		printButton.Click += new System.EventHandler(this.OnPrintClick);
		// 
		// zoomButton
		// 
		zoomButton.AutoSize = false;
		zoomButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		zoomButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        autoZoomItem,
        zoom500Item,
        zoom200Item,
        zoom150Item,
        zoom100Item,
        zoom75Item,
        zoom50Item,
        zoom25Item,
        zoom10Item});
		zoomButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(30526))));
		zoomButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		zoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		zoomButton.Name = StringLookup.GetString(30659);
		zoomButton.Size = new System.Drawing.Size(41, 31);
		zoomButton.ToolTipText = StringLookup.GetString(30698);
		zoomButton.ButtonClick += new System.EventHandler(this.OnZoomButtonClick);
		// 
		// autoZoomItem
		// 
		autoZoomItem.Checked = true;
		autoZoomItem.CheckState = System.Windows.Forms.CheckState.Checked;
		autoZoomItem.Name = StringLookup.GetString(30695);
		autoZoomItem.Size = new System.Drawing.Size(102, 22);
		autoZoomItem.Text = StringLookup.GetString(30717);
		autoZoomItem.Click += new System.EventHandler(this.OnAutoZoomClick);
		// 
		// zoom500Item
		// 
		zoom500Item.Name = StringLookup.GetString(30710);
		zoom500Item.Size = new System.Drawing.Size(102, 22);
		zoom500Item.Text = StringLookup.GetString(30607);
		zoom500Item.Click += new System.EventHandler(this.OnZoom500Click);
		// 
		// zoom200Item
		// 
		zoom200Item.Name = StringLookup.GetString(28684);
		zoom200Item.Size = new System.Drawing.Size(102, 22);
		zoom200Item.Text = StringLookup.GetString(28677);
		zoom200Item.Click += new System.EventHandler(this.OnZoom200Click);
		// 
		// zoom150Item
		// 
		zoom150Item.Name = StringLookup.GetString(28702);
		zoom150Item.Size = new System.Drawing.Size(102, 22);
		zoom150Item.Text = StringLookup.GetString(28695);
		zoom150Item.Click += new System.EventHandler(this.OnZoom150Click);
		// 
		// zoom100Item
		// 
		zoom100Item.Name = StringLookup.GetString(28688);
		zoom100Item.Size = new System.Drawing.Size(102, 22);
		zoom100Item.Text = StringLookup.GetString(28713);
		zoom100Item.Click += new System.EventHandler(this.OnZoom100Click);
		// 
		// zoom75Item
		// 
		zoom75Item.Name = StringLookup.GetString(28706);
		zoom75Item.Size = new System.Drawing.Size(102, 22);
		zoom75Item.Text = StringLookup.GetString(28730);
		zoom75Item.Click += new System.EventHandler(this.OnZoom75Click);
		// 
		// zoom50Item
		// 
		zoom50Item.Name = StringLookup.GetString(28726);
		zoom50Item.Size = new System.Drawing.Size(102, 22);
		zoom50Item.Text = StringLookup.GetString(28878);
		zoom50Item.Click += new System.EventHandler(this.OnZoom50Click);
		// 
		// zoom25Item
		// 
		zoom25Item.Name = StringLookup.GetString(28874);
		zoom25Item.Size = new System.Drawing.Size(102, 22);
		zoom25Item.Text = StringLookup.GetString(28866);
		zoom25Item.Click += new System.EventHandler(this.OnZoom25Click);
		// 
		// zoom10Item
		// 
		zoom10Item.Name = StringLookup.GetString(28894);
		zoom10Item.Size = new System.Drawing.Size(102, 22);
		zoom10Item.Text = StringLookup.GetString(28886);
		zoom10Item.Click += new System.EventHandler(this.OnZoom10Click);
		// 
		// separator1
		// 
		separator1.Name = StringLookup.GetString(28882);
		separator1.Size = new System.Drawing.Size(6, 34);
		// 
		// onePageButton
		// 
		onePageButton.AutoSize = false;
		onePageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		onePageButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(28903))));
		onePageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		onePageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		onePageButton.Name = StringLookup.GetString(28812);
		onePageButton.Size = new System.Drawing.Size(31, 31);
		onePageButton.ToolTipText = StringLookup.GetString(28827);
		onePageButton.Click += new System.EventHandler(this.OnOnePageClick);
		// 
		// twoPagesButton
		// 
		twoPagesButton.AutoSize = false;
		twoPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		twoPagesButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(28816))));
		twoPagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		twoPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		twoPagesButton.Name = StringLookup.GetString(28854);
		twoPagesButton.Size = new System.Drawing.Size(31, 31);
		twoPagesButton.ToolTipText = StringLookup.GetString(28994);
		twoPagesButton.Click += new System.EventHandler(this.OnTwoPagesClick);
		// 
		// threePagesButton
		// 
		threePagesButton.AutoSize = false;
		threePagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		threePagesButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29016))));
		threePagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		threePagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		threePagesButton.Name = StringLookup.GetString(28943);
		threePagesButton.Size = new System.Drawing.Size(31, 31);
		threePagesButton.ToolTipText = StringLookup.GetString(28966);
		threePagesButton.Click += new System.EventHandler(this.OnThreePagesClick);
		// 
		// fourPagesButton
		// 
		fourPagesButton.AutoSize = false;
		fourPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		fourPagesButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(28980))));
		fourPagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		fourPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		fourPagesButton.Name = StringLookup.GetString(29162);
		fourPagesButton.Size = new System.Drawing.Size(31, 31);
		fourPagesButton.ToolTipText = StringLookup.GetString(29175);
		fourPagesButton.Click += new System.EventHandler(this.OnFourPagesClick);
		// 
		// sixPagesButton
		// 
		sixPagesButton.AutoSize = false;
		sixPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		sixPagesButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29066))));
		sixPagesButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		sixPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		sixPagesButton.Name = StringLookup.GetString(29072);
		sixPagesButton.Size = new System.Drawing.Size(31, 31);
		sixPagesButton.ToolTipText = StringLookup.GetString(29106);
		sixPagesButton.Click += new System.EventHandler(this.OnSixPagesClick);
		// 
		// separator2
		// 
		separator2.Name = StringLookup.GetString(29256);
		separator2.Size = new System.Drawing.Size(6, 34);
		// 
		// firstPageButton
		// 
		firstPageButton.AutoSize = false;
		firstPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		firstPageButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29277))));
		firstPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		firstPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		firstPageButton.Name = StringLookup.GetString(29280);
		firstPageButton.Size = new System.Drawing.Size(31, 31);
		firstPageButton.ToolTipText = StringLookup.GetString(29197);
		firstPageButton.Click += new System.EventHandler(this.OnFirstPageClick);
		// 
		// previousPageButton
		// 
		previousPageButton.AutoSize = false;
		previousPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		previousPageButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29184))));
		previousPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		previousPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		previousPageButton.Name = StringLookup.GetString(29238);
		previousPageButton.Size = new System.Drawing.Size(31, 31);
		previousPageButton.ToolTipText = StringLookup.GetString(29414);
		previousPageButton.Click += new System.EventHandler(this.OnPreviousPageClick);
		// 
		// pageTextBox
		// 
		pageTextBox.BackColor = System.Drawing.SystemColors.MenuBar;
		pageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		pageTextBox.Name = StringLookup.GetString(29432);
		pageTextBox.ReadOnly = true;
		pageTextBox.Size = new System.Drawing.Size(30, 34);
		pageTextBox.Text = StringLookup.GetString(29327);
		pageTextBox.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// nextPageButton
		// 
		nextPageButton.AutoSize = false;
		nextPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		nextPageButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29325))));
		nextPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		nextPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		nextPageButton.Name = StringLookup.GetString(29331);
		nextPageButton.Size = new System.Drawing.Size(31, 31);
		nextPageButton.ToolTipText = StringLookup.GetString(29375);
		nextPageButton.Click += new System.EventHandler(this.OnNextPageClick);
		// 
		// lastPageButton
		// 
		lastPageButton.AutoSize = false;
		lastPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		lastPageButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29365))));
		lastPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		lastPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		lastPageButton.Name = StringLookup.GetString(29531);
		lastPageButton.Size = new System.Drawing.Size(31, 31);
		lastPageButton.ToolTipText = StringLookup.GetString(29543);
		lastPageButton.Click += new System.EventHandler(this.OnLastPageClick);
		// 
		// separator3
		// 
		separator3.Name = StringLookup.GetString(29565);
		separator3.Size = new System.Drawing.Size(6, 34);
		// 
		// fitToWidthButton
		// 
		fitToWidthButton.AutoSize = false;
		fitToWidthButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		fitToWidthButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29454))));
		fitToWidthButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		fitToWidthButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		fitToWidthButton.Name = StringLookup.GetString(29467);
		fitToWidthButton.Size = new System.Drawing.Size(31, 31);
		fitToWidthButton.Click += new System.EventHandler(this.OnFitToWidthClick);
		// 
		// orientationButton
		// 
		orientationButton.AutoSize = false;
		orientationButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		orientationButton.Image = ((System.Drawing.Image)(resources.GetObject(StringLookup.GetString(29482))));
		orientationButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		orientationButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		orientationButton.Name = StringLookup.GetString(29647);
		orientationButton.Size = new System.Drawing.Size(31, 31);
		orientationButton.Click += new System.EventHandler(this.OnOrientationClick);
		// 
		// PrintPreviewForm
		// 
		AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		ClientSize = new System.Drawing.Size(640, 422);
		Controls.Add(previewControl);
		Controls.Add(toolStrip);
		MinimumSize = new System.Drawing.Size(584, 392);
		Name = StringLookup.GetString(29654);
		Text = StringLookup.GetString(29327);
		toolStrip.ResumeLayout(false);
		toolStrip.PerformLayout();
		ResumeLayout(false);
		PerformLayout();

	}
	#endregion
}
