using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Sydadex.Sql
{
    public static class ExtensionesDeDirectoryInfo
    {
        /// <summary>
        /// Makes the folder the process's current directory.
        /// </summary>
        public static void SetAsCurrent(this DirectoryInfo dir) => Directory.SetCurrentDirectory(dir.FullName);

        /// <summary>
        /// The folder of a path; null when the text is empty or no valid path.
        /// </summary>
        public static DirectoryInfo ToDirectoryInfo(this string path)
        {
            if (string.IsNullOrWhiteSpace(path)) return null;
            try { return new DirectoryInfo(path); }
            catch (ArgumentException) { return null; }
            catch (NotSupportedException) { return null; }
            catch (PathTooLongException) { return null; }
        }

        /// <summary>
        /// The file of a path, a relative one taken from the base folder (else from the current one).
        /// </summary>
        public static FileInfo ToFileInfo(this string path, DirectoryInfo baseDirectory = null) =>
            new FileInfo(baseDirectory == null || Path.IsPathRooted(path) ? path : Path.Combine(baseDirectory.FullName, path));

        /// <summary>
        /// Whether the text is the path of an existing file.
        /// </summary>
        public static bool IsFileInfo(this string path)
        {
            try { return !string.IsNullOrWhiteSpace(path) && File.Exists(path); }
            catch (ArgumentException) { return false; }
        }

        /// <summary>
        /// Whether the file exists now (read again from the disk).
        /// </summary>
        public static bool ExistsNow(this FileSystemInfo info)
        {
            if (info == null) return false;
            info.Refresh();
            return info.Exists;
        }

        public static bool IsEmptyDirectory(this DirectoryInfo dir) => dir.Exists && !dir.EnumerateFileSystemInfos().Any();

        public static void DeleteIfExists(this FileInfo file)
        {
            if (file.ExistsNow()) file.Delete();
        }

        public static bool IsNotNullAndExists(this FileInfo file) => file != null && file.ExistsNow();

        public static FileInfo Combine(this DirectoryInfo dir, string fileName) => new FileInfo(Path.Combine(dir.FullName, fileName));

        public static DirectoryInfo CombineDirectory(this DirectoryInfo dir, string relativePath) => new DirectoryInfo(Path.GetFullPath(Path.Combine(dir.FullName, relativePath)));

        static string WithSeparator(DirectoryInfo d) => d.FullName.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

        /// <summary>
        /// Whether the other folder is this one or lies inside it.
        /// </summary>
        public static bool Contains(this DirectoryInfo dir, DirectoryInfo other) =>
            WithSeparator(other).StartsWith(WithSeparator(dir), StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The path of a folder inside this one, relative to it ("." for the folder itself).
        /// </summary>
        public static string RutaRelativa(this DirectoryInfo dir, DirectoryInfo other)
        {
            var relative = WithSeparator(other).Substring(WithSeparator(dir).Length).TrimEnd(Path.DirectorySeparatorChar);
            return relative.Length == 0 ? "." : relative;
        }

        /// <summary>
        /// The files of the folder itself (not its subfolders) that match any of the patterns
        /// ("*.cube|*.xml").
        /// </summary>
        public static IEnumerable<FileInfo> GetFilesTopDirectory(this DirectoryInfo dir, string patterns) =>
            !dir.Exists ? Enumerable.Empty<FileInfo>() :
            patterns.Split('|').SelectMany(p => dir.GetFiles(p, SearchOption.TopDirectoryOnly)).GroupBy(f => f.FullName).Select(g => g.First()).ToList();
    }
}
