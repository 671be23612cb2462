using System.Collections.Generic;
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
        /// Whether the catalog names its documentation's address (DocumentationUrl).
        /// </summary>
        public static bool IsDocumented(this ICommonCatalog catalog) => catalog?.DocumentationUrl != null;

        /// <summary>
        /// Opens the catalog's documentation in the browser, as its items' nodes do.
        /// </summary>
        public static void OpenDocumentation(this ICommonCatalog catalog) => catalog.DocumentationUrl.Start();

        /// <summary>
        /// Whether the catalog's documentation can be edited here: where it is edited stands
        /// nowhere (it is only published at DocumentationUrl), so it can't.
        /// </summary>
        public static bool IsDocumentationConfigured(this ICommonCatalog catalog) => false;

        public static void EditDocumentation(this ICommonCatalog catalog) => UserInteraction.BoxWarning(Language.Literals.DocumentationIsNotAvailable);

        /// <summary>
        /// The address where a Sydadex server serves the rows of a Sydadex SQL select over the
        /// catalog: none, as no such server stands (the catalog's ServerEndpoints name none).
        /// </summary>
        public static System.Uri GetDataUrl(this ICommonCatalog catalog, string sydadexSql, SchemaMode mode) => null;

        /// <summary>
        /// The languages the catalog can be shown in: its own (no translations stand).
        /// </summary>
        public static IEnumerable<Languages> TodosLosIdiomasDelCatalogo(this ICommonCatalog catalog) => new[] { catalog.DefaultLanguage };

        /// <summary>
        /// Whether a business item of that name and formula can stand in the catalog: an error when
        /// the name is empty or the formula doesn't parse over the catalog's items.
        /// </summary>
        public static ExecutionResult VerifyObjectNameAndSql(this ICommonCatalog catalog, string name, string sql)
        {
            if (name.IsNullOrEmptyOrSpaces()) return new ExecutionResult(Language.Literals.TheNameCannotBeEmpty, ExecutionResultType.Error);
            try
            {
                sql.ToExpression(catalog);
                return new ExecutionResult(null, ExecutionResultType.NonEspecified);
            }
            catch (SydadexException ex)
            {
                return new ExecutionResult(ex.Message, ExecutionResultType.Error);
            }
        }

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
        /// The rows of a Sydadex SQL select over the catalog's items, run on the data source given,
        /// else on the catalog's.
        /// </summary>
        public static DataTable ExecuteQuery(this ICommonCatalog catalog, string sydadexSql, IDataSource dataSource = null)
        {
            var select = sydadexSql.ParseSingleSelect(catalog) ?? throw new SydadexException(sydadexSql);
            var engine = catalog.EngineContext();
            engine.Connection = dataSource ?? engine.Connection;
            return engine.ExecuteReader(select.ToString(), reader =>
            {
                var dt = new DataTable();
                dt.Load(reader);
                return dt;
            });
        }
    }
}
