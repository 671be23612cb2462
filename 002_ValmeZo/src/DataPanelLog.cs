using System;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// One run of a panel's query: what was asked and, when it failed, why.
    /// </summary>
    public class DataPanelLog
    {
        public SydadexSqlExecutionRequest SydadexSqlExecutionRequest { get; }
        public Exception Exception { get; }

        public DataPanelLog(SydadexSqlExecutionRequest request, Exception exception)
        {
            SydadexSqlExecutionRequest = request;
            Exception = exception;
        }
    }
}
