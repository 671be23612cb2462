/*
 * Works out the group and row counts that the calendar views lay out from the active grouping and
 * the contact, resource, location and task collections. It also answers list-lane queries over the
 * schedule's items and raises the control's events through protected virtual methods that derived
 * classes can override. Item changes are batched: BeginItemsModify opens a shared dictionary of
 * old values, OnItemModified and OnItemListLaneChanged add records to it, and the outermost
 * EndItemsModify raises ItemsModified once with every record and then drops the dictionary.
 * Recording only happens while a batch is open, so BeginItemsModify must run before the changes it
 * should capture.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using Xamarin.Forms;

using IxvoTran;
using IxvoTran.Licensing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Calendar control.
    /// </summary>
    /// <remarks>
    /// Presents items in months, weeks, days or agenda view.
    /// </remarks>
	public partial class Calendar : AbsoluteLayout
	{
        /// <summary>
        /// Number of timetable columns: one per date, multiplied by the size of the grouped
        /// collection. For example, 3 dates grouped by resources with 4 resources gives 12; with no
        /// grouping it stays 3.
        /// </summary>
        internal int GetGroupCount()
        {
            int groupCount = TimetableSettings.Dates.Count;
            // CurrentGroupType turns an empty grouped collection into None, so the count falls
            // back to the date count instead of becoming zero. Filter group types match no case
            // here and also leave the date count unchanged.
            switch (CurrentGroupType)
            {
                case GroupType.GroupByContacts:
                    groupCount *= Contacts.Count;
                    break;
                case GroupType.GroupByResources:
                    groupCount *= Resources.Count;
                    break;
                case GroupType.GroupByLocations:
                    groupCount *= Locations.Count;
                    break;
                case GroupType.GroupByTasks:
                    groupCount *= Tasks.Count;
                    break;
            }
            return groupCount;
        }

        /// <summary>
        /// Caps the full group count at TimetableSettings.VisibleColumns: 12 groups with 5 visible
        /// columns returns 5, and 3 groups returns 3.
        /// </summary>
        internal int GetVisibleGroupCount()
        {
            int groupCount = GetGroupCount();
            return groupCount <= TimetableSettings.VisibleColumns ? groupCount : TimetableSettings.VisibleColumns;
        }

        /// <summary>
        /// Rows for the week range: 1 when not grouping, otherwise the size of the grouped
        /// collection, capped by WeekRangeSettings.VisibleColumns. Unlike GetGroupCount, the dates
        /// are not multiplied in.
        /// </summary>
        internal int GetWeekVisibleRows()
        {
            int c = 1;
            switch (CurrentGroupType)
            {
                case GroupType.GroupByContacts:
                    c = Contacts.Count;
                    break;
                case GroupType.GroupByResources:
                    c = Resources.Count;
                    break;
                case GroupType.GroupByLocations:
                    c = Locations.Count;
                    break;
                case GroupType.GroupByTasks:
                    c = Tasks.Count;
                    break;
            }
            return c <= WeekRangeSettings.VisibleColumns ? c : WeekRangeSettings.VisibleColumns;
        }

        /// <summary>
        /// Rows in the list layout: 1 when items are not grouped or the grouped collection is
        /// empty, otherwise that collection's count.
        /// </summary>
        internal int GetRowCount()
        {
            int rowCount = 1;
            switch (CurrentGroupType)
            {
                case GroupType.GroupByContacts:
                    rowCount = Contacts.Count;
                    break;
                case GroupType.GroupByResources:
                    rowCount = Resources.Count;
                    break;
                case GroupType.GroupByLocations:
                    rowCount = Locations.Count;
                    break;
                case GroupType.GroupByTasks:
                    rowCount = Tasks.Count;
                    break;
            }
            return rowCount;
        }

        /// <summary>
        /// Same row count, capped by ListViewSettings.VisibleColumns; for example, 8 contacts with
        /// 3 visible columns gives 3.
        /// </summary>
        internal int GetVisibleRowCount()
        {
            int rowCount = GetRowCount();
            if (rowCount > ListViewSettings.VisibleColumns)
                rowCount = ListViewSettings.VisibleColumns;
            return rowCount;
        }

        /// <summary>
        /// True only for the four Filter group types, the ones that act on single items rather than
        /// adding rows or columns.
        /// </summary>
        internal static bool IsItemSpecificEffect(GroupType colChanges) =>
            colChanges == GroupType.FilterByContacts ||
            colChanges == GroupType.FilterByResources ||
            colChanges == GroupType.FilterByLocations ||
            colChanges == GroupType.FilterByTasks;

        /// <summary>
        /// True only for the four GroupBy types, each of which splits the layout by one resource
        /// collection.
        /// </summary>
        internal static bool NewResource(GroupType colChanges) =>
            colChanges == GroupType.GroupByContacts ||
            colChanges == GroupType.GroupByLocations ||
            colChanges == GroupType.GroupByResources ||
            colChanges == GroupType.GroupByTasks;

        /// <summary>
        /// Creates list-view parameters on first use and stores them on the item. The cast throws
        /// InvalidCastException if ViewData already holds a different parameter type.
        /// </summary>
        internal LaneState GetListViewItemParams(Item item)
        {
            if (item.ViewData == null)
                item.ViewData = new LaneState();
            return (LaneState)item.ViewData;
        }

        /// <summary>
        /// Returns the highest ListLane among items that overlap the range, or 0 when none do. The
        /// three tests cover an item starting inside the range, ending inside it, or spanning it.
        /// An item that only touches the range also counts: for a 09:00 to 10:00 range, an item
        /// running 10:00 to 11:00 passes the first test. Items whose ViewData are not
        /// LaneState are skipped.
        /// </summary>
        internal int GetListLaneSpace(DateTime start, DateTime end)
        {
            int c = 0;
            foreach (var item in Schedule.Items)
            {
                if ((start < item.StartTime && item.StartTime <= end) ||
                    (start <= item.EndTime && item.EndTime < end) || 
                    (item.StartTime<= start && end <= item.EndTime))
                {
                    LaneState lvParams = item.ViewData as LaneState;
                    // Math.Max keeps the highest lane seen, so the order of Schedule.Items does
                    // not change the result.
                    if (lvParams != null)
                        c = Math.Max(c, lvParams.ListLane);
                }
            }
            return c;
        }

        /// <summary>
        /// Runs every registered effect on the item in list order, passing the same params and
        /// render context to each.
        /// </summary>
        internal void ApplyItemEffects(Item i, ItemParams p, ItemRenderContext q)
        {
            foreach (var effect in effects)
                effect.RenderItem(i, p, q);
        }

        #region Events

        /// <summary>
        /// Sets newMonthTransition once more than 25 minutes have passed since prevTick; this
        /// method itself never resets the flag.
        /// </summary>
        static void PrevEffectHelper()
        {
            if ((DateTime.Now - prevTick).TotalMinutes > 25)
            {
                newMonthTransition = true;
            }
        }

        // Raises the VisibleDateChanged event.
        internal protected virtual void OnVisibleDateChanged(DateChangedEventArgs e)
        {
            // Each raiser below checks the delegate for null first, so raising with no subscribers
            // does nothing.
            if (visibleDateChanged != null)
                visibleDateChanged(this, e);
        }

        /// <summary>
        /// Forwards the scroll notification it receives to OnScroll, so subscribers see the
        /// calendar as the sender.
        /// </summary>
        void OnScrollChanging(object sender, EventArgs e)
        {
            OnScroll(e);
        }

        // Raises the Scroll event.
        protected virtual void OnScroll(EventArgs e)
        {
            if (scroll != null)
                scroll(this, e);
        }

        /// <summary>
        /// Forwards the menu notification to the overridable OnMenuCreated, which raises
        /// MenuCreated with the calendar as sender.
        /// </summary>
        void OnMenuCreated(object sender, MenuEventArgs e)
        {
            OnMenuCreated(e);
        }

        // Raises the MenuCreated event.
        protected virtual void OnMenuCreated(MenuEventArgs e)
        {
            if (menuCreated != null)
                menuCreated(this, e);
        }

        // Raises the DateClick event.
        protected internal virtual void OnDateClick(ResourceDateEventArgs e)
        {
            if (dateClick != null)
                dateClick(this, e);
        }

        // Raises the MonthCellClick event.
        protected internal virtual void OnMonthCellClick(DateEventArgs e)
        {
            if (monthCellClick != null)
                monthCellClick(this, e);
        }

        // Raises the ItemClick event.
        protected internal virtual void OnItemClick(ItemTouchEventArgs e)
        {
            if (itemClick != null)
                itemClick(this, e);
        }

        // Raises the ItemDeleting event.
        protected virtual void OnItemDeleting(ItemConfirmEventArgs e)
        {
            if (itemDeleting != null)
                itemDeleting(this, e);
        }

        // Raises the RecurringItemDeleting event.
        protected virtual void OnRecurringItemDeleting(RecurringItemConfirmEventArgs e)
        {
            if (recurringItemDeleting != null)
                recurringItemDeleting(this, e);
        }

        // Raises the ItemDeleted event.
        protected virtual void OnItemDeleted(ItemEventArgs e)
        {
            if (itemDeleted != null)
                itemDeleted(this, e);
        }

        // Raises the ItemInplaceEditStarting event.
        protected virtual void OnItemInplaceEditStarting(ItemConfirmEventArgs e)
        {
            if (itemInplaceEditStarting != null)
                itemInplaceEditStarting(this, e);
        }

        // Raises the ItemInplaceEditEnding event.
        protected virtual void OnItemInplaceEditEnding(ItemEditConfirmEventArgs e)
        {
            if (itemInplaceEditEnding != null)
                itemInplaceEditEnding(this, e);
        }

        // Raises the ItemInplaceEdited event.
        protected internal virtual void OnItemInplaceEdited(ItemEventArgs e)
        {
            if (itemInplaceEdited != null)
                itemInplaceEdited(this, e);
        }

        // Raises the ItemCreating event.
        protected virtual void OnItemCreating(ItemConfirmEventArgs e)
        {
            if (itemCreating != null)
                itemCreating(this, e);
        }

        // Raises the ItemCreated event.
        protected internal virtual void OnItemCreated(ItemEventArgs e)
        {
            if (itemCreated != null)
                itemCreated(this, e);
        }

        // Raises the ItemModifying event.
        protected virtual void OnItemModifying(ItemModifyConfirmEventArgs e)
        {
            if (itemModifying != null)
                itemModifying(this, e);
        }

        // Raises the ItemModified event.
        protected virtual void OnItemModified(ItemModifiedEventArgs e)
        {
            if (itemModified != null)
                itemModified(this, e);

            // Subscribers run before the change is recorded. The record is kept only inside a
            // BeginItemsModify/EndItemsModify batch and is silently dropped otherwise.
            NotifyItemChanged(e.Item, e.OldStartTime, e.OldEndTime, e.OldResources, e.ResizeStart, e.ResizeEnd);
        }

        internal void BeginItemsModify()
        {
            modifyID++; // increment to handle nested calls of the method
            // Only the outermost call creates the dictionary; nested calls reuse it, so records
            // from every level end up in one ItemsModified event.
            if (oldProperties == null)
                oldProperties = new Dictionary<Item, ModifiedItemInfo>();
        }

        /// <summary>
        /// Records an item's old list lane during a batch, creating its entry on first sight. Calls
        /// outside a batch are ignored.
        /// </summary>
        internal void PreItemModified(Item item, int listLane)
        {
            if (oldProperties == null)
                return;

            ModifiedItemInfo info;
            if (oldProperties.ContainsKey(item))
            {
                info = oldProperties[item];
            }
            else
            {
                info = new ModifiedItemInfo(item);
                oldProperties.Add(item, info);
            }

            // The start and end captured here are kept only while the info's StartTimeChanged or
            // EndTimeChanged flags are false. Once a flag is set, the value stored earlier stays.
            if (!info.StartTimeChanged)
                info.OldStartTime = item.StartTime;
            if (!info.EndTimeChanged)
                info.OldEndTime = item.EndTime;

            // The old lane is overwritten on every call, so the value passed in by the latest call
            // wins.
            info.OldListLane = listLane;
        }

        /// <summary>
        /// Records the old values of a moved or resized item, and does nothing outside a batch.
        /// Start, end and resources always overwrite whatever an earlier call in the same batch
        /// stored. The old list lane is read from the item only while ListLaneChanged is false.
        /// </summary>
        internal void NotifyItemChanged(Item item, DateTime oldStart, DateTime oldEnd, ResourceCollection<Resource> oldResources, bool resizeStart, bool resizeEnd)
        {
            if (oldProperties == null)
                return;

            ModifiedItemInfo info;
            if (oldProperties.ContainsKey(item))
            {
                info = oldProperties[item];
            }
            else
            {
                info = new ModifiedItemInfo(item);
                oldProperties.Add(item, info);
            }

            info.OldStartTime = oldStart;
            info.OldEndTime = oldEnd;
            info.OldResources = oldResources;
            if (!info.ListLaneChanged)
                info.OldListLane = GetItemListLane(item);

            info.ResizeStart = resizeStart;
            info.ResizeEnd = resizeEnd;
        }

        internal void EndItemsModify()
        {
            // With no open batch this returns before decrementing, so extra End calls cannot push
            // modifyID below zero.
            if (oldProperties == null)
                return;

            --modifyID;
            // Inner calls only unwind the nesting. After Begin, Begin, End, modifyID is 1 and
            // nothing is raised; the next End brings it to 0 and raises the event.
            if (modifyID > 0)
                return;

            // A batch in which nothing was recorded raises no ItemsModified event.
            if (oldProperties.Count > 0)
                OnItemsModified(new ItemsEventArgs(oldProperties.Values));

            // Clearing the dictionary closes the batch; later notifications are ignored until
            // BeginItemsModify runs again.
            oldProperties = null;
        }

        // Raises the ItemModificationCanceled event.
        protected internal virtual void OnItemModificationCanceled(ItemEventArgs e)
        {
            if (itemModificationCanceled != null)
                itemModificationCanceled(this, e);
        }

        // Raises the MonthHeaderClick event.
        protected internal virtual void OnMonthHeaderClick(DateEventArgs e)
        {
            if (monthHeaderClick != null)
                monthHeaderClick(this, e);
        }

        // Raises the MonthWeekHeaderClick event.
        protected internal virtual void OnMonthWeekHeaderClick(DateEventArgs e)
        {
            if (monthWeekHeaderClick != null)
                monthWeekHeaderClick(this, e);
        }

        // Raises the ListViewHeaderClick event.
        protected internal virtual void OnListViewHeaderClick(DateEventArgs e)
        {
            if (listViewHeaderClick != null)
                listViewHeaderClick(this, e);
        }

        // Raises the TimetableColumnHeaderClick event.
        protected internal virtual void OnTimetableColumnHeaderClick(DateEventArgs e)
        {
            if (timetableColumnHeaderClick != null)
                timetableColumnHeaderClick(this, e);
        }

        // Raises the ItemDrawing event.
        protected virtual void OnItemDrawing(DrawEventArgs e)
        {
            if (itemDrawing != null)
                itemDrawing(this, e);
        }

        // Raises the BeginItemDrawing event.
        protected internal virtual void OnBeginItemDrawing(EventArgs e)
        {
            if (beginItemDrawing != null)
                beginItemDrawing(this, e);
        }

        // Raises the EndItemDrawing event.
        protected internal virtual void OnEndItemDrawing(EventArgs e)
        {
            if (endItemDrawing != null)
                endItemDrawing(this, e);
        }

        // Raises the Drawing event.
        protected virtual void OnDrawing(DrawEventArgs e)
        {
            if (drawing != null)
                drawing(this, e);
        }

        // Raises the Draw event.
        protected virtual void OnDraw(DrawEventArgs e)
        {
            if (draw != null)
                draw(this, e);
        }

        // Raises the CustomizeText event.
        protected virtual void OnCustomizeText(CalendarTextEventArgs e)
        {
            if (customizeText != null)
                customizeText(this, e);
        }

        // Raises the ResourceViewTopTimelineClick event.
        protected internal virtual void OnResourceViewTopTimelineClick(DateEventArgs e)
        {
            if (resourceViewTopTimelineClick != null)
                resourceViewTopTimelineClick(this, e);
        }

        // Raises the ResourceViewMiddleTimelineClick event.
        protected internal virtual void OnResourceViewMiddleTimelineClick(DateEventArgs e)
        {
            if (resourceViewMiddleTimelineClick != null)
                resourceViewMiddleTimelineClick(this, e);
        }

        // Raises the ResourceViewBottomTimelineClick event.
        protected internal virtual void OnResourceViewBottomTimelineClick(DateEventArgs e)
        {
            if (resourceViewBottomTimelineClick != null)
                resourceViewBottomTimelineClick(this, e);
        }

        // Raises the ResourceViewRowHeaderClick event.
        protected internal virtual void OnResourceViewRowHeaderClick(ResourceDateEventArgs e)
        {
            if (resourceViewRowHeaderClick != null)
                resourceViewRowHeaderClick(this, e);
        }

        // Raises the ItemSelectionChanged event.
        protected internal virtual void OnItemSelectionChanged(ItemSelectionEventArgs e)
        {
            if (ItemSelectionChanged != null)
                ItemSelectionChanged(this, e);
        }

        // Raises the ItemSelectionCompleted event.
        protected internal virtual void OnItemSelectionComplete(EventArgs e)
        {
            if (ItemSelectionComplete != null)
                ItemSelectionComplete(this, e);
        }

        // Raises the ItemSelecting event.
        protected virtual void OnItemSelecting(ItemConfirmEventArgs e)
        {
            if (ItemSelecting != null)
                ItemSelecting(this, e);
        }

        // Raises the ItemDeselecting event.
        protected virtual void OnItemDeselecting(ItemConfirmEventArgs e)
        {
            if (ItemDeselecting != null)
                ItemDeselecting(this, e);
        }

        // Raises the ItemDeleteSelection event.
        internal void OnItemDeleteSelection(EventArgs e)
        {
            if (itemDeleteSelection != null)
                itemDeleteSelection(this, e);
        }

        internal void OnItemListLaneChanged(Item i, int oldListLane)
        {
            // Wraps the item and its previous lane in event args for the overridable raiser below.
            OnItemListLaneChanged(new ItemListLaneChangedEventArgs(i, oldListLane));
        }

        // Raises the ItemListLaneChanged event.
        protected virtual void OnItemListLaneChanged(ItemListLaneChangedEventArgs e)
        {
            if (ItemListLaneChanged != null)
                ItemListLaneChanged(this, e);

            // Handlers run first; the old lane is then recorded into the open batch, if there is
            // one.
            PreItemModified(e.Item, e.OldListLane);
        }

        // Raises the ItemsModified event.
        protected virtual void OnItemsModified(ItemsEventArgs e)
        {
            if (ItemsModified != null)
                ItemsModified(this, e);
        }

        // Raises the FilterItem event.
        protected virtual void OnFilterItem(ItemConfirmEventArgs e)
        {
            if (FilterItem != null)
                FilterItem(this, e);
        }

        /// <summary>
        /// Returns false when nothing subscribes to FilterItem. Otherwise Confirm starts false, so
        /// a handler must set it to true for the call to return true.
        /// </summary>
        internal bool RaiseFilterItem(Item i)
        {
            if (FilterItem != null)
            {
                ItemConfirmEventArgs e = new ItemConfirmEventArgs(i);
                e.Confirm = false;
                OnFilterItem(e);
                return e.Confirm;
            }
            return false;
        }

        internal void NotifyDateRangeChanged(DateTime? start, DateTime? end)
        {
            // Passes the range to the registered listener, if one is set; null start or end values
            // are forwarded as they are.
            if (dateRangeListener != null)
                dateRangeListener.DateRangeChanged(start, end);
        }

        // Raises the Repaint event.
        protected virtual void OnRepaint(RepaintEventArgs e)
        {
            if (Repaint != null)
                Repaint(this, e);
        }

        #endregion

    }
}
