using System;
using System.Collections.Generic;
using IxvoTran.Drawing;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Represents a generic collection of DateTime items.
    /// </summary>
    public sealed class DateCollection : IList<DateTime>
    {
        /// <summary>
        /// Initializes a new instance of the DateCollection class.
        /// </summary>
        public DateCollection()
        {
            // Starts with notifications enabled; the flag only gates the event, and sorting
            // happens regardless.
            autoSort = true;
            dates = new List<DateTime>();
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            dates.Clear();
            OnDatesCollPropChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Adds a date to the collection.
        /// </summary>
        /// <param name="date">The date to add to the collection.</param>
        /// <remarks>If the date is already in the collection the method does nothing.</remarks>
        public void Add(DateTime date)
        {
            // Only the date part is stored, so two times on the same day count as one entry.
            DateTime day = date.Date;

            // Duplicates are ignored silently and raise no change event.
            if (Contains(day))
                return;

            dates.Add(day);

            OnDatesCollPropChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Removes the specified date from the collection.
        /// </summary>
        /// <param name="date">The date to remove from the collection.</param>
        public bool Remove(DateTime date)
        {
            // The change event fires even when nothing was removed.
            bool removed = dates.Remove(date.Date);
            OnDatesCollPropChanged(EventArgs.Empty);
            return removed;
        }

        /// <summary>
        /// Removes the date at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index of the date to remove.</param>
        public void RemoveAt(int index)
        {
            dates.RemoveAt(index);
            OnDatesCollPropChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Returns the index of the specified date in the collection.
        /// </summary>
        /// <param name="date">The date whose index is to retrieve.</param>
        public int IndexOf(DateTime date)
        {
            return dates.IndexOf(date.Date);
        }

        /// <summary>
        /// Adds a date in the collection at a specific position.
        /// </summary>
        /// <param name="index">Zero-based index of the collection item before which to insert 
        /// the specified date.</param>
        /// <param name="date">The date to add.</param>
        /// <remarks>If the date is already in the collection the method does nothing.</remarks>
        public void Insert(int index, DateTime date)
        {
            DateTime day = date.Date;

            // The index only fixes where the date lands before sorting; OnDatesCollPropChanged
            // re-sorts, so the final position follows date order.
            if (Contains(day))
                return;

            dates.Insert(index, day);
            OnDatesCollPropChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Determines whether the collection contains the specified date.
        /// </summary>
        /// <param name="date">The date to locate in the collection.</param>
        public bool Contains(DateTime date)
        {
            return dates.Contains(date.Date);
        }

        /// <summary>
        /// Copies all dates of this collection to the specified collection, starting at the 
        /// specified index.
        /// </summary>
        /// <param name="collection">The destination collection.</param>
        public void CopyTo(DateCollection collection, int index)
        {
            // Each date is inserted into the target, which skips days it already holds, then
            // re-sorts; the index therefore does not guarantee contiguous placement.
            foreach (DateTime date in dates)
                if (!collection.Contains(date))
                    collection.Insert(index++, date);

            OnDatesCollPropChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Shifts all the collection items by a time span.
        /// </summary>
        /// <param name="ts">The time span to add.</param>
        internal void SubtractFromItems(TimeSpan ts)
        {
            // Adds ts rather than subtracting it, so callers pass a negative span to move dates
            // earlier. Stored values may gain a time part, and neither sorting nor the event runs
            // here.
            for (int i = 0; i < dates.Count; ++i)
            {
                DateTime current = dates[i];
                dates[i] = current + ts;
            }
        }

        /// <summary>
        /// Raises the DatesCollPropChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        private void OnDatesCollPropChanged(EventArgs e)
        {
            // Sorting runs before the event check, so the list stays ordered even when AutoSort is
            // false.
            dates.Sort();

            // Despite its name, AutoSort only suppresses the change notification.
            if (DatesCollPropChanged != null && autoSort)
                DatesCollPropChanged(this, e);
        }

        /// <summary>
        /// Copies the dates of the collection to an array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index in the destination array at which copying begins.</param>
        public void CopyTo(DateTime[] array, int arrayIndex)
        {
            dates.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.Generic.IEnumerator&lt;DateTime&gt; object that 
        /// can be used to iterate through the collection.</returns>
        public IEnumerator<DateTime> GetEnumerator()
        {
            return ((IEnumerator<DateTime>)dates.GetEnumerator());
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An System.Collections.IEnumerator object that can be used to iterate through the 
        /// collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return ((System.Collections.IEnumerator)dates.GetEnumerator());
        }

        /// <summary>
        /// Gets the number of date items contained in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return dates.Count;
            }
        }

        /// <summary>
        /// Gets a value determining whether the collection is readonly.
        /// </summary>
        /// <remarks>Always false for the DateCollection class.</remarks>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets or sets the date at the specified index.
        /// </summary>
        /// <param name="index">Zero-based index of the date to get or set.</param>
        /// <exception cref="System.ArgumentOutOfRangeException">index is greater or equal to the 
        /// size of the collection. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException">index is below zero. </exception>
        /// <remarks>If the specified date is already in the collection, this operation will not change the 
        /// collection.</remarks>
        public DateTime this[int index]
        {
            get 
            {
                return dates[index];
            }
            set 
            {
                DateTime day = value.Date;
                int nextIndex = IndexOf(day);
                // Setting a day that already sits at another index is ignored, which keeps entries
                // unique; setting it at its own index is allowed.
                if (nextIndex != -1 && nextIndex != index)
                    return;

                dates[index] = day;
                OnDatesCollPropChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets the autoSort flag of this instance.
        /// </summary>
        internal bool AutoSort
        {
            get
            {
                return autoSort;
            }
            set
            {
                autoSort = value;
            }
        }

        /// <summary>
        /// Occurs when the content of the collection changes.
        /// </summary>
        internal event EventHandler DatesCollPropChanged;

        bool autoSort;
        readonly List<DateTime> dates;
    }
}
