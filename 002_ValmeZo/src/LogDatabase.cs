using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The database a Sydadex server writes its log to: whether its log table is there
    /// (IsDataModelUpdated) and its state as text.
    /// </summary>
    public class LogDatabase
    {
        public const string TableName = "dbo.SydadexLog";

        /// <summary>
        /// The statement that creates the log table: one row a request (when, who, which site and
        /// address, what happened).
        /// </summary>
        public const string CreateTableSql =
            "IF OBJECT_ID(N'" + TableName + "', N'U') IS NULL CREATE TABLE " + TableName +
            " (Id bigint IDENTITY(1,1) PRIMARY KEY, Date datetime2 NOT NULL, UserName nvarchar(256) NULL, Site nvarchar(256) NULL, Url nvarchar(2000) NULL, Message nvarchar(max) NULL)";

        public IDataSource DataSource { get; }

        public LogDatabase(IDataSource dataSource) => DataSource = dataSource;

        public bool IsDataModelUpdated =>
            System.Convert.ToInt32(DataSource.NewEngineContext().ExecuteQuery("SELECT CASE WHEN OBJECT_ID(N'" + TableName + "', N'U') IS NULL THEN 0 ELSE 1 END AS Present").First()["Present"]) == 1;

        public string Status => string.Format(IsDataModelUpdated ? Language.Literals.TheLogDatabaseParameterIsUpToDate : Language.Literals.TheLogDatabaseParameterHasNoLogTable, DataSource);
    }
}
