using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

/// <summary>
/// A non-recurring item equals only itself. Recurring items are equal only when they share
/// the same master and occurrence index, so a master can match its occurrence.
/// </summary>
internal class ItemRecurrenceComparer : IEqualityComparer<Item>
{
	public ItemRecurrenceComparer()
		: this(true)
	{
	}

	/// <summary>
	/// The parameterless constructor passes true. With true, an occurrence never equals an
	/// exception.
	/// </summary>
	public ItemRecurrenceComparer(bool reverseOrder)
	{
		this.reverseOrder = reverseOrder;
	}

	public bool Equals(Item x, Item y)
	{
		if (x.RecurrenceState == RecurrenceState.None)
			return x.Equals(y);

		if (y.RecurrenceState == RecurrenceState.None)
			return false;

		// master and occurrence equal if OccurrenceIndex equal

		if (this.reverseOrder)
		{
			if (x.RecurrenceState == RecurrenceState.Occurrence && y.RecurrenceState == RecurrenceState.Exception ||
				x.RecurrenceState == RecurrenceState.Exception && y.RecurrenceState == RecurrenceState.Occurrence)
				return false;
		}

		if (x.Recurrence.Master != y.Recurrence.Master)
			return false;

		return x.OccurrenceIndex == y.OccurrenceIndex;
	}

	/// <summary>
	/// Hashes by master, so all members of one series land in the same bucket, consistent with
	/// Equals. A null item hashes to 0, but Equals itself does not accept null.
	/// </summary>
	public int GetHashCode(Item obj)
	{
		if (obj == null)
			return 0;

		if (obj.RecurrenceState == RecurrenceState.None || obj.Recurrence.Master == null)
			return obj.GetHashCode();

		return obj.Recurrence.Master.GetHashCode();
	}

	private bool reverseOrder;
}
