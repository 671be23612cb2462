/*
 * Orders items for layout. When calendar.KeepItemOrder is on and both items' creation times, taken
 * from the ItemLayoutState that calendar.RG returns, are set and differ, the newer item comes
 * first. Otherwise, and for ties, the earlier start time comes first, then the higher Priority,
 * then the lower Id, then the lower OccurrenceIndex, and finally the hash code. The non-generic
 * Compare converts both arguments and defers to the generic one, so both interfaces give the same
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
using Calendar = IxvoTran.Scheduling.Wpf.Calendar;

namespace A
{
    internal class KeepOrderItemComparer : IComparer<Item>, IComparer
    {
        private Calendar calendar;

        public KeepOrderItemComparer()
        {
        }

        public KeepOrderItemComparer(Calendar calendar)
        {
            this.calendar = calendar;
        }

        public virtual int Compare(object x, object y)
        {
            Item itemA = x as Item;
            Item itemB = y as Item;

            return Compare(itemA, itemB);
        }

        public int Compare(Item itemA, Item itemB)
        {
            DateTime startTime = itemA.StartTime;
            DateTime otherStartTime = itemB.StartTime;
            if (calendar.KeepItemOrder)
            {
                ItemLayoutState properties = calendar.RG(itemA);
                ItemLayoutState otherProperties = calendar.RG(itemB);
                if (properties.CreationTime.HasValue)
                {
                    if (otherProperties.CreationTime.HasValue)
                    {
                        if (properties.CreationTime.Value != otherProperties.CreationTime.Value)
                        {
                            // Negated so that a later creation time sorts first. For example, an
                            // item created at tick 200 precedes one created at tick 100.
                            return -properties.CreationTime.Value.Ticks.CompareTo(otherProperties.CreationTime.Value.Ticks);
                        }
                    }
                }
            }
            if (startTime > otherStartTime)
            {
                return 1;
            }
            if (otherStartTime > startTime)
            {
                return -1;
            }
            int p = itemA.Priority;
            int otherP = itemB.Priority;
            if (p != otherP)
            {
                // Negated so that a higher Priority sorts first when start times are equal.
                return -p.CompareTo(otherP);
            }
            int idCompare = itemA.Id.CompareTo(itemB.Id);
            if (idCompare != 0)
            {
                return idCompare;
            }
            int occurrenceCompare = itemA.OccurrenceIndex.CompareTo(itemB.OccurrenceIndex);
            if (occurrenceCompare != 0)
            {
                return occurrenceCompare;
            }
            // Hash codes break the final tie, so two distinct items with equal hashes compare as
            // equal.
            int itemAHash = itemA.GetHashCode();
            int itemBHash = itemB.GetHashCode();
            return itemAHash.CompareTo(itemBHash);
        }
    }
}
