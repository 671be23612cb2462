using System;
using IxvoTran.Scheduling;

namespace A
{
    /// <summary>
    /// Provides data for item events that specify whether the item is deleted.
    /// </summary>
    internal class ItemChangedEventArgs : ItemEventArgs
    {
        /// <summary>
        /// The deleted flag is fixed at construction and cannot change afterwards.
        /// </summary>
        private Boolean deleted;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemChangedEventArgs"/> class.
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="deleted">Specifies whether the item is deleted.</param>
        public ItemChangedEventArgs(Item item, bool deleted) : base (item)
        {
            // The item itself goes to the base class, so this class adds only the deleted flag.
            this.deleted = deleted;
        }

        /// <summary>
        /// Gets whether the item is deleted.
        /// </summary>
        public bool IsDeleted
        {
            get { return deleted; }
        }
    }
}
