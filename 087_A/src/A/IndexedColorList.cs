using System.Collections.Generic;
using System.Xml.Linq;

namespace A
{
    /// <summary>
    /// Defines the list of colors that are associated with indexed colors in the files.
    /// </summary>
    class IndexedColorList
    {
        /// <summary>
        /// Maps each color to its position in mItems; the two collections must always be updated
        /// together.
        /// </summary>
        private Dictionary<uint, int> mIndexes =
            new Dictionary<uint, int>();

        private List<uint> mItems =
            new List<uint>();

        /// <summary>
        /// Defines a new indexed color list.
        /// </summary>
        public IndexedColorList()
        {
            //preload the first indexes
            this.Add(0x000000);
            this.Add(0xFFFFFF);
            this.Add(0xFF0000); 
            this.Add(0x00FF00);
            this.Add(0x0000FF);
            this.Add(0xFFFF00);
            this.Add(0xFF00FF);
            this.Add(0x00FFFF);
        }

        #region Interface
        internal XElement SerializeTo(
            XElement parent, SerializationContext context)
        {
            return this.SerializeTo(parent, XmlNamespaces.Main + "indexedColors", context);
        }

        internal XElement SerializeTo(
            XElement parent, XName name, SerializationContext context)
        {
            var element = new XElement(name);

            foreach (var item in this.mItems)
            {
                element.Add(
                    new XElement(XmlNamespaces.Main + "rgbColor",
                        new XAttribute("rgb", HexHelper.ToHexString(item))));
            }

            parent.Add(element);
            return element;
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns true if the specified item has already been added to this list.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        public bool Contains(uint item)
        {
            return this.mIndexes.ContainsKey(item);
        }

        /// <summary>
        /// Returns the zero-based index of an item.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>The zero-based index of an item. If it wasn't found, adds an item and returns its index.</returns>
        public int Add(uint item)
        {
            int index = -1;

            if (this.mIndexes.TryGetValue(item, out index))//if exits
                return index;

            index = this.mItems.Count;
            this.mItems.Insert(index, item);
            this.mIndexes.Add(item, index);
            return index;
        }

        /// <summary>
        /// Removes an item from the list.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        public bool Remove(uint item)
        {
            int index = -1;
            if (!this.mIndexes.TryGetValue(item, out index))
                return false;

            this.mIndexes.Remove(item);
            this.mItems.RemoveAt(index);
            // After a removal, every later item moves down by one, so the stored indexes are
            // shifted to match.
            var keys = new List<uint>(this.mIndexes.Keys);
            foreach (var key in keys)
                if (this.mIndexes[key] > index)
                    this.mIndexes[key]--;
            return true;
        }
        /// <summary>
        /// Returns the number of items in this list.
        /// </summary>
        public int Count
        {
            get
            {
                return this.mItems.Count;
            }
        }
        #endregion
    }
}
