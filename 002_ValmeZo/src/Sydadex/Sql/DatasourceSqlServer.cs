using System.Data.Common;
using System.Data.SqlClient;

namespace Sydadex.Sql
{
    /// <summary>
    /// A SQL Server database: integrated security unless a user name is given.
    /// </summary>
    [SDL("SQL SERVER")]
    public class DatasourceSqlServer : IDataSource
    {
        public string Name { get; set; }
        public string Server { get; set; }
        public string DatabaseName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        public SqlDialect Dialect => SqlDialect.SqlServer;

        public virtual string GetConnectionString()
        {
            var b = new SqlConnectionStringBuilder { DataSource = Server ?? "", ApplicationName = "Sydadex" };
            if (!DatabaseName.IsNullOrEmpty()) b.InitialCatalog = DatabaseName;
            if (Username.IsNullOrEmpty())
                b.IntegratedSecurity = true;
            else
            {
                b.UserID = Username;
                b.Password = Password ?? "";
            }
            return b.ConnectionString;
        }

        public DbConnection CreateConnection() => new SqlConnection(GetConnectionString());

        public override string ToString() => DatabaseName.IsNullOrEmpty() ? Server : $"{Server}.{DatabaseName}";
    }
}
