/*
 * Prints a Report through the standard .NET printing pipeline. OnBeginPrint converts the page
 * settings from hundredths of an inch into the report's measure unit, lays the report out into
 * pages and picks the first page index. OnQueryPageSettings and OnPrintPage then walk that layout
 * one page per call, sharing the currentPage counter. A missing report, an empty layout or a start
 * page past the end cancels the job before any page is drawn.
 */
using System;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Drawing;
using System.ComponentModel;

namespace IxvoTran.Reporting.WinForms
{
	/// <include file='CodeDoc/ReportComponent.xml' path='CodeDoc/Class[@name="ReportPrinter"]/*' />
	[
	Description("Serves as a PrintDocument for IxvoTran.Reporting.Report components."),
	ToolboxBitmap(typeof(ReportPrinter),"ReportPrinter")
	]
	public class ReportPrinter : PrintDocument
	{
		/// <summary>
		/// Set through the Report property; while it is null, printing is cancelled at the start.
		/// </summary>
		Report report;
		/// <summary>
		/// Built anew at every print start and then read by the per-page handlers.
		/// </summary>
		ReportLayout layout;
		/// <summary>
		/// Zero-based index of the next page to draw. It is reset in OnBeginPrint and advanced once
		/// per printed page.
		/// </summary>
		int currentPage;
		IContainer components;

		public ReportPrinter()
			: base()
		{
			// Creates the components container before the page defaults are set.
			InitializeComponent();
			
			report = null;
			layout = null;

			// Make A4 default.
			this.DefaultPageSettings.PaperSize =
				new PaperSize("A4", 826, 1169);
			DefaultPageSettings.Margins =
				new System.Drawing.Printing.Margins(78, 78, 78, 78);
		}

		/// <summary>
		/// Adds the printer to a designer container so it is disposed along with that container.
		/// </summary>
		public ReportPrinter(IContainer container)
			: this()
		{
			container.Add(this);
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint (e);

			if(report != null)
			{
				PageSettings settings = this.DefaultPageSettings;

				// PaperSize is in hundredths of an inch, so dividing by 100 gives inches. The
				// default width of 826 becomes 8.26 in, or about 209.8 if the report measures in
				// millimeters.
				float width = ReportPrinter.ConvertUnits(settings.PaperSize.Width/100.0f, GraphicsUnit.Inch, report.MeasureUnit);
				float height = ReportPrinter.ConvertUnits(settings.PaperSize.Height/100.0f, GraphicsUnit.Inch, report.MeasureUnit);
				SizeF size = new SizeF(width, height);

				float left = ReportPrinter.ConvertUnits(settings.Margins.Left / 100.0f, GraphicsUnit.Inch, report.MeasureUnit);
				float top = ReportPrinter.ConvertUnits(settings.Margins.Top / 100.0f, GraphicsUnit.Inch, report.MeasureUnit);
				float right = ReportPrinter.ConvertUnits(settings.Margins.Right / 100.0f, GraphicsUnit.Inch, report.MeasureUnit);
				float bottom = ReportPrinter.ConvertUnits(settings.Margins.Bottom / 100.0f, GraphicsUnit.Inch, report.MeasureUnit);
				// Each margin is cast to int, so any fraction of a report unit is dropped.
				Margins margins = new Margins((int)left, (int)top, (int)right, (int)bottom);

				layout = report.Layout(size, margins, settings.Landscape ?
					PageOrientation.Landscape :
					PageOrientation.Portrait);
				
				// FromPage is one-based, so a range that starts at page 2 begins at index 1.
				// Math.Max turns a FromPage of 0 into index 0 rather than -1.
				currentPage = 0;
                if (PrinterSettings.PrintRange == PrintRange.SomePages)
                {
                    currentPage = Math.Max(0, PrinterSettings.FromPage - 1);
                }

				// Printing is cancelled when the layout has no pages or the start page lies beyond
				// them, so OnPrintPage never runs against a missing page.
				e.Cancel = layout.PageCount <= 0 || currentPage >= layout.PageCount;
			}
			else
				e.Cancel = true;
		}

		protected override void OnQueryPageSettings(QueryPageSettingsEventArgs e)
		{
			base.OnQueryPageSettings (e);

			// This runs before each page, so every sheet takes the orientation the layout gives to
			// currentPage. It relies on the layout built in OnBeginPrint.
			e.PageSettings.Landscape =
				layout.GetPageOrientation(currentPage) == PageOrientation.Landscape;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage (e);

			IGraphics graphics = new GdiGraphics(e.Graphics);
			// Setting the page unit lets the layout draw in report units while GDI scales them to
			// the device.
			graphics.PageUnit = report.MeasureUnit;

			DrawContext context = new DrawContext(report);
			layout.DrawPage(graphics, currentPage, context);

			++currentPage;
			// After the increment, currentPage counts the pages done. ToPage is one-based, so with
			// pages 2 to 3 chosen, indexes 1 and 2 print and the job stops when currentPage
			// reaches 3.
			e.HasMorePages = currentPage < layout.PageCount;

            if (PrinterSettings.PrintRange == PrintRange.SomePages)
                e.HasMorePages = e.HasMorePages && currentPage < PrinterSettings.ToPage;
		}

		/// <summary>
		/// Divides by the source unit's count per inch and multiplies by the target's. For example,
		/// 210 Millimeter to Inch gives 1 × 210 / 25.4 = 8.27.
		/// </summary>
		internal static float ConvertUnits(float value, GraphicsUnit from, GraphicsUnit to)
		{
			float fromMul = ReportPrinter.ConvertToPixel(from);
			float toMul = ReportPrinter.ConvertToPixel(to);
			return toMul * value / fromMul;
		}

        /// <summary>
        /// Returns how many of the given unit make one inch. Any unit not listed counts as 96, the
        /// same as Pixel.
        /// </summary>
        static float ConvertToPixel(GraphicsUnit unit)
        {
			switch(unit)
			{
				case GraphicsUnit.Display: return 100;
				case GraphicsUnit.Document: return 300;
				case GraphicsUnit.Inch: return 1;
				case GraphicsUnit.Millimeter: return 25.4f;
				case GraphicsUnit.Pixel: return 96;
				case GraphicsUnit.Point: return 72;
			}
			return 96;
        }

        // The report that is printed
		public Report Report
		{
			get {return report;}
			set {report = value;}
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}
}
