using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Cryptography;
using System.Drawing.Imaging;
using IxvoTran.Licensing;
#pragma warning disable CS1591 // disable warnings for missing xml comments

namespace IxvoTran.Spreadsheet
{
	internal partial class GridView : Control
	{
		#region InteractiveObject

		/// <summary>
		/// Tests a point for overlap with an object handle.
		/// </summary>
		/// <param name="point">Point in the local coordinate system.</param>
		/// <param name="handle">[out] The detected object handle, or -1.</param>
		/// <returns>True iff the point overlaps a handle.</returns>
		/// <remarks>
		/// You must pass the point in the coordinate system of the grid view. We call it
		/// local coordinate system. To convert points between coordinate systems you can use <see cref="PointToGlobal"/>
		/// and <see cref="RectangleToGlobal"/> methods.
		/// </remarks>
		public bool HitTestObjectHandle(Point point, out int handle)
		{
			// Walks the objects from last to first so the topmost drawn object wins when several
			// overlap the point.
			foreach (InteractiveObject obj in worksheet.Drawing.Objects.Reverse())
				if (HitTestObjectHandle(obj, point, out handle))
					return true;

			handle = -1;
			return false;
		}

		/// <summary>
		/// Tests a point for overlap with a specific object's handle.
		/// </summary>
		/// <param name="obj">Object to test.</param>
		/// <param name="point">Point in the local coordinate system.</param>
		/// <param name="handle">[out] The detected object handle, or -1.</param>
		/// <returns>True iff the point overlaps a handle.</returns>
		public bool HitTestObjectHandle(InteractiveObject obj, Point point, out int handle)
		{
			if (!obj.HitTestVisible)
			{
				handle = -1;
				return false;
			}

			// Additional offset needed to take frozen columns/rows
			// into account when converting from local to global
			int extraLeft = GetFrozenColumnCount();
			int extraTop = GetFrozenRowCount();
			int columnsWidth = GetFrozenColumnWidth();
			int rowsHeight = GetFrozenRowHeight();
			int deltaLeft = columnsWidth;
			int deltaTop = rowsHeight;
			int firstColumn = FirstColumn;
			int firstRow = FirstRow;
			// With frozen columns, a point left of the frozen boundary lies over the frozen pane.
			// That pane is laid out from column 0 with no scrolled offset, so the object rectangle
			// is computed the same way there.
			if (extraLeft > 0)
			{
				int headerWidth = EffectiveRowHeaderWidth + columnsWidth;
				if (point.X <= headerWidth)
				{
					deltaLeft = 0;
					firstColumn = 0;
				}
			}

			// With frozen rows, a point above the frozen boundary is handled the same way: the
			// frozen pane starts at row 0 and is not scrolled.
			if (extraTop > 0)
			{
				int headerHeight = EffectiveColumnHeaderHeight + rowsHeight;
				if (point.Y <= headerHeight)
				{
					deltaTop = 0;
					firstRow = 0;
				}
			}

			// The rectangle is normalized so that negative widths or heights still give a positive
			// area for the containment tests below.
			var rect = Utilities.Normalize(
				GetObjectRect(obj, deltaLeft, deltaTop, firstColumn, firstRow));

			// The outer test uses the rectangle grown by the handle half size, because corner and
			// edge handles stick out past the object's bounds.
			Rectangle extendedRect = rect;
			int adj = AdjustmentHandlesHalfSize;
			extendedRect.Inflate(adj, adj);
			if (extendedRect.Contains(point))
			{
				// adjustment handles only apply to selected objects, 
				// others are selected by a single click
				if (!Selection.ContainsObject(obj))
				{
					handle = (int)InteractiveObject.Handles.Body;
					return true;
				}

				// Only selected objects get here. A point near a handle returns that handle's
				// index, which is the same as its position in the GetHandlePoints array.
				if (HitTestHandles(point, out handle, rect))
					return true;

				// demand only the body handle
				handle = (int)InteractiveObject.Handles.Body;
				return true;
			}

			handle = -1;
			return false;
		}

		/// <summary>
		/// Corners are tested before the interior, so a point inside both a handle square and the
		/// body resolves to the handle.
		/// </summary>
		private bool HitTestHandles(Point point, out int handle, Rectangle rect)
		{
			Point[] handles = GetHandlePoints(rect);
			int half = AdjustmentHandlesHalfSize;
			for (int i = 0; i < handles.Length; ++i)
			{
				if (Math.Abs(handles[i].X - point.X) <= half &&
					Math.Abs(handles[i].Y - point.Y) <= half)
				{
					handle = i;
					return true;
				}
			}

			// favor interior aspects of the shape
			if (rect.Contains(point))
			{
				handle = (int)InteractiveObject.Handles.Body;
				return true;
			}

			handle = -1;
			return false;
		}

		/// <summary>
		/// The order is fixed: four corners clockwise from top-left, then the four edge midpoints
		/// top, right, bottom, left. Callers treat the array index as the handle id, so reordering
		/// the array changes which handle gets dragged.
		/// </summary>
		private static Point[] GetHandlePoints(Rectangle rect)
		{
			Point center = Utilities.GetCenter(rect);
			return new Point[] 
			{
				new Point(rect.Left, rect.Top),
				new Point(rect.Right, rect.Top),
				new Point(rect.Right, rect.Bottom),
				new Point(rect.Left, rect.Bottom),
				new Point(center.X, rect.Top),
				new Point(rect.Right, center.Y),
				new Point(center.X, rect.Bottom),
				new Point(rect.Left, center.Y)
			};
		}

