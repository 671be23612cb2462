using System.Data;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A catalog's data source, and its Sydadex SQL run on that data source.
    /// </summary>
    public static class ExtensionesDeCommonCatalog
    {
        public static IDataSource ActiveDataSource(this ICommonCatalog catalog) => catalog.DataSource;

        /// <summary>
        /// Whether the catalog's queries go through a Sydadex server's end points rather than to
        /// its data source.
        /// </summary>
        public static bool UsesServerEndPoints(this ICommonCatalog catalog) => catalog?.ServerEndpoints != null;

        /// <summary>
        /// The catalogs here hold no authorizations per business item: every item stays.
        /// </summary>
        public static void RemoveUnauthorizedBusinessItems(this ICommonCatalog catalog) { }

        /// <summary>
        /// Throws when a named data source names no connection of the configuration.
        /// </summary>
        public static void CheckNamedDataSourceExists(this IDataSource dataSource) => dataSource?.ActualDatasource();

        /// <summary>
        /// The rows of a Sydadex SQL select over the catalog's items, run on its data source.
        /// </summary>
        public static DataTable ExecuteQuery(this ICommonCatalog catalog, string sydadexSql)
        {
            var select = sydadexSql.ParseSingleSelect(catalog) ?? throw new SydadexException(sydadexSql);
            return catalog.EngineContext().ExecuteReader(select.ToString(), reader =>
            {
                var dt = new DataTable();
                dt.Load(reader);
                return dt;
            });
        }
    }
}
