using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using System.Security.Permissions;
using IxvoTran.Scheduling;
using System.Globalization;
using IxvoTran.Common.WinForms;
using System.Drawing.Printing;
using System.Text;
using IxvoTran.Licensing;
using System.Data;
using IxvoTran.UI;
using IxvoTran.UI.WinForms;

namespace IxvoTran.Scheduling.WinForms
{
	/// <summary>
	/// Represents a special type of calendar.
	/// </summary>
	public partial class Calendar : Control, ISupportInitialize
	{
		#region Methods

		/// <summary>
		/// Gets the depth of the resource hierarchy.
		/// </summary>
		/// <returns>The number of nesting levels.</returns>
		internal int GetGroupingDepth()
		{
			// Filter types and None build no hierarchy, so they give depth 0. When the secondary
			// type is None, the depth is 1 whatever the tertiary type is.
			if (IsGroupByType(RealGroupType))
			{
				if (RealSecondaryGroupType == GroupType.None)
					return 1;
				if (RealTertiaryGroupType == GroupType.None)
					return 2;
				return 3;
			}
			return 0;
		}

		/// <summary>
		/// Sets the ownership of an item to a given resource.
		/// </summary>
		/// <param name="item">The item to update.</param>
		/// <param name="res">The resource to set as an owner.</param>
		/// <param name="clear">Whether to discard old ownership settings.</param>
		internal void AssignResource(Item item, Resource res, bool clear)
		{
			// Contacts and plain resources are collections, while task and location are single
			// values that are replaced whether or not clear is set. A null resource matches no
			// branch, so the item is left unchanged.
			if (res is Contact)
			{
				if (clear)
					item.Contacts.Clear();

				Contact contact = res as Contact;
				// The Contains check keeps the collection free of duplicates when the same owner
				// is assigned again.
				if (!item.Contacts.Contains(contact))
					item.Contacts.Add(contact);
			}
			else if (res is Task)
			{
				item.Task = res as Task;
			}
			else if (res is IxvoTran.Scheduling.Location)
			{
				item.Location = res as Location;
			}
			else if (res != null)
			{
				if (clear)
					item.Resources.Clear();

				if (!item.Resources.Contains(res))
					item.Resources.Add(res);
			}
		}

		/// <summary>
		/// Sets the ownership of an item.
		/// </summary>
		/// <param name="item">The item to update.</param>
		/// <param name="res">The resources to set as owners.</param>
		/// <param name="clear">Whether to discard old ownership settings.</param>
		internal void AssignResources(Item item, ResourceCollection2 res, bool clear)
		{
			if (res == null)
				return;

			// Each flag makes its collection clear at most once, on the first entry of that kind.
			// Later entries of the same kind are added instead of wiping the earlier ones. For
			// example, a path of two contacts with clear set leaves both contacts on the item. A
			// path with no contacts leaves item.Contacts untouched even when clear is set.
			bool contactsCleared = false;
			bool resourcesCleared = false;
			foreach (Resource resource in res)
			{
				if (resource is Contact)
				{
					if (clear && !contactsCleared)
					{
						item.Contacts.Clear();
						contactsCleared = true;
					}

					Contact contact = resource as Contact;
					if (!item.Contacts.Contains(contact))
						item.Contacts.Add(contact);
				}
				else if (resource is Task)
				{
					// A task or location is single-valued, so when the path holds several, the
					// last one wins.
					item.Task = resource as Task;
				}
				else if (resource is IxvoTran.Scheduling.Location)
				{
					item.Location = resource as Location;
				}
				else if (resource != null)
				{
					if (clear && !resourcesCleared)
					{
						item.Resources.Clear();
						resourcesCleared = true;
					}

					if (!item.Resources.Contains(resource))
						item.Resources.Add(resource);
				}
			}
		}

		/// <summary>
		/// Checks whether an item is owned by a given resource.
		/// </summary>
		/// <param name="item">The calendar item to check.</param>
		/// <param name="res">The resource.</param>
		/// <returns><b>True</b> if the item belongs to the resource, <b>false</b> otherwise.</returns>
		internal bool ItemHasResource(Item item, Resource res)
		{
			// Any other Resource, including a null one, is looked up in item.Resources.
			if (res is Contact)
			{
				return item.Contacts.Contains(res as Contact);
			}
			else if (res is IxvoTran.Scheduling.Location)
			{
				return item.Location == res as Location;
			}
			else if (res is Task)
			{
				return item.Task == res as Task;
			}
			else
			{
				return item.Resources.Contains(res);
			}
		}

		/// <summary>
		/// Checks whether an item is owned by a given resource path.
		/// </summary>
		/// <param name="item">The calendar item to check.</param>
		/// <param name="res">The resource path.</param>
		/// <returns><b>True</b> if the item belongs to the resource, <b>false</b> otherwise.</returns>
		internal bool ItemHasAllResources(Item item, ResourceCollection2 res)
		{
			// A null or empty path places no constraint, so any item passes.
			if (res == null)
				return true;

			foreach (Resource r in res)
				if (!ItemHasResource(item, r))
					return false;

			return true;
		}

		/// <summary>
		///	When grouping the calendar, gets the custom brushes associated with the resources.
		/// </summary>
		/// <param name="res">The resource object.</param>
		/// <returns></returns>
		internal CustomBrushes GetResourceBrushes(Resource res)
		{
			if (this.IsGrouped)
			{
				// The brushes come only from a non-null resource while the calendar is grouped.
				// Otherwise this returns null.
				if (res != null)
				{
					return res.CustomBrushes;
				}
			}

			return null;
		}

		/// <summary>
		/// Sets the resource coordinate component corresponding to the current group type.
		/// </summary>
		/// <param name="vc">The context to set the resource for.</param>
		/// <param name="res">The resource to set as value of the appropriate coordinate component.</param>
		internal void SetGroupResource(HitTestContext vc, Resource res)
		{
			// Outside group-by, the context is left as it was rather than cleared.
			if (IsGroupByType(RealGroupType))
				vc.Resource = res;
		}

		/// <summary>
		/// Sets the resource coordinates component corresponding to the current group type.
		/// </summary>
		/// <param name="vc">The context to set the resource path for.</param>
		/// <param name="res">The resource to set as value of the appropriate coordinate component.</param>
		internal void SetGroupResourcePath(HitTestContext vc, ResourceCollection2 res)
		{
			// Outside group-by, the context's path is left unchanged.
			if (IsGroupByType(RealGroupType))
				vc.ResourcePath = res;
		}

