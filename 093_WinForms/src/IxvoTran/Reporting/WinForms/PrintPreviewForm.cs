/*
 * Shows a print preview window around a PrintPreviewControl, with a toolbar for printing, zoom
 * presets, page grid layout, page navigation, orientation and printer choice. The constructor
 * builds the controls, sets tooltips from a PreviewOptions object or from built-in English text,
 * and fills the print drop-down with the installed printers. If Document is assigned before the
 * form loads, OnLoad names the document, sets the orientation icon and switches to automatic zoom.
 * Changing orientation or printer edits the document's page settings and then reattaches the
 * document through ResetPreviewArea, so the preview is rebuilt from the first page. The Document
 * setter keeps the printer menu's checkmark on the document's current printer.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Resources;
using System.Windows.Forms;
using IxvoTran.Reporting;

#endregion


namespace IxvoTran.Reporting.WinForms
{
    public class PrintPreviewForm : Form
    {
        /// <summary>
        /// These index whichever ImageList the toolbar holds, so an options.ButtonImages list must
        /// have matching images at positions 11 and 12.
        /// </summary>
        const int IDR_LANDSCAPE = 11;    // Landscape icon index for the corresponding toolbar button
        const int IDR_PORTRAIT = 12;    // Portrait icon index for the corresponding toolbar button

        /// <summary>
        /// May be null; every read below checks for null and falls back to fixed English text.
        /// </summary>
        private PreviewOptions options;     // User-specified PrintPreview UI customizations    
        /// <summary>
        /// Applied to Document.DocumentName in OnLoad rather than here, because Document is
        /// normally assigned after construction.
        /// </summary>
        String documentName;                // The document name
        ImageList imageList1;
        ToolStripMenuItem mPerc10;
        ToolStripMenuItem mPerc25;
        ToolStripMenuItem mPerc50;
        ToolStripMenuItem mPerc75;
        ContextMenuStrip cmsZoom;
        ToolStripMenuItem mZoomAuto;
        ToolStripMenuItem mPerc150;
        ToolStripMenuItem mPerc200;
        ToolStripMenuItem mPerc500;
        ToolStripMenuItem mPerc100;
        Panel panel1;
        private IContainer components;
        ToolStrip toolBar1;
        TextBox textPageNo;
        ToolStripMenuItem buttonPrint;
        ToolStripMenuItem buttonZoom;
        ToolStripSeparator toolBarButtonSeparator;
        ToolStripButton buttonOnePage;
        ToolStripButton buttonTwoPages;
        ToolStripButton buttonThreePages;
        ToolStripButton buttonFourPages;
        ToolStripButton buttonSixPages;
        ToolStripSeparator toolBarSeparator;
        ToolStripButton buttonFirstPage;
        ToolStripButton buttonPrevPage;
        ToolStripButton buttonPageNo;
        ToolStripButton buttonNextPage;
        ToolStripButton buttonLastPage;
        ToolStripSeparator toolBarPrinterSeparator;
        ToolStripButton buttonLandscape;
        ContextMenuStrip menuPrinterList;
        PrintPreviewControl printPreviewControl1;

        /// <summary>
        /// Passes null options, so the English tooltips and the resource icon and image list stay
        /// in effect.
        /// </summary>
        public PrintPreviewForm() : this("Document", null)
        {
        }

        /// <summary>
        /// InitializeComponent must run first because every button and menu item used below is
        /// created there.
        /// </summary>
        public PrintPreviewForm(String documentName, PreviewOptions options)
        {
            // Initialize GUI components
            InitializeComponent();

            // Set user options
            this.options = options;
            this.documentName = documentName;            

            // The landscape tooltip is not set in this branch; AdjustLandscapeButtonIcon sets it
            // on load once a document exists.
            if (options == null)
            {
                buttonPrint.ToolTipText = "Print";
                buttonZoom.ToolTipText = "Zoom";
                buttonOnePage.ToolTipText = "One page";
                buttonTwoPages.ToolTipText = "Two pages";
                buttonThreePages.ToolTipText = "Three pages";
                buttonFourPages.ToolTipText = "Four pages";
                buttonSixPages.ToolTipText = "Six pages";
                buttonFirstPage.ToolTipText = "First page";
                buttonPrevPage.ToolTipText = "Previous page";
                buttonNextPage.ToolTipText = "Next page";
                buttonLastPage.ToolTipText = "Last page";
            }
            else
            { 
                buttonPrint.ToolTipText = options.PrintToolTip;
                buttonZoom.ToolTipText = options.ZoomToolTip;
                buttonOnePage.ToolTipText = options.OnePageToolTip;
                buttonTwoPages.ToolTipText = options.TwoPagesToolTip;
                buttonThreePages.ToolTipText = options.ThreePagesToolTip;
                buttonFourPages.ToolTipText = options.FourPagesToolTip;
                buttonSixPages.ToolTipText = options.SixPagesToolTip;
                buttonFirstPage.ToolTipText = options.FirstPageToolTip;
                buttonPrevPage.ToolTipText = options.PreviousPageToolTip;
                buttonNextPage.ToolTipText = options.NextPageToolTip;
                buttonLastPage.ToolTipText = options.LastPageToolTip;
                buttonLandscape.ToolTipText = options.LandscapeToolTip;
                mZoomAuto.Text = options.ZoomAutoCmdText;
                // Replaces the icon loaded from resources in InitializeComponent.
                this.Icon = options.TitleBarIcon;

                // Without custom images the toolbar keeps imageList1 from the form resources.
                if (options.ButtonImages != null)
                    toolBar1.ImageList = options.ButtonImages;
            }
            // One handler serves every printer entry; menuPrinter_Click tells printers apart by
            // the clicked item's Text.
            EventHandler printerSelected = new EventHandler(menuPrinter_Click);

            // No entry is checked here; the Document setter places the checkmark once a document
            // is assigned.
            foreach (String printer in PrinterSettings.InstalledPrinters)
                menuPrinterList.Items.Add(printer, null, printerSelected);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);
            
            // With no document the name and orientation icon are skipped, since
            // AdjustLandscapeButtonIcon reads Document.DefaultPageSettings.
            if (Document != null)
            {
                Document.DocumentName = documentName;
                AdjustLandscapeButtonIcon();
            }

            // Select automatic zoom
            ChangeZoomFactor(0);

            // Align page text box with the toolbar items. 
            Rectangle r = buttonPageNo.Bounds;
            // Centers the text box vertically on the disabled placeholder button, using integer
            // division: a button at Y=2 with height 31 and a box 20 high gives 2 + 15 - 10 = 7.
            int y = r.Y + r.Height / 2 - textPageNo.Bounds.Height / 2;

            // Takes the placeholder's X and width but keeps the text box's own height, so the page
            // number sits over buttonPageNo.
            textPageNo.Bounds = new Rectangle(r.X, y, r.Width, textPageNo.Height);
        }

        /// <summary>
        /// Refreshes the preview...
        /// </summary>
        private void ResetPreviewArea()
        {
            // Setting Document=null forces internal cleanup of the 
            // PrintPreviewControl and subsequent repaint of InvalidatePreview
            PrintDocument doc = Document;
            
            // The null must be assigned before the document is set again; reassigning also reruns
            // the setter's checkmark loop, which keeps the printer menu in step after a printer
            // change.
            Document = null;
            Document = doc;

            // reset to first page
            printPreviewControl1.StartPage = 0;

            // reset tool bar text box
            textPageNo.Text = (printPreviewControl1.StartPage + 1).ToString();

            // Makes the control regenerate its pages from the document's current page settings.
            printPreviewControl1.InvalidatePreview();
        }

        /// <summary>
        /// Adjusts the Landscape button Icon according to the current document page orientation
        /// </summary>
        private void AdjustLandscapeButtonIcon()
        {
            // Requires a non-null Document; both callers ensure one. The icon shows the current
            // orientation while the tooltip offers the opposite one.
            if (Document.DefaultPageSettings.Landscape)
            {
                if (options == null)
                    buttonLandscape.ToolTipText = "Set portrait orientation";
                else
                    buttonLandscape.ToolTipText = options.PortraitToolTip;
                buttonLandscape.ImageIndex = IDR_LANDSCAPE;
            }
            else
            {
                if (options == null)
                    buttonLandscape.ToolTipText = "Set landscape orientation";
                else
                    buttonLandscape.ToolTipText = options.LandscapeToolTip;
                buttonLandscape.ImageIndex = IDR_PORTRAIT;
            }
        }

        /// <summary>
        /// Changes the page orientation of the Document and resets the preview page
        /// </summary>
        private void ToggleOrientation()
        {
            // The setting is flipped before the preview is rebuilt so the new pages use it; the
            // icon is updated last to match the new state.
            Document.DefaultPageSettings.Landscape = !Document.DefaultPageSettings.Landscape;
            ResetPreviewArea();
            AdjustLandscapeButtonIcon();
        }

        /// <summary>
        /// A zoom of 0 turns on AutoZoom; a positive value turns it off and sets that exact zoom; a
        /// negative value turns AutoZoom off, leaves Zoom unchanged and checks no item. A value of
        /// 1.5 checks only the 150% entry, while a value not in the presets, such as 1.2, leaves
        /// every entry unchecked.
        /// </summary>
        private void ChangeZoomFactor(double zoom)
        {
            printPreviewControl1.AutoZoom = (zoom == 0);
            if (zoom > 0)
                printPreviewControl1.Zoom = zoom;

            // Comparing with Double.Epsilon amounts to exact equality; it matches because the
            // handlers pass the same literals tested here.
            mZoomAuto.Checked = Math.Abs(zoom - 0) < Double.Epsilon;
            mPerc500.Checked = Math.Abs(zoom - 5.0) < Double.Epsilon;
            mPerc200.Checked = Math.Abs(zoom - 2.0) < Double.Epsilon;
            mPerc150.Checked = Math.Abs(zoom - 1.5) < Double.Epsilon;
            mPerc100.Checked = Math.Abs(zoom - 1.0) < Double.Epsilon;
            mPerc75.Checked = Math.Abs(zoom - 0.75) < Double.Epsilon;
            mPerc50.Checked = Math.Abs(zoom - 0.5) < Double.Epsilon;
            mPerc25.Checked = Math.Abs(zoom - 0.25) < Double.Epsilon;
            mPerc10.Checked = Math.Abs(zoom - 0.1) < Double.Epsilon;
        }

        /// <summary>
        /// Each preset handler passes its fixed factor to ChangeZoomFactor, which also moves the
        /// checkmark.
        /// </summary>
        private void mPerc10_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(.1);
        }

        private void mPerc25_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(.25);
        }

        private void mPerc50_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(.50);
        }

        private void mPerc75_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(.75);
        }

        private void mPerc100_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(1.0);
        }

        private void mPerc150_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(1.5);
        }

        private void mPerc200_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(2.0);
        }

        private void mPerc500_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(5.0);
        }

        private void mZoomAuto_Click(object sender, EventArgs e)
        {
            ChangeZoomFactor(0);
        }

        /// <summary>
        /// Each branch compares the clicked item by reference with one toolbar button; at most one
        /// branch matches a given click.
        /// </summary>
        private void toolBar1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            var button = e.ClickedItem;

            if (button == buttonPrint)
            {                
                // The dialog is shown only when options exist and ask for it; otherwise the
                // document prints at once with its current settings.
                if (options != null && options.DisplayPrintDialog)
                {
                    PrintDialog printDialog = new PrintDialog();
                    printDialog.AllowPrintToFile = false;
                    printDialog.AllowSomePages = true;

                    // The dialog edits the document's own PrinterSettings, first presetting a
                    // range of pages 1 to 100 within allowed limits of 1 to 10000.
                    printDialog.Document = printPreviewControl1.Document;
                    printDialog.Document.PrinterSettings.MinimumPage = 1;
                    printDialog.Document.PrinterSettings.MaximumPage = 10000;
                    printDialog.Document.PrinterSettings.FromPage = 1;
                    printDialog.Document.PrinterSettings.ToPage = 100;

                    if (printDialog.ShowDialog(this) == DialogResult.OK)
                        printPreviewControl1.Document.Print();
                }
                else
                    printPreviewControl1.Document.Print();
            }
            // The button itself restores automatic zoom; the fixed percentages are in its
            // drop-down.
            if (button == buttonZoom)
            {
                ChangeZoomFactor(0);
            }
            // The layouts are Columns by Rows grids: four pages is 2 by 2 and six pages is 3 by 2.
            if (button == buttonOnePage)
            {
                printPreviewControl1.Columns = 1;
                printPreviewControl1.Rows = 1;
            }
            if (button == buttonTwoPages)
            {
                printPreviewControl1.Columns = 2;
                printPreviewControl1.Rows = 1;
            }
            if (button == buttonThreePages)
            {
                printPreviewControl1.Columns = 3;
                printPreviewControl1.Rows = 1;
            }
            if (button == buttonFourPages)
            {
                printPreviewControl1.Columns = 2;
                printPreviewControl1.Rows = 2;
            }
            if (button == buttonSixPages)
            {
                printPreviewControl1.Columns = 3;
                printPreviewControl1.Rows = 2;
            }
            if (button == buttonFirstPage)
            {
                printPreviewControl1.StartPage = 0;
                textPageNo.Text = (printPreviewControl1.StartPage + 1).ToString();
            }
            if (button == buttonPrevPage)
            {
                // This guard stops StartPage from going below zero.
                if (printPreviewControl1.StartPage > 0)
                {
                    printPreviewControl1.StartPage--;
                    textPageNo.Text = (printPreviewControl1.StartPage + 1).ToString();
                }
            }
            if (button == buttonNextPage)
            {
                // There is no upper check here; the text box reads StartPage back after setting
                // it, so it shows whatever value the control keeps.
                printPreviewControl1.StartPage++;
                textPageNo.Text = (printPreviewControl1.StartPage + 1).ToString();
            }
            if (button == buttonLastPage)
            {
                // Int32.MaxValue asks for the furthest start page; the number shown again comes
                // from reading StartPage back.
                printPreviewControl1.StartPage = Int32.MaxValue;
                textPageNo.Text = (printPreviewControl1.StartPage + 1).ToString();
            }

            if (button == buttonLandscape)
            {
                ToggleOrientation();
            }            
        }

        /// <summary>
        /// Ignores senders that are not menu items and clicks on the printer that is already
        /// checked.
        /// </summary>
        void menuPrinter_Click(Object sender, EventArgs e)
        {
            var item = sender as ToolStripMenuItem;
            if (item == null)
                return;

            if (item.Checked)
                return;

            // Set printer name, but keep page settings.
            PrintDocument doc = Document;
            // Margins and orientation are saved first because the cloned defaults of the new
            // printer replace them.
            System.Drawing.Printing.Margins margins = doc.DefaultPageSettings.Margins;
            bool         bIsLandscape = doc.DefaultPageSettings.Landscape;

            doc.PrinterSettings.PrinterName = item.Text;
                        
            // A clone is used so later edits to the document's page settings do not change the
            // printer's default settings object.
            doc.DefaultPageSettings = (PageSettings)doc.PrinterSettings.DefaultPageSettings.Clone();
            doc.DefaultPageSettings.Landscape = bIsLandscape;
            doc.DefaultPageSettings.Margins = margins;
                        
            // Reassigning Document through ResetPreviewArea also moves the checkmark to the new
            // printer.
            ResetPreviewArea();            
        }

        /// <summary>
        /// Wraps the preview control's document. The setter checks the menu item whose text equals
        /// the printer name and unchecks the rest; if nothing matches, no item is checked.
        /// </summary>
        public PrintDocument Document
        {
            get { return printPreviewControl1.Document; }
            set
            {
                printPreviewControl1.Document = value;

                // Place a checkmark in front of the document's printer
                if (value != null)
                {
                    foreach (ToolStripMenuItem item in menuPrinterList.Items)
                        item.Checked = (item.Text == value.PrinterSettings.PrinterName) ? true : false;
                }
            }
        }

        /// <summary>
        /// Passes straight through to the preview control.
        /// </summary>
        public bool UseAntiAlias
        {
            get
            {
                return printPreviewControl1.UseAntiAlias;
            }
            set
            {
                printPreviewControl1.UseAntiAlias = value;
            }
        }

        /// <summary>
        /// components owns imageList1 and both context menus, because they were created with it as
        /// their container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls inside SuspendLayout and ResumeLayout. The preview control is added
        /// before panel1, so the panel docks to the top and the preview fills the remaining space.
        /// The landscape button starts at image 12, the portrait index.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPreviewForm));
            imageList1 = new System.Windows.Forms.ImageList(components);
            mPerc10 = new System.Windows.Forms.ToolStripMenuItem();
            mPerc25 = new System.Windows.Forms.ToolStripMenuItem();
            mPerc50 = new System.Windows.Forms.ToolStripMenuItem();
            mPerc100 = new System.Windows.Forms.ToolStripMenuItem();
            cmsZoom = new System.Windows.Forms.ContextMenuStrip(components);
            mZoomAuto = new System.Windows.Forms.ToolStripMenuItem();
            mPerc150 = new System.Windows.Forms.ToolStripMenuItem();
            mPerc200 = new System.Windows.Forms.ToolStripMenuItem();
            mPerc75 = new System.Windows.Forms.ToolStripMenuItem();
            mPerc500 = new System.Windows.Forms.ToolStripMenuItem();
            panel1 = new System.Windows.Forms.Panel();
            textPageNo = new System.Windows.Forms.TextBox();
            toolBar1 = new System.Windows.Forms.ToolStrip();
            buttonPrint = new System.Windows.Forms.ToolStripMenuItem();
            menuPrinterList = new System.Windows.Forms.ContextMenuStrip(components);
            buttonZoom = new System.Windows.Forms.ToolStripMenuItem();
            toolBarButtonSeparator = new System.Windows.Forms.ToolStripSeparator();
            buttonOnePage = new System.Windows.Forms.ToolStripButton();
            buttonTwoPages = new System.Windows.Forms.ToolStripButton();
            buttonThreePages = new System.Windows.Forms.ToolStripButton();
            buttonFourPages = new System.Windows.Forms.ToolStripButton();
            buttonSixPages = new System.Windows.Forms.ToolStripButton();
            toolBarSeparator = new System.Windows.Forms.ToolStripSeparator();
            buttonFirstPage = new System.Windows.Forms.ToolStripButton();
            buttonPrevPage = new System.Windows.Forms.ToolStripButton();
            buttonPageNo = new System.Windows.Forms.ToolStripButton();
            buttonNextPage = new System.Windows.Forms.ToolStripButton();
            buttonLastPage = new System.Windows.Forms.ToolStripButton();
            toolBarPrinterSeparator = new System.Windows.Forms.ToolStripSeparator();
            buttonLandscape = new System.Windows.Forms.ToolStripButton();
            printPreviewControl1 = new System.Windows.Forms.PrintPreviewControl();
            panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream"));
            imageList1.TransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            imageList1.Images.SetKeyName(0, "");
            imageList1.Images.SetKeyName(1, "");
            imageList1.Images.SetKeyName(2, "");
            imageList1.Images.SetKeyName(3, "");
            imageList1.Images.SetKeyName(4, "");
            imageList1.Images.SetKeyName(5, "");
            imageList1.Images.SetKeyName(6, "");
            imageList1.Images.SetKeyName(7, "");
            imageList1.Images.SetKeyName(8, "");
            imageList1.Images.SetKeyName(9, "");
            imageList1.Images.SetKeyName(10, "");
            imageList1.Images.SetKeyName(11, "");
            imageList1.Images.SetKeyName(12, "");
            imageList1.Images.SetKeyName(13, "");
            // 
            // mPerc10
            // 
            mPerc10.Text = "10%";
            mPerc10.Click += new System.EventHandler(mPerc10_Click);
            // 
            // mPerc25
            // 
            mPerc25.Text = "25%";
            mPerc25.Click += new System.EventHandler(mPerc25_Click);
            // 
            // mPerc50
            // 
            mPerc50.Text = "50%";
            mPerc50.Click += new System.EventHandler(mPerc50_Click);
            // 
            // mPerc100
            // 
            mPerc100.Text = "100%";
            mPerc100.Click += new System.EventHandler(mPerc100_Click);
            // 
            // cmsZoom
            // 
            cmsZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                mZoomAuto,
                mPerc500,
                mPerc200,
                mPerc150,
                mPerc100,
                mPerc75,
                mPerc50,
                mPerc25,
                mPerc10});
            // 
            // mZoomAuto
            // 
            mZoomAuto.Checked = true;
            mZoomAuto.Text = "Auto";
            mZoomAuto.Click += new System.EventHandler(mZoomAuto_Click);
            // 
            // mPerc150
            // 
            mPerc150.Text = "150%";
            mPerc150.Click += new System.EventHandler(mPerc150_Click);
            // 
            // mPerc200
            // 
            mPerc200.Text = "200%";
            mPerc200.Click += new System.EventHandler(mPerc200_Click);
            // 
            // mPerc500
            // 
            mPerc500.Text = "500%";
            mPerc500.Click += new System.EventHandler(mPerc500_Click);
            // 
            // mPerc75
            // 
            mPerc75.Text = "75%";
            mPerc75.Click += new System.EventHandler(mPerc75_Click);
            // 
            // panel1
            // 
            panel1.Controls.Add(textPageNo);
            panel1.Controls.Add(toolBar1);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(640, 34);
            panel1.TabIndex = 6;
            // 
            // textPageNo
            // 
            textPageNo.BackColor = System.Drawing.SystemColors.Control;
            textPageNo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            textPageNo.Enabled = false;
            textPageNo.Location = new System.Drawing.Point(336, 8);
            textPageNo.Name = "textPageNo";
            textPageNo.Size = new System.Drawing.Size(24, 20);
            textPageNo.TabIndex = 5;
            textPageNo.Text = "1";
            textPageNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // toolBar1
            // 
            toolBar1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                buttonPrint,
                buttonZoom,
                toolBarButtonSeparator,
                buttonOnePage,
                buttonTwoPages,
                buttonThreePages,
                buttonFourPages,
                buttonSixPages,
                toolBarSeparator,
                buttonFirstPage,
                buttonPrevPage,
                buttonPageNo,
                buttonNextPage,
                buttonLastPage,
                toolBarPrinterSeparator,
                buttonLandscape});
            toolBar1.ImageList = imageList1;
            toolBar1.Location = new System.Drawing.Point(0, 0);
            toolBar1.Name = "toolBar1";
            toolBar1.Size = new System.Drawing.Size(640, 37);
            toolBar1.TabIndex = 0;
            toolBar1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(toolBar1_ItemClicked);
            // 
            // buttonPrint
            // 
            buttonPrint.DropDown = menuPrinterList;
            buttonPrint.ImageIndex = 0;
            buttonPrint.Name = "buttonPrint";
            // 
            // buttonZoom
            // 
            buttonZoom.DropDown = cmsZoom;
            buttonZoom.ImageIndex = 1;
            buttonZoom.Name = "buttonZoom";
            // 
            // toolBarButtonSeparator
            // 
            toolBarButtonSeparator.Name = "toolBarButtonSeparator";
            toolBarButtonSeparator.Size = new System.Drawing.Size(6, 35);
            // 
            // buttonOnePage
            // 
            buttonOnePage.ImageIndex = 2;
            buttonOnePage.Name = "buttonOnePage";
            // 
            // buttonTwoPages
            // 
            buttonTwoPages.ImageIndex = 3;
            buttonTwoPages.Name = "buttonTwoPages";
            // 
            // buttonThreePages
            // 
            buttonThreePages.ImageIndex = 4;
            buttonThreePages.Name = "buttonThreePages";
            // 
            // buttonFourPages
            // 
            buttonFourPages.ImageIndex = 5;
            buttonFourPages.Name = "buttonFourPages";
            // 
            // buttonSixPages
            // 
            buttonSixPages.ImageIndex = 6;
            buttonSixPages.Name = "buttonSixPages";
            // 
            // toolBarSeparator
            // 
            toolBarSeparator.Name = "toolBarSeparator";
            toolBarSeparator.Size = new System.Drawing.Size(6, 35);
            // 
            // buttonFirstPage
            // 
            buttonFirstPage.ImageIndex = 7;
            buttonFirstPage.Name = "buttonFirstPage";
            // 
            // buttonPrevPage
            // 
            buttonPrevPage.ImageIndex = 8;
            buttonPrevPage.Name = "buttonPrevPage";
            // 
            // buttonPageNo
            // 
            buttonPageNo.Enabled = false;
            buttonPageNo.Name = "buttonPageNo";
            // 
            // buttonNextPage
            // 
            buttonNextPage.ImageIndex = 9;
            buttonNextPage.Name = "buttonNextPage";
            // 
            // buttonLastPage
            // 
            buttonLastPage.ImageIndex = 10;
            buttonLastPage.Name = "buttonLastPage";
            // 
            // toolBarPrinterSeparator
            // 
            toolBarPrinterSeparator.Name = "toolBarPrinterSeparator";
            toolBarPrinterSeparator.Size = new System.Drawing.Size(6, 35);
            // 
            // buttonLandscape
            // 
            buttonLandscape.ImageIndex = 12;
            buttonLandscape.Name = "buttonLandscape";
            // 
            // printPreviewControl1
            // 
            printPreviewControl1.AutoZoom = false;
            printPreviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            printPreviewControl1.Location = new System.Drawing.Point(0, 34);
            printPreviewControl1.Name = "printPreviewControl1";
            printPreviewControl1.Size = new System.Drawing.Size(640, 388);
            printPreviewControl1.TabIndex = 12;
            printPreviewControl1.Zoom = 1.0;
            // 
            // PrintPreviewForm
            // 
            this.ClientSize = new System.Drawing.Size(640, 422);
            this.Controls.Add(this.printPreviewControl1);
            this.Controls.Add(this.panel1);
            this.Icon = (System.Drawing.Icon)(resources.GetObject("$this.Icon"));
            this.MinimumSize = new System.Drawing.Size(584, 392);
            this.Name = "PrintPreviewForm";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
