/*
 * Decides which calendar days an item covers and whether it shows in a given group and date range.
 * GetEndDay trims an end that falls exactly on midnight back to the previous day, and Overlaps
 * uses that result. GetGroupVisibility filters by range and by group membership, then picks the
 * display mode.
 */
using System;

using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

internal sealed class ItemDates
{
	private ItemDates()
	{
	}

	public static bool Overlaps(DateTime start, DateTime end, Item item)
	{
		DateTime itemStart = item.StartTime.Date;
		DateTime itemEnd = GetEffectiveEnd(item);
		// Both sides are compared as whole dates, so any shared day counts as an overlap.
		return itemStart <= end.Date && start.Date <= itemEnd;
	}

	public static DateTime GetEffectiveEnd(Item item)
	{
		return GetEndDay(item.AllDayEvent, item.StartTime, item.EndTime);
	}

	/// <summary>
	/// Only Hour and Minute are checked, so seconds are ignored. A timed item from day 1 10:00 to
	/// day 3 00:00 yields day 2, and one ending at day 3 00:30 yields day 3. An all-day item ending
	/// at day 2 15:00 is first rounded up to day 3 00:00, which then yields day 2.
	/// </summary>
	public static DateTime GetEndDay(bool allDay, DateTime start, DateTime end)
	{
		// subhour items with end times before midnight and start
		// date before current date are visible for current date only
		var effectiveEnd = end;
		if (allDay)
		{
			if (effectiveEnd.Hour != 0 || effectiveEnd.Minute != 0)
				effectiveEnd = end.Date + TimeSpanFactory.OneDay;
			else
				effectiveEnd = end.Date;
		}

		if (effectiveEnd.Hour != 0 || effectiveEnd.Minute != 0)
			return effectiveEnd.Date;
		else if (effectiveEnd.Date > start.Date)
			return effectiveEnd.Date - TimeSpanFactory.OneDay;
		else
			return effectiveEnd.Date;
	}

	public static ScaleMode GetGroupVisibility(Item item, GroupType groupType, DateTime date, DateTime endOfTheMonth, Resource groupId)
	{
		return GetGroupVisibility(item, DateTime.MinValue, DateTime.MinValue, groupType, date, endOfTheMonth, groupId);
	}

	public static ScaleMode GetGroupVisibility(Item item, DateTime start, DateTime end, GroupType groupType, DateTime date, DateTime endOfTheMonth, Resource groupId)
	{
		DateTime itemStart = item.StartTime;
		// DateTime.MinValue means "no override": the item's own start or end is used.
		if (start != DateTime.MinValue)
			itemStart = start;

		DateTime itemEnd = item.EndTime;
		if (end != DateTime.MinValue)
			itemEnd = end;

		// Items ending before date, or starting at or after endOfTheMonth, fall outside the range.
		if (itemEnd < date || endOfTheMonth <= itemStart)
			return ScaleMode.None;

		bool include = true;
		// A null groupId applies no group filter. Group types not listed in the switch also leave
		// include true.
		if (groupId != null)
		{

			switch (groupType)
			{
				case GroupType.GroupByContacts:
					include = item.Contacts.Contains(groupId as Contact);
					break;
				case GroupType.GroupByResources:
					include = item.Resources.Contains(groupId);
					break;
				case GroupType.GroupByLocations:
					include = (item.Location == groupId);
					break;
				case GroupType.GroupByTasks:
					include = (item.Task == groupId);
					break;
			}
		}

		if (!include)
			return ScaleMode.None;

		// A timed item lasting 9:00 to 17:00 (8 hours) gives SameTime. One lasting exactly 24
		// hours or more gives AllDayOnly.
		if (item.AllDayEvent)
			return ScaleMode.AllDayOnly;
		else
			return ((itemEnd - itemStart).TotalDays < 1) ? ScaleMode.SameTime : ScaleMode.AllDayOnly;
	}
}
