/*
 * Fills each day column of the timetable with two item sets: all-day header items for the calendar
 * day, and timed items for the window between the configured start and end times. For each column
 * it queries the schedule twice, once per range, going through the active group filter when one is
 * set. It adds hidden and filtered-out items to InvisibleItems and expands the recurrences of
 * those, then sorts and clips what remains for the column. Along the way it updates the shared
 * currentIndex, hasHeaderItems and hasItems fields, which carry across columns and are not reset
 * here.
 */
using System;
using System.Linq;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.WebForms;

namespace Converters
{
    internal partial class TimetableRenderer : TimetableRendererBase
    {
        #region Instance Management

        private void BuildDays()
        {
            DateTime rangeStart, rangeEnd;
            ItemCollection<Item> firstItems, secondItems;
            ItemCollection<Item> allDayItems;

            for (var i = 0; i < columns.Count; i++)
            {
                // The header query covers the calendar day, from the column's date to the same
                // time on the next day.
                rangeStart = columns[i].Date;
                rangeEnd = AddDays(columns[i].Date, 1);
                allDayItems = Calendar.Schedule.GetAllItems(rangeStart, rangeEnd);

                //Filter Display
                if (Calendar.RealFilterType != GroupType.None)
                    firstItems = GetItemsByStart(GetFilteredItems(rangeStart, rangeEnd));
                else
                    firstItems = GetItemsByStart(allDayItems);

                // With day headers disabled, every start-ordered item is marked hidden, so all of
                // them are added to InvisibleItems next.
                if (settings.ShowDayHeader == State.Disabled)
                {    
                    for (int j = 0, k = firstItems.Count; j < k; j++) 
                        firstItems[j].Visible = false;
                }

                InvisibleItems.AddAllFromList(firstItems.Where(item => !item.Visible).ToList());
                // Items that the unfiltered query returns but the filtered one lacks are also
                // treated as invisible.
                InvisibleItems.AddAllFromList(GetItemsByStart(allDayItems).Where(item => !firstItems.Contains(item)).ToList());

                // InvisibleItems is not cleared in this method, so entries added for earlier
                // columns are visited again on every pass.
                foreach (Item j in InvisibleItems)
                {
                    if (j.Recurrence != null)
                        PopulateOccurencesForRecurringItem(j);
                }

                // Without a license, the first 20 visible items are kept in order and every hidden
                // item follows them. For example, 25 visible and 3 hidden items give 23.
                if (!Calendar.IsLicensed)
                {
                    var restricttedItems = new ItemCollection<Item>();
                    restricttedItems.AddAllFromList((from j in firstItems where j.Visible == true select j).Take(20).ToList());
                    restricttedItems.AddAllFromList((from j in firstItems where j.Visible == false select j).ToList());
                    firstItems = restricttedItems;
                }

                // All-day items for this column are ordered by whole-day span, longest first, then
                // by earlier start, later end and Id, and each is clipped to the day.
                columns[i].HeaderItems = (from Item item in firstItems
                                          let startTime = item.StartTime
                                          let endTime = item.EndTime
                                          where dtClip.IsAllDayItem(item, columns[i])
                                          orderby (endTime - startTime).Days descending, startTime, endTime descending, item.Id
                                          select dtClip.ClipItemForDay(item, columns[i])).ToList();
                // currentIndex keeps the largest header count across columns, capped at
                // MaxAllDayItems. For example, counts 2, 5 and 3 with a cap of 4 leave 4.
                if (columns[i].HeaderItems.Count > currentIndex)
                    currentIndex = columns[i].HeaderItems.Count;

                //NumAllDayItemsLimited
                if (currentIndex > settings.MaxAllDayItems)
                    currentIndex = settings.MaxAllDayItems;

                //We must show the header in order the editor to work (the day header editor) see defaultSettings for timetable
                if (!hasHeaderItems)
                    if (columns[i].HeaderItems != null && columns[i].HeaderItems.Where(j => j.Item.Visible == true).ToList().Count > 0)
                        hasHeaderItems = true;
                // The timed window is the column date combined with the configured start time and
                // real end time.
                columns[i].StartTime = GetDateTimeFromTime(columns[i].Date, settings.StartTime);
                columns[i].EndTime = GetDateTimeFromTime(columns[i].Date, settings.RealEndTime);
                DateTime timetableStart = columns[i].StartTime, timetableEnd = columns[i].EndTime;
                // The end is stretched so that cellCount cells of CellTime fit. For example, a
                // start of 08:00 with 10 cells of 2 hours moves a 17:00 end to 04:00 the next day,
                // which is within the one-day limit below.
                if (timetableStart.Ticks + cellCount * settings.CellTime.Ticks > timetableEnd.Ticks)//just bugfix for big cell times
                    timetableEnd = new DateTime(timetableStart.Ticks + cellCount * settings.CellTime.Ticks);

                //If the time span is longer than one day, Item query takes too long
                //setting a limit here..
                if (timetableEnd.Ticks - timetableStart.Ticks > TimeSpan.TicksPerDay)
                {
                    timetableEnd = new DateTime(timetableStart.Ticks + TimeSpan.TicksPerDay);
                }

                //We must extend selection to the ending from timetable settings
                allDayItems = Calendar.Schedule.GetAllItems(timetableStart, timetableEnd);

                // This is the same filtering as in the header pass, but over the timed window and
                // ordered by end.
                if (Calendar.RealFilterType != GroupType.None)
                    secondItems = GetItemsByEnd(GetFilteredItems(timetableStart, timetableEnd));
                else
                    secondItems = GetItemsByEnd(allDayItems);

                InvisibleItems.AddAllFromList(secondItems.Where(item => !item.Visible).ToList());
                InvisibleItems.AddAllFromList(GetItemsByEnd(allDayItems).Where(item => !secondItems.Contains(item)).ToList());
                foreach (Item j in InvisibleItems)
                {
                    if (j.Recurrence != null)
                        PopulateOccurencesForRecurringItem(j);
                }

                if (!Calendar.IsLicensed)
                {
                    var restricttedItems = new ItemCollection<Item>();
                    restricttedItems.AddAllFromList((from j in secondItems where j.Visible == true select j).Take(20).ToList());
                    restricttedItems.AddAllFromList((from j in secondItems where j.Visible == false select j).ToList());
                    secondItems = restricttedItems;
                }

                // Timed items are ordered by the minutes from their visible start, clamped to the
                // column start, to their end, longest first, then by that start and Id. For
                // example, an item from 06:00 to 10:00 in a column starting at 08:00 counts as 120
                // minutes.
                columns[i].Items = ArrangeCellsSeparately((from Item item in secondItems
                                                           let startTime = item.StartTime
                                                           let endTime = item.EndTime
                                                           let dayStart = startTime < columns[i].StartTime ? columns[i].StartTime : startTime
                                                           where dtClip.IsTimedItem(item, columns[i])
                                                           orderby (int)(endTime - dayStart).TotalMinutes descending, dayStart, item.Id
                                                           select dtClip.ClipItemForDay(item, columns[i])).ToList());

                // hasItems only ever changes to true, so one column with timed items is enough to
                // set it.
                if (!hasItems)
                    if (columns[i].Items != null && columns[i].Items.Count > 0)
                        hasItems = true;

            }
        }
        #endregion
    }
}
