/*
 * Draws the cell borders and grid lines for the visible part of a worksheet into a single drawing.
 * Update first works out, for each edge between visible cells, which of the two neighbouring
 * cells' border settings wins, and stores the result in a grid of CellBorder objects. Cells in the
 * first visible row or column also compare against the neighbour just outside the view, whose
 * style comes from a merged range or from region, row and column styles. Grid lines are then drawn
 * for edges that have no explicit border. Finally, explicit borders become BorderLine segments,
 * lengthened at the corners and drawn thinnest first.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

#pragma warning disable CS1591
    internal class CellBordersPresenter : VisualElement
#pragma warning restore CS1591
    {
        public CellBordersPresenter()
        {
        }

        /// <summary>
        /// Rebuilds the whole drawing from paintInfo. Rows and Columns list the visible row and
        /// column numbers in order, and CellInfo maps each row number to an array of per-cell paint
        /// data indexed by visible column position. parent supplies the worksheet and the
        /// ShowGridLines and DrawFilledCellBorders switches.
        /// </summary>
        public void Update(WorksheetView parent, double availableWidth, double availableHeight, PaintInfo paintInfo)
        {
            // dc must be closed on every way out of this method; both the early return and the end
            // of the method close it.
            var dc = RenderOpen();
            // One light-grey 1-pixel pen is shared by all grid lines, and freezing it makes it
            // immutable before it is used for drawing.
            var gridLinesPen = new Pen(new SolidColorBrush(Color.FromArgb(255, 212, 212, 212)), 1.0);
            gridLinesPen.Freeze();

            Worksheet w = parent.Worksheet;
            List<int> rows = paintInfo.Rows;
            Dictionary<int, int> rowHeights = paintInfo.RowHeights;
            Dictionary<int, int> rowHeightMap = paintInfo.RowHeightMap;

            List<int> columns = paintInfo.Columns;
            Dictionary<int, int> columnWidths = paintInfo.ColumnWidths;
            Dictionary<int, int> columnWidthMap = paintInfo.ColumnWidthMap;

            // With no visible rows or columns there is nothing to draw, so the context is closed
            // with no content.
            if (rows.Count == 0 || columns.Count == 0)
            {
                dc.Close();
                return;
            }

            int firstColumn = paintInfo.FirstColumn;
            int firstRow = paintInfo.FirstRow;
            int lastColumn = paintInfo.LastColumn;
            int lastRow = paintInfo.LastRow;

            // Style regions and merged ranges are fetched once for the visible rectangle, then
            // searched linearly by GetRegionStyle and FindMergedRange.
            var cellRegions = w.Styles.GetCellRegions(firstColumn, firstRow, lastColumn, lastRow);
            var mergedCells = w.GetMergedCells(firstColumn, firstRow, lastColumn, lastRow);

            var rowStyles = new Dictionary<int, IRowStyle>();
            var columnStyles = new Dictionary<int, IColumnStyle>();

            var cellInfo = paintInfo.CellInfo;

            // [c, r, 0] is the vertical edge to the left of visible column c in visible row r, and
            // [c, r, 1] is the horizontal edge above it. So the right edge of cell (c, r) is [c +
            // 1, r, 0] and its bottom edge is [c, r + 1, 1]. The loop writes each slot at most
            // once. Slots [*, rows.Count, 0] and [columns.Count, *, 1] are never written and stay
            // null, which is why the corner code below checks for null.
            CellBorder[,,] bordersArr = new CellBorder[columns.Count + 1, rows.Count + 1, 2];
            CellBorder border;
            for (int row = 0; row < rows.Count; row++)
            {
                // rowCellInfo is null when the row has no entry in CellInfo. The row below is also
                // fetched because each cell resolves its own bottom edge against the cell under
                // it.
                cellInfo.TryGetValue(rows[row], out var rowCellInfo);
                CellPaintInfo[] rowCellInfoBelow;
                if (row < rows.Count - 1)
                    cellInfo.TryGetValue(rows[row + 1], out rowCellInfoBelow);
                else
                    rowCellInfoBelow = null;

                for (int column = 0; column < columns.Count; column++)
                {
                    CellPaintInfo currentCellInfo = null;
                    if (rowCellInfo != null)
                        currentCellInfo = rowCellInfo[column];

                    Cell currentCell = currentCellInfo?.Cell;
                    MixedStyle currentCellStyle = currentCellInfo?.Style;

                    // Only the first visible column resolves a left edge; every other left edge is
                    // the previous cell's right edge, resolved further down. The neighbour here
                    // lies left of the view, so it has no paint data and its style is rebuilt from
                    // the worksheet.
                    if (column == 0)
                    {
                        border = new CellBorder(columns[column], rows[row]);

                        // Inside a merged range only the range's leftmost column has an outer left
                        // edge. Other cells keep the default border, which has size 0 and draws
                        // nothing.
                        if (!currentCellInfo.IsMerged || currentCellInfo.Cell.Column == currentCellInfo.MergedRange.Left)
                        {
                            int prevCol = w.Columns.GetPrevious(currentCellInfo.Cell.Column);
                            int prevRow = currentCellInfo.Cell.Row;

                            Cell prev = null;
                            object prevRaw = null;
                            MixedStyle prevMixed = null;

                            // A neighbour is examined only when GetPrevious returns a column to
                            // the left; otherwise prevMixed stays null and the current cell's left
                            // border is used as it is.
                            if (prevCol < currentCellInfo.Cell.Column)
                            {
                                // When the neighbour lies in a merged range, the style of the
                                // range's top-left cell is used.
                                CellRange mergedRange = FindMergedRange(mergedCells, prevCol, prevRow);
                                if (mergedRange != null)
                                {
                                    prev = w.Cells[mergedRange.Left, mergedRange.Top];
                                    prevRaw = prev.RawData;
                                    prevMixed = prev.GetStyle();
                                }
                                else
                                {
                                    // Otherwise the style is combined from the covering style
                                    // region, row style and column style, in that order. When none
                                    // of the three exists, the neighbour counts as unstyled.
                                    Style s0 = GetRegionStyle(cellRegions, prevCol, prevRow);
                                    IRowStyle s1 = w.Rows[prevRow].GetStyle();
                                    IColumnStyle s2 = w.Columns[prevCol].GetStyle();

                                    if (s0 != null || s1 != null || s2 != null)
                                    {
                                        prev = w.Cells[prevCol, prevRow];
                                        prevRaw = prev.RawData;
                                        prevMixed = new MixedStyle(w, prev, prevRaw, new IStyle[]
                                        {
                                            s0, s1, s2
                                        });
                                    }
                                }
                            }

                            // NOTE: this ignores column width for paint sizes
                            int prevCellBorderSize = prevMixed != null ? Utilities.GetPixels(prevMixed.BorderRightSize) : 0;

                            int currCellBorderSize = Utilities.GetPixels(currentCellStyle.BorderLeftSize);

                            // The current cell's left border wins when there is no styled
                            // neighbour, or when it is set and is either wider than the
                            // neighbour's right border or that border is unset; on equal widths
                            // the neighbour wins. Example: a set 2-pixel left border against a set
                            // 1-pixel right border gives 2 pixels and the current brush, while two
                            // set 1-pixel borders give the neighbour's.
                            if (prevMixed == null || (currentCellStyle.IsBorderLeftSet && (currCellBorderSize > prevCellBorderSize || !prevMixed.IsBorderRightSet)))
                            {
                                border.Brush = currentCellStyle.BorderLeftBrush;
                                border.Size = currCellBorderSize;
                                border.Style = currentCellStyle.BorderLeftStyle;
                                // IsDefault is cleared only for an explicitly set border, so unset
                                // edges can still get a grid line.
                                if (currentCellStyle.IsBorderLeftSet)
                                    border.IsDefault = false;
                            }
                            else
                            {
                                border.Brush = prevMixed.BorderRightBrush;
                                border.Size = prevCellBorderSize;
                                border.Style = prevMixed.BorderRightStyle;
                                if (prevMixed.IsBorderRightSet)
                                    border.IsDefault = false;
                            }
                        }

                        bordersArr[column, row, 0] = border;
                    }

                    // The top edge of the first visible row is resolved the same way, against the
                    // bottom border of the cell in the row above the view.
                    if (row == 0)
                    {
                        border = new CellBorder(columns[column], rows[row]);

                        // Inside a merged range only the range's top row has an outer top edge.
                        if (!currentCellInfo.IsMerged || currentCellInfo.Cell.Row == currentCellInfo.MergedRange.Top)
                        {
                            int prevCol = currentCellInfo.Cell.Column;
                            int prevRow = w.Rows.GetPrevious(currentCellInfo.Cell.Row);

                            Cell prev = null;
                            object prevRaw = null;
                            MixedStyle prevMixed = null;

                            if (prevRow < currentCellInfo.Cell.Row)
                            {
                                CellRange mergedRange = FindMergedRange(mergedCells, prevCol, prevRow);
                                if (mergedRange != null)
                                {
                                    prev = w.Cells[mergedRange.Left, mergedRange.Top];
                                    prevRaw = prev.RawData;
                                    prevMixed = prev.GetStyle();
                                }
                                else
                                {
                                    Style s0 = GetRegionStyle(cellRegions, prevCol, prevRow);
                                    IRowStyle s1 = w.Rows[prevRow].GetStyle();
                                    IColumnStyle s2 = w.Columns[prevCol].GetStyle();

                                    if (s0 != null || s1 != null || s2 != null)
                                    {
                                        prev = w.Cells[prevCol, prevRow];
                                        prevRaw = prev.RawData;
                                        prevMixed = new MixedStyle(w, prev, prevRaw, new IStyle[]
                                        {
                                            s0, s1, s2
                                        });
                                    }
                                }
                            }

                            // NOTE: this ignores row height for paint sizes
                            int prevCellBorderSize = prevMixed != null ? Utilities.GetPixels(prevMixed.BorderBottomSize) : 0;

                            int currCellBorderSize = Utilities.GetPixels(currentCellStyle.BorderTopSize);

                            // Same rule as the left edge: on equal widths the cell above wins.
                            if (prevMixed == null || (currentCellStyle.IsBorderTopSet && (currCellBorderSize > prevCellBorderSize || !prevMixed.IsBorderBottomSet)))
                            {
                                border.Brush = currentCellStyle.BorderTopBrush;
                                border.Size = currCellBorderSize;
                                border.Style = currentCellStyle.BorderTopStyle;
                                if (currentCellStyle.IsBorderTopSet)
                                    border.IsDefault = false;
                            }
                            else
                            {
                                border.Brush = prevMixed.BorderBottomBrush;
                                border.Size = prevCellBorderSize;
                                border.Style = prevMixed.BorderBottomStyle;
                                if (prevMixed.IsBorderBottomSet)
                                    border.IsDefault = false;
                            }
                        }

                        bordersArr[column, row, 1] = border;
                    }

                    // The right edge is resolved for every cell and stored in the slot that serves
                    // as the next column's left edge.
                    border = new CellBorder(columns[column], rows[row]);

                    // For a merged cell the edge is resolved only when the next column falls
                    // outside the range. Edges inside the block keep the size-0 default, so no
                    // line is drawn there.
                    if (!currentCellInfo.IsMerged || w.Columns.GetNext(currentCellInfo.Cell.Column, false) > currentCellInfo.MergedRange.Right)
                    {
                        int cell2BorderSize = Utilities.GetPixels(currentCellStyle.BorderRightSize);

                        // The last visible column has no painted neighbour, so the cell's own
                        // right border is used.
                        if (column == columns.Count - 1)
                        {
                            border.Brush = currentCellStyle.BorderRightBrush;
                            border.Size = cell2BorderSize;
                            border.Style = currentCellStyle.BorderRightStyle;
                            if (currentCellStyle.IsBorderRightSet)
                                border.IsDefault = false;
                        }
                        else
                        {
                            // The next cell in the same row is used only if the row's array
                            // reaches that far.
                            CellPaintInfo nextCellInfo = column < rowCellInfo.Length - 1 ? rowCellInfo[column + 1] : null;

                            if (nextCellInfo != null)
                            {
                                MixedStyle style2 = nextCellInfo.Style;
                                int cell1BorderSize = Utilities.GetPixels(style2.BorderLeftSize);

                                // For interior edges the tie goes the other way from the first
                                // column. The current cell keeps the edge when the neighbour's
                                // left border is unset, or when its own right border is set and at
                                // least as wide. Otherwise the neighbour's set left border wins.
                                // Example: a set 1-pixel right border against a set 3-pixel left
                                // border gives 3 pixels and the neighbour's brush, while 2 against
                                // 2 keeps the current cell's.
                                if (!style2.IsBorderLeftSet || (cell2BorderSize >= cell1BorderSize && currentCellStyle.IsBorderRightSet))
                                {
                                    border.Brush = currentCellStyle.BorderRightBrush;
                                    border.Size = cell2BorderSize;
                                    border.Style = currentCellStyle.BorderRightStyle;
                                    if (currentCellStyle.IsBorderRightSet)
                                        border.IsDefault = false;
                                }
                                else
                                {
                                    border.Brush = style2.BorderLeftBrush;
                                    border.Size = cell1BorderSize;
                                    border.Style = style2.BorderLeftStyle;
                                    border.IsDefault = false;
                                }
                            }
                            else
                            {
                                border.Brush = currentCellStyle.BorderRightBrush;
                                border.Size = cell2BorderSize;
                                border.Style = currentCellStyle.BorderRightStyle;
                                if (currentCellStyle.IsBorderRightSet)
                                    border.IsDefault = false;
                            }
                        }
                    }

                    bordersArr[column + 1, row, 0] = border;

                    // The bottom edge is resolved against the cell in the next visible row and
                    // stored as that row's top edge.
                    border = new CellBorder(columns[column], rows[row]);

                    // For a merged cell the bottom edge is resolved only in the range's bottom
                    // row.
                    if (!currentCellInfo.IsMerged || w.Rows.GetNext(currentCellInfo.Cell.Row, false) > currentCellInfo.MergedRange.Bottom)
                    {
                        int cell2BorderSize = Utilities.GetPixels(currentCellStyle.BorderBottomSize);

                        // The last visible row uses its own bottom border.
                        if (row == rows.Count - 1)
                        {
                            border.Brush = currentCellStyle.BorderBottomBrush;
                            border.Size = cell2BorderSize;
                            border.Style = currentCellStyle.BorderBottomStyle;
                            if (currentCellStyle.IsBorderBottomSet)
                                border.IsDefault = false;
                        }
                        else
                        {
                            CellPaintInfo nextCellInfo = null;
                            if (rowCellInfoBelow != null)
                                nextCellInfo = rowCellInfoBelow[column];

                            if (nextCellInfo != null)
                            {
                                MixedStyle style2 = nextCellInfo.Style;
                                int cell1BorderSize = Utilities.GetPixels(style2.BorderTopSize);

                                // Same rule as the right edge: on equal widths the upper cell's
                                // set border wins.
                                if (!style2.IsBorderTopSet || (cell2BorderSize >= cell1BorderSize && currentCellStyle.IsBorderBottomSet))
                                {
                                    border.Brush = currentCellStyle.BorderBottomBrush;
                                    border.Size = cell2BorderSize;
                                    border.Style = currentCellStyle.BorderBottomStyle;
                                    if (currentCellStyle.IsBorderBottomSet)
                                        border.IsDefault = false;
                                }
                                else
                                {
                                    border.Brush = style2.BorderTopBrush;
                                    border.Size = cell1BorderSize;
                                    border.Style = style2.BorderTopStyle;
                                    border.IsDefault = false;
                                }
                            }
                            else
                            {
                                border.Brush = currentCellStyle.BorderBottomBrush;
                                border.Size = cell2BorderSize;
                                border.Style = currentCellStyle.BorderBottomStyle;
                                if (currentCellStyle.IsBorderBottomSet)
                                    border.IsDefault = false;
                            }
                        }
                    }

                    bordersArr[column, row + 1, 1] = border;
                }
            }

            // Grid lines are drawn before the explicit borders so that the borders paint over
            // them. All grid lines go into one StreamGeometry and are drawn with the shared pen in
            // a single call.
            if (parent.ShowGridLines)
            {
                var geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    // Each painted cell's X and Y are its visible column and row positions and
                    // index bordersArr; cells missing either value are skipped.
                    foreach (CellPaintInfo[] row in cellInfo.Values)
                    {
                        foreach (CellPaintInfo cell in row)
                        {
                            var mc = cell.IsMerged;
                            Rect rect = cell.Rect;
                            MixedStyle style = cell.Style;

                            int? x = cell.X;
                            int? y = cell.Y;

                            if (!x.HasValue || !y.HasValue)
                                continue;

                            // Cells with a background get no grid lines unless
                            // DrawFilledCellBorders is set, and empty rectangles are skipped.
                            if (parent.DrawFilledCellBorders || !style.IsBackgroundSet)
                            {
                                if (rect.IsEmpty)
                                    continue;

                                int xi = x.Value;
                                int yi = y.Value;

                                // Top and left edges are added only in the first visible row and
                                // column. Every other top or left edge is a neighbour's bottom or
                                // right edge and would otherwise be stroked twice.
                                if (yi == 0)
                                {
                                    border = bordersArr[xi, yi, 1];
                                    // A grid line marks an edge with positive size and no explicit
                                    // border; edges inside merged cells have size 0 and get none.
                                    if (border.Size > 0 && border.IsDefault)
                                    {
                                        // With integer cell coordinates, the half-pixel shift puts
                                        // a 1-pixel pen on whole device pixels so the line stays
                                        // sharp. The figure is open and unfilled, and the LineTo
                                        // segment is stroked.
                                        ctx.BeginFigure(new Point(rect.Left - 0.5, rect.Top - 0.5), false, false);
                                        ctx.LineTo(new Point(rect.Right - 0.5, rect.Top - 0.5), true, false);
                                    }
                                }

                                border = bordersArr[xi, yi + 1, 1];
                                if (border.Size > 0 && border.IsDefault)
                                {
                                    ctx.BeginFigure(new Point(rect.Left - 0.5, rect.Bottom - 0.5), false, false);
                                    ctx.LineTo(new Point(rect.Right - 0.5, rect.Bottom - 0.5), true, false);
                                }

                                if (xi == 0)
                                {
                                    border = bordersArr[xi, yi, 0];
                                    if (border.Size > 0 && border.IsDefault)
                                    {
                                        ctx.BeginFigure(new Point(rect.Left - 0.5, rect.Top - 0.5), false, false);
                                        ctx.LineTo(new Point(rect.Left - 0.5, rect.Bottom - 0.5), true, false);
                                    }
                                }

                                border = bordersArr[xi + 1, yi, 0];
                                if (border.Size > 0 && border.IsDefault)
                                {
                                    ctx.BeginFigure(new Point(rect.Right - 0.5, rect.Top - 0.5), false, false);
                                    ctx.LineTo(new Point(rect.Right - 0.5, rect.Bottom - 0.5), true, false);
                                }
                            }
                        }
                    }
                }

                // The finished geometry is frozen, making it immutable before it goes to the
                // drawing context.
                geometry.Freeze();
                dc.DrawGeometry(null, gridLinesPen, geometry);
            }

            // Explicit borders are collected first and drawn only after sorting, so that the
            // drawing order can follow line width.
            List<BorderLine> horizontalBorders = new List<BorderLine>();
            List<BorderLine> verticalBorders = new List<BorderLine>();

            // A border segment is produced only when its size is positive, it is not default and
            // its brush is not null; filled cells are not excluded here.
            foreach (CellPaintInfo[] row in cellInfo.Values)
            {
                foreach (CellPaintInfo cell in row)
                {
                    var mc = cell.IsMerged;
                    Rect rect = cell.Rect;
                    MixedStyle style = cell.Style;

                    int? x = cell.X;
                    int? y = cell.Y;

                    if (!x.HasValue || !y.HasValue)
                        continue;

                    int xi = x.Value;
                    int yi = y.Value;

                    if (yi == 0)
                    {
                        border = bordersArr[xi, yi, 1];
                        if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
                        {
                            double offset1 = System.Math.Min(100, bordersArr[xi, yi, 0].Size) / 2.0;
                            if (yi > 0)
                                offset1 = System.Math.Max(offset1, System.Math.Min(100, bordersArr[xi, yi - 1, 0].Size) / 2.0);

                            double offset2 = 0;
                            if (bordersArr[xi + 1, yi, 0] != null)
                                offset2 = (double)System.Math.Min(100, bordersArr[xi + 1, yi, 0].Size) / 2.0;
                            if (yi > 0 && bordersArr[xi + 1, yi - 1, 0] != null)
                                offset2 = (double)System.Math.Min(100, bordersArr[xi + 1, yi - 1, 0].Size) / 2.0;

                            horizontalBorders.Add(new BorderLine
                            {
                                X1 = rect.Left - offset1,
                                Y1 = rect.Top,
                                X2 = rect.Right + offset2,
                                Y2 = rect.Top,
                                Brush = border.Brush,
                                Size = System.Math.Min(100, border.Size),
                                Style = border.Style
                            });
                        }
                    }

                    border = bordersArr[xi, yi + 1, 1];
                    if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
                    {
                        // For the bottom edge, each end takes the larger half-width of the
                        // vertical edges in this row and the row below. The null checks cover the
                        // last visible row, whose slots in the row below are never filled.
                        double offset1 = System.Math.Min(100, bordersArr[xi, yi, 0].Size) / 2.0;
                        if (bordersArr[xi, yi + 1, 0] != null)
                            offset1 = System.Math.Max(offset1, System.Math.Min(100, bordersArr[xi, yi + 1, 0].Size) / 2.0);

                        double offset2 = 0;
                        if (bordersArr[xi + 1, yi, 0] != null)
                            offset2 = System.Math.Min(100, bordersArr[xi + 1, yi, 0].Size) / 2.0;
                        if (bordersArr[xi + 1, yi + 1, 0] != null)
                            offset2 = System.Math.Max(offset2, System.Math.Min(100, bordersArr[xi + 1, yi + 1, 0].Size) / 2.0);

                        horizontalBorders.Add(new BorderLine
                        {
                            X1 = rect.Left - offset1,
                            Y1 = rect.Bottom,
                            X2 = rect.Right + offset2,
                            Y2 = rect.Bottom,
                            Brush = border.Brush,
                            Size = System.Math.Min(100, border.Size),
                            Style = border.Style
                        });
                    }

                    if (xi == 0)
                    {
                        border = bordersArr[xi, yi, 0];
                        if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
                        {
                            // Vertical lines mirror this: they are lengthened up and down by half
                            // the width of the horizontal borders at their ends.
                            double offset1 = (double)System.Math.Min(100, bordersArr[xi, yi, 1].Size) / 2;
                            if (xi > 0)
                                offset1 = System.Math.Max(offset1, System.Math.Min(100, bordersArr[xi - 1, yi, 1].Size) / 2.0);

                            double offset2 = 0;
                            if (bordersArr[xi, yi + 1, 1] != null)
                                offset2 = (double)System.Math.Min(100, bordersArr[xi, yi + 1, 1].Size) / 2.0;
                            if (xi > 0 && bordersArr[xi - 1, yi + 1, 1] != null)
                                offset2 = (double)System.Math.Min(100, bordersArr[xi - 1, yi + 1, 1].Size) / 2.0;

                            verticalBorders.Add(new BorderLine
                            {
                                X1 = rect.Left,
                                Y1 = rect.Top - offset1,
                                X2 = rect.Left,
                                Y2 = rect.Bottom + offset2,
                                Brush = border.Brush,
                                Size = System.Math.Min(100, border.Size),
                                Style = border.Style
                            });
                        }
                    }

                    border = bordersArr[xi + 1, yi, 0];
                    if (border.Size > 0 && !border.IsDefault && !border.IsTransparentColor)
                    {
                        // For the right edge, each end takes the larger half-width of the
                        // horizontal edges in this column and the next. The next column's slots
                        // are null at the far right.
                        double offset1 = (double)System.Math.Min(100, bordersArr[xi, yi, 1].Size) / 2;
                        if (bordersArr[xi + 1, yi, 1] != null)
                            offset1 = System.Math.Max(offset1, System.Math.Min(100, bordersArr[xi + 1, yi, 1].Size) / 2.0);

                        double offset2 = 0;
                        if (bordersArr[xi, yi + 1, 1] != null)
                            offset2 = (double)System.Math.Min(100, bordersArr[xi, yi + 1, 1].Size) / 2.0;
                        if (bordersArr[xi + 1, yi + 1, 1] != null)
                            offset2 = System.Math.Max(offset2, System.Math.Min(100, bordersArr[xi + 1, yi + 1, 1].Size) / 2.0);

                        verticalBorders.Add(new BorderLine
                        {
                            X1 = rect.Right,
                            Y1 = rect.Top - offset1,
                            X2 = rect.Right,
                            Y2 = rect.Bottom + offset2,
                            Brush = border.Brush,
                            Size = System.Math.Min(100, border.Size),
                            Style = border.Style
                        });
                    }
                }
            }

            // Sorting by Size draws thinner lines first, so where borders cross, the wider one
            // ends up on top.
            horizontalBorders.Sort();
            verticalBorders.Sort();

            // Each border gets its own geometry and pen because brush, width and dash style differ
            // from line to line. A null Style leaves the pen's default solid dash.
            foreach (BorderLine border1 in horizontalBorders)
            {
                var geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    ctx.BeginFigure(new Point(border1.X1 - 0.5, border1.Y1 - 0.5), false, false);
                    ctx.LineTo(new Point(border1.X2 - 0.5, border1.Y2 - 0.5), true, false);
                }

                geometry.Freeze();
                var pen = new Pen(border1.Brush, border1.Size);
                if (border1.Style != null)
                    pen.DashStyle = border1.Style;
                pen.Freeze();
                dc.DrawGeometry(null, pen, geometry);
            }

            foreach (BorderLine border1 in verticalBorders)
            {
                var geometry = new StreamGeometry();
                using (StreamGeometryContext ctx = geometry.Open())
                {
                    ctx.BeginFigure(new Point(border1.X1 - 0.5, border1.Y1 - 0.5), false, false);
                    ctx.LineTo(new Point(border1.X2 - 0.5, border1.Y2 - 0.5), true, false);
                }

                geometry.Freeze();
                var pen = new Pen(border1.Brush, border1.Size);
                if (border1.Style != null)
                    pen.DashStyle = border1.Style;
                pen.Freeze();
                dc.DrawGeometry(null, pen, geometry);
            }

            // Closes the context opened at the start of Update.
            dc.Close();
        }

        /// <summary>
        /// Linear scan that returns the first range whose inclusive bounds contain (column, row),
        /// or null when none does.
        /// </summary>
        CellRange FindMergedRange(ISet<CellRange> cellRanges, int column, int row)
        {
            foreach(CellRange range in cellRanges)
            {
                if (range.Left > column)
                    continue;

                if (column > range.Right)
                    continue;

                if (range.Top > row || row > range.Bottom)
                    continue;

                return range;
            }

            return null;
        }

        /// <summary>
        /// Returns the Data of the first region containing the cell, cast to Style, or null when no
        /// region covers it. Where regions overlap, region order decides which one wins.
        /// </summary>
        Style GetRegionStyle(IEnumerable<PlainRegion> regions, int column, int row)
        {
            foreach(PlainRegion region in regions)
            {
                if (!region.Contains(column, row))
                    continue;

                return (Style)region.Data;
            }

            return null;
        }

        /// <summary>
        /// Memoises row styles in the caller's dictionary. A null style is cached too, since
        /// TryGetValue then returns true with null, so each row is read from the worksheet at most
        /// once per cache.
        /// </summary>
        IRowStyle GetRowStyle(Dictionary<int, IRowStyle> rowStylesCache, int row, Worksheet worksheet)
        {
            if (rowStylesCache.TryGetValue(row, out var s0))
            {
                return s0;
            }

            s0 = worksheet.Rows[row].GetStyle();
            rowStylesCache.Add(row, s0);
            return s0;
        }

        /// <summary>
        /// Memoises column styles the same way as GetRowStyle, including null results.
        /// </summary>
        IColumnStyle GetColumnStyle(Dictionary<int, IColumnStyle> columnStylesCache, int column, Worksheet worksheet)
        {
            if (columnStylesCache.TryGetValue(column, out var s0))
            {
                return s0;
            }

            s0 = worksheet.Columns[column].GetStyle();
            columnStylesCache.Add(column, s0);
            return s0;
        }

        /// <summary>
        /// Resolved style of one cell edge. It starts as a default edge of size 0 with no brush or
        /// dash. IsDefault is cleared only when an explicitly set border is chosen, and Column and
        /// Row record the cell that created it.
        /// </summary>
        private class CellBorder
        {
            private int _column;
            private int _row;
            private int _size;
            private Brush _brush;
            private DashStyle _style;
            private bool _default;

            public CellBorder(int column, int row)
            {
                IsDefault = true;
                Column = column;
                Row = row;
            }

            public int Column
            {
                get
                {
                    return _column;
                }
                private set
                {
                    _column = value;
                }
            }

            public int Row
            {
                get
                {
                    return _row;
                }
                private set
                {
                    _row = value;
                }
            }

            public int Size
            {
                get
                {
                    return _size;
                }
                set
                {
                    _size = value;
                }
            }

            public Brush Brush
            {
                get
                {
                    return _brush;
                }
                set
                {
                    _brush = value;
                }
            }

            public DashStyle Style
            {
                get
                {
                    return _style;
                }
                set
                {
                    _style = value;
                }
            }

            public bool IsDefault
            {
                get
                {
                    return _default;
                }
                set
                {
                    _default = value;
                }
            }

            /// <summary>
            /// A null brush counts as transparent, and such borders are never turned into lines.
            /// </summary>
            public bool IsTransparentColor
            {
                get
                {
                    return Brush == null;
                }
            }
        }

        /// <summary>
        /// One border segment in view coordinates, with the brush, width and dash used to stroke
        /// it.
        /// </summary>
        private class BorderLine : IComparable<BorderLine>
        {
            double _x1;
            double _y1;
            double _x2;
            double _y2;
            Brush _brush;
            int _size;
            DashStyle _style;

            /// <summary>
            /// Compares by width only; this sets the drawing order after sorting, and lines of
            /// equal width compare as equal.
            /// </summary>
            public int CompareTo(BorderLine other)
            {
                return Size.CompareTo(other.Size);
            }

            public double X1
            {
                get
                {
                    return _x1;
                }
                set
                {
                    _x1 = value;
                }
            }

            public double Y1
            {
                get
                {
                    return _y1;
                }
                set
                {
                    _y1 = value;
                }
            }

            public double X2
            {
                get
                {
                    return _x2;
                }
                set
                {
                    _x2 = value;
                }
            }

            public double Y2
            {
                get
                {
                    return _y2;
                }
                set
                {
                    _y2 = value;
                }
            }

            public Brush Brush
            {
                get
                {
                    return _brush;
                }
                set
                {
                    _brush = value;
                }
            }

            public int Size
            {
                get
                {
                    return _size;
                }
                set
                {
                    _size = value;
                }
            }

            public DashStyle Style
            {
                get
                {
                    return _style;
                }
                set
                {
                    _style = value;
                }
            }
        }
    }
}
