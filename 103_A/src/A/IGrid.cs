/*
 * Declares an enumerable two-dimensional store that is indexed by column first and then row, and
 * that reports its Columns and Rows counts.
 */
using System.Collections;
using System.Collections.Generic;

namespace A;

internal interface IGrid<V> : IEnumerable<V>, IEnumerable
{
    V this[int column, int row] { get; set; }

    int Columns { get; }

    int Rows { get; }
}
