using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The catalogs a Sydadex server publishes: a folder (the root holds the server's tree) or a
    /// catalog file.
    /// </summary>
    [SDL("CATALOG DEFINITION")]
    public class CatalogDefinition : ServerFileDefinition
    {
        public IEnumerable<CatalogDefinition> AllCatalogs() => Descendants().OfType<CatalogDefinition>().Where(d => !d.IsFolder).ToList();
    }
}
