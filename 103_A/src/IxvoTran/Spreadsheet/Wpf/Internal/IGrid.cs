/*
 * Describes a two-dimensional, enumerable store with a settable indexer that takes the column
 * first and then the row. It also gives read-only Columns and Rows counts.
 */
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal interface IGrid<T> : IEnumerable<T>, IEnumerable
    {
        T this[int column, int row]
        {
            get;
            set;
        }

        int Columns
        {
            get;
        }

        int Rows
        {
            get;
        }
    }
}
