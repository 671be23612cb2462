using System.IO;

namespace ValmeZo
{
    public static class ExtensionesDeDirectoryInfo
    {
        /// <summary>
        /// The file of that name and kind in the folder ("name" + the kind's default extension).
        /// </summary>
        public static FileInfo Combine(this DirectoryInfo dir, string name, FileExtensions extension) =>
            new FileInfo(Path.Combine(dir.FullName, name + extension.DefaultExtension()));
    }
}
