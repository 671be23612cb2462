/*
 * Drives a selection gesture that edits the worksheet view's in-place range instead of the
 * ordinary selection, with each override passing a CellRef and an origin or current cell to
 * SetInplaceRange.
 */
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf;

internal class InplaceRangeSelectionInteraction : SelectionBaseInteraction
{
    protected internal InplaceRangeSelectionInteraction(WorkbookView owner, WorksheetView view, Cell originCell)
        : base(owner, view, originCell)
    {
    }

    protected override void SelectAll(int columns, int rows)
    {
        // Covers columns 0 to columns - 1 and rows 0 to rows - 1, giving 0,0,9,19 for 10 columns
        // and 20 rows.
        View.SetInplaceRange(new CellRef(0, 0, columns - 1, rows - 1), OriginCell);
    }

    protected override void SetSelection(int left, int top, int right, int bottom)
    {
        View.SetInplaceRange(new CellRef(left, top, right, bottom), OriginCell);
    }

    protected override void SetSelection(int left, int top, int right, int bottom, Cell cell)
    {
        View.SetInplaceRange(new CellRef(left, top, right, bottom), cell);
        View.EnsureVisible(cell);
    }

    protected override void SetSelection(Cell cell)
    {
        View.SetInplaceRange(cell.CellRef, cell);
        View.EnsureVisible(cell);
    }

    /// <summary>
    /// No whole rows or columns are reported for an in-place range, so both methods return null.
    /// </summary>
    protected override int[] GetSelectedRows()
    {
        return null;
    }

    protected override int[] GetSelectedColumns()
    {
        return null;
    }

    protected override Cell OriginCell
    {
        // Falls back to the active cell when no in-place origin is set.
        get { return View.InplaceRangeOriginCell ?? View.ActiveCell; }
    }

    protected override CellRef Selection
    {
        get { return View.InplaceRangeCurrent; }
    }
}
