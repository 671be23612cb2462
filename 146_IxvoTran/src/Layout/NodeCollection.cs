using System.Collections.Generic;

namespace Layout
{
    /// <summary>
    /// A list of nodes, each wrapping one item.
    /// </summary>
    internal class NodeCollection<T> : List<NodeCollection<T>.Node2>
    {
        /// <summary>
        /// A node of the collection.
        /// </summary>
        internal class Node2
        {
            internal T Item;

            internal Node2(T item)
            {
                Item = item;
            }
        }
    }
}
