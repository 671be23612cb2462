using System.Drawing;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Holds information about the context, in which a spreadsheet is being drawn, or reacting to a mouse event.
    /// </summary>
    /// <remarks>
    /// The default resolution is 96 DPI.
    /// </remarks>
    internal class RenderContext : IResolution
    {
        private double dpiX;
        private double dpiY;
        /// <summary>
        /// FirstColumn and FirstRow keep the default of 0, so the visible range starts at the
        /// top-left cell until set.
        /// </summary>
        private int firstColumn;
        private int firstRow;
        private int lastColumn;
        private int lastRow;
        private bool drawGridLines;
        private bool drawFilledCellBorders;
        private bool drawPartialCells;
        private bool drawExtras;
        /// <summary>
        /// Null means no extra clip is applied to cell content.
        /// </summary>
        private Rectangle? contentClip;
        private bool forceFit;
        private Color backgroundColor;
        private Color hyperlinkTextColor;
        private Color errorTextColor;
        private float zoomFactor;
        private bool isPrinting;

        public RenderContext()
        {
            // 96 DPI is the baseline resolution; with ZoomFactor 1 a 96-pixel measure stays 96
            // pixels.
            DpiX = 96d;
            DpiY = 96d;
            DrawGridLines = true;
            DrawFilledCellBorders = false;
            // Partial cells are drawn by default, so cells cut by the edge of the area still show.
            DrawPartialCells = true;
            // On by default for optimized painting; set it to false before painting a saved,
            // manually given region, as its remarks say.
            DrawExtras = true;
            // Defaults to the last valid index, so a fresh context covers the whole sheet up to
            // the column limit; callers narrow it to the visible range.
            LastColumn = Constants.MaxColumn - 1;
            // Same as LastColumn: MaxRow - 1 is the highest row index, so the default range
            // reaches the end of the sheet.
            LastRow = Constants.MaxRow - 1;
            BackgroundColor = Color.White;
            HyperlinkTextColor = Color.Blue;
            ErrorTextColor = Color.Gray;
            // 1 means 100%; a width of 64 pixels draws as 128 at a factor of 2.
            ZoomFactor = 1f;
        }

        /// <summary>
        /// The horizontal screen resolution.
        /// </summary>
        public double DpiX
        {
            get { return dpiX; }
            set { dpiX = value; }
        }

        /// <summary>
        /// The vertical screen resolution.
        /// </summary>
        public double DpiY
        {
            get { return dpiY; }
            set { dpiY = value; }
        }

        /// <summary>
        /// Index of first visible column.
        /// </summary>
        public int FirstColumn
        {
            get { return firstColumn; }
            set { firstColumn = value; }
        }

        /// <summary>
        /// Index of first visible row.
        /// </summary>
        public int FirstRow
        {
            get { return firstRow; }
            set { firstRow = value; }
        }

        /// <summary>
        /// Index of last visible column.
        /// </summary>
        public int LastColumn
        {
            get { return lastColumn; }
            set { lastColumn = value; }
        }

        /// <summary>
        /// Index of last visible row.
        /// </summary>
        public int LastRow
        {
            get { return lastRow; }
            set { lastRow = value; }
        }

        /// <summary>
        /// Whether to draw the cells' grid lines.
        /// </summary>
        public bool DrawGridLines
        {
            get { return drawGridLines; }
            set { drawGridLines = value; }
        }

        /// <summary>
        /// Whether to draw borders if cell is filled with a solid color.
        /// </summary>
        public bool DrawFilledCellBorders
        {
            get { return drawFilledCellBorders; }
            set { drawFilledCellBorders = value; }
        }

        /// <summary>
        /// Whether to partially cut off cells that are outside the fields bounds.
        /// </summary>
        public bool DrawPartialCells
        {
            get { return drawPartialCells; }
            set { drawPartialCells = value; }
        }

        /// <summary>
        /// Whether to include extra cells to avoid having unpainted cells.
        /// </summary>
        /// <remarks>
        /// If set to true, paint region will be extended to the left and to the top with an extra row and column respectively,
        /// to avoid having unpainted half cells. Note that this can lead to problems if the paint region is manually specified.
        /// This parameter is used internally for optimized drawing and should be false when calling paint methods on saved regions.
        /// </remarks>
        public bool DrawExtras
        {
            get { return drawExtras; }
            set { drawExtras = value; }
        }

        /// <summary>
        /// Optional clip rectangle for cell content.
        /// </summary>
        public Rectangle? ContentClip
        {
            get { return contentClip; }
            set { contentClip = value; }
        }

        /// <summary>
        /// Whether overflow text clipping should allow using space into merged extra cells.
        /// </summary>
        public bool ForceFit
        {
            get { return forceFit; }
            set { forceFit = value; }
        }

        /// <summary>
        /// Background color for unused areas in the spreadsheet.
        /// </summary>
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { backgroundColor = value; }
        }

        /// <summary>
        /// Color to use for hyperlink text.
        /// </summary>
        public Color HyperlinkTextColor
        {
            get { return hyperlinkTextColor; }
            set { hyperlinkTextColor = value; }
        }

        /// <summary>
        /// Color to use for error value text.
        /// </summary>
        public Color ErrorTextColor
        {
            get { return errorTextColor; }
            set { errorTextColor = value; }
        }

        /// <summary>
        /// The zoom factor.
        /// </summary>
        /// <remarks>
        /// A value of 1 means 100% and 2 corresponds to 200% zoom factor.
        /// </remarks>
        public float ZoomFactor
        {
            // Kept as given, with no range check; scale computations read it directly.
            get { return zoomFactor; }
            set { zoomFactor = value; }
        }

        /// <summary>
        /// Whether the spreadsheet is printing.
        /// </summary>
        public bool IsPrinting
        {
            get { return isPrinting; }
            set { isPrinting = value; }
        }
    }
}
