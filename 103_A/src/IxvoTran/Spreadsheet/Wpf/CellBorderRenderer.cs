/*
 * Draws the grid lines and cell borders for the visible part of a worksheet into a render layer.
 * Render first fills a table of edges shared by neighboring cells, one per line around and between
 * visible cells, and picks for each edge which of the two touching cells' borders wins. Edges at
 * the outer left and top are resolved against the sheet's previous column or row through
 * GetLeftEdge, GetTopEdge and ResolveStyle. Every edge still marked default is then drawn as a
 * thin grid line in one combined geometry. Each explicitly styled edge is drawn afterwards as its
 * own line, lengthened at the ends so thick borders join at corners.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    /// Border layer; the drawing context comes from RenderLayer.BeginRender, and each Render call
    /// closes it before returning.
    /// </summary>
    internal class CellBorderRenderer : RenderLayer
    {
        public CellBorderRenderer()
        {
        }

        /// <summary>
        /// Positions come from each cell's Rect. Its X and Y values are its column and row slots in
        /// the edges table, while rows and columns hold the visible sheet indexes by slot.
        /// </summary>
        public void Render(WorksheetRenderContext context, double offsetX, double offsetY, VisibleLayout layout)
        {
            DrawingContext drawingContext = this.BeginRender();
            Pen gridPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 212, 212, 212)), 1);
            gridPen.Freeze();

            Worksheet worksheet = context.Worksheet;
            List<int> rows = layout.Rows;
            List<int> columns = layout.Columns;
            // With no visible row or column there is nothing to draw, but the context is still
            // closed, as on the normal exit.
            if (rows.Count == 0 || columns.Count == 0)
            {
                drawingContext.Close();
                return;
            }

            int firstColumn = layout.FirstColumn;
            int firstRow = layout.FirstRow;
            int lastColumn = layout.LastColumn;
            int lastRow = layout.LastRow;
            IEnumerable<StyleRange> styleRanges = worksheet.Styles.GetRanges(firstColumn, firstRow, lastColumn, lastRow);
            HashSet<CellRange> mergedRanges = worksheet.GetMergedRanges(firstColumn, firstRow, lastColumn, lastRow);
            Dictionary<int, CellLayoutInfo[]> cellInfo = layout.CellInfo;

            // [column, row, 0] holds vertical edges, [column, row, 1] horizontal ones
            BorderEdge[,,] edges = new BorderEdge[columns.Count + 1, rows.Count + 1, 2];

            // Each cell fills its right and bottom edges. The left edge of slot 0 and the top edge
            // of row 0 have no earlier cell to fill them, so they are resolved against the sheet's
            // previous column or row. Every other left or top edge is the previous cell's right or
            // bottom edge.
            for (int r = 0; r < rows.Count; r++)
            {
                CellLayoutInfo[] rowInfo;
                CellLayoutInfo[] nextRowInfo;
                // A row absent from CellInfo leaves rowInfo null, so info and style become null
                // for every cell of that row.
                cellInfo.TryGetValue(rows[r], out rowInfo);
                if (r < rows.Count - 1)
                    cellInfo.TryGetValue(rows[r + 1], out nextRowInfo);
                else
                    nextRowInfo = null;

                for (int c = 0; c < columns.Count; c++)
                {
                    CellLayoutInfo info = rowInfo != null ? rowInfo[c] : null;
                    ResolvedStyle style = info != null ? info.Style : null;

                    if (c == 0)
                        edges[c, r, 0] = this.GetLeftEdge(worksheet, styleRanges, mergedRanges, info, columns[c], rows[r]);

                    if (r == 0)
                        edges[c, r, 1] = this.GetTopEdge(worksheet, styleRanges, mergedRanges, info, columns[c], rows[r]);

                    BorderEdge edge = new BorderEdge(columns[c], rows[r]);
                    // The right edge is resolved only for an unmerged cell or for the last column
                    // of a merged range. Edges inside a merge keep the fresh BorderEdge, which is
                    // default with size 0, so it is drawn neither as a grid line nor as a border.
                    if (!info.IsMerged || worksheet.Columns.GetNextIndex(info.Cell.Column, false) > info.MergedRange.Right)
                    {
                        int size = Utilities.GetPixels(style.BorderRightSize);
                        CellLayoutInfo next = c < columns.Count - 1 && c < rowInfo.Length - 1 ? rowInfo[c + 1] : null;
                        if (next != null)
                        {
                            ResolvedStyle nextStyle = next.Style;
                            int nextSize = Utilities.GetPixels(nextStyle.BorderLeftSize);
                            // The cell's own right border wins when the next cell sets no left
                            // border, or when its own border is set and at least as wide;
                            // otherwise the next cell's left border wins. Example: own right 2 px
                            // and next left 1 px, both set, gives this cell's 2 px; own 1 px
                            // against the next cell's 3 px gives the 3 px left border. Ties go to
                            // the left cell.
                            if (!nextStyle.IsBorderLeftSet || size >= nextSize && style.IsBorderRightSet)
                                SetEdge(edge, style.BorderRightBrush, size, style.BorderRightStyle, style.IsBorderRightSet);
                            else
                                SetEdge(edge, nextStyle.BorderLeftBrush, nextSize, nextStyle.BorderLeftStyle, true);
                        }
                        else
                        {
                            SetEdge(edge, style.BorderRightBrush, size, style.BorderRightStyle, style.IsBorderRightSet);
                        }
                    }
                    edges[c + 1, r, 0] = edge;

                    edge = new BorderEdge(columns[c], rows[r]);
                    // Same rule vertically: the bottom edge is resolved only outside merges or on
                    // the bottom row of a merge, and on equal widths the upper cell's bottom
                    // border beats the lower cell's top border.
                    if (!info.IsMerged || worksheet.Rows.GetNextIndex(info.Cell.Row, false) > info.MergedRange.Bottom)
                    {
                        int size = Utilities.GetPixels(style.BorderBottomSize);
                        CellLayoutInfo next = r < rows.Count - 1 && nextRowInfo != null ? nextRowInfo[c] : null;
                        if (next != null)
                        {
                            ResolvedStyle nextStyle = next.Style;
                            int nextSize = Utilities.GetPixels(nextStyle.BorderTopSize);
                            if (!nextStyle.IsBorderTopSet || size >= nextSize && style.IsBorderBottomSet)
                                SetEdge(edge, style.BorderBottomBrush, size, style.BorderBottomStyle, style.IsBorderBottomSet);
                            else
                                SetEdge(edge, nextStyle.BorderTopBrush, nextSize, nextStyle.BorderTopStyle, true);
                        }
                        else
                        {
                            SetEdge(edge, style.BorderBottomBrush, size, style.BorderBottomStyle, style.IsBorderBottomSet);
                        }
                    }
                    edges[c, r + 1, 1] = edge;
                }
            }

            // All grid lines go into one frozen StreamGeometry drawn once with gridPen, rather
            // than one draw call per cell.
            if (context.ShowGridLines)
            {
                StreamGeometry gridGeometry = new StreamGeometry();
                using (StreamGeometryContext geometryContext = gridGeometry.Open())
                {
                    foreach (CellLayoutInfo[] rowInfo in cellInfo.Values)
                    {
                        foreach (CellLayoutInfo info in rowInfo)
                        {
                            // Cells without X or Y have no slot in the edges table and are
                            // skipped.
                            if (!info.X.HasValue || !info.Y.HasValue)
                                continue;
                            // Filled cells get no grid lines unless DrawFilledCellBorders is set.
                            if (!context.DrawFilledCellBorders && info.Style.IsBackgroundSet)
                                continue;
                            Rect rect = info.Rect;
                            if (rect.IsEmpty)
                                continue;

                            int x = info.X.Value;
                            int y = info.Y.Value;
                            // Only the first row adds its top line and only slot 0 adds its left
                            // line. Other top and left lines are the bottom or right line of the
                            // previous cell, so the upper or left cell adds each shared line.
                            if (y == 0)
                                AddGridLine(geometryContext, edges[x, y, 1], rect.Left, rect.Top, rect.Right, rect.Top);
                            AddGridLine(geometryContext, edges[x, y + 1, 1], rect.Left, rect.Bottom, rect.Right, rect.Bottom);
                            if (x == 0)
                                AddGridLine(geometryContext, edges[x, y, 0], rect.Left, rect.Top, rect.Left, rect.Bottom);
                            AddGridLine(geometryContext, edges[x + 1, y, 0], rect.Right, rect.Top, rect.Right, rect.Bottom);
                        }
                    }
                }
                gridGeometry.Freeze();
                drawingContext.DrawGeometry(null, gridPen, gridGeometry);
            }

            // Explicit borders are collected here and drawn after the grid lines, so they paint
            // over them.
            List<BorderLine> horizontalLines = new List<BorderLine>();
            List<BorderLine> verticalLines = new List<BorderLine>();
            foreach (CellLayoutInfo[] rowInfo in cellInfo.Values)
            {
                foreach (CellLayoutInfo info in rowInfo)
                {
                    if (!info.X.HasValue || !info.Y.HasValue)
                        continue;

                    Rect rect = info.Rect;
                    int x = info.X.Value;
                    int y = info.Y.Value;
                    BorderEdge edge;

                    if (y == 0)
                    {
                        edge = edges[x, y, 1];
                        if (IsCustom(edge))
                        {
                            // Each border is lengthened at both ends by half the width of the
                            // perpendicular edge at that corner, capped at 100 like the drawn
                            // width, so thick borders meet without a notch. Example: a 4 px left
                            // edge moves the start 2 px left of rect.Left.
                            double start = Math.Min(100, edges[x, y, 0].Size) / 2.0;
                            double end = 0;
                            if (edges[x + 1, y, 0] != null)
                                end = Math.Min(100, edges[x + 1, y, 0].Size) / 2.0;
                            horizontalLines.Add(CreateLine(edge, rect.Left - start, rect.Top, rect.Right + end, rect.Top));
                        }
                    }

                    edge = edges[x, y + 1, 1];
                    if (IsCustom(edge))
                    {
                        // At a bottom corner two vertical edges meet the line, this row's and the
                        // next row's, and the wider half width is used; a null edge there adds
                        // nothing.
                        double start = Math.Min(100, edges[x, y, 0].Size) / 2.0;
                        if (edges[x, y + 1, 0] != null)
                            start = Math.Max(start, Math.Min(100, edges[x, y + 1, 0].Size) / 2.0);
                        double end = 0;
                        if (edges[x + 1, y, 0] != null)
                            end = Math.Min(100, edges[x + 1, y, 0].Size) / 2.0;
                        if (edges[x + 1, y + 1, 0] != null)
                            end = Math.Max(end, Math.Min(100, edges[x + 1, y + 1, 0].Size) / 2.0);
                        horizontalLines.Add(CreateLine(edge, rect.Left - start, rect.Bottom, rect.Right + end, rect.Bottom));
                    }

                    if (x == 0)
                    {
                        edge = edges[x, y, 0];
                        if (IsCustom(edge))
                        {
                            double start = Math.Min(100, edges[x, y, 1].Size) / 2.0;
                            double end = 0;
                            if (edges[x, y + 1, 1] != null)
                                end = Math.Min(100, edges[x, y + 1, 1].Size) / 2.0;
                            verticalLines.Add(CreateLine(edge, rect.Left, rect.Top - start, rect.Left, rect.Bottom + end));
                        }
                    }

                    // Vertical borders mirror the horizontal ones, taking the wider of the
                    // horizontal edges that meet each end.
                    edge = edges[x + 1, y, 0];
                    if (IsCustom(edge))
                    {
                        double start = Math.Min(100, edges[x, y, 1].Size) / 2.0;
                        if (edges[x + 1, y, 1] != null)
                            start = Math.Max(start, Math.Min(100, edges[x + 1, y, 1].Size) / 2.0);
                        double end = 0;
                        if (edges[x, y + 1, 1] != null)
                            end = Math.Min(100, edges[x, y + 1, 1].Size) / 2.0;
                        if (edges[x + 1, y + 1, 1] != null)
                            end = Math.Max(end, Math.Min(100, edges[x + 1, y + 1, 1].Size) / 2.0);
                        verticalLines.Add(CreateLine(edge, rect.Right, rect.Top - start, rect.Right, rect.Bottom + end));
                    }
                }
            }

            // thinner lines first so that thicker ones are drawn on top
            horizontalLines.Sort();
            verticalLines.Sort();

            // All horizontal lines are drawn before any vertical one, so where they cross, the
            // vertical line ends up on top whatever the widths.
            foreach (BorderLine line in horizontalLines)
                DrawBorderLine(drawingContext, line);
            foreach (BorderLine line in verticalLines)
                DrawBorderLine(drawingContext, line);

            drawingContext.Close();
        }

        /// <summary>
        /// Resolves the left edge of the first visible column against the sheet's previous column.
        /// A merged cell outside the merge's left column gets the default edge, which hides the
        /// line inside the merge.
        /// </summary>
        private BorderEdge GetLeftEdge(Worksheet worksheet, IEnumerable<StyleRange> styleRanges,
            HashSet<CellRange> mergedRanges, CellLayoutInfo info, int column, int row)
        {
            BorderEdge edge = new BorderEdge(column, row);
            if (info.IsMerged && info.Cell.Column != info.MergedRange.Left)
                return edge;

            ResolvedStyle style = info.Style;
            int neighborColumn = worksheet.Columns.GetPreviousIndex(info.Cell.Column);
            int neighborRow = info.Cell.Row;
            ResolvedStyle neighborStyle = null;
            // A neighbor is used only when GetPreviousIndex returns a smaller index; otherwise no
            // neighbor style exists and the cell's own left border decides.
            if (neighborColumn < info.Cell.Column)
                neighborStyle = this.ResolveStyle(worksheet, styleRanges, mergedRanges, neighborColumn, neighborRow);

            int neighborSize = neighborStyle != null ? Utilities.GetPixels(neighborStyle.BorderRightSize) : 0;
            int size = Utilities.GetPixels(style.BorderLeftSize);
            // The neighbor's right border wins when the cell sets no left border, or when the
            // neighbor's border is set and at least as wide, so ties go to the left cell as in
            // Render. Without a neighbor style the cell's own left border is taken even if unset,
            // which leaves the edge default.
            if (neighborStyle != null && (!style.IsBorderLeftSet || neighborSize >= size && neighborStyle.IsBorderRightSet))
                SetEdge(edge, neighborStyle.BorderRightBrush, neighborSize, neighborStyle.BorderRightStyle, neighborStyle.IsBorderRightSet);
            else
                SetEdge(edge, style.BorderLeftBrush, size, style.BorderLeftStyle, style.IsBorderLeftSet);
            return edge;
        }

        /// <summary>
        /// Top counterpart of GetLeftEdge, using the sheet's previous row and that row's bottom
        /// border; rows of a merge below its top row get the default edge.
        /// </summary>
        private BorderEdge GetTopEdge(Worksheet worksheet, IEnumerable<StyleRange> styleRanges,
            HashSet<CellRange> mergedRanges, CellLayoutInfo info, int column, int row)
        {
            BorderEdge edge = new BorderEdge(column, row);
            if (info.IsMerged && info.Cell.Row != info.MergedRange.Top)
                return edge;

            ResolvedStyle style = info.Style;
            int neighborColumn = info.Cell.Column;
            int neighborRow = worksheet.Rows.GetPreviousIndex(info.Cell.Row);
            ResolvedStyle neighborStyle = null;
            if (neighborRow < info.Cell.Row)
                neighborStyle = this.ResolveStyle(worksheet, styleRanges, mergedRanges, neighborColumn, neighborRow);

            int neighborSize = neighborStyle != null ? Utilities.GetPixels(neighborStyle.BorderBottomSize) : 0;
            int size = Utilities.GetPixels(style.BorderTopSize);
            if (neighborStyle != null && (!style.IsBorderTopSet || neighborSize >= size && neighborStyle.IsBorderBottomSet))
                SetEdge(edge, neighborStyle.BorderBottomBrush, neighborSize, neighborStyle.BorderBottomStyle, neighborStyle.IsBorderBottomSet);
            else
                SetEdge(edge, style.BorderTopBrush, size, style.BorderTopStyle, style.IsBorderTopSet);
            return edge;
        }

        /// <summary>
        /// Builds a style for a neighbor cell outside the visible layout. A cell in a merged range
        /// takes the resolved style of the range's top-left cell. Otherwise it returns null when no
        /// range, row or column style applies, which callers treat as no neighbor; if any applies,
        /// the three sources are combined for that cell.
        /// </summary>
        private ResolvedStyle ResolveStyle(Worksheet worksheet, IEnumerable<StyleRange> styleRanges,
            HashSet<CellRange> mergedRanges, int column, int row)
        {
            CellRange mergedRange = this.FindMergedRange(mergedRanges, column, row);
            if (mergedRange != null)
                return worksheet.Cells[mergedRange.Left, mergedRange.Top].GetResolvedStyle();

            Style rangeStyle = this.FindStyle(styleRanges, column, row);
            IRowStyle rowStyle = worksheet.Rows[row].GetStyle();
            IColumnStyle columnStyle = worksheet.Columns[column].GetStyle();
            if (rangeStyle == null && rowStyle == null && columnStyle == null)
                return null;

            Cell cell = worksheet.Cells[column, row];
            return new ResolvedStyle(worksheet, cell, cell.RawData, new IStyle[] { rangeStyle, rowStyle, columnStyle });
        }

        /// <summary>
        /// Brush, size and dash style are always copied, but IsDefault is cleared only for an
        /// explicitly set border. An unset border therefore stays default and, if its size is
        /// positive, is drawn as a grid line rather than as a border.
        /// </summary>
        private static void SetEdge(BorderEdge edge, Brush brush, int size, DashStyle style, bool isSet)
        {
            edge.Brush = brush;
            edge.Size = size;
            edge.Style = style;
            if (isSet)
                edge.IsDefault = false;
        }

        /// <summary>
        /// An edge is drawn as a styled line only when it has width, was explicitly set and has a
        /// brush; a null brush counts as transparent.
        /// </summary>
        private static bool IsCustom(BorderEdge edge)
        {
            return edge.Size > 0 && !edge.IsDefault && !edge.IsTransparentColor;
        }

        /// <summary>
        /// Width is capped at 100 units, the same cap used when extending line ends in Render.
        /// </summary>
        private static BorderLine CreateLine(BorderEdge edge, double x1, double y1, double x2, double y2)
        {
            return new BorderLine
            {
                X1 = x1,
                Y1 = y1,
                X2 = x2,
                Y2 = y2,
                Brush = edge.Brush,
                Size = Math.Min(100, edge.Size),
                Style = edge.Style
            };
        }

        /// <summary>
        /// Only default edges with positive size become grid lines, so explicit borders and the
        /// empty edges inside merges are left out. Points shift by half a unit so that a one-unit
        /// pen covers whole pixels at unit scale instead of straddling two.
        /// </summary>
        private static void AddGridLine(StreamGeometryContext geometryContext, BorderEdge edge, double x1, double y1, double x2, double y2)
        {
            if (edge.Size > 0 && edge.IsDefault)
            {
                geometryContext.BeginFigure(new Point(x1 - 0.5, y1 - 0.5), false, false);
                geometryContext.LineTo(new Point(x2 - 0.5, y2 - 0.5), true, false);
            }
        }

        /// <summary>
        /// Each border gets its own frozen geometry and pen, because brush, width and dash style
        /// can differ per line; a null Style leaves the pen solid.
        /// </summary>
        private static void DrawBorderLine(DrawingContext drawingContext, BorderLine line)
        {
            StreamGeometry geometry = new StreamGeometry();
            using (StreamGeometryContext geometryContext = geometry.Open())
            {
                geometryContext.BeginFigure(new Point(line.X1 - 0.5, line.Y1 - 0.5), false, false);
                geometryContext.LineTo(new Point(line.X2 - 0.5, line.Y2 - 0.5), true, false);
            }
            geometry.Freeze();

            Pen pen = new Pen(line.Brush, line.Size);
            if (line.Style != null)
                pen.DashStyle = line.Style;
            pen.Freeze();
            drawingContext.DrawGeometry(null, pen, geometry);
        }

        /// <summary>
        /// Linear scan that returns the first range containing the cell, or null if none does.
        /// </summary>
        private CellRange FindMergedRange(HashSet<CellRange> mergedRanges, int column, int row)
        {
            foreach (CellRange range in mergedRanges)
            {
                if (range.Left <= column && column <= range.Right && range.Top <= row && row <= range.Bottom)
                    return range;
            }
            return null;
        }

        /// <summary>
        /// The first style range containing the cell wins, in the order GetRanges returned them;
        /// null means no range style applies.
        /// </summary>
        private Style FindStyle(IEnumerable<StyleRange> styleRanges, int column, int row)
        {
            foreach (StyleRange range in styleRanges)
            {
                if (range.Contains(column, row))
                    return (Style)range.Data;
            }
            return null;
        }

        /// <summary>
        /// Chosen border for one edge. It starts default, with size 0 and no brush, and SetEdge
        /// fills it, clearing IsDefault only for explicit borders.
        /// </summary>
        private class BorderEdge
        {
            public BorderEdge(int column, int row)
            {
                this.IsDefault = true;
                this.Column = column;
                this.Row = row;
            }

            public int Column { get; private set; }

            public int Row { get; private set; }

            public int Size { get; set; }

            public Brush Brush { get; set; }

            public DashStyle Style { get; set; }

            public bool IsDefault { get; set; }

            public bool IsTransparentColor
            {
                get { return this.Brush == null; }
            }
        }

        /// <summary>
        /// Ready-to-draw border segment. Ordering compares Size only, so sorting puts thinner lines
        /// first and leaves the order of equal widths unspecified.
        /// </summary>
        private class BorderLine : IComparable<BorderLine>
        {
            public int CompareTo(BorderLine other)
            {
                return this.Size.CompareTo(other.Size);
            }

            public double X1 { get; set; }

            public double Y1 { get; set; }

            public double X2 { get; set; }

            public double Y2 { get; set; }

            public Brush Brush { get; set; }

            public int Size { get; set; }

            public DashStyle Style { get; set; }
        }
    }
}
