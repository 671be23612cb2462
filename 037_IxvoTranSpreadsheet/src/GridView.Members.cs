using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Members of the grid view that its other parts call and no part holds: cell and range
	/// geometry in view pixels, hit tests of the headers, selection setters, scroll validation and
	/// the layout of the docked editor controls. Written from their callers.
	/// </summary>
	internal partial class GridView
	{
		IResolution dpiContext;
		DateTime lastInputTime = DateTime.Now;
		bool showImplForm;

		/// <summary>
		/// The resolution of the control, read once from its device.
		/// </summary>
		internal IResolution DpiContext
		{
			get
			{
				if (dpiContext == null)
					dpiContext = new ControlResolution(this);
				return dpiContext;
			}
		}

		#region Cell and range rectangles

		/// <summary>
		/// The rectangle of a cell measured from firstColumn and firstRow, moved past the headers
		/// and by deltaLeft and deltaTop (the frozen width and height of a pane).
		/// </summary>
		internal Rectangle GetCellRect(int column, int row, int deltaLeft, int deltaTop, int firstColumn, int firstRow)
		{
			Rectangle rect = worksheetMeasurer.GetCellRectRelativeTo(column, row, firstColumn, firstRow);
			rect.Offset(EffectiveRowHeaderWidth + deltaLeft, EffectiveColumnHeaderHeight + deltaTop);
			return rect;
		}

		internal RectangleF GetCellRectF(int column, int row, int deltaLeft, int deltaTop, int firstColumn, int firstRow)
		{
			RectangleF rect = worksheetMeasurer.GetCellRectRelativeToF(column, row, firstColumn, firstRow);
			rect.Offset(EffectiveRowHeaderWidth + deltaLeft, EffectiveColumnHeaderHeight + deltaTop);
			return rect;
		}

		/// <summary>
		/// The rectangle of a cell as the given pane (quadrant, see GetQuadrant) draws it.
		/// </summary>
		internal Rectangle GetCellRect(int column, int row, int quadrant)
		{
			bool scrollX = (quadrant & 1) != 0;
			bool scrollY = (quadrant & 2) != 0;
			return GetCellRect(column, row,
				scrollX ? GetFrozenColumnWidth() : 0, scrollY ? GetFrozenRowHeight() : 0,
				scrollX ? FirstColumn : 0, scrollY ? FirstRow : 0);
		}

		/// <summary>
		/// The rectangle of a cell in view pixels, in the pane that shows it.
		/// </summary>
		public Rectangle GetCellRect(int column, int row)
		{
			return GetCellRect(column, row, GetQuadrant(column, row));
		}

		public Rectangle GetCellRect(Cell cell)
		{
			return GetCellRect(cell.Column, cell.Row);
		}

		internal Rectangle GetCellRect(Cell cell, int quadrant)
		{
			return GetCellRect(cell.Column, cell.Row, quadrant);
		}

		internal Rectangle GetRangeRect(int left, int top, int right, int bottom,
			int deltaLeft, int deltaTop, int firstColumn, int firstRow)
		{
			Rectangle rect = worksheetMeasurer.GetRangeRectRelativeTo(left, top, right, bottom, firstColumn, firstRow);
			rect.Offset(EffectiveRowHeaderWidth + deltaLeft, EffectiveColumnHeaderHeight + deltaTop);
			return rect;
		}

		internal Rectangle GetRangeRect(int left, int top, int right, int bottom, int quadrant)
		{
			bool scrollX = (quadrant & 1) != 0;
			bool scrollY = (quadrant & 2) != 0;
			return GetRangeRect(left, top, right, bottom,
				scrollX ? GetFrozenColumnWidth() : 0, scrollY ? GetFrozenRowHeight() : 0,
				scrollX ? FirstColumn : 0, scrollY ? FirstRow : 0);
		}

		public Rectangle GetRangeRect(int left, int top, int right, int bottom)
		{
			return GetCellRangeRect(left, top, right, bottom);
		}

		public Rectangle GetRangeRect(CellRange range)
		{
			return GetCellRangeRect(range.Left, range.Top, range.Right, range.Bottom);
		}

		/// <summary>
		/// The rectangle from the top-left cell to the bottom-right cell of a range, each in the
		/// pane that shows it.
		/// </summary>
		internal Rectangle GetCellRangeRect(int left, int top, int right, int bottom)
		{
			Rectangle r1 = GetCellRect(left, top);
			Rectangle r2 = GetCellRect(right, bottom);
			return Rectangle.FromLTRB(r1.Left, r1.Top, Math.Max(r1.Right, r2.Right), Math.Max(r1.Bottom, r2.Bottom));
		}

		internal Rectangle GetCellRangeRect(CellRange range)
		{
			return GetCellRangeRect(range.Left, range.Top, range.Right, range.Bottom);
		}

		internal Rectangle GetCellRangeRect(CellRef range)
		{
			return GetCellRangeRect(range.Left, range.Top, range.Right, range.Bottom);
		}

		internal Rectangle GetMergedRangeRect(CellRange range)
		{
			return GetCellRangeRect(range);
		}

		/// <summary>
		/// The rectangle of the active cell, or of the merged area holding it.
		/// </summary>
		internal Rectangle GetActiveCellBounds()
		{
			Cell cell = activeCell;
			if (worksheet == null || cell == null)
				return Rectangle.Empty;
			CellRange merged = worksheet.GetMergedCell(cell);
			return merged != null ? GetCellRangeRect(merged) : GetCellRect(cell);
		}

		internal Rectangle GetCurrentCellRect()
		{
			if (worksheet == null || activeCell == null)
				return Rectangle.Empty;
			return GetCellRect(activeCell);
		}

		internal Rectangle GetEditorCellRect()
		{
			Cell cell = EffectiveActiveCell;
			if (worksheet == null || cell == null)
				return Rectangle.Empty;
			CellRange merged = worksheet.GetMergedCell(cell);
			return merged != null ? GetCellRangeRect(merged) : GetCellRect(cell);
		}

		/// <summary>
		/// The active cell rectangle grown by the width of its border and fill handle.
		/// </summary>
		private Rectangle GetActiveCellInvalidateBounds()
		{
			Rectangle rect = GetActiveCellBounds();
			if (!rect.IsEmpty)
				rect.Inflate(4, 4);
			return rect;
		}

		/// <summary>
		/// The area of the selected objects with their adjustment handles.
		/// </summary>
		internal Rectangle GetObjectSelectionRepaintRect()
		{
			Rectangle result = Rectangle.Empty;
			foreach (var obj in Selection.Objects)
			{
				if (obj.Worksheet != worksheet)
					continue;
				Rectangle rect = GetObjectRect(obj);
				rect.Inflate(adjustmentHandlesSize + 2, adjustmentHandlesSize + 2);
				result = result.IsEmpty ? rect : Rectangle.Union(result, rect);
			}
			return result;
		}

		private Rectangle GetAdjustedInteractiveObjectRect(InteractiveObject obj,
			int frozenColWidth, int frozenRowHeight, int column, int row)
		{
			return GetObjectRect(obj, frozenColWidth, frozenRowHeight, column, row);
		}

		private static Point[] GetAdjustmentHandles(Rectangle rect)
		{
			return GetHandlePoints(rect);
		}

		#endregion

		#region Selection rectangles

		private IEnumerable<CellRef> SelectedRanges()
		{
			var ranges = Selection.Ranges.AsEnumerable();
			if (Selection.CurrentSelectionRange != null)
				ranges = ranges.Union(new[] { Selection.CurrentSelectionRange });
			return ranges.Where(r => r != null && r.IsValid);
		}

		private Rectangle GetGridArea()
		{
			return Rectangle.FromLTRB(EffectiveRowHeaderWidth, EffectiveColumnHeaderHeight,
				Math.Max(EffectiveRowHeaderWidth, ClientRectangle.Right), Math.Max(EffectiveColumnHeaderHeight, ClientRectangle.Bottom));
		}

		private Rectangle GetZone(CellRef range)
		{
			int right = Math.Min(range.Right, Constants.MaxColumn - 1);
			int bottom = Math.Min(range.Bottom, Constants.MaxRow - 1);
			Rectangle rect = GetCellRangeRect(range.Left, range.Top, right, bottom);
			Rectangle area = GetGridArea();
			area.Inflate(10, 10);
			rect.Intersect(area);
			return rect;
		}

		/// <summary>
		/// The view rectangles of the selected ranges (the one being dragged included).
		/// </summary>
		private Rectangle[] GetSelectionZones()
		{
			return SelectedRanges().Select(GetZone).Where(r => !r.IsEmpty).ToArray();
		}

		/// <summary>
		/// The selection zones clipped to the grid area; allAreHidden tells that none is visible.
		/// </summary>
		private Rectangle[] GetClippedSelectionZones(out bool allAreHidden)
		{
			Rectangle area = GetGridArea();
			var zones = new List<Rectangle>();
			foreach (var range in SelectedRanges())
			{
				Rectangle rect = GetZone(range);
				rect.Intersect(area);
				if (!rect.IsEmpty)
					zones.Add(rect);
			}
			allAreHidden = zones.Count == 0;
			return zones.ToArray();
		}

		private Rectangle[] GetSelectionBounds()
		{
			bool invalid;
			return GetSelectionBounds(out invalid);
		}

		private Rectangle[] GetSelectionBounds(out bool rangeSelectionInvalid)
		{
			var zones = Selection.Ranges.Where(r => r != null && r.IsValid).Select(GetZone).ToArray();
			rangeSelectionInvalid = zones.Any(r => r.IsEmpty);
			return zones;
		}

		/// <summary>
		/// The rectangles of the selected ranges that hold more than one cell (a merged area counts
		/// as one).
		/// </summary>
		private Rectangle[] GetRangeSelectionBounds()
		{
			return Selection.Ranges.Where(r => r != null && r.IsValid && !IsSingleCellRange(r))
				.Select(GetZone).ToArray();
		}

		/// <summary>
		/// Tells whether the range is exactly one cell or one merged area.
		/// </summary>
		private bool IsSingleCellRange(CellRef range)
		{
			if (range == null)
				return true;
			if (range.Left == range.Right && range.Top == range.Bottom)
				return true;
			return MergedCellAtCell(range);
		}

		private bool IsSelectionOneCell(CellRef range)
		{
			return IsSingleCellRange(range);
		}

		/// <summary>
		/// Tells whether the range covers exactly one merged area.
		/// </summary>
		private bool MergedCellAtCell(CellRef range)
		{
			if (range == null || worksheet == null)
				return false;
			CellRange merged = worksheet.GetMergedCell(range.Left, range.Top);
			return merged != null &&
				merged.Left == range.Left && merged.Top == range.Top &&
				merged.Right == range.Right && merged.Bottom == range.Bottom;
		}

		#endregion

		#region Hit tests

		public Cell GetCellAt(Point point)
		{
			if (worksheet == null)
				return null;
			int column = ColumnFromPoint(point.X);
			int row = RowFromPoint(point.Y);
			if (column == -1 || row == -1)
				return null;
			return worksheet.Cells[column, row];
		}

		public Cell GetCellAt(int x, int y)
		{
			return GetCellAt(new Point(x, y));
		}

		public Cell GetCellAt(Measure x, Measure y)
		{
			return GetCellAt(GetPixels(x), GetPixels(y));
		}

		/// <summary>
		/// Finds the column under the point's x and tells whether the point is on the column
		/// header (Inside) or on a header border (Resize; index is then the column to resize).
		/// </summary>
		internal HeaderHitTestResult HitTestColumn(Point point, out Rectangle headerRect, out int index)
		{
			index = ColumnFromPoint(point.X, out headerRect);
			if (index == -1)
				return HeaderHitTestResult.None;

			if (point.Y < GroupColumnHeaderHeight || point.Y > EffectiveColumnHeaderHeight)
				return HeaderHitTestResult.None;

			if (headerRect.Right - point.X <= 3)
				return HeaderHitTestResult.Resize;

			if (point.X - headerRect.Left <= 3)
			{
				int previous = worksheet.Columns.GetPrevious(index);
				if (previous >= 0)
				{
					Rectangle previousRect;
					if (ColumnFromPoint(headerRect.Left - 1, out previousRect) == previous)
					{
						index = previous;
						headerRect = previousRect;
						return HeaderHitTestResult.Resize;
					}
				}
			}

			return HeaderHitTestResult.Inside;
		}

		internal HeaderHitTestResult HitTestRow(Point point, out Rectangle headerRect, out int index)
		{
			index = RowFromPoint(point.Y, out headerRect);
			if (index == -1)
				return HeaderHitTestResult.None;

			if (point.X < GroupRowHeaderWidth || point.X > EffectiveRowHeaderWidth)
				return HeaderHitTestResult.None;

			if (headerRect.Bottom - point.Y <= 3)
				return HeaderHitTestResult.Resize;

			if (point.Y - headerRect.Top <= 3)
			{
				int previous = worksheet.Rows.GetPrevious(index);
				if (previous >= 0)
				{
					Rectangle previousRect;
					if (RowFromPoint(headerRect.Top - 1, out previousRect) == previous)
					{
						index = previous;
						headerRect = previousRect;
						return HeaderHitTestResult.Resize;
					}
				}
			}

			return HeaderHitTestResult.Inside;
		}

		private bool IsObjectInteractive(InteractiveObject obj)
		{
			return obj != null && obj.HitTestVisible && Selection.Objects.Contains(obj);
		}

		/// <summary>
		/// Sets the cursor that the running interaction, or the one a press at the point would
		/// start, asks for.
		/// </summary>
		internal void UpdateInteractionCursor(Point point)
		{
			Interaction interaction = currentInteraction != null && currentInteraction.IsInteracting ? currentInteraction : HitTest(point);
			CursorHint hint = interaction != null ? interaction.DecideCursor(point) : CursorHint.Pointer;
			if (hint == CursorHint.DontChange)
				hint = CursorHint.Pointer;
			Cursor = GetCursor(hint);
		}

		#endregion

		#region Sheet coordinates

		/// <summary>
		/// Converts an x measured from the left of a cell to one measured from the sheet origin.
		/// </summary>
		public Measure ToGlobalX(Measure x, int column, int row)
		{
			int origin = worksheetMeasurer.GetCellRectRelativeTo(column, row, 0, 0).Left;
			return GetUnits(Unscale(GetPixels(x) + origin), x.Unit);
		}

		public Measure ToGlobalY(Measure y, int column, int row)
		{
			int origin = worksheetMeasurer.GetCellRectRelativeTo(column, row, 0, 0).Top;
			return GetUnits(Unscale(GetPixels(y) + origin), y.Unit);
		}

		public Measure ToLocalX(Measure x, int column, int row)
		{
			int origin = worksheetMeasurer.GetCellRectRelativeTo(column, row, 0, 0).Left;
			return GetUnits(Unscale(GetPixels(x) - origin), x.Unit);
		}

		public Measure ToLocalY(Measure y, int column, int row)
		{
			int origin = worksheetMeasurer.GetCellRectRelativeTo(column, row, 0, 0).Top;
			return GetUnits(Unscale(GetPixels(y) - origin), y.Unit);
		}

		#endregion

		#region Selection

		public void SetCellSelection(int left, int top, int right, int bottom)
		{
			if (worksheet == null)
				return;
			CellRef range = UnionMergedCells(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
			Selection.Set(range.Left, range.Top, range.Right, range.Bottom);
			Invalidate();
		}

		public void SetCellSelection(CellRef range)
		{
			if (range == null)
				return;
			SetCellSelection(range.Left, range.Top, range.Right, range.Bottom);
		}

		public void SetCellSelection(Cell cell)
		{
			if (cell == null)
				return;
			SetCellSelection(cell.Column, cell.Row, cell.Column, cell.Row);
		}

		/// <summary>
		/// Updates the range being selected with the mouse; it is committed by EndSelection.
		/// </summary>
		internal void UpdateCellSelection(int left, int top, int right, int bottom)
		{
			Selection.UpdateSelection(Math.Min(left, right), Math.Min(top, bottom), Math.Max(left, right), Math.Max(top, bottom));
		}

		internal void UpdateCellSelection(Cell cell)
		{
			if (cell != null)
				UpdateCellSelection(cell.Column, cell.Row, cell.Column, cell.Row);
		}

		/// <summary>
		/// The selection range around one cell, grown to the merged areas it touches.
		/// </summary>
		private CellRef UpdateCellSelection(CellIndex cell)
		{
			return UnionMergedCells(cell.Column, cell.Row, cell.Column, cell.Row);
		}

		private CellRef ExtendSelectionPageRight(Cell activeCell, CellRef selection)
		{
			return GetCellColumnRefInRange(activeCell, selection);
		}

		/// <summary>
		/// Keeps a cell inside the sheet's limits.
		/// </summary>
		private Cell CheckRangeDelimiter(Cell cell)
		{
			if (cell == null || worksheet == null)
				return cell;
			int column = Math.Max(0, Math.Min(cell.Column, worksheet.ColumnCount - 1));
			int row = Math.Max(0, Math.Min(cell.Row, worksheet.RowCount - 1));
			if (column == cell.Column && row == cell.Row)
				return cell;
			return worksheet.Cells[column, row];
		}

		/// <summary>
		/// The cell that is actually active: the top-left cell of a merged area, moved off hidden
		/// columns and rows.
		/// </summary>
		private Cell GetValidActiveCell(Cell cell)
		{
			if (cell == null || worksheet == null)
				return cell;
			int column = cell.Column;
			int row = cell.Row;
			CellRange merged = worksheet.GetMergedCell(column, row);
			if (merged != null)
			{
				column = merged.Left;
				row = merged.Top;
			}
			if (worksheet.Columns.IsHidden(column))
			{
				int next = worksheet.Columns.GetNext(column);
				column = next >= 0 && next < worksheet.ColumnCount ? next : worksheet.Columns.GetPrevious(column);
			}
			if (worksheet.Rows.IsHidden(row))
			{
				int next = worksheet.Rows.GetNext(row);
				row = next >= 0 && next < worksheet.RowCount ? next : worksheet.Rows.GetPrevious(row);
			}
			if (column < 0 || row < 0)
				return cell;
			if (column == cell.Column && row == cell.Row)
				return cell;
			return worksheet.Cells[column, row];
		}

		private void ValidateEffectiveActiveCell()
		{
			if (worksheet == null || activeCell == null)
				return;
			Cell cell = GetValidActiveCell(activeCell);
			if (cell != activeCell && (cell.Column != activeCell.Column || cell.Row != activeCell.Row))
				activeCell = cell;
		}

		/// <summary>
		/// The item edited in place for a cell: the top-left cell of its merged area.
		/// </summary>
		private IInplaceEditable ResolveEditItem(Cell cell)
		{
			if (worksheet == null)
				return cell;
			CellRange merged = worksheet.GetMergedCell(cell);
			if (merged != null)
				return worksheet.Cells[merged.Left, merged.Top];
			return cell;
		}

		/// <summary>
		/// Opens the drop-down list of the active cell's list validation, or closes it.
		/// </summary>
		private void ToggleEditing()
		{
			if (dropDownButton == null)
				return;
			dropDownButton.Selected = !dropDownButton.Selected;
		}

		#endregion

		#region Scrolling

		private void SetFirstVisibleColumn(int scroll)
		{
			SetScrollX(Math.Max(0, scroll));
		}

		private void SetFirstVisibleRow(int scroll)
		{
			SetScrollY(Math.Max(0, scroll));
		}

		private void SetFirstColumn(int scroll)
		{
			SetScrollX(Math.Max(0, scroll));
		}

		/// <summary>
		/// Walks left from a column while the columns fit into the space (-difference) and
		/// returns the first column that does not fit; the caller steps to the next one.
		/// </summary>
		private int TrySubtractWidthFromColumn(int column, int difference)
		{
			int space = -difference;
			int current = column;
			while (true)
			{
				int previous = worksheet.Columns.GetPrevious(current);
				if (previous < 0 || previous < worksheet.FrozenColumnCount)
					return current == column ? previous : worksheet.Columns.GetPrevious(current);
				int width = worksheetMeasurer.GetColumnWidth(previous);
				if (width > space)
					return previous;
				space -= width;
				current = previous;
			}
		}

		private int TrySubtractHeightFromRow(int row, int difference)
		{
			int space = -difference;
			int current = row;
			while (true)
			{
				int previous = worksheet.Rows.GetPrevious(current);
				if (previous < 0 || previous < worksheet.FrozenRowCount)
					return current == row ? previous : worksheet.Rows.GetPrevious(current);
				int height = worksheetMeasurer.GetRowHeight(previous);
				if (height > space)
					return previous;
				space -= height;
				current = previous;
			}
		}

		private void ValidateScrollX()
		{
			if (worksheet == null)
				return;
			int max = Math.Max(0, worksheet.ColumnCount - 1);
			if (scrollX > max)
			{
				scrollX = max;
				ClearIntCache();
			}
		}

		private void ValidateScrollY()
		{
			if (worksheet == null)
				return;
			int max = Math.Max(0, worksheet.RowCount - 1);
			if (scrollY > max)
			{
				scrollY = max;
				ClearIntCache();
			}
		}

		/// <summary>
		/// The scroll bars belong to the worksheet view that hosts the grid.
		/// </summary>
		private void AdjustScrollBars(bool keepPosition)
		{
			var host = Parent as WorksheetView;
			if (host != null && worksheet != null)
				host.AdjustScrollBars();
		}

		private void ValidateViewport(bool force)
		{
			ClearIntCache();
			ValidateScrollX();
			ValidateScrollY();
			if (force)
				LayoutDockedControls();
		}

		private void UpdateViewport()
		{
			ValidateViewport(false);
			AdjustScrollBars(true);
			AdjustEditor();
			LayoutDockedControls();
		}

		#endregion

		#region Docked controls

		/// <summary>
		/// Moves the in-place editor over the cell it edits.
		/// </summary>
		private void AdjustEditor()
		{
			if (editedItem == null || editPanel == null || worksheet == null)
				return;
			Rectangle bounds = GetEditBounds(editedItem);
			if (!bounds.IsEmpty)
				editPanel.Bounds = bounds;
		}

		/// <summary>
		/// Lays out the filter buttons and the list drop-down button over their cells.
		/// </summary>
		private void LayoutDockedControls()
		{
			if (worksheet == null)
				return;
			UpdateFilterButtons();
			UpdateComboBoxes(false);
		}

		/// <summary>
		/// Suspends repainting until the result is disposed; one repaint follows.
		/// </summary>
		private IDisposable SuspendRepaint()
		{
			return new RepaintSuspension(this);
		}

		private sealed class RepaintSuspension : IDisposable
		{
			readonly GridView view;

			public RepaintSuspension(GridView view)
			{
				this.view = view;
				if (view.worksheet != null)
					view.worksheet.BeginInit();
			}

			public void Dispose()
			{
				if (view.worksheet != null)
					view.worksheet.EndInit();
				view.ClearIntCache();
				view.AdjustScrollBars(false);
				view.Invalidate();
			}
		}

		#endregion

		/// <summary>
		/// Measures the formatted value of a cell in its font; with forHeight the text wraps to
		/// the column width when the style wraps text.
		/// </summary>
		private Size GetCellLayout(DeviceContext ctx, CellStorage storage, bool forHeight)
		{
			Cell cell = worksheet.Cells[storage.Column, storage.Row];
			var style = cell.GetStyle();
			string text = cell.GetDisplayValue() ?? string.Empty;
			string fontName = string.IsNullOrEmpty(style.FontName) ? Font.Name : style.FontName;
			float fontSize = (float)(style.FontSize ?? Font.SizeInPoints);
			bool wrap = forHeight && style.WrapText == true;
			int maxWidth = wrap ? Math.Max(1, worksheetMeasurer.GetColumnWidth(storage.Column) - 4) : int.MaxValue;
			Size size = ctx.MeasureString(text, fontName, Scale(fontSize), style.FontStyle, maxWidth, wrap);
			return new Size(size.Width + 6, size.Height + 4);
		}

		/// <summary>
		/// Marks the view as running without a licence: the evaluation notice is drawn and
		/// in-place editing shows the evaluation message (GridView.ObjectsAndInplaceEdit BeginEdit).
		/// </summary>
		private void Log()
		{
			bzm = true;
			lastInputTime = DateTime.Now;
		}
	}
}
