/*
 * Pairs a scheduling Item with an optional Resource and a list of HBE<Object, String> entries. The
 * Item and Resource are set once by the constructor, and Values hands out the list itself, so
 * callers fill it in place.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using IxvoTran.Scheduling;

namespace A {
    internal class ZBE
    {
        /// <summary>
        /// Passes a null Resource, so Resource can be null.
        /// </summary>
        public ZBE(Item item)
            : this(item, null)
        {
            
        }

        public ZBE(Item item, Resource resource)
        {
            this.item = item;
            this.resource = resource;
            // The list starts empty, so Values never returns null.
            values = new List<HBE<Object, String>>();
        }

        public Item Item
        {
            get
            {   
                return item;
            }
        }

        public Resource Resource
        {
            get 
            {
                return resource;
            }
        }

        public List<HBE<Object, String>> Values
        {
            get
            {
                return values;
            }
        }

        private Item item;
        private Resource resource;
        private List<HBE<Object, String>> values;
    }
}
