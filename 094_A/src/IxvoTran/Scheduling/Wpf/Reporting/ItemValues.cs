using IxvoTran.Scheduling;
using System.Collections.Generic;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
    /// <summary>
    /// Represents an item along with the values
    /// of its custom properties.
    /// </summary>
    internal class ItemValues
    {
        private Item item; // item
        /// <summary>
        /// Null whenever the single-argument constructor is used.
        /// </summary>
        private Resource resource; // resource of the item
        /// <summary>
        /// Each pair holds the value first and its column header second.
        /// </summary>
        private List<Pair<object, string>> values; // values and headers

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemValues"/> class.
        /// </summary>
        /// <param name="item">The item to wrap.</param>
        public ItemValues(Item item) : this(item, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemValues"/> class.
        /// </summary>
        /// <param name="item">The item to wrap.</param>
        /// <param name="resource">The resource of the item.</param>
        public ItemValues(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // Always created here, so Values is never null even when the item has no custom
            // values. The property returns this same list, so entries that callers add are stored
            // with this object.
            values = new List<Pair<object, string>>();
        }

        /// <summary>
        /// Gets the wrapped item.
        /// </summary>
        public Item Item => item;

        /// <summary>
        /// Gets the item's resource.
        /// </summary>
        /// <remarks>Returns null if the item is not attached to a resource.</remarks>
        public Resource Resource => resource;

        /// <summary>
        /// Gets a list of item values and their headers.
        /// </summary>
        public List<Pair<object, string>> Values => values;
    }
}
