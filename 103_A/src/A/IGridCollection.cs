/*
 * Declares an enumerable two-dimensional collection indexed by column then row, with column and
 * row counts.
 */
using System.Collections.Generic;
using System.Windows;

namespace         A
{
    internal interface IGridCollection<W> : IEnumerable<W>
    {
        W this[int column, int row] { get; set; }

        int Columns { get; }

        int Rows { get; }
    }
}
