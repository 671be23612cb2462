/*
 * Stores class references by integer index in a dictionary, so unset indices read as null and
 * assigning null deletes the entry. Count is a high-water mark that starts at 256 and grows past
 * the largest index ever assigned. W resets both.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace A
{
  internal class SparseList<T> : ACH<T>, IEnumerable<T>, IEnumerable where T : class
  {
    private Dictionary<int, T> items;
    private int count;

    public SparseList()
    {
      this.items = new Dictionary<int, T>();
      // Count is 256 even when the list is empty; setting index 300 raises it to 301.
      this.count = 256;
    }

    public void W()
    {
      this.items.Clear();
      this.count = 256;
    }

    IEnumerator<T> IEnumerable<T>.GetEnumerator()
    {
      // Yields only stored items, in dictionary order rather than index order, so it can return
      // fewer items than Count.
      return this.items.Values.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.items.Values.GetEnumerator();
    }

    public T this[int index]
    {
      get
      {
        T item;
        if (this.items.TryGetValue(index, out item))
          return item;
        return default (T);
      }
      set
      {
        if (value == null)
        {
          // Removing an entry does not lower Count.
          this.items.Remove(index);
        }
        else
        {
          this.items[index] = value;
          this.count = Math.Max(this.count, index + 1);
        }
      }
    }

    public int Count
    {
      get
      {
        return this.count;
      }
    }
  }
}
