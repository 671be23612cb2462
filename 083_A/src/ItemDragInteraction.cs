using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

#region Group Operations

internal class ItemDragInteraction : CalendarInteraction
{
	private Calendar cal;
	private List<DateTime> oldTime;
	private List<DateTime> oldEnd;
	private List<DateTime> currentTime;
	private List<DateTime> currentEnd;
	private List<bool> isAllDay;
	private List<bool> confirm;
	private Item activeItem;
	private List<int> oldLane;
	private List<List<Resource>> oldResources;
	private Item[] items;
	private List<Command> commands;
	private GroupType group;
	private List<RecurrenceState> recurState;

	/// <summary>
	/// Group modification for resizing items in multiply view modes.
	/// </summary>
	/// <param name="s">The items.</param>
	/// <param name="active">The active item.</param>
	/// <param name="groupType">The resources type by which grouping is performed.</param>
	/// <param name="calendar">The calendar.</param>
	/// <param name="isComp">A value whether to use composite operations.</param>
	public ItemDragInteraction(Item[] s, Item active, GroupType groupType, Calendar calendar, bool isComp)
	{
		cal = calendar;

        // Only when isComp is set does this interaction open a composite operation.
        // FinishModification and OnCancel later commit or cancel it.
        if (isComp)
        {
			calendar.schedule.StartCompositeOperation();
		}
		items = s;
		oldTime = new List<DateTime>();
		oldEnd = new List<DateTime>();
		currentTime = new List<DateTime>();
		currentEnd = new List<DateTime>();
		isAllDay = new List<bool>();
		confirm = new List<bool>();
		oldLane = new List<int>();
		oldResources = new List<List<Resource>>();
		activeItem = active;
		commands = new List<Command>();
		group = groupType;
		recurState = new List<RecurrenceState>();

		// Every list below is filled in the same order as s, so index i refers to the same item
		// everywhere in this class.
		for (int i = 0; i < s.Length; i++)
		{
			oldLane.Add(calendar.GetViewData(s[i]).ListLane);
			oldTime.Add(s[i].StartTime);
			oldEnd.Add(s[i].EndTime);
			currentTime.Add(s[i].StartTime);
			currentEnd.Add(s[i].EndTime);
			commands.Add(calendar.schedule.CreateChangeCommand(s[i]));
			recurState.Add(s[i].RecurrenceState);

			// Items lasting one day or longer are treated as all-day. The move logic reads this
			// snapshot, not the live duration.
			if (s[i].EndTime - s[i].StartTime >= TimeSpan.FromDays(1))
			{
				isAllDay.Add(true);
			}
			else
			{
				isAllDay.Add(false);
			}

			confirm.Add(true);
			
			// OldResources is filled only for these four group types. For any other grouping it
			// stays empty, and later code checks Count before indexing it.
			if (group == GroupType.GroupByContacts)
			{
				List<Resource> contacts =
					new List<Resource>();

				foreach (Contact contact
					in s[i].Contacts)
				{

					contacts.Add(contact);
				}

				oldResources.Add(contacts);
			}
			else if (group == GroupType.GroupByLocations)
			{
				List<Resource> location =
					new List<Resource>();

				location.Add(s[i].Location);

				oldResources.Add(location);
			}
			else if (group == GroupType.GroupByTasks)
			{
				List<Resource> task =
					new List<Resource>();

				task.Add(s[i].Task);

				oldResources.Add(task);
			}
			else if (group == GroupType.GroupByResources)
			{
				List<Resource> resources =
					new List<Resource>();

				foreach (Resource resource
					in s[i].Resources)
				{

					resources.Add(resource);
				}

				oldResources.Add(resources);
			}
		}
	}

