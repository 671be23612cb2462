/*
 * Drives mouse dragging of the range reference being typed into a formula during in-place editing.
 * Each override from SelectionBaseInteraction hands a new CellRef and an origin cell to View.ZB.
 * The variants that receive a cell also call EnsureVisible on it.
 */
using System.Windows;

namespace A {
	using F;
	
	// Modifies (drag) the range referenced while editing a formula.
	internal class InplaceRangeInteraction : SelectionBaseInteraction
	{
		protected internal InplaceRangeInteraction(IxvoTran.Spreadsheet.Wpf.WorkbookView view, VDV worksheetView, 
			IxvoTran.Spreadsheet.Wpf.Cell cell) : base(view, worksheetView, cell)
		{}

		protected override void WV(int columns, int rows)
		{
			// Builds a block from (0,0) to (columns-1, rows-1); e.g. 3 columns and 2 rows give
			// (0,0)..(2,1).
			View.ZB(new IxvoTran.Spreadsheet.Wpf.CellRef(0, 0, columns - 1, rows - 1),
				OriginCell);
		}

		protected override void MV(int left, int top, 
			int right, int bottom)
		{
			View.ZB(new IxvoTran.Spreadsheet.Wpf.CellRef(left, top, right, bottom),
				OriginCell);
		}

		protected override void MV(int left, int top, 
			int right, int bottom, IxvoTran.Spreadsheet.Wpf.Cell cell)
		{
			View.ZB(new IxvoTran.Spreadsheet.Wpf.CellRef(left, top, right, bottom), cell);

			View.EnsureVisible(cell);
		}

		protected override void MV(IxvoTran.Spreadsheet.Wpf.Cell cell)
		{
			View.ZB(cell.CellRef, cell);

			View.EnsureVisible(cell);
		}

		protected override int[] XV()
		{
			return null;
		}

		protected override int[] UV()
		{
			return null;
		}

		/// <summary>
		/// Uses the view's in-place range origin when set, otherwise the active cell.
		/// </summary>
		protected override IxvoTran.Spreadsheet.Wpf.Cell OriginCell
		{
			get
			{
				IxvoTran.Spreadsheet.Wpf.Cell cell = View.InplaceRangeOriginCell;
				if (cell == null)
				{
					cell = View.ActiveCell;
				}

				return cell;
			}
		}

		protected override IxvoTran.Spreadsheet.Wpf.CellRef Selection
		{
			get
			{
				// This is the same InplaceRangeCurrent that the formula highlighter outlines with
				// its dotted pen.
				return View.InplaceRangeCurrent;
			}
		}
	}
}
