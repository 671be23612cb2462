using System;

namespace Sydadex.Sql
{
    /// <summary>
    /// The Sydadex server a catalog's queries go through instead of a direct connection.
    /// </summary>
    [SDL("SERVER ENDPOINTS")]
    public class ServerEndpoints
    {
        /// <summary>
        /// Where the server takes a report to save (null: not known).
        /// </summary>
        public Uri SaveReportUrl { get; set; }
    }
}
