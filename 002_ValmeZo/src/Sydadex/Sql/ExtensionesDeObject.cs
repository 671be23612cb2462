using System;
using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql
{
    public static class ExtensionesDeObject
    {
        /// <summary>
        /// The object as T, or default when it isn't one.
        /// </summary>
        public static T Cast<T>(this object obj) => obj is T t ? t : default(T);

        public static bool IsNotNull(this object obj) => obj != null;

        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> items) => items ?? Enumerable.Empty<T>();

        public static System.Collections.IEnumerable EmptyIfNull(this System.Collections.IEnumerable items) => items ?? Enumerable.Empty<object>();

        public static TValue GetIfExists<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key, TValue defaultValue = default(TValue)) =>
            dic != null && key != null && dic.TryGetValue(key, out var v) ? v : defaultValue;

        public static bool Contains<TKey, TValue>(this IDictionary<TKey, TValue> dic, TKey key) => dic.ContainsKey(key);

        public static T SyncResult<T>(this System.Threading.Tasks.Task<T> task) => task.GetAwaiter().GetResult();
    }
}
