using System;
using System.Collections.Generic;
using System.Collections;


namespace A
{
    /// <summary>
    /// Sparse 1D array.
    /// </summary>
    internal class SparseArray1D<T> : FGZ<T>, IEnumerable<T> where T : class
    {
        private Dictionary<int, T> items;

        private int count;

        /// <summary>
        /// Initializes a new instance of the <see cref="SparseArray1D{T}"/> class.
        /// </summary>
        public SparseArray1D()
            : base()
        {
            items = new Dictionary<int, T>();

            // Count starts at 256 and never drops below it, so an empty array still reports 256.
            count = 256;
        }

        /// <summary>
        /// Removes all cells from the sparse array.
        /// </summary>
        public void Clear()
        {
            items.Clear();

            count = 256;
        }

        #region IEnumerable<T> Members

        /// <summary>
        /// Returns an enumerator.
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets or sets a cell at the specified index.
        /// </summary>
        public T this[int index]
        {
            get
            {
                T value;
                if (items.TryGetValue(index, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    // Removing an entry leaves count unchanged, so Count only ever grows until
                    // Clear.
                    bool removed = items.Remove(index);
                }
                else
                {
                    items[index] = value;
                    // Setting index 300 raises Count to 301; an index below 256 leaves it at 256.
                    count = Math.Max(count, index + 1);
                }
            }
        }

        public int Count
        {
            get { return count; }
        }
    }

}