		/// <summary>
		/// Checks whether a resource is at the level to which the current resource type belongs.
		/// </summary>
		/// <param name="res">The resource to check.</param>
		/// <returns><b>True</b> if the resource is at the level associated with the current group type, <b>false</b> otherwise.</returns>
		internal bool IsGroupResource(Resource res)
		{
			// Without group-by, every resource counts as matching. With group-by, the resource is
			// compared to selection.Resource using ==.
			return !IsGroupByType(RealGroupType) || res == selection.Resource;
		}

		/// <summary>
		/// Checks whether a path of resources fits in the current resource hierarchy.
		/// </summary>
		/// <param name="res">The resource path to check.</param>
		/// <returns>
		/// <b>True</b> if the path can be positioned in the current resource hierarchy, <b>false</b> otherwise.
		/// </returns>
		internal bool IsGroupResourcePath(ResourceCollection2 res)
		{
			// Paths are compared with object.Equals, so two null paths match and otherwise the
			// collection's Equals decides.
			return !IsGroupByType(RealGroupType) || object.Equals(res, selection.ResourcePath);
		}

		/// <summary>
		/// Gets the resource at the level corresponding to the current hierarchical structure.
		/// </summary>
		/// <param name="vc">The context that holds the resources.</param>
		/// <returns>The resource for the current hierarchy level.</returns>
		internal Resource GetGroupResource(HitTestContext vc)
		{
			// Outside group-by, this returns null whatever the context holds.
			if (IsGroupByType(RealGroupType))
				return vc.Resource;

			return null;
		}

		/// <summary>
		/// Gets the current resource path.
		/// </summary>
		/// <param name="vc">The context that holds the path.</param>
		/// <returns>The current resource path.</returns>
		internal ResourceCollection2 GetGroupResourcePath(HitTestContext vc)
		{
			if (IsGroupByType(RealGroupType))
				return vc.ResourcePath;

			return null;
		}

		/// <summary>
		/// Converts a resource into a string according to the schedule settings.
		/// </summary>
		/// <param name="res">The resource to convert to text.</param>
		/// <returns>A string representing the resource.</returns>
		/// <remarks>
		/// When grouping calendar resources can be displayed in rows or columns. This method
		/// converts the resource to a string representation in a particular format: for a contact
		/// it uses the <see cref="ContactNameFormat" /> property to determine how to combine first, middle and
		/// last names; a task is displayed as subject and the rest of the resources are displayed
		/// by name.
		/// </remarks>
		internal string GetResourceDisplayName(Resource res)
		{
			// Outside group-by, this returns an empty string. When grouped, res must not be null
			// because res.Name is read.
			if (IsGroupByType(RealGroupType))
			{
				Contact contact = res as Contact;
				if (contact != null)
					return FormatContactName(contact, ContactNameFormat);

				Task task = res as Task;
				if (task != null)
					return task.Subject;

				return res.Name;
			}

			return "";
		}

		/// <summary>
		/// Outputs the names of the contact according a given format.
		/// </summary>
		/// <param name="contact">The contact to convert to a string.</param>
		/// <param name="format">A string containing representation of contact's name.</param>
		/// <returns></returns>
		internal static string FormatContactName(Contact contact, string format)
		{
			StringBuilder s = new StringBuilder();
			// Each 'F', 'M' and 'L' is replaced by the matching name part, and every other
			// character is copied as is, so separators belong to the format. The match is
			// case-sensitive, so 'f' is copied literally.
			foreach (char c in format)
				switch (c)
				{
					case 'F':
						s.Append(contact.FirstName);
						break;
					case 'M':
						s.Append(contact.MiddleName);
						break;
					case 'L':
						s.Append(contact.LastName);
						break;
					default:
						s.Append(c);
						break;
				}

			// Trim removes only separators left at the ends. With format "L, F" and an empty first
			// name, the text "<last>, " becomes "<last>". Inner gaps remain, so "F M L" with an
			// empty middle name keeps two spaces.
			return s.ToString().Trim(new char[] { ' ', '\t', '\n', '\r', ',', '.' });
		}

		/// <summary>
		/// Checks whether the type is one of the filter-by types.
		/// </summary>
		/// <param name="type">The type to check.</param>
		/// <returns><b>True</b> if <b>type</b> is FilterBy type, <b>false</b> otherwise.</returns>
		internal static bool IsFilterGroupType(GroupType type)
		{
			// The final return covers values outside the listed members. None is neither a filter
			// type nor a group-by type.
			switch (type)
			{
				case GroupType.FilterByContacts:
				case GroupType.FilterByLocations:
				case GroupType.FilterByResources:
				case GroupType.FilterByTasks:
					return true;

				case GroupType.GroupByContacts:
				case GroupType.GroupByLocations:
				case GroupType.GroupByResources:
				case GroupType.GroupByTasks:
				case GroupType.None:
					return false;
			}

			return false;
		}

		/// <summary>
		/// Checks whether the type is one of the group-by types.
		/// </summary>
		/// <param name="type">The type to check.</param>
		/// <returns><b>True</b> if <b>type</b> is GroupBy type, <b>false</b> otherwise.</returns>
		internal static bool IsGroupByType(GroupType type)
		{
			// Group-by and filter types never overlap, so a type passes at most one of the two
			// checks.
			switch (type)
			{
				case GroupType.GroupByContacts:
				case GroupType.GroupByLocations:
				case GroupType.GroupByResources:
				case GroupType.GroupByTasks:
					return true;

				case GroupType.FilterByContacts:
				case GroupType.FilterByLocations:
				case GroupType.FilterByResources:
				case GroupType.FilterByTasks:
				case GroupType.None:
					return false;
			}

			return false;
		}

		/// <summary>
		/// Gets the number of sub columns in the TimeTable view.
		/// </summary>
		/// <returns></returns>
		internal int GetTotalColumnCount()
		{
			// The column count is the number of dates times the number of group entries. For
			// example, 3 dates grouped by 4 contacts gives 12. Filter types and None keep just the
			// date count, and an empty group collection gives 0.
			int result = timetableSettings.Dates.Count;
			switch (RealGroupType)
			{
				case GroupType.GroupByContacts:
					result *= contacts.Count;
					break;
				case GroupType.GroupByResources:
					// When contactType is set, only resources of that type are counted, and the
					// same filter is used in GetClampedWeekColumnCount and GetGroupCount.
					if (contactType != null)
					{
						IList<Resource> typedResources = ScheduleHelpers.ToTypedList<Resource>(resources, contactType);
						result *= typedResources.Count;
					}
					else
						result *= resources.Count;
					break;
				case GroupType.GroupByLocations:
					result *= locations.Count;
					break;
				case GroupType.GroupByTasks:
					result *= tasks.Count;
					break;
				default:
					break;
			}
			return result;
		}

