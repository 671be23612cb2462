using System;

namespace Sydadex.Sql
{
    public static class ExtensionesDeDataSource
    {
        /// <summary>
        /// Why the data source can't be connected to; null when it can.
        /// </summary>
        public static string ConnectionError(this IDataSource dataSource)
        {
            try
            {
                using (var connection = dataSource.CreateConnection())
                    connection.Open();
                return null;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Opens a connection to the data source and tells how it went (the error's message when it
        /// fails).
        /// </summary>
        public static string TestConnection(this IDataSource dataSource) => dataSource.ConnectionError() ?? "OK: " + dataSource;
    }
}