		/// <summary>
		/// Calculates the bounding rectangle of an object, in local coordinates.
		/// </summary>
		/// <param name="obj">Object to calculate bounds for.</param>
		/// <returns>Object's bounding rectangle.</returns>
		public Rectangle GetObjectRect(InteractiveObject obj)
		{
			return GetObjectRect(
				obj,
				GetFrozenColumnWidth(),
				GetFrozenRowHeight(),
				FirstColumn,
				FirstRow);
		}

		/// <summary>
		/// Calculates the bounding rectangle of an object, in local coordinates.
		/// </summary>
		/// <param name="obj">Object to calculate bounds for.</param>
		/// <returns>Object's bounding rectangle.</returns>
		private Rectangle GetObjectRect(InteractiveObject obj, 
			int deltaLeft, int deltaTop , int firstColumn, int firstRow)
		{
			int column = obj.FromColumn;
			int row = obj.FromRow;
			// Objects anchored to the spreadsheet measure their offsets from cell (0, 0) rather
			// than from their own cell.
			if (obj.Anchor == ObjectAnchor.ToPage)
			{
				column = 0;
				row = 0;
			}

			var cellRect = GetCellRect(column, row, 
				deltaLeft, deltaTop, 
				firstColumn, firstRow);

			if (obj.Anchor == ObjectAnchor.ToCell)
			{
				// merged cells anchor their annotations 
				// if annotations are set to regard it
				CellRange merged = worksheet.GetMergedCell(column, row);
				if (merged != null && obj.RegardsMergedCells)
					cellRect = GetRangeRect(
						merged.Left,
						merged.Top,
						merged.Right,
						merged.Bottom, 
						deltaLeft, deltaTop, 
						firstColumn, firstRow);
			}

			// Offsets and sizes are turned into pixels and then scaled to the view zoom, so the
			// result is in local view pixels.
			int x = Scale(GetPixels(obj.HorizontalOffset));
			int y = Scale(GetPixels(obj.VerticalOffset));
			int width = Scale(GetPixels(obj.GetActualWidth()));
			int height = Scale(GetPixels(obj.GetActualHeight()));

			// The anchor position selects the cell corner the offsets are measured from. TopLeft,
			// and any unlisted value, uses the cell's top-left corner with no extra shift.
			if (obj.AnchorPosition == ObjectAnchorPosition.TopRight)
			{
				x += cellRect.Width;
			}
			else if (obj.AnchorPosition == ObjectAnchorPosition.BottomLeft)
			{
				y += cellRect.Height;
			}
			else if (obj.AnchorPosition == ObjectAnchorPosition.BottomRight)
			{
				x += cellRect.Width;
				y += cellRect.Height;
			}

			return new Rectangle(
				cellRect.Left + x,
				cellRect.Top + y,
				width, height);
		}

		/// <summary>
		/// This is the float version of GetObjectRect. The origin is given explicitly, and no
		/// frozen-pane adjustment happens here; the caller picks xorigin, yorigin, firstColumn and
		/// firstRow.
		/// </summary>
		public RectangleF GetObjectRectF(InteractiveObject obj,
			int xorigin, int yorigin, int firstColumn, int firstRow)
		{
			int column = obj.FromColumn;
			int row = obj.FromRow;
			if (obj.Anchor == ObjectAnchor.ToPage)
			{
				column = 0;
				row = 0;
			}

			var cellRect = GetCellRectF(column, row,
				xorigin, yorigin,
				firstColumn, firstRow);

			if (obj.Anchor == ObjectAnchor.ToCell)
			{
				// merged cells anchor their annotations 
				// if annotations are set to regard it
				CellRange merged = worksheet.GetMergedCell(column, row);
				if (merged != null && obj.RegardsMergedCells)
					cellRect = GetRangeRect(
						merged.Left,
						merged.Top,
						merged.Right,
						merged.Bottom,
						xorigin, yorigin,
						firstColumn, firstRow);
			}

			float x = Scale(GetPixelsF(obj.HorizontalOffset));
			float y = Scale(GetPixelsF(obj.VerticalOffset));
			float width = Scale(GetPixelsF(obj.GetActualWidth()));
			float height = Scale(GetPixelsF(obj.GetActualHeight()));

			if (obj.AnchorPosition == ObjectAnchorPosition.TopRight)
			{
				x += cellRect.Width;
			}
			else if (obj.AnchorPosition == ObjectAnchorPosition.BottomLeft)
			{
				y += cellRect.Height;
			}
			else if (obj.AnchorPosition == ObjectAnchorPosition.BottomRight)
			{
				x += cellRect.Width;
				y += cellRect.Height;
			}

			return new RectangleF(
				cellRect.Left + x,
				cellRect.Top + y,
				width, height);
		}

