/*
 * Draws the grid lines and the explicit cell borders for the visible part of a worksheet into a
 * drawing context. Render first resolves one BorderInfo per shared cell edge into a
 * three-dimensional table. For each edge it decides whether this cell's side or the neighbor's
 * facing side wins. It then strokes, when grid lines are shown, every edge still at its default
 * with one shared pen, and finally strokes every explicit, colored edge as its own line, thinnest
 * first. FindMergedRange and FindStyle supply neighbor data for edges on the first visible row and
 * column, where the neighbor lies outside the layout.
 */
using IxvoTran.Spreadsheet.Wpf;
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace A
{
    /// <summary>
    /// Holds no state between calls; each Render call builds its edge table and line lists from
    /// scratch.
    /// </summary>
    class CellBorderRenderer : NJV
    {
        /// <summary>
        /// One resolved cell edge: the cell it was recorded for, its width in pixels, brush and
        /// dash style. IsDefault stays true until a side with an explicit border wins the edge, and
        /// it is what splits edges between the grid-line pass and the styled-border pass.
        /// </summary>
        private class BorderInfo
        {
            /// <summary>
            /// A new edge starts as a default with Size 0 and no brush. Both drawing passes require
            /// Size &gt; 0, so an edge left in this state draws nothing, which is how merged
            /// interiors stay blank.
            /// </summary>
            public BorderInfo(int column, int row)
            {
                this.IsDefault = true;
                this.Column = column;
                this.Row = row;
            }

            public int Column
            {
                get { return column; }
                private set { column = value; }
            }

            public int Row
            {
                get { return row; }
                private set { row = value; }
            }

            public int Size
            {
                get { return size; }
                set { size = value; }
            }

            public Brush Brush
            {
                get { return brush; }
                set { brush = value; }
            }

            public DashStyle Style
            {
                get { return style; }
                set { style = value; }
            }

            public bool IsDefault
            {
                get { return isDefault; }
                set { isDefault = value; }
            }
            /// <summary>
            /// A null brush counts as transparent; the styled pass skips such edges even when they
            /// are explicit and wide.
            /// </summary>
            public bool IsTransparentColor
            {
                get { return this.Brush == null; }
            }

            private int column;
            private int row;
            private int size;
            private Brush brush;
            private DashStyle style;
            private bool isDefault;
        }

        /// <summary>
        /// A finished segment ready to stroke, in layout coordinates before the half-pixel shift.
        /// Ordering compares only Size, so sorting puts thin lines first and thicker ones are
        /// painted over them where segments meet.
        /// </summary>
        private class BorderLine : IComparable<BorderLine>
        {
            public int CompareTo(BorderLine other)
            {
                int size = this.Size;
                return size.CompareTo(other.Size);
            }

            public double X1
            {
                get { return x1; }
                set { x1 = value; }
            }

            public double Y1
            {
                get { return y1; }
                set { y1 = value; }
            }

            public double X2
            {
                get { return x2; }
                set { x2 = value; }
            }

            public double Y2
            {
                get { return y2; }
                set { y2 = value; }
            }

            public Brush Brush
            {
                get { return brush; }
                set { brush = value; }
            }

            public int Size
            {
                get { return size; }
                set { size = value; }
            }

            public DashStyle Style
            {
                get { return style; }
                set { style = value; }
            }

            private double x1;
            private double y1;
            private double x2;
            private double y2;
            private Brush brush;
            private int size;
            private DashStyle style;
        }
        public CellBorderRenderer():base()
        {
        }
        /// <summary>
        /// Works in three steps that must run in this order: resolve edges, stroke default grid
        /// lines, stroke explicit borders sorted by width. The X and Y of each cell info are used
        /// directly as positions in the edge table, so they must be indices into the visible
        /// Columns and Rows lists, not sheet indices.
        /// </summary>
        public void Render(VDV view, double offsetX, double offsetY, RQV layout)
        {
            DrawingContext drawingContext = this.TQ();
            // One-pixel pen in a fixed opaque color shared by all grid lines; freezing makes it
            // read-only so WPF needs no change tracking for it.
            Pen pen = new Pen(new SolidColorBrush(Color.FromArgb(0xff, 0xD4, 0xD4, 0xD4)), 1);
            pen.Freeze();
            Worksheet sheet = view.Worksheet;
            List<int> rows = layout.Rows;
            Dictionary<int, int> rowHeights = layout.RowHeights;
            Dictionary<int, int> rowHeightMap = layout.RowHeightMap;
            List<int> columns = layout.Columns;
            Dictionary<int, int> columnWidths = layout.ColumnWidths;
            Dictionary<int, int> columnWidthMap = layout.ColumnWidthMap;
            // With no visible rows or columns there is nothing to draw, but the context is still
            // closed before returning, as at the end of the method.
            if ((rows.Count == 0) || (columns.Count == 0))
            {
                drawingContext.Close();
                return;
            }
            int firstVisibleColumn = layout.FirstColumn;
            int firstVisibleRow = layout.FirstRow;
            int lastVisibleColumn = layout.LastColumn;
            int lastVisibleRow = layout.LastRow;
            // Style intervals and merged ranges are fetched once for the visible rectangle and
            // searched per neighbor lookup by FindStyle and FindMergedRange.
            IEnumerable<WCV> styleIntervals = sheet.Styles.VQ(firstVisibleColumn, firstVisibleRow, lastVisibleColumn, lastVisibleRow);
            HashSet<CellRange> mergedRanges = sheet.IY(firstVisibleColumn, firstVisibleRow, lastVisibleColumn, lastVisibleRow);
            Dictionary<int, IQV[]> cellInfo = layout.CellInfo;
            // Edge table: [c, r, 0] is the vertical edge left of visible column c in visible row
            // r, and [c, r, 1] is the horizontal edge above it, so index columns.Count or
            // rows.Count is the right or bottom edge of the last cell. For 3 columns and 2 rows
            // the table is 4 x 3 x 2. Slots [columns.Count, r, 1] and [c, rows.Count, 0] are never
            // filled and stay null.
            BorderInfo[,,] borders = new BorderInfo[columns.Count + 1, rows.Count + 1, 2];
            for (int k = 0; k < rows.Count; k++)
            {
                IQV[] rowCells;
                // TryGetValue leaves rowCells null when the row has no cell infos; the inner loop
                // then treats every cell in it as empty.
                cellInfo.TryGetValue(rows[k], out rowCells);
                IQV[] nextRowCells;
                // Only the last visible row has no next row; its bottom edges are resolved from
                // its own style alone further down.
                if (k < rows.Count - 1)
                {
                    cellInfo.TryGetValue(rows[k + 1], out nextRowCells);
                }
                else
                {
                    nextRowCells = null;
                }
                for (int m = 0; m < columns.Count; m++)
                {
                    IQV info = null;
                    if (rowCells != null)
                    {
                        info = rowCells[m];
                    }
                    // A cell without info still gets blank edges on its right and bottom, plus
                    // left and top on the first column and row, so every slot a later lookup reads
                    // without a null check holds an object.
                    if (info == null)
                    {
                        if (m == 0)
                        {
                            borders[m, k, 0] = new BorderInfo(columns[m], rows[k]);
                        }
                        if (k == 0)
                        {
                            borders[m, k, 1] = new BorderInfo(columns[m], rows[k]);
                        }
                        borders[m + 1, k, 0] = new BorderInfo(columns[m], rows[k]);
                        borders[m, k + 1, 1] = new BorderInfo(columns[m], rows[k]);
                        continue;
                    }
                    // The resolved style provides the cell's four border sides; sizes below go
                    // through Utilities.GetPixels so both sides of an edge compare in pixels.
                    ZCV style = info.Style;
                    // Only the first visible column resolves its left edge here; for any other
                    // column the left edge is the previous cell's right edge, already written at
                    // [m, k, 0] by the iteration for m - 1.
                    if (m == 0)
                    {
                        BorderInfo leftBorder = new BorderInfo(columns[m], rows[k]);
                        // Inside a merged range only the cell on the range's left column owns a
                        // left edge; the others keep the blank default so no line crosses the
                        // merged area.
                        if (!info.IsMerged || (info.Cell.Column == info.MergedRange.Left))
                        {
                            int columnBefore = sheet.Columns.CQ(info.Cell.Column);
                            int row = info.Cell.Row;
                            Cell neighborCell = null;
                            object value = null;
                            ZCV neighborStyle = null;
                            // The neighbor is looked up only when the column index obtained for
                            // the preceding position is smaller than the cell's own; otherwise
                            // neighborStyle stays null and the cell's own left side is used.
                            if (columnBefore < info.Cell.Column)
                            {
                                // If the neighbor lies in a merged range, its style comes from
                                // that range's top-left cell.
                                CellRange cellRange = this.FindMergedRange(mergedRanges, columnBefore, row);
                                if (cellRange != null)
                                {
                                    neighborCell = sheet.Cells[cellRange.Left, cellRange.Top];
                                    value = neighborCell.RawData;
                                    neighborStyle = neighborCell.VQ();
                                }
                                else
                                {
                                    Style cellStyle = this.FindStyle(styleIntervals, columnBefore, row);
                                    IRowStyle rowStyle = sheet.Rows[row].W();
                                    IColumnStyle columnStyle = sheet.Columns[columnBefore].W();
                                    // A neighbor style is composed from the cell, row and column
                                    // styles only when at least one exists; with none, the
                                    // neighbor counts as absent and this cell's left side wins.
                                    if ((cellStyle != null) || (rowStyle != null) || (columnStyle != null))
                                    {
                                        neighborCell = sheet.Cells[columnBefore, row];
                                        value = neighborCell.RawData;
                                        neighborStyle = new ZCV(sheet, neighborCell, value, new IStyle[] { cellStyle, rowStyle, columnStyle });
                                    }
                                }
                            }
                            // A missing neighbor counts as width 0.
                            int neighborSize = (neighborStyle != null) ? Utilities.GetPixels(neighborStyle.BorderRightSize) : 0;
                            int ownSize = Utilities.GetPixels(style.BorderLeftSize);
                            // This cell's left side wins when there is no neighbor, or when it is
                            // set and either wider than the neighbor's right side or the
                            // neighbor's side is unset. On a tie between two set sides the
                            // neighbor wins: own 1 px against neighbor 1 px gives 1 < 1 false, so
                            // the else branch takes the neighbor's right border.
                            if (((neighborStyle == null) || (style.IsBorderLeftSet && ((neighborSize < ownSize) || !neighborStyle.IsBorderRightSet))))
                            {
                                leftBorder.Brush = style.BorderLeftBrush;
                                leftBorder.Size = ownSize;
                                leftBorder.Style = style.BorderLeftStyle;
                                // Width and brush are copied even for an unset side, but IsDefault
                                // turns false only for a set side, so an unset left side remains a
                                // grid-line candidate.
                                if (style.IsBorderLeftSet)
                                {
                                    leftBorder.IsDefault = false;
                                }
                            }
                            else
                            {
                                leftBorder.Brush = neighborStyle.BorderRightBrush;
                                leftBorder.Size = neighborSize;
                                leftBorder.Style = neighborStyle.BorderRightStyle;
                                // This branch is also reached when this cell's side is unset,
                                // whatever the neighbor has; if the neighbor's side is unset too,
                                // IsDefault stays true.
                                if (neighborStyle.IsBorderRightSet)
                                {
                                    leftBorder.IsDefault = false;
                                }
                            }
                        }
                        borders[m, k, 0] = leftBorder;
                    }
                    // The top edge mirrors the left edge with rows and columns swapped: resolved
                    // only on the first visible row, comparing this cell's top side with the
                    // bottom side of the row before it.
                    if (k == 0)
                    {
                        BorderInfo topBorder = new BorderInfo(columns[m], rows[k]);
                        // Only the top row of a merged range owns a top edge.
                        if (!info.IsMerged || (info.Cell.Row == info.MergedRange.Top))
                        {
                            int column = info.Cell.Column;
                            int rowBefore = sheet.Rows.CQ(info.Cell.Row);
                            Cell neighborCell = null;
                            object value = null;
                            ZCV neighborStyle = null;
                            if (rowBefore < info.Cell.Row)
                            {
                                CellRange cellRange = this.FindMergedRange(mergedRanges, column, rowBefore);
                                if (cellRange != null)
                                {
                                    neighborCell = sheet.Cells[cellRange.Left, cellRange.Top];
                                    value = neighborCell.RawData;
                                    neighborStyle = neighborCell.VQ();
                                }
                                else
                                {
                                    Style cellStyle = this.FindStyle(styleIntervals, column, rowBefore);
                                    IRowStyle rowStyle = sheet.Rows[rowBefore].W();
                                    IColumnStyle columnStyle = sheet.Columns[column].W();
                                    if ((cellStyle != null) || (rowStyle != null) || (columnStyle != null))
                                    {
                                        neighborCell = sheet.Cells[column, rowBefore];
                                        value = neighborCell.RawData;
                                        neighborStyle = new ZCV(sheet, neighborCell, value, new IStyle[] { cellStyle, rowStyle, columnStyle });
                                    }
                                }
                            }
                            int neighborSize = (neighborStyle != null) ? Utilities.GetPixels(neighborStyle.BorderBottomSize) : 0;
                            int ownSize = Utilities.GetPixels(style.BorderTopSize);
                            // Same rule as the left edge: a tie between two set sides goes to the
                            // neighbor above.
                            if (((neighborStyle == null) || style.IsBorderTopSet && ((neighborSize < ownSize) || !neighborStyle.IsBorderBottomSet)))
                            {
                                topBorder.Brush = style.BorderTopBrush;
                                topBorder.Size = ownSize;
                                topBorder.Style = style.BorderTopStyle;
                                if (style.IsBorderTopSet)
                                {
                                    topBorder.IsDefault = false;
                                }
                            }
                            else
                            {
                                topBorder.Brush = neighborStyle.BorderBottomBrush;
                                topBorder.Size = neighborSize;
                                topBorder.Style = neighborStyle.BorderBottomStyle;
                                if (neighborStyle.IsBorderBottomSet)
                                {
                                    topBorder.IsDefault = false;
                                }
                            }
                        }
                        borders[m, k, 1] = topBorder;
                    }
                    // The right edge is resolved for every cell and stored at [m + 1, k, 0], where
                    // it is also the left edge of the next visible column.
                    BorderInfo border = new BorderInfo(columns[m], rows[k]);
                    // For a merged cell the edge is resolved only when the value the column
                    // collection's KQ gives for this cell's column lies past the merged range's
                    // right end; otherwise the edge stays blank and no line enters the merged
                    // area.
                    if (!info.IsMerged || ((sheet.Columns.KQ(info.Cell.Column, false)) > info.MergedRange.Right))
                    {
                        int rightSize = Utilities.GetPixels(style.BorderRightSize);
                        // The last visible column has no neighbor in the layout, so its own right
                        // side is used as is.
                        if (m == (columns.Count - 1))
                        {
                            border.Brush = style.BorderRightBrush;
                            border.Size = rightSize;
                            border.Style = style.BorderRightStyle;
                            if (style.IsBorderRightSet)
                            {
                                border.IsDefault = false;
                            }
                        }
                        else
                        {
                            // rowCells is non-null here because info came from it. The bounds
                            // check guards the last slot, and a missing info to the right counts
                            // as no neighbor.
                            IQV nextInfo = (m < (rowCells.Length - 1)) ? rowCells[m + 1] : null;
                            if (nextInfo != null)
                            {
                                ZCV nextStyle = nextInfo.Style;
                                int leftSize = Utilities.GetPixels(nextStyle.BorderLeftSize);
                                // This cell's right side wins when the next cell's left side is
                                // unset, or when it is set and at least as wide. Ties go to the
                                // left cell: right 2 px set against left 2 px set keeps the right
                                // border. When the next cell wins, its left side was necessarily
                                // set, so IsDefault is cleared without a check.
                                if (!nextStyle.IsBorderLeftSet || ((rightSize >= leftSize) && style.IsBorderRightSet))
                                {
                                    border.Brush = style.BorderRightBrush;
                                    border.Size = rightSize;
                                    border.Style = style.BorderRightStyle;
                                    if (style.IsBorderRightSet)
                                    {
                                        border.IsDefault = false;
                                    }
                                }
                                else
                                {
                                    border.Brush = nextStyle.BorderLeftBrush;
                                    border.Size = leftSize;
                                    border.Style = nextStyle.BorderLeftStyle;
                                    border.IsDefault = false;
                                }
                            }
                            else
                            {
                                border.Brush = style.BorderRightBrush;
                                border.Size = rightSize;
                                border.Style = style.BorderRightStyle;
                                if (style.IsBorderRightSet)
                                {
                                    border.IsDefault = false;
                                }
                            }
                        }
                    }
                    borders[m + 1, k, 0] = border;
                    border = new BorderInfo(columns[m], rows[k]);
                    // The bottom edge follows the right edge's pattern using the row collection
                    // and the merged range's bottom, and is stored at [m, k + 1, 1], where it is
                    // also the top edge of the next visible row.
                    if (!info.IsMerged || ((sheet.Rows.KQ(info.Cell.Row, false)) > info.MergedRange.Bottom))
                    {
                        int bottomSize = Utilities.GetPixels(style.BorderBottomSize);
                        // The last visible row uses its own bottom side, since nextRowCells is
                        // null for it.
                        if (k == (rows.Count - 1))
                        {
                            border.Brush = style.BorderBottomBrush;
                            border.Size = bottomSize;
                            border.Style = style.BorderBottomStyle;
                            if (style.IsBorderBottomSet)
                            {
                                border.IsDefault = false;
                            }
                        }
                        else
                        {
                            IQV belowInfo = null;
                            if (nextRowCells != null)
                            {
                                // Cells are matched by position m, so each row's info array must
                                // line up with the columns list.
                                belowInfo = nextRowCells[m];
                            }
                            if (belowInfo != null)
                            {
                                ZCV belowStyle = belowInfo.Style;
                                int topSize = Utilities.GetPixels(belowStyle.BorderTopSize);
                                // Ties between two set sides go to the upper cell, as with right
                                // edges.
                                if (!belowStyle.IsBorderTopSet || ((bottomSize >= topSize) && style.IsBorderBottomSet))
                                {
                                    border.Brush = style.BorderBottomBrush;
                                    border.Size = bottomSize;
                                    border.Style = style.BorderBottomStyle;
                                    if (style.IsBorderBottomSet)
                                    {
                                        border.IsDefault = false;
                                    }
                                }
                                else
                                {
                                    border.Brush = belowStyle.BorderTopBrush;
                                    border.Size = topSize;
                                    border.Style = belowStyle.BorderTopStyle;
                                    border.IsDefault = false;
                                }
                            }
                            else
                            {
                                border.Brush = style.BorderBottomBrush;
                                border.Size = bottomSize;
                                border.Style = style.BorderBottomStyle;
                                if (style.IsBorderBottomSet)
                                {
                                    border.IsDefault = false;
                                }
                            }
                        }
                    }
                    borders[m, k + 1, 1] = border;
                }
            }
            // All default edges go into one StreamGeometry stroked once with the shared pen,
            // instead of one draw call per segment.
            if (view.ShowGridLines)
            {
                StreamGeometry gridGeometry = new StreamGeometry();
                using (StreamGeometryContext gridContext = gridGeometry.Open())
                {
                    foreach (IQV[] rowInfos in cellInfo.Values)
                    {
                        foreach (IQV info in rowInfos)
                        {
                            if (info == null)
                            {
                                continue;
                            }
                            System.Windows.Rect rect = info.Rect;
                            ZCV cellStyle = info.Style;
                            // Cells whose X or Y is unset have no place in the edge table and are
                            // skipped; both values are read again below once they are known to be
                            // present.
                            int? index = info.X;
                            int column;
                            int row;
                            if (!index.HasValue)
                            {
                                continue;
                            }
                            index = info.Y;
                            if (!index.HasValue)
                            {
                                continue;
                            }
                            // Cells with a background get no grid lines unless the view asks for
                            // them, so the fill is not crossed by the grid.
                            if ((!view.DrawFilledCellBorders) && cellStyle.IsBackgroundSet)
                            {
                                continue;
                            }
                            if (rect.IsEmpty)
                            {
                                continue;
                            }
                            index = info.X;
                            column = index.Value;
                            index = info.Y;
                            row = index.Value;
                            // Each cell adds its bottom and right edges, plus top and left only on
                            // the first row and column, so each shared edge is added once.
                            if (row == 0)
                            {
                                BorderInfo topBorder = borders[column, row, 1];
                                // Only edges still marked default are grid lines; an edge won by
                                // an explicit border is drawn in the next pass instead.
                                if ((topBorder.Size > 0) && topBorder.IsDefault)
                                {
                                    // The half-pixel shift moves a one-pixel pen from a pixel
                                    // boundary onto a pixel center, so the line covers one pixel
                                    // row instead of blurring across two.
                                    gridContext.BeginFigure(new System.Windows.Point(rect.Left - 0.5, rect.Top - 0.5), false, false);
                                    gridContext.LineTo(new System.Windows.Point(rect.Right - 0.5, rect.Top - 0.5), true, false);
                                }
                            }
                            BorderInfo bottomBorder = borders[column, row + 1, 1];
                            if ((bottomBorder.Size > 0) && bottomBorder.IsDefault)
                            {
                                gridContext.BeginFigure(new System.Windows.Point(rect.Left - 0.5, rect.Bottom - 0.5), false, false);
                                gridContext.LineTo(new System.Windows.Point(rect.Right - 0.5, rect.Bottom - 0.5), true, false);
                            }
                            if (column == 0)
                            {
                                BorderInfo leftBorder = borders[column, row, 0];
                                if ((leftBorder.Size > 0) && leftBorder.IsDefault)
                                {
                                    gridContext.BeginFigure(new System.Windows.Point(rect.Left - 0.5, rect.Top - 0.5), false, false);
                                    gridContext.LineTo(new System.Windows.Point(rect.Left - 0.5, rect.Bottom - 0.5), true, false);
                                }
                            }
                            BorderInfo rightBorder = borders[column + 1, row, 0];
                            if ((rightBorder.Size > 0) && rightBorder.IsDefault)
                            {
                                gridContext.BeginFigure(new System.Windows.Point(rect.Right - 0.5, rect.Top - 0.5), false, false);
                                gridContext.LineTo(new System.Windows.Point(rect.Right - 0.5, rect.Bottom - 0.5), true, false);
                            }
                        }
                    }
                }
                // The finished geometry is frozen, making it immutable, before it is handed to the
                // drawing context.
                gridGeometry.Freeze();
                drawingContext.DrawGeometry(null, pen, gridGeometry);
            }
            // Collects one BorderLine per explicit, visible edge, then sorts and draws them.
            List<BorderLine> horizontalLines = new List<BorderLine>();
            List<BorderLine> verticalLines = new List<BorderLine>();
            foreach (IQV[] rowInfos in cellInfo.Values)
            {
                foreach (IQV info in rowInfos)
                {
                    if (info == null)
                    {
                        continue;
                    }
                    System.Windows.Rect rect = info.Rect;
                    int? index = info.X;
                    if (!index.HasValue)
                    {
                        continue;
                    }
                    index = info.Y;
                    if (!index.HasValue)
                    {
                        continue;
                    }
                    index = info.X;
                    int column = index.Value;
                    index = info.Y;
                    int row = index.Value;
                    if (row == 0)
                    {
                        BorderInfo topBorder = borders[column, row, 1];
                        // An edge is drawn only when it is wider than zero, explicit and has a
                        // brush.
                        if (topBorder.Size > 0)
                        {
                            if (!topBorder.IsDefault)
                            {
                                if (!topBorder.IsTransparentColor)
                                {
                                    // start and end extend the segment by half the width of the
                                    // vertical edges at its ends, capped at 100 px, so crossing
                                    // borders meet without a gap. With a 4 px left edge, start is
                                    // 2 and the line begins 2 px left of the cell.
                                    double start = (double)Math.Min(100, borders[column, row, 0].Size) / 2.0;
                                    if (row > 0)
                                    {
                                        start = Math.Max(start, (double)Math.Min(100, borders[column, row - 1, 0].Size) / 2.0);
                                    }
                                    double end = 0.0;
                                    // The right-end lookups are null-checked because slots in the
                                    // last column or row of the table may never have been written.
                                    if (borders[column + 1, row, 0] != null)
                                    {
                                        end = (double)Math.Min(100, borders[column + 1, row, 0].Size) / 2.0;
                                    }
                                    if ((row > 0) && (borders[column + 1, row - 1, 0] != null))
                                    {
                                        end = (double)Math.Min(100, borders[column + 1, row - 1, 0].Size) / 2.0;
                                    }
                                    horizontalLines.Add(new BorderLine
                                    {
                                        X1 = rect.Left - start,
                                        Y1 = rect.Top,
                                        X2 = rect.Right + end,
                                        Y2 = rect.Top,
                                        Brush = topBorder.Brush,
                                        Size = Math.Min(100, topBorder.Size),
                                        Style = topBorder.Style
                                    });
                                }
                            }
                        }
                    }
                    BorderInfo bottomBorder = borders[column, row + 1, 1];
                    if (bottomBorder.Size > 0)
                    {
                        if (!bottomBorder.IsDefault)
                        {
                            if (!bottomBorder.IsTransparentColor)
                            {
                                // For a bottom edge the start is the wider of the vertical edges
                                // above and below the corner, so the corner is covered by the
                                // thicker border.
                                double start = (double)Math.Min(100, borders[column, row, 0].Size) / 2.0;
                                if (borders[column, row + 1, 0] != null)
                                {
                                    start = Math.Max(start, (double)Math.Min(100, borders[column, row + 1, 0].Size) / 2.0);
                                }
                                double end = 0.0;
                                if (borders[column + 1, row, 0] != null)
                                {
                                    end = (double)Math.Min(100, borders[column + 1, row, 0].Size) / 2.0;
                                }
                                // On the last visible row, [c, rows.Count, 0] was never written,
                                // so this check keeps the lookup from reading null.
                                if (borders[column + 1, row + 1, 0] != null)
                                {
                                    end = Math.Max(end, (double)Math.Min(100, borders[column + 1, row + 1, 0].Size) / 2.0);
                                }
                                // Widths over 100 px are clamped to 100 for the pen, the same cap
                                // used for the corner extensions.
                                horizontalLines.Add(new BorderLine
                                {
                                    X1 = rect.Left - start,
                                    Y1 = rect.Bottom,
                                    X2 = rect.Right + end,
                                    Y2 = rect.Bottom,
                                    Brush = bottomBorder.Brush,
                                    Size = Math.Min(100, bottomBorder.Size),
                                    Style = bottomBorder.Style
                                });
                            }
                        }
                    }
                    // Left edges are added only for the first visible column; elsewhere the same
                    // edge is the previous cell's right edge and is added there.
                    if (column == 0)
                    {
                        BorderInfo leftBorder = borders[column, row, 0];
                        if ((leftBorder.Size > 0) && !leftBorder.IsDefault && !leftBorder.IsTransparentColor)
                        {
                            // Vertical lines extend by half the width of the horizontal edges at
                            // the top and bottom corners, with the same 100 px cap.
                            double start = (double)Math.Min(100, borders[column, row, 1].Size) / 2.0;
                            if (column > 0)
                            {
                                start = Math.Max(start, (double)Math.Min(100, borders[column - 1, row, 1].Size) / 2.0);
                            }
                            double end = 0.0;
                            if (borders[column, row + 1, 1] != null)
                            {
                                end = (double)Math.Min(100, borders[column, row + 1, 1].Size) / 2.0;
                            }
                            if ((column > 0) && (borders[column - 1, row + 1, 1] != null))
                            {
                                end = (double)Math.Min(100, borders[column - 1, row + 1, 1].Size) / 2.0;
                            }
                            verticalLines.Add(new BorderLine
                            {
                                X1 = rect.Left,
                                Y1 = rect.Top - start,
                                X2 = rect.Left,
                                Y2 = rect.Bottom + end,
                                Brush = leftBorder.Brush,
                                Size = Math.Min(100, leftBorder.Size),
                                Style = leftBorder.Style
                            });
                        }
                    }
                    BorderInfo rightBorder = borders[column + 1, row, 0];
                    if (rightBorder.Size > 0)
                    {
                        if (!rightBorder.IsDefault)
                        {
                            if (!rightBorder.IsTransparentColor)
                            {
                                // Right edges extend by the wider of the horizontal edges on
                                // either side of each corner; [columns.Count, r, 1] is never
                                // written, hence the null checks on column + 1.
                                double start = (double)Math.Min(100, borders[column, row, 1].Size) / 2.0;
                                if (borders[column + 1, row, 1] != null)
                                {
                                    start = Math.Max(start, (double)Math.Min(100, borders[column + 1, row, 1].Size) / 2.0);
                                }
                                double end = 0.0;
                                if (borders[column, row + 1, 1] != null)
                                {
                                    end = (double)Math.Min(100, borders[column, row + 1, 1].Size) / 2.0;
                                }
                                if (borders[column + 1, row + 1, 1] != null)
                                {
                                    end = Math.Max(end, (double)Math.Min(100, borders[column + 1, row + 1, 1].Size) / 2.0);
                                }
                                verticalLines.Add(new BorderLine
                                {
                                    X1 = rect.Right,
                                    Y1 = rect.Top - start,
                                    X2 = rect.Right,
                                    Y2 = rect.Bottom + end,
                                    Brush = rightBorder.Brush,
                                    Size = Math.Min(100, rightBorder.Size),
                                    Style = rightBorder.Style
                                });
                            }
                        }
                    }
                }
            }
            // Sorting by Size ascending draws thin borders first, so where lines overlap at
            // corners the thickest ends up on top. List.Sort is not stable, so lines of equal
            // width may come out in any order.
            horizontalLines.Sort();
            verticalLines.Sort();
            // Each line gets its own geometry and pen, since width, brush and dash style differ
            // per line.
            using (List<BorderLine>.Enumerator enumerator = horizontalLines.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    BorderLine line = enumerator.Current;
                    StreamGeometry lineGeometry = new StreamGeometry();
                    using (StreamGeometryContext lineContext = lineGeometry.Open())
                    {
                        lineContext.BeginFigure(new System.Windows.Point(line.X1 - 0.5, line.Y1 - 0.5), false, false);
                        lineContext.LineTo(new System.Windows.Point(line.X2 - 0.5, line.Y2 - 0.5), true, false);
                    }
                    lineGeometry.Freeze();
                    Pen linePen = new Pen(line.Brush, line.Size);
                    // A null Style leaves the pen's default solid dash style.
                    if (line.Style != null)
                    {
                        linePen.DashStyle = line.Style;
                    }
                    linePen.Freeze();
                    drawingContext.DrawGeometry(null, linePen, lineGeometry);
                }
            }
            // Vertical lines are drawn after all horizontal ones, so at a crossing a vertical
            // border covers a horizontal one regardless of width.
            foreach (BorderLine item in verticalLines)
            {
                BorderLine line = item;
                StreamGeometry lineGeometry = new StreamGeometry();
                using (StreamGeometryContext lineContext = lineGeometry.Open())
                {
                    lineContext.BeginFigure(new System.Windows.Point(line.X1 - 0.5, line.Y1 - 0.5), false, false);
                    lineContext.LineTo(new System.Windows.Point(line.X2 - 0.5, line.Y2 - 0.5), true, false);
                }
                lineGeometry.Freeze();
                Pen linePen = new Pen(line.Brush, line.Size);
                if (line.Style != null)
                {
                    linePen.DashStyle = line.Style;
                }
                linePen.Freeze();
                drawingContext.DrawGeometry(null, linePen, lineGeometry);
            }
            // Closing the context commits what was drawn, so it must follow the last DrawGeometry
            // call.
            drawingContext.Close();
        }

        /// <summary>
        /// Linear scan returning the first merged range whose inclusive bounds contain the
        /// coordinates, or null. A range with Left 2, Right 4, Top 5, Bottom 5 matches (3, 5) and
        /// (4, 5) but not (5, 5).
        /// </summary>
        private CellRange FindMergedRange(HashSet<CellRange> ranges, int column, int row)
        {
            foreach (CellRange cellRange in ranges)
            {
                if ((cellRange.Left <= column) && (column <= cellRange.Right) && (cellRange.Top <= row) && (row <= cellRange.Bottom))
                {
                    return cellRange;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the Data of the first interval whose O check passes for the coordinates, cast to
        /// Style, or null when none does. Each call walks the intervals again from the start.
        /// </summary>
        private Style FindStyle(IEnumerable<WCV> intervals, int column, int row)
        {
            foreach (WCV interval in intervals)
            {
                if (interval.O(column, row))
                {
                    return (Style)interval.Data;
                }
            }
            return null;
        }

        /// <summary>
        /// Memoizes the style per row index. TryGetValue also succeeds for a stored null, so a row
        /// without a style is looked up only once, and Add cannot hit a duplicate key because the
        /// key was just found absent.
        /// </summary>
        private IRowStyle GetRowStyle(Dictionary<int, IRowStyle> cache, int row, Worksheet sheet)
        {
            IRowStyle rowStyle;
            if (cache.TryGetValue(row, out rowStyle))
            {
                return rowStyle;
            }
            rowStyle = sheet.Rows[row].W();
            cache.Add(row, rowStyle);
            return rowStyle;
        }

        /// <summary>
        /// Same memoization for column styles, keyed by column index.
        /// </summary>
        private IColumnStyle GetColumnStyle(Dictionary<int, IColumnStyle> cache, int column, Worksheet sheet)
        {
            IColumnStyle columnStyle;
            if (cache.TryGetValue(column, out columnStyle))
            {
                return columnStyle;
            }
            columnStyle = sheet.Columns[column].W();
            cache.Add(column, columnStyle);
            return columnStyle;
        }
    }
}
