using System.Data.SqlClient;
using System.IO;

namespace Sydadex.Sql
{
    /// <summary>
    /// A SQL Server database file (.mdf) attached to a server when connecting: the file is at
    /// Attach, or is first copied from Download into DownloadDirectory.
    /// </summary>
    [SDL("SQL SERVER FILE")]
    public class DatasourceSqlServerFile : DatasourceSqlServer
    {
        public string Attach { get; set; }
        public string Download { get; set; }
        public string DownloadDirectory { get; set; }

        /// <summary>
        /// The database file to attach: the downloaded copy when a Download source is given.
        /// </summary>
        public string FileToAttach()
        {
            if (Download.IsNullOrEmpty()) return Attach;
            var target = Path.Combine(DownloadDirectory.IsNullOrEmpty() ? Path.GetTempPath() : DownloadDirectory, Path.GetFileName(Download));
            if (!File.Exists(target) || File.GetLastWriteTimeUtc(Download) > File.GetLastWriteTimeUtc(target))
                File.Copy(Download, target, true);
            return target;
        }

        public override string GetConnectionString() =>
            new SqlConnectionStringBuilder(base.GetConnectionString()) { AttachDBFilename = FileToAttach() }.ConnectionString;

        public override string ToString() => Attach ?? Download;
    }
}
