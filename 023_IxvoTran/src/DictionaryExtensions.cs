/*
 * Adds a HasKey extension that simply forwards to Dictionary.ContainsKey.
 */
using System.Collections.Generic;

internal static class DictionaryExtensions
{
    public static bool HasKey<TKey, TVal>(this Dictionary<TKey, TVal> dict, TKey key)
    {
        return dict.ContainsKey(key);
    }
}
