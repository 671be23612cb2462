/*
 * Pairs an item and an optional resource with a growable list of values that callers fill after
 * construction.
 */
using IxvoTran.Scheduling;
namespace A
{
    using System.Collections.Generic;

    internal class ReportItemRow
    {
        private Item item = null;
        private Resource resource = null;
        private List<OBV<object, string>> values = null;

        /// <summary>
        /// Chains with a null resource, so Resource returns null for rows built from an item alone.
        /// </summary>
        public ReportItemRow(Item item) : this(item, null)
        {
        }

        public ReportItemRow(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            this.values = new List<OBV<object, string>>();
        }

        public Item Item
        {
            get
            {
                return this.item;
            }
        }

        public Resource Resource
        {
            get
            {
                return this.resource;
            }
        }

        /// <summary>
        /// Returns the constructor's list itself rather than a copy, so callers add entries to it
        /// directly.
        /// </summary>
        public List<OBV<object, string>> Values
        {
            get
            {
                return this.values;
            }
        }
    }
}
