using System;
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// A set of dates, such as the selected, hovered, focused or holiday dates of a calendar.
    /// Each change raises <see cref="CollectionChanged"/> once, however many dates it touches.
    /// </summary>
    public class DateCollection : IEnumerable<DateTime>
    {
        List<DateTime> dates = new List<DateTime>();

        /// <summary>
        /// Occurs when dates are added or removed.
        /// </summary>
        public event EventHandler<EventArgs> CollectionChanged;

        /// <summary>
        /// Gets the number of dates in the collection.
        /// </summary>
        public int Count
        {
            get { return dates.Count; }
        }

        /// <summary>
        /// Gets the date at the specified index.
        /// </summary>
        public DateTime this[int index]
        {
            get { return dates[index]; }
        }

        /// <summary>
        /// Determines whether the collection holds the specified date.
        /// </summary>
        public bool Contains(DateTime date)
        {
            return dates.Contains(date);
        }

        /// <summary>
        /// Adds a date that the collection doesn't hold yet.
        /// </summary>
        public void Add(DateTime date)
        {
            if (!dates.Contains(date))
                dates.Add(date);
            OnCollectionChanged();
        }

        /// <summary>
        /// Adds each of the dates that the collection doesn't hold yet.
        /// </summary>
        public void AddRange(IEnumerable<DateTime> range)
        {
            foreach (DateTime date in range)
                if (!dates.Contains(date))
                    dates.Add(date);
            OnCollectionChanged();
        }

        /// <summary>
        /// Replaces the contents of the collection by the specified date.
        /// </summary>
        public void AddSingle(DateTime date)
        {
            dates.Clear();
            dates.Add(date);
            OnCollectionChanged();
        }

        /// <summary>
        /// Removes the specified date.
        /// </summary>
        public void Remove(DateTime date)
        {
            dates.Remove(date);
            OnCollectionChanged();
        }

        /// <summary>
        /// Removes each of the specified dates.
        /// </summary>
        public void RemoveRange(IEnumerable<DateTime> range)
        {
            foreach (DateTime date in range)
                dates.Remove(date);
            OnCollectionChanged();
        }

        /// <summary>
        /// Removes all dates.
        /// </summary>
        public void Clear()
        {
            dates.Clear();
            OnCollectionChanged();
        }

        private void OnCollectionChanged()
        {
            if (CollectionChanged != null)
                CollectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns an enumerator over the dates.
        /// </summary>
        public IEnumerator<DateTime> GetEnumerator()
        {
            return dates.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
