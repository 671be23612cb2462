using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// Creates the log table of a server's log database (when it is missing).
    /// </summary>
    [SDL("DEPLOY LOG DATABASE")]
    public class DeployDatabaseAction : EngineAction
    {
        readonly LogDatabase Database;

        public DeployDatabaseAction() { }

        public DeployDatabaseAction(LogDatabase database) => Database = database;

        public override void Invoke(EngineContext engine)
        {
            engine.ExecuteNonQuery(LogDatabase.CreateTableSql);
            Log(LogDatabase.TableName);
        }

        public override string ToString() => Database?.DataSource?.ToString() ?? LogDatabase.TableName;
    }
}
