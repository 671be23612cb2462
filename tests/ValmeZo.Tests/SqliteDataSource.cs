using Sydadex.Sql;

// A data source over a SQLite file (Mono's provider), for the tests that run queries on a database;
// QuanoRex.Tests builds it too.
class SqliteDataSource : IDataSource
{
    public string Name { get; set; }
    public string ConnectionString { get; set; }
    public SqlDialect Dialect => SqlDialect.Generic;
    public string GetConnectionString() => ConnectionString;
    public System.Data.Common.DbConnection CreateConnection() => new Mono.Data.Sqlite.SqliteConnection(ConnectionString);
}
