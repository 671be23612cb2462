using System;
using System.Collections.Generic;
using IxvoTran.Scheduling;

namespace A
{
    /// <summary>
    /// Represents an item cell in the report grid.
    /// </summary>
    internal class ItemCell
    {
        /// <summary>
        /// Leaves Resource null, for a cell that belongs to no resource.
        /// </summary>
        public ItemCell(IxvoTran.Scheduling.Item item)
            : this(item, null)
        { 
        }

        public ItemCell(IxvoTran.Scheduling.Item item, IxvoTran.Scheduling.Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // Created here so Values is never null; the getter returns this same list, so the cell
            // is filled by adding pairs to it directly.
            values = new List<TAH<object, string>>();
        }

        /// <summary>
        /// Gets the scheduling item associated with the cell.
        /// </summary>
        public IxvoTran.Scheduling.Item Item
        {
            get { return item; }
        }

        /// <summary>
        /// Gets the resource associated with the cell, if any.
        /// </summary>
        public IxvoTran.Scheduling.Resource Resource
        {
            get { return resource; }
        }

        private IxvoTran.Scheduling.Item item;
        private IxvoTran.Scheduling.Resource resource;

        /// <summary>
        /// Gets a collection of binding path - value pairs used to initialize the 
        /// cell.
        /// </summary>
        public List<TAH<Object, String>> Values
        {
            get { return values; }
        }

        private List<TAH<Object, String>> values;
    }
}
