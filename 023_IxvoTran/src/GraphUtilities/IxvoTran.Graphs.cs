/*
 * Helpers that map each item of a collection through a dictionary and find the first item two
 * collections share.
 */
using System.Collections.Generic;

namespace GraphUtilities
{
  enum Ordinal { First, Second, Third, Fourth }

  class CollectionHelper
  {
    public static List<K> MapAll<K>(ICollection<K> items, Dictionary<K, K> map)
    {
      List<K> result = new List<K>() ;
      // A key missing from the map throws KeyNotFoundException; input order and duplicates carry
      // through.
      foreach (K item in items) result.Add(map[item]) ;
      return result ;
    }

    public static K FindFirstCommon<K>(ICollection<K> first, ICollection<K> second) where K : class
    {
      foreach (K left in first)
        foreach (K right in second)
          if (left == right) return left ;

      // Null when nothing matches or either collection is empty.
      return default(K) ;
    }
  }
}
