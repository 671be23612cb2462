/*
 * Static helpers that translate each element of a collection through a dictionary, and that find
 * the first element two collections share.
 */
using System.Collections.Generic;

internal class CollectionUtil
{

    public static List<T> MapToList<T>(ICollection<T> items, Dictionary<T, T> map)
    {
        List<T> result = new List<T>();
        foreach (T item in items)
        {
            // A missing key throws KeyNotFoundException, so every item must be a key in map;
            // output keeps the order in which items enumerates.
            result.Add(map[item]);
        }
        return result;
    }

    public static T FindFirstCommon<T>(ICollection<T> first, ICollection<T> second)
      where T : class
    {
        foreach (T left in first)
            foreach (T right in second)
                if (left == right)
                {
                    return left;
                }
        return null;
    }
}
