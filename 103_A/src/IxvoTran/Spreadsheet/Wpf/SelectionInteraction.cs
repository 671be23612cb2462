/*
 * Concrete mouse selection that applies every change to View.Selection and treats a click on a
 * hyperlink cell as navigation. A press starts a one-second timer. If the pointer has not moved by
 * then, the tick marks the interaction as selecting, which stops the release from following a
 * hyperlink and stops GetCursorHint from showing the hyperlink cursor. A release with no drag and
 * no tick takes the cell under the pointer, moves to the top-left cell of its merged range, and
 * follows or reports its hyperlink. Any other release ends the selection.
 */
namespace IxvoTran.Spreadsheet.Wpf
{
    using IxvoTran.Spreadsheet.Wpf;
    using System;
    using System.Windows;
    using System.Windows.Input;

    internal class SelectionInteraction : SelectionBaseInteraction
    {
        private System.Windows.Threading.DispatcherTimer selectionTimer;

        protected internal SelectionInteraction(WorkbookView grid, WorksheetView gridView, IxvoTran.Spreadsheet.Wpf.Cell where) : base(grid, gridView, where)
        {
        }

        protected internal override void OnMouseDown(System.Windows.Point point, MouseButton button)
        {
            base.OnMouseDown(point, button);
            // The timer and the clearing of selected objects happen only when the base handling
            // left the interaction active.
            if (base.IsInteracting)
            {
                this.selectionTimer = new System.Windows.Threading.DispatcherTimer();
                this.selectionTimer.Interval = TimeSpan.FromSeconds(1.0);
                this.selectionTimer.Tick += new EventHandler(this.OnSelectionTimerTick);
                this.selectionTimer.Start();
                base.View.Selection.ClearObjects();
            }
        }

        private void OnSelectionTimerTick(object sender, EventArgs e)
        {
            // Fires once: the timer is stopped and dropped on the first tick.
            this.selectionTimer.Stop();
            this.selectionTimer = null;
            if (!base.IsSelecting && base.IsInteracting)
            {
                base.IsSelecting = true;
                // Refreshes the cursor at the press point so the hyperlink hint gives way once
                // selecting starts.
                base.View.UpdateInteractionCursor(base.MouseDownPosition);
            }
        }

        protected internal override void OnMouseUp(System.Windows.Point point, MouseButton button)
        {
            base.OnMouseUp(point, button);
            if (!base.IsSelecting)
            {
                IxvoTran.Spreadsheet.Wpf.Cell what = base.View.GetCellAt(point);
                if (what != null)
                {
                    IxvoTran.Spreadsheet.Wpf.CellRange range = base.Worksheet.GetMergedCell(what);
                    if (range != null)
                    {
                        // Any cell inside a merged range is redirected to the range's top-left
                        // cell, whose hyperlink is then used.
                        what = base.Worksheet.Cells[range.Left, range.Top];
                    }
                    if (what.Hyperlink != null)
                    {
                        if (what.Hyperlink.Type == HyperlinkType.CurrentWorkbook)
                        {
                            CellRef cellRef;
                            Worksheet worksheet = base.Worksheet;
                            // A target that is a named range is resolved through it; any other
                            // target is parsed as a cell reference.
                            if (worksheet.Workbook.NamedRanges.Contains(what.Hyperlink.Target))
                            {
                                cellRef = worksheet.Workbook.NamedRanges[what.Hyperlink.Target].CellRef;
                            }
                            else
                            {
                                cellRef = new CellRef(what.Hyperlink.Target);
                            }
                            // A sheet part in the reference switches to that worksheet. If the
                            // lookup gives null, navigation is skipped, but the click event below
                            // still fires.
                            if (!string.IsNullOrEmpty(cellRef.SheetRef))
                            {
                                worksheet = base.Worksheet.Workbook.Worksheets[cellRef.SheetRef];
                            }
                            if (worksheet != null)
                            {
                                base.View.ActiveWorksheet = worksheet;
                                base.View.Selection.Set(worksheet.CellRanges[cellRef]);
                                base.View.EnsureVisible(worksheet.Cells[cellRef.Left, cellRef.Top]);
                            }
                        }
                        // Raised for every hyperlink type, including ones not navigated here.
                        base.View.RaiseHyperlinkClicked(what);
                    }
                }
            }
            else
            {
                // A drag or a timer tick ends the selection instead of following links.
                base.View.Selection.EndSelection();
            }
        }

        protected internal override IxvoTran.Spreadsheet.Wpf.CursorHint GetCursorHint(System.Windows.Point point)
        {
            if (!base.IsSelecting)
            {
                IxvoTran.Spreadsheet.Wpf.Cell what = base.View.GetCellAt(point);
                if (what != null)
                {
                    IxvoTran.Spreadsheet.Wpf.CellRange range = base.Worksheet.GetMergedCell(what);
                    if (range != null)
                    {
                        what = base.Worksheet.Cells[range.Left, range.Top];
                    }
                    if (what.Hyperlink != null)
                    {
                        return IxvoTran.Spreadsheet.Wpf.CursorHint.Hyperlink;
                    }
                }
            }
            return base.GetCursorHint(point);
        }

        protected override void SelectAll(int ColCount, int RowCount)
        {
            base.View.Selection.SelectAll(ColCount, RowCount);
        }

        protected override void SetSelection(int FirstCol, int FirstRow, int LastCol, int LastRow)
        {
            base.View.UpdateCellSelection(FirstCol, FirstRow, LastCol, LastRow);
        }

        protected override void SetSelection(int FirstCol, int FirstRow, int LastCol, int LastRow, IxvoTran.Spreadsheet.Wpf.Cell ActiveCell)
        {
            // Sets the active cell and scrolls it into view before updating the range. The
            // four-argument overload leaves the active cell alone, so dragging keeps the original
            // anchor.
            base.View.SetActiveCellDirect(ActiveCell);
            base.View.EnsureVisible(ActiveCell);
            base.View.UpdateCellSelection(FirstCol, FirstRow, LastCol, LastRow);
        }

        protected override void SetSelection(IxvoTran.Spreadsheet.Wpf.Cell ActiveCell)
        {
            base.View.SetActiveCellDirect(ActiveCell);
            base.View.EnsureVisible(ActiveCell);
            base.View.UpdateCellSelection(ActiveCell);
        }

        protected override int[] GetSelectedRows()
        {
            return base.View.Selection.GetSelectedRows();
        }

        protected override int[] GetSelectedColumns()
        {
            return base.View.Selection.GetSelectedCols();
        }

        protected override IxvoTran.Spreadsheet.Wpf.Cell OriginCell
        {
            get
            {
                // The view's active cell is the anchor, so Shift-click and drag extend from it.
                return base.View.ActiveCell;
            }
        }

        protected override CellRef Selection
        {
            get
            {
                // Only the first range is reported, and it is read unguarded.
                return base.View.Selection.Ranges[0];
            }
        }
    }
}
