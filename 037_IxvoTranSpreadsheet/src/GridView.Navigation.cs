/*
 * Handles keyboard navigation, paging and drop-down commits for the grid control.
 * ProcessNavigationKey maps the arrow keys, Home, End, Page Up and Page Down, with Shift, Control
 * and Alt, onto the Move*, Page* and ExtendSelection* helpers. Each helper works from the active
 * cell and the first selection range, scrolls through EnsureVisible, SetScrollX or SetScrollY, and
 * returns a selection, and the arrow, Home, End and unshifted page paths also return a new active
 * cell; the caller then applies these with SetActiveCell and SetCellSelection. The FindDataCell*
 * searches supply the Control+arrow targets by scanning the worksheet's cell storage along one row
 * or column. The paging helpers share the scrollX and scrollY fields and read them again after
 * they scroll.
 */
namespace IxvoTran.Spreadsheet
{
	internal partial class GridView : System.Windows.Forms.Control
	{
		/// <summary>
		/// Hides the drop-down and, when commit is true, writes the list's selected item into the
		/// effective active cell. With commit false, or with no active cell or no selected item,
		/// only the button and list state change.
		/// </summary>
		void CloseDropDown(bool commit)
		{
			dropDownButton.Selected = false;
			dropDownList.Visible = false;
			if (commit)
			{
				IxvoTran.Spreadsheet.Cell cell = this.EffectiveActiveCell;
				if (cell != null && dropDownList.SelectedItem != null)
				{
					object value = dropDownList.SelectedItem;
					// The worksheet can refuse the value here; a refused change leaves the cell
					// untouched and the drop-down simply stays closed.
					if (worksheet.ConfirmCellChanging(cell, value))
					{
						// TrackChangesIfPossible may yield null, so the command is null-checked
						// before use; the using block disposes it on both the success return and
						// the failure return.
						using (IxvoTran.Spreadsheet.TrackChangesCommand command = TrackChangesIfPossible())
						{
							try
							{
								cell.Data = value;
								return;
							}
							catch
							{
								// If assigning Data throws, the exception is swallowed and
								// whatever the command recorded is undone, so the cell is rolled
								// back instead of the error reaching the caller.
								if (command != null)
								{
									command.Undo();
								}
								return;
							}
						}
					}
				}
			}
		}
	
		/// <summary>
		/// The title is set on bxu before Show, so it goes with this text; x and y are passed along
		/// with this control as the owner.
		/// </summary>
		void ShowToolTip(int x, int y, string title, string text)
		{
			bxu.ToolTipTitle = title;
			bxu.Show(text, this, x, y);
		}
	
		void HideToolTip()
		{
			bxu.Hide(this);
		}
	