		/// <summary>
		/// Gets the number of columns to show at the same time.
		/// </summary>
		/// <returns></returns>
		internal int GetClampedColumnCount()
		{
			int result = GetTotalColumnCount();

			// This caps the count at VisibleColumns. For example, 12 columns with VisibleColumns 5
			// gives 5.
			if (timetableSettings.VisibleColumns < result)
				result = timetableSettings.VisibleColumns;
			return result;
		}

		/// <summary>
		/// Computes the column groups for the Week Range view.
		/// </summary>
		/// <returns></returns>
		internal int GetClampedWeekColumnCount()
		{
			// Starting at 1 makes an ungrouped view show a single column group, but grouping by an
			// empty collection still yields 0. This switch must stay in step with GetGroupCount.
			int count = 1;
			switch (RealGroupType)
			{
				case GroupType.GroupByContacts:
					count = contacts.Count;
					break;
				case GroupType.GroupByResources:
					if (contactType != null)
					{
						IList<Resource> typedResources = ScheduleHelpers.ToTypedList<Resource>(resources, contactType);
						count = typedResources.Count;
					}
					else
						count = resources.Count;
					break;
				case GroupType.GroupByLocations:
					count = locations.Count;
					break;
				case GroupType.GroupByTasks:
					count = tasks.Count;
					break;
				default:
					break;
			}

			// This caps the count at WeekRangeSettings.VisibleColumns. For example, 7 resources
			// with VisibleColumns 3 gives 3.
			if (count > weekRangeSettings.VisibleColumns)
				count = weekRangeSettings.VisibleColumns;

			return count;
		}

		/// <summary>
		/// Computes the number of column groups.
		/// </summary>
		/// <returns></returns>
		internal int GetGroupCount()
		{
			// Ungrouped and filter types count as one group.
			int count = 1;
			switch (RealGroupType)
			{
				case GroupType.GroupByContacts:
					count = contacts.Count;
					break;
				case GroupType.GroupByResources:
					if (contactType != null)
					{
						IList<Resource> typedResources = ScheduleHelpers.ToTypedList<Resource>(resources, contactType);
						count = typedResources.Count;
					}
					else
						count = resources.Count;
					break;
				case GroupType.GroupByLocations:
					count = locations.Count;
					break;
				case GroupType.GroupByTasks:
					count = tasks.Count;
					break;
				default:
					break;
			}
			return count;
		}

		/// <summary>
		/// Gets the number of column groups to show simultaneously in the list view.
		/// </summary>
		/// <returns></returns>
		internal int GetClampedListColumnCount()
		{
			int result = GetGroupCount();

			// This caps the group count at ListViewSettings.VisibleColumns.
			if (listViewSettings.VisibleColumns < result)
				result = listViewSettings.VisibleColumns;

			return result;
		}

		/// <summary>
		/// Checks whether an item operation is to be allowed.
		/// </summary>
		/// <param name="action">The action to check.</param>
		/// <returns><b>True</b> if the action is allowed, <b>false</b> otherwise.</returns>
		/// <remarks>
		/// This method allows you to determine whether the start/end time of an item
		/// can be changed; or whether the item itself can be changed.
		/// </remarks>
		internal bool CanPerformItemAction(ItemAction action)
		{
			// No action is allowed until the drag has actually moved, and only an item drag
			// counts.
			if (!dragMoved)
				return false;

			ItemDragOperation _le = activeDrag as ItemDragOperation;
			if (_le == null)
				return false;

			// The action is a set of flags, and a match on any one requested flag is enough to
			// allow it.
			if ((action & ItemAction.Move) > 0)
			{
				if (_le.Action == DragAction.Cut ||
					_le.Action == DragAction.Copy)
					return true;
			}

			if ((action & ItemAction.ResizeStart) > 0 && _le.Action == DragAction.ChangeStart)
				return true;

			if ((action & ItemAction.ResizeEnd) > 0 && _le.Action == DragAction.ChangeEnd)
				return true;

			return false;
		}

		/// <summary>
		/// Gets the render cache for a given item, creating it if needed.
		/// </summary>
		/// <param name="item">The calendar item for which to get the cache.</param>
		/// <returns>The item cache.</returns>
		internal ItemVisualCache GetOrCreateItemCache(Item item)
		{
			// Null is returned when optimization is off or when the item has any recurrence state.
			// Recurring items therefore never get a cache, and callers must accept null.
			if (!optimizationEnabled)
				return null;

			if (item.RecurrenceState != RecurrenceState.None)
				return null;

			ItemVisualCache val;
			if (itemRenderers.ContainsKey(item))
				val = itemRenderers[item];
			else
			{
				val = new ItemVisualCache();
				itemRenderers[item] = val;
			}

			return val;
		}

		/// <summary>
		/// Disposes all item caches.
		/// </summary>
		internal void DisposeItemCaches()
		{
			// The loop walks a snapshot of the values rather than the dictionary itself, so the
			// dictionary is not being enumerated while caches are disposed.
			foreach (ItemVisualCache c in new List<ItemVisualCache>(itemRenderers.Values))
				c.Dispose();

			itemRenderers.Clear();
		}

		/// <summary>
		/// Disposes all item caches.
		/// </summary>
		internal void DisposeItemCachesInPlace()
		{
			// This walks the live dictionary, so nothing reached from Dispose may add to or remove
			// from itemRenderers during the loop.
			foreach (ItemVisualCache c in itemRenderers.Values)
				c.Dispose();

			itemRenderers.Clear();
		}

		/// <summary>
		/// Gets view info object for the given item.
		/// </summary>
		/// <param name="item">The item for which to find view info object.</param>
		/// <returns>The view info object that belongs to the given item.</returns>
		/// <remarks>
		/// If such an object isn't found a new one is automatically created.
		/// </remarks>
		internal LaneState GetItemViewData(Item item)
		{
			// The lane state is created on first use. If ViewData already holds another type, the
			// as cast returns null.
			if (item.ViewData == null)
				item.ViewData = new LaneState();

			return item.ViewData as LaneState;
		}

