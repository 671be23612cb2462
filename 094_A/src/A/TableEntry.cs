using System.Collections.Generic;
using System.Windows;

using IxvoTran.Scheduling;

namespace A
{
    /// <summary>
    /// An entry in the table data structure.
    /// Defines an item and contains the values to be displayed for each column.
    /// </summary>
    internal class TableEntry
    {
        private Item item;
        /// <summary>
        /// Null when the entry was created from the item alone.
        /// </summary>
        private Resource resource;
        List<TIY<object, string>> values;

        ///<summary>
        /// Creates a new TableEntry instance.
        ///</summary>
        public TableEntry(Item item) : this(item, null) { }

        /// <summary>
        /// Creates a new TableEntry instance.
        /// </summary>
		public TableEntry(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // Starts empty until callers add column values.
            this.values = new List<TIY<object, string>>();
        }

		public Item Item
        {
            get { return item; }
        }

		public Resource Resource
        {
            get { return resource; }
        }

		/// <summary>
		/// Returns the list itself, not a copy, so callers fill the column values through this
		/// property.
		/// </summary>
		public List<TIY<object, string>> Values
        {
            get { return values; }
        }
    }
}
