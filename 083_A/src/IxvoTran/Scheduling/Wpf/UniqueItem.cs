/*
 * Wraps an item as a hash key: an occurrence of a recurrence is identified by its master item plus
 * its occurrence index, and a non-recurring item by itself. The hash combines the key item's hash
 * with that index. Equality defers to Represents, which by default also keeps a plain occurrence
 * and an exception at the same index apart. UniqueItemComparer forwards both operations, so the
 * type can be handed to generic collections as their equality comparer.
 */
using System;

namespace IxvoTran.Scheduling.Wpf
{
    /// <summary>
    /// Used as a hash key, always refers to an actual item instead of its recurrence.
    /// </summary>
    internal sealed class UniqueItem
    {
        private Item _item;
        private Item _trueItem;
        /// <summary>
        /// -1 for non-recurring items; otherwise the occurrence's position within its recurrence,
        /// paired with the master stored in _item.
        /// </summary>
        private int _index;

        public UniqueItem(Item item)
        {
            _trueItem = item;
            if (item.RecurrenceState == RecurrenceState.None)
            {
                _item = item;
                _index = -1;
                return;
            }

            _item = item.Recurrence.Master;
            _index = item.OccurrenceIndex;
        }

        public override int GetHashCode()
        {
            return _item.GetHashCode() ^ _index;
        }

        public override bool Equals(object obj)
        {
            UniqueItem other = obj as UniqueItem;
            if (other == null)
                return false;
            // Reference equality short-cuts the comparison before the slower Represents check.
            if (this == other)
                return true;

            return Represents(other.TrueItem);
        }

        public bool Represents(Item item)
        {
            return Represents(item, true);
        }

        public bool Represents(Item item, bool exceptionIsDifferent)
        {
            if (item.RecurrenceState == RecurrenceState.None)
                return _item == item;
            
            if (exceptionIsDifferent)
            {
                // A plain occurrence and an exception that share a master and index count as
                // different keys when either side is the exception.
                if ((_trueItem.RecurrenceState == RecurrenceState.Occurrence &&
                    item.RecurrenceState == RecurrenceState.Exception) ||
                    (item.RecurrenceState == RecurrenceState.Occurrence &&
                    _trueItem.RecurrenceState == RecurrenceState.Exception))
                {
                    return false;
                }
            }

            return item.Recurrence.Master == _item &&
                item.OccurrenceIndex == _index;
        }

        public Item Item
        {
            get { return _item; }
        }

        public Item TrueItem
        {
            get { return _trueItem; }
        }

        public int RecurrenceIndex
        {
            get { return _index; }
        }
    }

    internal class UniqueItemComparer : System.Collections.Generic.IEqualityComparer<UniqueItem>
    {
        public bool Equals(UniqueItem x, UniqueItem y)
        {
            return x.Equals(y);
        }

        public int GetHashCode(UniqueItem obj)
        {
            return obj.GetHashCode();
        }
    }
}