	/// <summary>
	/// Handle a mouse move event during the modification.
	/// </summary>
	public override void CommitItemMove(
		MouseEventArgs e, ItemVisuals target)
	{
		ItemSelection sel = cal.ItemSelection;
		DateTime _snapDate = target.SnapDate;
		CalendarViewBase _cell = target.Cell;
		cal.dontSetCellElement = false;
		cal.isDragSuppressed = true;

		bool modified = false;
		// The timetable places every dragged item among timed cells, so the all-day flag is
		// cleared before positions are recomputed.
		if (cal.CurrentView == CalendarView.Timetable)
		{
			for (int i = 0; i < sel.Count; i++) 
				sel.Items[i].AllDayEvent = false;
		}

		Item activeItem = GetActiveItem;

        Resource draggedResource = target.CellFromElement(target.CellElement).GetResource();

		if (cal.isResizingStart)
		{
			// Modify events are enabled only while OnItemModifying is raised for this step, and
			// disabled again right after.
			cal.disableModifyEvents = false;

			List<DateTime> _oldTimes = new List<DateTime>();
			for (int i = 0; i < sel.Count; i++)
			{
				Item item = sel.Items[i];
				_oldTimes.Add(item.StartTime);
			}
 
			DateTime itemstart = cal.GetRoundedDate(
                _snapDate, DragMode.Start, _cell, true);
			// The new start is clamped to the active item's end, so the active item never gets a
			// negative duration.
			itemstart = (itemstart < activeItem.EndTime) ? itemstart : activeItem.EndTime;
			if (itemstart != activeItem.StartTime && !activeItem.Locked)
			{
				activeItem.StartTime = itemstart;
				modified = true;
			}

			for (int i = 0; i < Items.Length; i++)
			{
				Item item = Items[i];
                // Every other selected item is given the active item's new duration, measured back
                // from its own end. For example, if the active item is resized to 10:00–11:00 (one
                // hour), an item ending at 15:00 gets a start of 14:00.
                DateTime endTemp = (item.EndTime - (activeItem.EndTime - activeItem.StartTime));
                if (item != activeItem)
                {
                    // If the computed start is not before the item's end (zero duration), the
                    // start is placed one tick before the end, so start stays strictly before end.
                    DateTime endTime = endTemp < item.EndTime ? endTemp : item.EndTime - TimeSpan.FromTicks(1);
                    if (endTime != item.StartTime && !item.Locked)
                    {
                        item.StartTime = endTime;
                        modified = true;
                    }
                }
				ItemCurrentStartTime[i] = item.StartTime;
			}

			for (int i = 0; i < _oldTimes.Count; i++)
			{
				Item item = Items[i];
				// Only items whose start actually moved raise a confirmation. The old time passed
				// is the one from the start of the drag, not from the previous mouse move.
				if (_oldTimes.Count > 0 && item.StartTime != _oldTimes[i])
				{		
					ItemModifyConfirmEventArgs modifyConfirm = new ItemModifyConfirmEventArgs(
						item, 
						ItemOldStartTime[i], 
						item.EndTime, 
						cal.GetViewData(item).ListLane, 
						null, true, false);
					cal.OnItemModifying(modifyConfirm);
					Confirm[i] = modifyConfirm.Confirm;
				}
				
			}

			cal.disableModifyEvents = true;

		}
		else if (cal.isResizingEnd)
		{
			cal.disableModifyEvents = false;

			List<DateTime> _oldTimes = new List<DateTime>();
			for (int i = 0; i < sel.Count; i++)
			{
				Item item = sel.Items[i];
				_oldTimes.Add(item.EndTime);
			}

			DateTime itemend = cal.GetRoundedDate(
                _snapDate, DragMode.End, _cell, true);
			// The new end is clamped to the active item's start, so its duration never goes
			// negative.
			itemend = (itemend > activeItem.StartTime) ? itemend : activeItem.StartTime;
			if (itemend != activeItem.EndTime && !activeItem.Locked)
			{
				activeItem.EndTime = itemend;
				modified = true;
			}

			for (int i = 0; i < Items.Length; i++)
			{
				Item item = Items[i];
				// Mirror of the start resize: each other item keeps its start and takes the active
				// item's new duration. A 13:00 start with a two-hour active duration gives a 15:00
				// end.
				DateTime endTemp = (item.StartTime + (activeItem.EndTime - activeItem.StartTime));

				if (item != activeItem)
				{
					// A zero duration falls back to start plus one tick, so end stays strictly
					// after start.
					DateTime startTime = endTemp > item.StartTime ? endTemp : item.StartTime + TimeSpan.FromTicks(1);
					if (startTime != item.EndTime && !item.Locked)
					{
						item.EndTime = startTime;
						modified = true;
					}
				}
				ItemCurrentEndTime[i] = item.EndTime;
			}

			for (int i = 0; i < _oldTimes.Count; i++)
			{
				Item item = Items[i];
				if (_oldTimes.Count > 0 && item.EndTime != _oldTimes[i])
				{				
					ItemModifyConfirmEventArgs modifyConfirm = new ItemModifyConfirmEventArgs(
						item, 
						item.StartTime, 
						ItemOldEndTime[i], 
						cal.GetViewData(item).ListLane, 
						null, 
						false, true);
					cal.OnItemModifying(modifyConfirm);
					Confirm[i] = modifyConfirm.Confirm;
				}
				
			}

			cal.disableModifyEvents = true;

		}
		else if (cal.isMoving)
		{
			cal.disableModifyEvents = false;

			List<DateTime> oldStart = new List<DateTime>();
			List<DateTime> oldEnd = new List<DateTime>();
            List<List<Resource>> newResource = new List<List<Resource>>();

            for (int i = 0; i < Items.Length; i++)
            {
                Item item = Items[i];
				oldStart.Add(item.StartTime);
				oldEnd.Add(item.EndTime);

				// The offset is the snap date minus the previous mouse position, not the drag
				// origin. mouseStart is advanced after this loop, so each mouse move applies only
				// the increment since the last one.
				long newStartTicks = item.StartTime.Ticks + (_snapDate.Ticks - cal.mouseStart.Ticks);
                long newEndTicks = item.EndTime.Ticks + (_snapDate.Ticks - cal.mouseStart.Ticks);
                long duration = item.EndTime.Ticks - item.StartTime.Ticks;
				
                // Both clamps keep the item's duration. Without them, the DateTime constructor
                // below would throw when a drag pushes ticks outside the representable range.
                if (newStartTicks < DateTime.MinValue.Ticks) {
                    newStartTicks = DateTime.MinValue.Ticks;
                    newEndTicks = newStartTicks + duration;
                }
                if (newEndTicks > DateTime.MaxValue.Ticks) {
                    newEndTicks = DateTime.MaxValue.Ticks;
                    newStartTicks = newEndTicks - duration;
                }

				DateTime start = new DateTime(newStartTicks);
				DateTime end = new DateTime(newEndTicks);
                
				if (cal.IsSnapping)
				{
					start = cal.GetRoundedDate(start, DragMode.Start, _cell, true);
					// The end is also rounded with DragMode.Start, so the start and end snap to
					// the same grid.
					end = cal.GetRoundedDate(end, DragMode.Start, _cell, true);
				}       
				
				if (cal.CurrentView == CalendarView.Timetable &&
					cal.TimetableSettings.EnableDayItems)
				{
					// Change position of normal appointments
					// if they are dropped in the day items section.

					if (item.EndTime - item.StartTime < TimeSpan.FromDays(1))
					{
						// A cell spanning at least a day is the day-items section, so a short
						// appointment dropped there is stretched to fill the whole cell.
						if (_cell.LastVisibleDate() - _cell.FirstVisibleDate() >= TimeSpan.FromDays(1))
						{
							start = _cell.FirstVisibleDate();
							end = _cell.LastVisibleDate();
						}
					}

					// Change position of day items
					// if they are dropped in the time cells.
					else
					{
						// A day item dropped into a time cell starts at the cell. It keeps the
						// cell's end only if it was all-day when the drag began; otherwise it
						// keeps its original duration.
						if (_cell.LastVisibleDate() - _cell.FirstVisibleDate() < TimeSpan.FromDays(1))
						{
							start = _cell.FirstVisibleDate();
							end = IsAllDay[i] ? _cell.LastVisibleDate() : 
								_cell.FirstVisibleDate() + (ItemOldEndTime[i] - ItemOldStartTime[i]);
						}
					}
				}
				
                if (start != item.StartTime || end != item.EndTime)
				{
					if (!item.Locked)
					{
						item.StartTime = start;
						item.EndTime = end;
						modified = true;
					}
				}

                // newResource stays index-aligned with Items: a null entry means "keeps its
                // resources" and is still added for locked items.
                if (!item.Locked)
                {
                    if (cal.IsItemChangeReferenceKeyToggled && draggedResource != null)
                    {
                        // item changes resource, and reference key is pressed
                        // = item changes resource in all combined references
                        newResource.Add(cal.GetLastResourcesFromReferenceHierarchy(item, draggedResource));
                    }
                    else 
                    {
                        // item keeps its resources
                        newResource.Add(null);
                    }
                }
                else
                {
                    // item keeps its resources
                    newResource.Add(null);
                }

				ItemCurrentStartTime[i] = item.StartTime;
				ItemCurrentEndTime[i] = item.EndTime;
			}

			// Rebasing mouseStart here is what makes the next move's offset incremental.
			cal.mouseStart = cal.GetRoundedDate(
				_snapDate, DragMode.Start, _cell, true);
			cal.mouseEnd = cal.GetRoundedDate(
				_snapDate, DragMode.End, _cell, true);

			List<int> _lanes = cal.GetGroupInfo(sel.Items, e);
					
			for (int i = 0; i < Items.Length; i++)
			{
				Item item = Items[i];

				bool changed = (item.StartTime != oldStart[i]
					|| item.EndTime != oldEnd[i]);

                Resource reference = _cell.GetResource();
				// A reference hierarchy that yields several resources always counts as a change. A
				// single resource counts only if it differs from the target cell's resource.
				if (newResource[i] != null && reference != null)
				{
					if (newResource[i].Count == 1)
					{
						if (newResource[i][0] != reference)
						{
							changed = true;
							modified = true;
						}
					}
					else
					{
						changed = true;
						modified = true;
					}
				}

				if (cal.CurrentView == CalendarView.List)
				{
					int lane = cal.GetViewData(item).ListLane;
					if (_lanes[i] != lane)
					{
						changed = true;
						modified = true;

						// With free drag in the list view, changing lanes turns the occurrence
						// into an exception, so the lane change does not apply to the whole
						// series.
						if (item.Recurrence != null && 
							cal.ListViewSettings.FreeDrag)
						{
							item.Recurrence.MarkException(item, false);
						}
					}

				}

				if (changed)
				{
					// OldResources is empty when the grouping is none of the four resource kinds,
					// so null is passed instead of indexing past the end.
					List<Resource> pr = OldResources.Count > 0 ? OldResources[i] : null;
					ItemModifyConfirmEventArgs modifyConfirm = 
						new ItemModifyConfirmEventArgs(
						item, 
						ItemOldStartTime[i], 
						ItemOldEndTime[i], 
						OldLane[i], 
						reference, 
						false, false);
					cal.OnItemModifying(modifyConfirm);
					Confirm[i] = modifyConfirm.Confirm;
				}
				
			}
		
			cal.disableModifyEvents = true;
			
		}


		cal.isDragSuppressed = false;
		if (modified)
		{
			cal.ApplyViewAction(cal.ItemChangeKind, Items);
		}
	}

