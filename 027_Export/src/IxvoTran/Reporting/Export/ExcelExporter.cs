using IxvoTran.Reporting.Drawing;

using System.Drawing;

namespace IxvoTran.Reporting.Export
{
    /// <summary>
    /// Exports a <b>Report</b> to an Excel spreadsheet.
    /// </summary>
    public class ExcelExporter
    {
        /// <summary>
        /// Initializes a new instance of the <b>ExcelExporter</b> class.
        /// </summary>
        public ExcelExporter()
        {
            // Defaults are 210 by 297 with margins of 20 on each side, all in the report's own
            // unit, not in a fixed physical unit.
            myPageSize = new SizeF(210, 297);
            myPageOrientation = PageOrientation.Portrait;
            myPageMargins = new Margins(20);
        }

        /// <summary>
        /// Exports the specified report to a .xls or a .xlsx file.
        /// </summary>
        /// <param name="report">The <b>Report</b> to be exported.</param>
        /// <param name="filePath">The file path where the document will be saved. You can specify a .xls or .xlsx file.</param>
        /// <remarks>This method applies the settings that you made in the PageSize, PageOrientation and Margins properties.</remarks>
        public void Export(Report report, string filePath)
        {
            // Pagination uses the size, margins and orientation current at call time, so later
            // property changes only affect the next export.
            ReportLayout layout = report.Layout(
                myPageSize,
                myPageMargins,
                myPageOrientation);

            ExcelGraphics graphics = new ExcelGraphics();
            // Cell sizes are bounded to the range 0.5 to 400 in the report's unit.
            graphics.MinCellSize = 0.5f;
            graphics.MaxCellSize = 400f;
            graphics.PageOrientation = myPageOrientation;
            // Layout and drawing both work in the report's measure unit, so the graphics must use
            // the same unit or cell sizes come out scaled wrongly.
            graphics.PageUnit = report.MeasureUnit;
            DrawContext draw = new DrawContext(report);
            for (int i = 0; i < layout.PageCount; ++i)
            {
                // Each page starts a new band of rows sized to that page's own layout size, so
                // pages stack vertically in one sheet and drawing for page i lands below page i-1.
                graphics.AdvanceRow(layout.GetPageSize(i));
                layout.DrawPage(graphics, i, draw);
            }
            // Runs once, after every page is drawn, so the grid is split using the coordinates
            // from all pages rather than just the first.
            graphics.SubdivideGrid();
            graphics.SaveToFile(filePath);
        }

        SizeF myPageSize;

        /// <summary>
        /// Gets or sets the size of the output document pages.
        /// </summary>
        /// <value>
        /// The output document's page size, in document measure units.
        /// </value>
        /// <remarks>Page size is measured in the ReportUnit that the specified Report uses to layout its content.</remarks>
        public SizeF PageSize
        {
            get { return myPageSize; }
            set { myPageSize = value; }
        }

        PageOrientation myPageOrientation;

        /// <summary>
        /// Gets or sets the output document's page orientation.
        /// </summary>
        public PageOrientation PageOrientation
        {
            get { return myPageOrientation; }
            set { myPageOrientation = value; }
        }

        Margins myPageMargins;

        /// <summary>
        /// Gets or sets the size of each margin of the output page.
        /// </summary>
        /// <value>
        /// The page margins if each page.
        /// </value>
        /// <remarks>The page margins are measured in the ReportUnit that the specified Report uses to layout its content.</remarks>
        public Margins Margins
        {
            get { return myPageMargins; }
            set { myPageMargins = value; }
        }
    }
}
