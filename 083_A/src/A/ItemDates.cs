using System;
using System.Linq;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace A
{
	internal sealed class ItemDates
	{
		private ItemDates()
		{
		}

		public static bool I(DateTime start, DateTime end, Item item)
		{
			DateTime firstDay = item.StartTime.Date;
			DateTime lastDay = ItemDates.J(item);
			if (firstDay <= end.Date)
			{
				return start.Date <= lastDay;
			}
			return false;
		}

		public static DateTime J(Item item)
		{
			return ItemDates.J(item.AllDayEvent, item.StartTime, item.EndTime);
		}

		/// <summary>
		/// A midnight end is exclusive. For example, 9 Mar 10:00 to 10 Mar 00:00 gives 9 Mar, while
		/// 9 Mar 10:00 to 10 Mar 00:15 gives 10 Mar. Only the hour and minute are checked, so an
		/// end a few seconds past midnight still counts as midnight.
		/// </summary>
		public static DateTime J(bool allDayEvent, DateTime itemStart, DateTime itemEnd)
		{
			DateTime dateTime = itemEnd;
			if (allDayEvent)
			{
				// An all-day end past midnight is rounded up to the next midnight, which the check
				// below then treats as exclusive.
				if (dateTime.Hour != 0 || dateTime.Minute != 0)
				{
					dateTime = dateTime.Date + TimeSpanFactory.OneDay;
				}
				else
				{
					dateTime = dateTime.Date;
				}
			}
			if (dateTime.Hour != 0 || dateTime.Minute != 0)
			{
				return dateTime.Date;
			}
			if (dateTime.Date > itemStart.Date)
			{
				return dateTime.Date - TimeSpanFactory.OneDay;
			}
			return dateTime.Date;
		}

		public static USJ V(Item item, GroupType type, DateTime rangeStart, DateTime rangeEnd, Resource compare)
		{
			return ItemDates.V(item, DateTime.MinValue, DateTime.MinValue, type, rangeStart, rangeEnd, compare);
		}

		public static USJ V(Item item, DateTime customStart, DateTime customEnd, GroupType type, DateTime rangeStart, DateTime rangeEnd, Resource compare)
		{
			DateTime startTime = item.StartTime;
			// DateTime.MinValue means "no override", so the item's own start or end time is used
			// instead.
			if (customStart != DateTime.MinValue)
			{
				startTime = customStart;
			}
			DateTime endTime = item.EndTime;
			if (customEnd != DateTime.MinValue)
			{
				endTime = customEnd;
			}
			// An item ending exactly at rangeStart still counts, but one starting exactly at
			// rangeEnd does not.
			if (endTime < rangeStart || rangeEnd <= startTime)
			{
				return USJ.I;
			}
			bool inGroup = true;
			if (compare != null)
			{
				switch (type)
				{
				case GroupType.GroupByContacts:
					inGroup = item.Contacts.Contains(compare as Contact);
					break;
				case GroupType.GroupByResources:
					inGroup = item.Resources.Contains(compare);
					break;
				case GroupType.GroupByLocations:
					inGroup = (item.Location == compare);
					break;
				case GroupType.GroupByTasks:
					inGroup = (item.Task == compare);
					break;
				}
			}
			if (!inGroup)
			{
				return USJ.I;
			}
			if (item.AllDayEvent)
			{
				return USJ.J;
			}
			double totalDays = (endTime - startTime).TotalDays;
			// A timed item shorter than one day gives V, and a timed item lasting a day or more
			// gives J. For example, a 23:30 span gives V and a 24-hour span gives J.
			if (totalDays < 1.0)
			{
				return USJ.V;
			}
			return USJ.J;
		}
	}
}
