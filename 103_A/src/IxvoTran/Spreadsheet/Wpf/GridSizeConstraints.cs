/*
 * Static limits for the grid: column and row counts, row height, column width, cell content
 * length, printing, PDF font size and row reference depth, plus the page size used for print
 * documents.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    internal static class GridSizeConstraints
    {
        public static readonly int MaxColumnCount = 1024;
        /// <summary>
        /// Index 1023, the last zero-based column. This works only because static field
        /// initializers run in text order and MaxColumnCount is set first.
        /// </summary>
        public static readonly string MaxColumnLetter = CellIndex.GetColumnLetter(MaxColumnCount - 1);

        public static readonly int MaxRowCount = 1048576;
        public static readonly int MaxAdditionalRowCount = 64;

        public static readonly Measure MaxRowHeight = new Measure(48, MeasureUnit.Point);

        public static readonly Measure MaxColumnWidth = new Measure(14.25, MeasureUnit.Point);

        public static readonly int MaxCellContentLength = 18;

        public static readonly int MaxWorksheetCharDataPropertyLength = 32;

        public static readonly int MaxPrintPageCount = 20;
        public static readonly int MaxPrintColumnCount = 20;

        public static readonly int MaxPdfFontSize = 4;

        /// <summary>
        /// Not readonly, so it can be changed at run time, unlike most of the limits above.
        /// </summary>
        public static int MaxRowReferenceDepth = 8;

        /// <summary>
        /// Infinite width and height. Like MaxRowReferenceDepth, this field can be reassigned.
        /// </summary>
        public static System.Windows.Size PrintDocumentPageSize = new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity);
    }
}
