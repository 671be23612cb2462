using System.Drawing;
using IxvoTran.Reporting;
using IxvoTran.Pdf;

namespace IxvoTran.Reporting.Export
{
    /// <summary>
    /// Defines a service that saves a <see cref="IxvoTran.Reporting.Report"/>
    /// in file in the Portable Document Format.
    /// </summary>
    /// <remarks>
    /// Optionally, you can set page size via <b>PageSize</b> and corresponding properties.
    /// </remarks>
    /// <example>
    /// The following C# statement creates a pdf document from a report:
    /// <code>exporter.Export(report, pdfFilePath);</code>
    /// With <b>PageSize</b> you can set the size of pages in the resulting PDF file:
    /// <code>exporter.PageSize = new System.Drawing.SizeF(210f, 297f);</code>
    /// </example>
    public class PdfExporter
    {
        private SizeF pageSize;
        private PageOrientation orientation;
        private Margins margins;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfExporter"/> class.
        /// </summary>
        public PdfExporter()
            : base()
        {
            // 210 x 297 is A4 portrait, with 20 on every side as the default margin.
            pageSize = new SizeF(210, 297);
            orientation = PageOrientation.Portrait;
            margins = new Margins(20f);
        }

        /// <summary>
        /// Exports a report to a specific file in the
        /// Portable Document Format.
        /// </summary>
        /// <param name="report">A <see cref="IxvoTran.Reporting.Report"/> to export.</param>
        /// <param name="filePath">The path to the file that is to be created.</param>
        public void Export(Report report, string filePath)
        {
            RectangleF pageBounds = RectangleF.Empty;

            RectangleF bounds = new RectangleF(0, 0, 816, 1056);

            PdfGraphics g = new PdfGraphics(bounds, filePath);

            try
            {
                // Must be set before the loop, because ConvertRect reads PageUnit to convert page
                // sizes.
                g.PageUnit = report.MeasureUnit;

                g.ReArrange(bounds);

                g.PageFormat = IxvoTran.Pdf.PageSize.A4;

                g.HatchAsImage = true;
                g.HatchSize = 16;

                // The casts to int drop any fractional part of the converted margins.
                g.PageMargins = new System.Drawing.Printing.Margins(
                    (int)PdfGraphics.Unit2Unit(margins.Left, report.MeasureUnit, GraphicsUnit.Point,
                        GraphicsUnit.Point),
                    (int)PdfGraphics.Unit2Unit(margins.Right, report.MeasureUnit, GraphicsUnit.Point,
                        GraphicsUnit.Point),
                    (int)PdfGraphics.Unit2Unit(margins.Top, report.MeasureUnit, GraphicsUnit.Point,
                        GraphicsUnit.Point),
                    (int)PdfGraphics.Unit2Unit(margins.Bottom, report.MeasureUnit, GraphicsUnit.Point,
                        GraphicsUnit.Point)
                );

                // Pagination uses this exporter's page size, margins and orientation, not the A4
                // PageFormat set on the graphics.
                ReportLayout layout = report.Layout(pageSize, margins, orientation);

                // One draw context is shared by all pages of this export.
                DrawContext drawContext = new DrawContext(report);

                for (int i = 0; i < layout.PageCount; i++)
                {
                    // Orientation is assigned before CreatePage so each page can differ; a value
                    // not matched below keeps the previous page's orientation.
                    PageOrientation pageOrientation = layout.GetPageOrientation(i);

                    // set corresponding page orientation
                    switch (pageOrientation)
                    {
                        case PageOrientation.Portrait:
                            g.Orientation = IxvoTran.Pdf.PageOrientation.Portrait;
                            break;
                        case PageOrientation.Landscape:
                            g.Orientation = IxvoTran.Pdf.PageOrientation.Landscape;
                            break;
                        case PageOrientation.InheritedLandscape:
                            g.Orientation = IxvoTran.Pdf.PageOrientation.InheritedLandscape;
                            break;
                    }

                    // Each page's size from the layout is in the report's unit (set as PageUnit
                    // above) and is converted to points, so pages of different sizes get their own
                    // bounds.
                    pageBounds = PdfGraphics.ConvertRect(g.PageUnit, GraphicsUnit.Point,
                        new RectangleF(PointF.Empty, layout.GetPageSize(i)));

                    g.CreatePage(pageBounds);

                    layout.DrawPage(g, i, drawContext);
                }
            }
            finally { g?.Dispose(); }
        }

        /// <summary>
        /// No validation here; the value is read when Export runs, so changes apply to the next
        /// export.
        /// </summary>
        public SizeF PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }
        }

        public PageOrientation PageOrientation
        {
            get { return orientation; }
            set { orientation = value; }
        }

        public Margins Margins
        {
            get { return margins; }
            set { margins = value; }
        }
    }
}
