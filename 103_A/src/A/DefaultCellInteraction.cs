/*
 * Handles mouse interaction on a worksheet view by routing the abstract selection hooks of
 * SelectionBaseInteraction to the view and its Selection object, following hyperlinks on click,
 * and switching the cursor over hyperlink cells. When a press leaves IsInteracting true, a
 * one-second DispatcherTimer starts. If no drag has begun by the time it fires, it starts a view
 * selection from the press position. Once IsSelecting is true, a click only raises the selection's
 * Changed notification and does not navigate. Otherwise the clicked cell's hyperlink is resolved
 * and the event is raised.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    // Represents default action within the Worksheet.
    class DefaultCellInteraction : SelectionBaseInteraction
    {
        #region Event listeners

        protected internal DefaultCellInteraction(WorkbookView workbookView, VDV view, Cell origin) : 
            base(workbookView, view, origin)
        {
        }

        #endregion Event listeners

        #region Interaction handlers

        protected internal override void MouseDown(Point position, MouseButton button)
        {
            // The base performs the press selection. For a non-left button or a null origin cell
            // it returns without doing anything.
            base.MouseDown(position, button);

            // start suspend delay
            if (this.IsInteracting)
            {
                // The previous timer is stopped before it is replaced, so a pending tick from an
                // earlier press cannot start a selection for this one.
                if (this.delayTimer != null)
                    this.delayTimer.Stop();
                this.delayTimer = new DispatcherTimer();
                this.delayTimer.Interval = TimeSpan.FromSeconds(1);
                this.delayTimer.Tick += this.OnDelayTimerTick;
                this.delayTimer.Start();

                View.Selection.ClearObjects();
            }
        }

        protected internal override void Click(Point position, MouseButton button)
        {
            base.Click(position, button);

            // IsSelecting is set by any mouse move or by the delay tick, so reaching the else
            // branch means the press turned into a drag selection.
            if (!this.IsSelecting)
            {
                // check if click is on a cell in order to navigate
                var cell = this.View.GetCellAtPos(position);
                if (cell != null)
                {
                    // Inside a merged range the hyperlink is read from its top-left cell. For
                    // example, a click on C5 inside merged B4:D6 reads B4.
                    var range = this.Worksheet.GetMergedCell(cell);
                    if (range != null)
                        cell = this.Worksheet.Cells[range.Left, range.Top];

                    // the cell has a hyperlink, so we need to navigate to it:
                    if (cell.Hyperlink != null)
                    {
                        // Only links into the current workbook navigate here. Other hyperlink
                        // types skip straight to raising the event.
                        if (cell.Hyperlink.Type == HyperlinkType.CurrentWorkbook)
                        {
                            CellRef destRange;
                            // The target is first tried as a workbook named range and otherwise
                            // parsed as a cell reference string.
                            if (this.Worksheet.Workbook.NamedRanges.Contains(cell.Hyperlink.Target))
                                destRange = this.Worksheet.Workbook.NamedRanges[cell.Hyperlink.Target].CellRef;
                            else
                                destRange = new CellRef(cell.Hyperlink.Target);

                            // A reference without a sheet part stays on the current worksheet. If
                            // the sheet lookup yields null, navigation is skipped but the event
                            // still fires.
                            Worksheet destWorksheet = this.Worksheet;
                            if (!string.IsNullOrEmpty(destRange.SheetRef))
                                destWorksheet = this.Worksheet.Workbook.Worksheets[destRange.SheetRef];

                            if (destWorksheet != null)
                            {
                                // The worksheet is activated before selecting so the selection and
                                // scrolling apply to the destination sheet.
                                View.ActiveWorksheet = destWorksheet;
                                View.Selection.Set(destWorksheet.CellRanges[destRange]);
                                View.EnsureVisible(destWorksheet.Cells[destRange.Left, destRange.Top]);
                            }
                        }

                        // fire hyperlink clicked event
                        this.View.RaiseOnHyperlinkClicked(cell);
                    }
                }
            }
            else
            {
                // Ending a drag publishes the selection built during the moves, which the
                // selection calls themselves do not raise here.
                this.View.Selection.RaiseChanged();
            }
        }

        /// <summary>
        /// Uses the same merged-cell lookup as Click, so the hyperlink cursor appears exactly where
        /// a click would navigate.
        /// </summary>
        protected internal override CursorHint GetCursorHint(Point position)
        {
            if (!this.IsSelecting)
            {
                // check if a hyperlink is being hovered, so the cursor needs to change:
                var cell = this.View.GetCellAtPos(position);
                if (cell != null)
                {
                    var range = this.Worksheet.GetMergedCell(cell);
                    if (range != null)
                        cell = this.Worksheet.Cells[range.Left, range.Top];

                    if (cell.Hyperlink != null)
                        return CursorHint.Hyperlink;
                }
            }

            return base.GetCursorHint(position);
        }

        #endregion Interaction handlers

        #region Private

        /// <summary>
        /// Non-null only while a press's one-second delay is pending. MouseDown sets it and the
        /// tick clears it.
        /// </summary>
        private DispatcherTimer delayTimer;


        protected override void SelectAll(int column, int row)
        {
            View.Selection.SelectAll(column, row);
        }

        protected override void SelectCellRange(int left, int top, int right, int bottom)
        {
            View.SelectCellRange(left, top, right, bottom);
        }

        /// <summary>
        /// The active cell is set and scrolled into view before the range is applied, so the range
        /// selection sees the new active cell.
        /// </summary>
        protected override void SelectCellRange(int left, int top, int right, int bottom, Cell newActiveCell)
        {
            View.SelectCell(newActiveCell);
            View.EnsureVisible(newActiveCell);
            View.SelectCellRange(left, top, right, bottom);
        }

        protected override void SelectCellRange(Cell newActiveCell)
        {
            View.SelectCell(newActiveCell);
            var scrolled = View.EnsureVisible(newActiveCell);
            View.SelectCellRange(newActiveCell);
        }

        protected override int[] GetSelectedColumns()
        {
            return View.Selection.GetSelectedColumns();
        }

        protected override int[] GetSelectedRows()
        {
            return View.Selection.GetSelectedRows();
        }

        /// <summary>
        /// The anchor for Shift-extension and dragging is the view's current active cell, not the
        /// cell under the press.
        /// </summary>
        protected override Cell OriginCell
        {
            get { return View.ActiveCell; }
        }

        /// <summary>
        /// Only the first range of a multi-range selection is exposed.
        /// </summary>
        protected override CellRef Selection
        {
            get { return this.View.Selection.Ranges[0]; }
        }

        #endregion Private

        #region Event handlers

        /// <summary>
        /// One-shot timer: it is stopped and dropped on its first tick. A selection starts only if
        /// no move has already begun one and the interaction is still active.
        /// </summary>
        private void OnDelayTimerTick(object sender, EventArgs e)
        {
            this.delayTimer.Stop();
            this.delayTimer = null;

            if (!this.IsSelecting && this.IsInteracting)
            {
                this.IsSelecting = true;
                View.StartSelection(this.MouseDownPosition);
            }
        }

        #endregion


    }
}
