/*
 * Selects scheduling items whose time span overlaps a period, and can narrow them to a contact,
 * resource, location or task. A master recurring item is never tested itself. It is expanded
 * through its Recurrence into occurrences over a window widened backward by the master's duration,
 * and those occurrences are tested instead. The GetItemsInPeriod* methods return a SortedList
 * ordered by the caller's comparer. GetItemListInPeriod returns a plain List, which the
 * FilterListBy* methods narrow in a second pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using IxvoTran.Scheduling;
using Calendar = System.Globalization.Calendar;

internal static class ItemQueries
{
	/// <summary>
	/// An item counts when it starts no later than end and ends after start, so an item ending
	/// exactly at start is left out. The exception is a zero-length item sitting exactly at start,
	/// which the second test admits. Both tests can never pass for one item, since one needs
	/// EndTime &gt; start and the other EndTime == start.
	/// </summary>
	public static SortedList GetItemsInPeriod(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		IComparer comparer,
		Calendar calendar)
	{
		// Each item is both key and value, and SortedList.Add throws ArgumentException when the
		// comparer reports an item equal to one already added. The comparer must therefore tell
		// distinct occurrences apart.
		SortedList foundItems = new SortedList(comparer);

		foreach (Item item in items)
		{
			if (item.RecurrenceState == RecurrenceState.Master)
			{
				// Generation begins one master duration before start, so an occurrence that began
				// earlier but is still running at start is produced. Example: with start at 10:00
				// and a 2-hour master, newStart is 08:00, so a 09:00-11:00 occurrence can be
				// generated and then passes the overlap test.
				long newStartTicks = start.Ticks -
					(item.EndTime.Ticks - item.StartTime.Ticks);
				// When start lies within one duration of DateTime.MinValue the difference goes
				// negative, and the DateTime constructor would reject it, so it is clamped to tick
				// 0.
				if (newStartTicks < 0)
					newStartTicks = 0;

				DateTime newStart = new DateTime(newStartTicks);
				IList generatedItems = item.Recurrence.GenerateItems(
					newStart, end, calendar);

				foreach (Item genItem in generatedItems)
				{
					// Each occurrence is tested on its own because the widened window can yield
					// occurrences that end at or before start.
					if (genItem.StartTime <= end && genItem.EndTime > start)
						foundItems.Add(genItem, genItem);

					if (genItem.StartTime == genItem.EndTime &&
						genItem.StartTime == start)
						foundItems.Add(genItem, genItem);
				}
			}
			else
			{
				// Items whose RecurrenceState is anything other than Master are tested directly,
				// without expansion.
				if (item.StartTime <= end && item.EndTime > start)
					foundItems.Add(item, item);

				if (item.StartTime == item.EndTime &&
					item.StartTime == start)
					foundItems.Add(item, item);
			}
		}

		return foundItems;
	}

	
	/// <summary>
	/// Same as GetItemsInPeriod, but an item is kept only if its Contacts collection contains
	/// contact. For a master, the check runs on each generated occurrence, not on the master
	/// itself.
	/// </summary>
	public static SortedList GetItemsInPeriodForContact(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Contact contact,
		IComparer comparer,
		Calendar calendar)
	{
		SortedList foundItems = new SortedList(comparer);

		foreach (Item item in items)
		{
			if (item.RecurrenceState == RecurrenceState.Master)
			{
				long newStartTicks = start.Ticks -
					(item.EndTime.Ticks - item.StartTime.Ticks);
				if (newStartTicks < 0)
					newStartTicks = 0;

				DateTime newStart  = new DateTime(newStartTicks);
				IList generatedItems = item.Recurrence.GenerateItems(
					newStart, end, calendar);

				foreach (Item genItem in generatedItems)
				{
					if (!genItem.Contacts.Contains(contact))
						continue;

					if (genItem.StartTime <= end && genItem.EndTime > start)
						foundItems.Add(genItem, genItem);

					if (genItem.StartTime == genItem.EndTime &&
						genItem.StartTime == start)
						foundItems.Add(genItem, genItem);
				}
			}
			else
			{
				if (!item.Contacts.Contains(contact))
					continue;

				if (item.StartTime <= end && item.EndTime > start)
					foundItems.Add(item, item);

				if (item.StartTime == item.EndTime &&
					item.StartTime == start)
					foundItems.Add(item, item);
			}
		}

		return foundItems;
	}

	
	/// <summary>
	/// Resource variant of the same pattern, testing membership in each item's or occurrence's
	/// Resources collection.
	/// </summary>
	public static SortedList GetItemsInPeriodForResource(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Resource resource,
		IComparer comparer,
		Calendar calendar)
	{
		SortedList foundItems = new SortedList(comparer);

		foreach (Item item in items)
		{
			if (item.RecurrenceState == RecurrenceState.Master)
			{
				long newStartTicks = start.Ticks -
					(item.EndTime.Ticks - item.StartTime.Ticks);
				if (newStartTicks < 0)
					newStartTicks = 0;

				DateTime newStart  = new DateTime(newStartTicks);
				IList generatedItems = item.Recurrence.GenerateItems(
					newStart, end, calendar);

				foreach (Item genItem in generatedItems)
				{
					if (!genItem.Resources.Contains(resource))
						continue;

					if (genItem.StartTime <= end && genItem.EndTime > start)
						foundItems.Add(genItem, genItem);

					if (genItem.StartTime == genItem.EndTime &&
						genItem.StartTime == start)
						foundItems.Add(genItem, genItem);
				}
			}
			else
			{
				if (!item.Resources.Contains(resource))
					continue;

				if (item.StartTime <= end && item.EndTime > start)
					foundItems.Add(item, item);

				if (item.StartTime == item.EndTime &&
					item.StartTime == start)
					foundItems.Add(item, item);
			}
		}

		return foundItems;
	}


	/// <summary>
	/// Location variant, keeping an item only when its Location does not differ from location under
	/// the != operator.
	/// </summary>
	public static SortedList GetItemsInPeriodForLocation(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Location location,
		IComparer comparer,
		Calendar calendar)
	{
		SortedList foundItems = new SortedList(comparer);

		foreach (Item item in items)
		{
			if (item.RecurrenceState == RecurrenceState.Master)
			{
				long newStartTicks = start.Ticks -
					(item.EndTime.Ticks - item.StartTime.Ticks);
				if (newStartTicks < 0)
					newStartTicks = 0;

				DateTime newStart  = new DateTime(newStartTicks);
				IList generatedItems = item.Recurrence.GenerateItems(
					newStart, end, calendar);

				foreach (Item genItem in generatedItems)
				{
					if (genItem.Location != location)
						continue;

					if (genItem.StartTime <= end && genItem.EndTime > start)
						foundItems.Add(genItem, genItem);

					if (genItem.StartTime == genItem.EndTime &&
						genItem.StartTime == start)
						foundItems.Add(genItem, genItem);
				}
			}
			else
			{
				if (item.Location != location)
					continue;

				if (item.StartTime <= end && item.EndTime > start)
					foundItems.Add(item, item);

				if (item.StartTime == item.EndTime &&
					item.StartTime == start)
					foundItems.Add(item, item);
			}
		}

		return foundItems;
	}
	

	/// <summary>
	/// Task variant, matching on the Task property with != in the same way as the location variant.
	/// </summary>
	public static SortedList GetItemsInPeriodForTask(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Task task,
		IComparer comparer,
		Calendar calendar)
	{
		SortedList foundItems = new SortedList(comparer);

		foreach (Item item in items)
		{
			if (item.RecurrenceState == RecurrenceState.Master)
			{
				long newStartTicks = start.Ticks -
					(item.EndTime.Ticks - item.StartTime.Ticks);
				if (newStartTicks < 0)
					newStartTicks = 0;

				DateTime newStart  = new DateTime(newStartTicks);
				IList generatedItems = item.Recurrence.GenerateItems(
					newStart, end, calendar);

				foreach (Item genItem in generatedItems)
				{
					if (genItem.Task != task)
						continue;

					if (genItem.StartTime <= end && genItem.EndTime > start)
						foundItems.Add(genItem, genItem);

					if (genItem.StartTime == genItem.EndTime &&
						genItem.StartTime == start)
						foundItems.Add(genItem, genItem);
				}
			}
			else
			{
				if (item.Task != task)
					continue;

				if (item.StartTime <= end && item.EndTime > start)
					foundItems.Add(item, item);

				if (item.StartTime == item.EndTime &&
					item.StartTime == start)
					foundItems.Add(item, item);
			}
		}

		return foundItems;
	}


	/// <summary>
	/// List form of GetItemsInPeriod with the same expansion and overlap rules. Items are appended
	/// in the order found, with no sorting and no duplicate check, so comparer collisions cannot
	/// make it throw.
	/// </summary>
	public static List<Item> GetItemListInPeriod(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Calendar calendar)
	{
		List<Item> foundItems = new List<Item>();

		foreach (Item item in items)
		{
			if (item.RecurrenceState == RecurrenceState.Master)
			{
				long newStartTicks = start.Ticks -
					(item.EndTime.Ticks - item.StartTime.Ticks);
				if (newStartTicks < 0)
					newStartTicks = 0;

				DateTime newStart  = new DateTime(newStartTicks);
				IList generatedItems = item.Recurrence.GenerateItems(
					newStart, end, calendar);

				foreach (Item genItem in generatedItems)
				{
					if (genItem.StartTime <= end && genItem.EndTime > start)
						foundItems.Add(genItem);

					if (genItem.StartTime == genItem.EndTime &&
						genItem.StartTime == start)
						foundItems.Add(genItem);
				}
			}
			else
			{
				if (item.StartTime <= end && item.EndTime > start)
					foundItems.Add(item);

				if (item.StartTime == item.EndTime &&
					item.StartTime == start)
					foundItems.Add(item);
			}
		}

		return foundItems;
	}


	public static List<Item> FilterListByContact(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Contact contact,
		Calendar calendar)
	{
		// The period query runs first and the contact filter second, while
		// GetItemsInPeriodForContact filters during expansion. Both keep the same items, but here
		// they stay in enumeration order.
		List<Item> foundItems = GetItemListInPeriod(items, start, end, calendar);
		// Capacity is preset to the upper bound because filtering can only drop items.
		List<Item> result = new List<Item>(foundItems.Count);
		foreach (Item item in foundItems)
		{
			if (!item.Contacts.Contains(contact))
				continue;

			result.Add(item);
		}

		return result;
	}


	/// <summary>
	/// Same two-pass pattern as FilterListByContact, testing the Resources collection instead.
	/// </summary>
	public static List<Item> FilterListByResource(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Resource resource,
		Calendar calendar)
	{
		List<Item> foundItems = GetItemListInPeriod(items, start, end, calendar);
		List<Item> result = new List<Item>(foundItems.Count);
		foreach (Item item in foundItems)
		{
			if (!item.Resources.Contains(resource))
				continue;

			result.Add(item);
		}

		return result;
	}


	/// <summary>
	/// Same two-pass pattern, comparing the Location property with !=.
	/// </summary>
	public static List<Item> FilterListByLocation(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Location location,
		Calendar calendar)
	{
		List<Item> foundItems = GetItemListInPeriod(items, start, end, calendar);
		List<Item> result = new List<Item>(foundItems.Count);
		foreach (Item item in foundItems)
		{
			if (item.Location != location)
				continue;

			result.Add(item);
		}

		return result;
	}


	/// <summary>
	/// Same two-pass pattern, comparing the Task property with !=.
	/// </summary>
	public static List<Item> FilterListByTask(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Task task,
		Calendar calendar)
	{
		List<Item> foundItems = GetItemListInPeriod(items, start, end, calendar);
		List<Item> result = new List<Item>(foundItems.Count);
		foreach (Item item in foundItems)
		{
			if (item.Task != task)
				continue;

			result.Add(item);
		}

		return result;
	}


	/// <summary>
	/// An item is kept only if it matches every entry in resources, so an empty array keeps every
	/// item in the period.
	/// </summary>
	public static List<Item> FilterListByResources(
		IEnumerable<Item> items,
		DateTime start,
		DateTime end,
		Resource[] resources,
		Calendar calendar)
	{
		List<Item> foundItems = GetItemListInPeriod(items, start, end, calendar);
		List<Item> result = new List<Item>(foundItems.Count);
		foreach (Item item in foundItems)
		{
			bool match = true;
			foreach (Resource resource in resources)
			{
				// Entries are classified by runtime type in a fixed order: Contact, then Location,
				// then Task, each checked against its own item property. Anything else falls
				// through to the generic Resources collection, so a Contact entry is never looked
				// up in item.Resources.
				Contact c = resource as Contact;
				if (c != null)
				{
					if (!item.Contacts.Contains(c))
					{
						match = false;
						break;
					}
					else
						continue;
				}

				Location l = resource as Location;
				if (l != null)
				{
					if (item.Location != l)
					{
						match = false;
						break;
					}
					else
						continue;
				}

				Task t = resource as Task;
				if (t != null)
				{
					if (item.Task != t)
					{
						match = false;
						break;
					}
					else
						continue;
				}

				// A null entry fails every cast above and is skipped here, so it neither matches
				// nor rejects an item.
				if (resource != null && !item.Resources.Contains(resource))
				{
					match = false;
					break;
				}
			}

			if (match)
				result.Add(item);
		}

		return result;
	}
}
