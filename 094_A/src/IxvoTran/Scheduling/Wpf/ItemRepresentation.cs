/*
 * Holds an Item, an optional Resource and a growable list of object-string pairs, all set once in
 * the constructor and exposed read-only.
 */
using System.Collections.Generic;
using IxvoTran.Scheduling;
using IxvoTran.Scheduling.Wpf;

namespace IxvoTran.Scheduling.Wpf
{
    class ItemRepresentation
    {
        private Item _item;
        private Resource _resource;
        private List<Pair<object, string>> _values;

        /// <summary>
        /// Chains with a null resource, so Resource reads null here.
        /// </summary>
        public ItemRepresentation(Item owner) : this(owner, null) { }

        public ItemRepresentation(Item owner, Resource resource)
        {
            _item = owner;
            _resource = resource;
            _values = new List<Pair<object, string>>();
        }

        public Item Item
        {
            get { return _item; }
        }

        public Resource Resource
        {
            get { return _resource; }
        }

        /// <summary>
        /// Hands out the live list, which starts empty; callers fill it directly.
        /// </summary>
        public List<Pair<object, string>> Values
        {
            get { return _values; }
        }
    }
}
