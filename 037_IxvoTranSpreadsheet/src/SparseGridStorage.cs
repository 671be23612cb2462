using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Sparse representation of an IGridStorage.
    /// </summary>
    /// <remarks>
    /// This implementation has enhanced methods for accessing all cells
    /// that are non-null.
    /// </remarks>
    /// <typeparam name="T">Reference type parameter for storage data type.</typeparam>
    internal class SparseGridStorage<T> : IGridStorage<T>
        where T : class
    {
        /// <summary>
        /// Cells are stored by row, then by column. Rows with no cells are removed, so the outer
        /// keys are only occupied rows.
        /// </summary>
        Dictionary<int, Dictionary<int, T>> rows;
        int columns;
        int rowCount;

        /// <summary>
        /// Initializes a new <see cref="SparseGridStorage&lt;T&gt;"/> instance.
        /// </summary>
        public SparseGridStorage()
        {
            rows = new Dictionary<int, Dictionary<int, T>>();
        }

        /// <inheritdoc/>
        public void Clear()
        {
            rows.Clear();
            columns = 0;
            rowCount = 0;
        }

        /// <inheritdoc/>
        public void UpdateDimensions()
        {
            // Recomputed from scratch because the setter only ever grows the bounds; removals
            // shrink them only through this call.
            columns = 0;
            rowCount = 0;

            foreach (int row in rows.Keys)
            {
                foreach (int column in rows[row].Keys)
                {
                    columns = Math.Max(columns, column + 1);
                    rowCount = Math.Max(rowCount, row + 1);
                }
            }
        }

        /// <summary>
        /// Enumerates the items in a range.
        /// </summary>
        /// <param name="left">Index of the left column to include in result.</param>
        /// <param name="top">Index of the top row to include in result.</param>
        /// <param name="right">Index of the right column to include in result.</param>
        /// <param name="bottom">Index of the bottom row to include in result.</param>
        /// <returns>An enumeration of stored cells.</returns>
        public IEnumerable<T> GetRange(
            int left,
            int top,
            int right,
            int bottom)
        {
            // This scans every stored row instead of the requested range, so its cost depends on
            // the number of occupied rows. Dictionary order means cells are not returned in row or
            // column order.
            foreach (int row in rows.Keys)
            {
                if (row < top || row > bottom)
                {
                    continue;
                }

                foreach (int column in rows[row].Keys)
                {
                    if (column < left || column > right)
                    {
                        continue;
                    }

                    yield return rows[row][column];
                }
            }
        }

        /// <summary>
        /// Enumerates the non-null items in storage.
        /// </summary>
        /// <returns>An enumeration of stored cells.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return rows.Values.SelectMany(row => row.Values).GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <inheritdoc/>
        public T this[int column, int row]
        {
            get
            {
                if (!rows.TryGetValue(row, out Dictionary<int, T> r))
                {
                    return null;
                }

                if (!r.TryGetValue(column, out T result))
                {
                    return null;
                }

                return result;
            }

            set
            {
                // Assigning null removes the cell; it does not store a null. Bounds are left
                // unchanged until UpdateDimensions.
                if (value == null)
                {
                    if (rows.TryGetValue(row, out Dictionary<int, T> r))
                    {
                        r.Remove(column);

                        if (r.Count == 0)
                        {
                            rows.Remove(row);
                        }
                    }

                    return;
                }

                if (!rows.TryGetValue(row, out Dictionary<int, T> rw))
                {
                    rw = new Dictionary<int, T>();
                    rows[row] = rw;
                }

                rw[column] = value;

                // Columns and Rows are one past the highest index stored.
                columns = Math.Max(columns, column + 1);
                rowCount = Math.Max(rowCount, row + 1);
            }
        }

        /// <inheritdoc/>
        public int Columns => columns;

        /// <inheritdoc/>
        public int Rows => rowCount;
    }
}
