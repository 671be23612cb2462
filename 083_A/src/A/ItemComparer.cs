/*
 * Two comparers order calendar items. ItemComparer sorts Item objects by the ForcePriority of the
 * layout state that calendar.RG returns, then by Id, then by OccurrenceIndex, then by hash code.
 * ItemPresenterComparer sorts item presenters by AlwaysOnTop, then by list lane and force priority
 * (only in a free-drag list view), then by Priority, creation time, start and end. Both read
 * layout state through the calendar given to their constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;
#pragma warning disable 1591

namespace A
{
    /// <summary>
    /// Represents a type, which determined the order between two items/occurrences in a collection.
    /// </summary>
    class ItemComparer : IComparer<Item>, IComparer
    {
        private IxvoTran.Scheduling.Wpf.Calendar calendar;

        public ItemComparer(IxvoTran.Scheduling.Wpf.Calendar calendar)
        {
            this.calendar = calendar;
        }

        /// <summary>
        /// Same as the generic implementation.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Arguments that are not Item reach the generic overload as null.
            return Compare(x as Item, y as Item);
        }

        public virtual int Compare(Item itemA, Item itemB)
        {
            // Lower ForcePriority sorts first here, unlike ItemPresenterComparer, which puts
            // higher force priority first.
            int A = calendar.RG(itemA).ForcePriority;
            int B = calendar.RG(itemB).ForcePriority;
            if (A != B)
                return A.CompareTo(B);

            int idA = itemA.Id.CompareTo(itemB.Id);
            if (idA != 0)
                return idA;

            int ocIndA = itemA.OccurrenceIndex.CompareTo(itemB.OccurrenceIndex);
            if (ocIndA != 0)
                return ocIndA;

            // Hash codes break any remaining tie; equal hashes still yield 0.
            int a = itemA.GetHashCode();
            int b = itemB.GetHashCode();
            return a.CompareTo(b);
        }
    }

    class ItemPresenterComparer : IComparer<FrameworkElement>
    {
        private IxvoTran.Scheduling.Wpf.Calendar calendar;

        public ItemPresenterComparer(IxvoTran.Scheduling.Wpf.Calendar calendar)
        {
            this.calendar = calendar;
        }

        public virtual int Compare(FrameworkElement x, FrameworkElement y)
        {
            // The comparison assumes both elements are ItemPresenters and works on their items.
            Item a = (x as ItemPresenter).Item;
            Item b = (y as ItemPresenter).Item;

            // Returning 1 places an AlwaysOnTop item after one that is not.
            if (a.AlwaysOnTop && !b.AlwaysOnTop) return 1;
            if (!a.AlwaysOnTop && b.AlwaysOnTop) return -1;

            // Lane grouping applies only in list view with FreeDrag on: lower ListLane first, then
            // higher ForcePriority first.
            if (calendar.CurrentView == CalendarView.List && calendar.ListViewSettings.FreeDrag)
            {
                ItemLayoutState aInfo = calendar.RG(a);
                ItemLayoutState bInfo = calendar.RG(b);

                var aLane = aInfo.ListLane;
                var bLane = bInfo.ListLane;

                if (aLane != bLane)
                    return aLane.CompareTo(bLane);

                var aForce = aInfo.ForcePriority;
                var bForce = bInfo.ForcePriority;

                if (aForce != bForce)
                    return -aForce.CompareTo(bForce);
            }

            int priorityA = a.Priority;
            int priorityB = b.Priority;

            // Negation puts higher priority first, so priority 5 precedes priority 2.
            if (priorityA != priorityB)
                return -priorityA.CompareTo(priorityB);

            if(calendar.KeepItemOrder)
            {
                ItemLayoutState aInfo = calendar.RG(a);
                ItemLayoutState bInfo = calendar.RG(b);
                // When both creation times exist and differ, the newer item (more ticks) sorts
                // first.
                if (aInfo.CreationTime.HasValue && bInfo.CreationTime.HasValue && aInfo.CreationTime.Value != bInfo.CreationTime.Value)
                    return -aInfo.CreationTime.Value.Ticks.CompareTo(bInfo.CreationTime.Value.Ticks);
            }

            DateTime timeA = a.StartTime;
            DateTime timeB = b.StartTime;

            // Earlier start sorts first.
            if (timeA > timeB) return 1;
            if (timeB > timeA) return -1;

            DateTime durA = a.EndTime;
            DateTime durB = b.EndTime;

            // With equal starts, the later end sorts first, so 9:00–11:00 precedes 9:00–10:00.
            if (durA > durB) return -1;
            if (durB > durA) return 1;

            int hashA = a.GetHashCode();
            int hashB = b.GetHashCode();

            return hashA.CompareTo(hashB);
        }
    }
}
