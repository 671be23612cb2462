/*
 * Declares an internal enumeration of thirty-five kinds and a generic interface that pairs a
 * boolean test with an action on items of one type.
 */
using System.Windows;

namespace Internal
{
    /// <summary>
    /// With no explicit values, members take int values 0 through 34 in declaration order, so
    /// reordering or inserting members changes the underlying numbers.
    /// </summary>
    internal enum ElementKind
    {
        Kind0,
        Kind1,
        Kind2,
        Kind3,
        Kind4,
        Kind5,
        Kind6,
        Kind7,
        Kind8,
        Kind9,
        Kind10,
        Kind11,
        Kind12,
        Kind13,
        Kind14,
        Kind15,
        Kind16,
        Kind17,
        Kind18,
        Kind19,
        Kind20,
        Kind21,
        Kind22,
        Kind23,
        Kind24,
        Kind25,
        Kind26,
        Kind27,
        Kind28,
        Kind29,
        Kind30,
        Kind31,
        Kind32,
        Kind33,
        Kind34,
    }

    internal interface IItemHandler<T>
    {
        bool CanHandle(T item);
        void Handle(T item);
    }

}
