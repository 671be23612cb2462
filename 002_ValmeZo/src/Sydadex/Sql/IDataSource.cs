using System.Data.Common;

namespace Sydadex.Sql
{
    /// <summary>
    /// Where the data is: how to connect to it and which SQL it speaks.
    /// </summary>
    [SDL("DATASOURCE")]
    public interface IDataSource
    {
        /// <summary>
        /// The name the connection has in the configuration's list of connections.
        /// </summary>
        string Name { get; set; }
        SqlDialect Dialect { get; }
        string GetConnectionString();
        /// <summary>
        /// A new connection, not yet open.
        /// </summary>
        DbConnection CreateConnection();
    }
}
