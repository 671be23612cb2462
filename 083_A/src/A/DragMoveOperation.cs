using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	/// <summary>
	/// Represents a dragging operation which moves one or more items.
	/// </summary>
	internal class DragMoveOperation : DragOperation
	{
		/// <summary>
		/// Constructs a DragMoveOperation instance.
		/// </summary>
		/// <param name="selection">The selected items.</param>
		/// <param name="activeItem">The item that is being dragged.</param>
		/// <param name="groupType">The calendar's group type.</param>
		/// <param name="calendar">The caller calendar instance.</param>
		/// <param name="startComposite">Whether to start a composite operation.</param>
		public DragMoveOperation(Item[] selection, Item activeItem, GroupType groupType, Calendar calendar, bool startComposite)
		{
			// Only the constructor opens a composite operation; Complete always commits or cancels
			// one, so a caller passing false must already have opened it.
			this.calendar = calendar;
			if (startComposite)
			{
				calendar.K.StartCompositeOperation();
			}

			this.items = selection;
			this.oldStartTimes = new List<DateTime>();
			this.oldEndTimes = new List<DateTime>();
			this.currentStartTimes = new List<DateTime>();
			this.currentEndTimes = new List<DateTime>();
			this.allDayFlags = new List<bool>();
			this.confirmFlags = new List<bool>();
			this.oldLanes = new List<int>();
			this.oldResources = new List<List<Resource>>();
			this.activeItem = activeItem;
			this.commands = new List<Command>();
			this.groupType = groupType;
			this.recurrenceStates = new List<RecurrenceState>();

			// Every per-item list below is filled in selection order, so index i in each list
			// refers to selection[i]; the methods rely on that alignment.
			for (int i = 0; i < selection.Length; i++)
			{
				this.oldLanes.Add(calendar.RG(selection[i]).ListLane);

				this.oldStartTimes.Add(selection[i].StartTime);
				this.oldEndTimes.Add(selection[i].EndTime);
				this.currentStartTimes.Add(selection[i].StartTime);
				this.currentEndTimes.Add(selection[i].EndTime);
				// The command is captured now, before any change, and is executed in Complete so
				// the whole drag is recorded as one undoable step.
				this.commands.Add((Command)calendar.K.DF(selection[i]));
				this.recurrenceStates.Add(selection[i].RecurrenceState);

				// Items lasting at least a full day count as all-day. A 09:00 to 09:00 next-day
				// item is flagged true, while an item 23 hours 59 minutes long is not.
				if (selection[i].EndTime - selection[i].StartTime >= TimeSpan.FromDays(1))
				{
					this.allDayFlags.Add(true);
				}
				else
				{
					this.allDayFlags.Add(false);
				}

				// Items start as confirmed; only an OnItemModifying handler can set a flag to
				// false.
				this.confirmFlags.Add(true);

				// oldResources gets an entry only for these four group types. For any other
				// grouping it stays empty, which is why later reads check its Count before
				// indexing.
				if (this.groupType == GroupType.GroupByContacts)
				{
					List<Resource> contList = new List<Resource>();
					
					foreach (Contact cont in selection[i].Contacts)
					{
						contList.Add(cont);
					}

					this.oldResources.Add(contList);
				}
				else if (this.groupType == GroupType.GroupByLocations)
				{
					this.oldResources.Add(new List<Resource> { selection[i].Location });
				}
				else if (this.groupType == GroupType.GroupByTasks)
				{
					this.oldResources.Add(new List<Resource> { selection[i].Task });
				}
				else if (this.groupType == GroupType.GroupByResources)
				{
					List<Resource> contList = new List<Resource>();

					foreach (Resource contact in selection[i].Resources)
					{
						contList.Add(contact);
					}

					this.oldResources.Add(contList);
				}
			}
		}

		#region Override methods

		/// <summary>
		/// Updates the start and the end times of the selected items.
		/// </summary>
		/// <param name="e">Current state of the pointing device and mouse buttons.</param>
		public override void Advance(MouseEventArgs e, HitTestRecord arg)
		{
			ItemSelection selection = this.calendar.ItemSelection;
			DateTime mouseTime = arg.SnapDate;
			CalendarViewBase cell = arg.Cell;

			this.calendar.HA = false;
			this.calendar.KA = true;

			bool needsRefresh = false;

			// The timetable shows no all-day band, so every selected item is cleared of the
			// all-day flag before times are changed.
			if (this.calendar.CurrentView == CalendarView.Timetable)
			{
				for (int i = 0; i < selection.Count; i++)
				{
					selection.Items[i].AllDayEvent = false;
				}
			}

			Item activeItem = GetActiveItem;

			Resource res = arg.O(arg.CellElement).GetResource();

			if (this.calendar.GA)
			{
				this.calendar.MA = false;

				// The start times are recorded before the change, so only items whose start
				// actually moved raise OnItemModifying below.
				List<DateTime> dates = new List<DateTime>();
				for (int i = 0; i < selection.Count; i++)
				{
					Item item = selection.Items[i];
					dates.Add(item.StartTime);
				}

				DateTime newActiveItemStartTime = this.calendar.KG(mouseTime, CEJ.I, cell, true);// snapping is OK, MaxDate is not needed
				// The new start is clamped to the active item's end, so a start-edge resize can
				// shrink the item to zero length but never invert it.
				newActiveItemStartTime = newActiveItemStartTime < activeItem.EndTime ? newActiveItemStartTime : activeItem.EndTime;
				if (newActiveItemStartTime != activeItem.StartTime)
				{
					if (!activeItem.Locked)
					{
						activeItem.StartTime = newActiveItemStartTime;
						needsRefresh = true;
					}
				}

				for (int i = 0; i < this.Items.Length; i++)
				{
					Item item = this.Items[i];

					// Each other item keeps the active item's new duration measured back from its
					// own end. If the active item becomes 2 hours long, an item ending at 15:00
					// starts at 13:00.
					DateTime newItemEndTime = item.EndTime - (activeItem.EndTime - activeItem.StartTime);
					
					if (item != activeItem)
					{
						// If the result would not come before the item's end, the start falls back
						// to one tick before the end, so the item never has zero or negative
						// length.
						DateTime itemNewStart = newItemEndTime < item.EndTime ? newItemEndTime : item.EndTime - TimeSpan.FromTicks(1);
						if (itemNewStart != item.StartTime)
						{
							if (!item.Locked)
							{
								item.StartTime = itemNewStart;
								needsRefresh = true;
							}
						}
					}
					// Locked items are recorded too, so the current-time list always stays as long
					// as Items.
					this.ItemCurrentStartTime[i] = item.StartTime;
				}

				for (int i = 0; i < dates.Count; i++)
				{
					Item instance = this.Items[i];

					if (dates.Count > 0)
					{
						if (instance.StartTime != dates[i])
						{
							// The old start is passed with the current end, and the start-resize
							// flag is set, so the handler can tell this resize apart from a move.
							ItemModifyConfirmEventArgs args = new ItemModifyConfirmEventArgs(instance, this.ItemOldStartTime[i], instance.EndTime, this.calendar.RG(instance).ListLane, null, true, false);
							this.calendar.OnItemModifying(args);
							this.Confirm[i] = args.Confirm;
						}
					}
				}

				this.calendar.MA = true;
			}
			else if (this.calendar.RA)
			{
				this.calendar.MA = false;

				List<DateTime> dates = new List<DateTime>();
				for (int i = 0; i < selection.Count; i++)
				{
					Item item = selection.Items[i];
					dates.Add(item.EndTime);
				}

				DateTime newActiveItemEndTime = this.calendar.KG(mouseTime, CEJ.J, cell, true);// snapping is OK, MinDate is not needed
				// The new end is clamped to the active item's start, the mirror of the
				// start-resize case.
				newActiveItemEndTime = newActiveItemEndTime > activeItem.StartTime ? newActiveItemEndTime : activeItem.StartTime;
				if (newActiveItemEndTime != activeItem.EndTime)
				{
					if (!activeItem.Locked)
					{
						activeItem.EndTime = newActiveItemEndTime;
						needsRefresh = true;
					}
				}

				for (int i = 0; i < this.Items.Length; i++)
				{
					Item item = this.Items[i];

					// Each other item gets the active item's duration counted forward from its own
					// start. If the active item becomes 90 minutes long, an item starting at 10:00
					// ends at 11:30.
					DateTime newItemStartTime = item.StartTime + (activeItem.EndTime - activeItem.StartTime);

					if (item != activeItem)
					{
						// If the result would not come after the item's start, the end falls back
						// to one tick after the start, so the item keeps a positive length.
						DateTime itemNewEnd = newItemStartTime > item.StartTime ? newItemStartTime : item.StartTime + TimeSpan.FromTicks(1);
						if (itemNewEnd != item.EndTime)
						{
							if (!item.Locked)
							{
								item.EndTime = itemNewEnd;
								needsRefresh = true;
							}
						}
					}

					this.ItemCurrentEndTime[i] = item.EndTime;
				}

				for (int i = 0; i < dates.Count; i++)
				{
					Item instance = this.Items[i];

					if (dates.Count > 0)
					{
						if (instance.EndTime != dates[i])
						{
							ItemModifyConfirmEventArgs args = new ItemModifyConfirmEventArgs(instance, instance.StartTime, this.ItemOldEndTime[i], this.calendar.RG(instance).ListLane, null, false, true);
							this.calendar.OnItemModifying(args);
							this.Confirm[i] = args.Confirm;
						}
					}
				}

				this.calendar.MA = true;
			}
			else if (this.calendar.VA)
			{
				this.calendar.MA = false;

				List<DateTime> newStartDates = new List<DateTime>();
				List<DateTime> newEndDates = new List<DateTime>();
				List<List<Resource>> resources = new List<List<Resource>>();

				for (int i = 0; i < this.Items.Length; i++)
				{
					Item item = this.Items[i];
					newStartDates.Add(item.StartTime);
					newEndDates.Add(item.EndTime);

					// The shift is the mouse time minus the anchor EB, computed in ticks. EB is
					// reset after every step, so each Advance applies only the distance moved
					// since the last event.
					long newItemStartTime = item.StartTime.Ticks + (mouseTime.Ticks - this.calendar.EB.Ticks);
					long newItemEndTime = item.EndTime.Ticks + (mouseTime.Ticks - this.calendar.EB.Ticks);
					long duration = item.EndTime.Ticks - item.StartTime.Ticks;

					// Clamping keeps the tick values inside DateTime's range, so the constructors
					// below cannot throw. The duration is kept at either edge.
					if (newItemStartTime < DateTime.MinValue.Ticks)
					{
						newItemStartTime = DateTime.MinValue.Ticks;
						newItemEndTime = newItemStartTime + duration;
					}
					else if (newItemEndTime > DateTime.MaxValue.Ticks)
					{
						newItemEndTime = DateTime.MaxValue.Ticks;
						newItemStartTime = newItemEndTime - duration;
					}


					DateTime newStart = new DateTime(newItemStartTime);
					DateTime newEnd = new DateTime(newItemEndTime);

					if (this.calendar.IsSnapping)
					{
						newStart = this.calendar.KG(newStart, CEJ.I, cell, true);// snapping is OK, MaxDate is not needed
						newEnd = this.calendar.KG(newEnd, CEJ.I, cell, true);// snapping is OK, MaxDate is not needed
					}

					if (this.calendar.CurrentView == CalendarView.Timetable)
					{
						if (this.calendar.TimetableSettings.EnableDayItems)
						{
							// A short item dropped on a cell at least a day long takes the whole
							// cell. A long item dropped on a short cell starts at the cell; it
							// keeps its original length, or fills the cell if it was all-day.
							if (item.EndTime - item.StartTime < TimeSpan.FromDays(1))
							{
								if (cell.LastVisibleDate() - cell.FirstVisibleDate() >= TimeSpan.FromDays(1))
								{
									newStart = cell.FirstVisibleDate();
									newEnd = cell.LastVisibleDate();
								}
							}
							else
							{
								if (cell.LastVisibleDate() - cell.FirstVisibleDate() < TimeSpan.FromDays(1))
								{
									newStart = cell.FirstVisibleDate();
									newEnd = this.IsAllDay[i] ? cell.LastVisibleDate() : cell.FirstVisibleDate() + (this.ItemOldEndTime[i] - this.ItemOldStartTime[i]);
								}
							}
						}
					}

					if (newStart != item.StartTime || newEnd != item.EndTime)
					{
						if (!item.Locked)
						{
							item.StartTime = newStart;
							item.EndTime = newEnd;
							needsRefresh = true;
						}
					}

					// Resource reassignment is computed only for unlocked items when the reference
					// key is held. Otherwise null records that nothing changed.
					if (!item.Locked)
					{
						if (this.calendar.IsItemChangeReferenceKeyToggled && res != null)
						{
							resources.Add(this.calendar.SR(item, res));
						}
						else
						{
							resources.Add(null);
						}
					}
					else
					{
						resources.Add(null);
					}



					this.ItemCurrentStartTime[i] = item.StartTime;
					this.ItemCurrentEndTime[i] = item.EndTime;
				}

				// The snapped mouse time becomes the anchor for the next Advance. Without this the
				// offset would build up and items would speed away from the cursor.
				this.calendar.EB = this.calendar.KG(mouseTime, CEJ.I, cell, true);// this time/cell is set as a starting time for future moving operations. It makes no sense to have it set to Max or Min date time.
				this.calendar.ZB = this.calendar.KG(mouseTime, CEJ.J, cell, true);// this time/cell is set as a starting time for future moving operations. It makes no sense to have it set to Max or Min date time.

				List<int> iLane = this.calendar.SetItemLane(selection.Items, e);

				for (int i = 0; i < this.Items.Length; i++)
				{
					Item item = this.Items[i];
					// newStartDates and newEndDates hold the times from before this step. A change
					// is therefore measured per step, while the event still reports the times from
					// when the drag began.
					bool changed = item.StartTime != newStartDates[i] || item.EndTime != newEndDates[i];

					Resource resource = cell.GetResource();
					if (resources[i] != null && resource != null)
					{
						// A single previous resource counts as changed only if it differs from the
						// target cell's resource. Several previous resources always count as
						// changed.
						if (resources[i].Count == 1)
						{
							if (resources[i][0] != resource)
							{
								changed = true;
								needsRefresh = true;
							}
						}
						else
						{
							changed = true;
							needsRefresh = true;
						}
					}

					if (this.calendar.CurrentView == CalendarView.List)
					{
						int lane = this.calendar.RG(item).ListLane;
						if (iLane[i] != lane)
						{
							changed = true;
							needsRefresh = true;

							// A free drag across list lanes turns a recurring occurrence into an
							// exception, so it can sit in its own lane.
							if (item.Recurrence != null)
							{
								if (this.calendar.ListViewSettings.FreeDrag)
								{
									item.Recurrence.MarkException(item, false);
								}
							}
						}
					}

					if (changed)
					{
						// When oldResources is empty, because the group type is not
						// resource-based, null is passed as the old resource list.
						List<Resource> oldRes = this.OldResources.Count > 0 ? this.OldResources[i] : null;

						ItemModifyConfirmEventArgs args = new ItemModifyConfirmEventArgs(item, this.ItemOldStartTime[i], this.ItemOldEndTime[i], this.OldLane[i], oldRes, false, false);
						this.calendar.OnItemModifying(args);
						this.Confirm[i] = args.Confirm;
					}
				}

				this.calendar.MA = true;
			}

			this.calendar.KA = false;

			if (needsRefresh)
			{
				this.calendar.IR(LayoutChangeKind.U, this.Items);
			}
		}

		/// <summary>
		/// Asserts the current position of the selection.
		/// </summary>
		public override void Complete()
		{
			// One rejected item rejects the whole drag: every item is rolled back and the
			// composite operation is canceled.
			bool confirmedAll = true;
			foreach (bool confirm in this.Confirm)
			{
				confirmedAll &= confirm;
			}

			if (!confirmedAll)
			{
				// KA is held true while the old values are restored and reset afterwards, the same
				// bracket Advance uses around its own changes.
				this.calendar.KA = true;

				for (int i = 0; i < this.Items.Length; i++)
				{
					Item item = this.Items[i];

					this.calendar.RG(item).ListLane = this.OldLane[i];
					item.StartTime = this.ItemOldStartTime[i];
					item.EndTime = this.ItemOldEndTime[i];

					if (item.Recurrence != null)
					{
						// An item that began as an occurrence is passed to AF so its recurrence
						// can treat it as an occurrence again.
						if (this.RecurrenceState[i] == IxvoTran.Scheduling.RecurrenceState.Occurrence)
						{
							item.Recurrence.AF(item);
						}
					}

					// Only the resource kind of the current grouping is cleared, then refilled by
					// type from the saved list. Under a non-resource grouping nothing is cleared.
					if (this.groupType == GroupType.GroupByContacts)
					{
						item.Contacts.Clear();
					}
					if (this.groupType == GroupType.GroupByTasks)
					{
						item.Task = null;
					}
					if (this.groupType == GroupType.GroupByLocations)
					{
						item.Location = null;
					}
					if (this.groupType == GroupType.GroupByResources)
					{
						item.Resources.Clear();
					}

					if (this.OldResources != null)
					{
						if (i < this.OldResources.Count)
						{
							foreach (Resource resource in this.OldResources[i])
							{
								if (resource is Contact)
								{
									item.Contacts.Add(resource as Contact);
								}
								else if (resource is Task)
								{
									item.Task = resource as Task;
								}
								else if (resource is Location)
								{
									item.Location = resource as Location;
								}
								else
								{
									item.Resources.Add(resource);
								}
							}
						}
					}
				}

				this.calendar.KA = false;

				bool needsRefresh = this.calendar.IR(LayoutChangeKind.U, null);
			}
			else
			{
				for (int i = 0; i < this.Items.Length; i++)
				{
					bool xChanged = false;
					Item item = this.Items[i];

					// A time change is checked first. Resource membership is compared only when
					// the times are unchanged.
					if (this.ItemOldStartTime[i] != item.StartTime || this.ItemOldEndTime[i] != item.EndTime)
					{
						xChanged = true;
					}
					else if (this.calendar.GroupType == GroupType.GroupByContacts)
					{
						// The counts are compared first, so adding contacts to an item that had
						// none is detected even though the loop body never runs.
						if (this.GetOldContacts(i).Count != item.Contacts.Count)
						{
							xChanged = true;
						}

						foreach (Contact itemCon in this.GetOldContacts(i))
						{
							if (!item.Contacts.Contains(itemCon))
							{
								xChanged = true;
								break;
							}
						}
					}
					else if (this.calendar.GroupType == GroupType.GroupByLocations)
					{
						if (this.GetOldLocation(i) != item.Location)
						{
							xChanged = true;
						}
					}
					else if (this.calendar.GroupType == GroupType.GroupByTasks)
					{
						if (this.GetOldTask(i) != item.Task)
						{
							xChanged = true;
						}
					}
					else if (this.calendar.GroupType == GroupType.GroupByResources)
					{
						if (this.GetOldResources(i).Count != item.Resources.Count)
						{
							xChanged = true;
						}

						foreach (Resource itemRes in this.GetOldResources(i))
						{
							if (!item.Resources.Contains(itemRes))
							{
								xChanged = true;
								break;
							}
						}
					}

					List<Resource> oldRes = this.OldResources.Count > 0 ? this.OldResources[i] : null;

					// The command captured at construction is executed for every confirmed item,
					// whether or not it changed, so all of them join the composite step.
					this.calendar.K.ExecuteCommand(this.Commands[i]);

					if (xChanged)
					{
						this.calendar.OnItemModified(new ItemModifiedEventArgs(item, this.ItemOldStartTime[i], this.ItemOldEndTime[i], oldRes, this.calendar.GA, this.calendar.RA));
					}

					if (this.calendar.QA)
					{
						this.calendar.OnItemCreated(new ItemEventArgs(item));
					}
				}

				// Each recurrence is rescheduled once, from the first exception found in it. The
				// dictionary serves only as a set of recurrences already handled.
				if (this.calendar.IsRescheduleRecurrenceKeyToggled)
				{
					Dictionary<Recurrence, Recurrence> usedRecurrences = new Dictionary<Recurrence, Recurrence>();

					for (int i = 0; i < this.Items.Length; i++)
					{
						Item item = this.Items[i];

						if (item.RecurrenceState == IxvoTran.Scheduling.RecurrenceState.Exception)
						{
							if (!usedRecurrences.ContainsKey(item.Recurrence))
							{
								item.Recurrence.TJ(item, this.ItemOldStartTime[i]);

								usedRecurrences.Add(item.Recurrence, null);
							}
						}
					}
				}
			}

			// Commit or cancel always runs after the per-item work. Cancel handlers are raised
			// only after the composite operation has been rolled back.
			if (confirmedAll)
			{
				this.calendar.K.CommitCompositeOperation();
			}
			else
			{
				this.calendar.K.CancelCompositeOperation();
			}

			if (!confirmedAll)
			{
				for (int i = 0; i < this.Items.Length; i++)
				{
					this.calendar.OnItemModificationCanceled(new ItemEventArgs(this.Items[i]));
				}
			}
		}

		/// <summary>
		/// Cancels the dragging.
		/// </summary>
		public override void Cancel()
		{
			ItemSelection selection = this.calendar.ItemSelection;
			// The composite operation is canceled once, before the items are restored.
			this.calendar.Schedule.CancelCompositeOperation();

			// This loop walks the calendar's current selection, not Items. It assumes both have
			// the same order and length as the lists captured at construction.
			for (int i = 0; i < selection.Items.Length; i++)
			{
				ItemLayoutState itemStatus = this.calendar.RG(selection.Items[i]);

				itemStatus.ListLane = this.OldLane[i];
				itemStatus.ActualListLane = this.OldLane[i];
				selection.Items[i].StartTime = this.ItemOldStartTime[i];
				selection.Items[i].EndTime = this.ItemOldEndTime[i];

				if (selection.Items[i].Recurrence != null)
				{
					if (this.RecurrenceState[i] == IxvoTran.Scheduling.RecurrenceState.Occurrence)
					{
						selection.Items[i].Recurrence.AF(selection.Items[i]);
					}
				}

				// The saved recurrence state is written back directly, after AF, so a dragged
				// occurrence ends with its original state.
				selection.Items[i].RecurrenceState = this.RecurrenceState[i];

				if (this.calendar.GroupType == GroupType.GroupByContacts)
				{
					selection.Items[i].Contacts.Clear();

					foreach (Contact contact in this.OldResources[i])
					{
						selection.Items[i].Contacts.Add(contact as Contact);
					}
				}
				else if (this.calendar.GroupType == GroupType.GroupByLocations)
				{
					selection.Items[i].Location = this.OldResources[i][0] as Location;
				}
				else if (this.calendar.GroupType == GroupType.GroupByTasks)
				{
					selection.Items[i].Task = this.OldResources[i][0] as Task;
				}
				else if (this.calendar.GroupType == GroupType.GroupByResources)
				{
					selection.Items[i].Resources.Clear();

					foreach (Resource resource in this.OldResources[i])
					{
						selection.Items[i].Resources.Add(resource);
					}
				}

				// CancelInteract is set on each item before the cancel event is raised.
				selection.Items[i].CancelInteract = true;
				this.calendar.OnItemModificationCanceled(new ItemEventArgs(selection.Items[i]));

			}
		}

		#endregion

		#region Additional methods

		/// <summary>
		/// Gets the old contacts at the specified index.
		/// </summary>
		/// <param name="index">An index to get contacts for.</param>
		/// <returns>A contact list.</returns>
		/// <remarks>This method is used only when displaying resources different from its members, i.e. only when calendar has grouping enabled.</remarks>
		public List<Contact> GetOldContacts(int index)
		{
			List<Contact> conList = new List<Contact>();

			if (this.groupType == GroupType.GroupByContacts)
			{
				foreach (Contact cont in this.oldResources[index])
				{
					conList.Add(cont);
				}
			}

			return conList;
		}

		/// <summary>
		/// Gets a specified in a list location.
		/// </summary>
		/// <param name="index">An index to get location for.</param>
		/// <returns>An location.</returns>
		/// <remarks>This method is used only when displaying resources different from its members, i.e. only when calendar has grouping enabled.</remarks>
		public Location GetOldLocation(int index)
		{
			// This assumes the list saved for a location grouping has exactly one entry, as the
			// constructor creates; it returns null for other groupings.
			return this.groupType == GroupType.GroupByLocations ? this.oldResources[index][0] as Location : null;
		}

		/// <summary>
		/// Gets a specified in a list task.
		/// </summary>
		/// <param name="index">An index to get task for.</param>
		/// <returns>A task.</returns>
		/// <remarks>This method is used only when displaying resources different from its members, i.e. only when calendar has grouping enabled.</remarks>
		public Task GetOldTask(int index)
		{
			return this.groupType == GroupType.GroupByTasks ? this.oldResources[index][0] as Task : null;
		}

		/// <summary>
		/// Gets a specified in a list user resources.
		/// </summary>
		/// <param name="index">An index to get resources for.</param>
		/// <returns>A user resource list.</returns>
		/// <remarks>This method is used only when displaying resources different from its members, i.e. only when calendar has grouping enabled.</remarks>
		public List<Resource> GetOldResources(int index)
		{
			List<Resource> conList = new List<Resource>();

			if (this.groupType == GroupType.GroupByResources)
			{
				foreach (Resource cont in this.oldResources[index])
				{
					conList.Add(cont);
				}
			}

			return conList;
		}
		
		#endregion

		#region Properties

		/// <summary>
		/// Tells start times of the selected items before the move took place.
		/// </summary>
		public List<DateTime> ItemOldStartTime
		{
			get
			{
				return this.oldStartTimes;
			}
		}

		/// <summary>
		/// Tells end times of the selected items before the move took place.
		/// </summary>
		public List<DateTime> ItemOldEndTime
		{
			get
			{
				return this.oldEndTimes;
			}
		}

		/// <summary>
		/// Gets start times of the selected items during the move.
		/// </summary>
		public List<DateTime> ItemCurrentStartTime
		{
			get
			{
				return this.currentStartTimes;
			}
		}

		/// <summary>
		/// Gets end times of the selected items during the move.
		/// </summary>
		public List<DateTime> ItemCurrentEndTime
		{
			get
			{
				return this.currentEndTimes;
			}
		}

		/// <summary>
		/// Gets all day flags of the selected items.
		/// </summary>
		public List<bool> IsAllDay
		{
			get
			{
				return this.allDayFlags;
			}
		}

		/// <summary>
		/// Gets the item that is being dragged.
		/// </summary>
		public Item GetActiveItem
		{
			get
			{
				return this.activeItem;
			}
		}

		/// <summary>
		/// Gets the earliest start time of the selected items.
		/// </summary>
		public DateTime GetSelectionStartTime
		{
			get
			{
				// Starts at MaxValue, so an empty selection returns DateTime.MaxValue.
				DateTime starttime = DateTime.MaxValue;
				for (int i = 0; i < this.items.Length; i++)
				{
					if (items[i].StartTime < starttime)
					{
						starttime = this.items[i].StartTime;
					}
				}
				return starttime;
			}
		}

		/// <summary>
		/// Gets the latest end time of the selected items.
		/// </summary>
		public DateTime GetSelectionEndTime
		{
			get
			{
				// Starts at MinValue, so an empty selection returns DateTime.MinValue.
				DateTime endtime = DateTime.MinValue;
				for (int i = 0; i < this.items.Length; i++)
				{
					if (items[i].EndTime > endtime)
					{
						endtime = this.items[i].EndTime;
					}
				}
				return endtime;
			}
		}

		/// <summary>
		/// Gets or sets the confirm flags of the selected items.
		/// </summary>
		public List<bool> Confirm
		{
			get
			{
				return this.confirmFlags;
			}

			set
			{
				this.confirmFlags = value;
			}
		}

		/// <summary>
		/// Gets or sets the lane indexes of the selected items.
		/// </summary>
		public List<int> OldLane
		{
			get
			{
				return this.oldLanes;
			}

			set
			{
				this.oldLanes = value;
			}
		}

		/// <summary>
		/// Gets or sets the old resources of the selected items.
		/// </summary>
		public List<List<Resource>> OldResources
		{
			get
			{
				return this.oldResources;
			}

			set
			{
				this.oldResources = value;
			}
		}

		/// <summary>
		/// Gets the selected items.
		/// </summary>
		public Item[] Items
		{
			get
			{
				return this.items;
			}
		}

		/// <summary>
		/// Gets the commands of the selected items.
		/// </summary>
		public List<Command> Commands
		{
			get
			{
				return this.commands;
			}
		}

		/// <summary>
		/// Gets the recurrence state for the selected items.
		/// </summary>
		public List<RecurrenceState> RecurrenceState
		{
			get
			{
				return this.recurrenceStates;
			}
		}
		#endregion

		#region Private fields

		private Calendar calendar;

		/// <summary>
		/// Old start dates of the selected items.
		/// </summary>
		private List<DateTime> oldStartTimes;

		/// <summary>
		/// Old end dates of the selected items.
		/// </summary>
		private List<DateTime> oldEndTimes;

		/// <summary>
		/// Current start dates of the selected items.
		/// </summary>
		private List<DateTime> currentStartTimes;

		/// <summary>
		/// Current end dates of the selected items.
		/// </summary>
		private List<DateTime> currentEndTimes;

		/// <summary>
		/// One-day lengths flags of the selected items.
		/// </summary>
		private List<bool> allDayFlags;

		/// <summary>
		/// Confirm flags of the selected items.
		/// </summary>
		private List<bool> confirmFlags;

		/// <summary>
		/// The item that is being dragged.
		/// </summary>
		private Item activeItem;

		/// <summary>
		/// Old lane indexes of the selected items.
		/// </summary>
		private List<int> oldLanes;

		/// <summary>
		/// Old resources of the selected items.
		/// </summary>
		private List<List<Resource>> oldResources;
		
		/// <summary>
		/// The selected items.
		/// </summary>
		private Item[] items;

		/// <summary>
		/// Commands of the selected items.
		/// </summary>
		private List<Command> commands;

		/// <summary>
		/// List view grouping type.
		/// </summary>
		private GroupType groupType;

		/// <summary>
		/// State(s) of the selected items.
		/// </summary>
		private List<RecurrenceState> recurrenceStates;

		#endregion		
	}
}
