/*
 * Implements mouse-driven selection shared by worksheet interactions. Where the press lands
 * decides what is selected: the header corner, the row-header strip, the column-header strip or
 * the cells. Shift extends the selection from OriginCell. Later moves grow it either as a cell
 * rectangle, widened to cover merged ranges at both ends, or as whole columns or rows. Subclasses
 * supply the actual selection calls, the anchor and the current selection through the abstract
 * members. The flags set on press choose the move branch and decide drag and autoscroll
 * availability. mouseMoveOldCell lets moves skip work while the pointer stays in one cell.
 */
using System;
using System.Windows;
using System.Windows.Input;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    // Represents default action within the Worksheet.
    internal abstract class SelectionBaseInteraction : RKV
    {
        protected SelectionBaseInteraction(WorkbookView workbookView, VDV view, Cell origin) : 
            base(workbookView, view)
        {
            this.mouseDownCell = origin;
        }

        #region Event listeners

        protected internal override void MouseDown(Point position, MouseButton button)
        {
            // Without a press cell or with a non-left button, nothing is done, not even the base
            // handling, and the flags from the previous press remain.
            if(this.mouseDownCell == null || button != MouseButton.Left)
                return;

            base.MouseDown(position, button);

            this.isSelecting = false;
            this.mouseDownPosition = position;
            // The anchor is read before this press changes the selection, so Shift extends from
            // the previous active cell.
            var initialCell = this.OriginCell;

            // Equality means Shift counts only when it is the sole modifier. Shift together with
            // Ctrl does not extend.
            bool shiftPressed = Keyboard.Modifiers == ModifierKeys.Shift;
            this.isSelectingColumns = false;
            this.isSelectingRows = false;

            // A press inside both header strips selects everything and sets both flags. MouseMove
            // then does nothing, because its whole-row or whole-column branch needs exactly one
            // flag.
            if(position.X <= this.WorksheetView.RowHeaderWidth &&
               position.Y <= this.WorksheetView.ColumnHeaderHeight)
            {
                this.SelectAll(Constants.MaxColumn, Constants.MaxRow);
                this.isSelectingColumns = true;
                this.isSelectingRows = true;
            }
            else if(position.X <= this.WorksheetView.RowHeaderWidth)
            {
                // Elements 0 and 1 are read as the bounds the anchor row must lie within. For
                // example, with rows 3..7 selected and the anchor on row 5, a Shift-press on row
                // 10 selects rows 5..10 across all columns.
                var selectedRows = this.GetSelectedRows();

                if (shiftPressed && selectedRows != null &&
                    initialCell.Row >= selectedRows[0] && initialCell.Row <= selectedRows[1])
                    this.SelectCellRange
                        (
                            0, initialCell.Row,
                            Constants.MaxColumn - 1, this.mouseDownCell.Row
                        );
                else
                    this.SelectCellRange
                        (
                            0, this.mouseDownCell.Row,
                            Constants.MaxColumn - 1, this.mouseDownCell.Row,
                            this.mouseDownCell
                        );

                // A row-header press sets isSelectingColumns. This disables drag and makes moves
                // take the row branch below.
                this.isSelectingColumns = true;
            }
            else if(position.Y <= this.WorksheetView.ColumnHeaderHeight)
            {
                // Mirrors the row-header case with columns. The Shift-extension applies only when
                // the anchor column lies within elements 0 and 1.
                var selectedColumns = this.GetSelectedColumns();

                if (shiftPressed && selectedColumns != null &&
                    initialCell.Column >= selectedColumns[0] && initialCell.Column <= selectedColumns[1])
                    this.SelectCellRange
                        (
                            initialCell.Column, 0,
                            this.mouseDownCell.Column, Constants.MaxRow - 1
                        );
                else
                    this.SelectCellRange
                        (
                            this.mouseDownCell.Column, 0,
                            this.mouseDownCell.Column, Constants.MaxRow - 1,
                            this.mouseDownCell
                        );

                // A column-header press sets isSelectingRows. This disables autoscroll and makes
                // moves take the column branch below.
                this.isSelectingRows = true;
            }
            else
            {
                if (shiftPressed)
                {
                    // The reference runs from the anchor to the pressed cell in that corner order,
                    // without sorting.
                    var selectedRange = this.WorksheetView.Worksheet.MakeReference
                        (initialCell.Column, initialCell.Row,
                                     this.mouseDownCell.Column, this.mouseDownCell.Row);

                    this.SelectCellRange(selectedRange);
                }
                else
                {
                    this.SelectCellRange(this.mouseDownCell);
                }

            }
        }

        protected internal override void MouseMove(Point position)
        {
            base.MouseMove(position);

            // Only a move to exactly the press point is ignored. Any other move turns the press
            // into a selection.
            if (Math.Abs(this.mouseDownPosition.X - position.X) == 0 &&
                Math.Abs(this.mouseDownPosition.Y - position.Y) == 0)
                return;

            // Setting this makes a later Click raise the selection's Changed notification instead
            // of navigating, and stops the delay tick from starting another selection.
            this.isSelecting = true;
            var mouseMoveCell = View.GetCellFromClientPosition(position);
            var initialCell = this.OriginCell;
            
            if (!this.SelectingWhole)
            {
                // The range is rebuilt only when the pointer is over a cell that differs from the
                // last one seen.
                if (mouseMoveCell != null &&
                    mouseMoveCell != this.mouseMoveOldCell)
                {
                    // The corners are sorted. For example, anchor (column 2, row 4) and pointer
                    // (0, 1) give columns 0..2 and rows 1..4.
                    int column1 = Math.Min(initialCell.Column, mouseMoveCell.Column);
                    int row1 = Math.Min(initialCell.Row, mouseMoveCell.Row);
                    int column2 = Math.Max(initialCell.Column, mouseMoveCell.Column);
                    int row2 = Math.Max(initialCell.Row, mouseMoveCell.Row);

                    // Only the merged ranges containing the anchor or the pointer cell widen the
                    // rectangle. Merged cells elsewhere inside it are not considered.
                    CellRange originCellMergedRange = this.Worksheet.GetMergedCell(initialCell);
                    if (originCellMergedRange != null)
                    {
                        column1 = Math.Min(column1, originCellMergedRange.Left);
                        row1 = Math.Min(row1, originCellMergedRange.Top);
                        column2 = Math.Max(column2, originCellMergedRange.Right);
                        row2 = Math.Max(row2, originCellMergedRange.Bottom);
                    }
                    CellRange mouseOverCellMergedRange = this.Worksheet.GetMergedCell(mouseMoveCell);
                    if (mouseOverCellMergedRange != null)
                    {
                        column1 = Math.Min(column1, mouseOverCellMergedRange.Left);
                        row1 = Math.Min(row1, mouseOverCellMergedRange.Top);
                        column2 = Math.Max(column2, mouseOverCellMergedRange.Right);
                        row2 = Math.Max(row2, mouseOverCellMergedRange.Bottom);
                    }

                    this.SelectCellRange(column1, row1, column2, row2);
                }
            }
            // full rows / columns are being selected:
            else if (!this.isSelectingColumns || !this.isSelectingRows)  
            {
                var selectedRange = this.Selection;
                
                // when range is being selected by column headers:
                if (this.isSelectingRows)
                {
                    // The target column comes from the pointer's X and is clamped at 0.
                    int selectingToColumn = Math.Max(0, this.View.ScreenPos2Cell(position.X));

                    // Until a previous move has recorded a cell, mouseMoveOldCell is null and no
                    // update happens.
                    if (this.mouseMoveOldCell != null && selectingToColumn != this.mouseMoveOldCell.Column)
                    {
                        int originColumn = initialCell.Column;
                        if (originColumn <= selectingToColumn)
                        {
                            this.SelectCellRange
                                (
                                    originColumn, 0,
                                    selectingToColumn, Constants.MaxRow - 1
                                );
                        }
                        else
                        {
                            // The corners are passed as given with left greater than right, so the
                            // subclass receives them unsorted.
                            this.SelectCellRange
                                (
                                    selectingToColumn, Constants.MaxRow - 1,
                                    originColumn, 0
                                );
                        }
                    }
                }
                // when range is being selected by row headers:
                else
                {
                    // The target row comes from the pointer's Y and is clamped at 0.
                    int selectingToRow = Math.Max(0, this.View.ScreenPos2Row(position.Y));

                    if (this.mouseMoveOldCell != null && selectingToRow != this.mouseMoveOldCell.Row)
                    {
                        int originRow = initialCell.Row;
                        if (originRow <= selectingToRow)
                            this.SelectCellRange
                                (
                                    0, originRow,
                                    Constants.MaxColumn - 1, selectingToRow
                                );
                        else
                            this.SelectCellRange
                                (
                                    Constants.MaxColumn - 1, selectingToRow,
                                    0, originRow
                                );
                    }
                }
            }

            // The cell is recorded even when it is null, so returning to a cell after leaving the
            // grid counts as a change.
            this.mouseMoveOldCell = mouseMoveCell;
        }

        #endregion Event listeners

        #region Hit tests

        // Check if drag and drop operation is available.
        internal override bool CanDrag()
        {
            // Drag is unavailable after a press in the row-header strip or the header corner.
            return !this.isSelectingColumns;
        }

        // Check if autoscrolling with mouse is posible.
        internal override bool CanAutoscroll()
        {
            // Autoscroll is unavailable after a press in the column-header strip or the header
            // corner.
            return !this.isSelectingRows;
        }

        #endregion Hit tests

        #region Private

        /// <summary>
        /// Fixed at construction and used as the press target in every MouseDown.
        /// </summary>
        private Cell mouseDownCell;
        private Cell mouseMoveOldCell;
        private Point mouseDownPosition;
        private bool isSelecting;
        private bool isSelectingColumns;
        private bool isSelectingRows;

        /// <summary>
        /// True after any header press, and selects the whole-row or whole-column handling in
        /// MouseMove.
        /// </summary>
        private bool SelectingWhole => isSelectingRows || isSelectingColumns;

        /// <summary>
        /// Forwards the reference's corners unchanged to the four-coordinate overload.
        /// </summary>
        protected virtual void SelectCellRange(CellRef selectedRange)
        {
            SelectCellRange(selectedRange.Left, selectedRange.Top, selectedRange.Right, selectedRange.Bottom);
        }

        /// <summary>
        /// Settable so a subclass can enter selection mode on its own, such as after a press delay.
        /// </summary>
        protected bool IsSelecting
        {
            get { return this.isSelecting; }
            set { this.isSelecting = value; }
        }

        protected Point MouseDownPosition
        {
            get { return this.mouseDownPosition; }
        }
        #endregion Private

        #region Implementation for the worksheet specific functionality

        protected abstract void SelectAll(int column, int row);
        protected abstract void SelectCellRange(int left, int top, int right, int bottom);
        protected abstract void SelectCellRange(int left, int top, int right, int bottom, Cell newActiveCell);
        protected abstract void SelectCellRange(Cell singleSelectedCell);
        protected abstract int[] GetSelectedColumns();
        protected abstract int[] GetSelectedRows();
        /// <summary>
        /// The anchor cell that Shift-presses and drags extend from.
        /// </summary>
        protected abstract Cell OriginCell { get; }
        protected abstract CellRef Selection { get; }

        #endregion Implementation for the worksheet specific functionality

    }
}
