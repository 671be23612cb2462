/*
 * Prints or previews a workbook by rendering its worksheets page by page onto a System.Drawing
 * PrintDocument. The public Print and PrintPreview methods store the workbook and document, attach
 * the BeginPrint and PrintPage handlers, run the job, and then detach them. BeginPrint resets the
 * cursors. Each PrintPage call prepares a worksheet's layout when it starts a sheet, paints one
 * block of cells bounded by manual page breaks, and then advances the cursors, moving on to the
 * next worksheet when the current one runs out. All paging state lives in instance fields shared
 * by these handlers, and a "some pages" range is honoured by skipping pages before FromPage and
 * stopping after ToPage.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Exports a Workbook document to a printer or a print preview window.
	/// </summary>
	public class WorkbookPrinter
	{
		private string documentName;

		private Margins margins;
		
		private string headerFormat;
		
		private float scale;
		
		private int fromWorksheet;
		
		/// <summary>
		/// -1 means print through the last worksheet in the workbook.
		/// </summary>
		private int toWorksheet;
		
		private bool enableGridLines;
		
		private bool enableObjects;
		
		private PageOrder pageOrder;
		
		private bool landscape;

		private IWin32Window owner;

		private Workbook workbook;

		private PrintDocument printDocument;

		/// <summary>
		/// Index of the worksheet being printed; BeginPrint sets it to FromWorksheet.
		/// </summary>
		private int currentWorksheet;

		/// <summary>
		/// 1-based page within the current worksheet; a value of 1 makes OnPrintPage rebuild the
		/// sheet's layout data.
		/// </summary>
		private int currentPage;
		/// <summary>
		/// Page number across the whole job, used for the header and for the FromPage/ToPage
		/// checks.
		/// </summary>
		private int pageCounter;

		/// <summary>
		/// Exclusive bounds of the used area, set by PrepareWorksheetPageData; MoveToNextPage stops
		/// once the next start column or row reaches them.
		/// </summary>
		private int pageWidth;
		private int pageHeight;
		/// <summary>
		/// Top-left cell of the page about to be printed.
		/// </summary>
		private int firstColumn;
		private int firstRow;

		/// <summary>
		/// Columns and rows flagged with PageBreak, sorted by Index; a break index is taken as the
		/// last column or row of a page.
		/// </summary>
		List<ColumnStorage> pageBreakColumns;
		List<RowStorage> pageBreakRows;

		/// <summary>
		/// Creates a new <see cref="WorkbookPrinter"/> instance.
		/// </summary>
		public WorkbookPrinter()
			: this(null)
		{ }

		/// <summary>
		/// Creates a new <see cref="WorkbookPrinter"/> instance displaying all
		/// message boxes with the specified owner.
		/// </summary>
		public WorkbookPrinter(IWin32Window owner)
		{
			this.owner = owner;

			DocumentName = Res.PrintDocumentName;
			Margins = new Margins(50, 50, 50, 50);
			HeaderFormat = Res.PrintHeader;
			Scale = 100;

			// With -1 the job runs to the last worksheet unless a caller sets an explicit end.
			ToWorksheet = -1;

			EnableObjects = true;
		}

		/// <summary>
		/// Prints a Workbook.
		/// </summary>
		/// <param name="workbook">The object to be printed.</param>
		public void Print(Workbook workbook)
		{
			PrintDialog dialog = new PrintDialog();
			dialog.AllowPrintToFile = false;
			dialog.AllowSomePages = true;
			dialog.UseEXDialog = true;
			dialog.Document = new PrintDocument();
			dialog.Document.DocumentName = DocumentName;
			dialog.Document.DefaultPageSettings.Margins = Margins;
			dialog.Document.DefaultPageSettings.Landscape = Landscape;
			dialog.Document.PrinterSettings.MinimumPage = 1;
			dialog.Document.PrinterSettings.MaximumPage = 10000;
			dialog.Document.PrinterSettings.FromPage = 1;
			// These only prefill the dialog's page boxes; the job reads the range the user finally
			// picks from the same PrinterSettings.
			dialog.Document.PrinterSettings.ToPage = 100;
			dialog.Document.PrinterSettings.PrintRange = PrintRange.AllPages;

			if (dialog.ShowDialog(owner) == DialogResult.OK)
			{
				// The dialog's document carries the chosen printer and page range into the
				// printing overload.
				Print(workbook, dialog.Document);
			}
		}

		public void Print(Workbook workbook, PrintDocument printDocument)
		{
			this.workbook = workbook;
			this.printDocument = printDocument;

			// Handlers are removed after Print returns, so repeated calls on the same document do
			// not stack duplicate handlers.
			printDocument.BeginPrint += OnPrintBeginPrint;
			printDocument.PrintPage += OnPrintPage;
			printDocument.Print();
			printDocument.PrintPage -= OnPrintPage;
			printDocument.BeginPrint -= OnPrintBeginPrint;
		}

		/// <summary>
		/// Prints a Workbook to a print preview window.
		/// </summary>
		/// <param name="workbook">The object to be printed.</param>
		public void PrintPreview(Workbook workbook)
		{
			PrintDocument printDocument = new PrintDocument();
			printDocument.DocumentName = DocumentName;
			printDocument.DefaultPageSettings.Margins = Margins;
			printDocument.DefaultPageSettings.Landscape = Landscape;

			PrintPreview(workbook, printDocument);
		}

		public void PrintPreview(Workbook workbook, PrintDocument printDocument)
		{
			this.workbook = workbook;
			this.printDocument = printDocument;

			printDocument.BeginPrint += OnPrintBeginPrint;
			printDocument.PrintPage += OnPrintPage;

			PrintPreviewDialog preview = new PrintPreviewDialog();
			preview.Document = printDocument;
			preview.ShowDialog(owner);
			preview.Dispose();

			// Pages are generated while the preview is open, so the handlers must stay attached
			// until the dialog closes.
			printDocument.PrintPage -= OnPrintPage;
			printDocument.BeginPrint -= OnPrintBeginPrint;
		}

		private void OnPrintBeginPrint(object sender, PrintEventArgs e)
		{
			currentWorksheet = FromWorksheet;
			currentPage = 1;
			pageCounter = 1;
			// Cancels when the start sheet is past the end, e.g. 3 sheets and FromWorksheet 3, or
			// when an explicit ToWorksheet comes before FromWorksheet.
			if (FromWorksheet >= this.workbook.Worksheets.Count)
				e.Cancel = true;
			if (ToWorksheet != -1 && ToWorksheet < FromWorksheet)
				e.Cancel = true;
		}

		private void OnPrintPage(object sender, PrintPageEventArgs e)
		{
			Worksheet worksheet = this.workbook.Worksheets[currentWorksheet];
			if (currentPage == 1)
				PrepareWorksheetPageData(worksheet);

			// False means this sheet is exhausted; moving to the next sheet sets currentPage to 1,
			// so the next call prepares that sheet.
			bool result = PrintWorksheet(worksheet, e);
			if (!result)
			{
				if (PrepareNextWorksheetPageData())
					result = true;
			}

			if (result && e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
				result = pageCounter <= e.PageSettings.PrinterSettings.ToPage;

			e.HasMorePages = result;
		}

		internal bool PrintWorksheet(Worksheet worksheet, PrintPageEventArgs e)
		{
			System.Drawing.Drawing2D.GraphicsState graphicsState = e.Graphics.Save();
			// The margin rectangle is captured in world space before the transform is replaced, so
			// it can be re-expressed under the new pixel-unit, scaled transform.
			RectangleF pageBounds = e.MarginBounds.TransformRect(e.Graphics, System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World);

			RenderContext renderContext = new RenderContext();
			renderContext.IsPrinting = true;
			renderContext.DrawGridLines = EnableGridLines;
			renderContext.DrawPartialCells = false;
			renderContext.DrawExtras = false;
			renderContext.FirstColumn = firstColumn;
			renderContext.FirstRow = firstRow;
			// Tentative end at the next page break; the painter's Prepare decides how many whole
			// cells actually fit and reports LastColumn and LastRow.
			renderContext.LastColumn = GetLastPageColumn(firstColumn);
			renderContext.LastRow = GetLastPageRow(firstRow);
			renderContext.ForceFit = true;

			e.Graphics.ResetTransform();
			e.Graphics.PageUnit = GraphicsUnit.Pixel;
			e.Graphics.ScaleTransform(Scale / 100f, Scale / 100f);
			renderContext.DpiX = e.Graphics.DpiX;
			renderContext.DpiY = e.Graphics.DpiY;

			RectangleF frame = pageBounds.TransformRect(e.Graphics, System.Drawing.Drawing2D.CoordinateSpace.World, System.Drawing.Drawing2D.CoordinateSpace.Device);
			Rectangle bounds = new Rectangle(0, 0, (int)frame.Width, (int)frame.Height);
			CellPainter cellPainter = new CellPainter(worksheet, renderContext);
			bounds = cellPainter.Prepare(bounds, null);
			// Prepare returns the bounds actually used, which become the clip for cells and
			// drawings.
			renderContext.ContentClip = bounds;

			int previewPageCount = 0;
			if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
				previewPageCount = e.PageSettings.PrinterSettings.FromPage;
			// Lays out and discards pages until pageCounter reaches FromPage; with FromPage 3,
			// pages 1 and 2 are advanced over and page 3 is painted. It returns false, drawing
			// nothing, if the worksheets run out first.
			while (previewPageCount != 0 && pageCounter < previewPageCount)
			{
				if (!MoveToNextPage(cellPainter.LastColumn, cellPainter.LastRow))
				{
					if (!PrepareNextWorksheetPageData())
						return false;

					worksheet = this.workbook.Worksheets[currentWorksheet];
					PrepareWorksheetPageData(worksheet);
					cellPainter = new CellPainter(worksheet, renderContext);
				}

				// MoveToNextPage only updates the fields, so the render context has to be
				// refreshed before each new Prepare.
				renderContext.FirstColumn = this.firstColumn;
				renderContext.FirstRow = this.firstRow;
				renderContext.LastColumn = GetLastPageColumn(firstColumn);
				renderContext.LastRow = GetLastPageRow(firstRow);

				cellPainter.Prepare(bounds, null);
			}

			// Moves the origin to the margin's top-left, because the painters lay out from 0,0.
			e.Graphics.TranslateTransform(frame.Left, frame.Top);

			System.Drawing.Drawing2D.SmoothingMode smoothingMode = e.Graphics.SmoothingMode;
			e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			GraphicsRenderTarget renderTarget = new GraphicsRenderTarget(e.Graphics, false);
			cellPainter.Paint(renderTarget, null);
			if (EnableObjects)
			{
				DrawingPainter drawingPainter = new DrawingPainter(worksheet, renderContext);
				drawingPainter.Paint(renderTarget, bounds, null);
			}
			e.Graphics.SmoothingMode = smoothingMode;
			e.Graphics.Restore(graphicsState);

			// Drawn after Restore so the header uses the page's original units; pageCounter still
			// equals this page's number here.
			DrawHeader(e);

			// Advances the cursors for the next call and reports whether this sheet has more
			// pages.
			return MoveToNextPage(cellPainter.LastColumn, cellPainter.LastRow);
		}

		private int GetLastPageColumn(int firstColumn)
		{
			// Linear scan of the sorted breaks: with breaks at 4 and 9, firstColumn 5 gives 9, and
			// firstColumn 10 falls back to the sheet maximum.
			for (int i = 0; i < pageBreakColumns.Count; ++i)
			{
				if (pageBreakColumns[i].Index >= firstColumn)
					return pageBreakColumns[i].Index;
			}

			return Constants.MaxColumn - 1;
		}

		private int GetLastPageRow(int firstRow)
		{
			for (int i = 0; i < pageBreakRows.Count; ++i)
			{
				if (pageBreakRows[i].Index >= firstRow)
					return pageBreakRows[i].Index;
			}

			return Constants.MaxRow - 1;
		}

		private bool MoveToNextPage(int currentLastColumn, int currentLastRow)
		{
			// Both counters advance even when false is returned, which the ToPage check in
			// OnPrintPage relies on.
			pageCounter++;
			currentPage++;

			Worksheet worksheet = this.workbook.Worksheets[currentWorksheet];
			// Any order other than DownThenOver goes across the columns first, then wraps to
			// column 0 of the next row band.
			if (PageOrder != Spreadsheet.PageOrder.DownThenOver)
			{
				firstColumn = worksheet.Columns.GetNext(currentLastColumn, false);
				if (firstColumn >= pageWidth)
				{
					firstColumn = 0;
					firstRow = worksheet.Rows.GetNext(currentLastRow, false);
					if (firstRow >= pageHeight)
						return false;
				}
			}
			else
			{
				// Down first: goes to the next row band, and at the bottom wraps to row 0 of the
				// next column band.
				firstRow = worksheet.Rows.GetNext(currentLastRow, false);
				if (firstRow >= pageHeight)
				{
					firstRow = 0;
					firstColumn = worksheet.Columns.GetNext(currentLastColumn, false);
					if (firstColumn >= pageWidth)
						return false;
				}
			}

			return true;
		}

		private void PrepareWorksheetPageData(Worksheet worksheet)
		{
			// Last used indexes, widened by merged ranges. E.g. 10 stored columns (last index 9)
			// plus a merge ending at column 12 give pageWidth 13 after the +1 below.
			int pageWidth = worksheet.CellStorage.Columns - 1;
			int pageHeight = worksheet.CellStorage.Rows - 1;

			foreach (CellRange range in worksheet.MergedCells)
			{
				pageWidth = Math.Max(pageWidth, range.Right);
				pageHeight = Math.Max(pageHeight, range.Bottom);
			}
			// A trailing hidden column or row is backed off to the previous one so no page is
			// spent on it; the >= 0 guard skips empty storage.
			if (pageWidth >= 0 && worksheet.Columns.IsHidden(pageWidth))
				pageWidth = worksheet.Columns.GetPrevious(pageWidth, false);
			if (pageHeight >= 0 && worksheet.Rows.IsHidden(pageHeight))
				pageHeight = worksheet.Rows.GetPrevious(pageHeight, false);
			this.pageWidth = pageWidth + 1;
			this.pageHeight = pageHeight + 1;

			firstColumn = 0;
			firstRow = 0;

			pageBreakColumns = worksheet.ColumnStorage.Where(column => column.PageBreak).ToList();
			pageBreakColumns.Sort((c1, c2) => c1.Index.CompareTo(c2.Index));

			pageBreakRows = worksheet.RowStorage.Where(row => row.PageBreak).ToList();
			pageBreakRows.Sort((r1, r2) => r1.Index.CompareTo(r2.Index));
		}

		private bool PrepareNextWorksheetPageData()
		{
			// -1 resolves to the last worksheet. The cursor only moves while below that end, and
			// firstColumn and firstRow are reset later by PrepareWorksheetPageData.
			int toWorksheet = (ToWorksheet != -1) ? ToWorksheet : (this.workbook.Worksheets.Count - 1);
			if (currentWorksheet < toWorksheet)
			{
				currentWorksheet++;
				currentPage = 1;
				return true;
			}

			return false;
		}

		private void DrawHeader(PrintPageEventArgs args)
		{
			if (string.IsNullOrEmpty(HeaderFormat))
				return;

			// The anchor is the horizontal centre of the top margin edge; Far line alignment puts
			// the text's bottom there, so the header sits inside the top margin.
			PointF memberLocation = args.MarginBounds.Location;
			memberLocation.X += args.MarginBounds.Width / 2;

			string header = FormatHeader();

			Style style = Style.DefaultStyle;
			// Font and brush come from the workbook's default style and are disposed right after
			// drawing.
			Font headerFont = new Font(style.FontName, (float)style.FontSize, style.FontStyle, GraphicsUnit.Point);
			SolidBrush headerBrush = new SolidBrush(style.TextColor.Value);
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Far;

			args.Graphics.DrawString(header, headerFont, headerBrush, memberLocation, format);

			format.Dispose();
			headerBrush.Dispose();
			headerFont.Dispose();
		}

		private string FormatHeader()
		{
			Worksheet worksheet = this.workbook.Worksheets[currentWorksheet];

			// Literal, case-sensitive placeholder replacement: "$(WorksheetName) - $(PageNumber)"
			// on page 2 of a sheet named Sales gives "Sales - 2".
			return HeaderFormat
				.Replace(@"$(DocumentName)", DocumentName)
				.Replace(@"$(WorksheetName)", worksheet.Name)
				.Replace(@"$(PageNumber)", pageCounter.ToString());
		}

		/// <summary>
		/// The name of the print document.
		/// </summary>
		public string DocumentName 
		{
			get { return documentName; }
			set { documentName = value; }
		}

		/// <summary>
		/// The print margins.
		/// </summary>
		public Margins Margins 
		{
			get { return margins; }
			set { margins = value; }
		}

		/// <summary>
		/// Format of the header text that is printed on each page.
		/// </summary>
		public string HeaderFormat
		{
			get { return headerFormat; }
			set { headerFormat = value; }
		}

		/// <summary>
		/// Percentage of the original size the spreadsheet should be scaled before printing.
		/// </summary>
		public float Scale 
		{
			// Applied as a factor of Scale/100 in ScaleTransform, so 100 is actual size and 50 is
			// half.
			get { return scale; }
			set { scale = value; }
		}

		/// <summary>
		/// The first worksheet to print. (0-based)
		/// </summary>
		public int FromWorksheet
		{
			// Only checked against the sheet count in BeginPrint.
			get { return fromWorksheet; }
			set { fromWorksheet = value; }
		}

		/// <summary>
		/// The last worksheet to print. (0-based)
		/// </summary>
		public int ToWorksheet
		{
			get { return toWorksheet; }
			set { toWorksheet = value; }
		}

		/// <summary>
		/// Determines if grid lines should be printed.
		/// </summary>
		public bool EnableGridLines
		{
			get { return enableGridLines; }
			set { enableGridLines = value; }
		}

		/// <summary>
		/// Determines if spreadsheet objects (like chart and pictures) should be printed.
		/// </summary>
		public bool EnableObjects
		{
			get { return enableObjects; }
			set { enableObjects = value; }
		}

		/// <summary>
		/// Defines the order in which pages are generated for printing
		/// when a worksheet spans more than one printed page.
		/// </summary>
		public PageOrder PageOrder 
		{
			get { return pageOrder; }
			set { pageOrder = value; }
		}

		/// <summary>
		/// Specifies whether to print the document in landscape or portrait orientation.
		/// </summary>
		public bool Landscape 
		{
			get { return landscape; }
			set { landscape = value; }
		}

	}
}