		/// <summary>
		/// Gets the object at the specified point.
		/// </summary>
		/// <param name="x">Horizontal offset in local coordinates.</param>
		/// <param name="y">Vertical offset in local coordinates.</param>
		/// <returns>The top visible object at (x, y), or null.</returns>
		public InteractiveObject GetObjectAt(int x, int y)
		{
			if (worksheet == null)
				return null;

			// Additional offset needed to take frozen columns/rows
			// into account when converting from local to global
			int extraLeft = GetFrozenColumnCount();
			int extraTop = GetFrozenRowCount();
			int columnsWidth = GetFrozenColumnWidth();
			int rowsHeight = GetFrozenRowHeight();
			int deltaLeft = columnsWidth;
			int deltaTop = rowsHeight;
			int firstColumn = FirstColumn;
			int firstRow = FirstRow;
			if (extraLeft > 0)
			{
				int headerWidth = EffectiveRowHeaderWidth + columnsWidth;
				if (x <= headerWidth)
				{
					deltaLeft = 0;
					firstColumn = 0;
				}
			}

			if (extraTop > 0)
			{
				int headerHeight = EffectiveColumnHeaderHeight + rowsHeight;
				if (y <= headerHeight)
				{
					deltaTop = 0;
					firstRow = 0;
				}
			}

			// Objects are scanned topmost first. The hit area is grown by the handle half size,
			// matching HitTestObjectHandle, so a click on a selected object's handle also finds
			// the object.
			foreach (InteractiveObject obj in worksheet.Drawing.Objects.Reverse())
			{
				if (obj.HitTestVisible)
				{
					int adj = AdjustmentHandlesHalfSize;
					Rectangle rect = GetObjectRect(obj, deltaLeft, deltaTop, firstColumn, firstRow);
					rect.Inflate(adj, adj);
					if (rect.Contains(x, y))
						return obj;
				}
			}

			return null;
		}

		private Size GetGridOffset()
		{
			return GetGridOffset(FirstColumn, FirstRow);
		}

		/// <summary>
		/// Returns the sheet-space pixel distance from the sheet origin to the top-left of
		/// firstColumn and firstRow, before zoom scaling.
		/// </summary>
		private Size GetGridOffset(int firstColumn, int firstRow)
		{
			int offX = 0;
			int offY = 0;

			int len;
			ColumnStyle style;

			// Style regions cover only columns that have a style. Hidden columns add no width.
			// Columns with an explicit width add width × length. Every column counted so far is
			// excluded from the default-width term that follows.
			var colRegions = worksheet.Styles.GetColumnRegions(0, firstColumn);
			int count = 0;

			foreach (var region in colRegions)
			{
				len = region.GetLength(0, firstColumn);
				style = (ColumnStyle)region.Data;
				// A hidden column with an explicit width still adds nothing, because the IsHidden
				// test comes before the width test.
				if (style.IsHidden == true)
				{
					// count the columns that do not change the offset 
					count += len;
				}
				else
				{
					var width = style.Width;

					if (width != null)
					{
						count += len;
						offX += GetPixels(width) * len;
					}
				}
			}

			// Columns with no region, or with a style but no width, use the default width. For
			// example, firstColumn = 10 with 3 counted columns adds 7 × default width.
			offX += GetPixels(worksheet.DefaultColumnWidth) * (firstColumn - count);

			var rowRegions = worksheet.Styles.GetRowRegions(0, firstRow);
			count = 0;
			foreach (var region in rowRegions)
			{
				len = region.GetLength(0, firstRow);
				RowStyle rstyle = (RowStyle)region.Data;
				if (rstyle.IsHidden == true)
				{
					// count the rows that do not change the offset 
					count += len;
				}
				else
				{
					var height = rstyle.Height;

					if (height != null)
					{
						count += len;
						offY += GetPixels(height) * len;
					}
				}
			}

			// Rows follow the same rule: uncounted rows above firstRow are charged the default row
			// height.
			offY += GetPixels(worksheet.DefaultRowHeight) * (firstRow - count);

			return new Size(offX, offY);
		}

		/// <summary>
		/// Local-to-global conversion adds the width and height of the scrolled-off columns and
		/// rows. Frozen panes are not considered here.
		/// </summary>
		public Rectangle RectangleToGlobal(Rectangle rect)
		{
			Size offset = GetGridOffset();
			rect.Offset(offset.Width, offset.Height);
			return rect;
		}

		public Rectangle RectangleToGlobal(Rectangle rect, int firstColumn, int firstRow)
		{
			Size offset = GetGridOffset(firstColumn, firstRow);
			rect.Offset(offset.Width, offset.Height);
			return rect;
		}

		public RectangleF RectangleToGlobal(RectangleF rect)
		{
			Size offset = GetGridOffset();
			rect.Offset(offset.Width, offset.Height);
			return rect;
		}

		public RectangleF RectangleToGlobal(RectangleF rect, int firstColumn, int firstRow)
		{
			Size offset = GetGridOffset(firstColumn, firstRow);
			rect.Offset(offset.Width, offset.Height);
			return rect;
		}

		public Point PointToGlobal(Point point)
		{
			Size offset = GetGridOffset();
			point.Offset(offset.Width, offset.Height);
			return point;
		}

		public Point PointToGlobal(Point point, int firstColumn, int firstRow)
		{
			Size offset = GetGridOffset(firstColumn, firstRow);
			point.Offset(offset.Width, offset.Height);
			return point;
		}

		/// <summary>
		/// Converts a point from the global coordinate system of the sheet
		/// to the local coordinate system of the grid view.
		/// </summary>
		/// <param name="point">Point to convert.</param>
		/// <returns>The converted point.</returns>
		public Point PointToLocal(Point point)
		{
			Size offset = GetGridOffset();
			point.Offset(-offset.Width, -offset.Height);
			return point;
		}

		public Point PointToLocal(Point point, int firstColumn, int firstRow)
		{
			Size offset = GetGridOffset(firstColumn, firstRow);
			point.Offset(-offset.Width, -offset.Height);
			return point;
		}

		#endregion

		#region navigation

