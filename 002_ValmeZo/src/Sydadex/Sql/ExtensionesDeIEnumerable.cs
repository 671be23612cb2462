using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql
{
    public static class ExtensionesDeIEnumerable
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var i in items.ToList()) action(i);
        }

        /// <summary>
        /// The first item that is not null; null (default) when there is none.
        /// </summary>
        public static T FirstNotNull<T>(this IEnumerable<T> items) => items == null ? default(T) : items.FirstOrDefault(i => i != null);

        public static T FirstNotNull<T>(this IEnumerable items) => items == null ? default(T) : Enumerable.OfType<T>(items).FirstOrDefault();

        public static object FirstNotNull(this IEnumerable items) => items == null ? null : Enumerable.Cast<object>(items).FirstOrDefault(i => i != null);

        public static T FirstOrDefaultOfType<T>(this IEnumerable items) => items == null ? default(T) : items.OfType<T>().FirstOrDefault();

        public static IEnumerable<T> SkipNulls<T>(this IEnumerable<T> items) => items.EmptyIfNull().Where(i => i != null);

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items) => items == null || !items.Any();

        /// <summary>
        /// Whether both hold the same items in the same order (two nulls count as the same).
        /// </summary>
        public static bool TieneLoMismo<T>(this IEnumerable<T> items, IEnumerable<T> others) =>
            items == null || others == null ? items == null && others == null : items.SequenceEqual(others);

        public static bool IsIn<T>(this T item, IEnumerable<T> items) => items.EmptyIfNull().Contains(item);

        /// <summary>
        /// The position of the item in the sequence; -1 when it is not in it.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T item) =>
            items.Select((i, n) => (i, n)).Where(p => EqualityComparer<T>.Default.Equals(p.i, item)).Select(p => p.n).DefaultIfEmpty(-1).First();

        /// <summary>
        /// The values of a dictionary, as items of that type.
        /// </summary>
        public static IEnumerable<T> IteratorValues<T>(this IDictionary dictionary) => Enumerable.Cast<T>(dictionary.Values);

        /// <summary>
        /// The items in a list; null when there are none.
        /// </summary>
        public static List<T> NullIfEmpty<T>(this ICollection<T> items) => items == null || items.Count == 0 ? null : items.ToList();

        /// <summary>
        /// The items of an untyped sequence (a DataRowCollection...) as a list of that type.
        /// </summary>
        public static List<T> ToList<T>(this IEnumerable items) => Enumerable.Cast<T>(items).ToList();

        public static void AddIfNotExists<T>(this IList<T> list, T item)
        {
            if (!list.Contains(item)) list.Add(item);
        }

        /// <summary>
        /// Puts the item just after another one (moving it there if it is in the list already);
        /// last when the other one is not in the list; an item that is the other one and is in
        /// the list stays where it is.
        /// </summary>
        public static void AddOrMoveAfter<T>(this IList<T> list, T item, T after)
        {
            if (EqualityComparer<T>.Default.Equals(item, after) && list.Contains(item)) return;
            list.Remove(item);
            var index = list.IndexOf(after);
            list.Insert(index < 0 ? list.Count : index + 1, item);
        }
    }
}
