/*
 * Lays out and draws the visible part of a worksheet as a stack of row visuals on a grid canvas,
 * plus one extra visual for merged ranges that span several rows. AA walks columns and then rows
 * from the view's first cell until the given width and height are filled. For each row it builds
 * one YKA per visible column and gives each its merge, style, text overflow, measured content and
 * rectangle. It then reuses, recycles or creates an HKA per kept row and draws its cells through
 * RenderCell and RenderIndicators. PrepareContent measures content, preferring cached glyph runs
 * from CreateGlyphRuns and falling back to WPF FormattedText.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using IxvoTran.Spreadsheet.Wpf;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using IxvoTran.Spreadsheet.Wpf.Expressions;
using System.Windows.Documents;
using IxvoTran.Common.Wpf;
using Monitor = IxvoTran.Common.Wpf.Monitor;
using System.Printing;
using IxvoTran.Spreadsheet.Wpf.Recalculation;
using HorizontalAlignment = IxvoTran.Spreadsheet.Wpf.HorizontalAlignment;
using VerticalAlignment = IxvoTran.Spreadsheet.Wpf.VerticalAlignment;
using FormattedText = System.Windows.Media.FormattedText;
#pragma warning disable 1591

namespace A
{
	internal class WorksheetCanvas : Canvas
	{
		/// <summary>
		/// Shared zero-length result that CreateGlyphRuns returns when splitting yields no lines.
		/// </summary>
		private static GlyphRun[] _emptyRuns = new GlyphRun[0];
		/// <summary>
		/// Per typeface, the resolved GlyphTypeface and a cache of unscaled advance widths by glyph
		/// index; it lives as long as the canvas and is never cleared.
		/// </summary>
		private Dictionary<Typeface, Pair<GlyphTypeface, Dictionary<ushort, double>>> _cachedGlyphInfos;
		/// <summary>
		/// Cell infos of each kept row, keyed by worksheet row index; AA replaces it on every call
		/// and hands the same instance to _paintInfo.
		/// </summary>
		private Dictionary<int, YKA[]> _cachedInfo;
		/// <summary>
		/// Rebuilt on each AA call and given the column and row collections before they are filled,
		/// along with _cachedInfo.
		/// </summary>
		private NKA _paintInfo;
		/// <summary>
		/// Holds only HKA row visuals, because AA casts every child to HKA when collecting them for
		/// reuse.
		/// </summary>
		private Canvas _gridCanvas;
		/// <summary>
		/// Extra visual, created on the first AA call and added after _gridCanvas so it sits above
		/// the rows; merged ranges spanning several rows are drawn into it.
		/// </summary>
		private TWA _lastRowCornerIndicator;

		/// <summary>
		/// The grid canvas becomes the first child, so anything added later, such as the corner
		/// indicator, is layered above the rows.
		/// </summary>
		public WorksheetCanvas()
		{
			_cachedGlyphInfos = new Dictionary<Typeface, Pair<GlyphTypeface,Dictionary<ushort,double>>>();
			_gridCanvas = new Canvas();
			this.Children.Add(_gridCanvas);
		}

		/// <summary>
		/// Layout result of the last AA call, or null before the first call.
		/// </summary>
		public NKA PaintInfo { get { return _paintInfo; } }

		/// <summary>
		/// Refreshes layout and drawing for the view described by info in a viewport of width by
		/// height. Cell x offsets are relative to the first column and row tops to the first row.
		/// When ignoreMatchingRowHeight is true, every kept row is redrawn even if its cached
		/// visual matches.
		/// </summary>
		public void AA(WorksheetViewControl info, double width, double height, bool ignoreMatchingRowHeight)
        {
            // Every existing row visual is hidden and indexed by its row number. Visuals still in
            // this list after layout are left collapsed for reuse on a later call.
            SortedList<int, HKA> newRows = new SortedList<int, HKA>();
            foreach (HKA row in _gridCanvas.Children)
            {
                row.Visibility = Visibility.Collapsed;
                newRows.Add(row.Row, row);
            }

            if (_lastRowCornerIndicator is null)
            {
                _lastRowCornerIndicator = new TWA();
                this.Children.Add(_lastRowCornerIndicator);
            }

            // Reset first so an early return leaves both totals at 0.
            this.TotalWidth = 0;
            this.TotalHeight = 0;

            var ws = info.Worksheet;
            int firstColumn = info.FirstColumn;
            int firstRow = info.FirstRow;
            int lastColumn = firstColumn;
            int lastRow = firstRow;

            List<int> columns = new List<int>();
            List<int> rows = new List<int>();
            Dictionary<int, int> colOffsets = new Dictionary<int, int>();
            Dictionary<int, int> rowOffsets = new Dictionary<int, int>();
            Dictionary<int, int> colWidths = new Dictionary<int, int>();
            Dictionary<int, int> rowHeights = new Dictionary<int, int>();
            Dictionary<int, int> markLeft = new Dictionary<int, int>();
            double actualWidth = 0;
            double actualHeight = 0;
            Dictionary<int, IColumnStyle> columnStyles = new Dictionary<int, IColumnStyle>();

            Dictionary<CellRange, YKA> mergeLookup = new Dictionary<CellRange, YKA>();

            // Collect all visible columns.
            this._cachedInfo = new Dictionary<int, YKA[]>();
            this._paintInfo = new NKA(ws, _cachedInfo, columns, colWidths, colOffsets, rows, rowHeights, rowOffsets);
            int currX = 0;
            // The scan starts at the index ws.Columns.SA gives for firstColumn - 1 and moves on
            // through SA(col, false) until Count is reached or a break condition holds.
            for (int col = ws.Columns.SA(firstColumn - 1); col < ws.Columns.Count; )
            {
                // The value from UUZ.KA is truncated to int, so offsets and widths are whole
                // units.
                int colWidth = (int)UUZ.KA(ws, col);
                int startOffset = currX;
                currX += colWidth;

                // actualWidth counts every scanned column, including ones left out of the layout.
                actualWidth = currX;

                // A column is kept only if its right edge fits, unless partial cells are allowed.
                // Example with width 200 and three columns 80 wide: the edges at 80 and 160 are
                // kept, the edge at 240 is not, and the loop then stops.
                if (currX <= width || info.DrawPartialCells)
                {
                    colWidths.Add(col, colWidth);
                    columnStyles.Add(col, ws.Columns[col].I());
                    columns.Add(col);
                    colOffsets[col] = startOffset;
                }

                // If the first scanned column is already wider than the viewport, ForceFit keeps
                // it anyway, clamped to the viewport width. Example: a 250 wide column in a 200
                // wide view is kept with width 200.
                if (columns.Count == 0 && info.ForceFit)
                {
                    colWidths.Add(col, (int)width);
                    columnStyles.Add(col, ws.Columns[col].I());
                    columns.Add(col);
                    colOffsets[col] = startOffset;
                }

                col = ws.Columns.SA(col, false);
                // With an explicit LastColumn the width check is bypassed. Scanning continues
                // until the next index passes LastColumn, but columns beyond the width are still
                // kept only when partial cells are allowed.
                if (info.LastColumn.HasValue)
                {
                    if (col > info.LastColumn.Value)
                        break;
                    continue;
                }

                if (currX > width)
                    break;
            }

            // Nothing fits. The corner visual's context is closed with nothing drawn, all row
            // visuals stay collapsed and the totals stay 0.
            if (columns.Count == 0)
            {
                _lastRowCornerIndicator.XA().Close();
                return;
            }
            lastColumn = columns[columns.Count - 1];

            // markLeft maps a worksheet column index to its position in columns and in each row's
            // YKA array. Example: columns [3, 5, 6] give {3:0, 5:1, 6:2}.
            int colCount = columns.Count;
            for (int i = 0; i < colCount; i++)
                markLeft[columns[i]] = i;

            // Collect all visible rows and their cells.
            int currY = 0;
            int visRows = 0;
            // Row scan mirrors the column scan. Every scanned row is fully laid out, but only rows
            // that pass the height test are kept in _cachedInfo.
            for (int rowIndex = ws.Rows.SA(firstRow - 1); rowIndex < ws.Rows.Count; )
            {
                _ = ws.Rows[rowIndex];
                var rowStyle = ws.Styles.BA(rowIndex);

                // One YKA per visible column. X is the column position, and Y counts every row
                // scanned so far, including any later left out.
                YKA[] cellInfos = new YKA[colCount];

                var cellStorages = ws.CellStorage.QA(rowIndex);
                // Prepare YKA array for all visible columns.
                for (int cellIndex = 0; cellIndex < colCount; cellIndex++)
                {
                    int col = columns[cellIndex];
                    YKA cellInfo = new YKA(ws.Cells[col, rowIndex]);
                    cellInfo.X = cellIndex;
                    cellInfo.Y = visRows;
                    cellInfos[cellIndex] = cellInfo;
                }

                // Find the closest non-empty cells outside the visible range.
                WPA left = null, right = null;
                if (cellStorages is not null)
                {
                    // Picks the nearest stored cell left of firstColumn and the nearest right of
                    // lastColumn, skipping hidden columns. These are candidates for text that
                    // spills into the view.
                    foreach (var storage in cellStorages)
                    {
                        if (storage.Column < firstColumn)
                        {
                            if (left is null || left.Column < storage.Column)
                            {
                                if (!ws.Columns[storage.Column].IsHidden)
                                    left = storage;
                            }
                        }

                        if (storage.Column > lastColumn)
                        {
                            if (right is null || right.Column > storage.Column)
                            {
                                if (!ws.Columns[storage.Column].IsHidden)
                                    right = storage;
                            }
                        }
                    }
                }

                // A neighbour is dropped when ws.GQA reports any range in the gap between it and
                // the visible edge, so spill does not cross such a range.
                if (left is not null)
                {
                    if (ws.GQA(left.Column + 1, rowIndex, firstColumn - 1, rowIndex).Count > 0)
                        left = null;
                }
                if (right is not null)
                {
                    if (ws.GQA(lastColumn + 1, rowIndex, right.Column - 1, rowIndex).Count > 0)
                        right = null;
                }

                // Associate cells with their merged ranges.
                int firstCol = firstColumn;
                int lastCol = lastColumn;
                // Every range GQA returns for this row's visible span is linked to each visible
                // cell it covers. One shared merge YKA, anchored at the range's top-left cell, is
                // kept per range for the whole call.
                var mergedCells = ws.GQA(firstCol, rowIndex, lastCol, rowIndex);
                foreach (var range in mergedCells)
                {
                    int c = range.Left;
                    while (c <= range.Right)
                    {
                        YKA cellInfo = null;
                        int infoIndex;
                        // Range columns outside the visible list have no cell info and are passed
                        // over.
                        if (markLeft.TryGetValue(c, out infoIndex))
                            cellInfo = cellInfos[infoIndex];

                        if (cellInfo is null)
                        {
                            c++;
                            continue;
                        }

                        YKA mergeInfo = null;
                        if (!mergeLookup.TryGetValue(range, out mergeInfo))
                        {
                            mergeInfo = new YKA(ws.Cells[range.Left, range.Top]);
                            mergeInfo.MergedRange = range;
                            mergeLookup.Add(range, mergeInfo);
                        }

                        cellInfo.MergeInfo = mergeInfo;
                        cellInfo.MergedRange = range;

                        c++;
                    }
                }

                // Style runs for this row's visible span. Each scan line whose row band, from
                // s.O.O inclusive to s.O.U exclusive, contains this row holds edges in pairs:
                // start, then exclusive end.
                var styles = ws.Styles.OA(firstCol, rowIndex, lastCol, rowIndex);
                foreach (var style in styles)
                {
                    foreach (var s in style.ScanLines)
                    {
                        if (s.O.O <= rowIndex && s.O.U > rowIndex)
                        {
                            List<BandEdge> scanline = s.U;
                            for (int i = 0; i < scanline.Count; i += 2)
                            {
                                int patchLeft = scanline[i].O;
                                // The end edge is exclusive, so the last covered column is one
                                // less. Example: edges 2 and 7 clamped to a visible 4..10 give
                                // patch 4..6.
                                int patchRight = scanline[i + 1].O - 1;

                                if (patchLeft < firstCol)
                                    patchLeft = firstCol;

                                if (patchRight > lastCol)
                                    patchRight = lastCol;

                                if (patchLeft <= patchRight)
                                {
                                    TCA ts = (TCA)style.Data;
                                    NGZ patchUsage = null;
                                    // When the cell has no row or column style and NGZ.OV(ts) is
                                    // false, one NGZ built without a cell is shared by the whole
                                    // patch instead of one per cell.
                                    bool isTextOnly = NGZ.OV(ts);
                                    for (int c = patchLeft; c <= patchRight; c++)
                                    {
                                        IColumnStyle colStyle;
                                        // A missing column style is fetched and cached for later
                                        // lookups, but colStyle keeps the value TryGetValue gave
                                        // for this cell.
                                        if (!columnStyles.TryGetValue(c, out colStyle))
                                            columnStyles.Add(c, ws.Columns[c].I());

                                        YKA cellInfo = null;
                                        int infoIndex;
                                        if (markLeft.TryGetValue(c, out infoIndex))
                                            cellInfo = cellInfos[infoIndex];

                                        if (cellInfo is not null)
                                        {
                                            // Merged cells are skipped here, since their style
                                            // lives on the shared merge info.
                                            if (!cellInfo.IsMerged)
                                            {
                                                object content = cellInfo.Value;

                                                if (rowStyle is null && colStyle is null)
                                                {
                                                    if (!isTextOnly && patchUsage is null)
                                                        patchUsage = new NGZ(ws, (Cell)null, null, ts);

                                                    cellInfo.Style = patchUsage ?? new NGZ(ws, cellInfo.Cell, content, ts);
                                                }
                                                else
                                                {
                                                    cellInfo.Style = new NGZ(ws, cellInfo.Cell,
                                                        content, ts, rowStyle, colStyle);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                YKA[] overflowInfo = cellInfos;
                // Shared style for unstyled, unmerged cells with no row or column style.
                NGZ emptyStyle = new NGZ(ws, (Cell)null, null);
                foreach (YKA cell in overflowInfo)
                {
                    if (cell.Style is null && !cell.IsMerged)
                    {
                        IColumnStyle colStyle = null;
                        if (!columnStyles.TryGetValue(cell.Cell.Column, out colStyle))
                            columnStyles.Add(cell.Cell.Column, ws.Columns[cell.Cell.Column].I());

                        if (rowStyle is null && colStyle is null)
                            cell.Style = emptyStyle;
                        else
                            cell.Style = new NGZ(ws, cell.Cell, cell.Value, rowStyle, colStyle);
                    }
                }

                // mergeLookup holds ranges from all rows processed so far, so only merges first
                // seen in this row still lack a style. Each gets one built from its anchor cell's
                // cell, row and column styles.
                foreach (var mergeInfo in mergeLookup.Values)
                {
                    if (mergeInfo.Style is not null)
                        continue;

                    var cellStyle = ws.Styles.RA(mergeInfo.Cell.Column, mergeInfo.Cell.Row);
                    var mergeRowStyle = ws.Styles.BA(mergeInfo.Cell.Row);
                    var colStyle = ws.Columns[mergeInfo.Cell.Column].I();
                    var content = mergeInfo.Value;

                    if (cellStyle is not null || mergeRowStyle is not null || colStyle is not null)
                        mergeInfo.Style = new NGZ(ws, mergeInfo.Cell, content, cellStyle, mergeRowStyle, colStyle);
                    else
                        mergeInfo.Style = new NGZ(ws, mergeInfo.Cell, content);
                }

                // Compute text metrics.
                foreach (var cell in overflowInfo)
                {
                    PrepareContent(info, ws, cell, colWidths, false);
                    if (cell.MergeInfo is not null)
                        PrepareContent(info, ws, cell.MergeInfo, colWidths, true);
                }


                int cellHeight = 0;
                cellHeight = (int)UUZ.LA(ws, rowIndex);

                // Left spill: a text value that is not right-aligned (no alignment counts as left
                // for text) is drawn into the first visible cell. This happens only if that cell
                // has no value and is not merged. Because left is the nearest stored cell, the
                // columns in between hold no storage.
                if (left is not null)
                {
                    Cell leftCell = ws.Cells[left.Column, left.Row];
                    var leftCellStyle = leftCell.ZA();
                    object value = left.Value;
                    bool textContent = value is Text || value is IxvoTran.Spreadsheet.Wpf.FormattedText;
                    var hAlign = leftCellStyle.HorizontalAlignment;
                    if (hAlign == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.No)
                        hAlign = textContent ? IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left : IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right;

                    if (textContent && hAlign != IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right)
                    {
                        if (cellInfos[0].Value is null)
                        {
                            if (!cellInfos[0].IsMerged)
                            {
                                YKA positionCell = new YKA(leftCell);
                                positionCell.Style = leftCellStyle;
                                cellInfos[0].OverflowInfo = positionCell;
                                PrepareContent(info, ws, positionCell, colWidths, false);
                            }
                        }
                    }
                }

                // Right spill mirrors the left case. Here the text must not be left-aligned, and
                // the spilling cell is attached to the last visible cell.
                if (right is not null)
                {
                    Cell rightCell = ws.Cells[right.Column, right.Row];
                    var rightCellStyle = rightCell.ZA();
                    object value = right.Value;
                    bool textContent = value is Text || value is IxvoTran.Spreadsheet.Wpf.FormattedText;
                    var hAlign = rightCellStyle.HorizontalAlignment;
                    if (hAlign == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.No)
                        hAlign = textContent ? IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left : IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right;

                    if (textContent && hAlign != IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left)
                    {
                        if (cellInfos[cellInfos.Length - 1].Value is null && !cellInfos[cellInfos.Length - 1].IsMerged)
                        {
                            YKA positionCell = new YKA(rightCell);
                            positionCell.Style = rightCellStyle;
                            cellInfos[cellInfos.Length - 1].OverflowInfo = positionCell;
                            PrepareContent(info, ws, positionCell, colWidths, false);
                        }
                    }
                }

                // Compute exact rectangles.
                foreach (var c in overflowInfo)
                {
                    // Rects are assigned only to cells between firstColumn and lastColumn.
                    if (c.Cell.Column < firstColumn || c.Cell.Column > lastColumn)
                        continue;

                    if (c.IsMerged)
                    {
                        // A merged range's rect is built once, from the first cell that finds it
                        // empty. Its left and top come from UUZ.MA and UUZ.QZ measured from the
                        // first visible column and row, its height from QZ over the range's rows,
                        // and its width from the merge info's Width.
                        if (c.MergeInfo.Rect.IsEmpty)
                        {
                            CellRange mergedRange = c.MergedRange;
                            int mergeLeft = UUZ.MA(ws, firstColumn, mergedRange.Left);
                            int mergeTop = UUZ.QZ(ws, firstRow, mergedRange.Top);
                            int mergeWidth = c.MergeInfo.Width;
                            int mergeHeight = UUZ.QZ(ws, mergedRange.Top, mergedRange.Bottom + 1);
                            c.MergeInfo.Rect = new Rect(mergeLeft, mergeTop, mergeWidth, mergeHeight);
                        }
                    }


                    int atColumn = c.Cell.Column;
                    int startCol = 0;
                    if (colOffsets.TryGetValue(atColumn, out startCol))
                    {
                        int cellWidth = c.Width;
                        // Width falls back to the cached column width, or to UUZ.KA, when
                        // PrepareContent left it 0.
                        if (cellWidth == 0 && !colWidths.TryGetValue(atColumn, out cellWidth))
                        {
                            cellWidth = (int)UUZ.KA(ws, atColumn);
                            colWidths.Add(atColumn, cellWidth);
                        }

                        // currY is the row's top measured from the first visible row; drawing
                        // later resets Y to 0 because each row visual is positioned on its own.
                        c.Rect = new Rect(startCol, currY, cellWidth, cellHeight);
                        if (c.OverflowInfo is not null)
                        {
                            int actualCol = c.OverflowInfo.Cell.Column;
                            startCol = 0;
                            // A spilling cell left of the view gets a negated UUZ.MA offset, so
                            // its rect begins to the left of the origin by that amount.
                            if (actualCol < firstColumn)
                            {
                                startCol = -UUZ.MA(ws, actualCol, firstColumn);
                            }
                            else
                            {
                                startCol = UUZ.MA(ws, firstColumn, actualCol);
                            }

                            cellWidth = 0;
                            if (!colWidths.TryGetValue(actualCol, out cellWidth))
                            {
                                cellWidth = (int)UUZ.KA(ws, actualCol);
                                colWidths.Add(actualCol, cellWidth);
                            }

                            c.OverflowInfo.Rect = new Rect(startCol, currY, cellWidth, cellHeight);
                        }
                    }
                }

                int prevY = currY;
                currY += cellHeight;
                visRows++;

                actualHeight = currY;

                // Same fit rule as columns: the row is recorded only if its bottom fits or partial
                // cells are allowed, though actualHeight still grows.
                if (currY <= height || info.DrawPartialCells)
                {
                    _cachedInfo.Add(rowIndex, cellInfos);
                    rowHeights.Add(rowIndex, cellHeight);
                    rows.Add(rowIndex);
                    rowOffsets[rowIndex] = prevY;
                }

                rowIndex = ws.Rows.SA(rowIndex, false);
                // An explicit LastRow bypasses the height check, as with columns.
                if (info.LastRow.HasValue)
                {
                    if (rowIndex > info.LastRow.Value)
                        break;
                    continue;
                }

                if (currY > height)
                    break;
            }

            // No kept rows: the method returns before drawing, so the corner visual is not redrawn
            // and the totals stay 0.
            if (_cachedInfo.Count == 0)
                return;
            lastRow = rows[rows.Count - 1];

            // Translate changes onto existing row visuals or create new.
            currY = 0;
            // Rows are stacked from y = 0 in the order _cachedInfo yields its keys.
            foreach (int index in _cachedInfo.Keys)
            {
                YKA[] cellInfos = _cachedInfo[index];
                int rowHeight;
                if (rowHeights.TryGetValue(index, out rowHeight))
                {
                    // Translate or recreate row visual, insert at right location.
                    HKA rowInfo;
                    bool verifyCached = false;
                    if (newRows.TryGetValue(index, out rowInfo))
                    {
                        // A cached visual matching the first column, covering at least the last
                        // column and having the same height keeps its drawing unless
                        // ignoreMatchingRowHeight is set. Otherwise its bounds are updated for a
                        // redraw.
                        if (rowInfo.FromColumn == firstColumn &&
                            rowInfo.ToColumn >= lastColumn && 
                            rowInfo.RowHeight == rowHeight && !ignoreMatchingRowHeight)
                        {
                            verifyCached = true;
                        }
                        else
                        {
                            rowInfo.FromColumn = firstColumn;
                            rowInfo.ToColumn = lastColumn;
                            rowInfo.RowHeight = rowHeight;
                        }

                        newRows.Remove(index);
                    }

                    // No row visual found in cache, recycle one.
                    if (rowInfo is null)
                    {
                        // With no visual for this row, the highest-numbered leftover visual is
                        // taken over and renumbered.
                        if (newRows.Count > 0)
                        {
                            int lastKey = newRows.Keys[newRows.Count - 1];
                            rowInfo = newRows[lastKey];
                            rowInfo.Row = index;
                            rowInfo.FromColumn = firstColumn;
                            rowInfo.ToColumn = lastColumn;
                            rowInfo.RowHeight = rowHeight;
                            newRows.Remove(lastKey);
                        }
                    }

                    // Create new row visual.
                    if (rowInfo is null)
                    {
                        rowInfo = new HKA();
                        rowInfo.Row = index;
                        rowInfo.FromColumn = firstColumn;
                        rowInfo.ToColumn = lastColumn;
                        rowInfo.RowHeight = rowHeight;
                        _gridCanvas.Children.Add(rowInfo);
                    }
                    else rowInfo.Visibility = Visibility.Visible;

                    if (!verifyCached)
                    {
                        // The context from XA receives all cell drawing for the row and is closed
                        // after the loop.
                        var context = rowInfo.XA();
                        for (int i = 0; i < cellInfos.Length; i++)
                        {
                            YKA cellInfo = cellInfos[i];

                            // Cells without storage or overflow have nothing to draw. Merged cells
                            // drawn here still need their top-left cell to have storage.
                            if (cellInfo.CellStorage is null && cellInfo.OverflowInfo is null)
                                continue;

                            // Merges spanning several rows are drawn once in the later pass on the
                            // corner visual, not per row.
                            if (cellInfo.IsMultiRowMerged)
                                continue;
                            if (cellInfo.IsMerged)
                            {
                                // A single-row merge is drawn only from the cell at its left
                                // column, or from the first visible column when the range starts
                                // off-screen. The row test does the same for the top row.
                                if (cellInfo.Cell.Column != firstColumn &&
                                    cellInfo.Cell.Column != cellInfo.MergedRange.Left)
                                    continue;

                                if (cellInfo.Cell.Row != firstRow &&
                                    cellInfo.Cell.Row != cellInfo.MergedRange.Top)
                                    continue;
                            }

                            // An empty cell that text spills into draws the spilling cell: its
                            // rect, alignment and content.
                            YKA drawInfo = cellInfo.OverflowInfo ?? cellInfo;
                            Rect renderRect = drawInfo.Rect;

                            // Row visuals are positioned with Canvas.SetTop, so drawing inside one
                            // starts at y = 0.
                            renderRect.Y = 0;
                            Rect? alignmentRect = default(Rect?);
                            // Merged cells draw and clip to the whole merge rectangle.
                            if (cellInfo.IsMerged)
                            {
                                renderRect = cellInfo.MergeInfo.Rect;
                                renderRect.Y = 0;
                                alignmentRect = renderRect;
                            }
                            else
                            {
                                double rectLeft = renderRect.Left;
                                double rectRight = renderRect.Right;
                                HorizontalAlignment align = drawInfo.HorizontalAlignment;

                                // Left or centred text may widen its clip rightward across
                                // following cells with no content and no merge, up to the left
                                // edge of the first occupied cell. Example: cell at 0..64, empty
                                // 64..128, filled 128..192 gives rectRight 128.
                                if (align == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left || align == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center)
                                {
                                    int inner = i;
                                    while (++inner < cellInfos.Length)
                                    {
                                        if (cellInfos[inner].Content is not null ||
                                            cellInfos[inner].IsMerged)
                                        {
                                            rectRight = cellInfos[inner].Rect.Left;
                                            break;
                                        }

                                        rectRight = cellInfos[inner].Rect.Right;
                                    }
                                }
                                if (align == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right || align == IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center)
                                {
                                    int inner = i;
                                    // The condition is --inner >= 0, so the leftward scan can
                                    // extend over the first visible cell, like the rightward
                                    // scan does over the last.
                                    while (--inner >= 0)
                                    {
                                        if (cellInfos[inner].Content is not null ||
                                            cellInfos[inner].IsMerged)
                                        {
                                            rectLeft = cellInfos[inner].Rect.Right;
                                            break;
                                        }

                                        rectLeft = cellInfos[inner].Rect.Left;
                                    }
                                }

                                // The clip keeps the row's drawing top (0) and height, spanning
                                // the widened horizontal range.
                                alignmentRect = new Rect(rectLeft, renderRect.Top,
                                    rectRight - rectLeft, renderRect.Height);
                            }

                            RenderCell(info, ws, drawInfo, context, renderRect, alignmentRect);
                            // Indicators belong to the stored cell, so a cell showing only spilled
                            // text gets none.
                            if (cellInfo.CellStorage is not null)
                                RenderIndicators(cellInfo, context, renderRect);
                        }
                        context.Close();
                    }

                    Canvas.SetTop(rowInfo, currY);
                    currY += rowHeight;
                }
            }

            // Draw merged items.
            var lastRowContext = _lastRowCornerIndicator.XA();
            foreach (var merge in mergeLookup.Values)
            {
                if (merge.CellStorage is null)
                    continue;

                if (!merge.IsMultiRowMerged)
                    continue;

                // Ranges for which MergedRange.QA with the visible bounds is false are skipped.
                if (!merge.MergedRange.QA(firstColumn, firstRow, lastColumn, lastRow))
                    continue;

                Rect mergeRect = merge.Rect;
                RenderCell(info, ws, merge, lastRowContext, mergeRect, mergeRect);
                RenderIndicators(merge, lastRowContext, mergeRect);
            }
            lastRowContext.Close();

            // Totals include scanned columns and rows beyond the viewport, not just kept ones.
            TotalWidth = actualWidth;
            TotalHeight = actualHeight;
            _paintInfo.TotalWidth = actualWidth;
            _paintInfo.TotalHeight = actualHeight;
        }

		/// <summary>
		/// Returns the first range in the set whose column span contains atCol, or null if none
		/// does.
		/// </summary>
		private CellRange FindMergedCell(HashSet<CellRange> mergedCells, int atCol)
		{
			foreach (var range in mergedCells)
			{
				if (range.Left <= atCol && atCol <= range.Right)
					return range;

			}

			return null;
		}

		/// <summary>
		/// Fills Width, Foreground, Content and content metrics for one cell info, with merge set
		/// for a merge's shared info. It returns early once Content is set, so repeated calls are
		/// cheap.
		/// </summary>
		private void PrepareContent(WorksheetViewControl info, Worksheet ws, 
			YKA cellInfo, Dictionary<int, int> colWidths, bool merge)
		{
			if (cellInfo.Content is not null)
				return;

			var style = cellInfo.Style;

            if (merge)
            {
                // A merge's width comes from UUZ.MA over its columns, from Left to Right + 1, and
                // is computed only while still 0.
                if (cellInfo.Width == 0)
                    cellInfo.Width = UUZ.MA(ws, cellInfo.MergedRange.Left, cellInfo.MergedRange.Right + 1);
            }
            else
            {
                int actualWidth;
                // Width is cached in colWidths, so columns outside the visible list are measured
                // once per AA call.
                if (!colWidths.TryGetValue(cellInfo.Cell.Column, out actualWidth))
                {
                    actualWidth = (int)UUZ.KA(ws, cellInfo.Cell.Column);
                    colWidths.Add(cellInfo.Cell.Column, actualWidth);
                }

                cellInfo.Width = actualWidth;
            }

            // Cells with no storage or inside a merge get only a width; their content is measured
            // on the merge info or not at all.
            if (cellInfo.CellStorage is null)
                return;

            if (cellInfo.IsMerged)
                return;

            // A frozen copy of the text brush is stored.
            cellInfo.Foreground = (Brush)style.TextBrush.GetAsFrozen();

            var content = cellInfo.Value;
            // Images are sized from their Width and Height scaled by DPI over 96. Example: 100
            // wide at 192 DPI gives 200.
            if (content is ImageSource)
            {
                var image = (ImageSource)content;
                double dpiX = 96, dpiY = 96;
                if (image is BitmapSource)
                {
                    dpiX = ((BitmapSource)image).DpiX;
                    dpiY = ((BitmapSource)image).DpiY;
                }

                cellInfo.Content = content;
                cellInfo.ContentWidth = image.Width * dpiX / 96.0;
                cellInfo.ContentHeight = image.Height * dpiY / 96.0;
                return;
            }

            // Text to show comes from the storage formatted with the style's format; empty text
            // leaves Content null, so nothing is drawn.
            var text = cellInfo.CellStorage.IA(style.Format, false);
            if (string.IsNullOrEmpty(text))
                return;

            bool rightToLeft = TextUtils.AnyCharRightToLeft(text);

            FontFamily fontFamily = new FontFamily(style.FontName);
            FontStyle fontStyle = (style.FontItalic ?? false) ? FontStyles.Italic : FontStyles.Normal;
            FontWeight fontWeight = (style.FontBold ?? false) ? FontWeights.Bold : FontWeights.Normal;
            Typeface typeface = new Typeface(fontFamily, fontStyle, fontWeight, FontStretches.Normal);

            // Fast path: plain, non-wrapping, left-to-right text is measured with cached glyph
            // runs, one per line.
            if (content is not IxvoTran.Spreadsheet.Wpf.FormattedText && !(style.WrapText ?? false) && !rightToLeft)
            {
                double fontSize = UUZ.SZ((double)style.FontSize);
                var measGlyphs = this.CreateGlyphRuns(text, typeface, fontSize);
                if (measGlyphs.Length > 0)
                {
                    bool hasMeasurable = false;

                    double? minxbox = null;
                    double? minybox = null;
                    double? boxwidth = null;
                    double? boxheight = null;

                    for (int pState = 0; pState < measGlyphs.Length; pState++)
                    {
                        GlyphRun lineRun = measGlyphs[pState];

                        // A null run marks an empty line and adds one line spacing, LineSpacing
                        // times font size, to the height.
                        if (lineRun is null)
                        {
                            if (boxheight is null)
                                boxheight = fontFamily.LineSpacing * fontSize;
                            else
                                boxheight += (fontFamily.LineSpacing * fontSize);
                            continue;
                        }

                        Rect textBox = lineRun.ComputeAlignmentBox();

                        if (minxbox is null)
                            minxbox = textBox.X;

                        if (minybox is null)
                            minybox = textBox.Y;

                        if (boxwidth is null)
                            boxwidth = textBox.Width;
                        else
                            boxwidth = Math.Max(boxwidth.Value, textBox.Width);

                        if (boxheight is null)
                            boxheight = textBox.Height;
                        else
                            boxheight += textBox.Height;
                        hasMeasurable = true;
                    }

                    // If no line produced a run, for example when the typeface has no glyph
                    // typeface, Content stays null and the FormattedText path below takes over.
                    if (hasMeasurable)
                    {
                        cellInfo.Content = measGlyphs;
                        cellInfo.ContentWidth = boxwidth.Value;
                        cellInfo.ContentHeight = boxheight.Value;
                        cellInfo.ContentBaselineOffsetX = minxbox.Value;
                        cellInfo.ContentBaselineOffsetY = minybox.Value;
                    }
                }
            }


            if (cellInfo.Content is null)
            {
                FormattedText text2 = null;
                // Rich text goes through UUZ.QA, and plain text gets a FormattedText whose flow
                // direction follows the right-to-left check.
                if (content is IxvoTran.Spreadsheet.Wpf.FormattedText)
                {
                    var formattedText = (IxvoTran.Spreadsheet.Wpf.FormattedText)content;
                    text2 = UUZ.QA(formattedText, ws.Locale, typeface, UUZ.SZ((double)style.FontSize), cellInfo.Foreground);
                }
                else
                    text2 = new FormattedText(text, ws.Locale, rightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight,
                        typeface, UUZ.SZ((double)style.FontSize), cellInfo.Foreground);

                // Only Left, Center and Right set a text alignment; other values keep the
                // FormattedText default.
                switch (cellInfo.HorizontalAlignment)
                {
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                        text2.TextAlignment = TextAlignment.Left;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                        text2.TextAlignment = TextAlignment.Center;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                        text2.TextAlignment = TextAlignment.Right;
                        break;
                }

                if (style.WrapText ?? false)
                {
                    // The wrap width is the cell width, or the merge width for merged cells, minus
                    // left and right padding, clamped at 0. Example: 64 wide with padding 2 and 2
                    // wraps at 60.
                    int height = cellInfo.Width;
                    if (cellInfo.IsMerged)
                        height = cellInfo.MergeInfo.Width;

                    height -= UUZ.HZ(style.PaddingLeft) + UUZ.HZ(style.PaddingRight);

                    text2.MaxTextWidth = Math.Max(0, height);
                }

                cellInfo.Content = text2;
                cellInfo.ContentWidth = text2.Width;
                cellInfo.ContentHeight = text2.Height;
            }
        }

        /// <summary>
        /// Draws a small filled triangle in one corner of the cell when it has an error message or
        /// an annotation. An annotation overrides the error's red with its own corner and brush,
        /// falling back to red when it has none.
        /// </summary>
        private void RenderIndicators(YKA cellInfo, DrawingContext ctx, Rect renderRect)
        {
            WPA storage = cellInfo.CellStorage;
            bool hasIndicator = false;
            ObjectAnchorPosition position = ObjectAnchorPosition.TopRight;
            Brush brush = Brushes.Red;
            if (!string.IsNullOrEmpty(storage.ErrorMessage))
            {
                hasIndicator = true;

                brush = Brushes.Red;
            }

            if (storage.Annotation is not null)
            {
                hasIndicator = true;
                position = storage.Annotation.CellAnnotation.AnchorPosition;
                brush = storage.Annotation.CellAnnotation.IndicatorBrush ?? Brushes.Red;
            }

            if (!hasIndicator)
                return;

            // Shrinks the rect by one unit so the triangle's far edge stays inside the cell.
            renderRect.Width -= 1;
            renderRect.Height -= 1;

            PathFigure figure;
            PathFigure r0fig = new PathFigure();
            r0fig.IsClosed = true;

            figure = r0fig;
            // The triangle has legs 6 units long along the two edges of the chosen corner. In a
            // rect smaller than 6 in either direction, the figure gets no segments.
            if (renderRect.Width >= 6 && renderRect.Height >= 6)
            {
                switch (position)
                {
                    case ObjectAnchorPosition.TopLeft:
                        figure.StartPoint = new Point(renderRect.Left + 6, renderRect.Top);
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Left, renderRect.Top), true));
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Left, renderRect.Top + 6), true));
                        break;
                    case ObjectAnchorPosition.TopRight:
                        figure.StartPoint = new Point(renderRect.Right - 6, renderRect.Top);
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Right, renderRect.Top), true));
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Right, renderRect.Top + 6), true));
                        break;
                    case ObjectAnchorPosition.BottomLeft:
                        figure.StartPoint = new Point(renderRect.Left + 6, renderRect.Bottom);
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Left, renderRect.Bottom), true));
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Left, renderRect.Bottom - 6), true));
                        break;
                    case ObjectAnchorPosition.BottomRight:
                        figure.StartPoint = new Point(renderRect.Right - 6, renderRect.Bottom);
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Right, renderRect.Bottom), true));
                        figure.Segments.Add(new LineSegment(new Point(renderRect.Right, renderRect.Bottom - 6), true));
                        break;
                }
            }

            PathGeometry path = new PathGeometry();
            path.Figures.Add(figure);
            ctx.DrawGeometry(brush, null, path);
        }

        /// <summary>
        /// Draws a cell's prepared content inside renderRect, shrunk by the style's padding. When
        /// alignRect is given, the drawing is clipped to it, and every push is matched by a Pop.
        /// </summary>
        private void RenderCell(WorksheetViewControl info, Worksheet ws, YKA cellInfo,
            DrawingContext dc, Rect renderRect, Rect? alignRect)
        {
            var style = cellInfo.Style;
            HorizontalAlignment hAlign = cellInfo.HorizontalAlignment;
            VerticalAlignment vAlign = cellInfo.VerticalAlignment;
            int left = UUZ.HZ(style.PaddingLeft);
            int top = UUZ.HZ(style.PaddingTop);
            int right = UUZ.HZ(style.PaddingRight);
            int bottom = UUZ.HZ(style.PaddingBottom);

            // Padding shrinks the rect from each side, never below zero size. Example: width 64
            // with left and right padding 2 gives x + 2 and width 60.
            renderRect.X += left;
            renderRect.Y += top;
            renderRect.Width = Math.Max(0, renderRect.Width - (left + right));
            renderRect.Height = Math.Max(0, renderRect.Height - (top + bottom));
            double centerX = renderRect.X + renderRect.Width / 2;
            double centerY = renderRect.Y + renderRect.Height / 2;

            var content = cellInfo.Content;
            double measWidth = cellInfo.ContentWidth;
            double measHeight = cellInfo.ContentHeight;
            double offsetX = cellInfo.ContentBaselineOffsetX;
            double offsetY = cellInfo.ContentBaselineOffsetY;

            if (content is ImageSource)
            {
                var image = (ImageSource)content;
                
                // Calc alignment.
                double x = 0;
                // Images are placed by their measured size. Alignments other than Left, Center and
                // Right leave x or y at 0.
                switch (hAlign)
                {
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                        x = renderRect.X;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                        x = renderRect.X + renderRect.Width / 2 - measWidth / 2;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                        x = renderRect.X + renderRect.Width - measWidth;
                        break;
                }

                double y = 0;
                switch (vAlign)
                {
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Top:
                        y = renderRect.Y;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Middle:
                        y = renderRect.Y + renderRect.Height / 2 - measHeight / 2;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Bottom:
                        y = renderRect.Y + renderRect.Height - measHeight;
                        break;
                }

                // Draw image.
                if (alignRect is not null)
                {
                    RectangleGeometry clipBounds = new RectangleGeometry(alignRect.Value);
                    clipBounds.Freeze();
                    dc.PushClip(clipBounds);
                }

                dc.DrawImage(image, new Rect(x, y, measWidth, measHeight));

                if (alignRect is not null)
                    dc.Pop();
            }
            else if (content is FormattedText)
            {
                FormattedText text = (FormattedText)content;

                // Calc alignment.
                double x = 0;
                // For FormattedText, x uses MaxTextWidth rather than the measured width. With
                // right-to-left flow the origin is the right edge, so the same alignment is
                // computed from the opposite side.
                if (text.FlowDirection == FlowDirection.LeftToRight)
                {
                    switch (hAlign)
                    {
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                            x = renderRect.X;
                            break;
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                            x = centerX - text.MaxTextWidth / 2;
                            break;
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                            x = renderRect.X + renderRect.Width - text.MaxTextWidth;
                            break;
                    }
                }
                else
                {
                    switch (hAlign)
                    {
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                            x = renderRect.Right;
                            break;
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                            x = centerX + text.MaxTextWidth / 2;
                            break;
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                            x = renderRect.Left + text.MaxTextWidth;
                            break;
                    }
                }

                double y2 = 0;
                switch (vAlign)
                {
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Top:
                        y2 = renderRect.Y;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Middle:
                        y2 = centerY - measHeight / 2;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Bottom:
                        y2 = renderRect.Y + renderRect.Height - measHeight;
                        break;
                }

                // Draw text.
                if (alignRect is not null)
                {
                    RectangleGeometry clipBounds = new RectangleGeometry(alignRect.Value);
                    clipBounds.Freeze();
                    dc.PushClip(clipBounds);
                }

                // When this canvas flows right-to-left, the text is mirrored around the padded
                // rect's centre.
                if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
                    dc.PushTransform(new ScaleTransform(-1, 1, centerX, centerY));

                dc.DrawText(text, new Point(x, y2));

                if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
                    dc.Pop();

                if (alignRect is not null)
                    dc.Pop();
            }
            else if (content is GlyphRun[])
            {
                GlyphRun[] lines = (GlyphRun[])content;
                double y = 0;
                // Glyph runs are placed from their alignment box: the first line's y offset is
                // subtracted, so the box top lands on the computed y.
                switch (vAlign)
                {
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Top:
                        y = renderRect.Y - offsetY;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Middle:
                        y = renderRect.Y - offsetY + renderRect.Height / 2 - measHeight / 2;
                        break;
                    case IxvoTran.Spreadsheet.Wpf.VerticalAlignment.Bottom:
                        y = renderRect.Y - offsetY + renderRect.Height - measHeight;
                        break;
                }
                RectangleGeometry clipBounds = null;
                if (alignRect is not null)
                {
                    clipBounds = new RectangleGeometry(alignRect.Value);
                    clipBounds.Freeze();
                    dc.PushClip(clipBounds);
                }

                // Also, calculate horizontal alignment for individual lines.
                FontFamily ff = new FontFamily(style.FontName);
                double fontSize = UUZ.SZ((double)style.FontSize);
                // Each line is aligned on its own by its alignment box width. The line advance is
                // always line spacing times font size, and null runs for empty lines only advance
                // y.
                for (int i = 0; i < lines.Length; i++)
                {
                    GlyphRun line = lines[i];
                    if (lines[i] is null)
                    {
                        y += ff.LineSpacing * fontSize;
                        continue;
                    }

                    Rect measRun = line.ComputeAlignmentBox();
                    double lineWidth = measRun.Width;
                    double x = 0;
                    switch (hAlign)
                    {
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Left:
                            x = renderRect.X - offsetX;
                            break;
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Center:
                            x = renderRect.X - offsetX + renderRect.Width / 2 - lineWidth / 2;
                            break;
                        case IxvoTran.Spreadsheet.Wpf.HorizontalAlignment.Right:
                            x = renderRect.X - offsetX + renderRect.Width - lineWidth;
                            break;
                    }

                    if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
                        dc.PushTransform(new ScaleTransform(-1, 1, centerX, centerY));

                    // Positions are rounded to whole units before the run is drawn at its origin.
                    dc.PushTransform(new TranslateTransform(Math.Round(x), Math.Round(y)));
                    dc.DrawGlyphRun(cellInfo.Foreground, lines[i]);
                    dc.Pop();

                    if (this.FlowDirection == System.Windows.FlowDirection.RightToLeft)
                        dc.Pop();

                    y += ff.LineSpacing * fontSize;
                }

                if (alignRect is not null)
                    dc.Pop();
            }
        }


		/// <summary>
		/// Splits text on three separator strings and builds one glyph run per line. Empty lines
		/// give null entries, which PrepareContent and RenderCell treat as blank lines.
		/// </summary>
		private GlyphRun[] CreateGlyphRuns(string text, Typeface typeface, double fontSize)
		{
			string[] lines = text.Split(new string[] { ERZ.U(3215), ERZ.U(14747), ERZ.U(3220) }, StringSplitOptions.None);
			if (lines.Length == 0)
				return _emptyRuns;

			GlyphRun[] runs = new GlyphRun[lines.Length];
			for (int pState = 0; pState < lines.Length; pState++)
				runs[pState] = CreateGlyphRun(lines[pState], typeface, fontSize);

			return runs;
		}

		/// <summary>
		/// Builds a glyph run at origin (0,0) for one line, or returns null for empty text or when
		/// the typeface has no glyph typeface. In that case nothing is cached, so the lookup is
		/// repeated next time.
		/// </summary>
		private GlyphRun CreateGlyphRun(string text, Typeface typeface, double fontSize)
		{
			if (string.IsNullOrEmpty(text))
				return null;

			GlyphTypeface gt;
			Dictionary<ushort, double> cachedAdvances;
			Pair<GlyphTypeface, Dictionary<ushort, double>> cached;
			if (!_cachedGlyphInfos.TryGetValue(typeface, out cached))
			{
				if (!typeface.TryGetGlyphTypeface(out gt))
					return null;

				cachedAdvances = new Dictionary<ushort, double>();
				_cachedGlyphInfos.Add(typeface, new Pair<GlyphTypeface, Dictionary<ushort, double>>(gt, cachedAdvances));
			}
			else
			{
				gt = cached.First;
				cachedAdvances = cached.Second;
			}

			ushort[] glyphIndices = new ushort[text.Length];
			double[] advanceWidths = new double[text.Length];
			for (int pState = 0; pState < text.Length; pState++)
			{
				ushort currGlyph;
				// Characters with no glyph map to glyph 0 with zero advance, so they take no
				// width.
				if (gt.CharacterToGlyphMap.TryGetValue(text[pState], out currGlyph) && currGlyph >= 0)
				{
					glyphIndices[pState] = currGlyph;

					double aw;
					if (!cachedAdvances.TryGetValue(currGlyph, out aw))
					{
						// Advances are cached unscaled per glyph and multiplied by the font size
						// for each run.
						aw = gt.AdvanceWidths[currGlyph];
						cachedAdvances.Add(currGlyph, aw);
					}

					advanceWidths[pState] = aw * fontSize;
				}
				else
				{
					glyphIndices[pState] = 0;
					advanceWidths[pState] = 0;
				}
			}

			return new GlyphRun(gt, 0, false, fontSize, glyphIndices, _origin, advanceWidths, null, text.ToCharArray(), null, null, null, null);
		}

		/// <summary>
		/// Gets the total content width.
		/// </summary>
		public double TotalWidth
		{
			// Read through the dependency property, so bindings and change notifications see the
			// value AA stores.
			get { return (double)GetValue(U); }
			private set { SetValue(U, value); }
		}

		/// <summary>
		/// Gets the total content height.
		/// </summary>
		public double TotalHeight
		{
			get { return (double)GetValue(J); }
			private set { SetValue(J, value); }
		}

		/// <summary>
		/// Identifies the <see cref="TotalWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty U =
			DependencyProperty.Register(
				ERZ.U(14750),
				typeof(double),
				typeof(QGZ));

		/// <summary>
		/// Identifies the <see cref="TotalHeight"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty J =
			DependencyProperty.Register(
				ERZ.U(14771),
				typeof(double),
				typeof(QGZ));

        /// <summary>
        /// Baseline origin shared by all glyph runs; placement happens through transforms in
        /// RenderCell.
        /// </summary>
        private static Point _origin = new Point(0, 0);
    }
}
