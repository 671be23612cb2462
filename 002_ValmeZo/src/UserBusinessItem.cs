using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A business item a user adds to a dashboard, beside the catalog's: a calculated item (its
    /// Definition) or a folder (a name only).
    /// </summary>
    [SDL("USER BUSINESS ITEM")]
    public class UserBusinessItem : CommonBusinessItem, IDocumentable
    {
        public UserBusinessItem() { }

        /// <summary>
        /// A calculated item seeded from a catalog item: its name and definition.
        /// </summary>
        public UserBusinessItem(IBusinessItem item)
        {
            Name = item?.Name;
            Definition = item?.Definition;
        }

        /// <summary>
        /// A folder's items: adding one puts it last, inserting puts it before another.
        /// </summary>
        public void AddItem(UserBusinessItem item) => InsertItem(item, null);

        public void InsertItem(UserBusinessItem item, UserBusinessItem indexItem)
        {
            var items = Items.EmptyIfNull().ToList();
            Dashboard.InsertInto(items, item, indexItem);
            Items = items;
        }

        public void RemoveItem(UserBusinessItem item) => Items = Items.EmptyIfNull().Where(i => i != item).ToList();
    }
}
