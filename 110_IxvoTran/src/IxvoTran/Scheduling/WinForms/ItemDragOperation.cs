/*
 * Drives one mouse drag that moves, copies or resizes a set of calendar items, from the press
 * through live updates to commit or rollback. The constructor snapshots each item's times, all-day
 * flag, lane state and recurrence state and, when resources are checked, its contacts, resources,
 * location and task. Cancel restores from these snapshots, and Complete passes the original times
 * and resources to the calendar when rewriting items. UpdateDrag is called repeatedly: its first
 * call only opens a composite schedule operation with one change command per item and records the
 * anchor time. Later calls snap the pointer time for the current view, test the new intervals with
 * TimeIsFree and apply them unless a conflict blocks it. Complete then commits or cancels the
 * composite operation; both it and Cancel set a stop flag that makes a running UpdateDrag pass
 * exit before writing anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Scheduling.WinForms 
{
	/// <summary>
	/// Contains information about Move, MoveCmp, ChangeStart, ChangeEnd. Performs update of the schedule
	/// when the operation is canceled or completed.
	/// </summary>
	sealed internal class ItemDragOperation : CalendarTool
    {
	    /// <summary>
	    /// Any item that forbids the requested kind of change turns the whole operation into
	    /// DragAction.None, after which UpdateDrag and Cancel return at once. When orCheckConflicts
	    /// is set, the items' current slots are tested, so a drag can start out blocked.
	    /// </summary>
	    public ItemDragOperation(Calendar c, Item origItem, Item[] changeItems, DragAction act, Point start,
            TimeSpan orDuration, bool orCheckResources, bool orRemoveOnCancel, bool orDeleteEmpty,
            bool orHide, bool orCheckConflicts, bool orSelect, bool orEditRecurrence)
		{
            stop = false;
            orig = c;
            this.item = origItem;
            items = changeItems;

            // Cut and Copy are both checked against AllowMove; one refusing item is enough to
            // disable the drag for all items.
            foreach (Item item in changeItems)
            {
                if (act == DragAction.Cut || act == DragAction.Copy)
                {
                    if (!item.AllowMove)
                    {
                        act = DragAction.None;
                        break;
                    }
                }
                else if (act == DragAction.ChangeStart)
                {
                    if (!item.AllowChangeStart)
                    {
                        act = DragAction.None;
                        break;
                    }
                }
                else if (act == DragAction.ChangeEnd)
                {
                    if (!item.AllowChangeEnd)
                    {
                        act = DragAction.None;
                        break;
                    }
                }
            }

			mouseStart = start;
			action = act;
			// MinValue marks that UpdateDrag has not yet run its first, initializing call.
			lastTime = DateTime.MinValue;

			hasChanged = false;
			hasConflict = false;
			duration = orDuration;
            constraints = orRemoveOnCancel;
            deleteEmpty = orDeleteEmpty;
            hide = orHide;
            select = orSelect;
            recurrenceEditingMode = orEditRecurrence;
            // Hiding starts with removeFromParent set, so Complete rewrites the items through
            // ReplaceItem and commits the commands even without any accepted drag step.
            removeFromParent = false;
            if (hide) removeFromParent = true;

            locked = false;
            // A single locked item locks the whole operation: UpdateDrag then never moves anything
            // and the cursor shows the no-drag shape.
            foreach (Item chgItem in changeItems)
            {
                if (chgItem.Locked)
                {
                    locked = true;
                    break;
                }
            }

            checkResources = orCheckResources;

            this.resource = null;
            this.path = null;

            changeTime = new Dictionary<Item, DateTime>();
            endContext = new Dictionary<Item, DateTime>();
            allDay = new Dictionary<Item, bool>();
            origContacts = new Dictionary<Item, ContactCollection>();
            origResources = new Dictionary<Item, ResourceCollection>();
            origLocation = new Dictionary<Item, Location>();
            origTask = new Dictionary<Item, Task>();
            origLaneStates = new Dictionary<Item, LaneState>();
            oldRecurrenceStates = new Dictionary<Item, RecurrenceState>();

            foreach (Item chgItem in items)
            {
                // These snapshots are what Cancel restores and what Complete hands to ReplaceItem
                // as the pre-drag interval; contacts and resources are copied into new collections
                // so later edits to the item leave them intact.
                changeTime[chgItem] = chgItem.StartTime;
                endContext[chgItem] = chgItem.EndTime;
                allDay[chgItem] = chgItem.AllDayEvent;

                if (checkResources)
                {
                    ContactCollection contacts = new ContactCollection();
                    foreach (Contact contact in chgItem.Contacts)
                        contacts.Add(contact);

                    ResourceCollection resources = new ResourceCollection();
                    foreach (Resource resource in chgItem.Resources)
                        resources.Add(resource);

                    origContacts[chgItem] = contacts;
                    origResources[chgItem] = resources;
                    origLocation[chgItem] = chgItem.Location;
                    origTask[chgItem] = chgItem.Task;
                }

                // The lane state is cloned because UpdateDrag edits the live context's ListLane in
                // place, and Cancel copies this clone back.
                origLaneStates[chgItem] = orig.Context(chgItem).Clone() as LaneState;
                oldRecurrenceStates[chgItem] = chgItem.RecurrenceState;
            }

            // anyConflict stays true only while every item's current slot passes TimeIsFree; one
            // failure sets hasConflict, so the operation begins blocked until a later UpdateDrag
            // finds free slots. Proxy items are tested through their inner item.
            if (orCheckConflicts)
            {
                bool anyConflict = true;

                foreach (Item chgItem in items)
                {
                    Item innerItem = chgItem;
                    if (chgItem is ProxyItem)
                        innerItem = (chgItem as ProxyItem).Inner;

                    DateTime target = chgItem.StartTime;
                    DateTime targetEnd = chgItem.EndTime;
                    int lane = orig.GetItemListLane(chgItem);
                    bool allday;

                    bool success = orig.TimeIsFree(innerItem, ref target, ref targetEnd, ref lane, null, action == DragAction.ChangeStart, action == DragAction.ChangeEnd, out allday);
                    if (!success)
                        anyConflict = false;
                }

                if (!anyConflict)
                    hasConflict = true;
            }
		}

        /// <summary>
        /// Performs arbitrary snapping between the given times.
        /// </summary>
        /// <param name="primaryTime">Exact snap time.</param>
        /// <param name="secondaryTime">Nearest calendar cell.</param>
        /// <returns>The time nearest to primaryTime that lies a whole number
        /// of SnapUnit and SnapUnitCount intervals away from secondaryTime.</returns>
        private DateTime SnapTimes(DateTime primaryTime, DateTime secondaryTime)
        {
            return RoundToNearestSnap(orig, primaryTime, secondaryTime);
        }

        /// <summary>
        /// Performs arbitrary snapping between the given times.
        /// </summary>
        /// <param name="primaryTime">Exact snap time.</param>
        /// <param name="secondaryTime">Nearest calendar cell.</param>
        /// <returns>The time nearest to primaryTime that lies a whole number
        /// of SnapUnit and SnapUnitCount intervals away from secondaryTime.</returns>
        internal static DateTime RoundToNearestSnap(Calendar orig, DateTime primaryTime, DateTime secondaryTime)
        {
            System.Globalization.Calendar cal = orig.CurrentCalendar();
            TimeUnit snapUnit = orig.ResourceViewSettings.SnapUnit;
            int snapUnitCount = orig.ResourceViewSettings.SnapUnitCount;
            // Month and Year have no fixed length, so snapSpan stays zero for them and the
            // branches below step through the calendar instead. For the other units SnapUnitCount
            // must be positive, since the tick modulo below throws DivideByZeroException on a zero
            // span.
            TimeSpan snapSpan = TimeSpan.Zero;

            switch (snapUnit)
            {
                case TimeUnit.Second:
                    snapSpan = TimeSpanFactory.FromSeconds(snapUnitCount);
                    break;
                case TimeUnit.Minute:
                    snapSpan = TimeSpanFactory.FromMinutes(snapUnitCount);
                    break;
                case TimeUnit.Hour:
                    snapSpan = TimeSpanFactory.FromHours(snapUnitCount);
                    break;
                case TimeUnit.Day:
                    snapSpan = TimeSpanFactory.FromDays(snapUnitCount);
                    break;
                case TimeUnit.Week:
                    snapSpan = TimeSpanFactory.FromDays(7 * snapUnitCount);
                    break;
                case TimeUnit.Month:
                    break;
                case TimeUnit.Year:
                    break;
            }

            if (primaryTime == secondaryTime)
                return primaryTime;
            else if (primaryTime > secondaryTime)
            {
                TimeSpan difference = primaryTime - secondaryTime;

                long leftSnapDist, rightSnapDist;
                if (snapUnit != TimeUnit.Month && snapUnit != TimeUnit.Year)
                {
                    // leftSnapDist is the largest whole multiple of snapSpan not exceeding the
                    // distance and rightSnapDist the next one. Example: a 15-minute span,
                    // secondaryTime 10:00 and primaryTime 10:20 give 15 and 30 minutes; 30-20=10
                    // is more than 20-15=5, so 10:15 is returned.
                    leftSnapDist = difference.Ticks - difference.Ticks % snapSpan.Ticks;
                    rightSnapDist = leftSnapDist + snapSpan.Ticks;
                }
                else
                {
                    DateTime left;
                    DateTime right = secondaryTime;
                    // Steps forward from secondaryTime by SnapUnitCount months or years until
                    // reaching primaryTime; left ends as the last step before it and right as the
                    // first at or after it.
                    do
                    {
                        left = right;
                        if (snapUnit == TimeUnit.Month)
                            right = cal.AddMonths(right, snapUnitCount);
                        else
                            right = cal.AddYears(right, snapUnitCount);
                    } while (right < primaryTime);

                    leftSnapDist = left.Ticks - secondaryTime.Ticks;
                    rightSnapDist = right.Ticks - secondaryTime.Ticks;
                }

                // Only a strictly closer left point wins, so a tie chooses the farther grid point.
                if (rightSnapDist - difference.Ticks > difference.Ticks - leftSnapDist)
                    return secondaryTime + new TimeSpan(leftSnapDist);
                else
                    return secondaryTime + new TimeSpan(rightSnapDist);
            }
            else
            {
                // Mirror image of the branch above, with distances measured backwards from
                // secondaryTime. Example: 15-minute span, secondaryTime 10:00, primaryTime 9:52:
                // the 8-minute difference gives 0 and 15; 15-8=7 is not more than 8-0=8, so 9:45
                // is returned.
                TimeSpan difference = secondaryTime - primaryTime;

                long leftSnapDist, rightSnapDist;
                if (snapUnit != TimeUnit.Month && snapUnit != TimeUnit.Year)
                {
                    leftSnapDist = difference.Ticks - difference.Ticks % snapSpan.Ticks;
                    rightSnapDist = leftSnapDist + snapSpan.Ticks;
                }
                else
                {
                    // Steps backwards until right is at or before primaryTime; left keeps the last
                    // step still after it, which is secondaryTime itself when one step suffices.
                    DateTime right = secondaryTime;
                    DateTime left = right;
                    while (right > primaryTime)
                    {
                        left = right;
                        if (snapUnit == TimeUnit.Month)
                            right = cal.AddMonths(right, -snapUnitCount);
                        else
                            right = cal.AddYears(right, -snapUnitCount);
                    }

                    leftSnapDist = secondaryTime.Ticks - left.Ticks;
                    rightSnapDist = secondaryTime.Ticks - right.Ticks;
                }

                if (rightSnapDist - difference.Ticks > difference.Ticks - leftSnapDist)
                    return secondaryTime - new TimeSpan(leftSnapDist);
                else
                    return secondaryTime - new TimeSpan(rightSnapDist);
            }
        }

        /// <summary>
        /// Calculates the nearest extreme of the given timeunit.
        /// </summary>
        private static DateTime SnapClosestHeader(Calendar cal, DateTime target, TimeUnit round)
        {
            #region Round 

            System.Globalization.Calendar calendar = cal.CurrentCalendar();
            DateTime start, finish;

            // Each case finds the unit boundary at or before target (start) and the next one
            // (finish) and returns the nearer, ties going to finish. Example: for Hour, 10:29
            // compares 10:00 with 11:00 and returns 10:00, while 10:30 is a tie and returns 11:00.
            switch (round)
            {
                case TimeUnit.Second:
                    // Integer division of ticks floors to the boundary; this case returns directly
                    // but applies the same comparison as the end of the method.
                    start = new DateTime((target.Ticks / TimeSpan.TicksPerSecond) * TimeSpan.TicksPerSecond);
                    finish = start + TimeSpanFactory.FromSeconds(1);

                    if (Math.Abs(target.Ticks - start.Ticks) <
                        Math.Abs(target.Ticks - finish.Ticks))
                        return start;
                    else
                        return finish;
 
                case TimeUnit.Minute:
                    start = new DateTime((target.Ticks / TimeSpan.TicksPerMinute) * TimeSpan.TicksPerMinute);
                    finish = start + TimeSpanFactory.FromMinutes(1);

                    break;

                case TimeUnit.Hour:
                    start = new DateTime((target.Ticks / TimeSpan.TicksPerHour) * TimeSpan.TicksPerHour);
                    finish = start + TimeSpanFactory.FromHours(1);
                    break;

                case TimeUnit.Day:
                    start = new DateTime((target.Ticks / TimeSpan.TicksPerDay) * TimeSpan.TicksPerDay);
                    finish = start + TimeSpanFactory.OneDay;
                    break;

                case TimeUnit.Week:
                    // Floors to midnight, then walks back one day at a time until the culture's
                    // first day of week, so start is at most six days earlier.
                    DayOfWeek firstDay = cal.CurrentDateTimeFormat().FirstDayOfWeek;
                    start = new DateTime((target.Ticks / TimeSpan.TicksPerDay) * TimeSpan.TicksPerDay);
                    while (start.DayOfWeek != firstDay)
                        start -= TimeSpanFactory.OneDay;
                    finish = start + TimeSpanFactory.OneWeek;
                    break;

                case TimeUnit.Month:
                    // Strips the day of month, then rebuilds day 1 from the calendar's own year
                    // and month so the start follows that calendar; finish is one calendar month
                    // later.
                    start = target.Date;
                    start -= TimeSpanFactory.FromDays((start.Day - 1));
                    start = calendar.ToDateTime(
                        calendar.GetYear(start),
                        calendar.GetMonth(start),
                        1,
                        0, 0, 0, 0);
                    finish = calendar.AddMonths(start, 1);
                    break;

                case TimeUnit.Year:

                    start = calendar.ToDateTime(
                        calendar.GetYear(target),
                        1,
                        1,
                        0, 0, 0, 0);
                    finish = calendar.ToDateTime(
                        calendar.GetYear(target) + 1,
                        1,
                        1,
                        0, 0, 0, 0);
                    break;

                // Units without a case leave the time unchanged.
                default:
                    return target;
            }

            if (Math.Abs(target.Ticks - start.Ticks) <
                Math.Abs(target.Ticks - finish.Ticks))
                return start;
            else
                return finish;

            #endregion
        }

        /// <summary>
        /// Snaps the given time to the nearest extreme of SnapUnit.
        /// </summary>
        private DateTime SnapClosestResource(DateTime target)
        {
            return SnapForCurrentView(orig, target);
        }
        
        /// <summary>
        /// Snaps the given time to the nearest extreme of SnapUnit.
        /// </summary>
        internal static DateTime SnapForCurrentView(Calendar orig, DateTime target)
        {
            // Outside the resource view the time passes through; inside it, rounding is to the
            // nearest boundary of one SnapUnit, regardless of SnapUnitCount.
            if (orig.CurrentView != CalendarView.ResourceView)
                return target;

            TimeUnit round = orig.ResourceViewSettings.SnapUnit;

            return SnapClosestHeader(orig, target, round);
        }

        /// <summary>
        /// Snaps the ExactDate to the nearest extreme.
        /// </summary>
        private DateTime SnapClosestList(DateTime target)
        {
            // Outside the list view the time passes through unchanged.
            if (orig.CurrentView != CalendarView.List)
                return target;

            TimeUnit snapUnit = orig.ListViewSettings.SnapUnit;

            return SnapClosestHeader(orig, target, snapUnit);
        }

        /// <summary>
        /// Snaps to SnapInterval.
        /// </summary>
        private DateTime SnapTimetable(DateTime target)
        {
            TimetableSettings settings = orig.TimetableSettings;

            if (settings.EnableSnapping != State.Enabled)
                return target;

            // The grid is anchored at midnight: the remainder of the time of day modulo
            // SnapInterval is removed or topped up, whichever is smaller, ties rounding up.
            // Example with 15 minutes: 10:07 has remainder 7, 7<8, giving 10:00; 10:08 has
            // remainder 8, 8<7 fails, giving 10:15. A zero SnapInterval makes the modulo throw.
            TimeSpan timeOfDay = target.TimeOfDay;
            long oddTicks = timeOfDay.Ticks;
            long snapTicks = settings.SnapInterval.Ticks;
            long closest = oddTicks % snapTicks;

            if (closest < (snapTicks - closest))
                target -= new TimeSpan(closest);
            else
                target += new TimeSpan(snapTicks - closest);

            return target;
        }

        /// <summary>
        /// Maps an end time to the last calendar day the interval touches, as used for
        /// DateIntervalEditionDenied. All-day ends with a time part are first pushed to the next
        /// midnight. An end with an hour or minute yields its own date; an end at midnight yields
        /// the previous day when that date is after the start date. Example: start Monday 9:00, end
        /// Tuesday 0:00 gives Monday; end Tuesday 10:00 gives Tuesday.
        /// </summary>
        private static DateTime CorrectEndTime(bool allDay, DateTime itemStart, DateTime target)
        {
            DateTime endres = target;
            if (allDay)
            {
                if (endres.Hour != 0 || endres.Minute != 0)
                    endres = target.Date + TimeSpanFactory.OneDay;
                else
                    endres = target.Date;
            }

            if (endres.Hour != 0 || endres.Minute != 0)
            {
                return endres.Date;
            }
            else
            {
                if (endres.Date > itemStart.Date)
                    return endres.Date - TimeSpanFactory.OneDay;
                else
                    return endres.Date;
            }        
        }

        /// <summary>
        /// Updates the time boundaries of the transformed items.
        /// </summary>
        public void UpdateDrag(HitTestArgs a)
        {
            // Each call after the first measures the pointer time ct against lastTime, the last
            // accepted position, so an update rejected for a conflict is retried from the same
            // base on the next call.
            if (action == DragAction.None)
                return;

            if (locked)
                return;

            if (items.Length == 0)
                return;

            // MinItemLength is in minutes and only limits resizing, not moving.
            TimeSpan minLength = TimeSpanFactory.FromMinutes(orig.MinItemLength);

            // synchronize transformation kind

            if (lastTime == DateTime.MinValue)
            {
                orig.Schedule.StartCompositeOperation();

                commands = new ChangeItemCommand[items.Length];
                for (int i = 0; i < items.Length; i++)
                {
                    Item it = items[i];
                    Item innerItem = it;
                    if (it is ProxyItem)
                        innerItem = (it as ProxyItem).Inner;

                    commands[i] = orig.Schedule.BeginChangeItem(innerItem);
                }
                
                bool disableEditorSnapping = false;
                if (orig.CurrentView == CalendarView.List)
                    disableEditorSnapping = !orig.ListViewSettings.RealEnableSnapping;

                if (orig.CurrentView == CalendarView.List && orig.ListViewSettings.RealEnableSnapping &&
                    disableEditorSnapping == false)
                {
                    lastTime = a.ExactDate;
                }
                else if (orig.CurrentView == CalendarView.Timetable && orig.TimetableSettings.EnableSnapping == State.Enabled && !a.AllDay)
                {
                    lastTime = SnapTimetable(a.ExactDate);
                }
                else
                {
                    lastTime = a.Date;
                }

                allDayEvent = a.AllDay;

                resource = a.Resource;
                path = a.ResourcePath;

                return;
            }

            // update handling

            if (a.Mouse == mouseStart && !removeFromParent)
                return;

            // The previous resource and path detect a move across resources; they are refreshed
            // only when resources are checked, so otherwise resourceChanged stays false.
            Resource prevResource = resource;
            ResourceCollection2 prevPath = path;

            if (checkResources)
            {
                resource = a.Resource;
                path = a.ResourcePath;
            }

            // ct starts as the cell date; the view-specific blocks below replace or adjust it.
            DateTime ct = a.Date;

            bool disableDragSnapping = false;
            if (orig.CurrentView == CalendarView.List)
                disableDragSnapping = !orig.ListViewSettings.RealEnableSnapping;

            if (orig.CurrentView == CalendarView.List && orig.ListViewSettings.RealEnableSnapping && 
                disableDragSnapping == false)
            {
                ct = a.ExactDate;
            }

            bool listItemHasFreeDrag = false;

            if (orig.CurrentView == CalendarView.List)
                listItemHasFreeDrag = orig.ListViewSettings.FreeDrag == State.Enabled;

            bool listLaneChanged = false;
            // With free drag in the list view, a moved item takes the pointer's list lane directly
            // in its context, which counts as a change even when the time is unchanged.
            if (orig.CurrentView == CalendarView.List && listItemHasFreeDrag == true)
            {
                if (action == DragAction.Cut || action == DragAction.Copy)
                {
                    foreach (var item in items)
                    {
                        var settings = orig.Context(item);

                        if (settings.ListLane != a.ListLane)
                        {
                            settings.ListLane = a.ListLane;
                            listLaneChanged = true;
                        }
                    }
                }

                orig.SnapItemToCurrentLane(items);
            }

            // Timetable moves shift by the snapped pointer delta, then correct ct so the first
            // item's new start lands on the grid. Example with 15 minutes: lastTime 10:00, item
            // start 10:05, pointer 10:15 gives itemTime 10:20, snapped to 10:15, so ct becomes
            // 10:10 and the item moves 10 minutes to 10:15.
            if (orig.CurrentView == CalendarView.Timetable && orig.TimetableSettings.EnableSnapping == State.Enabled && !a.AllDay)
            {
                if (action == DragAction.ChangeStart || action == DragAction.ChangeEnd)
                {
                    ct = SnapTimetable(a.ExactDate);
                }
                else
                {
                    // lastTime => preserve change

                    DateTime dt = SnapTimetable(a.ExactDate);
                    DateTime itemTime = items[0].StartTime + (dt - lastTime);
                    DateTime snapCorrection = SnapTimetable(itemTime);
                    ct = dt;
                    ct += snapCorrection - itemTime;
                }
            }

            // The same start-on-grid correction for the list view, working from the unsnapped
            // ExactDate chosen above.
            if (orig.CurrentView == CalendarView.List && orig.ListViewSettings.RealEnableSnapping) 
            {
                if (action == DragAction.ChangeStart || action == DragAction.ChangeEnd)
                {
                    ct = SnapClosestList(ct);
                }
                else
                {
                    // lastTime => preserve change

                    DateTime itemTime = items[0].StartTime + (ct - lastTime);
                    DateTime snapCorrection = SnapClosestList(itemTime);
                    ct += snapCorrection - itemTime;
                }
            }
            else if (orig.CurrentView == CalendarView.ResourceView)
            {
                // offset is the view's cell offset as a span of the bottom timeline unit; both
                // branches add it to ct.
                TimeSpan offset = TimelineHelper.GetScaledUnitSpan(orig.ResourceViewSettings.BottomTimelineSettings.Unit, orig.ResourceViewSettings.CellOffset);

                // With one snap unit, times round to the nearest unit boundary before the offset
                // is added; with more, the offset is added first and times snap to a grid of
                // SnapUnitCount units anchored at the first item's current start, or its end for
                // an end resize.
                if (orig.ResourceViewSettings.SnapUnitCount == 1)
                {
                    if (action == DragAction.ChangeStart || action == DragAction.ChangeEnd)
                    {
                        ct = SnapClosestResource(ct);
                    }
                    else
                    {
                        // lastTime => preserve change

                        DateTime itemTime = items[0].StartTime + (ct - lastTime);
                        DateTime snapCorrection = SnapClosestResource(itemTime);
                        ct += snapCorrection - itemTime;
                    }

                    ct += offset;
                }
                else
                {
                    ct += offset;

                    if (action == DragAction.ChangeStart)
                        ct = SnapTimes(ct, items[0].StartTime);
                    else if (action == DragAction.ChangeEnd)
                        ct = SnapTimes(ct, items[0].EndTime);
                    else
                    {
                        // Anchoring SnapTimes at the item's own start rounds the move delta to a
                        // whole number of snap spans.
                        DateTime itemTime = items[0].StartTime + (ct - lastTime);
                        DateTime snapCorrection = SnapTimes(itemTime, items[0].StartTime);
                        ct += snapCorrection - itemTime;
                    }
                }
            }

            // diff is the shift since the last accepted position.
            TimeSpan diff = ct - lastTime;
            bool resourceChanged = false;
            if (checkResources)
            {
                if (prevResource != resource)
                    resourceChanged = true;
                // The resource is compared by reference, the path with object.Equals.
                if (!object.Equals(path, prevPath))
                    resourceChanged = true;
            }

            bool aldayChanged = false;
            if (allDayEvent != a.AllDay)
                aldayChanged = true;

            // For resizes, orOffset is a length computed from the primary item and reused for
            // every item. For ChangeEnd the end is ct plus duration (one day on the all-day area),
            // held at or after the primary item's start, one day past it for all-day items.
            // Example: start 9:00, ct 11:00, duration 30 minutes gives end 11:30 and orOffset
            // 2:30.
            TimeSpan orOffset = TimeSpan.Zero;
            if (action == DragAction.ChangeEnd)
            {
                TimeSpan od = duration;
                if (a.AllDay) od = TimeSpanFactory.OneDay;

                DateTime origEnd = item.StartTime;
                DateTime targetEnd = ct + od;
                if (targetEnd <= origEnd)
                {
                    targetEnd = origEnd;
                    if (item.AllDayEvent)
                        targetEnd += TimeSpanFactory.OneDay;
                }

                orOffset = targetEnd - item.StartTime;
            } 
            else if (action == DragAction.ChangeStart)
            {
                // For ChangeStart the start is ct held at or before the primary item's end, one
                // day before it for all-day items; orOffset is the distance back from the end.
                DateTime startTime = ct;
                DateTime endOfItem = item.EndTime;
                if (startTime >= endOfItem)
                {
                    startTime = endOfItem;
                    if (item.AllDayEvent)
                        startTime -= TimeSpanFactory.OneDay;
                }
                
                orOffset = item.EndTime - startTime;
            }

            // Recomputes only when something the pointer controls differs; new intervals are
            // gathered for all items first and written only after every item has been checked.
            if (diff.Ticks != 0 || resourceChanged || aldayChanged || listLaneChanged)
            {
                Dictionary<Item, DateTime> changeStart = new Dictionary<Item, DateTime>();
                Dictionary<Item, DateTime> changeEnd = new Dictionary<Item, DateTime>();
                Dictionary<Item, bool> newAllDayEvents = new Dictionary<Item, bool>();

                bool editDenied = false;
                bool noConflict = true;

                foreach (Item item in items)
                {
                    DateTime newBegin = item.StartTime;
                    DateTime newEnd = item.EndTime;
                    switch (action)
                    {
                        case DragAction.Cut:
                        case DragAction.Copy:
                            // Crossing from the all-day area to the timed area places the item at
                            // ct with duration, an all-day item shorter than a day keeping its
                            // original length; crossing the other way makes it a one-day all-day
                            // item. These flag changes are written to the item immediately, before
                            // the conflict check.
                            if (allDayEvent && !a.AllDay)
                            {
                                DateTime itemTime = changeTime[item];
                                TimeSpan itemDuration = endContext[item] - itemTime;
                                
                                newBegin = ct;
                                newEnd = ct + duration;

                                if (item.AllDayEvent)
                                {
                                    item.AllDayEvent = false;

                                    if (itemDuration < TimeSpanFactory.OneDay)
                                        newEnd = ct + itemDuration;
                                }
                            }
                            else if (!allDayEvent && a.AllDay)
                            {
                                newBegin = ct;
                                newEnd = ct + TimeSpanFactory.OneDay;

                                if (!item.AllDayEvent)
                                    item.AllDayEvent = true;
                            }
                            else
                            {
                                newBegin = item.StartTime + diff;
                                newEnd = item.EndTime + diff;
                            }

                            break;

                        case DragAction.ChangeEnd:
                            newEnd = item.StartTime + orOffset;

                            // An end with an hour or minute clears the all-day flag of a resized
                            // all-day item.
                            if (newEnd.Hour != 0 || newEnd.Minute != 0)
                            {
                                if (item.AllDayEvent)
                                    item.AllDayEvent = false;
                            }

                            break;

                        case DragAction.ChangeStart:
                            newBegin = item.EndTime - orOffset;
                            break;
                    }

                    // Resizes never shrink below the minimum length: ChangeEnd pushes the end out,
                    // ChangeStart pulls the start back.
                    if (action == DragAction.ChangeEnd)
                    {
                        if (newEnd - newBegin < minLength)
                            newEnd = newBegin + minLength;
                    }
                    else
                        if (action == DragAction.ChangeStart && newEnd - newBegin < minLength)
                            newBegin = newEnd - minLength;

                    // After the first denied interval the remaining items are not tested;
                    // CorrectEndTime makes an end at midnight count as the previous day.
                    if (!editDenied)
                    {
                        DateTime correctedEnd = CorrectEndTime(item.AllDayEvent, newBegin, newEnd);

                        if (orig.DateIntervalEditionDenied(newBegin, correctedEnd))
                            editDenied = true;
                    }

                    int lane = orig.Context(item).ListLane;

                    // Target resources come from the full path if one was hit, else from the
                    // single resource, else none.
                    Resource[] res = null;
                    if (path != null)
                        res = path.Resources;
                    else if (resource != null)
                        res = new Resource[] { resource };

                    Item innerItem = item;
                    if (item is ProxyItem)
                        innerItem = (item as ProxyItem).Inner;

                    bool success = true;
                    // TimeIsFree may adjust begin, end and lane through its ref arguments. Any
                    // success sets removeFromParent, which later lets Complete rewrite the items
                    // and commit the commands.
                    if (!orig.TimeIsFree(innerItem, ref newBegin, ref newEnd, ref lane, res, action == DragAction.ChangeStart, action == DragAction.ChangeEnd, out bool nad))
                    {
                        success = false;
                    }
                    else
                    {
                        removeFromParent = true;
                    }

                    // Cancel and Complete set stop; if either has run by this point the pass ends
                    // without writing anything.
                    if (stop)
                        return;

                    noConflict = success && noConflict;

                    changeStart[item] = newBegin;
                    changeEnd[item] = newEnd;
                    newAllDayEvents[item] = nad;
                }

                hasConflict = false;

                if (editDenied || !noConflict)
                    hasConflict = true;

                // DragItemsOnDisabledAreas lets conflicting intervals be shown anyway, while
                // hasConflict still makes Complete cancel.
                if (!hasConflict || orig.DragItemsOnDisabledAreas)
                {
                    foreach (Item item in items)
                    {
                         item.StartTime = changeStart[item];
                         item.EndTime = changeEnd[item];

                        // Resources are reassigned only when resources are checked and TimeIsFree
                        // set its out flag for the item.
                        if (checkResources && newAllDayEvents[item])
                        {
                            if (path != null)
                            {
                                orig.AssignResourcePath(item, path, true);
                            }
                            else if (resource != null)
                            {
                                orig.AssignResource(item, resource, true);
                            }
                        }
                    }

                    orig.Invalidate();

                    hasChanged = true;
                    // lastTime advances only when changes are applied, so the next delta is
                    // measured from the position on screen.
                    lastTime = ct;

                    allDayEvent = a.AllDay;
                }
            }

            // A lane change needs a repaint even when the time update was rejected.
            if (listLaneChanged)
            {
                orig.Invalidate();
            }
        }

        /// <summary>
        /// Cancels any item transformation performed through mouse dragging.
        /// </summary>
        public void Cancel()
		{
            // stop also halts an UpdateDrag pass still in progress.
            stop = true;

            // A None operation never opened a composite operation, so there is nothing to undo.
            if (action == DragAction.None)
                return;

            // When constraints holds (the remove-on-cancel option), the items are taken out of the
            // hidden items, the schedule and the selection instead of being restored.
            if (constraints)
            {
                // remove the item
                foreach (Item item in items)
                {
                    if (orig.Schedule.HiddenItems.Contains(item))
                        orig.Schedule.HiddenItems.Remove(item);

                    if (orig.Schedule.Items.Contains(item))
                        orig.Schedule.Items.Remove(item);
                }

                foreach (Item item in items)
                {
                    if (orig.ItemSelection.Contains(item))
                        orig.ItemSelection.Remove(item);
                }
            }
            else
            {
                foreach (Item item in items)
                {
                    // Restores the constructor's snapshot, copying the saved lane state back into
                    // the live context; an item that began as an occurrence has its exception
                    // removed from its recurrence.
                    item.StartTime = changeTime[item];
                    item.EndTime = endContext[item];
                    item.AllDayEvent = allDay[item];

                    if (checkResources)
                    {
                        item.Contacts.Clear();
                        foreach (Contact contact in origContacts[item])
                            item.Contacts.Add(contact);

                        item.Resources.Clear();
                        foreach (Resource resource in origResources[item])
                            item.Resources.Add(resource);

                        item.Location = origLocation[item];
                        item.Task = origTask[item];

                    }

                    orig.Context(item).CopyFrom(origLaneStates[item]);

                    if (oldRecurrenceStates[item] == RecurrenceState.Occurrence)
                        item.Recurrence.RemoveException(item);
                }
            }

            // Runs only if some drag step found a free slot or hiding is on, the same cases in
            // which Complete would rewrite the items.
            if (removeFromParent)
            {
                foreach (Item item in items)
                {
                    Item innerItem = item;
                    if (item is ProxyItem)
                        innerItem = (item as ProxyItem).Inner;

                    orig.ReplaceResourceCollections(innerItem);
                }
            }

            // commands is non-null only after UpdateDrag's first call opened the composite
            // operation.
            if (commands != null)
                orig.Schedule.CancelCompositeOperation();

            // Canceled is raised before the final repaint; it is also raised when Complete falls
            // back to Cancel.
            if (Canceled != null)
                Canceled(this, EventArgs.Empty);

            orig.Invalidate();
        }

        /// <summary>
        /// Completes any item transformation performed through mouse dragging.
        /// </summary>
        public void Complete(Point p)
        {
            // A remaining conflict rolls the whole operation back through Cancel, which raises
            // Canceled instead of Completed.
            stop = true;

            if (hasConflict)
            {
                Cancel();
                return;
            }

            // push the changes of proxy items to their inner items

            foreach (Item item in items)
            {
                // Proxy items carry the drag changes; they are pushed to the inner items first
                // because the steps below work on the inner items.
                if (item is ProxyItem)
                    (item as ProxyItem).PushChangesToInner(orig);
            }

            if (deleteEmpty)
            {
                foreach (Item item in items)
                {
                    if (orig.Schedule.HiddenItems.Contains(item))
                        orig.Schedule.HiddenItems.Remove(item);

                    if (orig.ItemSelection.Contains(item))
                        orig.ItemSelection.Remove(item);
                }
            }

            // A release within 4 pixels (horizontal plus vertical distance) with no applied change
            // is a click; for a move or a disabled drag it starts text editing at the release
            // point when in-place editing is allowed.
            if (select && !hasChanged &&
                (Math.Abs(mouseStart.X - p.X) + Math.Abs(mouseStart.Y - p.Y) <= 4))
            {
                if (action == DragAction.Cut || action == DragAction.None)
                {
                    if (orig.AllowInplaceEdit)
                        orig.EditItemText(p);
                }
            }

            if (removeFromParent)
            {
                // start and finish become the earliest start and latest end over all items, the
                // range later passed to AdjustResourceBands.
                DateTime start = DateTime.MaxValue, finish = DateTime.MinValue;
                foreach (Item item in items)
                {
                    if (start > item.StartTime)
                        start = item.StartTime;
                    if (finish < item.EndTime)
                        finish = item.EndTime;
                }

                orig.BeginSchedulerUpdate();
                foreach (Item item in items)
                {
                    DateTime s = changeTime[item];
                    DateTime f = endContext[item];

                    // The original contacts, resources, location and task are merged into one
                    // collection for ReplaceItem; when resources are not checked it stays empty.
                    ResourceCollection resources = new ResourceCollection();
                    if (checkResources)
                    {
                        foreach (Contact contact in origContacts[item])
                            resources.Add(contact);
                        foreach (Resource resource in origResources[item])
                            resources.Add(resource);
                        Location loc = origLocation[item];
                        if (loc != null)
                            resources.Add(loc);
                        Task tsk = origTask[item];
                        if (tsk != null)
                            resources.Add(tsk);
                    }

                    Item innerItem = item;
                    if (item is ProxyItem)
                        innerItem = (item as ProxyItem).Inner;

                    // ReplaceItem receives the pre-drag interval s and f while the item already
                    // holds its new times.
                    orig.ReplaceItem(innerItem, s, f, resources, action == DragAction.ChangeStart, action == DragAction.ChangeEnd);

                    orig.AdjustResourceBands(start, finish);

                    if (orig.CurrentView == CalendarView.List)
                    {
                        // In the list view, a lane that differs from the saved lane state is
                        // reassigned with the old lane.
                        int oldLane = origLaneStates[item].ListLane;
                        int newLane = orig.Context(item).ListLane;
                        if (oldLane != newLane)
                            orig.ReassignListLane(innerItem, oldLane);
                    }

                    if (hide)
                    {
                        orig.DeleteEmptyContainer(innerItem);
                    }

                    orig.EarlyColorEvalReset();
                }
                orig.EndSchedulerUpdate();

                if (recurrenceEditingMode)
                {
                    // The dictionary serves as a set, so each recurrence series has its start
                    // moved once, by the first exception item found in it, using that item's
                    // original start.
                    Dictionary<Recurrence, Recurrence> editedSeries = new Dictionary<Recurrence, Recurrence>();
                    foreach (Item item in items)
                    {
                        if (item.RecurrenceState == RecurrenceState.Exception &&
                            !editedSeries.ContainsKey(item.Recurrence))
                        {
                            item.Recurrence.MoveSeriesStart(item, changeTime[item]);
                            editedSeries.Add(item.Recurrence, null);
                        }
                    }
                }

                // item here is the primary item given to the constructor.
                if (orig.StartEditAfterModify)
                    orig.StartInplaceEdit(item);
            }

            if (commands != null)
            {
                // Commands are executed and the composite committed only if the items were
                // rewritten; otherwise the composite operation is cancelled.
                if (removeFromParent)
                {
                    foreach (ChangeItemCommand command in commands)
                        orig.Schedule.ExecuteCommand(command);

                    orig.Schedule.CommitCompositeOperation();
                }
                else
                {
                    orig.Schedule.CancelCompositeOperation();
                }
            }

            if (Completed != null)
                Completed(this, EventArgs.Empty);
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        public void Draw(IxvoTran.Drawing.IGraphics g)
		{}

        /// <summary>
        /// Specifies whether the view needs to be refreshed every some time when items are moved.
        /// </summary>
        public bool RequiresRedraw
        {
            get { return orig.ItemModificationStyle != ItemModificationStyle.Transparent; }
        }

        /// <summary>
        /// Gets the cursor to be displayed during the operation.
        /// </summary>
        public Cursor Cursor
        {
            get
            {
                // Blocked operations show the no-drag cursor; resizes pick horizontal or vertical
                // resize from the root orientation.
                if (locked)
                    return orig.ItemNoDragCursor;

                if (hasConflict)
                    return orig.ItemNoDragCursor;

                if (action == DragAction.ChangeStart || action == DragAction.ChangeEnd)
                {
                    if (orig.Root.Orientation == Orientation.Horizontal)
                        return orig.ItemHResizeCursor;
                    else
                        return orig.ItemVResizeCursor;
                }
                    
                return orig.ItemDragCursor;
            }
        }

        /// <summary>
        /// Specifies the operation type: move or resize.
        /// </summary>
        public DragAction Action
        {
            get { return action; }
        }

        /// <summary>
        /// Occurs after an editing operation has been canceled.
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// Occurs after an editing operation has been completed.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Set once any drag step finds a free interval, or from the start when hiding; it gates
        /// the rewrite in Complete and the resource-collection reset in Cancel.
        /// </summary>
        private bool removeFromParent;
        private Calendar orig;

        /// <summary>
        /// The primary item, which resize offsets and the in-place edit after modify are based on;
        /// items holds every item being changed.
        /// </summary>
        private Item item;
        private Item[] items;
        /// <summary>
        /// One change command per item, created on the first UpdateDrag call and null until then.
        /// </summary>
        private ChangeItemCommand[] commands;
        /// <summary>
        /// Original start times keyed by item; endContext holds the original end times.
        /// </summary>
        private Dictionary<Item, DateTime> changeTime;
        private Dictionary<Item, DateTime> endContext;
        private Dictionary<Item, bool> allDay;
        private Dictionary<Item, ContactCollection> origContacts;
        private Dictionary<Item, ResourceCollection> origResources;
        private Dictionary<Item, Location> origLocation;
        private Dictionary<Item, Task> origTask;

        private Dictionary<Item, LaneState> origLaneStates;
        private Dictionary<Item, RecurrenceState> oldRecurrenceStates;
        private DragAction action;
        /// <summary>
        /// Pointer time of the last accepted update; DateTime.MinValue until the first UpdateDrag
        /// call.
        /// </summary>
        private DateTime lastTime;
        /// <summary>
        /// Whether the pointer was over the all-day area at the last accepted update.
        /// </summary>
        private bool allDayEvent;
        private bool hasChanged;
        /// <summary>
        /// Set when an interval is blocked by a conflict or a denied date range; it makes Complete
        /// cancel and the cursor show no-drag.
        /// </summary>
        private bool hasConflict;
        private Point mouseStart;


        /// <summary>
        /// Length used when a moved all-day item enters the timed area and when computing the
        /// end-resize target.
        /// </summary>
        TimeSpan duration;
        bool deleteEmpty;
        bool hide;
        bool select;
        /// <summary>
        /// The orRemoveOnCancel option: Cancel deletes the items instead of restoring them.
        /// </summary>
        bool constraints;
        bool checkResources;
        bool locked;
        /// <summary>
        /// Set by Cancel and Complete to end the operation.
        /// </summary>
        bool stop;
        bool recurrenceEditingMode;
        /// <summary>
        /// Resource and path under the pointer, set on the first UpdateDrag and afterwards only
        /// when checkResources is on.
        /// </summary>
        Resource resource;
        ResourceCollection2 path;

    }
}
