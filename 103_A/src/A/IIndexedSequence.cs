/*
 * Declares an enumerable sequence with a settable integer indexer and a count.
 */
using System.Collections.Generic;
using System.Windows;

namespace         A
{
    internal interface IIndexedSequence<W> : IEnumerable<W>
    {
        W this[int index] { get; set; }
        
        int Count { get; }
    }
}
