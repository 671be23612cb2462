using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// A Sydadex SQL sent to run: its text, the data source it ran on and when.
    /// </summary>
    public class SydadexSqlExecutionRequest
    {
        public string SydadexSql { get; }
        public IDataSource DataSource { get; }
        public DateTime Date { get; } = DateTime.Now;

        public SydadexSqlExecutionRequest(string sydadexSql, IDataSource dataSource)
        {
            SydadexSql = sydadexSql;
            DataSource = dataSource;
        }

        public override string ToString() => SydadexSql;
    }
}
