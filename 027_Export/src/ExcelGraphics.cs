/*
 * Records drawing calls as rectangular text, image and border/fill elements, then writes them to
 * one worksheet whose row and column boundaries are the sorted, merged edges of those elements.
 * Each recording call adds the current translation to its coordinates, converts lengths from the
 * current page unit to points, appends an element and registers its four edges. AdvanceRow stacks
 * pages vertically by shifting the translation and recording where each page starts; those
 * positions become row page breaks. SaveToStream does not call SubdivideGrid, which splits
 * oversized cells and drops edges at zero so that position 0 maps to the first row and column.
 * SaveToStream sizes rows and columns from edge differences and styles the cells between each
 * element's edges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using IxvoTran.Excel;
using IxvoTran.Text;
using Border = IxvoTran.Reporting.Border;
using Color = System.Drawing.Color;
using Fill = IxvoTran.Excel.Fill;
using Font = System.Drawing.Font;
using Image = System.Drawing.Image;
using PageOrientation = IxvoTran.Reporting.PageOrientation;
using StringItem = IxvoTran.Excel.StringItem;
using Text = IxvoTran.Text.Text;

internal class ExcelGraphics : IxvoTran.Drawing.IGraphics, IDisposable
{
    /// <summary>
    /// Base for recorded elements. Rect holds point coordinates after translation and unit
    /// conversion, and its edges are what AddShape registers in the grid.
    /// </summary>
    private abstract class Element
    {
        private RectangleF rect;

        public RectangleF Rect
        {
            get { return rect; }
            set { rect = value; }
        }
    }

    /// <summary>
    /// A text cell. The nullable alignment, line alignment and wrap mean "not given":
    /// AddTextElement builds an Alignment only when at least one is set.
    /// </summary>
    private class TextElement : Element
    {
        private StringItem value;

        public StringItem Value
        {
            get { return value; }
            set { this.value = value; }
        }

        private Font font;

        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        private Color color;

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        private StringAlignment? alignment;

        public StringAlignment? Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        private StringAlignment? lineAlignment;

        public StringAlignment? LineAlignment
        {
            get { return lineAlignment; }
            set { lineAlignment = value; }
        }

        private bool? wrap;

        public bool? Wrap
        {
            get { return wrap; }
            set { wrap = value; }
        }
    }

    /// <summary>
    /// An embedded picture; Rotation is the sum of the RotateTransform angles in effect when it was
    /// drawn.
    /// </summary>
    private class ImageElement : Element
    {
        private Image source;

        public Image Source
        {
            get { return source; }
            set { source = value; }
        }

        private float rotation;

        public float Rotation
        {
            get { return rotation; }
            set { rotation = value; }
        }
    }

    /// <summary>
    /// A bordered or filled area. Either part may be null, and AddShapeElement changes cell styles
    /// only when at least one is set.
    /// </summary>
    private class ShapeElement : Element
    {
        private Fill fill;

        public Fill Fill
        {
            get { return fill; }
            set { fill = value; }
        }

        private Border border;

        public Border Border
        {
            get { return border; }
            set { border = value; }
        }
    }

    /// <summary>
    /// Holds the caller's page unit and translation on a 1x1 bitmap. It never draws and only feeds
    /// TransformOffset, UnscalePixelSet and MeasureString.
    /// </summary>
    private Graphics graphics;
    /// <summary>
    /// Same bitmap with PageUnit fixed to points. UnscalePixelSet uses it as the target unit when
    /// converting device pixels back.
    /// </summary>
    private Graphics pointGraphics;
    private Bitmap bitmap;
    /// <summary>
    /// Tolerance used by FloatEqual: two values no more than this far apart count as one edge.
    /// </summary>
    private float minCellSize;
    /// <summary>
    /// Largest row height or column width that SubdivideGrid leaves in place; the default
    /// float.MaxValue means nothing is split.
    /// </summary>
    private float maxCellSize;
    private PageOrientation pageOrientation;
    /// <summary>
    /// Every recorded element in drawing order. SaveToStream styles cells in this order, so a later
    /// fill is composed over an earlier one.
    /// </summary>
    private List<Element> elements;
    /// <summary>
    /// Ascending column edges in points. Once the zero edge is removed, entry i is the right edge
    /// of column i, and the same holds for rowEdges and rows.
    /// </summary>
    private List<float> columnEdges;
    private List<float> rowEdges;
    /// <summary>
    /// Converted start position of each page, checked by IsPageEnd when setting row page breaks.
    /// </summary>
    private List<float> pageEnds;

    /// <summary>
    /// Running top of the current page in the caller's page units. pageHeight is the current page's
    /// height and stays 0 until the first AdvanceRow.
    /// </summary>
    private float pageOffset;
    private float pageHeight;
    /// <summary>
    /// Accumulated RotateTransform angle. It is kept outside the inner transform, so it only
    /// reaches images, and Restore sets it back to 0.
    /// </summary>
    private float rotation;

    /// <summary>
    /// Threshold DrawLine uses to decide whether a converted line is vertical or horizontal.
    /// </summary>
    private const float Epsilon = 0.0000001f;

    public ExcelGraphics()
    {
        // The 1x1 bitmap gives both Graphics objects a device with a resolution, so unit
        // conversion and string measurement work without a real output surface.
        bitmap = new Bitmap(1, 1);
        graphics = Graphics.FromImage(bitmap);
        pointGraphics = Graphics.FromImage(bitmap);
        pointGraphics.PageUnit = GraphicsUnit.Point;
        minCellSize = 1;
        maxCellSize = float.MaxValue;
        elements = new List<Element>();
        columnEdges = new List<float>();
        rowEdges = new List<float>();
        pageEnds = new List<float>();
    }

    /// <summary>
    /// Members marked EditorBrowsable Never in this class are empty or return fixed values. Calling
    /// them records nothing and leaves the grid unchanged.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void AddMetafileComment(byte[] data)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public GraphicsContainer BeginContainer()
    {
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public GraphicsContainer BeginContainer(
        Rectangle dstrect, Rectangle srcrect, GraphicsUnit unit)
    {
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public GraphicsContainer BeginContainer(
        RectangleF dstrect, RectangleF srcrect, GraphicsUnit unit)
    {
        return null;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void EndContainer(GraphicsContainer container)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void BeginHyperLink(string url, string text)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void EndHyperLink()
    {
    }

    /// <summary>
    /// Discards all recorded elements, edges, page state and the page translation. The rotation is
    /// not reset here.
    /// </summary>
    public void Clear(Color color)
    {
        // The color argument is not used.
        elements.Clear();
        columnEdges.Clear();
        rowEdges.Clear();
        pageEnds.Clear();
        pageOffset = 0;
        pageHeight = 0;
        // Removes the page translations that AdvanceRow accumulated, so drawing after Clear starts
        // again at the top of the first page.
        graphics.ResetTransform();
    }

    public void Dispose()
    {
        // The two Graphics objects are disposed before the bitmap they were created from.
        pointGraphics.Dispose();
        graphics.Dispose();
        bitmap.Dispose();
    }

    /// <summary>
    /// Starts the next page below the current one. On the first call pageHeight is 0, so the offset
    /// stays 0, a page start at 0 is recorded (SubdivideGrid drops it later) and the translation
    /// does not move. Each later call adds the previous page height to both pageOffset and the
    /// translation. Example with pages 842 high: the second call gives pageOffset 842 and a
    /// translation of 842, so content drawn at y = 10 is recorded at 852 before unit conversion.
    /// </summary>
    public void AdvanceRow(SizeF pageSize)
    {
        if (pageHeight != 0)
        {
            pageOffset += pageHeight;
        }

        // The page start is converted to points like element coordinates, so IsPageEnd can compare
        // it with row edges.
        float gapStart = UnscalePixelSet(pageOffset);
        pageEnds.Add(gapStart);

        // The page start must also be a row edge, so that a row ends exactly there and can carry
        // PageBreakAfter.
        AddUnique(rowEdges, gapStart);
        // Translates by the previous page's height, which is why pageHeight is overwritten only
        // after this call.
        TranslateTransform(0, pageHeight);
        pageHeight = pageSize.Height;
    }

    /// <summary>
    /// Splits every gap wider than MaxCellSize by inserting edges MaxCellSize apart, then removes
    /// leading zero edges. Example with MaxCellSize 100 and columnEdges [250]: 100 is inserted,
    /// then 200, giving [100, 200, 250], and the last gap of 50 is kept.
    /// </summary>
    public void SubdivideGrid()
    {
        float cellSize = 0;
        int i = 0;

        while (i < columnEdges.Count)
        {
            // Each insert lands before the current edge, so i++ steps back onto that edge; the
            // inner loop ends once the remaining gap is at most MaxCellSize.
            while (columnEdges[i] - cellSize > MaxCellSize)
            {
                columnEdges.Insert(i, cellSize + MaxCellSize);
                cellSize = columnEdges[i];
                i++;
            }

            cellSize = columnEdges[i];
            i++;
        }

        cellSize = 0;
        i = 0;
        while (i < rowEdges.Count)
        {
            while (rowEdges[i] - cellSize > MaxCellSize)
            {
                rowEdges.Insert(i, cellSize + MaxCellSize);
                cellSize = rowEdges[i];
                i++;
            }

            cellSize = rowEdges[i];
            i++;
        }

        // A zero edge would give SaveToStream a first row or column of size 0. Without it,
        // GetCellIndex returns -1 for position 0, which the +1 in SaveToStream turns into index 0.
        while (columnEdges.Count > 0 && columnEdges[0] == 0)
        {
            columnEdges.RemoveAt(0);
        }

        while (rowEdges.Count > 0 && rowEdges[0] == 0)
        {
            rowEdges.RemoveAt(0);
        }

        // Without this, a row whose bottom lies within MinCellSize of 0 would be marked as a page
        // break.
        while (pageEnds.Count > 0 && pageEnds[0] == 0)
        {
            pageEnds.RemoveAt(0);
        }
    }

    /// <summary>
    /// FileMode.Create overwrites an existing file, and the using declaration closes it after
    /// SaveToStream returns.
    /// </summary>
    public void SaveToFile(string filename)
    {
        using Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write);
        SaveToStream(stream);
    }

    /// <summary>
    /// Builds one worksheet with A4 paper and zero margins, sets row heights and column widths from
    /// the edge lists, then styles cells element by element before saving to the stream.
    /// </summary>
    public void SaveToStream(Stream stream)
    {
        Document document = new Document();

        Worksheet worksheet = document.Workbook.Worksheets.Add("Sheet1");

        PageSetupSettings pageSetup = new PageSetupSettings();
        // Any orientation other than Portrait is written as landscape.
        pageSetup.Orientation = PageOrientation == PageOrientation.Portrait ? IxvoTran.Excel.PageOrientation.Portrait : IxvoTran.Excel.PageOrientation.Landscape;
        pageSetup.PaperSize = IxvoTran.Excel.PaperSize.A4;
        worksheet.PageSetup = pageSetup;

        PageMargins pageMargins = new PageMargins();
        pageMargins.Left = 0;
        pageMargins.Top = 0;
        pageMargins.Right = 0;
        pageMargins.Bottom = 0;
        pageMargins.Header = 0;
        pageMargins.Footer = 0;
        worksheet.PageMargins = pageMargins;

        // heights
        float cellSize = 0;
        // Row i spans from the previous edge (0 for the first row) to rowEdges[i]; for example,
        // edges [20, 50] give heights 20 and 30.
        for (int i = 0; i < rowEdges.Count; i++)
        {
            Row row = worksheet.Row(i);
            row.Height = rowEdges[i] - cellSize;
            // A row whose bottom edge is a recorded page start gets a page break after it, so the
            // next page's rows start a new printed page.
            if (IsPageEnd(rowEdges[i]))
            {
                row.PageBreakAfter = true;
            }

            cellSize = rowEdges[i];
        }

        // widths
        cellSize = 0;
        // Column widths are the same edge differences, passed on in the units the edges are in.
        for (int i = 0; i < columnEdges.Count; i++)
        {
            Column column = worksheet.Column(i);
            column.Width = columnEdges[i] - cellSize;
            cellSize = columnEdges[i];
        }

        // shapes
        foreach (Element shapeInfo in elements)
        {
            RectangleF rect = shapeInfo.Rect;
            // Edge k is the bottom or right of cell k, so an element starting at edge k begins in
            // cell k+1, and its end edge index is its last cell. Example: with row edges [10, 20,
            // 30], a rect from 10 to 30 gives row1 = 1, row2 = 2 and rows = 1, covering rows 1 and
            // 2. A start that is not in the list, such as 0 after SubdivideGrid, gives -1 + 1 = 0.
            int row1 = GetCellIndexY(rect.Top) + 1;
            int row2 = GetCellIndexY(rect.Bottom);
            int col1 = GetCellIndexX(rect.Left) + 1;
            int col2 = GetCellIndexX(rect.Right);
            int startRow = row1;
            int rows = row2 - row1;
            int startCol = col1;
            int cols = col2 - col1;

            // Each Add method returns false for other element types, so this chain picks the
            // handler by runtime type. AddShapeElement comes last and its result is not used.
            if (!AddTextElement(shapeInfo, worksheet, startCol, startRow, cols, rows) &&
                !AddImageElement(shapeInfo, worksheet, startCol, startRow, cols, rows))
            {
                AddShapeElement(shapeInfo, worksheet, startCol, startRow, cols, rows);
            }
        }

        document.Save(stream);
    }

    /// <summary>
    /// Registers the element's rect edges with the grid.
    /// </summary>
    private void AddShape(Element shapeInfo)
    {
        AddShape(shapeInfo.Rect);
    }

    /// <summary>
    /// Each rect adds up to two column edges and two row edges. Edges within MinCellSize of an
    /// existing one are merged, so neighbouring elements share cell boundaries.
    /// </summary>
    private void AddShape(RectangleF rect)
    {
        AddUnique(columnEdges, rect.Left);
        AddUnique(columnEdges, rect.Right);
        AddUnique(rowEdges, rect.Top);
        AddUnique(rowEdges, rect.Bottom);
    }

    /// <summary>
    /// Inserts value into the sorted list unless an entry lies within MinCellSize of it. The scan
    /// checks every smaller entry and the first larger one, so entries added only through this
    /// method stay sorted and more than MinCellSize apart. Example with MinCellSize 1 and [10, 20]:
    /// 10.8 is dropped, 15 is inserted between the two, and 25 is appended.
    /// </summary>
    private void AddUnique(List<float> list, float value)
    {
        int i = 0;
        while (i < list.Count)
        {
            float current = list[i];
            if (FloatEqual(current, value))
            {
                return;
            }
            else if (current > value)
            {
                list.Insert(i, value);
                return;
            }

            i++;
        }

        list.Add(value);
    }

    /// <summary>
    /// Tolerant comparison; with the default MinCellSize of 1, 10.4 and 11.2 count as equal.
    /// </summary>
    private bool FloatEqual(float f1, float f2)
    {
        return Math.Abs(f1 - f2) <= MinCellSize;
    }

    private int GetCellIndexY(float y)
    {
        return GetCellIndexInList(y, rowEdges);
    }

    private int GetCellIndexX(float x)
    {
        return GetCellIndexInList(x, columnEdges);
    }

    /// <summary>
    /// Returns the first index within MinCellSize of value, or -1 if there is none. The scan is
    /// linear, so mapping all elements costs elements times edges.
    /// </summary>
    private int GetCellIndexInList(float value, List<float> list)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (FloatEqual(list[i], value))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Width is the difference from the previous edge, measured from 0 for column 0. An index
    /// outside the list throws from the List indexer, and RowHeight works the same way.
    /// </summary>
    public float ColumnWidth(int column)
    {
        if (column == 0)
        {
            return columnEdges[0];
        }

        return columnEdges[column] - columnEdges[column - 1];
    }

    public float RowHeight(int row)
    {
        if (row == 0)
        {
            return rowEdges[0];
        }

        return rowEdges[row] - rowEdges[row - 1];
    }

    /// <summary>
    /// True if y lies within MinCellSize of any recorded page start.
    /// </summary>
    private bool IsPageEnd(float y)
    {
        foreach (float h in pageEnds)
        {
            if (FloatEqual(h, y))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Styles every cell in the inclusive block startRow..startRow+rows by
    /// startColumn..startColumn+cols, merging with any style the cell already has. The fill is
    /// composed into every cell, while each border side is set only on cells along that edge of the
    /// block, so the outline surrounds the whole block. Returns true for any ShapeElement, even one
    /// with no border or fill.
    /// </summary>
    private bool AddShapeElement(Element shapeInfo, Worksheet worksheet, int startColumn, int startRow, int cols, int rows)
    {
        if (!(shapeInfo is ShapeElement borderInfo))
        {
            return false;
        }

        if (borderInfo.Border != null || borderInfo.Fill != null)
        {
            for (int cellRow = startRow; cellRow <= startRow + rows; cellRow++)
            {
                for (int cellColumn = startColumn; cellColumn <= startColumn + cols; cellColumn++)
                {
                    Cell cell = worksheet.Cell(cellColumn, cellRow);
                    // An existing style is reused, so font, alignment and fill set by earlier
                    // elements on this cell are kept.
                    Style style = cell.Style;
                    if (style == null)
                    {
                        style = new Style();
                    }

                    if (borderInfo.Fill != null)
                    {
                        Fill fill = borderInfo.Fill;
                        // The new fill is composed over the cell's current fill rather than
                        // replacing it; see ConsolidateFill.
                        style.Fill = ConsolidateFill(fill, style.Fill);
                    }

                    if (borderInfo.Border != null)
                    {
                        // Each side is written only if it is visible, its width is not negative,
                        // and the cell lies on that side of the block. For example, a block three
                        // columns wide and two rows high gets left sides only on its two leftmost
                        // cells.
                        bool first = cellColumn == startColumn;
                        bool top = cellRow == startRow;
                        bool last = cellColumn == startColumn + cols;
                        bool bottom = cellRow == startRow + rows;
                        // check style border
                        IxvoTran.Excel.Border border = style.Border;
                        // An existing Border is reused and only the sides written below are
                        // replaced, so adjacent elements can each add different sides to one cell.
                        if (border == null)
                        {
                            border = new IxvoTran.Excel.Border();
                        }

                        // left border
                        if (borderInfo.Border.LeftWidth >= 0 && borderInfo.Border.LeftVisible && first)
                        {
                            border.Left = new BorderSide();
                            border.Left.Color = ToExcelColor(borderInfo.Border.LeftColor);
                            border.Left.LineStyle = ToExcelLineStyle(borderInfo.Border.LeftWidth, borderInfo.Border.LeftDashStyle);
                        }

                        // top border
                        if (borderInfo.Border.TopWidth >= 0 && borderInfo.Border.TopVisible && top)
                        {
                            border.Top = new BorderSide();
                            border.Top.Color = ToExcelColor(borderInfo.Border.TopColor);
                            border.Top.LineStyle = ToExcelLineStyle(borderInfo.Border.TopWidth, borderInfo.Border.TopDashStyle);
                        }

                        // right border
                        if (borderInfo.Border.RightWidth >= 0 && borderInfo.Border.RightVisible && last)
                        {
                            border.Right = new BorderSide();
                            border.Right.Color = ToExcelColor(borderInfo.Border.RightColor);
                            border.Right.LineStyle = ToExcelLineStyle(borderInfo.Border.RightWidth, borderInfo.Border.RightDashStyle);
                        }

                        // bottom border
                        if (borderInfo.Border.BottomWidth >= 0 && borderInfo.Border.BottomVisible && bottom)
                        {
                            border.Bottom = new BorderSide();
                            border.Bottom.Color = ToExcelColor(borderInfo.Border.BottomColor);
                            border.Bottom.LineStyle = ToExcelLineStyle(borderInfo.Border.BottomWidth, borderInfo.Border.BottomDashStyle);
                        }

                        style.Border = border;
                    }

                    cell.Style = style;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Puts the text in the top-left cell of the block and merges that cell over the rest. Style
    /// parts are replaced only for what the element specifies.
    /// </summary>
    private bool AddTextElement(Element shapeInfo, Worksheet worksheet, int startColumn, int startRow, int cols, int rows)
    {
        if (!(shapeInfo is TextElement textInfo))
        {
            return false;
        }

        StringItem stringItem = textInfo.Value;
        Cell cell = worksheet.Cell(startColumn, startRow);
        cell.Value = stringItem;
        cell.Type = CellType.String;
        // Text that prints as empty is not merged, so the neighbouring cells stay separate.
        if (!string.IsNullOrEmpty(stringItem.ToString()))
        {
            cell.MergeAcross = cols;
            cell.MergeDown = rows;
        }

        // style
        Style style = cell.Style;
        if (style == null)
        {
            style = new Style();
        }

        if (textInfo.Alignment != null || textInfo.LineAlignment != null ||
            textInfo.Wrap != null)
        {
            // A new Alignment replaces any the cell had, so alignment from an earlier element on
            // the same cell is lost once any of the three values is given.
            style.Alignment = new Alignment();

            if (textInfo.Alignment != null)
            {
                // Near, Center and Far map to left, center and right here, and to top, center and
                // bottom in the next switch.
                switch (textInfo.Alignment)
                {
                    case StringAlignment.Near:
                        style.Alignment.HorizontalAlignment = IxvoTran.Excel.HorizontalAlignment.Left;
                        break;
                    case StringAlignment.Center:
                        style.Alignment.HorizontalAlignment = IxvoTran.Excel.HorizontalAlignment.Center;
                        break;
                    case StringAlignment.Far:
                        style.Alignment.HorizontalAlignment = IxvoTran.Excel.HorizontalAlignment.Right;
                        break;
                }
            }

            if (textInfo.LineAlignment != null)
            {
                switch (textInfo.LineAlignment)
                {
                    case StringAlignment.Near:
                        style.Alignment.VerticalAlignment = IxvoTran.Excel.VerticalAlignment.Top;
                        break;
                    case StringAlignment.Center:
                        style.Alignment.VerticalAlignment = IxvoTran.Excel.VerticalAlignment.Center;
                        break;
                    case StringAlignment.Far:
                        style.Alignment.VerticalAlignment = IxvoTran.Excel.VerticalAlignment.Bottom;
                        break;
                }
            }

            if (textInfo.Wrap != null)
            {
                // A false wrap leaves WrapText as the new Alignment has it rather than setting it
                // to false.
                if (textInfo.Wrap.Value)
                {
                    style.Alignment.WrapText = true;
                }
            }
        }

        // Only DrawText sets Font and Color, so text recorded by DrawString gets no font and no
        // font colour here. Bold, italic and underline are assigned only when true.
        if (textInfo.Font != null)
        {
            style.Font = new IxvoTran.Excel.Font();
            style.Font.FontName = textInfo.Font.Name;
            style.Font.FontSize = textInfo.Font.SizeInPoints;
            if (textInfo.Font.Bold)
            {
                style.Font.Bold = textInfo.Font.Bold;
            }

            if (textInfo.Font.Italic)
            {
                style.Font.Italic = textInfo.Font.Italic;
            }

            if (textInfo.Font.Underline)
            {
                style.Font.Underline = textInfo.Font.Underline;
            }

            // The font colour comes from the element's Color, which DrawText stores together with
            // Font.
            style.Font.Color = ToExcelColor(textInfo.Color);
        }

        cell.Style = style;
        return true;
    }

    /// <summary>
    /// Anchors the picture from the first cell of the block to the cell after its last one,
    /// covering cols + 1 columns and rows + 1 rows. For example, startColumn 2 with cols 1 anchors
    /// from column 2 to column 4.
    /// </summary>
    private bool AddImageElement(Element shapeInfo, Worksheet worksheet, int startColumn, int startRow, int cols, int rows)
    {
        if (!(shapeInfo is ImageElement pictureInfo))
        {
            return false;
        }

        Picture picture = worksheet.Drawing().AddPicture();
        picture.Source = pictureInfo.Source;
        picture.RotationAngle = pictureInfo.Rotation;
        picture.FromColumn = startColumn;
        picture.FromRow = startRow;
        picture.ToColumn = startColumn + cols + 1;
        picture.ToRow = startRow + rows + 1;
        picture.FromColumnOffset = 1;
        picture.FromRowOffset = 1;

        return true;
    }

    /// <summary>
    /// Converts a brush to a cell Fill. A solid brush becomes a solid pattern, and path and linear
    /// gradient brushes become gradients with colour stops. Any other brush type gives a Fill with
    /// neither part set. Each brace block scopes its own brush1, so the three type checks can reuse
    /// the name.
    /// </summary>
    private Fill ToFill(Brush brush, SizeF size)
    {
        Fill fill = new Fill();
        {
            SolidBrush brush1 = brush as SolidBrush;
            if (brush1 != null)
            {
                Pattern pattern = new Pattern();
                pattern.ForegroundColor = ToExcelColor(brush1.Color);
                pattern.PatternType = PatternType.Solid;
                fill.PatternFill = pattern;
            }
        }

        {
            PathGradientBrush brush1 = brush as PathGradientBrush;
            if (brush1 != null)
            {
                Gradient gradient = new Gradient();
                gradient.GradientType = GradientType.Path;

                bool isColor = false;
                // Any exception while reading the blend colours is swallowed, and the fallback
                // below is used instead.
                try
                {
                    if (brush1.InterpolationColors.Colors.Length > 0)
                    {
                        for (int i = 0; i < brush1.InterpolationColors.Colors.Length; i++)
                        {
                            GradientStop gradientStop = new GradientStop();
                            gradientStop.Color = ToExcelColor(brush1.InterpolationColors.Colors[i]);
                            // Positions are copied as given and paired index by index with the
                            // colours.
                            gradientStop.Position = brush1.InterpolationColors.Positions[i];
                            gradient.Stops.Add(gradientStop);
                        }

                        isColor = true;
                    }
                }
                catch
                {
                }

                // Fallback: the centre colour at position 0 and the first surround colour at 1.
                // Further surround colours are ignored, and with none only one stop is added.
                if (!isColor)
                {
                    gradient.Stops.Clear();
                    GradientStop gradientStop = new GradientStop();
                    gradientStop.Position = 0;
                    gradientStop.Color = ToExcelColor(brush1.CenterColor);
                    gradient.Stops.Add(gradientStop);
                    if (brush1.SurroundColors.Length > 0)
                    {
                        gradientStop = new GradientStop();
                        gradientStop.Position = 1.0;
                        gradientStop.Color = ToExcelColor(brush1.SurroundColors[0]);
                        gradient.Stops.Add(gradientStop);
                    }
                }

                fill.GradientFill = gradient;
            }
        }

        {
            LinearGradientBrush brush1 = brush as LinearGradientBrush;
            if (brush1 != null)
            {
                Gradient gradient = new Gradient();
                gradient.GradientType = GradientType.Linear;

                // If the angle cannot be derived, the gradient falls back to an angle of 0.
                try
                {
                    gradient.GradientAngle = GetGradientAngle(brush1);
                }
                catch
                {
                    gradient.GradientAngle = 0;
                }

                bool isColor = false;
                try
                {
                    if (brush1.InterpolationColors.Colors.Length > 0)
                    {
                        for (int i = 0; i < brush1.InterpolationColors.Colors.Length; i++)
                        {
                            GradientStop gradientStop = new GradientStop();
                            gradientStop.Color = ToExcelColor(brush1.InterpolationColors.Colors[i]);
                            gradientStop.Position = brush1.InterpolationColors.Positions[i];
                            gradient.Stops.Add(gradientStop);
                        }

                        isColor = true;
                    }
                }
                catch
                {
                }

                // Fallback: the brush's first and second linear colours at positions 0 and 1.
                if (!isColor)
                {
                    gradient.Stops.Clear();
                    GradientStop gradientStop;
                    if (brush1.LinearColors.Length > 0)
                    {
                        gradientStop = new GradientStop();
                        gradientStop.Position = 0;
                        gradientStop.Color = ToExcelColor(brush1.LinearColors[0]);
                        gradient.Stops.Add(gradientStop);
                    }

                    if (brush1.LinearColors.Length > 1)
                    {
                        gradientStop = new GradientStop();
                        gradientStop.Position = 1.0;
                        gradientStop.Color = ToExcelColor(brush1.LinearColors[1]);
                        gradient.Stops.Add(gradientStop);
                    }
                }

                fill.GradientFill = gradient;
            }
        }

        return fill;
    }

    /// <summary>
    /// Estimates a linear gradient's direction. It transforms the vector from the centre to the
    /// middle of the right edge with the brush's Transform and takes the polar angle of the pair;
    /// TransformVectors ignores translation, so only rotation, scale and shear matter. The sign is
    /// flipped, negatives are wrapped into 0 to 360, and angles within 1 of a multiple of 90 snap
    /// to it. Example: a polar angle of -89.5 becomes 89.5, whose remainder of 89.5 is at least 89,
    /// so it snaps to 90.
    /// </summary>
    private float GetGradientAngle(LinearGradientBrush brush)
    {
        Matrix m = brush.Transform;
        if (m == null)
        {
            return 0;
        }

        RectangleF rectangle = brush.Rectangle;
        PointF pointCenter = new PointF(rectangle.X + rectangle.Width / 2, rectangle.Y + rectangle.Height / 2);
        PointF pointRight = new PointF(rectangle.X + rectangle.Width, rectangle.Y + rectangle.Height / 2);
        PointF[] points = new PointF[2] { pointCenter, pointRight };

        float angle = 0;
        float radius = 0;
        m.TransformVectors(points);
        IxvoTran.Geometry.Geometry2D.Convert.CartesianToPolar(points[0], points[1], ref angle, ref radius);
        angle = -angle;
        // For example, a polar angle of 45 becomes -45 and then 315.
        angle = angle < 0 ? 360 - Math.Abs(angle) : angle;

        // After wrapping, angle is not negative, so remainder lies from 0 up to 90 and tmp is the
        // multiple of 90 at or below angle.
        float remainder = angle % 90;
        float tmp = angle - remainder;
        if (remainder != 0)
        {
            if (Math.Abs(remainder) <= 1)
            {
                angle = tmp;
            }
            else if (Math.Abs(remainder) >= 89)
            {
                angle = tmp + 90;
            }
        }

        return angle;
    }

    /// <summary>
    /// The four dash styles map directly. Solid and any other dash style choose by width: from 0 up
    /// to 2 gives Thin, from 2 up to 3 gives Medium, anything else gives Thick, so 2.5 gives Medium
    /// and 4 gives Thick. A negative width falls through to Thick, though AddShapeElement only
    /// calls this for widths of 0 or more.
    /// </summary>
    private LineStyle ToExcelLineStyle(float width, DashStyle dash)
    {
        switch (dash)
        {
            case DashStyle.Dash:
                return LineStyle.Dashed;
            case DashStyle.Dot:
                return LineStyle.Dotted;
            case DashStyle.DashDotDot:
                return LineStyle.DashDotDot;
            case DashStyle.DashDot:
                return LineStyle.DashDot;
            default:
                // solid
                if (width >= 0 && width < 1)
                {
                    return LineStyle.Thin;
                }
                else if (width >= 1)
                {
                    if (width < 2)
                    {
                        return LineStyle.Thin;
                    }
                }

                if (width >= 2 && width < 3)
                {
                    return LineStyle.Medium;
                }

                return LineStyle.Thick;
        }
    }

    /// <summary>
    /// The channel helpers read packed 0xAARRGGBB values. Each shift moves a channel to the low
    /// byte and the byte cast keeps 8 bits; Alpha needs no cast because the shift leaves only the
    /// top byte.
    /// </summary>
    private static uint Alpha(uint argb)
    {
        return argb >> 24;
    }

    private static uint Red(uint argb)
    {
        return (byte)(argb >> 16);
    }

    private static uint Green(uint argb)
    {
        return (byte)(argb >> 8);
    }

    private static uint Blue(uint argb)
    {
        return (byte)(argb);
    }

    /// <summary>
    /// Blends foreground over background by the foreground alpha and returns an opaque colour; the
    /// background alpha is not used. Returns null if either colour is null, and returns foreground
    /// unchanged if either Rgb is null or foreground is already opaque. Example: 0x80FF0000 over
    /// white gives r = 255*128/255 + 255*127/255 = 128 + 127 = 255 and g = b = 0 + 127 = 127, so
    /// 0xFFFF7F7F. Products stay at or below 65025, so the uint arithmetic cannot overflow, and
    /// truncation can leave a channel one below the exact blend.
    /// </summary>
    private IxvoTran.Excel.Color CombineColors(IxvoTran.Excel.Color foreground, IxvoTran.Excel.Color background)
    {
        if (foreground == null || background == null)
        {
            return null;
        }

        if (foreground.Rgb == null || background.Rgb == null)
        {
            return foreground;
        }

        if (Alpha(foreground.Rgb.Value) == 255)
        {
            return foreground;
        }

        uint resultAlpha = 255;
        uint r = Red(foreground.Rgb.Value) * Alpha(foreground.Rgb.Value) / 255 + Red(background.Rgb.Value) * (255 - Alpha(foreground.Rgb.Value)) / 255;
        uint g = Green(foreground.Rgb.Value) * Alpha(foreground.Rgb.Value) / 255 + Green(background.Rgb.Value) * (255 - Alpha(foreground.Rgb.Value)) / 255;
        uint b = Blue(foreground.Rgb.Value) * Alpha(foreground.Rgb.Value) / 255 + Blue(background.Rgb.Value) * (255 - Alpha(foreground.Rgb.Value)) / 255;

        return new IxvoTran.Excel.Color { Rgb = (resultAlpha << 24) | (r << 16) | (g << 8) | b };
    }

    /// <summary>
    /// Composes a new fill over a cell's existing one. A missing old fill counts as opaque white,
    /// so a semi-transparent fill on an unstyled cell is blended with white. A gradient over a
    /// gradient replaces it, a gradient over a pattern has each stop blended over the pattern
    /// colour, and a pattern over a gradient is blended over each stop and stays a gradient. A
    /// pattern over a pattern becomes one solid blended colour, and a new fill with neither part
    /// yields a result with neither.
    /// </summary>
    private Fill ConsolidateFill(Fill newFill, Fill oldFill)
    {
        if (oldFill == null)
        {
            oldFill = new Fill();
            oldFill.PatternFill = new Pattern();
            oldFill.PatternFill.ForegroundColor = ToExcelColor(Color.White);
            oldFill.PatternFill.PatternType = PatternType.Solid;
        }

        if (newFill == null)
        {
            return oldFill;
        }

        Pattern pattern = null;
        Gradient gradient = null;

        // new fill gradient
        if (newFill.GradientFill != null)
        {
            if (oldFill.GradientFill != null)
            {
                gradient = newFill.GradientFill;
            }
            else
            {
                if (oldFill.PatternFill != null)
                {
                    gradient = CombineGradientFill(newFill.GradientFill, oldFill.PatternFill);
                }
                else
                {
                    gradient = newFill.GradientFill;
                }
            }
        }
        else
        {
            // new fill pattern
            if (newFill.PatternFill != null)
            {
                if (oldFill.GradientFill != null)
                {
                    gradient = CombinePatternFill(newFill.PatternFill, oldFill.GradientFill);
                }
                else
                {
                    if (oldFill.PatternFill != null)
                    {
                        pattern = new Pattern();
                        // The blended pattern is always Solid, whatever the new pattern's type.
                        pattern.ForegroundColor = CombineColors(newFill.PatternFill.ForegroundColor, oldFill.PatternFill.ForegroundColor);
                        pattern.PatternType = PatternType.Solid;
                    }
                    else
                    {
                        // Reached only when the old fill has neither a pattern nor a gradient; the
                        // new pattern is used as is, without blending.
                        pattern = newFill.PatternFill;
                    }
                }
            }
        }

        return new Fill
        {
            PatternFill = pattern,
            GradientFill = gradient
        };
    }

    /// <summary>
    /// The pattern colour is laid over each stop; the type, angle and positions come from the
    /// gradient.
    /// </summary>
    private Gradient CombinePatternFill(Pattern pattern, Gradient gradient)
    {
        Gradient result = new Gradient();
        result.GradientType = gradient.GradientType;
        result.GradientAngle = gradient.GradientAngle;

        foreach (GradientStop gradientStop in gradient.Stops)
        {
            GradientStop newGradientStop = new GradientStop();
            newGradientStop.Position = gradientStop.Position;
            newGradientStop.Color = CombineColors(pattern.ForegroundColor, gradientStop.Color);
            result.Stops.Add(newGradientStop);
        }

        return result;
    }

    /// <summary>
    /// Each stop colour is laid over the pattern colour; the type, angle and positions come from
    /// the gradient.
    /// </summary>
    private Gradient CombineGradientFill(Gradient gradient, Pattern pattern)
    {
        Gradient result = new Gradient();
        result.GradientType = gradient.GradientType;
        result.GradientAngle = gradient.GradientAngle;

        foreach (GradientStop gradientStop in gradient.Stops)
        {
            GradientStop newGradientStop = new GradientStop();
            newGradientStop.Position = gradientStop.Position;
            newGradientStop.Color = CombineColors(gradientStop.Color, pattern.ForegroundColor);
            result.Stops.Add(newGradientStop);
        }

        return result;
    }

    /// <summary>
    /// Packs into 0xAARRGGBB, the layout that Alpha, Red, Green and Blue read back.
    /// </summary>
    private uint ColorToUint(Color color)
    {
        return ((uint)color.A << 24) | ((uint)color.R << 16) |
            ((uint)color.G << 8) | (color.B);
    }

    private IxvoTran.Excel.Color ToExcelColor(Color color)
    {
        return new IxvoTran.Excel.Color { Rgb = ColorToUint(color) };
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawArc(Pen pen, Rectangle rect,
        float startAngle, float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawArc(Pen pen, int x, int y, int width, int height,
        int startAngle, int sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawArc(Pen pen, float x, float y, float width, float height,
        float startAngle, float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawBezier(Pen pen, Point pt1, Point pt2, Point pt3, Point pt4)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawBezier(Pen pen, PointF pt1, PointF pt2, PointF pt3, PointF pt4)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawBezier(Pen pen,
        float x1, float y1, float x2, float y2,
        float x3, float y3, float x4, float y4)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawBeziers(Pen pen, Point[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawBeziers(Pen pen, PointF[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawClosedCurve(Pen pen, Point[] points,
        float tension, FillMode fillMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawClosedCurve(Pen pen, Point[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawClosedCurve(Pen pen, PointF[] points,
        float tension, FillMode fillMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawClosedCurve(Pen pen, PointF[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawCurve(Pen pen, Point[] points, int offset,
        int numberOfSegments, float tension)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawCurve(Pen pen, Point[] points, float tension)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawCurve(Pen pen, Point[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawCurve(Pen pen, PointF[] points,
        int offset, int numberOfSegments, float tension)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawCurve(Pen pen, PointF[] points,
        int offset, int numberOfSegments)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawCurve(Pen pen, PointF[] points, float tension)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawCurve(Pen pen, PointF[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawEllipse(Pen pen, int x, int y, int width, int height)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawEllipse(Pen pen, Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawEllipse(Pen pen, float x, float y, float width, float height)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawEllipse(Pen pen, RectangleF rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawIcon(Icon icon, Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawIcon(Icon icon, int x, int y)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawIconUnstretched(Icon icon, Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Rectangle dstRect, int srcY,
        int srcWidth, int srcHeight, int srcX, GraphicsUnit srcUnit,
        ImageAttributes imageAttrs)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Rectangle dstRect, int srcY,
        int srcWidth, int srcHeight, int srcX, GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Rectangle dstRect, float srcX,
        float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit,
        ImageAttributes imageAttrs)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Rectangle dstRect, float srcX,
        float srcY, float srcWidth, float srcHeight, GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect,
        GraphicsUnit srcUnit, ImageAttributes imageAttrs)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Point[] destPoints, Rectangle srcRect,
        GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect,
        GraphicsUnit srcUnit, ImageAttributes imageAttrs)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, PointF[] destPoints, RectangleF srcRect,
        GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Rectangle dstRect, Rectangle srcRect,
        GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, RectangleF dstRect, RectangleF srcRect,
        GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, int x, int y, Rectangle srcRect, GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, float x, float y, RectangleF srcRect, GraphicsUnit srcUnit)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, Point[] destPoints)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImage(Image image, PointF[] destPoints)
    {
    }

    /// <summary>
    /// The int and point overloads forward to the float overload. Overloads without a size use the
    /// image's own Width and Height.
    /// </summary>
    public void DrawImage(Image image, int x, int y, int width, int height)
    {
        DrawImage(image, (float)x, (float)y, (float)width, (float)height);
    }

    public void DrawImage(Image image, Rectangle rect)
    {
        DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawImage(Image image, int x, int y)
    {
        DrawImage(image, (float)x, (float)y, (float)image.Width, (float)image.Height);
    }

    public void DrawImage(Image image, Point point)
    {
        DrawImage(image, (float)point.X, (float)point.Y, image.Width, image.Height);
    }

    /// <summary>
    /// Records the image at the translated, converted rectangle together with the current
    /// accumulated rotation. Only the translation of the transform moves the rect, and the rotation
    /// is stored for the picture rather than applied to the rect.
    /// </summary>
    public void DrawImage(Image image, float x, float y, float width, float height)
    {
        var ShapeInfo = new ImageElement();

        PointF offset = TransformOffset();
        float newX = UnscalePixelSet(x + offset.X);
        float newY = UnscalePixelSet(y + offset.Y);
        float newWidth = UnscalePixelSet(width);
        float newHeight = UnscalePixelSet(height);

        ShapeInfo.Rect = new RectangleF(newX, newY, newWidth, newHeight);

        ShapeInfo.Source = image;
        ShapeInfo.Rotation = rotation;

        elements.Add(ShapeInfo);
        AddShape(ShapeInfo);
    }

    public void DrawImage(Image image, RectangleF rect)
    {
        DrawImage(image, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawImage(Image image, float x, float y)
    {
        DrawImage(image, x, y, (float)image.Width, (float)image.Height);
    }

    public void DrawImage(Image image, PointF point)
    {
        DrawImage(image, point.X, point.Y, (float)image.Width, (float)image.Height);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImageUnscaled(Image image,
        int x, int y, int width, int height)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImageUnscaled(Image image, Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImageUnscaled(Image image, int x, int y)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawImageUnscaled(Image image, Point point)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void DrawLine(Pen pen, Point pt1, Point pt2)
    {
        DrawLine(pen, (float)pt1.X, (float)pt1.Y, (float)pt2.X, (float)pt2.Y);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void DrawLine(Pen pen, int x1, int y1, int x2, int y2)
    {
        DrawLine(pen, (float)x1, (float)y1, (float)x2, (float)y2);
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void DrawLine(Pen pen, PointF pt1, PointF pt2)
    {
        DrawLine(pen, pt1.X, pt1.Y, pt2.X, pt2.Y);
    }

    /// <summary>
    /// Keeps only vertical or horizontal lines, turning each into one visible side of a cell
    /// border. The test runs on translated point coordinates. Example: (5,0)-(5,40) becomes a rect
    /// at x 5 from y 0 with height 40 and a fixed width of 10, with only its left side visible.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public void DrawLine(Pen pen, float x1, float y1, float x2, float y2)
    {
        PointF offset = TransformOffset();
        float newX1 = UnscalePixelSet(x1 + offset.X);
        float newY1 = UnscalePixelSet(y1 + offset.Y);
        float newX2 = UnscalePixelSet(x2 + offset.X);
        float newY2 = UnscalePixelSet(y2 + offset.Y);

        // If both differences are at least Epsilon the line is diagonal, and it is not recorded.
        if (Math.Abs(newX1 - newX2) >= Epsilon && Math.Abs(newY1 - newY2) >= Epsilon)
        {
            return;
        }

        ShapeElement borderInfo = new ShapeElement();
        Border border;
        // A zero-length line passes both tests and is recorded as vertical with height 0.
        if (Math.Abs(newX1 - newX2) < Epsilon)
        {
            borderInfo.Rect = new RectangleF(newX1, Math.Min(newY1, newY2), 10, Math.Abs(newY1 - newY2));
            border = new Border();
            border.LeftVisible = true;
            // The pen width is converted like coordinates, so the width thresholds in
            // ToExcelLineStyle apply to point widths.
            border.LeftWidth = UnscalePixelSet(pen.Width);
            border.LeftColor = pen.Color;
            border.LeftDashStyle = pen.DashStyle;
            border.TopVisible = false;
            border.RightVisible = false;
            border.BottomVisible = false;
        }
        else
        {
            borderInfo.Rect = new RectangleF(Math.Min(newX1, newX2), newY1, Math.Abs(newX1 - newX2), 10);
            border = new Border();
            border.LeftVisible = false;
            border.TopVisible = true;
            border.TopWidth = UnscalePixelSet(pen.Width);
            border.TopColor = pen.Color;
            border.TopDashStyle = pen.DashStyle;
            border.RightVisible = false;
            border.BottomVisible = false;
        }

        borderInfo.Border = border;
        elements.Add(borderInfo);
        AddShape(borderInfo);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawLines(Pen pen, Point[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawLines(Pen pen, PointF[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawPath(Pen pen, GraphicsPath path)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawPie(Pen pen, int x, int y, int width, int height,
        int startAngle, int sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawPie(Pen pen, Rectangle rect,
        float startAngle, float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawPie(Pen pen, float x, float y, float width, float height,
        float startAngle, float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawPie(Pen pen, RectangleF rect, float startAngle,
        float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawPolygon(Pen pen, Point[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawPolygon(Pen pen, PointF[] points)
    {
    }

    public void DrawRectangle(Pen pen, int x, int y, int width, int height)
    {
        DrawRectangle(pen, (float)x, (float)y, (float)width, (float)height);
    }

    /// <summary>
    /// Records an outline. The pen's colour and converted width go to the Border constructor, and
    /// the pen's dash style is not passed.
    /// </summary>
    public void DrawRectangle(Pen pen,
        float x, float y, float width, float height)
    {
        var ShapeInfo = new ShapeElement();

        PointF offset = TransformOffset();
        float newX = UnscalePixelSet(x + offset.X);
        float newY = UnscalePixelSet(y + offset.Y);
        float newWidth = UnscalePixelSet(width);
        float newHeight = UnscalePixelSet(height);

        ShapeInfo.Rect = new RectangleF(newX, newY, newWidth, newHeight);
        ShapeInfo.Border = new Border(pen.Color, UnscalePixelSet(pen.Width));

        elements.Add(ShapeInfo);
        AddShape(ShapeInfo);
    }

    public void DrawRectangle(Pen pen, Rectangle rect)
    {
        DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void DrawRectangle(Pen pen, RectangleF rect)
    {
        DrawRectangle(pen, rect.X, rect.Y,
            rect.Width, rect.Height);
    }

    public void DrawRectangles(Pen pen, Rectangle[] rects)
    {
        foreach (var r in rects)
        {
            DrawRectangle(pen, r);
        }
    }

    public void DrawRectangles(Pen pen, RectangleF[] rects)
    {
        foreach (var r in rects)
        {
            DrawRectangle(pen, r.X, r.Y,
                r.Width, r.Height);
        }
    }

    /// <summary>
    /// Records rich text. For StyledText, each word becomes a run, and for plain text each word
    /// becomes an unformatted text item. Wrap is always on, and Font and Color are stored so
    /// AddTextElement styles the cell font.
    /// </summary>
    public void DrawText(Text text, Font font, RectangleF layout,
        System.Drawing.StringAlignment alignment,
        System.Drawing.StringAlignment lineAlignment, Color color)
    {
        var ShapeInfo = new TextElement();
        PointF offset = TransformOffset();
        float newX = UnscalePixelSet(layout.X + offset.X);
        float newY = UnscalePixelSet(layout.Y + offset.Y);
        float newWidth = UnscalePixelSet(layout.Width);
        float newHeight = UnscalePixelSet(layout.Height);

        ShapeInfo.Rect = new RectangleF(newX, newY, newWidth, newHeight);
        StringItem value = new StringItem();
        if (text is StyledText)
        {
            foreach (StyledText.StyledWord word in text.Words)
            {
                RichTextRun richText = new RichTextRun();
                richText.Value = word.Value;
                // A word with Styles.Off gets no run properties. Every other word repeats the base
                // font and adds its own bold, italic, underline or colour flags, which can only
                // turn attributes on.
                if (word.Format != Styles.Off)
                {
                    richText.RunProperties = new RunProperties();
                    richText.RunProperties.Font = font.Name;
                    richText.RunProperties.FontSize = font.SizeInPoints;
                    if (font.Bold)
                    {
                        richText.RunProperties.Bold = true;
                    }

                    if (font.Italic)
                    {
                        richText.RunProperties.Italic = true;
                    }

                    if (font.Underline)
                    {
                        richText.RunProperties.Underline = true;
                    }

                    if ((word.Format & Styles.Bold) == Styles.Bold)
                    {
                        richText.RunProperties.Bold = true;
                    }

                    if ((word.Format & Styles.Italic) == Styles.Italic)
                    {
                        richText.RunProperties.Italic = true;
                    }

                    if ((word.Format & Styles.Underline) == Styles.Underline)
                    {
                        richText.RunProperties.Underline = true;
                    }

                    if ((word.Format & Styles.Color) == Styles.Color)
                    {
                        richText.RunProperties.Color = ToExcelColor(word.Color);
                    }
                }

                value.Items.Add(richText);
            }
        }
        else
        {
            foreach (Word word in text.Words)
            {
                IxvoTran.Excel.Text text1 = new IxvoTran.Excel.Text();
                text1.Value = word.Value;
                value.Items.Add(text1);
            }
        }

        ShapeInfo.Value = value;
        ShapeInfo.Color = color;
        ShapeInfo.Alignment = alignment;
        ShapeInfo.LineAlignment = lineAlignment;
        ShapeInfo.Wrap = true;

        ShapeInfo.Font = font;

        elements.Add(ShapeInfo);
        AddShape(ShapeInfo);
    }

    /// <summary>
    /// Records plain text. The font and brush are not stored, so this call gives the cell no font
    /// or colour. With a null format, alignment and wrap stay null and AddTextElement leaves the
    /// cell's alignment alone; otherwise wrap is on unless NoWrap is set.
    /// </summary>
    public void DrawString(string s, Font font, Brush brush, RectangleF layoutRectangle, StringFormat format)
    {
        var ShapeInfo = new TextElement();
        PointF offset = TransformOffset();
        float newX = UnscalePixelSet(layoutRectangle.X + offset.X);
        float newY = UnscalePixelSet(layoutRectangle.Y + offset.Y);
        float width = UnscalePixelSet(layoutRectangle.Width);
        float height = UnscalePixelSet(layoutRectangle.Height);

        ShapeInfo.Rect = new RectangleF(newX, newY, width, height);

        ShapeInfo.Value = new StringItem(s);

        if (format != null)
        {
            ShapeInfo.Alignment = format.Alignment;
            ShapeInfo.LineAlignment = format.LineAlignment;
            if ((format.FormatFlags & StringFormatFlags.NoWrap) == StringFormatFlags.NoWrap)
            {
                ShapeInfo.Wrap = false;
            }
            else
            {
                ShapeInfo.Wrap = true;
            }
        }

        elements.Add(ShapeInfo);
        AddShape(ShapeInfo);
    }

    public void DrawString(string s, Font font, Brush brush,
        RectangleF layoutRectangle)
    {
        // Passing GenericDefault means alignment and wrap are always specified for this overload.
        DrawString(s, font, brush, layoutRectangle,
            StringFormat.GenericDefault);
    }

    public void DrawString(string s, Font font, Brush brush,
        PointF point, StringFormat format)
    {
        DrawString(s, font, brush, point.X, point.Y, format);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawString(string s, Font font, Brush brush,
        float x, float y, StringFormat format)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawString(string s, Font font, Brush brush,
        PointF point)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void DrawString(string s, Font font, Brush brush,
        float x, float y)
    {
    }

    /// <summary>
    /// Records a border with each side's width converted to points. The widths go into the object
    /// returned by Clone, and the argument's own widths are not assigned here.
    /// </summary>
    public void DrawBorder(Border border, RectangleF rect)
    {
        // A null border records nothing.
        if (border == null)
        {
            return;
        }

        var ShapeInfo = new ShapeElement();

        PointF offset = TransformOffset();
        float newX = UnscalePixelSet(rect.X + offset.X);
        float newY = UnscalePixelSet(rect.Y + offset.Y);
        float newWidth = UnscalePixelSet(rect.Width);
        float newHeight = UnscalePixelSet(rect.Height);

        float leftWidth = UnscalePixelSet(border.LeftWidth);
        float topWidth = UnscalePixelSet(border.TopWidth);
        float rightWidth = UnscalePixelSet(border.RightWidth);
        float bottomWidth = UnscalePixelSet(border.BottomWidth);

        // A width that converts to exactly 0 is raised to 1.
        if (leftWidth == 0)
        {
            leftWidth = 1;
        }

        if (topWidth == 0)
        {
            topWidth = 1;
        }

        if (rightWidth == 0)
        {
            rightWidth = 1;
        }

        if (bottomWidth == 0)
        {
            bottomWidth = 1;
        }

        Border newBorder = border.Clone() as Border;
        newBorder.LeftWidth = leftWidth;
        newBorder.TopWidth = topWidth;
        newBorder.RightWidth = rightWidth;
        newBorder.BottomWidth = bottomWidth;

        ShapeInfo.Rect = new RectangleF(newX, newY, newWidth, newHeight);
        ShapeInfo.Border = newBorder;

        elements.Add(ShapeInfo);
        AddShape(ShapeInfo);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillClosedCurve(Brush brush, Point[] points, FillMode fillMode, float tension)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillClosedCurve(Brush brush, Point[] points, FillMode fillMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillClosedCurve(Brush brush, Point[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillMode, float tension)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillClosedCurve(Brush brush, PointF[] points, FillMode fillMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillClosedCurve(Brush brush, PointF[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillEllipse(Brush brush, int x, int y, int width, int height)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillEllipse(Brush brush, Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillEllipse(Brush brush, float x, float y, float width, float height)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillEllipse(Brush brush, RectangleF rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPath(Brush brush, GraphicsPath path)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPie(Brush brush, int x, int y, int width, int height, int startAngle, int sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPie(Brush brush, float x, float y, float width, float height, float startAngle, float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPie(Brush brush, Rectangle rect, float startAngle, float sweepAngle)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPolygon(Brush brush, Point[] points, FillMode fillMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPolygon(Brush brush, Point[] points)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPolygon(Brush brush, PointF[] points, FillMode fillMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillPolygon(Brush brush, PointF[] points)
    {
    }

    public void FillRectangle(Brush brush, int x, int y, int width, int height)
    {
        FillRectangle(brush, (float)x, (float)y, (float)width, (float)height);
    }

    public void FillRectangle(Brush brush, Rectangle rect)
    {
        FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    /// <summary>
    /// Records a filled rectangle. ToFill picks a pattern or gradient from the brush type, and the
    /// fill is later composed over earlier fills of the same cells.
    /// </summary>
    public void FillRectangle(Brush brush, float x, float y, float width, float height)
    {
        var ShapeInfo = new ShapeElement();

        PointF offset = TransformOffset();
        float newX = UnscalePixelSet(x + offset.X);
        float newY = UnscalePixelSet(y + offset.Y);
        float newWidth = UnscalePixelSet(width);
        float newHeight = UnscalePixelSet(height);

        ShapeInfo.Rect = new RectangleF(newX, newY, newWidth, newHeight);
        ShapeInfo.Fill = ToFill(brush, ShapeInfo.Rect.Size);

        elements.Add(ShapeInfo);
        AddShape(ShapeInfo);
    }

    public void FillRectangle(Brush brush, RectangleF rect)
    {
        FillRectangle(brush, rect.X, rect.Y, rect.Width, rect.Height);
    }

    public void FillRectangles(Brush brush, Rectangle[] rects)
    {
        foreach (var r in rects)
        {
            FillRectangle(brush, r);
        }
    }

    public void FillRectangles(Brush brush, RectangleF[] rects)
    {
        foreach (var r in rects)
        {
            FillRectangle(brush, r);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void FillRegion(Brush brush, Region region)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Flush(FlushIntention flushIntent)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void Flush()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public float GetFontHeight(Font font)
    {
        // Returns the point size of the font rather than a measured line height.
        return font.SizeInPoints;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Color GetNearestColor(Color color)
    {
        return color;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(RectangleF rect)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(float x, float y, float width, float height)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(Rectangle rect)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(int x, int y, int width, int height)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(PointF point)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(float x, float y)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(Point point)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisible(int x, int y)
    {
        return true;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public RectangleF[] MeasureCharacterRanges(
        string text, Font font, RectangleF layoutRect,
        StringFormat stringFormat)
    {
        return new RectangleF[] { RectangleF.Empty };
    }

    /// <summary>
    /// Measurement goes to the 1x1 bitmap's Graphics, so results follow its current PageUnit and
    /// DPI, as recorded coordinates do.
    /// </summary>
    public SizeF MeasureString(string text, Font font,
        int width, StringFormat format)
    {
        return graphics.MeasureString(text, font, width, format);
    }

    public SizeF MeasureString(string text, Font font, int width)
    {
        return graphics.MeasureString(text, font, width);
    }

    public SizeF MeasureString(string text, Font font)
    {
        return graphics.MeasureString(text, font);
    }

    public SizeF MeasureString(string text, Font font,
        SizeF layoutArea, StringFormat format)
    {
        return graphics.MeasureString(text, font, layoutArea, format);
    }

    public SizeF MeasureString(string text, Font font, SizeF layoutArea)
    {
        return graphics.MeasureString(text, font, layoutArea);
    }

    public SizeF MeasureString(string text, Font font,
        PointF origin, StringFormat format)
    {
        return graphics.MeasureString(text, font, origin, format);
    }

    public SizeF MeasureString(string text, Font font, SizeF layoutArea,
        StringFormat stringFormat, out int charactersFitted, out int linesFilled)
    {
        return graphics.MeasureString(text, font, layoutArea, stringFormat,
            out charactersFitted, out linesFilled);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IntPtr GetHdc()
    {
        return IntPtr.Zero;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ReleaseDeviceContext()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ReleaseHdc(IntPtr hdc)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ReleaseHdcInternal(IntPtr hdc)
    {
    }

    /// <summary>
    /// Save and Restore act on the inner graphics, which holds the translation and page unit.
    /// Rotation is tracked separately and is not part of the saved state.
    /// </summary>
    public GraphicsState Save()
    {
        return graphics.Save();
    }

    public void Restore(GraphicsState state)
    {
        graphics.Restore(state);
        // Rotation is set to 0 after Restore, whatever it was when Save was called.
        rotation = 0;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void IntersectClip(Region region)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void IntersectClip(RectangleF rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void IntersectClip(Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ExcludeClip(Region region)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ExcludeClip(Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(Region region, CombineMode combineMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(GraphicsPath path, CombineMode combineMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(GraphicsPath path)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(RectangleF rect, CombineMode combineMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(RectangleF rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(Rectangle rect, CombineMode combineMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(Rectangle rect)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(IxvoTran.Drawing.IGraphics graphics, CombineMode combineMode)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void SetClip(IxvoTran.Drawing.IGraphics graphics)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetClip()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void TranslateClip(int dx, int dy)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void TranslateClip(float dx, float dy)
    {
    }

    public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, Point[] pts)
    {
        graphics.TransformPoints(destSpace, srcSpace, pts);
    }

    public void TransformPoints(CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF[] pts)
    {
        graphics.TransformPoints(destSpace, srcSpace, pts);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void MultiplyTransform(Matrix matrix, MatrixOrder order)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void MultiplyTransform(Matrix matrix)
    {
    }

    /// <summary>
    /// The angle only accumulates in the field, and the inner transform is never rotated. Recorded
    /// positions therefore stay unrotated and only images carry the angle; the order argument is
    /// not used.
    /// </summary>
    public void RotateTransform(float angle, MatrixOrder order)
    {
        rotation += angle;
    }

    public void RotateTransform(float angle)
    {
        rotation += angle;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ScaleTransform(float sx, float sy, MatrixOrder order)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ScaleTransform(float sx, float sy)
    {
    }

    /// <summary>
    /// Translation is the only transform that moves recorded positions, through TransformOffset.
    /// </summary>
    public void TranslateTransform(float dx, float dy, MatrixOrder order)
    {
        graphics.TranslateTransform(dx, dy, order);
    }

    public void TranslateTransform(float dx, float dy)
    {
        graphics.TranslateTransform(dx, dy);
    }

    public void ResetTransform()
    {
        graphics.ResetTransform();
    }

    /// <summary>
    /// Reads only the translation of the current transform, so scale or shear in the matrix does
    /// not move positions. The Matrix read from Transform is disposed after use.
    /// </summary>
    private PointF TransformOffset()
    {
        using (Matrix m = graphics.Transform)
            return new PointF(m.OffsetX, m.OffsetY);
    }

    public bool SupportsPenWidth0()
    {
        return false;
    }

    /// <summary>
    /// Recorded pen widths are converted only by UnscalePixelSet and never by the world transform.
    /// </summary>
    public bool TransformsPenWidth()
    {
        return false;
    }

    public void PushOpacity(float opacity)
    {
    }

    public void PopOpacity()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public CompositingMode CompositingMode
    {
        get => CompositingMode.SourceCopy;
        set { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public CompositingQuality CompositingQuality
    {
        get => CompositingQuality.Default;
        set { }
    }

    /// <summary>
    /// Resolution of the 1x1 bitmap, the same device UnscalePixelSet converts through.
    /// </summary>
    public float DpiX => graphics.DpiX;

    public float DpiY => graphics.DpiY;

    public float PageScale
    {
        // Always 1, and the setter does nothing. The inner PageScale is never changed, so
        // UnscalePixelSet depends on PageUnit alone.
        get => 1;
        set { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Point RenderingOrigin
    {
        get => Point.Empty;
        set { }
    }

    /// <summary>
    /// Passed through to the inner graphics, so it decides how UnscalePixelSet converts every later
    /// coordinate and length.
    /// </summary>
    public GraphicsUnit PageUnit
    {
        get => graphics.PageUnit;
        set { graphics.PageUnit = value; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public PixelOffsetMode PixelOffsetMode
    {
        get => PixelOffsetMode.Default;
        set { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public InterpolationMode InterpolationMode
    {
        get => InterpolationMode.Bicubic;
        set { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public RectangleF VisibleClipBounds => RectangleF.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public Region Clip
    {
        get => null;
        set { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public RectangleF ClipBounds => RectangleF.Empty;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsClipEmpty => false;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsVisibleClipEmpty => true;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public SmoothingMode SmoothingMode
    {
        get => SmoothingMode.Default;
        set { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public int TextContrast
    {
        get => 0;
        set { }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public System.Drawing.Text.TextRenderingHint TextRenderingHint
    {
        get => System.Drawing.Text.TextRenderingHint.AntiAlias;
        set { }
    }

    public Matrix Transform
    {
        get => graphics.Transform;
        set
        {
            // Null becomes the identity matrix, which also removes any page translation from
            // AdvanceRow.
            if (value == null)
            {
                value = new Matrix();
            }

            graphics.Transform = value;
        }
    }

    /// <summary>
    /// AddUnique reads this while drawing, and lookups read it while saving. Changing it after
    /// edges are merged does not split them again.
    /// </summary>
    public float MinCellSize
    {
        get { return minCellSize; }
        set { minCellSize = value; }
    }

    /// <summary>
    /// Read only by SubdivideGrid.
    /// </summary>
    public float MaxCellSize
    {
        get { return maxCellSize; }
        set { maxCellSize = value; }
    }

    /// <summary>
    /// Converts a length or coordinate from the inner graphics' page unit to points: page to device
    /// pixels through graphics, then device pixels to points through pointGraphics. Both points go
    /// through the same mapping and the page mapping has no translation, so 0 stays 0 and the
    /// difference is the converted value. Example: with PageUnit Pixel on a 96 DPI device, 96
    /// becomes 72.
    /// </summary>
    private float UnscalePixelSet(float width)
    {
        PointF[] points = new PointF[2] { new PointF(0, 0), new PointF(width, 0) };
        graphics.TransformPoints(CoordinateSpace.Device, CoordinateSpace.Page, points);
        pointGraphics.TransformPoints(CoordinateSpace.Page, CoordinateSpace.Device, points);
        return points[1].X - points[0].X;
    }

    public PageOrientation PageOrientation
    {
        get { return pageOrientation; }
        set { pageOrientation = value; }
    }
}
