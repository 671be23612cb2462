/*
 * Turns mouse presses and drags into cell selections, and leaves how a selection is applied to
 * subclasses through the abstract SetSelection, SelectAll, GetSelected and OriginCell members.
 * OnMouseDown picks a mode from where the press lands. The header corner selects everything, a row
 * or column header selects whole rows or columns, and the grid selects a cell or, with Shift, the
 * range from the origin cell to the anchor. OnMouseMove then grows that selection from the origin
 * cell toward the pointer, using the row and column flags set on mouse down; the same flags drive
 * the auto-scroll checks.
 */
using System.Drawing;
using System.Windows.Forms;
using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Base class for interactions that make a selection.
	/// </summary>
	internal abstract class SelectionBaseInteraction : Interaction
	{
		/// <summary>
		/// Constructs a SelectionInteraction instance
		/// that is bound to a specified grid view.
		/// </summary>
		/// <param name="view">The grid view the new interaction belongs to.</param>
		/// <param name="cell">The initially selected cell</param>
		protected SelectionBaseInteraction(GridView view, Cell cell)
			: base(view)
		{
			this.anchorCell = cell;
		}

		/// <summary>
		/// The cell given at construction; a null anchor makes OnMouseDown ignore the press.
		/// </summary>
		Cell anchorCell;
		/// <summary>
		/// Nearest cell from the previous mouse move, used to skip updates while the pointer stays
		/// over the same cell.
		/// </summary>
		Cell prevCell;
		bool selecting;
		Point firstMouseDown;
		/// <summary>
		/// Both flags true means a select-all from the header corner; either one alone means a
		/// whole-row or whole-column drag.
		/// </summary>
		bool isRowSelection;
		bool isColumnSelection;

		/// <summary>
		/// Selects all cells in the spreadsheet
		/// <param name="columns">Index of the last selected column.</param>
		/// <param name="rows">Index of the last selected row.</param>
		/// </summary>
		protected abstract void SelectAll(int columns, int rows);

		/// <summary>
		/// Sets the current selection to a given range of cells.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		protected abstract void SetSelection(int left, int top, int right, int bottom);

		/// <summary>
		/// Sets the current selection to a given range of cells
		/// while also setting the active cell.
		/// </summary>
		/// <param name="left"></param>
		/// <param name="top"></param>
		/// <param name="right"></param>
		/// <param name="bottom"></param>
		/// <param name="cell">Cell to set as active</param>
		protected abstract void SetSelection(int left, int top, int right, int bottom, Cell cell);

		/// <summary>
		/// Sets the current selection to consist of a single cell.
		/// </summary>
		/// <param name="cell">The selected cell</param>
		protected abstract void SetSelection(Cell cell);

		protected abstract int[] GetSelectedRows();
		protected abstract int[] GetSelectedColumns();

		protected abstract Cell OriginCell { get;  }

		protected internal override void OnMouseDown(Point location, MouseButtons button)
		{
			// Only left-button presses with an anchor start a selection; any other press also
			// skips the base handler.
			if (this.anchorCell == null || button != MouseButtons.Left)
				return;

			base.OnMouseDown(location, button);

			this.selecting = false;
			this.firstMouseDown = location;
            Cell origin = this.OriginCell;

            bool shiftDown = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
			this.isRowSelection = false;
			this.isColumnSelection = false;

			int right = this.View.EffectiveRowHeaderWidth;
			if (location.X <= right && location.Y <= this.View.EffectiveColumnHeaderHeight)
			{
				this.SelectAll(Constants.MaxColumn, Constants.MaxRow);
				this.isRowSelection = true;
				this.isColumnSelection = true;
			}
			else if (location.X <= right)
			{
				int[] prevSelectedRows = this.GetSelectedRows();
				// Shift extends only when the origin row lies inside the current row selection,
				// bounded by prevSelectedRows[0] and [1]. The range then spans every column from
				// the origin row to the anchor row and keeps the active cell. Otherwise only the
				// anchor's row is selected, and the anchor becomes active.
				if (shiftDown && prevSelectedRows != null && origin.Row >= prevSelectedRows[0] && origin.Row <= prevSelectedRows[1])
				{
					this.SetSelection(
						0, origin.Row,
						Constants.MaxColumn - 1,
						this.anchorCell.Row);
				}
				else
				{
					this.SetSelection(
						0, this.anchorCell.Row,
						Constants.MaxColumn - 1,
						this.anchorCell.Row,
						this.anchorCell);
				}
				this.isRowSelection = true;
			}
			else if (location.Y <= this.View.EffectiveColumnHeaderHeight)
			{
				var prevSelectedColumns = this.GetSelectedColumns();
				// Same rule as for rows, applied to columns and spanning every row.
				if (shiftDown && prevSelectedColumns != null && origin.Column >= prevSelectedColumns[0] && origin.Column <= prevSelectedColumns[1])
				{
					this.SetSelection(
						origin.Column, 0,
						this.anchorCell.Column,
						Constants.MaxRow - 1);
				}
				else
				{
					this.SetSelection(
						this.anchorCell.Column, 0,
						this.anchorCell.Column,
						Constants.MaxRow - 1,
						this.anchorCell);
				}
				this.isColumnSelection = true;
			}
			else if (shiftDown)
			{
				// The rectangle between origin and anchor is widened by UnionMergedCells to take
				// in merged areas, then applied through the CellRef overload.
				CellRef mergedCell = this.View.UnionMergedCells(
						origin.Column, origin.Row,
						this.anchorCell.Column, this.anchorCell.Row);

				SetSelection(mergedCell);
			}
			else
			{
				SetSelection(this.anchorCell);
			}
		}

		protected internal override void OnMouseMove(Point location)
		{
			base.OnMouseMove(location);

			// A move to exactly the press point is not a drag and leaves selecting unchanged.
			if (
                Math.Abs(this.firstMouseDown.X - location.X) == 0 &&
                Math.Abs(this.firstMouseDown.Y - location.Y) == 0)
				return;
			this.selecting = true;

			Cell cell = this.View.GetNearestCellAt(location);
			var origin = OriginCell;

			// A cell drag selects the bounding box of the origin and the pointer cell, then
			// stretches it over any merged range holding either one. For example, origin column 5
			// row 2 and pointer column 1 row 7 give columns 1 to 5 and rows 2 to 7.
			if (!this.ColumnRowSelection)
			{
				if (cell != null && cell != this.prevCell)
				{
					int start = Math.Min(origin.Column, cell.Column);
					int top = Math.Min(origin.Row, cell.Row);
					int end = Math.Max(origin.Column, cell.Column);
					int bottom = Math.Max(origin.Row, cell.Row);

					CellRange mergedCell = this.Worksheet.GetMergedCell(origin);
					if (mergedCell != null)
					{
						start = Math.Min(start, mergedCell.Left);
						top = Math.Min(top, mergedCell.Top);
						end = Math.Max(end, mergedCell.Right);
						bottom = Math.Max(bottom, mergedCell.Bottom);
					}

					mergedCell = this.Worksheet.GetMergedCell(cell);
					if (mergedCell != null)
					{
						start = Math.Min(start, mergedCell.Left);
						top = Math.Min(top, mergedCell.Top);
						end = Math.Max(end, mergedCell.Right);
						bottom = Math.Max(bottom, mergedCell.Bottom);
					}

					this.SetSelection(start, top, end, bottom);
				}
			}
			else if (!this.isColumnSelection || !this.isRowSelection)
			{
				if (this.isColumnSelection)
				{
					int index = Math.Max(0, this.View.ColumnFromPoint(location.X));
					// The index is clamped to 0 above. While prevCell is still null, a move only
					// records it. After that, columns are reselected only when the pointer column
					// differs from the previous nearest cell's.
					if (this.prevCell != null && index != this.prevCell.Column)
					{
						int origColumn = origin.Column;
						if (origColumn <= index)
						{
							this.SetSelection(
							origColumn, 0,
							index, Constants.MaxRow - 1);
						}
						else
						{
							this.SetSelection(
								index, (Constants.MaxRow - 1),
								origColumn, 0);
						}
					}
				}
				else
				{
					// Handled like the column case, but the selection spans every column.
					int index = Math.Max(0, this.View.RowFromPoint(location.Y));
					if (this.prevCell != null && index != this.prevCell.Row)
					{
						int origRow = origin.Row;
						if (origRow <= index)
						{
							this.SetSelection(
								0, origRow,
								Constants.MaxColumn - 1, index);
						}
						else
						{
							this.SetSelection(
								Constants.MaxColumn - 1, index,
								0, origRow);
						}
					}
				}
			}

			// Recorded even when null, so the next move compares against the latest nearest cell.
			this.prevCell = cell;
		}

		/// <summary>
		/// A row selection already spans all columns, so horizontal auto-scroll is off for it.
		/// Column selection turns vertical auto-scroll off, and select-all turns both off.
		/// </summary>
		internal override bool SupportsHorizontalAutoScroll()
		{
			return !this.isRowSelection;
		}

		internal override bool SupportsVerticalAutoScroll()
		{
			return !this.isColumnSelection;
		}

		/// <summary>
		/// Used by the Shift-click path, and forwards the reference's bounds to the four-index
		/// overload.
		/// </summary>
		protected virtual void SetSelection(CellRef cellRef)
		{
			this.SetSelection(cellRef.Left, cellRef.Top, cellRef.Right, cellRef.Bottom);
		}

		bool ColumnRowSelection
        {
			get { return this.isColumnSelection || this.isRowSelection; }
		}

		protected bool IsSelectingAll
		{
			get { return this.isColumnSelection && this.isRowSelection; }
		}

		protected bool IsSelecting
		{
			get { return this.selecting; }
			set { this.selecting = value; }
		}

		protected Point MouseDownPosition
        {
			get { return this.firstMouseDown; }
		}
	}
}
