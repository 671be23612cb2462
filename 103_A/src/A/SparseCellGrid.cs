/*
 * Stores items sparsely under integer coordinates in dictionaries, so memory grows with the number
 * of occupied slots rather than with the grid's extent. SparseCellGrid keeps a dictionary of rows,
 * each mapping a column to an item, and writing null removes the slot and drops a row that becomes
 * empty. Its Columns and Rows are one past the highest index written, and only O recomputes them,
 * so they can stay too large after removals. DZV is the one-dimensional counterpart, whose Count
 * starts at 256.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    internal class SparseCellGrid<T0> : IGrid<T0>, IEnumerable<T0>, IEnumerable where T0 : class

    {
        public SparseCellGrid()
        {
            this.rows = new Dictionary<int, Dictionary<int, T0>>();
        }

        /// <summary>
        /// Empties the grid and resets both extents to zero.
        /// </summary>
        public void U()
        {
            this.rows.Clear();
            this.columnCount = 0;
            this.rowCount = 0;
        }

        /// <summary>
        /// Recomputes the extents from the occupied slots, since removals through the indexer never
        /// shrink them. Example: items at column 3 row 0 and column 1 row 7 give Columns 4 and Rows
        /// 8. It visits every stored item.
        /// </summary>
        public void O()
        {
            this.columnCount = 0;
            this.rowCount = 0;
            foreach (int num in this.rows.Keys)
            {
                foreach (int num2 in this.rows[num].Keys)
                {
                    this.columnCount = Math.Max(this.columnCount, num2 + 1);
                    this.rowCount = Math.Max(this.rowCount, num + 1);
                }
            }
        }

        /// <summary>
        /// Lazily yields the items whose row lies in top to bottom and whose column lies in index
        /// to end, with all bounds inclusive. It walks every stored row and column key, so its cost
        /// depends on occupancy, not on the rectangle's size. Changing the grid during enumeration
        /// makes the dictionary enumerators throw.
        /// </summary>
        public IEnumerable<T0> I(int index, int end, int top, int bottom)
        {
            using(var dict = this.rows.Keys.GetEnumerator())
            {
			while (dict.MoveNext())
			{
				int num = dict.Current;
				if (num >= top && num <= bottom)
				{
					Dictionary<int, T0> dictionary = this.rows[num];
					using (var dict2 = dictionary.Keys.GetEnumerator())
                    {
					while (dict2.MoveNext())
					{
						int num2 = dict2.Current;
						if (num2 >= index && num2 <= end)
						{
							T0 t = dictionary[num2];
							yield return t;
						}
					}
					}
				}
			}
            }
        }

        /// <summary>
        /// Returns the items of one row in dictionary order, or null rather than an empty sequence
        /// when that row has no items. The result is a live view of the row's dictionary.
        /// </summary>
        public IEnumerable<T0> P(int index)
        {
            Dictionary<int, T0> dictionary;
            if (rows.TryGetValue(index, out dictionary))
            {
                return dictionary.Values;
            }
            return null;
        }

        /// <summary>
        /// Yields items row by row in dictionary enumeration order, which need not be coordinate
        /// order.
        /// </summary>
        public IEnumerator<T0> GetEnumerator()
        {
            return (from d in this.rows.Values
                    from c in d.Values
                    select c).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Reading an empty slot returns null. Writing null removes the slot, and the row too once
        /// it is empty, so no empty row dictionaries remain, but the extents stay unchanged.
        /// Writing an item grows Columns and Rows to cover it.
        /// </summary>
        public T0 this[int column, int row]
        {
            get
            {
                Dictionary<int, T0> dictionary;
                if (!this.rows.TryGetValue(row, out dictionary))
                {
                    return default(T0);
                }
                T0 result;
                if (!dictionary.TryGetValue(column, out result))
                {
                    return default(T0);
                }
                return result;
            }
            set
            {
                if (value == null)
                {
                    Dictionary<int, T0> dictionary;
                    if (this.rows.TryGetValue(row, out dictionary))
                    {
                        dictionary.Remove(column);
                        if (dictionary.Count == 0)
                        {
                            this.rows.Remove(row);
                        }
                    }
                    return;
                }
                Dictionary<int, T0> dictionary2;
                if (!this.rows.TryGetValue(row, out dictionary2))
                {
                    dictionary2 = new Dictionary<int, T0>();
                    this.rows[row] = dictionary2;
                }
                dictionary2[column] = value;
                this.columnCount = Math.Max(this.columnCount, column + 1);
                this.rowCount = Math.Max(this.rowCount, row + 1);
            }
        }

        public int Columns
        {
            get
            {
                return this.columnCount;
            }
        }

        public int Rows
        {
            get
            {
                return this.rowCount;
            }
        }

        private Dictionary<int, Dictionary<int, T0>> rows;
        private int columnCount;
        private int rowCount;
    }

    /// <summary>
    /// Count starts at 256 and rises to index plus one when a higher index is written. Writing null
    /// never lowers it, and U resets it to 256 rather than zero, so Count is an extent and not the
    /// number of stored items.
    /// </summary>
    internal class DZV<T0> : IIndexedCollection<T0>, IEnumerable<T0>, IEnumerable where T0 : class
    {
        public DZV()
        {
            this.items = new Dictionary<int, T0>();
            this.count = 256;
        }

        public void U()
        {
            this.items.Clear();
            this.count = 256;
        }

        IEnumerator<T0> System.Collections.Generic.IEnumerable<T0>.GetEnumerator()
        {
            return this.items.Values.GetEnumerator();
        }

        IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.items.Values.GetEnumerator();
        }

        /// <summary>
        /// Missing indices read as null. A negative index is stored like any other key and leaves
        /// Count unchanged, because index plus one is then below 256.
        /// </summary>
        public T0 this[int index]
        {
            get
            {
                T0 result;
                if (this.items.TryGetValue(index, out result))
                {
                    return result;
                }
                return default(T0);
            }
            set
            {
                if (value == null)
                {
                    this.items.Remove(index);
                    return;
                }
                this.items[index] = value;
                this.count = Math.Max(this.count, index + 1);
            }
        }

        public int Count
        {
            get
            {
                return this.count;
            }
        }

        private Dictionary<int, T0> items;
        private int count;
    }
}
