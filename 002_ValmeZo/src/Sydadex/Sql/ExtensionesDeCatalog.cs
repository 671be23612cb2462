using System.Collections.Generic;
using System.Linq;

namespace Sydadex.Sql
{
    public static class ExtensionesDeCatalog
    {
        /// <summary>
        /// Whether one of the catalog's tables is the given one (same schema and name).
        /// </summary>
        public static bool UsesTable(this ICatalog catalog, ITable table) =>
            (catalog?.Tables).EmptyIfNull().Any(t => t.Name.EsIgualA(table.Name) && (t.Schema ?? "").EsIgualA(table.Schema ?? ""));

        /// <summary>
        /// The catalog's business items and all their subitems.
        /// </summary>
        public static IEnumerable<IBusinessItem> AllItems(this ICatalog catalog) => Flatten(catalog?.Items);

        static IEnumerable<IBusinessItem> Flatten(IEnumerable<IBusinessItem> items) =>
            items.EmptyIfNull().SelectMany(i => new[] { i }.Concat(Flatten(i.Items)));
    }
}
