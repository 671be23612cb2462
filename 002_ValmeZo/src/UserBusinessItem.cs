using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A business item a user adds to a dashboard, beside the catalog's: a calculated item (its
    /// Definition) or a folder (a name only).
    /// </summary>
    [SDL("USER BUSINESS ITEM")]
    public class UserBusinessItem : CommonBusinessItem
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
    }
}
