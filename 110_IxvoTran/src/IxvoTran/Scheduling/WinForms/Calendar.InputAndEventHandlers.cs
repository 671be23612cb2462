/*
 * Routes the calendar control's mouse, keyboard and collection-change input into selection, drag,
 * tooltip and refresh behaviour. Mouse moves are hit-tested against the grid. The result either
 * feeds the active drag, turns a suspended drag into a new item being resized, or raises tooltip
 * events and picks a cursor; mouse up completes and clears the drag. Keys move the selection,
 * typed characters create an item and open its editor, and Delete removes selected items.
 * Collection handlers clear grouping caches and call RefreshView, which maps an update level to
 * flag marking, layout and repaint. The fields resizeEndDate, lastClickDate, activeResource,
 * dragState, dragging and focusedIndex remember the last cell the pointer or selection reached, so
 * a drag is only updated when that cell changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Reflection;

using IxvoTran.Common.WinForms;

namespace IxvoTran.Scheduling.WinForms
{
	#region Calendar

	/// <summary>
	/// Represents a calendar/scheduling Windows Forms control.
	/// </summary>
	public partial class Calendar : Control, ISupportInitialize
	{
		/// <summary>
		/// Converts the pointer to view coordinates and hit-tests it. While a drag is active and
		/// dragResumeFlag is clear, it forwards cell changes to the drag. Otherwise it raises
		/// tooltip events and picks a cursor. In both cases it then updates the tracked hover item.
		/// </summary>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			Rectangle controlClientRect = GetViewBounds();
			// Hit testing and drag tools work relative to the view, so the view origin is
			// subtracted; a pointer at (120, 80) with the view at (20, 30) becomes (100, 50).
			Point location = new Point(e.X - controlClientRect.X, e.Y - controlClientRect.Y);

			// The reorder tool receives the raw point on every move, but only while resource
			// reordering is enabled in the timetable or resource view settings.
			if (activeDrag is ResourceReorderTool)
			{
				if (TimetableSettings.AllowReorderResources == State.Enabled ||
				ResourceViewSettings.AllowReorderResources == State.Enabled)
				{
					((ResourceReorderTool)activeDrag).SetMousePoint(location);
				}
			}

			// The context flag is true only when no drag is active.
			HitTestContext info = new HitTestContext(activeDrag == null);
			gridHost.HitTest(location, info);
			
			// Only the non-drag branch below assigns hoverItem, so during a drag it stays null and
			// the tracked hover item is cleared.
			Item hoverItem = null;
			// A suspended drag becomes an item creation once the pointer reaches a date other than
			// lastLayoutDate; the flag is cleared first so this runs once per suspension.
			if (dragSuspendedFlag && info.ExactDate != lastLayoutDate)
			{
				dragSuspendedFlag = false;
				Item item = null;
				// The item is built through the type's public parameterless constructor; if there
				// is none, or the result is not an Item, nothing is created and the move continues
				// as usual.
				ConstructorInfo ci = interactiveItemType.GetConstructor(Type.EmptyTypes);
				if (ci != null)
					item = ci.Invoke(null) as Item;
				if (item != null)
				{
					item.StartTime = selection.FirstRangeStart;
					item.EndTime = selection.FirstRangeEnd;
					item.AllDayEvent = false;
					
					// A selection running from midnight on one date to midnight on another is made
					// all-day; Monday 00:00 to Tuesday 00:00 qualifies, while Monday 00:00 to
					// Monday 12:00 does not.
					if (item.StartTime.TimeOfDay.Ticks == 0 && item.EndTime.TimeOfDay.Ticks == 0
						&& item.StartTime.Date != item.EndTime.Date)
						item.AllDayEvent = true;

					// Items shorter than minItemLength minutes are stretched from their start;
					// with a value of 30 and a 15-minute selection, the end becomes start plus 30
					// minutes. Zero or less disables this.
					if (minItemLength > 0)
					{
						if ((item.EndTime - item.StartTime).TotalMinutes <
							minItemLength)
							item.EndTime = item.StartTime +
								TimeSpanFactory.FromMinutes(minItemLength);
					}

					AssignResource(item,
						selection.Resource,
						false);
					AssignResources(item,
						selection.ResourcePath,
						false);

					GetItemViewData(item).ListLane = ItemScroll;
					AssignForcePriorities(new Item[] { item });
					
					// If creation is vetoed, the method returns before the item is added or a drag
					// starts, but dragSuspendedFlag has already been cleared.
					if (!ConfirmItemCreate(item))
						return;

					activeSchedule.StartCompositeOperation();
					activeSchedule.Items.Add(item);
					// The selection is replaced so the new item is the only selected item and the
					// drag below acts on it alone.
					itemSelection.Clear();
					itemSelection.Add(item);
					Invalidate();

					// Set drag sensitivity
					TimeSpan sensitivity = TimeSpanFactory.OneDay;
					
					// Drag sensitivity defaults to one day. The timetable uses the snap interval
					// when snapping is on and the cell time otherwise. The list view maps its cell
					// unit to a step, with day and longer units all using one day. The resource
					// view uses zero.
					if (calendarView == CalendarView.Timetable)
						if (timetableSettings.EnableSnapping == State.Enabled)
						sensitivity = timetableSettings.SnapInterval;
						else
						sensitivity = timetableSettings.CellTime;

					if (calendarView == CalendarView.List)
						switch (listViewSettings.CellUnits)
						{
							case TimeUnit.Second:
								sensitivity = TimeSpan.FromSeconds(1);
								break;
							case TimeUnit.Minute:
								sensitivity = TimeSpan.FromMinutes(1);
								break;
							case TimeUnit.Hour:
								sensitivity = TimeSpan.FromHours(1);
								break;
							case TimeUnit.Day:
							case TimeUnit.Week:
							case TimeUnit.Month:
							case TimeUnit.Year:
								sensitivity = TimeSpan.FromDays(1);
								break;
						}

					if (calendarView == CalendarView.ResourceView)
						sensitivity = TimeSpan.Zero;
					
					// If the pointer has moved to an earlier date than the one where the drag was
					// suspended, the new item's start edge is dragged; otherwise its end edge is.
					DragAction opMode = DragAction.ResizeEnd;
					if (lastLayoutDate > info.ExactDate)
						opMode = DragAction.ResizeStart;

					// Any drag already in progress is completed at the current point before being
					// replaced.
					if (activeDrag != null)
						activeDrag.Complete(location);

					// The final argument is true when any of the redoShortcut modifier bits are
					// currently held.
					activeDrag = new ItemDragOperation(
						this, item, itemSelection.Items, opMode, location,
						sensitivity,
						false, true, false, true, false, true,
						(ModifierKeys & redoShortcut) > 0);

					dragMoved = false;

					// These handlers let the control react when the new drag is cancelled or
					// completed.
					activeDrag.Canceled += new EventHandler(OnOperatorCanceled);
					activeDrag.Completed += new EventHandler(OnOperatorCompleted);

					// The last-cell fields are seeded from the new item's end, so the next move
					// compares against it and updates the drag as soon as the pointer crosses a
					// cell.
					resizeEndDate = item.EndTime;
					lastClickDate = item.EndTime;
					focusedIndex = GetItemViewData(item).ListLane;
				}
			}

			// While dragResumeFlag is set, this branch is skipped and the hover branch runs even
			// though a drag exists.
			if (activeDrag != null && !dragResumeFlag)
			{
				CancelPendingEdit();

				// Only cell regions and day headers move the drag; over a day header the location
				// counts as exact.
				if ((info.Result & HitTestResult.Cell) != 0 ||
					(info.Result & HitTestResult.TimetableCell) != 0 ||
					(info.Result & HitTestResult.ResourceViewCell) != 0 ||
					(info.Result & HitTestResult.DayHeader) != 0)
				{
					Resource resource = GetGroupResource(info);
					ResourceCollection2 resourcePath = GetGroupResourcePath(info);
					bool exactLocation = (info.Result & HitTestResult.DayHeader) != 0;

					// UpdateDrag runs when the date, group resource, resource path or exactness
					// changed. It also runs on every move when timetable or list snapping is on,
					// or when list free drag sees a lane change. Otherwise repeated moves inside
					// one cell are ignored.
					if (resizeEndDate != info.Date ||
						activeResource != resource ||
						!object.Equals(dragState, resourcePath) ||
						dragging != exactLocation ||
						timetableSettings.EnableSnapping == State.Enabled ||
						listViewSettings.RealEnableSnapping ||
						(listViewSettings.FreeDrag == State.Enabled && focusedIndex != info.ListLane))
					{
						activeDrag.UpdateDrag(new HitTestArgs(
							info.Date, info.EndDate, info.ExactDate, exactLocation,
							location, info.Resource, info.ResourcePath, info.ListLane, info));
						dragMoved = true;
					}

					// The visited cell is recorded. lastClickDate takes the cell end when the hit
					// test supplied one (anything other than DateTime.MinValue), and falls back to
					// the cell start otherwise.
					resizeEndDate = info.Date;
					if (info.EndDate != DateTime.MinValue)
					{
						lastClickDate = info.EndDate;
					}
					else
					{
						lastClickDate = resizeEndDate;
					}
					activeResource = resource;
					dragState = resourcePath;
					dragging = exactLocation;
					focusedIndex = info.ListLane;
				}
				else if (activeDrag is ColumnResizeTool || activeDrag is ResourceDragOperation)
				{
					// Column resizing and resource dragging are updated wherever the pointer is,
					// not only over cells, and always with exactness false.
					activeDrag.UpdateDrag(new HitTestArgs(
						info.Date, info.EndDate, info.ExactDate, false,
						location, info.Resource, info.ResourcePath, info.ListLane, info));
					dragMoved = true;
				}

				// The cursor follows the drag tool while one exists and falls back to the
				// control's default cursor otherwise.
				if (activeDrag != null)
					Cursor = activeDrag.Cursor;
				else
					Cursor = cursor;
			}
			else
			{
				// The hit flags are folded into categories. The if/else chain below tests them in
				// a fixed order, so when several are set, an item wins over a column header, which
				// wins over a group header, and so on down to row headers; with none set, the hint
				// text is cleared.
				bool overItem =
					(info.Result & HitTestResult.ItemIcon) != 0 ||
					(info.Result & HitTestResult.ItemHeader) != 0 ||
					(info.Result & HitTestResult.Item) != 0 ||
					(info.Result & HitTestResult.ItemStartSide) != 0 ||
					(info.Result & HitTestResult.ItemEndSide) != 0;

				bool overColumnHeader =
					(info.Result & HitTestResult.ColumnHeader) != 0 ||
					(info.Result & HitTestResult.ColumnSplitter) != 0;

				bool overGroupHeader = (info.Result & HitTestResult.GroupHeader) != 0;
				bool overDayHeader = (info.Result & HitTestResult.DayHeader) != 0;
				bool overInfoHeader = (info.Result & HitTestResult.InfoHeader) != 0;

				bool overTimeline =
					(info.Result & HitTestResult.BottomTimeline) != 0 ||
					(info.Result & HitTestResult.MiddleTimeline) != 0 ||
					(info.Result & HitTestResult.TopTimeline) != 0;

				bool overCell = (info.Result & HitTestResult.Cell) != 0;
				bool overTimetableCell = (info.Result & HitTestResult.TimetableCell) != 0;
				bool overResourceCell = (info.Result & HitTestResult.ResourceViewCell) != 0;
				bool overRowHeader = (info.Result & HitTestResult.RowHeader) != 0;

				// info.Item is recorded as the hover item even when no item flag is set.
				hoverItem = info.Item;

				if (overItem)
				{
					// The item text is formatted with captionFormat; ItemTooltipDisplaying
					// handlers may replace it through ea.Tooltip before it is shown.
					string str = FormatItemText(info.Item, captionFormat);
					// Call Event: ItemTooltipDisplaying
					ItemTooltipEventArgs ea = new ItemTooltipEventArgs(info.Item, str);
					OnItemTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overColumnHeader)
				{
					// Header and cell tooltips carry the group resource from the hit and the hit
					// date, and handlers may rewrite the text through ea.Tooltip.
					Resource res = GetGroupResource(info);

					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.TimetableColumnHeader, 
						info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overGroupHeader)
				{
					Resource res = GetGroupResource(info);
						
					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.TimetableGroupHeader, 
						info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overDayHeader)
				{
					Resource res = GetGroupResource(info);
					
					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.TimetableDayHeader, 
						info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overInfoHeader)
				{
					Resource res = GetGroupResource(info);

					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.TimetableInfoHeader, 
						info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overTimeline)
				{
					// Bottom is both the default and the first test, so it wins when several
					// timeline flags are set. Unlike the other branches, the timeline tooltip
					// passes info.Resource directly rather than the group resource.
					CalendarElement timelineElement = CalendarElement.ResourceViewBottomTimeline;
					if ((info.Result & HitTestResult.BottomTimeline) != 0)
					{
						timelineElement = CalendarElement.ResourceViewBottomTimeline;
					}
					else if ((info.Result & HitTestResult.MiddleTimeline) != 0)
					{
						timelineElement = CalendarElement.ResourceViewMiddleTimeline;
					}
					else if ((info.Result & HitTestResult.TopTimeline) != 0)
					{
						timelineElement = CalendarElement.ResourceViewTopTimeline;
					}

					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(timelineElement,
						info.Text, info.Resource, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overCell)
				{
					Resource res = GetGroupResource(info);

					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.Cell, info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overTimetableCell)
				{
					Resource res = GetGroupResource(info);

					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.TimetableCell, info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overResourceCell)
				{
					Resource res = GetGroupResource(info);
						
					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.ResourceViewCell, info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else if (overRowHeader)
				{
					Resource res = GetGroupResource(info);
						
					// Call Event: TooltipDisplaying
					TooltipEventArgs ea = new TooltipEventArgs(
						CalendarElement.ResourceViewHeader, info.Text, res, info.Date);
					OnTooltipDisplaying(ea);
					SetHintText(ea.Tooltip);
				}
				else
					SetHintText("");

				// Cursor precedence: hand over more buttons and navigation links, move over item
				// bodies, resize over item edges, then column splitters, row header splitters and
				// movable row headers when the settings allow each, else the default cursor.
				if ((info.Result & HitTestResult.MoreButton) != 0 ||
					(info.Result & HitTestResult.NavigationLink) != 0)
				{
					Cursor = handCursor;
				}
				else if ((info.Result & HitTestResult.Item) != 0)
				{
					Cursor = itemMoveCursor;
				}
				else if ((info.Result & HitTestResult.ItemStartSide) != 0 ||
					(info.Result & HitTestResult.ItemEndSide) != 0)
				{
					// Item edge resizing uses the horizontal cursor in a horizontal grid and the
					// vertical one otherwise.
					if (gridHost.Orientation == Orientation.Horizontal)
						Cursor = horizontalResizeCursor;
					else Cursor = itemVResizeCursor;
				}
				else
					// check for column resizing
					if (timetableSettings.AllowResizeColumns == State.Enabled &&
						(info.Result & HitTestResult.ColumnSplitter) != 0)
				{
					// Column splitter cursors follow the timetable orientation.
					if (timetableSettings.IsVertical)
						Cursor = columnResizeCursorV;
					else 
						Cursor = columnResizeCursorH;
				}
					else
						// check for row resizing
						if (resourceViewSettings.AllowResizeRowHeaders == State.Enabled &&
							(info.Result & HitTestResult.RowHeaderSplitter) != 0)
				{
					Cursor = columnResizeCursor;
				}
						else
							// check for row moving
							if (resourceViewSettings.AllowMoveRowHeaders == State.Enabled &&
								(info.Result & HitTestResult.RowHeader) != 0
								 && (info.Result & HitTestResult.RowGroup) == 0
								&& SecondaryGroupType == GroupType.None)
				{
					// Row headers show the move cursor only when they are not group rows and no
					// secondary grouping is active.
					Cursor = itemMoveCursor;
				}
				else
				{
					Cursor = cursor;
				}
			}

			// The tracked item changes only when the hover item differs. With extended styles,
			// both the old and new items get their cached visuals cleared (when optimization is
			// on) and the control repaints, so both are redrawn with the new hover state.
			if (!IsTrackedItem(hoverItem))
			{
				Item old = GetTrackedItem();
				SetTrackedItem(hoverItem);
				if (itemSettings.UseExtendedStyles == State.Enabled)
				{
					// Object.Equals accepts null on either side, so leaving or entering empty
					// space also triggers the repaint.
					if(!Object.Equals(old, hoverItem))
					{
						if (optimizationEnabled)
						{
							ItemVisualCache cache;
							if (old != null)
							{
								cache = GetOrCreateItemCache(old);
								if (cache != null)
									cache.ClearVisuals();
							}
							if (hoverItem != null)
							{
								cache = GetOrCreateItemCache(hoverItem);
								if (cache != null) cache.ClearVisuals();
							}
						}
						Invalidate();
					}
				}
			}

			// Drag tools that draw their own feedback get a repaint on every move.
			if (activeDrag != null && activeDrag.RequiresRedraw)
				Invalidate();

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Completes any active drag at the release point and resets every drag flag, so the next
		/// move takes the hover path.
		/// </summary>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			Rectangle controlClientRect = GetViewBounds();
			Point location = new Point(e.X - controlClientRect.X, e.Y - controlClientRect.Y);

			if (activeDrag != null)
			{
				// RequiresRedraw is read before Complete, because the tool is discarded right
				// after.
				bool redraw = activeDrag.RequiresRedraw;
				activeDrag.Complete(location);

				activeDrag = null;
				dragMoved = false;
				dragSuspendedFlag = false;
				dragResumeFlag = false;

				// This releases mouse capture and stops the scroll timer started with
				// StartCapture.
				StopCapture();

				if (redraw)
					Invalidate();

				// Resource, timetable and virtual list views get a layout pass keyed to the scroll
				// position after every drag.
				if (calendarView == CalendarView.ResourceView ||
					calendarView == CalendarView.Timetable ||
					this.IsVirtualListView)
					RefreshView(UpdateType.Layout, CellTypeFlags.ScrollPosition);
			}

			base.OnMouseUp(e);
		}

		/// <summary>
		/// Brings the current date range into view and refreshes the layout of the control.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void Update()
		{
			// Before the grid host exists, this does nothing. Otherwise it re-applies the grid's
			// own current range and runs a full layout. Because it hides Control.Update instead of
			// overriding it, a call through a Control-typed reference runs the base method
			// instead.
			if (gridHost == null)
				return;
			gridHost.SetRange(gridHost.GetRangeStart(), gridHost.GetRangeEnd());
			this.RefreshView(UpdateType.Layout, CellTypeFlags.All);
		}

		#region KeyDown -> Retype

		/// <summary>
		/// Navigation keys are intercepted only when enableDragDrop is set; other keys, or all keys
		/// when it is off, go to the base handler.
		/// </summary>
		[SecurityPermission(SecurityAction.LinkDemand)]
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (enableDragDrop)
			{
				// Modifier bits are masked off, so Shift+Left is handled like Left.
				Keys kf = keyData & Keys.KeyCode;

				switch (kf)
				{
					case Keys.Home:
						// Home selects the first cell of the range and End selects the last.
						SetSelectionRange(gridHost.GetRangeStart(), gridHost.GetFirstCellEndDate());
						return true;

					case Keys.End:
						SetSelectionRange(gridHost.GetLastCellStartDate(), gridHost.GetRangeEnd());
						return true;

					case Keys.PageUp:
					case Keys.PageDown:
					case Keys.Left:
					case Keys.Up:
					case Keys.Right:
					case Keys.Down:
					{
				
						// arrowKey is false only for PageUp and PageDown. GetSnapOffset combines
						// it with the key, the content bounds and the right-to-left setting to
						// compute how far the selection shifts.
						bool arrowKey = kf != Keys.PageDown && kf != Keys.PageUp;
						// Without an anchor date (DateTime.MinValue), navigation keys are consumed
						// without moving the selection.
						if (resizeEndDate != DateTime.MinValue)
						{
							TimeSpan forwardBy = this.viewSettings.GetSnapOffset(
								resizeEndDate, kf, arrowKey, gridHost.ContentsBounds, this.RightToLeft);

							this.MoveSelection(forwardBy);
						}
					}
						// Returning true marks the key as handled even when the selection did not
						// move.
						return true;
					default:
						break;
				}
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Typing a letter or digit over a non-empty, unblocked selection creates an item of
		/// interactiveItemType, provided allowDrag is set. The item gets the same all-day and
		/// minimum-length rules as a drag-created item, and its editor opens.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			if (!selection.IsEmpty)
			{
				if (Char.IsLetterOrDigit(e.KeyChar) &&
					!this.IsRangeBlocked(
						selection.FirstRangeStart,
						selection.FirstRangeEnd) &&
					interactiveItemType != null &&
					allowDrag)
				{
					Item item = null;
					ConstructorInfo ci = interactiveItemType.GetConstructor(Type.EmptyTypes);
					if (ci != null)
						item = ci.Invoke(null) as Item;
					
					if (item != null)
					{
						item.StartTime = this.selection.FirstRangeStart;
						item.EndTime = this.selection.FirstRangeEnd;
						item.AllDayEvent = false;

						if (item.StartTime.TimeOfDay.Ticks == 0 && item.EndTime.TimeOfDay.Ticks == 0
							&& item.StartTime.Date != item.EndTime.Date)
							item.AllDayEvent = true;

						if (minItemLength > 0)
						{
							if ((item.EndTime - item.StartTime).TotalMinutes <
								minItemLength)
								item.EndTime = item.StartTime +
									TimeSpanFactory.FromMinutes(minItemLength);
						}

						// The typed character becomes the initial header text, so it is not lost
						// while the editor opens.
						item.HeaderText = e.KeyChar.ToString();
						AssignResource(item,
							selection.Resource,
							false);
						AssignResources(item,
							selection.ResourcePath,
							false);

						GetItemViewData(item).ListLane = ItemScroll;
						AssignForcePriorities(new Item[] { item });
						
						// A vetoed creation returns early, leaving the schedule unchanged.
						if (!ConfirmItemCreate(item))
							return;

						activeSchedule.StartCompositeOperation();
						activeSchedule.Items.Add(item);
						Invalidate();
	
						// For a recurrence master, the editor receives the first occurrence (index
						// 0) rather than the master itself.
						if (item.RecurrenceState == RecurrenceState.Master)
							item = item.Recurrence.GetOccurrence(0, GetCalendar());

						ShowItemEditor(item, true);
					}
				}

			}

			base.OnKeyPress(e);
		}

		/// <summary>
		/// Delete removes the selected items inside one composite operation, which is committed
		/// after the loop, and then repaints.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				CancelPendingEdit();

				if (this.itemSelection.Count > 0)
				{
					activeSchedule.StartCompositeOperation();
					foreach (Item item in itemSelection.Items)
					{
						// Occurrences and exceptions go through ConfirmRecurringDelete. Result 1
						// marks just this item as an exception and drops it from the selection.
						// Result 2 removes the whole master and all its selection entries. Any
						// other result leaves the item alone.
						if (item.RecurrenceState == RecurrenceState.Occurrence || item.RecurrenceState == RecurrenceState.Exception)
						{
							switch (ConfirmRecurringDelete(item))
							{
								case 1:
								{
									item.Recurrence.MarkException(item, true);
									this.itemSelection.Remove(item);
									OnItemDeleted(new ItemEventArgs(item));
									RefreshVirtualLayout();
									break;
								}
								case 2:
								{
									activeSchedule.Items.Remove(item.Recurrence.Master);
									this.itemSelection.RemoveItemEntries(item.Recurrence.Master);
									OnItemDeleted(new ItemEventArgs(item.Recurrence.Master));
									RefreshVirtualLayout();
									break;
								}
							}
						}
						else if (ConfirmItemDelete(item))
						{
							activeSchedule.Items.Remove(item);
							this.itemSelection.Remove(item);
							
							OnItemDeleted(new ItemEventArgs(item));
							RefreshVirtualLayout();
						}
					}

					activeSchedule.CommitCompositeOperation();

					Invalidate();
				}
			}

			base.OnKeyDown (e);
		}

		#endregion

		/// <summary>
		/// Occurs when RightToLeft is changed.
		/// </summary>
		protected override void OnRightToLeftChanged(EventArgs e)
		{
			// The base event is raised first. The scroll bars are then docked to the left in
			// right-to-left mode and to the right otherwise, followed by a full rebuild.
			base.OnRightToLeftChanged (e);
			if (IsRightToLeft)
				this.scrollBars.SetDock(DockStyle.Left);
			else
				this.scrollBars.SetDock(DockStyle.Right);
			this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
		}

		#region Event handlers

		/// <summary>
		/// Passes a cell update request through with its own update level and cell flags.
		/// </summary>
		void OnInvalidateRequested(object sender, CellUpdateEventArgs e)
		{
			this.RefreshView(e.UpdateType, e.CellTypes);
		}

		void OnContactsChanged(object sender, NotifyCollectionChangedEventArgs<Contact> e)
		{
			// The grouped-items cache is cleared on every change. A rebuild follows when contacts
			// are the primary grouping in a grouping view, or the secondary or tertiary grouping
			// in the resource view. Filtering by contacts only needs a redraw.
			ClearGroupedItemsCache();

			// Invalidate only when needed
			if (calendarView == CalendarView.Timetable ||
				calendarView == CalendarView.WeekRange ||
				calendarView == CalendarView.ResourceView ||
				calendarView == CalendarView.List)
			{
				if (groupType == GroupType.GroupByContacts)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (calendarView == CalendarView.ResourceView)
			{
				if (secondaryGroupType == GroupType.GroupByContacts ||
					tertiaryGroupType == GroupType.GroupByContacts)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (groupType == GroupType.FilterByContacts)
				this.RefreshView(UpdateType.Redraw, CellTypeFlags.All);

			// Newly added contacts are also added to the active schedule unless it already
			// contains them.
			if (e.NewItems != null)
			{
				foreach (Contact contact in e.NewItems)
				{
					if (!activeSchedule.Contacts.Contains(contact))
						activeSchedule.Contacts.Add(contact);
				}
			}
		}

		/// <summary>
		/// Follows the contacts handler, but a rebuild is also triggered when contactType is set or
		/// a custom secondary or tertiary grouping exists.
		/// </summary>
		void OnResourcesChanged(object sender, NotifyCollectionChangedEventArgs<Resource> e)
		{
			ClearGroupedItemsCache();

			// Invalidate only when needed
			if (calendarView == CalendarView.Timetable ||
				calendarView == CalendarView.WeekRange ||
				calendarView == CalendarView.ResourceView ||
				calendarView == CalendarView.List)
			{
				if (groupType == GroupType.GroupByResources || contactType != null)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (calendarView == CalendarView.ResourceView)
			{
				if (secondaryGroupType == GroupType.GroupByResources ||
					tertiaryGroupType == GroupType.GroupByResources ||
					customSecondaryGroupType != null ||
					customTertiaryGroupType != null)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (groupType == GroupType.FilterByResources)
				this.RefreshView(UpdateType.Redraw, CellTypeFlags.All);
			if (e.NewItems != null)
			{
				foreach (Resource res in e.NewItems)
				{
					if (!activeSchedule.Resources.Contains(res))
						activeSchedule.Resources.Add(res);
				}
			}
		}
		
		/// <summary>
		/// Follows the contacts handler for locations.
		/// </summary>
		void OnLocationsChanged(object sender, NotifyCollectionChangedEventArgs<Location> e)
		{
			ClearGroupedItemsCache();

			// Invalidate only when needed
			if (calendarView == CalendarView.Timetable ||
				calendarView == CalendarView.WeekRange ||
				calendarView == CalendarView.ResourceView ||
				calendarView == CalendarView.List)
			{
				if (groupType == GroupType.GroupByLocations)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (calendarView == CalendarView.ResourceView)
			{
				if (secondaryGroupType == GroupType.GroupByLocations ||
					tertiaryGroupType == GroupType.GroupByLocations)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (groupType == GroupType.FilterByLocations)
				this.RefreshView(UpdateType.Redraw, CellTypeFlags.All);

			if (e.NewItems != null)
			{
				foreach (Location location in e.NewItems)
				{
					if (!activeSchedule.Locations.Contains(location))
						activeSchedule.Locations.Add(location);
				}
			}
		}

		/// <summary>
		/// Follows the contacts handler for tasks.
		/// </summary>
		void OnTasksChanged(object sender, NotifyCollectionChangedEventArgs<Task> e)
		{
			ClearGroupedItemsCache();

			// Invalidate only when needed
			if (calendarView == CalendarView.Timetable ||
				calendarView == CalendarView.WeekRange ||
				calendarView == CalendarView.ResourceView ||
				calendarView == CalendarView.List)
			{
				if (groupType == GroupType.GroupByTasks)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (calendarView == CalendarView.ResourceView)
			{
				if (secondaryGroupType == GroupType.GroupByTasks ||
					tertiaryGroupType == GroupType.GroupByTasks)
					this.RefreshView(UpdateType.Rebuild, CellTypeFlags.All);
			}

			if (groupType == GroupType.FilterByTasks)
				this.RefreshView(UpdateType.Redraw, CellTypeFlags.All);


			if (e.NewItems != null)
			{
				foreach (Task task in e.NewItems)
				{
					if (!activeSchedule.Tasks.Contains(task))
						activeSchedule.Tasks.Add(task);
				}
			}
		}

		void OnLayoutChanged(object sender, EventArgs e)
		{
			// The scroll bars are laid out first; Update then re-applies the current range and
			// performs a full layout.
			scrollBars.LayoutScrollBars();
			this.Update();
		}

		/// <summary>
		/// Redraw only invalidates. Layout recomputes scroll state, bounds and scroll bars, then
		/// invalidates. Rebuild and ForceRebuild first mark the given cell types through a
		/// FlagVisitor. While deferLaneUpdates is set, every level except ForceRebuild is dropped.
		/// </summary>
		internal void RefreshView(UpdateType updateType, CellTypeFlags cellTypes)
		{
			if (deferLaneUpdates)
			{
				if (updateType != UpdateType.ForceRebuild)
					return;
			}

			if (updateType == UpdateType.Rebuild || updateType == UpdateType.ForceRebuild)
				gridHost.Accept(new FlagVisitor(cellTypes));

			if (updateType == UpdateType.Layout || updateType == UpdateType.Rebuild || updateType == UpdateType.ForceRebuild)
			{
				if (calendarView == CalendarView.Timetable ||
					calendarView == CalendarView.ResourceView ||
					this.IsVirtualListView)
				{
					// GetViewBounds is read after each scroll state refresh, so the grid bounds
					// reflect the latest state. If the second refresh returns true, bounds and
					// state are computed once more.
					RefreshScrollState();
					gridHost.Bounds = GetViewBounds();
					if (RefreshScrollState())
					{
						gridHost.Bounds = GetViewBounds();
						RefreshScrollState();
					}
				}
				else
				{
					RefreshScrollState();
					gridHost.Bounds = GetViewBounds();
					// The week range view repeats the refresh-and-bounds step once,
					// unconditionally.
					if (calendarView == CalendarView.WeekRange)
					{
						RefreshScrollState();
						gridHost.Bounds = GetViewBounds();
					}
				}

				RefreshScrollBars();
			}

			if (updateType == UpdateType.Layout || updateType == UpdateType.Rebuild ||
				updateType == UpdateType.ForceRebuild || updateType == UpdateType.Redraw)
				Invalidate();
		}

		void OnRefreshRequested(object sender, EventArgs e)
		{
			this.RefreshView(UpdateType.Layout, CellTypeFlags.All);
		}

		void OnRedrawTimer(object sender, EventArgs e)
		{
			RequestRedraw();
		}

		/// <summary>
		/// The drag anchor fields are resynced to the new selection. focusedIndex becomes -1, so
		/// the next list lane comparison counts as a change.
		/// </summary>
		void OnSelectionChanged(object sender, DateRangeEventArgs e)
		{
			resizeEndDate = e.Start;
			lastClickDate = e.End;
			activeResource = selection.Resource;
			dragState = selection.ResourcePath;
			focusedIndex = -1;
		}

		void OnScrollFinished(object sender, EventArgs e)
		{
			RequestRedraw();
		}

		void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs<Item> e)
		{
			// When optimization is on, cached visuals are cleared for both added and removed items
			// before the redraw.
			if (optimizationEnabled)
			{
				if (e.NewItems != null)
				{
					foreach (Item item in e.NewItems)
					{
						ItemVisualCache cache = this.GetOrCreateItemCache(item);
						if (cache != null)
							cache.ClearVisuals();
					}
				}

				if (e.OldItems != null)
				{
					foreach (Item item in e.OldItems)
					{
						ItemVisualCache cache = this.GetOrCreateItemCache(item);
						if (cache != null)
							cache.ClearVisuals();
					}
				}
			}

			this.RefreshView(UpdateType.Redraw, CellTypeFlags.All);
		}

		void OnItemsCleanup(object sender, EventArgs e)
		{	
			CancelPendingEdit();

			// The index advances only when an item is kept, because Remove shifts the later items
			// down into the current slot.
			int index = 0;
			while (index < itemSelection.Count)
			{
				Item item = itemSelection.Items[index];
				if (!activeSchedule.Items.Contains(item))
					itemSelection.Remove(item);
				else
					index++;
			}

			// Views with scrolling layouts get a layout pass limited to item positions; other
			// views are only redrawn.
			if (calendarView == CalendarView.ResourceView ||
				calendarView == CalendarView.Timetable ||
				this.IsVirtualListView)
				RefreshView(UpdateType.Layout, CellTypeFlags.ItemPositions);
			else
				this.RefreshView(UpdateType.Redraw, CellTypeFlags.All);

			if (optimizationEnabled)
			{
				// The caches are disposed whenever the counter value before the increment is a
				// multiple of 10 (0, 10, 20, ...), so roughly every tenth cleanup.
				if (itemLayoutVersion++ % 10 == 0)
					DisposeItemCaches();
			}
		}

		/// <summary>
		/// With grouping on and dirtyItems present, added items are re-tested for group membership
		/// and removed items are dropped from the set. The date span of added items is then
		/// reported, either immediately or merged into a pending range.
		/// </summary>
		void OnItemsCollectionChanged(object sender, global::ItemsChangedEventArgs e)
		{
			if (groupType != GroupType.None)
			{
				if (this.dirtyItems != null)
				{
					if (e.NewItems != null)
					{
						foreach (Item item in e.NewItems)
						{
							this.UpdateGroupMembership(item);
						}
					}

					if (e.OldItems != null)
					{
						foreach (Item item in e.OldItems)
						{
							this.dirtyItems.Remove(item);
						}
					}

					// A change that lists neither new nor old items clears the whole grouped cache
					// instead.
					if (e.NewItems == null && e.OldItems == null)
						ClearGroupedItemsCache();
				}
			}
			
			if (e.NewItems != null && e.NewItems.Count > 0)
			{
				// The span starts inverted, so the first item sets both ends; items 9:00–10:00 and
				// 8:00–9:30 give 8:00–10:00.
				DateTime start = DateTime.MaxValue;
				DateTime finish = DateTime.MinValue;
				foreach (Item item in e.NewItems)
				{
					if (start > item.StartTime)
						start = item.StartTime;
					if (finish < item.EndTime)
						finish = item.EndTime;
				}

				this.BeginItemModification();
				// While updates are deferred, the span is merged into _pendingStart and
				// _pendingEnd by taking the earlier start and the later end.
				if (deferLaneUpdates)
				{
					if (!this._pendingStart.HasValue)
						this._pendingStart = start;
					else this._pendingStart = ScheduleHelpers.MinDate(this._pendingStart.Value, start);

					if (!this._pendingEnd.HasValue)
						this._pendingEnd = finish;
					else this._pendingEnd = ScheduleHelpers.MaxDate(this._pendingEnd.Value, finish);
				}
				else
					this.NotifyDateRangeChanged(start, finish);

				this.EndItemModification();
			}
		}

		void OnRecurrenceReset(object sender, ItemEventArgs e)
		{
			itemSelection.RemoveItemEntries(e.Item);
		}

		/// <summary>
		/// In the timetable, the item's current length is compared with the length it has when
		/// e.Time is its start. Crossing the one-day mark in either direction changes its placement
		/// and triggers a relayout; a 20-hour item whose start moves 5 hours earlier becomes 25
		/// hours long and is relaid.
		/// </summary>
		void OnItemTimeChanged(object sender, ItemTimeEventArgs e)
		{
			// Check if the item has become a whole-day
			if (calendarView == CalendarView.Timetable)
			{
				TimeSpan before =
					e.Item.EndTime - e.Item.StartTime;
				TimeSpan after =
					e.Item.EndTime - e.Time;

				if ((before.TotalDays >= 1 && after.TotalDays < 1) ||
					(before.TotalDays < 1 && after.TotalDays >= 1))
				{
					this.RefreshView(UpdateType.Layout,
						CellTypeFlags.ItemPositions);
				}
			}
			// In the list view, when no drag is in progress, the item's priorities are reassigned
			// and the list lanes are refreshed.
			if (calendarView == CalendarView.List &&
				this.activeDrag == null)
			{
				this.AssignForcePriorities(new Item[]{ e.Item });
				this.RefreshView(UpdateType.Layout, CellTypeFlags.ListLanes);
			}

			UpdateAllItemCaches();
			RefreshView(UpdateType.Redraw, CellTypeFlags.All);
		}

		/// <summary>
		/// Works like the time-changed handler, but e.Time is taken as the new end; a 23-hour item
		/// whose end moves 2 hours later crosses one day and triggers a relayout.
		/// </summary>
		void OnItemTimeChanging(object sender, ItemTimeEventArgs e)
		{
			// Check if the item is no longer whole-day only
			if (calendarView == CalendarView.Timetable)
			{
				TimeSpan before =
					e.Item.EndTime - e.Item.StartTime;
				TimeSpan after =
					e.Time - e.Item.StartTime;

				if ((before.TotalDays >= 1 && after.TotalDays < 1) ||
					(before.TotalDays < 1 && after.TotalDays >= 1))
				{
					this.RefreshView(UpdateType.Layout,
						CellTypeFlags.ItemPositions);
				}
			}

			if (calendarView == CalendarView.List &&
				this.activeDrag == null)
			{
				this.AssignForcePriorities(new Item[]{ e.Item });
				this.RefreshView(UpdateType.Layout, CellTypeFlags.ListLanes);
			}

			UpdateAllItemCaches();
			RefreshView(UpdateType.Redraw, CellTypeFlags.All);
		}

		void OnItemAdded(object sender, ItemEventArgs e)
		{
			UpdateGroupMembership(e.Item);
		}

		/// <summary>
		/// Keeps dirtyItems in step with the current grouping. Recurrence masters always belong.
		/// Non-recurring items belong when they share at least one contact, location, resource or
		/// task with the control's own collection. All other items, and any item when the grouping
		/// type has no case here, are removed from the set.
		/// </summary>
		private void UpdateGroupMembership(Item item)
		{
			if (this.dirtyItems == null)
				return;
			if (groupType == GroupType.None)
				return;

			bool pass = false;
			switch(groupType)
			{
				case GroupType.GroupByContacts:
				case GroupType.FilterByContacts:
				{
					if (item.RecurrenceState == RecurrenceState.Master)
						pass = true;
					else if (item.RecurrenceState == RecurrenceState.None)
					{
						foreach (Contact contact in contacts)
						{
							if (item.Contacts.Contains(contact))
							{
								pass = true;
								break;
							}
						}
					}
					break;
				}
				case GroupType.GroupByLocations:
				case GroupType.FilterByLocations:
				{
					if (item.RecurrenceState == RecurrenceState.Master)
						pass = true;
					else if (item.RecurrenceState == RecurrenceState.None)
					{
						foreach (Location location in locations)
						{
							if (item.Location == location)
							{
								pass = true;
								break;
							}
						}
					}
					break;
				}
				case GroupType.GroupByResources:
				case GroupType.FilterByResources:
				{
					if (item.RecurrenceState == RecurrenceState.Master)
						pass = true;
					else if (item.RecurrenceState == RecurrenceState.None)
					{
						foreach (Resource resource in resources)
						{
							if (item.Resources.Contains(resource))
							{
								pass = true;
								break;
							}
						}
					}
					break;
				}
				case GroupType.GroupByTasks:
				case GroupType.FilterByTasks:
				{
					if (item.RecurrenceState == RecurrenceState.Master)
						pass = true;
					else if (item.RecurrenceState == RecurrenceState.None)
					{
						foreach (Task task in tasks)
						{
							if (item.Task == task)
							{
								pass = true;
								break;
							}
						}
					}
					break;
				}
			}

			if (pass)
				this.dirtyItems.Add(item);
			else
				this.dirtyItems.Remove(item);
		}

		void OnItemStyleChanged(object sender, ItemEventArgs e)
		{
			// When optimization is on, the item's cached visuals are cleared so the new style is
			// drawn.
			if (optimizationEnabled)
			{
				ItemVisualCache cache =
					this.GetOrCreateItemCache(e.Item);
				if (cache != null)
					cache.ClearVisuals();
			}
			this.RefreshView(UpdateType.Redraw, CellTypeFlags.All);
		}

		/// <summary>
		/// With auto-scroll enabled, this scrolls when the pointer is near an edge, or changes the
		/// date at an edge. Either way it replays a left-button move at the pointer so an active
		/// drag follows the shifted content. Only a scroll forces a repaint.
		/// </summary>
		void OnMouseHoverTick(object sender, EventArgs e)
		{
			if (!this.allowAutoScroll)
				return;

			Point point = base.PointToClient(Cursor.Position);

			bool autoscrolled = scrollBars.ScrollIfNearEdge(point);
			if (autoscrolled)
			{
				OnMouseMove(new MouseEventArgs(
					MouseButtons.Left,
					1, point.X, point.Y, 0));
			}
			else if (scrollBars.ChangeDateAtEdge(point))
			{
				OnMouseMove(new MouseEventArgs(
					MouseButtons.Left,
					1, point.X, point.Y, 0));
			}
			
			if (autoscrolled)
			{
				Invalidate();
			}
		}

		/// <summary>
		/// If tooltipTimer is null, nothing happens. Otherwise that timer is disabled and the item
		/// at lastMousePoint is opened for editing.
		/// </summary>
		void OnScrollTimerTick(object sender, EventArgs e)
		{
			if (this.tooltipTimer == null)
				return;

			this.tooltipTimer.Enabled = false;

			EditItemAt(lastMousePoint);
		}

		/// <summary>
		/// While lane updates are deferred, nothing happens. Otherwise a LayoutVisitor refreshes
		/// visuals before the redraw.
		/// </summary>
		void RequestRedraw()
		{
			if (deferLaneUpdates)
				return;

			gridHost.Accept(new LayoutVisitor(CellTypeFlags.Visuals));
			RefreshView(UpdateType.Redraw, CellTypeFlags.All);
		}

		void StartCapture()
		{
			// Without a scroll timer, capture is neither started nor stopped, so the two methods
			// always act as a pair.
			if (scrollTimer == null)
				return;

			Capture = true;
			scrollTimer.Enabled = true;
		}

		void StopCapture()
		{
			if (scrollTimer == null)
				return;

			scrollTimer.Enabled = false;
			Capture = false;
		}
		
		#endregion

		/// <summary>
		/// The matching style with the highest priority decides; on equal priority the later one
		/// wins because the test is &gt;=. Day-of-week styles continue from the running priority,
		/// so a weekday style at priority 2 overrides a date style at priority 2. With no matching
		/// style, the date is selectable.
		/// </summary>
		internal bool IsDateSelectable(DateTime date)
		{
			bool allowSelect = true;
			int priority = int.MinValue;

			foreach (DateStyle style in dateStyles)
			{
				if (style.Priority >= priority && style.From <= date.Date && date.Date <= style.To)
				{
					priority = style.Priority;
					allowSelect = style.AllowSelect;
				}
			}

			DayOfWeek dayOfWeek = date.DayOfWeek;
			foreach (DayOfWeekStyle style in dayOfWeekStyles)
			{
				if (style.Priority >= priority && style.DayOfWeek == dayOfWeek)
				{
					priority = style.Priority;
					allowSelect = style.AllowSelect;
				}
			}

			return allowSelect;
		}
	}
	#endregion
}
