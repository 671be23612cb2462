using System;
using System.Collections.Concurrent;

namespace Sydadex.Sql
{
    /// <summary>
    /// Values computed once per owner type and key, and kept for the life of the process.
    /// </summary>
    public static class InstanceMemorizer<TOwner>
    {
        static readonly ConcurrentDictionary<string, Lazy<object>> Values = new ConcurrentDictionary<string, Lazy<object>>();

        public static object GetOnce(Func<object> valueFactory, string key) =>
            Values.GetOrAdd(key, k => new Lazy<object>(valueFactory)).Value;
    }
}
