using System;
using IxvoTran.Common;
using IxvoTran.Json;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents an exception to the recurrence pattern of a recurring item.
	/// </summary>
	public class RecurrenceException
	{
        /// <summary>
        /// Initializes a new instance of the RecurrenceException class.
        /// </summary>
        internal RecurrenceException(Item item, int index)
        {
            _item = item;
            _index = index;
            _isDeleted = false;
        }

        internal void MarkDeleted()
        {
            _isDeleted = true;
        }

        /// <summary>
        /// Gets or sets the index of the previously scheduled occurrence (expected index).
        /// </summary>
        internal int Index
        {
            get { return _index; }
            set { _index = value; }
        }

        /// <summary>
        /// Gets a reference to the item that this exception belongs to.
        /// </summary>
        public Item Item
        {
            get { return _item; }
            internal set { _item = value; }
        }

        /// <summary>
        /// Gets a value that specifies whether the the exception is a deleted occurrence.
        /// </summary>
        public bool IsDeleted
        {
            get { return _isDeleted; }
            internal set { _isDeleted = value; }
        }

        private Item _item;
        private int _index;
        private bool _isDeleted;
	}
}
