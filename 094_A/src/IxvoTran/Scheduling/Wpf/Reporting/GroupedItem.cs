/*
 * Wraps one Item, with an optional Resource, and a growable list of object and string pairs that
 * callers fill after construction.
 */
using System;
using System.Collections.Generic;

using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
    internal class GroupedItem
    {
        private Item model;
        private Resource resource;
        private List<Tuple<object, string>> values;

        /// <summary>
        /// Leaves Resource null, so readers of Resource must handle a missing one.
        /// </summary>
        public GroupedItem(Item model)
            : this(model, null)
        {

        }
        public GroupedItem(Item model, Resource resource)
        {
            this.model = model;
            this.resource = resource;
            this.values = new List<Tuple<object, string>>();
        }

        public Item Item
        {
            get { return this.model; }
        }

        public Resource Resource
        {
            get { return this.resource; }
        }

        /// <summary>
        /// Returns the one list made in the constructor, never null, so entries are added straight
        /// to it.
        /// </summary>
        public List<Tuple<object, string>> Values
        {
            get { return this.values; }
        }
    }
}