		/// <summary>
		/// Find the maximum lane index per all items, which intersect the
		/// specified date range.
		/// </summary>
		/// <param name="startTime">The start indicating start time.</param>
		/// <param name="endTime">The end indicating end time.</param>
		/// <returns>The maximum lane index for all intersecting items.</returns>
		internal int GetMaxListLane(DateTime startTime, DateTime endTime)
		{
			// The maximum is taken over items that have LaneState view data. With no such items
			// the result is 0, the same as when every lane is 0.
			List<Item> items = ItemQueries.GetItemListInPeriod(
				activeSchedule.AllItems, startTime, endTime, GetCalendar());

			int maxLane = 0;

			foreach (Item item in items)
			{
				LaneState viewData = item.ViewData as LaneState;
				if (viewData != null)
					maxLane = Math.Max(maxLane, viewData.ListLane);
			}

			return maxLane;
		}

		/// <summary>
		/// Raises the VisibleDateChanged event for the given dates.
		/// </summary>
		internal void RaiseVisibleDateChanged(DateTime newDate, DateTime oldDate)
		{
			OnVisibleDateChanged(new DateChangedEventArgs(oldDate, newDate));
		}

		/// <summary>
		/// Raises the VisibleDateChanged event.
		/// </summary>
		protected virtual void OnVisibleDateChanged(DateChangedEventArgs e)
		{
			if (dateChangedHandler != null)
				dateChangedHandler(this, e);

			// Cached bounds are cleared after the handlers run, so bounds laid out for the
			// previous range are not reused.
			UpdateAllItemCaches();
		}

		/// <summary>
		/// Invoked when the scroll position is changed.
		/// </summary>
		private void HandleScrollChanged(object sender, EventArgs e)
		{
			// Scrolling moves items on screen, so their cached bounds are cleared after the event
			// is raised.
			OnScroll(EventArgs.Empty);
			UpdateAllItemCaches();
		}

		/// <summary>
		/// Invoked when the value of the vertical scroll bar has changed.
		/// </summary>
		private void HandleVerticalScroll(object sender, ScrollEventArgs e)
		{
			OnVScroll(e);
		}

		/// <summary>
		/// Invoked when the value of the horizontal scroll bar has changed.
		/// </summary>
		private void HandleHorizontalScroll(object sender, ScrollEventArgs e)
		{
			OnHScroll(e);
		}

		/// <summary>
		/// Raises the Scroll event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnScroll(EventArgs e)
		{
			if (itemAddedHandler != null)
				itemAddedHandler(this, e);
		}

		/// <summary>
		/// Raises the DateClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnDateClick(ResourceDateEventArgs e)
		{
			if (dateClickHandler != null)
				dateClickHandler(this, e);
		}

		/// <summary>
		/// Raises the MonthCellClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMonthCellClick(DateEventArgs e)
		{
			if (dateClickHandler2 != null)
				dateClickHandler2(this, e);
		}

