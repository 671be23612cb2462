using System;
using System.Collections;
using System.Collections.Generic;

using IxvoTran.Scheduling;

/// <summary>
/// An IComparer implementation used when sorting calendar items.
/// </summary>
internal class ItemComparer : IComparer<Item>, IComparer
{
	private IxvoTran.Scheduling.Wpf.Calendar calendar;

	/// <summary>
	/// Initializes an instance of the ItemComparer class.
	/// </summary>
	public ItemComparer()
	{
	}

	/// <summary>
	/// Initializes an instance of the ItemComparer class.
	/// </summary>
	/// <param name="calendar"></param>
	public ItemComparer(IxvoTran.Scheduling.Wpf.Calendar calendar)
	{
		this.calendar = calendar;
	}

	/// <summary>
	/// Compares two calendar items for sorting.
	/// </summary>
	/// <param name="x">The first object to compare.</param>
	/// <param name="y">The second object to compare.</param>
	/// <returns>An integer that specifies the relative values of the arguments.</returns>
	public virtual int Compare(object x, object y)
	{
		return this.Compare(x as Item, y as Item);
	}

	/// <summary>
	/// Ordering: optional creation time (newest first), then start time, higher priority first, Id,
	/// occurrence index, and finally hash code to separate distinct items.
	/// </summary>
	public int Compare(Item x, Item y)
	{
		var start1 = x.StartTime;
		var start2 = y.StartTime;

		// Creation order is used only when both items have a creation time and the times differ;
		// otherwise the normal ordering applies.
		if (calendar != null && calendar.KeepItemOrder)
		{
			var tag1 = calendar.GetViewData(x);
			var tag2 = calendar.GetViewData(y);

			if (tag1.CreationTime != null &&
				tag2.CreationTime != null &&
				tag1.CreationTime.Value != tag2.CreationTime.Value)
				return -tag1.CreationTime.Value.Ticks.CompareTo(tag2.CreationTime.Value.Ticks);
		}

		if (start1 > start2)
			return 1;

		if (start2 > start1)
			return -1;

		int pri1 = x.Priority;
		int pri2 = y.Priority;

		// Negated so the higher priority sorts first.
		if (pri1 != pri2)
			return -pri1.CompareTo(pri2);

		int idcmp = x.Id.CompareTo(y.Id);
		if (idcmp != 0)
			return idcmp;

		int cmp = x.OccurrenceIndex.CompareTo(y.OccurrenceIndex);
		if (cmp != 0)
			return cmp;

		// Hash codes can collide, so two distinct items may still compare as equal here.
		int hash1 = x.GetHashCode();
		int hash2 = y.GetHashCode();
		return hash1.CompareTo(hash2);
	}
}

/// <summary>
/// Sorts by ascending ForcePriority from the calendar's view data, then by the same Id, occurrence
/// and hash ties as ItemComparer; needs a non-null calendar.
/// </summary>
internal class ForcePriorityComparer : IComparer<Item>, IComparer
{
	private IxvoTran.Scheduling.Wpf.Calendar calendar;

	public ForcePriorityComparer(IxvoTran.Scheduling.Wpf.Calendar calendar)
	{
		this.calendar = calendar;
	}

	public int Compare(object x, object y)
	{
		return this.Compare(x as Item, y as Item);
	}

	public virtual int Compare(Item x, Item y)
	{
		int pri1 = calendar.GetViewData(x).ForcePriority;
		int pri2 = calendar.GetViewData(y).ForcePriority;

		if (pri1 != pri2)
			return pri1.CompareTo(pri2);

		int idcmp = x.Id.CompareTo(y.Id);
		if (idcmp != 0)
			return idcmp;

		int cmp = x.OccurrenceIndex.CompareTo(y.OccurrenceIndex);
		if (cmp != 0)
			return cmp;

		int hash1 = x.GetHashCode();
		int hash2 = y.GetHashCode();
		return hash1.CompareTo(hash2);
	}
}


internal class RecurrenceItemComparer : IEqualityComparer<Item>
{
	private bool exceptionsAreDifferent;

	public RecurrenceItemComparer() : this( true )
	{
	}

	public RecurrenceItemComparer(bool exceptionsAreDifferent)
	{
		this.exceptionsAreDifferent = exceptionsAreDifferent;
	}

	/// <summary>
	/// A non-recurring item equals only itself and never equals a recurring one;
	/// recurring items match on master and occurrence index.
	/// </summary>
	public bool Equals(Item x, Item y)
	{
		if (x.RecurrenceState == RecurrenceState.None)
			return x.Equals(y);

		if (y.RecurrenceState == RecurrenceState.None)
			return false;

		// When set, an occurrence and an exception are never equal even with the same master and
		// index.
		if (exceptionsAreDifferent)
		{
			if ((x.RecurrenceState == RecurrenceState.Occurrence && y.RecurrenceState == RecurrenceState.Exception) ||
				(x.RecurrenceState == RecurrenceState.Exception && y.RecurrenceState == RecurrenceState.Occurrence))
				return false;
		}

		if (x.Recurrence.Master != y.Recurrence.Master)
			return false;

		return x.OccurrenceIndex == y.OccurrenceIndex;
	}

	public int GetHashCode(Item obj)
	{
		if (obj == null)
			return 0;

		// Hashing by master keeps equal recurring items in the same bucket, consistent with
		// Equals.
		if (obj.RecurrenceState == RecurrenceState.None ||
			obj.Recurrence.Master == null)
			return obj.GetHashCode();

		return obj.Recurrence.Master.GetHashCode();
	}

}
