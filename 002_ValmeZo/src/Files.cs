using System;
using System.IO;
using System.Linq;

namespace ValmeZo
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

        /// <summary>
        /// The program of that file name in the first folder of the system's path that holds it;
        /// null when none does.
        /// </summary>
        public static FileInfo FindExecutable(string fileName) =>
            (Environment.GetEnvironmentVariable("PATH") ?? string.Empty).Split(Path.PathSeparator)
                .Where(folder => folder.Length > 0).Select(folder => new FileInfo(Path.Combine(folder, fileName))).FirstOrDefault(f => f.Exists);
    }
}
