using System.Data.Common;
using System.Data.Odbc;

namespace Sydadex.Sql
{
    /// <summary>
    /// Any database reached through ODBC ("dsn=Name" or a full ODBC connection string).
    /// </summary>
    [SDL("GENERIC DATASOURCE")]
    public class DatasourceGeneric : IDataSource
    {
        public string Name { get; set; }
        public string ConnectionString { get; set; }

        public SqlDialect Dialect => SqlDialect.Generic;

        public string GetConnectionString() => ConnectionString;

        public DbConnection CreateConnection() => new OdbcConnection(ConnectionString);

        public override string ToString() => Name ?? ConnectionString;
    }
}