	/// <summary>
	/// Restores edit mode to EditModifyEnd.
	/// </summary>
	public override void FinishModification()
	{
		bool result = true;
		// Confirmation is all-or-nothing: one rejected item rolls back every item in the group.
		foreach (bool confirmVal in Confirm)
		{
			result &= confirmVal;
		}

		// The rollback restores times, lanes and resources from the snapshot taken in the
		// constructor. Drag handling is suppressed meanwhile so these assignments are not treated
		// as user edits.
		if (!result)
		{
			cal.isDragSuppressed = true;

            for (int i = 0; i < Items.Length; i++)
			{
				Item item = Items[i];

                cal.GetViewData(item).ListLane = OldLane[i];
                item.StartTime = ItemOldStartTime[i];
                item.EndTime = ItemOldEndTime[i];

				// Be sure to restore the active item correctly
				// if it is a recurring item.
				if (item.Recurrence != null &&
					RecurrenceState[i] == IxvoTran.Scheduling.RecurrenceState.Occurrence)
				{
					item.Recurrence.RemoveException(item);
				}

				// Only the resource kind of the grouping is cleared, then refilled by runtime type
				// from the snapshot. A Contact goes back to Contacts, a Task to Task, and so on.
				if (group == GroupType.GroupByContacts)
					item.Contacts.Clear();
				if (group == GroupType.GroupByTasks)
					item.Task = null;
				if (group == GroupType.GroupByLocations)
					item.Location = null;
				if (group == GroupType.GroupByResources)
					item.Resources.Clear();

                if (OldResources != null && i < OldResources.Count)
                {
                    foreach (Resource resource in OldResources[i])
                    {
                        if (resource is Contact)
                        {
                            item.Contacts.Add((Contact)resource);
                        }
                        else if (resource is Task)
                        {
                            item.Task = (Task)resource;
                        }
                        else if (resource is Location)
                        {
                            item.Location = (Location)resource;
                        }
                        else
                        {
                            item.Resources.Add(resource);
                        }
                    }	
				}
			}

            cal.isDragSuppressed = false;

            
			cal.ApplyViewAction(cal.ItemChangeKind, null);
		}
		else
		{
			for (int i = 0; i < Items.Length; i++)
			{
                bool args = false;
				Item item = Items[i];

				List<Resource> whatChanged;

				// A time change alone is enough to raise ItemModified. Resource differences are
				// checked only when the times are unchanged.
				if (ItemOldStartTime[i] != item.StartTime ||
					ItemOldEndTime[i] != item.EndTime)
				{
					args = true;
				}
				else if (cal.GroupType == GroupType.GroupByContacts)
				{
					// The count is compared before the loop, so an empty snapshot still detects
					// a change when contacts were added.
					args = GetItemContacts(i).Count != item.Contacts.Count;
					foreach (Contact contact in GetItemContacts(i))
					{
						if (!item.Contacts.Contains(contact))
						{
							args = true;
							break;
						}
					}
				}
				else if (cal.GroupType == GroupType.GroupByLocations)
				{
					if (GetItemLocation(i) != item.Location)
					{
						args = true;
					}
				}
				else if (cal.GroupType == GroupType.GroupByTasks)
				{
					if (GetItemTask(i) != item.Task)
					{
						args = true;
					}
				}
				else if (cal.GroupType == GroupType.GroupByResources)
				{
					args = GetItemResources(i).Count != item.Resources.Count;
					foreach (Resource resource in GetItemResources(i))
					{
						if (!item.Resources.Contains(resource))
						{
							args = true;
							break;
						}
					}
				}

				whatChanged = OldResources.Count > 0 ? OldResources[i] : null;

			    // execute here!
				cal.schedule.ExecuteCommand(Commands[i]);

				if (args)
				{
					ResourceCollection<Resource> oldResources = null;
					if (whatChanged != null)
					{
						oldResources = new ResourceCollection<Resource>();
						foreach (Resource resource in whatChanged)
							oldResources.Add(resource);
					}
					cal.OnItemModified(new ItemModifiedEventArgs(
						item, 
						ItemOldStartTime[i], 
						ItemOldEndTime[i], oldResources, cal.isResizingStart, cal.isResizingEnd));
				}

				if (cal.onCanCreateItemRaised)
				{
					cal.OnItemCreated(new ItemEventArgs(item));
				}

			}

			// Reschedule recurrence the whole series:
			if (cal.IsRescheduleRecurrenceKeyToggled)
			{
				// Several selected items can belong to one series. The dictionary makes sure each
				// series is rescheduled only once, from the first such item's original start.
				Dictionary<Recurrence, Recurrence> processed = new Dictionary<Recurrence, Recurrence>();
				for (int i = 0; i < Items.Length; ++i)
				{
					Item item = Items[i];
					if (item.RecurrenceState == IxvoTran.Scheduling.RecurrenceState.Exception && !processed.ContainsKey(item.Recurrence))
					{
						item.Recurrence.MoveSeriesStart(item, ItemOldStartTime[i]);
						processed.Add(item.Recurrence, null);
					}
				}
			}
		}

		// The composite operation is committed or cancelled only after all per-item events have
		// been raised.
		if (result)
			cal.schedule.CommitCompositeOperation();
		else
			cal.schedule.CancelCompositeOperation();

		// Cancellation events follow the composite cancel, so handlers see items already restored.
		if (!result)
		{
			for (int i = 0; i < Items.Length; i++)
				cal.OnItemModificationCanceled(new ItemEventArgs(Items[i])); 
		}
	}

