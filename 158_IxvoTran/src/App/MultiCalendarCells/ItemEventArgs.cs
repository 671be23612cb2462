/*
 * Event argument types that pass an Item to handlers together with either an index or a deleted
 * flag; ItemEventArgs holds the item itself.
 */
using System;
using IxvoTran.Scheduling;

namespace App.MultiCalendarCells
{
    internal class ItemIndexEventArgs : ItemEventArgs
    {
        /// <summary>
        /// Set only in the constructor and exposed without a setter, so the index stays fixed for
        /// the event's lifetime.
        /// </summary>
        private int resIndex;

        public ItemIndexEventArgs(Item item, int index)
            : base (item)
        {
            this.resIndex = index;
        }

        public int Index
        {
            get { return this.resIndex; }
        }
    }

    internal class ItemDeletedEventArgs :ItemEventArgs
    {
        private bool isDeleted;

        public ItemDeletedEventArgs(
            Item item,
            bool isDeleted)
            : base(item)
        {
            this.isDeleted = isDeleted;
        }

        public bool IsDeleted
        {
            get { return this.isDeleted; }
        }
    }
}
