/*
 * Stores class-typed cells of a grid sparsely, as a dictionary of rows where each row is a
 * dictionary from column to value, so only cells that hold a value take memory. Assigning null
 * through the indexer removes a cell and drops a row that becomes empty. Assigning a value creates
 * its row on demand. Columns and Rows are extents, one past the highest column and row set. They
 * grow on assignment but do not shrink on removal until UpdateSize rescans the stored keys or
 * Clear resets everything. Reading an absent cell gives null.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet.Wpf
{
    internal class SparseGrid<T> : ISparseGrid<T>, System.Collections.Generic.IEnumerable<T>, System.Collections.IEnumerable where T : class
    {
        /// <summary>
        /// The outer key is the row index and the inner key is the column index; a row entry exists
        /// only while it holds at least one cell, because the setter drops emptied rows.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, T>> rows;

        private int columnCount;

        private int rowCount;

        public SparseGrid()
        {
            rows = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, T>>();
        }

        public void Clear()
        {
            rows.Clear();
            columnCount = 0;
            rowCount = 0;
        }

        /// <summary>
        /// Recomputes both extents from the keys actually stored. For example, cells at (column 3,
        /// row 0) and (column 1, row 7) give Columns 4 and Rows 8, and an empty grid gives 0 and 0.
        /// </summary>
        public void UpdateSize()
        {
            columnCount = 0;
            rowCount = 0;
            using (System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, T>>.KeyCollection.Enumerator keyCollection = rows.Keys.GetEnumerator())
            {
                while (keyCollection.MoveNext())
                {
                    int current = keyCollection.Current;
                    using (System.Collections.Generic.Dictionary<int, T>.KeyCollection.Enumerator enumerator2 = rows[current].Keys.GetEnumerator())
                    {
                        while (enumerator2.MoveNext())
                        {
                            int current2 = enumerator2.Current;
                            columnCount = System.Math.Max(columnCount, current2 + 1);
                            rowCount = System.Math.Max(rowCount, current + 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks every stored row rather than the index range, so cost follows the number of stored
        /// rows and cells. Both bounds are inclusive, and cells come out in dictionary order, not
        /// sorted by position.
        /// </summary>
        public System.Collections.Generic.IEnumerable<T> GetRange(int firstColumn, int firstRow, int lastColumn, int lastRow)
        {
            foreach (int row in rows.Keys)
            {
                if (row < firstRow || row > lastRow)
                {
                    continue;
                }
                System.Collections.Generic.Dictionary<int, T> cells = rows[row];
                foreach (int column in cells.Keys)
                {
                    if (column >= firstColumn && column <= lastColumn)
                    {
                        yield return cells[column];
                    }
                }
            }
        }

        /// <summary>
        /// Returns the row dictionary's live value collection rather than a copy. A row with no
        /// cells gives null, not an empty sequence, so callers must check for null.
        /// </summary>
        public System.Collections.Generic.IEnumerable<T> GetRow(int row)
        {
            if (rows.TryGetValue(row, out System.Collections.Generic.Dictionary<int, T> value))
            {
                return value.Values;
            }
            return null;
        }

        public System.Collections.Generic.IEnumerator<T> GetEnumerator()
        {
            System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<int, T>>.ValueCollection values = rows.Values;
            // Flattens all rows into one sequence of cell values, in dictionary enumeration order.
            return System.Linq.Enumerable.SelectMany(values, row => row.Values).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Takes column first and then row, the reverse of the storage nesting.
        /// </summary>
        public T this[int column, int row]
        {
            get
            {
                if (!rows.TryGetValue(row, out System.Collections.Generic.Dictionary<int, T> value))
                {
                    return default(T);
                }
                if (!value.TryGetValue(column, out T value2))
                {
                    return default(T);
                }
                return value2;
            }
            set
            {
                System.Collections.Generic.Dictionary<int, T> dictionary;
                // Null means delete: the cell is removed, and an emptied row is dropped so that
                // UpdateSize and GetRow never see empty rows. Columns and Rows are left as they
                // were.
                if (value == null)
                {
                    if (rows.TryGetValue(row, out dictionary))
                    {
                        _ = dictionary.Remove(column);
                        if (dictionary.Count == 0)
                        {
                            _ = rows.Remove(row);
                        }
                    }
                    return;
                }
                if (!rows.TryGetValue(row, out dictionary))
                {
                    dictionary = new System.Collections.Generic.Dictionary<int, T>();
                    rows[row] = dictionary;
                }
                dictionary[column] = value;
                // Setting column 9 of row 2 on an empty grid makes Columns 10 and Rows 3.
                columnCount = System.Math.Max(columnCount, column + 1);
                rowCount = System.Math.Max(rowCount, row + 1);
            }
        }

        public int Columns => columnCount;

        public int Rows => rowCount;
    }
}
