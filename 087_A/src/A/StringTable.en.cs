using System.Collections.Generic;
using System.Linq;
using IxvoTran.Excel.Wpf;
using System.IO;
using System.Xml.Linq;

namespace A
{
    /// <summary>
    /// Defines the list of strings that are shared in the Excel file.
    /// </summary>
    class StringTable
    {
        /// <summary>
        /// Maps each string to its position in mItems; the cell index depends on StringItem
        /// equality and hashing.
        /// </summary>
        private Dictionary<StringItem, int> mIndexes;
        private List<StringItem> mItems;

        /// <summary>
        /// Creates new string table.
        /// </summary>
        public StringTable()
        {
            mIndexes = new Dictionary<StringItem, int>();
            mItems = new List<StringItem>();
        }

        #region Interface
        internal void SerializeTo(Stream stream, SerializationContext context)
        {
            XDeclaration declaration =
                new XDeclaration("1.0", "utf-8", "yes");
            XDocument document = new XDocument(
                declaration);

            this.SerializeTo(document, context);

            ContentTypes.SerializeTo(document, stream);
        }

        internal void SerializeTo(
            XDocument parent, SerializationContext context)
        {
            XElement element = new XElement(
                XmlNamespaces.Main + "sst");

            // The items are written in index order, so each element's position matches the index
            // that was handed out for that string.
            foreach (var item in this.mItems)
            {
                var si = item.SerializeTo(element, context);
            }

            parent.Add(element);
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Returns true if the specified item has already been added to this list.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        public bool Contains(StringItem item)
        {
            return this.mIndexes.ContainsKey(item);
        }

        /// <summary>
        /// Returns the zero-based index of an item.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>The zero-based index of an item. If it wasn't found, adds an item and returns its index.</returns>
        public int Add(StringItem item)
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
        public bool Remove(StringItem item)
        {
            int index = -1;
            if (!this.mIndexes.TryGetValue(item, out index))
                return false;

            this.mIndexes.Remove(item);
            this.mItems.RemoveAt(index);
            // Indexes after a removed item shift down by one, so any cell already holding an old
            // index would then point at a different string.
            var keys = new List<StringItem>(this.mIndexes.Keys);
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
