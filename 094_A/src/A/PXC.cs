/*
 * Pairs an Item with an optional Resource and a list of TXC<object, string> entries; the class
 * never fills the list itself, so callers add to it through Values.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using IxvoTran.Scheduling;

namespace A
{
    internal class PXC
    {
        private Item item;
        private Resource resource;
        private List<TXC<object, string>> values;

        /// <summary>
        /// Chains to the two-argument constructor, so Resource stays null.
        /// </summary>
        public PXC(Item item)
            : this(item, null)
        {}

        public PXC(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // Created here so Values is never null, even before any entry is added.
            values = new List<TXC<object, string>>();
        }

        public Item Item {
            get { return item; }
        }

        public Resource Resource {
            get { return resource; }
        }

        public List<TXC<object, string>> Values {
            get { return values; }
        }
    }
}
