using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace Converters
{
	/// <summary>
	/// Selects the items of a schedule that overlap a time range, with the occurrences of its
	/// recurring items, for <see cref="Schedule.GetAllItems(DateTime, DateTime)"/> and its overloads.
	/// </summary>
	internal static class ItemFilter
	{
		internal static ItemCollection<Item> GetAllItems(IEnumerable<Item> items, DateTime startTime, DateTime endTime)
		{
			ItemCollection<Item> result = new ItemCollection<Item>(true);
			foreach (Item item in items)
			{
				if (item.RecurrenceState == RecurrenceState.Master && item.Recurrence != null)
					result.AddRange(item.Recurrence.GenerateItems(startTime, endTime));
				else if (item.StartTime < endTime && (item.EndTime > startTime || item.StartTime == item.EndTime && item.StartTime >= startTime))
					result.Add(item);
			}
			return result;
		}

		internal static ItemCollection<Item> GetAllItems(IEnumerable<Item> items, DateTime startTime, DateTime endTime, Contact contact)
		{
			return Select(GetAllItems(items, startTime, endTime), item => item.Contacts.Contains(contact));
		}

		internal static ItemCollection<Item> GetAllItems(IEnumerable<Item> items, DateTime startTime, DateTime endTime, Resource resource)
		{
			return Select(GetAllItems(items, startTime, endTime), item => item.Resources.Contains(resource));
		}

		internal static ItemCollection<Item> GetAllItems(IEnumerable<Item> items, DateTime startTime, DateTime endTime, Location location)
		{
			return Select(GetAllItems(items, startTime, endTime), item => item.Location == location);
		}

		internal static ItemCollection<Item> GetAllItems(IEnumerable<Item> items, DateTime startTime, DateTime endTime, Task task)
		{
			return Select(GetAllItems(items, startTime, endTime), item => item.Task == task);
		}

		private static ItemCollection<Item> Select(ItemCollection<Item> items, Predicate<Item> match)
		{
			ItemCollection<Item> result = new ItemCollection<Item>(true);
			foreach (Item item in items)
				if (match(item))
					result.Add(item);
			return result;
		}
	}
}
