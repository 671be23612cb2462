using System.Collections;
using System.Collections.Generic;

namespace A;

/// <typeparam name="V">Type of elements contained in the collection.</typeparam>
internal interface IIndexedCollection<V> : IEnumerable<V>, IEnumerable
{
    /// <summary>
    /// Index-based access to an element of the collection.
    /// </summary>
    V this[int index] { get; set; }

    int Count { get; }
}
