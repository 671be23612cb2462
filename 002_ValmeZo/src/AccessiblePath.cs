using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sydadex.Sql;

namespace ValmeZo
{
    /// <summary>
    /// A folder (or file) of a Sydadex server that its users may reach: its location and its path
    /// from the server's folder ("Sales/2024/report.rep").
    /// </summary>
    [SDL("ACCESSIBLE PATH")]
    public class AccessiblePath
    {
        public string Name { get; set; }
        public string RelativePath { get; set; }
        public bool IsFile { get; set; }
        public ILocation Location { get; set; }

        public override string ToString() => RelativePath;

        /// <summary>
        /// The subfolders and the files of the kinds given (all files with none) of a folder,
        /// their paths taken from root.
        /// </summary>
        public static IEnumerable<AccessiblePath> Of(IDirectoryLocation folder, IDirectoryLocation root, IEnumerable<FileExtensions> kinds)
        {
            var dir = new DirectoryInfo(folder.Localizator);
            if (!dir.Exists) return Enumerable.Empty<AccessiblePath>();
            var rootPath = new DirectoryInfo((root ?? folder).Localizator).FullName.TrimEnd('\\', '/');
            string Relative(FileSystemInfo f) => f.FullName.Length > rootPath.Length ? f.FullName.Substring(rootPath.Length).TrimStart('\\', '/').Replace('\\', '/') : string.Empty;
            var patterns = string.Join("|", kinds.EmptyIfNull().DefaultIfEmpty(FileExtensions.all).Select(k => k.Patterns()));
            return dir.GetDirectories().OrderBy(d => d.Name)
                .Select(d => new AccessiblePath { Name = d.Name, RelativePath = Relative(d), Location = new DirectoryLocation(d.FullName) })
                .Concat(dir.GetFilesTopDirectory(patterns).OrderBy(f => f.Name)
                .Select(f => new AccessiblePath { Name = f.Name, RelativePath = Relative(f), IsFile = true, Location = new FileLocation(f) }))
                .ToList();
        }

        /// <summary>
        /// A folder's contents (none for a file).
        /// </summary>
        public IEnumerable<AccessiblePath> Children(IDirectoryLocation root, IEnumerable<FileExtensions> kinds) =>
            IsFile ? Enumerable.Empty<AccessiblePath>() : Of((IDirectoryLocation)Location, root, kinds);
    }
}