	/// <summary>
	/// Cancels the operation by setting the items to the old
	/// positions.
	/// </summary>
	public override void OnCancel()
	{
		ItemSelection sel = cal.ItemSelection;
		cal.Schedule.CancelCompositeOperation();

		for (int i = 0; i < sel.Items.Length; i++)
		{					

			
			// Both the list lane and the actual list lane are restored, so the layout does not
			// keep the lane the drag moved to.
			ItemLayoutState layout = cal.GetViewData(sel.Items[i]);
			layout.ListLane = OldLane[i];
			layout.ActualListLane = OldLane[i];
			sel.Items[i].StartTime = ItemOldStartTime[i];
			sel.Items[i].EndTime = ItemOldEndTime[i];

			// Restore exceptions:
			if (sel.Items[i].Recurrence != null &&
				RecurrenceState[i] == IxvoTran.Scheduling.RecurrenceState.Occurrence)
			{
				sel.Items[i].Recurrence.RemoveException(sel.Items[i]);
			}

			// Restore normal items:
			sel.Items[i].RecurrenceState = RecurrenceState[i];

			// These branches index OldResources[i], which holds entries only when the group type
			// given to the constructor was one of these four kinds.
			if (cal.GroupType == GroupType.GroupByContacts)
			{
				sel.Items[i].Contacts.Clear();
				foreach (Contact contact in OldResources[i])
				{
					sel.Items[i].Contacts.Add(contact);
				}
			}
			else if (cal.GroupType == GroupType.GroupByLocations)
			{
				sel.Items[i].Location = (Location)OldResources[i][0];
			}
			else if (cal.GroupType == GroupType.GroupByTasks)
			{
				sel.Items[i].Task = (Task)OldResources[i][0];
			}
			else if (cal.GroupType == GroupType.GroupByResources)
			{
				sel.Items[i].Resources.Clear();
				foreach (Resource resource in OldResources[i])
				{
					sel.Items[i].Resources.Add(resource);
				}
			}
			// CancelInteract is set before the cancel event is raised for each item.
			sel.Items[i].CancelInteract = true;
			cal.OnItemModificationCanceled(new ItemEventArgs(sel.Items[i]));

		}
	}