		/// <summary>
		/// Finds the Control+Left target in the cell's row. It returns null only when there is no
		/// worksheet or no cell; otherwise it always returns a cell, falling back to the row's
		/// first column.
		/// </summary>
		IxvoTran.Spreadsheet.Cell FindDataCellLeft(IxvoTran.Spreadsheet.Cell cell)
		{
			if (worksheet == null)
			{
				return null;
			}
			if (cell == null)
			{
				return null;
			}
			// A merged cell is searched from its left edge, so the scan starts past the whole
			// merged area rather than inside it.
			int cellColumn = cell.Column;
			CellRange merged = worksheet.GetMergedCell(cell);
			if (merged != null)
			{
				cellColumn = merged.Left;
			}
			// Collects the row's storage entries left of the start column that hold data, nearest
			// first. Example: data in columns 1, 2, 3 and 6, with the search starting at 7, gives
			// the order 6, 3, 2, 1.
			var dataCells = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.Where(worksheet.CellStorage, c => {
				return c.Row == cell.Row && c.Column < cellColumn && c.Data != null;
			}), c => {
				return c.Column;
			}));
			bool inBlock = false;
			// Block mode is tried only when the start cell has data, and it tests whether the
			// neighbouring column has a storage entry at all, not whether that entry holds data.
			if (cell.Data != null)
			{
				inBlock = worksheet.CellStorage[worksheet.Columns.GetPrevious(cellColumn), cell.Row] != null;
			}
			CellStorage target = null;
			if (inBlock)
			{
				int last = cellColumn;
				// Walks left through contiguous data. Hidden columns are stepped over but still
				// update last, so a hidden column does not end the block. Example: starting at 3
				// with data in 2 and 1, it steps to 2 and then 1 (each a gap of 1), so the target
				// is 1, the block's far end.
				foreach (CellStorage storage in dataCells)
				{
					if (worksheet.Columns.IsHidden(storage.Column))
					{
						last = storage.Column;
						continue;
					}
					// A gap of more than one column ends the block, and target keeps the last
					// contiguous visible data cell.
					if (last - storage.Column > 1)
					{
						break;
					}
					last = storage.Column;
					target = storage;
				}
				// If no step was taken, nothing usable was adjacent, so the search falls back to
				// the nearest data cell.
				if (last == cellColumn)
				{
					inBlock = false;
				}
			}
			if (!inBlock)
			{
				// Outside a block, the target is the nearest visible data cell. Starting at column
				// 6 with data but column 5 empty, the list is 3, 2, 1 and the target is 3, the
				// near end of the next block.
				target = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(dataCells, c => {
					return !worksheet.Columns.IsHidden(c.Column);
				}));
			}
			if (target != null)
			{
				return worksheet.Cells[target.Column, target.Row];
			}
			// With no visible data cell to the left, the row's first column is returned, so
			// callers can use the result's Column without a null check.
			return worksheet.Cells[worksheet.Columns.GetFirst(), cell.Row];
		}
	
		/// <summary>
		/// Mirrors FindDataCellLeft toward higher columns: it starts from a merged cell's right
		/// edge, sorts the candidates in ascending order, and falls back to the row's last column.
		/// </summary>
		IxvoTran.Spreadsheet.Cell FindDataCellRight(IxvoTran.Spreadsheet.Cell cell)
		{
			if (worksheet == null)
			{
				return null;
			}
			if (cell == null)
			{
				return null;
			}
			int cellColumn = cell.Column;
			CellRange merged = worksheet.GetMergedCell(cell);
			if (merged != null)
			{
				cellColumn = merged.Right;
			}
			var dataCells = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(worksheet.CellStorage, c => {
				return c.Row == cell.Row && c.Column > cellColumn && c.Data != null;
			}), c => {
				return c.Column;
			}));
			bool inBlock = false;
			if (cell.Data != null)
			{
				inBlock = worksheet.CellStorage[worksheet.Columns.GetNext(cellColumn), cell.Row] != null;
			}
			CellStorage target = null;
			if (inBlock)
			{
				int last = cellColumn;
				foreach (CellStorage storage in dataCells)
				{
					if (worksheet.Columns.IsHidden(storage.Column))
					{
						last = storage.Column;
						continue;
					}
					// Moving right, the gap is measured as storage.Column - last; a gap of 1 means
					// adjacent columns.
					if (storage.Column - last > 1)
					{
						break;
					}
					last = storage.Column;
					target = storage;
				}
				if (last == cellColumn)
				{
					inBlock = false;
				}
			}
			if (!inBlock)
			{
				target = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(dataCells, c => {
					return !worksheet.Columns.IsHidden(c.Column);
				}));
			}
			if (target != null)
			{
				return worksheet.Cells[target.Column, target.Row];
			}
			return worksheet.Cells[worksheet.Columns.GetLast(), cell.Row];
		}
	
		/// <summary>
		/// Mirrors FindDataCellLeft along the cell's column toward lower rows: it starts from a
		/// merged cell's top edge, checks hidden rows, and falls back to the column's first row.
		/// </summary>
		IxvoTran.Spreadsheet.Cell FindDataCellUp(IxvoTran.Spreadsheet.Cell cell)
		{
			if (worksheet == null)
			{
				return null;
			}
			if (cell == null)
			{
				return null;
			}
			int cellRow = cell.Row;
			CellRange merged = worksheet.GetMergedCell(cell);
			if (merged != null)
			{
				cellRow = merged.Top;
			}
			var dataCells = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderByDescending(System.Linq.Enumerable.Where(worksheet.CellStorage, c => {
				return c.Column == cell.Column && c.Row < cellRow && c.Data != null;
			}), c => {
				return c.Row;
			}));
			bool inBlock = false;
			if (cell.Data != null)
			{
				inBlock = worksheet.CellStorage[cell.Column, worksheet.Rows.GetPrevious(cellRow)] != null;
			}
			CellStorage target = null;
			if (inBlock)
			{
				int last = cellRow;
				foreach (CellStorage storage in dataCells)
				{
					if (worksheet.Rows.IsHidden(storage.Row))
					{
						last = storage.Row;
						continue;
					}
					if (last - storage.Row > 1)
					{
						break;
					}
					last = storage.Row;
					target = storage;
				}
				if (last == cellRow)
				{
					inBlock = false;
				}
			}
			if (!inBlock)
			{
				target = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(dataCells, c => {
					return !worksheet.Rows.IsHidden(c.Row);
				}));
			}
			if (target != null)
			{
				return worksheet.Cells[target.Column, target.Row];
			}
			return worksheet.Cells[cell.Column, worksheet.Rows.GetFirst()];
		}
	
		/// <summary>
		/// Mirrors FindDataCellUp toward higher rows: it starts from a merged cell's bottom edge,
		/// sorts in ascending row order, and falls back to the column's last row.
		/// </summary>
		IxvoTran.Spreadsheet.Cell FindDataCellDown(IxvoTran.Spreadsheet.Cell cell)
		{
			if (worksheet == null)
			{
				return null;
			}
			if (cell == null)
			{
				return null;
			}
			int cellRow = cell.Row;
			CellRange merged = worksheet.GetMergedCell(cell);
			if (merged != null)
			{
				cellRow = merged.Bottom;
			}
			var dataCells = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(System.Linq.Enumerable.Where(worksheet.CellStorage, c => {
				return c.Column == cell.Column && c.Row > cellRow && c.Data != null;
			}), c => {
				return c.Row;
			}));
			bool inBlock = false;
			if (cell.Data != null)
			{
				inBlock = worksheet.CellStorage[cell.Column, worksheet.Rows.GetNext(cellRow)] != null;
			}
			CellStorage target = null;
			if (inBlock)
			{
				int last = cellRow;
				foreach (CellStorage storage in dataCells)
				{
					if (worksheet.Rows.IsHidden(storage.Row))
					{
						last = storage.Row;
						continue;
					}
					if (storage.Row - last > 1)
					{
						break;
					}
					last = storage.Row;
					target = storage;
				}
				if (last == cellRow)
				{
					inBlock = false;
				}
			}
			if (!inBlock)
			{
				target = System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.Where(dataCells, c => {
					return !worksheet.Rows.IsHidden(c.Row);
				}));
			}
			if (target != null)
			{
				return worksheet.Cells[target.Column, target.Row];
			}
			return worksheet.Cells[cell.Column, worksheet.Rows.GetLast()];
		}
	
		/// <summary>
		/// Returns true for each handled navigation key, marking it as consumed; any other key
		/// returns false. Every branch reads Selection.Ranges[0], so only the first range is moved
		/// or extended, and Ranges must have at least one entry.
		/// </summary>
		bool ProcessNavigationKey(System.Windows.Forms.Keys key, bool shift, bool control, bool alt)
		{
			IxvoTran.Spreadsheet.Cell newActiveCell;
			CellRef selection;
			if (key == System.Windows.Forms.Keys.Left)
			{
				// Shift is passed as the extend flag and Control as the jump flag to every Move*
				// call. The helper scrolls itself, and its out cell becomes the active cell before
				// the returned selection is applied.
				selection = this.MoveLeft(shift, control, activeCell, this.Selection.Ranges[0], out newActiveCell);
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
				return true;
			}
			else
			if (key == System.Windows.Forms.Keys.Right)
			{
				selection = this.MoveRight(shift, control, activeCell, this.Selection.Ranges[0], out newActiveCell);
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
				return true;
			}
			else
			if (key == System.Windows.Forms.Keys.Up)
			{
				selection = this.MoveUp(shift, control, activeCell, this.Selection.Ranges[0], out newActiveCell);
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
				return true;
			}
			else
			if (key == System.Windows.Forms.Keys.Down)
			{
				selection = this.MoveDown(shift, control, activeCell, this.Selection.Ranges[0], out newActiveCell);
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
				return true;
			}
			else
			if (key == System.Windows.Forms.Keys.Home)
			{
				selection = this.MoveHome(shift, control, activeCell, this.Selection.Ranges[0], out newActiveCell);
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
				return true;
			}
			else
			if (key == System.Windows.Forms.Keys.End)
			{
				selection = this.MoveEnd(shift, control, activeCell, this.Selection.Ranges[0], out newActiveCell);
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
				return true;
			}
			else
			if (key == System.Windows.Forms.Keys.PageUp)
			{
				// Control+Page Up raises RequestWorksheet with -1, and Control+Page Down with 1,
				// without touching the selection. Control takes precedence over Shift and Alt.
				if (control)
				{
					this.RaiseRequestWorksheet(-1);
				}
				else
				if (shift)
				{
					// Shift+Alt+Page Up extends the selection a page to the left; Shift alone
					// extends it a page up.
					if (alt)
					{
						selection = this.ExtendSelectionPageLeft(activeCell, this.Selection.Ranges[0]);
					}
					else
					{
						selection = this.ExtendSelectionPageUp(activeCell, this.Selection.Ranges[0]);
					}
					this.SetCellSelection(selection);
				}
				else
				if (alt)
				{
					// Without Shift, the page helpers get adjustActiveCell true, so the active
					// cell moves along with the scroll. With scrollToEnd false, at the start of
					// the sheet they jump to the first column or row instead of scrolling.
					this.PageLeft(true, false);
				}
				else
				{
					this.PageUp(true, false);
				}
				return true;
			}
			else
			if (key == System.Windows.Forms.Keys.PageDown)
			{
				if (control)
				{
					this.RaiseRequestWorksheet(1);
				}
				else
				if (shift)
				{
					if (alt)
					{
						selection = this.GetCellColumnRefInRange(activeCell, this.Selection.Ranges[0]);
					}
					else
					{
						selection = this.ExtendSelectionPageDown(activeCell, this.Selection.Ranges[0]);
					}
					this.SetCellSelection(selection);
				}
				else
				if (alt)
				{
					// Alt alone pages right; with no modifier the view pages down. Both move the
					// active cell.
					this.PageRight(true, false);
				}
				else
				{
					this.PageDown(true, false);
				}
				return true;
			}
			return false;
		}
	
		/// <summary>
		/// Handles Left in three forms: plain Left moves the active cell one column, Control+Left
		/// jumps to a data boundary, and Shift (with or without Control) changes the selection
		/// while the active cell stays put. newActiveCell starts as activeCell, so it is unchanged
		/// when extending or when no move is possible. followLead records which horizontal edge the
		/// view should follow.
		/// </summary>
		CellRef MoveLeft(bool extend, bool jump, IxvoTran.Spreadsheet.Cell activeCell, CellRef selection, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			newActiveCell = activeCell;
			bool followLead = true;
			if (!extend)
			{
				Cell target = null;
				if (jump)
				{
					target = this.FindDataCellLeft(activeCell);
				}
				else
				{
					int column = activeCell.Column;
					// Stepping from a merged cell's left edge moves past the whole merged area in
					// one key press.
					CellRange merged = worksheet.GetMergedCell(activeCell);
					if (merged != null)
					{
						column = merged.Left;
					}
					// GetPrevious returns -1 when there is no earlier column; target then stays
					// null, and both the active cell and the selection remain as they were.
					int previous = worksheet.Columns.GetPrevious(column, false);
					if (previous != -1)
					{
						target = worksheet.Cells[previous, activeCell.Row];
					}
				}
				if (target != null)
				{
					newActiveCell = target;
					// The selection is rebuilt from the new cell through
					// GetEffectiveAnchorSelection, so an earlier multi-cell selection is replaced.
					selection = this.GetEffectiveAnchorSelection(target.CellRef);
				}
			}
			else
			if (jump)
			{
				// In the -1 case, the search starts at the selection's left edge and the range is
				// widened to the found column. Otherwise it starts at the right edge, and the new
				// range spans from the found column to the active column.
				if (this.GetColPrevEdge(selection, activeCell) == -1)
				{
					Cell found = this.FindDataCellLeft(worksheet.Cells[selection.Left, activeCell.Row]);
					selection = this.UnionMergedCells(System.Math.Min(found.Column, selection.Left), selection.Top, System.Math.Max(found.Column, selection.Right), selection.Bottom);
				}
				else
				{
					Cell found = this.FindDataCellLeft(worksheet.Cells[selection.Right, activeCell.Row]);
					selection = this.UnionMergedCells(System.Math.Min(found.Column, activeCell.Column), selection.Top, System.Math.Max(found.Column, activeCell.Column), selection.Bottom);
					// When the found column is at or right of the active cell, the right edge is
					// the one that moved, so the view follows the right edge.
					if (found.Column >= activeCell.Column)
					{
						followLead = false;
					}
				}
			}
			else
			{
				int left = 0;
				int right = 0;
				int top = 0;
				int bottom = 0;
				// The same edge test drives a one-column step. For -1,
				// GetEffectiveColPrevSelection produces the range; otherwise index becomes the new
				// right edge and the rows are widened to include the active row.
				int index = this.GetColPrevEdge(selection, activeCell);
				if (index == -1)
				{
					CellRef union = this.GetEffectiveColPrevSelection(selection);
					left = union.Left;
					top = union.Top;
					right = union.Right;
					bottom = union.Bottom;
				}
				else
				{
					left = selection.Left;
					right = index;
					top = System.Math.Min(activeCell.Row, selection.Top);
					bottom = System.Math.Max(activeCell.Row, selection.Bottom);
					followLead = false;
				}
				selection = new CellRef(left, top, right, bottom);
			}
			// scrollRow is set only when the whole selection is below or above the visible rows,
			// so a horizontal move scrolls vertically only to bring an off-screen selection back.
			// Example: with FirstRow 10 and VisibleRows 20, a top of 35 scrolls to row 35, and a
			// bottom of 5 scrolls to row 5.
			int? scrollRow = default(int?);
			if (selection.Top >= this.FirstRow + this.VisibleRows)
			{
				scrollRow = new int?(selection.Top);
			}
			if (selection.Bottom < this.FirstRow)
			{
				scrollRow = new int?(selection.Bottom);
			}
			// The view follows the edge that moved: the left edge when stepping or growing, the
			// right edge when the right edge was pulled in.
			if (followLead)
			{
				this.EnsureVisible(new int?(selection.Left), scrollRow);
			}
			else
			{
				this.EnsureVisible(new int?(selection.Right), scrollRow);
			}
			return selection;
		}
	
		/// <summary>
		/// Mirrors MoveLeft toward higher columns, starting from a merged cell's right edge and
		/// using GetColNextEdge to decide which side of the selection moves.
		/// </summary>
		CellRef MoveRight(bool extend, bool jump, IxvoTran.Spreadsheet.Cell activeCell, CellRef selection, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			newActiveCell = activeCell;
			bool followLead = true;
			if (!extend)
			{
				Cell target = null;
				if (jump)
				{
					target = this.FindDataCellRight(activeCell);
				}
				else
				{
					int column = activeCell.Column;
					CellRange merged = worksheet.GetMergedCell(activeCell);
					if (merged != null)
					{
						column = merged.Right;
					}
					// GetNext returns Constants.MaxColumn when no further column exists; in that
					// case target stays null and nothing moves.
					int next = worksheet.Columns.GetNext(column, false);
					if (next != Constants.MaxColumn)
					{
						target = worksheet.Cells[next, activeCell.Row];
					}
				}
				if (target != null)
				{
					newActiveCell = target;
					selection = this.GetEffectiveAnchorSelection(target.CellRef);
				}
			}
			else
			if (jump)
			{
				if (this.GetColNextEdge(selection, activeCell) == -1)
				{
					Cell found = this.FindDataCellRight(worksheet.Cells[selection.Right, activeCell.Row]);
					selection = this.UnionMergedCells(System.Math.Min(found.Column, selection.Left), selection.Top, System.Math.Max(found.Column, selection.Right), selection.Bottom);
				}
				else
				{
					Cell found = this.FindDataCellRight(worksheet.Cells[selection.Left, activeCell.Row]);
					selection = this.UnionMergedCells(System.Math.Min(found.Column, activeCell.Column), selection.Top, System.Math.Max(found.Column, activeCell.Column), selection.Bottom);
					// When the found column is at or left of the active cell, the left edge moved,
					// so the view follows the left edge.
					if (found.Column <= activeCell.Column)
					{
						followLead = false;
					}
				}
			}
			else
			{
				int left = 0;
				int top = 0;
				int right = 0;
				int bottom = 0;
				int index = this.GetColNextEdge(selection, activeCell);
				if (index == -1)
				{
					CellRef union = this.GetEffectiveColNextSelection(selection);
					left = union.Left;
					top = union.Top;
					right = union.Right;
					bottom = union.Bottom;
				}
				else
				{
					left = index;
					right = selection.Right;
					top = System.Math.Min(activeCell.Row, selection.Top);
					bottom = System.Math.Max(activeCell.Row, selection.Bottom);
					followLead = false;
				}
				selection = new CellRef(left, top, right, bottom);
			}
			int? scrollRow = default(int?);
			if (selection.Top >= this.FirstRow + this.VisibleRows)
			{
				scrollRow = new int?(selection.Top);
			}
			if (selection.Bottom < this.FirstRow)
			{
				scrollRow = new int?(selection.Bottom);
			}
			if (followLead)
			{
				this.EnsureVisible(new int?(selection.Right), scrollRow);
			}
			else
			{
				this.EnsureVisible(new int?(selection.Left), scrollRow);
			}
			return selection;
		}
	
		/// <summary>
		/// Mirrors MoveLeft on rows. It starts from a merged cell's top edge, treats -1 from
		/// GetPrevious as no earlier row, and scrolls horizontally only when the selection lies
		/// entirely left or right of the visible columns.
		/// </summary>
		CellRef MoveUp(bool extend, bool jump, IxvoTran.Spreadsheet.Cell activeCell, CellRef selection, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			newActiveCell = activeCell;
			bool followLead = true;
			if (!extend)
			{
				Cell target = null;
				if (jump)
				{
					target = this.FindDataCellUp(activeCell);
				}
				else
				{
					int row = activeCell.Row;
					CellRange merged = worksheet.GetMergedCell(activeCell);
					if (merged != null)
					{
						row = merged.Top;
					}
					int previous = worksheet.Rows.GetPrevious(row, false);
					if (previous != -1)
					{
						target = worksheet.Cells[activeCell.Column, previous];
					}
				}
				if (target != null)
				{
					newActiveCell = target;
					selection = this.GetEffectiveAnchorSelection(target.CellRef);
				}
			}
			else
			if (jump)
			{
				if (this.GetRowPrevEdge(selection, activeCell) == -1)
				{
					Cell found = this.FindDataCellUp(worksheet.Cells[activeCell.Column, selection.Top]);
					selection = this.UnionMergedCells(selection.Left, System.Math.Min(selection.Top, found.Row), selection.Right, System.Math.Max(selection.Bottom, found.Row));
				}
				else
				{
					Cell found = this.FindDataCellUp(worksheet.Cells[activeCell.Column, selection.Bottom]);
					selection = this.UnionMergedCells(selection.Left, System.Math.Min(found.Row, activeCell.Row), selection.Right, System.Math.Max(found.Row, activeCell.Row));
					if (found.Row >= activeCell.Row)
					{
						followLead = false;
					}
				}
			}
			else
			{
				int left = 0;
				int top = 0;
				int right = 0;
				int bottom = 0;
				int index = this.GetRowPrevEdge(selection, activeCell);
				if (index == -1)
				{
					CellRef union = this.GetEffectiveRowPrevSelection(selection);
					left = union.Left;
					top = union.Top;
					right = union.Right;
					bottom = union.Bottom;
				}
				else
				{
					left = System.Math.Min(activeCell.Column, selection.Left);
					right = System.Math.Max(activeCell.Column, selection.Right);
					top = selection.Top;
					bottom = index;
					followLead = false;
				}
				selection = new CellRef(left, top, right, bottom);
			}
			int? scrollColumn = default(int?);
			if (selection.Left >= this.FirstColumn + this.VisibleColumns)
			{
				scrollColumn = new int?(selection.Left);
			}
			if (selection.Right < this.FirstColumn)
			{
				scrollColumn = new int?(selection.Right);
			}
			if (followLead)
			{
				this.EnsureVisible(scrollColumn, new int?(selection.Top));
			}
			else
			{
				this.EnsureVisible(scrollColumn, new int?(selection.Bottom));
			}
			return selection;
		}
	
		/// <summary>
		/// Mirrors MoveUp toward higher rows. It starts from a merged cell's bottom edge, and
		/// Constants.MaxRow from GetNext means there is no further row.
		/// </summary>
		CellRef MoveDown(bool extend, bool jump, IxvoTran.Spreadsheet.Cell activeCell, CellRef selection, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			newActiveCell = activeCell;
			bool followLead = true;
			if (!extend)
			{
				Cell target = null;
				if (jump)
				{
					target = this.FindDataCellDown(activeCell);
				}
				else
				{
					int row = activeCell.Row;
					CellRange merged = worksheet.GetMergedCell(activeCell);
					if (merged != null)
					{
						row = merged.Bottom;
					}
					int next = worksheet.Rows.GetNext(row, false);
					if (next != Constants.MaxRow)
					{
						target = worksheet.Cells[activeCell.Column, next];
					}
				}
				if (target != null)
				{
					newActiveCell = target;
					selection = this.GetEffectiveAnchorSelection(target.CellRef);
				}
			}
			else
			if (jump)
			{
				if (this.GetRowNextEdge(selection, activeCell) == -1)
				{
					Cell found = this.FindDataCellDown(worksheet.Cells[activeCell.Column, selection.Bottom]);
					selection = this.UnionMergedCells(selection.Left, System.Math.Min(found.Row, selection.Top), selection.Right, System.Math.Max(found.Row, selection.Bottom));
				}
				else
				{
					Cell found = this.FindDataCellDown(worksheet.Cells[activeCell.Column, selection.Top]);
					selection = this.UnionMergedCells(selection.Left, System.Math.Min(found.Row, activeCell.Row), selection.Right, System.Math.Max(found.Row, activeCell.Row));
					if (found.Row <= activeCell.Row)
					{
						followLead = false;
					}
				}
			}
			else
			{
				int left = 0;
				int top = 0;
				int right = 0;
				int bottom = 0;
				int index = this.GetRowNextEdge(selection, activeCell);
				if (index == -1)
				{
					CellRef union = this.GetEffectiveRowNextSelection(selection);
					left = union.Left;
					top = union.Top;
					right = union.Right;
					bottom = union.Bottom;
				}
				else
				{
					left = System.Math.Min(activeCell.Column, selection.Left);
					right = System.Math.Max(activeCell.Column, selection.Right);
					top = index;
					bottom = selection.Bottom;
					followLead = false;
				}
				selection = new CellRef(left, top, right, bottom);
			}
			int? scrollColumn = default(int?);
			if (selection.Left >= this.FirstColumn + this.VisibleColumns)
			{
				scrollColumn = new int?(selection.Left);
			}
			if (selection.Right < this.FirstColumn)
			{
				scrollColumn = new int?(selection.Right);
			}
			if (followLead)
			{
				this.EnsureVisible(scrollColumn, new int?(selection.Bottom));
			}
			else
			{
				this.EnsureVisible(scrollColumn, new int?(selection.Top));
			}
			return selection;
		}
	
		/// <summary>
		/// Home moves to the first column of the active row, and Control+Home to the first column
		/// of the first row. With Shift, the selection is stretched to the first column (and to the
		/// first row with Control), keeping its right and bottom edges, and the active cell does
		/// not change.
		/// </summary>
		CellRef MoveHome(bool extend, bool jump, IxvoTran.Spreadsheet.Cell activeCell, CellRef selection, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			newActiveCell = activeCell;
			if (!extend)
			{
				Cell target;
				if (jump)
				{
					target = worksheet.Cells[worksheet.Columns.GetFirst(), worksheet.Rows.GetFirst()];
				}
				else
				{
					target = worksheet.Cells[worksheet.Columns.GetFirst(), activeCell.Row];
				}
				newActiveCell = target;
				selection = target.CellRef;
			}
			else
			{
				int left = worksheet.Columns.GetFirst();
				int top = jump ? worksheet.Rows.GetFirst() : selection.Top;
				int right = selection.Right;
				int bottom = selection.Bottom;
				selection = this.UnionMergedCells(left, top, right, bottom);
			}
			int? scrollColumn = default(int?);
			if (selection.Left < this.FirstColumn + this.VisibleColumns)
			{
				scrollColumn = new int?(selection.Left);
			}
			if (selection.Right < this.FirstColumn)
			{
				scrollColumn = new int?(selection.Right);
			}
			this.EnsureVisible(scrollColumn, new int?(selection.Top));
			// After EnsureVisible, a selection that starts inside the frozen columns or rows
			// resets the horizontal or vertical scroll to 0, showing the scrollable area from its
			// start next to the frozen panes.
			if (selection.Left < worksheet.FrozenColumnCount)
			{
				this.SetScrollX(0);
			}
			if (selection.Top < worksheet.FrozenRowCount)
			{
				this.SetScrollY(0);
			}
			return selection;
		}
	
		/// <summary>
		/// End targets the last column in the active row, and Control+End the last column and last
		/// row; with Shift, the selection grows to include that corner while the active cell stays.
		/// </summary>
		CellRef MoveEnd(bool extend, bool jump, IxvoTran.Spreadsheet.Cell activeCell, CellRef selection, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			newActiveCell = activeCell;
			// The limits come from the cell storage's column and row counts passed through
			// GetPrevious, so they follow what storage holds, not the full sheet size.
			int lastColumn = worksheet.Columns.GetPrevious(worksheet.CellStorage.Columns);
			int lastRow = jump ? worksheet.Rows.GetPrevious(worksheet.CellStorage.Rows) : activeCell.Row;
			if (!extend)
			{
				Cell target = worksheet.Cells[lastColumn, lastRow];
				newActiveCell = target;
				selection = target.CellRef;
			}
			else
			{
				// Min and Max make the selection include the target on whichever side it lies.
				// Example: with columns 2..5 selected and a last column of 9, the columns become
				// 2..9.
				selection = this.UnionMergedCells(System.Math.Min(selection.Left, lastColumn), System.Math.Min(selection.Top, lastRow), System.Math.Max(selection.Right, lastColumn), System.Math.Max(selection.Bottom, lastRow));
			}
			int? scrollColumn = default(int?);
			// The view scrolls horizontally only when the right edge is past the visible columns
			// or the left edge is before them; the bottom row is always passed to EnsureVisible.
			if (selection.Right >= this.FirstColumn + this.VisibleColumns)
			{
				scrollColumn = new int?(selection.Right);
			}
			if (selection.Left < this.FirstColumn)
			{
				scrollColumn = new int?(selection.Left);
			}
			this.EnsureVisible(scrollColumn, new int?(selection.Bottom));
			return selection;
		}
	
		/// <summary>
		/// Does nothing without a worksheet. With adjustActiveCell false, PageUpCore still scrolls
		/// but the active cell and selection stay; scrollToEnd true forces a scroll even at the
		/// top.
		/// </summary>
		public void PageUp(bool adjustActiveCell, bool scrollToEnd)
		{
			if (worksheet == null)
			{
				return;
			}
			Cell newActiveCell;
			CellRef selection = this.PageUpCore(activeCell, scrollToEnd, out newActiveCell);
			if (adjustActiveCell)
			{
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
			}
		}
	
		CellRef PageUpCore(IxvoTran.Spreadsheet.Cell activeCell, bool scrollToEnd, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			int row = activeCell.Row;
			// When already scrolled to the top (scrollY is 0), Page Up jumps straight to the first row
			// instead of scrolling.
			if (scrollY == 0 && !scrollToEnd)
			{
				row = worksheet.Rows.GetFirst();
			}
			else
			{
				// offset keeps the active cell's distance from the top of the view, so after the
				// page scroll the new active row is at the same screen position. Example: active
				// row at 300 px with scrollY 200 keeps 100 px below the new scroll.
				int offset = this.GetScrollFromRow(this.GetVisibleRowInRange(activeCell.Row)) - scrollY;
				int scroll = 0;
				// top is the y position where the scrollable rows begin, below the column header
				// and the frozen rows.
				int top = this.EffectiveColumnHeaderHeight + this.GetFrozenRowHeight();
				// Probes one scrollable-area height above that edge. With a 30 px band and a 530
				// px client height, the probe is at 30 - 500 = -470. The row after the one found
				// becomes the first scrolled row, and a -1 result scrolls to 0.
				int pageRow = this.GetRowAt(top - (base.ClientRectangle.Height - top));
				if (pageRow != -1)
				{
					scroll = this.GetScrollFromRow(pageRow + 1);
				}
				else
				{
					scroll = 0;
				}
				this.SetScrollY(scroll);
				// scrollY is read after SetScrollY, so the new active row is taken from the scroll
				// position SetScrollY left, at the saved offset.
				row = this.GetRowFromScroll(scrollY + offset);
			}
			row = this.GetVisibleRowInRange(row);
			newActiveCell = worksheet.Cells[activeCell.Column, row];
			return newActiveCell.CellRef;
		}
	
		public void PageDown(bool adjustActiveCell, bool scrollToEnd)
		{
			if (worksheet == null)
			{
				return;
			}
			Cell newActiveCell;
			CellRef selection = this.PageDownCore(activeCell, scrollToEnd, out newActiveCell);
			if (adjustActiveCell)
			{
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
			}
		}
	
		/// <summary>
		/// endRow is the index just past the last visible row, and atEnd holds once it reaches the
		/// row count. Example: FirstRow 40 and VisibleRows 20 give endRow 60; with 55 rows, Page
		/// Down moves to row 54 without scrolling.
		/// </summary>
		CellRef PageDownCore(IxvoTran.Spreadsheet.Cell activeCell, bool scrollToEnd, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			int endRow = this.FirstRow + this.VisibleRows;
			bool atEnd = endRow >= worksheet.Rows.Count;
			int row = activeCell.Row;
			if (atEnd && !scrollToEnd)
			{
				row = System.Math.Min(worksheet.RowCount, endRow) - 1;
			}
			else
			{
				int offset = this.GetScrollFromRow(this.GetVisibleRowInRange(activeCell.Row)) - scrollY;
				// Otherwise the last visible row, Min(RowCount, endRow) - 1 (row 59 in the example
				// given enough rows), becomes the new scroll start. The active row keeps its
				// offset from the view's top, clamped to RowCount - 1.
				this.SetScrollY(this.GetScrollFromRow(System.Math.Min(worksheet.RowCount, endRow) - 1));
				row = System.Math.Min(worksheet.RowCount - 1, this.GetRowFromScroll(scrollY + offset));
			}
			row = this.GetVisibleRowInRange(row);
			newActiveCell = worksheet.Cells[activeCell.Column, row];
			return newActiveCell.CellRef;
		}
	
		public void PageLeft(bool adjustActiveCell, bool scrollToEnd)
		{
			if (worksheet == null)
			{
				return;
			}
			Cell newActiveCell;
			CellRef selection = this.PageLeftCore(activeCell, scrollToEnd, out newActiveCell);
			if (adjustActiveCell)
			{
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
			}
		}
	
		/// <summary>
		/// Mirrors PageUpCore on columns. The scrollable area starts after the row header width
		/// plus the frozen column width, and the probe reaches one area width to its left.
		/// </summary>
		CellRef PageLeftCore(IxvoTran.Spreadsheet.Cell activeCell, bool scrollToEnd, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			int column = activeCell.Column;
			if (scrollX == 0 && !scrollToEnd)
			{
				column = worksheet.Columns.GetFirst();
			}
			else
			{
				int offset = this.GetScrollFromColumn(this.GetVisibleColumnInRange(activeCell.Column)) - scrollX;
				int scroll = 0;
				int left = this.EffectiveRowHeaderWidth + this.GetFrozenColumnWidth();
				int pageColumn = this.GetColumnAt(left - (base.ClientRectangle.Width - left));
				if (pageColumn != -1)
				{
					scroll = this.GetScrollFromColumn(pageColumn + 1);
				}
				else
				{
					scroll = 0;
				}
				this.SetScrollX(scroll);
				column = this.GetColumnFromScroll(scrollX + offset);
			}
			column = this.GetVisibleColumnInRange(column);
			newActiveCell = worksheet.Cells[column, activeCell.Row];
			return newActiveCell.CellRef;
		}
	
		public void PageRight(bool adjustActiveCell, bool scrollToEnd)
		{
			if (worksheet == null)
			{
				return;
			}
			Cell newActiveCell;
			CellRef selection = this.PageRightCore(activeCell, scrollToEnd, out newActiveCell);
			if (adjustActiveCell)
			{
				this.SetActiveCell(newActiveCell);
				this.SetCellSelection(selection);
			}
		}
	
		CellRef PageRightCore(IxvoTran.Spreadsheet.Cell activeCell, bool scrollToEnd, out IxvoTran.Spreadsheet.Cell newActiveCell)
		{
			// Mirrors PageDownCore on columns: at the end, the active cell moves to the last
			// visible column; otherwise that column becomes the new scroll start.
			int endColumn = this.FirstColumn + this.VisibleColumns;
			bool atEnd = endColumn >= worksheet.Columns.Count;
			int column = activeCell.Column;
			if (atEnd && !scrollToEnd)
			{
				column = System.Math.Min(worksheet.ColumnCount, endColumn) - 1;
			}
			else
			{
				int offset = this.GetScrollFromColumn(this.GetVisibleColumnInRange(activeCell.Column)) - scrollX;
				this.SetScrollX(this.GetScrollFromColumn(System.Math.Min(worksheet.ColumnCount, endColumn) - 1));
				column = System.Math.Min(worksheet.ColumnCount - 1, this.GetColumnFromScroll(scrollX + offset));
			}
			column = this.GetVisibleColumnInRange(column);
			newActiveCell = worksheet.Cells[column, activeCell.Row];
			return newActiveCell.CellRef;
		}
	
		/// <summary>
		/// Moves one selection edge up by a page through GetCellRelPos, keeping the active cell,
		/// and scrolls so that edge keeps its screen offset. When FirstRow is already 0, the
		/// selection changes but no scrolling happens.
		/// </summary>
		CellRef ExtendSelectionPageUp(IxvoTran.Spreadsheet.Cell activeCell, CellRef selection)
		{
			int endRow = this.FirstRow + this.VisibleRows;
			bool atTop = this.FirstRow == 0;
			if (this.GetRowPrevEdge(selection, activeCell) == -1)
			{
				// offset is the moving edge's distance below the scroll position, floored at 0;
				// visible tells whether that edge lies within FirstRow..endRow.
				int offset = System.Math.Max(0, this.GetScrollFromRow(selection.Top) - scrollY);
				bool visible = this.FirstRow <= selection.Top && !(selection.Top > endRow);
				// GetCellRelPos with false gives the row a page above the edge, and Max clamps the
				// result at row 0.
				int top = System.Math.Max(0, this.GetCellRelPos(selection.Top, false));
				selection = this.UnionMergedCells(selection.Left, top, selection.Right, selection.Bottom);
				if (!atTop)
				{
					if (visible)
					{
						// An edge that was visible stays at the same screen distance; one that was
						// off-screen is scrolled to the top of the view.
						this.SetScrollY(this.GetScrollFromRow(selection.Top) - offset);
					}
					else
					{
						this.SetScrollY(this.GetScrollFromRow(selection.Top));
					}
				}
			}
			else
			{
				int offset = System.Math.Max(0, this.GetScrollFromRow(selection.Bottom) - scrollY);
				bool visible = this.FirstRow <= selection.Bottom && !(selection.Bottom > endRow);
				int bottom = System.Math.Max(0, this.GetCellRelPos(selection.Bottom, false));
				// If the bottom edge moves above the active row, the selection flips to span from
				// the new row down to the active row. Example: with active row 50, a selection of
				// 50..60 and a new bottom of 30, the result is 30..50.
				if (bottom < activeCell.Row)
				{
					selection = this.UnionMergedCells(selection.Left, bottom, selection.Right, activeCell.Row);
					if (!atTop)
					{
						if (visible)
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Top) - offset);
						}
						else
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Top));
						}
					}
				}
				else
				{
					// Otherwise only the bottom edge moves up, and the scroll tracks that edge.
					selection = this.UnionMergedCells(selection.Left, selection.Top, selection.Right, bottom);
					if (!atTop)
					{
						if (visible)
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Bottom) - offset);
						}
						else
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Bottom));
						}
					}
				}
			}
			return selection;
		}
	
		/// <summary>
		/// Mirrors ExtendSelectionPageUp downward, using GetCellRelPos with true. No scrolling
		/// happens once the visible rows reach the row count.
		/// </summary>
		CellRef ExtendSelectionPageDown(IxvoTran.Spreadsheet.Cell activeCell, CellRef selection)
		{
			int endRow = this.FirstRow + this.VisibleRows;
			bool atEnd = endRow >= worksheet.RowCount;
			if (this.GetRowNextEdge(selection, activeCell) == -1)
			{
				int offset = System.Math.Max(0, this.GetScrollFromRow(selection.Bottom) - scrollY);
				bool visible = this.FirstRow <= selection.Bottom && !(selection.Bottom > endRow);
				int bottom = this.GetCellRelPos(selection.Bottom, true);
				// A -1 from GetCellRelPos is treated as running past the sheet, and the edge
				// clamps to the last row.
				if (bottom == -1)
				{
					bottom = worksheet.RowCount - 1;
				}
				selection = this.UnionMergedCells(selection.Left, selection.Top, selection.Right, bottom);
				if (!atEnd)
				{
					if (visible)
					{
						this.SetScrollY(this.GetScrollFromRow(selection.Bottom) - offset);
					}
					else
					{
						this.SetScrollY(this.GetScrollFromRow(selection.Bottom));
					}
				}
			}
			else
			{
				int offset = System.Math.Max(0, this.GetScrollFromRow(selection.Top) - scrollY);
				bool visible = this.FirstRow <= selection.Top && !(selection.Top > endRow);
				int top = this.GetCellRelPos(selection.Top, true);
				if (top == -1)
				{
					top = worksheet.RowCount - 1;
				}
				// If the top edge moves below the active row, the selection flips. Example: with
				// active row 50, a selection of 40..50 and a new top of 70, the result is 50..70.
				if (top > activeCell.Row)
				{
					selection = this.UnionMergedCells(selection.Left, activeCell.Row, selection.Right, top);
					if (!atEnd)
					{
						if (visible)
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Bottom) - offset);
						}
						else
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Bottom));
						}
					}
				}
				else
				{
					selection = this.UnionMergedCells(selection.Left, top, selection.Right, selection.Bottom);
					if (!atEnd)
					{
						if (visible)
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Top) - offset);
						}
						else
						{
							this.SetScrollY(this.GetScrollFromRow(selection.Top));
						}
					}
				}
			}
			return selection;
		}
	
		/// <summary>
		/// Mirrors ExtendSelectionPageUp on columns, using GetCellRelPosX and scrollX; no scrolling
		/// happens when FirstColumn is already 0.
		/// </summary>
		CellRef ExtendSelectionPageLeft(IxvoTran.Spreadsheet.Cell activeCell, CellRef selection)
		{
			int endColumn = this.FirstColumn + this.VisibleColumns;
			bool atStart = this.FirstColumn == 0;
			if (this.GetColPrevEdge(selection, activeCell) == -1)
			{
				int offset = System.Math.Max(0, this.GetScrollFromColumn(selection.Left) - scrollX);
				bool visible = this.FirstColumn <= selection.Left && !(selection.Left > endColumn);
				int left = System.Math.Max(0, this.GetCellRelPosX(selection.Left, false));
				selection = this.UnionMergedCells(left, selection.Top, selection.Right, selection.Bottom);
				if (!atStart)
				{
					if (visible)
					{
						this.SetScrollX(this.GetScrollFromColumn(selection.Left) - offset);
					}
					else
					{
						this.SetScrollX(this.GetScrollFromColumn(selection.Left));
					}
				}
			}
			else
			{
				int offset = System.Math.Max(0, this.GetScrollFromColumn(selection.Right) - scrollX);
				bool visible = this.FirstColumn <= selection.Right && !(selection.Right > endColumn);
				int right = System.Math.Max(0, this.GetCellRelPosX(selection.Right, false));
				// If the right edge moves left of the active column, the selection flips to span
				// from the new column to the active column; otherwise only the right edge moves.
				if (right < activeCell.Column)
				{
					selection = this.UnionMergedCells(right, selection.Top, activeCell.Column, selection.Bottom);
					if (!atStart)
					{
						if (visible)
						{
							this.SetScrollX(this.GetScrollFromColumn(selection.Left) - offset);
						}
						else
						{
							this.SetScrollX(this.GetScrollFromColumn(selection.Left));
						}
					}
				}
				else
				{
					selection = this.UnionMergedCells(selection.Left, selection.Top, right, selection.Bottom);
					if (!atStart)
					{
						if (visible)
						{
							this.SetScrollX(this.GetScrollFromColumn(selection.Right) - offset);
						}
						else
						{
							this.SetScrollX(this.GetScrollFromColumn(selection.Right));
						}
					}
				}
			}
			return selection;
		}
	}
}
