/*
 * Equality comparer that groups items by recurrence series and occurrence position, for hash-based
 * collections and set operations. GetHashCode returns the master's hash for items in a series, so
 * every occurrence of a series falls into one bucket. Equals then separates them by
 * OccurrenceIndex. The default constructor turns noExceptions on.
 */
using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace A
{
    internal class RecurrenceItemComparer : IEqualityComparer<Item>
    {
        private bool noExceptions;

        public RecurrenceItemComparer() : this(true) { }
        public RecurrenceItemComparer(bool noExceptions)
        {
            this.noExceptions = noExceptions;
        }

        /// <summary>
        /// Treats items as equal by recurrence identity: same master and same occurrence index.
        /// A non-recurring item equals only itself. When noExceptions is set, an occurrence
        /// and an exception never match.
        /// </summary>
        public bool Equals(Item a, Item b)
        {

            if (a.RecurrenceState == RecurrenceState.None)
            {
                return a.Equals(b);
            }
            else if (b.RecurrenceState == RecurrenceState.None)
            {
                return false;
            }
            else
            {
                if (noExceptions)
                {
                    if (
                        (a.RecurrenceState == RecurrenceState.Occurrence && b.RecurrenceState == RecurrenceState.Exception)
                        ||
                        (a.RecurrenceState == RecurrenceState.Exception && b.RecurrenceState == RecurrenceState.Occurrence))
                    {
                        return false;
                    }
                }
				
				// Masters are compared with !=, and the occurrence indexes must also match. With
				// noExceptions off, an exception and an occurrence at the same index of one master
				// are equal.
				if (a.Recurrence.Master != b.Recurrence.Master)
				{
                    return false;
				}
                
                return a.OccurrenceIndex == b.OccurrenceIndex;
            }
        }

        public int GetHashCode(Item a)
        {
            if (a == null)
                return 0;

            if (a.RecurrenceState == RecurrenceState.None)
            {
                return a.GetHashCode();
            }
            else if (a.Recurrence.Master != null)
            {
                return a.Recurrence.Master.GetHashCode();
            }
            return a.GetHashCode();
        }
    }
}
