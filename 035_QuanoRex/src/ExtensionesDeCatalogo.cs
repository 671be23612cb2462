using Sydadex.Sql;
using ValmeZo;

namespace QuanoRex
{
    internal static class ExtensionesDeCatalogo
    {
        extension(ICommonCatalog catalog)
        {
            /// <summary>
            /// The database login the catalog's data source connects with (null for one without a login of its own).
            /// </summary>
            public DatasourceSqlServer User => catalog.DataSource as DatasourceSqlServer;
        }
    }
}
