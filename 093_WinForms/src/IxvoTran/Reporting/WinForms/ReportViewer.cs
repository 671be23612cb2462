/*
 * Shows a report preview with a toolbar. A ReportCanvas inside a ScrollViewer handles paging,
 * multi-page layout and zoom. The toolbar handlers change the canvas state, and UpdateUI copies
 * the page number, page count and zoom back into the toolbar text. Every canvas repaint calls
 * UpdateUI, so the toolbar stays current after changes made elsewhere. Printing builds a
 * ReportPrinter for the canvas's report and lets PreparePrintSettings and PreparePrintDialog
 * handlers adjust it before the user confirms the dialog. PrintReportEventArgs carries the
 * document, the dialog and the Handled flag to those handlers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Drawing;
using System.ComponentModel;

namespace IxvoTran.Reporting.WinForms
{
    /// <include file='CodeDoc/ReportComponent.xml' path='CodeDoc/Class[@name="ReportViewer"]/*' />
    [
    Description("Displays IxvoTran.Reporting.Report components."),
        ToolboxBitmap(typeof(ReportViewer),"ReportViewer")
    ]
    public class ReportViewer : UserControl
	{
        /// <summary>
        /// Holds the report and all view state. The Report, PaperSize and Margins properties of the
        /// viewer pass straight through to it.
        /// </summary>
        ReportCanvas canvas;

        public ReportViewer()
            : base()
        {
			InitializeComponent();

            // The canvas is created after InitializeComponent because scrollView only exists from
            // that point. The designer code leaves its ScrollableControl null.
            canvas = new ReportCanvas();
			this.scrollView.ScrollableControl = canvas;

			this.canvas.PageLayout = PageLayout.One;
            this.canvas.FitPage = true;
            // Refreshing the toolbar on every paint keeps the page and zoom text in step with
            // scrolling or other canvas changes.
            this.canvas.Paint += new PaintEventHandler(canvas_Paint);
			this.UpdateUI();
        }

        #region Setup UI

        void canvas_Paint(object sender, PaintEventArgs e)
        {
            UpdateUI();
        }

		void OnPrintClick(object sender, EventArgs e)
		{
            Print();
		}

		/// <summary>
		/// Facilitates printing of the report.
		/// </summary>
		protected virtual void Print()
		{
			// A new document is built for each print so that page state from an earlier job is
			// never reused.
			ReportPrinter document = new ReportPrinter();
			document.Report = canvas.Report;
			
			PrintReportEventArgs args =
				new PrintReportEventArgs();
			args.ReportPrinter = document;
			if(PreparePrintSettings != null)
				PreparePrintSettings(this, args);
			
			// A PreparePrintSettings handler that sets Handled keeps its own settings. Otherwise,
			// the viewer's PaperSize and Margins are treated as millimeters and turned into
			// hundredths of an inch. For example, 210 mm becomes 8.27 in, which truncates to 826.
			if(!args.Handled)
			{
				document.PrinterSettings.DefaultPageSettings.PaperSize =	
					new PaperSize("A4",
					(int)(ReportPrinter.ConvertUnits(PaperSize.Width, GraphicsUnit.Millimeter, GraphicsUnit.Inch) * 100),
					(int)(ReportPrinter.ConvertUnits(PaperSize.Height, GraphicsUnit.Millimeter, GraphicsUnit.Inch) * 100));
				
                document.PrinterSettings.DefaultPageSettings.Margins =
					new System.Drawing.Printing.Margins(
					(int)(ReportPrinter.ConvertUnits(this.Margins.Left, GraphicsUnit.Millimeter, GraphicsUnit.Inch) * 100),
					(int)(ReportPrinter.ConvertUnits(this.Margins.Right, GraphicsUnit.Millimeter, GraphicsUnit.Inch) * 100),
					(int)(ReportPrinter.ConvertUnits(this.Margins.Top, GraphicsUnit.Millimeter, GraphicsUnit.Inch) * 100),
					(int)(ReportPrinter.ConvertUnits(this.Margins.Bottom, GraphicsUnit.Millimeter, GraphicsUnit.Inch) * 100));
			}

			// showing print dialog
			PrintDialog dialog = new PrintDialog();
			dialog.UseEXDialog = true; // enables priter preferences
			dialog.Document = document;
			// Lets the user choose a page range, which ReportPrinter applies through FromPage and
			// ToPage.
			dialog.AllowSomePages = true;
            // The dialog handler gets a fresh args object, and its Handled flag is not read
            // afterwards.
            if (PreparePrintDialog != null) PreparePrintDialog(this,
                new PrintReportEventArgs() { PrintDialog = dialog, ReportPrinter = document });

			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// Copies the settings picked in the dialog, including the page range, back onto
				// the document before printing.
				document.PrinterSettings = dialog.PrinterSettings;
				document.Print();
			}
		}

		void OnSinglePageClick(object sender, EventArgs e)
		{
			SetPageLayout( PageLayout.One ); // One = Singlepage
		}

		void OnSinglePagesClick(object sender, EventArgs e)
		{
			// The two-pages button selects PageLayout.Two.
			SetPageLayout( PageLayout.Two );
		}

		void OnFourPagesClick(object sender, EventArgs e)
		{
			// The four-pages button maps to PageLayout.Two2.
			SetPageLayout( PageLayout.Two2 );
		}

		void OnSixPagesClick(object sender, EventArgs e)
		{
			// The six-pages button maps to PageLayout.Three.
			SetPageLayout( PageLayout.Three );
		}

		void OnFitPageClick(object sender, EventArgs e)
		{
			this.canvas.FitPage = !canvas.FitPage;
		}

		void SetPageLayout(PageLayout layout)
		{
			this.canvas.PageLayout = layout;
		}

		void OnPageNumberKeyDown(object sender, KeyEventArgs e)
		{
            if (e.KeyCode != Keys.Enter) return;
            
            // If parsing fails, the value stays -1, and that value is passed to GoToPage like any
            // other number. Only a false result from GoToPage shows the message.
            int pageIndex = -1;
            try
            {
                pageIndex = int.Parse(pageNumber.Text);
            }
            catch (Exception) { }

            if (!canvas.GoToPage(pageIndex))
            {
                MessageBox.Show("Invalid Page Number: " + pageNumber.Text +
                " .\nPlease choose valid pageIndex ");
                return;
            }
		}

		void OnZoomInClick(object sender, EventArgs e)
		{
			// Clears FitPage so that zooming by hand always leaves fit-to-page mode. Each click
			// changes the zoom by 25.
			this.canvas.FitPage = false;
			this.canvas.Zoom += 25;
			this.UpdateUI();
		}

		void OnZoomOutClick(object sender, EventArgs e)
		{
			this.canvas.FitPage = false;
			this.canvas.Zoom -= 25;
			this.UpdateUI();
		}

		/// <summary>
		/// Applies the zoom typed into the box when Enter is pressed.
		/// </summary>
		void OnZoomValueKeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode != Keys.Enter) return;

            string zoomStr = zoomValue.Text;
            // Strips the " %" suffix that UpdateUI appends, so "125 %" parses as 125.
            if (zoomStr.EndsWith(" %"))
                zoomStr = zoomStr.Remove(zoomStr.IndexOf(" %"));

            // Text that float.Parse rejects keeps the current zoom, but FitPage is still cleared
            // below.
            float zoom = this.canvas.Zoom;
			try
			{
                zoom = float.Parse(zoomStr);
			}
            catch (Exception) { }
			
            this.canvas.FitPage = false;
			this.canvas.Zoom = zoom;
			this.UpdateUI();
        }

        void UpdateUI()
        {
            // Returns early before the canvas exists or while no report is set, so the toolbar
            // text is left as it was.
            if (canvas == null) return;
            if (canvas.Report == null) return;

            pageCount.Text = "of " + canvas.PageCount.ToString();
            pageNumber.Text = this.canvas.PageNumber.ToString();

            // Rounds to two decimals, so a zoom of 133.3333 shows as "133.33 %".
            float roundedZoom = (float)Math.Round(canvas.Zoom, 2);
            this.zoomValue.Text = roundedZoom.ToString() + " %";
        }
		
		void OnPreviousPageClick(object sender, EventArgs e)
		{
			this.canvas.PreviousPage();
            this.UpdateUI();
        }

		void OnNextPageClick(object sender, EventArgs e)
		{
			this.canvas.NextPage();
            this.UpdateUI();
        }

        #endregion

        protected override void OnInvalidated(InvalidateEventArgs e)
        {
            base.OnInvalidated(e);
            // Invalidating the viewer also repaints the canvas, which refreshes the toolbar
            // through canvas_Paint.
            canvas.Invalidate();
        }

        #region Public members

        /// <include file='CodeDoc/ReportComponent.xml' path='CodeDoc/Member[@name="T:IxvoTran.Reporting.WinForms.ReportViewer"]/Report/*' />
        [Description("The Report displayed in the viewer."), DefaultValue(null)]
        public Report Report
		{
			get {return canvas.Report;}
            set
            {
                // The report is run before the canvas gets it, except in the designer. A null
                // value is passed on without running.
                if (!DesignMode && value != null) value.Run();
                canvas.Report = value;
                UpdateUI();
            }
		}

        /// <include file='CodeDoc/ReportComponent.xml' path='CodeDoc/Member[@name="M:IxvoTran.Reporting.WinForms.ReportViewer.PaperSize"]/*' />
        public SizeF PaperSize
		{
			get {return canvas.PaperSize;}
			set {canvas.PaperSize = value;}
		}

        /// <include file='CodeDoc/ReportComponent.xml' path='CodeDoc/Member[@name="M:IxvoTran.Reporting.WinForms.ReportViewer.Margins"]/*' />
        public Margins Margins
		{
			get {return canvas.Margins;}
			set {canvas.Margins = value;}
		}


        /// <summary>
        /// Last key given to LicenseManager.
        /// </summary>
        string licenseKey;
		/// <summary>
        /// Specifies the license key for the component.
        /// </summary>
        [
        Description("The license key of the control."),
		DefaultValue("")
		]
        public string LicenseKey
        {
            get
            {
                return licenseKey;
            }
            set
            {
                // Setting the same key again does nothing, so each distinct value is registered
                // only once in a row.
                if (licenseKey == value) return;
                licenseKey = value;
                IxvoTran.Licensing.LicenseManager.AddLicense(value);
            }
        }

        /// <include file='CodeDoc/ReportComponent.xml' path='CodeDoc/Member[@name="E:IxvoTran.Reporting.WinForms.ReportViewer.PreparePrintSettings"]/*' />
        public event EventHandler<PrintReportEventArgs> PreparePrintSettings;

        /// <include file='CodeDoc/ReportComponent.xml' path='CodeDoc/Member[@name="E:IxvoTran.Reporting.WinForms.ReportViewer.PreparePrintSettings"]/*' />
        public event EventHandler<PrintReportEventArgs> PreparePrintDialog;

        #endregion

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

		#region Component Designer generated code

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Hosts the canvas and provides its scrolling.
		/// </summary>
		private ScrollViewer scrollView;
		private System.Windows.Forms.ToolStripButton printButton;
		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton onePageButton;
		private System.Windows.Forms.ToolStripButton fourPagesButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton fitPageButton;
		private System.Windows.Forms.ToolStripButton twoPagesButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripTextBox pageNumber;
		private System.Windows.Forms.ToolStripButton previousPageButton;
		private System.Windows.Forms.ToolStripLabel pageLabel;
		private System.Windows.Forms.ToolStripButton nextPageButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ToolStripButton zoomInButton;
		private System.Windows.Forms.ToolStripButton zoomOutButton;
		private System.Windows.Forms.ToolStripTextBox zoomValue;
		private System.Windows.Forms.ToolStripButton sixPagesButton;
		private System.Windows.Forms.ToolStripLabel pageCount;

		/// <summary>
		/// Builds the toolbar items and their click and key handlers. The separators split the
		/// toolbar into print, page layout, fit, navigation and zoom groups.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportViewer));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.printButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.onePageButton = new System.Windows.Forms.ToolStripButton();
			this.twoPagesButton = new System.Windows.Forms.ToolStripButton();
			this.fourPagesButton = new System.Windows.Forms.ToolStripButton();
			this.sixPagesButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.fitPageButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.previousPageButton = new System.Windows.Forms.ToolStripButton();
			this.nextPageButton = new System.Windows.Forms.ToolStripButton();
			this.pageNumber = new System.Windows.Forms.ToolStripTextBox();
			this.pageLabel = new System.Windows.Forms.ToolStripLabel();
			this.pageCount = new System.Windows.Forms.ToolStripLabel();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.zoomInButton = new System.Windows.Forms.ToolStripButton();
			this.zoomOutButton = new System.Windows.Forms.ToolStripButton();
			this.zoomValue = new System.Windows.Forms.ToolStripTextBox();
			this.scrollView = new ScrollViewer();
			this.toolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.AutoSize = false;
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(25, 25);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.printButton,
				this.toolStripSeparator1,
				this.onePageButton,
				this.twoPagesButton,
				this.fourPagesButton,
				this.sixPagesButton,
				this.toolStripSeparator2,
				this.fitPageButton,
				this.toolStripSeparator3,
				this.previousPageButton,
				this.nextPageButton,
				this.pageNumber,
				this.pageLabel,
				this.pageCount,
				this.toolStripSeparator4,
				this.zoomInButton,
				this.zoomOutButton,
				this.zoomValue});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = StringResources.GetString(12220);
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip.Size = new System.Drawing.Size(606, 35);
			this.toolStrip.TabIndex = 1;
			this.toolStrip.Text = StringResources.GetString(12214);
			// 
			// printButton
			// 
			this.printButton.AutoSize = false;
			this.printButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.printButton.Image = ((System.Drawing.Image)(Resources.Printer));
			this.printButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.printButton.Name = StringResources.GetString(12174);
			this.printButton.Size = new System.Drawing.Size(32, 32);
			this.printButton.Text = StringResources.GetString(12185);
			this.printButton.Click += new System.EventHandler(this.OnPrintClick);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = StringResources.GetString(12191);
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 35);
			// 
			// onePageButton
			// 
			this.onePageButton.AutoSize = false;
			this.onePageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.onePageButton.Image = ((System.Drawing.Image)(Resources.OnePage));
			this.onePageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.onePageButton.Name = StringResources.GetString(12259);
			this.onePageButton.Size = new System.Drawing.Size(32, 32);
			this.onePageButton.Text = StringResources.GetString(12284);
			this.onePageButton.Click += new System.EventHandler(this.OnSinglePageClick);
			// 
			// twoPagesButton
			// 
			this.twoPagesButton.AutoSize = false;
			this.twoPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.twoPagesButton.Image = ((System.Drawing.Image)(Resources.TwoPages));
			this.twoPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.twoPagesButton.Name = StringResources.GetString(12279);
			this.twoPagesButton.Size = new System.Drawing.Size(32, 32);
			this.twoPagesButton.Text = StringResources.GetString(12227);
			this.twoPagesButton.Click += new System.EventHandler(this.OnSinglePagesClick);
			// 
			// fourPagesButton
			// 
			this.fourPagesButton.AutoSize = false;
			this.fourPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.fourPagesButton.Image = ((System.Drawing.Image)(Resources.FourPages));
			this.fourPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.fourPagesButton.Name = StringResources.GetString(12253);
			this.fourPagesButton.Size = new System.Drawing.Size(29, 32);
			this.fourPagesButton.Text = StringResources.GetString(11304);
			this.fourPagesButton.Click += new System.EventHandler(this.OnFourPagesClick);
			// 
			// sixPagesButton
			// 
			this.sixPagesButton.AutoSize = false;
			this.sixPagesButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.sixPagesButton.Image = ((System.Drawing.Image)(Resources.SixPages));
			this.sixPagesButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.sixPagesButton.Name = StringResources.GetString(11301);
			this.sixPagesButton.Size = new System.Drawing.Size(29, 32);
			this.sixPagesButton.Text = StringResources.GetString(11313);
			this.sixPagesButton.Click += new System.EventHandler(this.OnSixPagesClick);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = StringResources.GetString(11275);
			this.toolStripSeparator2.Size = new System.Drawing.Size(6, 35);
			// 
			// fitPageButton
			// 
			this.fitPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.fitPageButton.Image = ((System.Drawing.Image)(Resources.FitPage));
			this.fitPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.fitPageButton.Name = StringResources.GetString(11295);
			this.fitPageButton.Size = new System.Drawing.Size(29, 32);
			this.fitPageButton.Text = StringResources.GetString(11368);
			this.fitPageButton.ToolTipText = StringResources.GetString(11360);
			this.fitPageButton.Click += new System.EventHandler(this.OnFitPageClick);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = StringResources.GetString(11364);
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 35);
			// 
			// previousPageButton
			// 
			this.previousPageButton.AutoSize = false;
			this.previousPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.previousPageButton.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(11336))));
			this.previousPageButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.previousPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.previousPageButton.Name = StringResources.GetString(11354);
			this.previousPageButton.Size = new System.Drawing.Size(32, 32);
			this.previousPageButton.Text = StringResources.GetString(11350);
			this.previousPageButton.Click += new System.EventHandler(this.OnPreviousPageClick);
			// 
			// nextPageButton
			// 
			this.nextPageButton.AutoSize = false;
			this.nextPageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.nextPageButton.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(11428))));
			this.nextPageButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.nextPageButton.Name = StringResources.GetString(11446);
			this.nextPageButton.Size = new System.Drawing.Size(32, 32);
			this.nextPageButton.Text = StringResources.GetString(11394);
			this.nextPageButton.Click += new System.EventHandler(this.OnNextPageClick);
			// 
			// pageNumber
			// 
			this.pageNumber.Name = StringResources.GetString(11420);
			this.pageNumber.Size = new System.Drawing.Size(40, 35);
			this.pageNumber.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.pageNumber.ToolTipText = StringResources.GetString(11498);
			this.pageNumber.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnPageNumberKeyDown);
			// 
			// pageLabel
			// 
			this.pageLabel.Name = StringResources.GetString(11494);
			this.pageLabel.Size = new System.Drawing.Size(0, 32);
			// 
			// pageCount
			// 
			this.pageCount.Margin = new System.Windows.Forms.Padding(5, 1, 5, 2);
			this.pageCount.Name = StringResources.GetString(11506);
			this.pageCount.Size = new System.Drawing.Size(0, 32);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = StringResources.GetString(11463);
			this.toolStripSeparator4.Size = new System.Drawing.Size(6, 35);
			// 
			// zoomInButton
			// 
			this.zoomInButton.AutoSize = false;
			this.zoomInButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.zoomInButton.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(10893))));
			this.zoomInButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.zoomInButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.zoomInButton.Name = StringResources.GetString(10896);
			this.zoomInButton.Size = new System.Drawing.Size(32, 32);
			this.zoomInButton.Text = StringResources.GetString(10986);
			this.zoomInButton.Click += new System.EventHandler(this.OnZoomInClick);
			// 
			// zoomOutButton
			// 
			this.zoomOutButton.AutoSize = false;
			this.zoomOutButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.zoomOutButton.Image = ((System.Drawing.Image)(resources.GetObject(StringResources.GetString(10978))));
			this.zoomOutButton.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.zoomOutButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.zoomOutButton.Name = StringResources.GetString(10997);
			this.zoomOutButton.Size = new System.Drawing.Size(32, 32);
			this.zoomOutButton.Text = StringResources.GetString(10969);
			this.zoomOutButton.Click += new System.EventHandler(this.OnZoomOutClick);
			// 
			// zoomValue
			// 
			this.zoomValue.Name = StringResources.GetString(11050);
			this.zoomValue.Size = new System.Drawing.Size(50, 35);
			this.zoomValue.TextBoxTextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.zoomValue.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnZoomValueKeyDown);
			// 
			// scrollView
			// 
			this.scrollView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.scrollView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.scrollView.Location = new System.Drawing.Point(0, 35);
			this.scrollView.Name = StringResources.GetString(11064);
			this.scrollView.ScrollableControl = null;
			this.scrollView.Size = new System.Drawing.Size(606, 501);
			this.scrollView.TabIndex = 0;
			// 
			// ReportViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.scrollView);
			this.Controls.Add(this.toolStrip);
			this.Name = StringResources.GetString(11063);
			this.Size = new System.Drawing.Size(606, 536);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}


    /// <summary>
    /// Shared by both print events. PrintDialog is only filled for PreparePrintDialog, and Handled
    /// is read only after PreparePrintSettings.
    /// </summary>
    public class PrintReportEventArgs
    {
        PrintDialog printDialog;

        /// <summary>
        /// The dialog that will be displayed for printing.
        /// </summary>
        public PrintDialog PrintDialog
        {
            get { return printDialog; }
            set { printDialog = value; }
        }

        ReportPrinter reportPrinter;

        /// <summary>
        /// The document that will be printed.
        /// </summary>
        public ReportPrinter ReportPrinter
        {
            get { return reportPrinter; }
            set { reportPrinter = value; }
        }

        bool printHandled;

        public bool Handled
        {
            get { return printHandled; }
            set { printHandled = value; }
        }
    }
}
