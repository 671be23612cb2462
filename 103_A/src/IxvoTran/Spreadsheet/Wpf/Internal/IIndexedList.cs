/*
 * Defines a small enumerable list with a read-write integer indexer and a Count, but with no
 * members to add or remove items.
 */
using System.Collections;
using System.Collections.Generic;
using IxvoTran.Spreadsheet.Wpf;

namespace IxvoTran.Spreadsheet.Wpf.Internal
{
    internal interface IIndexedList<T> : IEnumerable<T>, IEnumerable
    {
        T this[int index]
        {
            get;
            set;
        }

        int Count
        {
            get;
        }
    }
}
