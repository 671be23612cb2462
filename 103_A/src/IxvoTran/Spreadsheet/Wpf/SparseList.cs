/*
 * Maps integer indexes to class-typed items in a dictionary, so unset positions take no space and
 * read as null. Count is a high-water mark: it starts at 256 after construction or Clear and only
 * grows, to one past the largest index assigned. Removing an item by assigning null never lowers
 * it. Enumeration yields stored items only, in dictionary order.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class SparseList<T> : ISparseList<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable where T : class
    {
        private System.Collections.Generic.Dictionary<int, T> items;

        private int count;

        public SparseList()
        {
            items = new System.Collections.Generic.Dictionary<int, T>();
            count = 256;
        }

        public void Clear()
        {
            items.Clear();
            count = 256;
        }

        System.Collections.Generic.IEnumerator<T> System.Collections.Generic.IEnumerable<T>.GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        public T this[int index]
        {
            get
            {
                if (items.TryGetValue(index, out T value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                if (value == null)
                {
                    _ = items.Remove(index);
                }
                else
                {
                    items[index] = value;
                    // Setting index 300 raises Count to 301, while setting index 10 leaves it at
                    // 256.
                    count = System.Math.Max(count, index + 1);
                }
            }
        }

        public int Count => count;
    }
}
