/*
 * Lets the user drag the selected block of cells to a new place. The constructor records where in
 * the selection the drag was grabbed and how big the selection is. Each pointer move updates the
 * target cell and redraws an outline of the block at its would-be position. On release the block
 * at the original selection position is moved to the outlined position inside an undoable change
 * scope.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class MoveCellsInteraction : RKV
	{
		protected internal MoveCellsInteraction(WorkbookView view, VDV doc, Cell start)
			: base(view, doc)
		{
			if (start == null)
				throw new ArgumentNullException("start");

			Selection selection = view.Selection;
			// A grab point outside the selection is clamped to its nearest edge cell: column 10
			// with a selection spanning columns 2–5 becomes column 5.
			if(!selection.Contains(start.Column, start.Row))
			{
				Worksheet worksheet = doc.Worksheet;
				int column = start.Column, row = start.Row;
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
			
			// Offset of the grabbed cell from the selection's top-left keeps the outline
			// positioned relative to the pointer as it was grabbed.
			this.deltaColumn = start.Column - selection.Left;
			this.deltaRow = start.Row - selection.Top;

			this.selectionColumns = selection.Right - selection.Left + 1;
			this.selectionRows = selection.Bottom - selection.Top + 1;

			this.targetColumn = start.Column;
			this.targetRow = start.Row;

			// These keep the grab cell, so in CV prev minus delta gives the selection's original
			// top-left.
			this.prevColumn = targetColumn;
			this.prevRow = targetRow;
		}
	
		protected internal override void JV(Point point, MouseButton button)
		{
			if (button != MouseButton.Left)
				return;

			base.JV(point, button);
			DisplayOutline(point);
		}
	
		protected internal override void KV(Point point)
		{
			base.KV(point);
			Cell cell = View.IK(point);

			targetColumn = cell.Column;
			targetRow = cell.Row;

			DisplayOutline(point);
		}
	
		protected internal override void CV(Point point, MouseButton button)
		{
			base.CV(point, button);

			CellRef source = SourceRange;
			View.Selection.Set(source.Left, source.Top, source.Right, source.Bottom);

			// Original block: selection columns 2–5 grabbed at column 4 gives delta 2, so left is
			// 4-2=2 and right is 2+4-1=5.
			CellRef target = new CellRef(prevColumn - deltaColumn, prevRow - deltaRow,
				prevColumn - deltaColumn + selectionColumns - 1,
				prevRow - deltaRow + selectionRows - 1);
			// Dropping onto the same position skips the move.
			if (target != source)
			{ 
				Worksheet.BeginInit();

				using (TrackChangesCommand changes = Worksheet.SB())
				{
					try
					{
						Worksheet.CellRanges[target.Left, target.Top, target.Right, target.Bottom].MoveTo(Worksheet.Cells[source.Left, source.Top]);
					}
					catch
					{
						if(changes != null)
							changes.Undo();
						View.Selection.Set(target.Left, target.Top, target.Right, target.Bottom);
					}
				}

				Worksheet.EndInit();
			}

			View.AZ();
		}
	
		protected internal override void ZV()
		{
			base.ZV();
			View.AZ();
		}

		private void DisplayOutline(Point point)
		{
			// The outline shows only while interacting and the pointer is over a cell; otherwise
			// it is cleared.
			if(!IsInteracting)
			{
				View.AZ();
				return;
			}

			Cell cell = View.CT(point);
			if(cell == null) 
			{
				View.AZ();
				return;
			}

			View.LZ(SourceRange);
		}

		protected internal override CursorHint TV(Point point)
		{
			return CursorHint.Move;
		}

		private CellRef SourceRange
		{
			get
			{
				// Edges are clamped with the size kept: target column 1 with delta 3 gives left
				// -2, pinned to 0; past the last column the block shifts back left.
				int left = targetColumn - deltaColumn;
				if (left < 0)
					left = 0;

				int top = targetRow - deltaRow;
				if (top < 0)
					top = 0;

				int right = left + selectionColumns - 1;
				if (right > Constants.MaxColumn - 1)
				{
					right = Constants.MaxColumn - 1;
					left = right - selectionColumns + 1;
				}

				int bottom = top + selectionRows - 1;
				if (bottom > Constants.MaxRow - 1)
				{
					bottom = Constants.MaxRow - 1;
					top = bottom - selectionRows + 1;
				}

				return new CellRef(left, top, right, bottom);
			}
		}

		int deltaRow, deltaColumn, targetRow, targetColumn, prevRow, prevColumn, selectionColumns, selectionRows;
	}
}
