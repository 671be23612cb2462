/*
 * Two static helpers over collections: one translates every item through a dictionary into a new
 * list, the other returns the first element of one collection that also occurs in another. A
 * four-member enum sits beside them.
 */
using System.Collections;
using System.Collections.Generic;

namespace IxvoTran.Graphs
{
    internal class CollectionUtils
    {
        public static System.Collections.Generic.List<T> MapAll<T>(System.Collections.Generic.ICollection<T> items, System.Collections.Generic.Dictionary<T, T> map)
        {
            System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
            foreach (var item in items)
            {
                // The indexer throws KeyNotFoundException for any item missing from map, so the
                // result keeps the input's order and count.
                result.Add(map[item]);
            }

            return result;
        }

        public static T FindCommon<T>(System.Collections.Generic.ICollection<T> items, System.Collections.Generic.ICollection<T> others)
          where T : class
        {
            foreach (var item in items)
            {
                foreach (var other in others)
                {
                    // With the class constraint, == compares references, not Equals. Outer order
                    // decides which match wins.
                    if (item == other) return item;
                }
            }

            // Reached when either collection is empty or nothing is shared.
            return null;
        }

        public CollectionUtils() { }
    }

    internal enum ValueKind
    {
        First,
        Second,
        Third,
        Fourth
    }
}
