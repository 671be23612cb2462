using Sydadex.Sql;

namespace ValmeZo
{
    public static class ExtensionesDeDataSource
    {
        /// <summary>
        /// The connection actually used: a named one's, else the data source itself.
        /// </summary>
        public static IDataSource ActualDatasource(this IDataSource dataSource) =>
            dataSource is DatasourceNamed n ? n.ActualDatasource() : dataSource;
    }
}
