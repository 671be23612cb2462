/*
 * Shows a diagram view's print document in a preview window with a toolbar for choosing the
 * printer, the preview zoom, the page grid, the page navigation, the orientation and the diagram's
 * print scale. The constructor stores the DiagramView, records its starting print scale and fills
 * the printer drop-down with the installed printers. Scale commands change
 * diagramPreview.PrintOptions.Scale and then call ResetPreviewArea, which reassigns Document so
 * the preview builds its pages again. The handlers share the fitToPage, scaleDelta and landscape
 * fields, and closing the form writes the starting scale back to the view.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Windows.Forms;
using IxvoTran.Diagramming.WinForms;

internal class PrintPreviewForm : System.Windows.Forms.Form
{
	System.ComponentModel.IContainer components;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
	private System.Windows.Forms.ToolStripButton BOneRow;
	private System.Windows.Forms.ToolStripButton BTwoRows;
	private System.Windows.Forms.ToolStripButton BThreeRows;
	private System.Windows.Forms.ToolStripButton BFourRows;
	private System.Windows.Forms.ToolStripButton BSixRows;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
	private System.Windows.Forms.ToolStripButton BFirst;
	private System.Windows.Forms.ToolStripButton BPrev;
	private System.Windows.Forms.ToolStripLabel PageNumber;
	private System.Windows.Forms.ToolStripButton BNext;
	private System.Windows.Forms.ToolStripButton BLast;
	private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
	private System.Windows.Forms.ToolStripButton BChangeOrientation;
	private System.Windows.Forms.ToolStrip toolBarTop;
	private System.Windows.Forms.ImageList bottomImageList;
	private System.Windows.Forms.ToolStripSplitButton BFitToPage;
	private System.Windows.Forms.ToolStripMenuItem ScaleFitToPage;
	private System.Windows.Forms.ToolStripMenuItem OriginalScale;
	private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
	private System.Windows.Forms.ToolStripMenuItem DoubleScale;
	private System.Windows.Forms.ToolStripMenuItem HalveScale;
	private System.Windows.Forms.ToolStripMenuItem IncreaseScale;
	private System.Windows.Forms.ToolStripMenuItem DecreaseScale;
	private System.Windows.Forms.ToolStripSplitButton PrintersButton;
	private System.Windows.Forms.ToolStripSplitButton BZoom;
	private System.Windows.Forms.ToolStripMenuItem Auto;
	private System.Windows.Forms.ToolStripMenuItem Zoom500;
	private System.Windows.Forms.ToolStripMenuItem Zoom200;
	private System.Windows.Forms.ToolStripMenuItem Zoom150;
	private System.Windows.Forms.ToolStripMenuItem Zoom100;
	private System.Windows.Forms.ToolStripMenuItem Zoom75;
	private System.Windows.Forms.ToolStripMenuItem Zoom50;
	private System.Windows.Forms.ToolStripMenuItem Zoom25;
	private System.Windows.Forms.ToolStripMenuItem Zoom10;
	/// <summary>
	/// Displays the preview frame.
	/// </summary>
	private System.Windows.Forms.PrintPreviewControl pvControl;

	/// <summary>
	/// Set only by ApplyPreviewOptions and null until then; OnClickPrint and OnChangeOrientation
	/// read it without a null check, so ApplyPreviewOptions must run before either of them.
	/// </summary>
	private PreviewOptions previewOptions;

	/// <summary>
	/// Step for the increase and decrease commands, set to one fifth of the scale whenever the
	/// scale comes from fitting or restoring (scale 1.0 gives 0.2); doubling, halving, increasing
	/// and decreasing leave it unchanged.
	/// </summary>
	private float scaleDelta;
	/// <summary>
	/// True while the scale comes from ScaleToPage; orientation and printer changes fit the page
	/// again only while it is set, and every manual scale command clears it.
	/// </summary>
	private bool fitToPage;

	/// <summary>
	/// Scale captured at construction; OnOriginalScale, toggling fit off and closing the form all
	/// restore it.
	/// </summary>
	private float originalScale;
	DiagramView diagramPreview;
	string diagramName;
	/// <summary>
	/// Mirrors the document's landscape flag; the Document setter reads it from the document,
	/// OnChangeOrientation flips it and a printer change writes it back.
	/// </summary>
	bool landscape;

	public PrintPreviewForm(DiagramView diagramPreview, string diagramName)
	{
		//
		// Required for Windows Form Designer support
		//

		InitializeComponent();

		landscape = false;
		this.diagramPreview = diagramPreview;
		this.diagramName = diagramName;

		// Initialize PrintersButton
		PrintersButton.ToolTipText = "Available printers";
		// Image indexes select entries from the toolbar's image list; the Document setter and
		// OnChangeOrientation switch the orientation button between 11 and 12.
		PrintersButton.ImageIndex = 0;

		// Initialize BZoom levels
		BZoom.ToolTipText = "Zoom levels";
		BZoom.ImageIndex = 1;

		// Initialize BOneRow
		BOneRow.ToolTipText = "Display one row";
		BOneRow.ImageIndex = 2;

		// Initialize BTwoRows
		BTwoRows.ToolTipText = "Display two rows";
		BTwoRows.ImageIndex = 3;

		// Initialize BThreeRows
		BThreeRows.ToolTipText = "Display three rows";
		BThreeRows.ImageIndex = 4;

		// Initialize BFourRows
		BFourRows.ToolTipText = "Display four rows";
		BFourRows.ImageIndex = 5;

		// Initialize BSixRows
		BSixRows.ToolTipText = "Display six rows";
		BSixRows.ImageIndex = 6;

		// Initialize BFirst
		BFirst.ToolTipText = "Display first page";
		BFirst.ImageIndex = 7;

		// Initialize BPrev
		BPrev.ToolTipText = "Display previous page";
		BPrev.ImageIndex = 8;

		// Initialize BNext
		BNext.ToolTipText = "Display next page";
		BNext.ImageIndex = 9;

		// Initialize BLast
		BLast.ToolTipText = "Display last page";
		BLast.ImageIndex = 10;

		// Initialize Orientation
		BChangeOrientation.ToolTipText = "Landscape";
		BChangeOrientation.ImageIndex = 12;

		// Initialize BFitToPage
		BFitToPage.ToolTipText = "Fit to page";
		BFitToPage.ImageIndex = 13;

		// Initialize fitToPage
		this.fitToPage = false;
	
		// Initialize scaleDelta
		originalScale = diagramPreview.PrintOptions.Scale;
		// For a scale of 0.5 the step is 0.1.
		scaleDelta = diagramPreview.PrintOptions.Scale / 5;

		// retrieve the installed printers
		EventHandler printerClickHandler = new EventHandler(OnPrintersDropDownItemClick);
	
		// The Document setter and OnPrintersDropDownItemClick match printers by the Text of these
		// drop-down items, so each item's text must stay the printer name.
		PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
		for( int i = 0; i < printers.Count; ++i )
		{
			PrintersButton.DropDownItems.Add(printers[i], null, printerClickHandler);
		}
	}

	
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing )
		{
			if ( components != null )
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	#region Windows Form Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewForm));
		this.pvControl = new System.Windows.Forms.PrintPreviewControl();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.BOneRow = new System.Windows.Forms.ToolStripButton();
		this.BTwoRows = new System.Windows.Forms.ToolStripButton();
		this.BThreeRows = new System.Windows.Forms.ToolStripButton();
		this.BFourRows = new System.Windows.Forms.ToolStripButton();
		this.BSixRows = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.BFirst = new System.Windows.Forms.ToolStripButton();
		this.BPrev = new System.Windows.Forms.ToolStripButton();
		this.PageNumber = new System.Windows.Forms.ToolStripLabel();
		this.BNext = new System.Windows.Forms.ToolStripButton();
		this.BLast = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
		this.BChangeOrientation = new System.Windows.Forms.ToolStripButton();
		this.toolBarTop = new System.Windows.Forms.ToolStrip();
		this.PrintersButton = new System.Windows.Forms.ToolStripSplitButton();
		this.BZoom = new System.Windows.Forms.ToolStripSplitButton();
		this.Auto = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom500 = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom200 = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom150 = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom100 = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom75 = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom50 = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom25 = new System.Windows.Forms.ToolStripMenuItem();
		this.Zoom10 = new System.Windows.Forms.ToolStripMenuItem();
		this.BFitToPage = new System.Windows.Forms.ToolStripSplitButton();
		this.ScaleFitToPage = new System.Windows.Forms.ToolStripMenuItem();
		this.OriginalScale = new System.Windows.Forms.ToolStripMenuItem();
		this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
		this.DoubleScale = new System.Windows.Forms.ToolStripMenuItem();
		this.HalveScale = new System.Windows.Forms.ToolStripMenuItem();
		this.IncreaseScale = new System.Windows.Forms.ToolStripMenuItem();
		this.DecreaseScale = new System.Windows.Forms.ToolStripMenuItem();
		this.bottomImageList = new System.Windows.Forms.ImageList(this.components);
		this.toolBarTop.SuspendLayout();
		this.SuspendLayout();
		// 
		// pvControl
		// 
		this.pvControl.AutoZoom = false;
		this.pvControl.Dock = System.Windows.Forms.DockStyle.Fill;
		this.pvControl.Location = new System.Drawing.Point(0, 35);
		this.pvControl.Name = "pvControl";
		this.pvControl.Size = new System.Drawing.Size(640, 387);
		this.pvControl.TabIndex = 12;
		this.pvControl.Zoom = 1.0;
		// 
		// toolStripSeparator1
		// 
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size(6, 35);
		// 
		// BOneRow
		// 
		this.BOneRow.AutoSize = false;
		this.BOneRow.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BOneRow.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BOneRow.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BOneRow.Name = "BOneRow";
		this.BOneRow.Size = new System.Drawing.Size(32, 32);
		this.BOneRow.Text = "toolBarButton1";
		this.BOneRow.Click += new System.EventHandler(this.OnClickOneRow);
		// 
		// BTwoRows
		// 
		this.BTwoRows.AutoSize = false;
		this.BTwoRows.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BTwoRows.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BTwoRows.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BTwoRows.Name = "BTwoRows";
		this.BTwoRows.Size = new System.Drawing.Size(32, 32);
		this.BTwoRows.Text = "toolBarButton2";
		this.BTwoRows.Click += new System.EventHandler(this.OnClickTwoRows);
		// 
		// BThreeRows
		// 
		this.BThreeRows.AutoSize = false;
		this.BThreeRows.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BThreeRows.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BThreeRows.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BThreeRows.Name = "BThreeRows";
		this.BThreeRows.Size = new System.Drawing.Size(32, 32);
		this.BThreeRows.Text = "toolBarButton3";
		this.BThreeRows.Click += new System.EventHandler(this.OnClickThreeRows);
		// 
		// BFourRows
		// 
		this.BFourRows.AutoSize = false;
		this.BFourRows.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BFourRows.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BFourRows.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BFourRows.Name = "BFourRows";
		this.BFourRows.Size = new System.Drawing.Size(32, 32);
		this.BFourRows.Text = "toolBarButton4";
		this.BFourRows.Click += new System.EventHandler(this.OnClickFourRows);
		// 
		// BSixRows
		// 
		this.BSixRows.AutoSize = false;
		this.BSixRows.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BSixRows.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BSixRows.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BSixRows.Name = "BSixRows";
		this.BSixRows.Size = new System.Drawing.Size(32, 32);
		this.BSixRows.Text = "toolBarButton5";
		this.BSixRows.Click += new System.EventHandler(this.OnClickSixRows);
		// 
		// toolStripSeparator2
		// 
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new System.Drawing.Size(6, 35);
		// 
		// BFirst
		// 
		this.BFirst.AutoSize = false;
		this.BFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BFirst.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BFirst.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BFirst.Name = "BFirst";
		this.BFirst.Size = new System.Drawing.Size(32, 32);
		this.BFirst.Text = "toolBarButton6";
		this.BFirst.Click += new System.EventHandler(this.OnClickFirst);
		// 
		// BPrev
		// 
		this.BPrev.AutoSize = false;
		this.BPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BPrev.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BPrev.Name = "BPrev";
		this.BPrev.Size = new System.Drawing.Size(32, 32);
		this.BPrev.Text = "toolBarButton7";
		this.BPrev.Click += new System.EventHandler(this.OnClickPrev);
		// 
		// PageNumber
		// 
		this.PageNumber.AutoSize = false;
		this.PageNumber.Name = "PageNumber";
		this.PageNumber.Size = new System.Drawing.Size(25, 32);
		this.PageNumber.Text = "1";
		// 
		// BNext
		// 
		this.BNext.AutoSize = false;
		this.BNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BNext.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BNext.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BNext.Name = "BNext";
		this.BNext.Size = new System.Drawing.Size(32, 32);
		this.BNext.Text = "toolBarButton9";
		this.BNext.Click += new System.EventHandler(this.OnClickNext);
		// 
		// BLast
		// 
		this.BLast.AutoSize = false;
		this.BLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BLast.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BLast.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BLast.Name = "BLast";
		this.BLast.Size = new System.Drawing.Size(32, 32);
		this.BLast.Text = "toolBarButton10";
		this.BLast.Click += new System.EventHandler(this.OnClickLast);
		// 
		// toolStripSeparator3
		// 
		this.toolStripSeparator3.Name = "toolStripSeparator3";
		this.toolStripSeparator3.Size = new System.Drawing.Size(6, 35);
		// 
		// BChangeOrientation
		// 
		this.BChangeOrientation.AutoSize = false;
		this.BChangeOrientation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BChangeOrientation.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
		this.BChangeOrientation.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BChangeOrientation.Name = ResourceStrings.GetString(34981);
		this.BChangeOrientation.Size = new System.Drawing.Size(32, 32);
		this.BChangeOrientation.Text = ResourceStrings.GetString(35023);
		this.BChangeOrientation.Click += new System.EventHandler(this.OnChangeOrientation);
		// 
		// toolBarTop
		// 
		this.toolBarTop.ImageScalingSize = new System.Drawing.Size(25, 25);
		this.toolBarTop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.PrintersButton,
        this.BZoom,
        this.toolStripSeparator1,
        this.BOneRow,
        this.BTwoRows,
        this.BThreeRows,
        this.BFourRows,
        this.BSixRows,
        this.toolStripSeparator2,
        this.BFirst,
        this.BPrev,
        this.PageNumber,
        this.BNext,
        this.BLast,
        this.toolStripSeparator3,
        this.BFitToPage,
        this.BChangeOrientation});
		this.toolBarTop.Location = new System.Drawing.Point(0, 0);
		this.toolBarTop.Name = "toolBarTop";
		this.toolBarTop.Size = new System.Drawing.Size(640, 35);
		this.toolBarTop.TabIndex = 13;
		this.toolBarTop.Text = "toolBarTop";
		// 
		// PrintersButton
		// 
		this.PrintersButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.PrintersButton.Image = (System.Drawing.Image)resources.GetObject(ResourceStrings.GetString(35058));
		this.PrintersButton.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.PrintersButton.Name = ResourceStrings.GetString(35078);
		this.PrintersButton.Size = new System.Drawing.Size(41, 32);
		this.PrintersButton.Text = ResourceStrings.GetString(35109);
		this.PrintersButton.ButtonClick += new System.EventHandler(this.OnClickPrint);
		// 
		// BZoom
		// 
		this.BZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.Auto,
        this.Zoom500,
        this.Zoom200,
        this.Zoom150,
        this.Zoom100,
        this.Zoom75,
        this.Zoom50,
        this.Zoom25,
        this.Zoom10});
		this.BZoom.Image = (System.Drawing.Image)resources.GetObject(ResourceStrings.GetString(35192));
		this.BZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BZoom.Name = ResourceStrings.GetString(35228);
		this.BZoom.Size = new System.Drawing.Size(41, 32);
		this.BZoom.Text = ResourceStrings.GetString(35109);
		this.BZoom.ButtonClick += new System.EventHandler(this.OnClickZoomAuto);
		// 
		// Auto
		// 
		this.Auto.Name = ResourceStrings.GetString(35210);
		this.Auto.Size = new System.Drawing.Size(152, 22);
		this.Auto.Tag = ResourceStrings.GetString(35261);
		this.Auto.Text = ResourceStrings.GetString(35257);
		this.Auto.Click += new System.EventHandler(this.OnClickZoomAuto);
		// 
		// Zoom500
		// 
		this.Zoom500.Name = ResourceStrings.GetString(35252);
		this.Zoom500.Size = new System.Drawing.Size(152, 22);
		this.Zoom500.Tag = ResourceStrings.GetString(35244);
		this.Zoom500.Text = ResourceStrings.GetString(35246);
		this.Zoom500.Click += new System.EventHandler(this.OnZoom500);
		// 
		// Zoom200
		// 
		this.Zoom200.Name = ResourceStrings.GetString(35235);
		this.Zoom200.Size = new System.Drawing.Size(152, 22);
		this.Zoom200.Tag = ResourceStrings.GetString(35291);
		this.Zoom200.Text = ResourceStrings.GetString(35285);
		this.Zoom200.Click += new System.EventHandler(this.OnZoom200);
		// 
		// Zoom150
		// 
		this.Zoom150.Name = ResourceStrings.GetString(35280);
		this.Zoom150.Size = new System.Drawing.Size(152, 22);
		this.Zoom150.Tag = ResourceStrings.GetString(35317);
		this.Zoom150.Text = ResourceStrings.GetString(36570);
		this.Zoom150.Click += new System.EventHandler(this.OnZoom150);
		// 
		// Zoom100
		// 
		this.Zoom100.Name = ResourceStrings.GetString(37674);
		this.Zoom100.Size = new System.Drawing.Size(152, 22);
		this.Zoom100.Tag = "1";
		this.Zoom100.Text = ResourceStrings.GetString(37666);
		this.Zoom100.Click += new System.EventHandler(this.OnZoom100);
		// 
		// Zoom75
		// 
		this.Zoom75.Name = ResourceStrings.GetString(37713);
		this.Zoom75.Size = new System.Drawing.Size(152, 22);
		this.Zoom75.Tag = ResourceStrings.GetString(37710);
		this.Zoom75.Text = ResourceStrings.GetString(37754);
		this.Zoom75.Click += new System.EventHandler(this.OnZoom75);
		// 
		// Zoom50
		// 
		this.Zoom50.Name = ResourceStrings.GetString(37812);
		this.Zoom50.Size = new System.Drawing.Size(152, 22);
		this.Zoom50.Tag = ResourceStrings.GetString(37802);
		this.Zoom50.Text = ResourceStrings.GetString(37798);
		this.Zoom50.Click += new System.EventHandler(this.OnZoom50);
		// 
		// Zoom25
		// 
		this.Zoom25.Name = ResourceStrings.GetString(37794);
		this.Zoom25.Size = new System.Drawing.Size(152, 22);
		this.Zoom25.Tag = ResourceStrings.GetString(37851);
		this.Zoom25.Text = ResourceStrings.GetString(37846);
		this.Zoom25.Click += new System.EventHandler(this.OnZoom25);
		// 
		// Zoom10
		// 
		this.Zoom10.Name = ResourceStrings.GetString(37842);
		this.Zoom10.Size = new System.Drawing.Size(152, 22);
		this.Zoom10.Tag = ResourceStrings.GetString(37835);
		this.Zoom10.Text = ResourceStrings.GetString(37831);
		this.Zoom10.Click += new System.EventHandler(this.OnZoom10);
		// 
		// BFitToPage
		// 
		this.BFitToPage.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.BFitToPage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.ScaleFitToPage,
        this.OriginalScale,
        this.toolStripMenuItem1,
        this.DoubleScale,
        this.HalveScale,
        this.IncreaseScale,
        this.DecreaseScale});
		this.BFitToPage.Image = (System.Drawing.Image)resources.GetObject(ResourceStrings.GetString(37827));
		this.BFitToPage.ImageTransparentColor = System.Drawing.Color.Magenta;
		this.BFitToPage.Name = ResourceStrings.GetString(37865);
		this.BFitToPage.Size = new System.Drawing.Size(41, 32);
		this.BFitToPage.Text = ResourceStrings.GetString(35109);
		this.BFitToPage.ButtonClick += new System.EventHandler(this.OnZoomBestFit);
		// 
		// ScaleFitToPage
		// 
		this.ScaleFitToPage.Name = ResourceStrings.GetString(36889);
		this.ScaleFitToPage.Size = new System.Drawing.Size(152, 22);
		this.ScaleFitToPage.Text = ResourceStrings.GetString(36879);
		this.ScaleFitToPage.Click += new System.EventHandler(this.OnZoomFittingButtonClick);
		// 
		// OriginalScale
		// 
		this.OriginalScale.Name = ResourceStrings.GetString(36867);
		this.OriginalScale.Size = new System.Drawing.Size(152, 22);
		this.OriginalScale.Text = ResourceStrings.GetString(36915);
		this.OriginalScale.Click += new System.EventHandler(this.OnOriginalScale);
		// 
		// toolStripMenuItem1
		// 
		this.toolStripMenuItem1.Name = ResourceStrings.GetString(36896);
		this.toolStripMenuItem1.Size = new System.Drawing.Size(149, 6);
		// 
		// DoubleScale
		// 
		this.DoubleScale.Name = ResourceStrings.GetString(36940);
		this.DoubleScale.Size = new System.Drawing.Size(152, 22);
		this.DoubleScale.Text = ResourceStrings.GetString(36930);
		this.DoubleScale.Click += new System.EventHandler(this.OnScaleDouble);
		// 
		// HalveScale
		// 
		this.HalveScale.Name = ResourceStrings.GetString(36977);
		this.HalveScale.Size = new System.Drawing.Size(152, 22);
		this.HalveScale.Text = ResourceStrings.GetString(36964);
		this.HalveScale.Click += new System.EventHandler(this.OnScaleTwiceSmaller);
		// 
		// IncreaseScale
		// 
		this.IncreaseScale.Name = ResourceStrings.GetString(37016);
		this.IncreaseScale.Size = new System.Drawing.Size(152, 22);
		this.IncreaseScale.Text = ResourceStrings.GetString(37000);
		this.IncreaseScale.Click += new System.EventHandler(this.OnScaleIncrease);
		// 
		// DecreaseScale
		// 
		this.DecreaseScale.Name = ResourceStrings.GetString(37049);
		this.DecreaseScale.Size = new System.Drawing.Size(152, 22);
		this.DecreaseScale.Text = ResourceStrings.GetString(37033);
		this.DecreaseScale.Click += new System.EventHandler(this.OnScaleDecrease);
		// 
		// bottomImageList
		// 
		this.bottomImageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject(ResourceStrings.GetString(37086));
		this.bottomImageList.TransparentColor = System.Drawing.Color.Transparent;
		this.bottomImageList.Images.SetKeyName(0, ResourceStrings.GetString(37063));
		this.bottomImageList.Images.SetKeyName(1, ResourceStrings.GetString(37117));
		this.bottomImageList.Images.SetKeyName(2, ResourceStrings.GetString(37115));
		this.bottomImageList.Images.SetKeyName(3, ResourceStrings.GetString(37105));
		this.bottomImageList.Images.SetKeyName(4, ResourceStrings.GetString(37103));
		this.bottomImageList.Images.SetKeyName(5, ResourceStrings.GetString(37093));
		this.bottomImageList.Images.SetKeyName(6, ResourceStrings.GetString(37091));
		this.bottomImageList.Images.SetKeyName(7, ResourceStrings.GetString(37145));
		this.bottomImageList.Images.SetKeyName(8, ResourceStrings.GetString(37143));
		this.bottomImageList.Images.SetKeyName(9, ResourceStrings.GetString(37133));
		this.bottomImageList.Images.SetKeyName(10, ResourceStrings.GetString(37131));
		this.bottomImageList.Images.SetKeyName(11, ResourceStrings.GetString(37120));
		this.bottomImageList.Images.SetKeyName(12, ResourceStrings.GetString(37177));
		this.bottomImageList.Images.SetKeyName(13, ResourceStrings.GetString(37174));
		// 
		// PrintPreviewForm
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.ClientSize = new System.Drawing.Size(640, 422);
		this.Controls.Add(this.pvControl);
		this.Controls.Add(this.toolBarTop);
		this.MinimumSize = new System.Drawing.Size(584, 392);
		this.Name = ResourceStrings.GetString(37167);
		this.Text = ResourceStrings.GetString(37214);
		this.Closed += new System.EventHandler(this.OnFormClosed);
		this.Load += new System.EventHandler(this.OnZeroFormLoaded);
		this.toolBarTop.ResumeLayout(false);
		this.toolBarTop.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
	#endregion

	/// <summary>
	/// Applies the texts, tooltips and images of the specified preview options.
	/// </summary>
	internal void ApplyPreviewOptions(PreviewOptions options)
	{
		this.Icon = options.TitleBarIcon;
		// Falls back to the form's own image list when the options supply none.
		toolBarTop.ImageList = options.ButtonImages != null ? options.ButtonImages : bottomImageList;
		PrintersButton.ToolTipText = options.PrintToolTip;
		BZoom.ToolTipText = options.ZoomToolTip;
		BOneRow.ToolTipText = options.OnePageToolTip;
		BTwoRows.ToolTipText = options.TwoPagesToolTip;
		BThreeRows.ToolTipText = options.ThreePagesToolTip;
		BFourRows.ToolTipText = options.FourPagesToolTip;
		BSixRows.ToolTipText = options.SixPagesToolTip;
		BFirst.ToolTipText = options.FirstPageToolTip;
		BPrev.ToolTipText = options.PreviousPageToolTip;
		BNext.ToolTipText = options.NextPageToolTip;
		BLast.ToolTipText = options.LastPageToolTip;
		BFitToPage.ToolTipText = options.FitToPageToolTip;
		// The tooltip names the orientation a click switches to, so a landscape page shows the
		// portrait tip.
		BChangeOrientation.ToolTipText = landscape ? options.PortraitToolTip : options.LandscapeToolTip;
		Auto.Text = options.ZoomAutoCmdText;
		ScaleFitToPage.Text = options.ScaleFitToPageCmdText;
		OriginalScale.Text = options.OriginalScaleCmdText;
		DoubleScale.Text = options.DoubleScaleCmdText;
		HalveScale.Text = options.HalveScaleCmdText;
		IncreaseScale.Text = options.IncreaseScaleCmdText;
		DecreaseScale.Text = options.DecreaseScaleCmdText;
		// Kept so that later Document assignments and orientation toggles can refresh the tooltip
		// text.
		previewOptions = options;
	}

	public PrintDocument Document
	{
		get
		{
			return pvControl.Document;
		}
		set
		{
			pvControl.Document = value;
			// ResetPreviewArea assigns null for a moment; the printer and orientation sync is
			// skipped then.
			if (value != null)
			{
				foreach (ToolStripMenuItem control in PrintersButton.DropDownItems)
				{
					// Exactly the item whose text equals the document's printer name ends up
					// checked; OnPrintersDropDownItemClick relies on that check to ignore a click
					// on the current printer.
					control.Checked = control.Text == value.PrinterSettings.PrinterName;
				}
				
				landscape = value.DefaultPageSettings.Landscape;
				if(landscape)
				{
					if (previewOptions != null)
					{
						BChangeOrientation.ToolTipText = previewOptions.PortraitToolTip;
					}
					BChangeOrientation.ImageIndex = 11;				// portrait
				}
				else
				{
					if (previewOptions != null)
					{
						BChangeOrientation.ToolTipText = previewOptions.LandscapeToolTip;
					}
					BChangeOrientation.ImageIndex = 12;				// landscape
				}
			}
		}
	}

	#region events
	/// <summary>
	/// Passes straight through to the preview control.
	/// </summary>
	public bool UseAntiAlias
	{
		get
		{
			return pvControl.UseAntiAlias;
		}
		set
		{
			pvControl.UseAntiAlias = value;
		}
	}

	private void OnClickPrint( object sender, System.EventArgs e )
	{
		// With the dialog, the page range is preset to 1 to 100 within an allowed 1 to 10000, and
		// printing happens only on OK; without it, printing starts at once. Both paths print the
		// previewed document, so the chosen printer, orientation and scale apply.
		if( this.previewOptions.DisplayPrintDialog )
		{
			PrintDialog printDlg = new PrintDialog();
			printDlg.AllowPrintToFile = false;
			printDlg.AllowSomePages = true;
			printDlg.UseEXDialog = true;
			printDlg.Document = pvControl.Document;
			printDlg.Document.PrinterSettings.MinimumPage = 1;
			printDlg.Document.PrinterSettings.MaximumPage = 10000;
			printDlg.Document.PrinterSettings.FromPage = 1;
			printDlg.Document.PrinterSettings.ToPage = 100;
			if( printDlg.ShowDialog(this) == DialogResult.OK )
			{
				pvControl.Document.Print();
			}
		}
		else
		{
			pvControl.Document.Print();
		}
	}

	private void OnClickZoomAuto( object sender, System.EventArgs e )
	{
		// Both the zoom split button's face and its Auto item end here.
		OnZoomBySpecified(0, Auto);
	}

    private void OnClickOneRow(object sender, System.EventArgs e)
    {
		// Columns times Rows sets how many pages appear at once.
		pvControl.Columns = 1;
		pvControl.Rows = 1;
    }

    private void OnClickTwoRows(object sender, System.EventArgs e)
    {
		pvControl.Columns = 2;
		pvControl.Rows = 1;
	}

    private void OnClickThreeRows(object sender, System.EventArgs e)
    {
		pvControl.Columns = 3;
		pvControl.Rows = 1;
	}

    private void OnClickFourRows(object sender, System.EventArgs e)
    {
		// The four-page button uses a 2 by 2 grid, and the six-page button below uses 3 by 2.
		pvControl.Columns = 2;
		pvControl.Rows = 2;
	}

    private void OnClickSixRows(object sender, System.EventArgs e)
    {
		pvControl.Columns = 3;
		pvControl.Rows = 2;
	}

    private void OnClickFirst(object sender, System.EventArgs e)
    {
		// StartPage is zero-based, and the label shows it one-based.
		pvControl.StartPage = 0;
		PageNumber.Text = (pvControl.StartPage + 1).ToString();
	}

    private void OnClickPrev(object sender, System.EventArgs e)
    {
		if (pvControl.StartPage > 0)
		{
			pvControl.StartPage--;
			PageNumber.Text = (pvControl.StartPage + 1).ToString();
		}
	}

    private void OnClickNext(object sender, System.EventArgs e)
    {
		// No upper bound is checked here; the label is filled from the property read back after
		// the write.
		pvControl.StartPage++;
		PageNumber.Text = (pvControl.StartPage + 1).ToString();
	}

    private void OnClickLast(object sender, System.EventArgs e)
    {
		// Asks for a page past any real end; the label again shows the value read back from the
		// control.
		pvControl.StartPage = int.MaxValue;
		PageNumber.Text = (pvControl.StartPage + 1).ToString();
	}

    private void OnZoomFittingButtonClick(object sender, System.EventArgs e)
    {
      PrintDocument doc = this.pvControl.Document;
      this.fitToPage = true;
      // Computes the scale that fits the diagram onto the document's current page, then bases the
      // step on that result.
      this.diagramPreview.PrintOptions.ScaleToPage(doc);
      scaleDelta = diagramPreview.PrintOptions.Scale / 5f;
      ResetPreviewArea();
    }

	/// <summary>
	/// Restores the original scale factor of the diagram being printed
	/// </summary>
	private void OnOriginalScale(object sender, EventArgs e)
	{
		PrintDocument doc = Document;
		diagramPreview.PrintOptions.Scale = this.originalScale;
		this.scaleDelta = diagramPreview.PrintOptions.Scale / 5f;
		this.fitToPage = false;
		ResetPreviewArea();
	}

	/// <summary>
	/// Changes the preview area.
	/// </summary>
	private void ResetPreviewArea()
	{
		// Setting Document to null and back makes the preview control drop its pages and reruns
		// this form's setter sync for printer and orientation; the view then returns to the first
		// page, since a new scale can change the page count.
		PrintDocument doc = this.Document;
		this.Document = null;
		this.Document = doc;
		this.pvControl.StartPage = 0;
		this.PageNumber.Text = (this.pvControl.StartPage + 1).ToString();
		this.pvControl.InvalidatePreview();
	}

    private void OnChangeOrientation(object sender, System.EventArgs e)
    {
		PrintDocument doc = Document;
		this.landscape = !this.landscape;
		// The flip is written into the document's default page settings, so both the preview and
		// the later printout use it.
		doc.DefaultPageSettings.Landscape = this.landscape;

		// A fitted scale depends on the page shape, so swapping width and height needs a new fit.
		if(this.fitToPage)
		{
			diagramPreview.PrintOptions.ScaleToPage(doc);
			this.scaleDelta = diagramPreview.PrintOptions.Scale / 5f;
		}
		
		if(landscape)
		{
			BChangeOrientation.ToolTipText = previewOptions.PortraitToolTip;
			BChangeOrientation.ImageIndex = 11;						// portrait
		}
		else
		{
			BChangeOrientation.ToolTipText = previewOptions.LandscapeToolTip;
			BChangeOrientation.ImageIndex = 12;						// landscape
		}
		ResetPreviewArea();
	}

    private void OnZoomBestFit(object sender, System.EventArgs e)
    {
		PrintDocument doc = Document;
		// Acts as a toggle: when fit is off it fits the page, and when it is on it restores the
		// starting scale; the step then follows whichever scale results.
		if (!this.fitToPage)
		{
			diagramPreview.PrintOptions.ScaleToPage(doc);
		}
		else
		{
				diagramPreview.PrintOptions.Scale = this.originalScale;
		}
		this.scaleDelta = diagramPreview.PrintOptions.Scale / 5f;
		this.fitToPage = !this.fitToPage;
		
		ResetPreviewArea();
	}

	/// <summary>
	/// Handles zoom by specified factor
	/// </summary>
	/// <param name="zoomFactor">The zoom factor, or 0 for automatic zoom.</param>
	/// <param name="item">The menu item to check.</param>
	void OnZoomBySpecified(double zoomFactor, ToolStripMenuItem item)
	{
		// Clears every zoom item so that only the chosen one stays checked.
		Auto.Checked = false;
		Zoom500.Checked = false;
		Zoom200.Checked = false;
		Zoom150.Checked = false;
		Zoom100.Checked = false;
		Zoom75.Checked = false;
		Zoom50.Checked = false;
		Zoom25.Checked = false;
		Zoom10.Checked = false;
		item.Checked = true;
		// A factor of 0 turns on the control's AutoZoom; a positive factor sets a fixed zoom, such
		// as 0.75 for 75 percent. This changes only the on-screen zoom, not the diagram's print
		// scale or page count.
		this.pvControl.AutoZoom = zoomFactor == 0;
		if (zoomFactor > 0)
		{
			this.pvControl.Zoom = zoomFactor;
		}
	}

	private void OnZoom10(object sender, EventArgs e)
	{
		OnZoomBySpecified(0.1, Zoom10);
	}

	private void OnZoom25(object sender, EventArgs e)
	{
		OnZoomBySpecified(0.25, Zoom25);
	}

	private void OnZoom50(object sender, EventArgs e)
	{
		OnZoomBySpecified(0.5, Zoom50);
	}

	private void OnZoom75(object sender, EventArgs e)
	{
		OnZoomBySpecified(0.75, Zoom75);
	}

	private void OnZoom100(object sender, EventArgs e)
	{
		OnZoomBySpecified(1.0, Zoom100);
	}

	private void OnZoom150(object sender, EventArgs e)
	{
		OnZoomBySpecified(1.5, Zoom150);
	}

	private void OnZoom200(object sender, EventArgs e)
	{
		OnZoomBySpecified(2.0, Zoom200);
	}

	private void OnZoom500(object sender, EventArgs e)
	{
		OnZoomBySpecified(5.0, Zoom500);
	}
	
	private void OnZeroFormLoaded(object sender, System.EventArgs e)
	{
		// The form opens in auto zoom with Auto checked.
		OnZoomBySpecified(0, Auto);
	}

	private void OnFormClosed(object sender, System.EventArgs e)
	{
		// if scale has been changed by this
		if(diagramPreview.PrintOptions.Scale != originalScale)
		{
			diagramPreview.PrintOptions.Scale = originalScale;
		}
	}

	/// <summary>
	/// Increases the scale factor of the diagram being printed
	/// </summary>
	private void OnScaleIncrease(object sender, EventArgs e)
	{
		PrintDocument doc = Document;
		// Adds the fixed step: with a starting scale of 1.0 the step is 0.2, giving 1.2, then 1.4,
		// and so on.
		diagramPreview.PrintOptions.Scale += this.scaleDelta;
		this.fitToPage = false;
		
		ResetPreviewArea();
	}

	/// <summary>
	/// Decreases the scale factor of the diagram being printed
	/// </summary>
	private void OnScaleDecrease(object sender, EventArgs e)
	{
		// Because the scale must stay above the step, subtracting keeps it positive; with a step
		// of 0.2 and a scale of 0.2 nothing happens.
		if (this.diagramPreview.PrintOptions.Scale <= this.scaleDelta)
			return;

		PrintDocument doc = Document;
		this.diagramPreview.PrintOptions.Scale -= this.scaleDelta;
		this.fitToPage = false;
		ResetPreviewArea();
	}

	/// <summary>
	/// Doubles the scale factor of the diagram being printed
	/// </summary>
	private void OnScaleDouble(object sender, EventArgs e)
	{
		PrintDocument doc = Document;
		this.diagramPreview.PrintOptions.Scale *= 2;
		this.fitToPage = false;
		ResetPreviewArea();
	}

	/// <summary>
	/// Divides by two the scale factor of the diagram being printed
	/// </summary>
	private void OnScaleTwiceSmaller(object sender, EventArgs e)
	{
		// Returns while the scale is 2 or less; a scale of 3 becomes 1.5, and a second halving is
		// then ignored.
		if (this.diagramPreview.PrintOptions.Scale <= 2)
			return;

		PrintDocument doc = Document;
		this.diagramPreview.PrintOptions.Scale /= 2;
		this.fitToPage = false;
		ResetPreviewArea();
	}

	/// <summary>
	/// Called when a printer is selected from the print form
	/// </summary>
	/// <param name="sender">The printer that has been selected</param>
	private void OnPrintersDropDownItemClick(object sender, System.EventArgs e)
	{
		if (sender is ToolStripMenuItem)
		{
			ToolStripMenuItem item = sender as ToolStripMenuItem;
			// Clicking the printer that is already checked changes nothing.
			if (item.Checked)
				return;
				
			PrintDocument doc = Document;
			// The margins are saved first because the page settings are replaced by a clone of the
			// new printer's defaults; landscape and the old margins are then applied to that
			// clone.
			Margins oldMargins = doc.DefaultPageSettings.Margins;
			doc.PrinterSettings.PrinterName = item.Text;
			doc.DefaultPageSettings = (PageSettings)doc.PrinterSettings.DefaultPageSettings.Clone();
			doc.DefaultPageSettings.Landscape = landscape;
			doc.DefaultPageSettings.Margins = oldMargins;

			// The new printer's paper can differ in size, so a fitted scale is computed again.
			if (this.fitToPage)
			{
				diagramPreview.PrintOptions.ScaleToPage(doc);
				this.scaleDelta = diagramPreview.PrintOptions.Scale / 5f;
			}
			
			ResetPreviewArea();
		}
	}
	#endregion
}