		/// <summary>
		/// Raises the HiddenItemClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnHiddenItemClick(DateEventArgs e)
		{
			if (dateDoubleClickHandler != null)
				dateDoubleClickHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnItemClick(ItemMouseEventArgs e)
		{
			if (itemClickHandler != null)
				itemClickHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemDeleting event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemDeleting(ItemConfirmEventArgs e)
		{
			if (itemConfirmHandler != null)
				itemConfirmHandler(this, e);

			// An item is about to go away, so the bounds of all items are cleared to force a new
			// layout.
			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the RecurringItemDeleting event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnRecurringItemDeleting(RecurringItemConfirmEventArgs e)
		{
			if (recurringItemConfirmHandler != null)
				recurringItemConfirmHandler(this, e);

			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the ItemDeleted event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemDeleted(ItemEventArgs e)
		{
			if (itemDeletedHandler != null)
				itemDeletedHandler(this, e);

			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the ItemInplaceEditStarting event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemInplaceEditStarting(ItemConfirmEventArgs e)
		{
			if (itemInplaceEditStartingHandler != null)
				itemInplaceEditStartingHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemInplaceEditEnding event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemInplaceEditEnding(ItemEditConfirmEventArgs e)
		{
			if (itemInplaceEditEndingHandler != null)
				itemInplaceEditEndingHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemInplaceEdited event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemInplaceEdited(ItemEventArgs e)
		{
			if (itemInplaceEditedHandler != null)
				itemInplaceEditedHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemCreating event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemCreating(ItemConfirmEventArgs e)
		{
			if (itemCreatingHandler != null)
				itemCreatingHandler(this, e);

			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the ItemCreated event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemCreated(ItemEventArgs e)
		{
			if (itemCreatedHandler != null)
				itemCreatedHandler(this, e);

			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the ItemPasting event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemPasting(ItemConfirmEventArgs e)
		{
			if (itemPastingHandler != null)
				itemPastingHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemPasted event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemPasted(ItemEventArgs e)
		{
			if (itemPastedHandler != null)
				itemPastedHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemCloning event
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemCloning(ItemConfirmEventArgs e)
		{
			if (itemCloningHandler != null)
				itemCloningHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemCloned event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemCloned(ItemEventArgs e)
		{
			if (itemClonedHandler != null)
				itemClonedHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemModifying event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemModifying(ItemModifyConfirmEventArgs e)
		{
			if (itemModifyingHandler != null)
				itemModifyingHandler(this, e);

			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the ItemModified event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemModified(ItemModifiedEventArgs e)
		{
			if (itemModifiedHandler != null)
				itemModifiedHandler(this, e);

			UpdateAllItemCaches();
			// The modification is recorded after the handlers and cache refresh have run, and it
			// is kept only inside a Begin/End scope.
			RecordItemModification(e.Item, e.OldStartTime, e.OldEndTime, e.OldResources, e.ResizeStart, e.ResizeEnd);
		}

		/// <summary>
		/// Registers the beginning of a modification operation.
		/// </summary>
		internal void BeginItemModification()
		{
			// Only the outermost call starts a fresh dictionary, so entries recorded by an
			// enclosing scope before a nested call are kept.
			modificationCount++;
			if (modifiedItems == null)
				modifiedItems = new Dictionary<Item, ModifiedItemInfo>();
		}

		/// <summary>
		/// Registers the progress of a resize operation.
		/// </summary>
		/// <param name="item">The item that the update applies to.</param>
		/// <param name="oldListLane">The list lane of the item prior to modification.</param>
		/// <remarks>
		/// Normally you don't need to call this method if it is ok to get the list lane
		/// index of items from view data, but in some cases we modify item time and
		/// we need to preserve the list lane index between modifications, so we use this method.
		/// </remarks>
		internal void RecordOldListLane(Item item, int oldListLane)
		{
			// Outside a BeginItemModification/EndItemModification scope the dictionary is null and
			// nothing is recorded.
			if (modifiedItems == null)
				return;

			ModifiedItemInfo info = null;
			if (!modifiedItems.ContainsKey(item))
			{
				info = new ModifiedItemInfo(item);
				modifiedItems.Add(item, info);
			}
			else
				info = modifiedItems[item];

			// Start and end times are captured only on the first record for an item in the current
			// scope, so they keep the state from before the first change, while the list lane is
			// overwritten on each call.
			if (!info.IsOldStartTimeSet)
				info.OldStartTime = item.StartTime;

			if (!info.IsOldEndTimeSet)
				info.OldEndTime = item.EndTime;

			info.OldListLane = oldListLane;
		}

		/// <summary>
		/// Registers the actual start of an item modification procedure.
		/// </summary>
		/// <param name="item">The item that is being modified.</param>
		/// <param name="oldStartTime">The start time the item had before the modification.</param>
		/// <param name="oldEndTime">The end time the item had before the modification.</param>
		/// <param name="oldResources">The resources that owned the item prior to the modification.</param>
		/// <param name="resizeStart"></param>
		/// <param name="resizeEnd"></param>
		internal void RecordItemModification(
			Item item, DateTime oldStartTime, DateTime oldEndTime,
			ResourceCollection oldResources, bool resizeStart, bool resizeEnd)
		{
			if (modifiedItems == null)
				return;

			ModifiedItemInfo arg = null;
			if (!modifiedItems.ContainsKey(item))
			{
				arg = new ModifiedItemInfo(item);
				modifiedItems.Add(item, arg);
			}
			else
				arg = modifiedItems[item];

			arg.OldStartTime = oldStartTime;
			arg.OldEndTime = oldEndTime;
			arg.OldResources = oldResources;
			if (!arg.IsOldListLaneSet)
				arg.OldListLane = GetItemListLane(item);
			// Times and resources are overwritten on every call, but the list lane is kept when
			// RecordOldListLane already stored one, so a lane recorded during a resize takes
			// precedence over the lane the item has now.
			arg.ResizeStart = resizeStart;
			arg.ResizeEnd = resizeEnd;
		}

		/// <summary>
		/// Registers the end of a modification operation.
		/// </summary>
		internal void EndItemModification()
		{
			// When no scope is open, this returns without touching the counter, so an unmatched
			// End cannot push it below zero.
			if (modifiedItems == null)
				return;

			modificationCount--;
			// Only the outermost End raises ItemsModified. It fires once with every item recorded
			// in the scope, and not at all when nothing was recorded.
			if (modificationCount > 0)
				return;

			if (modifiedItems.Count > 0)
			{
				RaiseItemsModified(modifiedItems.Values);
			}
			// Resetting to null makes any later record call a no-op until the next Begin.
			modifiedItems = null;
		}

		/// <summary>
		/// Raises the ItemModificationCanceled event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemModificationCanceled(ItemEventArgs e)
		{
			if (itemModificationCanceledHandler != null)
				itemModificationCanceledHandler(this, e);

			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the ItemCreationCanceled event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemCreationCanceled(ItemEventArgs e)
		{
			if (itemCreationCanceledHandler != null)
				itemCreationCanceledHandler(this, e);

			UpdateAllItemCaches();
		}

		/// <summary>
		/// Raises the MonthHeaderClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMonthHeaderClick(DateEventArgs e)
		{
			if (monthHeaderClickHandler != null)
				monthHeaderClickHandler(this, e);
		}

		/// <summary>
		/// Raises the MonthWeekHeaderClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMonthWeekHeaderClick(DateEventArgs e)
		{
			if (monthWeekHeaderClickHandler != null)
				monthWeekHeaderClickHandler(this, e);
		}

		/// <summary>
		/// Raises the MonthRangeHeaderClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnMonthRangeHeaderClick(DateEventArgs e)
		{
			if (monthRangeHeaderClickHandler != null)
				monthRangeHeaderClickHandler(this, e);
		}

		/// <summary>
		/// Raises the ListViewHeaderClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnListViewHeaderClick(DateEventArgs e)
		{
			if (listViewHeaderClickHandler != null)
				listViewHeaderClickHandler(this, e);
		}

		/// <summary>
		/// Raises the WeekRangeHeaderClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnWeekRangeHeaderClick(DateEventArgs e)
		{
			if (weekRangeHeaderClickHandler != null)
				weekRangeHeaderClickHandler(this, e);
		}

		/// <summary>
		/// Raises the TimetableColumnHeaderClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnTimetableColumnHeaderClick(DateEventArgs e)
		{
			if (timetableColumnHeaderClickHandler != null)
				timetableColumnHeaderClickHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemDrawing event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemDrawing(DrawEventArgs e)
		{
			if (itemDrawingHandler != null)
				itemDrawingHandler(this, e);
		}

		/// <summary>
		/// Raises the BeginItemDrawing event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnBeginItemDrawing(EventArgs e)
		{
			if (beginItemDrawingHandler != null)
				beginItemDrawingHandler(this, e);
		}

		/// <summary>
		/// Raises the EndItemDrawing event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnEndItemDrawing(EventArgs e)
		{
			if (endItemDrawingHandler != null)
				endItemDrawingHandler(this, e);
		}

		/// <summary>
		/// Raises the <b>Drawing</b> event.
		/// </summary>
		/// <param name="e">A <b>RenderEventArgs</b> that contains the event data.</param>
		protected virtual void OnDrawing(DrawEventArgs e)
		{
			if (drawingHandler != null)
				drawingHandler(this, e);
		}

		/// <summary>
		/// Raises the <b>Draw</b> event.
		/// </summary>
		/// <param name="e">A <b>RenderEventArgs</b> that contains the event data.</param>
		protected virtual void OnDraw(DrawEventArgs e)
		{
			if (drawHandler != null)
				drawHandler(this, e);
		}

		/// <summary>
		/// Raises the <b>customizeText</b> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnCustomizeText(CalendarTextEventArgs e)
		{
			if (customTextHandler != null)
				customTextHandler(this, e);
		}

		/// <summary>
		/// Raises the <b>ItemTooltipDisplaying</b> event.
		/// </summary>
		/// <param name="e">A <b>ItemToolTipEventArgs</b> that contains the event data.</param>
		protected virtual void OnItemTooltipDisplaying(ItemTooltipEventArgs e)
		{
			if (itemTooltipHandler != null)
				itemTooltipHandler(this, e);
		}

		/// <summary>
		/// Triggers the <b>CalendarToolTipDisplaying</b> event.
		/// </summary>
		/// <param name="e">A <b></b> that contains the event data.</param>
		protected virtual void OnTooltipDisplaying(TooltipEventArgs e)
		{
			if (tooltipHandler != null)
				tooltipHandler(this, e);
		}

		/// <summary>
		/// Raises the ResourceViewTopTimelineClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnResourceViewTopTimelineClick(DateEventArgs e)
		{
			if (dateRangeSelectedHandler != null)
				dateRangeSelectedHandler(this, e);
		}

		/// <summary>
		/// Raises the ResourceViewMiddleTimelineClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnResourceViewMiddleTimelineClick(DateEventArgs e)
		{
			if (dateSelectedHandler != null)
				dateSelectedHandler(this, e);
		}

		/// <summary>
		/// Raises the ResourceViewBottomTimelineClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnResourceViewBottomTimelineClick(DateEventArgs e)
		{
			if (bottomTimelineClickHandler != null)
				bottomTimelineClickHandler(this, e);
		}

		/// <summary>
		/// Raises the ResourceViewRowHeaderClick event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnResourceViewRowHeaderClick(ResourceDateEventArgs e)
		{
			if (resourceDateClickHandler != null)
				resourceDateClickHandler(this, e);
		}

		/// <summary>
		/// Raises the <b>ItemSelectionChanged</b> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemSelectionChanged(ItemSelectionEventArgs e)
		{
			if (itemSelectionChangedHandler != null)
				itemSelectionChangedHandler(this, e);
		}

		/// <summary>
		/// Raises the <b>ItemSelectionComplete</b> event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemSelectionComplete(EventArgs e)
		{
			if (itemSelectionCompleteHandler != null)
				itemSelectionCompleteHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemSelecting event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemSelecting(ItemConfirmEventArgs e)
		{
			if (itemCopyConfirmHandler != null)
				itemCopyConfirmHandler(this, e);
		}

		/// <summary>
		/// Raises the ItemDeselecting event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemDeselecting(ItemConfirmEventArgs e)
		{
			if (itemDeselectingHandler != null)
				itemDeselectingHandler(this, e);
		}

		/// <summary>
		/// Raises the HScroll event.
		/// </summary>
		/// <param name="e">A <see cref="ScrollEventArgs"/> that contains the event data.</param>
		protected virtual void OnHScroll(ScrollEventArgs e)
		{
			if (hScrollHandler != null)
				hScrollHandler(this, e);
		}

		/// <summary>
		/// Raises the VScroll event.
		/// </summary>
		/// <param name="e">A <see cref="ScrollEventArgs"/> that contains the event data.</param>
		protected virtual void OnVScroll(ScrollEventArgs e)
		{
			if (horizontalScrollHandler != null)
				horizontalScrollHandler(this, e);
		}

		/// <summary>
		/// Raises the ContinuePrinting event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected virtual void OnContinuePrinting(ContinuePrintingEventArgs e)
		{
			if (continuePrintingHandler != null)
				continuePrintingHandler(this, e);
		}

		/// <summary>
		/// Raises the ContinuePrinting event.
		/// </summary>
		/// <returns>Whether to continue the print process or not.</returns>
		internal bool QueryContinuePrinting(PrintDocument doc)
		{
			// The answer is whatever the handlers leave in ShouldContinuePrinting.
			ContinuePrintingEventArgs arg = new ContinuePrintingEventArgs(this, doc);
			OnContinuePrinting(arg);
			return arg.ShouldContinuePrinting;
		}

		/// <summary>
		/// Raises the ListLaneComputationCompleted event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		internal void RaiseLayoutChanged(EventArgs e)
		{
			if (printedHandler != null)
				printedHandler(this, e);
		}

		/// <summary>
		/// Updates an item with new list lane index.
		/// </summary>
		/// <param name="item">The item to update.</param>
		/// <param name="index">The new list lane index.</param>
		internal void RaiseItemListLaneChanged(Item item, int index)
		{
			OnItemListLaneChanged(new ItemListLaneChangedEventArgs(item, index));
		}

		/// <summary>
		/// Raises the ItemListLaneChanged event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemListLaneChanged(ItemListLaneChangedEventArgs e)
		{
			if (itemListLaneChangedHandler != null)
				itemListLaneChangedHandler(this, e);

			// The old lane is recorded after the handlers run. Outside a modification scope the
			// record is ignored.
			RecordOldListLane(e.Item, e.OldListLane);
		}

		/// <summary>
		/// Invokes the ItemsModified event.
		/// </summary>
		/// <param name="items">Contains the items to be reported in the event data.</param>
		internal void RaiseItemsModified(ICollection<ModifiedItemInfo> items)
		{
			OnItemsModified(new ItemsEventArgs(items));
		}

		/// <summary>
		/// Raises the ItemsModified event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnItemsModified(ItemsEventArgs e)
		{
			if (itemsHandler != null)
				itemsHandler(this, e);
		}

		/// <summary>
		/// Raises the CustomizeGrouping event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnCustomizeGrouping(CustomizeGroupingEventArgs e)
		{
			if (customizeGroupingHandler != null)
				customizeGroupingHandler(this, e);
		}

		/// <summary>
		/// Raises the FilterItem event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnFilterItem(ItemConfirmEventArgs e)
		{
			if (filterItemHandler != null)
				filterItemHandler(this, e);
		}

		/// <summary>
		/// Filters an item by raising the FilterItem event.
		/// </summary>
		/// <param name="item">The item to filter.</param>
		/// <returns><b>True</b> if the item should be filtered, <b>false</b> otherwise.</returns>
		internal bool PassesItemFilter(Item item)
		{
			// With no handler attached, this returns false without building event data.
			if (filterItemHandler == null)
				return false;

			ItemConfirmEventArgs arg = new ItemConfirmEventArgs(item);
			// Confirm starts false, so an item is reported only when a handler sets it to true.
			arg.Confirm = false;
			OnFilterItem(arg);

			return arg.Confirm;
		}

		/// <summary>
		/// Clears the cached bounds of all items.
		/// </summary>
		private void UpdateAllItemCaches()
		{
			if (!optimizationEnabled)
				return;

			// This goes through GetOrCreateItemCache, so non-recurring items without a cache get
			// one created here before their bounds are cleared.
			foreach (Item item in activeSchedule.Items)
				UpdateItemCache(item);
		}

		/// <summary>
		/// Clears the cached bounds of an item.
		/// </summary>
		/// <param name="item">The item whose cache to clear.</param>
		private void UpdateItemCache(Item item)
		{
			if (!optimizationEnabled) return;
			ItemVisualCache rc = GetOrCreateItemCache(item);
			if (rc != null)
				rc.ClearBounds();
		}

		/// <summary>
		/// Notifies the grid host that the visible date range has changed.
		/// </summary>
		/// <param name="visibleStart">The start of the new visible range.</param>
		/// <param name="visibleEnd">The end of the new visible range.</param>
		internal void NotifyDateRangeChanged(DateTime? visibleStart, DateTime? visibleEnd)
		{
			// With no grid host attached, the range change is not reported anywhere.
			if (gridHost != null)
				gridHost.SetRange(visibleStart, visibleEnd);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the default size of the control.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				// The default size is in pixels and is used when no size is set.
				return new Size(176, 168);
			}
		}

		/// <summary>
		/// Gets or sets the current culture used by the calendar.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CultureInfo Culture
		{
			get
			{
				return culture;
			}
			set
			{
				// A null culture is rejected before any state changes.
				if (value == null)
				{
					object[] args = new object[] { StringResources.GetString(17772) };
					throw new ArgumentNullException(StringResources.GetString(16927), MessageFormatter.Format(StringResources.GetString(16921), args));
				}

				culture = value;
				// The format info is re-cloned only if one already exists. A clone gives a
				// writable copy, so changes made to it do not touch the culture's own
				// DateTimeFormat.
				if (dateTimeFormatInfo != null)
					dateTimeFormatInfo = culture.DateTimeFormat.Clone() as DateTimeFormatInfo;

				RebuildView();
			}
		}

		/// <summary>
		/// Gets/sets the current scroll position.
		/// </summary>
		[Description("The current scroll position.")]
		[DefaultValue(typeof(Point), "0, 0")]
		[Category("Layout")]
		public Point ScrollPosition
		{
			get
			{
				return scrollBars.ScrollPosition;
			}
			set
			{
				scrollBars.ScrollPosition = value;
			}
		}

		/// <summary>
		/// Gets the visualization settings used by the calendar.
		/// </summary>
		internal ViewSettings CurrentSettings
		{
			get
			{
				return viewSettings;
			}
		}

		/// <summary>
		/// Gets the print options settings.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PrintOptions PrintOptions
		{
			get
			{
				return printOptions;
			}
		}

		/// <summary>
		/// Gets/sets the type of the calendar view.
		/// </summary>
		[Description("The type of the calendar view.")]
		[DefaultValue(typeof(CalendarView), "SingleMonth")]
		[Category("Appearance")]
		public CalendarView CurrentView
		{
			get
			{
				return calendarView;
			}
			set
			{
				// Setting the current view again does nothing. Otherwise any in-place edit ends
				// before the layout is rebuilt for the new view.
				if (calendarView != value)
				{
					calendarView = value;

					EndInplaceEdit(true);
					RebuildView();
				}
			}
		}

		/// <summary>
		/// Gets/sets the image list associated with the calendar.
		/// </summary>
		[Description("The image list associated with the calendar.")]
		[DefaultValue(null)]
		[Category("Appearance")]
		public ImageList ImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				imageList = value;
				Invalidate();

			}
		}

		/// <summary>
		/// Gets the interface to the images associated with the calendar.
		/// </summary>
		internal RenderState Images
		{
			get
			{
				return renderState;
			}
		}

		/// <summary>
		/// Gets or sets the schedule that contains the calendar items.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Schedule Schedule
		{
			get
			{
				return activeSchedule;
			}
			set
			{
				if (value == null)
				{
					object[] args = new object[] { StringResources.GetString(16957) };
					throw new ArgumentNullException(StringResources.GetString(16943), MessageFormatter.Format(StringResources.GetString(20310), args));
				}

				// Assigning the same schedule again does not rebind its events or rebuild the
				// view.
				if (activeSchedule != value)
				{
					// The handlers are detached from the old schedule before the swap, so it no
					// longer calls back into this control. Every += below needs a matching -=
					// here.
					if (activeSchedule != null)
					{
						activeSchedule.Changed -= OnItemsCleanup;
						activeSchedule.ItemsChanged -= OnItemsCollectionChanged;
						activeSchedule.RecurrenceReset -= OnRecurrenceReset;
						activeSchedule.ItemStartTimeChanged -= OnItemTimeChanged;
						activeSchedule.ItemEndTimeChanged -= OnItemTimeChanging;
						activeSchedule.ItemResourceChanged -= OnItemAdded;
						activeSchedule.ItemVisualsChanged -= OnItemStyleChanged;
					}

					activeSchedule = value;
					activeSchedule.Changed += OnItemsCleanup;
					activeSchedule.ItemsChanged += OnItemsCollectionChanged;
					activeSchedule.RecurrenceReset += OnRecurrenceReset;
					activeSchedule.ItemStartTimeChanged += OnItemTimeChanged;
					activeSchedule.ItemEndTimeChanged += OnItemTimeChanging;
					activeSchedule.ItemResourceChanged += OnItemAdded;
					activeSchedule.ItemVisualsChanged += OnItemStyleChanged;

					// Grouping cached for the previous schedule is cleared before the view is
					// rebuilt.
					ClearGroupedItemsCache();
					RebuildView();
				}
			}
		}

		/// <summary>
		/// Gets whether the current schedule contains at least one recurring item.
		/// </summary>
		internal bool HasRecurrences
		{
			get
			{
				// Only masters count as recurring. This scans all items on every read.
				foreach (Item item in activeSchedule.Items)
					if (item.RecurrenceState == RecurrenceState.Master)
						return true;
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the current scroll position in a List view whose <see cref="EnableVirtualItemSpace"/> property is set to Enabled.
		/// </summary>
		/// <remarks>
		/// Use this property when the control is view is in List view mode and the <see cref="EnableVirtualItemSpace"/> property is set to Enabled.
		/// </remarks>
		[Description("The current scroll position in a List view whose EnableVirtualItemSpace property is set to Enabled.")]
		[DefaultValue(0)]
		[Category("Layout")]
		public int ItemScroll
		{
			get
			{
				// Outside a virtual list view, this reads 0 and ignores writes. The orientation
				// decides which scroll bar holds the position.
				if (!IsVirtualListView)
					return 0;

				if (listViewSettings.Orientation == Orientation.Vertical)
					return scrollBars.VScrollPos;

				return scrollBars.HScrollPos;
			}
			set
			{
				if (!IsVirtualListView)
					return;

				if (listViewSettings.Orientation == Orientation.Vertical)
					scrollBars.VScrollPosNoMove = value;
				else
					scrollBars.HScrollPosNoMove = value;
			}
		}

		/// <summary>
		/// Gets or sets the current vertical scroll position.
		/// </summary>
		/// <remarks>
		/// The calendar automatically displays new pages of data as the VScrollPos
		/// property is altered. The value of the VScrollPos property is always 
		/// within the range of the VMin and VMax properties.
		/// </remarks>
		[Description("The current vertical scroll position.")]
		[DefaultValue(0)]
		[Category("Layout")]
		public int VScrollPos
		{
			get
			{
				return scrollBars.VScrollPos;
			}
			set
			{
				scrollBars.VScrollPos = value;
			}
		}

		/// <summary>
		/// Gets or sets SmallChange of vertical ScrollBar.
		/// </summary>
		[Description("The small step for the vertical scroll bar.")]
		[DefaultValue(1)]
		[Category("Layout")]
		public int VScrollerSmallChange
		{
			get
			{
				return scrollBars.VScrollerSmallChange;
			}
			set
			{
				scrollBars.VScrollerSmallChange = value;
			}
		}

		/// <summary>
		/// Gets or sets the current horizontal scroll position.
		/// </summary>
		/// <remarks>
		/// The calendar automatically displays new pages of data as the HScrollPos
		/// property is altered. The value of the HScrollPos property is always 
		/// within the range of the HMin and HMax properties.
		/// </remarks>
		[Description("The current horizontal scroll position.")]
		[DefaultValue(0)]
		[Category("Layout")]
		public int HScrollPos
		{
			get
			{
				return scrollBars.HScrollPos;
			}
			set
			{
				scrollBars.HScrollPos = value;
			}
		}

		/// <summary>
		/// Gets or sets SmallChange of horizontal ScrollBar.
		/// </summary>
		[Description("The small step for the horizontal scroll bar.")]
		[DefaultValue(1)]
		[Category("Layout")]
		public int HScrollerSmallChange
		{
			get
			{
				return scrollBars.HScrollerSmallChange;
			}
			set
			{
				scrollBars.HScrollerSmallChange = value;
			}
		}

		/// <summary>
		/// Gets or sets visualization settings for the Month Range view.
		/// </summary>
		[Description("Provides visualization settings for the MonthRange view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public MonthRangeSettings MonthRangeSettings
		{
			get
			{
				return monthRangeSettings;
			}
		}

		/// <summary>
		/// Returns whether the property needs serialization in Forms Designer.
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool ShouldSerializeMonthRangeSettings()
		{
			// The Windows Forms designer finds ShouldSerializeX and ResetX by name, so these
			// private methods must keep their names to match the properties.
			return monthRangeSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets to default value the property.
		/// </summary>
		private void ResetMonthRangeSettings()
		{
			monthRangeSettings.Reset();
		}

		/// <summary>
		/// Gets or sets visualization settings for the Month and Single Month views.
		/// </summary>
		[Description("Provides visualization settings for the MonthRange and the SingleMonth views.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public MonthSettings MonthSettings
		{
			get
			{
				return monthSettings;
			}
		}

		/// <summary>
		/// Returns whether the property needs serialization in Forms Designer.
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool ShouldSerializeMonthSettings()
		{
			return monthSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets to default value the property.
		/// </summary>
		private void ResetMonthSettings()
		{
			monthSettings.Reset();
		}

		/// <summary>
		/// Gets or sets visualization settings for the List view.
		/// </summary>
		[Description("Provides visualization settings for the List view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public ListViewSettings ListViewSettings
		{
			get
			{
				return listViewSettings;
			}
		}

		/// <summary>
		/// Returns whether the property needs serialization in Forms Designer.
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool ShouldSerializeListViewSettings()
		{
			return listViewSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets to default value the property.
		/// </summary>
		private void ResetListViewSettings()
		{
			listViewSettings.Reset();
		}

		/// <summary>
		/// Gets the cellsettings of the current view.
		/// </summary>
		internal CellSettings CellSettings
		{
			get
			{
				// The timetable, the resource view and any other view fall back to the month day
				// settings.
				switch (calendarView)
				{
					case CalendarView.MonthRange:
					case CalendarView.SingleMonth:
						return monthSettings.DaySettings;
					case CalendarView.List:
						return listViewSettings.CellSettings;
					case CalendarView.WeekRange:
						return weekRangeSettings.DaySettings;
					default:
						return monthSettings.DaySettings;
				}
			}
		}

		/// <summary>
		/// Gets or sets visualization settings for the Week Range view.
		/// </summary>
		[Description("Provides visualization settings for the WeekRange view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public WeekRangeSettings WeekRangeSettings
		{
			get
			{
				return weekRangeSettings;
			}
		}

		/// <summary>
		/// Returns whether the property needs serialization in Forms Designer.
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool ShouldSerializeWeekRangeSettings()
		{
			return weekRangeSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets to default value the property.
		/// </summary>
		private void ResetWeekRangeSettings()
		{
			weekRangeSettings.Reset();
		}

		/// <summary>
		/// Gets or sets visualization settings for the Time Table view.
		/// </summary>
		[Description("Provides visualization settings for the Timetable view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public TimetableSettings TimetableSettings
		{
			get
			{
				return timetableSettings;
			}
		}

		/// <summary>
		/// Returns whether the property needs serialization in Forms Designer.
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool ShouldSerializeTimetableSettings()
		{
			return timetableSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets to default value the property.
		/// </summary>
		private void ResetTimetableSettings()
		{
			timetableSettings.Reset();
		}

		/// <summary>
		/// Gets or sets visualization settings for the Resource view.
		/// </summary>
		[Description("Provides visualization settings for the Resource view.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public ResourceViewSettings ResourceViewSettings
		{
			get
			{
				return resourceViewSettings;
			}
		}

		/// <summary>
		/// Returns whether the property needs serialization in Forms Designer.
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool ShouldSerializeResourceViewSettings()
		{
			return resourceViewSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets to default value the property.
		/// </summary>
		private void ResetResourceViewSettings()
		{
			resourceViewSettings.Reset();
		}

		/// <summary>
		/// Gets the visualization settings of all items in the view.
		/// </summary>
		[Description("Settings used to visualize calendar items.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Category("Appearance")]
		public ItemSettings ItemSettings
		{
			get
			{
				return itemSettings;
			}
		}

		/// <summary>
		/// Returns whether the property needs serialization in Forms Designer.
		/// </summary>
		/// <returns>True if the property should be serialized, false otherwise.</returns>
		private bool ShouldSerializeItemSettings()
		{
			return itemSettings.ShouldSerialize();
		}

		/// <summary>
		/// Resets to default value the property.
		/// </summary>
		private void ResetItemSettings()
		{
			itemSettings.Reset();
		}

		#endregion
	}
}
