/*
 * Pairs a scheduling Item with an optional Resource and a list of HCV<object, string> entries that
 * starts empty; item and resource are fixed at construction.
 */
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
    internal class RHV
    {
        private Item item;
        private Resource resource;
        private List<HCV<object, string>> values;

        /// <summary>
        /// Leaves Resource null.
        /// </summary>
        public RHV(Item item)
            : this(item, null)
        {
        }

        public RHV(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            this.values = new List<HCV<object, string>>();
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
        /// Returns the stored list itself, so entries callers add stay on this object.
        /// </summary>
        public List<HCV<object, string>> Values
        {
            get { return values; }
        }
    }
}
