/*
 * Static helpers that translate items through a dictionary and find an element shared by two
 * collections.
 */
namespace IxvoTran.Graphs
{
    using System.Collections.Generic;

    internal class CollectionUtils
    {
        #region Map
        public static List<T> Map<T>(ICollection<T> items, Dictionary<T, T> mapping)
        {
            List<T> result = new List<T>();
            // An item missing from mapping throws KeyNotFoundException; the output keeps the input
            // order and repeats duplicates.
            foreach (var item in items)
                result.Add(mapping[item]);

            return result;
        }
        #endregion

        #region FindCommon
        public static T FindCommon<T>(ICollection<T> first, ICollection<T> second)
            where T : class
        {
            foreach (var a in first)
                foreach (var b in second)
                    if (a == b)
                        return a;

            return null;
        }
        #endregion
    }
}
