/*
 * Gives Dictionary a Contains extension that reports whether a key is present.
 */
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    internal static class Interop
    {
        public static bool Contains<K, V>(this Dictionary<K, V> dictionary, K key)
        {
            return dictionary.ContainsKey(key);
        }
    }
}
