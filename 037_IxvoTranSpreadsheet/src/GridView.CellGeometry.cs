/*
 * Maps between pixels, scroll positions and row or column indexes for the grid, skipping hidden
 * rows and columns and treating frozen panes apart from the scrolled area. The hit-test methods
 * walk column widths or row heights outward from the header edge or from the frozen edge. The
 * scroll methods convert a count of scrolled, shown items to an index and back through the
 * worksheet's segment lists. Selection growth combines these with merged-cell edge finding and
 * UnionMergedCells, then moves the first column through SetFirstColumn. The active cell and
 * selection are also kept off hidden rows and columns, the validation drop-down, auto-filter
 * buttons and input tooltips are placed, and rows or columns are resized to fit stored content
 * inside one tracked change.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using Clip = System.Windows.Forms.Clipboard;

namespace IxvoTran.Spreadsheet
{
    internal partial class GridView : Control
    {
        /// <summary>
        /// Grows or reshapes the selection by about one view width of columns and scrolls to follow
        /// the moved edge; the result is widened over any merged cells it touches. When
        /// GetColNextEdge returns -1 the right edge moves out. Otherwise the left edge is measured
        /// one page on: if that passes the active column, the range runs from the active column to
        /// it, else from it to the old right edge.
        /// </summary>
        private CellRef GetCellColumnRefInRange(Cell activeCell, CellRef selection)
        {
            // FirstColumn plus VisibleColumns is the index just past the last visible column; when
            // it reaches ColumnCount the last page is already showing, and no branch below changes
            // the first column.
            int lastVisible = FirstColumn + this.VisibleColumns;
            bool isLastPane = (lastVisible >= this.worksheet.ColumnCount);
            // -1 means the selection is a single cell or one exact merged range, its left edge is
            // on the active column, or the next edge lies past the active column; in each of these
            // cases only the right edge moves.
            if (GetColNextEdge(selection, activeCell) == -1)
            {
                // scrollX is taken away here to give the distance from the first column. It is clamped
                // at 0 so SetFirstColumn never gets a value that would move past the edge.
                int firstScroll = Math.Max(0, GetScrollFromColumn(selection.Right) - this.scrollX);
                // Compared inclusively against lastVisible, so a right edge one column past the
                // window still counts as visible.
                bool wasVisible = FirstColumn <= selection.Right && selection.Right <= lastVisible;

                // The column one view width to the right of this column's left edge. GetColumnAt
                // gives -1 when that point is past the last column, and the last column is used
                // instead.
                int effAnchor = this.GetCellRelPosX(selection.Right, true);
                if (effAnchor == -1) effAnchor = this.worksheet.ColumnCount - 1;
                selection = this.UnionMergedCells(selection.Left, selection.Top, effAnchor, selection.Bottom);
                if (!isLastPane)
                {
                    // Keeps the moved edge at the same distance from the first scrolled column.
                    // With scrollX 10 and the old right edge at scroll 14, firstScroll is 4, so a
                    // new right edge at scroll 30 gives a first column of 26. An edge that was off
                    // screen becomes the first scrolled column instead.
                    if (wasVisible)
                        SetFirstColumn(GetScrollFromColumn(selection.Right) - firstScroll);
                    else
                        SetFirstColumn(GetScrollFromColumn(selection.Right));
                }
            }
            else
            {
                // Same offset as in the other branch, but measured from the left edge, because the
                // left edge is the one this branch moves.
                int firstScroll = Math.Max(0, GetScrollFromColumn(selection.Left) - this.scrollX);
                bool wasVisible = FirstColumn <= selection.Left && selection.Left <= lastVisible;

                int effAnchor = this.GetCellRelPosX(selection.Left, true);
                if (effAnchor == -1) effAnchor = this.worksheet.ColumnCount - 1;

                // If a page beyond the left edge passes the active column, the selection is
                // rebuilt from the active column out to that point, so the active cell stays on
                // its left boundary. Otherwise the left edge moves to the anchor and the right
                // edge stays.
                if (effAnchor > activeCell.Column)
                {
                    selection = this.UnionMergedCells(activeCell.Column, selection.Top, effAnchor, selection.Bottom);
                    if (!isLastPane)
                    {
                        if (wasVisible)
                            SetFirstColumn(GetScrollFromColumn(selection.Right) - firstScroll);
                        else
                            SetFirstColumn(GetScrollFromColumn(selection.Right));
                    }
                }
                else
                {
                    // Scrolling here follows the left edge, which is the one that moved.
                    selection = this.UnionMergedCells(effAnchor, selection.Top, selection.Right, selection.Bottom);
                    if (!isLastPane)
                    {
                        if (wasVisible)
                            SetFirstColumn(GetScrollFromColumn(selection.Left) - firstScroll);
                        else
                            SetFirstColumn(GetScrollFromColumn(selection.Left));
                    }
                }
            }
            return selection;
        }

        /// <summary>
        /// Returns the row one view height below the top of row y when skipMerged is true, or one
        /// view height above its bottom when false, which is the row a page away. The view height
        /// leaves out the column header and the frozen rows. GetRowAt gives -1 when the point falls
        /// outside every row.
        /// </summary>
        private int GetCellRelPos(int y, bool skipMerged)
        {
            Rectangle cellRect = GetCellRect(0, y);
            int viewHeight = ClientRectangle.Height - ((this.EffectiveColumnHeaderHeight) + GetFrozenRowHeight());
            if (skipMerged)
                return GetRowAt(cellRect.Top + viewHeight);
            else
                return GetRowAt(cellRect.Bottom - viewHeight);
        }

        /// <summary>
        /// Column counterpart of GetCellRelPos: it steps a page of scrollable width right from the
        /// left edge of column x, or left from its right edge.
        /// </summary>
        private int GetCellRelPosX(int x, bool skipMerged)
        {
            Rectangle cellRect = GetCellRect(x, 0);
            int viewWidth = ClientRectangle.Width - (this.EffectiveRowHeaderWidth + GetFrozenColumnWidth());
            if (skipMerged)
                return GetColumnAt(cellRect.Left + viewWidth);
            else
                return GetColumnAt(cellRect.Right - viewWidth);
        }

        /// <summary>
        /// Clamps a column to the visible window. With FirstColumn 10 and VisibleColumns 5 the
        /// window is 10 to 14, so 3 becomes 10, 20 becomes 14, and 12 is returned as is.
        /// </summary>
        private int GetVisibleColumnInRange(int col)
        {
            int first = this.FirstColumn;
            int last = this.FirstColumn + this.VisibleColumns - 1;
            if (col < first)
                return first;
            else if (col > last)
                return last;
            return col;
        }

        /// <summary>
        /// Row version of GetVisibleColumnInRange. The parameter named col holds a row index and is
        /// clamped to FirstRow through FirstRow + VisibleRows - 1.
        /// </summary>
        private int GetVisibleRowInRange(int col)
        {
            int first = this.FirstRow;
            int last = this.FirstRow + this.VisibleRows - 1;
            if (col < first)
                return first;
            else if (col > last)
                return last;
            return col;
        }

        /// <summary>
        /// Sets the active cell through the ActiveCell property and then raises ActiveCellChanged;
        /// passing the cell that is already active does nothing and raises no event.
        /// </summary>
        public void SetActiveCell(Cell cell)
        {
            if (Equals(this.activeCell, cell))
                return;

            this.ActiveCell = cell;
            OnActiveCellChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Writes the activeCell field directly instead of going through the property. It then
        /// refreshes the validation drop-down, reloading its items, and the input message tooltip
        /// before raising ActiveCellChanged. Equal cells return early, as in SetActiveCell.
        /// </summary>
        public void SetActiveCellDirect(Cell cell)
        {
            if (Equals(this.activeCell, cell))
                return;

            this.activeCell = cell;
            UpdateComboBoxes(true);
            UpdateResizeToolTip();
            OnActiveCellChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Moves the active cell off a hidden column or row. It goes first to the next shown one,
        /// or, when none follows and GetNext returns the maximum, to the previous shown one before
        /// the maximum. The property is only assigned when the position really changed.
        /// </summary>
        private void UpdateActiveCell()
        {
            if (this.worksheet == null)
                return;

            if (this.activeCell == null)
                return;

            int col = activeCell.Column;
            if (this.worksheet.Columns.IsHidden(col))
            {
                col = this.worksheet.Columns.GetNext(col, false);
                if (col == Constants.MaxColumn)
                    col = this.worksheet.Columns.GetPrevious(col, false);
            }

            int row = this.activeCell.Row;
            if (this.worksheet.Rows.IsHidden(row))
            {
                row = this.worksheet.Rows.GetNext(row, false);
                if (row == Constants.MaxRow)
                    row = this.worksheet.Rows.GetPrevious(row, false);
            }

            // Reaching the maximum here means no shown column or row was found in either
            // direction, and the active cell is left where it is.
            if (row == Constants.MaxRow || col == Constants.MaxColumn)
                return;

            if (col != this.activeCell.Column || row != this.activeCell.Row)
                this.ActiveCell = this.worksheet.Cells[col, row];
        }

        /// <summary>
        /// Keeps the selection consistent with the active cell and with hidden rows and columns. An
        /// active cell outside the selection collapses the selection to that cell. Otherwise every
        /// range is trimmed in place and keeps its index in Ranges.
        /// </summary>
        private void UpdateSelection()
        {
            if (this.worksheet == null)
                return;

            if (this.activeCell == null)
                return;

            if (!this.Selection.IsEmpty)
            {
                if (!this.Selection.Contains(activeCell.Column, activeCell.Row))
                    SetCellSelection(activeCell);
                else
                {
                    for (int i = 0; i < this.Selection.Ranges.Count; i++)
                    {
                        CellRef range = this.Selection.Ranges[i];
                        int left = range.Left;
                        int top = range.Top;
                        int right = range.Right;
                        int bottom = range.Bottom;

                        // Pulls each edge that sits on a hidden row or column inward to the
                        // nearest shown one: top and left move forward, bottom and right move
                        // backward.
                        if (this.worksheet.Rows.IsHidden(top))
                            top = this.worksheet.Rows.GetNext(top);
                        if (this.worksheet.Rows.IsHidden(bottom))
                            bottom = this.worksheet.Rows.GetPrevious(bottom);

                        if (this.worksheet.Columns.IsHidden(left))
                            left = this.worksheet.Columns.GetNext(left);
                        if (this.worksheet.Columns.IsHidden(right))
                            right = this.worksheet.Columns.GetPrevious(right);

                        // If trimming crossed the edges, as for a range whose rows are all hidden,
                        // the range is replaced by the selection UpdateCellSelection builds around
                        // the active cell. Otherwise it becomes an absolute reference on this
                        // worksheet.
                        if (left <= right && top <= bottom)
                            range = CellRef.MakeAbsolute(left, top, right, bottom, Worksheet.Name);
                        else range = this.UpdateCellSelection(new CellIndex(this.activeCell.Column, this.activeCell.Row));
                        this.Selection.Ranges[i] = range;
                    }

                }
            }
        }

        /// <summary>
        /// Shows the drop-down button beside the editor cell when the effective active cell has
        /// list validation with ShowDropdownList set, and hides it otherwise. forceSource refills
        /// the list items and resizes the list; without it the existing items are kept.
        /// </summary>
        private void UpdateComboBoxes(bool forceSource)
        {
            if (this.worksheet == null)
                return;

            Cell cell = this.EffectiveActiveCell;
            IValidation inputValidation = null;
            if(cell != null)
                inputValidation = cell.GetValidation();
            // cell is not null inside this branch, since inputValidation can only be set from it.
            if (inputValidation != null && inputValidation.Type == ValidationType.List && inputValidation.ShowDropdownList)
            {
                Rectangle cellRect = GetEditorCellRect();
                // The button sits one pixel right of the editor cell's right edge and one pixel
                // below its top. It is 18 pixels wide and at most 18 high, so a 15-pixel cell gets
                // a 14-pixel-high button.
                Rectangle expandButtonRect = new Rectangle(cellRect.Right + 1, cellRect.Top + 1, 18, Math.Min(18, (cellRect.Height - 1)));

                // The previous clip region is disposed before a new one replaces it, so each call
                // leaves only one live Region.
                if (this.dropDownButtonRegion != null)
                    this.dropDownButtonRegion.Dispose();

                int fixedPartWidth = this.EffectiveRowHeaderWidth;
                int fixedPartHeight = this.EffectiveColumnHeaderHeight;

                // The clip starts where the scrollable area begins: after the row header, plus the
                // frozen columns when the cell is not itself frozen. A frozen cell's button can
                // therefore draw over the frozen pane, but not over the header.
                int expandedOffsetX = fixedPartWidth;
                if (cell.Column >= worksheet.FrozenColumnCount)
                    expandedOffsetX += GetFrozenColumnWidth();

                int expandedOffsetY = fixedPartHeight;
                if (cell.Row >= worksheet.FrozenRowCount)
                    expandedOffsetY += GetFrozenRowHeight();

                // The region is given in the button's own coordinates. Subtracting the button's
                // position makes any part lying over the headers, or over the frozen panes for an
                // unfrozen cell, fall outside the region, so that part is clipped.
                this.dropDownButtonRegion = new Region(new Rectangle(expandedOffsetX + 1 - expandButtonRect.Left, expandedOffsetY + 1 - expandButtonRect.Top, ClientRectangle.Width - fixedPartWidth - 1, ClientRectangle.Height - fixedPartHeight - 1));

                dropDownButton.Region = this.dropDownButtonRegion;
                dropDownButton.Bounds = expandButtonRect;


                // The list is hidden on each update and placed directly under the button. Its
                // width covers the cell, the 18-pixel button and one extra pixel.
                dropDownList.Visible = false;
                dropDownList.Width = cellRect.Width + 18 + 1;
                dropDownList.Location = new Point(cellRect.Left, cellRect.Top + dropDownButton.Height + 1);

                this.dropDownButton.Visible = true;

                if (forceSource)
                {
                    this.dropDownList.Items.Clear();
                    foreach (string item in Validator.GetValidationList(inputValidation, this.worksheet.Workbook, cell))
                        this.dropDownList.Items.Add(item);
                    // The height fits every item with no scrolling: 5 items of 13 pixels with a
                    // 2-pixel 3D border give 65 + 4 = 69.
                    this.dropDownList.Height = (this.dropDownList.Items.Count * this.dropDownList.ItemHeight) + 2 * SystemInformation.Border3DSize.Height;
                }
            }
            else
            {
                this.dropDownButton.Visible = false;
            }
        }

        /// <summary>
        /// Repositions the filter buttons, recreating them only when their number no longer matches
        /// the filter count.
        /// </summary>
        private void UpdateFilterButtons()
        {
            UpdateFilterButtons(false);
        }

        /// <summary>
        /// Takes every auto-filter button off the view and disposes of it.
        /// </summary>
        private void RemoveFilterButtons()
        {
            foreach (AutoFilterButton button in this.autoFilterButtons)
            {
                this.Controls.Remove(button);
                button.Dispose();
            }
            // Clearing the list after disposal leaves no references to the disposed buttons.
            this.autoFilterButtons.Clear();
        }

        /// <summary>
        /// Keeps one AutoFilterButton per filter, in filter order, as child controls. With no
        /// worksheet, or with auto-filter off, every button is removed. forceUpdate or a changed
        /// filter count rebuilds the whole set, and then each button is placed and its visibility
        /// set.
        /// </summary>
        private void UpdateFilterButtons(bool forceUpdate)
        {
            if (this.worksheet == null || !this.worksheet.AutoFilterMode)
            {
                RemoveFilterButtons();
                return;
            }

            if (forceUpdate || this.autoFilterButtons.Count != this.worksheet.AutoFilter.Filters.Count)
            {
                RemoveFilterButtons();

                for (int i = 0; i < this.worksheet.AutoFilter.Filters.Count; i++)
                {
                    // Each button is built with its filter's index on this worksheet.
                    AutoFilterButton button = new AutoFilterButton(this.worksheet, i);
                    this.autoFilterButtons.Add(button);
                    this.Controls.Add(button);

                }
            }

            for (int i = 0; i < this.worksheet.AutoFilter.Filters.Count; i++)
            {
                Filter filter = this.worksheet.AutoFilter.Filters[i];
                // Filter i belongs to the i-th column of the auto-filter range, and its button
                // sits in the range's top row.
                int row = this.worksheet.AutoFilter.Range.Top;
                int column = this.worksheet.AutoFilter.Range.Left + i;
                AutoFilterButton button = this.autoFilterButtons[i];

                // The cell rectangle is inset by 2 pixels at the top-left and 1 at the
                // bottom-right. The button is a square of at most 18 pixels anchored to the
                // bottom-right corner. A 64x20 cell at (100, 40) gives bounds (102, 42, 61, 17),
                // so the side is 17 and the button sits at (146, 42).
                Rectangle bounds = GetCellRect(column, row);
                bounds.X += 2;
                bounds.Y += 2;
                bounds.Width -= 3;
                bounds.Height -= 3;
                int side = Math.Min(Math.Min(bounds.Width, 18), Math.Min(bounds.Height, 18));
                button.Bounds = new Rectangle(bounds.Right - side, bounds.Bottom - side, side, side);
                button.Visible = true;

                // Hides buttons on unfrozen columns or rows scrolled out of view. cachedFirstRow is taken
                // here as the first visible row.
                if ((column >= this.worksheet.FrozenColumnCount) && (column < this.FirstColumn))
                    button.Visible = false;

                // If cachedFirstRow is null, the lifted comparison is false and this test hides
                // nothing.
                if ((row >= this.worksheet.FrozenRowCount) && (row < this.cachedFirstRow))
                    button.Visible = false;

                // A filter with ShowButton false hides its button whatever its position.
                if (!filter.ShowButton)
                    button.Visible = false;
            }
        }

        /// <summary>
        /// Shows the validation input message for the effective active cell as a tooltip centred 4
        /// pixels under the editor cell. This happens only when ShowInputMessage is set and there
        /// is a title or a message. Every other case, including no cell or no validation, hides the
        /// tooltip.
        /// </summary>
        private void UpdateResizeToolTip()
        {
            if (this.worksheet == null)
                return;

            Cell cell = this.EffectiveActiveCell;
            IValidation inputValidation = null;
            if (cell != null)
                inputValidation = cell.GetValidation();
            if (inputValidation != null)
            {
                Rectangle cellRect = GetEditorCellRect();
                if (inputValidation.ShowInputMessage && (!string.IsNullOrEmpty(inputValidation.InputTitle) || !string.IsNullOrEmpty(inputValidation.InputMessage)))
                {
                    ShowToolTip(cellRect.Left + (cellRect.Width / 2), cellRect.Bottom + 4, inputValidation.InputTitle, inputValidation.InputMessage);
                }
                else
                {
                    HideToolTip();
                }
            }
            else
                HideToolTip();

        }

        /// <summary>
        /// Returns the worksheet's change-tracking command; the callers in this class check it for
        /// null before calling Undo.
        /// </summary>
        private TrackChangesCommand TrackChangesIfPossible()
        {
            return this.worksheet.TrackChanges();
        }

        /// <summary>
        /// Shows the text at (x, y) relative to this control, calling Show only when the text
        /// differs from what GetToolTip reports for this control.
        /// </summary>
        public void ShowResizeToolTip(int x, int y, string tooltip)
        {
            if (this.resizeToolTip.GetToolTip(this) != tooltip)
                this.resizeToolTip.Show(tooltip, this, x, y);
        }

        public void HideResizeToolTip()
        {
            this.resizeToolTip.Hide(this);
        }

        public int ColumnFromPoint(int x)
        {
            Rectangle colRect;
            return ColumnFromPoint(x, out colRect);
        }

        /// <summary>
        /// Hit-tests the column header strip by walking columns from the row header's right edge.
        /// Frozen columns come first, starting at 0, and the walk jumps to FirstColumn once it
        /// leaves the frozen block; with no shown frozen columns it starts at FirstColumn. Both
        /// bounds are inclusive, so a point on a shared border belongs to the left column. colRect
        /// runs from GroupColumnHeaderHeight to the header bottom; -1 comes with an empty
        /// rectangle.
        /// </summary>
        private int ColumnFromPoint(int x, out Rectangle colRect)
        {
            colRect = Rectangle.Empty;

            if (this.worksheet == null)
                return -1;

            int col = -1;
            int left = this.EffectiveRowHeaderWidth;

            // Points on or left of the row header's right edge are not over any column.
            if (x <= left)
                return -1;

            int frozenCols = this.GetFrozenColumnCount();
            int firstCol = 0;
            if (frozenCols == 0)
                firstCol = FirstColumn;

            int colTop = this.GroupColumnHeaderHeight;

            int i = firstCol;
            while (i != this.worksheet.Columns.Count)
            {
                int width = worksheetMeasurer.GetColumnWidth(i);
                if (left <= x && x <= left + width)
                {
                    col = i;
                    colRect = new Rectangle(left, colTop, width, (this.EffectiveColumnHeaderHeight) - colTop);
                    break;
                }
                left += width;
                int prev = i;
                i = this.worksheet.Columns.GetNext(i, false);
                // The jump happens once, on the step from the last frozen column to an unfrozen
                // one, so columns scrolled out between them are skipped.
                if (frozenCols > 0 && i >= this.worksheet.FrozenColumnCount && prev < this.worksheet.FrozenColumnCount)
                    i = FirstColumn;
            }
            return col;
        }

        public int RowFromPoint(int y)
        {
            Rectangle rowRect;
            return RowFromPoint(y, out rowRect);
        }

        /// <summary>
        /// Row counterpart of ColumnFromPoint. It walks rows down from the column header, frozen
        /// rows first, and gives the row header cell rectangle from GroupRowHeaderWidth to the
        /// header's right edge.
        /// </summary>
        private int RowFromPoint(int y, out Rectangle rowRect)
        {
            rowRect = Rectangle.Empty;

            if (this.worksheet == null)
                return -1;

            int row = -1;
            int top = this.EffectiveColumnHeaderHeight;

            if (y <= top)
                return -1;

            int frozenRows = this.GetFrozenRowCount();
            int firstRow = 0;
            if (frozenRows == 0)
                firstRow = FirstRow;

            int rowLeft = this.GroupRowHeaderWidth;

            int i = firstRow;
            while (i != this.worksheet.Rows.Count)
            {
                int height = worksheetMeasurer.GetRowHeight(i);
                if (top <= y && y <= top + height)
                {
                    row = i;
                    rowRect = new Rectangle(rowLeft, top, this.EffectiveRowHeaderWidth - rowLeft, height);
                    break;
                }
                top += height;
                int prev = i;
                i = this.worksheet.Rows.GetNext(i, false);
                if (frozenRows > 0 && i >= this.worksheet.FrozenRowCount && prev < this.worksheet.FrozenRowCount)
                    i = FirstRow;
            }
            return row;
        }

        /// <summary>
        /// Sets each row in start..end that has stored cells to the height of its tallest unmerged
        /// cell, in the unit the row already uses. The changes run inside BeginInit/EndInit and one
        /// tracked command. If any step throws, the command is undone and the exception is not
        /// rethrown. A computed height of 0, as for a row whose cells are all merged or have no
        /// data, leaves the row unchanged.
        /// </summary>
        public void ResizeRowsToFit(int start, int end)
        {
            this.worksheet.BeginInit();
            using(TrackChangesCommand command = this.TrackChangesIfPossible())
            { 
                try
                {
                    HashSet<int> rows = GetDataRows(start, end);
                    foreach (int row in rows)
                    {
                        MeasureUnit unit = worksheetMeasurer.GetRowHeightUnit(row);
                        Measure height = GetUnits(GetRowContentHeight(row), unit);
                        if (height.Amount != 0)
                            this.worksheet.Rows[row].Height = height;
                    }
                }
                catch
                {
                    if (command != null)
                        command.Undo();
                }
            }
            // EndInit runs after the using block has disposed the command, whether or not an
            // exception was caught.
            this.worksheet.EndInit();
        }

        /// <summary>
        /// Column counterpart of ResizeRowsToFit: it fits each column to its widest unmerged cell,
        /// in the column's current width unit.
        /// </summary>
        public void ResizeColumnsToFit(int start, int end)
        {
            this.worksheet.BeginInit();
            using (TrackChangesCommand command = this.TrackChangesIfPossible())
                try
                {
                    HashSet<int> columns = GetDataColumns(start, end);
                    foreach (int column in columns)
                    {
                        MeasureUnit unit = worksheetMeasurer.GetColumnWidthUnit(column);
                        Measure width = GetUnits(GetColContentWidth(column), unit);
                        if (width.Amount != 0)
                            this.worksheet.Columns[column].Width = width;
                    }
                }
                catch
                {
                    if (command != null)
                        command.Undo();
                }
            this.worksheet.EndInit();
        }

        /// <summary>
        /// Rows 0 to MaxRow - 1 that hold at least one stored cell.
        /// </summary>
        public HashSet<int> GetDataRows()
        {
            return GetDataRows(0, Constants.MaxRow - 1);
        }

        /// <summary>
        /// Collects the distinct row indexes of stored cells between top and bottom inclusive by
        /// scanning all of CellStorage. An empty sheet or no worksheet yields an empty set.
        /// </summary>
        public HashSet<int> GetDataRows(int top, int bottom)
        {
            HashSet<int> indices = new HashSet<int>();

            if (this.worksheet == null)
                return indices;

            foreach (CellStorage cell in this.worksheet.CellStorage)
                if (top <= cell.Row && cell.Row <= bottom)
                    indices.Add(cell.Row);
            return indices;
        }

        public HashSet<int> GetDataColumns()
        {
            return GetDataColumns(0, Constants.MaxColumn - 1);
        }

        public HashSet<int> GetDataColumns(int left, int right)
        {
            HashSet<int> indices = new HashSet<int>();

            if (this.worksheet == null)
                return indices;

            foreach (CellStorage cell in this.worksheet.CellStorage)
                if (left <= cell.Column && cell.Column <= right)
                    indices.Add(cell.Column);
            return indices;
        }


        /// <summary>
        /// Width of the widest cell layout in the column, measured with one shared DeviceContext.
        /// Cells inside any merged range and cells with null Data are skipped, so a column with
        /// none left gives 0; no worksheet gives -1.
        /// </summary>
        private int GetColContentWidth(int column)
        { 
            if (this.worksheet == null)
                return -1;

            int colWidth = 0;
            var cells = from cell in this.worksheet.CellStorage where cell.Column == column select cell;
            if (cells != null)
            {
                using (DeviceContext ctx = new DeviceContext())
                {
                    foreach (CellStorage cell in cells)
                    {
                        if (this.worksheet.GetMergedCell(cell.Column, cell.Row) != null)
                            continue;
                        if (cell == null || cell.Data == null)
                            continue;
                        int width = GetCellLayout(ctx, cell, false).Width;
                        colWidth = Math.Max(colWidth, width);
                    }
                }
            }
            return colWidth;
        }

        /// <summary>
        /// Height of the tallest cell layout in the row, with the same skips and return values as
        /// GetColContentWidth. GetCellLayout is called with true here and with false for widths.
        /// </summary>
        private int GetRowContentHeight(int row)
        {
            if (this.worksheet == null)
                return -1;

            int rowHeight = 0;
            var cells = from cell in this.worksheet.CellStorage where cell.Row == row select cell;
            if (cells != null)
            {
                using (DeviceContext ctx = new DeviceContext())
                {
                    foreach (CellStorage cell in cells)
                    {
                        if (this.worksheet.GetMergedCell(cell.Column, cell.Row) != null)
                            continue;
                        if (cell == null || cell.Data == null)
                            continue;
                        int height = GetCellLayout(ctx, cell, true).Height;
                        rowHeight = Math.Max(rowHeight, height);
                    }
                }
            }
            return rowHeight;
        }

        /// <summary>
        /// Maps a client x coordinate to a column index by walking widths from the frozen edge,
        /// which is the row header plus the frozen columns. To the right of that edge it walks
        /// forward from FirstColumn. On or left of it, it walks backward through the columns before
        /// FirstColumn, so a point over the frozen pane gives the scrolled-out column that would
        /// lie there. -1 means no column was hit.
        /// </summary>
        public int GetColumnAt(int x)
        {
            if (this.worksheet == null)
                return -1;

            int left = this.EffectiveRowHeaderWidth;
            left += GetFrozenColumnWidth();

            if (x > left)
            {
                for (int col = FirstColumn;
                        col != this.worksheet.Columns.Count;
                        col = this.worksheet.Columns.GetNext(col, false))
                {
                    int width = worksheetMeasurer.GetColumnWidth(col);
                    if (left <= x && x <= left + width)
                        return col;

                    left += width;
                }
            }
            else
            {
                int col = this.worksheet.Columns.GetPrevious(FirstColumn, false);
                while (col >= 0)
                {
                    int width = worksheetMeasurer.GetColumnWidth(col);
                    if (left - width <= x && x <= left)
                        return col;

                    left -= width;
                    col = this.worksheet.Columns.GetPrevious(col, false);
                }
            }
            return -1;
        }
        /// <summary>
        /// Drops the remainder that the three-argument overload reports.
        /// </summary>
        private int GetColumnAt(int col, int x) => GetColumnAt(col, x, out _);
        /// <summary>
        /// Finds the column reached by moving x pixels from column col, counting whole widths after
        /// it when x &gt; 0 or before it when x &lt; 0; an x of 0 returns col. For x &gt; 0, rem is
        /// the distance left of the found column's right edge: from col 3 with x 50 and widths 30
        /// and 40 for columns 4 and 5, x goes to 20, then -20, returning 5 with rem 20. -1 means
        /// the walk ran off the end.
        /// </summary>
        private int GetColumnAt(int col, float x, out float rem)
        {
            rem = 0;
            if (this.worksheet == null)
                return -1;

            if (x == 0)
                return col;

            if (x > 0)
            {
                for (int c = this.worksheet.Columns.GetNext(col);
                        c != this.worksheet.Columns.Count;
                        c = this.worksheet.Columns.GetNext(c, false))
                {
                    int width = worksheetMeasurer.GetColumnWidth(c);
                    x -= width;
                    if (x <= 0)
                    {
                        rem = -x;
                        return c;
                    }
                }
            }
            else
            {
                int c = this.worksheet.Columns.GetPrevious(col);
                while (c >= 0)
                {
                    int width = worksheetMeasurer.GetColumnWidth(c);
                    x += width;
                    if (x >= 0)
                    {
                        rem = -x;
                        return c;
                    }
                    c = this.worksheet.Columns.GetPrevious(c, false);
                }
            }
            return -1;
        }

        /// <summary>
        /// Row counterpart of GetColumnAt. It walks heights down from the column header and frozen
        /// rows, or upward through the rows before FirstRow.
        /// </summary>
        public int GetRowAt(int y)
        {
            if (this.worksheet == null)
                return -1;

            int top = this.EffectiveColumnHeaderHeight;
            top += GetFrozenRowHeight();

            if (y > top)
            {
                for (int row = FirstRow;
                    row != this.worksheet.Rows.Count;
                    row = this.worksheet.Rows.GetNext(row, false))
                {
                    int height = worksheetMeasurer.GetRowHeight(row);
                    if (top <= y && y <= top + height)
                        return row;

                    top += height;
                }
            }
            else
            {
                int row = this.worksheet.Rows.GetPrevious(FirstRow, false);
                while (row >= 0)
                {
                    int height = worksheetMeasurer.GetRowHeight(row);
                    if (top - height <= y && y <= top)
                        return row;

                    top -= height;
                    row = this.worksheet.Rows.GetPrevious(row, false);
                }
            }
            return -1;
        }

        private int GetRowAt(int row, int y)
        {
            float rem;
            return GetRowAt(row, y, out rem);
        }

        /// <summary>
        /// Row counterpart of the pixel-offset GetColumnAt, with the same meaning for y, rem and
        /// -1.
        /// </summary>
        private int GetRowAt(int row, float y, out float rem)
        {
            rem = 0;
            if (this.worksheet == null)
                return -1;

            if (y == 0)
                return row;

            if (y > 0)
            {
                for (int r = this.worksheet.Rows.GetNext(row);
                        r != this.worksheet.Rows.Count;
                        r = this.worksheet.Rows.GetNext(r, false))
                {
                    int height = worksheetMeasurer.GetRowHeight(r);
                    y -= height;
                    if (y <= 0)
                    {
                        rem = -y;
                        return r;
                    }
                }
            }
            else
            {
                int r = this.worksheet.Rows.GetPrevious(row);
                while (r >= 0)
                {
                    int height = worksheetMeasurer.GetRowHeight(r);
                    y += height;
                    if (y >= 0)
                    {
                        rem = -y;
                        return r;
                    }
                    r = this.worksheet.Rows.GetPrevious(r, false);
                }
            }
            return -1;
        }

        public int GetColumnFromScroll(int x) => GetColumnFromScroll(x, true);
        /// <summary>
        /// Turns a scroll position, a count of shown columns past the frozen ones, into a column
        /// index. Segments is read in pairs of Pos values whose lengths GetHiddenColumnsCount
        /// counts as hidden, so positions between a pair are skipped. With no segments the result
        /// is x plus the frozen count. checkBounds clamps the result to the last column, and no
        /// worksheet gives 0.
        /// </summary>
        public int GetColumnFromScroll(int x, bool checkBounds)
        {
            if (this.worksheet == null)
                return 0;

            if (this.worksheet.Columns.SegmentCount == 0)
                return x + this.worksheet.FrozenColumnCount;

            // First pass: overflow counts the frozen columns that lie outside every segment pair,
            // so that x can then be counted from column 0.
            int overflow = 0;
            int index = 0;
            int i = 0;
            for (; index < this.worksheet.FrozenColumnCount &&
                    i < this.worksheet.Columns.Segments.Count; )
            {
                if (this.worksheet.Columns.Segments[i].Pos >= this.worksheet.FrozenColumnCount)
                    break;

                overflow += this.worksheet.Columns.Segments[i].Pos - index;
                index = this.worksheet.Columns.Segments[i + 1].Pos;
                i += 2;
            }
            if (index < this.worksheet.FrozenColumnCount)
                overflow += this.worksheet.FrozenColumnCount - index;

            x += overflow;
            index = 0;
            i = 0;
            int sum = 0;
            int ret = 0;
            // Second pass: walks the gaps between pairs, summing their lengths until it finds the
            // gap holding position x. With one pair at 2 and 4, one frozen column and x 2,
            // overflow is 1 and x becomes 3. The gap 0..2 holds 2 positions and the next gap
            // starts at 4, so the result is 4 + (3 - 2) = 5.
            while (true)
            {
                if (i == this.worksheet.Columns.Segments.Count)
                {
                    ret = index + (x - sum);
                    break;
                }

                int next = this.worksheet.Columns.Segments[i++].Pos;
                if (sum + (next - index) > x)
                {
                    ret = index + (x - sum);
                    break;
                }

                sum += next - index;
                index = this.worksheet.Columns.Segments[i++].Pos;
            }

            if (checkBounds)
                ret = Math.Min(this.worksheet.Columns.Count - 1, ret);

            return ret;
        }

        public int GetRowFromScroll(int y) => GetRowFromScroll(y, true);
        /// <summary>
        /// Row counterpart of GetColumnFromScroll, using the row segments and the frozen row count.
        /// </summary>
        public int GetRowFromScroll(int y, bool checkBounds)
        {
            if (this.worksheet == null)
                return 0;

            if (this.worksheet.Rows.SegmentCount == 0)
                return y + this.worksheet.FrozenRowCount;

            int overflow = 0;
            int index = 0;
            int i = 0;
            for (; index < this.worksheet.FrozenRowCount &&
                    i < this.worksheet.Rows.Segments.Count; )
            {
                if (this.worksheet.Rows.Segments[i].Pos >= this.worksheet.FrozenRowCount)
                    break;

                overflow += this.worksheet.Rows.Segments[i].Pos - index;
                index = this.worksheet.Rows.Segments[i + 1].Pos;
                i += 2;
            }
            if (index < this.worksheet.FrozenRowCount)
                overflow += this.worksheet.FrozenRowCount - index;

            y += overflow;
            index = 0;
            i = 0;
            int sum = 0;
            int ret = 0;
            while (true)
            {
                if (i == this.worksheet.Rows.Segments.Count)
                {
                    ret = index + (y - sum);
                    break;
                }

                int next = this.worksheet.Rows.Segments[i++].Pos;
                if (sum + (next - index) > y)
                {
                    ret = index + (y - sum);
                    break;
                }

                sum += next - index;
                index = this.worksheet.Rows.Segments[i++].Pos;
            }

            if (checkBounds)
                ret = Math.Min(this.worksheet.Rows.Count - 1, ret);

            return ret;
        }

        /// <summary>
        /// Inverse of GetColumnFromScroll: the index minus the hidden columns from 0 to it, minus
        /// the shown frozen columns. For column 5, with 2 hidden columns up to it and one frozen
        /// column, this gives 2. Columns inside the frozen area give zero or negative values.
        /// </summary>
        public int GetScrollFromColumn(int columnIndex)
        {
            int overflow = columnIndex - GetHiddenColumnsCount(0, columnIndex) - GetFrozenColumnCount();
            return overflow;
        }

        /// <summary>
        /// Row counterpart of GetScrollFromColumn.
        /// </summary>
        public int GetScrollFromRow(int rowIndex)
        {
            int overflow = rowIndex - GetHiddenRowsCount(0, rowIndex) - GetFrozenRowCount();
            return overflow;
        }

        /// <summary>
        /// Number of frozen columns that are shown: 3 frozen with 1 hidden among them gives 2. With
        /// no frozen columns the range 0..-1 is empty, and GetHiddenColumnsCount returns 0.
        /// </summary>
        public int GetFrozenColumnCount()
        {
            if (this.worksheet == null)
                return 0;

            return this.worksheet.FrozenColumnCount - GetHiddenColumnsCount(0, this.worksheet.FrozenColumnCount -1);
        }

        public int GetFrozenRowCount()
        {
            if (this.worksheet == null)
                return 0;

            return this.worksheet.FrozenRowCount - GetHiddenRowsCount(0, this.worksheet.FrozenRowCount - 1);
        }

        /// <summary>
        /// A reversed range counts as having no hidden columns, which covers the empty frozen
        /// range.
        /// </summary>
        private int GetHiddenColumnsCount(int start, int end)
        {
            if (end < start)
                return 0;
            return this.worksheet.Columns.GetSegmentLength(start, end);
        }

        private int GetHiddenRowsCount(int start, int end)
        {
            if (end < start)
                return 0;
            return this.worksheet.Rows.GetSegmentLength(start, end);
        }

        /// <summary>
        /// Pixel width of the frozen columns, taken from the measurer's rectangle over columns 0 to
        /// FrozenColumnCount - 1 in row 0. It is 0 with no worksheet or no frozen columns.
        /// </summary>
        public int GetFrozenColumnWidth()
        {
            if (this.worksheet == null)
                return 0;

            if (this.worksheet.FrozenColumnCount == 0)
                return 0;

            return worksheetMeasurer.GetRangeRect(0, 0, this.worksheet.FrozenColumnCount - 1, 0).Width;
        }

        /// <summary>
        /// Pixel height of the frozen rows, measured down column 0, with the same zero cases.
        /// </summary>
        public int GetFrozenRowHeight()
        {
            if (this.worksheet == null)
                return 0;

            if (this.worksheet.FrozenRowCount == 0)
                return 0;

            return worksheetMeasurer.GetRangeRect(0, 0, 0, this.worksheet.FrozenRowCount - 1).Height;
        }

        /// <summary>
        /// Sets all nine cached layout values back to null together.
        /// </summary>
        private void ClearIntCache()
        {
            this.cachedFirstColumn = null;
            this.cachedFirstRow = null;
            this.cachedVisibleColumns = null;
            this.cachedVisibleRows = null;
            this.cachedEffectiveRowHeaderWidth = null;
            this.cachedGroupRowHeaderWidth = null;
            this.cachedGroupColumnHeaderHeight = null;
            this.cachedMaxRowOutlineLevel = null;
            this.cachedMaxColumnOutlineLevel = null;
        }

        /// <summary>
        /// True when the reference is a single cell or exactly matches the merged range containing
        /// its top-left cell. It is false for any other multi-cell reference, including one that
        /// covers only part of a merged range.
        /// </summary>
        private bool IsMergedCell(CellRef cell)
        {
            if (cell.IsPoint)
                return true;
            CellRange range = this.worksheet.GetMergedCell(this.worksheet.Cells[cell.Left,cell.Top]);
            if (range == null)
                return false;
            return (range.Left == cell.Left && range.Top == cell.Top && range.Right == cell.Right && range.Bottom == cell.Bottom);
        }

        /// <summary>
        /// Finds the column the selection's left edge moves to when it steps right toward the
        /// active column. The step goes to the next column after the left edge, or past the right
        /// edge of a merged block on the top row when it lands strictly inside one. -1 means no
        /// move: a single-cell or exact merged selection, a left edge already on the active column,
        /// or a result past it.
        /// </summary>
        private int GetColNextEdge(CellRef cellRef, Cell active)
        {
            if (IsMergedCell(cellRef) || cellRef.Left == active.Column)
                return -1;
            int noMergedStart = this.worksheet.Columns.GetNext(cellRef.Left);
            // Takes the merged ranges on the selection's top row that start at or right of its
            // left edge, sorted by left edge, and coalesces them into [left, right] pairs. A range
            // starting at or before the previous pair's right edge widens that pair.
            var merged = this.worksheet.MergedCells.Where((m) => { return (m.Top == cellRef.Top && cellRef.Left <= m.Left); }).OrderBy((m) => { return m.Left; });
            List<int> mergedEdges = new List<int>();
            foreach (CellRange range in merged)
            {
                if (mergedEdges.Count > 0 && range.Left <= mergedEdges[mergedEdges.Count - 1])
                    mergedEdges[mergedEdges.Count - 1] = Math.Max(mergedEdges[mergedEdges.Count - 1], range.Right);
                else
                {
                    mergedEdges.Add(range.Left);
                    mergedEdges.Add(range.Right);
                }
            }
            int nextEdge = noMergedStart;
            for (int i = 0; i < mergedEdges.Count; i += 2)
            {
                // Only a block that starts before the stepped column is jumped. With the left edge
                // at 2, merged columns 2 to 4 and the active column 8, the step lands on 3, inside
                // 2..4. The result is then the next column after 4, which is 5 when that column is
                // shown.
                if (mergedEdges[i] < nextEdge && nextEdge <= mergedEdges[i + 1])
                {
                    nextEdge = this.worksheet.Columns.GetNext(mergedEdges[i + 1]);
                    break;
                }
            }
            if (nextEdge > active.Column)
                return -1;
            return nextEdge;
        }

        /// <summary>
        /// Row counterpart of GetColNextEdge: moves the top edge down toward the active row, past
        /// merged blocks in the selection's left column.
        /// </summary>
        private int GetRowNextEdge(CellRef cellRef, Cell active)
        {
            if (IsMergedCell(cellRef) || cellRef.Top == active.Row)
                return -1;
            int noMergedStart = this.worksheet.Rows.GetNext(cellRef.Top);
            var merged = this.worksheet.MergedCells.Where((m) => { return (m.Left == cellRef.Left && cellRef.Top <= m.Top); }).OrderBy((m) => { return m.Top; });
            List<int> mergedEdges = new List<int>();
            foreach (CellRange range in merged)
            {
                if (mergedEdges.Count > 0 && range.Top <= mergedEdges[mergedEdges.Count - 1])
                    mergedEdges[mergedEdges.Count - 1] = Math.Max(mergedEdges[mergedEdges.Count - 1], range.Bottom);
                else
                {
                    mergedEdges.Add(range.Top);
                    mergedEdges.Add(range.Bottom);
                }
            }
            int nextEdge = noMergedStart;
            for (int i = 0; i < mergedEdges.Count; i += 2)
            {
                if (mergedEdges[i] < nextEdge && nextEdge <= mergedEdges[i + 1])
                {
                    nextEdge = this.worksheet.Rows.GetNext(mergedEdges[i + 1]);
                    break;
                }
            }
            if (nextEdge > active.Row)
                return -1;
            return nextEdge;
        }

        /// <summary>
        /// Mirror of GetColNextEdge for the right edge stepping left toward the active column.
        /// Pairs are kept as [right, left], sorted by right edge descending. A stepped column with
        /// left &lt;= column &lt; right jumps to the column before the block's left edge. The
        /// result is -1 when it would fall left of the active column, for a single-cell or exact
        /// merged selection, or when the selection already ends on the active column.
        /// </summary>
        private int GetColPrevEdge(CellRef cellRef, Cell active)
        {
            if (IsMergedCell(cellRef) || cellRef.Right == active.Column)
                return -1;
            int noMergedStart = this.worksheet.Columns.GetPrevious(cellRef.Right);
            var merged = this.worksheet.MergedCells.Where((m) => { return (m.Top == cellRef.Top && m.Right <= cellRef.Right); }).OrderByDescending((m) => { return m.Right; });
            List<int> mergedEdges = new List<int>();
            foreach (CellRange range in merged)
            {
                if (mergedEdges.Count > 0 && range.Right >= mergedEdges[mergedEdges.Count - 1])
                    mergedEdges[mergedEdges.Count - 1] = Math.Min(mergedEdges[mergedEdges.Count - 1], range.Left);
                else
                {
                    mergedEdges.Add(range.Right);
                    mergedEdges.Add(range.Left);
                }
            }
            int prevEdge = noMergedStart;
            for (int i = 0; i < mergedEdges.Count; i += 2)
            {
                if (mergedEdges[i + 1] <= prevEdge && prevEdge < mergedEdges[i])
                {
                    prevEdge = this.worksheet.Columns.GetPrevious(mergedEdges[i + 1]);
                    break;
                }
            }
            if (prevEdge < active.Column)
                return -1;
            return prevEdge;
        }

        /// <summary>
        /// Row counterpart of GetColPrevEdge: moves the bottom edge up toward the active row.
        /// </summary>
        private int GetRowPrevEdge(CellRef cellRef, Cell active)
        {
            if (IsMergedCell(cellRef) || cellRef.Bottom == active.Row)
                return -1;
            int noMergedStart = this.worksheet.Rows.GetPrevious(cellRef.Bottom);
            var merged = this.worksheet.MergedCells.Where((m) => { return (m.Left == cellRef.Left && m.Bottom <= cellRef.Bottom); }).OrderByDescending((m) => { return m.Bottom; });
            List<int> mergedEdges = new List<int>();
            foreach (CellRange range in merged)
            {
                if (mergedEdges.Count > 0 && range.Bottom >= mergedEdges[mergedEdges.Count - 1])
                    mergedEdges[mergedEdges.Count - 1] = Math.Min(range.Top, mergedEdges[mergedEdges.Count - 1]);
                else
                {
                    mergedEdges.Add(range.Bottom);
                    mergedEdges.Add(range.Top);
                }
            }
            int prevEdge = noMergedStart;
            for (int i = 0; i < mergedEdges.Count; i += 2)
            {
                if (mergedEdges[i + 1] <= prevEdge && prevEdge < mergedEdges[i])
                {
                    prevEdge = this.worksheet.Rows.GetPrevious(mergedEdges[i + 1]);
                    break;
                }
            }
            if (prevEdge < active.Row)
                return -1;
            return prevEdge;
        }

        /// <summary>
        /// Extends the selection one column to the left, then widens it over merged cells.
        /// </summary>
        private CellRef GetEffectiveColPrevSelection(CellRef cellRef)
        {
            int prev = this.worksheet.Columns.GetPrevious(cellRef.Left);
            return UnionMergedCells(prev, cellRef.Top, cellRef.Right, cellRef.Bottom);
        }

        /// <summary>
        /// Extends the selection one row up, then widens it over merged cells.
        /// </summary>
        private CellRef GetEffectiveRowPrevSelection(CellRef cellRef)
        {
            int prev = this.worksheet.Rows.GetPrevious(cellRef.Top);
            return UnionMergedCells(cellRef.Left, prev, cellRef.Right, cellRef.Bottom);
        }

        /// <summary>
        /// Extends the selection one column to the right, then widens it over merged cells.
        /// </summary>
        private CellRef GetEffectiveColNextSelection(CellRef cellRef)
        {
            int next = this.worksheet.Columns.GetNext(cellRef.Right);
            return UnionMergedCells(cellRef.Left, cellRef.Top, next, cellRef.Bottom);
        }

        /// <summary>
        /// Extends the selection one row down, then widens it over merged cells.
        /// </summary>
        private CellRef GetEffectiveRowNextSelection(CellRef cellRef)
        {
            int next = this.worksheet.Rows.GetNext(cellRef.Bottom);
            return UnionMergedCells(cellRef.Left, cellRef.Top, cellRef.Right, next);
        }

        /// <summary>
        /// Widens the selection over merged cells without stepping any edge.
        /// </summary>
        private CellRef GetEffectiveAnchorSelection(CellRef cellRef)
        { 
            return UnionMergedCells(cellRef.Left, cellRef.Top, cellRef.Right, cellRef.Bottom);
        }

        /// <summary>
        /// Widens the rectangle l, t, r, b to cover the merged ranges it touches. A range counts
        /// when its left or right column lies within the current horizontal bounds and its top or
        /// bottom row lies within the vertical bounds. The lambda reads the local bounds while
        /// Where is being enumerated, so each range is tested against the box as grown so far;
        /// ranges passed earlier are not tested again.
        /// </summary>
        public CellRef UnionMergedCells(int l, int t, int r, int b)
        {
            int left = l;
            int top = t;
            int right = r;
            int bottom = b;
            foreach (CellRange range in this.worksheet.MergedCells.Where((m) => { return ((left <= m.Left && m.Left <= right) || (left <= m.Right && m.Right <= right)) && ((top <= m.Top && m.Top <= bottom) || (top <= m.Bottom && m.Bottom <= bottom)); }))
            {
                left = Math.Min(left, range.Left);
                top = Math.Min(top, range.Top);
                right = Math.Max(right, range.Right);
                bottom = Math.Max(bottom, range.Bottom);
            }
            return new CellRef(left, top, right, bottom);
        }

        /// <summary>
        /// Converts to pixels using scroller and rounds to the nearest whole pixel.
        /// </summary>
        public int GetPixels(Measure measure)
        {
            // Math.Round rounds midpoints to even by default, so 12.5 becomes 12 and 13.5 becomes
            // 14.
            return (int)Math.Round(measure.ConvertTo(MeasureUnit.Pixel, this.scroller).Amount);
        }

    }
}
