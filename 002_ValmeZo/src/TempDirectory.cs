using System.IO;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// The process's temporary folder (Sydadex under the system's temp folder).
    /// </summary>
    public static class TempDirectory
    {
        public static DirectoryInfo Directory
        {
            get
            {
                var d = new DirectoryInfo(Path.Combine(Path.GetTempPath(), "Sydadex"));
                if (!d.Exists) d.Create();
                return d;
            }
        }

        /// <summary>
        /// A new file name in the temporary folder, with the extension of the given kind.
        /// </summary>
        public static FileInfo GetTempFile(FileExtensions extension) =>
            new FileInfo(Path.Combine(Directory.FullName, Maths.CreateGuid(12) + extension.DefaultExtension()));
    }
}