		/// <summary>
		/// Moves the active cell one step for Enter or Tab. Here inner means along the row, which
		/// is Tab, and forward means without Shift. It first tries to move inside the selection,
		/// and falls back to a plain step across the sheet.
		/// </summary>
		private Cell GetAdvanced(Cell cell, bool forward, bool inner)
		{
			if (worksheet == null || Selection == null)
				return null;

			int i = Selection.ActiveRange;
			var advanced = GetAdvanced(cell, forward, inner, ref i);
			if (advanced != null)
			{
				// The recursive overload may wrap to another range, so the chosen range index is
				// committed only when a cell is found.
				Selection.ActiveRange = i;
				return advanced;
			}

			// stay on the current cell if it is on the last 
			// row/column for the given advance direction
			var edge = forward ? worksheet.Columns.GetLast() : 0;
			if (inner)
			{
				if (cell.Column == edge)
					return cell;
			}
			else
			{
				edge = forward ? worksheet.Rows.GetLast() : 0;
				if (cell.Row == edge)
					return cell;
			}

			int col = cell.Column;
			int row = cell.Row;
			// Stepping out of a merged cell starts from its far edge in the direction of travel,
			// so the move does not land back inside the same merge.
			CellRange merged = worksheet.GetMergedCell(cell);
			if (merged != null)
			{
				if (inner)
				{
					col = (forward) ? merged.Right : merged.Left;
				}
				else
				{
					row = (forward) ? merged.Bottom : merged.Top;
				}
			}

			return inner
				? (forward
					? worksheet.Cells[worksheet.Columns.GetNext(col), row]
					: worksheet.Cells[worksheet.Columns.GetPrevious(col), row])
				: (forward
					? worksheet.Cells[col, worksheet.Rows.GetNext(row)]
					: worksheet.Cells[col, worksheet.Rows.GetPrevious(row)]);
		}

		/// <summary>
		/// Returns null when the cell is outside the selection, or when the only selected range is
		/// a single cell; the caller then moves freely. The index i is updated in place when the
		/// move wraps to another range.
		/// </summary>
		private Cell GetAdvanced(
			Cell cell,
			bool forward,
			bool inner,
			ref int i)
		{
			if (cell == null)
				throw new ArgumentNullException("cell", "Must be specified in order to scroll it into view.");

			int col = cell.Column;
			int row = cell.Row;
			if (worksheet == null ||
				Selection.IsEmpty ||
				!Selection.Contains(col, row))
				return null;

			CellRef range = Selection.Ranges[i];
			if (IsSingleCellRange(range) && !Selection.IsMultiple)
				return null;

			int left = range.Left;
			int top = range.Top;
			int right = range.Right;
			int bottom = range.Bottom;

			// Inside a merge, the position jumps to the merge's far edge. When the merge spans the
			// whole range width (or height, for vertical moves), it also jumps to the far row or
			// column, so the next step leaves the merge instead of stopping at a cell inside it.
			CellRange merged = worksheet.GetMergedCell(cell);
			if (merged != null)
			{
				if (inner)
				{
					if (forward)
					{
						col = merged.Right;
						if (col == right && merged.Left == left)
							row = merged.Bottom;
					}
					else
					{
						col = merged.Left;
						if (col == left && merged.Right == right)
							row = merged.Top;
					}
				}
				else
				{
					if (forward)
					{
						row = merged.Bottom;
						if (row == bottom && merged.Top == top)
							col = merged.Right;
					}
					else
					{
						row = merged.Top;
						if (row == top && merged.Bottom == bottom)
							col = merged.Left;
					}
				}
			}

			int newCol = 0;
			int newRow = 0;
			// At the last cell of the range in the direction of travel, the move wraps to the
			// start of the next range, or of the previous one when moving backward. With a single
			// range it wraps to that range's own start.
			if ((forward ? col >= right : col <= left) &&
				(forward ? row >= bottom : row <= top))
			{
				if (Selection.Ranges.Count > 1)
				{
					if (forward)
						i = (i + 1) % Selection.Ranges.Count;
					else
						i = (i + Selection.Ranges.Count - 1) % Selection.Ranges.Count;

					range = Selection.Ranges[i];
					left = range.Left;
					top = range.Top;
					right = range.Right;
					bottom = range.Bottom;
				}

				// go to the ranged start
				newCol = forward ? left : right;
				newRow = forward ? top : bottom;
			}
			else if (
				inner &&
				(forward ? col >= right : col <= left) &&
				(forward ? row < bottom : row > top))
			{
				newCol = forward ? left : right;
				newRow = forward
					? worksheet.Rows.GetNext(row)
					: worksheet.Rows.GetPrevious(row);
			}
			else if (
				!inner &&
				(forward ? col < right : col > left) &&
				(forward ? row >= bottom : row <= top))
			{
				newCol = forward
					? worksheet.Columns.GetNext(col)
					: worksheet.Columns.GetPrevious(col);
				newRow = forward ? top : bottom;
			}
			else
			{
				newCol = inner
					? (forward
						? worksheet.Columns.GetNext(col)
						: worksheet.Columns.GetPrevious(col))
					: col;
				newRow = inner
					? row
					: (forward
						? worksheet.Rows.GetNext(row)
						: worksheet.Rows.GetPrevious(row));
			}

			// If the target lies inside a merge but is not its leading row or column within the
			// range, move again from there. This skips covered cells of the merge, so the active
			// cell never lands inside one.
			merged = worksheet.GetMergedCell(newCol, newRow);
			if (merged != null)
			{
				CellRef intersection = merged.CellRef.Intersect(range);
				if (intersection.IsValid &&
					((inner && intersection.Top != newRow) ||
					(!inner && intersection.Left != newCol)))
				{
					return GetAdvanced(worksheet.Cells[newCol, newRow], forward, inner, ref i);
				}
			}

			return worksheet.Cells[newCol, newRow];
		}