	/// <summary>
	/// Retrieves the contacts from the resources.
	/// </summary>
	/// <param name="index">The item.</param>
	/// <returns>The resources.</returns>
	public List<Contact> GetItemContacts(int index)
	{
		List<Contact> items = new List<Contact>();

		// For any other group type, this returns an empty list rather than reading OldResources.
		if (group == GroupType.GroupByContacts)
		{

			foreach (Contact contact in OldResources[index])
			{
				items.Add(contact);
			}
		}

		return items;
	}

	/// <summary>
	/// Retrieves the location from the resources.
	/// </summary>
	/// <param name="index">The item.</param>
	/// <returns>The resources.</returns>
	public Location GetItemLocation(int index)
	{
		// This reads only the first snapshot entry. A Location group stores exactly one entry per
		// item, which may be null.
		if (group == GroupType.GroupByLocations)
		{
			return (Location)OldResources[index][0];
		}


		return null;

	}

	/// <summary>
	/// Retrieves the task from the resources.
	/// </summary>
	/// <param name="index">The item.</param>
	/// <returns>The resources.</returns>
	public Task GetItemTask(int index)
	{
		if (group == GroupType.GroupByTasks)
		{
			return (Task)OldResources[index][0];
		}

		return null;
	}

	/// <summary>
	/// Retrieves the resources from the resources.
	/// </summary>
	/// <param name="index">The item.</param>
	/// <returns>The resources.</returns>
	public List<Resource> GetItemResources(int index)
	{
		List<Resource> items = new List<Resource>();

		if (group == GroupType.GroupByResources)
		{
			foreach (Resource resource in OldResources[index])
			{
				items.Add(resource);
			}
		}

		return items;
	}

