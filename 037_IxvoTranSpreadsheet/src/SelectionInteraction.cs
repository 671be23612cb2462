/*
 * Applies selection gestures to the view's selection and adds click handling for hyperlinks, with
 * the view's active cell as the origin. On a press it starts a one-second timer, clears selected
 * objects, and drops the old cell selection unless Ctrl is held or everything is being selected. A
 * release that comes with no drag and before the timer fires counts as a click, so a hyperlink
 * under the pointer is followed and reported. Every release, like a cancel, then ends the
 * selection and raises the change event.
 */
using System.Windows.Forms;
using System.Drawing;
using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Represents selection interaction.
	/// </summary>
	internal class SelectionInteraction : SelectionBaseInteraction
	{
		/// <summary>
		/// Constructs a SelectionInteraction instance
		/// that is bound to a specified grid view.
		/// </summary>
		/// <param name="view">The grid view the new interaction belongs to.</param>
		/// <param name="cell">The initially selected cell</param>
		protected internal SelectionInteraction(GridView view, Cell cell)
            : base(view, cell)
		{
		}

		/// <summary>
		/// Created on each press that leaves the interaction active, and disposed on its first
		/// tick.
		/// </summary>
		Timer selectTimer;

		/// <summary>
		/// Starts the interaction.
		/// </summary>
		/// <param name="location">Interaction initialization location.</param>
		/// <param name="button">Specifies which mouse button was pressed.</param>
		protected internal override void OnMouseDown(
			Point location,
			MouseButtons button)
		{
			base.OnMouseDown(location, button);

			// The timer and clearing run only if the base handler left the interaction active.
			if (this.IsInteracting)
			{
				selectTimer = new Timer();
				selectTimer.Interval = 1000;
				selectTimer.Tick += new EventHandler(SelectTimerTick);
				selectTimer.Start();

				View.Selection.ClearObjects();

				if ((Control.ModifierKeys & Keys.Control) != Keys.Control &&
                    !this.IsSelectingAll)
				{
					View.Selection.ClearInternal();
				}
			}
		}

		/// <summary>
		/// After one second of holding without a drag, this switches into selecting so the release
		/// is no longer taken as a hyperlink click, and it refreshes the cursor at the press point.
		/// </summary>
		void SelectTimerTick(object sender, EventArgs e)
		{
			selectTimer.Enabled = false;
			selectTimer.Dispose();
			selectTimer = null;
			
			if (!this.IsSelecting && this.IsInteracting)
			{
				this.IsSelecting = true;
				View.UpdateInteractionCursor(MouseDownPosition);
			}
		}

		/// <summary>
		/// Ends the interaction if it's active.
		/// </summary>
		/// <param name="location">Interaction ending location.</param>
		/// <param name="button">Specifies which mouse button was released.</param>
		protected internal override void OnMouseUp(
			Point location,
			MouseButtons button)
		{
			base.OnMouseUp(location, button);

            // Only a plain click follows hyperlinks. A merged cell is resolved to its top-left
            // cell, whose hyperlink is used.
            if (!IsSelecting)
            {
                Cell cell = View.GetCellAt(location);
                if (cell != null)
                {
                    CellRange cr = Worksheet.GetMergedCell(cell);
                    if (cr != null)
                        cell = Worksheet.Cells[cr.Left, cr.Top];

                    if (cell.Hyperlink != null)
                    {
                        if (cell.Hyperlink.Type == HyperlinkType.CurrentWorkbook)
                        {
                            CellRef cellRef;
                            // A target that names a workbook range resolves through it, and any
                            // other target is parsed as a cell reference. A sheet name in the
                            // reference picks the destination sheet, which the view is asked to
                            // show if it is not the current one.
                            if (Worksheet.Workbook.NamedRanges.Contains(cell.Hyperlink.Target))
                                cellRef = Worksheet.Workbook.NamedRanges[cell.Hyperlink.Target].CellRef;
                            else cellRef = new CellRef(cell.Hyperlink.Target);

                            Worksheet dstSheet = Worksheet;
                            if (!String.IsNullOrEmpty(cellRef.SheetRef))
                                dstSheet = Worksheet.Workbook.Worksheets[cellRef.SheetRef];
                            if (dstSheet != null)
                            {
                                if (dstSheet != Worksheet)
                                    View.RaiseRequestWorksheet(dstSheet);

                                var cellranges = dstSheet.CellRanges;
                                var cellRanges = cellranges[cellRef];
                                // Selects the target range and scrolls its top-left cell into
                                // view; this is skipped when no destination sheet is resolved.
                                View.Selection.Set(cellRanges);

                                var cells = dstSheet.Cells;
                                var cell1 = cells[cellRef.Left, cellRef.Top];
                                View.EnsureVisible(cell1);
                            }
                        }

                        // Raised for every hyperlink type, after any in-workbook navigation.
                        View.RaiseHyperlinkClicked(cell);
                    }
                }
            }

			View.Selection.EndSelection();
			View.RaiseCellSelectionChanged();
		}

		/// <summary>
		/// Aborts the interaction if it's active.
		/// </summary>
		protected internal override void CancelInteraction()
		{
			View.Selection.EndSelection();
			View.RaiseCellSelectionChanged();
		}

		protected internal override CursorHint DecideCursor(Point location)
		{
            // The hyperlink cursor shows only while not selecting, over a linked cell resolved the
            // same way through merged ranges.
            if (!IsSelecting)
            {
                Cell cell = View.GetCellAt(location);
                if (cell != null)
                {
                    CellRange cr = Worksheet.GetMergedCell(cell);
                    if (cr != null)
                        cell = Worksheet.Cells[cr.Left, cr.Top];

                    if (cell.Hyperlink != null)
                        return CursorHint.Hyperlink;
                }
            }

			return base.DecideCursor(location);
		}

        protected override void SelectAll(int columns, int rows)
        {
            View.Selection.SelectAll(columns, rows);
        }

        protected override void SetSelection(int left, int top, int right, int bottom)
        {
            View.UpdateCellSelection(left, top, right, bottom);
        }

        protected override void SetSelection(int left, int top, int right, int bottom, Cell cell)
        {
            // The active cell is set and scrolled into view before the range is updated.
            View.SetActiveCellDirect(cell);
            View.EnsureVisible(cell);
            View.UpdateCellSelection(left, top, right, bottom);
        }

        protected override void SetSelection(Cell cell)
        {
            View.SetActiveCellDirect(cell);
            View.EnsureVisible(cell);
            View.UpdateCellSelection(cell);
        }

        protected override int[] GetSelectedRows()
        {
            return View.Selection.GetSelectedRows();
        }

        protected override int[] GetSelectedColumns()
        {
            return View.Selection.GetSelectedCols();
        }

        protected override Cell OriginCell
        {
            // Shift extension and drags start from the view's active cell.
            get{ return View.ActiveCell; }
        }
	}
}
