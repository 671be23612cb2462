/*
 * Public helpers, event raisers and properties of the grid control that draws a worksheet and
 * reacts to its changes. Callers convert measures and zoom-scale values, toggle outline levels,
 * and go through the Raise/Confirm methods. Those methods build event arguments and pass them
 * through a protected virtual On method to the subscribed handler, then read back the handler's
 * choices such as Cancel, Abort, Allow or a new size. The Worksheet setter moves a fixed set of
 * handlers from the old sheet to the new one. Those handlers, and the scroll and active-cell
 * setters, share the cached layout values cleared by ClearIntCache, the scroll offsets and the
 * repaint queue. Most of them refresh in the same order: clear caches, adjust scroll bars,
 * validate the active cell, adjust the editor, then repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using IxvoTran.Charting;

namespace IxvoTran.Spreadsheet
{
	internal partial class GridView : System.Windows.Forms.Control
	{
		#region Public methods

		/// <summary>
		/// Convert the specified measure to pixels.
		/// </summary>
		/// <param name="measure">The measure to convert to pixels.</param>
		/// <returns></returns>
		public float GetPixelsF(Measure measure)
		{
			// The conversion uses the control's DpiContext, so the same measure can give different
			// pixel counts on displays with different DPI settings.
			return (float)measure.ConvertTo(MeasureUnit.Pixel, DpiContext).Amount;
		}

		/// <summary>
		/// Converts the specified measure to another measure of a different unit.
		/// </summary>
		/// <param name="measure">The measure to convert to a different unit.</param>
		/// <param name="unit">The measure unit to convert to.</param>
		/// <returns></returns>
		public Measure GetUnits(Measure measure, MeasureUnit unit)
		{
			// Like GetPixelsF, this delegates to Measure.ConvertTo with the control's DpiContext,
			// but returns the full Measure in the requested unit.
			return measure.ConvertTo(unit, DpiContext);
		}

		/// <summary>
		/// Scales the specified value.
		/// </summary>
		/// <param name="value">The value to scale.</param>
		/// <returns></returns>
		public int Scale(int value)
		{
			// With no worksheet attached there is no zoom factor, so the value passes through
			// unchanged.
			if (worksheet == null)
				return value;
			// The product is cast to int, so any fraction is truncated; for example 15 at a zoom
			// factor of 1.5 gives 22.5, which becomes 22.
			return (int)(value * worksheet.ZoomFactor);
		}

		/// <summary>
		/// Scales the specified value.
		/// </summary>
		/// <param name="value">The value to scale.</param>
		/// <returns></returns>
		public float Scale(float value)
		{
			if (worksheet == null)
				return value;
			return (int)(value * worksheet.ZoomFactor);
		}

		/// <summary>
		/// Applies the inverse scaling transform to the specified value.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public float Unscale(float value)
		{
			if (worksheet == null)
				return value;
			// Undoes the zoom by dividing; at a zoom factor of 2, a value of 100 gives 50. With no
			// worksheet the value is returned unchanged, matching Scale.
			return value / worksheet.ZoomFactor;
		}

		/// <summary>
		/// Private path for changing the horizontal offset that also raises ScrollXChanged. Equal
		/// and negative values are ignored before the public setter runs, so no event is raised for
		/// them.
		/// </summary>
		private void SetScrollX(int value)
		{
			if (scrollX == value)
				return;
			if (value < 0)
				return;
			// The ScrollX setter clamps the value to the last column and does the cache, scroll
			// bar, editor and repaint work. The event below is raised even if that clamping leaves
			// the offset unchanged.
			ScrollX = value;
			OnScrollXChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Vertical counterpart of SetScrollX: it drops equal or negative values, goes through the
		/// ScrollY setter, then raises ScrollYChanged.
		/// </summary>
		private void SetScrollY(int value)
		{
			if (scrollY == value)
				return;
			if (value < 0)
				return;
			ScrollY = value;
			OnScrollYChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Gets the mouse cursor corresponding to a specific hint.
		/// </summary>
		/// <param name="hint">Hint about what cursor is needed.</param>
		/// <returns></returns>
		public Cursor GetCursor(CursorHint hint)
		{
			// Each known hint maps to a cursor held in a field of this control. Any other hint
			// falls back to the control's current Cursor, so callers always get a cursor object
			// back.
			switch (hint)
			{
				case CursorHint.CounterDiagonalResize:
					return counterDiagonalResizeCursor;
				case CursorHint.DiagonalResize:
					return diagonalResizeCursor;
				case CursorHint.Disallow:
					return disallowCursor;
				case CursorHint.HorizontalResize:
					return horizontalResizeCursor;
				case CursorHint.HorizontalSplit:
					return horizontalSplitCursor;
				case CursorHint.Move:
					return moveCursor;
				case CursorHint.Pointer:
					return pointerCursor;
				case CursorHint.VerticalResize:
					return verticalResizeCursor;
				case CursorHint.VerticalSplit:
					return verticalSplitCursor;
				case CursorHint.AutoFill:
					return autoFillCursor;
				case CursorHint.Hyperlink:
					return hyperlinkCursor;
				default:
					return Cursor;
			}
		}

		/// <summary>
		/// Tries to grab the mouse, swallowing security exceptions, if any.
		/// </summary>
		public void TryCapture()
		{
			// Setting Capture can throw SecurityException when the code runs with restricted
			// permissions; the exception is caught here so a failed capture does not stop the
			// mouse handling.
			try
			{
				Capture = true;
			}
			catch (System.Security.SecurityException)
			{ }
		}

		/// <summary>
		/// Stops the automatic scrolling behavior;
		/// </summary>
		public void StopAutoScroll()
		{
			// Disabling the timer before dropping the reference stops further ticks. The null
			// check means a second call does nothing.
			if (scrollTimer != null)
			{
				scrollTimer.Enabled = false;
				scrollTimer = null;
			}
		}

		/// <summary>
		/// Toggles the visibility of the columns at a specific outline level.
		/// </summary>
		/// <param name="level">The level.</param>
		public void ToggleColumnOutline(int level)
		{
			// With no worksheet there are no outlines to toggle and no event is raised.
			if (worksheet == null)
				return;
			IEnumerable<Outline> outlines = worksheet.GetColumnRootOutlines();

			// Repainting is suspended for the whole recursive walk, so the many hide and expand
			// changes draw once when the using block disposes the suspension. The level event is
			// raised only after that.
			using (SuspendRepaint())
				ToggleColumnOutline(level, outlines);

			OnColumnOutlineLevelToggled(new OutlineEventArgs(level));
		}

		/// <summary>
		/// Recursive walk over an outline tree. Outlines below the requested level are expanded and
		/// their children visited; outlines at or above it have their columns hidden, and their
		/// children are not visited. For example, with level 2, a level-1 root is expanded and its
		/// level-2 children are hidden.
		/// </summary>
		private void ToggleColumnOutline(int level, IEnumerable<Outline> outlines)
		{
			foreach (var outline in outlines)
			{
				if (outline.OutlineLevel < level)
				{
					// The column just after an outline's end carries its collapsed flag. The
					// bounds check skips this when the outline ends on the last column, where no
					// such column exists.
					if (outline.End < worksheet.Columns.Count - 1)
						worksheet.Columns[outline.End + 1].IsCollapsedInternal = false;
					worksheet.ExpandColumnOutline(outline);
					ToggleColumnOutline(level, outline.SubOutlines);
				}
				else
				{
					if (outline.End < worksheet.Columns.Count - 1)
						worksheet.Columns[outline.End + 1].IsCollapsedInternal = true;

					// Hides the whole column span from Start to End in one indexed range
					// assignment.
					worksheet.Columns[outline.Start, outline.End].IsHidden = true;
				}
			}
		}

		/// <summary>
		/// Toggles the visibility of the rows at a specific outline level.
		/// </summary>
		/// <param name="level">The level.</param>
		public void ToggleRowOutline(int level)
		{
			if (worksheet == null)
				return;
			IEnumerable<Outline> outlines = worksheet.GetRowRootOutlines();

			using (SuspendRepaint())
				ToggleRowOutline(level, outlines);

			OnRowOutlineLevelToggled(new OutlineEventArgs(level));
		}

		/// <summary>
		/// Same recursive rule as the column version, applied to rows: expand and descend below the
		/// level, and hide the rows at or above it.
		/// </summary>
		private void ToggleRowOutline(int level, IEnumerable<Outline> outlines)
		{
			foreach (var outline in outlines)
			{
				if (outline.OutlineLevel < level)
				{
					// The collapsed flag is kept on the row after the outline and is skipped when
					// the outline ends on the last row.
					if (outline.End < worksheet.Rows.Count - 1)
						worksheet.Rows[outline.End + 1].IsCollapsedInternal = false;
					worksheet.ExpandRowOutline(outline);
					ToggleRowOutline(level, outline.SubOutlines);
				}
				else
				{
					if (outline.End < worksheet.Rows.Count - 1)
						worksheet.Rows[outline.End + 1].IsCollapsedInternal = true;

					worksheet.Rows[outline.Start, outline.End].IsHidden = true;
				}
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// Every On method follows the same pattern. The handler field is null when nothing is
		/// subscribed, so the check avoids a null call. Being protected virtual, a derived class
		/// can override it to see or change the arguments before or instead of the handlers.
		/// </summary>
		protected virtual void OnActiveCellChanged(EventArgs e)
		{
			if (activeCellChangedHandler != null)
				activeCellChangedHandler(this, e);
		}

		protected virtual void OnCellSelectionChanged(EventArgs e)
		{
			if (cellSelectionChangedHandler != null)
				cellSelectionChangedHandler(this, e);
		}

		/// <summary>
		/// Internal entry point so other grid classes can announce a selection change without
		/// building arguments themselves.
		/// </summary>
		internal void RaiseCellSelectionChanged()
		{
			OnCellSelectionChanged(EventArgs.Empty);
		}

		protected virtual void OnCellClicked(GenericMouseEventArgs<Cell> e)
		{
			if (cellClickedHandler != null)
				cellClickedHandler(this, e);
		}

		protected virtual void OnObjectClicked(GenericMouseEventArgs<InteractiveObject> e)
		{
			if (objectClickedHandler != null)
				objectClickedHandler(this, e);
		}

		protected virtual void OnColumnClicked(IndexMouseEventArgs e)
		{
			if (columnClickedHandler != null)
				columnClickedHandler(this, e);
		}

		protected virtual void OnRowClicked(IndexMouseEventArgs e)
		{
			if (rowClickedHandler != null)
				rowClickedHandler(this, e);
		}

		protected virtual void OnScrollXChanged(EventArgs e)
		{
			if (scrollXChangedHandler != null)
				scrollXChangedHandler(this, e);
		}

		protected virtual void OnScrollYChanged(EventArgs e)
		{
			if (scrollYChangedHandler != null)
				scrollYChangedHandler(this, e);
		}

		protected virtual void OnInplaceEditStarting(InplaceEditValidationEventArgs e)
		{
			if (inplaceEditStartingHandler != null)
				inplaceEditStartingHandler(this, e);
		}

		/// <summary>
		/// Asks subscribers whether in-place editing of the item may start. The arguments start
		/// with no edit control, so a handler may supply one; whatever it leaves in EditControl is
		/// handed back through the out parameter.
		/// </summary>
		public bool ConfirmInplaceEditStarting(IInplaceEditable item, out Control control)
		{
			var args = new InplaceEditValidationEventArgs(item, null);
			OnInplaceEditStarting(args);
			control = args.EditControl;
			// Editing may start unless a handler set Cancel on the shared arguments.
			return !args.Cancel;
		}

		protected virtual void OnInplaceEditStarted(InplaceEditEventArgs e)
		{
			if (inplaceEditStartedHandler != null)
				inplaceEditStartedHandler(this, e);
		}

		protected virtual void OnInplaceEditEnding(InplaceEditValidationEventArgs e)
		{
			if (inplaceEditEndingHandler != null)
				inplaceEditEndingHandler(this, e);
		}

		/// <summary>
		/// Asks subscribers whether the edit may end. The accepted flag tells them whether the edit
		/// is being committed, and a handler can veto the end by setting Cancel.
		/// </summary>
		public bool ConfirmInplaceEditEnding(IInplaceEditable item, Control editControl, bool accepted)
		{
			var args = new InplaceEditValidationEventArgs(item, editControl, accepted);
			OnInplaceEditEnding(args);
			return !args.Cancel;
		}

		protected virtual void OnInplaceEditEnded(InplaceEditEventArgs e)
		{
			if (inplaceEditEndedHandler != null)
				inplaceEditEndedHandler(this, e);
		}

		protected virtual void OnRequestWorksheet(RequestWorksheetEventArgs e)
		{
			if (requestWorksheetHandler != null)
				requestWorksheetHandler(this, e);
		}

		/// <summary>
		/// Both overloads raise the same event: one names a specific worksheet, the other an index
		/// relative to the current one. The handler decides what to do with the request.
		/// </summary>
		public void RaiseRequestWorksheet(Worksheet worksheet)
		{
			OnRequestWorksheet(new RequestWorksheetEventArgs(worksheet));
		}

		public void RaiseRequestWorksheet(int relativeIndex)
		{
			OnRequestWorksheet(new RequestWorksheetEventArgs(relativeIndex));
		}

		protected virtual void OnObjectStartModifying(ObjectInteractionValidationEventArgs e)
		{
			if (objectStartModifyingHandler != null)
				objectStartModifyingHandler(this, e);
		}

		protected virtual void OnObjectModifying(ObjectInteractionValidationEventArgs e)
		{
			if (objectModifyingHandler != null)
				objectModifyingHandler(this, e);
		}

		/// <summary>
		/// Raises the start event when a modification begins and the in-progress event while it
		/// continues. Both use the same validation arguments built from the interaction's current
		/// point and adjustment handle.
		/// </summary>
		public bool RaiseObjectModifying(InteractiveObject obj, InteractionState state, bool starting)
		{
			bool allow = true;
			var args = new ObjectInteractionValidationEventArgs(obj, state.CurrentPoint, state.AdjustmentHandle);
			if (starting)
				OnObjectStartModifying(args);
			else
				OnObjectModifying(args);
			// A Cancel from a handler only refuses this step. A handler that also asks for the
			// drag to be cancelled ends the whole interaction through CancelNow and forces a false
			// result.
			allow = !args.Cancel;

			if (args.ShouldCancelDrag())
			{
				state.CancelNow();
				allow = false;
			}

			return allow;
		}

		protected virtual void OnObjectModified(ObjectInteractionEventArgs e)
		{
			if (objectModifiedHandler != null)
				objectModifiedHandler(this, e);
		}

		public void RaiseObjectModified(InteractiveObject obj, Point mousePosition, AdjustmentHandles adjustmentHandle)
		{
			OnObjectModified(new ObjectInteractionEventArgs(obj, mousePosition, adjustmentHandle));
		}

		protected virtual void OnObjectModifyCancelled(ObjectInteractionEventArgs e)
		{
			if (objectModifyCancelledHandler != null)
				objectModifyCancelledHandler(this, e);
		}

		/// <summary>
		/// The reported position and handle come from the interaction state at the moment it was
		/// cancelled.
		/// </summary>
		public void RaiseObjectModifyCancelled(InteractiveObject obj, InteractionState state)
		{
			OnObjectModifyCancelled(new ObjectInteractionEventArgs(obj, state.CurrentPoint, state.AdjustmentHandle));
		}

		protected virtual void OnObjectSelecting(ObjectInteractionValidationEventArgs e)
		{
			if (objectSelectingHandler != null)
				objectSelectingHandler(this, e);
		}

		public bool RaiseObjectSelecting(InteractiveObject obj, Point mousePosition)
		{
			// Selection is not tied to a resize handle, so AdjustmentHandles.None is passed. The
			// result is true unless a handler cancelled.
			var args = new ObjectInteractionValidationEventArgs(obj, mousePosition, AdjustmentHandles.None);
			OnObjectSelecting(args);
			return !args.Cancel;
		}

		protected virtual void OnObjectSelected(ObjectEventArgs e)
		{
			if (objectSelectedHandler != null)
				objectSelectedHandler(this, e);
		}

		public void RaiseObjectSelected(InteractiveObject obj)
		{
			OnObjectSelected(new ObjectEventArgs(obj));
		}

		protected virtual void OnObjectDeselected(ObjectEventArgs e)
		{
			if (objectDeselectedHandler != null)
				objectDeselectedHandler(this, e);
		}

		public void RaiseObjectDeselected(InteractiveObject obj)
		{
			OnObjectDeselected(new ObjectEventArgs(obj));
		}

		protected virtual void OnObjectDeleting(ObjectValidationEventArgs e)
		{
			if (objectDeletingHandler != null)
				objectDeletingHandler(this, e);
		}

		/// <summary>
		/// Lets subscribers veto deleting the object; the caller is expected to delete only when
		/// this returns true.
		/// </summary>
		public bool ConfirmObjectDeleting(InteractiveObject obj)
		{
			var args = new ObjectValidationEventArgs(obj);
			OnObjectDeleting(args);
			return !args.Cancel;
		}

		protected virtual void OnObjectDeleted(ObjectEventArgs e)
		{
			if (objectDeletedHandler != null)
				objectDeletedHandler(this, e);
		}

		public void RaiseObjectDeleted(InteractiveObject obj)
		{
			OnObjectDeleted(new ObjectEventArgs(obj));
		}

		protected virtual void OnHyperlinkClicked(CellEventArgs e)
		{
			if (hyperlinkClickedHandler != null)
				hyperlinkClickedHandler(this, e);
		}

		internal void RaiseHyperlinkClicked(Cell cell)
		{
			OnHyperlinkClicked(new CellEventArgs(cell));
		}

		protected virtual void OnColumnGroupExpanded(ColumnEventArgs e)
		{
			if (columnGroupExpandedHandler != null)
				columnGroupExpandedHandler(this, e);
		}

		/// <summary>
		/// The column index is turned into the worksheet's Column object, so it must be a valid
		/// index into worksheet.Columns and a worksheet must be attached.
		/// </summary>
		internal void RaiseColumnGroupExpanded(int column)
		{
			OnColumnGroupExpanded(new ColumnEventArgs(worksheet.Columns[column]));
		}

		protected virtual void OnColumnGroupCollapsed(ColumnEventArgs e)
		{
			if (columnGroupCollapsedHandler != null)
				columnGroupCollapsedHandler(this, e);
		}

		internal void RaiseColumnGroupCollapsed(int column)
		{
			OnColumnGroupCollapsed(new ColumnEventArgs(worksheet.Columns[column]));
		}

		protected virtual void OnRowGroupCollapsed(RowEventArgs e)
		{
			if (rowGroupCollapsedHandler != null)
				rowGroupCollapsedHandler(this, e);
		}

		/// <summary>
		/// Like the column version, the index is resolved through worksheet.Rows before the event
		/// is raised.
		/// </summary>
		internal void RaiseRowGroupCollapsed(int row)
		{
			OnRowGroupCollapsed(new RowEventArgs(worksheet.Rows[row]));
		}

		protected virtual void OnRowGroupExpanded(RowEventArgs e)
		{
			if (rowGroupExpandedHandler != null)
				rowGroupExpandedHandler(this, e);
		}

		internal void RaiseRowGroupExpanded(int row)
		{
			OnRowGroupExpanded(new RowEventArgs(worksheet.Rows[row]));
		}

		protected virtual void OnColumnOutlineLevelToggled(OutlineEventArgs e)
		{
			if (columnOutlineLevelToggledHandler != null)
				columnOutlineLevelToggledHandler(this, e);
		}

		protected virtual void OnRowOutlineLevelToggled(OutlineEventArgs e)
		{
			if (rowOutlineLevelToggledHandler != null)
				rowOutlineLevelToggledHandler(this, e);
		}

		protected virtual void OnDrawColumn(DrawColumnEventArgs e)
		{
			if (drawColumnHandler != null)
				drawColumnHandler(this, e);
		}

		protected virtual void OnDrawRow(DrawRowEventArgs e)
		{
			if (drawRowHandler != null)
				drawRowHandler(this, e);
		}

		protected virtual void OnColumnsResized(ColumnRangeEventArgs e)
		{
			if (columnsResizedHandler != null)
				columnsResizedHandler(this, e);
		}

		/// <summary>
		/// Reports a finished resize for the whole column range at once, not column by column.
		/// </summary>
		internal void RaiseColumnsResized(ColumnRange columnRange)
		{
			OnColumnsResized(new ColumnRangeEventArgs(columnRange));
		}

		protected virtual void OnRowsResized(RowRangeEventArgs e)
		{
			if (rowsResizedHandler != null)
				rowsResizedHandler(this, e);
		}

		internal void RaiseRowsResized(RowRange rowRange)
		{
			OnRowsResized(new RowRangeEventArgs(rowRange));
		}

		protected virtual void OnColumnsMoved(ColumnRangeEventArgs e)
		{
			if (columnsMovedHandler != null)
				columnsMovedHandler(this, e);
		}

		internal void RaiseColumnsMoved(ColumnRange columnRange)
		{
			OnColumnsMoved(new ColumnRangeEventArgs(columnRange));
		}

		protected virtual void OnRowsMoved(RowRangeEventArgs e)
		{
			if (rowsMovedHandler != null)
				rowsMovedHandler(this, e);
		}

		internal void RaiseRowsMoved(RowRange rowRange)
		{
			OnRowsMoved(new RowRangeEventArgs(rowRange));
		}

		protected virtual void OnColumnsMoving(ColumnRangeMovingEventArgs e)
		{
			if (columnsMovingHandler != null)
				columnsMovingHandler(this, e);
		}

		/// <summary>
		/// Called while a move is in progress; initial marks the first call of a drag. Allow says
		/// whether this step may go ahead, and Abort, returned through the out parameter, lets a
		/// handler stop the whole move.
		/// </summary>
		internal bool RaiseColumnsMoving(ColumnRange columnRange, bool initial, out bool abort)
		{
			var args = new ColumnRangeMovingEventArgs(columnRange, initial);
			OnColumnsMoving(args);
			abort = args.Abort;
			return args.Allow;
		}

		protected virtual void OnRowsMoving(RowRangeMovingEventArgs e)
		{
			if (rowsMovingHandler != null)
				rowsMovingHandler(this, e);
		}

		internal bool RaiseRowsMoving(RowRange rowRange, bool initial, out bool abort)
		{
			var args = new RowRangeMovingEventArgs(rowRange, initial);
			OnRowsMoving(args);
			abort = args.Abort;
			return args.Allow;
		}

		protected virtual void OnColumnsResizing(ColumnRangeResizingEventArgs e)
		{
			if (columnsResizingHandler != null)
				columnsResizingHandler(this, e);
		}

		/// <summary>
		/// Like the moving check, but also lets a handler change the proposed width. The width
		/// passed by ref is put in the arguments and then overwritten with whatever the handler
		/// left there, so the caller applies the adjusted size.
		/// </summary>
		internal bool RaiseColumnsResizing(ColumnRange columnRange, bool initial, out bool abort, ref Measure width)
		{
			var args = new ColumnRangeResizingEventArgs(columnRange, initial, width);
			OnColumnsResizing(args);
			abort = args.Abort;
			width = args.Width;
			return args.Allow;
		}

		protected virtual void OnRowsResizing(RowRangeResizingEventArgs e)
		{
			if (rowsResizingHandler != null)
				rowsResizingHandler(this, e);
		}

		/// <summary>
		/// Row counterpart of RaiseColumnsResizing: the height is passed in, may be changed by
		/// handlers, and is written back along with Abort and Allow.
		/// </summary>
		internal bool RaiseRowsResizing(RowRange rowRange, bool initial, out bool abort, ref Measure height)
		{
			var args = new RowRangeResizingEventArgs(rowRange, initial, height);
			OnRowsResizing(args);
			abort = args.Abort;
			height = args.Height;
			return args.Allow;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Hides the base property so that every assignment also invalidates the control and
		/// redraws the new background at once.
		/// </summary>
		public new Color BackColor
		{
			get { return base.BackColor; }
			set
			{
				base.BackColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Designer serialization hooks found by naming convention: white is treated as the
		/// default, so only other colors are written, and Reset goes back to white.
		/// </summary>
		internal bool ShouldSerializeBackColor()
		{
			return !BackColor.Equals(Color.White);
		}

		internal void ResetBackColor()
		{
			BackColor = Color.White;
		}

		[DefaultValue(null)]
		public Worksheet Worksheet
		{
			get
			{
				return worksheet;
			}
			set
			{
				// Assigning the same worksheet again is a no-op, so the handlers are not attached
				// twice.
				if (worksheet == value)
					return;

				// Any in-place edit on the old sheet is ended before anything else changes. The
				// false argument is passed to EndEdit as it stands.
				EndEdit(false);

				// Each handler attached to the old sheet is removed, so the old sheet does not
				// keep calling into this control. The measurer built for that sheet is then
				// disposed. This list must match the subscription list below one for one.
				if (worksheet != null)
				{
					worksheet.CellsClearing -= spreadsheet_CellsClearing;
					worksheet.CellUpdated -= spreadsheet_CellUpdated;
					worksheet.ObjectUpdated -= spreadsheet_ObjectUpdated;
					worksheet.InitializationCompleted -= spreadsheet_InitializationCompleted;
					worksheet.CellsUpdated -= spreadsheet_CellRangeEdited;
					worksheet.CellsMerged -= spreadsheet_CellRangeMerged;
					worksheet.CellsInserted -= spreadsheet_CellsInserted;
					worksheet.CellsRemoved -= spreadsheet_CellsRemoved;
					worksheet.CellStyleChanged -= spreadsheet_CellStyleChanged;
					worksheet.NotifyRowStyleChanged -= spreadsheet_NotifyRowStyleChanged;
					worksheet.NotifyColumnStyleChanged -= spreadsheet_NotifyColumnStyleChanged;
					worksheet.ColumnChanged -= spreadsheet_ColumnChanged;
					worksheet.RowChanged -= spreadsheet_RowChanged;
					worksheet.ColumnsInserted -= spreadsheet_ColumnsInserted;
					worksheet.ColumnsRemoved -= spreadsheet_ColumnsRemoved;
					worksheet.RowsInserted -= spreadsheet_RowsInserted;
					worksheet.RowsRemoved -= spreadsheet_RowsRemoved;
					worksheet.PropertyValueChanged -= spreadsheet_ChangePropertyValued;
					worksheet.ObjectAdded -= spreadsheet_ObjectAdded;
					worksheet.ObjectChanged -= spreadsheet_ObjectChanged;
					worksheet.ObjectRemoved -= spreadsheet_ObjectRemoved;
					worksheet.AutoFilterChanged -= spreadsheet_AutoFilterChanged;
					worksheetMeasurer.Dispose();
				}

				worksheet = value;

				if (worksheet != null)
				{
					// A new measurer is built for the new sheet with the control's DpiContext
					// before the handlers are attached.
					worksheetMeasurer = new WorksheetMeasurer(worksheet, DpiContext, null);
					worksheet.CellsClearing += spreadsheet_CellsClearing;
					worksheet.CellUpdated += spreadsheet_CellUpdated;
					worksheet.ObjectUpdated += spreadsheet_ObjectUpdated;
					worksheet.InitializationCompleted += spreadsheet_InitializationCompleted;
					worksheet.CellsUpdated += spreadsheet_CellRangeEdited;
					worksheet.CellsMerged += spreadsheet_CellRangeMerged;
					worksheet.CellsInserted += spreadsheet_CellsInserted;
					worksheet.CellsRemoved += spreadsheet_CellsRemoved;
					worksheet.CellStyleChanged += spreadsheet_CellStyleChanged;
					worksheet.NotifyRowStyleChanged += spreadsheet_NotifyRowStyleChanged;
					worksheet.NotifyColumnStyleChanged += spreadsheet_NotifyColumnStyleChanged;
					worksheet.ColumnChanged += spreadsheet_ColumnChanged;
					worksheet.RowChanged += spreadsheet_RowChanged;
					worksheet.ColumnsInserted += spreadsheet_ColumnsInserted;
					worksheet.ColumnsRemoved += spreadsheet_ColumnsRemoved;
					worksheet.RowsInserted += spreadsheet_RowsInserted;
					worksheet.RowsRemoved += spreadsheet_RowsRemoved;
					worksheet.PropertyValueChanged += spreadsheet_ChangePropertyValued;
					worksheet.ObjectAdded += spreadsheet_ObjectAdded;
					worksheet.ObjectChanged += spreadsheet_ObjectChanged;
					worksheet.ObjectRemoved += spreadsheet_ObjectRemoved;
					worksheet.AutoFilterChanged += spreadsheet_AutoFilterChanged;
				}

				if (worksheet != null)
				{
					// The active cell is reset to the top-left cell of the new sheet. The
					// selection is set to it only when it is empty, so an existing selection is
					// kept.
					activeCell = worksheet.Cells[0, 0];
					if (Selection.IsEmpty)
						SetCellSelection(activeCell);
				}
				else
				{
					activeCell = null;
					// With no sheet attached, the active cell and both the cell selection and the
					// object selection are cleared.
					Selection.Clear();
					Selection.ClearObjects();
				}

				// Cached layout values are dropped first, so the scroll bar, viewport and editor
				// adjustments that follow measure the new sheet, not stale numbers.
				ClearIntCache();
				AdjustScrollBars(false);
				ValidateViewport(true);
				AdjustEditor();
				repaintQueue.Repaint();
			}
		}

		private void spreadsheet_CellsClearing(object sender, CellsEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
		}

		/// <summary>
		/// Cell and object updates made while the sheet is initializing are ignored, and so is an
		/// update with no storage. The InitializationCompleted handler refreshes everything once
		/// loading ends.
		/// </summary>
		void spreadsheet_CellUpdated(object sender, CellStorageEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;

			if (e.CellStorage == null)
				return;

			repaintQueue.Repaint();
		}

		void spreadsheet_ObjectUpdated(object sender, ObjectEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
			Invalidate();
		}

		/// <summary>
		/// No IsInitializing guard here, because this handler runs once loading ends. It redoes the
		/// layout work that the other handlers skipped during initialization.
		/// </summary>
		void spreadsheet_InitializationCompleted(object sender, EventArgs e)
		{
			foreach (var button in autoFilterButtons)
				button.Invalidate();
			ClearIntCache();
			ValidateScrollX();
			ValidateScrollY();
			AdjustScrollBars(true);
			ValidateEffectiveActiveCell();
			AdjustEditor();
			// After a load the sheet may have fewer columns or rows than the old offset allows.
			// For example, with scrollX at 40 and 30 columns, the offset is pulled back to 29.
			// SetScrollX also raises the change event.
			if (scrollX >= worksheet.ColumnCount)
				SetScrollX(worksheet.ColumnCount - 1);
			if (scrollY >= worksheet.RowCount)
				SetScrollY(worksheet.RowCount - 1);
			repaintQueue.Repaint();
		}

		private void spreadsheet_CellRangeEdited(object sender, CellRangeEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;

			// Only the edited rectangle, from Left and Top to Right and Bottom, is queued for
			// repaint, not the whole grid.
			repaintQueue.Repaint(e.CellRef.Left, e.CellRef.Top, e.CellRef.Right, e.CellRef.Bottom);
		}

		private void spreadsheet_CellRangeMerged(object sender, CellRangeEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;

			// A merge can swallow the active cell into a larger range, so the stored active cell
			// is replaced by its validated form before scroll bars and the editor are adjusted.
			activeCell = EffectiveActiveCell;
			AdjustScrollBars(true);
			AdjustEditor();
		}

		private void spreadsheet_CellsInserted(object sender, CellsInsertedEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
			repaintQueue.Repaint();
		}

		private void spreadsheet_CellsRemoved(object sender, CellsRemovedEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
			repaintQueue.Repaint();
		}

		/// <summary>
		/// Is called when a style has been changed
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event arguments</param>
		private void spreadsheet_CellStyleChanged(object sender, StyleChangedEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;

			// A style change can change sizes, so scroll bars and docked controls are laid out
			// again before the repaint.
			AdjustScrollBars(true);
			LayoutDockedControls();
			repaintQueue.Repaint();
		}

		/// <summary>
		/// Is called when a row style has changed.
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">the event arguments</param>
		private void spreadsheet_NotifyRowStyleChanged(object sender, EventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
			// Row and column style changes can resize or hide lines. The scroll offsets, scroll
			// bars, active cell and docked controls are therefore all revalidated, and the cache
			// is cleared before the final repaint.
			ValidateScrollX();
			ValidateScrollY();
			AdjustScrollBars(true);
			ValidateEffectiveActiveCell();
			LayoutDockedControls();
			ClearIntCache();
			repaintQueue.Repaint();
		}

		/// <summary>
		/// Is called when a column style has changed
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event arguments</param>
		private void spreadsheet_NotifyColumnStyleChanged(object sender, EventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
			ValidateScrollX();
			ValidateScrollY();
			AdjustScrollBars(true);
			ValidateEffectiveActiveCell();
			LayoutDockedControls();
			ClearIntCache();
			repaintQueue.Repaint();
		}

		/// <summary>
		/// Invoked when a column in the worksheet has been changed
		/// </summary>
		/// <param name="sender">The event sender</param>
		/// <param name="e">The event describing how the column was changed</param>
		private void spreadsheet_ColumnChanged(object sender, ColumnChangedEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
			// Column and row changes clear the cache first so the scroll bar and active cell
			// checks use fresh sizes. These two handlers do not queue a repaint themselves.
			ClearIntCache();
			AdjustScrollBars(false);
			ValidateEffectiveActiveCell();
			AdjustEditor();
		}

		/// <summary>
		/// Called when a row has been changed in the worksheet
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Describes how the row was changed</param>
		private void spreadsheet_RowChanged(object sender, RowChangedEventArgs e)
		{
			if (worksheet.IsInitializing)
				return;
			ClearIntCache();
			AdjustScrollBars(false);
			ValidateEffectiveActiveCell();
			AdjustEditor();
		}

		/// <summary>
		/// Called when columns have been inserted in the worksheet
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Information how the columns were updated</param>
		private void spreadsheet_ColumnsInserted(object sender, ColumnsEventArgs e)
		{
			// Unlike most handlers, the insert and remove handlers do the layout work even while
			// the sheet is initializing. Only the repaint is skipped until loading ends.
			ClearIntCache();
			ValidateScrollX();
			ValidateScrollY();
			AdjustScrollBars(false);
			ValidateEffectiveActiveCell();
			AdjustEditor();
			if (!worksheet.IsInitializing)
				repaintQueue.Repaint();
		}

		/// <summary>
		/// Called when columns have been removed from the worksheet
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Information how the columns were updated</param>
		private void spreadsheet_ColumnsRemoved(object sender, ColumnsRemovedEventArgs e)
		{
			ClearIntCache();
			ValidateScrollX();
			ValidateScrollY();
			AdjustScrollBars(false);
			ValidateEffectiveActiveCell();
			AdjustEditor();
			if (!worksheet.IsInitializing)
				repaintQueue.Repaint();
		}

		/// <summary>
		/// Called when rows have been inserted in the worksheet
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Information how the row was updated</param>
		private void spreadsheet_RowsInserted(object sender, RowsEventArgs e)
		{
			ClearIntCache();
			ValidateScrollX();
			ValidateScrollY();
			AdjustScrollBars(false);
			ValidateEffectiveActiveCell();
			AdjustEditor();
			if (!worksheet.IsInitializing)
				repaintQueue.Repaint();
		}

		/// <summary>
		/// Called when rows have been removed from the worksheet
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Information how the row was updated</param>
		private void spreadsheet_RowsRemoved(object sender, RowsRemovedEventArgs e)
		{
			ClearIntCache();
			ValidateScrollX();
			ValidateScrollY();
			AdjustScrollBars(false);
			ValidateEffectiveActiveCell();
			AdjustEditor();
			if (!worksheet.IsInitializing)
				repaintQueue.Repaint();
		}

		/// <summary>
		/// Change the value of a property
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Property name and value</param>
		private void spreadsheet_ChangePropertyValued(object sender, PropertyEventArgs e)
		{
			// Size, visibility, style and merge changes affect layout and need the full refresh.
			// Image changes only revalidate the active cell. Conditional format and data binding
			// changes only repaint. Any other property name is ignored.
			if (e.PropertyName == Worksheet.HeightPropertyName ||
				e.PropertyName == Worksheet.WidthPropertyName ||
				e.PropertyName == Worksheet.HiddenPropertyName ||
				e.PropertyName == Worksheet.StylePropertyName ||
				e.PropertyName == Worksheet.MergedRangePropertyName)
			{
				ClearIntCache();
				AdjustScrollBars(false);
				ValidateEffectiveActiveCell();
				AdjustEditor();
				if (!worksheet.IsInitializing)
					repaintQueue.Repaint();
			}
			else if (e.PropertyName == Worksheet.ImagesPropertyName)
			{
				ValidateEffectiveActiveCell();
			}
			else if (e.PropertyName == Worksheet.ConditionalFormatsPropertyName || e.PropertyName == Worksheet.DataBindingsPropertyName)
			{
				if (!worksheet.IsInitializing)
					repaintQueue.Repaint();
			}
		}

		private void spreadsheet_ObjectAdded(object sender, ObjectEventArgs e)
		{
			Invalidate();
		}

		private void spreadsheet_ObjectChanged(object sender, ObjectChangedEventArgs e)
		{
			// Every object change invalidates the control. A change whose Tag is the boolean true
			// also queues a full grid repaint, but only outside initialization.
			Invalidate();
			if (!worksheet.IsInitializing)
			{
				if (e.Tag is bool && ((bool)e.Tag))
					this.repaintQueue.Repaint();
			}
		}

		private void spreadsheet_ObjectRemoved(object sender, ObjectEventArgs e)
		{
			// The removed object is taken out of the selection first, so the selection does not
			// keep an object the sheet no longer has.
			Selection.RemoveObject(e.Object);
			Invalidate();
		}

		private void spreadsheet_AutoFilterChanged(object sender, AutoFilterChangedEventArgs e)
		{
			// A filter change can hide the row holding the active cell, so the active cell is
			// revalidated. Every filter button is then redrawn along with the control.
			ValidateEffectiveActiveCell();
			foreach (var button in autoFilterButtons)
				button.Invalidate();
			Invalidate();
		}

		private void CheckInputTimeout()
		{
			// The flag is set when more than 30 minutes have passed since the last input, or when
			// the recorded input time is later than the current clock time.
			if ((DateTime.Now - lastInputTime).TotalMinutes > 30 || lastInputTime > DateTime.Now)
			{
				showImplForm = true;
				Invalidate();
			}
		}

		[Browsable(false)]
		public CultureInfo Locale
		{
			get { return locale; }
			set
			{
				if (locale == value)
					return;
				locale = value;
				repaintQueue.Repaint();
			}
		}

		/// <summary>
		/// Gets or sets the horizontal scrolling offset used when the grid
		/// contains more columns than can fit in its viewport.
		/// </summary>
		[DefaultValue(0)]
		public int ScrollX
		{
			get { return scrollX; }
			set
			{
				// The value is clamped to the range from 0 to the last column index. For example,
				// -5 becomes 0, and 120 on a 100-column sheet becomes 99. This reads
				// worksheet.ColumnCount, so a worksheet must be attached.
				value = Math.Min(worksheet.ColumnCount - 1, Math.Max(0, value));
				if (scrollX == value)
					return;
				scrollX = value;
				// After the offset changes, the cached layout is cleared so the first visible
				// column is recomputed. Update then paints at once instead of waiting for the next
				// paint message.
				ClearIntCache();
				AdjustScrollBars(false);
				ValidateEffectiveActiveCell();
				AdjustEditor();
				repaintQueue.RepaintFromScroll();
				Update();
			}
		}

		/// <summary>
		/// Gets or sets the vertical scrolling offset used when the grid
		/// contains more rows than can fit in its viewport.
		/// </summary>
		[DefaultValue(0)]
		public int ScrollY
		{
			get { return scrollY; }
			set
			{
				// Clamped the same way as ScrollX, to the range from 0 to the last row index,
				// before the equality check, so out-of-range values that clamp to the current
				// offset do nothing.
				value = Math.Min(worksheet.RowCount - 1, Math.Max(0, value));
				if (scrollY == value)
					return;
				scrollY = value;
				ClearIntCache();
				AdjustScrollBars(false);
				ValidateEffectiveActiveCell();
				AdjustEditor();
				repaintQueue.RepaintFromScroll();
				Update();
			}
		}

		/// <summary>
		/// Gets a column representing the upper-left cell in the view port.
		/// </summary>
		/// <value>The index of the first column.</value>
		public int FirstColumn
		{
			get
			{
				// The first visible column is worked out from scrollX on the first read and reused
				// while the cached value is non-null. The scroll setters call ClearIntCache when
				// the offset changes.
				if (cachedFirstColumn == null)
					cachedFirstColumn = GetColumnFromScroll(scrollX);
				return cachedFirstColumn.Value;
			}
		}

		/// <summary>
		/// Gets a row representing the upper-left cell in the view port.
		/// </summary>
		/// <value>The index of the first row.</value>
		public int FirstRow
		{
			get
			{
				// The first visible row is derived from scrollY lazily and cached in the same way
				// as FirstColumn.
				if (cachedFirstRow == null)
					cachedFirstRow = GetRowFromScroll(scrollY);
				return cachedFirstRow.Value;
			}
		}

		public int VisibleColumns
		{
			get
			{
				if (cachedVisibleColumns == null)
				{
					// The column under the right edge of the client area marks the end of the
					// view. -1 means there is none, so every column from FirstColumn to the end
					// counts: with 50 columns and FirstColumn 40 that gives 10. Otherwise
					// FirstColumn 3 and last column 12 give 12 - 3 + 1 = 10, counting a partly
					// shown last column.
					int lastColumnIndex = GetColumnAt(ClientRectangle.Right);
					if (lastColumnIndex == -1 && worksheet != null)
						cachedVisibleColumns = worksheet.Columns.Count - FirstColumn;
					else
						cachedVisibleColumns = (lastColumnIndex - FirstColumn) + 1;
				}
				return cachedVisibleColumns.Value;
			}
		}

		public int VisibleRows
		{
			get
			{
				if (cachedVisibleRows == null)
				{
					// Same counting as VisibleColumns, using the row under the bottom edge. When
					// it is -1, all rows from FirstRow to the end are counted.
					int lastRowIndex = GetRowAt(ClientRectangle.Bottom);
					if (lastRowIndex == -1 && worksheet != null)
						cachedVisibleRows = worksheet.Rows.Count - FirstRow;
					else
						cachedVisibleRows = (lastRowIndex - FirstRow) + 1;
				}
				return cachedVisibleRows.Value;
			}
		}

		[Browsable(false)]
		public Cell ActiveCell
		{
			get { return activeCell; }
			set
			{
				// The old cell's highlight area is invalidated before the field changes and the
				// new cell's area after it, because the bounds helper is called once with each
				// active cell in place. This way both the old and new highlight get redrawn.
				if (activeCell != null)
				{
					Invalidate(GetActiveCellInvalidateBounds());
				}
				activeCell = value;

				if (activeCell != null)
				{
					Invalidate(GetActiveCellInvalidateBounds());
				}
				AdjustScrollBars(true);
				LayoutDockedControls();
				// If the validated active cell falls outside the current selection, the selection
				// is cleared so the two cannot disagree.
				var cell = EffectiveActiveCell;
				if (cell != null && !Selection.Contains(cell.Column, cell.Row))
					Selection.Clear();
			}
		}

		public bool ShowActiveCell
		{
			get { return showActiveCell; }
			set
			{
				if (showActiveCell == value)
					return;
				showActiveCell = value;
				// Only the active cell's area is redrawn when its visibility flag flips, not the
				// whole control.
				Invalidate(GetActiveCellInvalidateBounds());
			}
		}

		public bool ShowAutoFilterRange
		{
			get { return showAutoFilterRange; }
			set
			{
				if (showAutoFilterRange == value)
					return;
				showAutoFilterRange = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Returns the active cell after validation. Use this property rather
		/// than ActiveCell if you want to know which cell is actually active.
		/// </summary>
		public Cell EffectiveActiveCell
		{
			// The stored activeCell can point at a cell that is no longer valid, for example after
			// merges, filters or hidden lines. GetValidActiveCell maps it to the cell that is
			// actually in effect.
			get { return GetValidActiveCell(activeCell); }
		}

		internal Cell InplaceRangeOriginCell
		{
			get { return inplaceRangeOriginCell; }
		}

		internal CellRef InplaceRangeCurrent
		{
			get { return inplaceRangeCurrent; }
		}

		[Category("Tooltips")]
		[DefaultValue(true)]
		[Description("Specifies if tooltips are displayed when mouse hovers over a cell.")]
		public bool ShowToolTips
		{
			get { return showToolTips; }
			set
			{
				showToolTips = value;
				// While the control is being disposed the tooltip component is not touched; only
				// the flag is stored.
				if (!Disposing)
					toolTipControl.Active = showToolTips;
			}
		}

		[Category("Tooltips")]
		[DefaultValue(500)]
		[Description("Gets or sets the delay for tooltips in milliseconds.")]
		public int ToolTipDelay
		{
			// No field of its own: the delay reads and writes the tooltip component's
			// AutomaticDelay directly.
			get { return toolTipControl.AutomaticDelay; }
			set { toolTipControl.AutomaticDelay = value; }
		}

		[Category("Tooltips")]
		[Description("The ToolTip control used to display tool tips.")]
		public System.Windows.Forms.ToolTip ToolTipControl
		{
			get { return toolTipControl; }
		}

		[Category("Behavior")]
		[Description("Specifies whether to display tooltips when the user resizes row or column headers.")]
		[DefaultValue(true)]
		public bool ShowResizeHeaderToolTips
		{
			get { return showResizeHeaderToolTips; }
			set
			{
				showResizeHeaderToolTips = value;
				// Same disposal guard as ShowToolTips, applied to the separate resize tooltip.
				if (!Disposing)
					resizeToolTip.Active = showResizeHeaderToolTips;
			}
		}

		[Category("Tooltips")]
		[Description("The format of the tooltip that is displayed when a column is resized interactively.")]
		[DefaultValue("Width: {0}")]
		public string ResizeColumnToolTipFormat
		{
			// The format string is stored only; the {0} placeholder in the default shows where the
			// width value goes when the tooltip is formatted.
			get { return resizeColumnToolTipFormat; }
			set
			{
				if (resizeColumnToolTipFormat == value)
					return;
				resizeColumnToolTipFormat = value;
			}
		}
		#endregion
	}
}
