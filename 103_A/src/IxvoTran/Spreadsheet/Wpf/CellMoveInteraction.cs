/*
 * Lets the user drag the selected block of cells to a new place on the worksheet. The constructor
 * records where inside the selection the drag began and the block's size. Mouse moves track the
 * nearest cell and show an indicator for the target block. On release the target is selected and,
 * when it differs from the source, the cells are moved there as one tracked change. If the move
 * throws, the change is undone and the old selection restored.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class CellMoveInteraction : Interaction
    {
        /// <summary>
        /// Position of the grab cell relative to the selection's top-left cell. It stays constant,
        /// so the block follows the pointer by the same cell it was picked up at.
        /// </summary>
        int offsetColumn;
        int offsetRow;
        /// <summary>
        /// Size of the dragged block, fixed at construction.
        /// </summary>
        int columnCount;
        int rowCount;
        /// <summary>
        /// Cell nearest the pointer, updated on every move. startColumn and startRow keep the grab
        /// cell so the source block can be rebuilt on release.
        /// </summary>
        int currentColumn;
        int currentRow;
        int startColumn;
        int startRow;

        protected internal CellMoveInteraction(WorkbookView workbookView, WorksheetView view, Cell start)
          : base(workbookView, view)
        {
            if (start == null)
                throw new ArgumentNullException();

            // A grab cell outside the selection is clamped to the nearest cell on the selection's
            // edge, so the offsets below always fall inside the block.
            Selection selection = workbookView.Selection;
            if (!selection.Contains(start.Column, start.Row))
            {
                Worksheet worksheet = view.Worksheet;
                int column = start.Column;
                int row = start.Row;
                if (column < selection.Left)
                    column = selection.Left;
                if (column > selection.Right)
                    column = selection.Right;
                if (row < selection.Top)
                    row = selection.Top;
                if (row > selection.Bottom)
                    row = selection.Bottom;
                start = worksheet.Cells[column, row];
            }

            // Example: a selection spanning columns 2 to 4 and rows 5 to 6, grabbed at (3, 6),
            // gives offsets 1 and 1 and a block 3 columns by 2 rows.
            this.offsetColumn = start.Column - selection.Left;
            this.offsetRow = start.Row - selection.Top;
            this.columnCount = selection.Right - selection.Left + 1;
            this.rowCount = selection.Bottom - selection.Top + 1;
            this.currentColumn = start.Column;
            this.currentRow = start.Row;
            this.startColumn = this.currentColumn;
            this.startRow = this.currentRow;
        }

        protected internal override void OnMouseDown(Point mousePoint, MouseButton button)
        {
            // Only the left button starts the drag; other buttons return before the base class
            // sees them.
            if (button != MouseButton.Left)
                return;

            base.OnMouseDown(mousePoint, button);
            this.UpdateMoveIndicator(mousePoint);
        }

        protected internal override void OnMouseMove(Point mousePoint)
        {
            base.OnMouseMove(mousePoint);
            // Current is recomputed from this cell and the fixed offsets.
            Cell nearestCellAt = this.View.GetNearestCellAt(mousePoint);
            this.currentColumn = nearestCellAt.Column;
            this.currentRow = nearestCellAt.Row;
            this.UpdateMoveIndicator(mousePoint);
        }

        protected internal override void OnMouseUp(Point mousePoint, MouseButton button)
        {
            base.OnMouseUp(mousePoint, button);
            CellRef current = this.Current;
            // The selection moves to the target block before the data move; the catch below puts
            // it back if the move fails.
            this.View.Selection.Set(current.Left, current.Top, current.Right, current.Bottom);
            // The source block is rebuilt from the grab cell and offsets, which gives the
            // selection as it was at construction.
            CellRef cellRef = new CellRef(this.startColumn - offsetColumn, this.startRow - offsetRow, this.startColumn - offsetColumn + columnCount - 1, this.startRow - offsetRow + rowCount - 1);
            if (cellRef != current)
            {
                // The move is bracketed by BeginInit and EndInit and grouped by TrackChanges. On
                // any exception the recorded changes are undone, the selection returns to the
                // source block, and the exception is not rethrown.
                this.Worksheet.BeginInit();
                using (TrackChangesCommand trackChangesCommand = this.Worksheet.TrackChanges())
                {
                    try
                    {
                        this.Worksheet.CellRanges[cellRef.Left, cellRef.Top, cellRef.Right, cellRef.Bottom].MoveTo(this.Worksheet.Cells[current.Left, current.Top]);
                    }
                    catch
                    {
                        if (trackChangesCommand != null)
                            trackChangesCommand.Undo();
                        this.View.Selection.Set(cellRef.Left, cellRef.Top, cellRef.Right, cellRef.Bottom);
                    }
                }
                this.Worksheet.EndInit();
            }
            this.View.HideCellMoveIndicator();
        }

        protected internal override void OnCancel()
        {
            // Only hides the indicator here; no cells are moved.
            base.OnCancel();
            this.View.HideCellMoveIndicator();
        }

        private void UpdateMoveIndicator(Point mousePoint)
        {
            // The indicator shows only while interacting and while the pointer is over a view.
            if (!this.IsInteracting)
            {
                this.View.HideCellMoveIndicator();
            }
            else
            {
                if (this.View.GetViewAt(mousePoint) == null)
                {
                    this.View.HideCellMoveIndicator();
                }
                else
                {
                    CellRef currentSel = this.Current;
                    this.View.ShowCellMoveIndicator(currentSel);
                }
            }
        }

        protected internal override CursorHint GetCursorHint(Point mousePoint)
        {
            // The move cursor is shown wherever the pointer is during the drag.
            return CursorHint.Move;
        }

        /// <summary>
        /// Target block: the pointer cell minus the grab offsets, clamped at 0. Example: pointer
        /// (0, 0) with offsets 1 and 1 gives x = -1, which becomes 0. Near the far edge the block
        /// is shifted back to keep its size: with 3 columns and a computed start of
        /// Constants.MaxColumn - 2, x2 would be MaxColumn, so it is capped at MaxColumn - 1 and the
        /// start moves to MaxColumn - 3.
        /// </summary>
        private CellRef Current
        {
            get
            {
                int x = this.currentColumn - offsetColumn;
                if (x < 0)
                    x = 0;
                int y = this.currentRow - offsetRow;
                if (y < 0)
                    y = 0;
                int x2 = x + columnCount - 1;
                if (x2 > Constants.MaxColumn - 1)
                {
                    x2 = Constants.MaxColumn - 1;
                    x = x2 - columnCount + 1;
                }
                int y2 = y + rowCount - 1;
                if (y2 > Constants.MaxRow - 1)
                {
                    y2 = Constants.MaxRow - 1;
                    y = y2 - rowCount + 1;
                }
                return new CellRef(x, y, x2, y2);
            }
        }
    }
}
