using System.Collections.Generic;
using Newtonsoft.Json;
using Sydadex.Sql;

namespace ValmeZo
{
    [SDL("BUSINESS ITEM")]
    public class CommonBusinessItem : ICommonBusinessItem
    {
        public string Guid { get; set; } = System.Guid.NewGuid().ToString();
        public string Name { get; set; }
        public IExpression Definition { get; set; }
        /// <summary>
        /// The catalog that holds the item; not written with it (the catalog writes its items).
        /// </summary>
        [JsonIgnore]
        public ICatalog Catalog { get; set; }
        public IEnumerable<IBusinessItem> Items { get; set; }
        public IColumnFormatWeb Format { get; set; }

        public override string ToString() => Name;
    }
}
