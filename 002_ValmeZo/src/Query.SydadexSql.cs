using System.Linq;
using Sydadex.Sql;
using Sydadex.Sql.Lambda;

namespace ValmeZo
{
    /// <summary>
    /// A query as Sydadex SQL text: its columns named by their business items, each under its
    /// alias, and read back over a catalog.
    /// </summary>
    public partial class Query
    {
        /// <summary>
        /// The query's columns of a Sydadex SQL text, each item found by name in the catalog.
        /// </summary>
        public Query(ICommonCatalog catalog, string sydadexSql) : this(catalog)
        {
            var select = sydadexSql.ParseSingleSelect(catalog);
            foreach (var column in select?.Columns ?? Enumerable.Empty<ISydadexColumn>())
            {
                var item = column.Expression.BusinessItem() as ICommonBusinessItem;
                Columns.Add(new QueryColumn { Alias = column.Alias ?? item?.Name, BusinessItem = item });
            }
        }

        /// <summary>
        /// The Sydadex SQL of the columns, the items named by their names rather than their guids.
        /// </summary>
        public string SydadexSqlSinGuids()
        {
            var select = new SelectStm();
            foreach (var c in Columns)
                select.Columns.Add(new SydadexColumn(new ColumnExpression(null, c.BusinessItem?.Name ?? c.Alias), c.AliasInterno));
            return select.SydadexSql();
        }

        public QueryColumn GetColumnByAlias(string alias) => Columns.FirstOrDefault(c => c.AliasInterno.IsEqual(alias));
    }
}
