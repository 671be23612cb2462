using System;
using System.IO;

namespace DorsaVel
{
    /// <summary>
    /// Programs of the system the applications open.
    /// </summary>
    public static class Files
    {
        static string Windows => Environment.GetFolderPath(Environment.SpecialFolder.Windows);

        /// <summary>
        /// The ODBC data source administrators of 32 and 64 bits.
        /// </summary>
        public static FileInfo OdbcAdministrator32 => new FileInfo(Path.Combine(Windows, Environment.Is64BitOperatingSystem ? "SysWOW64" : "System32", "odbcad32.exe"));
        /// <summary>
        /// The configuration file of this machine's Sydadex server.
        /// </summary>
        public static Sydadex.Sql.IFileLocation ServerConfiguration => ValmeZo.ServerConfiguration.File;

        public static FileInfo OdbcAdministrator64 => Environment.Is64BitOperatingSystem ? new FileInfo(Path.Combine(Windows, "System32", "odbcad32.exe")) : null;
    }
}
