using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace A
{
    /// <summary>
    /// Represents a schedule item and its parent resource.
    /// </summary>
    internal class CalendarItem
    {
        private Item item;
        /// <summary>
        /// Null when the single-argument constructor was used, so readers of Resource must allow
        /// for a missing parent.
        /// </summary>
        private Resource resource;
        private List<JKV<Object, string>> values;

        /// <summary>
        /// Initializes a new instance of the <b>CalendarItem</b> class.
        /// </summary>
        /// <param name="item">Schedule item represented by this object.</param>
        public CalendarItem(Item item)
            : this(item, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <b>CalendarItem</b> class.
        /// </summary>
        /// <param name="item">Schedule item represented by this object.</param>
        /// <param name="resource">Parent resource.</param>
        public CalendarItem(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // Created up front so Values is never null; the getter returns this same list, so
            // callers add entries to it in place rather than replacing it.
            values = new List<JKV<object, string>>();
        }

        /// <summary>
        /// Gets the schedule item represented by this instance.
        /// </summary>
        public Item Item
        {
            get { return item; }
        }

        /// <summary>
        /// Gets the parent resource.
        /// </summary>
        public Resource Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Gets the values associated with this item.
        /// </summary>
        public List<JKV<Object, string>> Values
        {
            get { return values; }
        }
    }
}
