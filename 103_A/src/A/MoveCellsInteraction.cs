/*
 * Drags the selected block of cells to a new place on the worksheet. The constructor records where
 * the grabbed cell sits inside the selection and how large the selection is. Each mouse move
 * stores the hovered cell as the target, and the CellRef property turns target minus offset into a
 * destination block kept inside the sheet. On release the selection jumps to that block, and when
 * the K check on source and target passes, the range is moved inside the command from QT.
 * Cancelling only removes the ghost.
 */
using System;

namespace A
{
    using IxvoTran.Spreadsheet.Wpf;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using IxvoTran.Common.Wpf.Extensions;

    internal class MoveCellsInteraction : VWA
    {
        protected internal MoveCellsInteraction(WorkbookView view, WorksheetViewControl fragment, Cell cell) : base(view, fragment) 
        {
            if (cell == null)
                throw new ArgumentNullException(ERZ.U(13789));

            // adjust with refs
            var sel = view.Selection;
            // A grab point outside the selection is pulled to the nearest edge cell, so the
            // offsets below stay between 0 and width-1; with columns 2..5 selected, a grab at
            // column 7 becomes column 5.
            if (!sel.Contains(cell.Column, cell.Row)) {
                var worksheet = fragment.Worksheet;
                int col = cell.Column;
                int row = cell.Row;

                if (col < sel.Left)
                    col = sel.Left;
                if (col > sel.Right)
                    col = sel.Right;
                if (row < sel.Top)
                    row = sel.Top;
                if (row > sel.Bottom)
                    row = sel.Bottom;

                cell = worksheet.Cells[col, row];
            }

            // Offset of the grabbed cell inside the block: if Left is 2 and the cell is in column
            // 4, fromCol is 2, so the block's left edge always trails the pointer by two columns.
            fromCol = cell.Column - sel.Left;
            fromRow = cell.Row - sel.Top;
            fragWidth = sel.Right - sel.Left + 1;
            fragHeight = sel.Bottom - sel.Top + 1;
            toCol = cell.Column;
            toRow = cell.Row;

            // remember the cell the drag started from
            originCol = toCol;
            // Origin stays fixed while toCol/toRow follow the mouse, so BZ can rebuild the source
            // block after the drag.
            originRow = toRow;
        }
     
        protected internal override void UZ(Point location, MouseButton button) {
            // allow only standard drag
            if (button != MouseButton.Left)
                return;

            // process starting notification
            base.UZ(location, button);

            // update internal state for a similar effect of RZ
            UpdateGhost(location);
        }
        
        protected internal override void RZ(Point location) {
            base.RZ(location);

            // mouse cell
            var cell = View.MO(location);
            // Only the target cell is stored here; the destination block is derived later from it
            // and the offsets.
            toCol = cell.Column;
            toRow = cell.Row;

            UpdateGhost(location);
        }

        protected internal override void BZ(Point location, MouseButton button) {
            base.BZ(location, button);

            // compute new destination area
            var selRef = this.CellRef;

            var sel = View.Selection;
            // The selection moves to the target before the move, which is why the failure path
            // resets it to the source block.
            sel.Set(selRef.Left, selRef.Top, selRef.Right, selRef.Bottom);

            // the area of the original fragment
            var sourceRef = new CellRef(
                originCol - fromCol, originRow - fromRow,
                originCol - fromCol + fragWidth - 1, originRow - fromRow + fragHeight - 1             
            );

            // if target is different from original fragment
            if (CellRef.K (sourceRef, selRef))
            {
                // do not notify about any grid changes
                Worksheet.BeginInit ();
                using (var cmd = Worksheet.QT())
                {
                    try
                    {
                        // perform the actual move
                        var success = Worksheet.CellRanges[sourceRef.Left, sourceRef.Top, sourceRef.Right, sourceRef.Bottom].MoveTo(
                            Worksheet.Cells[selRef.Left, selRef.Top]
                        );
                    }
                    catch
                    {
                        // Any exception from the move is swallowed: the command is undone and the
                        // old selection restored.
                        cmd?.Undo();
                        sel.Set(sourceRef.Left, sourceRef.Top, sourceRef.Right, sourceRef.Bottom);
                    }
                }
                // EndInit runs even when the move failed, pairing with BeginInit above.
                Worksheet.EndInit();
            }

            // removed ghost
            View.WU();
        }

        protected internal override void SZ() {
            base.SZ();

            // removed ghost
            View.WU();
        }

        private void UpdateGhost(Point location) {
            // ignore any changes if appropriate
            if (!IsInteracting) {
                // The ghost is hidden instead of moved while no interaction runs or the pointer is
                // outside every fragment.
                View.WU();
                return;
            }

            // detect a view that is being manipulated
            var fragment = View.RR (location);
            if ((object)fragment == null) {
                View.WU();
                return;
            }

            // relocate the ghost
            View.EU(this.CellRef);
        }

        protected internal override CursorHint HZ(Point location) {
            return CursorHint.Move;
        }

        CellRef CellRef {
            get {
                // ensure we do not fall below the sheet
                int newCol = toCol - fromCol;
                // Left and top are clamped first: toCol 1 with fromCol 3 gives -2, clamped to 0.
                if (newCol < 0)
                    newCol = 0;
                int newRow = toRow - fromRow;
                if (newRow < 0)
                    newRow = 0;

                // ensure we do not go beyond the sheet
                int oldCol = newCol + fragWidth - 1;
                // When the right edge passes MCA.O - 1, the block is shifted left to keep its
                // width: width 4 with MCA.O 10 and newCol 8 gives edge 11, so the block becomes
                // columns 6..9.
                if (oldCol > MCA.O - 1) {
                    oldCol = MCA.O - 1;
                    newCol = oldCol - fragWidth + 1;
                }
                int oldRow = newRow + fragHeight - 1;
                if (oldRow > MCA.J - 1) {
                    oldRow = MCA.J - 1;
                    newRow = oldRow - fragHeight + 1;
                }

                return new CellRef(newCol, newRow, oldCol, oldRow);
            }
        }

        int fromCol, fromRow;
        int toCol, toRow;
        int fragWidth, fragHeight;

        int originCol, originRow;
    }

}
