using System;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.Silverlight
{
	internal class ItemEqualityComparer : IEqualityComparer<Item>
	{
		bool exceptionsAreDifferent;

		public ItemEqualityComparer() : this(true) 
		{
		}

		public ItemEqualityComparer(bool exceptionsAreDifferent)
		{
			this.exceptionsAreDifferent = exceptionsAreDifferent;
		}

		/// <summary>
		/// Two non-recurring items are equal only when they are the same item. A recurring item
		/// and a non-recurring one are never equal. Recurring items are equal when they share a
		/// master and an occurrence index.
		/// </summary>
		public bool Equals(Item a, Item b)
		{
			if (a.RecurrenceState == RecurrenceState.None)
				return object.ReferenceEquals(a, b);

			if (b.RecurrenceState == RecurrenceState.None)
				return false;

			// an occurrence and an exception of the same instance are considered different items
			if (exceptionsAreDifferent)
			{
				if (a.RecurrenceState == RecurrenceState.Occurrence &&
					b.RecurrenceState == RecurrenceState.Exception ||
					a.RecurrenceState == RecurrenceState.Exception &&
					b.RecurrenceState == RecurrenceState.Occurrence)
					return false;
			}

			if (a.Recurrence.Master != b.Recurrence.Master)
				return false;

			return a.OccurrenceIndex == b.OccurrenceIndex;
		}

		public int GetHashCode(Item a)
		{
			if (a == null)
				return 0;

			// Items that are equal share a master, so hashing the master keeps equal items on the
			// same hash.
			if (a.RecurrenceState == RecurrenceState.None || a.Recurrence.Master == null)
				return a.GetHashCode();

			return a.Recurrence.Master.GetHashCode();
		}
	}
}
