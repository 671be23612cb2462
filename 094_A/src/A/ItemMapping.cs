using IxvoTran.Scheduling;
using System.Collections.Generic;

namespace A {

    /// <summary>
    /// Represents an item mapping
    /// </summary>
    internal class ItemMapping {
        /// <summary>
        /// Set only in the constructor; the mapping exposes no setters.
        /// </summary>
        private Item item;
        private Resource resource;
        private List<ROQ<object, string>> values;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemMapping"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemMapping(Item item) : this(item, null) {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemMapping"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="resource">The resource.</param>
        public ItemMapping(Item item, Resource resource) {

            this.item = item;
            // Null when built with the single-argument constructor, so readers of Resource must
            // allow for an item without a resource.
            this.resource = resource;
            // Created once and never replaced, so Values always returns this same non-null list
            // and callers add their pairs to it directly.
            this.values = new List<ROQ<object, string>>();
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <value>
        /// The item.
        /// </value>
        public Item Item {
            get { return this.item; }
        }

        /// <summary>
        /// Gets the resource.
        /// </summary>
        /// <value>
        /// The resource.
        /// </value>
        public Resource Resource {
            get { return this.resource; }
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        public List<ROQ<object, string>> Values {
            get { return this.values; }
        }
    }
}