	/// <summary>
	/// Retrieves a list that holds the original
	/// start time of each item in the list of items.
	/// </summary>
	public List<DateTime> ItemOldStartTime
	{
		get
		{
			return oldTime;
		}
	}

	/// <summary>
	/// Retrieves a list that holds the original
	/// end time of each item in the list of items.
	/// </summary>
	public List<DateTime> ItemOldEndTime
	{
		get
		{
			return oldEnd;
		}
	}

	/// <summary>
	/// Retrieves a list that holds the current
	/// start time of each item in the list of items.
	/// </summary>
	public List<DateTime> ItemCurrentStartTime
	{
		get
		{
			return currentTime;
		}
	}

	/// <summary>
	/// Retrieves a list that holds the current
	/// end time of each item in the list of items.
	/// </summary>
	public List<DateTime> ItemCurrentEndTime
	{
		get
		{
			return currentEnd;
		}
	}

	/// <summary>
	/// Retrieves a whether an item spans
	/// across multply days.
	/// </summary>
	public List<bool> IsAllDay
	{
		get
		{
			return isAllDay;
		}
	}

	/// <summary>
	/// Gets the active item which was used to resize.
	/// </summary>
	public Item GetActiveItem
	{
		get
		{
			return activeItem;
		}
	}

	/// <summary>
	/// Gets the start time of the item whose
	/// start time is the earliest of all
	/// items in the selection.
	/// </summary>
	public DateTime GetSelectionStartTime
	{
		get
		{
			// With no items, this returns DateTime.MaxValue.
			DateTime retVal = DateTime.MaxValue;
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].StartTime < retVal)
				{
					retVal = items[i].StartTime;
				}
			}

			return retVal;
		}
	}

	/// <summary>
	/// Gets the end time of the item whose
	/// end time is the latest of all
	/// items in the selection.
	/// </summary>
	public DateTime GetSelectionEndTime
	{
		get
		{
			// With no items, this returns DateTime.MinValue.
			DateTime retVal = DateTime.MinValue;
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i].EndTime > retVal)
				{
					retVal = items[i].EndTime;
				}
			}

			return retVal;
		}
	}

	/// <summary>
	/// Gets or sets a list that holds whether
	/// items were moved/resized or not.
	/// </summary>
	public List<bool> Confirm
	{
		get { return confirm; }
		set { confirm = value; }
	}

	/// <summary>
	/// Gets or sets a list that holds the original
	/// list lanes of each item.
	/// </summary>
	public List<int> OldLane
	{
		get { return oldLane; }
		set { oldLane = value; }
	}

	/// <summary>
	/// Gets or sets a list that holds the original
	/// resources of each item.
	/// </summary>
	public List<List<Resource>> OldResources
	{
		get { return oldResources; }
		set { oldResources = value; }
	}

	/// <summary>
	/// Gets the list of modified items.
	/// </summary>
	public Item[] Items
	{
		get { return items; }
	}

	/// <summary>
	/// Gets the list particular operation commands.
	/// </summary>
	public List<Command> Commands
	{
		get { return commands; }
	}

	/// <summary>
	/// Gets the recurrence states.
	/// </summary>
	public List<RecurrenceState> RecurrenceState
	{
		get { return recurState; }
	}
}
#endregion