		#endregion

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);

			// A drag or resize in progress is cancelled when focus is lost, so it cannot finish
			// against stale mouse state.
			if (currentInteraction != null)
			{
				if (currentInteraction.IsInteracting)
				{
					currentInteraction.CancelInteraction();
					currentInteraction = null;
				}
			}

			CloseDropDown(false);
		}

		#region inplace edit

		// The editor control created by the grid view itself for the current edit, or null.
		private Control ownedInplaceEditor;

		/// <summary>
		/// Initiates an inplace edit operation by the grid view. Raises the InplaceEditStarting
		/// and InplaceEditStarted events.
		/// </summary>
		/// <param name="item">The item which should be edited.</param>
		/// <returns>The inplace edit control handling the operation.</returns>
		public Control BeginEdit(IInplaceEditable item)
		{
			if (bzm)
			{
				MessageBox.Show(this, "This version of Spreadsheet for WinForms is an evaluation version. Get the full version at www.ixvotran.eu.");
				return null;
			}

			if (isEndingEdit)
				return null;

			// commit pending edit
			if (isEditing)
				EndEdit(true);

			// A cell may resolve to a different edit target before the start event is raised.
			if (item is Cell)
				item = ResolveEditItem((Cell)item);

			// give the user a chance to disallow the edit
			Control editor;
			if (!ConfirmInplaceEditStarting(item, out editor))
				return null;

			// get the edited item
			isEditing = true;
			editedItem = item;

			// cells need visibility for edit
			if (editedItem is Cell)
				EnsureVisible(editedItem as Cell);

			// calculate the container bounds
			Rectangle ctlBounds = GetEditBounds(item);

			// the container that includes the edit control and a label for annotations
			editPanel = new Panel();
			editPanel.Padding = new Padding(2);
			// Annotation containers size themselves to their content. MinimumSize keeps them at
			// least as large as the annotation's bounds.
			if (!(editedItem is Cell))
			{
				// workaround since setting ctlBounds.Height ignores the property value
				editPanel.AutoSize = true;
				editPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			}
			editPanel.Bounds = ctlBounds;
			editPanel.MinimumSize = ctlBounds.Size;
			editPanel.BackColor = Color.SteelBlue;

			if (editor != null)
				inputControl = editor;
			else
				// create the inplace editor control
				inputControl = ownedInplaceEditor = GetEditorControl(editedItem);

			// inputTextBox is null for editors that are not text boxes. Keyboard range picking through
			// SetInplaceRange then does nothing.
			inputTextBox = inputControl as TextBoxBase;

			// subscribe for events
			inputControl.Leave += OnInputControlLost;
			inputControl.KeyDown += OnInputControlKeyDown;
			inputControl.KeyPress += OnInputControlKeyPress;
			if (inputControl is FormulaTextBox)
				(inputControl as FormulaTextBox).Changed += OnFormulaTextChanged;

			// Only cell editors treat Enter and Tab as input keys and grow with their text.
			// Annotations keep the fixed handlers.
			if (editedItem is Cell)
			{
				inputControl.PreviewKeyDown += OnInputControlPreviewKeyDown;
				inputControl.TextChanged += OnInputControlTextChanged;
			}

			// setup controls
			editPanel.Controls.Add(inputControl);
			Controls.Add(editPanel);

			// show the text to be edited
			string text = item.GetTextToEdit();
			// Custom editors that implement IInplaceEditor get the raw cell value. Every other
			// editor gets the text form.
			if (inputControl is IInplaceEditor && editedItem is Cell)
				(inputControl as IInplaceEditor).Value = (editedItem as Cell).Data;
			else
				inputControl.Text = text;

			// Each edit starts out of range-picking mode.
			inplaceRangeOriginCell = null;
			inplaceRangeCurrent = null;

			OnInplaceEditStarted(new InplaceEditEventArgs(editedItem, inputControl));

			return inputControl;
		}

		public void UpdateEdit(string text)
		{
			if (!isEditing)
				return;
			inputControl.Text = text;
		}

		/// <summary>
		/// Terminates an inplace edit operation by the grid view. If the edit operation is not initiated
		/// by BeginEdit, the call to EndEdit is ignored. This method raises the InplaceEditValidation and
		/// InplaceEditEnding events. After inplace edit completes the InplaceEditEnded event is raised.
		/// </summary>
		/// <param name="acceptChanges">True to apply inplace edit changes, false to discard inplace edit changes.</param>
		public void EndEdit(bool acceptChanges)
		{
			// isEndingEdit guards against re-entry. Focus loss, message boxes and the ended event can all
			// call EndEdit again while it is still running.
			if (!isEditing || isEndingEdit)
				return;

			if (acceptChanges)
			{
				// If a start-of-end handler rejects the commit, the editor stays open and gets
				// focus back.
				if (!ConfirmInplaceEditEnding(editedItem, inputControl, acceptChanges))
				{
					inputControl.Focus();
					return;
				}
			}

			isEndingEdit = true;

			if (!acceptChanges)
			{
				if (inputControl is FormulaTextBox)
				{
					var ftb = (FormulaTextBox)inputControl;
					if (ftb.CellRefs != null && ftb.CellRefs.Count > 0)
					{
						ftb.CellRefs.Clear();
						Invalidate();
					}
				}
			}

			bool validationRequired = true;

			// Old and new values are read before the editor is torn down, because inputControl and editedItem are
			// cleared further below.
			string original = editedItem.GetTextToEdit();
			string changed = inputControl.Text;

			// check for effectively empty old and new values first
			bool wasNull = string.IsNullOrEmpty(original);
			bool isNull = string.IsNullOrEmpty(changed);

			object originalObj = original;
			// For cells, emptiness is judged by the stored data rather than its text. A cell
			// holding an empty string is therefore not "was null".
			if (editedItem is Cell)
			{
				originalObj = ((Cell)editedItem).Data;
				wasNull = originalObj == null;
			}

			// then check contents for strict equality
			object changedObj = changed;
			// Values from custom editors skip the text validation rules.
			if (inputControl is IInplaceEditor)
			{
				changedObj = (inputControl as IInplaceEditor).Value;
				isNull = changedObj == null;
				validationRequired = false;
			}

			// The editor is disabled and unhooked before it is removed, so the Leave raised during
			// removal cannot call EndEdit again.
			inputControl.Enabled = false;
			inputControl.Leave -= OnInputControlLost;
			inputControl.KeyDown -= OnInputControlKeyDown;
			inputControl.KeyPress -= OnInputControlKeyPress;
			if (inputControl is FormulaTextBox)
				(inputControl as FormulaTextBox).Changed -= OnFormulaTextChanged;

			if (editedItem is Cell)
			{
				inputControl.PreviewKeyDown -= OnInputControlPreviewKeyDown;
				inputControl.TextChanged -= OnInputControlTextChanged;
			}

			Controls.Remove(editPanel);

			if (inputControl is FormulaTextBox)
				((FormulaTextBox)inputControl).Done();

			Font ownedFont = null;
			if (inputControl == ownedInplaceEditor)
			{
				if (!object.ReferenceEquals(inputControl.Font, editPanel.Font))
					ownedFont = inputControl.Font;
			}
			else
				editPanel.Controls.Remove(inputControl);
			editPanel.Dispose();
			if (ownedFont != null)
				ownedFont.Dispose();
			ownedInplaceEditor = null;

			isEditing = false;
			inputControl = null;
			editPanel = null;

			// always keep a reference to the proxy object,
			// even if an exception occurs in the following code
			var editedProxy = editedItem;
			editedItem = null;

			// test if validation is required
			bool pairsDiffer = !object.Equals(changedObj, originalObj);
			// Changing from one empty form to another, such as null to "", is not a change, so
			// nothing is validated or written.
			bool bothEmpty = (wasNull && isNull);
			bool inputChanged = pairsDiffer && !bothEmpty;

			// Both operands are bools, so & here gives the same result as &&.
			if (acceptChanges & inputChanged)
			{
				bool confirmed = true;
				// On a Stop error, or when the user declines a warning or information prompt, the
				// edit is dropped, not reopened. Focus returns to the grid.
				if (editedProxy is Cell && validationRequired)
				{
					Cell cell = editedProxy as Cell;
					// run strict validation
					IValidation v = cell.GetValidation();
					if (v != null &&
						!Validator.Validate(v, worksheet.Workbook, cell, changed))
					{
						if (v.ShowError)
						{
							switch (v.ErrorAction)
							{
								case ValidationErrorAction.Stop:
									MessageBox.Show(this, v.ErrorMessage,
										v.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
									base.Focus();
									confirmed = false;
									break;
								case ValidationErrorAction.Warning:
									confirmed = MessageBox.Show(this, v.ErrorMessage,
										v.ErrorTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
											== DialogResult.OK;
									base.Focus();
									break;
								case ValidationErrorAction.Information:
									confirmed = MessageBox.Show(this, v.ErrorMessage,
										v.ErrorTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Information)
											== DialogResult.OK;
									base.Focus();
									break;
								case ValidationErrorAction.RaiseEvent:
									confirmed = worksheet.ConfirmValidationFailed(changed, cell);
									break;
							}
						}
					}
				}

				if (confirmed)
				{
					// try to save the edit results
					using (TrackChangesCommand command = TrackChangesIfPossible())
					{
						try
						{
							if (changedObj is string)
								editedProxy.SetEditedText(changed);
							else if (editedProxy is Cell)
								(editedProxy as Cell).SetData(changedObj, 0, 0);
						}
						catch
						{
							// parsing may fail due to invalid input
							if (command != null)
								command.Undo();
						}
					}
				}
			}

			OnInplaceEditEnded(new InplaceEditValidationEventArgs(
				editedProxy, null, acceptChanges));
			// isEndingEdit is not cleared if anything above throws, and later edits are then refused.
			isEndingEdit = false;
		}

		private void OnInputControlKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape)
				EndEdit(false);

			if (editedItem is Cell)
			{
				// Enter and Tab commit the edit and advance; Shift reverses the direction.
				// Ctrl+Enter is left to the text box.
				if ((e.KeyCode == Keys.Enter && !e.Control) || e.KeyCode == Keys.Tab)
				{
					// advance the selection, take into account Enter and Shift modifiers
					EndEdit(true);
					Cell newSelection = GetAdvanced(
						activeCell,
						!e.Shift,
						(e.KeyCode == Keys.Tab));
					if (newSelection != null)
					{
						SetActiveCell(newSelection);
						EnsureVisible(newSelection);
					}

					// With no multi-cell selection, the selection follows the new active cell.
					if (Selection.IsEmpty || IsSingleCellRange(Selection.Ranges[0]))
						SetCellSelection(newSelection);
				}

				// While picking a range, arrow moves continue from the cell last picked instead of
				// from the cell being edited.
				Cell currentCell = inplaceRangeOriginCell;
				if (currentCell == null)
					currentCell = activeCell;

				bool targetMove = e.KeyCode == Keys.Left && bxb;
				bool targetMoveUp = e.KeyCode == Keys.Up && bxb;
				bool targetMoveRight = e.KeyCode == Keys.Right && bxb;
				bool targetMoveDown = e.KeyCode == Keys.Down && bxb;
				bool targetMoveHome = (e.KeyCode == Keys.Home) && bxb;
				bool targetMoveEnd = (e.KeyCode == Keys.End) && bxb;
				// Alt+PageUp and Alt+PageDown page sideways. They must be tested before the plain
				// PageUp and PageDown flags, which are also true when Alt is held.
				bool targetPageUp = (e.KeyCode == Keys.PageUp) && e.Alt && bxb;
				bool targetPageUp2 = (e.KeyCode == Keys.PageUp) && bxb;
				bool targetPageDown = (e.KeyCode == Keys.PageDown) && e.Alt && bxb;
				bool targetPageDown2 = (e.KeyCode == Keys.PageDown) && bxb;

				if (targetMove || targetMoveRight ||
					targetMoveUp || targetMoveDown ||
					targetMoveHome || targetMoveEnd ||
					targetPageUp || targetPageUp2 ||
					targetPageDown || targetPageDown2)
				{
					bool inputHandled = false;
					if (inputControl != null)
					{
						string input = inputControl.Text;

						// Arrow keys insert a reference only when formula evaluation is on and one
						// of these holds: the text is just "=", a pick is already in progress, or
						// the formula does not yet parse, for example "=A1+". Otherwise the edit
						// is committed and the arrow moves the active cell.
						if (worksheet.EnableFormulaEvaluation && (
							input == "=" ||
							inplaceRangeOriginCell != null ||
							Utilities.IsFormula(input) &&
							Utilities.CreateExpression(input, locale) == null))
						{
							Cell target = null;

							CellRef targetRange = inplaceRangeCurrent;
							if (targetRange == null)
								targetRange = currentCell.CellRef;

							CellRef newTargetRange = null;
							if (targetMove)
							{
								newTargetRange = MoveLeft(
									e.Shift, e.Control, currentCell, targetRange, out target);
							}
							else if (targetMoveRight)
							{
								newTargetRange = MoveRight(
									e.Shift, e.Control, currentCell, targetRange, out target);
							}
							else if (targetMoveUp)
							{
								newTargetRange = MoveUp(
									e.Shift, e.Control, currentCell, targetRange, out target);
							}
							else if (targetMoveDown)
							{
								newTargetRange = MoveDown(
									e.Shift, e.Control, currentCell, targetRange, out target);
							}
							else if (targetMoveHome)
							{
								newTargetRange = MoveHome(
									e.Shift, e.Control, currentCell, targetRange, out target);
							}
							else if (targetMoveEnd)
							{
								newTargetRange = MoveEnd(
									e.Shift, e.Control, currentCell, targetRange, out target);
							}
							else if (targetPageUp)
							{
								if (e.Shift)
								{
									newTargetRange = ExtendSelectionPageLeft(currentCell, targetRange);
								}
								else
								{
									newTargetRange = PageLeftCore(currentCell, false, out target);
								}
							}
							else if (targetPageUp2)
							{
								if (e.Shift)
								{
									newTargetRange = ExtendSelectionPageUp(currentCell, targetRange);
								}
								else
								{
									newTargetRange = PageUpCore(currentCell, false, out target);
								}
							}
							else if (targetPageDown)
							{
								if (e.Shift)
								{
									newTargetRange = ExtendSelectionPageRight(currentCell, targetRange);
								}
								else
								{
									newTargetRange = PageRightCore(currentCell, false, out target);
								}
							}
							else if (targetPageDown2)
							{
								if (e.Shift)
								{
									newTargetRange = ExtendSelectionPageDown(currentCell, targetRange);
								}
								else
								{
									newTargetRange = PageDownCore(currentCell, false, out target);
								}
							}

							SetInplaceRange(newTargetRange, target);

							inputHandled = true;
						}
					}

					if (!inputHandled)
					{
						EndEdit(true);
						ProcessNavigationKey(
							e.KeyCode, e.Shift, e.Control, e.Alt);
					}
				}

				// F2 switches from range picking to caret editing, so arrows move inside the text
				// from then on.
				if (e.KeyCode == Keys.F2)
				{
					// edit mode changed, reset user input mode
					bxb = false;
					return;
				}
			}
			else if (editedItem is Annotation)
			{
				if (e.KeyCode == Keys.Enter && !e.Control)
				{
					EndEdit(true);
				}
			}
		}

		public void SetInplaceRange(CellRef newRange, Cell newActiveCell)
		{
			if (inputTextBox == null)
				return;
			// References typed in are stored in relative, sheet-local form, so the inserted text
			// has no sheet prefix or $ signs.
			newRange = newRange.ToRelativeAndLocal();

			// Repeating the same pick does nothing, so the text is not rewritten.
			if (object.Equals(inplaceRangeOriginCell, newActiveCell) && object.Equals(inplaceRangeCurrent, newRange))
				return;

			var ftb = inputTextBox as FormulaTextBox;
			if (ftb != null)
				ftb.SuspendRepaint();

			// The first pick saves the caret position as the insertion point. Later picks reselect
			// the text inserted before (insertedRangeStart, insertedRangeLength) and replace it, so each arrow press swaps the
			// reference instead of adding another.
			if (inplaceRangeOriginCell == null)
			{
				// this is the first target selection
				insertedRangeStart = inputTextBox.SelectionStart;
			}
			else
			{
				inputTextBox.SelectionStart = insertedRangeStart;
				inputTextBox.SelectionLength = insertedRangeLength;
			}

			string rangeText = newRange.ToString();

			inputTextBox.SelectedText = rangeText;
			insertedRangeLength = rangeText.Length;

			inplaceRangeOriginCell = newActiveCell;
			inplaceRangeCurrent = newRange;

			if (ftb != null)
				ftb.ResumeRepaint();
		}

		private void OnInputControlKeyPress(object sender, KeyPressEventArgs e)
		{
			// user typed in the editor, must reset target selection mode
			inplaceRangeOriginCell = null;
			inplaceRangeCurrent = null;
		}

		private void OnInputControlLost(object sender, EventArgs e)
		{
			EndEdit(true);
		}

		private void OnFormulaTextChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		private void OnInputControlPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Tab)
				e.IsInputKey = true;
		}

		private void OnInputControlTextChanged(object sender, EventArgs e)
		{
			TextBoxBase box = sender as TextBoxBase;
			if (box == null)
				return;

			int hMargin = editPanel.Padding.Left + editPanel.Padding.Right;
			// The vertical margin is taken from the left and right padding. With the uniform
			// padding of 2 set in BeginEdit this equals top plus bottom.
			int vMargin = editPanel.Padding.Left + editPanel.Padding.Right;
			// Measured within the current width, the editor grows to fit the text, and wrapped
			// text grows taller. The extra 2 pixels leave room for the caret.
			Size prefSize = TextRenderer.MeasureText(
				box.Text, box.Font, new Size(editPanel.Width - (hMargin + 2), editPanel.Height - vMargin),
				box.WordWrap ? TextFormatFlags.WordBreak : TextFormatFlags.Default);

			editPanel.Width = prefSize.Width + hMargin + 2;
			editPanel.Height = prefSize.Height + vMargin;
		}

		private Rectangle GetEditBounds(IInplaceEditable item)
		{
			Rectangle bounds = Rectangle.Empty;

			if (item is Cell)
			{
				Cell cell = item as Cell;
				CellRange merged = worksheet.GetMergedCell(cell);
				if (merged != null)
				{
					bounds = GetRangeRect(merged);
				}
				else
					bounds = GetCellRect(cell);
			}
			else if (item is Annotation)
			{
				Annotation annotation = item as Annotation;
				if (annotation.CellAnnotation != null)
				{
					var ca = annotation.CellAnnotation;
					bounds = GetObjectRect(ca);
				}
			}

			// The editor covers the cell's grid lines: one pixel outward on every side plus one on
			// the far edges. A 64×20 cell gives a 67×23 editor.
			bounds.Inflate(1, 1);
			bounds.Width += 1;
			bounds.Height += 1;

			return bounds;
		}

		private TextBoxBase GetEditorControl(IInplaceEditable item)
		{
			FormulaTextBox box =
				new FormulaTextBox(worksheet.Workbook, CellRangeColors);
			// Arrow navigation inside the text box is turned off while range picking, so arrow
			// keys reach the grid handler.
			box.AllowArrowNavigation = !bxb;

			box.ScrollBars = RichTextBoxScrollBars.None;
			box.BorderStyle = BorderStyle.None;
			box.Multiline = true;
			box.Dock = DockStyle.Fill;

			if (item is Cell)
			{
				Cell cell = item as Cell;
				MixedStyle style = cell.GetStyle();
				object cellData = cell.CellStorage != null ? cell.CellStorage.Value : null;

				Color? backColor = Utilities.GetBrushColor(style.Background);
				if (backColor != null)
					box.BackColor = Color.FromArgb(255, (Color)backColor);
				box.ForeColor = (Color)style.TextColor.Value;
				box.Font = new Font(
					style.FontName, Unscale((float)style.FontSize.Value),
					style.FontStyle);
				box.SelectionAlignment =
					Utilities.ToHAlignment(
						style.HorizontalAlignment,
						cellData != null ? cellData.GetType() : 
							IxvoTran.Spreadsheet.Expressions.Types.Text);
				box.WordWrap = (bool)style.WrapText.Value;
				box.AcceptsTab = false;
				box.EnableAutoFormatting = worksheet.EnableFormulaEvaluation;
			}
			else if (item is Annotation)
			{
				box.EnableAutoFormatting = false;
				box.AcceptsTab = false;
				box.WordWrap = true;

				Annotation annotation = item as Annotation;
				if (annotation.CellAnnotation != null)
				{
					var ca = annotation.CellAnnotation;
					box.BackColor = ca.BackColor.HasValue
						? ca.BackColor.Value : SystemColors.Info;
					box.ForeColor = ca.TextColor.HasValue
						? ca.TextColor.Value : SystemColors.InfoText;
					box.Font = new Font(
						!string.IsNullOrEmpty(ca.FontName) ? ca.FontName : "Tahoma",
						ca.FontSize.HasValue ? (float)ca.FontSize.Value : 9,
						Utilities.GetFontStyle(
							ca.FontBold,
							ca.FontItalic,
							ca.FontUnderline,
							ca.FontStrikeout));
				}
			}

			return box;
		}

		private void OpenItemListBox()
		{
			// Closing first keeps a single list open when this is called repeatedly.
			CloseDropDown(false);

			dropDownButton.Selected = true;
			dropDownList.Visible = true;
			dropDownList.Focus();

			Cell eActiveCell = EffectiveActiveCell;
			if (eActiveCell != null)
			{
				string text = eActiveCell.GetEditValue();
				dropDownList.SelectedItem = text;
			}
		}

		#endregion
	}
}
