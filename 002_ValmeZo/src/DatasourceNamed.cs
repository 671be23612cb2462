using System.Data.Common;
using System.Linq;
using ValmeZo;

namespace Sydadex.Sql
{
    /// <summary>
    /// A connection of the configuration's list, by its name (this machine's own connection of
    /// that name is used).
    /// </summary>
    [SDL("NAMED DATASOURCE")]
    public class DatasourceNamed : IDataSource
    {
        public string Name { get; set; }
        public string DatasourceName { get; set; }

        /// <summary>
        /// The connection the name stands for on this machine.
        /// </summary>
        public IDataSource ActualDatasource() =>
            Config.Common.Connections.EmptyIfNull().FirstOrDefault(c => !(c is DatasourceNamed) && c.Name.EsIgualA(DatasourceName))
            ?? throw new SydadexException(string.Format(ValmeZo.Language.Literals.ConnectionParameterBetweenQuotesNotFound, DatasourceName));

        public SqlDialect Dialect => ActualDatasource().Dialect;

        public string GetConnectionString() => ActualDatasource().GetConnectionString();

        public DbConnection CreateConnection() => ActualDatasource().CreateConnection();

        public override string ToString() => DatasourceName;
    }
}
