/*
 * Routes every selection change into the view's in-place range rather than the regular selection.
 * The range is anchored at the in-place origin cell, or at the active cell when no origin is set.
 */
namespace IxvoTran.Spreadsheet
{
	internal class InplaceRangeSelectionInteraction : SelectionBaseInteraction
	{
		protected internal InplaceRangeSelectionInteraction(GridView view, Cell origin)
			: base(view, origin)
		{
		}

		protected override void SelectAll(int columns, int rows)
		{
			// Counts become inclusive last indexes, so 10 columns by 5 rows gives the range
			// (0,0)-(9,4).
			View.SetInplaceRange(new CellRef(0, 0, columns - 1, rows - 1), OriginCell);
		}

		protected override void SetSelection(int left, int top, int right, int bottom)
		{
			View.SetInplaceRange(new CellRef(left, top, right, bottom), OriginCell);
		}

		/// <summary>
		/// Unlike the four-corner overload, the given cell becomes the anchor and is scrolled into
		/// view.
		/// </summary>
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

		protected override int[] GetSelectedRows()
		{
			// Returns null rather than an array, so no row indexes are supplied.
			return null;
		}

		protected override int[] GetSelectedColumns()
		{
			return null;
		}

		protected override Cell OriginCell
		{
			get
			{
				return View.InplaceRangeOriginCell ?? View.ActiveCell;
			}
		}
	}
}
