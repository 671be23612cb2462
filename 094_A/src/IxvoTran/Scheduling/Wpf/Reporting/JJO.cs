/*
 * Bundles an Item with an optional Resource and a mutable list of DJO<object, string> values that
 * starts empty; item and resource are set once in the constructor and then only read.
 */
using System;
using System.Collections.Generic;


using IxvoTran.Scheduling;

namespace IxvoTran.Scheduling.Wpf.Reporting
{
    class JJO
    {
        // Fields
        Item item;
        Resource resource;
        List<DJO<Object, String>> values;

        // Constructors
        public JJO(Item item)
            : this(item, null)
        {
        }

        /// <summary>
        /// resource may be null, which is what the one-argument constructor passes; item is stored
        /// without any null check.
        /// </summary>
        public JJO(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;

            this.values = new List<DJO<object, string>>();
        }

        // Properties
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
        /// Hands out the one list instance made in the constructor, so callers fill it in place.
        /// </summary>
        public List<DJO<Object, String>> Values
        {
            get
            {
                return this.values;
            }
        }
    }
}
