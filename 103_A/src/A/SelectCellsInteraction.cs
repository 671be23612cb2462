namespace A
{
    using IxvoTran.Spreadsheet.Wpf;
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Cell selection that also follows hyperlinks on a click without drag and starts a delayed
    /// selection after a long press.
    /// </summary>
    internal class SelectCellsInteraction : SelectCellsInteractionBase
    {
        private System.Windows.Threading.DispatcherTimer selectionTimer;

        protected internal SelectCellsInteraction(WorkbookView grid, IDK gridView, IxvoTran.Spreadsheet.Wpf.Cell where) : base(grid, gridView, where)
        {
        }

        protected internal override void DK(System.Windows.Point point, MouseButton button)
        {
            base.DK(point, button);
            if (base.IsInteracting)
            {
                // If the button is still held one second after the press with no drag, the timer
                // tick turns the press into a selection.
                this.selectionTimer = new System.Windows.Threading.DispatcherTimer();
                this.selectionTimer.Interval = TimeSpan.FromSeconds(1.0);
                this.selectionTimer.Tick += new EventHandler(this.OnSelectionTimerTick);
                this.selectionTimer.Start();
                base.View.Selection.ClearObjects();
            }
        }

        private void OnSelectionTimerTick(object sender, EventArgs e)
        {
            // One-shot timer: it is stopped and dropped on its first tick.
            this.selectionTimer.Stop();
            this.selectionTimer = null;
            if (!base.IsSelecting && base.IsInteracting)
            {
                base.IsSelecting = true;
                base.View.XV(base.MouseDownPosition);
            }
        }

        /// <summary>
        /// A release without dragging is treated as a click, which may follow a hyperlink; a
        /// release after dragging finishes the selection.
        /// </summary>
        protected internal override void XK(System.Windows.Point point, MouseButton button)
        {
            base.XK(point, button);
            if (!base.IsSelecting)
            {
                IxvoTran.Spreadsheet.Wpf.Cell what = base.View.GO(point);
                if (what != null)
                {
                    IxvoTran.Spreadsheet.Wpf.CellRange range = base.Worksheet.GetMergedCell(what);
                    if (range != null)
                    {
                        // A merged block keeps its hyperlink on its top-left cell, so a click
                        // anywhere in the block is redirected there.
                        what = base.Worksheet.Cells[range.Left, range.Top];
                    }
                    if (what.Hyperlink != null)
                    {
                        if (what.Hyperlink.Type == HyperlinkType.CurrentWorkbook)
                        {
                            CellRef cellRef;
                            Worksheet worksheet = base.Worksheet;
                            // The target is looked up as a named range first and parsed as a cell
                            // reference only when no such name exists.
                            if (worksheet.Workbook.NamedRanges.Contains(what.Hyperlink.Target))
                            {
                                cellRef = worksheet.Workbook.NamedRanges[what.Hyperlink.Target].CellRef;
                            }
                            else
                            {
                                cellRef = new CellRef(what.Hyperlink.Target);
                            }
                            if (!string.IsNullOrEmpty(cellRef.SheetRef))
                            {
                                // A reference naming a sheet switches to that sheet; if no such
                                // sheet exists the lookup gives null and the jump is skipped.
                                worksheet = base.Worksheet.Workbook.Worksheets[cellRef.SheetRef];
                            }
                            if (worksheet != null)
                            {
                                base.View.ActiveWorksheet = worksheet;
                                base.View.Selection.Set(worksheet.CellRanges[cellRef]);
                                base.View.EnsureVisible(worksheet.Cells[cellRef.Left, cellRef.Top]);
                            }
                        }
                        base.View.OD(what);
                    }
                }
            }
            else
            {
                base.View.Selection.EE();
            }
        }

        /// <summary>
        /// Shows the hyperlink cursor over linked cells only while not dragging out a selection.
        /// </summary>
        protected internal override IxvoTran.Spreadsheet.Wpf.CursorHint VK(System.Windows.Point point)
        {
            if (!base.IsSelecting)
            {
                IxvoTran.Spreadsheet.Wpf.Cell what = base.View.GO(point);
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
            return base.VK(point);
        }

        protected override void SelectAllCells(int ColCount, int RowCount)
        {
            base.View.Selection.SelectAll(ColCount, RowCount);
        }

        protected override void SelectRange(int FirstCol, int FirstRow, int LastCol, int LastRow)
        {
            base.View.DF(FirstCol, FirstRow, LastCol, LastRow);
        }

        protected override void SelectRange(int FirstCol, int FirstRow, int LastCol, int LastRow, IxvoTran.Spreadsheet.Wpf.Cell ActiveCell)
        {
            base.View.VF(ActiveCell);
            base.View.EnsureVisible(ActiveCell);
            base.View.DF(FirstCol, FirstRow, LastCol, LastRow);
        }

        protected override void SelectCell(IxvoTran.Spreadsheet.Wpf.Cell ActiveCell)
        {
            base.View.VF(ActiveCell);
            base.View.EnsureVisible(ActiveCell);
            base.View.DF(ActiveCell);
        }

        protected override int[] GetSelectedRows()
        {
            return base.View.Selection.BE();
        }

        protected override int[] GetSelectedColumns()
        {
            return base.View.Selection.OE();
        }

        protected override IxvoTran.Spreadsheet.Wpf.Cell OriginCell
        {
            get
            {
                return base.View.ActiveCell;
            }
        }

        protected override CellRef Selection
        {
            get
            {
                // The first range is taken as the primary selection.
                return base.View.Selection.Ranges[0];
            }
        }
    }
}
