/*
 * Stores grid items in one dictionary keyed by an IndexPath built from column and row, so only
 * non-null items take space. Columns and Rows only grow on writes. Storing at column 3, row 5
 * gives 4 and 6, and removing that item leaves them as they are until UpdateDimensions rescans the
 * keys, reading Index1 as the column and Index2 as the row.
 */
using System;
using System.Collections.Generic;

namespace IxvoTran.Spreadsheet
{
    internal class SparseGridStorageOld<T> : IGridStorage<T>
        where T : class
    {
        Dictionary<IndexPath, T> cells;
        int columns;
        int rows;

        public SparseGridStorageOld()
            : this(null)
        {
        }

        /// <summary>
        /// A null comparer makes the dictionary use the default equality for IndexPath.
        /// </summary>
        public SparseGridStorageOld(IEqualityComparer<IndexPath> comparer)
        {
            this.cells = new Dictionary<IndexPath, T>(comparer);
        }

        public void Clear()
        {
            this.cells.Clear();
            this.columns = 0;
            this.rows = 0;
        }

        public void UpdateDimensions()
        {
            columns = 0;
            rows = 0;
            foreach (IndexPath path in this.cells.Keys)
            {
                this.columns = Math.Max(this.columns, path.Index1 + 1);
                this.rows = Math.Max(this.rows, path.Index2 + 1);
            }
        }

        /// <summary>
        /// Items come out in dictionary order, not by row or column.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return this.cells.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.cells.Values.GetEnumerator();
        }

        public T this[int column, int row]
        {
            get
            {
                IndexPath path = new IndexPath(column, row);
                T result;
                if (this.cells.TryGetValue(path, out result))
                {
                    return result;
                }
                return null;
            }
            set
            {
                IndexPath path = new IndexPath(column, row);
                // Assigning null removes the entry, so no null is stored and enumeration yields
                // only items.
                if (value == null)
                {
                    this.cells.Remove(path);
                }
                else
                {
                    this.cells[path] = value;
                    this.columns = Math.Max(this.columns, column + 1);
                    this.rows = Math.Max(this.rows, row + 1);
                }
            }
        }

        public int Columns
        {
            get { return this.columns; }
        }

        public int Rows
        {
            get { return this.rows; }
        }
    }
}
