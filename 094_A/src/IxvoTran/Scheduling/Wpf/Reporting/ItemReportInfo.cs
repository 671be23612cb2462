using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
    internal class ItemReportInfo
    {
        /// <summary>
        /// Resource stays null for an entry not shown under any resource.
        /// </summary>
        public ItemReportInfo(Item item) : this(item, null)
        {
        }

        public ItemReportInfo(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // Created empty here so Values is never null; the getter returns this same list, so
            // the report adds its value-and-label pairs straight into it.
            this.values = new List<Tuple<object, string>>();
        }

        /// <summary>
        /// Gets the Scheduling.Item associated with this ItemReportInfo instance.
        /// </summary>
        public Item Item
        {
            get { return item; }
        }

        /// <summary>
        /// Gets the Resource associated with this ItemReportInfo instance.
        /// </summary>
        public Resource Resource
        {
            get { return resource; }
        }

        /// <summary>
        /// Gets the value and label pairs of this ItemReportInfo instance.
        /// </summary>
        public List<Tuple<object, string>> Values
        {
            get { return values; }
        }

        private Item item;
        private Resource resource;
        private List<Tuple<object, string>> values;
    }
}
